/*
 * Edits the point of interest kept at one longitude and latitude in GpsPoiManager. The constructor
 * looks up an existing entry to fill in the name, symbol and photo and to show Delete. Save adds
 * the entry and Delete removes it, and each then writes the manager to the given folder and file
 * before closing. Close leaves the manager unchanged. The on-screen keyboard edits only the name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;

namespace TalbeTo
{
    /// <summary>
    /// Adds, edits or deletes the POI at a position. Changes are written to poiDir + poiFileName
    /// through GpsPoiManager.
    /// </summary>
    public class PoiInfo : System.Windows.Forms.Form
    {
        /// <summary>
        /// The symbol box's choices, in this order; index 1, "Other", is the default for a new POI.
        /// </summary>
        private static string[] symbols = { "Home", "Other", "Address", "Airport", "Attraction park", "Castle", "City",
            "Campsite", "Doctor", "Dentist", "Drink Vending Machine", "High Building", "Hotel", "Hot Spring", "Museum",
            "Park (General/Central)", "Park (National)", "Office", "Post Office", "Sauna", "Super marked", "Swimming pool",
            "Restaurant (Fastfood)", "Restaurant (General)", "Restaurant (Sushi)", "Temple", "Tori", "Train Station" };
        private double longitude;
        private double latitude;
        private string poiDir;
        private string poiFileName;
        /// <summary>
        /// Taken from an existing POI and passed back on Save, since the form has no control to
        /// change it; a new POI keeps the empty string.
        /// </summary>
        private string poiPhoto = "";

        public PoiInfo(double longitude, double latitude, string poiDir, string poiFileName)
        {
            InitializeComponent();
            PhoneScreenResolution.Instance.ApplyScaling(this, false);
            this.longitude = longitude;
            this.latitude = latitude;
            this.poiDir = poiDir;
            this.poiFileName = poiFileName;

            uxSymbol.Items.AddRange(symbols);
            uxSymbol.SelectedIndex = 1;
            // An existing POI at this position is edited, otherwise a new one is added.
            GpsManager.GpsInfo info = GpsPoiManager.Instance.Find(longitude, latitude);
            if (info != null)
            {
                uxName.Text = info.Name;
                // A symbol the list lacks (a KML file's) is added, as the POI list adds them.
                if (!uxSymbol.Items.Contains(info.Symbol))
                    uxSymbol.Items.Add(info.Symbol);
                uxSymbol.SelectedItem = info.Symbol;
                poiPhoto = info.Photo;
            }
            // Delete is shown only when a POI already exists at this position.
            uxDelete.Visible = info != null;
        }

        private void uxSave_Click(object sender, EventArgs e)
        {
            // The symbol is saved as the box text, which a DropDownList box takes from the
            // selected item.
            GpsPoiManager.Instance.Add(longitude, latitude, uxName.Text, uxSymbol.Text, poiPhoto);
            GpsPoiManager.Instance.Write(poiDir, poiFileName);
            Close();
        }

        private void uxDelete_Click(object sender, EventArgs e)
        {
            // Delete and Add both key the POI by the position given to the constructor.
            GpsPoiManager.Instance.Delete(longitude, latitude);
            GpsPoiManager.Instance.Write(poiDir, poiFileName);
            Close();
        }

        private void uxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void uxKeyBoard_KeyPressed(object sender, string key)
        {
            uxName.Text += key;
        }

        private void uxKeyBoard_BackSpace(object sender)
        {
            if (uxName.Text.Length > 0)
            {
                // Removes one character from the end; an empty name is left as it is.
                uxName.Text = uxName.Text.Remove(uxName.Text.Length - 1, 1);
            }
        }

        private void PoiInfo_Resize(object sender, EventArgs e)
        {
            PhoneScreenResolution.Instance.ApplyScaling(this, false);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.uxName = new System.Windows.Forms.TextBox();
            this.uxSymbol = new System.Windows.Forms.ComboBox();
            this.uxSave = new System.Windows.Forms.Button();
            this.uxDelete = new System.Windows.Forms.Button();
            this.uxClose = new System.Windows.Forms.Button();
            this.uxKeyBoard = new TalbeTo.QWERTYKeyBoard();
            this.SuspendLayout();
            // 
            // uxName
            // 
            this.uxName.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.uxName.Location = new System.Drawing.Point(2, 2);
            this.uxName.Name = "uxName";
            this.uxName.Size = new System.Drawing.Size(316, 26);
            this.uxName.TabIndex = 0;
            // 
            // uxSymbol
            // 
            this.uxSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxSymbol.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.uxSymbol.Location = new System.Drawing.Point(2, 32);
            this.uxSymbol.Name = "uxSymbol";
            this.uxSymbol.Size = new System.Drawing.Size(316, 26);
            this.uxSymbol.TabIndex = 1;
            // 
            // uxSave
            // 
            this.uxSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxSave.Location = new System.Drawing.Point(2, 80);
            this.uxSave.Name = "uxSave";
            this.uxSave.Size = new System.Drawing.Size(100, 36);
            this.uxSave.TabIndex = 2;
            this.uxSave.Text = "Save";
            this.uxSave.Click += new System.EventHandler(this.uxSave_Click);
            // 
            // uxDelete
            // 
            this.uxDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxDelete.Location = new System.Drawing.Point(110, 80);
            this.uxDelete.Name = "uxDelete";
            this.uxDelete.Size = new System.Drawing.Size(100, 36);
            this.uxDelete.TabIndex = 3;
            this.uxDelete.Text = "Delete";
            this.uxDelete.Click += new System.EventHandler(this.uxDelete_Click);
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxClose.Location = new System.Drawing.Point(218, 80);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(100, 36);
            this.uxClose.TabIndex = 4;
            this.uxClose.Text = "Close";
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxKeyBoard
            // 
            this.uxKeyBoard.BackColor = System.Drawing.SystemColors.MenuText;
            this.uxKeyBoard.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.uxKeyBoard.Location = new System.Drawing.Point(0, 123);
            this.uxKeyBoard.Name = "uxKeyBoard";
            this.uxKeyBoard.Size = new System.Drawing.Size(320, 116);
            this.uxKeyBoard.TabIndex = 5;
            this.uxKeyBoard.BackSpace += new TalbeTo.QWERTYKeyBoard.BackSpaceDelegate(this.uxKeyBoard_BackSpace);
            this.uxKeyBoard.KeyPressed += new TalbeTo.QWERTYKeyBoard.KeyPressedDelegate(this.uxKeyBoard_KeyPressed);
            // 
            // PoiInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.ControlBox = false;
            this.Controls.Add(this.uxName);
            this.Controls.Add(this.uxSymbol);
            this.Controls.Add(this.uxSave);
            this.Controls.Add(this.uxDelete);
            this.Controls.Add(this.uxClose);
            this.Controls.Add(this.uxKeyBoard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "PoiInfo";
            this.Text = "POI";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.PoiInfo_Resize);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TextBox uxName;
        private System.Windows.Forms.ComboBox uxSymbol;
        private System.Windows.Forms.Button uxSave;
        private System.Windows.Forms.Button uxDelete;
        private System.Windows.Forms.Button uxClose;
        private QWERTYKeyBoard uxKeyBoard;
    }
}
