/*
 * Runs the GPS main menu form: picture-box buttons that toggle track recording and network use,
 * clear, save and load tracks, and open the search, routing and routing-service dialogs. Saving
 * writes the tracker's points as a small XML track file. Loading browses directories through
 * DropDownListForm and then reads either that track format or a KML file. KML placemarks and
 * folders are decoded into placemarkList and folderList, optionally ordered by distance from home
 * or from the current location, and listed; the chosen placemark's coordinates go into GpsTracker,
 * and Point placemarks can also be imported as POIs. The form is a lazily created singleton, so
 * lastDir, the sort settings and both lists carry over between showings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using TalbeTo.GpsAssembly;
using System.Globalization;
using TalbeTo.Utils;

namespace TalbeTo
{
    public partial class GpsMenu : Form
    {
		/// <summary>
		/// One decoded KML placemark. It is filled by KmlDecodeFolder, given a Distance by
		/// AddPlacemarkIntoList and listed by CheckSelection.
		/// </summary>
		public class Placemark
		{
			public Placemark()
			{
				Name = "";
				// Points holds space-separated "lng,lat,alt" tuples, as in KML coordinates. The
				// default has three parts, so the parsers read it as longitude 0 and latitude 0.
				Points = "0,0,0";
				Description = "";
                PlacemarkType = PlacemarkTypeEnum.Point;
                Distance = 0;
			}

			public string Name { get; set; }
			public string Points { get; set; }
			public string Description { get; set; }
			public PlacemarkTypeEnum PlacemarkType { get; set; }
            /// <summary>
            /// Distance from the sort reference point (sortLng, sortLat). DistanceText labels it in
            /// metres, and BinaryAdd orders the list by it.
            /// </summary>
            public double Distance { get; set; }
		}

		/// <summary>
		/// LineString placemarks are only listed. Point placemarks can also be imported into the
		/// POI list.
		/// </summary>
		public enum PlacemarkTypeEnum { LineString, Point }
        /// <summary>
        /// A KML Folder found while decoding. Its element is kept so the folder's contents are
        /// decoded only when the user opens it.
        /// </summary>
        public class Folder
        {
            public XmlElement FolderElement;
            public Folder()
            {
                // Names are wrapped in brackets, so folders look different from placemarks in the
                // list. CheckSelection matches the selected text against this bracketed form.
                Name = "[FOLDER]";
            }

            public string Name { get; set; }
       }

		/// <summary>
		/// Filled by KmlDecodeFolder and cleared before each load and each time a folder is opened,
		/// so it holds the placemarks of the level being shown.
		/// </summary>
		private List<Placemark> placemarkList = new List<Placemark>();
        private List<Folder> folderList = new List<Folder>();

        /// <summary>
        /// Directory the file browser starts in. GetFile updates it on every directory change and
        /// builds the returned path from it, and because the form is a singleton the next load
        /// starts where the last one ended.
        /// </summary>
        string lastDir = FileSystem.MapsPath;

        #region Singleton, singleton...

        private static GpsMenu instance = null;
        /// <summary>
        /// Creates the form on first access and returns the same object afterwards, so handlers
        /// that only hide or close it keep its state.
        /// </summary>
        public static GpsMenu Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GpsMenu();
                }
                return instance;
            }
        }
        
        #endregion
        
        /// <summary>
        /// Each button is registered with PhoneScreenResolution so its aspect ratio is kept, and
        /// the whole form is scaled once. uxArrowBack is not registered; its image is only reused
        /// as the icon for the list entries "[Cancel..]" and "[Back ..]".
        /// </summary>
        private GpsMenu()
		{
			InitializeComponent();
            
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxLessButton);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxSaveTrackPictureBox);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxMoreButton);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxTrackOffPictureBox);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxTrackOnPictureBox);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxLoadTrackPictureBox);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxClearTrackPictureBox);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxRouteTypeAndRoutingProvider);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxEnableNetwork);
            PhoneScreenResolution.Instance.AddControlForWhichToMaintainAspectRatio(uxDisableNetwork);
            
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }

        private bool loadMapRequest = false;
        /// <summary>
        /// Set only in uxMoreButton_Click_1 just before the menu closes, and cleared in
        /// GpsMenu_GotFocus. It is read-only from outside.
        /// </summary>
        public bool LoadMapRequest
        {
            get { return loadMapRequest; }
        }

        private bool fullReLoadMapRequest = false;
        public bool FullReLoadMapRequest
        {
            get { return fullReLoadMapRequest; }
        }

        /// <summary>
        /// Shaped as a progress callback. Only progress is used, and the bar keeps its default 0 to
        /// 100 range, so progress is expected in that range. The line numbers are ignored.
        /// </summary>
        public void DownloadMapProgress(object sender, int progress, int lineNum, int totalNumberOfLines)
        {
            uxProgressBar.Value = progress;
        }

        private void uxEnableTrack_Click(object sender, EventArgs e)
        {
            GpsTracker.Instance.Enabled = true;
        }

        private void uxDisableTrack_Click(object sender, EventArgs e)
        {
            GpsTracker.Instance.Enabled = false;
        }

        private void uxLessButton_Click(object sender, EventArgs e)
        {
           this.Close();
        }

        /// <summary>
        /// Each time the menu gets focus, any earlier load requests are cleared and the two network
        /// images are synced with GpsMapFileManager.UseNetwork. Exactly one of the two is then
        /// visible.
        /// </summary>
        private void GpsMenu_GotFocus(object sender, EventArgs e)
        {
            loadMapRequest = false;
            fullReLoadMapRequest = false;

            uxEnableNetwork.Visible = GpsMapFileManager.Instance.UseNetwork;
            uxDisableNetwork.Visible = !uxEnableNetwork.Visible;
        }

        /// <summary>
        /// The on and off images sit at the same spot (6,88), and only one is visible at a time.
        /// Each click flips GpsTracker.Enabled, swaps the images so the other state shows next
        /// time, and closes the menu before the map panel is shown.
        /// </summary>
        private void uxTrackOnPictureBox_Click(object sender, EventArgs e)
        {
            GpsTracker.Instance.Enabled = true;
            uxTrackOnPictureBox.Visible = false;
            uxTrackOffPictureBox.Visible = true;
            Close();
            GpsInfo.Instance.ShowMapPanel(false);
        }

        private void uxTrackOffPictureBox_Click(object sender, EventArgs e)
        {
            GpsTracker.Instance.Enabled = false;
            uxTrackOnPictureBox.Visible = true;
            uxTrackOffPictureBox.Visible = false;
            Close();
            GpsInfo.Instance.ShowMapPanel(false);
        }

        /// <summary>
        /// Clears the tracker's points, then closes the menu and shows the map panel with true,
        /// where the track handlers pass false.
        /// </summary>
        private void uxClearTrackPictureBox_Click(object sender, EventArgs e)
        {
            GpsTracker.Instance.Clear();
            Close();
            GpsInfo.Instance.ShowMapPanel(true);
        }

        /// <summary>
        /// Writes the tracker's points in the .track format that LoadDropDownListWithFiles reads
        /// back. The menu closes even when the dialog is cancelled.
        /// </summary>
        private void uxSaveTrackPictureBox_Click(object sender, EventArgs e)
        {
            uxSaveTrackDialog.Filter = "Track (*.track)|*.track";

            DialogResult dialogResult = uxSaveTrackDialog.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                string fileName = uxSaveTrackDialog.FileName;

                TextWriter tw = new StreamWriter(fileName);
                // The file name goes into a single-quoted attribute, so "&" and "'" are escaped.
                // "&" is replaced first so the "&" in "&apos;" is not escaped a second time.
                tw.WriteLine("<Track name='" + fileName.Replace("&", "&amp;").Replace("'", "&apos;") + "'>");
                int count = GpsTracker.Instance.Count;
                for (int i = 0; i < count; i++)
                {
                    GpsManager.GpsInfoBase gpsInfo = GpsTracker.Instance[i];
                    double lat = gpsInfo.Latitude;
                    double lon = gpsInfo.Longitude;
                    // Invariant culture keeps "." as the decimal mark, so 48.5 is written as
                    // "48.5" on any system locale and parses back with the same culture.
                    tw.WriteLine("<P lat='" + lat.ToString(CultureInfo.InvariantCulture) + "' lon='" + lon.ToString(CultureInfo.InvariantCulture) + "'/>");
                }
                tw.WriteLine("</Track>");
                tw.Close();
            }

            Close();
            GpsInfo.Instance.ShowMapPanel(false);
        }

        /// <summary>
        /// Lets the user browse from dir, which must end with a backslash, and returns the full
        /// path of the chosen file, or "" on cancel. Each pass lists "[Cancel..]", ".." (except at
        /// the root "\\"), the files whose names end with any of fileExt (case-insensitive), and
        /// the subdirectories in brackets. Choosing a directory lists it in the next pass.
        /// isUserCancel serves as the exit flag for both a cancel and a file choice.
        /// </summary>
        private String GetFile(string dir, string[] fileExt)
        {
            string fileName = "";
            string iDir = "";
            bool isUserCancel = false;

            do
            {
                string[] dirs = Directory.GetDirectories(dir);
                string[] files = Directory.GetFiles(dir);

                DropDownListForm dlf = new DropDownListForm();

                dlf.Add("[Cancel..]", uxArrowBack.Image); 

                if (dir != "\\")
                {
                    dlf.Add("..");
                }

                // The matching files are counted first so the list's progress bar can be sized
                // before any entries are added.
                int noOfFile = 0;
                foreach (string file in files)
                {
                    for (int i = 0; i < fileExt.Length; i++)
                    {
                        if (file.ToLower().EndsWith(fileExt[i].ToLower()))
                        {
                            noOfFile++;
                        }
                    }
                }

                dlf.UseProgressBar(noOfFile + dirs.Length);

                foreach (string file in files)
                {
                    for (int i = 0; i < fileExt.Length; i++)
                    {
                        if (file.ToLower().EndsWith(fileExt[i].ToLower()))
                        {
                            string[] paths = file.Split('\\');
                            dlf.Add(paths[paths.Length - 1]);
                        }
                    }
                }

                foreach (string idir in dirs)
                {
                    string[] paths = idir.Split('\\');
                    dlf.Add("[" + paths[paths.Length - 1] + "]");
                }

                dlf.ShowDialog();

                iDir = dlf.SelectedText;
                dlf.Dispose();
                dlf = null;

                if (iDir == "[Cancel..]")
                {
                    isUserCancel = true;
                }
                else
                {
                    // The selection is matched against the bare file names of the current
                    // directory. A match ends the loop, and the path is built from lastDir, which
                    // was set to this directory when the user entered it.
                    for (int i = 0; i < files.Length && !isUserCancel; i++)
                    {
                        string[] paths = (files[i].Split('\\'));
                        if (iDir == paths[paths.Length - 1])
                        {
                            isUserCancel = true;
                            fileName = lastDir + iDir;
                        }
                    }

                    // Anything other than a file or cancel is taken as a directory entry. The
                    // brackets are stripped, so "[Sub]" becomes "Sub" and ".." stays "..".
                    if (!isUserCancel) // dir
                    {
                        iDir = iDir.TrimStart('[').TrimEnd(']');

                        switch (iDir)
                        {
                            case "..":
                                // Going up cuts the path back to its second-to-last backslash. For
                                // example, "\\Storage\\Maps\\" has its last backslash at the end
                                // and the one before after "Storage", so the result is
                                // "\\Storage\\".
                                int lastIndex = dir.LastIndexOf('\\');
                                lastIndex = dir.LastIndexOf('\\', lastIndex - 1);
                                dir = dir.Substring(0, lastIndex + 1);
                                break;
                            default:
                                // The trailing backslash keeps the rule that dir ends with a
                                // separator, which the ".." step and the file path built from
                                // lastDir both rely on.
                                dir = dir + iDir + "\\";
                                break;
                        }
                        lastDir = dir;
                    }
                }
            } while (!isUserCancel);

            return fileName;
        }

        /// <summary>
        /// Decodes only the direct element children of folder. Each Folder child is recorded in
        /// folderList with its name, and its contents are not read. Each Placemark child is built
        /// and added to placemarkList. Called for the top level and the first folder level of a
        /// file, and again by CheckSelection when the user opens a folder.
        /// </summary>
        public void KmlDecodeFolder(XmlElement folder)
        {
            foreach (XmlNode child in folder.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                switch (child.Name)
                {
                    case "Folder":
                        {
                            Folder folder1 = new Folder();
                            folder1.FolderElement = (XmlElement)child;

                            foreach (XmlNode child2 in child)
                            {
                                // name, description
                                if (child2.NodeType != XmlNodeType.Element)
                                {
                                    continue;
                                }

                                switch (child2.Name)
                                {
                                    case "name":
                                        // Line breaks are removed and the text is trimmed, so a
                                        // name split over several lines still matches the selected
                                        // text later.
                                        folder1.Name = "[" + child2.InnerXml.Replace("\n", "").Replace("\r", "").Trim() + "]";
                                        break;
                                }                               
                            }
                            folderList.Add(folder1);

                            break;
                        }
                    case "Placemark":
                        {
                            Placemark pm = new Placemark();

                            // Fields are set again here, with "UNKNOWN" instead of the empty
                            // default name, so a placemark without a name element still gets a
                            // visible label.
                            pm.Name = "UNKNOWN";
                            pm.Description = "";
                            pm.Points = "0,0,0";
                            pm.PlacemarkType = PlacemarkTypeEnum.Point;

                            foreach (XmlNode child2 in child)
                            {
                                if (child2.NodeType != XmlNodeType.Element)
                                {
                                    continue;
                                }
                                switch (child2.Name)
                                {
                                    case "MultiGeometry":
                                        // Only LineString parts of a MultiGeometry are read. If it
                                        // holds several, the coordinates of the last one replace
                                        // the earlier ones.
                                        pm.PlacemarkType = PlacemarkTypeEnum.LineString;
                                        // line
                                        foreach (XmlNode child3 in child2)
                                        {
                                            if (child3.NodeType == XmlNodeType.Element && child3.Name == "LineString")
                                            {
                                                pm.PlacemarkType = PlacemarkTypeEnum.LineString;
                                                foreach (XmlNode child4 in child3)
                                                {
                                                    if (child4.NodeType == XmlNodeType.Element && child4.Name == "coordinates")
                                                    {
                                                        pm.Points = child4.InnerXml.Replace("\n", " ").Replace("\r", "").Trim();
                                                    }
                                                } // LineString
                                            }
                                        } // MultiGeometry
                                        break;
                                    case "LineString":
                                        pm.PlacemarkType = PlacemarkTypeEnum.LineString;
                                        // line; a line break also separates two points
                                        foreach (XmlNode child3 in child2)
                                        {
                                            if (child3.NodeType == XmlNodeType.Element && child3.Name == "coordinates")
                                            {
                                                // Newlines become spaces because KML may put each
                                                // tuple on its own line. This keeps the tuples
                                                // space-separated for the Split(' ') calls later.
                                                pm.Points = child3.InnerXml.Replace("\n", " ").Replace("\r", "").Trim();
                                            }
                                        }
                                        break;
                                    case "Point":
                                        pm.PlacemarkType = PlacemarkTypeEnum.Point;
                                        // point
                                        foreach (XmlNode child3 in child2)
                                        {
                                            if (child3.NodeType == XmlNodeType.Element && child3.Name == "coordinates")
                                            {
                                                // A point has one tuple, so newlines are simply
                                                // dropped.
                                                pm.Points = child3.InnerXml.Replace("\n", "").Replace("\r", "").Trim();
                                            }
                                        }
                                        break;
                                    case "Snippet":
                                        // Snippet and description both set Description, so
                                        // whichever comes later in the placemark wins.
                                        pm.Description = child2.InnerText;
                                        break;
                                    case "description":
                                        pm.Description = child2.InnerText;
                                        break;
                                    case "name":
                                        pm.Name = child2.InnerXml.Replace("\n", "").Replace("\r", "").Trim();
                                        break;
                                }
                            } // child placemark
                            AddPlacemarkIntoList(pm);
                            break;
                        }
                }
            }
        }
        
        /// <summary>
        /// Adds the placemark to the list. If "sort" is true, the placemark is inserted in order of its distance to the sort location.
        /// </summary>
        /// <param name="pm"></param>
        double sortLng = 0, sortLat = 0;
        /// <summary>
        /// Set by LoadDropDownListWithFiles from the user's order choice before decoding starts.
        /// sortLng and sortLat hold the reference point, and that point is kept until another
        /// choice changes it.
        /// </summary>
        bool sort = false;
        /// <summary>
        /// Only the first tuple is used for the distance. For example, Points "13.4,52.5,0
        /// 13.5,52.6,0" gives longitude 13.4 and latitude 52.5. A tuple with fewer than three parts
        /// leaves 0,0. The distance is worked out even when the list is unsorted, because
        /// DistanceText shows it in every label.
        /// </summary>
        private void AddPlacemarkIntoList(Placemark pm)
        {
            double lat = 0, lng = 0, min = 0;
            string[] tmpPoints = pm.Points.Split(' ');
            if (tmpPoints[0].Length > 0)
            {
                string[] tmpLatLon = tmpPoints[0].Split(',');
                if (tmpLatLon.Length >= 3)
                {
                    lng = Double.Parse(tmpLatLon[0], CultureInfo.InvariantCulture);
                    lat = Double.Parse(tmpLatLon[1], CultureInfo.InvariantCulture);
                }
            }

            //placemark's Dis between sorted place
            min = GpsUtils.CalcDistance(lng, lat, sortLng, sortLat);
            
            pm.Distance = min;

            if (sort)
            {
                // The search starts in the middle of the list. BinaryAdd's own comment walks
                // through a worked example.
                BinaryAdd(0, placemarkList.Count - 1, placemarkList.Count / 2, pm);
            }
            else
            {
                placemarkList.Add(pm);
            }
        }

        /// <summary>
        /// Binary algorithm to sort all the elementes's distance. 
        /// </summary>
        /// <param name="min">The Min of Node </param>
        /// <param name="max">The Max of Node</param>
        /// <param name="index">The Median of Node</param>
        /// <param name="pm">get the placemark's distance and compare with the other placemark, and judge to choose which part(left or right) of the array is</param>
        void BinaryAdd(int min, int max, int index, Placemark pm)
        {
            // Inserts pm into placemarkList by Distance, halving the range between min and max
            // around index. Example: with distances 10, 20, 30 and a new 25, the search starts at
            // index 1. 25 is not below 20, so min becomes 1 and index moves up to 2. Because index
            // equals max, 25 is compared with 30 and goes in at 2, giving 10, 20, 25, 30. Equal
            // distances take the not-smaller branch and go after the existing item.
            if (placemarkList.Count == 0)
            {
                // The first placemark goes in directly, since there is nothing to compare against.
                placemarkList.Add(pm);
                return;
            }
            bool isSmaller = pm.Distance < placemarkList[index].Distance;
            if (isSmaller)
            {
                max = index;
                // Example for the smaller branch: with distances 10, 20, 30 and a new 5, index 1
                // gives 5 < 20, so max becomes 1 and index becomes (1-0)/2+0 = 0. Since min equals
                // index, 5 is compared with 10 and inserted at 0.
                index = (index - min) / 2 + min;
                if (index < 0)
                    index = 0;//Avoid array crosses the border
            }
            else
            {
                min = index;
                index = (max - index + 1) / 2 + index;
                if (index > placemarkList.Count - 1)
                    index = placemarkList.Count - 1;//Avoid array crosses the border
            }
            if (min == index || index == max)
            {
                if (pm.Distance < placemarkList[index].Distance)
                    placemarkList.Insert(index, pm);
                else
                    placemarkList.Insert(index + 1, pm);
            }
            else
            {
                BinaryAdd(min, max, index, pm);
            }
        }

        /// <summary>
        /// Builds the label prefix. Below 1 the text is "0 m: ". Below 1000 it rounds to whole
        /// metres, so 250 gives "250 m: ". Below 10000 it shows one decimal in km, so 2500 gives
        /// "2.5 km: ". Above that, whole km are shown, so 25000 gives "25 km: ". CheckSelection
        /// rebuilds this prefix to match the selected text, so both places must keep using the same
        /// format.
        /// </summary>
        private string DistanceText(double distance)
        {
            string ret = "";
            if (distance < 1)
            {
                ret = "0 m: ";
                return ret;
            }
            else if (distance < 1000)
                ret = distance.ToString("### ") + "m: ";
            else if (distance < 10000)
                ret = (distance / 1000).ToString("#.0") + " km: ";
            else if (distance < 100000)
                ret = (distance / 1000).ToString("##") + " km: ";
            else
                ret = (distance / 1000).ToString("####") + " km: ";

            return ret;
        }

        /// <summary>
        /// Shows the current level's placemarks and folders and acts on the choice. It returns true
        /// when a placemark is chosen, or when nothing was listed; the caller then stops. It
        /// returns false for "[Back ..]" and after coming back from a subfolder, and the caller
        /// then opens the file browser again. folderName is the POI type used for import and grows
        /// by one dotted part per folder level.
        /// </summary>
        private bool CheckSelection(string folderName)
        {
            string selectedText = "";

            // The first name is used only to test whether there is anything to list. It is
            // replaced by the dialog's selection.
            if (placemarkList.Count > 0)
            {
                selectedText = placemarkList[0].Name;
            }
            else if (folderList.Count > 0)
            {
                selectedText = folderList[0].Name;
            }

            bool repeated = true;

            int maxSize = 0;
            if (selectedText.Length > 0)
            {
                DropDownListForm dlf = new DropDownListForm();
                GpsPoiManager poiManager = null;

                dlf.Add("[Back ..]", uxArrowBack.Image); // adding data we can use when the user is back from the select.
                maxSize = placemarkList.Count;
                // At most 100 placemarks are listed. Placemarks past the cap are neither shown nor
                // imported as POIs.
                if (maxSize > 100)
                {
                    maxSize = 100;
                }

                dlf.UseProgressBar(maxSize + folderList.Count);
                bool startGpsPoiManager = true;
                int itemCount = 0;
                foreach (Placemark pm in placemarkList)
                {
                    // Names were taken from InnerXml, so entities are still escaped. They are
                    // decoded here before display and before import as POI names. "&amp;" is
                    // replaced last, so "&amp;lt;" becomes "&lt;" rather than "<". The decoded
                    // name is stored on the placemark, so the later label match sees the same
                    // text.
                    pm.Name = pm.Name.Replace("&gt;", ">");
                    pm.Name = pm.Name.Replace("&lt;", "<");
                    pm.Name = pm.Name.Replace("&amp;", "&");
                    pm.Name = pm.Name.Replace("&nbsp;", " ");

                    if (pm.PlacemarkType == PlacemarkTypeEnum.Point)
                    {
                        if (pm.Description != null && pm.Description.Length > 0)
                        {
                            dlf.Add(DistanceText(pm.Distance) + pm.Name, pm.Description);
                        }
                        else
                        {
                            dlf.Add(DistanceText(pm.Distance) + pm.Name, "");
                        }

                        // The import question is asked at most once per call, and only when a
                        // Point placemark is reached. Yes creates poiManager, and No clears
                        // startGpsPoiManager, so either answer prevents asking again.
                        if (null == poiManager)
                        {
                            if (startGpsPoiManager)
                            {

                                YesNoForm ynf = new YesNoForm();
                                ynf.Question = "Add the points to the POI list ? Long POI list will result in more info on map but also slower drawing.";
                                ynf.ShowDialog();
                                if (ynf.Result == DialogResult.Yes)
                                {
                                    poiManager = GpsPoiManager.Instance;
                                    // The existing POI file is read before any points are added,
                                    // and it is written back after the loop. Imported points are
                                    // therefore added to the saved list, not put in its place.
                                    poiManager.Read(GpsInfo.PoiDir, "Poi.poixml");
                                }
                                else
                                {
                                    startGpsPoiManager = false;
                                }
                                ynf = null;
                            }
                        }

                        if (null != poiManager)
                        {
                            string[] tmpPoints = pm.Points.Split(' ');
                            if (tmpPoints[0].Length > 0)
                            {
                                string[] tmpLatLon = tmpPoints[0].Split(',');
                                if (tmpLatLon.Length >= 3)
                                {
                                    double lng = Double.Parse(tmpLatLon[0], CultureInfo.InvariantCulture);
                                    double lat = Double.Parse(tmpLatLon[1], CultureInfo.InvariantCulture);
                                    poiManager.Add(lng, lat, pm.Name, folderName, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        dlf.Add(DistanceText(pm.Distance) + pm.Name, pm.Description);
                    }

                    itemCount++;
                    if (itemCount > maxSize)
                    {
                        break;
                    }
                }
                foreach (Folder fl in folderList)
                {
                    dlf.Add(fl.Name);
                }

                if (null != poiManager)
                {
                    poiManager.Write(GpsInfo.PoiDir, "Poi.poixml");
                    // The new points are stored under folderName, and the map is set to show that
                    // type.
                    poiManager.PoiTypeToDisplayOnMap = folderName;
                }

                Cursor.Current = Cursors.Default;
                dlf.ShowDialog();
                // The wait cursor is turned on again right after the dialog, because the chosen
                // placemark's points are added to the tracker next, or the folder is decoded.
                Cursor.Current = Cursors.WaitCursor;

                selectedText = dlf.SelectedText;
                dlf.Dispose();
                dlf = null;
            }

            Cursor.Current = Cursors.WaitCursor;

            if (selectedText == "[Back ..]")
            {
                repeated = false;
            }
            else
            {
                int itemCount = 0;
                foreach (Placemark pm in placemarkList)
                {
                    // Matching uses the full label, distance prefix included. Every listed
                    // placemark whose label equals the selection adds all its tuples to the
                    // tracker, in order.
                    if (DistanceText(pm.Distance) + pm.Name == selectedText)
                    {
                        string[] tmpPoints = pm.Points.Split(' ');
                        for (int i = 0; i < tmpPoints.Length; i++)
                        {
                            if (tmpPoints[i].Length > 0)
                            {
                                string[] tmpLatLon = tmpPoints[i].Split(',');
                                if (tmpLatLon.Length >= 3)
                                {
                                    double lng = Double.Parse(tmpLatLon[0], CultureInfo.InvariantCulture);
                                    double lat = Double.Parse(tmpLatLon[1], CultureInfo.InvariantCulture);
                                    GpsTracker.Instance.AddGpsPosAlways(lng, lat, false);
                                }
                            }
                        }
                        itemCount++;
                        if (itemCount > maxSize)
                        {
                            break;
                        }
                    }
                }

                // Opening a folder replaces both lists with the folder's own contents. The dotted
                // name path then grows: "KML.trip" plus "Sub" gives "KML.trip.Sub". A name ending
                // in "." gets no extra dot.
                foreach (Folder fl in folderList)
                {
                    if (fl.Name == selectedText)
                    {
                        folderList.Clear();
                        placemarkList.Clear();
                        KmlDecodeFolder(fl.FolderElement);
                        string subFolderName = fl.Name.TrimStart('[').TrimEnd(']');

                        if (folderName.EndsWith("."))
                        {
                            folderName = folderName + subFolderName;
                        }
                        else
                        {
                            folderName = folderName + "." + subFolderName;
                        }

                        // A placemark chosen inside the subfolder ends the whole selection, and
                        // repeated stays true.
                        if (CheckSelection(folderName))
                        {
                            break;
                        }
                        else
                        {
                            if (folderList.Count == 0)
                            {
                                repeated = false;
                                break;
                            }
                            else
                            {
                                // folderList now holds the opened folder's own folders, so the
                                // walk over it ends here too.
                                repeated = false;
                                break;
                            }
                        }
                    }
                }
            }

            Cursor.Current = Cursors.Default;

            return repeated;
        }

        /// <summary>
        /// Returns true to end the caller's loop: when the browser is cancelled, or when a KML
        /// selection finished with a placemark. It returns false after a .track load, after a parse
        /// error, or after "[Back ..]", and the caller then opens the browser again. Both the
        /// tracker and the placemarks are cleared only once a file has actually been chosen.
        /// </summary>
        private bool LoadDropDownListWithFiles()
        {
            bool userCancel = false;
            string[] ext = new string[] { ".track", ".kml" };  
            string fileName = GetFile(lastDir, ext);

            if (fileName.Length > 0)
            {
                Cursor.Current = Cursors.WaitCursor;

                GpsTracker.Instance.Clear();
                placemarkList.Clear();
                if (fileName.ToLower().EndsWith(".kml"))
                {
                    Cursor.Current = Cursors.Default;
                    DropDownListForm dlf = new DropDownListForm();
                    dlf.Add("Sort near current location");
                    dlf.Add("Sort near home");
                    dlf.Add("Unsorted");
                    dlf.ShowDialog();
                    string order = dlf.SelectedText;
                    dlf.Dispose();
                    dlf = null;
                    // Any other selection text leaves sort and the reference point as the previous
                    // load set them.
                    switch (order)
                    {
                        case "Sort near home":
                            sort = true;
                            sortLng = GpsMapLoader.Instance.HomeLongitude;
                            sortLat = GpsMapLoader.Instance.HomeLatitude;
                            break;
                        case "Sort near current location":
                            sort = true;
                            sortLng = GpsMapLoader.Instance.Longitude;
                            sortLat = GpsMapLoader.Instance.Latitude;
                            break;
                        case "Unsorted":
                            sort = false;
                            break;
                    }

                    XmlDocument doc = new XmlDocument();
                    // With no resolver, XmlDocument does not fetch external DTDs or entities while
                    // loading.
                    doc.XmlResolver = null;
                    try
                    {
                        doc.Load(fileName);
                        XmlNode docElem = doc.DocumentElement;

                        // KML files usually wrap their content in a Document element. If one is
                        // present it becomes the decoding root; if not, the file's root element is
                        // used.
                        foreach (XmlNode child in docElem)
                        {
                            if (child.NodeType == XmlNodeType.Element && child.Name == "Document")
                            {
                                docElem = child;
                                break;
                            }
                        }

                        folderList.Clear();
                        placemarkList.Clear();

                        KmlDecodeFolder((XmlElement)docElem);

                        string fileNameTrack = Path.GetFileName(fileName);
                        // The last four characters are dropped, which removes ".kml", so
                        // "trip.kml" becomes "KML.trip". A Document name is then added with no
                        // separator.
                        string folderName = "KML." + fileNameTrack.Substring(0, fileNameTrack.Length - 4);

                        foreach (XmlNode child in docElem)
                        {
                            if (child.NodeType == XmlNodeType.Element && child.Name == "name")
                            {
                                folderName = folderName + child.InnerXml.Replace("\n", "").Replace("\r", "").Trim();
                            }
                        }

                        // The top-level Folder elements, already listed as folders by the first
                        // decode, are decoded again here. Their placemarks and subfolders then
                        // appear at the first level of the list as well.
                        foreach (XmlNode child in docElem)
                        {
                            if (child.NodeType == XmlNodeType.Element && child.Name == "Folder")
                            {
                                KmlDecodeFolder((XmlElement)child);
                            }
                        }

                        // Placemarks were decoded with Distance already set, so the list order and
                        // the labels match the chosen sort.
                        userCancel = CheckSelection(folderName);
                        GpsTracker.Instance.RecalcTrackLength();
                    }
                    catch (Exception exce)
                    {
                        MessageBox.Show(exce.Message);
                    }
                    doc = null;
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // Non-KML files are read in the .track format written by the save handler.
                    // Every element under the root must carry lat and lon attributes in invariant
                    // culture; a file that does not is reported, as a KML parse error is.
                    try
                    {
                        doc.Load(fileName);
                        XmlNode docElem = doc.DocumentElement;

                        for (int i = 0; i < docElem.ChildNodes.Count; i++)
                        {
                            XmlNode node = docElem.ChildNodes[i];
                            // Comments and other non-element nodes carry no point.
                            if (node.NodeType != XmlNodeType.Element)
                            {
                                continue;
                            }

                            double lat = Double.Parse(node.Attributes.GetNamedItem("lat").Value.ToString(), CultureInfo.InvariantCulture);
                            double lon = Double.Parse(node.Attributes.GetNamedItem("lon").Value.ToString(), CultureInfo.InvariantCulture);

                            // Longitude is passed first, as it is for the KML points, to match
                            // AddGpsPosAlways' argument order.
                            GpsTracker.Instance.AddGpsPosAlways(lon, lat, false);
                        }
                    }
                    catch (Exception exce)
                    {
                        MessageBox.Show(exce.Message);
                    }
                    doc = null;
                }
                GpsTracker.Instance.RecalcTrackLength();
            }
            else
            {
                userCancel = true;
            }

            return userCancel;
        }

        /// <summary>
        /// Calls the loader until it returns true, so "[Back ..]", a parse error or a finished
        /// .track load each reopens the file browser. The map is then placed using the tracker's
        /// first point.
        /// </summary>
        private void uxLoadTrackPictureBox_Click(object sender, EventArgs e)
        {
            bool done = false;

            while (!done)
            {
                done = LoadDropDownListWithFiles();
            }
            Cursor.Current = Cursors.Default;
            GpsManager.GpsInfoBase p = GpsTracker.Instance[0];
            // No point, or a point at exactly 0,0, shows the map without moving it. A track with
            // length shows the map at the first point with extra arguments 8 and 0. A single point
            // shows the map at that point only.
            if (p == null || (p.Latitude == 0.0 && p.Longitude == 0.0)) // no position or track with no positions
            {
                GpsInfo.Instance.ShowMapPanel(true);
            }
            else if (GpsTracker.Instance.TrackLength > 0.0) // many points
            {
                GpsInfo.Instance.ShowMapPanel(true, p.Latitude, p.Longitude, 8, 0);
            }
            else // only start point
            {
                GpsInfo.Instance.ShowMapPanel(true, p.Latitude, p.Longitude);
            }
            Close();
            GC.Collect();
        }

        /// <summary>
        /// When network use is off, the two network images keep their designer visibility until
        /// GotFocus syncs them.
        /// </summary>
        private void GpsMenu_Load(object sender, EventArgs e)
        {
            if (GpsMapFileManager.Instance.UseNetwork)
            {
                uxEnableNetwork.Visible = GpsMapFileManager.Instance.UseNetwork;
                uxDisableNetwork.Visible = !uxEnableNetwork.Visible;
            }                
        }

        /// <summary>
        /// The visible image shows the current state, and a click switches to the other one.
        /// uxEnableNetwork is shown while network use is on, so clicking it turns network use off,
        /// and uxDisableNetwork does the reverse.
        /// </summary>
        private void uxEnableNetwork_Click(object sender, EventArgs e)
        {
            uxDisableNetwork.Visible = true;
            uxEnableNetwork.Visible = false;
            GpsMapFileManager.Instance.UseNetwork = false;
            GC.Collect();
        }

        private void uxDisableNetwork_Click(object sender, EventArgs e)
        {
            uxEnableNetwork.Visible = true;
            uxDisableNetwork.Visible = false;
            GpsMapFileManager.Instance.UseNetwork = true;
            GC.Collect();
        }

        private void uxMoreButton_Click(object sender, EventArgs e)
        {
        }
		/// <summary>
		/// Opens the shared FindAndRoutingMenu modally, owned by this form, then acts on its
		/// Action. Both load requests set their flag before closing, so the flag is already set
		/// once the menu has closed. NoAction leaves the menu open.
		/// </summary>
		private void uxMoreButton_Click_1(object sender, EventArgs e)
		{
			FindAndRoutingMenu lm = FindAndRoutingMenu.Instance;
			lm.Owner = this;

			lm.ShowDialog();
			switch (lm.Action)
			{
				case FindAndRoutingMenu.ActionEnum.GotoPosition:
					this.Close();
					break;
                case FindAndRoutingMenu.ActionEnum.Route:
                    this.Close();
                    break;
                case FindAndRoutingMenu.ActionEnum.LoadMapRequest:
					loadMapRequest = true;
					this.Close();
					break;
				case FindAndRoutingMenu.ActionEnum.FullReloadMapRequest:
					fullReLoadMapRequest = true;
					this.Close();
					break;
				case FindAndRoutingMenu.ActionEnum.NoAction:
					break;
			}
		}

        /// <summary>
        /// Press feedback: the button grows by 3 pixels on each side when the mouse goes down, and
        /// DecreasePictureBox takes back exactly that on mouse up. The two must stay paired, or a
        /// button keeps its changed size and position.
        /// </summary>
        private void IncreasePictureBox(object sender, MouseEventArgs e)
        {
            PictureBox pic = (PictureBox)sender;
            pic.Left = pic.Left - 3;
            pic.Top = pic.Top - 3;
            pic.Width = pic.Width + 6;
            pic.Height = pic.Height + 6;
        }

        private void DecreasePictureBox(object sender, MouseEventArgs e)
        {
            PictureBox pic = (PictureBox)sender;
            pic.Left = pic.Left + 3;
            pic.Top = pic.Top + 3;
            pic.Width = pic.Width - 6;
            pic.Height = pic.Height - 6;
        }

        /// <summary>
        /// A new routing-service dialog is created and shown modally on each click. The reference
        /// is then dropped before a collection is forced.
        /// </summary>
        private void uxRouteTypeAndRoutingProvider_Click(object sender, EventArgs e)
        {
            RoutingServiceAndTravelType rsatt = new RoutingServiceAndTravelType();
            rsatt.ShowDialog();
            rsatt = null;
            GC.Collect();
        }

        /// <summary>
        /// The form drops to Normal when another window takes focus and returns to Maximized when
        /// it is active again.
        /// </summary>
        private void GpsMenu_Deactivate(object sender, EventArgs e)
        {
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
        }

        private void GpsMenu_Activated(object sender, EventArgs e)
        {
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        }

        /// <summary>
        /// Scaling is applied again on every resize, including the resizes caused by the window
        /// state changes above.
        /// </summary>
        private void GpsMenu_Resize(object sender, EventArgs e)
        {
            PhoneScreenResolution.Instance.ApplyScaling(this);
        }   
    }
}
