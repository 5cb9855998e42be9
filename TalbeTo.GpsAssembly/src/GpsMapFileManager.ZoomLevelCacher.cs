using System.Drawing;
using System.Threading;
using TalbeTo.Utils;

namespace TalbeTo.GpsAssembly
{
    public partial class GpsMapFileManager
    {
        /// <summary>
        /// The pre-cacher, started with the first tile read. Each time a tile has been read
        /// (zoomLevelUpdate) it preloads the block around that position one level more detailed
        /// (zoomLevel) with CacheImagesThread, one run at a time, until the program quits.
        /// </summary>
        private void ZoomLevelCacherThread()
        {
            NeverEndingThreadControl.Instance.AddThread(this);
            while (!NeverEndingThreadControl.Instance.QuitRequest)
            {
                if (zoomLevelUpdate && !cacheThreadRunning && Enabled)
                {
                    zoomLevelUpdate = false;
                    Point tile = googleMapManager.FromPixelToTileXY(googleMapManager.FromLatLngToPixel(latitude, longitude, 17 - zoomLevel));
                    preCacherThreadArgs = new CacheImagesThreadArgs(mapType, tile.X.ToString(), tile.Y.ToString(), zoomLevel);
                    cacheThreadRunning = true;
                    preCacherThread = new Thread(CacheImagesThread);
                    preCacherThread.IsBackground = true;
                    preCacherThread.Start();
                }
                Thread.Sleep(500);
            }
            NeverEndingThreadControl.Instance.RemoveThread(this);
        }
    }
}
