namespace TalbeTo
{
    partial class GpsMenu
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GpsMenu));
            this.uxProgressBar = new System.Windows.Forms.ProgressBar();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.uxSaveTrackDialog = new System.Windows.Forms.SaveFileDialog();
            this.uxLessButton = new System.Windows.Forms.PictureBox();
            this.uxTrackOnPictureBox = new System.Windows.Forms.PictureBox();
            this.uxTrackOffPictureBox = new System.Windows.Forms.PictureBox();
            this.uxClearTrackPictureBox = new System.Windows.Forms.PictureBox();
            this.uxSaveTrackPictureBox = new System.Windows.Forms.PictureBox();
            this.uxLoadTrackPictureBox = new System.Windows.Forms.PictureBox();
            this.uxDisableNetwork = new System.Windows.Forms.PictureBox();
            this.uxEnableNetwork = new System.Windows.Forms.PictureBox();
            this.uxMoreButton = new System.Windows.Forms.PictureBox();
            this.uxRouteTypeAndRoutingProvider = new System.Windows.Forms.PictureBox();
            this.uxArrowBack = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxProgressBar
            // 
            this.uxProgressBar.Location = new System.Drawing.Point(4, 214);
            this.uxProgressBar.Name = "uxProgressBar";
            this.uxProgressBar.Size = new System.Drawing.Size(313, 23);
            this.uxProgressBar.Visible = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // uxLessButton
            // 
            this.uxLessButton.Image = ((System.Drawing.Image)(resources.GetObject("uxLessButton.Image")));
            this.uxLessButton.Location = new System.Drawing.Point(6, 1);
            this.uxLessButton.Name = "uxLessButton";
            this.uxLessButton.Size = new System.Drawing.Size(100, 84);
            this.uxLessButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxLessButton.Click += new System.EventHandler(this.uxLessButton_Click);
            this.uxLessButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxLessButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxTrackOnPictureBox
            // 
            this.uxTrackOnPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxTrackOnPictureBox.Image")));
            this.uxTrackOnPictureBox.Location = new System.Drawing.Point(6, 88);
            this.uxTrackOnPictureBox.Name = "uxTrackOnPictureBox";
            this.uxTrackOnPictureBox.Size = new System.Drawing.Size(100, 84);
            this.uxTrackOnPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxTrackOnPictureBox.Click += new System.EventHandler(this.uxTrackOnPictureBox_Click);
            this.uxTrackOnPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxTrackOnPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxTrackOffPictureBox
            // 
            this.uxTrackOffPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxTrackOffPictureBox.Image")));
            this.uxTrackOffPictureBox.Location = new System.Drawing.Point(6, 88);
            this.uxTrackOffPictureBox.Name = "uxTrackOffPictureBox";
            this.uxTrackOffPictureBox.Size = new System.Drawing.Size(100, 84);
            this.uxTrackOffPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxTrackOffPictureBox.Visible = false;
            this.uxTrackOffPictureBox.Click += new System.EventHandler(this.uxTrackOffPictureBox_Click);
            this.uxTrackOffPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxTrackOffPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxClearTrackPictureBox
            // 
            this.uxClearTrackPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxClearTrackPictureBox.Image")));
            this.uxClearTrackPictureBox.Location = new System.Drawing.Point(217, 88);
            this.uxClearTrackPictureBox.Name = "uxClearTrackPictureBox";
            this.uxClearTrackPictureBox.Size = new System.Drawing.Size(100, 84);
            this.uxClearTrackPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxClearTrackPictureBox.Click += new System.EventHandler(this.uxClearTrackPictureBox_Click);
            this.uxClearTrackPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxClearTrackPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxSaveTrackPictureBox
            // 
            this.uxSaveTrackPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxSaveTrackPictureBox.Image")));
            this.uxSaveTrackPictureBox.Location = new System.Drawing.Point(111, 1);
            this.uxSaveTrackPictureBox.Name = "uxSaveTrackPictureBox";
            this.uxSaveTrackPictureBox.Size = new System.Drawing.Size(100, 84);
            this.uxSaveTrackPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxSaveTrackPictureBox.Click += new System.EventHandler(this.uxSaveTrackPictureBox_Click);
            this.uxSaveTrackPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxSaveTrackPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxLoadTrackPictureBox
            // 
            this.uxLoadTrackPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxLoadTrackPictureBox.Image")));
            this.uxLoadTrackPictureBox.Location = new System.Drawing.Point(111, 88);
            this.uxLoadTrackPictureBox.Name = "uxLoadTrackPictureBox";
            this.uxLoadTrackPictureBox.Size = new System.Drawing.Size(100, 84);
            this.uxLoadTrackPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxLoadTrackPictureBox.Click += new System.EventHandler(this.uxLoadTrackPictureBox_Click);
            this.uxLoadTrackPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxLoadTrackPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxDisableNetwork
            // 
            this.uxDisableNetwork.BackColor = System.Drawing.Color.White;
            this.uxDisableNetwork.Image = ((System.Drawing.Image)(resources.GetObject("uxDisableNetwork.Image")));
            this.uxDisableNetwork.Location = new System.Drawing.Point(164, 175);
            this.uxDisableNetwork.Name = "uxDisableNetwork";
            this.uxDisableNetwork.Size = new System.Drawing.Size(154, 61);
            this.uxDisableNetwork.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxDisableNetwork.Click += new System.EventHandler(this.uxDisableNetwork_Click);
            this.uxDisableNetwork.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxDisableNetwork.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxEnableNetwork
            // 
            this.uxEnableNetwork.BackColor = System.Drawing.Color.White;
            this.uxEnableNetwork.Image = ((System.Drawing.Image)(resources.GetObject("uxEnableNetwork.Image")));
            this.uxEnableNetwork.Location = new System.Drawing.Point(164, 175);
            this.uxEnableNetwork.Name = "uxEnableNetwork";
            this.uxEnableNetwork.Size = new System.Drawing.Size(154, 61);
            this.uxEnableNetwork.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxEnableNetwork.Click += new System.EventHandler(this.uxEnableNetwork_Click);
            this.uxEnableNetwork.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxEnableNetwork.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxMoreButton
            // 
            this.uxMoreButton.Image = ((System.Drawing.Image)(resources.GetObject("uxMoreButton.Image")));
            this.uxMoreButton.Location = new System.Drawing.Point(217, 1);
            this.uxMoreButton.Name = "uxMoreButton";
            this.uxMoreButton.Size = new System.Drawing.Size(100, 84);
            this.uxMoreButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxMoreButton.Click += new System.EventHandler(this.uxMoreButton_Click_1);
            this.uxMoreButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxMoreButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxRouteTypeAndRoutingProvider
            // 
            this.uxRouteTypeAndRoutingProvider.BackColor = System.Drawing.Color.White;
            this.uxRouteTypeAndRoutingProvider.Image = ((System.Drawing.Image)(resources.GetObject("uxRouteTypeAndRoutingProvider.Image")));
            this.uxRouteTypeAndRoutingProvider.Location = new System.Drawing.Point(6, 175);
            this.uxRouteTypeAndRoutingProvider.Name = "uxRouteTypeAndRoutingProvider";
            this.uxRouteTypeAndRoutingProvider.Size = new System.Drawing.Size(154, 61);
            this.uxRouteTypeAndRoutingProvider.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxRouteTypeAndRoutingProvider.Click += new System.EventHandler(this.uxRouteTypeAndRoutingProvider_Click);
            this.uxRouteTypeAndRoutingProvider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
            this.uxRouteTypeAndRoutingProvider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
            // 
            // uxArrowBack
            // 
            this.uxArrowBack.Image = ((System.Drawing.Image)(resources.GetObject("uxArrowBack.Image")));
            this.uxArrowBack.Location = new System.Drawing.Point(253, 173);
            this.uxArrowBack.Name = "uxArrowBack";
            this.uxArrowBack.Size = new System.Drawing.Size(64, 64);
            this.uxArrowBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxArrowBack.Visible = false;
            // 
            // GpsMenu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxArrowBack);
            this.Controls.Add(this.uxRouteTypeAndRoutingProvider);
            this.Controls.Add(this.uxMoreButton);
            this.Controls.Add(this.uxEnableNetwork);
            this.Controls.Add(this.uxDisableNetwork);
            this.Controls.Add(this.uxLoadTrackPictureBox);
            this.Controls.Add(this.uxSaveTrackPictureBox);
            this.Controls.Add(this.uxClearTrackPictureBox);
            this.Controls.Add(this.uxTrackOffPictureBox);
            this.Controls.Add(this.uxTrackOnPictureBox);
            this.Controls.Add(this.uxLessButton);
            this.Controls.Add(this.uxProgressBar);
            this.Font = new System.Drawing.Font("MS Mincho", 9F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "GpsMenu";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.GpsMenu_Deactivate);
            this.Load += new System.EventHandler(this.GpsMenu_Load);
            this.Activated += new System.EventHandler(this.GpsMenu_Activated);
            this.GotFocus += new System.EventHandler(this.GpsMenu_GotFocus);
            this.Resize += new System.EventHandler(this.GpsMenu_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ProgressBar uxProgressBar;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog uxSaveTrackDialog;
        private System.Windows.Forms.PictureBox uxLessButton;
        private System.Windows.Forms.PictureBox uxTrackOnPictureBox;
        private System.Windows.Forms.PictureBox uxTrackOffPictureBox;
        private System.Windows.Forms.PictureBox uxClearTrackPictureBox;
        private System.Windows.Forms.PictureBox uxSaveTrackPictureBox;
        private System.Windows.Forms.PictureBox uxLoadTrackPictureBox;
        private System.Windows.Forms.PictureBox uxDisableNetwork;
        private System.Windows.Forms.PictureBox uxEnableNetwork;
        private System.Windows.Forms.PictureBox uxMoreButton;
        private System.Windows.Forms.PictureBox uxRouteTypeAndRoutingProvider;
        private System.Windows.Forms.PictureBox uxArrowBack;
    }
}
