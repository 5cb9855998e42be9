namespace TalbeTo
{
    partial class DirectionIconsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.PictureBox uxStraitOn;
        private System.Windows.Forms.PictureBox uxUTurn;
        private System.Windows.Forms.PictureBox uxSlightLeft;
        private System.Windows.Forms.PictureBox uxLeft;
        private System.Windows.Forms.PictureBox uxSharpLeft;
        private System.Windows.Forms.PictureBox uxSharpRight;
        private System.Windows.Forms.PictureBox uxRight;
        private System.Windows.Forms.PictureBox uxSlightRight;
        private System.Windows.Forms.PictureBox uxUnknown;
        private System.Windows.Forms.PictureBox uxRoundAboutEmpty;
        private System.Windows.Forms.PictureBox uxRoundAbout1;
        private System.Windows.Forms.PictureBox uxRoundAbout2;
        private System.Windows.Forms.PictureBox uxRoundAbout3;
        private System.Windows.Forms.PictureBox uxRoundAbout4;
        private System.Windows.Forms.PictureBox uxRoundAbout5;
        private System.Windows.Forms.PictureBox uxRoundAbout6;
        private System.Windows.Forms.PictureBox uxRoundAbout7;
        private System.Windows.Forms.PictureBox uxRoundAbout8;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectionIconsForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.uxStraitOn = new System.Windows.Forms.PictureBox();
            this.uxUTurn = new System.Windows.Forms.PictureBox();
            this.uxSlightLeft = new System.Windows.Forms.PictureBox();
            this.uxLeft = new System.Windows.Forms.PictureBox();
            this.uxSharpLeft = new System.Windows.Forms.PictureBox();
            this.uxSharpRight = new System.Windows.Forms.PictureBox();
            this.uxRight = new System.Windows.Forms.PictureBox();
            this.uxSlightRight = new System.Windows.Forms.PictureBox();
            this.uxUnknown = new System.Windows.Forms.PictureBox();
            this.uxRoundAboutEmpty = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout1 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout2 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout3 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout4 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout5 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout6 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout7 = new System.Windows.Forms.PictureBox();
            this.uxRoundAbout8 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxStraitOn
            // 
            this.uxStraitOn.Image = ((System.Drawing.Image)(resources.GetObject("uxStraitOn.Image")));
            this.uxStraitOn.Location = new System.Drawing.Point(0, 0);
            this.uxStraitOn.Name = "uxStraitOn";
            this.uxStraitOn.Size = new System.Drawing.Size(50, 50);
            // 
            // uxUTurn
            // 
            this.uxUTurn.Image = ((System.Drawing.Image)(resources.GetObject("uxUTurn.Image")));
            this.uxUTurn.Location = new System.Drawing.Point(56, 0);
            this.uxUTurn.Name = "uxUTurn";
            this.uxUTurn.Size = new System.Drawing.Size(50, 50);
            // 
            // uxSlightLeft
            // 
            this.uxSlightLeft.Image = ((System.Drawing.Image)(resources.GetObject("uxSlightLeft.Image")));
            this.uxSlightLeft.Location = new System.Drawing.Point(0, 56);
            this.uxSlightLeft.Name = "uxSlightLeft";
            this.uxSlightLeft.Size = new System.Drawing.Size(50, 50);
            // 
            // uxLeft
            // 
            this.uxLeft.Image = ((System.Drawing.Image)(resources.GetObject("uxLeft.Image")));
            this.uxLeft.Location = new System.Drawing.Point(56, 56);
            this.uxLeft.Name = "uxLeft";
            this.uxLeft.Size = new System.Drawing.Size(50, 50);
            // 
            // uxSharpLeft
            // 
            this.uxSharpLeft.Image = ((System.Drawing.Image)(resources.GetObject("uxSharpLeft.Image")));
            this.uxSharpLeft.Location = new System.Drawing.Point(112, 56);
            this.uxSharpLeft.Name = "uxSharpLeft";
            this.uxSharpLeft.Size = new System.Drawing.Size(50, 50);
            // 
            // uxSharpRight
            // 
            this.uxSharpRight.Image = ((System.Drawing.Image)(resources.GetObject("uxSharpRight.Image")));
            this.uxSharpRight.Location = new System.Drawing.Point(112, 112);
            this.uxSharpRight.Name = "uxSharpRight";
            this.uxSharpRight.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRight
            // 
            this.uxRight.Image = ((System.Drawing.Image)(resources.GetObject("uxRight.Image")));
            this.uxRight.Location = new System.Drawing.Point(56, 112);
            this.uxRight.Name = "uxRight";
            this.uxRight.Size = new System.Drawing.Size(50, 50);
            // 
            // uxSlightRight
            // 
            this.uxSlightRight.Image = ((System.Drawing.Image)(resources.GetObject("uxSlightRight.Image")));
            this.uxSlightRight.Location = new System.Drawing.Point(0, 112);
            this.uxSlightRight.Name = "uxSlightRight";
            this.uxSlightRight.Size = new System.Drawing.Size(50, 50);
            // 
            // uxUnknown
            // 
            this.uxUnknown.Image = ((System.Drawing.Image)(resources.GetObject("uxUnknown.Image")));
            this.uxUnknown.Location = new System.Drawing.Point(112, 0);
            this.uxUnknown.Name = "uxUnknown";
            this.uxUnknown.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAboutEmpty
            // 
            this.uxRoundAboutEmpty.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAboutEmpty.Image")));
            this.uxRoundAboutEmpty.Location = new System.Drawing.Point(0, 168);
            this.uxRoundAboutEmpty.Name = "uxRoundAboutEmpty";
            this.uxRoundAboutEmpty.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout1
            // 
            this.uxRoundAbout1.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout1.Image")));
            this.uxRoundAbout1.Location = new System.Drawing.Point(56, 168);
            this.uxRoundAbout1.Name = "uxRoundAbout1";
            this.uxRoundAbout1.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout2
            // 
            this.uxRoundAbout2.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout2.Image")));
            this.uxRoundAbout2.Location = new System.Drawing.Point(112, 168);
            this.uxRoundAbout2.Name = "uxRoundAbout2";
            this.uxRoundAbout2.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout3
            // 
            this.uxRoundAbout3.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout3.Image")));
            this.uxRoundAbout3.Location = new System.Drawing.Point(0, 224);
            this.uxRoundAbout3.Name = "uxRoundAbout3";
            this.uxRoundAbout3.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout4
            // 
            this.uxRoundAbout4.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout4.Image")));
            this.uxRoundAbout4.Location = new System.Drawing.Point(56, 224);
            this.uxRoundAbout4.Name = "uxRoundAbout4";
            this.uxRoundAbout4.Size = new System.Drawing.Size(50, 50);
            this.uxRoundAbout4.Click += new System.EventHandler(this.uxRoundAbout4_Click);
            // 
            // uxRoundAbout5
            // 
            this.uxRoundAbout5.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout5.Image")));
            this.uxRoundAbout5.Location = new System.Drawing.Point(112, 224);
            this.uxRoundAbout5.Name = "uxRoundAbout5";
            this.uxRoundAbout5.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout6
            // 
            this.uxRoundAbout6.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout6.Image")));
            this.uxRoundAbout6.Location = new System.Drawing.Point(0, 280);
            this.uxRoundAbout6.Name = "uxRoundAbout6";
            this.uxRoundAbout6.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout7
            // 
            this.uxRoundAbout7.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout7.Image")));
            this.uxRoundAbout7.Location = new System.Drawing.Point(56, 280);
            this.uxRoundAbout7.Name = "uxRoundAbout7";
            this.uxRoundAbout7.Size = new System.Drawing.Size(50, 50);
            // 
            // uxRoundAbout8
            // 
            this.uxRoundAbout8.Image = ((System.Drawing.Image)(resources.GetObject("uxRoundAbout8.Image")));
            this.uxRoundAbout8.Location = new System.Drawing.Point(112, 280);
            this.uxRoundAbout8.Name = "uxRoundAbout8";
            this.uxRoundAbout8.Size = new System.Drawing.Size(50, 50);
            // 
            // DirectionIconsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(480, 696);
            this.Controls.Add(this.uxRoundAbout8);
            this.Controls.Add(this.uxRoundAbout7);
            this.Controls.Add(this.uxRoundAbout6);
            this.Controls.Add(this.uxRoundAbout5);
            this.Controls.Add(this.uxRoundAbout4);
            this.Controls.Add(this.uxRoundAbout3);
            this.Controls.Add(this.uxRoundAbout2);
            this.Controls.Add(this.uxRoundAbout1);
            this.Controls.Add(this.uxRoundAboutEmpty);
            this.Controls.Add(this.uxUnknown);
            this.Controls.Add(this.uxSharpRight);
            this.Controls.Add(this.uxRight);
            this.Controls.Add(this.uxSlightRight);
            this.Controls.Add(this.uxSharpLeft);
            this.Controls.Add(this.uxLeft);
            this.Controls.Add(this.uxSlightLeft);
            this.Controls.Add(this.uxUTurn);
            this.Controls.Add(this.uxStraitOn);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mainMenu1;
            this.Name = "DirectionIconsForm";
            this.Text = "DirectionIconsForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
