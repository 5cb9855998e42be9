/*
 * Loads and shows the maps, rebuilds the saved routes into one track, caches the visible tiles per
 * depth, and turns taps, drags and timer ticks into map updates for the main form. GpsInfo_Load
 * only starts uxInitialLoadMapTimer. Its single tick gets the singletons, loads the map folders
 * (or shows an already loaded map), connects the GPS reader and falls back to simulation, then
 * starts uxGpsUpdateTimer and calls LoadRoute. After that, uxPictureMap_MouseUp either runs an
 * overlay button or pans the map. uxGpsUpdateTimer_Tick keeps the map centred on the GPS position
 * and retries a lower depth. The methods share mapLoader, the per-depth shadow tile arrays and the
 * shadowDepths list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Net;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using TalbeTo.GpsAssembly;
using TalbeTo.GMapCF;
using TalbeTo.Utils;


namespace TalbeTo
{
    /// <summary>
    /// Main GUI class for TalbeTo
    /// </summary>
    public partial class GpsInfo : Form
    {
        bool gpsInfovisible = false;
        bool updateMapAtMinMaxZoom = true;
        bool loadPreviousTrack = false;
        bool loadLastPositionAndMap = false;

        DataTable imageNameTable = new DataTable();
        DataTable satImageNameTable = new DataTable();


        delegate void TrackDelegate(List<PointLatLng> points);

        /// <summary>
        /// Reports network timeouts from the map file manager. Nothing is shown while network use
        /// is already off. Otherwise the label shows the count. From the second timeout on, a
        /// dialog is shown and network use is switched off, so later calls skip this block. For
        /// example, count 1 only updates the label, and count 2 shows the dialog and disables the
        /// network.
        /// </summary>
        public void NetworkTimeOutHandler(object sender, int timeoutCount, WebException ex)
        {
            if (GpsMapFileManager.Instance.UseNetwork)
            {
                uxNetworkTimeout.Visible = true;
                uxNetworkTimeout.Text = "Network timeout no " + timeoutCount.ToString();
                if (timeoutCount >= 2)
                {
                    if (ex != null)
                    {
                        // A message containing "403" gets the Stop icon. Any other server message
                        // gets the exclamation icon.
                        if (ex.Message.Contains("403"))
                        {
                            MessageBox.Show(ex.Message, "Information of remote server", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            MessageBox.Show(ex.Message, "Information of remote server", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        // A null exception is reported as a lost provider or storage card rather
                        // than a server message.
                        MessageBox.Show("Connection map provider or storage card lost", "No map available", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    GpsMapFileManager.Instance.UseNetwork = false;
                    uxNetworkTimeout.Text = "Network disabled";
                }
                // Lets the form repaint the label before control returns to the caller.
                Application.DoEvents();
            }
            // Enabled on every call. While this timer runs, ProgessUpdater keeps the progress
            // panel visible even at high progress.
            uxNetworkLostMessageShownTimer.Enabled = true;
        }

        /// <summary>
        /// Shows a line counter such as "12/340" and moves the bar. progressBar must lie inside the
        /// bar's Minimum..Maximum range, or setting Value throws.
        /// </summary>
        public void ProgessHandler(object sender, int progressBar, int lineNum, int totalNumberOfLines)
        {
            uxCoords.Text = lineNum.ToString() + "/" + totalNumberOfLines;
            uxProgressBar.Value = progressBar;
        }

        public void RoutingProgressHandler(object sender, int progress)
        {
            // Forwards to the private, throttled ProgressHandler, which drops repeated values and
            // marshals to the UI thread.
            ProgressHandler(sender, progress);
        }

        public void ExceptionHandler(object sender, Exception e)
        {
            MessageBox.Show(e.Message + "\r\n" + e.StackTrace, "Exception in GpsAssembly", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shrinks the form to 1x1 at the origin and disables the GPS device, the reader and the
        /// map file manager, so no GPS or tile work runs while another window is active.
        /// uxGpsUpdateTimer_Tick checks the manager's Enabled flag and does nothing while it is
        /// false.
        /// </summary>
        private void GpsInfo_Deactivate(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            GpsInfoWidth = 1;
            GpsInfoHeight = 1;
            Top = 0;
            Left = 0;
            GpsReader.Instance.GpsDevice.Enabled = false;
            GpsReader.Instance.Enabled = false;
            GpsMapFileManager.Instance.Enabled = false;
            
        }

        private void GpsInfo_Activated(object sender, EventArgs e)
        {
            // Undoes GpsInfo_Deactivate. The form is set to full screen size and the three
            // components are enabled again in reverse order: manager, then reader, then device.
            WindowState = FormWindowState.Maximized;
            GpsInfoHeight = Screen.PrimaryScreen.Bounds.Height;
            GpsInfoWidth = Screen.PrimaryScreen.Bounds.Width;
            Top = 0;
            Left = 0;
            Show();
            // Set to Maximized again after Show, so the form is maximized once it is visible.
            WindowState = FormWindowState.Maximized;
            GpsMapFileManager.Instance.Enabled = true;
            GpsReader.Instance.Enabled = true;
            GpsReader.Instance.GpsDevice.Enabled = true;
            // Redraws on activation only when updateOnActivation is set, passing updateNeeded
            // through.
            if (updateOnActivation)
            {
                UpdateMap(updateNeeded);
            }
        }

        private void GpsInfo_GotFocus(object sender, EventArgs e)
        {
            // Resizes to the primary screen on focus without changing the window state or the
            // enabled components.
            GpsInfoHeight = Screen.PrimaryScreen.Bounds.Height;
            GpsInfoWidth = Screen.PrimaryScreen.Bounds.Width;
            Top = 0;
            Left = 0;
        }

        private void GpsInfo_Load(object sender, EventArgs e)
        {
            // set panel(s) invisible
            uxControlPanel.Visible = false;

            // start the timer to show the maps after start of program
            uxInitialLoadMapTimer.Enabled = true;

            uxUseGps.Checked = mapLoader.GotoCurPosition;
            // Green on black marks the map as locked to the GPS position; black on red marks it as
            // unlocked.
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

            // The coordinate arguments start from the tracker's current route endpoints, as
            // strings.
            latOrigArg = GpsTracker.Instance.routeOrigLat;
            lngOrigArg = GpsTracker.Instance.routeOrigLng;
            latDestArg = GpsTracker.Instance.routeDestLat;
            lngDestArg = GpsTracker.Instance.routeDestLng;
        }

        public void PreCreateTrackHandler(object sender, EventArgs e)
        {
            // LoadRoute sets skipPreCreateTrackHandler, so the routing-service dialog appears only
            // for tracks the user creates, not for each saved route rebuilt at start.
            if (!skipPreCreateTrackHandler)
            {
                RoutingServiceAndTravelType routingServiceAndTravelTypeForm = new RoutingServiceAndTravelType();
                routingServiceAndTravelTypeForm.ShowDialog();
                routingServiceAndTravelTypeForm = null;
            }
        }

        public void PostCreateTrackHandler(object sender, EventArgs e)
        {
            // Saves to "default.gpsTracker" under the same flag, so rebuilding the saved routes
            // does not write the file again.
            if (!skipPreCreateTrackHandler)
            {
                GpsTracker.Instance.Save("default.gpsTracker");
            }
        }

        /// <summary>
        /// Rebuilds the tracker's track from its saved routes. Each route is routed from origin to
        /// destination and densified to about one point per 100 m. Each route that yields points is
        /// appended to one combined track. Any exception stops the remaining routes.
        /// skipPreCreateTrackHandler is set at entry and cleared after the catch, which takes any
        /// exception, so it is cleared on both paths.
        /// </summary>
        public void LoadRoute()
        {
            skipPreCreateTrackHandler = true;
            try
            {
                GoogleMaps gMapControl = new GoogleMaps();
                gMapControl.Cache.CacheLocation = GpsMapLoader.Instance.CachePath;
                bool allConvertedOK = true;
                bool firstCall = true;

                // Works on a copy of the routes, because GpsTracker.Clear empties the saved routes
                // and routing records them again. The loop would otherwise walk a collection that
                // changes under it.
                List<TalbeTo.GpsAssembly.GpsTracker.Route> routes = new List<TalbeTo.GpsAssembly.GpsTracker.Route>();
                foreach (TalbeTo.GpsAssembly.GpsTracker.Route route in GpsTracker.Instance.Routes)
                {
                    routes.Add(new TalbeTo.GpsAssembly.GpsTracker.Route(route.RouteName, route.RouteOrigLat, route.RouteOrigLng, route.RouteDestLat, route.RouteDestLng, route.RouteTravelType));
                }
                
                foreach (TalbeTo.GpsAssembly.GpsTracker.Route route in routes)
                {
                    double lat1 = 0.0;
                    double lng1 = 0.0;
                    double lat2 = 0.0;
                    double lng2 = 0.0;

                    latOrigArg = route.RouteOrigLat;
                    lngOrigArg = route.RouteOrigLng;
                    latDestArg = route.RouteDestLat;
                    lngDestArg = route.RouteDestLng;

                    // Once a route has an empty coordinate string, allConvertedOK stays false and
                    // this route and every later route are skipped.
                    if (allConvertedOK)
                    {
                        if ((latOrigArg.Length > 0) && (lngOrigArg.Length > 0) && (latDestArg.Length > 0) && (lngDestArg.Length > 0))
                        {
                            // InvariantCulture parses "52.37" with a dot whatever the device
                            // locale. A malformed string throws FormatException, which ends the
                            // whole loop in the catch below.
                            lat1 = Double.Parse(latOrigArg, System.Globalization.CultureInfo.InvariantCulture);
                            lng1 = Double.Parse(lngOrigArg, System.Globalization.CultureInfo.InvariantCulture);

                            lat2 = Double.Parse(latDestArg, System.Globalization.CultureInfo.InvariantCulture);
                            lng2 = Double.Parse(lngDestArg, System.Globalization.CultureInfo.InvariantCulture);
                            allConvertedOK = true;
                        }
                        else
                        {
                            allConvertedOK = false;
                        }
                    }

                    if (allConvertedOK)
                    {
                        bool friendlyOverView = false;
                        uxProgressBar.Value = 0;
                        uxProgressBar.Visible = true;
                        uxProgressPanel.Visible = true;
                        uxProgressPanel.TopLevelControl.BringToFront();
                        uxProgressPanel.BringToFront();
                        Application.DoEvents();
                        GpsTracker.Instance.TravelingType = GpsTracker.Instance.GetTravelTypeFromString(route.RouteTravelType);
                        GoogleMaps.BaseRouteDescriptions baseRouteDescriptions;
                        // Clear also empties the saved routes, so it comes before the route is
                        // recorded again
                        if (firstCall)
                        {
                            GpsTracker.Instance.Clear();
                        }
                        // Longitude is passed before latitude for both ends. firstCall is true
                        // until a route has produced points.
                        List<PointLatLng> ptsList = GpsTracker.Instance.CreateNewTrackBetweenOrigAndDest(
                            lng1, lat1, lng2, lat2, out baseRouteDescriptions, GpsMapLoader.Instance.UseCache, out friendlyOverView, firstCall);
                        uxProgressPanel.Visible = false;
                        uxProgressBar.Value = 0;
                        // A null list or a single point counts as no route. firstCall stays true,
                        // so the next route clears the tracker again.
                        if ((ptsList == null) || (ptsList.Count <= 1))
                        {
                            MessageBox.Show("Sorry, No route found.", "Navigate route", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            GpsTracker gpsTracker = GpsTracker.Instance;

                            // The first route that yields points ends the clearing. Later routes
                            // append to it, so all saved routes end up as one combined track.
                            if (firstCall)
                            {
                                firstCall = false;
                            }

                            gpsTracker.routeDescriptions.Add(baseRouteDescriptions);

                            long totalCount = ptsList.Count;
                            long count = 0;
                            double lastLng = -1000;
                            double lastLat = -1000;
                            int prevProgress = 0;
                            foreach (PointLatLng point in ptsList)
                            {
                                // Integer percent of the points handled so far. For example, with
                                // 250 points, count 5 gives 500/250 = 2. The value is capped at
                                // 99, and the UI is pumped only when the value changes, so there
                                // are at most about 100 repaints per route.
                                int progress = (int)(((100 * count) / totalCount));
                                count++;
                                if (progress >= 100)
                                {
                                    progress = 99;
                                }
                                uxProgressBar.Value = progress;
                                if (uxProgressBar.Value != prevProgress)
                                {
                                    Application.DoEvents();
                                    prevProgress = uxProgressBar.Value;
                                }
                                // Interpolate position every X meter (100 m)
                                if ((lastLng != -1000) && (lastLat != 1000))
                                {
                                    double dist = GpsUtils.CalcDistance(point.Lng, point.Lat, lastLng, lastLat);
                                    double d = 100.0; // meter
                                    int n = (int)(dist / d);
                                    for (int i = 1; i < n; i++)
                                    {
                                        double lon = ((i * (point.Lng - lastLng)) / n + lastLng);
                                        double lat = ((i * (point.Lat - lastLat)) / n + lastLat);
                                        gpsTracker.AddGpsPosAlways(lon, lat, false);
                                    }
                                }

                                // The route point itself is always added after its interpolated
                                // points, so the track order follows the route.
                                gpsTracker.AddGpsPosAlways(point.Lng, point.Lat, false);
                                lastLng = point.Lng;
                                lastLat = point.Lat;
                            }

                            // The length and descriptions are recomputed once per route, after all
                            // its points are added.
                            gpsTracker.RecalcTrackLength();
                            gpsTracker.CombineTrackWithDescriptions();

                        }
                        GpsMapLoader loader = GpsMapLoader.Instance;

                        // Shown after every route whose coordinates parsed, including one where no
                        // route was found.
                        ShowMapPanel(true);
                    }
                }
            }
            catch (Exception exc)
            {
                // Shows a generic text, with the exception message used as the caption.
                MessageBox.Show("Service currently unavailable. Try again some time later.", exc.Message);
            }
            skipPreCreateTrackHandler = false;
        }

        /// <summary>
        /// Copies the visible tiles (picBox) into the shadow cache for the current depth and
        /// records their names in that depth's DataTable. shadowDepths is a first-in, first-out
        /// list of cached depths. The oldest depth is dropped when free physical memory falls under
        /// 20971520 bytes (20 MB), and again whenever more than two depths remain. At most three
        /// depths are therefore held after the current one is added. For example, [2,3,4] becomes
        /// [3,4], then [3,4,5] at depth 5.
        /// </summary>
        public void CopyPicBoxToShadow()
        {
            MemoryStatus status = new MemoryStatus();
            if (MemoryStatus.GlobalMemoryStatusWinCE(status) && status.ullAvailPhys < 20971520 && shadowDepths.Count > 0)
            {
                int depth = (int)shadowDepths[0];
                shadowDepths.RemoveAt(0);
                for (int y = 0; y < nY; y++)
                {
                    for (int x = 0; x < nX; x++)
                    {
                        if (picShadowBox[x, y, depth] != null)
                        {
                            picShadowBox[x, y, depth] = null;
                        }
                        imageNameBox[x, y, depth] = null;
                        // Dropping a depth also empties its name table, so no name lookup finds a
                        // released tile.
                        imageNameTables[depth].Rows.Clear();
                    }
                }
                // The tile images were just unreferenced, so a collection is forced to free their
                // memory now.
                GC.Collect();
            }
            if (shadowDepths.Count > 2)
            {
                int depth = (int)shadowDepths[0];
                shadowDepths.RemoveAt(0);
                for (int y = 0; y < nY; y++)
                {
                    for (int x = 0; x < nX; x++)
                    {
                        if (picShadowBox[x, y, depth] != null)
                        {
                            picShadowBox[x, y, depth] = null;
                        }
                        imageNameBox[x, y, depth] = null;
                        imageNameTables[depth].Rows.Clear();
                    }
                }
                GC.Collect();
            }

            int depth1 = mapLoader.Depth;
            // A depth seen before keeps its place in the list, so revisiting a depth does not
            // protect it from eviction.
            if (!shadowDepths.Contains(depth1))
            {
                shadowDepths.Add(depth1);
            }
            // Tiles are copied only when a name table exists for this depth. The table is refilled
            // from scratch with rows {name, x, y}.
            if (imageNameTables[depth1] != null)
            {
                imageNameTables[depth1].Rows.Clear();
                for (int y = 0; y < nY; y++)
                {
                    for (int x = 0; x < nX; x++)
                    {
                        if (picBox[x, y] != null)
                        {
                            picShadowBox[x, y, depth1] = picBox[x, y];
                            string[] s = new string[] { "", x.ToString(), y.ToString() };
                            if (imageNameBox[x, y, depth1] != null)
                            {
                                s[0] = imageNameBox[x, y, depth1];
                                // Rows.Find needs a primary key on the table, here the name
                                // column. A name already present is not added twice.
                                if (imageNameTables[depth1].Rows.Find(s[0]) == null)
                                {
                                    imageNameTables[depth1].Rows.Add(s);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively collects map folders. Every folder under each base directory is a map named
        /// by its last path segment, paired with that base directory (ending in a backslash). Names
        /// ending ".off" in any letter case are skipped. A pair is added when its name or its base
        /// directory is new to the lists, so the same name under another base is added again.
        /// Folders ending "CacheTileCache" are neither listed nor searched.
        /// </summary>
        public void AddMaps(object[] dirs)
        {
            foreach (object subdir in dirs)
            {
                string baseDir = (string)subdir;
                if (!baseDir.EndsWith("CacheTileCache"))
                {
                    if (!baseDir.EndsWith("\\"))
                    {
                        baseDir += "\\";
                    }
                    string[] subDirs = Directory.GetDirectories(baseDir);
                    foreach (string subd in subDirs)
                    {
                        string[] s = subd.Split(new char[] { '\\' });
                        string mapName = s[s.Length - 1];
                        if (!mapName.ToLower().EndsWith(".off"))
                        {
                            if ((!mapNamesAL.Contains(mapName)) || (!baseDirsAL.Contains(baseDir)))
                            {
                                baseDirsAL.Add(baseDir);
                                mapNamesAL.Add(mapName);
                            }
                        }

                    }
                    // Recurses into every subfolder, ".off" ones included, each becoming a base
                    // directory for its own children. For example, Maps\Europe\Roads yields name
                    // "Roads" with base "Maps\Europe\", and then Maps\Europe\Roads\ is scanned.
                    AddMaps(Directory.GetDirectories(baseDir));
                }
            }
        }

        /// <summary>
        /// Builds parallel lists of base directories and map names from MapNames.xml in
        /// FileSystem.MapsPath, then hands them to the map loader. The panels are disabled and the
        /// progress panel is shown while loading. Without the file both lists stay empty. Any
        /// failure while reading the XML is swallowed, and the entries gathered up to that point
        /// are kept.
        /// </summary>
        public void LoadMap()
        {
            string cacheDir = ImageDir;
            mapNamesAL = new ArrayList();
            baseDirsAL = new ArrayList();
            string initMapFile = FileSystem.MapsPath + @"MapNames.xml";
            if (File.Exists(initMapFile))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(initMapFile);
                    if (doc.DocumentElement.Attributes["cacheDir"] != null)
                    {
                        // An optional cacheDir attribute on the root element replaces ImageDir as
                        // the tile cache folder.
                        cacheDir = doc.DocumentElement.Attributes["cacheDir"].Value.ToString();
                    }
                    if (doc.DocumentElement.ChildNodes.Count > 0)
                    {
                        for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
                        {
                            string baseDir = FileSystem.MapsPath; 
                            // Each child element needs a name attribute; a missing one throws and
                            // ends reading through the empty catch.
                            string mapName = doc.DocumentElement.ChildNodes[i].Attributes["name"].Value.ToString();
                            if (doc.DocumentElement.ChildNodes[i].Attributes["baseDir"] != null)
                            {
                                baseDir = doc.DocumentElement.ChildNodes[i].Attributes["baseDir"].Value.ToString();
                            }
                            // The existence check joins baseDir and name directly, so a baseDir
                            // attribute needs its own trailing backslash here; the separator is
                            // appended only afterwards. A name already listed is skipped.
                            if (Directory.Exists(baseDir + mapName) && (!mapNamesAL.Contains(mapName)))
                            {
                                if (!baseDir.EndsWith("\\"))
                                {
                                    baseDir += "\\";
                                }
                                baseDirsAL.Add(baseDir);
                                mapNamesAL.Add(mapName);
                            }
                        }
                    }
                    // After the listed entries, the base directories are scanned for further map
                    // folders.
                    AddMaps(baseDirsAL.ToArray());
                }
                catch { }
            }

            Application.DoEvents();
            uxProgressBar.Visible = true;
            uxProgressPanel.Visible = true;
            uxProgressPanel.BringToFront();
            uxNetworkTimeout.Visible = false;
            uxNetworkTimeout.Text = "";
            // Disabled during the load so taps cannot reach the map, status or control panels.
            this.uxMapPanel.Enabled = false;
            this.uxGpsStatusPanel.Enabled = false;
            this.uxControlPanel.Enabled = false;

            // The ArrayLists become string arrays of equal length. Index i in both arrays
            // describes one map.
            string[] _baseDirs = new string[baseDirsAL.Count];
            string[] _mapNames = new string[mapNamesAL.Count];
            int i1 = 0;
            foreach (object o in mapNamesAL.ToArray())
            {
                _mapNames[i1] = (string)o;
                i1++;
            }
            i1 = 0;
            foreach (object o in baseDirsAL.ToArray())
            {
                _baseDirs[i1] = (string)o;
                i1++;
            }

            mapLoader.Load(cacheDir, _baseDirs, _mapNames);
            // The map file manager, made before the cache folder was known, keeps its tiles there too.
            GpsMapFileManager.Instance.GoogleMapManager.Cache.CacheLocation = mapLoader.CachePath;
            this.uxMapPanel.Enabled = true;
            this.uxGpsStatusPanel.Enabled = true;
            this.uxControlPanel.Enabled = true;
            
            // Every load starts at depth 2. zoom, oldZoom and MinDepth are synced to it, so
            // automatic zoom starts from the same level.
            mapLoader.Depth = 2;
            zoom = mapLoader.Depth;
            oldZoom = mapLoader.Depth;
            uxProgressBar.Visible = false;
            uxProgressPanel.Visible = false;
            uxProgressPanel.SendToBack();
            mapLoader.MinDepth = mapLoader.Depth;
        }

        // Check mouce button click X and Y positions
        private bool IsZoomIn(int x, int y)
        {
            // Inclusive bounds, so a width w covers w + 1 pixels.
            bool ret = (x >= xZoomIn) && (x <= xZoomIn + wZoomIn) && (y >= yZoomIn) && (y <= yZoomIn + hZoomIn);
            return ret;
        }
        private bool IsZoomOut(int x, int y)
        {
            bool ret = (x >= xZoomOut) && (x <= xZoomOut + wZoomOut) && (y >= yZoomOut) && (y <= yZoomOut + hZoomOut);
            return ret;
        }

        private bool IsMakeCall(int x, int y)
        {
            bool ret = (x >= xMakeCall) && (x <= xMakeCall + wMakeCall) && (y >= yMakeCall) && (y <= yMakeCall + hMakeCall);
            return ret;
        }

        private bool IsGpsMenu(int x, int y)
        {
            bool ret = (x >= xGpsMenu) && (x <= xGpsMenu + wGpsMenu) && (y >= yGpsMenu) && (y <= yGpsMenu + hGpsMenu);
            return ret;
        }

        private bool IsMinimize(int x, int y)
        {
            bool ret = (x >= xMinimize) && (x <= xMinimize + wMinimize) && (y >= yMinimize) && (y <= yMinimize + hMinimize);
            return ret;
        }

        private bool IsMenu(int x, int y)
        {
            bool ret = (x >= xMenu) && (x <= xMenu + wMenu) && (y >= yMenu) && (y <= yMenu + hMenu);
            return ret;
        }

        /// <summary>
        /// Returns the first overlay button whose rectangle contains the point, testing in order
        /// ZoomIn, ZoomOut, MakeCall, GpsMenu, Minimize, Menu. Overlapping rectangles go to the
        /// earlier button. Anywhere else gives NoButton.
        /// </summary>
        private Buttons GetButton(int x, int y)
        {
            Buttons but = Buttons.NoButton;
            if (IsZoomIn(x, y))
            {
                but = Buttons.ZoomIn;
            }
            else if (IsZoomOut(x, y))
            {
                but = Buttons.ZoomOut;
            }
            else if (IsMakeCall(x, y))
            {
                but = Buttons.MakeCall;
            }
            else if (IsGpsMenu(x, y))
            {
                but = Buttons.GpsMenu;
            }
            else if (IsMinimize(x, y))
            {
                but = Buttons.Minimize;
            }
            else if (IsMenu(x, y))
            {
                but = Buttons.Menu;
            }
            return but;
        }

        private void uxPictureMap_MouseUp(object sender, MouseEventArgs e)
        {
            mouseUpButton = GetButton(e.X, e.Y);
            // A button fires only when the release hits the same button as mouseDownButton.
            // Releasing elsewhere falls through to the pan/tap branch.
            if ((mouseUpButton == mouseDownButton) && (mouseUpButton != Buttons.NoButton))
            {
                Buttons but = mouseUpButton;
                // The button state is reset before dispatch, because the handlers below may open
                // modal dialogs.
                mouseDownButton = Buttons.NoButton;
                mouseUpButton = Buttons.NoButton;
                mouseMoveButton = Buttons.NoButton;
                switch (but)
                {
                    case Buttons.ZoomIn:
                        uxQuickZoomIn_Click(sender, e);
                        break;
                    case Buttons.ZoomOut:
                        uxQuickZoomOut_Click(sender, e);
                        break;
                    case Buttons.GpsMenu:
                        DropDownListForm gpsMenu = new DropDownListForm();
                        // The menu offers the opposite of each current state: lock or unlock,
                        // sensor or simulation, and sensor on or off.
                        if (mapLoader.GotoCurPosition)
                        {
                            gpsMenu.Add("Unlock from GPS position");
                        }
                        else
                        {
                            gpsMenu.Add("Lock to GPS position");
                        }
                        if (gpsReader.Simulation)
                        {
                            gpsMenu.Add("Use GPS sensor signal");
                        }
                        else
                        {
                            gpsMenu.Add("Simulate GPS signal");
                        }
                        if (gpsReader.GpsDevice.Opened)
                        {
                            gpsMenu.Add("Switch GPS sensor off (less battery use)");
                        }
                        else
                        {
                            gpsMenu.Add("Turn GPS sensor on (more battery use)");
                        }
                        gpsMenu.ShowDialog();
                        // The cases must match the added texts exactly. Closing the menu without a
                        // choice matches no case but still redraws the map.
                        switch (gpsMenu.SelectedText)
                        {
                            case "Lock to GPS position":
                            case "Unlock from GPS position":
                                uxGpsOnOff_Click(sender, e);
                                break;
                            case "Use GPS sensor signal":
                                uxSimulateGps.Checked = false;
                                uxSwitchGpsReceiverOff.Checked = false;
                                if (!mapLoader.GotoCurPosition)
                                {
                                    uxGpsOnOff_Click(sender, e);
                                }
                                break;
                            case "Simulate GPS signal":
                                uxSimulateGps.Checked = true;
                                if (!mapLoader.GotoCurPosition)
                                {
                                    uxGpsOnOff_Click(sender, e);
                                }
                                break;
                            case "Turn GPS sensor on (more battery use)":
                                uxSwitchGpsReceiverOff.Checked = false;
                                uxSimulateGps.Checked = false;
                                if (!mapLoader.GotoCurPosition)
                                {
                                    uxGpsOnOff_Click(sender, e);
                                }
                                break;
                            case "Switch GPS sensor off (less battery use)":
                                // uxGpsOnOff_Click toggles the lock only when not simulating. The
                                // sensor is then marked off in both cases.
                                if (!gpsReader.Simulation)
                                {
                                    uxGpsOnOff_Click(sender, e);
                                }
                                uxSwitchGpsReceiverOff.Checked = true;
                                break;
                        }
                        UpdateMap(true);
                        break;
                    case Buttons.MakeCall:
                        uxMakeCall_Click(sender, e);
                        UpdateMap(true);
                        break;
                    case Buttons.Minimize:
                        uxHideButton_Click(sender, e);
                        break;
                    case Buttons.Menu:
                        uxQuickOptionsPictureButton_Click(sender, e);
                        break;
                }

                // After any button but Menu, the quick menu comes back, and the route description
                // panel comes back when the track has points.
                if (but != Buttons.Menu)
                {
                    uxQuickInfoMenu.Visible = true;

                    if (GpsTracker.Instance.Count > 0)
                    {
                        uxRouteDescribtionPanel.Visible = true;
                        uxRouteDescribtionPanel.BringToFront();
                    }
                }
            }
            else
            {
                // show quick menu again
                uxQuickInfoMenu.Visible = true;
                if (GpsTracker.Instance.Count > 0)
                {
                    uxRouteDescribtionPanel.Visible = true;
                    uxRouteDescribtionPanel.BringToFront();
                }
                mouseMoveBusy = false;
                // Drag distance from the start point stored in mouseMoveStartX/Y. Under 5 px in
                // both axes counts as a tap: for example, from (100,100) to (103,98) places the
                // POI. Moving to (160,100) pans the map by 60 px.
                int dx = e.X - mouseMoveStartX;
                int dy = e.Y - mouseMoveStartY;
                if ((Math.Abs(dx) < 5) && (Math.Abs(dy) < 5))
                {
                    PoiPosition(e);
                }
                else
                {
                    CalcNewLonAndLat(dx, dy);
                    UpdateMap(true);
                }
            }

            // clear buttons
            mouseDownButton = Buttons.NoButton;
            mouseUpButton = Buttons.NoButton;
            mouseMoveButton = Buttons.NoButton;
        }

        // dx and dy are relative movement
        private void CalcNewLonAndLat(int dx, int dy)
        {
            GoogleMaps gMapControl = new GoogleMaps();
            Point point = gMapControl.FromLatLngToPixel(latitude, longitude, 17 - mapLoader.Depth);

            PointLatLng newPointLatLng = gMapControl.FromPixelToLatLng(point.X - dx, point.Y - dy, 17 - mapLoader.Depth);

            Longitude = newPointLatLng.Lng;
            Latitude = newPointLatLng.Lat;

            if (Latitude < -75)
            {
                Latitude = 75;
            }
            if (Latitude > 75)
            {
                Latitude = -75;
            }
            if (Longitude < -179)
            {
                Longitude = 179;
            }
            if (Longitude > 179)
            {
                Longitude = -179;
            }
        }

        private void GoToPosition(MouseEventArgs e)
        {
            // Offset from the screen centre to the tap. For example, a width of 480 and a tap at x
            // = 300 give dx = -60, which moves the centre 60 px right so the tapped point becomes
            // the centre.
            int dx = GpsInfoWidth / 2 - e.X;
            int dy = GpsInfoHeight / 2 - e.Y;

            CalcNewLonAndLat(dx, dy);
            UpdateMap(false);
        }

        private void PoiPosition(MouseEventArgs e)
        {
            // The map is recentred on the tap first, so the loader's XPos/YPos are then the tapped
            // point and are stored as the POI position.
            GoToPosition(e);
            mapLoader.XPoiPos = mapLoader.XPos;
            mapLoader.YPoiPos = mapLoader.YPos;
        }

        private void uxInitialLoadMapTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so this start-up sequence runs once.
            uxInitialLoadMapTimer.Enabled = false;
            if (mapLoader == null)
            {
                mapLoader = GpsMapLoader.Instance;
            }
            poiManager = GpsPoiManager.Instance;
            poiManager.Read(PoiDir, "Poi.poixml");
            trainLineManager = GpsTrainLineManager.Instance;
            // An already initialized loader is only shown; otherwise the start position is loaded
            // and the map folders are scanned.
            if (mapLoader.IsInitialized)
            {
                ShowMapPanel(false);
            }
            else
            {
                LoadStartupLatLonAndShowMap();
                LoadMap();
            }

            gpsReader = GpsReader.Instance;
            gpsReader.NotifyGpsPosition += new GpsReader.GpsUpdatePositionDelegate(NotifyGpsPosition);
            gpsReader.NotifyGpsStatus += new GpsReader.GpsUpdateStatusDelegate(NotifyGpsStatus);
            // Simulation is used when the device has no friendly name or opening it throws; a
            // successful open selects the real sensor.
            try
            {
                if (!gpsReader.GpsDevice.Opened)
                {
                    gpsReader.GpsDevice.Open();
                    gpsReader.Simulation = false;
                }
                if (gpsReader.GpsDevice.GetDeviceState().FriendlyName.Length == 0)
                {
                    gpsReader.Simulation = true;
                }
            }
            catch
            {
                gpsReader.Simulation = true;
            }

            // Started only after the map and the reader are ready, because its tick uses both.
            uxGpsUpdateTimer.Enabled = true;

            initialized = true;

            // With the train stations a worker may have drawn before, on a map opened again.
            PaintMapAndTrainStations(true);
            zoomInZoomOutCheckTimer.Enabled = true;
            // Subscribed before LoadRoute, so routing progress reaches the progress bar.
            TalbeTo.GpsAssembly.GpsTracker.Instance.Progress += new TalbeTo.GpsAssembly.GpsTracker.ProgressDelegate(ProgressHandler);
            Application.DoEvents();
            LoadRoute();
            ManagePoi poiManagerObj = ManagePoi.Instance;
        }

        private void ProgessUpdater()
        {
            // Below 98 the progress panel is shown and the map-progress timer is stopped. At 98 or
            // 99 (ProgressHandler never passes 100) the panel is hidden and that timer restarted,
            // unless the network-lost timer is running. The bar value is set last in both cases.
            if (progress < 98)
            {
                uxProgressBar.Visible = true;
                uxProgressPanel.Visible = true;
                uxProgressPanel.BringToFront();
                progressPanelVisible = true;
                uxUpdateMapProgressTimer.Enabled = false;
            }
            else
            {
                progressPanelVisible = false;
                if (!uxNetworkLostMessageShownTimer.Enabled)
                {
                    uxProgressBar.Visible = false;
                    uxProgressPanel.Visible = false;
                    uxUpdateMapProgressTimer.Enabled = true;
                }
            }
            uxProgressBar.Value = progress;
        }

        private void ProgressHandler(object sender, int progress)
        {
            // Progress is shown only in manual zoom (AutoZoom 0) or while the network is in use.
            // Only values 1..99 pass. A value equal to the last one stored in this.progress is
            // dropped.
            if ((mapLoader.AutoZoom == 0) || GpsMapFileManager.Instance.UseNetwork)
            {
                if ((progress > 0) && (progress < 100))
                {
                    if (uxProgressPanel.InvokeRequired)
                    {
                        if (this.progress != progress)
                        {
                            this.progress = progress;

                            // on separate thread
                            this.Invoke(new System.Threading.ThreadStart(ProgessUpdater));
                        }
                    }
                    else
                    {
                        if (this.progress != progress)
                        {
                            this.progress = progress;

                            // on main thread 
                            ProgessUpdater();
                        }
                    }
                }
            }
        }

        private void uxUseGps_CheckStateChanged(object sender, EventArgs e)
        {
            mapLoader.GotoCurPosition = uxUseGps.Checked;
        }

        /// <summary>
        /// Check here for logic updates, for instance, if GPS updated and zoom setting is automatic
        /// than zoom setting may need to be chenged
        /// </summary>

        private void uxGpsUpdateTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while a tick works and restarted at its end, so the interval
            // counts from the end of the work.
            uxGpsUpdateTimer.Enabled = false;
            if (GpsMapFileManager.Instance.Enabled)
            {
                if (gpsReader != null && gpsReader.Simulation)
                {
                    // 50 ms while simulating, 250 ms with the real sensor.
                    uxGpsUpdateTimer.Interval = 50;
                }
                else
                {
                    uxGpsUpdateTimer.Interval = 250;
                }
                if (mapLoader.IsInitialized && uxMapPanel.Enabled)
                {
                    System.TimeSpan diffTime;
                    diffTime = System.DateTime.UtcNow.Subtract(prevMinMapRetry);
                    // Outside AutoZoom 0 and 5, the loader retries one depth lower once updateTime
                    // seconds have passed. The next wait is that update's duration plus 5 s: an
                    // update of 3 s sets the next retry 8 s later.
                    if ((diffTime.TotalSeconds > updateTime) && (mapLoader.AutoZoom != 0) && (mapLoader.AutoZoom != 5))
                    {
                        // not in forced manual mode - retry for min. zoom
                        mapLoader.MinDepth = mapLoader.Depth - 1;
                        mapLoader.Depth = mapLoader.MinDepth;
                        prevMinMapRetry = System.DateTime.UtcNow;
                        UpdateMap(true);
                        diffTime = System.DateTime.UtcNow.Subtract(prevMinMapRetry);
                        updateTime = diffTime.TotalSeconds + 5; // 5 seconds longer
                        prevMinMapRetry = System.DateTime.UtcNow;
                    }

                    // update GPS status panel
                    if (gpsSignalOk)
                    {
                        if (mapLoader.GotoCurPosition)
                        {
                            TimeSpan sinceLastUpdate = System.DateTime.UtcNow.Subtract(lastUpdateTime);
                            updateAfterLostGps = false;
                            mapLoader.Longitude = longitude;
                            mapLoader.Latitude = latitude;
                            // A fix within 2 s of lastUpdateTime, or manual zoom, redraws with
                            // UpdateMap(false). An older one passes true.
                            if ((sinceLastUpdate.TotalSeconds < 2.0) || (mapLoader.AutoZoom == 0))
                            {
                                UpdateMap(false);
                            }
                            else
                            {
                                UpdateMap(true);
                            }
                        }
                    }
                    else
                    {
                        // On signal loss the map is redrawn once. The flag is cleared only on a
                        // tick with a good signal while locked to the position.
                        if (!updateAfterLostGps)
                        {
                            updateAfterLostGps = true;
                            UpdateMap(false);
                        }
                    }
                    // update GPS status 
                    uxGpsStatus.Text = gpsStatusText;
                }
            }
            uxGpsUpdateTimer.Enabled = true;
        }

        /// <summary>
        /// Clears the lonLatRect entries of every tile cell in the nX by nY grid.
        /// </summary>
        private void ClearLonLatRect()
        {
            for (int x = 0; x < nX; x++)
            {
                for (int y = 0; y < nY; y++)
                {
                    lonLatRect[x, y] = null;
                }
            }
        }

        /// <summary>
        /// Drops the shadow tiles and their names for depths 0 to 16, so the third dimension of
        /// both arrays must hold at least 17 depths. shadowDepths and the name tables are left
        /// unchanged.
        /// </summary>
        public void ClearLocalMemoryCache()
        {
            for (int i = 0; i <= 16; i++) // 16= depth
            {
                for (int x = 0; x < nX; x++)
                {
                    for (int y = 0; y < nY; y++)
                    {
                        if (picShadowBox[x, y, i] != null)
                        {
                            picShadowBox[x, y, i] = null;
                        }
                        imageNameBox[x, y, i] = null;
                    }
                }
            }
        }
        
    }
}
