/*
 * A full-screen form collects a registration code typed on an on-screen QWERTY keyboard. On OK it
 * checks the code against this device's ID encrypted with a fixed key. The caller reads
 * RegistrationCorrect and RegistrationCode once the form has closed. Keyboard events append to the
 * text box or trim it, and scaling is applied again on every resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalbeTo.Utils;

namespace TalbeTo
{
    /// <summary>
    /// Asks for the registration code. Cancel or a code that does not match leaves the free
    /// version.
    /// </summary>
    public class EnterRegistrationCode : System.Windows.Forms.Form
    {
        /// <summary>
        /// Only uxOk_Click can set this to true; Cancel sets it back to false.
        /// </summary>
        private bool registrationCorrect = false;

        public EnterRegistrationCode()
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this, false);
        }

        /// <summary>
        /// True only when the typed code equals this device's ID encrypted with the key, the
        /// value TravelerMainApp compares the stored code with.
        /// </summary>
        public bool RegistrationCorrect
        {
            get { return registrationCorrect; }
        }

        /// <summary>
        /// The code as typed.
        /// </summary>
        public string RegistrationCode
        {
            get { return uxCode.Text; }
        }

        private void uxOk_Click(object sender, EventArgs e)
        {
            // Exact, case-sensitive string equality; the device ID is read again on each press.
            registrationCorrect = uxCode.Text == Cryptography.Encrypt(DeviceId.GetDeviceID(), "<registration-key>");
            Close();
        }

        private void uxCancel_Click(object sender, EventArgs e)
        {
            registrationCorrect = false;
            Close();
        }

        private void uxKeyBoard_KeyPressed(object sender, string key)
        {
            uxCode.Text += key;
        }

        private void uxKeyBoard_BackSpace(object sender)
        {
            if (uxCode.Text.Length > 0)
            {
                // Drops the last character, e.g. "AB3" becomes "AB"; the length check skips an
                // empty box, where Remove would throw.
                uxCode.Text = uxCode.Text.Remove(uxCode.Text.Length - 1, 1);
            }
        }

        private void EnterRegistrationCode_Resize(object sender, EventArgs e)
        {
            PhoneScreenResolution.Instance.ApplyScaling(this, false);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.uxLabel = new System.Windows.Forms.Label();
            this.uxCode = new System.Windows.Forms.TextBox();
            this.uxOk = new System.Windows.Forms.Button();
            this.uxCancel = new System.Windows.Forms.Button();
            this.uxKeyBoard = new TalbeTo.QWERTYKeyBoard();
            this.SuspendLayout();
            // 
            // uxLabel
            // 
            this.uxLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.uxLabel.Location = new System.Drawing.Point(4, 4);
            this.uxLabel.Name = "uxLabel";
            this.uxLabel.Size = new System.Drawing.Size(312, 40);
            this.uxLabel.Text = "Enter the registration code, or Cancel to use the free version.";
            // 
            // uxCode
            // 
            this.uxCode.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.uxCode.Location = new System.Drawing.Point(4, 48);
            this.uxCode.Name = "uxCode";
            this.uxCode.Size = new System.Drawing.Size(312, 24);
            this.uxCode.TabIndex = 0;
            // 
            // uxOk
            // 
            this.uxOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxOk.Location = new System.Drawing.Point(4, 80);
            this.uxOk.Name = "uxOk";
            this.uxOk.Size = new System.Drawing.Size(100, 36);
            this.uxOk.TabIndex = 1;
            this.uxOk.Text = "OK";
            this.uxOk.Click += new System.EventHandler(this.uxOk_Click);
            // 
            // uxCancel
            // 
            this.uxCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxCancel.Location = new System.Drawing.Point(216, 80);
            this.uxCancel.Name = "uxCancel";
            this.uxCancel.Size = new System.Drawing.Size(100, 36);
            this.uxCancel.TabIndex = 2;
            this.uxCancel.Text = "Cancel";
            this.uxCancel.Click += new System.EventHandler(this.uxCancel_Click);
            // 
            // uxKeyBoard
            // 
            this.uxKeyBoard.BackColor = System.Drawing.SystemColors.MenuText;
            this.uxKeyBoard.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.uxKeyBoard.Location = new System.Drawing.Point(0, 123);
            this.uxKeyBoard.Name = "uxKeyBoard";
            this.uxKeyBoard.Size = new System.Drawing.Size(320, 116);
            this.uxKeyBoard.TabIndex = 3;
            this.uxKeyBoard.BackSpace += new TalbeTo.QWERTYKeyBoard.BackSpaceDelegate(this.uxKeyBoard_BackSpace);
            this.uxKeyBoard.KeyPressed += new TalbeTo.QWERTYKeyBoard.KeyPressedDelegate(this.uxKeyBoard_KeyPressed);
            // 
            // EnterRegistrationCode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxLabel);
            this.Controls.Add(this.uxCode);
            this.Controls.Add(this.uxOk);
            this.Controls.Add(this.uxCancel);
            this.Controls.Add(this.uxKeyBoard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "EnterRegistrationCode";
            this.Text = "Registration";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.EnterRegistrationCode_Resize);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label uxLabel;
        private System.Windows.Forms.TextBox uxCode;
        private System.Windows.Forms.Button uxOk;
        private System.Windows.Forms.Button uxCancel;
        private QWERTYKeyBoard uxKeyBoard;
    }
}
