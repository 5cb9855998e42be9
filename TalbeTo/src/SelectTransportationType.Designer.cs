namespace TalbeTo
{
    partial class SelectTransportationType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uxTravelTypes = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.uxParseProgress = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxTravelTypes
            // 
            this.uxTravelTypes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.uxTravelTypes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.uxTravelTypes.Location = new System.Drawing.Point( 3, 166 );
            this.uxTravelTypes.Name = "uxTravelTypes";
            this.uxTravelTypes.Size = new System.Drawing.Size( 305, 30 );
            this.uxTravelTypes.TabIndex = 0;
            this.uxTravelTypes.SelectedIndexChanged += new System.EventHandler( this.uxTravelTypes_SelectedIndexChanged );
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add( this.panel2 );
            this.panel1.Controls.Add( this.uxParseProgress );
            this.panel1.Controls.Add( this.uxTravelTypes );
            this.panel1.Location = new System.Drawing.Point( 4, 4 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 313, 233 );
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add( this.label1 );
            this.panel2.Location = new System.Drawing.Point( 4, 4 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 305, 156 );
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font( "Tahoma", 12F, System.Drawing.FontStyle.Regular );
            this.label1.Location = new System.Drawing.Point( 3, 4 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 298, 152 );
            this.label1.Text = "TalbeTo currently almost supports all Japans Honsu area train lines.  \r\n\r\nThe search results are ordered on minimum number of transfers first and then on shortest distance.";
            // 
            // uxParseProgress
            // 
            this.uxParseProgress.Location = new System.Drawing.Point( 3, 210 );
            this.uxParseProgress.Name = "uxParseProgress";
            this.uxParseProgress.Size = new System.Drawing.Size( 305, 20 );
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
            // 
            // SelectTransportationType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(255,255,192);
            this.ClientSize = new System.Drawing.Size( 320, 240);
            this.ControlBox = false;
            this.Controls.Add( this.panel1 );
            this.Font = new System.Drawing.Font( "MS Mincho", 8F, System.Drawing.FontStyle.Regular );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point( 0, 0 );
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "SelectTransportationType";
            this.Text = "Traveler : Select way to travel.";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler( this.SelectTransportationType_Deactivate );
            this.Activated += new System.EventHandler( this.SelectTransportationType_Activated );
            this.Resize += new System.EventHandler( this.SelectTransportationType_Resize );
            this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.SelectTransportationType_KeyDown );
            this.panel1.ResumeLayout( false );
            this.panel2.ResumeLayout( false );
            this.ResumeLayout( false );
         }

        #endregion

        private System.Windows.Forms.ListBox uxTravelTypes;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ProgressBar uxParseProgress;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;

    }
}
