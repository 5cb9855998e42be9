// Stand-in for the outside map and route servers that GMapCF and the program's own URLs talk to:
// Google / Virtual Earth / OpenStreetMap tiles, Google's geocoder and directions, CloudMade
// routing, and the program's MapFiles.php list of map packages with their files. It listens on
// 127.0.0.1 and answers the absolute-URI request lines of a client that uses it as its HTTP proxy
// (http_proxy=http://127.0.0.1:PORT), so no URL in the program changes.
//   tiles       a generated image showing its z/x/y (JPEG for satellite layers, PNG otherwise)
//   geocoder    looks names up in places.txt ("latitude longitude name" a line); reverse
//               geocoding gives the nearest place
//   routes      origin to destination along one corner (first along the origin's latitude, then
//               along the destination's longitude), steps computed from the bearings
//   MapFiles    the folders packages/<device>/<map>/<files>, each file named <map>\<file> (the
//               folder it takes in the maps folder), whose files it serves
// Anything else answers 404.
// Run: MapServer.exe PORT [PID]   (serves until process PID ends, when given)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace TalbeTo.Stubs
{
    public class MapServer : IDisposable
    {
        private static readonly XmlWriterSettings xmlSettings = new XmlWriterSettings { OmitXmlDeclaration = true };
        private readonly TcpListener listener;
        private readonly string folder;
        private readonly List<KeyValuePair<string, double[]>> places = new List<KeyValuePair<string, double[]>>();

        /// <summary>
        /// Port 0 takes a free port; Port tells which.
        /// </summary>
        public MapServer(int port)
        {
            folder = Path.GetDirectoryName(typeof(MapServer).Assembly.Location);
            foreach (string line in File.ReadAllLines(Path.Combine(folder, "places.txt")))
            {
                string[] f = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 3 && !line.StartsWith("#"))
                {
                    places.Add(new KeyValuePair<string, double[]>(f[2].Trim(), new double[] { Number(f[0]), Number(f[1]) }));
                }
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public static void Main(string[] args)
        {
            using (MapServer server = new MapServer(int.Parse(args[0])))
            {
                Console.WriteLine("Map server stand-in on 127.0.0.1:" + server.Port);
                if (args.Length > 1)
                {
                    // Mono's WaitForExit returns at once for a process that is not its child.
                    Process parent = Process.GetProcessById(int.Parse(args[1]));
                    while (!parent.HasExited)
                    {
                        Thread.Sleep(500);
                    }
                }
                else
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    ThreadPool.QueueUserWorkItem(Serve, listener.AcceptTcpClient());
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(object state)
        {
            using (TcpClient client = (TcpClient)state)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string host = "";
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        {
                            host = line.Substring(5).Trim();
                        }
                    }
                    string status = "404 Not Found";
                    string type = "text/plain";
                    byte[] body = Encoding.ASCII.GetBytes("Not found");
                    try
                    {
                        if (request.Length == 3 && request[0] == "GET")
                        {
                            Uri uri = new Uri(request[1].StartsWith("/") ? "http://" + host + request[1] : request[1]);
                            byte[] answer = Answer(uri, out type);
                            if (answer != null)
                            {
                                status = "200 OK";
                                body = answer;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        status = "400 Bad Request";
                        type = "text/plain";
                        body = Encoding.UTF8.GetBytes(e.Message);
                    }
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length +
                        "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// The answer to a URL, or null for 404.
        /// </summary>
        private byte[] Answer(Uri uri, out string type)
        {
            string where = uri.Host + uri.AbsolutePath;
            Dictionary<string, string> p = Parameters(uri);
            Match m;
            type = "text/xml; charset=utf-8";
            if (Regex.IsMatch(where, @"^mt\d\.google\.com/vt/"))
            {
                string layer = p["lyrs"] == "m" ? "map" : p["lyrs"] == "p" ? "terrain" : p["lyrs"] == "y" ? "hybrid" : "labels";
                return Tile(int.Parse(p["z"]), int.Parse(p["x"]), int.Parse(p["y"]), "Google " + layer, layer == "hybrid", out type);
            }
            if (Regex.IsMatch(where, @"^khm\d\.google\.com/kh/"))
            {
                return Tile(int.Parse(p["z"]), int.Parse(p["x"]), int.Parse(p["y"]), "Google satellite", true, out type);
            }
            if ((m = Regex.Match(where, @"^ecn\.t\d\.tiles\.virtualearth\.net/tiles/([rah])([0-3]+)\.(png|jpeg)$")).Success)
            {
                string key = m.Groups[2].Value;
                int x = 0;
                int y = 0;
                foreach (char c in key)
                {
                    x = x * 2 + (c - '0') % 2;
                    y = y * 2 + (c - '0') / 2;
                }
                string layer = m.Groups[1].Value == "r" ? "road" : m.Groups[1].Value == "a" ? "aerial" : "hybrid";
                return Tile(key.Length, x, y, "Virtual Earth " + layer, layer != "road", out type);
            }
            if ((m = Regex.Match(where, @"^[abc]\.tile\.openstreetmap\.org/(\d+)/(\d+)/(\d+)\.png$")).Success)
            {
                return Tile(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), "OpenStreetMap", false, out type);
            }
            if (where == "maps.google.com/maps/geo")
            {
                if (p.ContainsKey("q"))
                {
                    type = "text/plain; charset=utf-8";
                    return Encoding.UTF8.GetBytes(Geocode(p["q"]));
                }
                return Encoding.UTF8.GetBytes(ReverseGeocode(p["ll"]));
            }
            if (where == "maps.google.com/maps/api/directions/xml")
            {
                // The mode is only echoed into each step's travel_mode, so every mode gets the
                // same one-corner path, while Google's directions depend on the mode.
                return Encoding.UTF8.GetBytes(Directions(LatLng(p["origin"]), LatLng(p["destination"]), p["mode"]));
            }
            if ((m = Regex.Match(where, @"^routes\.cloudmade\.com/[^/]+/api/0\.3/([-\d.]+,[-\d.]+),([-\d.]+,[-\d.]+)/(car|foot|bicycle)(/shortest)?\.gpx$")).Success)
            {
                // The profile (car, foot or bicycle) and /shortest are matched but ignored, so
                // every request gets the same one-corner route, while CloudMade's routing varies
                // with both.
                return Encoding.UTF8.GetBytes(CloudmadeRoute(LatLng(m.Groups[1].Value), LatLng(m.Groups[2].Value)));
            }
            if (uri.AbsolutePath == "/MapFiles.php")
            {
                return Encoding.UTF8.GetBytes(MapFiles(uri.Host));
            }
            string packages = Path.Combine(folder, "packages") + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
            if (file.StartsWith(packages) && File.Exists(file))
            {
                type = "application/octet-stream";
                return File.ReadAllBytes(file);
            }
            return null;
        }

        /// <summary>
        /// The query's parameters; Google's tile URLs carry them in the last path segment.
        /// </summary>
        private static Dictionary<string, string> Parameters(Uri uri)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string text = uri.Query.Length > 1 ? uri.Query.Substring(1) : uri.AbsolutePath.Substring(uri.AbsolutePath.LastIndexOf('/') + 1);
            foreach (string pair in text.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    parameters[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return parameters;
        }

        private static byte[] Tile(int z, int x, int y, string layer, bool satellite, out string type)
        {
            type = satellite ? "image/jpeg" : "image/png";
            if (z < 0 || z > 22 || x < 0 || y < 0 || x >= (1 << z) || y >= (1 << z))
            {
                return null;
            }
            using (Bitmap bitmap = new Bitmap(256, 256))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font big = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold))
            using (Font small = new Font(FontFamily.GenericSansSerif, 10))
            using (StringFormat centre = new StringFormat())
            {
                centre.Alignment = StringAlignment.Center;
                centre.LineAlignment = StringAlignment.Center;
                g.Clear(satellite ? Color.FromArgb(60, 90, 60) : Color.FromArgb(242, 239, 233));
                g.DrawRectangle(Pens.Gray, 0, 0, 255, 255);
                Brush ink = satellite ? Brushes.White : Brushes.Black;
                g.DrawString(z + "/" + x + "/" + y, big, ink, new RectangleF(0, 0, 256, 256), centre);
                g.DrawString(layer, small, ink, new RectangleF(0, 0, 256, 40), centre);
                MemoryStream data = new MemoryStream();
                bitmap.Save(data, satellite ? ImageFormat.Jpeg : ImageFormat.Png);
                return data.ToArray();
            }
        }

        /// <summary>
        /// Google's CSV answer "status,accuracy,lat,lng": the place named so, else the first whose
        /// name holds the words; 602 when none does.
        /// </summary>
        private string Geocode(string query)
        {
            double[] found = null;
            foreach (KeyValuePair<string, double[]> place in places)
            {
                if (string.Equals(place.Key, query.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    found = place.Value;
                    break;
                }
                if (found == null && place.Key.IndexOf(query.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    found = place.Value;
                }
            }
            if (found == null)
            {
                return "602,0,0,0";
            }
            // Accuracy is always 4 here, whatever matched, while Google's geocoder grades it from
            // 0 to 9 by how precise the matched address is.
            return "200,4," + Text(found[0]) + "," + Text(found[1]);
        }

        /// <summary>
        /// Google's KML answer with the address of the nearest place.
        /// </summary>
        private string ReverseGeocode(string ll)
        {
            string nearest = Nearest(LatLng(ll));
            StringBuilder kml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(kml, xmlSettings))
            {
                w.WriteStartElement("kml");
                w.WriteStartElement("Response");
                w.WriteElementString("name", ll);
                w.WriteStartElement("Status");
                w.WriteElementString("code", nearest == null ? "602" : "200");
                w.WriteElementString("request", "geocode");
                w.WriteEndElement();
                if (nearest != null)
                {
                    // The Placemark carries only an address and the kml element no namespace,
                    // while Google's KML answer also gives the placemark's point coordinates and
                    // address details.
                    w.WriteStartElement("Placemark");
                    w.WriteElementString("address", nearest);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return kml.ToString();
        }

        /// <summary>
        /// The name of the place nearest to a position, null when there are none.
        /// </summary>
        private string Nearest(double[] position)
        {
            string nearest = null;
            double best = double.MaxValue;
            foreach (KeyValuePair<string, double[]> place in places)
            {
                double d = Distance(position, place.Value);
                if (d < best)
                {
                    best = d;
                    nearest = place.Key;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The route's corners: origin, the turn (origin's latitude, destination's longitude) and
        /// destination, without repeats.
        /// </summary>
        private static List<double[]> Corners(double[] origin, double[] destination)
        {
            List<double[]> corners = new List<double[]>();
            foreach (double[] c in new double[][] { origin, new double[] { origin[0], destination[1] }, destination })
            {
                if (corners.Count == 0 || Distance(corners[corners.Count - 1], c) > 1)
                {
                    corners.Add(c);
                }
            }
            return corners;
        }

        /// <summary>
        /// One instruction a corner: "Head east" at the start, a turn at each corner from the
        /// change of bearing, each onto the place nearest to its end (the first part of its name,
        /// as a street would be), "Arrive" at the destination.
        /// </summary>
        private List<string> Instructions(List<double[]> corners, bool html)
        {
            string[] compass = { "north", "northeast", "east", "southeast", "south", "southwest", "west", "northwest" };
            string b = html ? "<b>" : "";
            string eb = html ? "</b>" : "";
            List<string> steps = new List<string>();
            for (int i = 0; i + 1 < corners.Count; i++)
            {
                double bearing = Bearing(corners[i], corners[i + 1]);
                string onto = " onto " + b + (Nearest(corners[i + 1]) ?? "").Split(',')[0] + eb;
                if (i == 0)
                {
                    steps.Add("Head " + b + compass[(int)Math.Round(bearing / 45) % 8] + eb + onto);
                    continue;
                }
                double turn = (bearing - Bearing(corners[i - 1], corners[i]) + 540) % 360 - 180;
                if (Math.Abs(turn) < 30)
                {
                    steps.Add("Continue " + b + "straight" + eb + onto);
                }
                else
                {
                    steps.Add("Turn " + b + (turn < 0 ? "left" : "right") + eb + onto);
                }
            }
            steps.Add("Arrive at " + b + "destination" + eb);
            return steps;
        }

        /// <summary>
        /// Google's directions XML: one route, one leg, a step per instruction (starting at its
        /// corner), the overview polyline; ZERO_RESULTS when origin and destination meet.
        /// </summary>
        private string Directions(double[] origin, double[] destination, string mode)
        {
            List<double[]> corners = Corners(origin, destination);
            List<string> steps = Instructions(corners, true);
            StringBuilder xml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(xml, xmlSettings))
            {
                w.WriteStartElement("DirectionsResponse");
                w.WriteElementString("status", corners.Count < 2 ? "ZERO_RESULTS" : "OK");
                if (corners.Count >= 2)
                {
                    w.WriteStartElement("route");
                    w.WriteStartElement("leg");
                    for (int i = 0; i < steps.Count; i++)
                    {
                        double[] end = corners[Math.Min(i + 1, corners.Count - 1)];
                        w.WriteStartElement("step");
                        w.WriteElementString("travel_mode", mode.ToUpperInvariant());
                        Location(w, "start_location", corners[i]);
                        Location(w, "end_location", end);
                        w.WriteElementString("html_instructions", steps[i]);
                        // Each step holds only a straight great-circle distance between corners
                        // and the leg holds no totals, while Google's steps give road distance,
                        // duration and a polyline, and its legs total distance and duration.
                        w.WriteStartElement("distance");
                        w.WriteElementString("value", Text(Math.Round(Distance(corners[i], end))));
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteStartElement("overview_polyline");
                    w.WriteElementString("points", Encode(corners));
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return xml.ToString();
        }

        private static void Location(XmlWriter w, string name, double[] position)
        {
            w.WriteStartElement(name);
            w.WriteElementString("lat", Text(position[0]));
            w.WriteElementString("lng", Text(position[1]));
            w.WriteEndElement();
        }

        /// <summary>
        /// CloudMade's GPX answer: the route's points as wpt, the instructions as rte/rtept.
        /// </summary>
        private string CloudmadeRoute(double[] origin, double[] destination)
        {
            List<double[]> corners = Corners(origin, destination);
            List<string> steps = Instructions(corners, false);
            StringBuilder gpx = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(gpx, xmlSettings))
            {
                // The gpx element is written without the GPX 1.1 namespace that GPX documents
                // declare, so a reader that checks the namespace rejects it.
                w.WriteStartElement("gpx");
                w.WriteAttributeString("version", "1.1");
                w.WriteAttributeString("creator", "CloudMade routing stand-in");
                for (int i = 0; i < corners.Count && corners.Count >= 2; i++)
                {
                    w.WriteStartElement("wpt");
                    w.WriteAttributeString("lat", Text(corners[i][0]));
                    w.WriteAttributeString("lon", Text(corners[i][1]));
                    w.WriteEndElement();
                }
                w.WriteStartElement("rte");
                for (int i = 0; i < steps.Count && corners.Count >= 2; i++)
                {
                    w.WriteStartElement("rtept");
                    w.WriteAttributeString("lat", Text(corners[i][0]));
                    w.WriteAttributeString("lon", Text(corners[i][1]));
                    w.WriteElementString("desc", steps[i]);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return gpx.ToString();
        }

        /// <summary>
        /// The package list: a device per folder of packages/, a map per folder in it, a file
        /// element per file, with the URL of the map's folder as mapPath.
        /// </summary>
        private string MapFiles(string host)
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(xml, xmlSettings))
            {
                w.WriteStartElement("root");
                foreach (string device in Sorted(Directory.GetDirectories(Path.Combine(folder, "packages"))))
                {
                    w.WriteStartElement("device");
                    w.WriteAttributeString("name", Path.GetFileName(device));
                    foreach (string map in Sorted(Directory.GetDirectories(device)))
                    {
                        w.WriteStartElement("map");
                        w.WriteAttributeString("mapName", Path.GetFileName(map));
                        w.WriteAttributeString("mapPath", "http://" + host + "/packages/" + Uri.EscapeDataString(Path.GetFileName(device)) + "/");
                        foreach (string file in Sorted(Directory.GetFiles(map)))
                        {
                            w.WriteElementString("file", Path.GetFileName(map) + "\\" + Path.GetFileName(file));
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return xml.ToString();
        }

        private static string[] Sorted(string[] names)
        {
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }

        /// <summary>
        /// Google's encoded polyline of the points (1e-5 degrees, zigzag, 5-bit groups + 63).
        /// </summary>
        private static string Encode(List<double[]> points)
        {
            StringBuilder text = new StringBuilder();
            long lastLat = 0;
            long lastLng = 0;
            foreach (double[] point in points)
            {
                long lat = (long)Math.Round(point[0] * 1e5);
                long lng = (long)Math.Round(point[1] * 1e5);
                foreach (long delta in new long[] { lat - lastLat, lng - lastLng })
                {
                    long v = delta < 0 ? ~(delta << 1) : delta << 1;
                    while (v >= 0x20)
                    {
                        text.Append((char)((0x20 | (v & 0x1f)) + 63));
                        v >>= 5;
                    }
                    text.Append((char)(v + 63));
                }
                lastLat = lat;
                lastLng = lng;
            }
            return text.ToString();
        }

        private static double Bearing(double[] from, double[] to)
        {
            double lat1 = from[0] * Math.PI / 180;
            double lat2 = to[0] * Math.PI / 180;
            double dLng = (to[1] - from[1]) * Math.PI / 180;
            double bearing = Math.Atan2(Math.Sin(dLng) * Math.Cos(lat2), Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng));
            return (bearing * 180 / Math.PI + 360) % 360;
        }

        /// <summary>
        /// Metres between two positions (latitude, longitude).
        /// </summary>
        private static double Distance(double[] a, double[] b)
        {
            double dLat = (b[0] - a[0]) * Math.PI / 180;
            double dLng = (b[1] - a[1]) * Math.PI / 180;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(a[0] * Math.PI / 180) * Math.Cos(b[0] * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(h), Math.Sqrt(1 - h));
        }

        private static double[] LatLng(string text)
        {
            string[] f = text.Split(',');
            return new double[] { Number(f[0]), Number(f[1]) };
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
