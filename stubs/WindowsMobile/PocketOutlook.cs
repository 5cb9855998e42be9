// Stand-in for Microsoft.WindowsMobile.PocketOutlook, the device's contacts store.
// The contacts are read from the tab-separated file named by the environment setting
// TALBETO_CONTACTS: a header line naming the Contact properties (Name, Categories,
// MobileTelephoneNumber, ...), then one contact a line. Without the file there are no contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession : IDisposable
    {
        private readonly ContactFolder contacts = new ContactFolder();

        public ContactFolder Contacts
        {
            get { return contacts; }
        }

        /// <summary>
        /// The real OutlookSession releases its Pocket Outlook session on Dispose; this stub keeps
        /// nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ContactFolder
    {
        public ContactCollection Items
        {
            get { return new ContactCollection(Environment.GetEnvironmentVariable("TALBETO_CONTACTS")); }
        }
    }

    public class ContactCollection : IEnumerable
    {
        private readonly List<Contact> contacts = new List<Contact>();

        internal ContactCollection(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0)
                return;
            string[] header = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                    continue;
                string[] cells = lines[i].Split('\t');
                Dictionary<string, string> fields = new Dictionary<string, string>();
                for (int c = 0; c < header.Length && c < cells.Length; c++)
                    fields[header[c].Trim()] = cells[c].Trim();
                contacts.Add(new Contact(fields));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return contacts.GetEnumerator();
        }
    }

    public class Contact
    {
        private readonly Dictionary<string, string> fields;

        internal Contact(Dictionary<string, string> fields)
        {
            this.fields = fields;
        }

        private string Field(string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : "";
        }

        public override string ToString() { return Field("Name"); }
        public string Categories { get { return Field("Categories"); } }
        public string AccountName { get { return Field("AccountName"); } }
        public string HomeTelephoneNumber { get { return Field("HomeTelephoneNumber"); } }
        public string Home2TelephoneNumber { get { return Field("Home2TelephoneNumber"); } }
        public string MobileTelephoneNumber { get { return Field("MobileTelephoneNumber"); } }
        public string BusinessTelephoneNumber { get { return Field("BusinessTelephoneNumber"); } }
        public string Business2TelephoneNumber { get { return Field("Business2TelephoneNumber"); } }
        public string PagerNumber { get { return Field("PagerNumber"); } }
        public string RadioTelephoneNumber { get { return Field("RadioTelephoneNumber"); } }
        /// <summary>
        /// Every contact has a null picture in this stub, unlike the real Contact, which returns
        /// the picture stored with it.
        /// </summary>
        public Bitmap Picture { get { return null; } }
    }
}
