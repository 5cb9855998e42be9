/*
 * Tests drive the on-screen QWERTY keyboard and the telephone control by clicking their child
 * controls by name through Press, then check what they raised or dialled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Telephony;
using Xunit;

namespace TalbeTo.Tests
{
    public class KeyboardAndPhoneTests
    {
        internal static void Press(Control parent, string name)
        {
            // Find searches nested controls too; indexing [0] throws if no control has that name.
            Control c = parent.Controls.Find(name, true)[0];
            // Buttons are clicked with PerformClick; for other controls the protected OnClick is
            // invoked through reflection.
            if (c is Button)
                ((Button)c).PerformClick();
            else
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void QwertyKeyboardRaisesTheTypedLetters()
        {
            QWERTYKeyBoard keyboard = new QWERTYKeyBoard();
            List<string> typed = new List<string>();
            keyboard.KeyPressed += (s, key) => typed.Add(key);
            Press(keyboard, "uxT");
            Press(keyboard, "uxO");
            Press(keyboard, "uxK");
            Assert.Equal("TOK", string.Concat(typed));
        }

        [Fact]
        public void TelephoneControlDialsTheNumberTypedOnItsNumpad()
        {
            Form form = new Form();
            TelephoneControl.TelephoneControl phone = new TelephoneControl.TelephoneControl();
            form.Controls.Add(phone);
            form.Show();
            phone.PhoneBookPath = "";
            ((TabControl)phone.Controls.Find("uxTabControl", true)[0]).SelectedIndex = 1;
            // DialledNumbers is static, so it is cleared to keep earlier dials out of the result.
            Phone.DialledNumbers.Clear();
            // Digits 0,3,1,2,9 are typed, the delete removes the 9, and 4 follows, giving "03124".
            foreach (string key in new[] { "ux0", "ux3", "ux1", "ux2", "ux9", "uxDelOneDigit", "ux4" })
                Press(phone, key);
            Press(phone, "uxCallPictureButton");
            form.Close();
            Assert.Equal(new[] { "03124" }, Phone.DialledNumbers);
        }
    }
}
