/*
 * A Windows Mobile user control that lets the user pick a number from Pocket Outlook contacts or
 * type one on a keypad, then dials it with Phone.Talk. The phone book tab is a three-level
 * drill-down inside one DropdownList: categories, then the contacts of a category, then one
 * contact's numbers. Each level is driven by swapping which handler is subscribed to the list's
 * Click event, so moving between levels must unsubscribe the old handler and subscribe the next.
 * The uxNumber label is shared state: keypad presses append to it, list selections overwrite it,
 * and the call button dials whatever text it holds. Setting PhoneBookPath loads the category
 * level, and the close button either steps back a tab or raises CallEnded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Telephony;
using Microsoft.WindowsMobile.PocketOutlook;
using TalbeTo.ControlLibrary;

namespace TelephoneControl
{
    public partial class TelephoneControl : UserControl
    {
        /// <summary>
        /// Sentinel entry placed first in the contact and number lists; the Click handlers compare
        /// the selected text against it to go up one level, so an entry with exactly this text is
        /// treated as "back".
        /// </summary>
        const string backString = "[.. back]";
        public delegate void CallEndedDelegate();
        private Phone phone;
        /// <summary>
        /// Static, so it is shared by every instance and filled once per process:
        /// PopulateCategoryList only reads Outlook while it is empty.
        /// </summary>
        private static List<string> categoryList = new List<string>();
        private DataTable dt;
        /// <summary>
        /// Assigned by ApplyScrollBarWidth when it finds a VScrollBar; the scroll handlers use it
        /// directly, so one must have been found before they run.
        /// </summary>
        private VScrollBar vScollBar = null;
        /// <summary>
        /// True once a specific number has been picked at the third level; the tab buttons use it
        /// to decide whether the call button shows on the phone book tab.
        /// </summary>
        private bool numberLevel = false;
        /// <summary>
        /// Pointer position at which the last drag step was applied; MouseMove measures the next
        /// step from lastY.
        /// </summary>
        private int lastX;
        private int lastY;
        private string phoneBookPath = "";
        /// <summary>
        /// Contacts of the current category keyed by their ToString() name; when two contacts share
        /// a name only the first one found is kept.
        /// </summary>
        private Dictionary<string, Contact> contactDictionary = new Dictionary<string, Contact>();
        /// <summary>
        /// Direction of the most recent drag step, which the timer keeps scrolling in.
        /// </summary>
        private bool scrollDirectionIsDown = true;

        public TelephoneControl()
        {
            InitializeComponent();
            // One Phone instance is created here and reused for every call.
            phone = new Phone();
        }

        /// <summary>
        /// Write-only entry point for the phone book: setting it rebuilds the category level and
        /// attaches the category handler.
        /// </summary>
        public string PhoneBookPath
        {
            set { phoneBookPath = value; LoadCategoryList(); }
        }

        /// <summary>
        /// Third-level handler. "Back" hides the call button and rebuilds the contact level from
        /// the contactDictionary already filled, without reading Outlook again; any other entry
        /// becomes the number to dial.
        /// </summary>
        public void TelephoneNumberSelected(object sender, int selectedIndex)
        {
            string telephoneToCall = uxTelephoneNumbersDropDownListbox[selectedIndex];
            if (telephoneToCall == backString)
            {
                uxCallPictureButton.Visible = false;
                numberLevel = false;
                // Removing through a new delegate works because delegates compare equal when
                // target and method match.
                uxTelephoneNumbersDropDownListbox.Click -= new DropdownList.ClickDelegate(TelephoneNumberSelected);
                uxTelephoneNumbersDropDownListbox.Click += new DropdownList.ClickDelegate(TelephoneContactSelected);
                LoadContactsList();
            }
            else
            {
                numberLevel = true;
                uxCallPictureButton.Visible = true;
                uxNumber.Text = telephoneToCall;
            }
            
        }

        /// <summary>
        /// Second-level handler. "Back" returns to categories; any other entry is a contact name,
        /// whose non-empty numbers are listed after a back entry, each with an icon for its kind.
        /// </summary>
        public void TelephoneContactSelected(object sender, int selectedIndex)
        {
            string telephoneToCall = uxTelephoneNumbersDropDownListbox[selectedIndex];
            if (telephoneToCall == backString)
            {
                uxTelephoneNumbersDropDownListbox.Click -= new DropdownList.ClickDelegate(TelephoneContactSelected);
                LoadCategoryList();
            }
            else
            {
                uxTelephoneNumbersDropDownListbox.Click -= new DropdownList.ClickDelegate(TelephoneContactSelected);
                uxTelephoneNumbersDropDownListbox.Click += new DropdownList.ClickDelegate(TelephoneNumberSelected);
                uxTelephoneNumbersDropDownListbox.Clear();
                Contact contact = null;
                // If the name is not in the dictionary, the list stays empty after Clear, with no
                // back entry.
                if (contactDictionary.TryGetValue(telephoneToCall, out contact))
                {
                    uxTelephoneNumbersDropDownListbox.Clear();
                    uxTelephoneNumbersDropDownListbox.Add(backString, uxArrowBack.Image);
                    if (contact.HomeTelephoneNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.HomeTelephoneNumber, uxHomePhone.Image);
                    if (contact.MobileTelephoneNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.MobileTelephoneNumber, uxCellPhone.Image);
                    if (contact.BusinessTelephoneNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.BusinessTelephoneNumber, uxBussinessPhone.Image);
                    // Pager and radio numbers reuse the business icon, as does the second business
                    // number.
                    if (contact.PagerNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.PagerNumber, uxBussinessPhone.Image);
                    if (contact.RadioTelephoneNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.RadioTelephoneNumber, uxBussinessPhone.Image);
                    if (contact.Home2TelephoneNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.Home2TelephoneNumber, uxHomePhone.Image);
                    if (contact.Business2TelephoneNumber.Length > 0)
                        uxTelephoneNumbersDropDownListbox.Add(contact.Business2TelephoneNumber, uxBussinessPhone.Image);
                }
                // The label shows the contact's name until a number is picked from the list.
                uxNumber.Text = telephoneToCall;
                uxNumber.Visible = true;
            }
        }

        /// <summary>
        /// First-level handler: reads the chosen category's contacts from Outlook, then shows them
        /// and switches the list to the contact handler.
        /// </summary>
        public void TelephoneCategorySelected(object sender, int selectedIndex)
        {
            string categorySelected = uxTelephoneNumbersDropDownListbox[selectedIndex];
            uxNumber.Text = categorySelected;
            uxTelephoneNumbersDropDownListbox.Click -= new DropdownList.ClickDelegate(TelephoneCategorySelected);
            uxTelephoneNumbersDropDownListbox.Clear();
            PopulateContactList(categorySelected);
            LoadContactsList();

            uxTelephoneNumbersDropDownListbox.Click += new DropdownList.ClickDelegate(TelephoneContactSelected);
        }

        /// <summary>
        /// True when any of the seven number fields is non-empty; these are the same seven fields
        /// TelephoneContactSelected lists, so every contact shown at the second level yields at
        /// least one number entry.
        /// </summary>
        public bool ContactHasAtLeastOnePhoneNumber(Contact contact)
        {
            bool hasNumber = false;
            if (contact.HomeTelephoneNumber.Length > 0 || contact.Home2TelephoneNumber.Length > 0
                || contact.MobileTelephoneNumber.Length > 0
                || contact.BusinessTelephoneNumber.Length > 0 || contact.Business2TelephoneNumber.Length > 0
                || contact.PagerNumber.Length > 0 || contact.RadioTelephoneNumber.Length > 0)
                hasNumber = true;
            return hasNumber;
        }


        /// <summary>
        /// Builds the top level: the distinct non-empty categories, then the fixed entries "OTHER"
        /// and "ALL CONTACTS", which PopulateContactList recognises by those exact strings.
        /// </summary>
        private void LoadCategoryList()
        {
            Cursor.Current = Cursors.WaitCursor;
            
            uxNumber.Text = "";
            
            PopulateCategoryList();
            uxTelephoneNumbersDropDownListbox.Clear();
            foreach (string category in categoryList)
            {
                // The empty category, produced by contacts without categories, is skipped because
                // "OTHER" stands for it.
                if (category.Length > 0 && !uxTelephoneNumbersDropDownListbox.Contains(category))
                    uxTelephoneNumbersDropDownListbox.Add(category);
            }
            uxTelephoneNumbersDropDownListbox.Add("OTHER");

            uxTelephoneNumbersDropDownListbox.Add("ALL CONTACTS");

            uxTelephoneNumbersDropDownListbox.Click += new DropdownList.ClickDelegate(TelephoneCategorySelected);

            this.DoLayout();
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Rebuilds the contact level from contactDictionary: a back entry first, then each contact
        /// that has a number, shown with its own picture or the default person image.
        /// </summary>
        private void LoadContactsList()
        {
            Cursor.Current = Cursors.WaitCursor;

            uxNumber.Text = "";
            uxTelephoneNumbersDropDownListbox.Clear();
            uxTelephoneNumbersDropDownListbox.Add(backString, uxArrowBack.Image);
            foreach (KeyValuePair<string, Contact> contactKey in contactDictionary)
            {
                // An exception while reading one contact only drops that contact, so the rest of
                // the list still loads.
                try
                {

                    if (this.ContactHasAtLeastOnePhoneNumber(contactKey.Value))
                    {
                        if (contactKey.Value.Picture != null)
                            uxTelephoneNumbersDropDownListbox.Add(contactKey.Key, contactKey.Value.Picture);
                        else
                            uxTelephoneNumbersDropDownListbox.Add(contactKey.Key, uxPersonImage.Image);
                    }
                }
                catch
                {
                    ;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens an Outlook session, scans every contact and keeps those whose comma-separated
        /// Categories contain the requested one. For example, "Family, Work" splits into "Family"
        /// and " Work", and trimming lets the contact match "Work".
        /// </summary>
        private void PopulateContactList(string categoryToPopulate)
        {
            Cursor.Current = Cursors.WaitCursor;
            contactDictionary.Clear();
            OutlookSession session = new OutlookSession();
            ContactCollection allContacts = session.Contacts.Items;
            if (categoryToPopulate == "OTHER")
                categoryToPopulate = ""; // in pocketOutlook not having a category means "OTHER"
            foreach (Contact contact in allContacts)
            {
                string fullName = contact.ToString();
                string[] categories = contact.Categories.Split(',');
                foreach (string category in categories)
                {
                    // With "ALL CONTACTS" this is true for every category of a contact, so the
                    // ContainsKey check stops a contact with several categories from being added
                    // twice.
                    if (category.Trim() == categoryToPopulate || categoryToPopulate == "ALL CONTACTS")
                    {
                        if (!contactDictionary.ContainsKey(fullName))
                            contactDictionary.Add(fullName, contact);
                    }
                }
            }
            session.Dispose();
            session = null;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Fills the static category cache from Outlook only when it is empty; later calls reuse
        /// it, so categories created afterwards do not appear until the process restarts.
        /// </summary>
        private void PopulateCategoryList()
        {
            if (categoryList.Count == 0)
            {
                Cursor.Current = Cursors.WaitCursor;

                categoryList.Clear();
                OutlookSession session = new OutlookSession();
                ContactCollection allContacts = session.Contacts.Items;
                foreach (Contact contact in allContacts)
                {
                    string accountName = contact.AccountName;
                    string[] categories = contact.Categories.Split(',');
                    foreach (string category in categories)
                    {
                        // Trimmed values are stored, so " Work" and "Work" collapse into one
                        // entry; uncategorized contacts add an empty string here.
                        if (!categoryList.Contains(category.Trim()))
                            categoryList.Add(category.Trim());
                    }
                }
                session.Dispose();
                session = null;
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Dials the label text as it stands; on any exception a message box appears with the
        /// exception message as its caption.
        /// </summary>
        private void uxCall_Click(object sender, EventArgs e)
        {
            try
            {
                phone.Talk(uxNumber.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not make the call. No phone support found", ex.Message);
            }
        }

        private void uxDelOneDigit_Click(object sender, EventArgs e)
        {
            // Does nothing on an empty label, so repeated presses cannot underflow.
            if (uxNumber.Text.Length > 0)
                uxNumber.Text = uxNumber.Text.Substring(0, uxNumber.Text.Length - 1);
        }

        /// <summary>
        /// Each keypad handler appends one character to the label; nothing limits the length.
        /// </summary>
        private void ux7_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "7";
        }

        private void ux8_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "8";
        }

        private void ux9_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "9";
        }

        private void ux4_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "4";
        }

        private void ux5_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "5";
        }

        private void ux6_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "6";
        }

        private void ux1_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "1";
        }

        private void ux2_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "2";
        }

        private void ux3_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "3";
        }

        private void uxSharp_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "#";
        }

        private void uxStar_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "*";
        }

        private void uxPlus_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "+";
        }

        private void ux0_Click(object sender, EventArgs e)
        {
            uxNumber.Text += "0";
        }

        /// <summary>
        /// On the first tab this raises CallEnded if anything subscribed; on a later tab it steps
        /// back one tab and restores the call button from numberLevel.
        /// </summary>
        private void uxCloseButton_Click(object sender, EventArgs e)
        {
            if (uxTabControl.SelectedIndex == 0)
            {
                if (CallEnded != null)
                    CallEnded();
            }
            else
            {
                uxTabControl.SelectedIndex--;
                uxCallPictureButton.Visible = numberLevel;
            }
        }

        /// <summary>
        /// Raised only by the close button on the first tab; the host decides what closing means.
        /// </summary>
        public event CallEndedDelegate CallEnded = null;

        private void TelephoneControl_Click(object sender, EventArgs e)
        {
        }

        private void uxAddEditNumber_Click(object sender, EventArgs e)
        {
            
        }

        #region Change Layout

        /// <summary>
        /// Only moves the tab control back to the left edge.
        /// </summary>
        public void DoLayout()
        {
            this.uxTabControl.Left = 0;
        }


        /// <summary>
        /// Walks the whole control tree recursively and collapses every scrollbar to zero width or
        /// height, so it is hidden but still holds a scroll position. The last VScrollBar found is
        /// remembered for drag scrolling.
        /// </summary>
        private void ApplyScrollBarWidth(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control.GetType() == typeof(VScrollBar) || control.GetType() == typeof(HScrollBar))
                {
                    if (control.GetType() == typeof(VScrollBar))
                    {
                        vScollBar = (VScrollBar)control;
                        control.Width = 0;
                    }
                    else
                        control.Height = 0;
                }
                if (control.Controls.Count > 0)
                {
                    this.ApplyScrollBarWidth(control.Controls);
                }
            }
        }
        #endregion

        #region scrollbar events


        /// <summary>
        /// Drag-to-scroll: a step is taken only once the pointer has moved more than 20 pixels
        /// vertically from lastY. The step is LargeChange/12 + 1, e.g. LargeChange 60 gives 6;
        /// dragging up raises Value, dragging down lowers it, and near either bound the step falls
        /// back to SmallChange.
        /// </summary>
        private void uxQuickList_MouseMove(object sender, MouseEventArgs e)
        {
            if (vScollBar.Visible && Math.Abs(e.Y - lastY) > 20)
            {
                int deltaY = vScollBar.LargeChange / 12 + 1; ;
                if (e.Y < lastY)
                {
                    if (vScollBar.Value < vScollBar.Maximum - deltaY)
                        vScollBar.Value += deltaY;
                    else if (vScollBar.Value < vScollBar.Maximum - vScollBar.SmallChange)
                        vScollBar.Value += vScollBar.SmallChange;
                    scrollDirectionIsDown = true;
                    // Dragging up within 45 pixels of the top starts the timer, so scrolling
                    // continues while the pointer rests there.
                    if (e.Y < 45)
                        uxScrollTimer.Enabled = true;
                }
                else if (e.Y > lastY)
                {
                    if (vScollBar.Value >= vScollBar.Minimum + deltaY)
                        vScollBar.Value -= deltaY;
                    else if (vScollBar.Value >= vScollBar.Minimum + vScollBar.SmallChange)
                        vScollBar.Value -= vScollBar.SmallChange;
                    scrollDirectionIsDown = false;
                }
                // Updated only after a step, so small moves add up until they pass the 20-pixel
                // threshold.
                lastX = e.X;
                lastY = e.Y;
            }
        }

        private void uxQuickList_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the pointer stops any timer-driven scrolling.
            uxScrollTimer.Enabled = false;
        }

        /// <summary>
        /// Fires every 180 ms while enabled and moves one SmallChange in the last drag direction.
        /// </summary>
        private void uxScrollTimer_Tick(object sender, EventArgs e)
        {
            if (scrollDirectionIsDown)
            {
                if (vScollBar.Value < vScollBar.Maximum)
                    vScollBar.Value += vScollBar.SmallChange;
            }
            else
            {
                if (vScollBar.Value >= vScollBar.Minimum + vScollBar.SmallChange)
                    vScollBar.Value -= vScollBar.SmallChange;
            }
        }

        #endregion

        /// <summary>
        /// Cycles forward through the tabs and wraps to the first. The call button always shows
        /// away from the first tab; on the first tab it shows only once a number has been picked.
        /// </summary>
        private void uxNextTabButton_Click(object sender, EventArgs e)
        {
            if (uxTabControl.SelectedIndex < uxTabControl.TabPages.Count - 1)
                uxTabControl.SelectedIndex++;
            else
                uxTabControl.SelectedIndex = 0;
            if (uxTabControl.SelectedIndex == 0)
            {
                uxCallPictureButton.Visible = numberLevel;
            }
            else
            {
                uxCallPictureButton.Visible = true;
            }
        }

        private void tabPage3_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The dropdown list is visible only on the first tab, and the input panel is turned off on
        /// every tab except index 2.
        /// </summary>
        private void uxTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (uxTabControl.SelectedIndex == 0)
            {
                uxTelephoneNumbersDropDownListbox.Visible = true;
            }
            else
            {
                uxTelephoneNumbersDropDownListbox.Visible = false;
            }
            if (uxTabControl.SelectedIndex != 2)
            {
                uxInputPanel.Enabled = false;
            }

        }

        /// <summary>
        /// Each GotFocus/LostFocus pair below turns the soft input panel on while its field has
        /// focus and off when it leaves.
        /// </summary>
        private void uxNameToEdit_GotFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = true;
        }

        private void uxNameToEdit_LostFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = false;
        }

        private void uxNumberToEdit_GotFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = true;
        }

        private void uxNumberToEdit_LostFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = false;
        }

        private void uxTypeToEdit_GotFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = true;
        }

        private void uxTypeToEdit_LostFocus(object sender, EventArgs e)
        {
            uxInputPanel.Enabled = false;
        }


    }
}
