/*
 * Serves map tiles to the map display and builds the files they come from. The build path writes
 * tile images back to back into a map file. It also turns an XML index of lon columns and lat rows
 * into a binary index with a fixed stride. The read path looks for a tile first in a RAM cache of
 * three parallel lists, then in the local map files through that binary index, and last through
 * GoogleMaps, which may answer from its storage cache or from the network. ReadImage wraps this
 * lookup with a fallback over map types, and a cacher thread fills the RAM cache around a tile
 * with its own file reader and searcher; the cache lists are shared under a lock on
 * pictureNameCache, and map file reads lock the manager itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using TalbeTo.GMapCF;
using TalbeTo.Utils;
using System.Threading;


namespace TalbeTo.GpsAssembly
{
    public partial class GpsMapFileManager
    {
        /// <summary>
        /// Backing delegate for NetworkTimeout. It gets the running failure count, and null as the
        /// exception when a download just returned no image.
        /// </summary>
        private networkTimeoutDelegate networkTimeout;
        /// <summary>
        /// Backing delegate for NotifyProgress. CreateBinaryIndexIfNotExists calls it directly, so
        /// it needs a subscriber while that method runs.
        /// </summary>
        private ProgressDelegate notifyProgress;

        public delegate void ProgressDelegate(object sender, int progress);

        public delegate void networkTimeoutDelegate(object sender, int timeoutCount, WebException ex);

        /// <summary>
        /// Steps of the hand-written XML walk in CreateBinaryIndexIfNotExists: find the Index
        /// element, then alternate between a lon column and its lat rows.
        /// </summary>
        private enum ReadImageState
        {
            FindIndex = 0,
            FindLon = 1,
            FindLat = 2
        }

        /// <summary>
        /// Tile-number range of one binary index, cached per index file by
        /// PictureSearcherBase.Contains; a tile outside the range is not looked up in that file.
        /// </summary>
        internal class MapFileBounds
        {
            public int minXName;
            public int minYName;
            public int maxXName;
            public int maxYName;
        }

        public event networkTimeoutDelegate NetworkTimeout
        {
            // Synchronized locks on the manager instance, the same object that ReadImageForCacher
            // and the map file reads lock, so subscribing can wait until a tile read finishes.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                networkTimeout = (networkTimeoutDelegate)System.Delegate.Combine(networkTimeout, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                networkTimeout = (networkTimeoutDelegate)System.Delegate.Remove(networkTimeout, value);
            }
        }

        public event ProgressDelegate NotifyProgress
        {
            // Same instance-level locking as NetworkTimeout, so subscribing can also wait behind a
            // tile read.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                notifyProgress = (ProgressDelegate)System.Delegate.Combine(notifyProgress, value);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                notifyProgress = (ProgressDelegate)System.Delegate.Remove(notifyProgress, value);
            }
        }

        /// <summary>
        /// Writer for the map file being built. CreateMapFile opens it, AddImage appends to it and
        /// CloseCreatedMapFile closes it, in that order.
        /// </summary>
        private BinaryWriter mapFileToCreate;
        /// <summary>
        /// Reader on the map file that OpenMapFileForReading opened for the drawing path; it is
        /// closed after each tile lookup.
        /// </summary>
        private BinaryReader mapFileToRead;


        /// <summary>
        /// Separate reader for the cacher thread, so its seeks do not move the drawing path's
        /// stream position.
        /// </summary>
        private BinaryReader mapFileToReadForCacher;
        private GoogleMaps googleMapManager;
        private bool useNetwork = false;
        /// <summary>
        /// Count of consecutive network failures passed to NetworkTimeout; it is reset only while
        /// network use is off.
        /// </summary>
        private int netWorkFailureCnt = 0;


        /// <summary>
        /// Index and map file of the last open in OpenMapFileForReading; CacheImagesThread opens
        /// its own reader and searcher from these names.
        /// </summary>
        public string latestBinaryMapIndexerFileName;
        public string latestMapFileNameToOpen;
        /// <summary>
        /// Byte position in the map file where the next added image will start.
        /// </summary>
        private int offset;

        PictureSearcherBase pictureSearcher;
        PictureSearcherBase pictureSearcherForCacher;

        /// <summary>
        /// Created lazily by Instance on first access.
        /// </summary>
        static private GpsMapFileManager instance;

        CacheImagesThreadArgs preCacherThreadArgs;
        Thread preCacherThread;
        private bool cacheThreadRunning;

        /// <summary>
        /// Storage-cache folder taken from GpsMapLoader and handed to GoogleMaps in the
        /// constructor.
        /// </summary>
        private string cachePath = @"";

        /// <summary>
        /// Position and zoom that ReadImageForMapType records after each lookup; zoomLevelUpdate is
        /// set true whenever a tile was found.
        /// </summary>
        private double longitude;
        private double latitude;
        private int zoomLevel;
        private bool zoomLevelUpdate;
        private GMapType mapType = GMapType.GMT_NORMAL;
        /// <summary>
        /// Guards the one-time start of the zoom-level worker thread.
        /// </summary>
        private bool zoomLevelCacherThreadStarted = false;
        private bool voiceOn = true;

        // The drawing path and the cacher thread both use these three lists, each time under a
        // lock of pictureNameCache.
        private ArrayList pictureCache = new ArrayList();
        private ArrayList pictureNameCache = new ArrayList();
        private ArrayList usedMapFileNameCache = new ArrayList();

        /// <summary>
        /// Map file that last supplied a tile in the full scan; ReadImageForMapType tries it first.
        /// -1 means none yet.
        /// </summary>
        private int mapIndexLastUsed = -1;
        /// <summary>
        /// Soft cap on RAM cache entries. Eviction runs before each add, so the lists can reach one
        /// more entry than this value.
        /// </summary>
        private int maxImagesInCache = 250;

        /// <summary>
        /// Map type that last rescued a lookup in ReadImage's fallback loop; it is tried second on
        /// the next call.
        /// </summary>
        GMapType lastUsedMt = GMapType.GMT_HYBRID2;

        /// <summary>
        /// GpsMapLoader.Instance must be usable before the first Instance access, since its cache
        /// path is copied into GoogleMaps here.
        /// </summary>
        private GpsMapFileManager()
        {
            googleMapManager = new GoogleMaps();
            googleMapManager.ParallelDownload = true;
            cachePath = GpsMapLoader.Instance.CachePath;
            googleMapManager.Cache.CacheLocation = cachePath;
        }

        public bool ParallelDownload
        {
            get
            {
                return googleMapManager.ParallelDownload;
            }
            set
            {
                googleMapManager.ParallelDownload = value;
            }
        }

        public bool VoiceOn
        {
            get
            {
                return voiceOn;
            }
            set
            {
                voiceOn = value;
            }
        }



        public GMapType MapType
        {
            get
            {
                return mapType;
            }
            set
            {
                mapType = value;
            }
        }

        /// <summary>
        /// Creates the manager on first use; later calls return the same object.
        /// </summary>
        public static GpsMapFileManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GpsMapFileManager();
                }
                return instance;
            }
        }

        public GoogleMaps GoogleMapManager
        {
            get
            {
                return googleMapManager;
            }
        }

        /// <summary>
        /// Starts a new map file, overwriting any existing one, and resets the write offset to
        /// zero. Errors appear in a message box and return false.
        /// </summary>
        public bool CreateMapFile(string mapFileNameToCreate)
        {
            bool ok = false;
            try
            {
                mapFileToCreate = new BinaryWriter(File.Create(mapFileNameToCreate));
                if (mapFileToCreate != null)
                {
                    ok = true;
                }
                else
                {
                    MessageBox.Show("Unknown reason", "Error in GpsMapFileManager.CreateMapFile");
                }
                offset = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error in GpsMapFileManager.CreateMapFile");
            }
            return ok;
        }

        /// <summary>
        /// Appends one image file to the map file opened by CreateMapFile and returns where it
        /// landed. At most 1048576 bytes are read, so only the first MiB of a larger image is
        /// stored. Example: after images of 3000 and 5000 bytes, the next one gets offset 8000. Any
        /// failure, including no open map file, returns false with offset and length 0.
        /// </summary>
        public bool AddImage(string imageFileNameToAdd, out int offset, out int length)
        {
            bool ok = false;

            offset = 0;
            length = 0;

            try
            {
                BinaryReader imageFileToRead = new BinaryReader(File.OpenRead(imageFileNameToAdd));
                if (imageFileToRead != null)
                {
                    byte[] mapImage = imageFileToRead.ReadBytes(1048576);
                    offset = this.offset;
                    length = mapImage.Length;
                    mapFileToCreate.Write(mapImage);
                    // The running offset moves past this image so the next one starts right after
                    // it.
                    this.offset += length;
                    ok = true;
                }
            }
            catch
            {
            }
            return ok;
        }

        /// <summary>
        /// Closes the writer from CreateMapFile; call it after the last AddImage.
        /// </summary>
        public bool CloseCreatedMapFile()
        {
            bool ok = false;
            try
            {
                mapFileToCreate.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error in GpsMapFileManager.CloseCreatedMapFile");
            }
            return ok;
        }

        /// <summary>
        /// Converts the XML index into the binary index in two passes and overwrites
        /// binaryMapIndexerFileName on each call. Layout: a uint column count and a uint
        /// rows-per-column, then for each column an int x name followed by that many 12-byte row
        /// records of int y name, uint offset and uint length. Short columns are padded so every
        /// column has the same size, and the searchers rely on that to jump by fixed strides.
        /// </summary>
        public void CreateBinaryIndexIfNotExists(string mapIndexerFileName, string binaryMapIndexerFileName)
        {
            uint count = 0;
            uint rowCountMax = 0;
            uint rowCount = 0;

            bool error = false;

            ///Calculate count of "lon" and "lat" so that we can start writing to binary index file
            ///
            try
            {
                // The first pass only sizes the header: count tallies lon hits, and rowCountMax
                // keeps the longest lat run found under one lon.
                bool ende = false;
                if (mapIndexerFileName != null)
                {
                    using (XmlReader reader = XmlReader.Create(mapIndexerFileName))
                    {
                        ReadImageState state = ReadImageState.FindIndex;
                        while (!ende)
                        {
                            switch (state)
                            {
                                case ReadImageState.FindIndex:
                                    try
                                    {
                                        reader.Read();
                                    }
                                    catch
                                    {
                                        ende = true;
                                        error = true;
                                    }
                                    // Reads node by node until the Index element, then steps
                                    // inside it.
                                    if (reader.Name.Equals("Index"))
                                    {
                                        reader.ReadStartElement("Index");
                                        state = ReadImageState.FindLon;
                                        reader.Read();
                                    }
                                    break;
                                case ReadImageState.FindLon:
                                    if (reader.Name.Equals("lon"))
                                    {
                                        count++;

                                        // Two reads move from the lon node toward its first child;
                                        // if they land on a lon node again, two more reads pass
                                        // it.
                                        reader.Read();
                                        reader.Read();
                                        if (reader.Name.Equals("lon"))
                                        {
                                            reader.Read();
                                            reader.Read();
                                        }
                                        if (reader.Name.Equals("lat"))
                                        {
                                            state = ReadImageState.FindLat;
                                        }
                                        rowCount = 0;
                                    }
                                    else
                                    {
                                        ende = true;
                                    }
                                    break;
                                case ReadImageState.FindLat:
                                    if (reader.Name.Equals("lat"))
                                    {
                                        rowCount++;

                                        // ReadToNextSibling moves to the next lat in the same lon;
                                        // when none is left, the walk goes back to looking for a
                                        // lon.
                                        if (!reader.ReadToNextSibling("lat"))
                                        {
                                            state = ReadImageState.FindLon;
                                        }

                                        if (rowCount > rowCountMax)
                                        {
                                            rowCountMax = rowCount;
                                        }
                                    }
                                    else if (reader.Name.Equals("Index"))
                                    {
                                        ende = true;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Closing tag Index expected", "binary index creation failure sequence 1");
                                    }
                                    break;

                            }
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "binary index creation failure sequence 1");
                error = true;
            }

            ///closed calculate lon and lat
            
            if (error)
            {
                // A failed first pass still leaves a well-formed empty index, a header of zero
                // columns and zero rows, which Find rejects through its count check.
                BinaryWriter writer = new BinaryWriter(File.Create(binaryMapIndexerFileName));
                count = 0;
                rowCountMax = 0;
                writer.Write(count);
                writer.Write(rowCountMax);
                writer.Close();
                return;
            }

            // The second pass writes the header from the first pass, then the records in XML
            // order.
            BinaryWriter binWriter = new BinaryWriter(File.Create(binaryMapIndexerFileName));

            binWriter.Write(count);
            binWriter.Write(rowCountMax);

            rowCount = 0;
            uint cntr = 0;

            string imageOffset = "";
            string imageLength = "";

            bool ende2 = false;

            error = false;

            string xName = "";
            string yName = "";

            try
            {
                if (mapIndexerFileName != null)
                {
                    using (XmlReader reader = XmlReader.Create(mapIndexerFileName))
                    {
                        ReadImageState state = ReadImageState.FindIndex;
                        while (!ende2)
                        {
                            switch (state)
                            {
                                case ReadImageState.FindIndex:
                                    reader.Read();
                                    if (reader.Name.Equals("Index"))
                                    {
                                        reader.ReadStartElement("Index");
                                        state = ReadImageState.FindLon;
                                        reader.Read();
                                    }
                                    break;
                                case ReadImageState.FindLon:
                                    if (reader.Name.Equals("lon"))
                                    {
                                        rowCount = 0;

                                        // The x name comes from the lon's name attribute but is
                                        // written only once the walk reaches a lat, so each column
                                        // record sits right before its rows.
                                        reader.MoveToAttribute("name");
                                        reader.ReadAttributeValue();
                                        xName = reader.Value;
                                        reader.Read();
                                        reader.Read();
                                        if (reader.Name.Equals("lon"))
                                        {
                                            reader.MoveToAttribute("name");
                                            reader.ReadAttributeValue();
                                            xName = reader.Value;
                                            reader.Read();
                                            reader.Read();
                                        }
                                        if (reader.Name.Equals("Index"))
                                        {
                                            ende2 = true;
                                        }
                                        else if (reader.Name.Equals("lat"))
                                        {
                                            binWriter.Write(int.Parse(xName));
                                            state = ReadImageState.FindLat;
                                        }
                                        // notifyProgress is invoked without a null check, so NotifyProgress
                                        // needs a subscriber before this runs; otherwise the
                                        // exception ends the pass and leaves the file truncated.
                                        // Progress is 100*cntr/count, e.g. column 5 of 20 reports
                                        // 25.
                                        notifyProgress(this, (int)((100 * cntr) / count));
                                        cntr++;
                                    }
                                    else
                                    {
                                        ende2 = true;
                                    }
                                    break;
                                case ReadImageState.FindLat:
                                    if (reader.Name.Equals("lat"))
                                    {
                                        rowCount++;

                                        // Attributes n, o and l hold the row's y name, image
                                        // offset and image length. int.Parse and uint.Parse throw
                                        // on bad text, which ends the pass through the catch
                                        // below.
                                        reader.MoveToAttribute("n");
                                        reader.ReadAttributeValue();
                                        yName = reader.Value;
                                        reader.MoveToAttribute("o");
                                        reader.ReadAttributeValue();
                                        imageOffset = reader.Value;
                                        reader.MoveToAttribute("l");
                                        reader.ReadAttributeValue();
                                        imageLength = reader.Value;
                                        binWriter.Write(int.Parse(yName));
                                        binWriter.Write(uint.Parse(imageOffset));
                                        binWriter.Write(uint.Parse(imageLength));
                                        //read next sibling
                                        if (!reader.ReadToNextSibling("lat"))
                                        {
                                            state = ReadImageState.FindLon;

                                            // Pads the finished column up to rowCountMax. Example:
                                            // with rowCountMax 3 and 2 lats written, one record of
                                            // -1, 0, 0 is added, so the column takes 4 + 3*12 = 40
                                            // bytes like the others.
                                            if (rowCount != rowCountMax)
                                            {
                                                for (int i = 0; i < (rowCountMax - rowCount); i++)
                                                {
                                                    binWriter.Write(int.Parse("-1"));
                                                    binWriter.Write(uint.Parse("0"));
                                                    binWriter.Write(uint.Parse("0"));
                                                }
                                            }
                                        }
                                    }
                                    else if (reader.Name.Equals("Index"))
                                    {
                                        ende2 = true;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Closing tag Index expected", "binary index creation failure sequence 2");
                                    }
                                    break;

                            }
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "binary index creation failure sequence 2");
            }
            // Runs after both outcomes, so the writer is closed even when the second pass stopped
            // on an exception.
            binWriter.Close();

        }

        public bool UseNetwork
        {
            get
            {
                return useNetwork;
            }
            set
            {
                useNetwork = value;
            }
        }


        /// <summary>
        /// Opens a map file and its binary index for the drawing path and returns true only when
        /// both exist. If the map file opens but the index is missing, the latest names are still
        /// recorded and pictureSearcher stays null. An exception clears the names and the searcher.
        /// </summary>
        private bool OpenMapFileForReading(string mapFileNameToOpen, string binaryMapIndexerFileName)
        {
            bool ok = false;
            try
            {
                if (File.Exists(mapFileNameToOpen))
                {
                    mapFileToRead = new BinaryReader(File.OpenRead(mapFileNameToOpen));
                    if (mapFileToRead != null)
                    {
                        latestBinaryMapIndexerFileName = binaryMapIndexerFileName;
                        latestMapFileNameToOpen = mapFileNameToOpen;
                        if (File.Exists(binaryMapIndexerFileName))
                        {
                            pictureSearcher = new PictureSearcherFromBinIndex(binaryMapIndexerFileName);
                            ok = true;
                        }
                        else
                        {
                            pictureSearcher = null;
                        }
                    }
                    else
                    {
                        latestBinaryMapIndexerFileName = null;
                        latestMapFileNameToOpen = null;
                        pictureSearcher = null;
                    }
                }
            }
            catch
            {
                latestBinaryMapIndexerFileName = null;
                latestMapFileNameToOpen = null;
                pictureSearcher = null;
            }
            return ok;

        }


        /// <summary>
        /// Closes and forgets the drawing path's map reader; when no reader is open it does
        /// nothing.
        /// </summary>
        private bool CloseOpenedMapFileForReading()
        {
            bool ok = false;
            try
            {
                if (mapFileToRead != null)
                {
                    mapFileToRead.Close();
                    mapFileToRead = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error in GpsMapFileManager.OpenMapFile");
            }
            return ok;
        }

        /// <summary>
        /// Gates the cacher loop: while false, CacheImagesThread walks its tile range without
        /// reading anything.
        /// </summary>
        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Cache keys join type, x, y and zoom with underscores, using the enum's name, so the same
        /// tile in two map types makes two entries. The lock is reentrant, so callers that already
        /// hold it can call this.
        /// </summary>
        private bool IsInCache(GMapType type, string xName, string yName, int zoom)
        {
            lock (pictureNameCache)
            {
                return pictureNameCache.Contains(type + "_" + xName + "_" + yName + "_" + zoom);
            }
        }


        /// <summary>
        /// Stores image bytes the caller already has, labelled as coming from RAM. The check and
        /// the add happen under one lock, so this overload adds nothing when the key is present;
        /// eviction still runs when the image is null.
        /// </summary>
        public void CacheImage(byte[] image, GMapType type, string xName, string yName, int zoom)
        {
            lock (pictureNameCache)
            {
                if (!IsInCache(type, xName, yName, zoom))
                {
                    DeleteFromCacheChecker();
                    if (image != null)
                    {
                        pictureNameCache.Add(type + "_" + xName + "_" + yName + "_" + zoom);
                        pictureCache.Add(image);
                        usedMapFileNameCache.Add("CacheRam");
                    }
                }
            }
        }

        /// <summary>
        /// Trims the cache first-in, first-out. Callers must hold the pictureNameCache lock,
        /// because the three lists share indexes and must change together.
        /// </summary>
        private void DeleteFromCacheChecker()
        {
            MemoryStatus memStat = new MemoryStatus();
            bool ok = MemoryStatus.GlobalMemoryStatusWinCE(memStat);
            // Below 10*1024*1024*2 = 20971520 bytes of available physical memory, up to three of
            // the oldest entries are dropped and a collection is forced. Separately, one oldest
            // entry is dropped once the count exceeds maxImagesInCache.
            if (ok && memStat.ullAvailPhys < 10 * 1024 * 1024 * 2)
            {
                for (int i = 0; (i < 3) && (pictureNameCache.Count > 0); i++)
                {
                    pictureNameCache.RemoveAt(0);
                    pictureCache.RemoveAt(0);
                    usedMapFileNameCache.RemoveAt(0);
                    memStat = new MemoryStatus();
                    MemoryStatus.GlobalMemoryStatusWinCE(memStat);
                }
                GC.Collect();
            }
            if (pictureNameCache.Count > maxImagesInCache)
            {
                pictureNameCache.RemoveAt(0);
                pictureCache.RemoveAt(0);
                usedMapFileNameCache.RemoveAt(0);
            }
        }

        /// <summary>
        /// Loads a tile for the cacher thread and caches it. The read runs outside the lock, so
        /// drawing can keep using the cache while disk or network is slow.
        /// </summary>
        public void CacheImage(GMapType type, string xName, string yName, int zoom)
        {
            if (!IsInCache(type, xName, yName, zoom))
            {
                lock (pictureNameCache)
                {
                    DeleteFromCacheChecker();
                }
                string usedMapFileName;
                byte[] image = ReadImageForCacher(type, xName, yName, zoom, out usedMapFileName);
                if (image != null)
                {
                    lock (pictureNameCache)
                    {
                        pictureNameCache.Add(type + "_" + xName + "_" + yName + "_" + zoom);
                        pictureCache.Add(image);
                        usedMapFileNameCache.Add(usedMapFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a tile by its key and returns its bytes and source label, or null with Unknown.
        /// The array returned is the one held in the cache.
        /// </summary>
        public byte[] FindImageInCache(GMapType type, string xName, string yName, int zoom, out string usedMapFileName)
        {
            usedMapFileName = "Unknown";
            byte[] image = null;
            lock (pictureNameCache)
            {
                int idx = pictureNameCache.IndexOf(type + "_" + xName + "_" + yName + "_" + zoom);
                if (idx >= 0)
                {
                    image = (byte[])pictureCache[idx];
                    usedMapFileName = (string)usedMapFileNameCache[idx];
                }
            }
            return image;
        }

        /// <summary>
        /// Centre tile and map type for one cacher run. The string names are parsed in the
        /// constructor, so non-numeric names throw here.
        /// </summary>
        public class CacheImagesThreadArgs
        {
            int xName = -1;
            int yName = -1;
            int zoom = -1;
            GMapType type = GMapType.GMT_NORMAL;

            public CacheImagesThreadArgs(GMapType type, string xName, string yName, int zoom)
            {
                this.xName = int.Parse(xName);
                this.yName = int.Parse(yName);
                this.zoom = zoom;
                this.type = type;
            }

            public GMapType MapType
            {
                get
                {
                    return type;
                }
            }
            public int XName
            {
                get
                {
                    return xName;
                }
            }
            public int YName
            {
                get
                {
                    return yName;
                }
            }
            public int Zoom
            {
                get
                {
                    return zoom;
                }
            }
        }

        /// <summary>
        /// Thread body that fills the RAM cache around preCacherThreadArgs, which must be set
        /// before the thread starts. It opens its own reader and searcher from the latest opened
        /// file names, then visits x-3..x+3 by y-5..y+5, which is 7 by 11 = 77 tiles, pausing 100
        /// ms after each one while Enabled. An exception ends the run after a one-second pause;
        /// both endings clear cacheThreadRunning.
        /// </summary>
        public void CacheImagesThread()
        {
            try
            {
                if ((latestMapFileNameToOpen != null) && (latestBinaryMapIndexerFileName != null))
                {
                    if (File.Exists(latestMapFileNameToOpen) && File.Exists(latestBinaryMapIndexerFileName))
                    {
                        mapFileToReadForCacher = new BinaryReader(File.OpenRead(latestMapFileNameToOpen));
                        pictureSearcherForCacher = new PictureSearcherFromBinIndex(latestBinaryMapIndexerFileName);
                    }
                    else
                    {
                        mapFileToReadForCacher = null;
                        pictureSearcherForCacher = null;
                    }
                }
                int xName = preCacherThreadArgs.XName;
                int yName = preCacherThreadArgs.YName;
                int zoom = preCacherThreadArgs.Zoom;
                GMapType mt = preCacherThreadArgs.MapType;

                for (int i = xName - 3; i <= xName + 3; i++)
                {
                    for (int j = yName - 5; j <= yName + 5; j++)
                    {
                        if (Enabled)
                        {
                            CacheImage(mt, i.ToString(), j.ToString(), zoom);
                            Thread.Sleep(100);
                        }
                    }
                }
                mapFileToReadForCacher.Close();
                cacheThreadRunning = false;
            }
            catch
            {
                Thread.Sleep(1000);
                cacheThreadRunning = false;
            }
        }

        /// <summary>
        /// Fetches a tile through GoogleMaps, which reports whether it came from its storage cache.
        /// The zoom passed on is 17 - zoom, so 3 becomes 14. With network use on, a null tile or a
        /// WebException with a non-success status raises the failure count and calls
        /// NetworkTimeout.
        /// </summary>
        public Bitmap ReadImageFromGoogleNow(GMapType type, string xName, string yName, int zoom, out bool foundInCache, out byte[] imageData)
        {
            Bitmap bmp = null;
            foundInCache = false;
            imageData = null;

            try
            {
                Point p = new Point(int.Parse(xName), int.Parse(yName));
                bmp = Instance.GoogleMapManager.DownloadTile(p, type, 17 - zoom, "us", useNetwork, out foundInCache, out imageData);
                if (useNetwork && (bmp == null))
                {
                    netWorkFailureCnt++;
                    if (networkTimeout != null) networkTimeout(this, netWorkFailureCnt, null);
                }
            }

            catch (Exception ex)
            {
                // Only an exception whose type is exactly WebException is counted; subclasses and
                // other errors just give a null bitmap.
                if (ex.GetType() == typeof(System.Net.WebException))
                {
                    if (((WebException)ex).Status != WebExceptionStatus.Success)
                    {
                        if (useNetwork)
                        {
                            netWorkFailureCnt++;
                            if (networkTimeout != null) networkTimeout(this, netWorkFailureCnt, (WebException)ex);
                        }
                    }
                }
            }
            // The failure count restarts only when network use is off; a successful download does
            // not reset it.
            if (!useNetwork)
            {
                netWorkFailureCnt = 0;
            }
            return bmp;
        }

        /// <summary>
        /// Byte-level variant used by the cacher; any exception gives null.
        /// </summary>
        public byte[] ReadImageBytesFromGoogleNow(GMapType type, string xName, string yName, int zoom, out bool foundInCache)
        {
            byte[] imageData = null;
            foundInCache = true;
            try
            {
                Point p = new Point(int.Parse(xName), int.Parse(yName));
                imageData = Instance.GoogleMapManager.DownloadTileBytes(p, type, 17 - zoom, "us", UseNetwork);
            }

            catch
            {
            }
            return imageData;

        }

        /// <summary>
        /// Cacher-side read: the local map file first, through the cacher's own searcher and
        /// reader, then GoogleMaps. It locks the manager, the same lock the drawing path's file
        /// reads take. The label is the index file name for a disk hit, Cache or Network for a
        /// download, and Unknown when nothing was found.
        /// </summary>
        public byte[] ReadImageForCacher(GMapType type, string xName, string yName, int zoom, out string usedMapFileName)
        {
            byte[] retValue = null;
            usedMapFileName = "Unknown";

            lock (this)
            {
                try
                {
                    bool foundInIndex = false;
                    int offset = 0;
                    int length = 0;
                    if (pictureSearcherForCacher != null)
                    {
                        try
                        {
                            // The cached bounds check avoids opening the index for tiles outside
                            // this map file.
                            bool contains = PictureSearcherBase.Contains(this.pictureSearcherForCacher.IndexFileName, xName, yName);

                            if (contains)
                            {
                                foundInIndex = pictureSearcherForCacher.Find(xName, yName, out offset, out length);
                                if (foundInIndex)
                                {
                                    byte[] mapImage = new byte[length];
                                    mapFileToReadForCacher.BaseStream.Seek(offset, SeekOrigin.Begin);
                                    mapFileToReadForCacher.Read(mapImage, 0, length);
                                    retValue = mapImage;
                                    usedMapFileName = this.pictureSearcherForCacher.IndexFileName;
                                }
                            }
                        }
                        catch
                        {
                            retValue = null;
                        }
                    }
                    if (retValue == null)
                    {
                        //try to find the image on the internet
                        usedMapFileName = "Unknown";
                        bool cached = false;
                        retValue = ReadImageBytesFromGoogleNow(type, xName, yName, zoom, out cached);
                        if (retValue != null)
                        {
                            if (cached)
                            {
                                usedMapFileName = "Cache";
                            }
                            else
                            {
                                usedMapFileName = "Network";
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return retValue;
        }

        /// <summary>
        /// Finds a tile for the user's map type and falls back to other types. Order: the current
        /// MapType, then lastUsedMt, then normal, satellite 2 pp, satellite, physical, OCM, topo
        /// and hybrid 2, stopping at the first hit. Instance.MapType is switched to each type
        /// before it is tried, because the download step reads it. The user's type is restored
        /// afterwards only when AutoZoom is 0.
        /// </summary>
        public Bitmap ReadImage(string xName, string yName, int zoom, double longitude, double latitude, out string usedMapFileName)
        {
            GMapType userMapType = Instance.MapType;

            GMapType mapType = userMapType;

            byte[] imageData = null;
            Bitmap bmp = ReadImageForMapType(xName, yName, zoom, longitude, latitude, out usedMapFileName, mapType, out imageData);
            if (bmp == null)
            {
                // lastUsedMt is hybrid 2 until a fallback has succeeded.
                Instance.MapType = lastUsedMt;
                mapType = lastUsedMt;
                bmp = ReadImageForMapType(xName, yName, zoom, longitude, latitude, out usedMapFileName, mapType, out imageData);
            }
            for (int i = 0; ((i < 7) && (bmp == null)); i++)
            {
                switch (i)
                {
                    case 0:
                        Instance.MapType = mapType = GMapType.GMT_NORMAL;
                        break;
                    case 1:
                        Instance.MapType = mapType = GMapType.GMT_SATELLITE_2_PP;
                        break;
                    case 2:
                        Instance.MapType = mapType = GMapType.GMT_SATELLITE;
                        break;
                    case 3:
                        Instance.MapType = mapType = GMapType.GMT_PHYSICAL;
                        break;
                    case 4:
                        Instance.MapType = mapType = GMapType.GMT_OCM;
                        break;
                    case 5:
                        Instance.MapType = mapType = GMapType.GMT_TOPO;
                        break;
                    default:
                        Instance.MapType = mapType = GMapType.GMT_HYBRID2;
                        break;
                }
                bmp = ReadImageForMapType(xName, yName, zoom, longitude, latitude, out usedMapFileName, mapType, out imageData);
                if (bmp != null)
                {
                    lastUsedMt = mapType;
                }
            }
            if (GpsMapLoader.Instance.AutoZoom == 0)
            {
                Instance.MapType = userMapType;
            }
            // The bytes are cached under the user's type even when another type supplied them, so
            // the next lookup for that type is answered from RAM. A RAM hit leaves imageData null
            // and is not stored again.
            if (imageData != null)
            {
                CacheImage(imageData, userMapType, xName, yName, zoom);
            }
            return bmp;
        }

        /// <summary>
        /// Looks up one tile of mapType in four stages, each only if the earlier ones gave no
        /// bitmap: RAM cache, the map file that last served a tile, every other map file, then
        /// GoogleMaps. Map files are opened and closed for each tile, and their reads hold the
        /// manager lock. Afterwards it records position and zoom, starts the zoom-level worker once
        /// and shortens the source label.
        /// </summary>
        public Bitmap ReadImageForMapType(string xName, string yName, int zoom, double longitude, double latitude, out string usedMapFileName, GMapType mapType, out byte[] imageData)
        {
            Bitmap picture = null;
            imageData = null;
            GpsMapLoader mapLoader = null;
            usedMapFileName = "Unknown";

            //find gps map bitmap in cache
            byte[] imageBytes = FindImageInCache(mapType, xName, yName, zoom, out usedMapFileName);
            // A RAM hit whose bytes fail to decode falls through to the disk and network stages.
            if (imageBytes != null)
            {
                usedMapFileName = "RAMCache";
                MemoryStream stream = new MemoryStream(imageBytes);
                try
                {
                    picture = new Bitmap(stream);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.StackTrace);
                }
            }

            mapLoader = GpsMapLoader.Instance;

            if (picture == null)
            {
                // Trying the last used file first avoids scanning every map file when consecutive
                // tiles come from the same one.
                if (mapIndexLastUsed >= 0)
                {
                    string mapFileName = mapLoader.MapFileName(mapIndexLastUsed);
                    string mapBinaryFileName = mapLoader.FileNameMapBinaryFileIndexer(mapIndexLastUsed);
                    bool found = PictureSearcherBase.Contains(mapBinaryFileName, xName, yName);
                    if (found)
                    {
                        found = OpenMapFileForReading(mapFileName, mapBinaryFileName);
                    }
                    if (found)
                    {
                        lock (this)
                        {
                            try
                            {
                                bool foundInIndex = false;
                                int offset = 0;
                                int length = 0;
                                //find the correct start position of the image
                                // 1. find image position in index
                                if (pictureSearcher != null)
                                {
                                    try
                                    {

                                        if (picture == null)
                                        {
                                            foundInIndex = pictureSearcher.Find(xName, yName, out offset, out length);
                                            if (foundInIndex)
                                            {
                                                // 2. read the images from disk if foundInIndex
                                                //we can't open the picture immediatly because the map file would stay opened
                                                //therefore read to image data and then close the map file
                                                byte[] mapImage = new byte[length];
                                                mapFileToRead.BaseStream.Seek(offset, SeekOrigin.Begin);
                                                mapFileToRead.Read(mapImage, 0, length);
                                                imageData = mapImage;
                                                MemoryStream stream = new MemoryStream(mapImage);
                                                try
                                                {
                                                    picture = new Bitmap(stream);
                                                    usedMapFileName = pictureSearcher.IndexFileName;
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        picture = null;
                                    }
                                }
                            }
                            finally { }
                        }
                        CloseOpenedMapFileForReading();
                    }

                }
                if (picture == null)
                {
                    // Full scan of the other map files; a hit here stores i in mapIndexLastUsed.
                    for (int i = 0; i < mapLoader.MapCount && picture == null; i++)
                    {
                        if (i != mapIndexLastUsed)
                        {
                            string mapFileName = mapLoader.MapFileName(i);
                            string mapBinaryIndexerFileName = mapLoader.FileNameMapBinaryFileIndexer(i);
                            bool found = PictureSearcherBase.Contains(mapBinaryIndexerFileName, xName, yName);
                            if (found)
                            {
                                found = OpenMapFileForReading(mapFileName, mapBinaryIndexerFileName);
                            }
                            if (found)
                            {
                                lock (this)
                                {
                                    try
                                    {
                                        bool foundInIndex = false;
                                        int offset = 0;
                                        int length = 0;
                                        //find the correct start position of the image
                                        // 1. find image position in index
                                        if (pictureSearcher != null)
                                        {
                                            try
                                            {

                                                if (picture == null)
                                                {
                                                    foundInIndex = pictureSearcher.Find(xName, yName, out offset, out length);
                                                    if (foundInIndex)
                                                    {
                                                        // 2. read the images from disk if foundInIndex
                                                        //we can't open the picture immediatly because the map file would stay opened
                                                        //therefore read to image data and then close the map file
                                                        byte[] mapImage = new byte[length];
                                                        mapFileToRead.BaseStream.Seek(offset, SeekOrigin.Begin);
                                                        mapFileToRead.Read(mapImage, 0, length);
                                                        imageData = mapImage;
                                                        MemoryStream stream = new MemoryStream(mapImage);
                                                        try
                                                        {
                                                            picture = new Bitmap(stream);
                                                            mapIndexLastUsed = i;
                                                            usedMapFileName = pictureSearcher.IndexFileName;

                                                        }
                                                        catch (Exception)
                                                        {
                                                        }

                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                picture = null;
                                            }
                                        }
                                    }
                                    finally { }
                                }

                                CloseOpenedMapFileForReading();
                            }
                        }
                    }
                }
                if (picture == null)
                {
                    usedMapFileName = "Unknown";
                    bool cached = false;
                    // The download uses Instance.MapType rather than mapType; ReadImage sets both
                    // to the same value before each call.
                    picture = ReadImageFromGoogleNow(Instance.MapType, xName, yName, zoom, out cached, out imageData);
                    if (picture != null)
                    {
                        if (cached)
                        {
                            usedMapFileName = "SDCardCache";
                        }
                        else
                        {
                            usedMapFileName = "Network";
                        }
                    }
                }
            }

            this.longitude = longitude;
            this.latitude = latitude;

            //preload images in cache thread
            if (!zoomLevelCacherThreadStarted)
            {
                // The thread body is ZoomLevelCacherThread; as a background thread it does not
                // keep the process alive.
                Thread workerThread = new Thread(ZoomLevelCacherThread);
                workerThread.IsBackground = true;
                workerThread.Start();
                zoomLevelCacherThreadStarted = true;
            }

            GC.Collect();

            if (picture != null)
            {
                // A zoom of 1..15 is stored one lower, so 5 gives 4; any other zoom stores 0.
                if ((zoom > 0) && (zoom < 16))
                {
                    zoomLevel = zoom - 1;
                }
                else
                {
                    zoomLevel = 0;
                }
                zoomLevelUpdate = true;
            }
            // Shortens a file-path label to the part from maps on and turns backslashes into
            // spaces; labels without maps stay as they are.
            int pos = usedMapFileName.IndexOf("maps");
            if (pos >= 0)
            {
                usedMapFileName = usedMapFileName.Substring(pos);
                usedMapFileName = usedMapFileName.Replace('\\', ' ');
            }
            return picture;
        }

        /// <summary>
        /// Base for index lookups; it also owns the per-file bounds cache that every instance and
        /// thread shares.
        /// </summary>
        private abstract class PictureSearcherBase
        {
            /// <summary>
            /// Bounds for each index file name, filled once per name and kept for the life of the
            /// process, so later changes to a file are not seen.
            /// </summary>
            static Dictionary<String, MapFileBounds> mapFileBounds = new Dictionary<String, MapFileBounds>();

            protected string indexFileName;

            public PictureSearcherBase(string indexFileName)
            {
                this.indexFileName = indexFileName;
            }
            public string IndexFileName
            {
                get
                {
                    return indexFileName;
                }
            }
            public abstract bool Find(string xName, string yName, out int offset, out int length);

            /// <summary>
            /// Reads the tile-number range of a binary index. Min x and min y come from the first
            /// column's first record, max x from the last column, and max y from a scan of every
            /// row record; padding records carry -1 and so never raise it.
            /// </summary>
            public static void FindBounds(string indexFileName, out int minXName, out int minYName, out int maxXName, out int maxYName)
            {
                minXName = 999999999;
                minYName = 999999999;
                maxXName = 999999999;
                maxYName = 999999999;

                BinaryReader reader = new BinaryReader(File.OpenRead(indexFileName));
                uint horCount = 0;
                uint veCount = 0;
                if (reader != null)
                {
                    horCount = reader.ReadUInt32();
                    veCount = reader.ReadUInt32();
                    //find min XNumber into offset
                    minXName = reader.ReadInt32();
                    //calculate min y
                    minYName = reader.ReadInt32(); ;

                    // Example: 3 columns of 2 rows give a stride of 12*2+4 = 28 bytes. After
                    // reading 16 bytes, seeking (3-1)*28-8 = 48 lands at byte 64 = 8+2*28, which
                    // is the last column's x name.
                    int byteOffset = (12 * (int)veCount + 4);
                    int seekTo = ((int)horCount - 1) * byteOffset - 4 - 4;
                    reader.BaseStream.Seek(seekTo, SeekOrigin.Current);
                    maxXName = reader.ReadInt32();

                    byteOffset = 12;
                    // Skips to the y name of the last record in that column.
                    seekTo = ((int)veCount - 1) * byteOffset;
                    reader.BaseStream.Seek(seekTo, SeekOrigin.Current);
                    maxYName = reader.ReadInt32(); ;
                    // Columns shorter than the longest end in padding, so the largest y name of
                    // all row records is the bound.
                    reader.BaseStream.Seek(8, SeekOrigin.Begin);
                    for (int i = 0; i < (int)horCount; i++)
                    {
                        reader.ReadInt32();
                        for (int j = 0; j < (int)veCount; j++)
                        {
                            maxYName = Math.Max(maxYName, reader.ReadInt32());
                            // Skips the record's offset and length, which take 8 bytes together.
                            reader.ReadUInt64();
                        }
                    }
                }
                reader.Close();

            }

            /// <summary>
            /// True when the tile numbers lie within the file's cached bounds. A missing index file
            /// is cached with all bounds 99999999, so any other tile number falls outside it.
            /// Bounds are read under the lock, at most once per name; the names are parsed
            /// afterwards, and non-numeric names throw.
            /// </summary>
            public static bool Contains(string indexFileName, string xName, string yName)
            {
                int minXName, minYName, maxXName, maxYName;
                MapFileBounds mapbounds;
                bool retV;
                // The drawing path and the cacher thread both ask for bounds.
                lock (mapFileBounds)
                {
                    if (!mapFileBounds.ContainsKey(indexFileName))
                    {
                        if (File.Exists(indexFileName))
                        {
                            FindBounds(indexFileName, out minXName, out minYName, out maxXName, out maxYName);
                            MapFileBounds mfb = new MapFileBounds();
                            mfb.minXName = minXName;
                            mfb.minYName = minYName;
                            mfb.maxXName = maxXName;
                            mfb.maxYName = maxYName;
                            mapFileBounds.Add(indexFileName, mfb);
                        }
                        else
                        {
                            MapFileBounds mfb = new MapFileBounds();
                            mfb.minXName = 99999999;
                            mfb.minYName = 99999999;
                            mfb.maxXName = 99999999;
                            mfb.maxYName = 99999999;
                            mapFileBounds.Add(indexFileName, mfb);
                        }
                    }
                    retV = mapFileBounds.TryGetValue(indexFileName, out mapbounds);
                }
                if (retV)
                {
                    int xNameInt = int.Parse(xName);
                    int yNameInt = int.Parse(yName);
                    retV = retV && (xNameInt >= mapbounds.minXName);
                    retV = retV && (xNameInt <= mapbounds.maxXName);
                    retV = retV && (yNameInt >= mapbounds.minYName);
                    retV = retV && (yNameInt <= mapbounds.maxYName);
                }
                return retV;
            }
        }

        private class PictureSearcherFromBinIndex : PictureSearcherBase
        {
            public PictureSearcherFromBinIndex(string indexFileName)
                : base(indexFileName)
            {
            }


            /// <summary>
            /// Jump search over numbered entries of packedSize bytes, starting with the reader on
            /// the first entry's number. It reads that number and, if the target is larger, seeks
            /// to where the target would sit if the numbers are consecutive, then checks it there.
            /// Example: columns 100..104 of 28 bytes and target 103: after reading 100 at byte 8
            /// the reader is at 12, it seeks 3*28-4 = 80 to byte 92 = 8+3*28, and compares. On a
            /// match the reader sits just after the matched number.
            /// </summary>
            bool CalcFind(int numberToFind, BinaryReader reader, ref int min, ref int pos, ref int max, ref int cnt, int packedSize)
            {
                bool found = false;
                int numberIn = reader.ReadInt32();
                int seekTo = (numberToFind - numberIn) * packedSize - 4;
                // Only forward jumps are taken. The first entry itself is found where it was read;
                // smaller numbers are false.
                if (numberIn == numberToFind)
                {
                    found = true;
                }
                else if (seekTo > 0)
                {
                    reader.BaseStream.Seek(seekTo, SeekOrigin.Current);
                    // A jump past the end of the stream gives not found instead of a read error.
                    if (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        numberIn = reader.ReadInt32();
                        if (numberIn == numberToFind)
                        {
                            found = true;
                        }
                    }
                }
                return found;
            }

            /// <summary>
            /// Finds a tile's offset and length in the map file: a bounds check, then a column jump
            /// with the full column stride, then a row jump with the 12-byte record stride, each
            /// starting where the previous read left off. After both match, the reader is on the
            /// record's offset and length. The index is opened and closed on each call, and any
            /// exception gives false.
            /// </summary>
            public override bool Find(string xName, string yName, out int offset, out int length)
            {
                bool found = false;
                offset = 0;
                length = 0;
                try
                {

                    uint horCount = 0;
                    uint veCount = 0;

                    int numberToFindHor = int.Parse(xName);
                    int numberToFindVe = int.Parse(yName);

                    bool containsMap = Contains(indexFileName, xName, yName);
                    if (containsMap)
                    {
                        BinaryReader reader = new BinaryReader(File.OpenRead(indexFileName));
                        if (reader != null)
                        {
                            horCount = reader.ReadUInt32();
                            veCount = reader.ReadUInt32();

                            if (horCount > 0 && veCount > 0)
                            {

                                //-----------------Horizontal
                                bool foundHorizontal = false;
                                int horRowCount = 0;
                                int min = 0;
                                int pos = (int)horCount / 2;
                                int max = (int)horCount;
                                foundHorizontal = CalcFind(numberToFindHor, reader, ref min, ref pos, ref max, ref horRowCount, 12 * (int)veCount + 4);
                                //-----------------vertical
                                if (foundHorizontal)
                                {
                                    foundHorizontal = false;
                                    int veRowCount = 0;
                                    min = 0;
                                    pos = (int)veCount / 2;
                                    max = (int)veCount;
                                    // The row jump starts at the first record of the matched
                                    // column, right after its x name.
                                    foundHorizontal = CalcFind(numberToFindVe, reader, ref min, ref pos, ref max, ref veRowCount, 12);
                                    if (foundHorizontal)
                                    {
                                        offset = (int)reader.ReadUInt32();
                                        length = (int)reader.ReadUInt32();
                                        foundHorizontal = true;
                                    }
                                }
                                found = foundHorizontal;
                            }
                        }
                        reader.Close();
                    }

                }
                catch
                {
                }

                return found;
            }
        }
    }
}
