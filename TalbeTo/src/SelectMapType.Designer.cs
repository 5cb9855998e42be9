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
            this.uxMapType1 = new System.Windows.Forms.RadioButton();
            this.uxMapType2 = new System.Windows.Forms.RadioButton();
            this.uxMapType3 = new System.Windows.Forms.RadioButton();
            this.uxMapType4 = new System.Windows.Forms.RadioButton();
            this.uxMapType5 = new System.Windows.Forms.RadioButton();
            this.uxMapType6 = new System.Windows.Forms.RadioButton();
            this.uxMapType7 = new System.Windows.Forms.RadioButton();
            this.uxLessButton = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxMapType1
            // 
            this.uxMapType1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxMapType1.Location = new System.Drawing.Point(200, 3);
            this.uxMapType1.Name = "uxMapType1";
            this.uxMapType1.Size = new System.Drawing.Size(120, 35);
            this.uxMapType1.TabIndex = 0;
            this.uxMapType1.Text = "Google maps";
            this.uxMapType1.CheckedChanged += new System.EventHandler(this.uxMapType1_CheckedChanged);
            // 
            // uxMapType2
            // 
            this.uxMapType2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxMapType2.Location = new System.Drawing.Point(200, 44);
            this.uxMapType2.Name = "uxMapType2";
            this.uxMapType2.Size = new System.Drawing.Size(120, 35);
            this.uxMapType2.TabIndex = 1;
            this.uxMapType2.Text = "Google satellite";
            this.uxMapType2.CheckedChanged += new System.EventHandler(this.uxMapType2_CheckedChanged);
            // 
            // uxMapType3
            // 
            this.uxMapType3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxMapType3.Location = new System.Drawing.Point(200, 85);
            this.uxMapType3.Name = "uxMapType3";
            this.uxMapType3.Size = new System.Drawing.Size(120, 35);
            this.uxMapType3.TabIndex = 2;
            this.uxMapType3.Text = "Google Terrain";
            this.uxMapType3.CheckedChanged += new System.EventHandler(this.uxMapType3_CheckedChanged);
            // 
            // uxMapType4
            // 
            this.uxMapType4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxMapType4.Location = new System.Drawing.Point(3, 111);
            this.uxMapType4.Name = "uxMapType4";
            this.uxMapType4.Size = new System.Drawing.Size(120, 35);
            this.uxMapType4.TabIndex = 3;
            this.uxMapType4.Text = "Microsoft maps";
            this.uxMapType4.CheckedChanged += new System.EventHandler(this.uxMapType4_CheckedChanged);
            // 
            // uxMapType5
            // 
            this.uxMapType5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxMapType5.Location = new System.Drawing.Point(3, 152);
            this.uxMapType5.Name = "uxMapType5";
            this.uxMapType5.Size = new System.Drawing.Size(120, 35);
            this.uxMapType5.TabIndex = 4;
            this.uxMapType5.Text = "Microsoft satellite";
            this.uxMapType5.CheckedChanged += new System.EventHandler(this.uxMapType5_CheckedChanged);
            // 
            // uxMapType6
            // 
            this.uxMapType6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxMapType6.Location = new System.Drawing.Point(3, 193);
            this.uxMapType6.Name = "uxMapType6";
            this.uxMapType6.Size = new System.Drawing.Size(120, 35);
            this.uxMapType6.TabIndex = 5;
            this.uxMapType6.Text = "Microsoft Hybrid";
            this.uxMapType6.CheckedChanged += new System.EventHandler(this.uxMapType6_CheckedChanged);
            // 
            // uxMapType7
            // 
            this.uxMapType7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxMapType7.Location = new System.Drawing.Point(197, 193);
            this.uxMapType7.Name = "uxMapType7";
            this.uxMapType7.Size = new System.Drawing.Size(120, 35);
            this.uxMapType7.TabIndex = 6;
            this.uxMapType7.Text = "OpenStreet maps";
            this.uxMapType7.CheckedChanged += new System.EventHandler(this.uxMapType7_CheckedChanged);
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
            this.Controls.Add(this.uxMapType7);
            this.Controls.Add(this.uxMapType6);
            this.Controls.Add(this.uxMapType5);
            this.Controls.Add(this.uxMapType4);
            this.Controls.Add(this.uxMapType3);
            this.Controls.Add(this.uxMapType2);
            this.Controls.Add(this.uxMapType1);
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

        private RadioButton uxMapType1;
        private RadioButton uxMapType2;
        private RadioButton uxMapType3;
        private RadioButton uxMapType4;
        private RadioButton uxMapType5;
        private RadioButton uxMapType6;
        private RadioButton uxMapType7;
        private PictureBox uxLessButton;  
    }
}
