/*
 * Main menu form for the traveler application. The constructor registers the menu pictures and
 * buttons for aspect-preserving scaling, centres the splash picture and starts a one-shot timer.
 * That timer runs the registration check in uxOk_Click once the message loop is running. From the
 * menu, the car picture leads to the GPS view, the train picture loads TravelInfo.xml and opens
 * transport selection, and Exit saves tracker state and shuts down GPS. On deactivation the form
 * shrinks to 1x1, and on activation it is restored to 320x240 and maximized.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using TalbeTo.GpsAssembly;
using TalbeTo.TravelerXmlAssembly;
using TalbeTo.Utils;



using System.Threading;


namespace TalbeTo
{
	/// <summary>
	/// Main menu of the application.
	/// </summary>
	public class TravelerMainApp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label uxLabel;
		private System.Windows.Forms.Button uxClickMe;
        private System.Windows.Forms.Panel uxBackgroundPanel;
        private System.Windows.Forms.Panel uxMenuPanel;
        private System.Windows.Forms.ProgressBar uxProgressBar;
        private System.Windows.Forms.Timer uxProgressTimer;
        private System.Windows.Forms.Button uxClose;
        private System.Windows.Forms.Button uxOk;
        private System.Windows.Forms.Button uxHide;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Microsoft.WindowsCE.Forms.InputPanel uxInputPanel;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Button uxUpdate;
        private System.Windows.Forms.Label uxVersion;
        private System.Windows.Forms.PictureBox uxCar;
        private System.Windows.Forms.PictureBox uxUseTrainMode;
        private PictureBox uxSpashPicture;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TravelerMainApp));
            this.uxLabel = new System.Windows.Forms.Label();
            this.uxClickMe = new System.Windows.Forms.Button();
            this.uxBackgroundPanel = new System.Windows.Forms.Panel();
            this.uxMenuPanel = new System.Windows.Forms.Panel();
            this.uxHide = new System.Windows.Forms.Button();
            this.uxUseTrainMode = new System.Windows.Forms.PictureBox();
            this.uxCar = new System.Windows.Forms.PictureBox();
            this.uxVersion = new System.Windows.Forms.Label();
            this.uxUpdate = new System.Windows.Forms.Button();
            this.uxProgressBar = new System.Windows.Forms.ProgressBar();
            this.uxClose = new System.Windows.Forms.Button();
            this.uxSpashPicture = new System.Windows.Forms.PictureBox();
            this.uxOk = new System.Windows.Forms.Button();
            this.uxProgressTimer = new System.Windows.Forms.Timer();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.uxInputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.timer2 = new System.Windows.Forms.Timer();
            this.uxBackgroundPanel.SuspendLayout();
            this.uxMenuPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxLabel
            // 
            this.uxLabel.Location = new System.Drawing.Point(0, 0);
            this.uxLabel.Name = "uxLabel";
            this.uxLabel.Size = new System.Drawing.Size(100, 20);
            // 
            // uxClickMe
            // 
            this.uxClickMe.Location = new System.Drawing.Point(0, 0);
            this.uxClickMe.Name = "uxClickMe";
            this.uxClickMe.Size = new System.Drawing.Size(72, 20);
            this.uxClickMe.TabIndex = 0;
            // 
            // uxBackgroundPanel
            // 
            this.uxBackgroundPanel.BackColor = System.Drawing.Color.Black;
            this.uxBackgroundPanel.Controls.Add(this.uxMenuPanel);
            this.uxBackgroundPanel.Controls.Add(this.uxOk);
            this.uxBackgroundPanel.Location = new System.Drawing.Point(4, 3);
            this.uxBackgroundPanel.Name = "uxBackgroundPanel";
            this.uxBackgroundPanel.Size = new System.Drawing.Size(313, 234);
            // 
            // uxMenuPanel
            // 
            this.uxMenuPanel.BackColor = System.Drawing.Color.White;
            this.uxMenuPanel.Controls.Add(this.uxHide);
            this.uxMenuPanel.Controls.Add(this.uxUseTrainMode);
            this.uxMenuPanel.Controls.Add(this.uxCar);
            this.uxMenuPanel.Controls.Add(this.uxVersion);
            this.uxMenuPanel.Controls.Add(this.uxUpdate);
            this.uxMenuPanel.Controls.Add(this.uxProgressBar);
            this.uxMenuPanel.Controls.Add(this.uxClose);
            this.uxMenuPanel.Controls.Add(this.uxSpashPicture);
            this.uxMenuPanel.Location = new System.Drawing.Point(-4, 3);
            this.uxMenuPanel.Name = "uxMenuPanel";
            this.uxMenuPanel.Size = new System.Drawing.Size(320, 228);
            this.uxMenuPanel.GotFocus += new System.EventHandler(this.uxMenuPanel_GotFocus);
            // 
            // uxHide
            // 
            this.uxHide.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxHide.Location = new System.Drawing.Point(237, 89);
            this.uxHide.Name = "uxHide";
            this.uxHide.Size = new System.Drawing.Size(77, 60);
            this.uxHide.TabIndex = 78;
            this.uxHide.Text = "Hide";
            this.uxHide.Click += new System.EventHandler(this.uxHide_Click);
            // 
            // uxUseTrainMode
            // 
            this.uxUseTrainMode.Image = ((System.Drawing.Image)(resources.GetObject("uxUseTrainMode.Image")));
            this.uxUseTrainMode.Location = new System.Drawing.Point(8, 89);
            this.uxUseTrainMode.Name = "uxUseTrainMode";
            this.uxUseTrainMode.Size = new System.Drawing.Size(224, 60);
            this.uxUseTrainMode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxUseTrainMode.Click += new System.EventHandler(this.uxSelectXmlFile_Click);
            this.uxUseTrainMode.Paint += new System.Windows.Forms.PaintEventHandler(this.uxUseTrainMode_Paint);
            // 
            // uxCar
            // 
            this.uxCar.Image = ((System.Drawing.Image)(resources.GetObject("uxCar.Image")));
            this.uxCar.Location = new System.Drawing.Point(7, 23);
            this.uxCar.Name = "uxCar";
            this.uxCar.Size = new System.Drawing.Size(224, 62);
            this.uxCar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxCar.Click += new System.EventHandler(this.uxGps_Click);
            this.uxCar.Paint += new System.Windows.Forms.PaintEventHandler(this.uxCar_Paint);
            // 
            // uxVersion
            // 
            this.uxVersion.BackColor = System.Drawing.Color.White;
            this.uxVersion.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.uxVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.uxVersion.Location = new System.Drawing.Point(2, 0);
            this.uxVersion.Name = "uxVersion";
            this.uxVersion.Size = new System.Drawing.Size(316, 20);
            this.uxVersion.Text = "2.0";
            // 
            // uxUpdate
            // 
            this.uxUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxUpdate.Location = new System.Drawing.Point(8, 156);
            this.uxUpdate.Name = "uxUpdate";
            this.uxUpdate.Size = new System.Drawing.Size(224, 59);
            this.uxUpdate.TabIndex = 74;
            this.uxUpdate.Text = "Update";
            this.uxUpdate.Click += new System.EventHandler(this.uxUpdate_Click);
            // 
            // uxProgressBar
            // 
            this.uxProgressBar.Location = new System.Drawing.Point(4, 221);
            this.uxProgressBar.Name = "uxProgressBar";
            this.uxProgressBar.Size = new System.Drawing.Size(310, 13);
            this.uxProgressBar.Visible = false;
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxClose.Location = new System.Drawing.Point(237, 23);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(76, 62);
            this.uxClose.TabIndex = 75;
            this.uxClose.Text = "Exit";
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxSpashPicture
            // 
            this.uxSpashPicture.Image = ((System.Drawing.Image)(resources.GetObject("uxSpashPicture.Image")));
            this.uxSpashPicture.Location = new System.Drawing.Point(0, 0);
            this.uxSpashPicture.Name = "uxSpashPicture";
            this.uxSpashPicture.Size = new System.Drawing.Size(320, 240);
            this.uxSpashPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxSpashPicture.Visible = false;
            this.uxSpashPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.uxSpashPicture_Paint);
            // 
            // uxOk
            // 
            this.uxOk.Location = new System.Drawing.Point(0, 187);
            this.uxOk.Name = "uxOk";
            this.uxOk.Size = new System.Drawing.Size(10, 41);
            this.uxOk.TabIndex = 78;
            this.uxOk.Text = "Agree and continue (version 1.1.0.0)";
            this.uxOk.Click += new System.EventHandler(this.uxOk_Click);
            // 
            // uxProgressTimer
            // 
            this.uxProgressTimer.Tick += new System.EventHandler(this.uxProgressTimer_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // TravelerMainApp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxBackgroundPanel);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "TravelerMainApp";
            this.Text = "Traveler";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.TravelerMainApp_Deactivate);
            this.Load += new System.EventHandler(this.TravelerMainApp_Load);
            this.LostFocus += new System.EventHandler(this.TravelerMainApp_LostFocus);
            this.Activated += new System.EventHandler(this.TravelerMainApp_Activated);
            this.GotFocus += new System.EventHandler(this.TravelerMainApp_GotFocus);
            this.Resize += new System.EventHandler(this.TravelerMainApp_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TravelerMainApp_KeyDown);
            this.uxBackgroundPanel.ResumeLayout(false);
            this.uxMenuPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		public TravelerMainApp()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // These controls are handed to the shared scaler by name, to keep their aspect ratio,
            // before the first ApplyScaling call below.
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(this.uxCar);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(this.uxUseTrainMode);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(this.uxUpdate);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(this.uxHide);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(this.uxClose);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(this.uxSpashPicture);
            PhoneScreenResolution.Instance.ApplyScaling(this);

            // Centres the splash picture vertically on the whole screen; for example, a 320-high
            // screen and a 240-high picture give Top = 40.
            uxSpashPicture.Top = (Screen.PrimaryScreen.Bounds.Height - uxSpashPicture.Height)/2;
            uxVersion.Font = new Font(FontFamily.GenericMonospace, 12, FontStyle.Bold);
           
            // A 1 ms timer defers the registration check until after construction; timer2_Tick
            // disables it before calling uxOk_Click, so the check runs only once.
            timer2.Interval = 1;
            timer2.Enabled = true;
		}

        /// <summary>
        /// Loads the file through the shared Reader, then puts the part after the last backslash in
        /// the title. For example, "\\Storage\\TravelInfo.xml" gives "Traveler &lt;&lt;
        /// TravelInfo.xml", and a name with no backslash is used whole.
        /// </summary>
        public void LoadData(string fileName)
        {
            Reader.Instance.Load(fileName);
            string[] pieces = fileName.Split('\\');
            Text = "Traveler << " + pieces[pieces.Length-1];
        }




        private void label1_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// Starts the progress animation and pumps messages so it can paint before the synchronous
        /// XML load. The timer is stopped and the bar hidden before the transport dialog is shown
        /// modally.
        /// </summary>
        private void uxSelectXmlFile_Click(object sender, System.EventArgs e)
        {
            uxProgressTimer.Enabled = true;
            Application.DoEvents();

            string fileName = FileSystem.TrainLinePath + "\\TravelInfo.xml";
           
            LoadData(fileName);
            SelectTransportationType select = new SelectTransportationType();
            select.Owner = this;
            uxProgressTimer.Enabled = false;
            uxProgressBar.Visible = false;
            select.ShowDialog();
        }

        /// <summary>
        /// The four arrow keys are matched and ignored; because KeyPreview is set, the form sees
        /// them before its controls do.
        /// </summary>
        private void TravelerMainApp_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Up:
                    break;
                case System.Windows.Forms.Keys.Down:
                    break;
                case System.Windows.Forms.Keys.Right:
                    break;
                case System.Windows.Forms.Keys.Left:
                    break;
            }
        }

        /// <summary>
        /// Steps the bar 10, 20, ... 90 and then back to 0; at exactly 90 the else branch resets
        /// it, so Value never exceeds 90.
        /// </summary>
        private void uxProgressTimer_Tick(object sender, System.EventArgs e)
        {
            uxProgressBar.Visible = true;
            if (uxProgressBar.Value < 90)
            {
                uxProgressBar.Value += 10;
            }
            else
            {
                uxProgressBar.Value = 0;
            }
        }

        private void TravelerMainApp_LostFocus(object sender, System.EventArgs e)
        {
        }

        private void TravelerMainApp_GotFocus(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Restores the full 320x240 size at the origin and maximizes, reversing the 1x1 shrink
        /// done on deactivation.
        /// </summary>
        private void TravelerMainApp_Activated(object sender, System.EventArgs e)
        {
            uxProgressBar.Visible = false;
            this.Height = 240;
            this.Width = 320;
            this.Top = 0;
            this.Left = 0;
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Shrinks the form to a 1x1 window at the origin in Normal state; uxHide_Click calls this
        /// directly to hide the menu without closing it.
        /// </summary>
        private void TravelerMainApp_Deactivate(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            this.Height = 1;
            this.Width = 1;
            this.Top = 0;
            this.Left = 0;
        }

        /// <summary>
        /// Progress callback for GpsTracker.Load. Any exception from setting Value, such as a
        /// number outside the bar's range, is caught and ignored so loading carries on.
        /// </summary>
        private void InstanceLoadHandler(object sender, int progress)
        {
            try
            {
                uxProgressBar.Value = progress;
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Ensures default.gpsTracker is loaded only on the first GPS click made through this form.
        /// </summary>
        private bool firstTime = true;
        

        /// <summary>
        /// Hides every menu control, shows the splash and disables the form while GPS state is
        /// obtained and the saved tracker is loaded. It then asks whether map downloads may use the
        /// network, restores the menu and shows the GPS info form modally as a child of this form.
        /// </summary>
        private void uxGps_Click(object sender, System.EventArgs e)
        {
            uxProgressTimer.Enabled = true;
            
            uxProgressBar.Visible = false;
            this.Enabled = false;
            uxCar.Visible = false;
            this.uxUseTrainMode.Visible = false;
            uxHide.Visible = false;
            this.uxClose.Visible = false;
            this.uxUpdate.Visible = false;
            

            uxSpashPicture.BringToFront();
            uxSpashPicture.Visible = true;
            
            Application.DoEvents();

            uxProgressTimer.Enabled = false;


            GpsInfo info = GpsInfo.Instance;
            Application.DoEvents();

            if (File.Exists("default.gpsTracker") && firstTime)
            {
                firstTime = false;
                // The progress handler is attached only around this load and detached afterwards,
                // so later progress reports do not reach this form's bar.
                GpsTracker.Instance.Progress += new GpsTracker.ProgressDelegate(InstanceLoadHandler);
                GpsTracker.Instance.Load("default.gpsTracker");
                GpsTracker.Instance.Progress -= new GpsTracker.ProgressDelegate(InstanceLoadHandler);
                Application.DoEvents();
            }
            this.Enabled = true;
            info.Owner = this;

            Application.DoEvents();


            
            YesNoForm form = new YesNoForm();

            form.Question = "Do you want to enable downloading maps?   Your provider may charge you for this";
            form.ShowDialog();

            // Any result other than Yes turns network map downloads off.
            if (form.Result == DialogResult.Yes)
            {
                GpsMapFileManager.Instance.UseNetwork = true;
            }
            else
            {
                GpsMapFileManager.Instance.UseNetwork = false;
            }


            uxSpashPicture.SendToBack();
            uxSpashPicture.Visible = false;
            uxCar.Visible = true;
            this.uxUseTrainMode.Visible = true;
            this.uxHide.Visible = true;
            this.uxClose.Visible = true;
            this.uxUpdate.Visible = true;
            info.ShowDialog();

            this.Enabled = true;
            
            
            this.uxProgressBar.Visible = false;

        }

        /// <summary>
        /// Saves tracker state first, then closes the GPS device if it is open. The GPS info form
        /// is disposed and closed only when InstanceNoAutoCreate reports one, instead of being
        /// reached through Instance alone.
        /// </summary>
        private void uxClose_Click(object sender, System.EventArgs e)
        {
            GpsTracker.Instance.Save("default.gpsTracker");


            

            this.Close();
            

            if (GpsReader.Instance.GpsDevice.Opened)
            {
                GpsReader.Instance.GpsDevice.Close();
            }

            if (GpsInfo.InstanceNoAutoCreate != null)
            {
                GpsInfo.Instance.Dispose();
                GpsInfo.Instance.Close();
            }


           
            GC.Collect();
        }

        ~TravelerMainApp()
        {
            GC.Collect();
        }


        /// <summary>
        /// Registration check. It reads Registration.xml from the maps folder, strips line breaks
        /// from the root element's text and compares the result with the device ID encrypted by
        /// Cryptography.Encrypt; a match sets RegistrationCorrect. Otherwise the code entry dialog
        /// is shown, its verdict is stored, and the entered code is written back as a fresh
        /// Registration.xml.
        /// </summary>
        private void uxOk_Click(object sender, System.EventArgs e)
		{
            try
            {
                uxProgressBar.Visible = false;
                uxOk.Visible = false;

                DeviceId.RegistrationCorrect = false;
                // Get the file
                try
                {
                    if (File.Exists(FileSystem.MapsPath + "Registration.xml") == true)
                    {
                        // get the registration code file
                        try
                        {
                            TextReader reader1 = File.OpenText(FileSystem.MapsPath + "Registration.xml");

                            string str = reader1.ReadToEnd();
                            reader1.Close();

                            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                            xmlDoc.LoadXml(str);
                            System.Xml.XmlNode node = xmlDoc.DocumentElement;
                            string content = node.InnerText;
                            // The file written below puts the code on its own line between the
                            // tags, so the CRLFs must be removed before comparing.
                            content = content.Replace("\r\n", "");

                            string encryptStr = Cryptography.Encrypt(DeviceId.GetDeviceID(), "<registration-key>");


                            if (encryptStr == content)
                            {
                                DeviceId.RegistrationCorrect = true;
                            }

                        }
                        catch
                        {
                        }
                    }

                    // Reached when the file is missing, unreadable, unparsable or does not match;
                    // an I/O error while rewriting it falls to the outer catch, which leaves
                    // RegistrationCorrect false.
                    if (DeviceId.RegistrationCorrect == false)
                    {
                        EnterRegistrationCode enterCode = new EnterRegistrationCode();

                        enterCode.ShowDialog();
                        DeviceId.RegistrationCorrect = enterCode.RegistrationCorrect;

                        if (File.Exists(FileSystem.MapsPath + "Registration.xml") == true)
                        {
                            // delete the old registration code file
                            File.Delete(FileSystem.MapsPath + "Registration.xml");
                        }


                        TextWriter writer1 = File.CreateText(FileSystem.MapsPath + "Registration.xml");
                        writer1.WriteLine("<Registration>");
                        writer1.WriteLine(enterCode.RegistrationCode);
                        writer1.WriteLine("</Registration>");
                        writer1.Close();
                    }
                }
                catch
                {
                    DeviceId.RegistrationCorrect = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
		}

        private void TravelerMainApp_Load(object sender, EventArgs e)
        {
            string versionString = "";
            versionString += Assembly.GetExecutingAssembly().GetName().Version.Major;
            versionString += ".";
            versionString += Assembly.GetExecutingAssembly().GetName().Version.Minor;
            versionString += ".";
            versionString += Assembly.GetExecutingAssembly().GetName().Version.Build;
            versionString += ".";
            versionString += Assembly.GetExecutingAssembly().GetName().Version.Revision;


            this.uxOk.Text = "Agree and continue (version " + versionString + ")";



            this.uxVersion.Text = "V" + versionString;
            GpsTracker.Instance.AppVersion = uxVersion.Text;

        }

        private void RI_Click(object sender, EventArgs e)
        {

        }

        private void uxHide_Click(object sender, EventArgs e)
        {
            TravelerMainApp_Deactivate(sender, e);
        }

        private void TravelerMainApp_Resize(object sender, EventArgs e)
        {
            // Rescaling happens on every resize, including the 1x1 shrink on deactivation; the
            // version font is set again after scaling.
            PhoneScreenResolution.Instance.ApplyScaling(this);
            uxVersion.Font = new Font(FontFamily.GenericMonospace, 12, FontStyle.Bold);
        }

        /// <summary>
        /// The soft input panel is enabled while the browser control has focus and disabled when
        /// focus leaves it.
        /// </summary>
        private void uxWebBrowser_GotFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = true;
        }

        private void uxWebBrowser_LostFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = false;
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Enabled = false;
            uxOk_Click(sender, e);
        }

        private void uxWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
        }

        /// <summary>
        /// Opens the update page through Network.OpenPIE.
        /// </summary>
        private void uxUpdate_Click(object sender, EventArgs e)
        {
            Network.OpenPIE("http://www.updates.example/MobileAdsenseUpdate.php");
        }


        private void uxMenuPanel_GotFocus(object sender, EventArgs e)
        {
        
        }

        /// <summary>
        /// Draws a 4-pixel black frame around the picture; the -1 keeps the right and bottom edges
        /// inside the drawable area.
        /// </summary>
        private void uxCar_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(Color.Black, 4))
                g.DrawRectangle(pen, 0, 0, this.uxCar.Width-1, this.uxCar.Height-1);
        }

        /// <summary>
        /// Same frame as uxCar_Paint, sized to the train-mode picture.
        /// </summary>
        private void uxUseTrainMode_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(Color.Black, 4))
                g.DrawRectangle(pen, 0, 0, this.uxUseTrainMode.Width - 1, this.uxUseTrainMode.Height - 1);
        }

        /// <summary>
        /// Same frame again, around the splash picture.
        /// </summary>
        private void uxSpashPicture_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(Color.Black, 4))
                g.DrawRectangle(pen, 0, 0, this.uxSpashPicture.Width - 1, this.uxSpashPicture.Height - 1);
        }


	}
}
