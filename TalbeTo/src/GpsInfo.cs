/*
 * Presents a map view, a control panel and a GPS status panel inside one form, and moves between
 * them by toggling visibility and z-order. The form is a lazily created singleton that shares the
 * GpsMapLoader and GpsReader singletons, and its position setters write through to the map loader
 * so both hold the same coordinates. GPS fixes arrive through NotifyGpsPosition, which stores
 * position, speed and heading, adds to the track unless simulating, and redraws at once only while
 * the update timer is off. NotifyGpsStatus paints up to twelve satellite signal bars straight onto
 * picture box device contexts. Every ShowMapPanel overload shows a wait cursor, raises the map
 * panel and calls UpdateMap only once the form is initialized.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using TalbeTo.GpsAssembly;
using TalbeTo.Utils;

using Microsoft.WindowsCE.Forms;

using System.Collections.Generic;

namespace TalbeTo {
  public partial class GpsInfo : System.Windows.Forms.Form
  {
    #region Member Variables
    private int numberOfShadowDepthToRemember = 2;
    private bool showMapRequestDone = false;
    private string gpsStatusText = "";
    private bool gpsSignalOk = false;
    /// <summary>
    /// Starting coordinates only; the constructor overwrites both with the map loader's current
    /// position.
    /// </summary>
    private double longitude = 139.76608;
    private double latitude = 35.68138;
    private float speed = 0f;
    private bool preCreateTrackHandlerInstalled = false;
    /// <summary>
    /// The map is a grid of nX by nY tiles, and centerX/centerY pick the middle cell: with 5 tiles
    /// the middle index is (5 - 1) / 2 = 2.
    /// </summary>
    private int nX = 5;
    private int nY = 5;
    private int centerX = 2;
    private int centerY = 2;
    /// <summary>
    /// One table per depth index 0 to 16; the constructor gives each a primary key on picName, so
    /// adding a second row with the same name throws.
    /// </summary>
    private DataTable[] imageNameTables = new DataTable[17];
    public GpsMapLoader mapLoader;
    private GpsReader gpsReader;
    private int prevDepth = 0;
    private GpsPoiManager poiManager;
    private GpsTrainLineManager trainLineManager;
    private Font poiFont = null;
    private Font scaleFont = null;
    private Font nextTurnDistanceFont = null;
    private Font trainFont = null;
    private Font nearbyTrainFont = null;
    private Font nextRouteInfoFont = null;
    private Font infoFont=null;
    private bool initialized = false;
    /// <summary>
    /// These arrays are sized 5 by 5 by hand, and the constructor loops over nX and nY, so raising
    /// nX or nY without resizing them gives an index out of range.
    /// </summary>
    private bool[,] picBoxVisible = new bool[5,5];
    private Image[,] picBox = new Image[5,5];
    /// <summary>
    /// The third dimension of 17 matches the 17 per-depth tables in imageNameTables.
    /// </summary>
    private Image[,,] picShadowBox = new Image[5, 5, 17];
    private string[,,] imageNameBox = new string[5, 5, 17];
    private GpsMapLoader.LatLongRectangle[,] lonLatRect = new GpsMapLoader.LatLongRectangle[5,5];
    private DateTime lastUpdateTime = DateTime.UtcNow;
    private DateTime lastZoomInZoomOutRequestTime = DateTime.UtcNow;
    private Bitmap noImage ;
    private int zoom = 2;
    private int oldZoom = 2;
    private IntPtr hMapDC = IntPtr.Zero;
    private IntPtr hMapBitmap = IntPtr.Zero;
    private IntPtr hLocationDC = IntPtr.Zero;
    private IntPtr hLocationBitmap = IntPtr.Zero;
    /// <summary>
    /// Pen width scales with screen width against a 320-pixel base, multiplied before the integer
    /// division: 480 wide gives 4*480/320 = 6, 240 wide gives 3.
    /// </summary>
    private Pen penRed = new Pen(Color.Red, (float) (4 * Screen.PrimaryScreen.Bounds.Width/320));
    private Pen penBlack = new Pen(Color.Black, (float) (4 * Screen.PrimaryScreen.Bounds.Width/320));
    private Pen penArrow = new Pen(Color.Black, (float) (4 * Screen.PrimaryScreen.Bounds.Width/320));
    /// <summary>
    /// This one pen keeps a fixed width of 4 and does not scale with the screen.
    /// </summary>
    private Pen penGreen = new Pen(Color.LightGreen, 4);
    private Pen penGreen2 = new Pen(Color.Green, (float) (4 * Screen.PrimaryScreen.Bounds.Width/320));
    private SolidBrush brushDot = new SolidBrush(Color.Red);
    private SolidBrush whiteBrush = new SolidBrush( Color.White );
    private SolidBrush infoBackgroundBrush = new SolidBrush( Color.LightBlue);
    private SolidBrush infoFontBrush = new SolidBrush(Color.Black);
    /// <summary>
    /// Defaults only; the constructor replaces both with PhoneScreenResolution's shadow size.
    /// </summary>
    private int shadowWidth = 320;
    private int shadowHeight = 240;
    private int hQuickInfoMenu = 20;
    private int wZoomIn = 20;
    private int hZoomIn = 20;
    private int wZoomOut = 20;
    private int hZoomOut = 20;
    private int wMakeCall = 20;
    private int hMakeCall = 20;
    private int wGpsMenu = 20;
    private int hGpsMenu = 20;
    private int wMinimize = 20;
    private int hMinimize = 20;
    private int wMenu = 20;
    private int hMenu = 20;
    private int xZoomIn=0;
    private int yZoomIn=0;
    private int xZoomOut=0;
    private int yZoomOut=0;
    private int xMakeCall=0;
    private int yMakeCall=0;
    private int xGpsMenu=0;
    private int yGpsMenu=0;
    private int xMinimize=0;
    private int yMinimize=0;
    private int xMenu=0;
    private int yMenu=0;
    private SolidBrush satUsed = new SolidBrush(Color.Green);
    private SolidBrush satNotUsed = new SolidBrush(Color.Red);
    private SolidBrush satBackGround = new SolidBrush(Color.Ivory);
    private string latOrigArg = "";
    private string lngOrigArg = "";
    private string latDestArg = "";
    private string lngDestArg = "";
    private ArrayList shadowDepths = new ArrayList();
    private ArrayList mapNamesAL = new ArrayList();
    private ArrayList baseDirsAL = new ArrayList();
    /// <summary>
    /// Names the screen areas a stylus action can hit; the three fields below record separately
    /// where a press went down, moved and came up.
    /// </summary>
    enum Buttons
    {
      NoButton,
      ButtonPanning,
      ButtonQuickMenu,
      ZoomIn,
      ZoomOut,
      MakeCall,
      GpsMenu,
      Minimize,
      Menu
    };

    private int mouseMoveStartX = 0;
    private int mouseMoveStartY = 0;
    private Buttons mouseDownButton = Buttons.NoButton;
    private Buttons mouseUpButton = Buttons.NoButton;
    private Buttons mouseMoveButton = Buttons.NoButton;
    private bool mouseMoveBusy = false;
    enum StartupLatLonEntryBox {None, CountryCity, Latitude, Longitude}
    private StartupLatLonEntryBox startupLatLonEntryBox;
    private DateTime prevMinMapRetry = DateTime.UtcNow;
    private double updateTime = 7.0;
    private bool skipPreCreateTrackHandler = false;
    private int nearRouteChangeDepth = 99;
    private int prevZoomLevel = -1;
    private bool mapPanelVisible = false;
    private string trackLenght = "";
    private int progress = 0;
    private bool updateAfterLostGps = false;
    private string lastUsedMapFile = "";
    private static bool drawBusy = false;
    private bool nearNextRouteChange = false;

    private Queue<double> angleQueue = new Queue<double>();
    private double prevLongitude = 0;
    private double prevLatitude = 0;

    public enum NavigationEnum {StraitOn, Left, Right, UTurn, Unknown, SharpLeft, SlightLeft, SlightRight, SharpRight, Roundabout1, Roundabout2, Roundabout3, Roundabout4, Roundabout5, Roundabout6, Roundabout7, Roundabout8, RoundaboutEmpty, None};
    private NavigationEnum navigationDirection = NavigationEnum.Unknown;

    private string distanceText = "";
    private bool updateOnActivation = false;
    private bool updateMapThreadRunning = false;
    private bool updateNeeded = false;
    private string lastNavigationText = "";
    private int speakStep = 1;
    /// <summary>
    /// Width is Width/240 in integer division, so a 320-wide screen gives 1 and a 480-wide screen
    /// gives 2.
    /// </summary>
    private Pen scalePen = new Pen(Color.DarkOrange, (float) (Screen.PrimaryScreen.Bounds.Width/240));
    private Brush scaleBrush = new System.Drawing.SolidBrush(Color.DarkBlue);
    private Brush scaleBackgroundBrush = new System.Drawing.SolidBrush(Color.White);
    private Brush distanceBackgroundBrush = new System.Drawing.SolidBrush(Color.LightYellow);
    private Brush distanceBrush = new System.Drawing.SolidBrush(Color.Black);
    private bool progressPanelVisible = false;
    private int progressPanelValue = 0;
    private int timeBeforeRerouteRequest = 15;
    private DateTime lastRouteDiscriptionUpdate = DateTime.UtcNow;
    private IntPtr pictureMapHandle = IntPtr.Zero;

    private bool reroutePictureBoxVisible = false;

    enum ZoomInZoomOutRequest {ZoomIn, ZoomOut, None}
    private ZoomInZoomOutRequest zoomRequest;

    DateTime lastCheckIfNearEnoughToRouteTime = DateTime.UtcNow;

    private int gpsInfoWidth; 
    private int gpsInfoHeight;

    private bool useSinglePixelResolution = true;

    private double distanceToNextRouteChange;
    private int navigationUpdateCnt = 0;
    private int previousDescriptionIndex = 0;
    private int lastAutoZoomLevel = -1;

    private System.Threading.Thread checkIfStillOnRouteThread;

    /// <summary>
    /// Gathers the inputs and results of rerouting into one object held by reRouteThreadVars; the
    /// route and destination lists start empty, while route and routeDescription stay null until
    /// assigned.
    /// </summary>
    class ReRouteThreadVars
    {
      public ArrayList gl            ;
      public ArrayList la            ;
      public ArrayList de            ;
      public int count          ;
      public int lastPointIndex ;
      public double lastLon     ;
      public double lastLat     ;
      public bool rv            ;
      public double nearestDist ;
      public List<GpsTracker.Route> routes = new List<GpsTracker.Route>();
      public List<double> destLat = new List<double>();
      public List<double> destLng = new List<double>();
      public List<TalbeTo.GMapCF.PointLatLng> route;
      public bool useCache;
      public TalbeTo.GMapCF.GoogleMaps.BaseRouteDescriptions routeDescription;
    };

    ReRouteThreadVars reRouteThreadVars = new ReRouteThreadVars();
    private bool useFullScreen = true;

    private bool drawGridLinesToo = true;

    private TelephoneForm telephone = new TelephoneForm();

    private Queue<float> speedQueue = new Queue<float>();

    private DateTime lastUpdateMapPrograssTimerSpeedUpdateTime = DateTime.UtcNow;

    private bool lowResourcesMsg = false;
    private int mapRotation = 0;
    private double angle = 0;
    private int lastNearestPointIndex = 0;
    private int autoZoom = 0;
    private bool reRouteBusy = false;
    private bool rerouteRequest = false;

    #endregion

    #region Controls
    private System.ComponentModel.IContainer components;
    private PictureBox uxPictureMap;
    private RadioButton uxLocation;
    private Panel uxControlPanel;
    private Panel uxCenterPanel;
    private Label uxLon;
    private Label uxLat;
    private Label uxTrackLength;
    private Panel uxMapPanel;
    private ProgressBar uxProgressBar;
    private OpenFileDialog openFileDialog1;
    private System.Windows.Forms.Timer uxInitialLoadMapTimer;
    private CheckBox uxUseGps;
    private Panel uxGpsStatusPanel;
    private Label uxGpsStatus;
    private System.Windows.Forms.Timer uxGpsUpdateTimer;
    private Panel uxQuickInfoMenu;
    private Panel uxQuickZoomMenu;
    private Button uxQuickZoomOut;
    private Button uxQuickZoomIn;
    private Panel uxProgressPanel;
    private System.Windows.Forms.Timer zoomInZoomOutCheckTimer;
    private Button uxGpsOnOff;
    private PictureBox uxPictureBoxAutoZoomLevel;
    private PictureBox uxAutoZoom0Picture;
    private PictureBox uxAutoZoom5Picture;
    private PictureBox uxAutoZoom4Picture;
    private PictureBox uxAutoZoom3Picture;
    private PictureBox uxAutoZoom2Picture;
    private PictureBox uxAutoZoom1Picture;
    private BindingSource bindingSource1;
    private PictureBox uxShowMap;
    private PictureBox uxShowGpsStatus;
    private PictureBox uxCloseMapPicturebox;
    private PictureBox uxMoreButton;
    private PictureBox uxMakeCall;
    private PictureBox uxAddPOIPictureBox;
    private PictureBox uxSearchAndRouteMenu;
    private PictureBox uxQuickOptionsPictureButton;
    private PictureBox uxGridImagePictureBox;
    private PictureBox uxCLosePictureBox;
    private PictureBox uxSatStatus11;
    private PictureBox uxSatStatus10;
    private PictureBox uxSatStatus9;
    private PictureBox uxSatStatus8;
    private PictureBox uxSatStatus7;
    private PictureBox uxSatStatus6;
    private PictureBox uxSatStatus5;
    private PictureBox uxSatStatus4;
    private PictureBox uxSatStatus3;
    private PictureBox uxSatStatus2;
    private PictureBox uxSatStatus1;
    private PictureBox uxSatStatus0;
    private Label uxNetworkTimeout;
    private System.Windows.Forms.Timer uxNetworkLostMessageShownTimer;
    private CheckBox uxSimulateGps;
    private Panel uxRouteDescribtionPanel;
    private TextBox uxRouteDescriptionTextBox;
    private Button uxCoords;
    private System.Windows.Forms.Timer uxCoordsMakeVisibleAgainTimer;
    private CheckBox uxUseCache;
    private CheckBox uxUseFullScreen;
    private CheckBox uxUseGPSTime;
    private CheckBox uxDrawGrid;
    private TabControl uxGpsStatusTabControl;
    private TabPage uxGpsInfoTabPage;
    private TabPage uxUsedMapTabPage;
    private Label uxLastUsedMapFile;
    private PictureBox uxHideButton;
    private TabPage uxSettingsTabPage;
    private CheckBox uxSwitchGpsReceiverOff;
    private TabPage uxStartupLatLonTabPage;
    private Label uxStartupLongitudeLabel;
    private Label uxStartupLatitudeLabel;
    private Button uxApplyStartupLatLon;
    private TextBox uxStartupLongitude;
    private TextBox uxStartupLatitude;
    private ComboBox uxStartupCountryCity;
    private Button uxSearchStartupLatLonFromByName;
    private Label uxStartupCountryCityLabel;
    private QWERTYKeyBoard uxGpsInfoScreenKeyboad;
    private Button uxKeyboardToggle;
    private Button uxStartupLatLonCurrentPos;
    private PictureBox uxReroutePictureBox;
    private System.Windows.Forms.Timer uxCheckIfRerouteIsRequested;
    private System.Windows.Forms.Timer uxUpdateMapProgressTimer;
    private PictureBox uxZoomOutPictureBox;
    private PictureBox uxZoomInPictureBox;
    private PictureBox uxPhonePictureBox;
    private PictureBox uxGpsMenuPictureBox;
    private PictureBox uxMinimizePictureBox;
    private PictureBox uxMenuPictureBox;
    private PictureBox uxInfoBalloon;
    #endregion

    #region Constructors
    private static GpsInfo instance = null;

    /// <summary>
    /// Returns the form only if it already exists, giving null instead of building it as Instance
    /// would.
    /// </summary>
    public static GpsInfo InstanceNoAutoCreate
    {
      get { return instance; }
    }

    /// <summary>
    /// Builds the form on first use; later calls return that same object.
    /// </summary>
    public static GpsInfo Instance { get { if (instance == null) instance = new GpsInfo(); return instance; } }
    private GpsInfo()
    {
      // Loader and reader are fetched first because the steps below subscribe to and read from the
      // loader.
      mapLoader = GpsMapLoader.Instance;
      gpsReader = GpsReader.Instance;

      InitializeComponent();

      // These controls are registered before ApplyScaling so the scaling pass keeps their aspect
      // ratio.
      PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxShowMap);
      PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxCloseMapPicturebox);
      PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxMoreButton);
      PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxSearchAndRouteMenu);
      PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxAddPOIPictureBox);
      PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxShowGpsStatus);
      PhoneScreenResolution.Instance.ApplyScaling(this);
      // Set after scaling so the progress panel sits on the bottom edge using its scaled height.
      uxProgressPanel.Top = GpsInfoHeight - uxProgressPanel.Height;

      GpsMapLoader.Instance.UseCache = uxUseCache.Checked;
      // The auto-zoom indicator starts on the level 0 picture.
      uxPictureBoxAutoZoomLevel.Image = uxAutoZoom0Picture.Image;

      shadowWidth = PhoneScreenResolution.Instance.ShadowWidth;
      shadowHeight = PhoneScreenResolution.Instance.ShadowHeight;
      // The grid picture serves as the image for tiles that have no map image.
      noImage = (Bitmap)uxGridImagePictureBox.Image;

      // Loader errors and progress are routed to this form's ExceptionHandler and ProgessHandler.
      mapLoader.NotifyException += new GpsMapLoader.ExceptionNotifyDelegate(this.ExceptionHandler);
      mapLoader.NotifyProgress += new GpsMapLoader.ProgressDelegate(this.ProgessHandler);

      // Read before Depth and GotoCurPosition are set at the end, so the form starts from whatever
      // position the loader already held.
      longitude = mapLoader.Longitude;
      latitude = mapLoader.Latitude;


      // All fonts share the family of uxCoords and differ only in size (9, 12 or 20) and style.
      scaleFont = new Font(uxCoords.Font.Name, 9, FontStyle.Bold);
      nextTurnDistanceFont = new Font(uxCoords.Font.Name, 20, FontStyle.Bold);
      poiFont = new Font(uxCoords.Font.Name, 9, FontStyle.Bold);
      trainFont = new Font(uxCoords.Font.Name, 9, FontStyle.Bold);
      infoFont = new Font(uxCoords.Font.Name, 12, FontStyle.Bold);
      nearbyTrainFont = new Font(uxCoords.Font.Name, 9, FontStyle.Regular);
      nextRouteInfoFont = new Font(uxCoords.Font.Name, 9, FontStyle.Bold);

      // Every cell starts with no image and marked visible.
      for (int i = 0; i < nX; i++) 
      {
        for (int j = 0; j < nY; j++) 
        {
          picBox[i, j] = null;
          picBoxVisible[i, j] = true;
        }
      }

      // Columns picName, x and y are added to each depth's table, and picName becomes its key.
      for (int z = 0; z < imageNameTables.Length; z++)
      {
        imageNameTables[z] = new DataTable();
        DataColumn picCol1 = new DataColumn("picName");
        DataColumn xCol = new DataColumn("x");
        DataColumn yCol = new DataColumn("y");
        imageNameTables[z].Columns.Add(picCol1);
        imageNameTables[z].Columns.Add(xCol);
        imageNameTables[z].Columns.Add(yCol);                
        DataColumn[] PrimaryKeyColumn = new DataColumn[1];
        PrimaryKeyColumn[0] = picCol1;
        imageNameTables[z].PrimaryKey = PrimaryKeyColumn;
      }

      // Set last, so the map starts at depth 14 and follows the current GPS position, whatever the
      // loader held before.
      mapLoader.Depth = 14;
      mapLoader.GotoCurPosition = true;
    }

    #endregion

    #region Properties
    
    public static string ImageDir
    {
        get { return FileSystem.MapsPath; }
    }

    public static string PoiDir
    {
        get { return FileSystem.MapsPath; }
    }

    /// <summary>
    /// The setter updates the form's copy and then the loader's, so UpdateMap and the loader see
    /// the same point; the loader step is skipped when it is null.
    /// </summary>
    public double Longitude 
    { 
      get{return longitude;}
      set
      {
        longitude = value; 
        if (mapLoader != null) {
          mapLoader.Longitude = value;
        }
      }
    }

    public double Latitude 
    { 
      get{return latitude;}
      set
      {
        latitude = value; 
        if (mapLoader != null) {
          mapLoader.Latitude = value;
        }
      }
    }
    #endregion

    #region Events and delegates

    /// <summary>
    /// Stops uxGpsUpdateTimer so timed map updates pause while the status panel shows, and clears
    /// showMapRequestDone to record that the map is no longer requested.
    /// </summary>
    public void ShowGpsStatusPanel()
    {
      showMapRequestDone = false;
      uxQuickInfoMenu.Visible = false;
      uxQuickInfoMenu.SendToBack();
      uxRouteDescribtionPanel.Visible = false;
      uxRouteDescribtionPanel.SendToBack();
      uxGpsUpdateTimer.Enabled = false;
      uxCenterPanel.AutoScroll = false;
      uxGpsStatusPanel.BringToFront();
      uxMapPanel.SendToBack();
      uxControlPanel.Visible = false;
      uxControlPanel.SendToBack();
      uxCenterPanel.Visible = true;
      MapPanelVisible = false;
      uxGpsStatusPanel.Visible = true;
      uxGpsStatusPanel.BringToFront();
      this.uxGpsStatusPanel.ResumeLayout();
      this.uxGpsStatusPanel.Visible = true;
      // The simulate checkbox is synced from the reader each time the panel opens, so it reflects
      // the reader's current mode.
      uxSimulateGps.Checked = gpsReader.Simulation;
    }

    /// <summary>
    /// Keeps the flag and the panel's real visibility set together; NotifyGpsPosition-driven
    /// drawing elsewhere can read the flag.
    /// </summary>
    public bool MapPanelVisible
    {
      get { return mapPanelVisible; }
      set
      {
        mapPanelVisible = value;
        uxMapPanel.Visible = value;
      }
    }

    /// <summary>
    /// Brings the map panel forward and restarts the update timer; zoom and oldZoom are both set to
    /// the loader's depth, so no zoom change is pending afterwards.
    /// </summary>
    public void ShowMapPanelHelper()
    {
      showMapRequestDone = true;
      zoom = mapLoader.Depth;
      oldZoom = mapLoader.Depth;
      uxCenterPanel.AutoScroll = true;
      uxCenterPanel.Visible = true;
      uxControlPanel.Visible = false;
      uxControlPanel.SendToBack();
      MapPanelVisible = true;
      uxGpsStatusPanel.Visible = false;
      uxCenterPanel.BringToFront();  
      uxMapPanel.BringToFront();                    
      uxGpsStatusPanel.SendToBack();
      MapPanelVisible = true;
      uxMapPanel.BringToFront();
      MapPanelVisible = true;
      uxGpsUpdateTimer.Enabled = true;
      uxQuickInfoMenu.Visible = true;
      uxQuickInfoMenu.BringToFront();
      uxRouteDescribtionPanel.Visible = true;

      UpdateAutoZoomVisualSettings();

      // The on/off button is black on light green while the map follows the GPS position, and
      // black on red while it does not.
      if (mapLoader.GotoCurPosition)
      {
          uxGpsOnOff.BackColor = Color.Black;
          uxGpsOnOff.ForeColor = Color.LightGreen;
      }
      else
      {
          uxGpsOnOff.BackColor = Color.Red;
          uxGpsOnOff.ForeColor = Color.Black;
      }
      // Lets the panels repaint before callers start UpdateMap, which may take a while.
      Application.DoEvents();
    }

    /// <summary>
    /// Writes the loader and the form fields directly, without a redraw and without the null check
    /// of the Longitude and Latitude setters.
    /// </summary>
    public void SetLatLon(double lat, double lng)
    {
        mapLoader.Latitude = lat;
        mapLoader.Longitude = lng;
        latitude = lat;
        longitude = lng;
    }

    /// <summary>
    /// Applies the auto-zoom level and depth to the loader before delegating; both values pass
    /// through unchecked.
    /// </summary>
    public void ShowMapPanel(bool updateMap, double lat, double lng, int zoomLevel0to15, int autoZoomLevel5to0)
    {
        mapLoader.AutoZoom = autoZoomLevel5to0;
        mapLoader.Depth = zoomLevel0to15;
        zoom = zoomLevel0to15;
        ShowMapPanel(updateMap, lat, lng);
    }

    public void ShowMapPanel(bool updateMap, double lat, double lng)
    {
        // Following the GPS is switched off so the next fix does not pull the map away from the
        // given point.
        TalbeTo.GpsAssembly.GpsMapLoader.Instance.GotoCurPosition = false;

        Cursor saveCursor = Cursor.Current;
        try
        {

            Cursor.Current = Cursors.WaitCursor;

            mapLoader.Latitude = lat;
            mapLoader.Longitude = lng;
            latitude = lat;
            longitude = lng;

            ShowMapPanelHelper();
            if (initialized)
            {
                // Runs only after initialization; before that the panel is shown but no map is
                // drawn.
                UpdateMap(updateMap);
            }
        }
        catch
        {
        }
        // Placed after the empty catch, so the cursor is restored even when an exception was
        // swallowed.
        Cursor.Current = saveCursor;
    }

    /// <summary>
    /// When the map type changed, the in-memory cache is cleared before UpdateMap so tiles of the
    /// old type are not reused.
    /// </summary>
    public void ShowMapPanel(bool updateMap, bool mapTypeChanged)
    {
      Cursor saveCursor = Cursor.Current;
      try
      {
        Cursor.Current = Cursors.WaitCursor;

        ShowMapPanelHelper();
        if (initialized) {
          if (mapTypeChanged) ClearLocalMemoryCache();
          UpdateMap(updateMap);
        }
      }
      catch
      {
      }        
      Cursor.Current = saveCursor;
    }

    public void ShowMapPanel(bool updateMap)
    {
      Cursor saveCursor = Cursor.Current;
      try
      {
        Cursor.Current = Cursors.WaitCursor;

        ShowMapPanelHelper();
        if (initialized) {
          UpdateMap(updateMap);
        }
      }
      catch
      {
      }        
      Cursor.Current = saveCursor;
    }

    /// <summary>
    /// Same as ShowMapPanel(false), leaving the loader's position unchanged.
    /// </summary>
    public void ShowMapPanel()
    {
      Cursor saveCursor = Cursor.Current;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        
        ShowMapPanelHelper();
        if (initialized) {
          UpdateMap(false);
        }
      }
      catch
      {
      }        
      Cursor.Current = saveCursor;
    }

    /// <summary>
    /// Like ShowGpsStatusPanel, this stops the update timer and hides the map and route panels, but
    /// brings the control panel forward instead.
    /// </summary>
    public void ShowControlBoxPanel()
    {      
        uxRouteDescribtionPanel.Visible = false;
        uxRouteDescribtionPanel.SendToBack();
        showMapRequestDone = false;
        uxGpsUpdateTimer.Enabled = false;
        uxQuickInfoMenu.Visible = false;
        uxQuickInfoMenu.SendToBack();

        uxCenterPanel.AutoScroll = false;

        uxGpsStatusPanel.SendToBack();
        uxMapPanel.SendToBack();
        uxCenterPanel.Visible = true;
        MapPanelVisible = false;
        uxGpsStatusPanel.Visible = false;
        uxGpsStatusPanel.SendToBack();
        uxControlPanel.Visible = true;
        uxControlPanel.BringToFront();
        uxControlPanel.Visible = true;            
    }

    /// <summary>
    /// Fixes are ignored unless the map file manager is enabled and the map follows the current
    /// position, so a panned or searched map is not moved by the GPS.
    /// </summary>
    public void NotifyGpsPosition(object sender, double longitude, double latitude, float speed, float heading)
    {
      if (GpsMapFileManager.Instance.Enabled && mapLoader.GotoCurPosition)
      {
        gpsSignalOk = true;
        // Going through the properties also copies the new position into the loader.
        this.Longitude = longitude;
        this.Latitude = latitude;
        this.speed = speed;
        if (mapLoader != null)
        {
          mapLoader.Direction = heading;
        }
        GpsTracker.Instance.Speed = this.speed;
        // While tracking is on, a fix of the receiver grows the recorded track; the simulation
        // replays that track, so its positions are not recorded.
        if (!gpsReader.Simulation)
        {
          GpsTracker.Instance.AddGpsPos(longitude, latitude, heading);
        }
        // While the update timer runs, the timer redraws the map, so a direct redraw is made only
        // when it is off.
        if (uxGpsUpdateTimer.Enabled == false)
        {
            UpdateMap(false);
        }
      }
    }

    /// <summary>
    /// The signal flag is stored on every call, but the label and bars are touched only while the
    /// status panel is visible.
    /// </summary>
    public void NotifyGpsStatus(object sender, string status, bool gpsSignalOk, GpsPosition gpsInfo)
    {
      this.gpsSignalOk = gpsSignalOk;
      if (this.uxGpsStatusPanel.Visible) 
      {        
        this.gpsStatusText = status;
        this.uxGpsStatus.Text = gpsStatusText;
      
        // With no position data, all twelve bars are drawn empty (id -1, level 0).
        if (gpsInfo==null) 
        {
          for (int i=0; i<12; i++) {
            PaintSatStatus(i, -1, 0, false);
          }
        }
        else
        {
          // Example: with 8 satellites in view and 5 in the solution, bars 0 to 7 are drawn and
          // bars 8 to 11 are cleared.
          int numberOfSatellitesInView = gpsInfo.GetSatellitesInView().Length;
          int numberOfSatellitesInSolution = gpsInfo.GetSatellitesInSolution().Length;
          for (int i=0; i<12; i++) {
            if (i<numberOfSatellitesInView)
            {
              TalbeTo.GpsAssembly.Satellite satInView = (TalbeTo.GpsAssembly.Satellite) gpsInfo.GetSatellitesInView().GetValue(i);
              bool satelliteUsed = false;
              // A satellite in view counts as used when its Id matches one of the first twelve
              // solution entries; the loop stops at the first match.
              for (int j = 0; j<12 && j<numberOfSatellitesInSolution && !satelliteUsed; j++)
              {
                TalbeTo.GpsAssembly.Satellite satInSol = (TalbeTo.GpsAssembly.Satellite) gpsInfo.GetSatellitesInSolution().GetValue(j);
                if (satInSol.Id==satInView.Id)
                {
                  satelliteUsed = true;
                }
              }
              PaintSatStatus(i, satInView.Id, satInView.SignalStrength, satelliteUsed);
            } 
            else 
            {
              PaintSatStatus(i, -1, 0, false);
            }
          } 
        }
          
      }
    }

    /// <summary>
    /// Maps index 0 to 11 onto its picture box; any other index leaves the handle zero and nothing
    /// is drawn.
    /// </summary>
    private void PaintSatStatus(int index, int id, int level, bool used) 
    {
        IntPtr hPictureBox = IntPtr.Zero;
        switch (index)
        {
            case 0: hPictureBox = uxSatStatus0.Handle; break;
            case 1: hPictureBox = uxSatStatus1.Handle; break;
            case 2: hPictureBox = uxSatStatus2.Handle; break;
            case 3: hPictureBox = uxSatStatus3.Handle; break;
            case 4: hPictureBox = uxSatStatus4.Handle; break;
            case 5: hPictureBox = uxSatStatus5.Handle; break;
            case 6: hPictureBox = uxSatStatus6.Handle; break;
            case 7: hPictureBox = uxSatStatus7.Handle; break;
            case 8: hPictureBox = uxSatStatus8.Handle; break;
            case 9: hPictureBox = uxSatStatus9.Handle; break;
            case 10: hPictureBox = uxSatStatus10.Handle; break;
            case 11: hPictureBox = uxSatStatus11.Handle; break;

        }
        if (hPictureBox != IntPtr.Zero)
        {
            // Drawing goes straight to the window's device context through GetDC rather than
            // through the control's Paint event.
            IntPtr hdc = CoreDLL.GetDC(hPictureBox);
            Graphics gfx = Graphics.FromHdc(hdc);
            // Every bar uses uxSatStatus0's size, so all twelve boxes are drawn as if they had
            // that size.
            int pictBoxHeight = uxSatStatus0.Height - 3;
            // Signal strength is scaled by form height against a 240 base: level 30 on a 320-high
            // form becomes 30*320/240 = 40 pixels.
            level = level * GpsInfoHeight / 240;
            if (used)
            {
                // The bar grows from the bottom: the top part is background, and the lowest level
                // pixels are green when used or red when not.
                gfx.FillRectangle(satBackGround, 3, 0, uxSatStatus0.Width, pictBoxHeight - level);
                gfx.FillRectangle(satUsed, 3, pictBoxHeight - level, uxSatStatus0.Width, level);
            }
            else
            {
                gfx.FillRectangle(satBackGround, 3, 0, uxSatStatus0.Width, pictBoxHeight - level);
                gfx.FillRectangle(satNotUsed, 3, pictBoxHeight - level, uxSatStatus0.Width, level);
            }
            // The Graphics is disposed before its DC is released, and each GetDC is paired with a
            // ReleaseDC.
            gfx.Dispose();
            CoreDLL.ReleaseDC(hPictureBox, hdc);
        }
    }

    public void MapBinaryIndexCreaterProgressHandler(Object sender, int progress) 
    {
      // The value goes straight into the progress bar; a ProgressBar throws when the value lies
      // outside its Minimum and Maximum.
      uxProgressBar.Value = progress;
    }

    #endregion


  }
}
