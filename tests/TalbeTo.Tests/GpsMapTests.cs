using System;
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
            if (Directory.Exists(GpsInfo.ImageDir + "CacheTileCache"))
            {
                Directory.Delete(GpsInfo.ImageDir + "CacheTileCache", true);
            }
            GpsInfo old = GpsInfo.InstanceNoAutoCreate;
            if (old != null)
            {
                SetField(typeof(GpsInfo), "instance", null, null);
            }
        }

        /// <summary>
        /// Starts the program, leaves the registration with Cancel, taps the car picture and
        /// answers the network question; then the shell makes the map the active window (Xvfb has
        /// no window manager to do it) and the map worker loads and paints the tiles.
        /// </summary>
        internal static Ui OpenMap(bool network)
        {
            return new Ui()
                .Then<EnterRegistrationCode>(f => Ui.Press(f, "uxCancel"))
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
        /// Closes the map from its control panel and leaves the program from the main menu.
        /// </summary>
        internal static Ui CloseMap(Ui ui)
        {
            return ui.Then<GpsInfo>(f => Ui.Press(f, "uxCloseMapPicturebox"))
                     .Then<TravelerMainApp>(f => Ui.Press(f, "uxClose"));
        }

        /// <summary>
        /// Runs the steps from a new start of the program; the driver's timer belongs to the UI
        /// thread too.
        /// </summary>
        private static void Run(Func<Ui> steps)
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

        private static string ReplayFile(params string[] lines)
        {
            string file = GpsEngineTests.TempDir() + "trip.txt";
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void TheMapShowsTheServersTilesAroundTheReplayedPositionWithMarkerScaleSpeedAndCoordinates()
        {
            GpsEngineTests.UseMapServer();
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", ReplayFile("35.681236 139.767125 40 270", "35.681236 139.764 40 270", "35.681236 139.762 40 270"));
            string used = null, tile = null, speed = null;
            Color marker = Color.Empty, scale = Color.Empty, map = Color.Empty;
            try
            {
                Run(() => CloseMap(OpenMap(true)
                    .Wait<GpsInfo>(f => f.Longitude < 139.7621 && MapReady(f) && Ui.Find(f, "uxLon").Text == "lon:139.762")
                    .Then<GpsInfo>(f =>
                    {
                        used = Get<string>(f, "lastUsedMapFile");
                        int x = Get<int>(f, "centerX"), y = Get<int>(f, "centerY");
                        tile = Get<string[,,]>(f, "imageNameBox")[x, y, f.mapLoader.Depth] + " " + Get<Image[,]>(f, "picBox")[x, y].Width;
                        speed = Ui.Find(f, "uxCoords").Text;
                        Bitmap shot = Shot(f);
                        marker = shot.GetPixel(shot.Width / 2, shot.Height / 2);
                        scale = shot.GetPixel(40, shot.Height - Get<int>(f, "hQuickMenu1") - 55 + 2 * shot.Height / 240);
                        map = shot.GetPixel(shot.Width / 2 + 100, shot.Height / 2 - 100);
                    })));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            Assert.Equal("Network", used);
            // Zoom 15 (depth 2): the tile of 139.762 E, 35.681 N.
            Assert.EndsWith("_15\\gm_29105_12903_15.png 256", tile);
            Assert.InRange(double.Parse(speed), 1, 40);
            Assert.Equal(Color.Red.ToArgb(), marker.ToArgb());
            Assert.Equal(Color.DarkBlue.ToArgb(), scale.ToArgb());
            Assert.NotEqual(Color.White.ToArgb(), map.ToArgb());
        }
    }

    static class UiWait
    {
        /// <summary>
        /// Waits, without blocking, until the top form is a T that is ready: a step must not wait
        /// itself, as the driver runs the next steps while it pumps.
        /// </summary>
        public static Ui Wait<T>(this Ui ui, Func<T, bool> ready) where T : Form
        {
            object steps = typeof(Ui).GetField("steps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui);
            steps.GetType().GetMethod("Enqueue").Invoke(steps, new object[] {
                new System.Collections.Generic.KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && ready((T)f), f => { }) });
            return ui;
        }
    }
}
