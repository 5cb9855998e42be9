using System;

namespace TalbeTo.GpsAssembly
{
    public class GpsUtils
    {
        private const double earthRadius = 6371000.0;

        /// <summary>
        /// Great-circle distance in metres between two positions, longitude first.
        /// </summary>
        public static double CalcDistance(double lon1, double lat1, double lon2, double lat2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180;
            double dLon = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return earthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
