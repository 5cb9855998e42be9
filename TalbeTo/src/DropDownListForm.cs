/*
 * A full-screen, borderless picker that holds a DropdownList in the top 196 pixels, with a
 * read-only text box for the chosen item's text and a close image below it. Callers fill it
 * through the Add overloads, and each Add also moves the progress bar forward; when the bar
 * reaches its maximum it is hidden and painting of the list is turned on. Selection changes copy
 * the item text into the text box, and SelectedText returns that text. The list's Closed and
 * LongMouseDown events and the close image all close the form, and scaling is applied again on
 * every resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalbeTo
{
	public class DropDownListForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox uxDetailedInfo;
        private System.Windows.Forms.PictureBox uxClosePictureBox;
        private System.Windows.Forms.ProgressBar uxProgress;
        /// <summary>
        /// Last index reported by the list's SelectionChanged or Closed events; it stays -1 until
        /// one of them fires.
        /// </summary>
        private int selectedIndex = -1;
        private TalbeTo.ControlLibrary.DropdownList uxDropDownList;

		public DropDownListForm()
		{
			InitializeComponent();

			// The list is built here rather than in InitializeComponent and fills 320x196 above
			// uxDetailedInfo, which starts at y=196. LongMouseDown shares the Closed handler, so a
			// long press closes the form just as Closed does.
			this.uxDropDownList = new TalbeTo.ControlLibrary.DropdownList();
			this.uxDropDownList.Clear();
			this.uxDropDownList.SelectionChanged += new TalbeTo.ControlLibrary.DropdownList.SelectionChangedDelegate(uxDropDownList_SelectionChanged);
			this.uxDropDownList.Closed += new TalbeTo.ControlLibrary.DropdownList.ClosedDelegate(uxDropDownList_Closed);
			this.uxDropDownList.LongMouseDown +=new TalbeTo.ControlLibrary.DropdownList.LongMouseDownDelegate(uxDropDownList_Closed);
			this.Controls.Add(this.uxDropDownList);
			this.uxDropDownList.Top = 0;
			this.uxDropDownList.Left = 0;
			this.uxDropDownList.Width = 320;
			this.uxDropDownList.Height = 196;
            this.uxProgress.Visible = false;

            // Runs after the list is added to Controls, so the list is scaled along with the
            // designer controls.
            PhoneScreenResolution.Instance.ApplyScaling(this, false);  //Mar.17.2011 - Scale the contents of the factory screen for use on other resolution screens.
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropDownListForm));
			this.uxDetailedInfo = new System.Windows.Forms.TextBox();
			this.uxClosePictureBox = new System.Windows.Forms.PictureBox();
			this.uxProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// uxDetailedInfo
			// 
			this.uxDetailedInfo.BackColor = System.Drawing.Color.White;
			this.uxDetailedInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.uxDetailedInfo.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.uxDetailedInfo.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.uxDetailedInfo.Location = new System.Drawing.Point(0, 196);
			this.uxDetailedInfo.Multiline = true;
			this.uxDetailedInfo.Name = "uxDetailedInfo";
			this.uxDetailedInfo.ReadOnly = true;
			this.uxDetailedInfo.Size = new System.Drawing.Size(275, 44);
			this.uxDetailedInfo.TabIndex = 0;
			// 
			// uxClosePictureBox
			// 
			this.uxClosePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxClosePictureBox.Image")));
			this.uxClosePictureBox.Location = new System.Drawing.Point(276, 196);
			this.uxClosePictureBox.Name = "uxClosePictureBox";
			this.uxClosePictureBox.Size = new System.Drawing.Size(44, 44);
			this.uxClosePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.uxClosePictureBox.Click += new System.EventHandler(this.uxClosePictureBox_Click);
			// 
			// uxProgress
			// 
			this.uxProgress.Location = new System.Drawing.Point(4, 4);
			this.uxProgress.Name = "uxProgress";
			this.uxProgress.Size = new System.Drawing.Size(313, 20);
			// 
			// DropDownListForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(320, 240);
			this.ControlBox = false;
			this.Controls.Add(this.uxProgress);
			this.Controls.Add(this.uxClosePictureBox);
			this.Controls.Add(this.uxDetailedInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "DropDownListForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DropDownListForm_Closing);
			this.Resize += new System.EventHandler(this.DropDownListForm_Resize);
			this.ResumeLayout(false);
		}
	
		/// <summary>
		/// SelectedText reads the text box, so callers get the item's text, not this index.
		/// </summary>
		public void uxDropDownList_SelectionChanged(object sender, int index)
		{
			this.uxDetailedInfo.Text = this.uxDropDownList[index];
			selectedIndex = index;
		}

		public void uxDropDownList_Closed(object sender, int index)
		{
			selectedIndex = index;
			this.Close();
		}

        /// <summary>
        /// Pass the number of Add calls to come, so that the last one fills the bar. Any exception
        /// while setting up the bar is swallowed.
        /// </summary>
        public void UseProgressBar(int maxValue)
        {
            try
            {
                this.uxProgress.Minimum = 0;
                this.uxProgress.Maximum = maxValue;
                this.uxProgress.Value = 0;
                this.uxProgress.Visible = true;
                // The form is not shown here: under Mono a form shown before ShowDialog cannot be
                // shown modal, and one hidden again no longer ends its dialog on Close.
                this.uxProgress.Parent.BringToFront();
                // Lets the bar paint before the caller starts adding items.
                Application.DoEvents();
            }
            catch { }
        }

        public void Add(string item, Image im)
        {
            Add(item, null, im);
        }

        public void Add(string item)
        {
            Add(item, null, null);
        }

        public void Add(string item, string htmlInfo)
        {
            Add(item, htmlInfo, null);
        }        

        /// <summary>
        /// Example: after UseProgressBar(3), three calls move Value to 1, 2 and 3. The third equals
        /// Maximum, so the bar is hidden and painting is enabled. Blank items and items already in
        /// the list (compared after trimming) are not added but still move the bar.
        /// </summary>
        public void Add(string item, string htmlInfo, Image im)
        {
            try
            {
                if (uxProgress.Value < uxProgress.Maximum)
                {
                    uxProgress.Value += 1;
                }
            }
            catch
            { }

			if (item.Trim().Length > 0 && !this.uxDropDownList.Contains(item.Trim()))
			{
                this.uxDropDownList.Add(item.Trim(), im, htmlInfo);
				// Resets the text box after every successful add, so it shows item 0 until a
				// selection event fires.
				uxDetailedInfo.Text = uxDropDownList[0];// Select first item as the default selection
			}
            try
            {
                if (uxProgress.Value == uxProgress.Maximum)
                {
                    uxProgress.Visible = false;
                    uxDropDownList.EnablePainting = true;
                }
            }
            catch
            { }
		}

		public string this[int index]
		{
			get
			{
				return uxDropDownList[index];
			}
		}

		public string SelectedText
		{
			get
			{
				return uxDetailedInfo.Text;
			}
		}

        private void DropDownListForm_Resize(object sender, EventArgs e)
        {
            // uxDropDownList is null after the close image is clicked, so no scaling is done then.
            if (uxDropDownList != null)
            {
                PhoneScreenResolution.Instance.ApplyScaling(this, false);  //Mar.17.2011 - Scale the contents of the factory screen for use on other resolution screens.
            }
        }

        private void uxClosePictureBox_Click(object sender, EventArgs e)
        {
            // The timer is stopped and the list released before closing; once this runs, Add and
            // the indexer can no longer reach a list.
            uxDropDownList.DisableTimer();
            uxDropDownList = null;
            GC.Collect();
            this.Close();
        }

        private void DropDownListForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
	}
}
