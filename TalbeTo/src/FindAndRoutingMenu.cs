/*
 * Full-screen menu form on a 320x240 picture-box layout that lets the user search for a place,
 * plan a route between two places, pick a map type, download map files listed by a server, or open
 * a web page. Places are chosen through a SelectLocationForm and then a dialog for the chosen
 * kind, and coordinates move through the shared GpsMapLoader and GpsInfo singletons. A chosen
 * place becomes a text description with its coordinates appended as [lat]='…' and [lng]='…'
 * markers, so it can be resolved again without a geocoding lookup. These descriptions are kept
 * most recent first in a hidden combo box that serves as the recent-location list and is written
 * back through GpsMapLoader. The selecting handlers record their outcome in action and close the
 * form, so the caller reads Action once the form has closed.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using TalbeTo.GpsAssembly;
using TalbeTo.Utils;

namespace TalbeTo
{
    /// <summary>
    /// Summary description for POIMenu.
    /// </summary>
    public class FindAndRoutingMenu : Form
    {
        #region Variables

        /// <summary>
        /// Container that owns the InputPanel created in InitializeComponent; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Outcome of this menu, read by the caller through Action after the form closes.
        /// </summary>
        public enum ActionEnum
        {
            NoAction = 0,
            LoadMapRequest = 1,
            FullReloadMapRequest = 2,
            Route = 3,
            GotoPosition = 4
        }
        /// <summary>
        /// Starts as NoAction and is overwritten by whichever handler finishes last; CalculateRoute
        /// and FindLatLngFromLocationDescription also write it.
        /// </summary>
        public ActionEnum action = ActionEnum.NoAction;
        private MainMenu mainMenu1;
        private PictureBox uxLessButton;
        private PictureBox uxGooglePoi;
        private ProgressBar uxProgressBar;
        private PictureBox uxMoreButton;
        /// <summary>
        /// Enabled only by CalculateRoute, with a five-minute interval, when
        /// DeviceId.RegistrationCorrect is false.
        /// </summary>
        private System.Windows.Forms.Timer uxWebBrowsingTimeout;
        /// <summary>
        /// Hidden 19-pixel-wide combo used as the in-memory recent-location list; its Text holds
        /// the description currently being resolved, and its Items are what StorePlaceMarks
        /// persists.
        /// </summary>
        private ComboBox uxRecentLocation;
        /// <summary>
        /// Soft input panel; CalculateRoute enables it for unregistered devices and disables it
        /// when no route is found, and a failed location lookup enables it.
        /// </summary>
        private InputPanel uxInputPanel;
        private PictureBox uxShowBrowser;
        private PictureBox uxSearch;
        private PictureBox uxDownLoadMapFromServer;
        /// <summary>
        /// Backing field for Instance; null until the first access.
        /// </summary>
        private static FindAndRoutingMenu instance = null;

        #endregion

        #region DesignerCode
/// <summary>
/// Clean up any resources being used.
/// </summary>
protected override void Dispose( bool disposing )
{
   // Only an explicit Dispose (disposing true) releases the components container; the base class
   // still runs in both cases.
   if( disposing )
   {
      if (components != null) 
      {
          components.Dispose();
      }
   }
   base.Dispose( disposing );
}

#region Windows Form Designer generated code
/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent()
{
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindAndRoutingMenu));
    this.mainMenu1 = new System.Windows.Forms.MainMenu();
    this.uxLessButton = new System.Windows.Forms.PictureBox();
    this.uxGooglePoi = new System.Windows.Forms.PictureBox();
    this.uxProgressBar = new System.Windows.Forms.ProgressBar();
    this.uxMoreButton = new System.Windows.Forms.PictureBox();
    this.uxWebBrowsingTimeout = new System.Windows.Forms.Timer();
    this.uxRecentLocation = new System.Windows.Forms.ComboBox();
    this.uxInputPanel = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
    this.uxShowBrowser = new System.Windows.Forms.PictureBox();
    this.uxSearch = new System.Windows.Forms.PictureBox();
    this.uxDownLoadMapFromServer = new System.Windows.Forms.PictureBox();
    this.SuspendLayout();
    // 
    // uxLessButton
    // 
    this.uxLessButton.Image = ((System.Drawing.Image)(resources.GetObject("uxLessButton.Image")));
    this.uxLessButton.Location = new System.Drawing.Point(5, 3);
    this.uxLessButton.Name = "uxLessButton";
    this.uxLessButton.Size = new System.Drawing.Size(100, 100);
    this.uxLessButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    this.uxLessButton.Click += new System.EventHandler(this.uxLessButton_Click);
    this.uxLessButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
    this.uxLessButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
    // 
    // uxGooglePoi
    // 
    this.uxGooglePoi.Image = ((System.Drawing.Image)(resources.GetObject("uxGooglePoi.Image")));
    this.uxGooglePoi.Location = new System.Drawing.Point(111, 110);
    this.uxGooglePoi.Name = "uxGooglePoi";
    this.uxGooglePoi.Size = new System.Drawing.Size(100, 100);
    this.uxGooglePoi.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    this.uxGooglePoi.Click += new System.EventHandler(this.uxGooglePoi_Click);
    this.uxGooglePoi.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DecreasePictureBox);
    this.uxGooglePoi.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IncreasePictureBox);
    // 
    // uxProgressBar
    // 
    this.uxProgressBar.Location = new System.Drawing.Point(0, 0);
    this.uxProgressBar.Name = "uxProgressBar";
    this.uxProgressBar.Size = new System.Drawing.Size(320, 20);
    this.uxProgressBar.Visible = false;
    // 
    // uxMoreButton
    // 
    this.uxMoreButton.Image = ((System.Drawing.Image)(resources.GetObject("uxMoreButton.Image")));
    this.uxMoreButton.Location = new System.Drawing.Point(111, 4);
    this.uxMoreButton.Name = "uxMoreButton";
    this.uxMoreButton.Size = new System.Drawing.Size(100, 100);
    this.uxMoreButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    this.uxMoreButton.Click += new System.EventHandler(this.uxMoreButton_Click_1);
    // 
    // uxRecentLocation
    // 
    this.uxRecentLocation.BackColor = System.Drawing.Color.White;
    this.uxRecentLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
    this.uxRecentLocation.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
    this.uxRecentLocation.Location = new System.Drawing.Point(0, 210);
    this.uxRecentLocation.Name = "uxRecentLocation";
    this.uxRecentLocation.Size = new System.Drawing.Size(19, 32);
    this.uxRecentLocation.TabIndex = 20;
    this.uxRecentLocation.Visible = false;
    this.uxRecentLocation.SelectedIndexChanged += new System.EventHandler(this.uxRecentLocation_SelectedIndexChanged);
    // 
    // uxShowBrowser
    // 
    this.uxShowBrowser.Image = ((System.Drawing.Image)(resources.GetObject("uxShowBrowser.Image")));
    this.uxShowBrowser.Location = new System.Drawing.Point(217, 111);
    this.uxShowBrowser.Name = "uxShowBrowser";
    this.uxShowBrowser.Size = new System.Drawing.Size(100, 100);
    this.uxShowBrowser.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    this.uxShowBrowser.Click += new System.EventHandler(this.uxShowBrowser_Click);
    // 
    // uxSearch
    // 
    this.uxSearch.Image = ((System.Drawing.Image)(resources.GetObject("uxSearch.Image")));
    this.uxSearch.Location = new System.Drawing.Point(5, 110);
    this.uxSearch.Name = "uxSearch";
    this.uxSearch.Size = new System.Drawing.Size(100, 100);
    this.uxSearch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    this.uxSearch.Click += new System.EventHandler(this.uxSearch_Click);
    // 
    // uxDownLoadMapFromServer
    // 
    this.uxDownLoadMapFromServer.Image = ((System.Drawing.Image)(resources.GetObject("uxDownLoadMapFromServer.Image")));
    this.uxDownLoadMapFromServer.Location = new System.Drawing.Point(217, 5);
    this.uxDownLoadMapFromServer.Name = "uxDownLoadMapFromServer";
    this.uxDownLoadMapFromServer.Size = new System.Drawing.Size(100, 100);
    this.uxDownLoadMapFromServer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    this.uxDownLoadMapFromServer.Click += new System.EventHandler(this.uxDownLoadMapFromServer_Click);
    // 
    // FindAndRoutingMenu
    // 
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
    this.ClientSize = new System.Drawing.Size(320, 240);
    this.ControlBox = false;
    this.Controls.Add(this.uxProgressBar);
    this.Controls.Add(this.uxDownLoadMapFromServer);
    this.Controls.Add(this.uxSearch);
    this.Controls.Add(this.uxMoreButton);
    this.Controls.Add(this.uxGooglePoi);
    this.Controls.Add(this.uxLessButton);
    this.Controls.Add(this.uxRecentLocation);
    this.Controls.Add(this.uxShowBrowser);
    this.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
    this.Location = new System.Drawing.Point(0, 0);
    this.MinimizeBox = false;
    this.Name = "FindAndRoutingMenu";
    this.Text = "POIMenu";
    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
    this.Deactivate += new System.EventHandler(this.FindAndRoutingMenu_Deactivate);
    this.Load += new System.EventHandler(this.FindAndRoutingMenu_Load);
    this.Activated += new System.EventHandler(this.FindAndRoutingMenu_Activated);
    this.Resize += new System.EventHandler(this.FindAndRoutingMenu_Resize);
    this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindAndRoutingMenu_KeyDown);
    this.ResumeLayout(false);

}
#endregion
#endregion

        /// <summary>
        /// Finally our Instance !!
        /// </summary>
        public static FindAndRoutingMenu Instance
        {
            // Creates the form on first access and returns the same object afterwards, so the
            // recent-location list and the last action persist between uses.
            get {
                if (instance == null)
                    instance = new FindAndRoutingMenu();
                return instance;
                }
        }



        /// <summary>
        /// The Action determined after using this menu
        /// </summary>
        public ActionEnum Action
        {
            // Read-only view of the public action field.
            get { return action; }
        }

        public FindAndRoutingMenu()
        {
            InitializeComponent();

            // The six picture-box buttons are registered before ApplyScaling so that they keep
            // their aspect ratio when the 320x240 design is scaled to the screen.
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxLessButton);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxMoreButton);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxSearch);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxGooglePoi);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxShowBrowser);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxDownLoadMapFromServer);
            PhoneScreenResolution.Instance.ApplyScaling(this, false);

            // Read placemarks and add them to combo
            string[] placemarks = GpsMapLoader.Instance.ReadPlacemarks();
            // A null array means nothing to load. Entries are trimmed, and null, blank and
            // repeated entries are skipped while the stored order is kept, so [" Home ", "Home",
            // ""] yields the single item "Home".
            if (placemarks != null)
            {
                uxRecentLocation.Items.Clear();
                foreach (string placemark in placemarks)
                {
                    if (placemark != null)
                    {
                        string p = placemark.Trim();
                        if (p.Length > 0 && !uxRecentLocation.Items.Contains(p))
                            uxRecentLocation.Items.Add(p);
                    }
                }
            }

        }


        private void uxMoreButton_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("Not yet implemented");
        }

        private void uxLoadTrackPictureBox_Click(object sender, System.EventArgs e)
        {
            action = ActionEnum.LoadMapRequest;
            Close();
        }

        private void uxClearTrackPictureBox_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Back button: closes with NoAction so the caller changes nothing.
        /// </summary>
        private void uxLessButton_Click(object sender, System.EventArgs e)
        {
            action = ActionEnum.NoAction;
            Close();
        }

        /// <summary>
        /// This function is called by the GpsTracker when it creates a new track
        /// Display Progress
        /// </summary>
        public void ProgressHandler(object sender, int progress)
        {
            // Only values from 1 to 99 are applied; 0 and 100 are ignored, and CalculateRoute
            // resets the bar to 0 itself before filling the track.
            if (progress > 0 && progress < 100)
                uxProgressBar.Value = progress;
        }

        ///////////////////////////////////////////////////////////////////////
        // Read & write place marks                                          //
        ///////////////////////////////////////////////////////////////////////
        #region Place marks

        private void StorePlaceMarks(string recentLocationDescription)                              
        {
            // Fill combobox
            if (recentLocationDescription.Length > 0)
            {
                // The trimmed text is removed and reinserted at index 0, which moves a repeat to
                // the top. For example, items [A, B, C] and input "B " give [B, A, C]. An empty
                // description skips this step, but the list is still written.
                if (uxRecentLocation.Items.Contains(recentLocationDescription.Trim()))
                    uxRecentLocation.Items.Remove(recentLocationDescription.Trim());
                if (uxRecentLocation.Items.Count == 0)
                    uxRecentLocation.Items.Add(recentLocationDescription.Trim());
                else uxRecentLocation.Items.Insert(0, recentLocationDescription.Trim());
            }

            // Store placemarks
            int nrOfMarks = uxRecentLocation.Items.Count;
            // At most the first 100 entries, which are the most recent, are written; the combo
            // itself can hold more.
            if (nrOfMarks > 100) nrOfMarks = 100;
            string[] placemarkArray = new string[nrOfMarks];
            for (int i = 0; i < nrOfMarks; i++)
                placemarkArray[i] = uxRecentLocation.Items[i].ToString();
            GpsMapLoader.Instance.WritePlacemarks(placemarkArray);
        }

        #endregion

        /// <summary>
        /// Take the route details and let the GpsTracker handle it
        /// </summary>
        private void uxGooglePoi_Click(object sender, System.EventArgs e)
        {
            // The user is asked only when the tracker already holds positions; answering No keeps
            // them, and the new route is appended.
            bool deleteCurrentRoute = false;

            if (GpsTracker.Instance.Count != 0)
            {
                YesNoForm yesNoForm = new YesNoForm();
                yesNoForm.Question = "Do you want to delete the current route ? No means that you will append the new route to the current one.";
                yesNoForm.ShowDialog();
                deleteCurrentRoute = (yesNoForm.Result == DialogResult.Yes);
            }

            double latOrig = 0;
            double lngOrig = 0;   
            double latDest = 0;
            double lngDest = 0;
            GpsMapLoader gpsMapLoader = GpsMapLoader.Instance;

            // Retrieve origin
            SelectLocationForm locationForm = new SelectLocationForm("Start");
            locationForm.ShowDialog();
            // The destination coordinates start as the GpsMapLoader position read right after the
            // start dialog; only the CurrentLocation destination case uses them unchanged.
            latDest = gpsMapLoader.Latitude;
            lngDest = gpsMapLoader.Longitude;
            // An AutoZoom of 0 is replaced by 5 before routing.
            if (GpsMapLoader.Instance.AutoZoom == 0)
                GpsMapLoader.Instance.AutoZoom = 5;
            string placeMark;
            string placemark;
            string locationText;
            NewLocationForm newLocationForm;
            Cursor currentCursor;
            DropDownListForm dropDownListForm;
            Cursor oldCursor;
            NewLocationForm newLocationForm2;
            Cursor oldCursor2;
            DropDownListForm dropDownListForm2;
            Cursor oldCursor3;
            string placeMark2;
            // Each origin case sets latOrig/lngOrig and stores a description in the recent list;
            // OnlinePOI and unknown types only show a message and leave the origin at 0,0.
            switch (locationForm.LocationType)
            {
                case SelectLocationForm.LocationTypeEnum.MyFavorite:
                    // FindFavorite shows the POI manager and returns its name; the coordinates are
                    // then read from GpsMapLoader.
                    string favoriteLocationName = FindFavorite();
                    latOrig = gpsMapLoader.Latitude;
                    lngOrig = gpsMapLoader.Longitude;
                    placeMark = FindLocationDescriptionFromLatLng(favoriteLocationName, gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    StorePlaceMarks(placeMark);
                    break;

                case SelectLocationForm.LocationTypeEnum.Home:
                    latOrig = gpsMapLoader.HomeLatitude;
                    lngOrig = gpsMapLoader.HomeLongitude;
                    placemark = FindLocationDescriptionFromLatLng("Home", latOrig, lngOrig);
                    StorePlaceMarks(placemark);
                    break;

                // A typed address is added to the list, geocoded, and stored; the origin is then
                // read from GpsMapLoader, whether or not the lookup succeeded.
                case SelectLocationForm.LocationTypeEnum.New:
                    newLocationForm = new NewLocationForm();
                    newLocationForm.ShowDialog();
                    uxRecentLocation.Text = newLocationForm.SelectedText;
                    if (!uxRecentLocation.Items.Contains(uxRecentLocation.Text)) uxRecentLocation.Items.Add(uxRecentLocation.Text);
                    uxRecentLocation.Text = newLocationForm.SelectedText;
                    currentCursor = Cursor.Current;
                    // The wait cursor covers the lookup; any exception is swallowed, and the
                    // cursor is restored afterwards in both cases.
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        FindLatLngFromLocationDescription(uxRecentLocation.Text);
                        StorePlaceMarks(uxRecentLocation.Text);
                    }
                    catch
                    { }
                    Cursor.Current = currentCursor;
                    latOrig = gpsMapLoader.Latitude;
                    lngOrig = gpsMapLoader.Longitude;
                    break;

                case SelectLocationForm.LocationTypeEnum.OnlinePOI:
                    MessageBox.Show("Not yet supported");
                    break;

                // The recent list is copied into the picker in its stored order, with the most
                // recent first, and the choice is resolved like a new address.
                case SelectLocationForm.LocationTypeEnum.Recent:
                    dropDownListForm = new DropDownListForm();
                    for (int i = 0; i < uxRecentLocation.Items.Count; i++)
                        dropDownListForm.Add(uxRecentLocation.Items[i].ToString());
                    dropDownListForm.ShowDialog();
                    uxRecentLocation.Text = dropDownListForm.SelectedText;
                    oldCursor = Cursor.Current;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        FindLatLngFromLocationDescription(uxRecentLocation.Text);
                        StorePlaceMarks(uxRecentLocation.Text);
                    }
                    catch
                    { }
                    Cursor.Current = oldCursor;
                    latOrig = gpsMapLoader.Latitude;
                    lngOrig = gpsMapLoader.Longitude;
                    break;

                // An empty name makes the stored description begin with the reverse-geocoded
                // address.
                case SelectLocationForm.LocationTypeEnum.CurrentLocation:
                    latOrig = gpsMapLoader.Latitude;
                    lngOrig = gpsMapLoader.Longitude;
                    placeMark = FindLocationDescriptionFromLatLng("", gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    StorePlaceMarks(placeMark);
                    break;
                default:
                    MessageBox.Show("Not yet supported");
                    break;
            }
            
            // Retrieve destination
            locationForm = new SelectLocationForm("Destination");
            locationForm.ShowDialog();
            // Each destination case that resolves a place calls CalculateRoute, recentres GpsInfo
            // on the origin, sets Route and closes; OnlinePOI and unknown types only show a
            // message and leave the form open.
            switch (locationForm.LocationType)
            {
                case SelectLocationForm.LocationTypeEnum.MyFavorite:
                    string favoriteLocationName = FindFavorite();

                    latDest = gpsMapLoader.Latitude;
                    lngDest = gpsMapLoader.Longitude;
                    locationText = FindLocationDescriptionFromLatLng(favoriteLocationName, gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    StorePlaceMarks(locationText);
                    CalculateRoute(latOrig, lngOrig, latDest, lngDest, deleteCurrentRoute);
                    GpsInfo.Instance.SetLatLon(latOrig, lngOrig);
                    // CalculateRoute returns with action set to GotoPosition; this line makes the
                    // final result Route.
                    action = ActionEnum.Route;
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.Home:
                    latDest = gpsMapLoader.HomeLatitude;
                    lngDest = gpsMapLoader.HomeLongitude;
                    placeMark2 = FindLocationDescriptionFromLatLng("Home", latDest, lngDest);
                    StorePlaceMarks(placeMark2);
                    CalculateRoute(latOrig, lngOrig, latDest, lngDest, deleteCurrentRoute);
                    GpsInfo.Instance.SetLatLon(latOrig, lngOrig);
                    action = ActionEnum.Route;
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.New:
                    newLocationForm2 = new NewLocationForm();
                    newLocationForm2.ShowDialog();
                    uxRecentLocation.Text = newLocationForm2.SelectedText;
                    if (!uxRecentLocation.Items.Contains(uxRecentLocation.Text)) uxRecentLocation.Items.Add(uxRecentLocation.Text);
                    oldCursor2 = Cursor.Current;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        FindLatLngFromLocationDescription(uxRecentLocation.Text);
                        StorePlaceMarks(uxRecentLocation.Text);
                    }
                    catch
                    { }
                    Cursor.Current = oldCursor2;
                    latDest = gpsMapLoader.Latitude;
                    lngDest = gpsMapLoader.Longitude;
                    CalculateRoute(latOrig, lngOrig, latDest, lngDest, deleteCurrentRoute);
                    GpsInfo.Instance.SetLatLon(latOrig, lngOrig);
                    action = ActionEnum.Route;
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.OnlinePOI:
                    MessageBox.Show("Not yet supported");
                    break;

                case SelectLocationForm.LocationTypeEnum.Recent:
                    dropDownListForm2 = new DropDownListForm();
                    for (int i = 0; i < uxRecentLocation.Items.Count; i++)
                        dropDownListForm2.Add(uxRecentLocation.Items[i].ToString());   
                    dropDownListForm2.ShowDialog();
                    uxRecentLocation.Text = dropDownListForm2.SelectedText;
                    oldCursor3 = Cursor.Current;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        FindLatLngFromLocationDescription(uxRecentLocation.Text);
                        StorePlaceMarks(uxRecentLocation.Text);
                    }
                    catch
                    { }
                    Cursor.Current = oldCursor3;
                    latDest = gpsMapLoader.Latitude;
                    lngDest = gpsMapLoader.Longitude;
                    CalculateRoute(latOrig, lngOrig, latDest, lngDest, deleteCurrentRoute);
                    GpsInfo.Instance.SetLatLon(latOrig, lngOrig);
                    action = ActionEnum.Route;
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.CurrentLocation:
                    // The destination here is the position captured after the start dialog; the
                    // description stored is made from the GpsMapLoader position after routing.
                    CalculateRoute(latOrig, lngOrig, latDest, lngDest, deleteCurrentRoute);
                    GpsInfo.Instance.SetLatLon(latOrig, lngOrig);
                    string placemarkDesc = FindLocationDescriptionFromLatLng("", gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    StorePlaceMarks(placemarkDesc);
                    action = ActionEnum.Route;
                    Close();
                    break;

                default:
                    MessageBox.Show("Not yet supported");
                    break;
            }
        }

        /// <summary>
        /// Builds a route with GpsTracker while the progress bar shows its progress. It then adds
        /// extra track points so that consecutive points are about 100 m apart or closer, and
        /// attaches the route descriptions. Errors are reported in a message box rather than
        /// thrown.
        /// </summary>
        public void CalculateRoute(double latOrig, double lngOrig, double latDest, double lngDest, bool deleteCurrentRoute)
        {
            // The cursor is restored after the try/catch, so it comes back on success and on
            // failure.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Lets the wait cursor and progress bar paint before the blocking tracker call.
                Application.DoEvents();
                uxProgressBar.Visible = true;

                // Set the clean method and progress meter
                GpsTracker.Instance.Progress += new GpsTracker.ProgressDelegate(ProgressHandler);

                // Clear also empties the saved routes, so it comes before the new one is recorded
                if (deleteCurrentRoute)
                    GpsTracker.Instance.Clear();

                // Call tracker engine
                TalbeTo.GMapCF.GoogleMaps.BaseRouteDescriptions baseRouteDescriptions;
                bool isWaitrouteDownload = false;
                // The tracker takes longitude before latitude for each endpoint.
                System.Collections.Generic.List<TalbeTo.GMapCF.PointLatLng> points = GpsTracker.Instance.CreateNewTrackBetweenOrigAndDest(lngOrig, latOrig, lngDest, latDest, out baseRouteDescriptions, GpsMapLoader.Instance.UseCache, out isWaitrouteDownload, deleteCurrentRoute);

                // Remove the handler, dispose is done in the form
                GpsTracker.Instance.Progress -= new GpsTracker.ProgressDelegate(ProgressHandler);

                // On an unregistered device the soft input panel is shown while routing.
                if (DeviceId.RegistrationCorrect == false)
                {
                    uxInputPanel.Enabled = true;
                    Application.DoEvents();
                }
                
                // Check if there was an route
                if (points == null || points.Count <= 1)
                {
                    uxInputPanel.Enabled = false;
                    uxProgressBar.Visible = false;
                    MessageBox.Show("Sorry, No route found.", "Navigate route",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    // Fill own track
                    uxProgressBar.Visible = true;

                    GpsTracker gpsTracker = GpsTracker.Instance;

                    // The route descriptions are added to the tracker before its positions;
                    // CombineTrackWithDescriptions merges them after the last point.
                    gpsTracker.routeDescriptions.Add(baseRouteDescriptions);

                    long nrOfPositions = points.Count;
                    long progress = 0;
                    uxProgressBar.Value = 0;

                    // -1000 is outside any valid longitude and marks that no previous point
                    // exists, so the first point is added without filling.
                    double lastLng = -1000;
                    double lastLat = -1000;

                    // Progress is computed with long integer division, so with 50 points the 26th
                    // point (progress 25) shows 50.
                    foreach (TalbeTo.GMapCF.PointLatLng point in points)
                    {
                        // Set the progress bar
                        uxProgressBar.Value = (int)(100 * progress / nrOfPositions);
                        progress ++;

                        // Fill in extra points if needed
                        if (lastLng != -1000 && lastLat != 1000)
                        {
                            double distanceBetweenPoints = GpsUtils.CalcDistance(point.Lng, point.Lat, lastLng, lastLat);
                            double minimalDistance = 100.0; // m

                            // Fill-in count comes from the distance: 350 m gives 3, so points at
                            // 1/3 and 2/3 of the way are added before the end point, leaving
                            // segments of about 117 m. Under 200 m gives at most 1, and no points
                            // are added.
                            int nrOfPositionsNeeded = (int)(distanceBetweenPoints / minimalDistance);
                            for (int index = 1; index < nrOfPositionsNeeded; index ++)
                            {
                                double lng = (index * (point.Lng - lastLng)) / nrOfPositionsNeeded + lastLng;
                                double lat = (index * (point.Lat - lastLat)) / nrOfPositionsNeeded + lastLat;
                                gpsTracker.AddGpsPosAlways(lng, lat, false);
                            }
                        }

                        // Add new position
                        gpsTracker.AddGpsPosAlways(point.Lng, point.Lat, false);

                        lastLng = point.Lng;
                        lastLat = point.Lat;
                    }
                    // The track length is recalculated only after every point is added.
                    gpsTracker.RecalcTrackLength();
                    gpsTracker.CombineTrackWithDescriptions();

                    // Ready
                    action = ActionEnum.Route;
                    uxProgressBar.Visible = false;
                    // On an unregistered device the timer is started and the method then blocks
                    // for at least 120 seconds before returning.
                    if (DeviceId.RegistrationCorrect == false)
                    {
                        uxWebBrowsingTimeout.Interval = 5 * 60 * 1000; // Milliseconds
                        uxWebBrowsingTimeout.Enabled = true;

                        // We never know how many seconds have passed, check if 60 (120) seconds are passed
                        int nrOfSecondForAd = 120;
                        System.DateTime start = DateTime.UtcNow;
                        DateTime stop;
                        TimeSpan ts;
                        // Elapsed time is measured with UtcNow because the sleep does not
                        // guarantee how long each pass takes; DoEvents keeps the UI responding
                        // during the wait.
                        do
                        {
                            Application.DoEvents();
                            Thread.Sleep(500);
                            stop = DateTime.UtcNow;
                            ts = stop.Subtract(start);
                        }
                        while ((ts.TotalSeconds < nrOfSecondForAd));
                    }
                }

                // Runs after both the found and the not-found branch: the map stops following the
                // GPS, GpsInfo centres on the origin, and action becomes GotoPosition.
                GpsMapLoader gpsMapLoader = GpsMapLoader.Instance;
                gpsMapLoader.GotoCurPosition = false;
                
                GpsInfo.Instance.SetLatLon(latOrig, lngOrig);
                action = ActionEnum.GotoPosition;
                
            }
            catch (Exception ex)
            {
                // The handler is removed and the bar hidden here too when the request fails.
                GpsTracker.Instance.Progress -= new GpsTracker.ProgressDelegate(ProgressHandler);
                uxProgressBar.Visible = false;
                // The exception message is used as the box caption.
                MessageBox.Show("Service currently unavailable. Try again some time later.", ex.Message);
            }
            Cursor.Current = oldCursor;

        }

        /// <summary>
        /// Find the LatLong based on the description
        /// The description has 2 purposes:
        /// to show the address in the combobox and
        /// to get the coordinates when calculating route
        /// </summary>
        /// <param name="locationDescription">TheLocationDescription</param>
        public void FindLatLngFromLocationDescription(string locationDescription)
        {
            // The outer try catches failures outside the two inner lookups and reports them.
            try
            {
                TalbeTo.GMapCF.GoogleMaps gc = new TalbeTo.GMapCF.GoogleMaps();
                gc.Cache.CacheLocation = GpsMapLoader.Instance.CachePath;
                // The point stays Empty unless one of the two paths fills it, and Empty is what
                // signals not found below.
                TalbeTo.GMapCF.PointLatLng point = TalbeTo.GMapCF.PointLatLng.Empty;

                // First try to find hidden lat and lng
                if (locationDescription.Contains("[lat]='") && locationDescription.Contains("[lng]='"))
                {
                    // The offset 7 is the length of "[lat]='", so the value runs up to the next
                    // quote: "'Home', x, [lat]='52.1', [lng]='4.3'" gives "52.1".
                    int startIndex = locationDescription.IndexOf("[lat]='");
                    int endIndex = locationDescription.IndexOf("'", startIndex + 7);
                    string latS = locationDescription.Substring(startIndex + 7, endIndex - (startIndex+7));
                    
                    startIndex = locationDescription.IndexOf("[lng]='");
                    endIndex = locationDescription.IndexOf("'", startIndex + 7);
                    string lngS = locationDescription.Substring(startIndex + 7, endIndex - (startIndex + 7));
                    
                    // Convert double
                    try
                    {
                        // The invariant culture matches how FindLocationDescriptionFromLatLng
                        // writes the numbers; a parse failure is swallowed and may leave the point
                        // partly filled.
                        point.Lat = System.Double.Parse(latS, System.Globalization.CultureInfo.InvariantCulture);
                        point.Lng = System.Double.Parse(lngS, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    { }
                }
                else
                {
                    // No hidden lat lng are available, so 'translate' address into lat and lng
                    string address = gc.MakeGeocoderUrl(locationDescription);
                    try
                    {
                        // Any failure of the geocoding lookup is swallowed and leaves the point
                        // Empty.
                        point = gc.GetLatLngFromGeocoderUrl(address, true).Value;
                    }
                    catch
                    { }
                }

                // Did we found anything ?
                if (point == TalbeTo.GMapCF.PointLatLng.Empty)
                {
                    // On not found, GpsInfo and action are left unchanged, so callers reading
                    // GpsMapLoader afterwards get whatever position it already held.
                    MessageBox.Show("Sorry, Location not found.", "Navigate route",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    GpsMapLoader gpsMapLoader = GpsMapLoader.Instance;
                    gpsMapLoader.GotoCurPosition = false;
                    
                    // On success, the found point becomes the GpsInfo position, the map is told
                    // not to follow the GPS, and the text is added to the list if it is missing.
                    GpsInfo.Instance.SetLatLon(point.Lat, point.Lng);

                    action = ActionEnum.GotoPosition;
                    if (uxRecentLocation.Items.Contains(uxRecentLocation.Text) == false) 
                        uxRecentLocation.Items.Add(uxRecentLocation.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Service currently unavailable. Try again some time later.", ex.Message);
                // After a service failure the soft input panel is shown so the user can enter text
                // again.
                uxInputPanel.Enabled = true;
            }
        }


        /// <summary>
        /// This function is called after choosing coordinates on the map
        /// We add the coordinates in a hidden way to the descrption.
        /// The infowindow on the map is showing it this way, but then without the hidden part
        /// We store it in this 'semi' way to be able to re-calculate the exact coordinates again
        /// </summary>
        /// <param name="poiName">The name used in the favorite list</param>
        /// <param name="lat">Latitude to which we need to find the address</param>
        /// <param name="lng">Longitude (idem)</param>
        /// <returns>The description for this address</returns>
        public string FindLocationDescriptionFromLatLng(string poiName, double lat, double lng)
        {
            // Anything that fails before the coordinates are appended is swallowed, and the
            // partial or empty string is returned; a failed reverse lookup therefore returns "".
            string rs = "";
            TalbeTo.GMapCF.GoogleMaps gc = new TalbeTo.GMapCF.GoogleMaps();
            gc.Cache.CacheLocation = GpsMapLoader.Instance.CachePath;
            TalbeTo.GMapCF.PointLatLng point = TalbeTo.GMapCF.PointLatLng.Empty;
            point.Lat = lat;
            point.Lng = lng;

            try
            {
                // Get address based on 'reverse geocoding' (translate lat/lng into address)
                string url = gc.MakeReverseGeocoderUrl(point, "us");
                TalbeTo.GMapCF.Placemark pl = gc.GetPlacemarkFromReverseGeocoderUrl(url, true);

                // Strip the double quotes, otherwise the combobox handling goes wrong
                if (pl != null)
                {
                    for (int i = 0; i < pl.Address.Length; i++)
                    {
                        // Only characters with a code below 256 are kept, and double quotes are
                        // dropped. An address of "Main "A" St" becomes Main A St.
                        if (pl.Address[i] < 256 && pl.Address[i] != '"')    // Only characters below 256 ...
                            rs = rs + pl.Address[i];
                    }
                }

                // Add favorite name
                if (poiName.Length > 0)
                    rs = "'" + poiName + "', " + rs;

                // Only add the comma's when needed
                if (rs.Length > 0)
                    rs += ", ";

                // Now add the lat, lng unvisible
                rs = rs + "[lat]='" + lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "', ";
                // The full result then looks like 'Home', Main St 1, [lat]='52.1', [lng]='4.3'.
                // Without a name or an address it is just [lat]='52.1', [lng]='4.3'.
                rs = rs + "[lng]='" + lng.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'";
                
                // Double comma's are not accepted because we use these as delimiters
                rs = rs.Replace(",,", ",");                
            }
            catch{}

            return rs;
        }

        private void FindAndRoutingMenu_Load(object sender, System.EventArgs e)
        {
        }

        private void uxQwertyKeyBoard_BackSpace(object sender)
        {
            if (uxRecentLocation.Text.Length > 0)
                uxRecentLocation.Text = uxRecentLocation.Text.Remove(uxRecentLocation.Text.Length - 1, 1);
        }

        private void uxQwertyKeyBoard_KeyPressed(object sender, string key)
        {
            uxRecentLocation.Text += key;
        }

        private void IncreasePictureBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Paired with DecreasePictureBox on MouseDown/MouseUp of the back and route buttons:
            // the box grows by 6 and shifts by 3, so it stays centred. For example, 100x100 at
            // (5,3) becomes 106x106 at (2,0), and the mouse-up reverses this.
            PictureBox pictureBox = (PictureBox)sender;
            try
            {
                pictureBox.Left -= 3;
                pictureBox.Top -= 3;
                pictureBox.Width += 6;
                pictureBox.Height += 6;
            }
            catch {}
        }

        private void DecreasePictureBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Exact inverse of IncreasePictureBox; the size only returns to the original if both
            // events arrive for the same box.
            PictureBox pictureBox = (PictureBox)sender;
            try
            {
                pictureBox.Left += 3;
                pictureBox.Top += 3;
                pictureBox.Width -= 6;
                pictureBox.Height -= 6;
            }
            catch {}
        }

        private void uxMoreButton_Click_1(object sender, System.EventArgs e)
        {
            // Any close of the map-type dialog leads to LoadMapRequest, so the caller reloads the
            // map.
            SelectMapType selectMapType = new SelectMapType();
            selectMapType.ShowDialog();
            selectMapType = null;
            GC.Collect();
            action = ActionEnum.LoadMapRequest;
            Close();
        }

        private void uxClear_Click(object sender, System.EventArgs e)
        {

        }

        private void uxWebBrowser_Navigated(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {

        }

        private void uxWebBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {

        }

        private void uxContinueUsingTalbeTo_Click(object sender, System.EventArgs e)
        {
            uxInputPanel.Enabled = false;
        }

        private void FindAndRoutingMenu_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void uxQwertyKeyBoard_OpenBrowser(object sender)
        {
        }

        private void FindAndRoutingMenu_Deactivate(object sender, System.EventArgs e)
        {
            // The form drops to Normal when it loses focus and is maximised again when it is
            // activated.
            WindowState = FormWindowState.Normal;
        }

        private void FindAndRoutingMenu_Activated(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
        }

        private void uxRecentLocation_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void uxQwertyKeyBoard_Click(object sender, System.EventArgs e)
        {

        }

        private void uxClearFrom_Click(object sender, System.EventArgs e)
        {

        }

        // Needed for the resizing by the PhoneScreenResolution
        private void FindAndRoutingMenu_Resize(object sender, System.EventArgs e)
        {
            // Rescales the layout whenever the form size changes, including the change made by the
            // Activated and Deactivate handlers.
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }

        /// <summary>
        /// Show a site which we use for advertising,possible also to share news with our users
        /// </summary>
        private void uxShowBrowser_Click(object sender, System.EventArgs e)
        {
            // Opens the advertising page through Network.OpenPIE and leaves the form open.
            Network.OpenPIE("http://www.navportal.example/AdPage.php");
        }

        private string FindFavorite()
        {
            // The shared ManagePoi dialog is shown modally with this form as owner; only its
            // PoiName is returned, and callers read the coordinates from GpsMapLoader.
            ManagePoi manager = ManagePoi.Instance;
            manager.Owner = this;
            manager.ShowDialog();
            return manager.PoiName;
        }

        /// <summary>
        /// Search: resolves one place, moves the map there with GotoPosition and closes; OnlinePOI
        /// and unknown types only show a message.
        /// </summary>
        private void uxSearch_Click(object sender, System.EventArgs e)
        {
            SelectLocationForm form = new SelectLocationForm("Search location");
            GpsMapLoader gpsMapLoader = GpsMapLoader.Instance;
            
            form.ShowDialog();
            switch (form.LocationType)
            {
                case SelectLocationForm.LocationTypeEnum.MyFavorite:
                    string favoriteLocationName = FindFavorite();

                    GpsInfo.Instance.SetLatLon(gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    gpsMapLoader.GotoCurPosition = false;
                    string placemarkDesc = FindLocationDescriptionFromLatLng(favoriteLocationName, gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    StorePlaceMarks(placemarkDesc);
                    action = ActionEnum.GotoPosition;
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.Home:
                    GpsInfo.Instance.SetLatLon(gpsMapLoader.HomeLatitude, gpsMapLoader.HomeLongitude);
                    gpsMapLoader.GotoCurPosition = false;
                    action = ActionEnum.GotoPosition;
                    string placemarkDesc2 = FindLocationDescriptionFromLatLng("Home", gpsMapLoader.HomeLatitude, gpsMapLoader.HomeLongitude);
                    StorePlaceMarks(placemarkDesc2);
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.New:
                    NewLocationForm newLocationForm = new NewLocationForm();
                    newLocationForm.ShowDialog();
                    uxRecentLocation.Text = newLocationForm.SelectedText;
                    if (!uxRecentLocation.Items.Contains(uxRecentLocation.Text))
                        uxRecentLocation.Items.Add(uxRecentLocation.Text);
                    // No wait cursor or outer catch is used here;
                    // FindLatLngFromLocationDescription reports its own failures, and the form
                    // still closes with GotoPosition.
                    FindLatLngFromLocationDescription(uxRecentLocation.Text);
                    StorePlaceMarks(uxRecentLocation.Text);
                    gpsMapLoader.GotoCurPosition = false;
                    action = ActionEnum.GotoPosition;
                    Close();
                    break;

                case SelectLocationForm.LocationTypeEnum.OnlinePOI:
                    MessageBox.Show("Not yet supported");
                    break;

                case SelectLocationForm.LocationTypeEnum.Recent:
                    // The text is cleared before the picker is shown, so nothing from an earlier
                    // search remains in it.
                    uxRecentLocation.Text = "";
                    DropDownListForm dropDownListForm = new DropDownListForm();
                    for (int i = 0; i < uxRecentLocation.Items.Count; i++)
                        dropDownListForm.Add(uxRecentLocation.Items[i].ToString());
                    dropDownListForm.ShowDialog();
                    uxRecentLocation.Text = dropDownListForm.SelectedText;
                    FindLatLngFromLocationDescription(uxRecentLocation.Text);
                    StorePlaceMarks(uxRecentLocation.Text);
                    action = ActionEnum.GotoPosition;
                    Close();
                    break;
                
                case SelectLocationForm.LocationTypeEnum.CurrentLocation:
                    // The current position is stored as a recent place; GpsInfo is not changed, so
                    // the map goes to where it already points.
                    string placemark = FindLocationDescriptionFromLatLng("", gpsMapLoader.Latitude, gpsMapLoader.Longitude);
                    StorePlaceMarks(placemark);
                    action = ActionEnum.GotoPosition;
                    Close();
                    break;
                default:
                    MessageBox.Show("Not yet supported");
                    break;
            }
        }

       

        /// <summary>
        /// User can download maps from our site based one some screen size
        /// If POI files are available also these files are downloaded
        /// </summary>
        private void uxDownLoadMapFromServer_Click(object sender, System.EventArgs e)
        {
            // Fetches an XML catalogue in which each root child is a device with a name attribute.
            // Each device holds maps with mapName and mapPath attributes, and each map's children
            // hold file names as text. The user picks a device and then a map, and the map's files
            // go to the download window.
            try
            {
                bool networkSuccessful;

                Cursor.Current = Cursors.WaitCursor;
                string responseString = Network.DoWebRequest(new Uri("http://www.navportal.example/MapFiles.php"), out networkSuccessful);
                // The default cursor is restored as soon as the request returns, before the
                // parsing and the dialogs.
                Cursor.Current = Cursors.Default;

                if (networkSuccessful)
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.LoadXml(responseString);

                    // Find devices to choose from
                    System.Xml.XmlElement root = doc.DocumentElement;
                    string deviceSelected = "";

                    DropDownListForm deviceDropDownListForm = new DropDownListForm();
                    foreach (System.Xml.XmlElement device in root)
                    {
                        string deviceName = device.GetAttribute("name");
                        deviceDropDownListForm.Add(deviceName);
                    }
                    deviceDropDownListForm.ShowDialog();
                    deviceSelected = deviceDropDownListForm.SelectedText;
                    deviceDropDownListForm.Dispose();
                    deviceDropDownListForm = null;

                    // Select the node of the selected device
                    System.Xml.XmlElement deviceSelectedNode = null;
                    // The first device whose name equals the chosen text is used; if none matches,
                    // the node stays null and the map loop throws into the catch below.
                    foreach (System.Xml.XmlElement device in root)
                    {
                        string deviceName = device.GetAttribute("name");
                        if (deviceName == deviceSelected)
                        {
                            deviceSelectedNode = device;
                            break;
                        }
                    }

                    // Find maps to choose from
                    DropDownListForm mapDropDownListForm = new DropDownListForm();
                    foreach (System.Xml.XmlElement map in deviceSelectedNode)
                        mapDropDownListForm.Add(map.GetAttribute("mapName"));
                    mapDropDownListForm.ShowDialog();
                    string mapSelected = mapDropDownListForm.SelectedText;
                    mapDropDownListForm.Dispose();
                    mapDropDownListForm = null;

                    // Select the node of the selected map
                    System.Xml.XmlElement mapSelectedNode = null;
                    foreach (System.Xml.XmlElement map in deviceSelectedNode)
                    {
                        string mapName = map.GetAttribute("mapName");
                        if (mapName == mapSelected)
                        {
                            mapSelectedNode = map;
                            break;
                        }
                    }

                    // Now we have everything we need
                    // The download progress window needs the ip + path of the server
                    string mapPath = mapSelectedNode.GetAttribute("mapPath");

                    // And the list of filenames
                    System.Collections.ArrayList fileList = new System.Collections.ArrayList();
                    // The InnerText of every child of the chosen map element is collected as a
                    // file name, in document order.
                    foreach (System.Xml.XmlElement file in mapSelectedNode)
                    {
                        fileList.Add(file.InnerText);
                    }

                    // Show the progress window
                    MapDownloadProgressWindow window = new MapDownloadProgressWindow(mapPath, fileList);
                    window.ShowDialog();
                }
                else
                    MessageBox.Show("No network connection");
            }
            catch(Exception ex)
            {
                // XML parse errors, missing nodes and other failures are all reported with only
                // the exception message.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
