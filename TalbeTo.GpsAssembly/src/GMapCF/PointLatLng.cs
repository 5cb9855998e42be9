namespace TalbeTo.GMapCF
{
    /// <summary>
    /// A position in degrees, latitude first. Empty (0,0) stands for "not found".
    /// </summary>
    public struct PointLatLng
    {
        public static readonly PointLatLng Empty = new PointLatLng();

        private double lat;
        private double lng;

        public PointLatLng(double lat, double lng)
        {
            this.lat = lat;
            this.lng = lng;
        }

        public double Lat
        {
            get { return lat; }
            set { lat = value; }
        }

        public double Lng
        {
            get { return lng; }
            set { lng = value; }
        }

        public static bool operator ==(PointLatLng a, PointLatLng b)
        {
            return a.lat == b.lat && a.lng == b.lng;
        }

        public static bool operator !=(PointLatLng a, PointLatLng b)
        {
            return !(a == b);
        }
    }
}
