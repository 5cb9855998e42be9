using System.Collections;

namespace TalbeTo.GpsAssembly
{
    /// <summary>
    /// Base of the managers whose points are drawn on the map: POIs and train stations.
    /// </summary>
    public abstract class GpsManager
    {
        /// <summary>
        /// The points inside the nX by nY tile rectangles, with X and Y in pixels relative to the
        /// centre tile.
        /// </summary>
        public abstract GpsInfoArrayList GpsInfoList(GpsMapLoader.LatLongRectangle[,] rectangle, int nX, int nY, int centerX, int centerY);

        /// <summary>
        /// A position, longitude first.
        /// </summary>
        public class GpsInfoBase
        {
            private double longitude;
            private double latitude;

            public GpsInfoBase(double longitude, double latitude)
            {
                this.longitude = longitude;
                this.latitude = latitude;
            }

            public double Longitude { get { return longitude; } }

            public double Latitude { get { return latitude; } }
        }

        /// <summary>
        /// A point drawn on the map. X and Y are pixels (-1 when unknown), Symbol the POI type
        /// ("Pin", "TrainStation", "KML.*"), Distance in km.
        /// </summary>
        public class GpsInfo : GpsInfoBase
        {
            private int x;
            private int y;
            private string name;
            private string symbol;
            private string photo;
            private double distance;

            public GpsInfo(int x, int y, double longitude, double latitude, string name, string symbol, string photo, double distance)
                : base(longitude, latitude)
            {
                this.x = x;
                this.y = y;
                this.name = name;
                this.symbol = symbol;
                this.photo = photo;
                this.distance = distance;
            }

            public int X { get { return x; } }

            public int Y { get { return y; } }

            public string Name { get { return name; } }

            public string Symbol { get { return symbol; } }

            public string Photo { get { return photo; } }

            public double Distance { get { return distance; } }
        }

        public class GpsInfoArrayList : ArrayList
        {
            public new GpsInfo this[int index]
            {
                get { return (GpsInfo)base[index]; }
            }

            /// <summary>
            /// The point already at this position or drawn on this pixel; null when there is none.
            /// </summary>
            public GpsInfo FindUsingGpsLocation(double longitude, double latitude, int x, int y)
            {
                foreach (GpsInfo info in this)
                {
                    if ((info.Longitude == longitude && info.Latitude == latitude) || (info.X == x && info.Y == y))
                    {
                        return info;
                    }
                }
                return null;
            }

            /// <summary>
            /// Inserts so the list stays sorted by distance from the centre, nearest first, and
            /// keeps at most maxCount points.
            /// </summary>
            public void AddAndSortUsingGpsLocation(GpsInfo info, double centerLongitude, double centerLatitude, int maxCount)
            {
                double distance = GpsUtils.CalcDistance(info.Longitude, info.Latitude, centerLongitude, centerLatitude);
                int i = 0;
                while (i < Count && GpsUtils.CalcDistance(this[i].Longitude, this[i].Latitude, centerLongitude, centerLatitude) <= distance)
                {
                    i++;
                }
                Insert(i, info);
                if (Count > maxCount)
                {
                    RemoveAt(Count - 1);
                }
            }
        }
    }
}
