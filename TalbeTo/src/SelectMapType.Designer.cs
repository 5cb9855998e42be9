using System.Drawing;
using System.Windows.Forms;

namespace TalbeTo
{
    partial class SelectMapType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectMapType));
            this.uxGoogleMaps = new System.Windows.Forms.RadioButton();
            this.uxGoogleSatellite = new System.Windows.Forms.RadioButton();
            this.uxGoogleTerrain = new System.Windows.Forms.RadioButton();
            this.uxMicrosoftMaps = new System.Windows.Forms.RadioButton();
            this.uxMicrosoftSatellite = new System.Windows.Forms.RadioButton();
            this.uxMicrosoftHybrid = new System.Windows.Forms.RadioButton();
            this.uxOpenStreetMaps = new System.Windows.Forms.RadioButton();
            this.uxLessButton = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxGoogleMaps
            // 
            this.uxGoogleMaps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxGoogleMaps.Location = new System.Drawing.Point(200, 3);
            this.uxGoogleMaps.Name = "uxGoogleMaps";
            this.uxGoogleMaps.Size = new System.Drawing.Size(120, 35);
            this.uxGoogleMaps.TabIndex = 0;
            this.uxGoogleMaps.Text = "Google maps";
            this.uxGoogleMaps.CheckedChanged += new System.EventHandler(this.uxGoogleMaps_CheckedChanged);
            // 
            // uxGoogleSatellite
            // 
            this.uxGoogleSatellite.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxGoogleSatellite.Location = new System.Drawing.Point(200, 44);
            this.uxGoogleSatellite.Name = "uxGoogleSatellite";
            this.uxGoogleSatellite.Size = new System.Drawing.Size(120, 35);
            this.uxGoogleSatellite.TabIndex = 1;
            this.uxGoogleSatellite.Text = "Google satellite";
            this.uxGoogleSatellite.CheckedChanged += new System.EventHandler(this.uxGoogleSatellite_CheckedChanged);
            // 
            // uxGoogleTerrain
            // 
            this.uxGoogleTerrain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxGoogleTerrain.Location = new System.Drawing.Point(200, 85);
            this.uxGoogleTerrain.Name = "uxGoogleTerrain";
            this.uxGoogleTerrain.Size = new System.Drawing.Size(120, 35);
            this.uxGoogleTerrain.TabIndex = 2;
            this.uxGoogleTerrain.Text = "Google Terrain";
            this.uxGoogleTerrain.CheckedChanged += new System.EventHandler(this.uxGoogleTerrain_CheckedChanged);
            // 
            // uxMicrosoftMaps
            // 
            this.uxMicrosoftMaps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxMicrosoftMaps.Location = new System.Drawing.Point(3, 111);
            this.uxMicrosoftMaps.Name = "uxMicrosoftMaps";
            this.uxMicrosoftMaps.Size = new System.Drawing.Size(120, 35);
            this.uxMicrosoftMaps.TabIndex = 3;
            this.uxMicrosoftMaps.Text = "Microsoft maps";
            this.uxMicrosoftMaps.CheckedChanged += new System.EventHandler(this.uxMicrosoftMaps_CheckedChanged);
            // 
            // uxMicrosoftSatellite
            // 
            this.uxMicrosoftSatellite.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxMicrosoftSatellite.Location = new System.Drawing.Point(3, 152);
            this.uxMicrosoftSatellite.Name = "uxMicrosoftSatellite";
            this.uxMicrosoftSatellite.Size = new System.Drawing.Size(120, 35);
            this.uxMicrosoftSatellite.TabIndex = 4;
            this.uxMicrosoftSatellite.Text = "Microsoft satellite";
            this.uxMicrosoftSatellite.CheckedChanged += new System.EventHandler(this.uxMicrosoftSatellite_CheckedChanged);
            // 
            // uxMicrosoftHybrid
            // 
            this.uxMicrosoftHybrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxMicrosoftHybrid.Location = new System.Drawing.Point(3, 193);
            this.uxMicrosoftHybrid.Name = "uxMicrosoftHybrid";
            this.uxMicrosoftHybrid.Size = new System.Drawing.Size(120, 35);
            this.uxMicrosoftHybrid.TabIndex = 5;
            this.uxMicrosoftHybrid.Text = "Microsoft Hybrid";
            this.uxMicrosoftHybrid.CheckedChanged += new System.EventHandler(this.uxMicrosoftHybrid_CheckedChanged);
            // 
            // uxOpenStreetMaps
            // 
            this.uxOpenStreetMaps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxOpenStreetMaps.Location = new System.Drawing.Point(197, 193);
            this.uxOpenStreetMaps.Name = "uxOpenStreetMaps";
            this.uxOpenStreetMaps.Size = new System.Drawing.Size(120, 35);
            this.uxOpenStreetMaps.TabIndex = 6;
            this.uxOpenStreetMaps.Text = "OpenStreet maps";
            this.uxOpenStreetMaps.CheckedChanged += new System.EventHandler(this.uxOpenStreetMaps_CheckedChanged);
            // 
            // uxLessButton
            // 
            this.uxLessButton.Image = ((System.Drawing.Image)(resources.GetObject("uxLessButton.Image")));
            this.uxLessButton.Location = new System.Drawing.Point(3, 3);
            this.uxLessButton.Name = "uxLessButton";
            this.uxLessButton.Size = new System.Drawing.Size(100, 84);
            this.uxLessButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxLessButton.Click += new System.EventHandler(this.uxLessButton_Click);
            // 
            // SelectMapType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.uxLessButton);
            this.Controls.Add(this.uxOpenStreetMaps);
            this.Controls.Add(this.uxMicrosoftHybrid);
            this.Controls.Add(this.uxMicrosoftSatellite);
            this.Controls.Add(this.uxMicrosoftMaps);
            this.Controls.Add(this.uxGoogleTerrain);
            this.Controls.Add(this.uxGoogleSatellite);
            this.Controls.Add(this.uxGoogleMaps);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "SelectMapType";
            this.Text = "SelectMapType";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.SelectMapType_Deactivate);
            this.Activated += new System.EventHandler(this.SelectMapType_Activated);
            this.Resize += new System.EventHandler(this.SelectMapType_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private RadioButton uxGoogleMaps;
        private RadioButton uxGoogleSatellite;
        private RadioButton uxGoogleTerrain;
        private RadioButton uxMicrosoftMaps;
        private RadioButton uxMicrosoftSatellite;
        private RadioButton uxMicrosoftHybrid;
        private RadioButton uxOpenStreetMaps;
        private PictureBox uxLessButton;  
    }
}
