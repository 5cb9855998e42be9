using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using TalbeTo.GpsAssembly;

namespace TalbeTo
{
    public partial class GpsInfo : Form
    {
        private delegate void PaintMapDelegate(bool recreateMap);
        private bool networkTimeoutHandlerInstalled = false;
        private int paintedTrackCount = -1;
        private GpsManager.GpsInfoArrayList trainStations = new GpsManager.GpsInfoArrayList();
        private GpsManager.GpsInfoArrayList nearbyTrainStations = new GpsManager.GpsInfoArrayList();
        private SolidBrush trainBrush = new SolidBrush(Color.DarkBlue);
        private SolidBrush nearbyTrainBrush = new SolidBrush(Color.DarkGreen);

        /// <summary>
        /// The map worker started by UpdateMap. It fills the nX x nY tile grid around the map
        /// loader's position: a tile already shown for the same depth and place is kept (all are
        /// looked up again when updateNeeded), then the shadow copies of the depth are tried, then
        /// GpsMapFileManager (archives, caches, network). The map is painted on the UI thread, as
        /// every other drawing on it is. It runs again while the depth, or the position of a map
        /// not following the GPS, changed during the run, since UpdateMap starts no second worker.
        /// </summary>
        private void UpdateMapThread()
        {
            Thread.CurrentThread.IsBackground = true;
            try
            {
                if (!networkTimeoutHandlerInstalled)
                {
                    networkTimeoutHandlerInstalled = true;
                    GpsMapFileManager.Instance.NetworkTimeout += new GpsMapFileManager.networkTimeoutDelegate(NetworkTimeOutOnUiThread);
                }
                int depth;
                double lon, lat;
                bool all = updateNeeded;
                do
                {
                    depth = mapLoader.Depth;
                    lon = mapLoader.Longitude;
                    lat = mapLoader.Latitude;
                    bool recreateMap = LoadTiles(depth, lon, lat, all) || all || GpsTracker.Instance.Count != paintedTrackCount;
                    all = false;
                    if (recreateMap)
                    {
                        paintedTrackCount = GpsTracker.Instance.Count;
                        trackLenght = "track: " + Math.Round(GpsTracker.Instance.TrackLength, 2).ToString() + " km";
                        if (trainLineManager != null)
                        {
                            // The train screens' handlers place stations on a 3 x 3 grid around its
                            // centre tile [1, 1].
                            GpsMapLoader.LatLongRectangle[,] rectangle = new GpsMapLoader.LatLongRectangle[3, 3];
                            for (int x = 0; x < 3; x++)
                            {
                                for (int y = 0; y < 3; y++)
                                {
                                    rectangle[x, y] = lonLatRect[centerX - 1 + x, centerY - 1 + y];
                                }
                            }
                            trainStations = trainLineManager.GpsInfoList(rectangle, 3, 3, 1, 1);
                            nearbyTrainStations = trainLineManager.GpsNearbyTrainStations(rectangle, 1);
                        }
                    }
                    if (IsHandleCreated)
                    {
                        Invoke(new PaintMapDelegate(PaintMapAndTrainStations), recreateMap);
                    }
                }
                while (depth != mapLoader.Depth || (!mapLoader.GotoCurPosition && (lon != mapLoader.Longitude || lat != mapLoader.Latitude)));
            }
            catch
            {
            }
            finally
            {
                lastUpdateTime = DateTime.UtcNow;
                updateMapThreadRunning = false;
            }
        }

