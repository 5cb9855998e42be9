/*
 * Builds a line of text from the on-screen QWERTYKeyBoard: each KeyPressed event appends its
 * string to the text box and each BackSpace event drops the last character. A caller reads the
 * finished text through SelectedText once the close picture box has shut the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;
using TalbeTo.GMapCF;

namespace TalbeTo
{
    public partial class NewLocationForm : Form
    {
        public NewLocationForm()
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this,false);
        }

        private void uxClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        public string SelectedText
        {
            get { return uxNewLocationTextBox.Text; }
        }

        private void uxKeyBoard_KeyPressed(object sender, string key)
        {
            uxNewLocationTextBox.Text += key;
        }

        private void uxKeyBoard_BackSpace(object sender)
        {
            // Guards the empty box, where Remove(-1, 1) would throw.
            if (uxNewLocationTextBox.Text.Length > 0)
            {
                uxNewLocationTextBox.Text = uxNewLocationTextBox.Text.Remove(uxNewLocationTextBox.Text.Length - 1, 1);
            }
        }

        private void NewLocationForm_Load(object sender, EventArgs e)
        {

        }

        private void NewLocationForm_Resize(object sender, EventArgs e)
        {
            // Reapplies scaling so controls follow each new form size.
            PhoneScreenResolution.Instance.ApplyScaling(this,false);
        }
    }
}
