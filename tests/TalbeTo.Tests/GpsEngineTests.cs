using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using TalbeTo.GMapCF;
using TalbeTo.GpsAssembly;
using TalbeTo.Stubs;
using Xunit;

namespace TalbeTo.Tests
{
    public class GpsEngineTests
    {
        // Tokyo Station, the corner of the stand-in's route and Shinjuku Station.
        private const double TokyoLat = 35.681236, TokyoLng = 139.767125;
        private const double ShinjukuLat = 35.689592, ShinjukuLng = 139.700413;

        /// <summary>
        /// Created once and kept for the whole run, so every test talks to the same listening
        /// server.
        /// </summary>
        private static MapServer server;
        /// <summary>
        /// The thread on which GpsReader.Instance was first made; as a background thread it never
        /// keeps the process alive.
        /// </summary>
        private static Thread readerThread;

        /// <summary>
        /// The map and route stand-in for the whole run, reached as the program reaches it: as the
        /// HTTP proxy of every request.
        /// </summary>
        internal static void UseMapServer()
        {
            // Only the first call starts the server; later calls only set the proxy again.
            if (server == null)
            {
                server = new MapServer(0);
                // The stand-in shares this host's thread pool with the program's blocking requests
                // (tiles, routes, their prefetch); on two cores the pool grows too slowly for both,
                // and a route request then times out.
                ThreadPool.SetMinThreads(64, 64);
            }
            // The port is read back from the server rather than fixed. DefaultWebProxy is
            // process-wide and is set on every call, so each call also undoes any other proxy set
            // since.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
        }

        /// <summary>
        /// GpsReader hands receiver events to the thread that made it, in the program the UI
        /// thread; here a thread that keeps pumping messages.
        /// </summary>
        internal static GpsReader Reader()
        {
            // The first use of GpsReader.Instance happens inside the new thread, so that thread,
            // not the test thread, owns the reader.
            if (readerThread == null)
            {
                ManualResetEvent made = new ManualResetEvent(false);
                readerThread = new Thread(() => { GpsReader first = GpsReader.Instance; made.Set(); Application.Run(); });
                readerThread.IsBackground = true;
                readerThread.Start();
                // Blocks until the instance exists, so the return below can never be the call that
                // creates it. Application.Run then pumps that thread's messages with no form.
                made.WaitOne();
            }
            return GpsReader.Instance;
        }

