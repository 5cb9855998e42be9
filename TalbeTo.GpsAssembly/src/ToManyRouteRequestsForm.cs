/*
 * Shows a fixed route-limit message, white on black, on a maximized borderless form without a
 * control box. The OK button, docked along the bottom, is the only control the form offers for
 * closing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalbeTo.GpsAssembly
{
    /// <summary>
    /// Shown when the route server refuses a route (allow=false): the limit of route requests is
    /// reached.
    /// </summary>
    public class ToManyRouteRequestsForm : System.Windows.Forms.Form
    {
        public ToManyRouteRequestsForm()
        {
            InitializeComponent();
        }

        private void uxOk_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.uxMessage = new System.Windows.Forms.TextBox();
            this.uxOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // uxMessage
            // 
            this.uxMessage.BackColor = System.Drawing.Color.Black;
            this.uxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.uxMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uxMessage.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.uxMessage.ForeColor = System.Drawing.Color.White;
            this.uxMessage.Multiline = true;
            this.uxMessage.Name = "uxMessage";
            this.uxMessage.ReadOnly = true;
            this.uxMessage.TabIndex = 0;
            this.uxMessage.Text = "The maximum number of route requests has been reached. Please try again later.";
            // 
            // uxOk
            // 
            this.uxOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.uxOk.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.uxOk.Name = "uxOk";
            this.uxOk.Size = new System.Drawing.Size(320, 80);
            this.uxOk.TabIndex = 1;
            this.uxOk.Text = "OK";
            this.uxOk.Click += new System.EventHandler(this.uxOk_Click);
            // 
            // ToManyRouteRequestsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxMessage);
            this.Controls.Add(this.uxOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ToManyRouteRequestsForm";
            this.Text = "Route requests";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TextBox uxMessage;
        private System.Windows.Forms.Button uxOk;
    }
}
