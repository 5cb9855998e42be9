// Stand-in for the GPS Intermediate Driver wrapper (Gps, GpsPosition, GpsDeviceState, Satellite and
// the event arguments) that GpsReader uses on the phone. This host has no GPS receiver. When the
// environment setting TALBETO_GPS_REPLAY names a file, the receiver replays it: one position a
// line, "latitude longitude [speedKmh [heading]]" in degrees with '.' decimals, reported one a
// second as LocationChanged from a worker thread, as a receiver does, over and over. A replayed fix
// counts as four satellites. Without the setting there is no receiver (empty FriendlyName), and the
// program simulates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace TalbeTo.GpsAssembly
{
    public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs args);

    public delegate void DeviceStateChangedEventHandler(object sender, DeviceStateChangedEventArgs args);

    public enum GpsServiceState
    {
        Off,
        On
    }

    public class Gps
    {
        private Timer timer;
        private List<GpsPosition> positions = new List<GpsPosition>();
        private int next;

        public event LocationChangedEventHandler LocationChanged;
        public event DeviceStateChangedEventHandler DeviceStateChanged;

        public Gps()
        {
            GpsUpdateNotificationsEnabled = true;
        }

        public bool Opened { get; private set; }

        /// <summary>
        /// Positions are reported only while Enabled and GpsUpdateNotificationsEnabled.
        /// </summary>
        public bool Enabled { get; set; }

        public bool GpsUpdateNotificationsEnabled { get; set; }

        private static string ReplayFile
        {
            get { return Environment.GetEnvironmentVariable("TALBETO_GPS_REPLAY") ?? ""; }
        }

        /// <summary>
        /// Throws when the replay file cannot be read.
        /// </summary>
        public void Open()
        {
            positions.Clear();
            next = 0;
            if (ReplayFile.Length > 0)
            {
                foreach (string line in File.ReadAllLines(ReplayFile))
                {
                    string[] f = line.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length >= 2)
                    {
                        positions.Add(new GpsPosition(Parse(f, 0), Parse(f, 1), (float)Parse(f, 2), (float)Parse(f, 3)));
                    }
                }
            }
            Opened = true;
            if (DeviceStateChanged != null)
            {
                DeviceStateChanged(this, new DeviceStateChangedEventArgs(GetDeviceState()));
            }
            if (positions.Count > 0)
            {
                timer = new Timer(Tick, null, 1000, 1000);
            }
        }

        public void Close()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            Opened = false;
        }

        public GpsDeviceState GetDeviceState()
        {
            string name = ReplayFile.Length > 0 ? "Replay " + Path.GetFileName(ReplayFile) : "";
            return new GpsDeviceState(name, Opened ? GpsServiceState.On : GpsServiceState.Off);
        }

        private void Tick(object state)
        {
            if (!Enabled || !GpsUpdateNotificationsEnabled || positions.Count == 0)
            {
                return;
            }
            GpsPosition position = positions[next];
            next = (next + 1) % positions.Count;
            LocationChangedEventHandler handler = LocationChanged;
            if (handler != null)
            {
                handler(this, new LocationChangedEventArgs(position.Now()));
            }
        }

        private static double Parse(string[] fields, int i)
        {
            return i < fields.Length ? double.Parse(fields[i], CultureInfo.InvariantCulture) : 0;
        }
    }

    /// <summary>
    /// Latitude/Longitude and LatitudeDouble/LongitudeDouble are one value each.
    /// </summary>
    public class GpsPosition
    {
        private Satellite[] satellites = new Satellite[0];

        public GpsPosition()
        {
        }

        internal GpsPosition(double latitude, double longitude, float speedKmh, float heading)
        {
            LatitudeDouble = latitude;
            LongitudeDouble = longitude;
            SpeedKmh = speedKmh;
            Heading = heading;
            LatitudeValid = LongitudeValid = SpeedValid = TimeValid = true;
            SatelliteCountValid = SatellitesInSolutionValid = SatellitesInViewValid = true;
            // Each fixed satellite reports strength 40, and GetSatellitesInSolution and
            // GetSatellitesInView both return this one array. The GPS Intermediate Driver reports
            // the satellites used in the fix and those in view as separate lists.
            satellites = new Satellite[] { new Satellite(1, 40), new Satellite(2, 40), new Satellite(3, 40), new Satellite(4, 40) };
        }

        internal GpsPosition Now()
        {
            GpsPosition position = (GpsPosition)MemberwiseClone();
            position.Time = DateTime.UtcNow;
            return position;
        }

        public double LatitudeDouble { get; set; }

        public double LongitudeDouble { get; set; }

        public double Latitude
        {
            get { return LatitudeDouble; }
        }

        public double Longitude
        {
            get { return LongitudeDouble; }
        }

        public bool LatitudeValid { get; private set; }

        public bool LongitudeValid { get; private set; }

        public float SpeedKmh { get; set; }

        public bool SpeedValid { get; private set; }

        public float Heading { get; set; }

        /// <summary>
        /// Altitude is never set in this stub, so it stays 0 and flagged invalid even on a replayed
        /// fix, whereas a receiver's driver reports it with the fix.
        /// </summary>
        public float SeaLevelAltitude { get; private set; }

        public bool SeaLevelAltitudeValid { get; private set; }

        public DateTime Time { get; private set; }

        public bool TimeValid { get; private set; }

        public int SatelliteCount
        {
            get { return satellites.Length; }
        }

        public bool SatelliteCountValid { get; private set; }

        public bool SatellitesInSolutionValid { get; private set; }

        public bool SatellitesInViewValid { get; private set; }

        public Satellite[] GetSatellitesInSolution()
        {
            return satellites;
        }

        public Satellite[] GetSatellitesInView()
        {
            return satellites;
        }
    }

    public class GpsDeviceState
    {
        public GpsDeviceState(string friendlyName, GpsServiceState state)
        {
            FriendlyName = friendlyName;
            ServiceState = state;
            // Service state and device state are always equal here, while the GPS Intermediate
            // Driver reports the state of its service and of the hardware separately.
            DeviceState = state;
        }

        public string FriendlyName { get; private set; }

        public GpsServiceState ServiceState { get; private set; }

        public GpsServiceState DeviceState { get; private set; }
    }

    public class Satellite
    {
        public Satellite(int id, int signalStrength)
        {
            Id = id;
            SignalStrength = signalStrength;
        }

        public int Id { get; private set; }

        public int SignalStrength { get; private set; }
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(GpsPosition position)
        {
            Position = position;
        }

        public GpsPosition Position { get; private set; }
    }

    public class DeviceStateChangedEventArgs : EventArgs
    {
        public DeviceStateChangedEventArgs(GpsDeviceState deviceState)
        {
            DeviceState = deviceState;
        }

        public GpsDeviceState DeviceState { get; private set; }
    }
}
