/*
 * Drives the GPS map's screens end to end through the chained Ui helper. Each test opens the map
 * from the main menu with GpsMap, presses named controls on each form as it comes up, and copies
 * values into locals inside the chain. It asserts only after Leave has closed the map and run the
 * whole chain. Steps share state through the singletons GpsTracker.Instance, GpsMapLoader.Instance
 * and GpsMapFileManager.Instance, and through the default.gpsTracker file, which tests write
 * before the map starts or read back after exit. Private form members are reached by reflection,
 * and environment variables for the device log and the GPS replay are set before a run and cleared
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TalbeTo.GMapCF;
using TalbeTo.GpsAssembly;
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
        /// <summary>
        /// Shinjuku Station is both the search result for "shinjuku station" and every route's
        /// destination, so the last track point is checked against it.
        /// </summary>
        const double ShinjukuLat = 35.689592, ShinjukuLng = 139.700413;
        /// <summary>
        /// Tokyo Tower serves as a GPS fix before a route is planned, as a second search place that
        /// moves the map away from Shinjuku, and as the startup position typed in the last test.
        /// </summary>
        const double TowerLat = 35.658581, TowerLng = 139.745433;

        /// <summary>
        /// In spite of its name, this includes public members too, so Call finds an instance method
        /// whatever its visibility; static methods are not found.
        /// </summary>
        static readonly BindingFlags Private = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The GPS map opened from a new start without map downloads, with the route settings of a
        /// new start (Google, driving, voice on).
        /// </summary>
        static Ui GpsMap(int seconds = 180, Action setup = null)
        {
            GpsEngineTests.UseMapServer();
            // The setup action is passed to OpenMap and runs before the map starts, so these route
            // settings, and any file the caller's setup writes afterwards, are in place when the
            // map reads them at its start; the caller's setup runs last and can override them.
            return GpsMapTests.OpenMap(false, () =>
            {
                GpsTracker.Instance.RoutingProvider = GoogleMaps.RoutingProvidersEnum.Google;
                GpsTracker.Instance.TravelingType = GoogleMaps.TravelingTypeEnum.DrivingUseHighways;
                GpsMapFileManager.Instance.VoiceOn = true;
                if (setup != null)
                    setup();
            }, seconds);
        }

        /// <summary>Closes the map and the program (Exit saves default.gpsTracker), and runs it all.</summary>
        static void Leave(Func<Ui> steps)
        {
            // steps() builds the chain and CloseMap appends closing the map; the locals captured
            // by the steps' lambdas are filled only while Run executes, so callers assert after
            // Leave returns.
            GpsMapTests.Run(() => GpsMapTests.CloseMap(steps()));
        }

        static void Call(object o, string name, params object[] args)
        {
            // GetMethod looks up by name alone, so an overloaded name throws
            // AmbiguousMatchException and an unknown one returns null, which fails on Invoke.
            o.GetType().GetMethod(name, Private).Invoke(o, args);
        }

        static void Type(Control form, string text)
        {
            // Each character becomes a press of the keyboard button named "ux" plus its upper-case
            // form, e.g. 's' presses uxS; a space presses uxSpace.
            foreach (char c in text)
                Ui.Press(form, c == ' ' ? "uxSpace" : "ux" + char.ToUpper(c));
        }

        /// <summary>The control panel's search tile, "New", and the place typed on the keyboard.</summary>
        static Ui SearchByName(Ui ui, string name)
        {
            // The search path is the map's search and route menu, Search, "Enter new location",
            // then the keyboard form; closing the keyboard hands the typed name to the search.
            return ui.Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                     .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                     .Then<SelectLocationForm>(f => Ui.Press(f, "uxEnterNewLocation"))
                     .Then<NewLocationForm>(f => { Type(f, name); Ui.Press(f, "uxClose"); });
        }

        /// <summary>The map has taken the menu's result.</summary>
        static bool Back(GpsInfo map)
        {
            // The map argument only fits the Wait signature and is not used: the menu's Modal flag
            // drops once the menu has returned its result to the map.
            return !FindAndRoutingMenu.Instance.Modal;
        }

        static double[] MapCentre()
        {
            // A fresh array is built on each call, so a value captured in a step is not changed
            // when the map moves later.
            return new[] { GpsMapLoader.Instance.Latitude, GpsMapLoader.Instance.Longitude };
        }

        static void AssertAt(double lat, double lng, double[] position)
        {
            // Both values are rounded to 5 decimal places before comparing, about a metre of
            // latitude.
            Assert.Equal(lat, position[0], 5);
            Assert.Equal(lng, position[1], 5);
        }

        internal static string DeviceLog()
        {
            // Creates an empty temp file and names it in TALBETO_DEVICE_LOG, where the program's
            // device calls (sounds, process starts, clock setting) are written as lines for the
            // tests to read back; the caller clears the variable afterwards.
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", log);
            return log;
        }

        [Fact]
        public void SearchShowsAPlaceByNameFromTheRecentListCurrentAndHomeAndSaysSoForAnUnknownName()
        {
            double[] byName = null, recent = null, stayed = null, home = null;
            string current = null;
            // It starts as true, so Assert.False passes only if the map really reported that it
            // stopped following the GPS.
            bool following = true;
            Leave(() =>
            {
                // The first search moves the map to Shinjuku and, as asserted below, stops it
                // following the GPS position.
                Ui ui = SearchByName(GpsMap(), "shinjuku station")
                    .Wait<GpsInfo>(Back)
                    .Then<GpsInfo>(f => { byName = MapCentre(); following = GpsMapLoader.Instance.GotoCurPosition; });
                // Searching for Tokyo Tower moves the map away first, so picking Shinjuku from the
                // recent list has to move it back for the recent assert to mean anything.
                SearchByName(ui, "tokyo tower")
                    .Wait<GpsInfo>(Back)
                    .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                    .Then<SelectLocationForm>(f => Ui.Press(f, "uxSelectRecentLocation"))
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, "SHINJUKU STATION"))
                    .Wait<GpsInfo>(Back)
                    .Then<GpsInfo>(f => recent = MapCentre())
                    .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                    .Then<SelectLocationForm>(f => Ui.Press(f, "uxCurrent"))
                    .Wait<GpsInfo>(Back)
                    .Then<GpsInfo>(f =>
                    {
                        current = ((ComboBox)Ui.Find(FindAndRoutingMenu.Instance, "uxRecentLocation")).Items[0].ToString();
                        stayed = MapCentre();
                    });
                // An unknown name brings up the not-found message instead of moving the map; the
                // chain then goes on to the Home choice.
                SearchByName(ui, "atlantis")
                    .Message("Sorry, Location not found.")
                    .Wait<GpsInfo>(Back)
                    .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                    .Then<SelectLocationForm>(f => Ui.Press(f, "uxHome"))
                    .Wait<GpsInfo>(Back)
                    .Then<GpsInfo>(f => home = MapCentre());
                return ui;
            });
            AssertAt(ShinjukuLat, ShinjukuLng, byName);
            // The search result is shown without the map jumping back to the GPS position.
            Assert.False(following);
            AssertAt(ShinjukuLat, ShinjukuLng, recent);
            // The current place, named by the reverse geocoder, heads the recent places; the map stays.
            Assert.StartsWith("Shinjuku Station, Tokyo, Japan, ", current);
            AssertAt(ShinjukuLat, ShinjukuLng, stayed);
            // The free version reads no home position: it stays at 0, 0.
            AssertAt(0, 0, home);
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
            Leave(() =>
            {
                // A longer limit of 240 s than the default 180 s, because this path includes the
                // free version's 120 s wait after a route.
                Ui ui = GpsMap(240)
                    .Then<GpsInfo>(f =>
                    {
                        // A fix at Tokyo Tower gives the tracker a current track for the route to
                        // replace; AddGpsPosAlways takes longitude before latitude.
                        GpsTracker.Instance.AddGpsPosAlways(TowerLng, TowerLat);
                        // Planning a route asks a yes/no question, then takes the origin and the
                        // destination as two names typed in turn, then the provider and travel
                        // type form is closed unchanged.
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
                        // The tracker's Count and indexer read its points; after the replacement,
                        // index 0 is the route's start and Count - 1 its end.
                        points = tracker.Count;
                        first = new[] { tracker[0].Latitude, tracker[0].Longitude };
                        last = new[] { tracker[points - 1].Latitude, tracker[points - 1].Longitude };
                        following = GpsMapLoader.Instance.GotoCurPosition;
                        // Copied so the list is not affected by Exit's save or by the Load done
                        // later in the test.
                        routes = new List<GpsTracker.Route>(tracker.Routes);
                    });
                return ui;
            });
            // Tokyo to the corner is about 6 km, on to Shinjuku about 1 km: a point every 100 m.
            Assert.InRange(points, 65, 80);
            AssertAt(TokyoLat, TokyoLng, first);
            AssertAt(ShinjukuLat, ShinjukuLng, last);
            Assert.True(following);
            Assert.Single(routes);
            // Exit has saved default.gpsTracker by now; loading it into the singleton checks what
            // the next start would read.
            GpsTracker.Instance.Load("default.gpsTracker");
            Assert.Single(GpsTracker.Instance.Routes);
            // Route coordinates are kept as strings, so the expected value is formatted with the
            // invariant culture, giving "139.700413" whatever the machine's culture.
            Assert.Equal(ShinjukuLng.ToString(System.Globalization.CultureInfo.InvariantCulture), GpsTracker.Instance.Routes[0].RouteDestLng);
        }

        /// <summary>
        /// The route Tokyo Station to Shinjuku Station as default.gpsTracker keeps it, rebuilt as
        /// the map does at its start.
        /// </summary>
        static void RestoreRoute(GpsInfo map)
        {
            GpsTracker.Instance.Routes.Clear();
            // Clearing first leaves exactly one route to rebuild, Tokyo Station to Shinjuku
            // Station by driving, whatever an earlier step left in Routes.
            GpsTracker.Instance.Routes.Add(new GpsTracker.Route("saved", "35.681236", "139.767125", "35.689592", "139.700413", "DrivingUseHighways"));
            // LoadRoute is not public, so it is reached through Call's reflection.
            Call(map, "LoadRoute");
        }

        /// <summary>Tokyo Station to Shinjuku Station, as default.gpsTracker keeps a route.</summary>
        const string Saved = "<GpsTracker travelType='Walking' routingProvider='Google'>\r\n\t<Routes>\r\n" +
            "\t<Route routeName='r' routeOrigLat='35.681236' routeOrigLng='139.767125' routeDestLat='35.689592' routeDestLng='139.700413' routeTravelType='DrivingUseHighways'/>\r\n" +
            "\t</Routes>\r\n</GpsTracker>\r\n";

        [Fact]
        public void ASavedRouteIsRebuiltAtTheNextStartAndKeptForTheStartAfter()
        {
            int points = 0;
            double[] first = null, last = null;
            List<GpsTracker.Route> routes = null;
            Leave(() =>
            {
                // The map may be ready before its start has rebuilt the route (LoadRoute comes last).
                Ui ui = GpsMap(setup: () => File.WriteAllText("default.gpsTracker", Saved)).Wait<GpsInfo>(f => GpsTracker.Instance.Count > 1).Then<GpsInfo>(f =>
                {
                    GpsTracker tracker = GpsTracker.Instance;
                    points = tracker.Count;
                    first = new[] { tracker[0].Latitude, tracker[0].Longitude };
                    last = new[] { tracker[points - 1].Latitude, tracker[points - 1].Longitude };
                    // Routes still holds the saved route after the rebuild; its strings are
                    // compared with the text of Saved below.
                    routes = new List<GpsTracker.Route>(tracker.Routes);
                });
                return ui;
            });
            // The same range as a freshly planned route, so the rebuilt track has the size of one
            // planned between the same two places.
            Assert.InRange(points, 65, 80);
            AssertAt(TokyoLat, TokyoLng, first);
            AssertAt(ShinjukuLat, ShinjukuLng, last);
            // What Exit saves for the start after.
            Assert.Single(routes);
            // Compared as strings, as written in Saved, so no number formatting enters the check.
            Assert.Equal(new[] { "35.681236", "139.767125", "35.689592", "139.700413" },
                new[] { routes[0].RouteOrigLat, routes[0].RouteOrigLng, routes[0].RouteDestLat, routes[0].RouteDestLng });
        }

        [Fact]
        public void TheNextTurnShowsItsTextIconAndDistanceAndIsSpokenAsItNears()
        {
            // Set before the map runs, so the sounds it plays are recorded in this file for Spoken
            // to count.
            string log = DeviceLog();
            string text = null, distance = null, icon = null, nearer = null, panel = null;
            int spoken = 0;
            Leave(() =>
            {
                Ui ui = GpsMap().Then<GpsInfo>(f =>
                {
                    // RestoreRoute gives a known route whatever default.gpsTracker held at the
                    // start.
                    RestoreRoute(f);
                    GpsMapFileManager.Instance.VoiceOn = true;
                    GpsMapLoader.Instance.GotoCurPosition = false;
                    // About 800 m before the turn north at Shinjuku's longitude, heading west.
                    f.SetLatLon(TokyoLat, 139.7093);
                    // Called directly after each move, so the panel, distanceText and
                    // navigationDirection are recomputed for that position before they are read.
                    Call(f, "UpdateRouteDiscription");
                    text = Ui.Find(f, "uxRouteDescriptionTextBox").Text;
                    // distanceText and navigationDirection are private fields, read through
                    // GpsMapTests.Get.
                    distance = GpsMapTests.Get<string>(f, "distanceText");
                    icon = GpsMapTests.Get<object>(f, "navigationDirection").ToString();
                    // Waits for the first prompt, the one ahead of the turn; spoken is overwritten
                    // by the second count below.
                    spoken = Spoken(log, 1);
                    // 139.7030 is 0.002587 degrees east of the turn at 139.700413; at this
                    // latitude a degree of longitude is about 90.4 km, so about 234 m, shown as
                    // "230 m" and close enough for the second prompt.
                    f.SetLatLon(TokyoLat, 139.7030);
                    Call(f, "UpdateRouteDiscription");
                    nearer = GpsMapTests.Get<string>(f, "distanceText");
                    spoken = Spoken(log, 2);
                    // Cloudmade's plain-text step reads the same 5.4 km and 800 m before the turn:
                    // the panel shrunk away far off is back whole nearer.
                    GpsTracker.Instance.RoutingProvider = GoogleMaps.RoutingProvidersEnum.Cloudmade;
                    RestoreRoute(f);
                    Control box = Ui.Find(f, "uxRouteDescriptionTextBox"), back = Ui.Find(f, "uxRouteDescribtionPanel");
                    // 139.76 is about 5.4 km from the turn and 139.7093 about 800 m from it; each
                    // pass appends whether the panel's height equals the box's and whether the
                    // panel is visible, giving "False False " far off and "True True " near.
                    foreach (double lng in new[] { 139.76, 139.7093 })
                    {
                        f.SetLatLon(TokyoLat, lng);
                        Call(f, "UpdateRouteDiscription");
                        // panel starts as null, and in C# null plus a string is that string, so
                        // the first pass needs no starting value.
                        panel += (back.Height == box.Height) + " " + back.Visible + " ";
                    }
                });
                return ui;
            });
            // Cleared so that later tests do not write into this log.
            Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", null);
            Assert.Equal("False False True True ", panel);
            Assert.Equal("Shinjuku Station", text);
            Assert.Equal("800 m", distance);
            // Heading west and turning north is a right turn.
            Assert.Equal("Right", icon);
            Assert.Equal("230 m", nearer);
            // The two prompts (ahead, then now) as the coredll stand-in saw them.
            Assert.Equal(2, spoken);
        }

        /// <summary>The sounds played so far, waiting up to 3 s for the expected number.</summary>
        static int Spoken(string log, int expected)
        {
            int n = 0;
            // 60 reads 50 ms apart, about 3 s in all; the file is read again each time because the
            // sound line may be written after the call that caused it returns.
            for (int i = 0; i < 60; i++)
            {
                // Splitting on the marker gives one more piece than there are occurrences, e.g.
                // two PlaySound lines give 3 pieces and n = 2.
                n = File.ReadAllText(log).Split(new[] { "PlaySound memory" }, StringSplitOptions.None).Length - 1;
                if (n >= expected)
                    break;
                System.Threading.Thread.Sleep(50);
            }
            // Returns the last count even when it is short of expected, so the assertion reports
            // the actual number.
            return n;
        }

        [Fact]
        public void OffTheRouteTheReroutePictureShowsAndATapRoutesFromThePositionToTheDestination()
        {
            // The replay file feeds the map a single position at 35.67, 139.73, off the saved
            // route, and the new route must start from it.
            string replay = Path.GetTempFileName();
            // 1.2 km south of the saved route's first stretch.
            File.WriteAllText(replay, "35.670000 139.730000 30 270\n");
            double[] first = null, last = null;
            List<GpsTracker.Route> routes = null;
            try
            {
                // The setup both writes the saved route and names the replay before the map
                // starts, so the map rebuilds the route and then gets a position away from it.
                Leave(() => GpsMap(setup: () =>
                    {
                        File.WriteAllText("default.gpsTracker", Saved);
                        Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", replay);
                    })
                    .Wait<GpsInfo>(f => GpsMapTests.Get<bool>(f, "reroutePictureBoxVisible") && Ui.Find(f, "uxReroutePictureBox").Visible)
                    .Then<GpsInfo>(f => Ui.Press(f, "uxReroutePictureBox"))
                    .Then<RoutingServiceAndTravelType>(f => Ui.Press(f, "uxLessButton"))
                    .Wait<GpsInfo>(f => !GpsMapTests.Get<bool>(f, "reRouteBusy") && !GpsMapTests.Get<bool>(f, "rerouteRequest") && GpsTracker.Instance.Count > 0)
                    .Then<GpsInfo>(f =>
                    {
                        GpsTracker tracker = GpsTracker.Instance;
                        first = new[] { tracker[0].Latitude, tracker[0].Longitude };
                        last = new[] { tracker[tracker.Count - 1].Latitude, tracker[tracker.Count - 1].Longitude };
                        routes = new List<GpsTracker.Route>(tracker.Routes);
                    }));
            }
            finally
            {
                // In finally, so that later tests start without the replay even when this one
                // fails.
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            // The rerouted track begins at the replayed position, not at Tokyo Station.
            AssertAt(35.67, 139.73, first);
            AssertAt(ShinjukuLat, ShinjukuLng, last);
            // Kept for a further reroute and for the next start.
            Assert.Single(routes);
            // The stored origin is now the replayed position, kept as the string "139.73".
            Assert.Equal("139.73", routes[0].RouteOrigLng);
        }

        [Fact]
        public void RoutingProviderTravelTypeAndVoiceAreKeptInDefaultGpsTrackerAndShownAgain()
        {
            // voice starts as true, so Assert.False proves the checkbox was read as unchecked.
            bool cloudmade = false, voice = true;
            System.Drawing.Point marker = System.Drawing.Point.Empty, walking = System.Drawing.Point.Empty;
            Leave(() =>
            {
                Ui ui = GpsMap()
                    .Then<GpsInfo>(f => Ui.Press(f, "uxMoreButton"))
                    .Then<GpsMenu>(f => Ui.Press(f, "uxRouteTypeAndRoutingProvider"))
                    .Then<RoutingServiceAndTravelType>(f =>
                    {
                        Ui.Press(f, "uxRouteServiceCloudmade");
                        Ui.Press(f, "uxRouteTypeWalking");
                        // Voice is on from GpsMap, so this press turns it off, which the file then
                        // records as 'False'.
                        Ui.Press(f, "uxVoiceOn");
                        Ui.Press(f, "uxLessButton");
                    })
                    .Then<GpsMenu>(f =>
                    {
                        // As Exit saves them and the next start reads them.
                        GpsTracker.Instance.Save("default.gpsTracker");
                        // Other values are set before Load, so the form reopened below shows what
                        // the file restored, not what was left in memory.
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
                        // The checked marker sits one pixel right of and one pixel below the
                        // chosen travel type's button, which the last assert checks for Walking.
                        marker = Ui.Find(f, "uxRouteTypeCheckedPicture").Location;
                        walking = Ui.Find(f, "uxRouteTypeWalking").Location;
                        Ui.Press(f, "uxLessButton");
                    })
                    .Then<GpsMenu>(f => Ui.Press(f, "uxLessButton"));
                return ui;
            });
            // Read after Leave, so this is the file as Exit saved it; the saver writes spaces
            // around each '=', unlike the hand-written Saved text.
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
            // The file is deleted first, so its absence afterwards shows that applying saved
            // nothing.
            string file = Path.Combine(Path.GetDirectoryName(typeof(TravelerMainApp).Assembly.Location), "maps", "StartupLatLng.xml");
            File.Delete(file);
            double[] shown = null, home = null;
            Leave(() =>
            {
                Ui ui = GpsMap()
                    .Then<GpsInfo>(f =>
                    {
                        Ui.Press(f, "uxShowGpsStatus");
                        ((TabControl)Ui.Find(f, "uxGpsStatusTabControl")).SelectedTab = (TabPage)Ui.Find(f, "uxStartupLatLonTabPage");
                        Ui.Find(f, "uxStartupLatitude").Text = "35.658581";
                        Ui.Find(f, "uxStartupLongitude").Text = "139.745433";
                        // The typed Tokyo Tower coordinates are applied; the free version answers
                        // with its message.
                        Ui.Press(f, "uxApplyStartupLatLon");
                    })
                    .Message("Sorry saving startup position is not supported in free version. Contact 'sales@shop.example' and buy the product for only 10 euro")
                    .Then<GpsInfo>(f =>
                    {
                        shown = MapCentre();
                        home = new[] { GpsMapLoader.Instance.HomeLatitude, GpsMapLoader.Instance.HomeLongitude };
                    });
                return ui;
            });
            // The map still moves to the typed position even though it is not saved.
            AssertAt(TowerLat, TowerLng, shown);
            Assert.False(File.Exists(file));
            // As in the search test, the home position stays at 0, 0.
            Assert.Equal(new[] { 0.0, 0.0 }, home);
        }
    }
}
