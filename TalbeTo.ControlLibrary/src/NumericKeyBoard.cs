/*
 * Raises KeyPressed with the clicked button's Text as the key, so a host gets characters such as
 * "7" or "?" without reading the buttons.
 */
using System;
using System.Windows.Forms;

namespace TalbeTo
{
    public partial class NumericKeyBoard : UserControl
    {
        public NumericKeyBoard()
        {
            InitializeComponent();
        }

        public delegate void KeyPressedDelegate(object sender, String key);

        public event KeyPressedDelegate KeyPressed;

        /// <summary>
        /// Raising is skipped when no handler is attached; sender must be a Control.
        /// </summary>
        private void Control_Click(object sender, EventArgs e)
        {
            if (KeyPressed != null)
                KeyPressed(this, ((Control)sender).Text);
        }

        /// <summary>
        /// Sends the same result as Control_Click: the zero button's text.
        /// </summary>
        private void ux0_Click(object sender, EventArgs e)
        {
            if (KeyPressed != null)
                KeyPressed(this, ((Control)sender).Text);
        }
    }
}
