/*
 * Lets the user choose a starting and a destination station, run a route search between them, and
 * open a map of stations near the current GPS position. The constructor fills two identical
 * drop-down lists from Reader.Instance.Train. Focus on either list or on its read-only typed box
 * sets fromOrTo, which decides where keyboard input, Backspace and Clear go. Typed letters, from
 * the on-screen keyboard or from physical keys caught through KeyPreview, build a prefix that
 * moves the selection to the first matching name. Search parses both selections and the result
 * count, then calls Router.Instance.FindRoutes on the UI thread while the static router events
 * update progress, and shows the results in a DisplayRouteInfo dialog. The GPS button opens the
 * GpsInfo dialog with PopulateGpsInfo attached as the callback that lists stations inside the
 * loaded 3x3 tiles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TalbeTo.GpsAssembly;
using TalbeTo.TravelerXmlAssembly;
using TalbeTo.Utils;

namespace TalbeTo
{
    /// <summary>
    /// Laid out for a 320x240 client area: the designer coordinates assume that size, the
    /// activation handlers restore it, and PhoneScreenResolution rescales the controls from it.
    /// </summary>
    public class SelectTrainStation : Form
    {
        /// <summary>
        /// Selects which pair of combo and typed box receives keyboard input, Backspace and Clear.
        /// </summary>
        private enum FromOrToEnum { From, To }

        private IContainer components;
        private Panel uxBackgroundPanel;
        private Panel uxContentPanel;
        private Button uxFindRoute;
        private Label uxNumberOfRoutes;
        private Label uxProgressText2;
        private ProgressBar uxProgressBar;
        private Button uxStop;
        private Label uxProgressText1;
        private Label uxLinesChecked;
        private ComboBox uxTrainStationsFrom;
        /// <summary>
        /// Focused and unfocused colours for the two combo and typed-box pairs. The normal back
        /// colour equals the content panel's background, so the unfocused pair blends into the
        /// panel, and the focus colours match the Clear button.
        /// </summary>
        private Color focusBackColor = Color.FromArgb(255, 255, 192);
        private Color focusForeColor = Color.FromArgb(0, 0, 64);
        private Color normalBackColor = Color.FromArgb(192, 224, 255);
        private Color normalForeColor = Color.FromArgb(0, 0, 0);
        /// <summary>
        /// Both fonts take the name of the From combo's designer font at size 10 and are assigned
        /// only by the GotFocus handlers.
        /// </summary>
        private Font fontFocus;
        private Font fontNormal;
        /// <summary>
        /// Current keyboard target. Its default is From, the first enum member, so keys typed
        /// before either pair has had focus go to the starting station.
        /// </summary>
        private FromOrToEnum fromOrTo;
        private CheckBox uxUseFasterSearch;
        private ComboBox uxTrainStationsTo;
        /// <summary>
        /// Raises KeyPressed with the key text and BackSpace, and both handlers act on the pair
        /// chosen by fromOrTo.
        /// </summary>
        private QWERTYKeyBoard uxKeyBoard;
        private Button uxClear;
        /// <summary>
        /// Read-only, so its text changes only through the keyboard, Backspace and Clear handlers.
        /// It holds the prefix typed so far.
        /// </summary>
        private TextBox uxFromTextTyped;
        private TextBox uxToTextTyped;
        private Label uxFromLabel;
        private Label uxToLabel;
        private Label uxNumberOfResultsLabel;
        private ComboBox uxNumberOfResults;
        private Button uxClose;
        private Button uxGps;

        /// <summary>
        /// The station lists are filled only here, so stations added to the reader later do not
        /// appear in this form.
        /// </summary>
        public SelectTrainStation()
        {
            InitializeComponent();

            // Must run after InitializeComponent so the controls it scales exist. Resize calls it
            // again.
            PhoneScreenResolution.Instance.ApplyScaling(this);

            // Index 5 is the item "10", the default number of results.
            uxNumberOfResults.SelectedIndex = 5;

            // Created once and swapped on focus changes rather than rebuilt each time.
            fontFocus = new Font(uxTrainStationsFrom.Font.Name, 10, FontStyle.Bold);
            fontNormal = new Font(uxTrainStationsFrom.Font.Name, 10, FontStyle.Regular);

            // The checkbox is hidden, so FindRoutes gets true here unless other code changes it.
            uxUseFasterSearch.Checked = true;
            uxUseFasterSearch.CheckState = CheckState.Checked;

            // Number of raw station entries in the reader. Each is fetched by index below and may
            // collapse into the previous list item.
            int campgroundCount = Reader.Instance.Train.StationCount;

            // Both lists receive the same names in the same order, so the same index names the
            // same station in either list.
            uxTrainStationsFrom.Items.Clear();
            uxTrainStationsTo.Items.Clear();

            String stationName, stationNamePrev;
            // Because the previous name starts empty, the first station is listed unless its
            // trimmed name is itself empty, for example an entry that begins with '('.
            stationName = "";
            stationNamePrev = "";

            // Every name from the reader must contain '(', or IndexOf returns -1 and Substring
            // throws. Only the text before the first '(' is listed.
            for (int stationIndex = 0; stationIndex < campgroundCount; stationIndex++)
            {
                stationName = Reader.Instance.Train.TrainStation(stationIndex);
                //strip the part starting at '('
                stationName = stationName.Substring(0, stationName.IndexOf('(')).Trim();
                // Only consecutive duplicates collapse, so a repeated name is listed once only if
                // the reader returns its entries next to each other.
                if (!stationNamePrev.Equals(stationName))
                {
                    uxTrainStationsFrom.Items.Add(stationName);
                    uxTrainStationsTo.Items.Add(stationName);
                }

                // Updated on every pass, including skipped ones, so the comparison is always with
                // the entry just read.
                stationNamePrev = stationName;
            }
        }

        /// <summary>
        /// Disposes the designer container, if any, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control at fixed pixel positions for the 320x240 layout and wires all event
        /// handlers. The progress labels, progress bar, Stop button and Faster search box start
        /// hidden, and uxFindRoute_Click toggles them. The result counts are added in rising order,
        /// so the constructor's index 5 is "10". KeyPreview is set here, which lets
        /// SelectTrainStation_KeyPress see keys before the focused control.
        /// </summary>
        private void InitializeComponent()
        {
            this.uxBackgroundPanel = new System.Windows.Forms.Panel();
            this.uxContentPanel = new System.Windows.Forms.Panel();
            this.uxGps = new System.Windows.Forms.Button();
            this.uxClose = new System.Windows.Forms.Button();
            this.uxNumberOfResults = new System.Windows.Forms.ComboBox();
            this.uxFromTextTyped = new System.Windows.Forms.TextBox();
            this.uxFromLabel = new System.Windows.Forms.Label();
            this.uxNumberOfResultsLabel = new System.Windows.Forms.Label();
            this.uxToTextTyped = new System.Windows.Forms.TextBox();
            this.uxClear = new System.Windows.Forms.Button();
            this.uxKeyBoard = new TalbeTo.QWERTYKeyBoard();
            this.uxUseFasterSearch = new System.Windows.Forms.CheckBox();
            this.uxTrainStationsTo = new System.Windows.Forms.ComboBox();
            this.uxTrainStationsFrom = new System.Windows.Forms.ComboBox();
            this.uxProgressText1 = new System.Windows.Forms.Label();
            this.uxLinesChecked = new System.Windows.Forms.Label();
            this.uxNumberOfRoutes = new System.Windows.Forms.Label();
            this.uxProgressText2 = new System.Windows.Forms.Label();
            this.uxFindRoute = new System.Windows.Forms.Button();
            this.uxProgressBar = new System.Windows.Forms.ProgressBar();
            this.uxStop = new System.Windows.Forms.Button();
            this.uxToLabel = new System.Windows.Forms.Label();
            this.uxBackgroundPanel.SuspendLayout();
            this.uxContentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // uxBackgroundPanel
            // 
            this.uxBackgroundPanel.BackColor = System.Drawing.Color.Black;
            this.uxBackgroundPanel.Controls.Add(this.uxContentPanel);
            this.uxBackgroundPanel.Location = new System.Drawing.Point(4, 4);
            this.uxBackgroundPanel.Name = "uxBackgroundPanel";
            this.uxBackgroundPanel.Size = new System.Drawing.Size(313, 233);
            // 
            // uxContentPanel
            // 
            this.uxContentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.uxContentPanel.Controls.Add(this.uxGps);
            this.uxContentPanel.Controls.Add(this.uxClose);
            this.uxContentPanel.Controls.Add(this.uxNumberOfResults);
            this.uxContentPanel.Controls.Add(this.uxFromTextTyped);
            this.uxContentPanel.Controls.Add(this.uxFromLabel);
            this.uxContentPanel.Controls.Add(this.uxNumberOfResultsLabel);
            this.uxContentPanel.Controls.Add(this.uxToTextTyped);
            this.uxContentPanel.Controls.Add(this.uxClear);
            this.uxContentPanel.Controls.Add(this.uxKeyBoard);
            this.uxContentPanel.Controls.Add(this.uxUseFasterSearch);
            this.uxContentPanel.Controls.Add(this.uxTrainStationsTo);
            this.uxContentPanel.Controls.Add(this.uxTrainStationsFrom);
            this.uxContentPanel.Controls.Add(this.uxProgressText1);
            this.uxContentPanel.Controls.Add(this.uxLinesChecked);
            this.uxContentPanel.Controls.Add(this.uxNumberOfRoutes);
            this.uxContentPanel.Controls.Add(this.uxProgressText2);
            this.uxContentPanel.Controls.Add(this.uxFindRoute);
            this.uxContentPanel.Controls.Add(this.uxProgressBar);
            this.uxContentPanel.Controls.Add(this.uxStop);
            this.uxContentPanel.Controls.Add(this.uxToLabel);
            this.uxContentPanel.Location = new System.Drawing.Point(0, 0);
            this.uxContentPanel.Name = "uxContentPanel";
            this.uxContentPanel.Size = new System.Drawing.Size(320, 240);
            // 
            // uxGps
            // 
            this.uxGps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxGps.Location = new System.Drawing.Point(187, 58);
            this.uxGps.Name = "uxGps";
            this.uxGps.Size = new System.Drawing.Size(60, 28);
            this.uxGps.TabIndex = 71;
            this.uxGps.Text = "GPS";
            this.uxGps.Click += new System.EventHandler(this.uxGps_Click);
            // 
            // uxClose
            // 
            this.uxClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uxClose.Location = new System.Drawing.Point(187, 89);
            this.uxClose.Name = "uxClose";
            this.uxClose.Size = new System.Drawing.Size(60, 28);
            this.uxClose.TabIndex = 62;
            this.uxClose.Text = "Exit";
            this.uxClose.Click += new System.EventHandler(this.uxClose_Click);
            // 
            // uxNumberOfResults
            // 
            this.uxNumberOfResults.Items.Add("1");
            this.uxNumberOfResults.Items.Add("2");
            this.uxNumberOfResults.Items.Add("3");
            this.uxNumberOfResults.Items.Add("4");
            this.uxNumberOfResults.Items.Add("5");
            this.uxNumberOfResults.Items.Add("10");
            this.uxNumberOfResults.Items.Add("20");
            this.uxNumberOfResults.Items.Add("30");
            this.uxNumberOfResults.Items.Add("40");
            this.uxNumberOfResults.Items.Add("50");
            this.uxNumberOfResults.Items.Add("100");
            this.uxNumberOfResults.Items.Add("150");
            this.uxNumberOfResults.Items.Add("200");
            this.uxNumberOfResults.Items.Add("300");
            this.uxNumberOfResults.Items.Add("400");
            this.uxNumberOfResults.Items.Add("500");
            this.uxNumberOfResults.Items.Add("750");
            this.uxNumberOfResults.Items.Add("1000");
            this.uxNumberOfResults.Items.Add("1500");
            this.uxNumberOfResults.Items.Add("2000");
            this.uxNumberOfResults.Location = new System.Drawing.Point(2, 57);
            this.uxNumberOfResults.Name = "uxNumberOfResults";
            this.uxNumberOfResults.Size = new System.Drawing.Size(43, 22);
            this.uxNumberOfResults.TabIndex = 53;
            // 
            // uxFromTextTyped
            // 
            this.uxFromTextTyped.Location = new System.Drawing.Point(1, 95);
            this.uxFromTextTyped.Name = "uxFromTextTyped";
            this.uxFromTextTyped.ReadOnly = true;
            this.uxFromTextTyped.Size = new System.Drawing.Size(88, 21);
            this.uxFromTextTyped.TabIndex = 44;
            this.uxFromTextTyped.TextChanged += new System.EventHandler(this.uxFromTextTyped_TextChanged);
            this.uxFromTextTyped.GotFocus += new System.EventHandler(this.uxFromTextTyped_GotFocus);
            // 
            // uxFromLabel
            // 
            this.uxFromLabel.Location = new System.Drawing.Point(1, 79);
            this.uxFromLabel.Name = "uxFromLabel";
            this.uxFromLabel.Size = new System.Drawing.Size(64, 20);
            this.uxFromLabel.Text = "From : ";
            // 
            // uxNumberOfResultsLabel
            // 
            this.uxNumberOfResultsLabel.Location = new System.Drawing.Point(50, 59);
            this.uxNumberOfResultsLabel.Name = "uxNumberOfResultsLabel";
            this.uxNumberOfResultsLabel.Size = new System.Drawing.Size(130, 20);
            this.uxNumberOfResultsLabel.Text = "number of results";
            // 
            // uxToTextTyped
            // 
            this.uxToTextTyped.Location = new System.Drawing.Point(93, 95);
            this.uxToTextTyped.Name = "uxToTextTyped";
            this.uxToTextTyped.ReadOnly = true;
            this.uxToTextTyped.Size = new System.Drawing.Size(87, 21);
            this.uxToTextTyped.TabIndex = 45;
            this.uxToTextTyped.GotFocus += new System.EventHandler(this.uxToTextTyped_GotFocus);
            // 
            // uxClear
            // 
            this.uxClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxClear.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.uxClear.Location = new System.Drawing.Point(251, 89);
            this.uxClear.Name = "uxClear";
            this.uxClear.Size = new System.Drawing.Size(60, 28);
            this.uxClear.TabIndex = 38;
            this.uxClear.Text = "Clear";
            this.uxClear.Click += new System.EventHandler(this.uxClear_Click);
            // 
            // uxKeyBoard
            // 
            this.uxKeyBoard.BackColor = System.Drawing.SystemColors.MenuText;
            this.uxKeyBoard.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.uxKeyBoard.Location = new System.Drawing.Point(-4, 119);
            this.uxKeyBoard.Name = "uxKeyBoard";
            this.uxKeyBoard.Size = new System.Drawing.Size(319, 114);
            this.uxKeyBoard.TabIndex = 32;
            this.uxKeyBoard.Click += new System.EventHandler(this.uxKeyBoard_Click);
            this.uxKeyBoard.KeyPressed += new TalbeTo.QWERTYKeyBoard.KeyPressedDelegate(this.uxKeyBoard_KeyPressed);
            this.uxKeyBoard.BackSpace += new TalbeTo.QWERTYKeyBoard.BackSpaceDelegate(this.uxKeyBoard_BackSpace);
            // 
            // uxUseFasterSearch
            // 
            this.uxUseFasterSearch.Checked = true;
            this.uxUseFasterSearch.CheckState = System.Windows.Forms.CheckState.Checked;
            this.uxUseFasterSearch.Location = new System.Drawing.Point(117, 32);
            this.uxUseFasterSearch.Name = "uxUseFasterSearch";
            this.uxUseFasterSearch.Size = new System.Drawing.Size(121, 20);
            this.uxUseFasterSearch.TabIndex = 20;
            this.uxUseFasterSearch.Text = "Faster search";
            this.uxUseFasterSearch.Visible = false;
            // 
            // uxTrainStationsTo
            // 
            this.uxTrainStationsTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.uxTrainStationsTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxTrainStationsTo.Location = new System.Drawing.Point(3, 30);
            this.uxTrainStationsTo.Name = "uxTrainStationsTo";
            this.uxTrainStationsTo.Size = new System.Drawing.Size(307, 22);
            this.uxTrainStationsTo.TabIndex = 14;
            this.uxTrainStationsTo.Text = "Select destination";
            this.uxTrainStationsTo.SelectedIndexChanged += new System.EventHandler(this.uxTrainStationsTo_SelectedIndexChanged_1);
            this.uxTrainStationsTo.GotFocus += new System.EventHandler(this.uxTrainStationsTo_GotFocus);
            // 
            // uxTrainStationsFrom
            // 
            this.uxTrainStationsFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uxTrainStationsFrom.Location = new System.Drawing.Point(3, 3);
            this.uxTrainStationsFrom.Name = "uxTrainStationsFrom";
            this.uxTrainStationsFrom.Size = new System.Drawing.Size(307, 22);
            this.uxTrainStationsFrom.TabIndex = 13;
            this.uxTrainStationsFrom.Text = "Select starting point";
            this.uxTrainStationsFrom.SelectedIndexChanged += new System.EventHandler(this.uxTrainStationsFrom_SelectedIndexChanged);
            this.uxTrainStationsFrom.GotFocus += new System.EventHandler(this.uxTrainStationsFrom_GotFocus);
            // 
            // uxProgressText1
            // 
            this.uxProgressText1.Location = new System.Drawing.Point(4, 150);
            this.uxProgressText1.Name = "uxProgressText1";
            this.uxProgressText1.Size = new System.Drawing.Size(127, 20);
            this.uxProgressText1.Text = "#Lines checked : ";
            this.uxProgressText1.Visible = false;
            // 
            // uxLinesChecked
            // 
            this.uxLinesChecked.Location = new System.Drawing.Point(134, 150);
            this.uxLinesChecked.Name = "uxLinesChecked";
            this.uxLinesChecked.Size = new System.Drawing.Size(137, 20);
            this.uxLinesChecked.Text = "0";
            this.uxLinesChecked.Visible = false;
            // 
            // uxNumberOfRoutes
            // 
            this.uxNumberOfRoutes.Location = new System.Drawing.Point(134, 170);
            this.uxNumberOfRoutes.Name = "uxNumberOfRoutes";
            this.uxNumberOfRoutes.Size = new System.Drawing.Size(137, 20);
            this.uxNumberOfRoutes.Text = "0";
            this.uxNumberOfRoutes.Visible = false;
            // 
            // uxProgressText2
            // 
            this.uxProgressText2.Location = new System.Drawing.Point(4, 170);
            this.uxProgressText2.Name = "uxProgressText2";
            this.uxProgressText2.Size = new System.Drawing.Size(127, 20);
            this.uxProgressText2.Text = "#Routes found  : ";
            this.uxProgressText2.Visible = false;
            // 
            // uxFindRoute
            // 
            this.uxFindRoute.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.uxFindRoute.Location = new System.Drawing.Point(251, 58);
            this.uxFindRoute.Name = "uxFindRoute";
            this.uxFindRoute.Size = new System.Drawing.Size(60, 28);
            this.uxFindRoute.TabIndex = 6;
            this.uxFindRoute.Text = "Search";
            this.uxFindRoute.Click += new System.EventHandler(this.uxFindRoute_Click);
            // 
            // uxProgressBar
            // 
            this.uxProgressBar.Location = new System.Drawing.Point(5, 193);
            this.uxProgressBar.Name = "uxProgressBar";
            this.uxProgressBar.Size = new System.Drawing.Size(233, 30);
            this.uxProgressBar.Visible = false;
            // 
            // uxStop
            // 
            this.uxStop.Location = new System.Drawing.Point(241, 193);
            this.uxStop.Name = "uxStop";
            this.uxStop.Size = new System.Drawing.Size(62, 30);
            this.uxStop.TabIndex = 9;
            this.uxStop.Text = "Stop";
            this.uxStop.Visible = false;
            this.uxStop.Click += new System.EventHandler(this.uxStop_Click);
            // 
            // uxToLabel
            // 
            this.uxToLabel.Location = new System.Drawing.Point(93, 79);
            this.uxToLabel.Name = "uxToLabel";
            this.uxToLabel.Size = new System.Drawing.Size(87, 20);
            this.uxToLabel.Text = "To : ";
            // 
            // SelectTrainStation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.uxBackgroundPanel);
            this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "SelectTrainStation";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.SelectTrainStation_Deactivate);
            this.Activated += new System.EventHandler(this.SelectTrainStation_Activated);
            this.GotFocus += new System.EventHandler(this.SelectTrainStation_GotFocus);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SelectTrainStation_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SelectTrainStation_KeyPress);
            this.Resize += new System.EventHandler(this.SelectTrainStation_Resize);
            this.uxBackgroundPanel.ResumeLayout(false);
            this.uxContentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void uxTrainStations_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void uxTrainStationsTo_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs one complete search synchronously: check the two selections, lock the form into
        /// progress mode, call the router, restore the controls, then show the results or a
        /// message. The method does not return until the router returns and any result dialog is
        /// closed.
        /// </summary>
        private void uxFindRoute_Click(object sender, EventArgs e)
        {
            // Both lists must have a selection. Clear sets SelectedIndex back to -1, which leads
            // to the message at the end.
            if (uxTrainStationsFrom.SelectedIndex >= 0 && uxTrainStationsTo.SelectedIndex >= 0)
            {
                // Because DoEvents dispatches input during the search, every control that could
                // start or change a search is hidden or disabled. Stop is the only live button.
                uxGps.Visible = false;
                uxClose.Visible = false;
                uxClear.Visible = false;
                uxKeyBoard.Visible = false;
                uxProgressBar.Visible = true;
                uxFindRoute.Visible = false;
                uxProgressText1.Visible = true;
                uxProgressText2.Visible = true;
                uxNumberOfRoutes.Visible = true;
                uxLinesChecked.Visible = true;
                uxStop.Visible = true;
                uxUseFasterSearch.Enabled = false;
                uxTrainStationsFrom.Enabled = false;
                uxTrainStationsTo.Enabled = false;
                uxFromTextTyped.Visible = false;
                uxToTextTyped.Visible = false;
                uxFromLabel.Visible = false;
                uxToLabel.Visible = false;
                uxNumberOfResults.Enabled = false;

                // Resets the routes count so a previous search's figure is not shown before the
                // first NumberOfRoutesFound notification.
                uxNumberOfRoutes.Text = "0";
                
                int index;

                index = uxTrainStationsFrom.SelectedIndex;
                String from = uxTrainStationsFrom.Items[index].ToString();
                index = uxTrainStationsTo.SelectedIndex;
                // The lists hold plain strings, so ToString returns the listed name.
                String to = uxTrainStationsTo.Items[index].ToString();

                // Only the text before the first ':' in the listed name reaches the router. A name
                // without ':' makes IndexOf return -1 and Substring throw. For example, a listed
                // item "A : B" is searched as "A".
                from = from.Substring(0, from.IndexOf(':')).Trim();
                to = to.Substring(0, to.IndexOf(':')).Trim();

                // The router events are static. Subscribe just for this search and remove
                // afterwards, or each later search would add another copy of the handlers. Removal
                // with a new delegate works because delegates with the same target and method
                // compare equal.
                Router.NotifyNumberOfRoutesFound += new Router.NumberOfRoutesFoundDelegate(NumberOfRoutesFoundUpdater);
                Router.NotifyProgress += new Router.ProgressDelegate(UpdateProgress);
                // Parses the displayed item, so every entry in uxNumberOfResults must stay a plain
                // integer.
                Router.Instance.FindRoutes(from, to, uxUseFasterSearch.Checked, Int32.Parse(uxNumberOfResults.Text));
                Router.NotifyProgress -= new Router.ProgressDelegate(UpdateProgress);
                Router.NotifyNumberOfRoutesFound -= new Router.NumberOfRoutesFoundDelegate(NumberOfRoutesFoundUpdater);

                // Restores exactly the controls hidden or disabled above.
                uxUseFasterSearch.Enabled = true;
                uxTrainStationsFrom.Enabled = true;
                uxTrainStationsTo.Enabled = true;
                uxProgressBar.Visible = false;
                uxStop.Visible = false;
                uxFindRoute.Visible = true;
                uxProgressText1.Visible = false;
                uxProgressText2.Visible = false;
                uxNumberOfRoutes.Visible = false;
                uxLinesChecked.Visible = false;
                uxKeyBoard.Visible = true;
                uxClear.Visible = true;
                uxFromTextTyped.Visible = true;
                uxToTextTyped.Visible = true;
                uxFromLabel.Visible = true;
                uxToLabel.Visible = true;
                uxNumberOfResults.Enabled = true;
                uxClose.Visible = true;
                uxGps.Visible = true;

                // An empty Tables collection is treated as no routes found.
                if (Router.Instance.Results.Tables.Count > 0)
                {
                    // Results is read from the router after FindRoutes returns and handed to the
                    // dialog unchanged.
                    DisplayRouteInfo displayRouteInfo = new DisplayRouteInfo(Router.Instance.Results);
                    // Owner ties the dialog to this form. ShowDialog blocks until the user closes
                    // it, and only then does the click handler finish.
                    displayRouteInfo.Owner = this;
                    displayRouteInfo.ShowDialog();
                }
                else
                {
                    MessageBox.Show("No routes found");
                }
            }
            else
            {
                // Shown when either SelectedIndex is -1, and nothing else on the form changes.
                MessageBox.Show("Please select starting and destination stations first");
            }

        }

        /// <summary>
        /// Attached to Router.NotifyProgress only while FindRoutes runs, so each call comes from
        /// inside the search on the UI thread.
        /// </summary>
        public void UpdateProgress(object sender, double progress, int linesChecked)
        {

            // The fraction is truncated. ProgressBar.Value throws outside Minimum..Maximum, which
            // default to 0..100.
            uxProgressBar.Value = (int)progress;
            uxLinesChecked.Text = linesChecked.ToString();
            // FindRoutes runs on this thread. DoEvents is what repaints the progress labels and
            // delivers a Stop click while it runs.
            Application.DoEvents();
        }

        /// <summary>
        /// Attached to Router.NotifyNumberOfRoutesFound for one search. Only the count is shown,
        /// and routeFound is not read. No messages are pumped here, so the new text is painted at
        /// the next DoEvents in UpdateProgress or after the search ends.
        /// </summary>
        public void NumberOfRoutesFoundUpdater(object sender, int numberOfRoutesFound, Router.RouteFound routeFound)
        {
            uxNumberOfRoutes.Text = numberOfRoutesFound.ToString();
        }

        /// <summary>
        /// will stop route facility
        /// </summary>
        private void uxStop_Click(object sender, EventArgs e)
        {

            // This click can only arrive through the DoEvents call in UpdateProgress, because the
            // search occupies the UI thread.
            Router.Stop = true;
        }

        /// <summary>
        /// Wired to the From list but does no work. The selection is read only when Search is
        /// clicked.
        /// </summary>
        private void uxTrainStationsFrom_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to the To list and likewise empty, so changing the destination has no side
        /// effects.
        /// </summary>
        private void uxTrainStationsTo_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Makes From the keyboard target and highlights its pair. uxFromTextTyped forwards its
        /// GotFocus here, so focusing either control has the same effect.
        /// </summary>
        private void uxTrainStationsFrom_GotFocus(object sender, EventArgs e)
        {
            // Set first, so any key arriving after this focus change edits the From pair.
            this.fromOrTo = FromOrToEnum.From;
            // Focus colours go on the From pair and normal colours on the To pair. The To handler
            // does the reverse, so after either handler runs, one pair looks active and the other
            // normal.
            uxTrainStationsFrom.BackColor = focusBackColor;
            uxTrainStationsFrom.ForeColor = focusForeColor;
            uxTrainStationsTo.BackColor = normalBackColor;
            uxTrainStationsTo.ForeColor = normalForeColor;
            uxFromTextTyped.ForeColor = focusForeColor;
            uxFromTextTyped.BackColor = focusBackColor;
            uxToTextTyped.ForeColor = normalForeColor;
            uxToTextTyped.BackColor = normalBackColor;
            // The cached fonts are swapped in, so no Font objects are created on a focus change.
            uxTrainStationsFrom.Font = fontFocus;
            uxTrainStationsTo.Font = fontNormal;
            uxFromTextTyped.Font = fontFocus;
            uxToTextTyped.Font = fontNormal;
            // Highlights the existing typed prefix in the read-only box. The next key is still
            // appended by uxKeyBoard_KeyPressed rather than replacing the highlighted text.
            uxFromTextTyped.SelectAll();
        }

        /// <summary>
        /// Mirror of the From handler for the destination pair.
        /// </summary>
        private void uxTrainStationsTo_GotFocus(object sender, EventArgs e)
        {
            // Set first, so later keys, Backspace and Clear act on the To pair.
            this.fromOrTo = FromOrToEnum.To;
            uxTrainStationsFrom.BackColor = normalBackColor;
            uxTrainStationsFrom.ForeColor = normalForeColor;
            uxTrainStationsTo.BackColor = focusBackColor;
            uxTrainStationsTo.ForeColor = focusForeColor;
            uxFromTextTyped.ForeColor = normalForeColor;
            uxFromTextTyped.BackColor = normalBackColor;
            uxToTextTyped.ForeColor = focusForeColor;
            uxToTextTyped.BackColor = focusBackColor;
            uxTrainStationsFrom.Font = fontNormal;
            uxTrainStationsTo.Font = fontFocus;
            uxFromTextTyped.Font = fontNormal;
            uxToTextTyped.Font = fontFocus;
            uxToTextTyped.SelectAll();
        }

        /// <summary>
        /// search rapidly in drop down list to the key pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="key"></param>
        private void uxKeyBoard_KeyPressed(Object sender, String key)
        {
            // Ends as the matched item or -1, and -1 also keeps the pass loop going.
            int index = 0;
            switch (fromOrTo)
            {
                case FromOrToEnum.From:
                    // The new key is appended before searching, so the whole typed prefix is
                    // matched, not just the latest letter. For example, typing "a" then "b"
                    // searches for names starting with "ab".
                    uxFromTextTyped.Text += key;
                    index = -1;
                    // Pass 0 searches 15 items either side of the current selection. For example,
                    // with item 40 selected it scans 25..55. If nothing matches there, pass 1
                    // scans the whole list. With no selection, pass 0 already covers the whole
                    // list.
                    for (int pass = 0; pass < 2 && index == -1; pass++)
                    {
                        // Pass 1, and pass 0 with nothing selected, scan the full list. Pass 1
                        // also revisits the window items, and the lowest match still wins.
                        int indexEnd = uxTrainStationsFrom.Items.Count - 1;
                        int indexStart = 0;
                        if (pass == 0  &&  uxTrainStationsFrom.SelectedIndex != -1)
                        {
                            // Near the ends the window is clipped. With item 5 of 100 selected,
                            // the start of -10 becomes 0 and the scan covers 0..20.
                            indexEnd = uxTrainStationsFrom.SelectedIndex + 15;
                            indexStart = uxTrainStationsFrom.SelectedIndex - 15;
                            if (indexStart < 0)
                            {
                                indexStart = 0;
                            }
                            if (indexEnd > uxTrainStationsFrom.Items.Count - 1)
                            {
                                indexEnd = uxTrainStationsFrom.Items.Count - 1;
                            }
                        }
                        // The scan runs downward and overwrites index on every match, so the
                        // lowest matching index wins. That is the first match in list order.
                        for (int c = indexEnd; c >= indexStart; c--)
                        {
                            // ToLower uses the current culture, and the typed text is lowercased
                            // the same way before StartsWith.
                            String tmp = uxTrainStationsFrom.Items[c].ToString().ToLower();
                            // Names are folded so letters typed on the plain keyboard can match
                            // 'ō' and 'ū'. The typed text itself is only lowercased.
                            tmp = tmp.Replace('ō', 'o');
                            tmp = tmp.Replace('ū', 'u');
                            // Prefix match against the folded name. An item beginning with 'Ō'
                            // matches a typed 'o', because ToLower gives 'ō' and Replace turns it
                            // into 'o'.
                            if (tmp.StartsWith(uxFromTextTyped.Text.ToLower()))
                            {
                                index = c;
                            }
                        }
                        if (index != -1)
                        {
                            // With no match, the selection stays put but the typed text keeps the
                            // extra letter.
                            uxTrainStationsFrom.SelectedIndex = index;
                        }
                    }

                    break;
                case FromOrToEnum.To:
                    uxToTextTyped.Text += key;
                    index = -1;
                    // Same search as the From case, applied to the destination list.
                    for (int pass = 0; pass < 2 && index == -1; pass++)
                    {
                        int indexEnd = uxTrainStationsTo.Items.Count - 1;
                        int indexStart = 0;
                        if (pass == 0  &&  uxTrainStationsTo.SelectedIndex != -1)
                        {
                            indexEnd = uxTrainStationsTo.SelectedIndex + 15;
                            indexStart = uxTrainStationsTo.SelectedIndex - 15;
                            if (indexStart < 0)
                            {
                                indexStart = 0;
                            }
                            if (indexEnd > uxTrainStationsTo.Items.Count - 1)
                            {
                                indexEnd = uxTrainStationsTo.Items.Count - 1;
                            }
                        }
                        for (int c = indexEnd; c >= indexStart; c--)
                        {
                            String tmp = uxTrainStationsTo.Items[c].ToString().ToLower();
                            tmp = tmp.Replace('ō', 'o');
                            tmp = tmp.Replace('ū', 'u');
                            if (tmp.StartsWith(uxToTextTyped.Text.ToLower()))
                            {
                                index = c;
                            }
                        }
                        if (index != -1)
                        {
                            // Setting SelectedIndex raises SelectedIndexChanged, which is wired to
                            // an empty handler, so only the displayed selection changes.
                            uxTrainStationsTo.SelectedIndex = index;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Only shortens the typed text. The current selection is left as it is.
        /// </summary>
        private void uxKeyBoard_BackSpace(Object sender)
        {
            switch (fromOrTo)
            {
                case FromOrToEnum.From:
                    // Guards the empty case, where Length - 1 would be -1 and Substring would
                    // throw. For "ab" the text becomes "a".
                    if (uxFromTextTyped.Text.Length > 0)
                    {
                        uxFromTextTyped.Text = uxFromTextTyped.Text.Substring(0, uxFromTextTyped.Text.Length - 1);
                    }
                    break;
                case FromOrToEnum.To:
                    if (uxToTextTyped.Text.Length > 0)
                    {
                        uxToTextTyped.Text = uxToTextTyped.Text.Substring(0, uxToTextTyped.Text.Length - 1);
                    }
                    break;
            }

        }

        private void uxClear_Click(object sender, EventArgs e)
        {
            // Resets only the current target pair. The other pair keeps its text and selection.
            switch (fromOrTo)
            {
                case FromOrToEnum.From:
                    uxFromTextTyped.Text = "";
                    // uxFindRoute_Click checks for -1, so Search refuses until a station is chosen
                    // again.
                    uxTrainStationsFrom.SelectedIndex = -1;
                    // Puts back the prompt text the designer gave this list.
                    uxTrainStationsFrom.Text = "Select starting point";
                    break;
                case FromOrToEnum.To:
                    uxToTextTyped.Text = "";
                    uxTrainStationsTo.SelectedIndex = -1;
                    uxTrainStationsTo.Text = "Select destination";
                    break;
            }

        }

        /// <summary>
        /// Wired to the From typed box but empty. Matching runs from the key handler instead.
        /// </summary>
        private void uxFromTextTyped_TextChanged(object sender, EventArgs e)
        {

        }

        private void uxFromTextTyped_GotFocus(object sender, EventArgs e)
        {
            // Forwards to the combo's handler so both controls of the From pair share one focus
            // routine. The sender is not used there.
            uxTrainStationsFrom_GotFocus(sender, e);
        }

        private void uxToTextTyped_GotFocus(object sender, EventArgs e)
        {
            uxTrainStationsTo_GotFocus(sender, e);
        }

        /// <summary>
        /// Lets a hardware keyboard drive the same search as the on-screen one.
        /// </summary>
        private void SelectTrainStation_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is on, so the form sees keys first. Printable characters (32 and up) go
            // to the on-screen keyboard search and 8 is backspace. Handled stops the focused
            // control from also acting on them. Other control keys pass through.
            if (e.KeyChar >= 32)
            {
                // Each printable key becomes a one-character string and follows the same path as
                // an on-screen key.
                this.uxKeyBoard_KeyPressed(sender, e.KeyChar.ToString());
                e.Handled = true;
            }
            else if (e.KeyChar == 8)
            {
                this.uxKeyBoard_BackSpace(sender);
                e.Handled = true;
            }
        }

        private void uxClose_Click(object sender, EventArgs e)
        {
            // Close raises Closing, whose confirmation can cancel it, so the form may stay open.
            this.Close();
        }

        private void SelectTrainStation_Deactivate(object sender, EventArgs e)
        {
            // While inactive the form occupies only the top 320x120. Activated and GotFocus
            // restore 320x240, the designer's client size.
            this.WindowState = FormWindowState.Normal;
            this.Height = 120;
            this.Width = 320;
            this.Top = 0;
            this.Left = 0;
        }

        private void SelectTrainStation_Activated(object sender, EventArgs e)
        {
            // Maximized is set first, then the explicit 320x240 bounds at the top-left corner.
            this.WindowState = FormWindowState.Maximized;
            this.Height = 240;
            this.Width = 320;
            this.Top = 0;
            this.Left = 0;
        }

        private void SelectTrainStation_GotFocus(object sender, EventArgs e)
        {
            // Same bounds as Activated, but WindowState is left as it is.
            this.Height = 240;
            this.Width = 320;
            this.Top = 0;
            this.Left = 0;
        }

        private void SelectTrainStation_Closing(object sender, CancelEventArgs e)
        {
            DialogResult answer;
            // Button2 is No, so pressing Enter on the prompt keeps the form open.
            answer = MessageBox.Show("Are you sure you want to close TalbeTo ?", "Close request",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            // No is the default button, and anything but Yes cancels. This covers every close
            // path, including the Exit button.
            if (answer != DialogResult.Yes)
            {
                e.Cancel = true;
            }

        }

        private void uxGps_Click(object sender, EventArgs e)
        {
            // Owner is set on every click so the dialog from GpsInfo.Instance belongs to this form
            // while it is shown modally.
            GpsInfo gpsInfo = GpsInfo.Instance;
            gpsInfo.Owner = this;

            // Subscribe before UpdateMap so the preload can already call PopulateGpsInfo.
            // Unsubscribe only after the modal dialog returns, so the handler stays attached while
            // the map is shown.
            GpsTrainLineManager.Instance.PopulateTrainStationsNearByCurrentGpsLocation += new GpsTrainLineManager.PopulateTrainStationsNearCurrentGpsLocation(this.PopulateGpsInfo);
            // Cleared before the preload so that UpdateMap(true) runs with it off.
            GpsMapLoader.Instance.GotoCurPosition = false;
            gpsInfo.UpdateMap(true);   // preload map
            gpsInfo.ShowDialog();
            GpsTrainLineManager.Instance.PopulateTrainStationsNearByCurrentGpsLocation -= new GpsTrainLineManager.PopulateTrainStationsNearCurrentGpsLocation(this.PopulateGpsInfo);
        }

        /// <summary>
        /// Wired to the keyboard's Click but empty. Key input arrives through KeyPressed and
        /// BackSpace.
        /// </summary>
        private void uxKeyBoard_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// populate the gps info based on the map loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        private GpsManager.GpsInfoArrayList PopulateGpsInfo(object sender,
                                GpsMapLoader.LatLongRectangle[,] rectangle, int centerX)
        {
            // Returns the stations that fall in the 3x3 tile grid. Stations without Gps and null
            // tiles are skipped. On an exception the list built so far is returned after a
            // message.
            GpsManager.GpsInfoArrayList gpsInfoList = new GpsManager.GpsInfoArrayList();
            try
            {

                //search for train stations in the 3x3 loaded map
                Reader reader = Reader.Instance;
                // Stations are read through each train line's entries, which carry Gps
                // coordinates, rather than through the name list the constructor uses.
                int trailCount = reader.Train.TrainLineCount;

                for (int trailIndex = 0; trailIndex < trailCount; trailIndex++)
                {
                    Reader.TrainLineInfo trainLineInfo = reader.Train.TrainLine(trailIndex);
                    int campgroundCount = trainLineInfo.StationCount;

                    for (int campgroundIndex = 0; campgroundIndex < trainLineInfo.StationCount; campgroundIndex++)
                    {

                        // Its Longitude and Latitude are the reference point that the list is
                        // sorted around.
                        GpsMapLoader gpsLoader = GpsMapLoader.Instance;
                        Reader.TrainStationInfo trainStation = trainLineInfo.TrainStation(campgroundIndex);

                        if (trainStation.Gps != null)
                        {
                            double lon = trainStation.Gps.longitude;
                            double lat = trainStation.Gps.latitude;

                            int xLoc;
                            int yLoc;
                            int sortCenter = 100;

                            //if lat long is the the rectangle, then find it in current 3x3 map
                            for (int d1 = 0; d1 < 3; d1++)
                            {
                                // d1 is the horizontal tile index and d2 the vertical one, with
                                // [1,1] the centre tile.
                                for (int d2 = 0; d2 < 3; d2++)
                                {

                                    if (rectangle[d1, d2] != null)
                                    {
                                        // Inside fills xLoc and yLoc with pixel coordinates within
                                        // that tile, and they are used only when it returns true.
                                        if (rectangle[d1, d2].Inside(lon, lat, out xLoc, out yLoc) == true)
                                        {
                                            //convert to entire map coordinates, by adding offset
                                            xLoc = xLoc + (d1 - 1) * 256;
                                            // Shifts tile-local pixels into coordinates relative
                                            // to the centre tile, at 256 per tile. For example, x
                                            // = 10 in column 0 becomes -246, and in column 2
                                            // becomes 522.
                                            yLoc = yLoc + (d2 - 1) * 256;

                                            // Each entry uses the station name as title and the
                                            // fixed image key "TrainStation". The type is left
                                            // empty and the final argument is 0.0.
                                            String title = trainStation.Name;
                                            String image = "TrainStation";
                                            String type = "";

                                            // Skips a station already in the list at this
                                            // location. The same station can be reached from more
                                            // than one train line.
                                            if (gpsInfoList.FindUsingGpsLocation(lon, lat, xLoc, yLoc) == null)
                                            {
                                                GpsManager.GpsInfo gpsInfo = new GpsManager.GpsInfo(
                                                    xLoc, yLoc, lon, lat, title, image, type, 0.0);
                                                // The new entry is inserted in order relative to the
                                                // loader's position, with sortCenter passed as is.
                                                gpsInfoList.AddAndSortUsingGpsLocation(gpsInfo, gpsLoader.Longitude, gpsLoader.Latitude, sortCenter);
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                // The catch wraps the whole scan, so one failing station ends it, and the stations
                // after it are not examined.
                MessageBox.Show("Error in SelectTrainStation.PopulateGpsInfo\n" + excep.Message);
            }
            return gpsInfoList;
        }

        private void SelectTrainStation_Resize(object sender, EventArgs e)
        {
            // Re-applies scaling whenever the form changes size, including the switches between
            // 120 and 240 pixels high in the activation handlers.
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }
    }
}
