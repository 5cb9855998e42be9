/*
 * Full-screen yes/no prompt: a read-only multiline text box shows the text set through Question,
 * and two picture boxes act as Yes and No buttons that record the answer and close the form.
 * Callers set Question, show the form and read Result after it closes. Layout is recomputed from
 * the screen size after construction and on every resize, scaling a 320x240 landscape or 240x320
 * portrait design by one uniform factor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalbeTo
{
    /// <summary>
    /// Summary description for YesNoForm.
    /// </summary>
    public class YesNoForm : System.Windows.Forms.Form
    {
        // In order to have resize work all coordinates are to be based on 
        // 240x320 ( width X Height ) pixel screen and multiplied by percent, width or height resolution ration
        // from 240 or 320 pixel design
        DialogResult result = DialogResult.No;
        public YesNoForm()
        {
            InitializeComponent();
            CustomApplyScaling();
        }

        /// <summary>
        /// Picks the design size by orientation and takes the smaller of the two axis ratios so
        /// both axes use one scale, then places the controls relative to the screen's edges. For
        /// example, a 480x640 portrait screen gives 2.0 on both axes, so the question area is
        /// 640-180 = 460 high and both buttons are 160 high, starting at 640-170 = 470.
        /// </summary>
        private void CustomApplyScaling()
        {

            int screenWidth, screenHeight;
            Rectangle r = Screen.PrimaryScreen.Bounds;
            screenWidth = r.Width;
            screenHeight = Screen.PrimaryScreen.Bounds.Height;
            double scaleWidth, scaleHeight;
            scaleWidth = 1.0;
            scaleHeight = 1.0;
            if (screenWidth > screenHeight)
            {
                scaleWidth *= screenWidth / 320.0;
                scaleHeight *= screenHeight / 240.0;
            }
            else
            {
                scaleWidth *= screenWidth / 240.0;
                scaleHeight *= screenHeight / 320.0;
            }

            // Using the smaller ratio keeps the buttons in proportion: a 400x240 landscape screen
            // gives 1.25 and 1.0, and 1.0 is used for both axes.
            if (scaleWidth > scaleHeight)
            {
                scaleWidth = scaleHeight;
            }
            else
            {
                scaleHeight = scaleWidth;
            }
            uxQuestion.Left = 0;
            uxQuestion.Top = 0;
            uxQuestion.Width = screenWidth;
            uxQuestion.Height = screenHeight - (int)(90*scaleHeight);
            uxYes.Left = 10;
            uxYes.Width = (int)(110 * scaleWidth);
            uxYes.Top = screenHeight - (int)(85 * scaleHeight);
            uxYes.Height = (int)(80 * scaleHeight);
            // No starts just right of the screen's midpoint, while Yes sits at a fixed left margin
            // of 10; on a 320-wide screen at scale 1.0, No spans 165 to 275.
            uxNo.Left = screenWidth / 2 + 5;
            uxNo.Width = (int)(110 * scaleWidth);
            uxNo.Top = screenHeight -  (int)(85 * scaleHeight);
            uxNo.Height = (int)(80 * scaleHeight);

        }


        private void uxYes_Click(object sender, System.EventArgs e)
        {
            result = DialogResult.Yes;
            Close();
        }

        private void uxNo_Click(object sender, System.EventArgs e)
        {
            result = DialogResult.No;
            Close();
        }
        /// <summary>
        /// Write-only; it replaces the text box's text, which starts as the designer's placeholder.
        /// </summary>
        public string Question
        {
            set
            {
                uxQuestion.Text = value;
            }
        }
        /// <summary>
        /// Read it after the form closes. It stays No unless uxYes was tapped, including when the
        /// form is closed some other way.
        /// </summary>
        public DialogResult Result
        {
            get
            {
                return result;
            }
        }

        private void YesNoForm_Load(object sender, System.EventArgs e)
        {

        }

        private void YesNoForm_Resize(object sender, System.EventArgs e)
        {
            // The layout reads the screen bounds, not the form's size, so this reruns it against
            // the current screen.
            CustomApplyScaling();
        }

        private void YesNoForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Up:
                    break;
                case System.Windows.Forms.Keys.Down:
                    break;
                case System.Windows.Forms.Keys.Left:
                    break;
                case System.Windows.Forms.Keys.Right:
                    break;
                case System.Windows.Forms.Keys.Enter:
                    break;
                default:
                    break;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoForm));
            this.uxQuestion = new System.Windows.Forms.TextBox();
            this.uxYes = new System.Windows.Forms.PictureBox();
            this.uxNo = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // uxQuestion
            // 
            this.uxQuestion.BackColor = System.Drawing.Color.Black;
            this.uxQuestion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.uxQuestion.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.uxQuestion.ForeColor = System.Drawing.Color.White;
            this.uxQuestion.Location = new System.Drawing.Point(0, 0);
            this.uxQuestion.Multiline = true;
            this.uxQuestion.Name = "uxQuestion";
            this.uxQuestion.ReadOnly = true;
            this.uxQuestion.Size = new System.Drawing.Size(320, 151);
            this.uxQuestion.TabIndex = 0;
            this.uxQuestion.Text = "Question ?";
            // 
            // uxYes
            // 
            this.uxYes.Image = ((System.Drawing.Image)(resources.GetObject("uxYes.Image")));
            this.uxYes.Location = new System.Drawing.Point(7, 157);
            this.uxYes.Name = "uxYes";
            this.uxYes.Size = new System.Drawing.Size(150, 80);
            this.uxYes.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxYes.Click += new System.EventHandler(this.uxYes_Click);
            // 
            // uxNo
            // 
            this.uxNo.Image = ((System.Drawing.Image)(resources.GetObject("uxNo.Image")));
            this.uxNo.Location = new System.Drawing.Point(163, 157);
            this.uxNo.Name = "uxNo";
            this.uxNo.Size = new System.Drawing.Size(150, 80);
            this.uxNo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxNo.Click += new System.EventHandler(this.uxNo_Click);
            // 
            // YesNoForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxNo);
            this.Controls.Add(this.uxYes);
            this.Controls.Add(this.uxQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "YesNoForm";
            this.Text = "YesNoForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.YesNoForm_Load);
            this.Resize += new System.EventHandler(this.YesNoForm_Resize);
            this.KeyDown += new KeyEventHandler(this.YesNoForm_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }   
     
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox uxQuestion;
        private System.Windows.Forms.PictureBox uxYes;
        private System.Windows.Forms.PictureBox uxNo;  
    }
}
