using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using TalbeTo.Utils;

namespace TalbeTo
{
  public partial class GpsInfo : Form 
  {
    /// <summary>
    /// Controls added to the form earlier are drawn above later ones, so keep this order.
    /// </summary>
    private void InitializeComponent() 
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GpsInfo));
      this.uxPictureMap = new System.Windows.Forms.PictureBox();
      this.uxLon = new System.Windows.Forms.Label();
      this.uxLat = new System.Windows.Forms.Label();
      this.uxTrackLength = new System.Windows.Forms.Label();
      this.uxProgressPanel = new System.Windows.Forms.Panel();
      this.uxNetworkTimeout = new System.Windows.Forms.Label();
      this.uxAutoZoom5Picture = new System.Windows.Forms.PictureBox();
      this.uxAutoZoom4Picture = new System.Windows.Forms.PictureBox();
      this.uxAutoZoom3Picture = new System.Windows.Forms.PictureBox();
      this.uxAutoZoom2Picture = new System.Windows.Forms.PictureBox();
      this.uxAutoZoom1Picture = new System.Windows.Forms.PictureBox();
      this.uxAutoZoom0Picture = new System.Windows.Forms.PictureBox();
      this.uxProgressBar = new System.Windows.Forms.ProgressBar();
      this.uxGpsStatusPanel = new System.Windows.Forms.Panel();
      this.uxGpsStatusTabControl = new System.Windows.Forms.TabControl();
      this.uxGpsInfoTabPage = new System.Windows.Forms.TabPage();
      this.uxGpsStatus = new System.Windows.Forms.Label();
      this.uxUsedMapTabPage = new System.Windows.Forms.TabPage();
      this.uxLastUsedMapFile = new System.Windows.Forms.Label();
      this.uxSettingsTabPage = new System.Windows.Forms.TabPage();
      this.uxSimulateGps = new System.Windows.Forms.CheckBox();
      this.uxSwitchGpsReceiverOff = new System.Windows.Forms.CheckBox();
      this.uxUseGps = new System.Windows.Forms.CheckBox();
      this.uxStartupLatLonTabPage = new System.Windows.Forms.TabPage();
      this.uxStartupLatLonCurrentPos = new System.Windows.Forms.Button();
      this.uxStartupCountryCity = new System.Windows.Forms.ComboBox();
      this.uxSearchStartupLatLonFromByName = new System.Windows.Forms.Button();
      this.uxStartupCountryCityLabel = new System.Windows.Forms.Label();
      this.uxKeyboardToggle = new System.Windows.Forms.Button();
      this.uxApplyStartupLatLon = new System.Windows.Forms.Button();
      this.uxStartupLongitude = new System.Windows.Forms.TextBox();
      this.uxStartupLatitude = new System.Windows.Forms.TextBox();
      this.uxStartupLongitudeLabel = new System.Windows.Forms.Label();
      this.uxStartupLatitudeLabel = new System.Windows.Forms.Label();
      this.uxCLosePictureBox = new System.Windows.Forms.PictureBox();
      this.uxSatStatus11 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus10 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus9 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus8 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus7 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus6 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus5 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus4 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus3 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus2 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus1 = new System.Windows.Forms.PictureBox();
      this.uxSatStatus0 = new System.Windows.Forms.PictureBox();
      this.uxControlPanel = new System.Windows.Forms.Panel();
      this.uxInfoBalloon = new System.Windows.Forms.PictureBox();
      this.uxMenuPictureBox = new System.Windows.Forms.PictureBox();
      this.uxMinimizePictureBox = new System.Windows.Forms.PictureBox();
      this.uxGpsMenuPictureBox = new System.Windows.Forms.PictureBox();
      this.uxPhonePictureBox = new System.Windows.Forms.PictureBox();
      this.uxZoomOutPictureBox = new System.Windows.Forms.PictureBox();
      this.uxZoomInPictureBox = new System.Windows.Forms.PictureBox();
      this.uxDrawGrid = new System.Windows.Forms.CheckBox();
      this.uxUseGPSTime = new System.Windows.Forms.CheckBox();
      this.uxUseFullScreen = new System.Windows.Forms.CheckBox();
      this.uxUseCache = new System.Windows.Forms.CheckBox();
      this.uxGridImagePictureBox = new System.Windows.Forms.PictureBox();
      this.uxSearchAndRouteMenu = new System.Windows.Forms.PictureBox();
      this.uxAddPOIPictureBox = new System.Windows.Forms.PictureBox();
      this.uxMoreButton = new System.Windows.Forms.PictureBox();
      this.uxCloseMapPicturebox = new System.Windows.Forms.PictureBox();
      this.uxShowGpsStatus = new System.Windows.Forms.PictureBox();
      this.uxShowMap = new System.Windows.Forms.PictureBox();
      this.uxPictureBoxAutoZoomLevel = new System.Windows.Forms.PictureBox();
      this.uxMapPanel = new System.Windows.Forms.Panel();
      this.uxLocation = new System.Windows.Forms.RadioButton();
      this.uxMakeCall = new System.Windows.Forms.PictureBox();
      this.uxCenterPanel = new System.Windows.Forms.Panel();
      this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.uxInitialLoadMapTimer = new System.Windows.Forms.Timer();
      this.uxGpsUpdateTimer = new System.Windows.Forms.Timer();
      this.uxQuickInfoMenu = new System.Windows.Forms.Panel();
      this.uxCoords = new System.Windows.Forms.Button();
      this.uxReroutePictureBox = new System.Windows.Forms.PictureBox();
      this.uxQuickOptionsPictureButton = new System.Windows.Forms.PictureBox();
      this.uxHideButton = new System.Windows.Forms.PictureBox();
      this.uxQuickZoomMenu = new System.Windows.Forms.Panel();
      this.uxQuickZoomIn = new System.Windows.Forms.Button();
      this.uxQuickZoomOut = new System.Windows.Forms.Button();
      this.uxGpsOnOff = new System.Windows.Forms.Button();
      this.zoomInZoomOutCheckTimer = new System.Windows.Forms.Timer();
      this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
      this.uxNetworkLostMessageShownTimer = new System.Windows.Forms.Timer();
      this.uxRouteDescribtionPanel = new System.Windows.Forms.Panel();
      this.uxRouteDescriptionTextBox = new System.Windows.Forms.TextBox();
      this.uxCoordsMakeVisibleAgainTimer = new System.Windows.Forms.Timer();
      this.uxCheckIfRerouteIsRequested = new System.Windows.Forms.Timer();
      this.uxUpdateMapProgressTimer = new System.Windows.Forms.Timer();
      this.uxGpsInfoScreenKeyboad = new QWERTYKeyBoard();
      this.uxProgressPanel.SuspendLayout();
      this.uxGpsStatusPanel.SuspendLayout();
      this.uxGpsStatusTabControl.SuspendLayout();
      this.uxGpsInfoTabPage.SuspendLayout();
      this.uxUsedMapTabPage.SuspendLayout();
      this.uxSettingsTabPage.SuspendLayout();
      this.uxStartupLatLonTabPage.SuspendLayout();
      this.uxControlPanel.SuspendLayout();
      this.uxMapPanel.SuspendLayout();
      this.uxQuickInfoMenu.SuspendLayout();
      this.uxQuickZoomMenu.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
      this.uxRouteDescribtionPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // uxPictureMap
      // 
      this.uxPictureMap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
      this.uxPictureMap.Location = new System.Drawing.Point(0, 0);
      this.uxPictureMap.Name = "uxPictureMap";
      this.uxPictureMap.Size = new System.Drawing.Size(320, 240);
      this.uxPictureMap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.uxPictureMap_MouseMove);
      this.uxPictureMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.uxPictureMap_MouseDown);
      this.uxPictureMap.Paint += new System.Windows.Forms.PaintEventHandler(this.uxPictureMap_Paint);
      this.uxPictureMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.uxPictureMap_MouseUp);
      // 
      // uxLon
      // 
      this.uxLon.BackColor = System.Drawing.Color.White;
      this.uxLon.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
      this.uxLon.Location = new System.Drawing.Point(1, 1);
      this.uxLon.Name = "uxLon";
      this.uxLon.Size = new System.Drawing.Size(115, 14);
      this.uxLon.Text = "139.1234";
      // 
      // uxLat
      // 
      this.uxLat.BackColor = System.Drawing.Color.White;
      this.uxLat.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
      this.uxLat.Location = new System.Drawing.Point(1, 16);
      this.uxLat.Name = "uxLat";
      this.uxLat.Size = new System.Drawing.Size(115, 14);
      this.uxLat.Text = "35.1234";
      // 
      // uxTrackLength
      // 
      this.uxTrackLength.BackColor = System.Drawing.Color.White;
      this.uxTrackLength.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
      this.uxTrackLength.Location = new System.Drawing.Point(1, 31);
      this.uxTrackLength.Name = "uxTrackLength";
      this.uxTrackLength.Size = new System.Drawing.Size(115, 14);
      this.uxTrackLength.Text = "track: 0 km";
      // 
      // uxProgressPanel
      // 
      this.uxProgressPanel.BackColor = System.Drawing.Color.Silver;
      this.uxProgressPanel.Controls.Add(this.uxNetworkTimeout);
      this.uxProgressPanel.Controls.Add(this.uxAutoZoom5Picture);
      this.uxProgressPanel.Controls.Add(this.uxAutoZoom4Picture);
      this.uxProgressPanel.Controls.Add(this.uxAutoZoom3Picture);
      this.uxProgressPanel.Controls.Add(this.uxAutoZoom2Picture);
      this.uxProgressPanel.Controls.Add(this.uxAutoZoom1Picture);
      this.uxProgressPanel.Controls.Add(this.uxAutoZoom0Picture);
      this.uxProgressPanel.Controls.Add(this.uxProgressBar);
      this.uxProgressPanel.Location = new System.Drawing.Point(0, 215);
      this.uxProgressPanel.Name = "uxProgressPanel";
      this.uxProgressPanel.Size = new System.Drawing.Size(320, 15);
      this.uxProgressPanel.Visible = false;
      // 
      // uxNetworkTimeout
      // 
      this.uxNetworkTimeout.BackColor = System.Drawing.Color.DarkRed;
      this.uxNetworkTimeout.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
      this.uxNetworkTimeout.ForeColor = System.Drawing.SystemColors.Info;
      this.uxNetworkTimeout.Location = new System.Drawing.Point(179, -3);
      this.uxNetworkTimeout.Name = "uxNetworkTimeout";
      this.uxNetworkTimeout.Size = new System.Drawing.Size(141, 20);
      // 
      // uxAutoZoom5Picture
      // 
      this.uxAutoZoom5Picture.Image = ((System.Drawing.Image)(resources.GetObject("uxAutoZoom5Picture.Image")));
      this.uxAutoZoom5Picture.Location = new System.Drawing.Point(66, 0);
      this.uxAutoZoom5Picture.Name = "uxAutoZoom5Picture";
      this.uxAutoZoom5Picture.Size = new System.Drawing.Size(35, 15);
      this.uxAutoZoom5Picture.Visible = false;
      // 
      // uxAutoZoom4Picture
      // 
      this.uxAutoZoom4Picture.Image = ((System.Drawing.Image)(resources.GetObject("uxAutoZoom4Picture.Image")));
      this.uxAutoZoom4Picture.Location = new System.Drawing.Point(68, 2);
      this.uxAutoZoom4Picture.Name = "uxAutoZoom4Picture";
      this.uxAutoZoom4Picture.Size = new System.Drawing.Size(35, 15);
      this.uxAutoZoom4Picture.Visible = false;
      // 
      // uxAutoZoom3Picture
      // 
      this.uxAutoZoom3Picture.Image = ((System.Drawing.Image)(resources.GetObject("uxAutoZoom3Picture.Image")));
      this.uxAutoZoom3Picture.Location = new System.Drawing.Point(68, 0);
      this.uxAutoZoom3Picture.Name = "uxAutoZoom3Picture";
      this.uxAutoZoom3Picture.Size = new System.Drawing.Size(35, 15);
      this.uxAutoZoom3Picture.Visible = false;
      // 
      // uxAutoZoom2Picture
      // 
      this.uxAutoZoom2Picture.Image = ((System.Drawing.Image)(resources.GetObject("uxAutoZoom2Picture.Image")));
      this.uxAutoZoom2Picture.Location = new System.Drawing.Point(66, 0);
      this.uxAutoZoom2Picture.Name = "uxAutoZoom2Picture";
      this.uxAutoZoom2Picture.Size = new System.Drawing.Size(35, 15);
      this.uxAutoZoom2Picture.Visible = false;
      // 
      // uxAutoZoom1Picture
      // 
      this.uxAutoZoom1Picture.Image = ((System.Drawing.Image)(resources.GetObject("uxAutoZoom1Picture.Image")));
      this.uxAutoZoom1Picture.Location = new System.Drawing.Point(56, 0);
      this.uxAutoZoom1Picture.Name = "uxAutoZoom1Picture";
      this.uxAutoZoom1Picture.Size = new System.Drawing.Size(35, 15);
      this.uxAutoZoom1Picture.Visible = false;
      // 
      // uxAutoZoom0Picture
      // 
      this.uxAutoZoom0Picture.Image = ((System.Drawing.Image)(resources.GetObject("uxAutoZoom0Picture.Image")));
      this.uxAutoZoom0Picture.Location = new System.Drawing.Point(52, -3);
      this.uxAutoZoom0Picture.Name = "uxAutoZoom0Picture";
      this.uxAutoZoom0Picture.Size = new System.Drawing.Size(35, 15);
      this.uxAutoZoom0Picture.Visible = false;
      // 
      // uxProgressBar
      // 
      this.uxProgressBar.Location = new System.Drawing.Point(0, 0);
      this.uxProgressBar.Name = "uxProgressBar";
      this.uxProgressBar.Size = new System.Drawing.Size(320, 15);
      this.uxProgressBar.Visible = false;
      // 
      // uxGpsStatusPanel
      // 
      this.uxGpsStatusPanel.BackColor = System.Drawing.Color.Gainsboro;
      this.uxGpsStatusPanel.Controls.Add(this.uxGpsInfoScreenKeyboad);
      this.uxGpsStatusPanel.Controls.Add(this.uxGpsStatusTabControl);
      this.uxGpsStatusPanel.Controls.Add(this.uxCLosePictureBox);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus11);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus10);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus9);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus8);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus7);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus6);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus5);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus4);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus3);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus2);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus1);
      this.uxGpsStatusPanel.Controls.Add(this.uxSatStatus0);
      this.uxGpsStatusPanel.Location = new System.Drawing.Point(0, 0);
      this.uxGpsStatusPanel.Name = "uxGpsStatusPanel";
      this.uxGpsStatusPanel.Size = new System.Drawing.Size(320, 240);
      this.uxGpsStatusPanel.Visible = false;
      // 
      // uxGpsStatusTabControl
      // 
      this.uxGpsStatusTabControl.Controls.Add(this.uxGpsInfoTabPage);
      this.uxGpsStatusTabControl.Controls.Add(this.uxUsedMapTabPage);
      this.uxGpsStatusTabControl.Controls.Add(this.uxSettingsTabPage);
      this.uxGpsStatusTabControl.Controls.Add(this.uxStartupLatLonTabPage);
      this.uxGpsStatusTabControl.Dock = System.Windows.Forms.DockStyle.None;
      this.uxGpsStatusTabControl.Location = new System.Drawing.Point(4, 111);
      this.uxGpsStatusTabControl.Name = "uxGpsStatusTabControl";
      this.uxGpsStatusTabControl.SelectedIndex = 0;
      this.uxGpsStatusTabControl.Size = new System.Drawing.Size(313, 127);
      this.uxGpsStatusTabControl.TabIndex = 33;
      this.uxGpsStatusTabControl.SelectedIndexChanged += new System.EventHandler(this.uxGpsStatusTabControl_SelectedIndexChanged);
      // 
      // uxGpsInfoTabPage
      // 
      this.uxGpsInfoTabPage.BackColor = System.Drawing.SystemColors.Control;
      this.uxGpsInfoTabPage.Controls.Add(this.uxGpsStatus);
      this.uxGpsInfoTabPage.Location = new System.Drawing.Point(0, 0);
      this.uxGpsInfoTabPage.Name = "uxGpsInfoTabPage";
      this.uxGpsInfoTabPage.Size = new System.Drawing.Size(313, 100);
      this.uxGpsInfoTabPage.Text = "gps info";
      this.uxGpsInfoTabPage.Click += new System.EventHandler(this.uxGpsInfoTabPage_Click);
      // 
      // uxGpsStatus
      // 
      this.uxGpsStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxGpsStatus.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
      this.uxGpsStatus.Location = new System.Drawing.Point(5, 3);
      this.uxGpsStatus.Name = "uxGpsStatus";
      this.uxGpsStatus.Size = new System.Drawing.Size(301, 97);
      this.uxGpsStatus.Text = "Loading gps status...";
      // 
      // uxUsedMapTabPage
      // 
      this.uxUsedMapTabPage.BackColor = System.Drawing.SystemColors.Control;
      this.uxUsedMapTabPage.Controls.Add(this.uxLastUsedMapFile);
      this.uxUsedMapTabPage.Location = new System.Drawing.Point(0, 0);
      this.uxUsedMapTabPage.Name = "uxUsedMapTabPage";
      this.uxUsedMapTabPage.Size = new System.Drawing.Size(305, 98);
      this.uxUsedMapTabPage.Text = "used map";
      this.uxUsedMapTabPage.Click += new System.EventHandler(this.uxUsedMapTabPage_Click);
      // 
      // uxLastUsedMapFile
      // 
      this.uxLastUsedMapFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxLastUsedMapFile.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
      this.uxLastUsedMapFile.Location = new System.Drawing.Point(3, 4);
      this.uxLastUsedMapFile.Name = "uxLastUsedMapFile";
      this.uxLastUsedMapFile.Size = new System.Drawing.Size(305, 96);
      this.uxLastUsedMapFile.Text = "no map information";
      // 
      // uxSettingsTabPage
      // 
      this.uxSettingsTabPage.BackColor = System.Drawing.SystemColors.Control;
      this.uxSettingsTabPage.Controls.Add(this.uxSimulateGps);
      this.uxSettingsTabPage.Controls.Add(this.uxSwitchGpsReceiverOff);
      this.uxSettingsTabPage.Controls.Add(this.uxUseGps);
      this.uxSettingsTabPage.Location = new System.Drawing.Point(0, 0);
      this.uxSettingsTabPage.Name = "uxSettingsTabPage";
      this.uxSettingsTabPage.Size = new System.Drawing.Size(305, 98);
      this.uxSettingsTabPage.Text = "Settings";
      this.uxSettingsTabPage.Click += new System.EventHandler(this.uxSettingsTabPage_Click);
      // 
      // uxSimulateGps
      // 
      this.uxSimulateGps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxSimulateGps.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.uxSimulateGps.Location = new System.Drawing.Point(4, 36);
      this.uxSimulateGps.Name = "uxSimulateGps";
      this.uxSimulateGps.Size = new System.Drawing.Size(302, 30);
      this.uxSimulateGps.TabIndex = 18;
      this.uxSimulateGps.Text = "simulate gps signal";
      this.uxSimulateGps.CheckedChanged += new System.EventHandler(this.uxSimulateGps_CheckStateChanged);
      // 
      // uxSwitchGpsReceiverOff
      // 
      this.uxSwitchGpsReceiverOff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
      this.uxSwitchGpsReceiverOff.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.uxSwitchGpsReceiverOff.Location = new System.Drawing.Point(4, 70);
      this.uxSwitchGpsReceiverOff.Name = "uxSwitchGpsReceiverOff";
      this.uxSwitchGpsReceiverOff.Size = new System.Drawing.Size(302, 30);
      this.uxSwitchGpsReceiverOff.TabIndex = 19;
      this.uxSwitchGpsReceiverOff.Text = "gps receiver off";
      this.uxSwitchGpsReceiverOff.CheckedChanged += new System.EventHandler(this.uxSwitchGpsReceiverOff_CheckStateChanged);
      // 
      // uxUseGps
      // 
      this.uxUseGps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxUseGps.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
      this.uxUseGps.Location = new System.Drawing.Point(4, 3);
      this.uxUseGps.Name = "uxUseGps";
      this.uxUseGps.Size = new System.Drawing.Size(302, 30);
      this.uxUseGps.TabIndex = 15;
      this.uxUseGps.Text = "fix to gps position";
      this.uxUseGps.CheckedChanged += new System.EventHandler(this.uxUseGps_CheckStateChanged);
      // 
      // uxStartupLatLonTabPage
      // 
      this.uxStartupLatLonTabPage.BackColor = System.Drawing.SystemColors.Control;
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupLatLonCurrentPos);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupCountryCity);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxSearchStartupLatLonFromByName);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupCountryCityLabel);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxKeyboardToggle);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxApplyStartupLatLon);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupLongitude);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupLatitude);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupLongitudeLabel);
      this.uxStartupLatLonTabPage.Controls.Add(this.uxStartupLatitudeLabel);
      this.uxStartupLatLonTabPage.Location = new System.Drawing.Point(0, 0);
      this.uxStartupLatLonTabPage.Name = "uxStartupLatLonTabPage";
      this.uxStartupLatLonTabPage.Size = new System.Drawing.Size(305, 98);
      this.uxStartupLatLonTabPage.Text = "startup lat/lon";
      this.uxStartupLatLonTabPage.Click += new System.EventHandler(this.uxStartupLatLonTabPage_Click);
      // 
      // uxStartupLatLonCurrentPos
      // 
      this.uxStartupLatLonCurrentPos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxStartupLatLonCurrentPos.Location = new System.Drawing.Point(3, 7);
      this.uxStartupLatLonCurrentPos.Name = "uxStartupLatLonCurrentPos";
      this.uxStartupLatLonCurrentPos.Size = new System.Drawing.Size(80, 22);
      this.uxStartupLatLonCurrentPos.TabIndex = 14;
      this.uxStartupLatLonCurrentPos.Text = "Current pos";
      this.uxStartupLatLonCurrentPos.Click += new System.EventHandler(this.uxStartupLatLonCurrentPos_Click);
      // 
      // uxStartupCountryCity
      // 
      this.uxStartupCountryCity.BackColor = System.Drawing.SystemColors.Info;
      this.uxStartupCountryCity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.uxStartupCountryCity.Items.Add("Japan");
      this.uxStartupCountryCity.Items.Add("Netherlands");
      this.uxStartupCountryCity.Items.Add("United States");
      this.uxStartupCountryCity.Items.Add("United Kingdom");
      this.uxStartupCountryCity.Items.Add("Germany");
      this.uxStartupCountryCity.Items.Add("Malaysia");
      this.uxStartupCountryCity.Items.Add("Hong Kong");
      this.uxStartupCountryCity.Items.Add("Poland");
      this.uxStartupCountryCity.Items.Add("Canada");
      this.uxStartupCountryCity.Items.Add("India");
      this.uxStartupCountryCity.Items.Add("Italy");
      this.uxStartupCountryCity.Items.Add("Singapore");
      this.uxStartupCountryCity.Items.Add("Australia");
      this.uxStartupCountryCity.Items.Add("Belgium");
      this.uxStartupCountryCity.Items.Add("Denmark");
      this.uxStartupCountryCity.Items.Add("Thailand");
      this.uxStartupCountryCity.Items.Add("Finland");
      this.uxStartupCountryCity.Items.Add("Austria");
      this.uxStartupCountryCity.Items.Add("Norway");
      this.uxStartupCountryCity.Items.Add("Philippines");
      this.uxStartupCountryCity.Location = new System.Drawing.Point(89, 32);
      this.uxStartupCountryCity.Name = "uxStartupCountryCity";
      this.uxStartupCountryCity.Size = new System.Drawing.Size(150, 26);
      this.uxStartupCountryCity.TabIndex = 10;
      this.uxStartupCountryCity.GotFocus += new System.EventHandler(this.uxStartupCountyCity_GotFocus);
      // 
      // uxSearchStartupLatLonFromByName
      // 
      this.uxSearchStartupLatLonFromByName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxSearchStartupLatLonFromByName.Location = new System.Drawing.Point(245, 7);
      this.uxSearchStartupLatLonFromByName.Name = "uxSearchStartupLatLonFromByName";
      this.uxSearchStartupLatLonFromByName.Size = new System.Drawing.Size(63, 48);
      this.uxSearchStartupLatLonFromByName.TabIndex = 9;
      this.uxSearchStartupLatLonFromByName.Text = "Search";
      this.uxSearchStartupLatLonFromByName.Click += new System.EventHandler(this.uxSearchStartupLatLonFromByName_Click);
      // 
      // uxStartupCountryCityLabel
      // 
      this.uxStartupCountryCityLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.uxStartupCountryCityLabel.Location = new System.Drawing.Point(-5, 35);
      this.uxStartupCountryCityLabel.Name = "uxStartupCountryCityLabel";
      this.uxStartupCountryCityLabel.Size = new System.Drawing.Size(80, 20);
      this.uxStartupCountryCityLabel.Text = "country / city";
      this.uxStartupCountryCityLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // uxKeyboardToggle
      // 
      this.uxKeyboardToggle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxKeyboardToggle.Location = new System.Drawing.Point(89, 7);
      this.uxKeyboardToggle.Name = "uxKeyboardToggle";
      this.uxKeyboardToggle.Size = new System.Drawing.Size(150, 22);
      this.uxKeyboardToggle.TabIndex = 5;
      this.uxKeyboardToggle.Text = "Show Hide Keybord";
      this.uxKeyboardToggle.Click += new System.EventHandler(this.uxKeyboardToggle_Click);
      // 
      // uxApplyStartupLatLon
      // 
      this.uxApplyStartupLatLon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxApplyStartupLatLon.Location = new System.Drawing.Point(245, 57);
      this.uxApplyStartupLatLon.Name = "uxApplyStartupLatLon";
      this.uxApplyStartupLatLon.Size = new System.Drawing.Size(63, 46);
      this.uxApplyStartupLatLon.TabIndex = 4;
      this.uxApplyStartupLatLon.Text = "Apply";
      this.uxApplyStartupLatLon.Click += new System.EventHandler(this.uxApplyStartupLatLon_Click);
      // 
      // uxStartupLongitude
      // 
      this.uxStartupLongitude.Location = new System.Drawing.Point(89, 81);
      this.uxStartupLongitude.Name = "uxStartupLongitude";
      this.uxStartupLongitude.Size = new System.Drawing.Size(150, 25);
      this.uxStartupLongitude.TabIndex = 3;
      this.uxStartupLongitude.GotFocus += new System.EventHandler(this.uxStartupLongitude_GotFocus);
      // 
      // uxStartupLatitude
      // 
      this.uxStartupLatitude.Location = new System.Drawing.Point(89, 58);
      this.uxStartupLatitude.Name = "uxStartupLatitude";
      this.uxStartupLatitude.Size = new System.Drawing.Size(150, 25);
      this.uxStartupLatitude.TabIndex = 2;
      this.uxStartupLatitude.TextChanged += new System.EventHandler(this.uxStartupLatitude_TextChanged);
      this.uxStartupLatitude.GotFocus += new System.EventHandler(this.uxStartupLatitude_GotFocus);
      // 
      // uxStartupLongitudeLabel
      // 
      this.uxStartupLongitudeLabel.Location = new System.Drawing.Point(3, 82);
      this.uxStartupLongitudeLabel.Name = "uxStartupLongitudeLabel";
      this.uxStartupLongitudeLabel.Size = new System.Drawing.Size(80, 20);
      this.uxStartupLongitudeLabel.Text = "longitude";
      this.uxStartupLongitudeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      this.uxStartupLongitudeLabel.ParentChanged += new System.EventHandler(this.uxStartupLongitudeLabel_ParentChanged);
      // 
      // uxStartupLatitudeLabel
      // 
      this.uxStartupLatitudeLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.uxStartupLatitudeLabel.Location = new System.Drawing.Point(-5, 59);
      this.uxStartupLatitudeLabel.Name = "uxStartupLatitudeLabel";
      this.uxStartupLatitudeLabel.Size = new System.Drawing.Size(80, 20);
      this.uxStartupLatitudeLabel.Text = "latitude";
      this.uxStartupLatitudeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      this.uxStartupLatitudeLabel.ParentChanged += new System.EventHandler(this.uxStartupLatitudeLabel_ParentChanged);
      // 
      // uxCLosePictureBox
      // 
      this.uxCLosePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxCLosePictureBox.Image")));
      this.uxCLosePictureBox.Location = new System.Drawing.Point(273, 5);
      this.uxCLosePictureBox.Name = "uxCLosePictureBox";
      this.uxCLosePictureBox.Size = new System.Drawing.Size(44, 41);
      this.uxCLosePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxCLosePictureBox.Click += new System.EventHandler(this.uxCLosePictureBox_Click);
      this.uxCLosePictureBox.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxCLosePictureBox.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxSatStatus11
      // 
      this.uxSatStatus11.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus11.Image")));
      this.uxSatStatus11.Location = new System.Drawing.Point(286, 8);
      this.uxSatStatus11.Name = "uxSatStatus11";
      this.uxSatStatus11.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxSatStatus11.Click += new System.EventHandler(this.uxSatStatus11_Click);
      // 
      // uxSatStatus10
      // 
      this.uxSatStatus10.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus10.Image")));
      this.uxSatStatus10.Location = new System.Drawing.Point(261, 8);
      this.uxSatStatus10.Name = "uxSatStatus10";
      this.uxSatStatus10.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxSatStatus10.Click += new System.EventHandler(this.uxSatStatus10_Click);
      // 
      // uxSatStatus9
      // 
      this.uxSatStatus9.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus9.Image")));
      this.uxSatStatus9.Location = new System.Drawing.Point(236, 8);
      this.uxSatStatus9.Name = "uxSatStatus9";
      this.uxSatStatus9.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxSatStatus9.Click += new System.EventHandler(this.uxSatStatus9_Click);
      // 
      // uxSatStatus8
      // 
      this.uxSatStatus8.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus8.Image")));
      this.uxSatStatus8.Location = new System.Drawing.Point(211, 8);
      this.uxSatStatus8.Name = "uxSatStatus8";
      this.uxSatStatus8.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxSatStatus8.Click += new System.EventHandler(this.uxSatStatus8_Click);
      // 
      // uxSatStatus7
      // 
      this.uxSatStatus7.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus7.Image")));
      this.uxSatStatus7.Location = new System.Drawing.Point(186, 8);
      this.uxSatStatus7.Name = "uxSatStatus7";
      this.uxSatStatus7.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus6
      // 
      this.uxSatStatus6.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus6.Image")));
      this.uxSatStatus6.Location = new System.Drawing.Point(161, 8);
      this.uxSatStatus6.Name = "uxSatStatus6";
      this.uxSatStatus6.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus5
      // 
      this.uxSatStatus5.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus5.Image")));
      this.uxSatStatus5.Location = new System.Drawing.Point(136, 8);
      this.uxSatStatus5.Name = "uxSatStatus5";
      this.uxSatStatus5.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus4
      // 
      this.uxSatStatus4.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus4.Image")));
      this.uxSatStatus4.Location = new System.Drawing.Point(111, 8);
      this.uxSatStatus4.Name = "uxSatStatus4";
      this.uxSatStatus4.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus3
      // 
      this.uxSatStatus3.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus3.Image")));
      this.uxSatStatus3.Location = new System.Drawing.Point(86, 8);
      this.uxSatStatus3.Name = "uxSatStatus3";
      this.uxSatStatus3.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus2
      // 
      this.uxSatStatus2.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus2.Image")));
      this.uxSatStatus2.Location = new System.Drawing.Point(61, 8);
      this.uxSatStatus2.Name = "uxSatStatus2";
      this.uxSatStatus2.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus1
      // 
      this.uxSatStatus1.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus1.Image")));
      this.uxSatStatus1.Location = new System.Drawing.Point(36, 8);
      this.uxSatStatus1.Name = "uxSatStatus1";
      this.uxSatStatus1.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxSatStatus0
      // 
      this.uxSatStatus0.Image = ((System.Drawing.Image)(resources.GetObject("uxSatStatus0.Image")));
      this.uxSatStatus0.Location = new System.Drawing.Point(11, 8);
      this.uxSatStatus0.Name = "uxSatStatus0";
      this.uxSatStatus0.Size = new System.Drawing.Size(20, 104);
      this.uxSatStatus0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      // 
      // uxControlPanel
      // 
      this.uxControlPanel.BackColor = System.Drawing.Color.White;
      this.uxControlPanel.Controls.Add(this.uxInfoBalloon);
      this.uxControlPanel.Controls.Add(this.uxMenuPictureBox);
      this.uxControlPanel.Controls.Add(this.uxMinimizePictureBox);
      this.uxControlPanel.Controls.Add(this.uxGpsMenuPictureBox);
      this.uxControlPanel.Controls.Add(this.uxPhonePictureBox);
      this.uxControlPanel.Controls.Add(this.uxZoomOutPictureBox);
      this.uxControlPanel.Controls.Add(this.uxZoomInPictureBox);
      this.uxControlPanel.Controls.Add(this.uxDrawGrid);
      this.uxControlPanel.Controls.Add(this.uxUseGPSTime);
      this.uxControlPanel.Controls.Add(this.uxUseFullScreen);
      this.uxControlPanel.Controls.Add(this.uxUseCache);
      this.uxControlPanel.Controls.Add(this.uxGridImagePictureBox);
      this.uxControlPanel.Controls.Add(this.uxSearchAndRouteMenu);
      this.uxControlPanel.Controls.Add(this.uxAddPOIPictureBox);
      this.uxControlPanel.Controls.Add(this.uxMoreButton);
      this.uxControlPanel.Controls.Add(this.uxCloseMapPicturebox);
      this.uxControlPanel.Controls.Add(this.uxShowGpsStatus);
      this.uxControlPanel.Controls.Add(this.uxShowMap);
      this.uxControlPanel.Controls.Add(this.uxPictureBoxAutoZoomLevel);
      this.uxControlPanel.Location = new System.Drawing.Point(0, 0);
      this.uxControlPanel.Name = "uxControlPanel";
      this.uxControlPanel.Size = new System.Drawing.Size(320, 240);
      // 
      // uxInfoBalloon
      // 
      this.uxInfoBalloon.Image = ((System.Drawing.Image)(resources.GetObject("uxInfoBalloon.Image")));
      this.uxInfoBalloon.Location = new System.Drawing.Point(14, 16);
      this.uxInfoBalloon.Name = "uxInfoBalloon";
      this.uxInfoBalloon.Size = new System.Drawing.Size(256, 174);
      this.uxInfoBalloon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxInfoBalloon.Visible = false;
      // 
      // uxMenuPictureBox
      // 
      this.uxMenuPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxMenuPictureBox.Image")));
      this.uxMenuPictureBox.Location = new System.Drawing.Point(211, 149);
      this.uxMenuPictureBox.Name = "uxMenuPictureBox";
      this.uxMenuPictureBox.Size = new System.Drawing.Size(128, 128);
      this.uxMenuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxMenuPictureBox.Visible = false;
      // 
      // uxMinimizePictureBox
      // 
      this.uxMinimizePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxMinimizePictureBox.Image")));
      this.uxMinimizePictureBox.Location = new System.Drawing.Point(184, 149);
      this.uxMinimizePictureBox.Name = "uxMinimizePictureBox";
      this.uxMinimizePictureBox.Size = new System.Drawing.Size(128, 128);
      this.uxMinimizePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxMinimizePictureBox.Visible = false;
      // 
      // uxGpsMenuPictureBox
      // 
      this.uxGpsMenuPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxGpsMenuPictureBox.Image")));
      this.uxGpsMenuPictureBox.Location = new System.Drawing.Point(165, 149);
      this.uxGpsMenuPictureBox.Name = "uxGpsMenuPictureBox";
      this.uxGpsMenuPictureBox.Size = new System.Drawing.Size(128, 128);
      this.uxGpsMenuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxGpsMenuPictureBox.Visible = false;
      // 
      // uxPhonePictureBox
      // 
      this.uxPhonePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxPhonePictureBox.Image")));
      this.uxPhonePictureBox.Location = new System.Drawing.Point(111, 149);
      this.uxPhonePictureBox.Name = "uxPhonePictureBox";
      this.uxPhonePictureBox.Size = new System.Drawing.Size(128, 128);
      this.uxPhonePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxPhonePictureBox.Visible = false;
      // 
      // uxZoomOutPictureBox
      // 
      this.uxZoomOutPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxZoomOutPictureBox.Image")));
      this.uxZoomOutPictureBox.Location = new System.Drawing.Point(57, 149);
      this.uxZoomOutPictureBox.Name = "uxZoomOutPictureBox";
      this.uxZoomOutPictureBox.Size = new System.Drawing.Size(128, 128);
      this.uxZoomOutPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxZoomOutPictureBox.Visible = false;
      // 
      // uxZoomInPictureBox
      // 
      this.uxZoomInPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxZoomInPictureBox.Image")));
      this.uxZoomInPictureBox.Location = new System.Drawing.Point(7, 149);
      this.uxZoomInPictureBox.Name = "uxZoomInPictureBox";
      this.uxZoomInPictureBox.Size = new System.Drawing.Size(128, 128);
      this.uxZoomInPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxZoomInPictureBox.Visible = false;
      // 
      // uxDrawGrid
      // 
      this.uxDrawGrid.Checked = true;
      this.uxDrawGrid.CheckState = System.Windows.Forms.CheckState.Checked;
      this.uxDrawGrid.Location = new System.Drawing.Point(160, 85);
      this.uxDrawGrid.Name = "uxDrawGrid";
      this.uxDrawGrid.Size = new System.Drawing.Size(100, 20);
      this.uxDrawGrid.TabIndex = 35;
      this.uxDrawGrid.Text = "Grid lines";
      this.uxDrawGrid.CheckedChanged += new System.EventHandler(this.uxDrawGrid_CheckStateChanged);
      // 
      // uxUseGPSTime
      // 
      this.uxUseGPSTime.Location = new System.Drawing.Point(3, 85);
      this.uxUseGPSTime.Name = "uxUseGPSTime";
      this.uxUseGPSTime.Size = new System.Drawing.Size(152, 20);
      this.uxUseGPSTime.TabIndex = 26;
      this.uxUseGPSTime.Text = "GPS Time";
      // 
      // uxUseFullScreen
      // 
      this.uxUseFullScreen.Checked = true;
      this.uxUseFullScreen.CheckState = System.Windows.Forms.CheckState.Checked;
      this.uxUseFullScreen.Location = new System.Drawing.Point(160, 65);
      this.uxUseFullScreen.Name = "uxUseFullScreen";
      this.uxUseFullScreen.Size = new System.Drawing.Size(100, 20);
      this.uxUseFullScreen.TabIndex = 17;
      this.uxUseFullScreen.Text = "Full screen";
      this.uxUseFullScreen.CheckedChanged += new System.EventHandler(this.uxUseFullScreen_CheckStateChanged);
      // 
      // uxUseCache
      // 
      this.uxUseCache.Checked = true;
      this.uxUseCache.CheckState = System.Windows.Forms.CheckState.Checked;
      this.uxUseCache.Location = new System.Drawing.Point(3, 65);
      this.uxUseCache.Name = "uxUseCache";
      this.uxUseCache.Size = new System.Drawing.Size(152, 20);
      this.uxUseCache.TabIndex = 8;
      this.uxUseCache.Text = "Use  cache";
      this.uxUseCache.CheckedChanged += new System.EventHandler(this.uxUseCache_CheckStateChanged);
      // 
      // uxGridImagePictureBox
      // 
      this.uxGridImagePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxGridImagePictureBox.Image")));
      this.uxGridImagePictureBox.Location = new System.Drawing.Point(81, 74);
      this.uxGridImagePictureBox.Name = "uxGridImagePictureBox";
      this.uxGridImagePictureBox.Size = new System.Drawing.Size(53, 50);
      this.uxGridImagePictureBox.Visible = false;
      // 
      // uxSearchAndRouteMenu
      // 
      this.uxSearchAndRouteMenu.Image = ((System.Drawing.Image)(resources.GetObject("uxSearchAndRouteMenu.Image")));
      this.uxSearchAndRouteMenu.Location = new System.Drawing.Point(4, 168);
      this.uxSearchAndRouteMenu.Name = "uxSearchAndRouteMenu";
      this.uxSearchAndRouteMenu.Size = new System.Drawing.Size(100, 70);
      this.uxSearchAndRouteMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxSearchAndRouteMenu.Click += new System.EventHandler(this.uxSearchAndRouteMenu_Click);
      this.uxSearchAndRouteMenu.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxSearchAndRouteMenu.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxAddPOIPictureBox
      // 
      this.uxAddPOIPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxAddPOIPictureBox.Image")));
      this.uxAddPOIPictureBox.Location = new System.Drawing.Point(108, 168);
      this.uxAddPOIPictureBox.Name = "uxAddPOIPictureBox";
      this.uxAddPOIPictureBox.Size = new System.Drawing.Size(100, 70);
      this.uxAddPOIPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxAddPOIPictureBox.Click += new System.EventHandler(this.uxAddPOIPictureBox_Click);
      this.uxAddPOIPictureBox.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxAddPOIPictureBox.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxMoreButton
      // 
      this.uxMoreButton.Image = ((System.Drawing.Image)(resources.GetObject("uxMoreButton.Image")));
      this.uxMoreButton.Location = new System.Drawing.Point(212, 5);
      this.uxMoreButton.Name = "uxMoreButton";
      this.uxMoreButton.Size = new System.Drawing.Size(100, 57);
      this.uxMoreButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxMoreButton.Click += new System.EventHandler(this.uxMoreButton_Click);
      this.uxMoreButton.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxMoreButton.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxCloseMapPicturebox
      // 
      this.uxCloseMapPicturebox.Image = ((System.Drawing.Image)(resources.GetObject("uxCloseMapPicturebox.Image")));
      this.uxCloseMapPicturebox.Location = new System.Drawing.Point(108, 5);
      this.uxCloseMapPicturebox.Name = "uxCloseMapPicturebox";
      this.uxCloseMapPicturebox.Size = new System.Drawing.Size(100, 57);
      this.uxCloseMapPicturebox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxCloseMapPicturebox.Click += new System.EventHandler(this.uxCloseMapPicturebox_Click);
      this.uxCloseMapPicturebox.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxCloseMapPicturebox.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxShowGpsStatus
      // 
      this.uxShowGpsStatus.Image = ((System.Drawing.Image)(resources.GetObject("uxShowGpsStatus.Image")));
      this.uxShowGpsStatus.Location = new System.Drawing.Point(212, 168);
      this.uxShowGpsStatus.Name = "uxShowGpsStatus";
      this.uxShowGpsStatus.Size = new System.Drawing.Size(100, 70);
      this.uxShowGpsStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxShowGpsStatus.Click += new System.EventHandler(this.uxShowGpsStatus_Click);
      this.uxShowGpsStatus.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxShowGpsStatus.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxShowMap
      // 
      this.uxShowMap.Image = ((System.Drawing.Image)(resources.GetObject("uxShowMap.Image")));
      this.uxShowMap.Location = new System.Drawing.Point(4, 5);
      this.uxShowMap.Name = "uxShowMap";
      this.uxShowMap.Size = new System.Drawing.Size(100, 57);
      this.uxShowMap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxShowMap.Click += new System.EventHandler(this.uxShowMap_Click);
      this.uxShowMap.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxShowMap.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxPictureBoxAutoZoomLevel
      // 
      this.uxPictureBoxAutoZoomLevel.Image = ((System.Drawing.Image)(resources.GetObject("uxPictureBoxAutoZoomLevel.Image")));
      this.uxPictureBoxAutoZoomLevel.Location = new System.Drawing.Point(4, 105);
      this.uxPictureBoxAutoZoomLevel.Name = "uxPictureBoxAutoZoomLevel";
      this.uxPictureBoxAutoZoomLevel.Size = new System.Drawing.Size(310, 60);
      this.uxPictureBoxAutoZoomLevel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxPictureBoxAutoZoomLevel.Click += new System.EventHandler(this.uxPictureBoxAutoZoomLevel_Click);
      this.uxPictureBoxAutoZoomLevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.uxPictureBoxAutoZoomLevel_MouseDown);
      // 
      // uxMapPanel
      // 
      this.uxMapPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
      this.uxMapPanel.Controls.Add(this.uxLocation);
      this.uxMapPanel.Controls.Add(this.uxPictureMap);
      this.uxMapPanel.Location = new System.Drawing.Point(0, 0);
      this.uxMapPanel.Name = "uxMapPanel";
      this.uxMapPanel.Size = new System.Drawing.Size(320, 240);
      // 
      // uxLocation
      // 
      this.uxLocation.Location = new System.Drawing.Point(1, 42);
      this.uxLocation.Name = "uxLocation";
      this.uxLocation.Size = new System.Drawing.Size(20, 20);
      this.uxLocation.TabIndex = 13;
      this.uxLocation.Visible = false;
      // 
      // uxMakeCall
      // 
      this.uxMakeCall.Image = ((System.Drawing.Image)(resources.GetObject("uxMakeCall.Image")));
      this.uxMakeCall.Location = new System.Drawing.Point(0, 0);
      this.uxMakeCall.Name = "uxMakeCall";
      this.uxMakeCall.Size = new System.Drawing.Size(44, 44);
      this.uxMakeCall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxMakeCall.Click += new System.EventHandler(this.uxMakeCall_Click);
      // 
      // uxCenterPanel
      // 
      this.uxCenterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxCenterPanel.Location = new System.Drawing.Point(0, 0);
      this.uxCenterPanel.Name = "uxCenterPanel";
      this.uxCenterPanel.Size = new System.Drawing.Size(320, 240);
      // 
      // openFileDialog1
      // 
      this.openFileDialog1.FileName = "openFileDialog1";
      // 
      // uxInitialLoadMapTimer
      // 
      this.uxInitialLoadMapTimer.Enabled = true;
      this.uxInitialLoadMapTimer.Interval = 250;
      this.uxInitialLoadMapTimer.Tick += new System.EventHandler(this.uxInitialLoadMapTimer_Tick);
      // 
      // uxGpsUpdateTimer
      // 
      this.uxGpsUpdateTimer.Interval = 200;
      this.uxGpsUpdateTimer.Tick += new System.EventHandler(this.uxGpsUpdateTimer_Tick);
      // 
      // uxQuickInfoMenu
      // 
      this.uxQuickInfoMenu.BackColor = System.Drawing.Color.Black;
      this.uxQuickInfoMenu.Controls.Add(this.uxCoords);
      this.uxQuickInfoMenu.Controls.Add(this.uxTrackLength);
      this.uxQuickInfoMenu.Controls.Add(this.uxLon);
      this.uxQuickInfoMenu.Controls.Add(this.uxLat);
      this.uxQuickInfoMenu.Controls.Add(this.uxReroutePictureBox);
      this.uxQuickInfoMenu.Location = new System.Drawing.Point(0, 196);
      this.uxQuickInfoMenu.Name = "uxQuickInfoMenu";
      this.uxQuickInfoMenu.Size = new System.Drawing.Size(117, 44);
      // 
      // uxCoords
      // 
      this.uxCoords.BackColor = System.Drawing.Color.White;
      this.uxCoords.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
      this.uxCoords.Location = new System.Drawing.Point(0, 0);
      this.uxCoords.Name = "uxCoords";
      this.uxCoords.Size = new System.Drawing.Size(117, 31);
      this.uxCoords.TabIndex = 24;
      this.uxCoords.Text = "0";
      this.uxCoords.Click += new System.EventHandler(this.uxCoords_Click);
      // 
      // uxReroutePictureBox
      // 
      this.uxReroutePictureBox.BackColor = System.Drawing.Color.SlateGray;
      this.uxReroutePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("uxReroutePictureBox.Image")));
      this.uxReroutePictureBox.Location = new System.Drawing.Point(1, 0);
      this.uxReroutePictureBox.Name = "uxReroutePictureBox";
      this.uxReroutePictureBox.Size = new System.Drawing.Size(117, 31);
      this.uxReroutePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxReroutePictureBox.Visible = false;
      this.uxReroutePictureBox.Click += new System.EventHandler(this.uxReroutePictureBox_Click);
      // 
      // uxQuickOptionsPictureButton
      // 
      this.uxQuickOptionsPictureButton.Image = ((System.Drawing.Image)(resources.GetObject("uxQuickOptionsPictureButton.Image")));
      this.uxQuickOptionsPictureButton.Location = new System.Drawing.Point(116, 0);
      this.uxQuickOptionsPictureButton.Name = "uxQuickOptionsPictureButton";
      this.uxQuickOptionsPictureButton.Size = new System.Drawing.Size(44, 44);
      this.uxQuickOptionsPictureButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxQuickOptionsPictureButton.Click += new System.EventHandler(this.uxQuickOptionsPictureButton_Click);
      this.uxQuickOptionsPictureButton.MouseDown += new MouseEventHandler(this.IncreasePictureBox);
      this.uxQuickOptionsPictureButton.MouseUp += new MouseEventHandler(this.DecreasePictureBox);
      // 
      // uxHideButton
      // 
      this.uxHideButton.Image = ((System.Drawing.Image)(resources.GetObject("uxHideButton.Image")));
      this.uxHideButton.Location = new System.Drawing.Point(0, 0);
      this.uxHideButton.Name = "uxHideButton";
      this.uxHideButton.Size = new System.Drawing.Size(44, 44);
      this.uxHideButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.uxHideButton.Click += new System.EventHandler(this.uxHideButton_Click);
      // 
      // uxQuickZoomMenu
      // 
      this.uxQuickZoomMenu.BackColor = System.Drawing.Color.Transparent;
      this.uxQuickZoomMenu.Controls.Add(this.uxQuickZoomIn);
      this.uxQuickZoomMenu.Location = new System.Drawing.Point(276, 57);
      this.uxQuickZoomMenu.Name = "uxQuickZoomMenu";
      this.uxQuickZoomMenu.Size = new System.Drawing.Size(44, 44);
      this.uxQuickZoomMenu.Visible = false;
      // 
      // uxQuickZoomIn
      // 
      this.uxQuickZoomIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxQuickZoomIn.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
      this.uxQuickZoomIn.Location = new System.Drawing.Point(0, 0);
      this.uxQuickZoomIn.Name = "uxQuickZoomIn";
      this.uxQuickZoomIn.Size = new System.Drawing.Size(44, 44);
      this.uxQuickZoomIn.TabIndex = 1;
      this.uxQuickZoomIn.Text = "+";
      this.uxQuickZoomIn.Click += new System.EventHandler(this.uxQuickZoomIn_Click);
      // 
      // uxQuickZoomOut
      // 
      this.uxQuickZoomOut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxQuickZoomOut.Font = new System.Drawing.Font("Tahoma", 26F, System.Drawing.FontStyle.Bold);
      this.uxQuickZoomOut.Location = new System.Drawing.Point(0, 0);
      this.uxQuickZoomOut.Name = "uxQuickZoomOut";
      this.uxQuickZoomOut.Size = new System.Drawing.Size(44, 44);
      this.uxQuickZoomOut.TabIndex = 2;
      this.uxQuickZoomOut.Text = "-";
      this.uxQuickZoomOut.Click += new System.EventHandler(this.uxQuickZoomOut_Click);
      // 
      // uxGpsOnOff
      // 
      this.uxGpsOnOff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.uxGpsOnOff.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
      this.uxGpsOnOff.Location = new System.Drawing.Point(0, 0);
      this.uxGpsOnOff.Name = "uxGpsOnOff";
      this.uxGpsOnOff.Size = new System.Drawing.Size(44, 44);
      this.uxGpsOnOff.TabIndex = 2;
      this.uxGpsOnOff.Text = "gps";
      this.uxGpsOnOff.Click += new System.EventHandler(this.uxGpsOnOff_Click);
      // 
      // zoomInZoomOutCheckTimer
      // 
      this.zoomInZoomOutCheckTimer.Interval = 350;
      this.zoomInZoomOutCheckTimer.Tick += new System.EventHandler(this.zoomInZoomOutCheckTimer_Tick);
      // 
      // uxNetworkLostMessageShownTimer
      // 
      this.uxNetworkLostMessageShownTimer.Interval = 2000;
      this.uxNetworkLostMessageShownTimer.Tick += new System.EventHandler(this.uxNetworkLostMessageShownTimer_Tick);
      // 
      // uxRouteDescribtionPanel
      // 
      this.uxRouteDescribtionPanel.BackColor = System.Drawing.Color.Blue;
      this.uxRouteDescribtionPanel.Controls.Add(this.uxRouteDescriptionTextBox);
      this.uxRouteDescribtionPanel.Location = new System.Drawing.Point(0, 0);
      this.uxRouteDescribtionPanel.Name = "uxRouteDescribtionPanel";
      this.uxRouteDescribtionPanel.Size = new System.Drawing.Size(320, 48);
      // 
      // uxRouteDescriptionTextBox
      // 
      this.uxRouteDescriptionTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
      this.uxRouteDescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.uxRouteDescriptionTextBox.Font = new System.Drawing.Font("MS Mincho", 15F, System.Drawing.FontStyle.Bold);
      this.uxRouteDescriptionTextBox.ForeColor = System.Drawing.Color.White;
      this.uxRouteDescriptionTextBox.Location = new System.Drawing.Point(0, 0);
      this.uxRouteDescriptionTextBox.Multiline = true;
      this.uxRouteDescriptionTextBox.Name = "uxRouteDescriptionTextBox";
      this.uxRouteDescriptionTextBox.ReadOnly = true;
      this.uxRouteDescriptionTextBox.Size = new System.Drawing.Size(320, 48);
      this.uxRouteDescriptionTextBox.TabIndex = 0;
      this.uxRouteDescriptionTextBox.Text = "The route description";
      // 
      // uxCoordsMakeVisibleAgainTimer
      // 
      this.uxCoordsMakeVisibleAgainTimer.Interval = 30000;
      this.uxCoordsMakeVisibleAgainTimer.Tick += new System.EventHandler(this.uxCoordsMakeVisibleAgainTimer_Tick);
      // 
      // uxCheckIfRerouteIsRequested
      // 
      this.uxCheckIfRerouteIsRequested.Enabled = true;
      this.uxCheckIfRerouteIsRequested.Interval = 2000;
      this.uxCheckIfRerouteIsRequested.Tick += new System.EventHandler(this.uxCheckIfRerouteIsRequested_Tick);
      // 
      // uxUpdateMapProgressTimer
      // 
      this.uxUpdateMapProgressTimer.Tick += new System.EventHandler(this.uxUpdateMapProgressTimer_Tick);
      // 
      // uxGpsInfoScreenKeyboad
      // 
      this.uxGpsInfoScreenKeyboad.BackColor = System.Drawing.SystemColors.MenuText;
      this.uxGpsInfoScreenKeyboad.Font = new System.Drawing.Font("MS Mincho", 8F, System.Drawing.FontStyle.Regular);
      this.uxGpsInfoScreenKeyboad.Location = new System.Drawing.Point(3, -3);
      this.uxGpsInfoScreenKeyboad.Name = "uxGpsInfoScreenKeyboad";
      this.uxGpsInfoScreenKeyboad.Size = new System.Drawing.Size(320, 116);
      this.uxGpsInfoScreenKeyboad.TabIndex = 47;
      this.uxGpsInfoScreenKeyboad.Visible = false;
      this.uxGpsInfoScreenKeyboad.BackSpace += new QWERTYKeyBoard.BackSpaceDelegate(this.uxGpsInfoScreenKeyboad_BackSpace);
      this.uxGpsInfoScreenKeyboad.KeyPressed += new QWERTYKeyBoard.KeyPressedDelegate(this.uxGpsInfoScreenKeyboad_KeyPressed);
      // 
      // GpsInfo
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(320, 240);
      this.ControlBox = false;
      this.Controls.Add(this.uxControlPanel);
      this.Controls.Add(this.uxRouteDescribtionPanel);
      this.Controls.Add(this.uxQuickInfoMenu);
      this.Controls.Add(this.uxGpsStatusPanel);
      this.Controls.Add(this.uxProgressPanel);
      this.Controls.Add(this.uxQuickZoomMenu);
      this.Controls.Add(this.uxMapPanel);
      this.Controls.Add(this.uxCenterPanel);
      this.Font = new System.Drawing.Font("MS Mincho", 10F, System.Drawing.FontStyle.Regular);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "GpsInfo";
      this.Text = "GpsInfo";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Deactivate += new System.EventHandler(this.GpsInfo_Deactivate);
      this.Load += new System.EventHandler(this.GpsInfo_Load);
      this.Closed += new System.EventHandler(this.GpsInfo_Closed);
      this.Activated += new System.EventHandler(this.GpsInfo_Activated);
      this.GotFocus += new System.EventHandler(this.GpsInfo_GotFocus);
      this.Resize += new System.EventHandler(this.GpsInfo_Resize);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GpsInfo_KeyDown);
      this.uxProgressPanel.ResumeLayout(false);
      this.uxGpsStatusPanel.ResumeLayout(false);
      this.uxGpsStatusTabControl.ResumeLayout(false);
      this.uxGpsInfoTabPage.ResumeLayout(false);
      this.uxUsedMapTabPage.ResumeLayout(false);
      this.uxSettingsTabPage.ResumeLayout(false);
      this.uxStartupLatLonTabPage.ResumeLayout(false);
      this.uxControlPanel.ResumeLayout(false);
      this.uxMapPanel.ResumeLayout(false);
      this.uxQuickInfoMenu.ResumeLayout(false);
      this.uxQuickZoomMenu.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
      this.uxRouteDescribtionPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
