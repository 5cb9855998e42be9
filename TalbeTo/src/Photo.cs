/*
 * Shows one photo on a form, fitted to the form and centred, and lets the user pan it by dragging,
 * zoom it by holding the stylus still, and refit it with a double tap. LoadPhoto fills the picture
 * box, SetImageSize scales the box to the image's aspect ratio, and each caller then centres it;
 * this sequence runs in the constructor, on Load and on previous or next. The photos before and
 * after the current one come from whoever subscribes to PreviousPhotoHandler and NextPhotoHandler,
 * and each handler returns a path. The mouse handlers and the two timers share doubleClickCount,
 * zoomStart, downX/downY and lastX/lastY to tell a pan, a zoom and a double tap apart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using TalbeTo.Utils;


namespace TalbeTo
{
    public class Photo : Form
    {
        /// <summary>
        /// Subscribers return the path of the photo to show; an empty string makes the viewer clear
        /// the picture and ask again.
        /// </summary>
        public delegate string PreviousPhotoDelegate(object sender, EventArgs e);
        public delegate string NextPhotoDelegate(object sender, EventArgs e);

        /// <summary>
        /// Holds the native shell image loader that LoadPhoto falls back to when the managed Bitmap
        /// constructor throws.
        /// </summary>
        private class BitmapLoader
        {
            [DllImport("aygshell.dll", EntryPoint = "#75")]
            internal static extern IntPtr SHLoadImageFile(string imageFilePath);
        }

        /// <summary>
        /// Path of the photo last requested, kept even when loading it failed; empty when nothing
        /// has been requested or after Delete.
        /// </summary>
        string photoPath = "";
        /// <summary>
        /// Time of the last press or drag; the zoom timer enlarges the photo only once a second has
        /// passed since then.
        /// </summary>
        DateTime zoomStart = DateTime.UtcNow;

        /// <summary>
        /// With an empty path, the designer's image from resources stays at its design size and
        /// position.
        /// </summary>
        public Photo(string photoPath)
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this);

            this.photoPath = photoPath;

            if (photoPath.Length > 0)
            {
                LoadPhoto(photoPath, uxImage);
                SetImageSize(this.uxImage);
                uxImage.Left = (this.Width - uxImage.Width) / 2;
                uxImage.Top = (this.Height - uxImage.Height) / 2;

            }

        }

        /// <summary>
        /// Index 1 is the Photo submenu holding Delete and Load, in the order InitializeComponent
        /// adds the items.
        /// </summary>
        public void PhotoMenu(bool show)
        {
            //show photo menu
            this.uxMenu.MenuItems[1].Enabled = show;
        }

        /// <summary>
        /// Indexes 0 and 2 are the &lt;&lt; and &gt;&gt; items; reordering the Add calls in
        /// InitializeComponent would enable the wrong items.
        /// </summary>
        public void PreviousNextMenu(bool show)
        {
            this.uxMenu.MenuItems[0].Enabled = show;
            this.uxMenu.MenuItems[2].Enabled = show;
        }

        public string PhotoPath
        {
            get 
            {
                return this.photoPath;
            }
        }

        /// <summary>
        /// Uses the smaller of the two form-to-image ratios, so the whole image fits and keeps its
        /// aspect ratio; the box must already hold an image. Example: a 376 by 376 image on a 320
        /// by 188 form gives ratioX 0.85 and ratioY 0.5, so the box becomes 188 by 188, which
        /// callers then centre at Left 66, Top 0.
        /// </summary>
        private void SetImageSize(PictureBox photo)
        {
            double ratioX = (this.Width - (0 * this.Width / 320)) / (double)photo.Image.Width;
            double ratioY = (this.Height - (0 * this.Height / 240)) / (double)photo.Image.Height;

            //scale width and height to fit image into screen
            if (ratioX > ratioY)
            {
                photo.Width = (int)(photo.Image.Width * ratioY);
                photo.Height = (int)(photo.Image.Height * ratioY);
            }
            else
            {
                photo.Width = (int)(photo.Image.Width * ratioX);
                photo.Height = (int)(photo.Image.Height * ratioX);
            }
        }

        /// <summary>
        /// Replaces the picture box image with the file at photoPath; if the file exists neither
        /// there nor in the photos folder, the box is left unchanged.
        /// </summary>
        private void LoadPhoto(string photoPath, PictureBox destImage)
        {
            Bitmap bitmap = null;
            
            //if file cannot be accessed - try photos folder
            if (!File.Exists(photoPath))
            {
                // Keeps only the part after the last backslash, so \A\B\c.jpg is looked for as
                // PhotosPath plus c.jpg; only the local parameter changes, not the field.
                string[] paths = photoPath.Split(new char[] { '\\' });
                photoPath = FileSystem.PhotosPath + paths[paths.Length - 1];
            }

            if (File.Exists(photoPath))
            {
                try
                {
                    bitmap = new Bitmap(photoPath);
                    Image shown = destImage.Image;
                    destImage.Image = bitmap;
                    // The photo replaced is no longer shown anywhere, so its memory is freed now.
                    if (shown != null)
                        shown.Dispose();
                }
                catch
                {
                    // Runs only when the managed constructor itself failed; an exception after the
                    // bitmap was built skips this fallback.
                    if (bitmap == null)
                    {
                        IntPtr hdc = IntPtr.Zero;
                        try
                        {
                            // The picture box's device context is the base for the compatible
                            // memory context and bitmap; the finally block releases it.
                            hdc = CoreDLL.GetDC(destImage.Handle);
                            IntPtr m_memDC = IntPtr.Zero;

                            //create memory dc and bitmap
                            IntPtr hBmp = IntPtr.Zero;
                            if (m_memDC == IntPtr.Zero)
                            {
                                hBmp = CoreDLL.CreateCompatibleBitmap(hdc, 320, 240);
                                m_memDC = CoreDLL.CreateCompatibleDC(hdc);
                            }

                            //select bitmap into memory dc
                            CoreDLL.SelectObject(m_memDC, hBmp);

                            Graphics g = Graphics.FromHdc(m_memDC);

                            // Returns a bitmap handle for the file, from which FromHbitmap below
                            // builds the Bitmap that is shown.
                            IntPtr imgHdc = BitmapLoader.SHLoadImageFile(photoPath);

                            //fill in background
                            using (SolidBrush brush = new SolidBrush(Color.Pink))
                                g.FillRectangle(brush, 0, 0, 320, 240);
                            using (Pen pen = new Pen(Color.Yellow, 5))
                                g.DrawEllipse(pen, 160, 120, 160, 120);
                            g.Dispose();

                            //select bitmap into memory dc, after the background, so the photo is not painted over
                            CoreDLL.SelectObject(m_memDC, imgHdc);
                            IntPtr tmp = CoreDLL.CreateCompatibleBitmap(m_memDC, 320, 240);

                            bitmap = Bitmap.FromHbitmap(imgHdc);
                            
                            //delete objects to free up mem
                            CoreDLL.DeleteDC(m_memDC);
                            CoreDLL.DeleteObject(hBmp);
                            CoreDLL.DeleteObject(tmp);
                            CoreDLL.DeleteObject(imgHdc);

                            destImage.Image = bitmap;
                        }
                        catch (Exception e)
                        {
                            // An error in this fallback is only reported; the picture box keeps
                            // whatever image it had before.
                            MessageBox.Show(e.Message);
                        }
                        finally
                        {
                            CoreDLL.ReleaseDC(destImage.Handle, hdc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears both the shown photo and the path, so PhotoPath reads as empty afterwards.
        /// </summary>
        private void uxDeletePhoto_Click(object sender, EventArgs e)
        {
            this.uxImage.Image = null;
            photoPath = "";
        }

        /// <summary>
        /// Opens the file dialog on the first existing folder from a list of likely camera and
        /// picture folders, then loads, fits and centres the chosen JPG.
        /// </summary>
        private void uxLoadPhoto_Click(object sender, EventArgs e)
        {
            string initDir = "\\Storage Card\\DCIM\\100XPRIA";
            if (!Directory.Exists(initDir))
            {
                // If the first folder is missing, the camera's configured save folder is read from
                // the current user's registry; a missing key leaves initDir for the checks below.
                string cameraKeyPath = @"Software\HTC\Camera\5.07\Strings";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(cameraKeyPath);
                if (key != null)
                {
                    initDir = key.GetValue("PhotoSavePath").ToString();
                }
            }
            // Each check below runs only if every earlier candidate is missing, so the first
            // existing folder wins, with PhotosPath as the last choice.
            if (!Directory.Exists(initDir))
            {
                initDir = "\\Storage Card\\My Documents\\My Pictures";
            }
            if (!Directory.Exists(initDir))
            {
                initDir = "\\My Documents\\My Pictures";
            }
            if (!Directory.Exists(initDir))
            {
                initDir = "\\Storage Card";
            }
            if (!Directory.Exists(initDir))
            {
                initDir = "\\Storage Card2";
            }
            if (!Directory.Exists(initDir))
            {
                initDir = "\\";
            }
            if (!Directory.Exists(initDir))
            {
                initDir = FileSystem.PhotosPath;
            }
            this.uxOpenPhotoDialog.InitialDirectory = initDir;
            this.uxOpenPhotoDialog.Filter = "JPG (*.jpg)|*.jpg";
            // Clears the designer's placeholder name so the dialog opens with no file preselected.
            this.uxOpenPhotoDialog.FileName = "";


            DialogResult result = this.uxOpenPhotoDialog.ShowDialog();
            try
            {
                if (result == DialogResult.OK)
                {
                    // The path is stored before loading, so PhotoPath names the chosen file even
                    // if loading it fails.
                    this.photoPath = this.uxOpenPhotoDialog.FileName;
                    try
                    {
                        this.LoadPhoto(this.photoPath, this.uxImage);
                        SetImageSize(this.uxImage);
                        uxImage.Left = (this.Width - uxImage.Width) / 2;
                        uxImage.Top = (this.Height - uxImage.Height) / 2;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Could not load photo");
                        MessageBox.Show(this.photoPath, "Could not load photo");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Could not load photo");
            }
        }

        /// <summary>
        /// When there are several subscribers, only the path returned by the last one is used, as
        /// with any multicast delegate that returns a value.
        /// </summary>
        public event PreviousPhotoDelegate PreviousPhotoHandler;
        public event NextPhotoDelegate NextPhotoHandler;

        /// <summary>
        /// Asks the handler for paths until one loads and sizes without an exception; an empty path
        /// clears the picture and asks again.
        /// </summary>
        private void uxPreviousPhoto_Click(object sender, EventArgs e)
        {
            if (this.PreviousPhotoHandler != null)
            {
                //only call back 100 times, to avoid endless lookup - program will crash
                for (int r = 0; r < 100; r++)
                {
                    this.photoPath = this.PreviousPhotoHandler(this, new EventArgs());
                    if (photoPath.Length > 0)
                    {
                        try
                        {
                            this.LoadPhoto(this.photoPath, this.uxImage);
                            SetImageSize(this.uxImage);
                            uxImage.Left = (this.Width - uxImage.Width) / 2;
                            uxImage.Top = (this.Height - uxImage.Height) / 2;
                        }
                        catch
                        {
                            // A loading or sizing error, such as SetImageSize on a box whose image
                            // was cleared and not replaced, moves on to the next path from the
                            // handler.
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        this.uxImage.Image = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same loop as uxPreviousPhoto_Click, but stepping forward through NextPhotoHandler.
        /// </summary>
        private void uxNextPhoto_Click(object sender, EventArgs e)
        {
            if (this.NextPhotoHandler != null)
            {
                //only call back 100 times, so if only one photo, not endless loop
                for (int r = 0; r < 100; r++)
                {
                    this.photoPath = this.NextPhotoHandler(this, new EventArgs());
                    if (photoPath.Length > 0)
                    {
                        try
                        {
                            this.LoadPhoto(this.photoPath, this.uxImage);
                            SetImageSize(this.uxImage);
                            uxImage.Left = (this.Width - uxImage.Width) / 2;
                            uxImage.Top = (this.Height - uxImage.Height) / 2;
                        }
                        catch
                        {
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        this.uxImage.Image = null;
                    }
                }
            }
        }

        private void uxClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public string ImageDir
        {
            get
            {
                return FileSystem.MapsPath;
            }
        }

        /// <summary>
        /// Scaling is applied again on every resize, not only at construction.
        /// </summary>
        private void Photo_Resize(object sender, EventArgs e)
        {
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }

        /// <summary>
        /// Number of taps within one 500 ms window of uxMouseDownDoubleClickTimer; 2 or more is a
        /// double tap, which refits the photo and stops panning.
        /// </summary>
        int doubleClickCount;

        /// <summary>
        /// Stylus position at the press, in picture box coordinates, used as the anchor for
        /// dragging.
        /// </summary>
        int downX = 0;
        int downY = 0;

        /// <summary>
        /// Box position restored on release after a single tap; panning, zooming and refitting all
        /// update it.
        /// </summary>
        int lastX = 0;
        int lastY = 0;


        private void uxImage_MouseDown(object sender, MouseEventArgs e)
        {
            downX = e.X;
            downY = e.Y;

            // A press while the window is still open counts as another tap and stops any zoom that
            // the first tap started.
            if (this.uxMouseDownDoubleClickTimer.Enabled)
            {
                doubleClickCount++;

                uxZoomInTimer.Enabled = false;
            }
            else
            {
                doubleClickCount = 1;

                // A first tap opens a new 500 ms window and starts the zoom timer, which grows the
                // image only after the stylus has rested for a second.
                zoomStart = DateTime.UtcNow;
                uxZoomInTimer.Enabled = true;
                uxMouseDownDoubleClickTimer.Enabled = true;
            }

            // A viewer cleared by Delete or by neighbours without a photo has nothing to fit.
            if (doubleClickCount >= 2 && this.uxImage.Image != null)
            {
                SetImageSize(this.uxImage);
                lastX = this.uxImage.Left = (this.Width - uxImage.Width) / 2;
                lastY = this.uxImage.Top = (this.Height - uxImage.Height) / 2;
            }

        }

        /// <summary>
        /// Enlarges the box by 5 percent per tick and shifts it back by half the growth, so its
        /// centre stays in place; StretchImage makes the picture follow the box. Example: 200 by
        /// 100 at Left 60, Top 40 becomes 210 by 105 at Left 55, Top 38. The test uses the seconds
        /// component of the time elapsed since zoomStart.
        /// </summary>
        private void uxZoomInTimer_Tick(object sender, EventArgs e)
        {
            if (DateTime.UtcNow.Subtract(this.zoomStart).Seconds >= 1)
            {
                int tmpWidth = this.uxImage.Width;
                int tmpHeight = this.uxImage.Height;

                this.uxImage.Width = (int)(this.uxImage.Width * 1.05);
                this.uxImage.Height = (int)(this.uxImage.Height * 1.05);

                lastX = this.uxImage.Left = this.uxImage.Left - (uxImage.Width - tmpWidth) / 2;
                lastY = this.uxImage.Top = this.uxImage.Top - (uxImage.Height - tmpHeight) / 2;
            }
        }

        /// <summary>
        /// Releasing the stylus ends the zoom; after a single tap the box goes back to the last pan
        /// or zoom position.
        /// </summary>
        private void uxImage_MouseUp(object sender, MouseEventArgs e)
        {
            uxZoomInTimer.Enabled = false;

            if (doubleClickCount < 2)
            {
                this.uxImage.Left = lastX;
                this.uxImage.Top = lastY;

            }
        }

        private void uxImage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the double-tap window 500 ms after the first tap, so the next press starts a new
        /// count.
        /// </summary>
        private void uxMouseDownDoubleClickTimer_Tick(object sender, EventArgs e)
        {
            uxMouseDownDoubleClickTimer.Enabled = false;
        }

        private void uxImage_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag pans: a pointer hovering without a button is no stylus on the screen.
            if (e.Button == MouseButtons.None) return;
            // Moving restarts the one-second rest before zooming, so a drag does not also zoom.
            zoomStart = DateTime.UtcNow;

            // After a double tap, dragging does not pan until the next first tap.
            if (doubleClickCount < 2)
            {
                // Moves the box by the offset from the press point; because e.X is relative to the
                // box, which moves with the stylus, the press point stays under the stylus.
                lastX = this.uxImage.Left = this.uxImage.Left + (e.X - downX);
                lastY = this.uxImage.Top = this.uxImage.Top + (e.Y - downY);
            }
        }

        private IContainer components;
        private MainMenu uxMenu;
        private MenuItem uxPhotoMenu;
        private MenuItem uxDeletePhoto;
        private MenuItem uxLoadPhoto;
        private PictureBox uxImage;
        private OpenFileDialog uxOpenPhotoDialog;
        private MenuItem uxPreviousPhoto;
        private MenuItem uxNextPhoto;
        private MenuItem uxClose;
        private Timer uxZoomInTimer;
        private Timer uxMouseDownDoubleClickTimer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the four uxMenu.MenuItems.Add calls fixes the indexes that PhotoMenu and
        /// PreviousNextMenu use; StretchImage on uxImage is what makes resizing the box zoom the
        /// picture.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Photo));
            this.uxMenu = new MainMenu();
            this.uxPreviousPhoto = new MenuItem();
            this.uxPhotoMenu = new MenuItem();
            this.uxDeletePhoto = new MenuItem();
            this.uxLoadPhoto = new MenuItem();
            this.uxNextPhoto = new MenuItem();
            this.uxClose = new MenuItem();
            this.uxImage = new PictureBox();
            this.uxOpenPhotoDialog = new OpenFileDialog();
            this.uxZoomInTimer = new Timer();
            this.uxMouseDownDoubleClickTimer = new Timer();
            this.SuspendLayout();

            // uxMenu
            this.uxMenu.MenuItems.Add(this.uxPreviousPhoto);
            this.uxMenu.MenuItems.Add(this.uxPhotoMenu);
            this.uxMenu.MenuItems.Add(this.uxNextPhoto);
            this.uxMenu.MenuItems.Add(this.uxClose);

            // uxPreviousPhoto
            this.uxPreviousPhoto.Text = "<<";
            this.uxPreviousPhoto.Click += new EventHandler(this.uxPreviousPhoto_Click);

            // uxPhotoMenu
            this.uxPhotoMenu.MenuItems.Add(this.uxDeletePhoto);
            this.uxPhotoMenu.MenuItems.Add(this.uxLoadPhoto);
            this.uxPhotoMenu.Text = "Photo";

            // uxDeletePhoto
            this.uxDeletePhoto.Text = "Delete";
            this.uxDeletePhoto.Click += new EventHandler(this.uxDeletePhoto_Click);

            // uxLoadPhoto
            this.uxLoadPhoto.Text = "Load";
            this.uxLoadPhoto.Click += new EventHandler(this.uxLoadPhoto_Click);

            // uxNextPhoto
            this.uxNextPhoto.Text = ">>";
            this.uxNextPhoto.Click += new EventHandler(this.uxNextPhoto_Click);

            // uxClose
            this.uxClose.Text = "   Close";
            this.uxClose.Click += new EventHandler(this.uxClose_Click);

            // uxImage
            this.uxImage.Image = (Image)resources.GetObject("uxImage.Image");
            this.uxImage.Location = new Point(0, 0);
            this.uxImage.Name = "uxImage";
            this.uxImage.Size = new Size(320, 188);
            this.uxImage.SizeMode = PictureBoxSizeMode.StretchImage;
            this.uxImage.MouseMove += new MouseEventHandler(this.uxImage_MouseMove);
            this.uxImage.Click += new EventHandler(this.uxImage_Click);
            this.uxImage.MouseDown += new MouseEventHandler(this.uxImage_MouseDown);
            this.uxImage.MouseUp += new MouseEventHandler(this.uxImage_MouseUp);

            // uxOpenPhotoDialog
            this.uxOpenPhotoDialog.FileName = "openFileDialog1";

            // uxZoomInTimer
            this.uxZoomInTimer.Tick += new EventHandler(this.uxZoomInTimer_Tick);

            // uxMouseDownDoubleClickTimer
            this.uxMouseDownDoubleClickTimer.Interval = 500;
            this.uxMouseDownDoubleClickTimer.Tick += new EventHandler(this.uxMouseDownDoubleClickTimer_Tick);

            // Photo
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(320, 188);
            this.ControlBox = false;
            this.Controls.Add(this.uxImage);
            this.Menu = this.uxMenu;
            this.Name = "Photo";
            this.Text = "Photo";
            this.Resize += new EventHandler(this.Photo_Resize);
            this.ResumeLayout(false);
        }
    }
}
