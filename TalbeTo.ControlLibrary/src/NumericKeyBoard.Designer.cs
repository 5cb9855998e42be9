namespace TalbeTo
{
    partial class NumericKeyBoard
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

        private void InitializeComponent()
        {
            this.uxMultiply = new System.Windows.Forms.Button();
            this.uxSlash = new System.Windows.Forms.Button();
            this.uxMinus = new System.Windows.Forms.Button();
            this.uxPlus = new System.Windows.Forms.Button();
            this.ux9 = new System.Windows.Forms.Button();
            this.ux8 = new System.Windows.Forms.Button();
            this.ux7 = new System.Windows.Forms.Button();
            this.ux6 = new System.Windows.Forms.Button();
            this.ux5 = new System.Windows.Forms.Button();
            this.ux4 = new System.Windows.Forms.Button();
            this.ux1 = new System.Windows.Forms.Button();
            this.ux2 = new System.Windows.Forms.Button();
            this.ux3 = new System.Windows.Forms.Button();
            this.uxDot = new System.Windows.Forms.Button();
            this.uxBackSlash = new System.Windows.Forms.Button();
            this.ux0 = new System.Windows.Forms.Button();
            this.uxColon = new System.Windows.Forms.Button();
            this.uxComma = new System.Windows.Forms.Button();
            this.uxOpenBracket = new System.Windows.Forms.Button();
            this.uxAt = new System.Windows.Forms.Button();
            this.uxSemicolon = new System.Windows.Forms.Button();
            this.uxUnderscore = new System.Windows.Forms.Button();
            this.uxCloseBracket = new System.Windows.Forms.Button();
            this.uxQuestionMark = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // uxMultiply
            // 
            this.uxMultiply.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxMultiply.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxMultiply.Location = new System.Drawing.Point(100, 59);
            this.uxMultiply.Name = "uxMultiply";
            this.uxMultiply.Size = new System.Drawing.Size(33, 29);
            this.uxMultiply.TabIndex = 5;
            this.uxMultiply.Text = "*";
            this.uxMultiply.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxSlash
            // 
            this.uxSlash.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxSlash.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxSlash.Location = new System.Drawing.Point(68, 87);
            this.uxSlash.Name = "uxSlash";
            this.uxSlash.Size = new System.Drawing.Size(33, 29);
            this.uxSlash.TabIndex = 4;
            this.uxSlash.Text = "/";
            this.uxSlash.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxMinus
            // 
            this.uxMinus.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxMinus.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxMinus.Location = new System.Drawing.Point(100, 31);
            this.uxMinus.Name = "uxMinus";
            this.uxMinus.Size = new System.Drawing.Size(33, 29);
            this.uxMinus.TabIndex = 6;
            this.uxMinus.Text = "-";
            this.uxMinus.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxPlus
            // 
            this.uxPlus.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxPlus.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxPlus.Location = new System.Drawing.Point(100, 3);
            this.uxPlus.Name = "uxPlus";
            this.uxPlus.Size = new System.Drawing.Size(33, 29);
            this.uxPlus.TabIndex = 10;
            this.uxPlus.Text = "+";
            this.uxPlus.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux9
            // 
            this.ux9.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux9.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux9.Location = new System.Drawing.Point(68, 59);
            this.ux9.Name = "ux9";
            this.ux9.Size = new System.Drawing.Size(33, 29);
            this.ux9.TabIndex = 9;
            this.ux9.Text = "9";
            this.ux9.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux8
            // 
            this.ux8.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux8.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux8.Location = new System.Drawing.Point(36, 59);
            this.ux8.Name = "ux8";
            this.ux8.Size = new System.Drawing.Size(33, 29);
            this.ux8.TabIndex = 8;
            this.ux8.Text = "8";
            this.ux8.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux7
            // 
            this.ux7.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux7.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux7.Location = new System.Drawing.Point(4, 59);
            this.ux7.Name = "ux7";
            this.ux7.Size = new System.Drawing.Size(33, 29);
            this.ux7.TabIndex = 7;
            this.ux7.Text = "7";
            this.ux7.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux6
            // 
            this.ux6.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux6.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux6.Location = new System.Drawing.Point(68, 31);
            this.ux6.Name = "ux6";
            this.ux6.Size = new System.Drawing.Size(33, 29);
            this.ux6.TabIndex = 13;
            this.ux6.Text = "6";
            this.ux6.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux5
            // 
            this.ux5.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux5.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux5.Location = new System.Drawing.Point(36, 31);
            this.ux5.Name = "ux5";
            this.ux5.Size = new System.Drawing.Size(33, 29);
            this.ux5.TabIndex = 12;
            this.ux5.Text = "5";
            this.ux5.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux4
            // 
            this.ux4.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux4.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux4.Location = new System.Drawing.Point(4, 31);
            this.ux4.Name = "ux4";
            this.ux4.Size = new System.Drawing.Size(33, 29);
            this.ux4.TabIndex = 4;
            this.ux4.Text = "4";
            this.ux4.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux1
            // 
            this.ux1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux1.Location = new System.Drawing.Point(4, 3);
            this.ux1.Name = "ux1";
            this.ux1.Size = new System.Drawing.Size(33, 29);
            this.ux1.TabIndex = 17;
            this.ux1.Text = "1";
            this.ux1.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux2
            // 
            this.ux2.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux2.Location = new System.Drawing.Point(36, 3);
            this.ux2.Name = "ux2";
            this.ux2.Size = new System.Drawing.Size(33, 29);
            this.ux2.TabIndex = 16;
            this.ux2.Text = "2";
            this.ux2.Click += new System.EventHandler(this.Control_Click);
            // 
            // ux3
            // 
            this.ux3.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux3.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux3.Location = new System.Drawing.Point(68, 3);
            this.ux3.Name = "ux3";
            this.ux3.Size = new System.Drawing.Size(33, 29);
            this.ux3.TabIndex = 15;
            this.ux3.Text = "3";
            this.ux3.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxDot
            // 
            this.uxDot.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxDot.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxDot.Location = new System.Drawing.Point(4, 87);
            this.uxDot.Name = "uxDot";
            this.uxDot.Size = new System.Drawing.Size(33, 29);
            this.uxDot.TabIndex = 3;
            this.uxDot.Text = ".";
            this.uxDot.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxBackSlash
            // 
            this.uxBackSlash.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxBackSlash.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxBackSlash.Location = new System.Drawing.Point(100, 87);
            this.uxBackSlash.Name = "uxBackSlash";
            this.uxBackSlash.Size = new System.Drawing.Size(33, 29);
            this.uxBackSlash.TabIndex = 18;
            this.uxBackSlash.Text = "\\";
            // 
            // ux0
            // 
            this.ux0.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ux0.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ux0.Location = new System.Drawing.Point(36, 87);
            this.ux0.Name = "ux0";
            this.ux0.Size = new System.Drawing.Size(33, 29);
            this.ux0.TabIndex = 19;
            this.ux0.Text = "0";
            this.ux0.Click += new System.EventHandler(this.ux0_Click);
            // 
            // uxColon
            // 
            this.uxColon.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxColon.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxColon.Location = new System.Drawing.Point(134, 3);
            this.uxColon.Name = "uxColon";
            this.uxColon.Size = new System.Drawing.Size(33, 29);
            this.uxColon.TabIndex = 20;
            this.uxColon.Text = ":";
            this.uxColon.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxComma
            // 
            this.uxComma.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxComma.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxComma.Location = new System.Drawing.Point(134, 31);
            this.uxComma.Name = "uxComma";
            this.uxComma.Size = new System.Drawing.Size(33, 29);
            this.uxComma.TabIndex = 21;
            this.uxComma.Text = ",";
            this.uxComma.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxOpenBracket
            // 
            this.uxOpenBracket.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxOpenBracket.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxOpenBracket.Location = new System.Drawing.Point(134, 59);
            this.uxOpenBracket.Name = "uxOpenBracket";
            this.uxOpenBracket.Size = new System.Drawing.Size(33, 29);
            this.uxOpenBracket.TabIndex = 22;
            this.uxOpenBracket.Text = "[";
            this.uxOpenBracket.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxAt
            // 
            this.uxAt.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxAt.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxAt.Location = new System.Drawing.Point(134, 87);
            this.uxAt.Name = "uxAt";
            this.uxAt.Size = new System.Drawing.Size(33, 29);
            this.uxAt.TabIndex = 23;
            this.uxAt.Text = "@";
            this.uxAt.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxSemicolon
            // 
            this.uxSemicolon.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxSemicolon.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxSemicolon.Location = new System.Drawing.Point(166, 3);
            this.uxSemicolon.Name = "uxSemicolon";
            this.uxSemicolon.Size = new System.Drawing.Size(33, 29);
            this.uxSemicolon.TabIndex = 24;
            this.uxSemicolon.Text = ";";
            this.uxSemicolon.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxUnderscore
            // 
            this.uxUnderscore.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxUnderscore.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxUnderscore.Location = new System.Drawing.Point(166, 31);
            this.uxUnderscore.Name = "uxUnderscore";
            this.uxUnderscore.Size = new System.Drawing.Size(33, 29);
            this.uxUnderscore.TabIndex = 25;
            this.uxUnderscore.Text = "_";
            this.uxUnderscore.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxCloseBracket
            // 
            this.uxCloseBracket.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxCloseBracket.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxCloseBracket.Location = new System.Drawing.Point(166, 59);
            this.uxCloseBracket.Name = "uxCloseBracket";
            this.uxCloseBracket.Size = new System.Drawing.Size(33, 29);
            this.uxCloseBracket.TabIndex = 26;
            this.uxCloseBracket.Text = "]";
            this.uxCloseBracket.Click += new System.EventHandler(this.Control_Click);
            // 
            // uxQuestionMark
            // 
            this.uxQuestionMark.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.uxQuestionMark.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.uxQuestionMark.Location = new System.Drawing.Point(166, 87);
            this.uxQuestionMark.Name = "uxQuestionMark";
            this.uxQuestionMark.Size = new System.Drawing.Size(33, 29);
            this.uxQuestionMark.TabIndex = 27;
            this.uxQuestionMark.Text = "?";
            this.uxQuestionMark.Click += new System.EventHandler(this.Control_Click);
            // 
            // NumericKeyBoard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.uxQuestionMark);
            this.Controls.Add(this.uxCloseBracket);
            this.Controls.Add(this.uxUnderscore);
            this.Controls.Add(this.uxSemicolon);
            this.Controls.Add(this.uxAt);
            this.Controls.Add(this.uxOpenBracket);
            this.Controls.Add(this.uxComma);
            this.Controls.Add(this.uxColon);
            this.Controls.Add(this.ux0);
            this.Controls.Add(this.uxBackSlash);
            this.Controls.Add(this.ux1);
            this.Controls.Add(this.ux2);
            this.Controls.Add(this.ux3);
            this.Controls.Add(this.ux6);
            this.Controls.Add(this.ux5);
            this.Controls.Add(this.ux4);
            this.Controls.Add(this.uxPlus);
            this.Controls.Add(this.ux9);
            this.Controls.Add(this.ux8);
            this.Controls.Add(this.ux7);
            this.Controls.Add(this.uxMinus);
            this.Controls.Add(this.uxMultiply);
            this.Controls.Add(this.uxSlash);
            this.Controls.Add(this.uxDot);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.Name = "NumericKeyBoard";
            this.Size = new System.Drawing.Size(202, 117);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button uxMultiply;
        private System.Windows.Forms.Button uxSlash;
        private System.Windows.Forms.Button uxMinus;
        private System.Windows.Forms.Button uxPlus;
        private System.Windows.Forms.Button ux9;
        private System.Windows.Forms.Button ux8;
        private System.Windows.Forms.Button ux7;
        private System.Windows.Forms.Button ux6;
        private System.Windows.Forms.Button ux5;
        private System.Windows.Forms.Button ux4;
        private System.Windows.Forms.Button ux1;
        private System.Windows.Forms.Button ux2;
        private System.Windows.Forms.Button ux3;
        private System.Windows.Forms.Button uxDot;
        private System.Windows.Forms.Button uxBackSlash;
        private System.Windows.Forms.Button ux0;
        private System.Windows.Forms.Button uxColon;
        private System.Windows.Forms.Button uxComma;
        private System.Windows.Forms.Button uxOpenBracket;
        private System.Windows.Forms.Button uxAt;
        private System.Windows.Forms.Button uxSemicolon;
        private System.Windows.Forms.Button uxUnderscore;
        private System.Windows.Forms.Button uxCloseBracket;
        private System.Windows.Forms.Button uxQuestionMark;
    }
}
