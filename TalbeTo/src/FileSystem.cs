/*
 * Resolves three data folders for the program: train line info, maps and photos. Each public
 * getter starts from the folder that holds the running assembly and matches it against a fixed
 * series of folder-name markers to build a candidate folder. If the candidate does not exist, the
 * getter tries fixed storage-card folders with Directory.Exists, and as a last step derives a path
 * from the assembly's own file path. The first result is stored in a static field and returned on
 * later calls without matching or probing again. Static flags gate diagnostic message boxes that
 * show the intermediate paths.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TalbeTo {
	/// <summary>
	/// Has only static members and keeps no instance state; all shared state is the three cached
	/// paths and the three diagnostic flags below.
	/// </summary>
	class FileSystem	{
        /// <summary>
        /// The folder is recomputed on every read and not cached here; each getter reads it only
        /// while its own cache field is still null.
        /// </summary>
        private static string StartupPath
        {
            get
            {
                string startup = "";
                // CodeBase is a URI string rather than a plain path, so it is parsed as a Uri, and
                // LocalPath gives the file-system form with URI escapes such as %20 turned back
                // into spaces.
                Uri uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
                // GetDirectoryName drops the file name, so this is the folder that holds the
                // running assembly.
                // Backslashes as on the device, so the markers below also match on other hosts.
                startup = Path.GetDirectoryName(uri.LocalPath).Replace(Path.DirectorySeparatorChar, '\\');
                return startup;
            }
        }

        /// <summary>
        /// Each flag gates the message boxes that test it. A box shows only while its flag is
        /// false. Each getter sets its own flag to true once it has resolved a path.
        /// </summary>
        private static bool mapsPathCalled = true;
        private static bool trainLinePathCalled = true;
        private static bool photosPathCalled = true;
        /// <summary>
        /// Null until the matching getter first resolves. A non-null value is returned as is, so a
        /// folder created or removed later is not noticed while the process keeps running.
        /// </summary>
        private static string mapsPath = null;
        private static string trainLinePath = null;
        private static string photosPath = null;

        /// <summary>
        /// Builds the TrainLineInfo folder in three stages: a candidate from the startup-folder
        /// markers, then storage-card probes, then the assembly file path. The first result is
        /// cached in trainLinePath. Every built path ends in a backslash, except when the last
        /// resort finds no marker and the assembly file path itself comes back.
        /// </summary>
        public static string TrainLinePath
        {
            get
            {
                string path;
                // A cached value skips all marker matching, existence checks and message boxes.
                if (trainLinePath != null)
                {
                    path = trainLinePath;
                }
                else
                {
                    path = StartupPath;
                    if (!trainLinePathCalled)
                    {
                        // Shows the raw startup folder before any marker is tried, when the
                        // diagnostic flag allows it.
                        MessageBox.Show(path);
                    }
                    // When the startup folder contains TalbeTo, TrainLineInfo is added
                    // under that folder without trimming anything. For example, "\Program
                    // Files\TalbeTo" gives "\Program Files\TalbeTo\TrainLineInfo\".
                    int index = path.LastIndexOf("\\TalbeTo");
                    // LastIndexOf finds the marker anywhere in the path and also as the start of a
                    // longer folder name. For example, \Apps\TalbeTo\bin gives
                    // \Apps\TalbeTo\bin\TrainLineInfo\, and \TalbeToOld gives
                    // \TalbeToOld\TrainLineInfo\. This marker is tested first, so it wins over
                    // every CyviNix marker.
                    if (index >= 0)
                    {
                        path += "\\TrainLineInfo\\";
                        if (!trainLinePathCalled)
                        {
                            MessageBox.Show(path, "check0");
                        }
                    }
                    else
                    {
                        // These branches cut the path at the matched marker and put TrainLineInfo
                        // beside it. For example, "\Dev\CyviNix\BIN\Debug" matches
                        // at index 4, Substring(0, 4) is "\Dev", and the result is
                        // "\Dev\TrainLineInfo\".
                        index = path.LastIndexOf("\\CyviNix\\BIN\\Debug");
                        // string.LastIndexOf(string) compares case-sensitively, so the upper-case
                        // BIN here does not match a lower-case bin folder. That form is caught
                        // only by the last-resort check further down, which runs against the
                        // assembly file path.
                        if (index >= 0)
                        {
                            // Everything after the marker is dropped along with it. For example,
                            // \Dev\CyviNix\BIN\Debug\x86 also cuts at index 4 and gives
                            // \Dev\TrainLineInfo\.
                            path = path.Substring(0, index);
                            path += "\\TrainLineInfo\\";
                            if (!trainLinePathCalled)
                            {
                                MessageBox.Show(path, "check1");
                            }
                        }
                        else
                        {
                            index = path.LastIndexOf("\\CyviNix\\BIN\\Release");
                            if (index >= 0)
                            {
                                path = path.Substring(0, index);
                                path += "\\TrainLineInfo\\";
                                if (!trainLinePathCalled)
                                {
                                    MessageBox.Show(path, "check2");
                                }
                            }
                            else
                            {
                                // When the marker starts the path, the cut leaves nothing. For
                                // example, \Program Files\CyviNix\Data matches at index 0,
                                // Substring(0, 0) is empty, and the candidate becomes
                                // \TrainLineInfo\ at the root.
                                index = path.LastIndexOf("\\Program Files\\CyviNix");
                                if (index >= 0)
                                {
                                    path = path.Substring(0, index);
                                    path += "\\TrainLineInfo\\";
                                    if (!trainLinePathCalled)
                                    {
                                        MessageBox.Show(path, "check3");
                                    }
                                }
                                else
                                {
                                    index = path.LastIndexOf("\\Program Files\\CyviNix\\BIN\\Debug");
                                    if (index >= 0)
                                    {
                                        path = path.Substring(0, index);
                                        path += "\\TrainLineInfo\\";
                                        if (!trainLinePathCalled)
                                        {
                                            MessageBox.Show(path, "check4");
                                        }
                                    }
                                    else
                                    {
                                        index = path.LastIndexOf("\\Program Files\\CyviNix\\BIN\\Debug");
                                        if (index >= 0)
                                        {
                                            path = path.Substring(0, index);
                                            path += "\\TrainLineInfo\\";
                                            if (!trainLinePathCalled)
                                            {
                                                MessageBox.Show(path, "check5");
                                            }
                                        }
                                        else
                                        {
                                            // With no marker matched, a fixed root folder becomes
                                            // the candidate. The existence checks that follow
                                            // still test it, like every other candidate.
                                            path = "\\CyviNix\\TrainLineInfo\\";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Only the candidate is checked here. The fallbacks come next in order:
                    // Storage Card2\TalbeTo, then Storage Card\TalbeTo. The first one that exists
                    // is kept and cached.
                    if (!Directory.Exists(path))
                    {
                        path = "\\Storage Card2\\TalbeTo\\TrainLineInfo\\";
                        if (!Directory.Exists(path))
                        {
                            path = "\\Storage Card\\TalbeTo\\TrainLineInfo\\";
                            if (!Directory.Exists(path))
                            {
                                // The last resort reads the assembly's own file path (CodeBase
                                // made a local path with backslashes, as in StartupPath), and is
                                // not checked with Directory.Exists. If the marker is absent, that
                                // path is what gets returned and cached.
                                path = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace(Path.DirectorySeparatorChar, '\\');
                                // Unlike the earlier markers, this one uses lower-case bin and
                                // ends in a backslash. It can end that way because it is applied
                                // to the assembly's file path, not its folder. For example,
                                // \Dev\CyviNix\bin\Debug\TalbeTo.exe matches at index 4 and gives
                                // \Dev\TrainLineInfo\.
                                index = path.LastIndexOf("\\CyviNix\\bin\\Debug\\");
                                if (index >= 0)
                                {
                                    path = path.Substring(0, index);
                                    path += "\\TrainLineInfo\\";
                                    if (!mapsPathCalled)
                                    {
                                        MessageBox.Show(path, "check6");
                                    }
                                }
                                else if (!trainLinePathCalled)
                                {
                                    MessageBox.Show(path, "TrainLineInfo path not found");
                                }
                            }
                            else if (!trainLinePathCalled)
                            {
                                MessageBox.Show(path, "check7");
                            }
                        }
                        else if (!trainLinePathCalled)
                        {
                            MessageBox.Show(path, "check8");
                        }
                    }
                    else if (!trainLinePathCalled)
                    {
                        MessageBox.Show(path, "check9");
                    }
                    // Marks the lookup as done for the diagnostics. The cache assignment below is
                    // what keeps this whole block from running again on later reads.
                    trainLinePathCalled = true;
                    if (path != null)
                    {
                        trainLinePath = path;
                    }
                }
                // Either the cached value or the path just resolved; both reach the caller the
                // same way.
                return path;
            }
        }

        /// <summary>
        /// Resolves the maps folder in the same way as TrainLinePath and caches it in mapsPath. It
        /// differs in two places. The no-marker default is \Storage Card\maps\ instead of a root
        /// folder, and there is one more storage-card probe before the assembly file path is used.
        /// </summary>
        public static string MapsPath
        {
            get
            {
                string path;
                // A cached value returns at once, with no marker matching, existence checks or
                // message boxes.
                if (mapsPath != null)
                {
                    path = mapsPath;
                }
                else
                {
                    path = StartupPath;
                    if (!mapsPathCalled)
                    {
                        MessageBox.Show(path);
                    }
                    // A startup folder containing TalbeTo gets maps added directly under
                    // it, with no trimming.
                    int index = path.LastIndexOf("\\TalbeTo");
                    // As in TrainLinePath, the match is case-sensitive and can fall anywhere in
                    // the path. For example, \Apps\TalbeTo gives \Apps\TalbeTo\maps\.
                    if (index >= 0)
                    {
                        path += "\\maps\\";
                        if (!trainLinePathCalled)
                        {
                            MessageBox.Show(path, "check0");
                        }
                    }
                    else
                    {
                        // Cuts at the marker and places maps beside it. For example,
                        // "\Dev\CyviNix\BIN\Debug" becomes "\Dev\maps\".
                        index = path.LastIndexOf("\\CyviNix\\BIN\\Debug");
                        // Anything after the marker is cut off too. For example,
                        // \Dev\CyviNix\BIN\Debug\x86 gives \Dev\maps\.
                        if (index >= 0)
                        {
                            path = path.Substring(0, index);
                            path += "\\maps\\";
                            if (!mapsPathCalled)
                            {
                                MessageBox.Show(path, "check1");
                            }
                        }
                        else
                        {
                            index = path.LastIndexOf("\\CyviNix\\BIN\\Release");
                            if (index >= 0)
                            {
                                path = path.Substring(0, index);
                                path += "\\maps\\";
                                if (!mapsPathCalled)
                                {
                                    MessageBox.Show(path, "check2");
                                }
                            }
                            else
                            {
                                // A marker at the very start leaves an empty prefix. For example,
                                // \Program Files\CyviNix\Data matches at index 0, and the
                                // candidate becomes \maps\ at the root.
                                index = path.LastIndexOf("\\Program Files\\CyviNix");
                                if (index >= 0)
                                {
                                    path = path.Substring(0, index);
                                    path += "\\maps\\";
                                    if (!mapsPathCalled)
                                    {
                                        MessageBox.Show(path, "check3");
                                    }
                                }
                                else
                                {
                                    index = path.LastIndexOf("\\Program Files\\CyviNix\\BIN\\Debug");
                                    if (index >= 0)
                                    {
                                        path = path.Substring(0, index);
                                        path += "\\maps\\";
                                        if (!mapsPathCalled)
                                        {
                                            MessageBox.Show(path, "check4");
                                        }
                                    }
                                    else
                                    {
                                        index = path.LastIndexOf("\\Program Files\\CyviNix\\BIN\\Debug");
                                        if (index >= 0)
                                        {
                                            path = path.Substring(0, index);
                                            path += "\\maps\\";
                                            if (!mapsPathCalled)
                                            {
                                                MessageBox.Show(path, "check5");
                                            }
                                        }
                                        else
                                        {
                                            // Unmatched startup folders default to the
                                            // storage-card maps folder. If it is missing, the
                                            // probes below try Storage Card2 and Storage
                                            // Card\TalbeTo before this same folder comes up again
                                            // as the third step.
                                            path = "\\Storage Card\\maps\\";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Probe order when the derived folder is missing: Storage
                    // Card2\TalbeTo, then Storage Card\TalbeTo, then Storage
                    // Card\maps. The first that exists is kept.
                    if (!Directory.Exists(path))
                    {
                        path = "\\Storage Card2\\TalbeTo\\maps\\";
                        if (!Directory.Exists(path))
                        {
                            path = "\\Storage Card\\TalbeTo\\maps\\";
                            if (!Directory.Exists(path))
                            {
                                // Reached only when neither TalbeTo folder on the two storage
                                // cards exists.
                                path = "\\Storage Card\\maps\\";
                                if (!Directory.Exists(path))
                                {
                                    // Final fallback from the assembly's own file path. If the
                                    // lower-case bin\Debug marker is absent, that path itself is
                                    // returned and cached.
                                    path = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace(Path.DirectorySeparatorChar, '\\');
                                    // Uses the same lower-case marker with a trailing backslash as
                                    // for TrainLineInfo. For example,
                                    // \Dev\CyviNix\bin\Debug\TalbeTo.exe gives \Dev\maps\.
                                    index = path.LastIndexOf("\\CyviNix\\bin\\Debug\\");
                                    if (index >= 0)
                                    {
                                        path = path.Substring(0, index);
                                        path += "\\maps\\";
                                        if (!mapsPathCalled)
                                        {
                                            MessageBox.Show(path, "check6");
                                        }
                                    }
                                    else if (!mapsPathCalled)
                                    {
                                        MessageBox.Show(path, "maps path not found");
                                    }
                                }
                                else if (!mapsPathCalled)
                                {
                                    MessageBox.Show(path, "check7");
                                }
                            }
                            else if (!mapsPathCalled)
                            {
                                MessageBox.Show(path, "check8");
                            }
                        }
                        else if (!mapsPathCalled)
                        {
                            MessageBox.Show(path, "check9");
                        }
                    }
                    else if (!mapsPathCalled)
                    {
                        MessageBox.Show(path, "check10");
                    }
                    // Marks maps resolution as done for the diagnostics. The cache assignment
                    // below is what stops the lookup from running again.
                    mapsPathCalled = true;
                    if (path != null)
                    {
                        mapsPath = path;
                    }
                }
                // Every built path ends in a backslash, so callers can append a file name
                // directly. The exception is the marker-less last resort.
                return path;
            }
        }

        /// <summary>
        /// Resolves the photos folder in the same way again and caches it in photosPath. The
        /// no-marker default is \Storage Card\photos\, and the probe order matches MapsPath.
        /// </summary>
        public static string PhotosPath
        {
            get
            {
                string path;
                // A cached value returns at once, with none of the checks below.
                if (photosPath != null)
                {
                    path = photosPath;
                }
                else
                {
                    path = StartupPath;
                    if (!photosPathCalled)
                    {
                        MessageBox.Show(path);
                    }
                    // A startup folder containing TalbeTo gets photos added directly under
                    // it, with no trimming.
                    int index = path.LastIndexOf("\\TalbeTo");
                    // A root-level startup folder works the same way. For example, \TalbeTo gives
                    // \TalbeTo\photos\.
                    if (index >= 0)
                    {
                        path += "\\photos\\";
                        if (!trainLinePathCalled)
                        {
                            MessageBox.Show(path, "check0");
                        }
                    }
                    else
                    {
                        // Cuts at the marker and places photos beside it. For example,
                        // "\Dev\CyviNix\BIN\Release" matched by the Release marker
                        // below also becomes "\Dev\photos\".
                        index = path.LastIndexOf("\\CyviNix\\BIN\\Debug");
                        // The cut drops the marker and everything after it. For example,
                        // \Dev\CyviNix\BIN\Debug\x86 matches at index 4 and gives \Dev\photos\.
                        if (index >= 0)
                        {
                            path = path.Substring(0, index);
                            path += "\\photos\\";
                            if (!photosPathCalled)
                            {
                                MessageBox.Show(path, "check1");
                            }
                        }
                        else
                        {
                            index = path.LastIndexOf("\\CyviNix\\BIN\\Release");
                            if (index >= 0)
                            {
                                path = path.Substring(0, index);
                                path += "\\photos\\";
                                if (!photosPathCalled)
                                {
                                    MessageBox.Show(path, "check2");
                                }
                            }
                            else
                            {
                                // If the path begins with this marker, the prefix is empty. For
                                // example, \Program Files\CyviNix\Data gives \photos\ at the root.
                                index = path.LastIndexOf("\\Program Files\\CyviNix");
                                if (index >= 0)
                                {
                                    path = path.Substring(0, index);
                                    path += "\\photos\\";
                                    if (!photosPathCalled)
                                    {
                                        MessageBox.Show(path, "check3");
                                    }
                                }
                                else
                                {
                                    index = path.LastIndexOf("\\Program Files\\CyviNix\\BIN\\Debug");
                                    if (index >= 0)
                                    {
                                        path = path.Substring(0, index);
                                        path += "\\photos\\";
                                        if (!photosPathCalled)
                                        {
                                            MessageBox.Show(path, "check4");
                                        }
                                    }
                                    else
                                    {
                                        index = path.LastIndexOf("\\Program Files\\CyviNix\\BIN\\Debug");
                                        if (index >= 0)
                                        {
                                            path = path.Substring(0, index);
                                            path += "\\photos\\";
                                            if (!photosPathCalled)
                                            {
                                                MessageBox.Show(path, "check5");
                                            }
                                        }
                                        else
                                        {
                                            // This default for unmatched startup folders is the
                                            // same folder the probes below try third, so it is
                                            // checked for existence twice before the assembly-path
                                            // fallback is used.
                                            path = "\\Storage Card\\photos\\";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Probe order when the derived folder is missing: Storage
                    // Card2\TalbeTo, then Storage Card\TalbeTo, then Storage
                    // Card\photos.
                    if (!Directory.Exists(path))
                    {
                        path = "\\Storage Card2\\TalbeTo\\photos\\";
                        if (!Directory.Exists(path))
                        {
                            path = "\\Storage Card\\TalbeTo\\photos\\";
                            if (!Directory.Exists(path))
                            {
                                // Reached only when neither TalbeTo photos folder on the two
                                // storage cards exists.
                                path = "\\Storage Card\\photos\\";
                                if (!Directory.Exists(path))
                                {
                                    // Final fallback from the assembly's own file path. If the
                                    // marker is absent, that path itself is returned and cached.
                                    path = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace(Path.DirectorySeparatorChar, '\\');
                                    // The lower-case bin marker is matched against the assembly
                                    // file path. For example, \Dev\CyviNix\bin\Debug\TalbeTo.exe
                                    // gives \Dev\photos\. The upper-case BIN form used higher up
                                    // does not match here.
                                    index = path.LastIndexOf("\\CyviNix\\bin\\Debug\\");
                                    if (index >= 0)
                                    {
                                        path = path.Substring(0, index);
                                        path += "\\photos\\";
                                        if (!photosPathCalled)
                                        {
                                            MessageBox.Show(path, "check6");
                                        }
                                    }
                                    else if (!photosPathCalled)
                                    {
                                        MessageBox.Show(path, "photos path not found");
                                    }
                                }
                                else if (!photosPathCalled)
                                {
                                    MessageBox.Show(path, "check7");
                                }
                            }
                            else if (!photosPathCalled)
                            {
                                MessageBox.Show(path, "check8");
                            }
                        }
                        else if (!photosPathCalled)
                        {
                            MessageBox.Show(path, "check9");
                        }
                    }
                    else if (!photosPathCalled)
                    {
                        MessageBox.Show(path, "check10");
                    }
                    // Marks photos resolution as done for the diagnostics. The cache below keeps
                    // later reads from repeating the lookup.
                    photosPathCalled = true;
                    if (path != null)
                    {
                        photosPath = path;
                    }
                }
                // A backslash-terminated folder in every case except the marker-less last resort,
                // which yields the assembly file path instead.
                return path;
            }
        }
	}
}
