/*
 * A full-screen menu of picture tiles. Each tile's click stores one LocationTypeEnum value and
 * closes the form, and the caller reads LocationType afterwards. The constructor registers the
 * tiles for aspect-ratio handling before it scales the form, then shows the given title above the
 * tiles.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace TalbeTo
{
	public class SelectLocationForm : System.Windows.Forms.Form
	{
		#region User Defined Types
		/// <summary>
		/// Home is 0, so it is also the default value of any field of this type.
		/// </summary>
		public enum LocationTypeEnum
		{
			Home = 0,
			New,
			Recent,
			MyFavorite,
			OnlinePOI,
			CurrentLocation,
		}

		#endregion

		#region Controls Data Members

		private System.Windows.Forms.PictureBox uxEnterNewLocation;
		private System.Windows.Forms.PictureBox uxSelectRecentLocation;
		private System.Windows.Forms.Label uxTitle;
		private System.Windows.Forms.PictureBox uxFavorite;
        private System.Windows.Forms.PictureBox uxHome;
        private System.Windows.Forms.PictureBox uxCurrent;
		private System.Windows.Forms.PictureBox uxPOI;

		#endregion
		private System.ComponentModel.IContainer components;	
		/// <summary>
		/// Set only by the tile click handlers; it stays Home (0) if the form closes without a tile
		/// being clicked.
		/// </summary>
		private SelectLocationForm.LocationTypeEnum locationType;
			
		#region Construction/Destruction
		public SelectLocationForm(string title)
		{
			InitializeComponent();

			// These registrations come before ApplyScaling, so the scaling pass already knows
			// which tiles need their aspect ratio kept.
			PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxHome);
			PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxFavorite);
			PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxSelectRecentLocation);
			PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxEnterNewLocation);
			PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxCurrent);
			PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxPOI);
			PhoneScreenResolution.Instance.ApplyScaling(this, false);  //Mar.17.2011 - Scale the contents of the factory screen for use on other resolution screens.

			// The title is set after scaling; scaling changes only the label's size, not its text.
			uxTitle.Text = title;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Lays out six 100x100 tiles in a 3x2 grid at x 6, 112 and 220 and y 34 and 140 on a
		/// 320x240 client area. The POI tile starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLocationForm));
			this.uxEnterNewLocation = new System.Windows.Forms.PictureBox();
			this.uxSelectRecentLocation = new System.Windows.Forms.PictureBox();
			this.uxTitle = new System.Windows.Forms.Label();
			this.uxFavorite = new System.Windows.Forms.PictureBox();
			this.uxHome = new System.Windows.Forms.PictureBox();
			this.uxCurrent = new System.Windows.Forms.PictureBox();
			this.uxPOI = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// uxEnterNewLocation
			// 
			this.uxEnterNewLocation.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
			this.uxEnterNewLocation.Image = ((System.Drawing.Image)(resources.GetObject("uxEnterNewLocation.Image")));
			this.uxEnterNewLocation.Location = new System.Drawing.Point(6, 140);
			this.uxEnterNewLocation.Name = "uxEnterNewLocation";
			this.uxEnterNewLocation.Size = new System.Drawing.Size(100, 100);
			this.uxEnterNewLocation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxEnterNewLocation.Click += new System.EventHandler(this.uxEnterNewLocation_Click);
			// 
			// uxSelectRecentLocation
			// 
			this.uxSelectRecentLocation.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
			this.uxSelectRecentLocation.Image = ((System.Drawing.Image)(resources.GetObject("uxSelectRecentLocation.Image")));
			this.uxSelectRecentLocation.Location = new System.Drawing.Point(220, 34);
			this.uxSelectRecentLocation.Name = "uxSelectRecentLocation";
			this.uxSelectRecentLocation.Size = new System.Drawing.Size(100, 100);
			this.uxSelectRecentLocation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxSelectRecentLocation.Click += new System.EventHandler(this.uxSelectRecentLocation_Click);
			// 
			// uxTitle
			// 
			this.uxTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
			this.uxTitle.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
			this.uxTitle.Location = new System.Drawing.Point(6, 6);
			this.uxTitle.Name = "uxTitle";
			this.uxTitle.Size = new System.Drawing.Size(230, 25);
			this.uxTitle.Text = "Title";
			// 
			// uxFavorite
			// 
			this.uxFavorite.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
			this.uxFavorite.Image = ((System.Drawing.Image)(resources.GetObject("uxFavorite.Image")));
			this.uxFavorite.Location = new System.Drawing.Point(112, 34);
			this.uxFavorite.Name = "uxFavorite";
			this.uxFavorite.Size = new System.Drawing.Size(100, 100);
			this.uxFavorite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxFavorite.Click += new System.EventHandler(this.uxFavorite_Click);
			// 
			// uxHome
			// 
			this.uxHome.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
			this.uxHome.Image = ((System.Drawing.Image)(resources.GetObject("uxHome.Image")));
			this.uxHome.Location = new System.Drawing.Point(6, 34);
			this.uxHome.Name = "uxHome";
			this.uxHome.Size = new System.Drawing.Size(100, 100);
			this.uxHome.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxHome.Click += new System.EventHandler(this.uxHome_Click);
			// 
			// uxCurrent
			// 
			this.uxCurrent.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
			this.uxCurrent.Image = ((System.Drawing.Image)(resources.GetObject("uxCurrent.Image")));
			this.uxCurrent.Location = new System.Drawing.Point(112, 140);
			this.uxCurrent.Name = "uxCurrent";
			this.uxCurrent.Size = new System.Drawing.Size(100, 100);
			this.uxCurrent.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxCurrent.Click += new System.EventHandler(this.uxCurrent_Click);
			// 
			// uxPOI
			// 
			this.uxPOI.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
			this.uxPOI.Image = ((System.Drawing.Image)(resources.GetObject("uxPOI.Image")));
			this.uxPOI.Location = new System.Drawing.Point(220, 140);
			this.uxPOI.Name = "uxPOI";
			this.uxPOI.Size = new System.Drawing.Size(100, 100);
			this.uxPOI.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxPOI.Visible = false;
			this.uxPOI.Click += new System.EventHandler(this.uxPOI_Click);
			// 
			// SelectLocationForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(320, 240);
			this.ControlBox = false;
			this.Controls.Add(this.uxPOI);
			this.Controls.Add(this.uxCurrent);
			this.Controls.Add(this.uxHome);
			this.Controls.Add(this.uxFavorite);
			this.Controls.Add(this.uxTitle);
			this.Controls.Add(this.uxSelectRecentLocation);
			this.Controls.Add(this.uxEnterNewLocation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "SelectLocationForm";
			this.Text = "SelectLocationForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.SelectLocationForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelectLocationForm_KeyDown);
			this.ResumeLayout(false);
		}

		#endregion

		#region Methods

        private void SelectLocationForm_Load(object sender, EventArgs e)
        {
		}

		/// <summary>
		/// Each handler stores locationType before it calls Close, so the value is already set when
		/// the caller reads LocationType after the form closes.
		/// </summary>
		private void uxSelectRecentLocation_Click(object sender, System.EventArgs e)
		{
			this.locationType = SelectLocationForm.LocationTypeEnum.Recent;	
			this.Close();
		}

		public SelectLocationForm.LocationTypeEnum LocationType
		{
			get
			{
				return this.locationType;
			}
		}

		private void uxEnterNewLocation_Click(object sender, System.EventArgs e)
		{
            this.locationType = SelectLocationForm.LocationTypeEnum.New;
			this.Close();
		}

		private void SelectLocationForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void uxHome_Click(object sender, System.EventArgs e)
		{
			this.locationType = SelectLocationForm.LocationTypeEnum.Home;	
			this.Close();
		}

		private void uxFavorite_Click(object sender, System.EventArgs e)
		{
			this.locationType = SelectLocationForm.LocationTypeEnum.MyFavorite;	
			this.Close();
		}

        private void uxCurrent_Click(object sender, System.EventArgs e)
		{
            this.locationType = SelectLocationForm.LocationTypeEnum.CurrentLocation;	
			this.Close();
		}
        #endregion

		/// <summary>
		/// uxPOI is hidden when the form is built, so this handler runs only after something makes
		/// the tile visible.
		/// </summary>
		private void uxPOI_Click(object sender, EventArgs e)
		{
			this.locationType = SelectLocationForm.LocationTypeEnum.OnlinePOI;
			this.Close();
		}
    }
}
