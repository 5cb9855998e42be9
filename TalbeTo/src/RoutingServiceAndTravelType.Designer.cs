namespace TalbeTo
{
    partial class RoutingServiceAndTravelType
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
            if( disposing && ( components != null ) )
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RoutingServiceAndTravelType ) );
            this.uxLessButton = new System.Windows.Forms.PictureBox();
            this.uxRouteServiceCloudmade = new System.Windows.Forms.RadioButton();
            this.uxRouteServiceGoogle = new System.Windows.Forms.RadioButton();
            this.uxRouteTypeFastest = new System.Windows.Forms.PictureBox();
            this.uxRouteTypeCarShortest = new System.Windows.Forms.PictureBox();
            this.uxRouteTypeWalking = new System.Windows.Forms.PictureBox();
            this.uxRouteTypeCycling = new System.Windows.Forms.PictureBox();
            this.uxRouteTypeCheckedPicture = new System.Windows.Forms.PictureBox();
            this.uxVoiceOn = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // uxLessButton
            // 
            this.uxLessButton.Image = ((System.Drawing.Image)( resources.GetObject( "uxLessButton.Image" ) ));
            this.uxLessButton.Location = new System.Drawing.Point( 4, 3 );
            this.uxLessButton.Name = "uxLessButton";
            this.uxLessButton.Size = new System.Drawing.Size( 100, 100 );
            this.uxLessButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxLessButton.Click += new System.EventHandler( this.uxLessButton_Click );
            // 
            // uxRouteServiceCloudmade
            // 
            this.uxRouteServiceCloudmade.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 255 ) ) ) ), ( ( int )( ( ( byte )( 255 ) ) ) ), ( ( int )( ( ( byte )( 192 ) ) ) ) );
            this.uxRouteServiceCloudmade.Location = new System.Drawing.Point( 192, 3 );
            this.uxRouteServiceCloudmade.Name = "uxRouteServiceCloudmade";
            this.uxRouteServiceCloudmade.Size = new System.Drawing.Size( 125, 51 );
            this.uxRouteServiceCloudmade.TabIndex = 14;
            this.uxRouteServiceCloudmade.Text = "Cloudmade";
            this.uxRouteServiceCloudmade.CheckedChanged += new System.EventHandler( this.uxRouteServiceCloudmade_CheckedChanged );
            // 
            // uxRouteServiceGoogle
            // 
            this.uxRouteServiceGoogle.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 192 ) ) ) ), ( ( int )( ( ( byte )( 255 ) ) ) ), ( ( int )( ( ( byte )( 255 ) ) ) ) );
            this.uxRouteServiceGoogle.Location = new System.Drawing.Point( 192, 52 );
            this.uxRouteServiceGoogle.Name = "uxRouteServiceGoogle";
            this.uxRouteServiceGoogle.Size = new System.Drawing.Size( 128, 51 );
            this.uxRouteServiceGoogle.TabIndex = 7;
            this.uxRouteServiceGoogle.Text = "Google";
            this.uxRouteServiceGoogle.CheckedChanged += new System.EventHandler( this.uxRouteServiceGoogle_CheckedChanged );
            // 
            // uxRouteTypeFastest
            // 
            this.uxRouteTypeFastest.BackColor = System.Drawing.Color.White;
            this.uxRouteTypeFastest.Image = ((System.Drawing.Image)( resources.GetObject( "uxRouteTypeFastest.Image" ) ));
            this.uxRouteTypeFastest.Location = new System.Drawing.Point( 4, 109 );
            this.uxRouteTypeFastest.Name = "uxRouteTypeFastest";
            this.uxRouteTypeFastest.Size = new System.Drawing.Size( 154, 61 );
            this.uxRouteTypeFastest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxRouteTypeFastest.Click += new System.EventHandler( this.uxRouteTypeFastest_Click );
            // 
            // uxRouteTypeCarShortest
            // 
            this.uxRouteTypeCarShortest.BackColor = System.Drawing.Color.White;
            this.uxRouteTypeCarShortest.Image = ((System.Drawing.Image)( resources.GetObject( "uxRouteTypeCarShortest.Image" ) ));
            this.uxRouteTypeCarShortest.Location = new System.Drawing.Point( 163, 109 );
            this.uxRouteTypeCarShortest.Name = "uxRouteTypeCarShortest";
            this.uxRouteTypeCarShortest.Size = new System.Drawing.Size( 154, 61 );
            this.uxRouteTypeCarShortest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxRouteTypeCarShortest.Click += new System.EventHandler( this.uxRouteTypeCarShortest_Click );
            // 
            // uxRouteTypeWalking
            // 
            this.uxRouteTypeWalking.BackColor = System.Drawing.Color.White;
            this.uxRouteTypeWalking.Image = ((System.Drawing.Image)( resources.GetObject( "uxRouteTypeWalking.Image" ) ));
            this.uxRouteTypeWalking.Location = new System.Drawing.Point( 163, 176 );
            this.uxRouteTypeWalking.Name = "uxRouteTypeWalking";
            this.uxRouteTypeWalking.Size = new System.Drawing.Size( 154, 61 );
            this.uxRouteTypeWalking.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxRouteTypeWalking.Click += new System.EventHandler( this.uxRouteTypeWalking_Click );
            // 
            // uxRouteTypeCycling
            // 
            this.uxRouteTypeCycling.BackColor = System.Drawing.Color.White;
            this.uxRouteTypeCycling.Image = ((System.Drawing.Image)( resources.GetObject( "uxRouteTypeCycling.Image" ) ));
            this.uxRouteTypeCycling.Location = new System.Drawing.Point( 4, 176 );
            this.uxRouteTypeCycling.Name = "uxRouteTypeCycling";
            this.uxRouteTypeCycling.Size = new System.Drawing.Size( 154, 61 );
            this.uxRouteTypeCycling.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxRouteTypeCycling.Click += new System.EventHandler( this.uxRouteTypeCycling_Click );
            // 
            // uxRouteTypeCheckedPicture
            // 
            this.uxRouteTypeCheckedPicture.Image = ((System.Drawing.Image)( resources.GetObject( "uxRouteTypeCheckedPicture.Image" ) ));
            this.uxRouteTypeCheckedPicture.Location = new System.Drawing.Point( 6, 110 );
            this.uxRouteTypeCheckedPicture.Name = "uxRouteTypeCheckedPicture";
            this.uxRouteTypeCheckedPicture.Size = new System.Drawing.Size( 60, 35 );
            this.uxRouteTypeCheckedPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // uxVoiceOn
            // 
            this.uxVoiceOn.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 255 ) ) ) ), ( ( int )( ( ( byte )( 192 ) ) ) ), ( ( int )( ( ( byte )( 192 ) ) ) ) );
            this.uxVoiceOn.Checked = true;
            this.uxVoiceOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.uxVoiceOn.Location = new System.Drawing.Point( 110, 3 );
            this.uxVoiceOn.Name = "uxVoiceOn";
            this.uxVoiceOn.Size = new System.Drawing.Size( 76, 51 );
            this.uxVoiceOn.TabIndex = 31;
            this.uxVoiceOn.Text = "Voice";
            this.uxVoiceOn.CheckedChanged += new System.EventHandler( this.uxVoiceOn_CheckStateChanged );
            // 
            // RoutingServiceAndTravelType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size( 320, 240 );
            this.Controls.Add( this.uxVoiceOn );
            this.Controls.Add( this.uxRouteTypeCheckedPicture );
            this.Controls.Add( this.uxRouteTypeCycling );
            this.Controls.Add( this.uxRouteTypeWalking );
            this.Controls.Add( this.uxRouteTypeCarShortest );
            this.Controls.Add( this.uxRouteTypeFastest );
            this.Controls.Add( this.uxLessButton );
            this.Controls.Add( this.uxRouteServiceCloudmade );
            this.Controls.Add( this.uxRouteServiceGoogle );
            this.Font = new System.Drawing.Font( "MS Mincho", 8F, System.Drawing.FontStyle.Regular );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point( 0, 0 );
            this.Name = "RoutingServiceAndTravelType";
            this.Text = "RoutingServiceAndTravelType";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler( this.RoutingServiceAndTravelType_Deactivate );
            this.Load += new System.EventHandler( this.RoutingServiceAndTravelType_Load );
            this.Activated += new System.EventHandler( this.RoutingServiceAndTravelType_Activated );
            this.Resize += new System.EventHandler( this.RoutingServiceAndTravelType_Resize );
            this.ResumeLayout( false );
        }

        #endregion
        private System.Windows.Forms.PictureBox uxLessButton;
        private System.Windows.Forms.RadioButton uxRouteServiceCloudmade;
        private System.Windows.Forms.RadioButton uxRouteServiceGoogle;
        private System.Windows.Forms.PictureBox uxRouteTypeFastest;
        private System.Windows.Forms.PictureBox uxRouteTypeCarShortest;
        private System.Windows.Forms.PictureBox uxRouteTypeWalking;
        private System.Windows.Forms.PictureBox uxRouteTypeCycling;
        private System.Windows.Forms.PictureBox uxRouteTypeCheckedPicture;
        private System.Windows.Forms.CheckBox uxVoiceOn;
    }
}
