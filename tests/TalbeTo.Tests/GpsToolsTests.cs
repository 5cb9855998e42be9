/*
 * Exercises the GPS map's tool screens through the same chained Ui helper as the route tests. Each
 * test writes its input files or sets environment variables, then opens the map. It presses
 * controls, or injects mouse and key events into private handlers by reflection, and captures
 * values that are asserted after GpsMapTests.Run has finished. Files placed in the program's maps
 * or POI folders are removed in finally blocks. The shipped Tokyo map folder is moved aside and
 * restored around the download test. Shared helpers read a chooser's rows, open the More menu,
 * take the track as text, tap list rows, switch the POI list's type and open My favourite with
 * prepared POIs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;
using Xunit;

namespace TalbeTo.Tests
{
    /// <summary>
    /// The GPS map's tools: map packages, tracks, KML, POIs, photos, phone, GPS time, browser.
    /// Each starts at the main menu in the free version and opens the GPS map.
    /// </summary>
    public class GpsToolsTests
    {
        static string MapsDir
        {
            // The maps folder beside the program's assembly, with a trailing separator so that
            // file names can be appended directly.
            get { return Path.Combine(Path.GetDirectoryName(typeof(TravelerMainApp).Assembly.Location), "maps") + Path.DirectorySeparatorChar; }
        }

        static List<string> Rows(DropDownListForm list)
        {
            List<string> rows = new List<string>();
            // Reads rows until one equals the row before it; index 0 is always taken, and two
            // identical neighbouring rows would also stop the reading there.
            for (int i = 0; i == 0 || list[i] != list[i - 1]; i++)
                rows.Add(list[i]);
            return rows;
        }

        [Fact]
        public void AMapPackageChosenFromTheServersListIsDownloadedIntoTheMapsFolder()
        {
            GpsEngineTests.UseMapServer();
            List<string> devices = null, maps = null;
            string shown = null;
            // The package lands in its map's folder, where the map loader finds it; the shipped one is put aside.
            string shipped = MapsDir + "../Tokyo.shipped";
            // Where the loader looks for the Tokyo map; after the download these two files must
            // hold the package's bytes.
            string[] files = { MapsDir + "Tokyo/GoogleMap12.map", MapsDir + "Tokyo/GoogleMap12FileIndexer.mapbin" };
            // Moved aside so that the downloaded package is the only Tokyo map; the finally block
            // puts it back.
            Directory.Move(MapsDir + "Tokyo", shipped);
            try
            {
                GpsMapTests.Run(() => GpsMapTests.CloseMap(GpsMapTests.OpenMap(false)
                    .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxDownLoadMapFromServer"))
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => { devices = Rows(f); GpsMapTests.Choose(f, "240x320"); })
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => { maps = Rows(f); GpsMapTests.Choose(f, "Tokyo"); })
                    .Wait<MapDownloadProgressWindow>(f => Ui.Find(f, "uxStop").Text == "Close")
                    .Then<MapDownloadProgressWindow>(f =>
                    {
                        // uxStop reads "Close" once the download has ended, and pressing it then
                        // closes the progress window.
                        shown = Ui.Find(f, "uxFileName").Text;
                        Ui.Press(f, "uxStop");
                    })
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxLessButton"))));
                // The server offers exactly one device size, and one map for it.
                Assert.Equal(new[] { "240x320" }, devices);
                Assert.Equal(new[] { "Tokyo" }, maps);
                Assert.Equal("Download finished", shown);
                // The expected bytes are the server's package files, found beside the server's
                // assembly.
                string package = Path.Combine(Path.GetDirectoryName(typeof(TalbeTo.Stubs.MapServer).Assembly.Location), "packages", "240x320", "Tokyo");
                Assert.Equal(File.ReadAllBytes(Path.Combine(package, "GoogleMap12.map")), File.ReadAllBytes(files[0]));
                Assert.Equal(File.ReadAllBytes(Path.Combine(package, "GoogleMap12FileIndexer.mapbin")), File.ReadAllBytes(files[1]));
            }
            finally
            {
                // The downloaded folder is deleted only if it exists, then the shipped folder
                // returns under its old name.
                if (Directory.Exists(MapsDir + "Tokyo"))
                    Directory.Delete(MapsDir + "Tokyo", true);
                Directory.Move(shipped, MapsDir + "Tokyo");
            }
        }

        static Ui Menu(Ui ui, string button)
        {
            // Most track tools are reached from the map through the More menu.
            return ui.Then<GpsInfo>(f => Ui.Press(f, "uxMoreButton"))
                     .Then<GpsMenu>(f => Ui.Press(f, button));
        }

        static List<string> Track()
        {
            List<string> points = new List<string>();
            // Each point is rounded to 6 decimals and joined as "lat lng", so tracks compare as
            // text, e.g. "35.6812 139.7671".
            for (int i = 0; i < GpsTracker.Instance.Count; i++)
                points.Add(Math.Round(GpsTracker.Instance[i].Latitude, 6) + " " + Math.Round(GpsTracker.Instance[i].Longitude, 6));
            return points;
        }

        [Fact]
        public void ATrackIsRecordedWhileOnSavedClearedAndLoadedBack()
        {
            GpsEngineTests.UseMapServer();
            // The name holds spaces, apostrophes and an ampersand, plus a random part so each run
            // writes a new file.
            string name = "Tom's & Ann's trip" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".track";
            // Cut off while written: its load is refused with a message.
            string broken = name.Replace("trip", "cut");
            // The Track element is never closed, so the file is not well-formed XML.
            File.WriteAllText(MapsDir + broken, "<Track name='cut'>\n<P lat='35.6812' lon='139.7671'/>\n");
            List<string> recorded = null, loaded = null;
            int cleared = -1, afterOff = -1;
            string centre = null;
            // Clearing first empties the track, so every recorded point comes from the fixes
            // below.
            Ui ui = Menu(GpsMapTests.OpenMap(false), "uxClearTrackPictureBox");
            ui = Menu(ui, "uxTrackOnPictureBox").Then<GpsInfo>(f =>
            {
                // The map takes the receiver's fixes as "Use GPS sensor signal" does.
                GpsReader.Instance.Simulation = false;
                // Fixes as the receiver reports them: 270 m east, then 330 m north.
                f.NotifyGpsPosition(null, 139.7671, 35.6812, 30, 90);
                f.NotifyGpsPosition(null, 139.7701, 35.6812, 30, 90);
                f.NotifyGpsPosition(null, 139.7701, 35.6842, 30, 0);
                recorded = Track();
            });
            ui = Menu(ui, "uxTrackOffPictureBox").Then<GpsInfo>(f =>
            {
                // A fix after tracking is turned off adds no point: afterOff stays at the 6
                // recorded.
                f.NotifyGpsPosition(null, 139.7801, 35.6842, 30, 90);
                afterOff = GpsTracker.Instance.Count;
            });
            ui = Menu(ui, "uxSaveTrackPictureBox").Then<Form>(f =>
            {
                // A save dialog comes up; its file name box and save button are private fields of
                // FileDialog, filled in and clicked by reflection.
                Assert.Equal("DialogForm", f.GetType().Name);
                FileDialog dialog = (FileDialog)typeof(GpsMenu).GetField("uxSaveTrackDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GpsMenu.Instance);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = MapsDir + name;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
            });
            // Clearing after the save checks that the loaded points below come from the file, not
            // from memory.
            ui = Menu(ui, "uxClearTrackPictureBox").Then<GpsInfo>(f => cleared = GpsTracker.Instance.Count);
            ui = Menu(ui, "uxLoadTrackPictureBox")
                // Mono lists the files of a backslash folder as "/name".
                .Wait<DropDownListForm>(f => f.Modal)
                .Then<DropDownListForm>(f => GpsMapTests.Choose(f, Rows(f).Find(r => r.EndsWith(broken))))
                .Wait<Form>(f => f.GetType().Name == "MessageBoxForm")
                .Then<Form>(f => f.DialogResult = DialogResult.OK)
                .Wait<DropDownListForm>(f => f.Modal)
                .Then<DropDownListForm>(f => GpsMapTests.Choose(f, Rows(f).Find(r => r.EndsWith(name))))
                // The chooser comes back after a track; Cancel leaves it.
                .Wait<DropDownListForm>(f => f.Modal)
                .Then<DropDownListForm>(f => GpsMapTests.Choose(f, "[Cancel..]"))
                .Then<GpsInfo>(f =>
                {
                    loaded = Track();
                    // Rounded to 4 decimals; after loading, the map is centred on the track's
                    // first point.
                    centre = Math.Round(GpsMapLoader.Instance.Latitude, 4) + " " + Math.Round(GpsMapLoader.Instance.Longitude, 4);
                });
            try
            {
                // The chain only runs here, inside try, so the track files are deleted even when a
                // step or an assert fails.
                GpsMapTests.Run(() => GpsMapTests.CloseMap(ui));
                Assert.Equal(6, recorded.Count);
                Assert.Equal("35.6812 139.7671", recorded[0]);
                Assert.Equal("35.6842 139.7701", recorded[5]);
                Assert.Equal(6, afterOff);
                Assert.Equal(0, cleared);
                Assert.Equal(recorded, loaded);
                Assert.Equal("35.6812 139.7671", centre);
            }
            finally
            {
                File.Delete(MapsDir + name);
                File.Delete(MapsDir + broken);
            }
        }

        [Fact]
        public void GpsTimeSetsTheClockOnceFromTheReceiversFix()
        {
            GpsEngineTests.UseMapServer();
            string log = GpsRouteTests.DeviceLog();
            // A single replayed fix gives the receiver a time to set the clock from.
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", GpsMapTests.ReplayFile("35.681236 139.767125 40 270"));
            DateTime before = DateTime.UtcNow;
            // It starts as true, so the assert proves the box was seen unchecked again.
            bool checkedAfter = true;
            try
            {
                GpsMapTests.Run(() => GpsMapTests.CloseMap(GpsMapTests.OpenMap(true)
                    // A fix of this replay has come in.
                    .Wait<GpsInfo>(f => GpsReader.Instance.LastGpsTime.Kind == DateTimeKind.Utc && GpsReader.Instance.LastGpsTime > before)
                    .Then<GpsInfo>(f =>
                    {
                        // Checking the box asks for the clock to be set; the Wait below passes
                        // only once the program has unchecked it after doing so.
                        GpsMapTests.Press(f, "Menu");
                        ((CheckBox)Ui.Find(f, "uxUseGPSTime")).Checked = true;
                    })
                    .Wait<GpsInfo>(f => !((CheckBox)Ui.Find(f, "uxUseGPSTime")).Checked)
                    .Then<GpsInfo>(f =>
                    {
                        checkedAfter = false;
                        Ui.Press(f, "uxShowMap");
                    })));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", null);
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            }
            // A single log line means the clock was set once.
            string[] lines = File.ReadAllLines(log);
            Assert.False(checkedAfter);
            Assert.Single(lines);
            // The receiver's UTC time, to the second.
            DateTime set = DateTime.ParseExact(lines[0].Substring(14, 23), "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            // The set time lies between a second before the test started and now, so it came from
            // this run's fix.
            Assert.InRange(set, before.AddSeconds(-1), DateTime.UtcNow);
            Assert.EndsWith(" UTC (not set)", lines[0]);
        }

        /// <summary>A tap on a row of the program's DropdownList.</summary>
        static void Tap(Control list, string row)
        {
            // Rows are looked up from index 0; after 50 rows the assertion fails with the missing
            // row's name.
            ControlLibrary.DropdownList rows = (ControlLibrary.DropdownList)list;
            int i = 0;
            while (rows[i] != row)
            {
                Assert.True(i < 50, "no row " + row);
                i++;
            }
            BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
            int height = (int)typeof(ControlLibrary.DropdownList).GetField("selectionItemHeight", any).GetValue(rows);
            // The row's centre in list pixels is i * height + height / 2, moved up by the list's
            // scroll offset, e.g. row 2 with 30-pixel rows and offset 0 gives y = 75.
            int y = i * height + height / 2 - (int)typeof(ControlLibrary.DropdownList).GetField("heightOffset", any).GetValue(rows);
            Control picture = Ui.Find(list, "uxPictureBox");
            // A press and release at x = 10 on the list's picture box, as a finger tap gives.
            GpsMapTests.Mouse(picture, "OnMouseDown", 10, y);
            GpsMapTests.Mouse(picture, "OnMouseUp", 10, y);
        }

        [Fact]
        public void TheMapsCallButtonDialsANumberFromThePhoneBookAndOneTypedOnTheNumpad()
        {
            GpsEngineTests.UseMapServer();
            string contacts = GpsEngineTests.TempDir() + "contacts.txt";
            // A tab-separated header and one contact, with a category, a name and a mobile number.
            File.WriteAllLines(contacts, new[] { "Name\tCategories\tMobileTelephoneNumber", "Hanako Sato\tFriends\t+81 90 1234 5678" });
            Environment.SetEnvironmentVariable("TALBETO_CONTACTS", contacts);
            // Cleared so that only this test's calls are compared.
            Microsoft.WindowsMobile.Telephony.Phone.DialledNumbers.Clear();
            try
            {
                GpsMapTests.Run(() => GpsMapTests.CloseMap(GpsMapTests.OpenMap(true)
                    .Then<GpsInfo>(f => GpsMapTests.Press(f, "MakeCall"))
                    .Then<TelephoneForm>(t =>
                    {
                        // The numpad is the next tab; Close steps back to the phone book.
                        Ui.Press(t, "uxNextTabButton");
                        // Typing 0, 4, 5 and 9, deleting the 9 and typing 6 dials 0456.
                        foreach (string key in new[] { "ux0", "ux4", "ux5", "ux9", "uxDelOneDigit", "ux6" })
                            Ui.Press(t, key);
                        Ui.Press(t, "uxCallPictureButton");
                        Ui.Press(t, "uxCloseButton");
                        Control list = Ui.Find(t, "uxTelephoneNumbersDropDownListbox");
                        // The phone book opens in steps: the category first, then the contact,
                        // then the number, each a tap on the same list.
                        Tap(list, "Friends");
                        Tap(list, "Hanako Sato");
                        Tap(list, "+81 90 1234 5678");
                        Ui.Press(t, "uxCallPictureButton");
                        Ui.Press(t, "uxCloseButton");
                    })));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_CONTACTS", null);
            }
            // Each call is recorded in order, the numpad's first.
            Assert.Equal(new[] { "0456", "+81 90 1234 5678" }, Microsoft.WindowsMobile.Telephony.Phone.DialledNumbers);
        }

        [Fact]
        public void APoiIsAddedAtTheMapsCentreThenEditedAndDeleted()
        {
            GpsEngineTests.UseMapServer();
            string[] files = { GpsInfo.PoiDir + "Poi.poixml.firstInstall", GpsInfo.PoiDir + "old_Poi.poixml.firstInstall" };
            string added = null, edited = null;
            // On the first call this adds a POI at the map's centre; the later calls open the POI
            // already there for editing, as the Delete button's visibility shows.
            Action<GpsInfo> addPoi = f =>
            {
                GpsMapTests.Press(f, "Menu");
                Ui.Press(f, "uxAddPOIPictureBox");
            };
            try
            {
                GpsMapTests.Run(() => GpsMapTests.CloseMap(GpsMapTests.OpenMap(false)
                    .Then<GpsInfo>(addPoi)
                    .Then<PoiInfo>(p =>
                    {
                        // Delete is hidden for a new POI.
                        added = Ui.Find(p, "uxDelete").Visible.ToString();
                        // The keyboard types capitals, so the name is SUSHI.
                        foreach (string key in new[] { "uxS", "uxU", "uxS", "uxH", "uxI" })
                            Ui.Press(p, key);
                        ((ComboBox)Ui.Find(p, "uxSymbol")).SelectedItem = "Restaurant (Sushi)";
                        Ui.Press(p, "uxSave");
                    })
                    .Then<GpsInfo>(addPoi)
                    .Then<PoiInfo>(p =>
                    {
                        added += " " + Ui.Find(p, "uxName").Text + " " + Ui.Find(p, "uxSymbol").Text + " " + Ui.Find(p, "uxDelete").Visible;
                        // One backspace makes SUSH.
                        Ui.Press(p, "uxBackSpace");
                        Ui.Press(p, "uxSave");
                    })
                    .Then<GpsInfo>(addPoi)
                    .Then<PoiInfo>(p =>
                    {
                        edited = Ui.Find(p, "uxName").Text;
                        Ui.Press(p, "uxDelete");
                    })));
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(files[0]);
                Assert.Equal("False SUSHI Restaurant (Sushi) True", added);
                Assert.Equal("SUSH", edited);
                Assert.Equal(1, doc.DocumentElement.ChildNodes.Count);
                // Deleting keeps the entry in the file and prefixes its name with DELETED:.
                Assert.Equal("DELETED:SUSH", doc.DocumentElement.FirstChild.FirstChild.InnerText);
            }
            finally
            {
                // Both the POI file and its old_ copy are removed, so later tests start without
                // these POIs.
                foreach (string file in files)
                    File.Delete(file);
            }
        }

        /// <summary>
        /// From the replayed position at 139.767125, 35.681236, the sushi POI is nearer than the
        /// temple, so [ALL] lists sushi first and temple second.
        /// </summary>
        const double SushiLng = 139.7681, SushiLat = 35.6815, TempleLng = 139.7655, TempleLat = 35.6805;

        /// <summary>
        /// Opens the map at the replayed position, with three POIs (one of them Home, the type the
        /// POI list starts with), each with a photo, in the POI file the map reads at its start,
        /// and My favourite from the search menu.
        /// </summary>
        static void Favourites(Func<Ui, Ui> steps)
        {
            GpsEngineTests.UseMapServer();
            string dir = GpsEngineTests.TempDir();
            string[] files = { GpsInfo.PoiDir + "Poi.poixml.firstInstall", GpsInfo.PoiDir + "old_Poi.poixml.firstInstall" };
            // An 80 by 60 and a 60 by 80 image, so the viewer's shape tells which photo is shown:
            // wide for sushi, tall for temple.
            new Bitmap(80, 60).Save(dir + "sushi.png");
            new Bitmap(60, 80).Save(dir + "temple.png");
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", GpsMapTests.ReplayFile("35.681236 139.767125 0 0"));
            // {4}{0}.png makes each photo path the temp folder plus the POI's name, matching the
            // images saved above; the home entry's file is never written.
            Func<string, string, double, double, string> poi = (name, symbol, lng, lat) => string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "<Poi lon='{2}' lat='{3}'><name>{0}</name><sym>{1}</sym><photo>{4}{0}.png</photo></Poi>", name, symbol, lng, lat, dir);
            try
            {
                // The POI file is written in OpenMap's setup, so the map reads it at its start.
                GpsMapTests.Run(() => GpsMapTests.CloseMap(steps(GpsMapTests.OpenMap(false, () => File.WriteAllText(files[0],
                        "<PoiList>" + poi("sushi", "Restaurant (Sushi)", SushiLng, SushiLat) + poi("temple", "Temple", TempleLng, TempleLat) + poi("home", "Home", 139.80, 35.70) + "</PoiList>"))
                    .Wait<GpsInfo>(f => Math.Abs(f.Longitude - 139.767125) < 1e-6 && GpsMapTests.MapReady(f))
                    .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                    .Then<SelectLocationForm>(f => Ui.Press(f, "uxFavorite")))
                    .Wait<GpsInfo>(f => !FindAndRoutingMenu.Instance.Modal)));
            }
            finally
            {
                // In finally, so that later tests start without the replay or these POIs.
                Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
                foreach (string file in files)
                    File.Delete(file);
            }
        }

        /// <summary>
        /// The POI list shows this type, as if chosen in its type box; a single letter is typed
        /// there on the keyboard instead.
        /// </summary>
        static string Show(ManagePoi manager, string type)
        {
            ComboBox box = (ComboBox)Ui.Find(manager, "uxType");
            // A one-letter type is sent to the box's window procedure as a typed character, so the
            // box makes its own choice for that letter; longer names are selected directly.
            if (type.Length == 1)
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { Message.Create(box.Handle, 0x102, (IntPtr)type[0], IntPtr.Zero) });
            else
                box.SelectedItem = type;
            DataGrid table = (DataGrid)Ui.Find(manager, "uxPoiTable");
            table.CurrentRowIndex = 0;
            // Returns the first column of every row, joined by spaces, e.g. "sushi templ home" for
            // [ALL] after the edit.
            return string.Join(" ", ((DataTable)table.DataSource).Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void FavouritePoisAreListedByTypeEditedGoneToAndTheChosenTypeIsDrawnOnTheMap()
        {
            bool violet = false;
            string start = null, all = null, temples = null, edited = null;
            double[] shown = null;
            Favourites(ui => ui.Then<ManagePoi>(m =>
                {
                    DataGrid table = (DataGrid)Ui.Find(m, "uxPoiTable");
                    // Home is the first type, and its only POI is row 0 and current.
                    start = Ui.Find(m, "uxType").Text + " " + ((DataTable)table.DataSource).Rows[0][0] + " " + table.CurrentRowIndex;
                    // T typed in the type box chooses Temple.
                    temples = Show(m, "T");
                    // A drag over the list scrolls it when it is longer than the screen.
                    GpsMapTests.Mouse(Ui.Find(m, "uxPoiTable"), "OnMouseMove", 10, 10);
                    // Edits the temple, the type now shown; one backspace below makes its name
                    // "templ".
                    Ui.Press(m, "uxEditPoi");
                })
                .Then<PoiInfo>(p =>
                {
                    Ui.Press(p, "uxBackSpace");
                    Ui.Press(p, "uxSave");
                })
                .Then<ManagePoi>(m =>
                {
                    edited = Show(m, "Temple");
                    all = Show(m, "[ALL]");
                    ((DataGrid)Ui.Find(m, "uxPoiTable")).CurrentRowIndex = 1;
                    // With [ALL] ordered by distance, row 1 is the temple, so the map goes there.
                    Ui.Press(m, "uxGoToPoi");
                })
                .Wait<GpsInfo>(f => !FindAndRoutingMenu.Instance.Modal && GpsMapTests.MapReady(f))
                .Then<GpsInfo>(f =>
                {
                    shown = new[] { GpsMapLoader.Instance.Latitude, GpsMapLoader.Instance.Longitude };
                    violet = GpsMapTests.Shows(f, Color.DarkViolet);
                }));
            Assert.Equal("Home home 0", start);
            Assert.Equal("temple", temples);
            Assert.Equal("templ", edited);
            // Nearest first; the map centred on the chosen one draws the type chosen last, all.
            Assert.Equal("sushi templ home", all);
            // Exact equality: going to a POI centres the map on its stored coordinates.
            Assert.Equal(new[] { TempleLat, TempleLng }, shown);
            Assert.True(violet);
        }

        [Fact]
        public void APoisPhotoShowsTheNextAndPreviousOnesZoomsWhileHeldPansWhenDraggedAndFitsAgainOnADoubleTap()
        {
            List<string> shapes = new List<string>();
            Size fitted = Size.Empty, zoomed = Size.Empty, tapped = Size.Empty;
            Point moved = Point.Empty;
            Func<Photo, PictureBox> image = p => (PictureBox)Ui.Find(p, "uxImage");
            Action<Photo> shape = p => shapes.Add(image(p).Width > image(p).Height ? "wide" : "tall");
            // The double-tap timer has stopped, so the next press is not taken as the second tap
            // of a double tap.
            Func<Photo, bool> tapsApart = p => !((Timer)typeof(Photo).GetField("uxMouseDownDoubleClickTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p)).Enabled;
            Favourites(ui => ui.Then<ManagePoi>(m =>
                {
                    Show(m, "[ALL]");
                    // A tap on the list's second row and then on its first: the photo's arrows step through the list.
                    DataGrid table = (DataGrid)Ui.Find(m, "uxPoiTable");
                    // Tapping row 1 and then row 0 leaves sushi current, with the temple next.
                    foreach (int row in new[] { 1, 0 })
                        foreach (string on in new[] { "OnMouseDown", "OnMouseUp" })
                            GpsMapTests.Mouse(table, on, 10, table.GetCellBounds(row, 0).Top + 5);
                    Ui.Press(m, "uxPhoto");
                })
                .Then<Photo>(p =>
                {
                    shape(p);
                    // Menu item 2 steps forward to the temple's tall photo, and item 0 steps back
                    // to the sushi's wide one.
                    p.Menu.MenuItems[2].PerformClick();
                    shape(p);
                    p.Menu.MenuItems[0].PerformClick();
                    shape(p);
                    fitted = image(p).Size;
                    // A held press keeps zooming the image; the Wait below expects it to grow past
                    // 120% of the fitted width.
                    GpsMapTests.Mouse(image(p), "OnMouseDown", 10, 10);
                })
                .Wait<Photo>(p => image(p).Width > fitted.Width * 1.2)
                .Then<Photo>(p =>
                {
                    GpsMapTests.Mouse(image(p), "OnMouseUp", 10, 10);
                    zoomed = image(p).Size;
                })
                .Wait<Photo>(tapsApart)
                .Then<Photo>(p =>
                {
                    // A double tap brings the image back to its fitted size.
                    foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDown", "OnMouseUp" })
                        GpsMapTests.Mouse(image(p), on, 10, 10);
                    tapped = image(p).Size;
                })
                .Wait<Photo>(tapsApart)
                .Then<Photo>(p =>
                {
                    Point start = image(p).Location;
                    // A drag from (10, 10) to (30, 25) should move the image by 20 by 15 pixels.
                    GpsMapTests.Mouse(image(p), "OnMouseDown", 10, 10);
                    GpsMapTests.Mouse(image(p), "OnMouseMove", 30, 25);
                    GpsMapTests.Mouse(image(p), "OnMouseUp", 30, 25);
                    moved = new Point(image(p).Left - start.X, image(p).Top - start.Y);
                    // Menu item 3 closes the viewer and returns to the POI list.
                    p.Menu.MenuItems[3].PerformClick();
                })
                .Then<ManagePoi>(m =>
                {
                    // Home without a photo: >> finds none and clears the viewer, which a double tap then leaves as it is.
                    GpsPoiManager.Instance.Add(139.80, 35.70, "home", "Home", "");
                    Show(m, "Home");
                    Ui.Press(m, "uxPhoto");
                })
                .Then<Photo>(p =>
                {
                    p.Menu.MenuItems[2].PerformClick();
                    foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDown", "OnMouseUp" })
                        GpsMapTests.Mouse(image(p), on, 10, 10);
                    // "none" when stepping on from Home left the viewer empty.
                    shapes.Add(image(p).Image == null ? "none" : "shown");
                    p.Menu.MenuItems[3].PerformClick();
                })
                .Then<ManagePoi>(m => Ui.Press(m, "uxClose")));
            // In order: sushi, temple, sushi, then nothing after the step from Home.
            Assert.Equal(new[] { "wide", "tall", "wide", "none" }, shapes);
            Assert.True(zoomed.Width > fitted.Width && zoomed.Height > fitted.Height);
            Assert.Equal(fitted, tapped);
            Assert.Equal(new Point(20, 15), moved);
        }

        [Fact]
        public void AKmlFileListsItsPlacemarksByDistanceAddsItsPointsAsPoisAndTheChosenLineToTheTrack()
        {
            GpsEngineTests.UseMapServer();
            string name = "walk" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string[] files = { MapsDir + name + ".kml", GpsInfo.PoiDir + "Poi.poixml.firstInstall", GpsInfo.PoiDir + "old_Poi.poixml.firstInstall" };
            // Two Point placemarks, a three-point line, and a folder holding a far line and an
            // empty subfolder.
            File.WriteAllText(files[0], "<?xml version='1.0' encoding='UTF-8'?>\n<kml xmlns='http://www.opengis.net/kml/2.2'><Document><name>Walk</name>\n"
                + "<Placemark><name>Palace</name><Point><coordinates>139.7528,35.6852,0</coordinates></Point></Placemark>\n"
                + "<Placemark><name>Station</name><Point><coordinates>139.7671,35.6812,0</coordinates></Point></Placemark>\n"
                + "<Placemark><name>Route</name><LineString><coordinates>\n\t\t139.7661,35.6812,0\n\t\t139.7600,35.6830,0\n\t\t139.7528,35.6852,0\n\t</coordinates></LineString></Placemark>\n"
                + "<Folder><name>Days</name><Placemark><name>Far</name><LineString><coordinates>139.70,35.69,0 139.71,35.69,0</coordinates></LineString></Placemark>"
                + "<Folder><name>Day1</name></Folder></Folder>\n"
                + "</Document></kml>");
            List<string> rows = null, track = null;
            string kml = null, edited = null;
            double length = 0, goneTo = 0;
            try
            {
                Ui ui = Menu(GpsMapTests.OpenMap(false), "uxLoadTrackPictureBox")
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, Rows(f).Find(r => r.EndsWith(name + ".kml"))))
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, "Sort near current location"))
                    .Then<YesNoForm>(f => Ui.Press(f, "uxYes"))
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f =>
                    {
                        // The rows after sorting by distance, kept so the line can be chosen again
                        // later without sorting.
                        rows = Rows(f);
                        GpsMapTests.Choose(f, "[Days]");
                    })
                    // Back from a folder holding a folder goes back to the chooser.
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, "[Back ..]"))
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, Rows(f).Find(r => r.EndsWith(name + ".kml"))))
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, "Sort near current location"))
                    .Then<YesNoForm>(f => Ui.Press(f, "uxNo"))
                    .Wait<DropDownListForm>(f => f.Modal)
                    .Then<DropDownListForm>(f => GpsMapTests.Choose(f, rows.Find(r => r.EndsWith("Route"))))
                    .Then<GpsInfo>(f =>
                    {
                        track = Track();
                        length = GpsTracker.Instance.TrackLength;
                        Ui.Press(f, "uxSearchAndRouteMenu");
                    })
                    // The nearest POI edited and saved unchanged in My favourite keeps its KML symbol.
                    .Then<FindAndRoutingMenu>(f => Ui.Press(f, "uxSearch"))
                    .Then<SelectLocationForm>(f => Ui.Press(f, "uxFavorite"))
                    .Then<ManagePoi>(m =>
                    {
                        Show(m, "[ALL]");
                        Ui.Press(m, "uxEditPoi");
                    })
                    .Then<PoiInfo>(p => Ui.Press(p, "uxSave"))
                    // Under [KML] the first row, not the list's last POI, is the one edited and gone to.
                    .Then<ManagePoi>(m =>
                    {
                        kml = Show(m, "[KML]");
                        Ui.Press(m, "uxEditPoi");
                    })
                    .Then<PoiInfo>(p =>
                    {
                        edited = Ui.Find(p, "uxName").Text;
                        Ui.Press(p, "uxClose");
                    })
                    .Then<ManagePoi>(m =>
                    {
                        ((DataGrid)Ui.Find(m, "uxPoiTable")).CurrentRowIndex = 0;
                        Ui.Press(m, "uxGoToPoi");
                    })
                    .Wait<GpsInfo>(f => !FindAndRoutingMenu.Instance.Modal)
                    .Then<GpsInfo>(f => goneTo = GpsMapLoader.Instance.Longitude);
                GpsMapTests.Run(() => GpsMapTests.CloseMap(ui));
                // Nearest first, from wherever the map is, e.g. "116 m: Route", "1.2 km: Palace".
                Assert.Equal("[Back ..]", rows[0]);
                // Each distance row reads "number unit: name"; km rows are scaled by 1000 so that
                // all compare in metres, e.g. "1.2 km: Palace" gives 1200.
                List<double> metres = rows.GetRange(1, 4).ConvertAll(r => double.Parse(r.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture) * (r.Split(' ')[1] == "km:" ? 1000 : 1));
                List<string> names = rows.GetRange(1, 4).ConvertAll(r => r.Substring(r.IndexOf(": ") + 2));
                names.Sort();
                Assert.Equal(new[] { "Far", "Palace", "Route", "Station" }, names);
                Assert.Equal(metres.OrderBy(m => m), metres);
                // The chosen line becomes the track, its three coordinates turned from lng,lat
                // into "lat lng".
                Assert.Equal(new[] { "35.6812 139.7661", "35.683 139.76", "35.6852 139.7528" }, track);
                // 0.59 km and 0.69 km, each counted once.
                Assert.InRange(length, 1.25, 1.31);
                System.Xml.XmlDocument pois = new System.Xml.XmlDocument();
                pois.Load(files[1]);
                List<string> added = new List<string>();
                foreach (System.Xml.XmlNode poi in pois.DocumentElement)
                    added.Add(poi["name"].InnerText + " " + poi["sym"].InnerText + " " + poi.Attributes["lon"].Value);
                // Only the Point placemarks became POIs, with the symbol "KML." followed by the
                // file name and the document's name.
                Assert.Equal(new[] { "Station KML." + name + "Walk 139.7671", "Palace KML." + name + "Walk 139.7528" }, added);
                Assert.Equal(kml.Split(' ')[0], edited);
                // Going to the first [KML] row centres the map on that POI's longitude.
                Assert.Equal(edited == "Station" ? 139.7671 : 139.7528, goneTo, 4);
            }
            finally
            {
                foreach (string file in files)
                    File.Delete(file);
            }
        }

        [Fact]
        public void TheAdPageAndTheUpdatePageOpenInTheBrowser()
        {
            GpsEngineTests.UseMapServer();
            string log = GpsRouteTests.DeviceLog();
            try
            {
                // Not wrapped in CloseMap: the map's own close button goes back to the main app,
                // whose Close ends the run.
                GpsMapTests.Run(() => GpsMapTests.OpenMap(false)
                    .Then<GpsInfo>(f => Ui.Press(f, "uxSearchAndRouteMenu"))
                    .Then<FindAndRoutingMenu>(f =>
                    {
                        Ui.Press(f, "uxShowBrowser");
                        Ui.Press(f, "uxLessButton");
                    })
                    .Then<GpsInfo>(f => Ui.Press(f, "uxCloseMapPicturebox"))
                    .Then<TravelerMainApp>(f =>
                    {
                        Ui.Press(f, "uxUpdate");
                        Ui.Press(f, "uxClose");
                    }));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALBETO_DEVICE_LOG", null);
            }
            // Each browser start is logged as a CreateProcess line, in the order the pages were
            // opened.
            Assert.Equal(new[] { "CreateProcess iexplore.exe http://www.navportal.example/AdPage.php",
                "CreateProcess iexplore.exe http://www.updates.example/MobileAdsenseUpdate.php" }, File.ReadAllLines(log));
        }
    }
}
