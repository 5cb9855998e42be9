namespace TelephoneControl
{
    partial class TelephoneControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelephoneControl));
            this.uxNumber = new System.Windows.Forms.Label();
            this.uxCloseButton = new System.Windows.Forms.PictureBox();
            this.uxNextTabButton = new System.Windows.Forms.PictureBox();
            this.uxScrollTimer = new System.Windows.Forms.Timer();
            this.uxInputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.uxNumPadTabPage = new System.Windows.Forms.TabPage();
            this.ux7 = new System.Windows.Forms.Button();
            this.ux8 = new System.Windows.Forms.Button();
            this.uxPlus = new System.Windows.Forms.Button();
            this.ux9 = new System.Windows.Forms.Button();
            this.ux5 = new System.Windows.Forms.Button();
            this.uxStar = new System.Windows.Forms.Button();
            this.ux6 = new System.Windows.Forms.Button();
            this.uxSharp = new System.Windows.Forms.Button();
            this.ux1 = new System.Windows.Forms.Button();
            this.uxDelOneDigit = new System.Windows.Forms.Button();
            this.ux2 = new System.Windows.Forms.Button();
            this.ux3 = new System.Windows.Forms.Button();
            this.ux0 = new System.Windows.Forms.Button();
            this.ux4 = new System.Windows.Forms.Button();
            this.uxPhoneBookTabPage = new System.Windows.Forms.TabPage();
            this.uxArrowBack = new System.Windows.Forms.PictureBox();
            this.uxCellPhone = new System.Windows.Forms.PictureBox();
            this.uxBussinessPhone = new System.Windows.Forms.PictureBox();
            this.uxHomePhone = new System.Windows.Forms.PictureBox();
            this.uxPersonImage = new System.Windows.Forms.PictureBox();
            this.uxTelephoneNumbersDropDownListbox = new TalbeTo.ControlLibrary.DropdownList();
            this.uxTabControl = new System.Windows.Forms.TabControl();
            this.uxCallPictureButton = new System.Windows.Forms.PictureBox();
            this.uxNumPadTabPage.SuspendLayout();
            this.uxPhoneBookTabPage.SuspendLayout();
            this.uxTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxNumber
            // 
            this.uxNumber.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uxNumber.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.uxNumber.Location = new System.Drawing.Point(120, 0);
            this.uxNumber.Name = "uxNumber";
            this.uxNumber.Size = new System.Drawing.Size(154, 41);
            this.uxNumber.Text = "+15555550100";
            this.uxNumber.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // uxCloseButton
            // 
            this.uxCloseButton.Image = ((System.Drawing.Image)(resources.GetObject("uxCloseButton.Image")));
            this.uxCloseButton.Location = new System.Drawing.Point(-1, -1);
            this.uxCloseButton.Name = "uxCloseButton";
            this.uxCloseButton.Size = new System.Drawing.Size(44, 44);
            this.uxCloseButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxCloseButton.Click += new System.EventHandler(this.uxCloseButton_Click);
            // 
            // uxNextTabButton
            // 
            this.uxNextTabButton.Image = ((System.Drawing.Image)(resources.GetObject("uxNextTabButton.Image")));
            this.uxNextTabButton.Location = new System.Drawing.Point(277, -1);
            this.uxNextTabButton.Name = "uxNextTabButton";
            this.uxNextTabButton.Size = new System.Drawing.Size(44, 44);
            this.uxNextTabButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxNextTabButton.Click += new System.EventHandler(this.uxNextTabButton_Click);
            // 
            // uxScrollTimer
            // 
            this.uxScrollTimer.Interval = 180;
            this.uxScrollTimer.Tick += new System.EventHandler(this.uxScrollTimer_Tick);
            // 
            // uxNumPadTabPage
            // 
            this.uxNumPadTabPage.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uxNumPadTabPage.Controls.Add(this.ux7);
            this.uxNumPadTabPage.Controls.Add(this.ux8);
            this.uxNumPadTabPage.Controls.Add(this.uxPlus);
            this.uxNumPadTabPage.Controls.Add(this.ux9);
            this.uxNumPadTabPage.Controls.Add(this.ux5);
            this.uxNumPadTabPage.Controls.Add(this.uxStar);
            this.uxNumPadTabPage.Controls.Add(this.ux6);
            this.uxNumPadTabPage.Controls.Add(this.uxSharp);
            this.uxNumPadTabPage.Controls.Add(this.ux1);
            this.uxNumPadTabPage.Controls.Add(this.uxDelOneDigit);
            this.uxNumPadTabPage.Controls.Add(this.ux2);
            this.uxNumPadTabPage.Controls.Add(this.ux3);
            this.uxNumPadTabPage.Controls.Add(this.ux0);
            this.uxNumPadTabPage.Controls.Add(this.ux4);
            this.uxNumPadTabPage.Location = new System.Drawing.Point(0, 0);
            this.uxNumPadTabPage.Name = "uxNumPadTabPage";
            this.uxNumPadTabPage.Size = new System.Drawing.Size(312, 167);
            this.uxNumPadTabPage.Text = "numpad";
            // 
            // ux7
            // 
            this.ux7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux7.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux7.Location = new System.Drawing.Point(63, 0);
            this.ux7.Name = "ux7";
            this.ux7.Size = new System.Drawing.Size(84, 42);
            this.ux7.TabIndex = 1;
            this.ux7.Text = "7";
            this.ux7.Click += new System.EventHandler(this.ux7_Click);
            // 
            // ux8
            // 
            this.ux8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux8.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux8.Location = new System.Drawing.Point(149, 0);
            this.ux8.Name = "ux8";
            this.ux8.Size = new System.Drawing.Size(84, 42);
            this.ux8.TabIndex = 2;
            this.ux8.Text = "8";
            this.ux8.Click += new System.EventHandler(this.ux8_Click);
            // 
            // uxPlus
            // 
            this.uxPlus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxPlus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.uxPlus.Location = new System.Drawing.Point(235, 129);
            this.uxPlus.Name = "uxPlus";
            this.uxPlus.Size = new System.Drawing.Size(84, 42);
            this.uxPlus.TabIndex = 21;
            this.uxPlus.Text = "+";
            this.uxPlus.Click += new System.EventHandler(this.uxPlus_Click);
            // 
            // ux9
            // 
            this.ux9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux9.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux9.Location = new System.Drawing.Point(235, 0);
            this.ux9.Name = "ux9";
            this.ux9.Size = new System.Drawing.Size(84, 42);
            this.ux9.TabIndex = 3;
            this.ux9.Text = "9";
            this.ux9.Click += new System.EventHandler(this.ux9_Click);
            // 
            // ux5
            // 
            this.ux5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux5.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux5.Location = new System.Drawing.Point(149, 43);
            this.ux5.Name = "ux5";
            this.ux5.Size = new System.Drawing.Size(84, 42);
            this.ux5.TabIndex = 5;
            this.ux5.Text = "5";
            this.ux5.Click += new System.EventHandler(this.ux5_Click);
            // 
            // uxStar
            // 
            this.uxStar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxStar.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.uxStar.Location = new System.Drawing.Point(0, 0);
            this.uxStar.Name = "uxStar";
            this.uxStar.Size = new System.Drawing.Size(62, 42);
            this.uxStar.TabIndex = 17;
            this.uxStar.Text = "*";
            this.uxStar.Click += new System.EventHandler(this.uxStar_Click);
            // 
            // ux6
            // 
            this.ux6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux6.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux6.Location = new System.Drawing.Point(235, 43);
            this.ux6.Name = "ux6";
            this.ux6.Size = new System.Drawing.Size(84, 42);
            this.ux6.TabIndex = 6;
            this.ux6.Text = "6";
            this.ux6.Click += new System.EventHandler(this.ux6_Click);
            // 
            // uxSharp
            // 
            this.uxSharp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uxSharp.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.uxSharp.Location = new System.Drawing.Point(0, 43);
            this.uxSharp.Name = "uxSharp";
            this.uxSharp.Size = new System.Drawing.Size(62, 42);
            this.uxSharp.TabIndex = 16;
            this.uxSharp.Text = "#";
            this.uxSharp.Click += new System.EventHandler(this.uxSharp_Click);
            // 
            // ux1
            // 
            this.ux1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux1.Location = new System.Drawing.Point(63, 86);
            this.ux1.Name = "ux1";
            this.ux1.Size = new System.Drawing.Size(84, 42);
            this.ux1.TabIndex = 7;
            this.ux1.Text = "1";
            this.ux1.Click += new System.EventHandler(this.ux1_Click);
            // 
            // uxDelOneDigit
            // 
            this.uxDelOneDigit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.uxDelOneDigit.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.uxDelOneDigit.Location = new System.Drawing.Point(63, 129);
            this.uxDelOneDigit.Name = "uxDelOneDigit";
            this.uxDelOneDigit.Size = new System.Drawing.Size(84, 42);
            this.uxDelOneDigit.TabIndex = 15;
            this.uxDelOneDigit.Text = "<<";
            this.uxDelOneDigit.Click += new System.EventHandler(this.uxDelOneDigit_Click);
            // 
            // ux2
            // 
            this.ux2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux2.Location = new System.Drawing.Point(149, 86);
            this.ux2.Name = "ux2";
            this.ux2.Size = new System.Drawing.Size(84, 42);
            this.ux2.TabIndex = 8;
            this.ux2.Text = "2";
            this.ux2.Click += new System.EventHandler(this.ux2_Click);
            // 
            // ux3
            // 
            this.ux3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux3.Location = new System.Drawing.Point(235, 86);
            this.ux3.Name = "ux3";
            this.ux3.Size = new System.Drawing.Size(84, 42);
            this.ux3.TabIndex = 9;
            this.ux3.Text = "3";
            this.ux3.Click += new System.EventHandler(this.ux3_Click);
            // 
            // ux0
            // 
            this.ux0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux0.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux0.Location = new System.Drawing.Point(149, 129);
            this.ux0.Name = "ux0";
            this.ux0.Size = new System.Drawing.Size(84, 42);
            this.ux0.TabIndex = 11;
            this.ux0.Text = "0";
            this.ux0.Click += new System.EventHandler(this.ux0_Click);
            // 
            // ux4
            // 
            this.ux4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ux4.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.ux4.Location = new System.Drawing.Point(63, 43);
            this.ux4.Name = "ux4";
            this.ux4.Size = new System.Drawing.Size(84, 42);
            this.ux4.TabIndex = 4;
            this.ux4.Text = "4";
            this.ux4.Click += new System.EventHandler(this.ux4_Click);
            // 
            // uxPhoneBookTabPage
            // 
            this.uxPhoneBookTabPage.AutoScroll = true;
            this.uxPhoneBookTabPage.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uxPhoneBookTabPage.Controls.Add(this.uxArrowBack);
            this.uxPhoneBookTabPage.Controls.Add(this.uxCellPhone);
            this.uxPhoneBookTabPage.Controls.Add(this.uxBussinessPhone);
            this.uxPhoneBookTabPage.Controls.Add(this.uxHomePhone);
            this.uxPhoneBookTabPage.Controls.Add(this.uxPersonImage);
            this.uxPhoneBookTabPage.Controls.Add(this.uxTelephoneNumbersDropDownListbox);
            this.uxPhoneBookTabPage.Location = new System.Drawing.Point(0, 0);
            this.uxPhoneBookTabPage.Name = "uxPhoneBookTabPage";
            this.uxPhoneBookTabPage.Size = new System.Drawing.Size(320, 169);
            this.uxPhoneBookTabPage.Text = "phonebook";
            // 
            // uxArrowBack
            // 
            this.uxArrowBack.Image = ((System.Drawing.Image)(resources.GetObject("uxArrowBack.Image")));
            this.uxArrowBack.Location = new System.Drawing.Point(121, 42);
            this.uxArrowBack.Name = "uxArrowBack";
            this.uxArrowBack.Size = new System.Drawing.Size(60, 60);
            this.uxArrowBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxArrowBack.Visible = false;
            // 
            // uxCellPhone
            // 
            this.uxCellPhone.Image = ((System.Drawing.Image)(resources.GetObject("uxCellPhone.Image")));
            this.uxCellPhone.Location = new System.Drawing.Point(55, 109);
            this.uxCellPhone.Name = "uxCellPhone";
            this.uxCellPhone.Size = new System.Drawing.Size(60, 60);
            this.uxCellPhone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxCellPhone.Visible = false;
            // 
            // uxBussinessPhone
            // 
            this.uxBussinessPhone.Image = ((System.Drawing.Image)(resources.GetObject("uxBussinessPhone.Image")));
            this.uxBussinessPhone.Location = new System.Drawing.Point(121, 108);
            this.uxBussinessPhone.Name = "uxBussinessPhone";
            this.uxBussinessPhone.Size = new System.Drawing.Size(60, 60);
            this.uxBussinessPhone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxBussinessPhone.Visible = false;
            // 
            // uxHomePhone
            // 
            this.uxHomePhone.Image = ((System.Drawing.Image)(resources.GetObject("uxHomePhone.Image")));
            this.uxHomePhone.Location = new System.Drawing.Point(187, 108);
            this.uxHomePhone.Name = "uxHomePhone";
            this.uxHomePhone.Size = new System.Drawing.Size(60, 60);
            this.uxHomePhone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxHomePhone.Visible = false;
            // 
            // uxPersonImage
            // 
            this.uxPersonImage.Image = ((System.Drawing.Image)(resources.GetObject("uxPersonImage.Image")));
            this.uxPersonImage.Location = new System.Drawing.Point(253, 109);
            this.uxPersonImage.Name = "uxPersonImage";
            this.uxPersonImage.Size = new System.Drawing.Size(60, 60);
            this.uxPersonImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxPersonImage.Visible = false;
            // 
            // uxTelephoneNumbersDropDownListbox
            // 
            this.uxTelephoneNumbersDropDownListbox.Location = new System.Drawing.Point(0, 0);
            this.uxTelephoneNumbersDropDownListbox.Name = "uxTelephoneNumbersDropDownListbox";
            this.uxTelephoneNumbersDropDownListbox.Size = new System.Drawing.Size(317, 169);
            this.uxTelephoneNumbersDropDownListbox.TabIndex = 26;
            // 
            // uxTabControl
            // 
            this.uxTabControl.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.uxTabControl.Controls.Add(this.uxPhoneBookTabPage);
            this.uxTabControl.Controls.Add(this.uxNumPadTabPage);
            this.uxTabControl.Dock = System.Windows.Forms.DockStyle.None;
            this.uxTabControl.Location = new System.Drawing.Point(0, 44);
            this.uxTabControl.Name = "uxTabControl";
            this.uxTabControl.SelectedIndex = 0;
            this.uxTabControl.Size = new System.Drawing.Size(320, 196);
            this.uxTabControl.TabIndex = 29;
            this.uxTabControl.SelectedIndexChanged += new System.EventHandler(this.uxTabControl_SelectedIndexChanged);
            // 
            // uxCallPictureButton
            // 
            this.uxCallPictureButton.Image = ((System.Drawing.Image)(resources.GetObject("uxCallPictureButton.Image")));
            this.uxCallPictureButton.Location = new System.Drawing.Point(49, -1);
            this.uxCallPictureButton.Name = "uxCallPictureButton";
            this.uxCallPictureButton.Size = new System.Drawing.Size(44, 44);
            this.uxCallPictureButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.uxCallPictureButton.Visible = false;
            this.uxCallPictureButton.Click += new System.EventHandler(this.uxCall_Click);
            // 
            // TelephoneControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.uxCallPictureButton);
            this.Controls.Add(this.uxTabControl);
            this.Controls.Add(this.uxNextTabButton);
            this.Controls.Add(this.uxCloseButton);
            this.Controls.Add(this.uxNumber);
            this.Name = "TelephoneControl";
            this.Size = new System.Drawing.Size(320, 240);
            this.Click += new System.EventHandler(this.TelephoneControl_Click);
            this.uxNumPadTabPage.ResumeLayout(false);
            this.uxPhoneBookTabPage.ResumeLayout(false);
            this.uxTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label uxNumber;
        private System.Windows.Forms.PictureBox uxCloseButton;
        private System.Windows.Forms.PictureBox uxNextTabButton;
        private System.Windows.Forms.Timer uxScrollTimer;
        private Microsoft.WindowsCE.Forms.InputPanel uxInputPanel;
        private System.Windows.Forms.TabPage uxNumPadTabPage;
        private System.Windows.Forms.Button ux7;
        private System.Windows.Forms.Button ux8;
        private System.Windows.Forms.Button uxPlus;
        private System.Windows.Forms.Button ux9;
        private System.Windows.Forms.Button ux5;
        private System.Windows.Forms.Button uxStar;
        private System.Windows.Forms.Button ux6;
        private System.Windows.Forms.Button uxSharp;
        private System.Windows.Forms.Button ux1;
        private System.Windows.Forms.Button uxDelOneDigit;
        private System.Windows.Forms.Button ux2;
        private System.Windows.Forms.Button ux3;
        private System.Windows.Forms.Button ux0;
        private System.Windows.Forms.Button ux4;
        private System.Windows.Forms.TabPage uxPhoneBookTabPage;
        private TalbeTo.ControlLibrary.DropdownList uxTelephoneNumbersDropDownListbox;
        private System.Windows.Forms.TabControl uxTabControl;
        private System.Windows.Forms.PictureBox uxPersonImage;
        private System.Windows.Forms.PictureBox uxHomePhone;
        private System.Windows.Forms.PictureBox uxBussinessPhone;
        private System.Windows.Forms.PictureBox uxCellPhone;
        private System.Windows.Forms.PictureBox uxArrowBack;
        private System.Windows.Forms.PictureBox uxCallPictureButton;
    }
}
