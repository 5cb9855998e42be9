using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TalbeTo.GMapCF;
using TalbeTo.GpsAssembly;
using TalbeTo.Utils;
using Xunit;

namespace TalbeTo.Tests
{
    /// <summary>
    /// The GPS map's search, routes, guidance, reroute, restore, route settings and startup
    /// position. Each starts at the main menu in the free version and opens the GPS map.
    /// </summary>
    public class GpsRouteTests
    {
        // The stand-in's places; its route from Tokyo Station goes west to Shinjuku's longitude,
        // turns right (north) there and arrives at Shinjuku Station.
        const double TokyoLat = 35.681236, TokyoLng = 139.767125;
        const double ShinjukuLat = 35.689592, ShinjukuLng = 139.700413;
        const double TowerLat = 35.658581, TowerLng = 139.745433;

        static readonly BindingFlags Private = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>Registration Cancel, the car picture, no map downloads: the GPS map once it has started.</summary>
        static Ui GpsMap(int seconds = 60)
        {
            GpsEngineTests.UseMapServer();
            FreshStart();
            return new Ui(seconds)
                .Then<EnterRegistrationCode>(f => Ui.Press(f, "uxCancel"))
                .Then<TravelerMainApp>(f => Ui.Press(f, "uxCar"))
                .Then<YesNoForm>(f => Ui.Press(f, "uxNo"))
                // Xvfb has no window manager to tell the shown map it is the active window.
                .Then<GpsInfo>(f => typeof(Form).GetMethod("OnActivated", Private).Invoke(f, new object[] { EventArgs.Empty }))
                .Wait<GpsInfo>(Started());
        }

        /// <summary>
        /// As a new start of the program: no saved settings or track, no map screen yet, the map
        /// list not loaded, and the GPS parts no longer hear an earlier map screen. The route
        /// cache does not outlive the run.
        /// </summary>
        static void FreshStart()
        {
            GpsTracker.Instance.Clear();
            File.Delete("default.gpsTracker");
            GpsTracker.Instance.RoutingProvider = GoogleMaps.RoutingProvidersEnum.Google;
            GpsTracker.Instance.TravelingType = GoogleMaps.TravelingTypeEnum.DrivingUseHighways;
            GpsMapFileManager.Instance.VoiceOn = true;
            foreach (object part in new object[] { GpsTracker.Instance, GpsReader.Instance, GpsMapLoader.Instance, GpsMapFileManager.Instance })
            {
                foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    Delegate handlers = field.GetValue(part) as Delegate;
                    if (handlers != null)
                    {
                        foreach (Delegate handler in handlers.GetInvocationList())
                            if (handler.Target is Form)
                                handlers = Delegate.Remove(handlers, handler);
                        field.SetValue(part, handlers);
                    }
                }
            }
            typeof(GpsMapLoader).GetField("initDone", Private).SetValue(GpsMapLoader.Instance, false);
            typeof(GpsInfo).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (!cacheCleared && Directory.Exists(GpsInfo.ImageDir + "CacheTileCache"))
                Directory.Delete(GpsInfo.ImageDir + "CacheTileCache", true);
            cacheCleared = true;
        }

        static bool cacheCleared;

        /// <summary>
        /// The map's start-up timer has run (it pumps messages on the way, so a step must not wait
        /// inside it) and a second has passed, as for a user.
        /// </summary>
        static Func<GpsInfo, bool> Started()
        {
            System.Diagnostics.Stopwatch since = null;
            return f =>
            {
                if (!(bool)Field(f, "initialized") || ((Timer)Field(f, "uxInitialLoadMapTimer")).Enabled)
                    since = null;
                else if (since == null)
                    since = System.Diagnostics.Stopwatch.StartNew();
                return since != null && since.Elapsed.TotalSeconds > 1;
            };
        }

