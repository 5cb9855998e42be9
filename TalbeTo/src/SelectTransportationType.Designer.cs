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
            this.uxBackgroundPanel = new System.Windows.Forms.Panel();
            this.uxInfoPanel = new System.Windows.Forms.Panel();
            this.uxInfoLabel = new System.Windows.Forms.Label();
            this.uxParseProgress = new System.Windows.Forms.ProgressBar();
            this.uxSelectFirstTimer = new System.Windows.Forms.Timer();
            this.uxBackgroundPanel.SuspendLayout();
            this.uxInfoPanel.SuspendLayout();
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
            // uxBackgroundPanel
            // 
            this.uxBackgroundPanel.BackColor = System.Drawing.Color.Black;
            this.uxBackgroundPanel.Controls.Add( this.uxInfoPanel );
            this.uxBackgroundPanel.Controls.Add( this.uxParseProgress );
            this.uxBackgroundPanel.Controls.Add( this.uxTravelTypes );
            this.uxBackgroundPanel.Location = new System.Drawing.Point( 4, 4 );
            this.uxBackgroundPanel.Name = "uxBackgroundPanel";
            this.uxBackgroundPanel.Size = new System.Drawing.Size( 313, 233 );
            // 
            // uxInfoPanel
            // 
            this.uxInfoPanel.BackColor = System.Drawing.SystemColors.Control;
            this.uxInfoPanel.Controls.Add( this.uxInfoLabel );
            this.uxInfoPanel.Location = new System.Drawing.Point( 4, 4 );
            this.uxInfoPanel.Name = "uxInfoPanel";
            this.uxInfoPanel.Size = new System.Drawing.Size( 305, 156 );
            // 
            // uxInfoLabel
            // 
            this.uxInfoLabel.Font = new System.Drawing.Font( "Tahoma", 12F, System.Drawing.FontStyle.Regular );
            this.uxInfoLabel.Location = new System.Drawing.Point( 3, 4 );
            this.uxInfoLabel.Name = "uxInfoLabel";
            this.uxInfoLabel.Size = new System.Drawing.Size( 298, 152 );
            this.uxInfoLabel.Text = "TalbeTo currently almost supports all Japans Honsu area train lines.  \r\n\r\nThe search results are ordered on minimum number of transfers first and then on shortest distance.";
            // 
            // uxParseProgress
            // 
            this.uxParseProgress.Location = new System.Drawing.Point( 3, 210 );
            this.uxParseProgress.Name = "uxParseProgress";
            this.uxParseProgress.Size = new System.Drawing.Size( 305, 20 );
            // 
            // uxSelectFirstTimer
            // 
            this.uxSelectFirstTimer.Enabled = true;
            this.uxSelectFirstTimer.Interval = 1;
            this.uxSelectFirstTimer.Tick += new System.EventHandler( this.uxSelectFirstTimer_Tick );
            // 
            // SelectTransportationType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(255,255,192);
            this.ClientSize = new System.Drawing.Size( 320, 240);
            this.ControlBox = false;
            this.Controls.Add( this.uxBackgroundPanel );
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
            this.uxBackgroundPanel.ResumeLayout( false );
            this.uxInfoPanel.ResumeLayout( false );
            this.ResumeLayout( false );
         }

        #endregion

        private System.Windows.Forms.ListBox uxTravelTypes;
        private System.Windows.Forms.Panel uxBackgroundPanel;
        private System.Windows.Forms.ProgressBar uxParseProgress;
        private System.Windows.Forms.Timer uxSelectFirstTimer;
        private System.Windows.Forms.Panel uxInfoPanel;
        private System.Windows.Forms.Label uxInfoLabel;

    }
}