        internal static string TempDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, a new folder name on each call.
            string dir = Path.Combine(Path.GetTempPath(), "talbeto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Ends with a separator so callers append names directly, as in TempDir() + "Cache".
            return dir + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void MapLoaderPlacesTokyoStationOnItsTileAndPixelAtTwoDepths()
        {
            // Road map tiles, whatever map type an earlier test left.
            GpsMapFileManager.Instance.MapType = GMapType.ROADMAP;
            GpsMapLoader loader = GpsMapLoader.Instance;
            GpsMapLoader.LatLongRectangle rectangle;
            string xName, yName;

            // Grid cell (1,1) is the tile under the point. Depth 0 is zoom 17: (139.767125 + 180)
            // / 360 · 2^17 ≈ 116423.66, so column 116423 at pixel 0.66 · 256 ≈ 168.
            string name = loader.GetPictureForCoords(0, TokyoLng, TokyoLat, 1, 1, out rectangle, out xName, out yName, 1, 1);
            Assert.Equal("17\\gm_116423_51613_17.png", name);
            Assert.Equal(168, loader.XPos);
            Assert.InRange(loader.YPos, 185, 187);

            // Depth 5 is zoom 12, and grid column 2 is one tile east of the point's tile, giving
            // 3639.
            name = loader.GetPictureForCoords(5, TokyoLng, TokyoLat, 2, 1, out rectangle, out xName, out yName, 1, 1);
            Assert.Equal("12\\gm_3639_1612_12.png", name);
            // At zoom 12, 0.888242 · 4096 ≈ 3638.24, so column 3638 at pixel 0.24 · 256 ≈ 61.
            loader.GetPictureForCoords(5, TokyoLng, TokyoLat, 1, 1, out rectangle, out xName, out yName, 1, 1);
            Assert.Equal(new[] { "3638", "1612" }, new[] { xName, yName });
            Assert.Equal(61, loader.XPos);
            Assert.InRange(loader.YPos, 20, 22);
        }

        [Fact]
        public void ReadImageTakesATileFromTheServerThenFromTheDiskCacheWithTheNetworkOff()
        {
            UseMapServer();
            GpsMapFileManager files = GpsMapFileManager.Instance;
            // A new cache folder, so the first read cannot be served from disk.
            files.GoogleMapManager.Cache.CacheLocation = TempDir() + "Cache";
            files.MapType = GMapType.ROADMAP;
            files.UseNetwork = true;
            string used;
            // Depth 4 is zoom 13: 0.888242 · 8192 ≈ 7276.5, the column under Tokyo Station. The
            // out argument reports where the tile came from.
            Bitmap tile = files.ReadImage("7276", "3225", 4, TokyoLng, TokyoLat, out used);
            Assert.Equal("Network", used);
            Assert.Equal(256, tile.Width);

            // 251 other tiles push it out of the memory cache; the disk still has it.
            for (int i = 0; i <= 250; i++)
                files.CacheImage(new byte[1], GMapType.ROADMAP, "-1", i.ToString(), 4);
            // With the memory copy pushed out and the network off, the disk cache is the only
            // source left.
            files.UseNetwork = false;
            tile = files.ReadImage("7276", "3225", 4, TokyoLng, TokyoLat, out used);
            Assert.Equal("SDCardCache", used);
            Assert.Equal(256, tile.Height);
        }

        [Fact]
        public void ReadImageFindsEveryTileOfAMapArchiveWithTheNetworkOff()
        {
            // The stand-in's Tokyo package: zoom 12 (depth 5), tiles 3637..3639 by 1611..1613; here its
            // last column lacks its last row, which the index then holds as padding (-1, 0, 0).
            string package = Path.Combine(Path.GetDirectoryName(typeof(MapServer).Assembly.Location), "packages", "240x320", "Tokyo");
            string maps = TempDir();
            Directory.CreateDirectory(maps + "Tokyo");
            File.Copy(Path.Combine(package, "GoogleMap12.map"), maps + "Tokyo/GoogleMap12.map");
            byte[] index = File.ReadAllBytes(Path.Combine(package, "GoogleMap12FileIndexer.mapbin"));
            // The 12 bytes are overwritten in the copied index only, so the package itself stays
            // whole.
            Array.Copy(new byte[] { 255, 255, 255, 255, 0, 0, 0, 0, 0, 0, 0, 0 }, 0, index, index.Length - 12, 12);
            File.WriteAllBytes(maps + "Tokyo/GoogleMap12FileIndexer.mapbin", index);
            GpsMapLoader.Instance.Load(TempDir(), new[] { maps }, new[] { "Tokyo" });
            // Depth 5 is zoom 12, the zoom of GoogleMap12.map.
            GpsMapLoader.Instance.Depth = 5;
            GpsMapFileManager files = GpsMapFileManager.Instance;
            files.GoogleMapManager.Cache.CacheLocation = TempDir() + "Cache";
            files.MapType = GMapType.ROADMAP;
            // The cache is empty and the network off, so the archive is the only source.
            files.UseNetwork = false;
            // Tiles the map screen kept in RAM come from there, not from the archive.
            foreach (string cache in new[] { "pictureNameCache", "pictureCache", "usedMapFileNameCache" })
            {
                ((System.Collections.IList)typeof(GpsMapFileManager).GetField(cache, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(files)).Clear();
            }
            // A corner, the middle, the bottom of the middle column and the top of the last
            // column, whose bottom tile the padding record replaced.
            foreach (string xy in new[] { "3637_1611", "3639_1612", "3638_1613", "3639_1611" })
            {
                string used;
                Bitmap tile = files.ReadImage(xy.Split('_')[0], xy.Split('_')[1], 5, TokyoLng, TokyoLat, out used);
                Assert.True(tile != null, xy);
                // Tiles read from an archive name its index file as their source.
                Assert.EndsWith("GoogleMap12FileIndexer.mapbin", used);
            }
        }

        [Theory]
        [InlineData(GoogleMaps.RoutingProvidersEnum.Google)]
        [InlineData(GoogleMaps.RoutingProvidersEnum.Cloudmade)]
        public void ARouteGivesItsPointsAndTheNextInstructionWithItsDistance(GoogleMaps.RoutingProvidersEnum provider)
        {
            UseMapServer();
            // The reader is made on its pumping thread before anything here could first create it
            // on the test thread.
            Reader();
            string dir = TempDir();
            // A fresh folder and no map folders: the tracker runs with no map files.
            GpsMapLoader.Instance.Load(dir, new string[0], new string[0]);
            GpsTracker tracker = GpsTracker.Instance;
            tracker.RoutingProvider = provider;
            tracker.TravelingType = GoogleMaps.TravelingTypeEnum.BestWay;
            GoogleMaps.BaseRouteDescriptions description;
            bool fromCache;
            List<PointLatLng> points = tracker.CreateNewTrackBetweenOrigAndDest(TokyoLng, TokyoLat, ShinjukuLng, ShinjukuLat, out description, true, out fromCache, true);

            Assert.False(fromCache);
            // A reroute with the cache off asks the server again.
            tracker.CreateNewTrackFromUsingGoogle(TokyoLng, TokyoLat, out description, false, out fromCache, true, ShinjukuLng, ShinjukuLat);
            Assert.False(fromCache);
            Assert.Equal(3, points.Count);
            Assert.Equal(TokyoLat, points[1].Lat, 5);
            Assert.Equal(ShinjukuLng, points[1].Lng, 5);
            Assert.Equal(ShinjukuLat, points[2].Lat, 5);

            // Joined as FindAndRoutingMenu.CalculateRoute does: a track point every 100 m or less.
            string cwd = Environment.CurrentDirectory;
            // The working directory is process-wide, so it is set back as soon as Clear has run.
            Environment.CurrentDirectory = dir;
            tracker.Clear();
            Environment.CurrentDirectory = cwd;
            tracker.routeDescriptions.Add(description);
            for (int i = 0; i < points.Count; i++)
            {
                // The leg is cut into n equal steps of at most 100 m. The first point has no leg,
                // so n is 1 and the inner loop adds nothing. Westward, 0.066712° of longitude at
                // cos 35.68° ≈ 0.812 is about 6,030 m, so n = 60 and 59 points lie between the two
                // ends.
                int n = i == 0 ? 1 : (int)(GpsUtils.CalcDistance(points[i].Lng, points[i].Lat, points[i - 1].Lng, points[i - 1].Lat) / 100.0);
                for (int j = 1; j < n; j++)
                    tracker.AddGpsPosAlways(points[i - 1].Lng + j * (points[i].Lng - points[i - 1].Lng) / n, points[i - 1].Lat + j * (points[i].Lat - points[i - 1].Lat) / n, false);
                tracker.AddGpsPosAlways(points[i].Lng, points[i].Lat, false);
            }
            tracker.RecalcTrackLength();
            // Runs after RecalcTrackLength, once every track point is in place.
            tracker.CombineTrackWithDescriptions();

            // About 800 m east of the corner, heading west: next is the turn north.
            double distance;
            // 139.7093 − 139.700413 = 0.008887° of longitude, about 803 m at this latitude, inside
            // 790..815. After heading west, the turn north is a right turn.
            string next = tracker.GetDiscriptionForPosition(139.7093, TokyoLat, out distance);
            Assert.InRange(distance, 790, 815);
            // The distance, rounded to 800 m, comes first, then a tab, then the instruction.
            Assert.StartsWith("800 m\tTurn ", next);
            Assert.Contains("right", next);
        }

        [Fact]
        public void GeocoderFindsANamedPlaceAndNotAnUnknownOne()
        {
            UseMapServer();
            GoogleMaps maps = new GoogleMaps();
            // A fresh cache, so the answers come from the server.
            maps.Cache.CacheLocation = TempDir() + "Cache";
            PointLatLng? found = maps.GetLatLngFromGeocoderUrl(maps.MakeGeocoderUrl("Shinjuku Station"), true);
            Assert.Equal(ShinjukuLat, found.Value.Lat, 6);
            Assert.Equal(ShinjukuLng, found.Value.Lng, 6);
            // An unknown place gives null rather than a point.
            Assert.Null(maps.GetLatLngFromGeocoderUrl(maps.MakeGeocoderUrl("Atlantis"), true));
            Placemark near = maps.GetPlacemarkFromReverseGeocoderUrl(maps.MakeReverseGeocoderUrl(new PointLatLng(35.6590, 139.7450), "us"), true);
            Assert.StartsWith("Tokyo Tower", near.Address);
        }

        [Fact]
        public void PoiManagerWritesAndReadsBackAPoiAndPlacesItOnTheMap()
        {
            string dir = TempDir();
            // Starts from an empty PoiList.
            File.WriteAllText(dir + "POI.POIXML", "<PoiList></PoiList>");
            GpsPoiManager pois = new GpsPoiManager();
            pois.Read(dir, "POI.POIXML");
            pois.Add(139.745433, 35.658581, "Tokyo Tower", "Pin", "tower.jpg");
            pois.Write(dir, "POI.POIXML");

            GpsPoiManager again = new GpsPoiManager();
            again.Read(dir, "POI.POIXML");
            GpsManager.GpsInfoArrayList list = again.GpsInfoList(TokyoLng, TokyoLat);
            Assert.Single(list);
            Assert.Equal(new[] { "Tokyo Tower", "Pin", "tower.jpg" }, new[] { list[0].Name, list[0].Symbol, list[0].Photo });
            // Tokyo Tower is 0.022655° south (≈ 2.52 km) and 0.021692° west (≈ 1.96 km at this
            // latitude) of Tokyo Station, about 3.19 km away.
            Assert.InRange(list[0].Distance, 3.1, 3.3);

            // A save that failed after deleting the working copy leaves the backup of the save before
            // (no POI file ships in the program's maps folder).
            again.Write(dir, "POI.POIXML");
            // With both the first-install copy and the working file gone, the POI can only come
            // from the backup left by the second Write.
            File.Delete(dir + "POI.POIXML.firstInstall");
            File.Delete(dir + "POI.POIXML");
            GpsPoiManager restored = new GpsPoiManager();
            restored.Read(dir, "POI.POIXML");
            Assert.Equal("Tokyo Tower", restored.Find(139.745433, 35.658581).Name);

            GpsMapLoader loader = GpsMapLoader.Instance;
            GpsMapLoader.LatLongRectangle[,] tiles = new GpsMapLoader.LatLongRectangle[1, 1];
            string xName, yName;
            // Sets XPos and YPos to the POI's pixel on its depth-5 tile and fills the one-tile
            // grid used below.
            loader.GetPictureForCoords(5, 139.745433, 35.658581, 0, 0, out tiles[0, 0], out xName, out yName, 0, 0);
            // The cast reaches the GpsManager overload that places entries on a grid of tiles,
            // here 1 by 1.
            GpsManager.GpsInfoArrayList onMap = ((GpsManager)again).GpsInfoList(tiles, 1, 1, 0, 0);
            Assert.Equal(new[] { loader.XPos, loader.YPos }, new[] { onMap[0].X, onMap[0].Y });
        }

        [Fact]
        public void TheReplayedReceiverPositionReachesTheReadersNotification()
        {
            // Standing, then south, swinging east of south and back west of it.
            string replay = TempDir() + "trip.txt";
            File.WriteAllText(replay, "35.681236 139.767125 0 180\n35.680236 139.767325 30 180\n35.679236 139.767525 30 180\n35.678236 139.767325 30 180\n35.677236 139.767125 30 180\n");
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", replay);
            GpsReader reader = Reader();
            // A receiver an earlier test left open no longer reports its own trip, nor are its headings averaged in.
            reader.GpsDevice.Close();
            ((System.Collections.Queue)typeof(GpsReader).GetField("angleQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(reader)).Clear();
            double lng = 0, lat = 0, firstLat = 0;
            float firstHeading = 0, lastHeading = 0;
            GpsReader.GpsUpdatePositionDelegate notified = (s, lo, la, speed, heading) =>
            {
                // Longitude 0 means no notification has arrived yet, so this one is the first.
                if (lng == 0) { firstLat = la; firstHeading = heading; }
                lng = lo; lat = la; lastHeading = heading;
            };
            reader.NotifyGpsPosition += notified;
            GpsMapLoader.Instance.GotoCurPosition = true;
            reader.Enabled = true;
            reader.GpsDevice.Enabled = true;
            // As GpsInfo opens the receiver: a named receiver means no simulation.
            reader.GpsDevice.Open();
            reader.Simulation = false;
            Assert.NotEqual(0, reader.GpsDevice.GetDeviceState().FriendlyName.Length);
            // Waits up to 200 · 50 ms = 10 s, until a fix has come and the latitude is south of
            // 35.6785, that is, until the fourth replay line or later.
            for (int i = 0; i < 200 && (lng == 0 || lat > 35.6785); i++)
                Thread.Sleep(50);
            // The receiver is closed, the handler removed and the setting cleared before any
            // assert, so a failure leaves nothing running for later tests.
            reader.GpsDevice.Close();
            reader.NotifyGpsPosition -= notified;
            Environment.SetEnvironmentVariable("TALBETO_GPS_REPLAY", null);
            Assert.Equal(35.681236, firstLat, 5);
            Assert.False(float.IsNaN(firstHeading));
            // Any replayed line qualifies, since every longitude lies in this range.
            Assert.InRange(lng, 139.767125, 139.767525);
            // The reader's heading is 180 minus the bearing: south is 0 (or 360).
            Assert.InRange(Math.Cos(lastHeading * Math.PI / 180), 0.9, 1);
        }

        [Fact]
        public void SavedMapAndTravelTypesReadBackAndMapTypesNameTheirMapFiles()
        {
            string dir = TempDir();
            Directory.CreateDirectory(dir + "Tokyo");
            GpsMapLoader loader = GpsMapLoader.Instance;
            loader.Load(dir, new[] { dir }, new[] { "Tokyo" });
            GpsMapFileManager files = GpsMapFileManager.Instance;
            GpsTracker tracker = GpsTracker.Instance;
            string settings = dir + "default.gpsTracker";
            GMapType[] chosen = { GMapType.ROADMAP, GMapType.SATELLITE, GMapType.TERRAIN, GMapType.MICROSOFTROAD,
                GMapType.MICROSOFTSATELLITE, GMapType.MICROSOFTHYBRID, GMapType.OPENSTREETROAD, GMapType.GoogleHybrid };
            // GoogleHybrid names no map file, so MapFileName gives "".
            string[] mapFiles = { "GoogleMap", "GoogleSatellite", "GoogleTerrain", "MicrosoftMap", "MicrosoftSatellite", "MicrosoftHybrid", "OpenMap", "" };
            for (int i = 0; i < chosen.Length; i++)
            {
                files.MapType = chosen[i];
                tracker.Save(settings);
                // A type that is in neither list, so the assert can pass only if Load restored the
                // saved type.
                files.MapType = GMapType.GoogleLabels;
                tracker.Load(settings);
                Assert.Equal(chosen[i], files.MapType);
                Assert.Equal(mapFiles[i].Length > 0 ? dir + "Tokyo\\" + mapFiles[i] + "3.map" : "", loader.MapFileName(0));
            }
            foreach (GoogleMaps.TravelingTypeEnum type in new[] { GoogleMaps.TravelingTypeEnum.BestWay, GoogleMaps.TravelingTypeEnum.CarShortestRoute,
                GoogleMaps.TravelingTypeEnum.Cycling, GoogleMaps.TravelingTypeEnum.Walking })
            {
                tracker.TravelingType = type;
                tracker.Save(settings);
                tracker.TravelingType = GoogleMaps.TravelingTypeEnum.Walking;
                tracker.Load(settings);
                Assert.Equal(type, tracker.TravelingType);
            }
        }
    }
}