        /// <summary>
        /// Returns true when any tile of picBox changed; all looks every tile up again, and a tile
        /// not found before is looked up on every run. The shadow name holds the map type, so tiles
        /// of another map type are not taken for these.
        /// </summary>
        private bool LoadTiles(int depth, double lon, double lat, bool all)
        {
            bool changed = false;
            string mapType = GpsMapFileManager.Instance.MapType.ToString();
            for (int y = 0; y < nY; y++)
            {
                for (int x = 0; x < nX; x++)
                {
                    GpsMapLoader.LatLongRectangle rectangle;
                    string xName, yName;
                    string name = mapType + "_" + mapLoader.GetPictureForCoords(depth, lon, lat, x, y, out rectangle, out xName, out yName, centerX, centerY);
                    lonLatRect[x, y] = rectangle;
                    if (!all && depth == prevDepth && picBox[x, y] != null && !picBox[x, y].Equals(noImage) && name.Equals(imageNameBox[x, y, depth]))
                    {
                        continue;
                    }
                    // Around the poles and the date line the grid reaches past the 2^zoom tiles of
                    // the world; there is no tile to ask for there.
                    int tiles = 1 << (17 - depth);
                    bool inWorld = int.Parse(xName) >= 0 && int.Parse(xName) < tiles && int.Parse(yName) >= 0 && int.Parse(yName) < tiles;
                    Image tile = ShadowImage(name, depth);
                    if (tile == null && inWorld)
                    {
                        string usedMapFileName;
                        tile = GpsMapFileManager.Instance.ReadImage(xName, yName, depth, lon, lat, out usedMapFileName);
                        if (tile != null)
                        {
                            lastUsedMapFile = usedMapFileName;
                        }
                    }
                    if (tile == null)
                    {
                        tile = noImage;
                    }
                    changed |= depth != prevDepth || !tile.Equals(picBox[x, y]) || !name.Equals(imageNameBox[x, y, depth]);
                    picBox[x, y] = tile;
                    imageNameBox[x, y, depth] = name;
                    progressPanelValue = 100 * (y * nX + x + 1) / (nX * nY);
                }
            }
            if (changed)
            {
                CopyPicBoxToShadow();
            }
            prevDepth = depth;
            return changed;
        }

        /// <summary>
        /// The tile kept under this name for this depth; a tile that was not found then is looked
        /// up again.
        /// </summary>
        private Image ShadowImage(string name, int depth)
        {
            Image image = null;
            DataRow row = imageNameTables[depth].Rows.Find(name);
            if (row != null)
            {
                image = picShadowBox[int.Parse((string)row["x"]), int.Parse((string)row["y"]), depth];
                if (image != null && image.Equals(noImage))
                {
                    image = null;
                }
            }
            return image;
        }

        private void PaintMapAndTrainStations(bool recreateMap)
        {
            PaintMap(recreateMap, false);
            if (recreateMap && hMapDC != IntPtr.Zero && MapPanelVisible && (trainStations.Count > 0 || nearbyTrainStations.Count > 0))
            {
                Graphics g = Graphics.FromHdc(hMapDC);
                DrawTrainStations(g, nearbyTrainStations, nearbyTrainFont, nearbyTrainBrush);
                DrawTrainStations(g, trainStations, trainFont, trainBrush);
                g.Dispose();
                PaintMap(false, false);
            }
        }

        /// <summary>
        /// The picture box paints its background over the map whenever it is uncovered, after its
        /// Paint handlers (Mono paints it double-buffered and sends it to the screen with the next
        /// messages); the map is then put back from the map bitmap.
        /// </summary>
        private void RepaintMap()
        {
            Application.DoEvents();
            if (hMapDC != IntPtr.Zero && !mouseMoveBusy && GpsReader.Instance.GpsDevice.Enabled)
            {
                PaintMap(false, false);
            }
        }

        /// <summary>
        /// A station's X and Y are pixels from the left and bottom of the centre tile.
        /// </summary>
        private void DrawTrainStations(Graphics g, GpsManager.GpsInfoArrayList stations, Font font, Brush brush)
        {
            foreach (GpsManager.GpsInfo station in stations)
            {
                int x = 256 * centerX + station.X;
                int y = 256 * centerY + 256 - station.Y;
                g.FillRectangle(whiteBrush, x - 6, y - 6, 12, 12);
                g.FillRectangle(brush, x - 4, y - 4, 8, 8);
                g.DrawString(station.Name, font, whiteBrush, x + 8, y - 6);
                g.DrawString(station.Name, font, brush, x + 7, y - 7);
            }
        }

        /// <summary>
        /// GpsMapFileManager reports timeouts from the map worker; NetworkTimeOutHandler shows them
        /// on the UI thread and waits there, so the worker goes on only once the network setting is
        /// decided.
        /// </summary>
        private void NetworkTimeOutOnUiThread(object sender, int timeoutCount, WebException ex)
        {
            Invoke(new GpsMapFileManager.networkTimeoutDelegate(NetworkTimeOutHandler), sender, timeoutCount, ex);
        }
    }
}
