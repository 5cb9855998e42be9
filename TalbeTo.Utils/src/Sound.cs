/*
 * Plays navigation voice prompts and sound files through the native PlaySound function.
 * TextToSpeach stores its arguments in static fields and starts a worker thread. The worker maps
 * the lowercased instruction text and the distance to the next route change onto one or two prompt
 * files, reads them from the given folder into memory, and plays them one after another with
 * PlayBytes. A static busy flag lets one worker run at a time, so requests that arrive while it is
 * set are dropped, not queued. Any failure while choosing or loading prompts plays TADA.WAV from
 * the same folder instead.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

namespace TalbeTo.Utils {
    public class Sound {
        [DllImport("CoreDll.dll", SetLastError = true)]
        private static extern Int32 PlaySound(string szSound, IntPtr hMod, Int32 flags);
        private enum SND : int {
            SYNC = 0x0000,
            ASYNC = 0x0001,
            NODEFAULT = 0x0002,
            MEMORY = 0x0004,
            LOOP = 0x0008,
            NOSTOP = 0x0010,
            NOWAIT = 0x00002000,
            ALIAS = 0x00010000,
            ALIAS_ID = 0x00110000,
            FILENAME = 0x00020000,
            RESOURCE = 0x00040004,
        }

        /// <summary>
        /// The same native PlaySound, marshalled with a byte array so that SND.MEMORY can pass an
        /// in-memory WAV image instead of a name.
        /// </summary>
        [DllImport("CoreDll.dll", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern Int32 PlaySoundBytes(byte[] soundBytes, IntPtr hMod, Int32 flags);

        public static void Play(string fileName) {
            try {
                // Without SND.ASYNC the call plays synchronously and returns when the sound ends.
                // Exceptions from the call, such as a missing native library, are swallowed.
                PlaySound(fileName, IntPtr.Zero, (Int32)SND.FILENAME);
            } catch (Exception) {
            }
        }

        public static void PlayBytes(byte[] sound) {
            try {
                // Blocks until the clip finishes, which is what makes the worker's clips play in
                // sequence.
                PlaySoundBytes(sound, IntPtr.Zero, (Int32)SND.MEMORY);
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Shared with the worker thread. These fields are written only when busy is false, so the
        /// worker reads the values of the request that started it.
        /// </summary>
        private static string text = "";
        private static string path = "";
        private static double distanceToNextRouteChange = 0;
        private static bool busy = false;
        public static void TextToSpeach(string textArg, string pathArg, double distanceToNextRouteChangeArg) {
            if (!busy) {
                busy = true;
                text = textArg;
                path = pathArg;
                distanceToNextRouteChange = distanceToNextRouteChangeArg;
                // TextToSpeach returns right after Start, without waiting for playback.
                Thread textToSpeachThread = new Thread(TextToSpeachThread);
                textToSpeachThread.Start();
            }
        }

        private static void TextToSpeachThread() {
            try {
                // Lowercasing makes the matches below ignore case. The order of the else-if chain
                // matters because some phrases contain others: "keep left" and "sharp left" also
                // contain "left", so they are tested first. Any text that mentions left or right
                // is treated as a turn, even if it also names a roundabout or an exit.
                text = text.ToLower();
                //Play manuvers for keeping left or right. (Priority 0)
                string[] sndFilesToPlay = null;
                if (text.Contains("keep left")) {
                    sndFilesToPlay = new string[1];
                    // Keep prompts play only below 550; at 550 or more the array is discarded and
                    // nothing plays.
                    if (distanceToNextRouteChange < 550) {
                        sndFilesToPlay[0] = "KeepLeft.mtw";
                    } else {
                        sndFilesToPlay = null;
                    }
                }
                else if (text.Contains("keep right")) {
                    sndFilesToPlay = new string[1];
                    if (distanceToNextRouteChange < 550) {
                        sndFilesToPlay[0] = "KeepRight.mtw";
                    } else {
                        sndFilesToPlay = null;
                    }
                }

                //Play maneuver for sharp right or left.  (Priority 1)
                else if (text.Contains("sharp left")) {
                    sndFilesToPlay = new string[1];
                    // Above 300 the advance warning plays, and at 300 or less the immediate prompt
                    // plays, so a distance of exactly 300 gives TurnSharpLeft.
                    if (distanceToNextRouteChange > 300) {
                        sndFilesToPlay[0] = "AheadTurnLeft.mtw";
                    }
                    else {
                        sndFilesToPlay[0] = "TurnSharpLeft.mtw";
                    }
                }
                else if (text.Contains("sharp right")) {
                    sndFilesToPlay = new string[1];
                    if (distanceToNextRouteChange > 300) {
                        sndFilesToPlay[0] = "AheadTurnRight.mtw";
                    } else {
                        sndFilesToPlay[0] = "TurnSharpRight.mtw";
                    }
                }

                //Play maneuver for left. (Priority 2)
                else if (text.Contains("left")) {
                    sndFilesToPlay = new string[1];
                    if (distanceToNextRouteChange > 300) {
                        // Ordinals are announced only from far away. At 400, "take the 2nd left"
                        // plays Take2ndLeft, but at 200 the same text plays nothing.
                        if (text.Contains("2nd")) {
                            sndFilesToPlay[0] = "Take2ndLeft.mtw";
                        }
                        else if (text.Contains("3rd")) {
                            sndFilesToPlay[0] = "Take3rdLeft.mtw";
                        }
                        else {
                            sndFilesToPlay[0] = "AheadTurnLeft.mtw";
                        }
                    } else {
                        //Do not call Take2ond or Take3rd if close.
                        if (text.Contains("2nd") || text.Contains("3rd")) {
                            sndFilesToPlay = null;
                        }
                        else {
                            sndFilesToPlay[0] = "TurnLeft.mtw";
                        }
                    }
                }

                //Play maneuver for right. (Priority 2)
                else if (text.Contains("right")) {
                    sndFilesToPlay = new string[1];
                    if (distanceToNextRouteChange > 300) {
                        if (text.Contains("2nd")) {
                            sndFilesToPlay[0] = "Take2ndRight.mtw";
                        }
                        else if (text.Contains("3rd")) {
                            sndFilesToPlay[0] = "Take3rdRight.mtw";
                        }
                        else {
                            sndFilesToPlay[0] = "AheadTurnRight.mtw";
                        }
                    } else {
                        //Do not call Take2ond or Take3rd if close.
                        if (text.Contains("2nd") || text.Contains("3rd")) {
                            sndFilesToPlay = null;
                        }
                        else {
                            sndFilesToPlay[0] = "TurnRight.mtw";
                        }
                    }
                }

                //Roundabout don't have tiers.
                else if (text.Contains("roundabouts")) { }

                else if (text.Contains("roundabout")) {
                    //Approaching a round about,
                    if (distanceToNextRouteChange <= 550) {
                        // Plural text was already caught by the empty "roundabouts" branch and
                        // plays nothing. Beyond 550 this branch leaves the array null, so nothing
                        // plays either. Within 550 two clips play: the roundabout intro, then the
                        // exit number found in the text, so "3rd" gives RbExit3.
                        sndFilesToPlay = new string[2];
                        sndFilesToPlay[0] = "AtTheRoundAbout.mtw";
                        if (text.Contains("1st")) {
                            sndFilesToPlay[1] = "RbExit1.mtw";
                        }
                        else if (text.Contains("2nd")) {
                            sndFilesToPlay[1] = "RbExit2.mtw";
                        }
                        else if (text.Contains("3rd")) {
                            sndFilesToPlay[1] = "RbExit3.mtw";
                        }
                        else if (text.Contains("4th")) {
                            sndFilesToPlay[1] = "RbExit4.mtw";
                        }
                        else if (text.Contains("5th")) {
                            sndFilesToPlay[1] = "RbExit5.mtw";
                        }
                        else if (text.Contains("6th")) {
                            sndFilesToPlay[1] = "RbExit6.mtw";
                        }
                        else {
                            // If no ordinal from 1st to 6th is found, the intro plays a second
                            // time.
                            sndFilesToPlay[1] = "AtTheRoundAbout.mtw";
                        }
                    }
                }

                else if (text.Contains("exit")) {
                    // Reached only by text containing "exit" but none of the earlier phrases such
                    // as left, right or roundabout.
                    sndFilesToPlay = new string[1];
                    if (distanceToNextRouteChange > 300) {
                        sndFilesToPlay[0] = "ExitAhead.mtw";
                    } else {
                        sndFilesToPlay[0] = "TakeTheExit.mtw";
                    }
                }
                //Play Make U-turn.
                else if (text.Contains("u-turn")) {
                    sndFilesToPlay = new string[1];
                    sndFilesToPlay[0] = "ExitAhead.mtw";
                    // Above 300 the advance prompt plays; otherwise UTurn plays.
                    if (distanceToNextRouteChange > 300) {
                        sndFilesToPlay[0] = "MakeAUTurnAhead.mtw";
                    } else {
                        sndFilesToPlay[0] = "UTurn.mtw";
                    }
                }
                //Go Straight
                else if (text.Contains("straight")) {
                    sndFilesToPlay = new string[1];
                    // Straight plays the same clip at any distance.
                    sndFilesToPlay[0] = "GoStraightOn.mtw";
                }

                //Play Sound Files.
                if (sndFilesToPlay != null) {
                    byte[][] b = new byte[sndFilesToPlay.Length][];
                    for (int i = 0; i < sndFilesToPlay.Length; i++) {
                        // path is joined directly to the file name, so it must end with a
                        // directory separator.
                        string file = path + sndFilesToPlay[i];
                        // All clips are read fully into memory before any of them plays. A missing
                        // second file therefore fails before the first clip is heard, and the
                        // fallback sound plays instead.
                        FileStream fs = File.OpenRead(file);
                        b[i] = new byte[fs.Length];
                        fs.Read(b[i], 0, (int)fs.Length);
                        fs.Close();
                    }
                    for (int i = 0; i < b.Length; i++) {
                        if (b[i] != null) {
                            PlayBytes(b[i]);
                        }
                    }
                }
            } catch (Exception) {
                // Any exception, such as a missing prompt file, plays the fallback sound by file
                // name. Play swallows its own errors, so the busy reset below is still reached.
                Play(path + "TADA.WAV");
            }
            // Cleared after playback finishes, which lets the next TextToSpeach call start a new
            // worker.
            busy = false;
        }
    }
}
