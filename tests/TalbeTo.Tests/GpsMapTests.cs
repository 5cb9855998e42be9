using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TalbeTo.GMapCF;
using TalbeTo.GpsAssembly;
using Xunit;

namespace TalbeTo.Tests
{
    /// <summary>
    /// The GPS map (GpsInfo) opened as a user opens it: the car picture of the main menu, the
    /// network question, then the map.
    /// </summary>
    public class GpsMapTests
    {
        private const double TokyoLat = 35.681236, TokyoLng = 139.767125;
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static Form uiThread;

        /// <summary>
        /// GpsInfo, GpsReader and the simulation's timer belong to the thread that made them, as
        /// in the program the UI thread; here one thread that keeps pumping for the whole run.
        /// </summary>
        private static void OnUiThread(Action act)
        {
            if (uiThread == null)
            {
                ManualResetEvent made = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    uiThread = new Form();
                    IntPtr handle = uiThread.Handle;
                    if (Field(typeof(GpsReader), "gpsReader", null) == null)
                    {
                        GpsReader first = GpsReader.Instance;
                    }
                    made.Set();
                    Application.Run();
                });
                thread.IsBackground = true;
                thread.Start();
                made.WaitOne();
            }
            Exception failure = null;
            uiThread.Invoke((MethodInvoker)delegate
            {
                try
                {
                    act();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            if (failure != null)
            {
                throw new Exception("on the UI thread", failure);
            }
        }

        private static object Field(Type type, string name, object target)
        {
            return type.GetField(name, Any).GetValue(target);
        }

        private static void SetField(Type type, string name, object target, object value)
        {
            type.GetField(name, Any).SetValue(target, value);
        }

        internal static T Get<T>(GpsInfo map, string name)
        {
            return (T)Field(typeof(GpsInfo), name, map);
        }

        /// <summary>
        /// What a new start of the program has: no saved settings or track, the map loader not
        /// loaded yet and at its start position, and no map screen made yet.
        /// </summary>
        private static void FreshStart()
        {
            GpsTracker.Instance.Clear();
            File.Delete("default.gpsTracker");
            // Nor the POIs of a run that was stopped.
            File.Delete(GpsInfo.PoiDir + "Poi.poixml.firstInstall");
            File.Delete(GpsInfo.PoiDir + "old_Poi.poixml.firstInstall");
            GpsTracker.Instance.Enabled = false;
            GpsMapLoader loader = GpsMapLoader.Instance;
            SetField(typeof(GpsMapLoader), "initDone", loader, false);
            loader.AutoZoom = 0;
            loader.MinDepth = 0;
            loader.Longitude = 139.76608;
            loader.Latitude = 35.68138;
            GpsMapFileManager files = GpsMapFileManager.Instance;
            files.MapType = GMapType.ROADMAP;
            foreach (string cache in new[] { "pictureCache", "pictureNameCache", "usedMapFileNameCache" })
            {
                ((System.Collections.ArrayList)Field(typeof(GpsMapFileManager), cache, files)).Clear();
            }
            SetField(typeof(GpsMapFileManager), "mapIndexLastUsed", files, -1);
            // An earlier run's route prefetch may still be writing there.
            for (int i = 0; Directory.Exists(GpsInfo.ImageDir + "CacheTileCache"); i++)
            {
                try
                {
                    Directory.Delete(GpsInfo.ImageDir + "CacheTileCache", true);
                }
                catch (IOException)
                {
                    if (i > 50)
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                }
            }
            // The receiver is closed at a start; the map opens it with this test's replay file.
            if (GpsReader.Instance.GpsDevice.Opened)
            {
                GpsReader.Instance.GpsDevice.Close();
            }
            GpsReader.Instance.Simulation = false;
            GpsInfo old = GpsInfo.InstanceNoAutoCreate;
            if (old != null)
            {
                SetField(typeof(GpsInfo), "instance", null, null);
                StopTimers(old);
            }
            // Nor the menus the map screen makes and owns, nor the POI list's remembered type and row.
            SetField(typeof(GpsMenu), "instance", null, null);
            SetField(typeof(FindAndRoutingMenu), "instance", null, null);
            SetField(typeof(ManagePoi), "instance", null, null);
            SetField(typeof(ManagePoi), "selectedTypeHistory", null, 2);
            SetField(typeof(ManagePoi), "rowNumberHistory", null, 0);
        }

        /// <summary>
        /// Starts the program, leaves the registration with Cancel, taps the car picture and
        /// answers the network question; then the map becomes the active window, as a window manager
        /// makes it (the tests run without one), and the map worker loads and paints the tiles.
        /// </summary>
        internal static Ui OpenMap(bool network, Action setup = null, int seconds = 180)
        {
            return new Ui(seconds)
                .Then<EnterRegistrationCode>(f =>
                {
                    if (setup != null)
                    {
                        setup();
                    }
                    Ui.Press(f, "uxCancel");
                })
                .Then<TravelerMainApp>(f => Ui.Press(f, "uxCar"))
                // Meanwhile the map screen made behind the question has loaded the map list.
                .Wait<YesNoForm>(f => GpsMapLoader.Instance.IsInitialized)
                .Then<YesNoForm>(f => Ui.Press(f, network ? "uxYes" : "uxNo"))
                .Then<GpsInfo>(f => typeof(Form).GetMethod("OnActivated", Any).Invoke(f, new object[] { EventArgs.Empty }))
                .Wait<GpsInfo>(MapReady);
        }

        /// <summary>
        /// The map worker has loaded the tiles around the position and painted them.
        /// </summary>
        internal static bool MapReady(GpsInfo map)
        {
            return Get<bool>(map, "initialized") && !Get<bool>(map, "updateMapThreadRunning") && Get<IntPtr>(map, "hMapDC") != IntPtr.Zero
                && Get<Image[,]>(map, "picBox")[Get<int>(map, "centerX"), Get<int>(map, "centerY")] != null;
        }

        /// <summary>
        /// The program ends with the map: its timers tick no more (here the test host goes on).
        /// </summary>
        private static void StopTimers(GpsInfo map)
        {
            foreach (FieldInfo field in typeof(GpsInfo).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(System.Windows.Forms.Timer) && field.GetValue(map) != null)
                {
                    ((System.Windows.Forms.Timer)field.GetValue(map)).Enabled = false;
                }
            }
        }

        /// <summary>
        /// Closes the map from its control panel and leaves the program from the main menu.
        /// </summary>
        internal static Ui CloseMap(Ui ui)
        {
            // Exit disposes the map, so it waits until the map's modal loop has ended.
            return ui.Then<GpsInfo>(f => Ui.Press(f, "uxCloseMapPicturebox"))
                     .Wait<TravelerMainApp>(f => !GpsInfo.InstanceNoAutoCreate.Modal)
                     .Then<TravelerMainApp>(f =>
                     {
                         StopTimers(GpsInfo.InstanceNoAutoCreate);
                         Ui.Press(f, "uxClose");
                     });
        }

        /// <summary>
        /// Runs the steps from a new start of the program; the driver's timer belongs to the UI
        /// thread too.
        /// </summary>
        internal static void Run(Func<Ui> steps)
        {
            OnUiThread(() =>
            {
                FreshStart();
                try
                {
                    steps().Run(() => new TravelerMainApp().Show());
                }
                finally
                {
                    foreach (object part in new object[] { GpsTracker.Instance, GpsReader.Instance, GpsMapLoader.Instance, GpsMapFileManager.Instance, GpsTrainLineManager.Instance })
                    {
                        Detach(part);
                    }
                }
            });
        }

        /// <summary>
        /// The program's end: the map screen of this run no longer hears the GPS parts.
        /// </summary>
        private static void Detach(object part)
        {
            foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                Delegate handlers = field.GetValue(part) as Delegate;
                if (handlers != null)
                {
                    foreach (Delegate handler in handlers.GetInvocationList())
                    {
                        if (handler.Target is Form)
                        {
                            handlers = Delegate.Remove(handlers, handler);
                        }
                    }
                    field.SetValue(part, handlers);
                }
            }
        }

