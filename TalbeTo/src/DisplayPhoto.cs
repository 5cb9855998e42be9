/*
 * Shows a given bitmap stretched over a borderless form that starts maximized and drops back to
 * Normal state whenever it loses activation. The shared PhoneScreenResolution scaler is applied
 * once at construction and again on every resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalbeTo.Utils;


namespace TalbeTo
{
	/// <summary>
	/// Shows a photo full screen.
	/// </summary>
	public class DisplayPhoto : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox uxPicture;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DisplayPhoto(Bitmap bmp)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Scaling runs after InitializeComponent, so the designer's fixed 320x240 layout
			// already exists when it is adjusted for the device screen.
			PhoneScreenResolution.Instance.ApplyScaling(this);
            uxPicture.Image = bmp;
		}
 
		private void DisplayPhoto_Activated(object sender, System.EventArgs e)
		{
			// Activation maximizes again, undoing the Normal state set in DisplayPhoto_Deactivate.
			this.WindowState = FormWindowState.Maximized;
		}

		private void DisplayPhoto_Deactivate(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Normal;
		}


		private void DisplayPhoto_Resize(object sender, System.EventArgs e)
		{
			// Each change in window state fires Resize, so the layout is rescaled for the new
			// size.
			PhoneScreenResolution.Instance.ApplyScaling(this);
		}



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
            this.uxPicture = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxPicture
            // 
            this.uxPicture.Location = new System.Drawing.Point(3, 3);
            this.uxPicture.Name = "uxPicture";
            this.uxPicture.Size = new System.Drawing.Size(320, 240);
            this.uxPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // DisplayPhoto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxPicture);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ImageViewer";
            this.Text = "ImageViewer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.DisplayPhoto_Deactivate);
            this.Activated += new System.EventHandler(this.DisplayPhoto_Activated);
            this.Resize += new System.EventHandler(this.DisplayPhoto_Resize);
            this.ResumeLayout(false);

		}
	}
}
