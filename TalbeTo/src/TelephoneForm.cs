/*
 * Hosts a 320×240 telephone control in a borderless, maximized form, points the control's phone
 * book at the maps folder, and closes the form once the control raises CallEnded. AutoScaleMode
 * None leaves scaling to the PhoneScreenResolution call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalbeTo
{
    /// <summary>
    /// Dialer dialog of the map: hosts the telephone control and closes when it ends the call.
    /// </summary>
    public class TelephoneForm : System.Windows.Forms.Form
    {
        public TelephoneForm()
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this, false);
            uxTelephoneControl.PhoneBookPath = FileSystem.MapsPath;
        }

        private void uxTelephoneControl_CallEnded()
        {
            Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.uxTelephoneControl = new TelephoneControl.TelephoneControl();
            this.SuspendLayout();
            // 
            // uxTelephoneControl
            // 
            this.uxTelephoneControl.Location = new System.Drawing.Point(0, 0);
            this.uxTelephoneControl.Name = "uxTelephoneControl";
            this.uxTelephoneControl.Size = new System.Drawing.Size(320, 240);
            this.uxTelephoneControl.CallEnded += new TelephoneControl.TelephoneControl.CallEndedDelegate(this.uxTelephoneControl_CallEnded);
            // 
            // TelephoneForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxTelephoneControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "TelephoneForm";
            this.Text = "Telephone";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
        #endregion

        private TelephoneControl.TelephoneControl uxTelephoneControl;
    }
}
