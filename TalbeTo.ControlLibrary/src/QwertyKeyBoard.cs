/*
 * An on-screen keyboard control: letter, minus, space, @ and backspace buttons turn clicks into
 * KeyPressed or BackSpace events, and letter buttons send their current caption. Caps lock flips a
 * flag and rewrites the letter captions, so the case of the letters sent follows the captions. Num
 * lock overlays a child numeric keyboard and, while it is shown, passes its KeyPressed events on
 * through this control's KeyPressed. The browser picture raises OpenBrowser if a handler is
 * attached. Most buttons swap their fore and back colors on key down and key up to show a press.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalbeTo
{
	public class QWERTYKeyBoard : System.Windows.Forms.UserControl
	{
		public delegate void KeyPressedDelegate(object sender, string key);
		public delegate void BackSpaceDelegate(object sender);
		public delegate void OpenBrowserDelegate(object sender);
		/// <summary>
		/// A handler must be attached before any key is clicked, because KeyPressed is called
		/// without a null check, unlike OpenBrowser.
		/// </summary>
		public event KeyPressedDelegate KeyPressed;
		public event BackSpaceDelegate BackSpace;
		public event OpenBrowserDelegate OpenBrowser;
		/// <summary>
		/// Created together with this control and owned by it through Controls; it stays hidden
		/// until num lock is clicked.
		/// </summary>
		public NumericKeyBoard numericKeyBoard = new NumericKeyBoard();

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Starts true to match the uppercase captions set in InitializeComponent. It changes the
		/// letters sent only through UpdateKeys, which rewrites the captions the click handlers
		/// read.
		/// </summary>
		public bool capsLock = true;

		public QWERTYKeyBoard()
		{
			InitializeComponent();
			// Added after the designer buttons, so it sits behind them in z-order; this is why
			// uxNumLock_Click calls BringToFront before showing it.
			Controls.Add(numericKeyBoard);
			numericKeyBoard.Visible=false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
	
		private System.Windows.Forms.Button uxQ;
		private System.Windows.Forms.Button uxW;
		private System.Windows.Forms.Button uxE;
		private System.Windows.Forms.Button uxR;
		private System.Windows.Forms.Button uxT;
		private System.Windows.Forms.Button uxY;
		private System.Windows.Forms.Button uxU;
		private System.Windows.Forms.Button uxI;
		private System.Windows.Forms.Button uxO;
		private System.Windows.Forms.Button uxP;
		private System.Windows.Forms.Button uxL;
		private System.Windows.Forms.Button uxK;
		private System.Windows.Forms.Button UxJ;
		private System.Windows.Forms.Button uxH;
		private System.Windows.Forms.Button uxG;
		private System.Windows.Forms.Button uxF;
		private System.Windows.Forms.Button uxD;
		private System.Windows.Forms.Button uxS;
		private System.Windows.Forms.Button uxA;
		private System.Windows.Forms.Button uxM;
		private System.Windows.Forms.Button uxN;
		private System.Windows.Forms.Button uxB;
		private System.Windows.Forms.Button uxV;
		private System.Windows.Forms.Button uxC;
		private System.Windows.Forms.Button uxX;
		private System.Windows.Forms.Button uxZ;
		private System.Windows.Forms.Button uxBackSpace;
		private System.Windows.Forms.Button uxMinus;
		private System.Windows.Forms.Button uxSpace;
		private System.Windows.Forms.Button uxCapsLock;
		private System.Windows.Forms.Button uxNumLock;
		private System.Windows.Forms.Button uxAt;
		private System.Windows.Forms.PictureBox uxOpenWebBrowser;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QWERTYKeyBoard));
			this.uxQ = new System.Windows.Forms.Button();
			this.uxW = new System.Windows.Forms.Button();
			this.uxE = new System.Windows.Forms.Button();
			this.uxR = new System.Windows.Forms.Button();
			this.uxT = new System.Windows.Forms.Button();
			this.uxY = new System.Windows.Forms.Button();
			this.uxU = new System.Windows.Forms.Button();
			this.uxI = new System.Windows.Forms.Button();
			this.uxO = new System.Windows.Forms.Button();
			this.uxP = new System.Windows.Forms.Button();
			this.uxL = new System.Windows.Forms.Button();
			this.uxK = new System.Windows.Forms.Button();
			this.UxJ = new System.Windows.Forms.Button();
			this.uxH = new System.Windows.Forms.Button();
			this.uxG = new System.Windows.Forms.Button();
			this.uxF = new System.Windows.Forms.Button();
			this.uxD = new System.Windows.Forms.Button();
			this.uxS = new System.Windows.Forms.Button();
			this.uxA = new System.Windows.Forms.Button();
			this.uxM = new System.Windows.Forms.Button();
			this.uxN = new System.Windows.Forms.Button();
			this.uxB = new System.Windows.Forms.Button();
			this.uxV = new System.Windows.Forms.Button();
			this.uxC = new System.Windows.Forms.Button();
			this.uxX = new System.Windows.Forms.Button();
			this.uxZ = new System.Windows.Forms.Button();
			this.uxBackSpace = new System.Windows.Forms.Button();
			this.uxMinus = new System.Windows.Forms.Button();
			this.uxSpace = new System.Windows.Forms.Button();
			this.uxCapsLock = new System.Windows.Forms.Button();
			this.uxNumLock = new System.Windows.Forms.Button();
			this.uxAt = new System.Windows.Forms.Button();
			this.uxOpenWebBrowser = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// uxQ
			// 
			this.uxQ.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxQ.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxQ.Location = new System.Drawing.Point(0, 3);
			this.uxQ.Name = "uxQ";
			this.uxQ.Size = new System.Drawing.Size(33, 29);
			this.uxQ.TabIndex = 0;
			this.uxQ.Text = "Q";
			this.uxQ.Click += new System.EventHandler(this.uxQ_Click);
			this.uxQ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxQ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxW
			// 
			this.uxW.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxW.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxW.Location = new System.Drawing.Point(32, 3);
			this.uxW.Name = "uxW";
			this.uxW.Size = new System.Drawing.Size(33, 29);
			this.uxW.TabIndex = 1;
			this.uxW.Text = "W";
			this.uxW.Click += new System.EventHandler(this.uxW_Click);
			this.uxW.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxW.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxE
			// 
			this.uxE.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxE.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxE.Location = new System.Drawing.Point(64, 3);
			this.uxE.Name = "uxE";
			this.uxE.Size = new System.Drawing.Size(33, 29);
			this.uxE.TabIndex = 2;
			this.uxE.Text = "E";
			this.uxE.Click += new System.EventHandler(this.uxE_Click);
			this.uxE.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxR
			// 
			this.uxR.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxR.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxR.Location = new System.Drawing.Point(96, 3);
			this.uxR.Name = "uxR";
			this.uxR.Size = new System.Drawing.Size(33, 29);
			this.uxR.TabIndex = 3;
			this.uxR.Text = "R";
			this.uxR.Click += new System.EventHandler(this.uxR_Click);
			this.uxR.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxR.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxT
			// 
			this.uxT.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxT.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxT.Location = new System.Drawing.Point(128, 3);
			this.uxT.Name = "uxT";
			this.uxT.Size = new System.Drawing.Size(33, 29);
			this.uxT.TabIndex = 4;
			this.uxT.Text = "T";
			this.uxT.Click += new System.EventHandler(this.uxT_Click);
			this.uxT.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxT.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxY
			// 
			this.uxY.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxY.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxY.Location = new System.Drawing.Point(160, 3);
			this.uxY.Name = "uxY";
			this.uxY.Size = new System.Drawing.Size(33, 29);
			this.uxY.TabIndex = 5;
			this.uxY.Text = "Y";
			this.uxY.Click += new System.EventHandler(this.uxY_Click);
			this.uxY.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxU
			// 
			this.uxU.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxU.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxU.Location = new System.Drawing.Point(192, 3);
			this.uxU.Name = "uxU";
			this.uxU.Size = new System.Drawing.Size(33, 29);
			this.uxU.TabIndex = 6;
			this.uxU.Text = "U";
			this.uxU.Click += new System.EventHandler(this.uxU_Click);
			this.uxU.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxU.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxI
			// 
			this.uxI.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxI.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxI.Location = new System.Drawing.Point(224, 3);
			this.uxI.Name = "uxI";
			this.uxI.Size = new System.Drawing.Size(33, 29);
			this.uxI.TabIndex = 7;
			this.uxI.Text = "I";
			this.uxI.Click += new System.EventHandler(this.uxI_Click);
			this.uxI.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxI.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxO
			// 
			this.uxO.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxO.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxO.Location = new System.Drawing.Point(256, 3);
			this.uxO.Name = "uxO";
			this.uxO.Size = new System.Drawing.Size(33, 29);
			this.uxO.TabIndex = 8;
			this.uxO.Text = "O";
			this.uxO.Click += new System.EventHandler(this.uxO_Click);
			this.uxO.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxO.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxP
			// 
			this.uxP.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxP.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxP.Location = new System.Drawing.Point(288, 3);
			this.uxP.Name = "uxP";
			this.uxP.Size = new System.Drawing.Size(33, 29);
			this.uxP.TabIndex = 9;
			this.uxP.Text = "P";
			this.uxP.Click += new System.EventHandler(this.uxP_Click);
			this.uxP.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxL
			// 
			this.uxL.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxL.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxL.Location = new System.Drawing.Point(273, 31);
			this.uxL.Name = "uxL";
			this.uxL.Size = new System.Drawing.Size(33, 29);
			this.uxL.TabIndex = 18;
			this.uxL.Text = "L";
			this.uxL.Click += new System.EventHandler(this.uxL_Click);
			this.uxL.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxK
			// 
			this.uxK.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxK.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxK.Location = new System.Drawing.Point(241, 31);
			this.uxK.Name = "uxK";
			this.uxK.Size = new System.Drawing.Size(33, 29);
			this.uxK.TabIndex = 17;
			this.uxK.Text = "K";
			this.uxK.Click += new System.EventHandler(this.uxK_Click);
			this.uxK.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// UxJ
			// 
			this.UxJ.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.UxJ.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.UxJ.Location = new System.Drawing.Point(209, 31);
			this.UxJ.Name = "UxJ";
			this.UxJ.Size = new System.Drawing.Size(33, 29);
			this.UxJ.TabIndex = 16;
			this.UxJ.Text = "J";
			this.UxJ.Click += new System.EventHandler(this.UxJ_Click);
			// 
			// uxH
			// 
			this.uxH.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxH.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxH.Location = new System.Drawing.Point(177, 31);
			this.uxH.Name = "uxH";
			this.uxH.Size = new System.Drawing.Size(33, 29);
			this.uxH.TabIndex = 15;
			this.uxH.Text = "H";
			this.uxH.Click += new System.EventHandler(this.uxH_Click);
			this.uxH.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxH.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxG
			// 
			this.uxG.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxG.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxG.Location = new System.Drawing.Point(145, 31);
			this.uxG.Name = "uxG";
			this.uxG.Size = new System.Drawing.Size(33, 29);
			this.uxG.TabIndex = 14;
			this.uxG.Text = "G";
			this.uxG.Click += new System.EventHandler(this.uxG_Click);
			this.uxG.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxG.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxF
			// 
			this.uxF.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxF.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxF.Location = new System.Drawing.Point(113, 31);
			this.uxF.Name = "uxF";
			this.uxF.Size = new System.Drawing.Size(33, 29);
			this.uxF.TabIndex = 13;
			this.uxF.Text = "F";
			this.uxF.Click += new System.EventHandler(this.uxF_Click);
			this.uxF.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxF.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxD
			// 
			this.uxD.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxD.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxD.Location = new System.Drawing.Point(81, 31);
			this.uxD.Name = "uxD";
			this.uxD.Size = new System.Drawing.Size(33, 29);
			this.uxD.TabIndex = 12;
			this.uxD.Text = "D";
			this.uxD.Click += new System.EventHandler(this.uxD_Click);
			this.uxD.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxS
			// 
			this.uxS.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxS.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxS.Location = new System.Drawing.Point(49, 31);
			this.uxS.Name = "uxS";
			this.uxS.Size = new System.Drawing.Size(33, 29);
			this.uxS.TabIndex = 11;
			this.uxS.Text = "S";
			this.uxS.Click += new System.EventHandler(this.uxS_Click);
			this.uxS.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxA
			// 
			this.uxA.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxA.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxA.Location = new System.Drawing.Point(17, 31);
			this.uxA.Name = "uxA";
			this.uxA.Size = new System.Drawing.Size(33, 29);
			this.uxA.TabIndex = 10;
			this.uxA.Text = "A";
			this.uxA.Click += new System.EventHandler(this.uxA_Click);
			this.uxA.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxM
			// 
			this.uxM.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxM.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxM.Location = new System.Drawing.Point(224, 59);
			this.uxM.Name = "uxM";
			this.uxM.Size = new System.Drawing.Size(33, 29);
			this.uxM.TabIndex = 25;
			this.uxM.Text = "M";
			this.uxM.Click += new System.EventHandler(this.uxM_Click);
			this.uxM.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxM.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxN
			// 
			this.uxN.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxN.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxN.Location = new System.Drawing.Point(192, 59);
			this.uxN.Name = "uxN";
			this.uxN.Size = new System.Drawing.Size(33, 29);
			this.uxN.TabIndex = 24;
			this.uxN.Text = "N";
			this.uxN.Click += new System.EventHandler(this.uxN_Click);
			this.uxN.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxN.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxB
			// 
			this.uxB.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxB.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxB.Location = new System.Drawing.Point(160, 59);
			this.uxB.Name = "uxB";
			this.uxB.Size = new System.Drawing.Size(33, 29);
			this.uxB.TabIndex = 23;
			this.uxB.Text = "B";
			this.uxB.Click += new System.EventHandler(this.uxB_Click);
			this.uxB.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxV
			// 
			this.uxV.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxV.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxV.Location = new System.Drawing.Point(128, 59);
			this.uxV.Name = "uxV";
			this.uxV.Size = new System.Drawing.Size(33, 29);
			this.uxV.TabIndex = 22;
			this.uxV.Text = "V";
			this.uxV.Click += new System.EventHandler(this.uxV_Click);
			this.uxV.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxV.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxC
			// 
			this.uxC.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxC.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxC.Location = new System.Drawing.Point(96, 59);
			this.uxC.Name = "uxC";
			this.uxC.Size = new System.Drawing.Size(33, 29);
			this.uxC.TabIndex = 21;
			this.uxC.Text = "C";
			this.uxC.Click += new System.EventHandler(this.uxC_Click);
			this.uxC.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxX
			// 
			this.uxX.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxX.Location = new System.Drawing.Point(64, 59);
			this.uxX.Name = "uxX";
			this.uxX.Size = new System.Drawing.Size(33, 29);
			this.uxX.TabIndex = 20;
			this.uxX.Text = "X";
			this.uxX.Click += new System.EventHandler(this.uxX_Click);
			this.uxX.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxZ
			// 
			this.uxZ.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxZ.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxZ.Location = new System.Drawing.Point(32, 59);
			this.uxZ.Name = "uxZ";
			this.uxZ.Size = new System.Drawing.Size(33, 29);
			this.uxZ.TabIndex = 19;
			this.uxZ.Text = "Z";
			this.uxZ.Click += new System.EventHandler(this.uxZ_Click);
			this.uxZ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxBackSpace
			// 
			this.uxBackSpace.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.uxBackSpace.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxBackSpace.Location = new System.Drawing.Point(286, 59);
			this.uxBackSpace.Name = "uxBackSpace";
			this.uxBackSpace.Size = new System.Drawing.Size(35, 29);
			this.uxBackSpace.TabIndex = 27;
			this.uxBackSpace.Text = "<<";
			this.uxBackSpace.Click += new System.EventHandler(this.uxBackSpace_Click);
			this.uxBackSpace.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxBackSpace.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxMinus
			// 
			this.uxMinus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.uxMinus.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.uxMinus.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxMinus.Location = new System.Drawing.Point(0, 59);
			this.uxMinus.Name = "uxMinus";
			this.uxMinus.Size = new System.Drawing.Size(33, 29);
			this.uxMinus.TabIndex = 28;
			this.uxMinus.Text = "-";
			this.uxMinus.Click += new System.EventHandler(this.uxMinus_Click);
			this.uxMinus.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyUp);
			this.uxMinus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uxKey_KeyDown);
			// 
			// uxSpace
			// 
			this.uxSpace.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.uxSpace.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxSpace.Location = new System.Drawing.Point(68, 87);
			this.uxSpace.Name = "uxSpace";
			this.uxSpace.Size = new System.Drawing.Size(141, 29);
			this.uxSpace.TabIndex = 29;
			this.uxSpace.Text = "SPACE";
			this.uxSpace.Click += new System.EventHandler(this.uxSpace_Click);
			// 
			// uxCapsLock
			// 
			this.uxCapsLock.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(224)), ((System.Byte)(255)));
			this.uxCapsLock.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxCapsLock.Location = new System.Drawing.Point(0, 87);
			this.uxCapsLock.Name = "uxCapsLock";
			this.uxCapsLock.Size = new System.Drawing.Size(65, 29);
			this.uxCapsLock.TabIndex = 30;
			this.uxCapsLock.Text = "caps lock";
			this.uxCapsLock.Click += new System.EventHandler(this.uxCapsLock_Click);
			// 
			// uxNumLock
			// 
			this.uxNumLock.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(224)), ((System.Byte)(255)));
			this.uxNumLock.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxNumLock.Location = new System.Drawing.Point(211, 87);
			this.uxNumLock.Name = "uxNumLock";
			this.uxNumLock.Size = new System.Drawing.Size(73, 29);
			this.uxNumLock.TabIndex = 31;
			this.uxNumLock.Text = "num lock";
			this.uxNumLock.Click += new System.EventHandler(this.uxNumLock_Click);
			// 
			// uxAt
			// 
			this.uxAt.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.uxAt.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(64)));
			this.uxAt.Location = new System.Drawing.Point(256, 59);
			this.uxAt.Name = "uxAt";
			this.uxAt.Size = new System.Drawing.Size(33, 29);
			this.uxAt.TabIndex = 32;
			this.uxAt.Text = "@";
			this.uxAt.Click += new System.EventHandler(this.uxAt_Click);
			// 
			// uxOpenWebBrowser
			// 
			this.uxOpenWebBrowser.Image = ((System.Drawing.Image)(resources.GetObject("uxOpenWebBrowser.Image")));
			this.uxOpenWebBrowser.Location = new System.Drawing.Point(286, 87);
			this.uxOpenWebBrowser.Name = "uxOpenWebBrowser";
			this.uxOpenWebBrowser.Size = new System.Drawing.Size(33, 29);
			this.uxOpenWebBrowser.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.uxOpenWebBrowser.Visible = false;
			this.uxOpenWebBrowser.Click += new System.EventHandler(this.uxOpenWebBrowser_Click);
			// 
			// QWERTYKeyBoard
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.MenuText;
			this.Controls.Add(this.uxOpenWebBrowser);
			this.Controls.Add(this.uxAt);
			this.Controls.Add(this.uxNumLock);
			this.Controls.Add(this.uxCapsLock);
			this.Controls.Add(this.uxSpace);
			this.Controls.Add(this.uxMinus);
			this.Controls.Add(this.uxBackSpace);
			this.Controls.Add(this.uxM);
			this.Controls.Add(this.uxN);
			this.Controls.Add(this.uxB);
			this.Controls.Add(this.uxV);
			this.Controls.Add(this.uxC);
			this.Controls.Add(this.uxX);
			this.Controls.Add(this.uxZ);
			this.Controls.Add(this.uxL);
			this.Controls.Add(this.uxK);
			this.Controls.Add(this.UxJ);
			this.Controls.Add(this.uxH);
			this.Controls.Add(this.uxG);
			this.Controls.Add(this.uxF);
			this.Controls.Add(this.uxD);
			this.Controls.Add(this.uxS);
			this.Controls.Add(this.uxA);
			this.Controls.Add(this.uxP);
			this.Controls.Add(this.uxO);
			this.Controls.Add(this.uxI);
			this.Controls.Add(this.uxU);
			this.Controls.Add(this.uxY);
			this.Controls.Add(this.uxT);
			this.Controls.Add(this.uxR);
			this.Controls.Add(this.uxE);
			this.Controls.Add(this.uxW);
			this.Controls.Add(this.uxQ);
			this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
			this.Name = "QWERTYKeyBoard";
			this.Size = new System.Drawing.Size(320, 116);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Each letter handler sends the button's current Text rather than a fixed letter, so caps
		/// state reaches the listener: after one caps lock click, uxQ's caption is "q" and "q" is
		/// sent.
		/// </summary>
		private void uxQ_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxQ.Text);
		}
		private void uxW_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxW.Text);
		}
		private void uxE_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxE.Text);
		}
		private void uxR_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxR.Text);
		}
		private void uxT_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxT.Text);
		}
		private void uxY_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxY.Text);
		}
		private void uxU_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxU.Text);
		}
		private void uxI_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxI.Text);
		}
		private void uxO_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxO.Text);
		}
		private void uxP_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxP.Text);
		}
		private void uxA_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxA.Text);
		}
		private void uxS_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxS.Text);
		}
		private void uxD_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxD.Text);
		}
		private void uxF_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxF.Text);
		}
		private void uxG_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxG.Text);
		}
		private void uxH_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxH.Text);
		}
		private void UxJ_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, UxJ.Text);
		}
		private void uxK_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxK.Text);
		}
		private void uxL_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxL.Text);
		}
		private void uxZ_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxZ.Text);
		}
		private void uxX_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxX.Text);
		}
		private void uxC_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxC.Text);
		}
		private void uxV_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxV.Text);
		}
		private void uxB_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxB.Text);
		}
		private void uxN_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxN.Text);
		}
		private void uxM_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, uxM.Text);
		}

		private void uxBackSpace_Click(object sender, System.EventArgs e)
		{
			// Needs a BackSpace handler attached; no text is sent, and the listener decides what
			// to delete.
			BackSpace(this);
		}

		/// <summary>
		/// KeyUp and KeyDown do the same swap, so a down/up pair restores the colors. For example,
		/// uxQ goes from back (255,255,192) and fore (0,0,64) to the reverse on KeyDown, and back
		/// again on KeyUp. Buttons not wired to these handlers (J, space, caps lock, num lock, @)
		/// never swap.
		/// </summary>
		private void uxKey_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Color tempColor = ((Button)sender).ForeColor;
			((Button)sender).ForeColor = ((Button)sender).BackColor;
			((Button)sender).BackColor = tempColor;
		}

		private void uxKey_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Color tempColor = ((Button)sender).ForeColor;
			((Button)sender).ForeColor = ((Button)sender).BackColor;
			((Button)sender).BackColor = tempColor;
		}

		/// <summary>
		/// Sends a fixed string, so caps lock has no effect on minus, space or @.
		/// </summary>
		private void uxMinus_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, "-");
		}

		private void uxSpace_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, " ");
		}

		private void uxCapsLock_Click(object sender, System.EventArgs e)
		{
			// The flag must flip before UpdateKeys, which reads it to choose the caption set.
			capsLock = !capsLock;
			UpdateKeys();
		}

		/// <summary>
		/// Rewrites all 26 letter captions from capsLock; the minus, space and @ captions are not
		/// touched.
		/// </summary>
		private void UpdateKeys()
		{
			if(capsLock){
				this.uxA.Text = "A";
				this.uxB.Text = "B";
				this.uxC.Text = "C";
				this.uxD.Text = "D";
				this.uxE.Text = "E";
				this.uxF.Text = "F";
				this.uxG.Text = "G";
				this.uxH.Text = "H";
				this.uxI.Text = "I";
				this.UxJ.Text = "J";
				this.uxK.Text = "K";
				this.uxL.Text = "L";
				this.uxM.Text = "M";
				this.uxN.Text = "N";
				this.uxO.Text = "O";
				this.uxP.Text = "P";
				this.uxQ.Text = "Q";
				this.uxR.Text = "R";
				this.uxS.Text = "S";
				this.uxT.Text = "T";
				this.uxU.Text = "U";
				this.uxV.Text = "V";
				this.uxW.Text = "W";
				this.uxX.Text = "X";
				this.uxY.Text = "Y";
				this.uxZ.Text = "Z";
			}
			else{
				this.uxA.Text = "a";
				this.uxB.Text = "b";
				this.uxC.Text = "c";
				this.uxD.Text = "d";
				this.uxE.Text = "e";
				this.uxF.Text = "f";
				this.uxG.Text = "g";
				this.uxH.Text = "h";
				this.uxI.Text = "i";
				this.UxJ.Text = "j";
				this.uxK.Text = "k";
				this.uxL.Text = "l";
				this.uxM.Text = "m";
				this.uxN.Text = "n";
				this.uxO.Text = "o";
				this.uxP.Text = "p";
				this.uxQ.Text = "q";
				this.uxR.Text = "r";
				this.uxS.Text = "s";
				this.uxT.Text = "t";
				this.uxU.Text = "u";
				this.uxV.Text = "v";
				this.uxW.Text = "w";
				this.uxX.Text = "x";
				this.uxY.Text = "y";
				this.uxZ.Text = "z";
			}
		}

		private void uxNumLock_Click(object sender, System.EventArgs e)
		{
			// Hiding detaches the relay so a hidden keyboard sends nothing. Showing attaches it
			// once per show, so repeated toggles never stack duplicate handlers that would send
			// each digit twice.
			if(numericKeyBoard.Visible){
				numericKeyBoard.KeyPressed -= new NumericKeyBoard.KeyPressedDelegate(NumericKeyPressed);
				numericKeyBoard.Visible = false;
			}
			else{
				// Needed because the child was added last and would otherwise be drawn under the
				// letter buttons; Top and Left set to 0 pin it to the top-left corner.
				numericKeyBoard.BringToFront();
				numericKeyBoard.Top = 0;
				numericKeyBoard.Left = 0;
				numericKeyBoard.KeyPressed += new NumericKeyBoard.KeyPressedDelegate(NumericKeyPressed);
				numericKeyBoard.Visible = true;
			}
		}

		public void NumericKeyPressed(object sender, string key)
		{
			// Passes the key on with this control as the sender, so listeners see one source
			// whichever keyboard was used.
			KeyPressed(this, key);
		}

		private void uxAt_Click(object sender, System.EventArgs e)
		{
			KeyPressed(this, "@");
		}

		/// <summary>
		/// The picture is created with Visible set to false, so this runs only after it has been
		/// made visible. Without an OpenBrowser handler, the user gets a message box instead of an
		/// event.
		/// </summary>
		private void uxOpenWebBrowser_Click(object sender, System.EventArgs e)
		{
			if (OpenBrowser != null)
				OpenBrowser(this);
			else 
				MessageBox.Show("Browser not supported");
		}

	}
}