        /// <summary>Closes the map from its control panel and the main menu, and runs it all.</summary>
        static void Leave(Ui ui)
        {
            ui.Then<GpsInfo>(f => Ui.Press(f, "uxCloseMapPicturebox"))
              .Then<TravelerMainApp>(f => f.Close());
            ui.Run(() => new TravelerMainApp().Show());
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, Private).GetValue(o);
        }

        static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, Private).Invoke(o, args);
        }

        static void Type(Control form, string text)
        {
            foreach (char c in text)
                Ui.Press(form, c == ' ' ? "uxSpace" : "ux" + char.ToUpper(c));
        }

        /// <summary>The control panel's search tile, "New", and the place typed on the keyboard.</summary>
        static Ui SearchByName(Ui ui, string name)
        {
            return ui.Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                     .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                     .Then<SelectLocationForm>(f => Ui.Press(f, "uxEnterNewLocation"))
                     .Then<NewLocationForm>(f => { Type(f, name); Ui.Press(f, "uxClose"); });
        }

        /// <summary>The map has taken the menu's result.</summary>
        static bool Back(GpsInfo map)
        {
            return !FindAndRoutingMenu.Instance.Modal;
        }

        static double[] MapCentre()
        {
            return new[] { GpsMapLoader.Instance.Latitude, GpsMapLoader.Instance.Longitude };
        }

        static void AssertAt(double lat, double lng, double[] position)
        {
            Assert.Equal(lat, position[0], 5);
            Assert.Equal(lng, position[1], 5);
        }

        static string DeviceLog()
        {
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", log);
            return log;
        }

        [Fact]
        public void SearchShowsAPlaceByNameAndFromTheRecentListAndSaysSoForAnUnknownName()
        {
            double[] byName = null, recent = null;
            bool following = true;
            Ui ui = SearchByName(GpsMap(), "shinjuku station")
                .Wait<GpsInfo>(Back)
                .Then<GpsInfo>(f => { byName = MapCentre(); following = GpsMapLoader.Instance.GotoCurPosition; });
            SearchByName(ui, "tokyo tower")
                .Wait<GpsInfo>(Back)
                .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                .Then<SelectLocationForm>(f => Ui.Press(f, "uxSelectRecentLocation"))
                .Then<DropDownListForm>(f => GpsToolsTestsPick(f, "SHINJUKU STATION"))
                .Wait<GpsInfo>(Back)
                .Then<GpsInfo>(f => recent = MapCentre());
            SearchByName(ui, "atlantis")
                .Message("Sorry, Location not found.")
                .Wait<GpsInfo>(Back);
            Leave(ui);
            AssertAt(ShinjukuLat, ShinjukuLng, byName);
            Assert.False(following);
            AssertAt(ShinjukuLat, ShinjukuLng, recent);
        }

        /// <summary>
        /// The one test through the free version's wait after a route (120 s): the current track
        /// is replaced by a route planned between two places found by name, the map follows the
        /// GPS again, and the route is what default.gpsTracker keeps for the next start.
        /// </summary>
        [Fact]
        public void ARoutePlannedBetweenTwoPlacesReplacesTheCurrentOneAndIsSavedForTheNextStart()
        {
            int points = 0;
            double[] first = null, last = null;
            bool following = false;
            List<GpsTracker.Route> routes = null;
            Ui ui = GpsMap(200)
                .Then<GpsInfo>(f =>
                {
                    GpsTracker.Instance.AddGpsPosAlways(TowerLng, TowerLat);
                    Ui.Press(f, "uxSearchAndRouteMenu");
                })
                .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxGooglePoi"))
                .Then<YesNoForm>(f => Ui.Press(f, "uxYes"))
                .Then<SelectLocationForm>(f => Ui.Press(f, "uxEnterNewLocation"))
                .Then<NewLocationForm>(f => { Type(f, "tokyo station"); Ui.Press(f, "uxClose"); })
                .Then<SelectLocationForm>(f => Ui.Press(f, "uxEnterNewLocation"))
                .Then<NewLocationForm>(f => { Type(f, "shinjuku station"); Ui.Press(f, "uxClose"); })
                .Then<RoutingServiceAndTravelType>(f => Ui.Press(f, "uxLessButton"))
                .Wait<GpsInfo>(Back)
                .Then<GpsInfo>(f =>
                {
                    GpsTracker tracker = GpsTracker.Instance;
                    points = tracker.Count;
                    first = new[] { tracker[0].Latitude, tracker[0].Longitude };
                    last = new[] { tracker[points - 1].Latitude, tracker[points - 1].Longitude };
                    following = GpsMapLoader.Instance.GotoCurPosition;
                    routes = new List<GpsTracker.Route>(tracker.Routes);
                });
            Leave(ui);
            // Tokyo to the corner is about 6 km, on to Shinjuku about 1 km: a point every 100 m.
            Assert.InRange(points, 65, 80);
            AssertAt(TokyoLat, TokyoLng, first);
            AssertAt(ShinjukuLat, ShinjukuLng, last);
            Assert.True(following);
            Assert.Single(routes);
            GpsTracker.Instance.Load("default.gpsTracker");
            Assert.Single(GpsTracker.Instance.Routes);
            Assert.Equal(ShinjukuLng.ToString(System.Globalization.CultureInfo.InvariantCulture), GpsTracker.Instance.Routes[0].RouteDestLng);
        }

        /// <summary>
        /// The route Tokyo Station to Shinjuku Station as default.gpsTracker keeps it, rebuilt as
        /// the map does at its start.
        /// </summary>
        static void RestoreRoute(GpsInfo map)
        {
            GpsTracker.Instance.Routes.Clear();
            GpsTracker.Instance.Routes.Add(new GpsTracker.Route("saved", "35.681236", "139.767125", "35.689592", "139.700413", "DrivingUseHighways"));
            Call(map, "LoadRoute");
        }

        [Fact]
        public void ASavedRouteIsRebuiltAtTheNextStartAndKeptForTheStartAfter()
        {
            string saved = "<GpsTracker travelType='Walking' routingProvider='Google'>\r\n\t<Routes>\r\n" +
                "\t<Route routeName='r' routeOrigLat='35.681236' routeOrigLng='139.767125' routeDestLat='35.689592' routeDestLng='139.700413' routeTravelType='DrivingUseHighways'/>\r\n" +
                "\t</Routes>\r\n</GpsTracker>\r\n";
            int points = 0;
            double[] first = null, last = null;
            List<GpsTracker.Route> routes = null;
            Ui ui = GpsMap().Then<GpsInfo>(f =>
            {
                GpsTracker tracker = GpsTracker.Instance;
                points = tracker.Count;
                first = new[] { tracker[0].Latitude, tracker[0].Longitude };
                last = new[] { tracker[points - 1].Latitude, tracker[points - 1].Longitude };
                routes = new List<GpsTracker.Route>(tracker.Routes);
            });
            File.WriteAllText("default.gpsTracker", saved);
            Leave(ui);
            Assert.InRange(points, 65, 80);
            AssertAt(TokyoLat, TokyoLng, first);
            AssertAt(ShinjukuLat, ShinjukuLng, last);
            // What Exit saves for the start after.
            Assert.Single(routes);
            Assert.Equal(new[] { "35.681236", "139.767125", "35.689592", "139.700413" },
                new[] { routes[0].RouteOrigLat, routes[0].RouteOrigLng, routes[0].RouteDestLat, routes[0].RouteDestLng });
        }

        [Fact]
        public void TheNextTurnShowsItsTextIconAndDistanceAndIsSpokenAsItNears()
        {
            string log = DeviceLog();
            string text = null, distance = null, icon = null, nearer = null;
            int spoken = 0;
            Ui ui = GpsMap().Then<GpsInfo>(f =>
            {
                RestoreRoute(f);
                GpsMapFileManager.Instance.VoiceOn = true;
                // About 800 m before the turn north at Shinjuku's longitude, heading west.
                GpsMapLoader.Instance.GotoCurPosition = false;
                f.SetLatLon(TokyoLat, 139.7093);
                Call(f, "UpdateRouteDiscription");
                text = Ui.Find(f, "uxRouteDescriptionTextBox").Text;
                distance = (string)Field(f, "distanceText");
                icon = Field(f, "navigationDirection").ToString();
                spoken = Spoken(log, 1);
                f.SetLatLon(TokyoLat, 139.7030);
                Call(f, "UpdateRouteDiscription");
                nearer = (string)Field(f, "distanceText");
                spoken = Spoken(log, 2);
            });
            Leave(ui);
            Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", null);
            Assert.Equal("Shinjuku Station", text);
            Assert.Equal("800 m", distance);
            Assert.Equal("Right", icon);
            Assert.Equal("230 m", nearer);
            // The two prompts (ahead, then now) as the coredll stand-in saw them.
            Assert.Equal(2, spoken);
        }

        /// <summary>The sounds played so far, waiting up to 3 s for the expected number.</summary>
        static int Spoken(string log, int expected)
        {
            int n = 0;
            for (int i = 0; i < 60; i++)
            {
                n = File.ReadAllText(log).Split(new[] { "PlaySound memory" }, StringSplitOptions.None).Length - 1;
                if (n >= expected)
                    break;
                System.Threading.Thread.Sleep(50);
            }
            return n;
        }

        /// <summary>The turn icon the map draws for an instruction.</summary>
        static string Icon(GpsInfo map, string instruction)
        {
            GpsTracker tracker = GpsTracker.Instance;
            GoogleMaps.BaseRouteDescriptions description = tracker.routeDescriptions[0];
            description.directions.routes.items[0].steps.items[1].descriptionHtml = instruction;
            Call(map, "UpdateRouteDiscription");
            return Field(map, "navigationDirection").ToString();
        }

        [Fact]
        public void TheTurnIconFollowsTheWordsOfTheInstruction()
        {
            List<string> icons = new List<string>();
            Ui ui = GpsMap().Then<GpsInfo>(f =>
            {
                RestoreRoute(f);
                GpsMapLoader.Instance.GotoCurPosition = false;
                f.SetLatLon(TokyoLat, 139.7093);
                foreach (string instruction in new[] {
                    "Turn <b>left</b> onto <b>Meiji-dori</b>", "Slight <b>right</b> toward <b>Route 4</b>", "Turn <b>sharp left</b>",
                    "Keep <b>right</b> at the fork", "At the roundabout, take the <b>3rd</b> exit", "Take exit <b>12</b>",
                    "Continue onto <b>Yasukuni-dori</b>", "Make a <b>U-turn</b>", "Arrive at destination" })
                    icons.Add(Icon(f, instruction));
            });
            Leave(ui);
            // "Turn sharp left" holds no "turn left", and a U-turn is spelt "u-turn" by Google.
            Assert.Equal(new[] { "Left", "SlightRight", "SharpLeft", "Right", "Roundabout3", "SlightRight", "StraitOn", "None", "None" }, icons);
        }

        /// <summary>The sound files a prompt plays, told apart by their lengths in the device log.</summary>
        static string Prompt(string log, string sounds, string[] names, string text, double distance)
        {
            int before = File.ReadAllLines(log).Length;
            Sound.TextToSpeach(text, sounds, distance);
            System.Threading.Thread.Sleep(300);
            while ((bool)typeof(Sound).GetField("busy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                System.Threading.Thread.Sleep(20);
            List<string> played = new List<string>();
            string[] lines = File.ReadAllLines(log);
            for (int i = before; i < lines.Length; i++)
            {
                string[] words = lines[i].Split(' ');
                played.Add(words[1] == "memory" ? names[int.Parse(words[2]) - 100] : Path.GetFileName(words[1]));
            }
            return string.Join("+", played);
        }

        [Fact]
        public void TheSpokenPromptFollowsTheInstructionAndTheDistanceToIt()
        {
            string sounds = GpsEngineTests.TempDir();
            string[] names = { "AheadTurnRight", "TurnRight", "TurnSharpLeft", "KeepLeft", "AtTheRoundAbout", "RbExit2", "Take2ndLeft", "UTurn" };
            for (int i = 0; i < names.Length; i++)
            {
                // A wave header whose length tells the file.
                byte[] wave = new byte[12];
                System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(wave, 0);
                BitConverter.GetBytes(92 + i).CopyTo(wave, 4);
                File.WriteAllBytes(sounds + names[i] + ".mtw", wave);
            }
            string log = DeviceLog();
            string[] prompts =
            {
                Prompt(log, sounds, names, "800 m\tturn right onto meiji-dori", 800),
                Prompt(log, sounds, names, "200 m\tturn right onto meiji-dori", 200),
                Prompt(log, sounds, names, "200 m\tturn sharp left", 200),
                Prompt(log, sounds, names, "400 m\tkeep left at the fork", 400),
                Prompt(log, sounds, names, "800 m\tkeep left at the fork", 800),
                Prompt(log, sounds, names, "400 m\tat the roundabout, take the 2nd exit", 400),
                Prompt(log, sounds, names, "800 m\ttake the 2nd left", 800),
                Prompt(log, sounds, names, "200 m\ttake the 2nd left", 200),
                Prompt(log, sounds, names, "200 m\tmake a u-turn", 200),
                Prompt(log, sounds, names, "800 m\ttake exit 12", 800),
            };
            Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", null);
            // A missing file gives the error sound.
            Assert.Equal(new[] { "AheadTurnRight", "TurnRight", "TurnSharpLeft", "KeepLeft", "", "AtTheRoundAbout+RbExit2", "Take2ndLeft", "", "UTurn", "TADA.WAV" }, prompts);
        }

        [Fact]
        public void OffTheRouteTheReroutePictureShowsAndATapRoutesFromThePositionToTheDestination()
        {
            string replay = Path.GetTempFileName();
            // 1.2 km south of the route's first stretch.
            File.WriteAllText(replay, "35.670000 139.730000 30 270\n");
            double[] first = null, last = null;
            List<GpsTracker.Route> routes = null;
            Ui ui = GpsMap().Then<GpsInfo>(f =>
            {
                RestoreRoute(f);
                // The receiver reports the position: sensor off, on again, no simulation.
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", replay);
                // In the settings panel: receiver off and on, no simulation.
                Ui.Press(f, "uxShowGpsStatus");
                Ui.Press(f, "uxSwitchGpsReceiverOff");
                Ui.Press(f, "uxSwitchGpsReceiverOff");
                Ui.Press(f, "uxSimulateGps");
                Ui.Press(f, "uxShowMap");
                if (!GpsMapLoader.Instance.GotoCurPosition)
                    typeof(Control).GetMethod("OnClick", Private).Invoke(Field(f, "uxGpsOnOff"), new object[] { EventArgs.Empty });
                // The map's drawing starts the on-route check.
                Call(f, "PaintMap", true, false);
            })
            .Wait<GpsInfo>(f => (bool)Field(f, "reroutePictureBoxVisible"))
            .Then<GpsInfo>(f => Ui.Press(f, "uxReroutePictureBox"))
            .Then<RoutingServiceAndTravelType>(f => Ui.Press(f, "uxLessButton"))
            .Wait<GpsInfo>(f => !(bool)Field(f, "reRouteBusy") && !(bool)Field(f, "rerouteRequest") && GpsTracker.Instance.Count > 0)
            .Then<GpsInfo>(f =>
            {
                GpsTracker tracker = GpsTracker.Instance;
                first = new[] { tracker[0].Latitude, tracker[0].Longitude };
                last = new[] { tracker[tracker.Count - 1].Latitude, tracker[tracker.Count - 1].Longitude };
                routes = new List<GpsTracker.Route>(tracker.Routes);
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
                Ui.Press(f, "uxShowGpsStatus");
                Ui.Press(f, "uxSwitchGpsReceiverOff");
                Ui.Press(f, "uxSwitchGpsReceiverOff");
                Ui.Press(f, "uxSimulateGps");
                Ui.Press(f, "uxShowMap");
            });
            Leave(ui);
            AssertAt(35.67, 139.73, first);
            AssertAt(ShinjukuLat, ShinjukuLng, last);
            // Kept for a further reroute and for the next start.
            Assert.Single(routes);
            Assert.Equal("139.73", routes[0].RouteOrigLng);
        }

        [Fact]
        public void RoutingProviderTravelTypeAndVoiceAreKeptInDefaultGpsTrackerAndShownAgain()
        {
            bool cloudmade = false, voice = true;
            System.Drawing.Point marker = System.Drawing.Point.Empty, walking = System.Drawing.Point.Empty;
            Ui ui = GpsMap()
                .Then<GpsInfo>(f => Ui.Press(f, "uxMoreButton"))
                .Then<GpsMenu>(f => Ui.Press(f, "uxRouteTypeAndRoutingProvider"))
                .Then<RoutingServiceAndTravelType>(f =>
                {
                    Ui.Press(f, "uxRouteServiceCloudmade");
                    Ui.Press(f, "uxRouteTypeWalking");
                    Ui.Press(f, "uxVoiceOn");
                    Ui.Press(f, "uxLessButton");
                })
                .Then<GpsMenu>(f =>
                {
                    // As Exit saves them and the next start reads them.
                    GpsTracker.Instance.Save("default.gpsTracker");
                    GpsTracker.Instance.RoutingProvider = GoogleMaps.RoutingProvidersEnum.Google;
                    GpsTracker.Instance.TravelingType = GoogleMaps.TravelingTypeEnum.BestWay;
                    GpsMapFileManager.Instance.VoiceOn = true;
                    GpsTracker.Instance.Load("default.gpsTracker");
                    Ui.Press(f, "uxRouteTypeAndRoutingProvider");
                })
                .Then<RoutingServiceAndTravelType>(f =>
                {
                    cloudmade = ((RadioButton)Ui.Find(f, "uxRouteServiceCloudmade")).Checked;
                    voice = ((CheckBox)Ui.Find(f, "uxVoiceOn")).Checked;
                    marker = Ui.Find(f, "uxRouteTypeCheckedPicture").Location;
                    walking = Ui.Find(f, "uxRouteTypeWalking").Location;
                    Ui.Press(f, "uxLessButton");
                })
                .Then<GpsMenu>(f => Ui.Press(f, "uxLessButton"));
            Leave(ui);
            string file = File.ReadAllText("default.gpsTracker");
            Assert.Contains("routingProvider = 'Cloudmade'", file);
            Assert.Contains("travelType = 'Walking'", file);
            Assert.Contains("voiceOn = 'False'", file);
            Assert.True(cloudmade);
            Assert.False(voice);
            Assert.Equal(new System.Drawing.Point(walking.X + 1, walking.Y + 1), marker);
        }

        [Fact]
        public void TheFreeVersionShowsItsMessageInsteadOfSavingTheStartupPosition()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(TravelerMainApp).Assembly.Location), "maps", "StartupLatLng.xml");
            File.Delete(file);
            double[] shown = null, home = null;
            Ui ui = GpsMap()
                .Then<GpsInfo>(f =>
                {
                    Ui.Press(f, "uxShowGpsStatus");
                    ((TabControl)Ui.Find(f, "tabControl1")).SelectedTab = (TabPage)Ui.Find(f, "tabPage4");
                    Ui.Find(f, "uxStartupLatitude").Text = "35.658581";
                    Ui.Find(f, "uxStartupLongitude").Text = "139.745433";
                    Ui.Press(f, "uxApplyStartupLatLon");
                })
                .Message("Sorry saving startup position is not supported in free version. Contact 'sales@shop.example' and buy the product for only 10 euro")
                .Then<GpsInfo>(f =>
                {
                    shown = MapCentre();
                    home = new[] { GpsMapLoader.Instance.HomeLatitude, GpsMapLoader.Instance.HomeLongitude };
                });
            Leave(ui);
            AssertAt(TowerLat, TowerLng, shown);
            Assert.False(File.Exists(file));
            Assert.Equal(new[] { 0.0, 0.0 }, home);
        }

        /// <summary>A tap on the row with this text, then the list's close picture.</summary>
        static void GpsToolsTestsPick(DropDownListForm list, string text)
        {
            int i = 0;
            while (list[i] != text)
            {
                Assert.True(i < 500, "no row " + text + ": " + list[0] + "|" + list[1] + "|" + list[2]);
                i++;
            }
            list.uxDropDownList_SelectionChanged(null, i);
            Ui.Press(list, "pictureBox1");
        }
    }
}
