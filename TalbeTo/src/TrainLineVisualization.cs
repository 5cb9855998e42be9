/*
 * Shows one train line's stations as a column of radio buttons, next to the transfer lines at the
 * selected station, with a full-screen photo viewer and a map view for that station. The
 * constructor keeps a starting text. Populate parses it into a line name and a station name and
 * resolves both through the shared train data. The fields line, station and stationInt hold the
 * current choice: every handler updates them first, then rebuilds both lists through
 * PopulateStations and PopulateTransfers. photoNo tracks the photo being shown, and the Gps button
 * opens a modal map that asks PopulateGpsInfo for station markers.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using static TalbeTo.TravelerXmlAssembly.Reader;
using TalbeTo.GpsAssembly;
namespace TalbeTo
{
    public class TrainLineVisualization : System.Windows.Forms.Form
    {
        /// <summary>
        /// Taken once when the form is created; every line lookup below goes through this object.
        /// </summary>
        private TrainInfo train = Instance.Train;
        /// <summary>
        /// Stays null until Populate succeeds, and TrainLineVisualization_Resize relies on that to
        /// decide whether to parse startingPoint again.
        /// </summary>
        TrainLineInfo line = null;
        TrainStationInfo station = null;
        /// <summary>
        /// Position of station within line; PopulateStations checks the radio button at this index.
        /// </summary>
        int stationInt = -1;
        /// <summary>
        /// -1 while no photo is shown; otherwise an index into the station's photos.
        /// </summary>
        int photoNo = -1;
        /// <summary>
        /// Populate expects the form "station : text (line : text)", for example "Alpha : x (Blue :
        /// y)".
        /// </summary>
        string startingPoint = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel uxPanelStation;
        private System.Windows.Forms.Panel uxPanelTransfer;
        private System.Windows.Forms.Panel uxPanelStationFrame;
        private System.Windows.Forms.Panel uxPanelTransferFrame;
        private System.Windows.Forms.Label uxLine;
        private System.Windows.Forms.Panel uxPhotoPanel;
        private System.Windows.Forms.PictureBox uxPhoto;
        private System.Windows.Forms.Label uxJpLine;
        private System.Windows.Forms.Panel uxPanelPhotoAndButtons;
        private System.Windows.Forms.Panel uxPanelPrevNextClosePhoto;
        private System.Windows.Forms.Button uxClosePhotoPanel;
        private System.Windows.Forms.Button uxNext;
        private System.Windows.Forms.Button uxPrev;
        private System.Windows.Forms.Button uxPhotoBtn;
        private System.Windows.Forms.Button uxClose;
        private System.Windows.Forms.Button uxGps;

        public TrainLineVisualization(string startingPoint)
        {
            try
            {
                // The order matters: the controls must exist before scaling, and Populate must set
                // line and station before SetFocus reads station.
                this.startingPoint = startingPoint;
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                PhoneScreenResolution.Instance.ApplyScaling( this );

                Populate();

                SetFocus();
                WindowState = FormWindowState.Maximized;
            }
            catch (Exception ex)
            {
                // Any failure only shows the stack trace and the form still opens. If Populate
                // threw before line was set, the next Resize tries Populate again.
                MessageBox.Show(ex.StackTrace);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the form out for a 320 by 240 client area. Each yellow list sits in a black frame
        /// that is 6 pixels larger and offset by 3, for example 179 by 189 around 173 by 183, which
        /// leaves a 3-pixel border. The photo panel and Photo button start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.uxPanelStation = new System.Windows.Forms.Panel();
            this.uxPhoto = new System.Windows.Forms.PictureBox();
            this.uxPanelTransfer = new System.Windows.Forms.Panel();
            this.uxPanelStationFrame = new System.Windows.Forms.Panel();
            this.uxPanelTransferFrame = new System.Windows.Forms.Panel();
            this.uxLine = new System.Windows.Forms.Label();
            this.uxPhotoPanel = new System.Windows.Forms.Panel();
            this.uxJpLine = new System.Windows.Forms.Label();
            this.uxPanelPhotoAndButtons = new System.Windows.Forms.Panel();
            this.uxPanelPrevNextClosePhoto = new System.Windows.Forms.Panel();
            this.uxClosePhotoPanel = new System.Windows.Forms.Button();
            this.uxNext = new System.Windows.Forms.Button();
            this.uxPrev = new System.Windows.Forms.Button();
            this.uxPhotoBtn = new System.Windows.Forms.Button();
            this.uxClose = new System.Windows.Forms.Button();
            this.uxGps = new System.Windows.Forms.Button();
            this.uxPanelStationFrame.SuspendLayout();
            this.uxPanelTransferFrame.SuspendLayout();
            this.uxPhotoPanel.SuspendLayout();
            this.uxPanelPhotoAndButtons.SuspendLayout();
            this.uxPanelPrevNextClosePhoto.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxPanelStation
            // 
            this.uxPanelStation.AutoScroll = true;
            this.uxPanelStation.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxPanelStation.Location = new System.Drawing.Point(3, 3);
            this.uxPanelStation.Name = "uxPanelStation";
            this.uxPanelStation.Size = new System.Drawing.Size(173, 183);
            this.uxPanelStation.GotFocus += new System.EventHandler(this.uxPanelStation_GotFocus);
            // 
            // uxPhoto
            // 
            this.uxPhoto.BackColor = System.Drawing.Color.White;
            this.uxPhoto.Location = new System.Drawing.Point(3, 4);
            this.uxPhoto.Name = "uxPhoto";
            this.uxPhoto.Size = new System.Drawing.Size(299, 32);
            // 
            // uxPanelTransfer
            // 
            this.uxPanelTransfer.AutoScroll = true;
            this.uxPanelTransfer.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxPanelTransfer.Location = new System.Drawing.Point(3, 4);
            this.uxPanelTransfer.Name = "uxPanelTransfer";
            this.uxPanelTransfer.Size = new System.Drawing.Size(120, 143);
            // 
            // uxPanelStationFrame
            // 
            this.uxPanelStationFrame.BackColor = System.Drawing.Color.Black;
            this.uxPanelStationFrame.Controls.Add(this.uxPanelStation);
            this.uxPanelStationFrame.Location = new System.Drawing.Point(4, 48);
            this.uxPanelStationFrame.Name = "uxPanelStationFrame";
            this.uxPanelStationFrame.Size = new System.Drawing.Size(179, 189);
            // 
            // uxPanelTransferFrame
            // 
            this.uxPanelTransferFrame.BackColor = System.Drawing.Color.Black;
            this.uxPanelTransferFrame.Controls.Add(this.uxPanelTransfer);
            this.uxPanelTransferFrame.Location = new System.Drawing.Point(189, 48);
            this.uxPanelTransferFrame.Name = "uxPanelTransferFrame";
            this.uxPanelTransferFrame.Size = new System.Drawing.Size(126, 150);
            // 
            // uxLine
            // 
            this.uxLine.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.uxLine.Location = new System.Drawing.Point(7, 0);
            this.uxLine.Name = "uxLine";
            this.uxLine.Size = new System.Drawing.Size(232, 20);
            this.uxLine.Text = "selected line";
            // 
            // uxPhotoPanel
            // 
            this.uxPhotoPanel.AutoScroll = true;
            this.uxPhotoPanel.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.uxPhotoPanel.Controls.Add(this.uxPhoto);
            this.uxPhotoPanel.Location = new System.Drawing.Point(3, 31);
            this.uxPhotoPanel.Name = "uxPhotoPanel";
            this.uxPhotoPanel.Size = new System.Drawing.Size(305, 39);
            this.uxPhotoPanel.GotFocus += new System.EventHandler(this.uxPhotoPanel_GotFocus);
            // 
            // uxJpLine
            // 
            this.uxJpLine.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.uxJpLine.Location = new System.Drawing.Point(7, 20);
            this.uxJpLine.Name = "uxJpLine";
            this.uxJpLine.Size = new System.Drawing.Size(235, 20);
            this.uxJpLine.Text = "selected line";
            // 
            // uxPanelPhotoAndButtons
            // 
            this.uxPanelPhotoAndButtons.BackColor = System.Drawing.Color.Black;
            this.uxPanelPhotoAndButtons.Controls.Add(this.uxPanelPrevNextClosePhoto);
            this.uxPanelPhotoAndButtons.Controls.Add(this.uxPhotoPanel);
            this.uxPanelPhotoAndButtons.Location = new System.Drawing.Point(3, 108);
            this.uxPanelPhotoAndButtons.Name = "uxPanelPhotoAndButtons";
            this.uxPanelPhotoAndButtons.Size = new System.Drawing.Size(311, 76);
            this.uxPanelPhotoAndButtons.Visible = false;
            // 
            // uxPanelPrevNextClosePhoto
            // 
            this.uxPanelPrevNextClosePhoto.AutoScroll = true;
            this.uxPanelPrevNextClosePhoto.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.uxPanelPrevNextClosePhoto.Controls.Add(this.uxClosePhotoPanel);
            this.uxPanelPrevNextClosePhoto.Controls.Add(this.uxNext);
            this.uxPanelPrevNextClosePhoto.Controls.Add(this.uxPrev);
            this.uxPanelPrevNextClosePhoto.Location = new System.Drawing.Point(5, 3);
            this.uxPanelPrevNextClosePhoto.Name = "uxPanelPrevNextClosePhoto";
            this.uxPanelPrevNextClosePhoto.Size = new System.Drawing.Size(303, 26);
            // 
            // uxClosePhotoPanel
            // 
            this.uxClosePhotoPanel.Location = new System.Drawing.Point(103, 2);
            this.uxClosePhotoPanel.Name = "uxClosePhotoPanel";
            this.uxClosePhotoPanel.Size = new System.Drawing.Size(104, 21);
            this.uxClosePhotoPanel.TabIndex = 3;
            this.uxClosePhotoPanel.Text = "Close photo";
            this.uxClosePhotoPanel.Click += new System.EventHandler(this.uxClosePhotoPanel_Click);
            // 
            // uxNext
            // 
            this.uxNext.Location = new System.Drawing.Point(244, 2);
            this.uxNext.Name = "uxNext";
            this.uxNext.Size = new System.Drawing.Size(56, 21);
            this.uxNext.TabIndex = 2;
            this.uxNext.Text = ">>";
            this.uxNext.Click += new System.EventHandler(this.uxNext_Click);
            // 
            // uxPrev
            // 
            this.uxPrev.Location = new System.Drawing.Point(3, 2);
            this.uxPrev.Name = "uxPrev";
            this.uxPrev.Size = new System.Drawing.Size(56, 21);
            this.uxPrev.TabIndex = 1;
            this.uxPrev.Text = "<<";
            this.uxPrev.Click += new System.EventHandler(this.uxPrev_Click);
            // 
            // uxPhotoBtn
            // 
            this.uxPhotoBtn.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.uxPhotoBtn.Location = new System.Drawing.Point(192, 208);
            this.uxPhotoBtn.Name = "uxPhotoBtn";
            this.uxPhotoBtn.Size = new System.Drawing.Size(63, 26);
            this.uxPhotoBtn.TabIndex = 6;
            this.uxPhotoBtn.Text = "Photo";
            this.uxPhotoBtn.Visible = false;
            this.uxPhotoBtn.Click += new System.EventHandler(this.uxPhotoBtn_Click);
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxClose.Location = new System.Drawing.Point(248, 3);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(67, 30);
            this.uxClose.TabIndex = 12;
            this.uxClose.Text = "Close";
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxGps
            // 
            this.uxGps.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.uxGps.Location = new System.Drawing.Point(257, 208);
            this.uxGps.Name = "uxGps";
            this.uxGps.Size = new System.Drawing.Size(55, 26);
            this.uxGps.TabIndex = 17;
            this.uxGps.Text = "Gps";
            this.uxGps.Click += new System.EventHandler(this.uxGps_Click);
            // 
            // TrainLineVisualization
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.FromArgb(192, 224, 255);
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxGps);
            this.Controls.Add(this.uxPanelPhotoAndButtons);
            this.Controls.Add(this.uxClose);
            this.Controls.Add(this.uxPhotoBtn);
            this.Controls.Add(this.uxLine);
            this.Controls.Add(this.uxPanelTransferFrame);
            this.Controls.Add(this.uxPanelStationFrame);
            this.Controls.Add(this.uxJpLine);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.MinimizeBox = false;
            this.Name = "TrainLineVisualization";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.TrainLineVisualization_Deactivate);
            this.Activated += new System.EventHandler(this.TrainLineVisualization_Activated);
            this.GotFocus += new System.EventHandler(this.TrainLineVisualization_GotFocus);
            this.Resize += new System.EventHandler(this.TrainLineVisualization_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TrainLineVisualization_KeyDown);
            this.uxPanelStationFrame.ResumeLayout(false);
            this.uxPanelTransferFrame.ResumeLayout(false);
            this.uxPhotoPanel.ResumeLayout(false);
            this.uxPanelPhotoAndButtons.ResumeLayout(false);
            this.uxPanelPrevNextClosePhoto.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Splits startingPoint into names and loads the lists. For "Alpha : x (Blue : y)", the
        /// first colon is at 6 and "(" is at 10. The next colon after "(" is at 16, so the line
        /// name is Substring(11, 5) trimmed to "Blue". The station name is Substring(0, 5), which
        /// gives "Alpha".
        /// </summary>
        private void Populate()
        {
            int indexOfFirstColon = startingPoint.IndexOf(':');
            int indexOfStart = startingPoint.IndexOf('(');
            int indexOfEnd = startingPoint.IndexOf(')');
            // If the text has no "(", indexOfStart is -1 and this call throws before line is set.
            int indexof2ndColon = startingPoint.IndexOf(':', indexOfStart);
            string lineName = startingPoint.Substring(indexOfStart + 1, indexof2ndColon - indexOfStart - 1).Trim();
            // The "- 1" drops the character just before the colon, the space in " : ".
            string stationName = startingPoint.Substring(0, indexOfFirstColon - 1).Trim();

            line = train.TrainLine(lineName);
            station = line.TrainStation(stationName);
            stationInt = line.TrainStationNumber(stationName);
            PopulateStations();
            PopulateTransfers();

        }
        /// <summary>
        /// CheckedChanged fires for the button being unchecked as well as the one being checked, so
        /// only the checked one acts. Because PopulateStations attaches this handler before it
        /// checks the current station's button, the handler also runs during every rebuild.
        /// </summary>
        private void uxStation_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton r = (RadioButton)sender;
            if (r.Checked)
            {
                try
                {
                    string s = r.Text;
                    int i = s.IndexOf(':');
                    // Radio text is "Name : JpName" as PopulateStations builds it, so the English
                    // name is recovered the same way Populate does it.
                    s = s.Substring(0, i - 1).Trim();
                    station = line.TrainStation(s);
                    stationInt = line.TrainStationNumber(s);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace);
                }

                PopulateTransfers();
                UpdateStationLabel();
            }
        }
        /// <summary>
        /// Switches to the chosen transfer line while keeping the same station. No transfer button
        /// starts checked, so a click always raises this event.
        /// </summary>
        private void uxTransefer_CheckChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Read before line changes, because station is then looked up again on the new
                // line.
                string currentStationName = station.Name;
                
                RadioButton r = (RadioButton)sender;
                line = train.TrainLine(r.Text);
                station = line.TrainStation(currentStationName);
                stationInt = line.TrainStationNumber(currentStationName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
            // These run even if the lookup above failed, and redraw with whatever line and station
            // are now set.
            PopulateStations();
            PopulateTransfers();
            SetFocus();
        }
        /// <summary>
        /// Gives focus to the checked station button, refreshes the header labels, and shows the
        /// Photo and Gps buttons only when the current station has photos or GPS data.
        /// </summary>
        private void SetFocus()
        {
            try
            {
                for (int i = 0; i < uxPanelStation.Controls.Count; i++)
                {
                    Control c = uxPanelStation.Controls[i];
                    // An exact type match, so only the station buttons count and nested panels are
                    // skipped.
                    if (c.GetType() == typeof(RadioButton))
                    {
                        RadioButton r = (RadioButton)c;
                        if (r.Checked)
                        {
                            r.Focus();
                        }
                    }
                }
                UpdateStationLabel();

                if (station.PhotoCount > 0)
                {
                    uxPhotoBtn.Visible = true;
                }
                else
                {
                    uxPhotoBtn.Visible = false;
                }
                if (station.Gps == null)
                {
                    uxGps.Visible = false;
                }
                else
                {
                    uxGps.Visible = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }
        private void UpdateStationLabel()
        {
            // For line "Blue" and station "Alpha", this gives "Blue : Alpha".
            uxLine.Text = line.Name + " : " + station.Name;
            uxJpLine.Text = line.JpName + " : " + station.JpName;
        }

        /// <summary>
        /// Rebuilds the station list for line, with one radio button per station, stacked top to
        /// bottom, and checks the one at stationInt.
        /// </summary>
        private void PopulateStations()
        {
            GC.Collect();
            uxPanelStation.SuspendLayout();
            try
            {
                int y = 0;
                int x = 0;
                // Row height scales with the screen height: 12 pixels at 240 tall, and 24 at 480.
                // Multiplying before dividing keeps the integer result exact for such heights.
                int height = 12* System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height/240;

                // Counts down so that removing a control does not shift the indexes still to be
                // visited. Any child that is not exactly a Panel is removed.
                for (int i = uxPanelStation.Controls.Count - 1; i >= 0; i--)
                {
                    Control c = uxPanelStation.Controls[i];
                    if (c.GetType() != typeof(Panel))
                    {
                        uxPanelStation.Controls.Remove(c);
                    }
                }
                RadioButton r = null;
                for (int i = 0; i < line.StationCount; i++)
                {
                    r = new RadioButton();
                    r.Text = line.TrainStation(i).Name + " : " + line.TrainStation(i).JpName;
                    r.Top = y;
                    r.Left = x;
                    r.Width = uxPanelStation.Width - 2;
                    r.Height = height;
                    r.CheckedChanged += new System.EventHandler(uxStation_CheckedChanged);
                    // Checking this button raises uxStation_CheckedChanged, which refreshes the
                    // transfers and labels for the same station.
                    if (i == stationInt)
                    {
                        r.Checked = true;
                    }
                    else
                    {
                        r.Checked = false;
                    }
                    uxPanelStation.Controls.Add(r);
                    y += height;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
            uxPanelStation.ResumeLayout();
        }
        /// <summary>
        /// Rebuilds the transfer list from scratch for station, leaving every button unchecked,
        /// then updates the Photo and Gps buttons. This way they follow every station or line
        /// change.
        /// </summary>
        private void PopulateTransfers()
        {
            GC.Collect();
            uxPanelTransfer.SuspendLayout();

            try
            {
                int y = 0;
                int x = 0;
                // Uses the same row height as PopulateStations, so the two lists line up.
                int height = 12 * System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 240;
                uxPanelTransfer.Controls.Clear();
                RadioButton r = null;
                for (int i = 0; i < station.TransferCount; i++)
                {
                    r = new RadioButton();
                    r.CheckedChanged += new System.EventHandler(uxTransefer_CheckChanged);
                    r.Text = station.TransferLineName(i);
                    r.Top = y;
                    r.Left = x;
                    r.Width = uxPanelTransfer.Width - 2;
                    r.Height = height;

                    uxPanelTransfer.Controls.Add(r);
                    y += height;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
            uxPanelTransfer.ResumeLayout();
            if (station.PhotoCount > 0)
            {
                uxPhotoBtn.Visible = true;
            }
            else
            {
                uxPhotoBtn.Visible = false;
            }
            if (station.Gps == null)
            {
                uxGps.Visible = false;
            }
            else
            {
                uxGps.Visible = true;
            }
        }
        private void uxPanelStation_GotFocus(object sender, System.EventArgs e)
        {
        }
        #region Photo
        /// <summary>
        /// Stretches the photo view to the whole screen and loads photo photoNo. The picture box is
        /// sized to the bitmap, so the AutoScroll panel scrolls larger images. The arrow buttons
        /// show only when the station has more than one photo.
        /// </summary>
        private void UpdatePhoto()
        {
            // Initialize panel settings
            uxPanelPhotoAndButtons.Left = 0;
            uxPanelPhotoAndButtons.Top = 0;
            uxPanelPhotoAndButtons.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            uxPanelPhotoAndButtons.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            uxPhotoPanel.Left = 1;
            uxPhotoPanel.Top = 1;
            uxPhotoPanel.Width = uxPanelPhotoAndButtons.Width - 2;
            uxPhotoPanel.Height = uxPanelPhotoAndButtons.Height - 2;
            uxPhotoPanel.Visible = true;

            uxPanelPrevNextClosePhoto.Left = 1;
            uxPanelPrevNextClosePhoto.Top = 1;
            uxPanelPrevNextClosePhoto.Width = uxPanelPhotoAndButtons.Width - 2;
            // The button bar is 22 pixels tall at 240 screen pixels, scaled like the list rows.
            uxPanelPrevNextClosePhoto.Height = 22 * System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 240;
            uxPanelPrevNextClosePhoto.Visible = true;
            if (this.station.PhotoCount == 1)
            {
                this.uxNext.Visible = false;
                this.uxPrev.Visible = false;
            }
            else
            {
                this.uxNext.Visible = true;
                this.uxPrev.Visible = true;
            }

            // Initialize picture box settings
            uxPhoto.Left = 1;
            uxPhoto.Top = 1;
            // Placeholder size, replaced by the bitmap's size on success or by 10 by 10 on
            // failure.
            uxPhoto.Width = this.uxPhotoPanel.ClientSize.Width - 2;
            uxPhoto.Height = this.uxPhotoPanel.ClientSize.Height - 2;


            bool bigPhoto = true;
            // A failed load moves forward to the next photo, wrapping around, and stops at the
            // photo just before the starting one, so each photo is tried once. With 3 photos
            // starting at 0, the stop point is 2, and photos 0, 1 and 2 are tried. With a single
            // photo, the stop point is 0 and only one attempt is made.
            int initialPhotoNo = photoNo-1;
            if (initialPhotoNo < 0)
            {
                initialPhotoNo = station.PhotoCount - 1;
            }
            while (bigPhoto)
            {
                try
                {
                    // Dropping and freeing the previous image first lets that bitmap be
                    // reclaimed before the next one is allocated.
                    Image shown = uxPhoto.Image;
                    uxPhoto.Image = null;
                    if (shown != null)
                        shown.Dispose();
                    GC.Collect();
                    // Replaces backslashes in the stored path with the platform's separator before
                    // loading.
                    Bitmap bitmap = new Bitmap((Instance.PhotoPath + station.PhotoName(photoNo)).Replace('\\', System.IO.Path.DirectorySeparatorChar));
                    uxPhoto.Width = bitmap.Width;
                    uxPhoto.Height = bitmap.Height;
                    uxPhoto.Left = 0;
                    uxPhoto.Top = 0;
                    // Set the source image to the PictureBox image.
                    this.uxPhoto.Image = bitmap;
                    bigPhoto = false;
                }
                catch (Exception ex)
                {
                    uxPhoto.Width = 10;
                    uxPhoto.Height = 10;
                    uxPhoto.Left = 0;
                    uxPhoto.Top = 0;
                    uxPhoto.Image = null;
                    MessageBox.Show(ex.Message + "\r\nPhoto '" + Instance.PhotoPath + station.PhotoName(photoNo) + "' to large");
                    // The start photo is compared before it is advanced, so reaching
                    // initialPhotoNo ends the loop with no image shown.
                    if (photoNo != initialPhotoNo)
                    {
                        bigPhoto = true;
                        photoNo++;
                        if (photoNo == station.PhotoCount)
                            photoNo = 0;
                    }
                    else
                    {
                        bigPhoto = false;
                    }
                }
            }
        }

        private void uxPhotoPanel_GotFocus(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Steps back with wraparound: with 3 photos, going back from 0 gives 2.
        /// </summary>
        private void PreviousPhoto()
        {

            this.photoNo--;
            if (this.photoNo < 0)
            {
                this.photoNo = station.PhotoCount - 1;
                UpdatePhoto();
            }
            else
            {
                UpdatePhoto();
            }
        }

        /// <summary>
        /// Steps forward with wraparound: with 3 photos, going forward from 2 gives 0.
        /// </summary>
        private void NextPhoto()
        {
            this.photoNo++;
            if (this.photoNo >= station.PhotoCount)
            {
                this.photoNo = 0;

                UpdatePhoto();
            }
            else
            {
                UpdatePhoto();
            }
        }

        private void TrainLineVisualization_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // photoNo is -1 while no photo is shown, so the arrow keys do nothing then. Up and
            // Left page back; Down and Right page forward.
            if (e.KeyCode == Keys.Up && photoNo >= 0)
            {
                // Marked as handled so the arrow key does not also move focus between the radio
                // buttons.
                e.Handled = true;
                this.PreviousPhoto();

            }
            if (e.KeyCode == Keys.Down && photoNo >= 0)
            {
                e.Handled = true;
                this.NextPhoto();
            }
            if (e.KeyCode == Keys.Left && photoNo >= 0)
            {
                e.Handled = true;
                this.PreviousPhoto();

            }
            if (e.KeyCode == Keys.Right && photoNo >= 0)
            {
                e.Handled = true;
                this.NextPhoto();
            } 

        }

        private void uxClosePhotoPanel_Click(object sender, System.EventArgs e)
        {
            this.uxPanelPhotoAndButtons.Visible = false;
            this.uxPhotoBtn.Visible = true;
            // Back to -1 so that the arrow keys are ignored again.
            this.photoNo = -1;
        }

        private void uxNext_Click(object sender, System.EventArgs e)
        {
            this.NextPhoto();
        }

        private void uxPrev_Click(object sender, System.EventArgs e)
        {
            this.PreviousPhoto();
        }

        /// <summary>
        /// Opens the viewer at the first photo. UpdatePhoto runs before the panel is shown, so the
        /// panel appears already laid out.
        /// </summary>
        private void uxPhotoBtn_Click(object sender, System.EventArgs e)
        {
            if (station.PhotoCount > 0)
            {
                photoNo = 0;
                UpdatePhoto();
                this.uxPanelPhotoAndButtons.Visible = true;
                this.uxPhotoBtn.Visible = false;
            }
        }
#endregion //Photo

        private void uxClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Puts the form back at 320 by 240 at the origin. The size changes here and in Deactivate
        /// raise Resize, which rebuilds the lists.
        /// </summary>
        private void TrainLineVisualization_Activated(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
            Height = 240;
            Width = 320;
            Top = 0;
            Left = 0;
            WindowState = FormWindowState.Maximized;

        }

        /// <summary>
        /// Shrinks the form to one pixel while another window is active.
        /// </summary>
        private void TrainLineVisualization_Deactivate(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            Height = 1;
            Width = 1;
            Top = 0;
            Left = 0;

        }

        private void TrainLineVisualization_GotFocus(object sender, System.EventArgs e)
        {
            Height = 240;
            Width = 320;
            Top = 0;
            Left = 0;
            WindowState = FormWindowState.Maximized;

        }

        /// <summary>
        /// If the station has no GPS data, only the button is hidden. Otherwise the shared map
        /// dialog is opened on the station's position, and GotoCurPosition is saved and restored
        /// around it.
        /// </summary>
        private void uxGps_Click(object sender, System.EventArgs e)
        {
            if (station.Gps == null)
            {
                this.uxGps.Visible = false;

            }
            else
            {
                GpsInfo gpsInfo = GpsInfo.Instance;
                gpsInfo.Owner = this;

                bool oldValue = gpsInfo.mapLoader.GotoCurPosition;
                gpsInfo.mapLoader.GotoCurPosition = false;
                gpsInfo.Longitude = station.Gps.longitude;
                gpsInfo.Latitude = station.Gps.latitude;
                // PopulateGpsInfo is subscribed only while the modal dialog is open. Removing it
                // with a new delegate instance still works, because delegates compare equal by
                // target and method.
                GpsTrainLineManager.Instance.PopulateGpsInfo += new GpsTrainLineManager.PopulateGpsInfoDelegate(PopulateGpsInfo);
                gpsInfo.ShowMapPanel(true, gpsInfo.Latitude, gpsInfo.Longitude, 2, 0);
                gpsInfo.ShowDialog();
                GpsTrainLineManager.Instance.PopulateGpsInfo -= new GpsTrainLineManager.PopulateGpsInfoDelegate(PopulateGpsInfo);
                gpsInfo.mapLoader.GotoCurPosition = oldValue;
            }
        }
        /// <summary>
        /// Builds markers for every station on the current line that falls inside any of the 3 by 3
        /// rectangles. A station is added once for each rectangle that contains it.
        /// </summary>
        private GpsManager.GpsInfoArrayList PopulateGpsInfo(object sender, GpsMapLoader.LatLongRectangle[,] rectangle, int centerX)
        {
            GpsManager.GpsInfoArrayList arrayList = new GpsManager.GpsInfoArrayList();
            for (int i = 0; i < this.line.StationCount; i++)
            {
                TrainStationInfo trainStationInfo = line.TrainStation(i);
                try
                {
                    if (trainStationInfo.Gps != null)
                    {
                        double longitude = trainStationInfo.Gps.longitude;
                        double latitude = trainStationInfo.Gps.latitude;
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                int x, y;
                                if (rectangle[j, k] != null && rectangle[j, k].Inside(longitude, latitude, out x, out y))//this checks if the image is inside, and returns the location within the image
                                {
                                    string name = trainStationInfo.Name;
                                    string type = "TrainStation";
                                    string address = "";
                                    // Positions are relative to the centre cell [1,1], and each
                                    // neighbouring cell shifts the position by 256. For example,
                                    // (10, 20) inside rectangle[2,0] becomes (266, -236).
                                    TalbeTo.GpsAssembly.GpsManager.GpsInfo info
                                            = new TalbeTo.GpsAssembly.GpsManager.GpsInfo(x + (j - 1) * 256, y + (k - 1) * 256, longitude, latitude, name, type, address, 0);
                                    arrayList.Add(info);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Caught per station, so one bad entry is reported and the remaining stations
                    // are still checked.
                    MessageBox.Show("Error in TrainLineVisualization.PopulateGpsInfo\n" + ex.Message);
                }
            }
            return arrayList;
        }
        private void TrainLineVisualization_Resize(object sender, System.EventArgs e)
        {
            // Runs on every resize, including the ones that Activated, Deactivate and GotFocus
            // cause.
            PhoneScreenResolution.Instance.ApplyScaling( this );
            // Populate reads startingPoint, until it has run once; after that the lists are laid out
            // again with the line and station the user chose (opening the map resizes the form).
            if (line == null)
            {
                Populate();
            }
            else
            {
                PopulateStations();
                PopulateTransfers();
            }
        }
    }
}
