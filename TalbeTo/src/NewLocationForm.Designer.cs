using System.Drawing;
using System.Windows.Forms;

namespace TalbeTo
{
    partial class NewLocationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewLocationForm));
            this.uxNewLocationTextBox = new System.Windows.Forms.TextBox();
            this.uxClose = new System.Windows.Forms.PictureBox();
            this.uxKeyBoard = new TalbeTo.QWERTYKeyBoard();
            this.SuspendLayout();
            // 
            // uxNewLocationTextBox
            // 
            this.uxNewLocationTextBox.BackColor = Color.White;
            this.uxNewLocationTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.uxNewLocationTextBox.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.uxNewLocationTextBox.Location = new System.Drawing.Point(0, 0);
            this.uxNewLocationTextBox.Multiline = true;
            this.uxNewLocationTextBox.Name = "uxNewLocationTextBox";
            this.uxNewLocationTextBox.Size = new System.Drawing.Size(274, 122);
            this.uxNewLocationTextBox.TabIndex = 0;
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxClose.Image = ((System.Drawing.Image)(resources.GetObject("uxClose.Image")));
            this.uxClose.Location = new System.Drawing.Point(276, 0);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(44, 44);
            this.uxClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxKeyBoard
            // 
            this.uxKeyBoard.BackColor = SystemColors.MenuText;
            this.uxKeyBoard.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.uxKeyBoard.Location = new System.Drawing.Point(0, 123);
            this.uxKeyBoard.Name = "uxKeyBoard";
            this.uxKeyBoard.Size = new System.Drawing.Size(320, 116);
            this.uxKeyBoard.TabIndex = 1;
            this.uxKeyBoard.BackSpace += new TalbeTo.QWERTYKeyBoard.BackSpaceDelegate(this.uxKeyBoard_BackSpace);
            this.uxKeyBoard.KeyPressed += new TalbeTo.QWERTYKeyBoard.KeyPressedDelegate(this.uxKeyBoard_KeyPressed);
            // 
            // NewLocationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxClose);
            this.Controls.Add(this.uxNewLocationTextBox);
            this.Controls.Add(this.uxKeyBoard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "NewLocationForm";
            this.Text = "NewLocationForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.NewLocationForm_Load);
            this.Resize += new System.EventHandler(this.NewLocationForm_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private QWERTYKeyBoard uxKeyBoard;
        private TextBox uxNewLocationTextBox;
        private PictureBox uxClose;  
    }
}