        /// <summary>
        /// What the map picture shows on the screen.
        /// </summary>
        internal static Bitmap Shot(GpsInfo map)
        {
            Control picture = Ui.Find(map, "uxPictureMap");
            Bitmap shot = new Bitmap(picture.Width, picture.Height);
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.CopyFromScreen(picture.PointToScreen(Point.Empty), Point.Empty, shot.Size);
            }
            return shot;
        }

        /// <summary>
        /// Whether the map picture on the screen shows this colour somewhere.
        /// </summary>
        internal static bool Shows(GpsInfo map, Color color)
        {
            Bitmap shot = Shot(map);
            for (int x = 0; x < shot.Width; x++)
                for (int y = 0; y < shot.Height; y++)
                    if (shot.GetPixel(x, y).ToArgb() == color.ToArgb())
                        return true;
            return false;
        }

        /// <summary>
        /// A stylus on the map picture: down, moved (when dx or dy), and up again.
        /// </summary>
        internal static void Touch(GpsInfo map, int x, int y, int dx = 0, int dy = 0)
        {
            Control picture = Ui.Find(map, "uxPictureMap");
            Mouse(picture, "OnMouseDown", x, y);
            if (dx != 0 || dy != 0)
            {
                Mouse(picture, "OnMouseMove", x + dx / 2, y + dy / 2);
                Mouse(picture, "OnMouseMove", x + dx, y + dy);
            }
            Mouse(picture, "OnMouseUp", x + dx, y + dy);
        }

        internal static void Mouse(Control control, string on, int x, int y)
        {
            typeof(Control).GetMethod(on, Any).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// A tap on one of the buttons drawn on the map (ZoomIn, ZoomOut, GpsMenu, Minimize, Menu).
        /// </summary>
        internal static void Press(GpsInfo map, string button)
        {
            Touch(map, Get<int>(map, "x" + button) + Get<int>(map, "w" + button) / 2, Get<int>(map, "y" + button) + Get<int>(map, "h" + button) / 2);
        }

        /// <summary>
        /// Picks an entry of the program's list form as a tap on it does, and closes the list.
        /// </summary>
        internal static void Choose(DropDownListForm list, string entry)
        {
            for (int i = 0; i < 10; i++)
            {
                if (list[i] == entry)
                {
                    list.uxDropDownList_SelectionChanged(list, i);
                    Ui.Press(list, "uxClosePictureBox");
                    return;
                }
            }
            throw new Exception("no entry " + entry);
        }

        private static string CentreTile(GpsInfo map)
        {
            return Get<string[,,]>(map, "imageNameBox")[Get<int>(map, "centerX"), Get<int>(map, "centerY"), map.mapLoader.Depth];
        }

        internal static string ReplayFile(params string[] lines)
        {
            string file = GpsEngineTests.TempDir() + "trip.txt";
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void TheMapShowsTheServersTilesAroundTheReplayedPositionWithMarkerScaleSpeedAndCoordinates()
        {
            GpsEngineTests.UseMapServer();
            // Northwards, a position a second; the headings the reader averages are all north at the last.
            string[] north = new string[12];
            for (int i = 0; i < north.Length; i++)
                north[i] = (35.670236 + 0.001 * i).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 139.762 40 0";
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", ReplayFile(north));
            string used = null, tile = null, speed = null;
            int recorded = 0, up = 0, down = 0;
            Color marker = Color.Empty, scale = Color.Empty, map = Color.Empty;
            try
            {
                // Tracking is on (GpsMenu's track picture; the tracker's setting).
                Run(() => CloseMap(OpenMap(true, () => GpsTracker.Instance.Enabled = true)
                    .Wait<GpsInfo>(f => f.Latitude > 35.6812 && MapReady(f) && Ui.Find(f, "uxLon").Text == "lon:139.762" && Ui.Find(f, "uxTrackLength").Text != "track: 0 km")
                    .Then<GpsInfo>(f =>
                    {
                        recorded = GpsTracker.Instance.Count;
                        used = Get<string>(f, "lastUsedMapFile");
                        int x = Get<int>(f, "centerX"), y = Get<int>(f, "centerY");
                        tile = Get<string[,,]>(f, "imageNameBox")[x, y, f.mapLoader.Depth] + " " + Get<Image[,]>(f, "picBox")[x, y].Width;
                        speed = Ui.Find(f, "uxCoords").Text;
                        Bitmap shot = Shot(f);
                        marker = shot.GetPixel(shot.Width / 2, shot.Height / 2);
                        // The marker's black heading line (about a fifth of the height long) points up
                        // the screen, the way the position moves: more black above the marker than below.
                        int r = shot.Height / 5;
                        Func<int, int, int> black = (dx, dy) => shot.GetPixel(shot.Width / 2 + dx, shot.Height / 2 + dy).ToArgb() == Color.Black.ToArgb() ? 1 : 0;
                        Func<int> upward = () =>
                        {
                            int n = 0;
                            for (int dx = -r; dx < r; dx++)
                                for (int dy = r * 2 / 5; dy < r; dy++)
                                    n += black(dx, -dy) - black(dx, dy);
                            return n;
                        };
                        up = upward();
                        scale = shot.GetPixel(40, shot.Height - Get<int>(f, "hQuickInfoMenu") - 55 + 2 * shot.Height / 240);
                        map = shot.GetPixel(shot.Width / 2 + 100, shot.Height / 2 - 100);
                        // Headings either side of 0 (south; the reader's north is 180), each drawn: the line points down.
                        foreach (float heading in new float[] { 358, 2, 358, 2, 358, 2 })
                        {
                            f.NotifyGpsPosition(null, f.Longitude, f.Latitude, 40, heading);
                            typeof(GpsInfo).GetMethod("PaintMap", Any).Invoke(f, new object[] { false, false });
                        }
                        shot = Shot(f);
                        down = -upward();
                    })));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            Assert.True(recorded >= 2);
            // From the server, now or earlier in this run.
            Assert.Contains(used, new[] { "Network", "RAMCache" });
            // Zoom 15 (depth 2): the tile of 139.762 E, 35.681 N.
            Assert.EndsWith("_15\\gm_29105_12903_15.png 256", tile);
            // A speed is shown (the panel averages it over earlier seconds; the reader caps it at 200).
            Assert.InRange(double.Parse(speed), 1, 200);
            Assert.Equal(Color.Red.ToArgb(), marker.ToArgb());
            Assert.True(up > 0, up.ToString());
            Assert.True(down > 0, down.ToString());
            Assert.Equal(Color.DarkBlue.ToArgb(), scale.ToArgb());
            Assert.NotEqual(Color.White.ToArgb(), map.ToArgb());
        }

        [Fact]
        public void WithoutAReceiverTheMapFollowsTheProgramsSimulationAlongTheTrack()
        {
            GpsEngineTests.UseMapServer();
            double followed = 0;
            bool signal = false;
            Run(() => CloseMap(OpenMap(true, () =>
                {
                    for (int i = 0; i <= 20; i++)
                    {
                        GpsTracker.Instance.AddGpsPosAlways(139.767 - i * 0.0005, TokyoLat, false);
                    }
                })
                .Wait<GpsInfo>(f => f.Longitude < 139.765 && MapReady(f))
                .Then<GpsInfo>(f =>
                {
                    followed = f.Longitude;
                    signal = Get<bool>(f, "gpsSignalOk");
                })));
            Assert.InRange(followed, 139.757, 139.765);
            Assert.True(signal);
        }

        [Fact]
        public void TheMapZoomsWithItsButtonsAndBySpeedWithAutoZoom()
        {
            GpsEngineTests.UseMapServer();
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", ReplayFile("35.681236 139.767125 100 270"));
            string zoomedIn = null, zoomedOut = null, auto = null;
            try
            {
                Run(() => CloseMap(OpenMap(true)
                    .Then<GpsInfo>(f => Press(f, "ZoomIn"))
                    .Wait<GpsInfo>(f => f.mapLoader.Depth == 1 && MapReady(f))
                    .Then<GpsInfo>(f =>
                    {
                        zoomedIn = CentreTile(f);
                        Press(f, "ZoomOut");
                        Press(f, "ZoomOut");
                        Press(f, "ZoomOut");
                    })
                    .Wait<GpsInfo>(f => f.mapLoader.Depth == 4 && MapReady(f))
                    .Then<GpsInfo>(f =>
                    {
                        zoomedOut = CentreTile(f);
                        // The level picture of the control panel: its second column from the
                        // right is level 1, which shows 100 km/h at depth 8.
                        Press(f, "Menu");
                        PictureBox level = (PictureBox)Ui.Find(f, "uxPictureBoxAutoZoomLevel");
                        Mouse(level, "OnMouseDown", level.Width * 9 / 12, level.Height / 2);
                        Ui.Press(f, "uxPictureBoxAutoZoomLevel");
                    })
                    .Wait<GpsInfo>(f => Get<int>(f, "autoZoom") == 1 && MapReady(f))
                    .Then<GpsInfo>(f => auto = f.mapLoader.Depth + " " + Get<int>(f, "autoZoom"))));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            Assert.EndsWith("_16\\gm_58211_25806_16.png", zoomedIn);
            Assert.EndsWith("_13\\gm_7276_3225_13.png", zoomedOut);
            Assert.Equal("8 1", auto);
        }

        [Fact]
        public void DraggingPansTheMapAndATapCentresIt()
        {
            GpsEngineTests.UseMapServer();
            double[] start = null, dragged = null, tapped = null;
            string tile = null;
            // At zoom 15 a pixel is 360 / 2^23 degrees of longitude.
            double pixel = 360.0 / (1 << 23);
            Run(() => CloseMap(OpenMap(true)
                .Then<GpsInfo>(f =>
                {
                    // Unlocked from the GPS (the GPS menu's choice), so no fix moves the map back.
                    f.mapLoader.GotoCurPosition = false;
                    start = new[] { f.Longitude, f.Latitude };
                    Touch(f, 300, 300, 256, 0);
                })
                .Wait<GpsInfo>(f => MapReady(f) && f.Longitude < start[0] - pixel * 250)
                .Then<GpsInfo>(f =>
                {
                    dragged = new[] { f.Longitude, f.Latitude };
                    Touch(f, f.Width / 2 + 100, f.Height / 2);
                })
                .Wait<GpsInfo>(f => MapReady(f) && f.Longitude > dragged[0] + pixel * 90)
                .Then<GpsInfo>(f =>
                {
                    tapped = new[] { f.Longitude, f.Latitude };
                    tile = CentreTile(f);
                })));
            Assert.InRange(dragged[0], start[0] - 258 * pixel, start[0] - 254 * pixel);
            Assert.Equal(start[1], dragged[1], 4);
            Assert.InRange(tapped[0], dragged[0] + 98 * pixel, dragged[0] + 102 * pixel);
            Assert.EndsWith("_15\\gm_29105_12903_15.png", tile);
        }

        [Fact]
        public void TheGpsMenuLocksSimulatesAndSwitchesTheReceiverAndTheStatusPanelShowsTheSatellites()
        {
            GpsEngineTests.UseMapServer();
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", ReplayFile("35.681236 139.767125 40 270", "35.681236 139.764 40 270"));
            System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
            string status = null;
            Color bar = Color.Empty;
            Func<GpsInfo, string> state = f => f.mapLoader.GotoCurPosition + " " + GpsReader.Instance.Simulation + " " + GpsReader.Instance.GpsDevice.Opened;
            try
            {
                Run(() =>
                {
                    Ui ui = OpenMap(true).Then<GpsInfo>(f => { seen.Add(state(f)); Press(f, "GpsMenu"); });
                    // The menu's lines in turn, each twice; a choice is done once the state turned.
                    foreach (int line in new[] { 0, 0, 1, 1, 2, 2 })
                    {
                        ui.Then<DropDownListForm>(l => Choose(l, l[line]))
                          .Wait<GpsInfo>(f => state(f) != seen[seen.Count - 1])
                          .Then<GpsInfo>(f => { seen.Add(state(f)); if (seen.Count < 7) Press(f, "GpsMenu"); });
                    }
                    return CloseMap(ui
                    .Then<GpsInfo>(f =>
                    {
                        Press(f, "Menu");
                        Ui.Press(f, "uxShowGpsStatus");
                    })
                    .Wait<GpsInfo>(f => Ui.Find(f, "uxGpsStatus").Text.Contains("Satellite"))
                    .Then<GpsInfo>(f =>
                    {
                        status = Ui.Find(f, "uxGpsStatus").Text;
                        Control sat = Ui.Find(f, "uxSatStatus0");
                        Bitmap shot = new Bitmap(1, 1);
                        using (Graphics g = Graphics.FromImage(shot))
                        {
                            g.CopyFromScreen(sat.PointToScreen(new Point(sat.Width / 2, sat.Height - 6)), Point.Empty, shot.Size);
                        }
                        bar = shot.GetPixel(0, 0);
                        Ui.Press(f, "uxCLosePictureBox");
                    }));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            // Each line of the menu turns its setting over, and back when chosen again: the lock,
            // the simulation, the receiver (its own line turns the lock with it).
            Assert.Equal(seen[0], seen[2]);
            Assert.Equal(seen[2], seen[4]);
            Assert.Equal(seen[4], seen[6]);
            Assert.NotEqual(seen[0].Split(' ')[0], seen[1].Split(' ')[0]);
            Assert.NotEqual(seen[2].Split(' ')[1], seen[3].Split(' ')[1]);
            Assert.NotEqual(seen[4].Split(' ')[2], seen[5].Split(' ')[2]);
            Assert.Contains("Replay trip.txt", status);
            Assert.Contains("Satellite: 4/4/4", status);
            Assert.Equal(Color.Green.ToArgb(), bar.ToArgb());
        }

        [Fact]
        public void TheDisplayOptionsTurnGridLinesFullScreenAndTheCacheOff()
        {
            GpsEngineTests.UseMapServer();
            string before = null, after = null;
            int linesBefore = 0, linesAfter = 0;
            bool cache = true;
            Run(() => CloseMap(OpenMap(true)
                .Then<GpsInfo>(f =>
                {
                    before = Get<bool>(f, "drawGridLinesToo") + " " + Get<int>(f, "nX");
                    linesBefore = GrayLines(Shot(f));
                    Press(f, "Menu");
                    Ui.Press(f, "uxDrawGrid");
                    Ui.Press(f, "uxUseFullScreen");
                    Ui.Press(f, "uxUseCache");
                    cache = GpsMapLoader.Instance.UseCache;
                    Ui.Press(f, "uxShowMap");
                })
                .Wait<GpsInfo>(f => MapReady(f) && Get<int>(f, "centerX") == 1 && CentreTile(f).Contains("_29105_12903_"))
                .Then<GpsInfo>(f =>
                {
                    after = Get<bool>(f, "drawGridLinesToo") + " " + Get<int>(f, "nX") + "x" + Get<int>(f, "nY");
                    linesAfter = GrayLines(Shot(f));
                })));
            // The test screen is wider than 512 pixels: full screen draws five tiles across.
            Assert.Equal("True 5", before);
            Assert.Equal("False 3x3", after);
            Assert.InRange(linesAfter, 0, linesBefore - 2);
            Assert.False(cache);
        }

        /// <summary>
        /// Columns of the picture's middle row drawn in the grid lines' gray.
        /// </summary>
        private static int GrayLines(Bitmap shot)
        {
            int lines = 0;
            for (int x = 0; x < shot.Width; x++)
            {
                if (shot.GetPixel(x, shot.Height / 2 + 40).ToArgb() == Color.Gray.ToArgb())
                {
                    lines++;
                }
            }
            return lines;
        }

        [Fact]
        public void AnotherMapTypeReloadsTheTilesOfThatType()
        {
            GpsEngineTests.UseMapServer();
            string before = null, after = null, used = null;
            Run(() => CloseMap(OpenMap(true)
                .Then<GpsInfo>(f =>
                {
                    before = CentreTile(f);
                    Press(f, "Menu");
                    Ui.Press(f, "uxSearchAndRouteMenu");
                })
                .Then<FindAndRoutingMenu>(m => Ui.Press(m, "uxMoreButton"))
                .Then<SelectMapType>(t =>
                {
                    ((RadioButton)Ui.Find(t, "uxOpenStreetMaps")).Checked = true;
                    Ui.Press(t, "uxLessButton");
                })
                .Wait<GpsInfo>(f => MapReady(f) && CentreTile(f) != before)
                .Then<GpsInfo>(f =>
                {
                    after = CentreTile(f);
                    used = Get<string>(f, "lastUsedMapFile");
                })));
            Assert.Equal(GMapType.ROADMAP + "_15\\gm_29105_12903_15.png", before);
            Assert.Equal(GMapType.OPENSTREETROAD + "_15\\gm_29105_12903_15.png", after);
            Assert.Equal("Network", used);
        }

        [Fact]
        public void AMapArchiveServesItsTilesWithTheNetworkOffAndTheNetworkPictureTurnsDownloadsOn()
        {
            GpsEngineTests.UseMapServer();
            bool[] network = new bool[2];
            string archive = null, outside = null, downloaded = null;
            Run(() => CloseMap(OpenMap(false)
                .Then<GpsInfo>(f =>
                {
                    network[0] = GpsMapFileManager.Instance.UseNetwork;
                    Press(f, "ZoomOut");
                    Press(f, "ZoomOut");
                    Press(f, "ZoomOut");
                })
                .Wait<GpsInfo>(f => f.mapLoader.Depth == 5 && MapReady(f))
                .Then<GpsInfo>(f =>
                {
                    // The archive holds zoom 12 tiles 3637..3639 x 1611..1613 (maps/Tokyo).
                    Image[,] tiles = Get<Image[,]>(f, "picBox");
                    archive = CentreTile(f) + " " + Get<string>(f, "lastUsedMapFile");
                    outside = (tiles[0, 0] == Get<Bitmap>(f, "noImage")) + " " + (tiles[1, 1] == Get<Bitmap>(f, "noImage"));
                    Press(f, "Menu");
                    Ui.Press(f, "uxMoreButton");
                })
                .Then<GpsMenu>(m =>
                {
                    Ui.Press(m, "uxDisableNetwork");
                    network[1] = GpsMapFileManager.Instance.UseNetwork;
                    Ui.Press(m, "uxLessButton");
                })
                .Then<GpsInfo>(f => Ui.Press(f, "uxShowMap"))
                .Wait<GpsInfo>(f => MapReady(f) && Get<Image[,]>(f, "picBox")[0, 0] != Get<Bitmap>(f, "noImage"))
                .Then<GpsInfo>(f => downloaded = Get<string[,,]>(f, "imageNameBox")[0, 0, 5] + " " + Get<string>(f, "lastUsedMapFile"))));
            Assert.Equal(new[] { false, true }, network);
            Assert.EndsWith("_12\\gm_3638_1612_12.png", archive.Split(' ')[0]);
            Assert.Contains("Tokyo", archive);
            Assert.EndsWith("GoogleMap12FileIndexer.mapbin", archive);
            Assert.Equal("True False", outside);
            Assert.EndsWith("_12\\gm_3636_1610_12.png Network", downloaded);
        }

        [Fact]
        public void TheStationScreenAndATrainLineShowTheirStationsOnTheMap()
        {
            GpsEngineTests.UseMapServer();
            string nearby = null, line = null;
            List<bool> drawn = new List<bool>();
            // Once the map has settled (no update for a second), its stations' markers show: the
            // nearby ones in dark green, a train line's in dark blue.
            Func<GpsInfo, string, bool> settled = (f, list) => MapReady(f) && Get<DateTime>(f, "lastUpdateTime") < DateTime.UtcNow.AddSeconds(-1)
                && Get<GpsManager.GpsInfoArrayList>(f, list).Count > 0;
            // The station screen's map, opened twice.
            Func<Ui, Ui> stations = ui => ui.Then<SelectTrainStation>(f => Ui.Press(f, "uxGps"))
                    .Then<GpsInfo>(f => typeof(Form).GetMethod("OnActivated", Any).Invoke(f, new object[] { EventArgs.Empty }))
                    .Wait<GpsInfo>(f => settled(f, "nearbyTrainStations"))
                    .Then<GpsInfo>(f =>
                    {
                        nearby = Get<GpsManager.GpsInfoArrayList>(f, "nearbyTrainStations")[0].Name;
                        drawn.Add(Shows(f, Color.DarkGreen));
                        Ui.Press(f, "uxCloseMapPicturebox");
                    });
            Run(() => TrainModeTests.LeaveTrainModeSteps(TrainModeTests.TrainLineOfFirstRoute(stations(stations(TrainModeTests.TrainMode())))
                .Then<TrainLineVisualization>(f => Ui.Press(f, "uxGps"))
                .Then<GpsInfo>(f => typeof(Form).GetMethod("OnActivated", Any).Invoke(f, new object[] { EventArgs.Empty }))
                .Wait<GpsInfo>(f => settled(f, "trainStations"))
                .Then<GpsInfo>(f =>
                {
                    line = Get<GpsManager.GpsInfoArrayList>(f, "trainStations")[0].Name;
                    drawn.Add(Shows(f, Color.DarkBlue));
                    Ui.Press(f, "uxCloseMapPicturebox");
                })
                .Then<TrainLineVisualization>(f => Ui.Press(f, "uxClose"))));
            Assert.StartsWith("Tokyo", nearby);
            Assert.StartsWith("Tokyo", line);
            Assert.Equal(new[] { true, true, true }, drawn);
        }

        [Fact]
        public void TheMapHiddenOrClosedOpensAgainFromTheMainMenuAndFollowsTheReceiver()
        {
            GpsEngineTests.UseMapServer();
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", ReplayFile("35.681236 139.767125 40 270", "35.681236 139.764 40 270"));
            double[] seen = new double[4];
            Func<Ui, Ui> reopen = ui => ui.Wait<TravelerMainApp>(f => !GpsInfo.InstanceNoAutoCreate.Modal)
                .Then<TravelerMainApp>(f => Ui.Press(f, "uxCar"))
                .Then<YesNoForm>(f => Ui.Press(f, "uxYes"))
                .Then<GpsInfo>(f => typeof(Form).GetMethod("OnActivated", Any).Invoke(f, new object[] { EventArgs.Empty }));
            Func<Ui, int, Ui> follows = (ui, i) => ui.Wait<GpsInfo>(f => MapReady(f) && f.Longitude > 139.767)
                .Then<GpsInfo>(f => seen[i] = f.Longitude)
                .Wait<GpsInfo>(f => MapReady(f) && f.Longitude < 139.765)
                .Then<GpsInfo>(f => seen[i + 1] = f.Longitude);
            try
            {
                Ui hidden = reopen(OpenMap(true).Then<GpsInfo>(f => Press(f, "Minimize")));
                Run(() => CloseMap(follows(reopen(follows(hidden, 0).Then<GpsInfo>(f => Ui.Press(f, "uxCloseMapPicturebox"))), 2)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            // Opened again, the map goes on following the replayed positions.
            Assert.Equal(new[] { 139.767125, 139.764, 139.767125, 139.764 }, seen);
        }
    }
}
