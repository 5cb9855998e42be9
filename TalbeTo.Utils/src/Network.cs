using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace TalbeTo.Utils {
    public class Network {
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern int CreateProcess(string pszImageName, string pszCmdLine, IntPtr psaProcess, IntPtr psaThread, int fInheritHandles, int fdwCreate, IntPtr pvEnvironment, IntPtr pszCurDir, IntPtr psiStartInfo, byte[] pProcInfo);

        /// <summary>
        /// HTTP GET of the uri. Returns the body; success tells whether the server was reached.
        /// Without contact the body is empty.
        /// </summary>
        public static string DoWebRequest(Uri uri, out bool success) {
            success = false;
            try {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Timeout = 30000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
                    string body = reader.ReadToEnd();
                    success = true;
                    return body;
                }
            } catch (Exception) {
                return "";
            }
        }

        /// <summary>
        /// Opens the url in Pocket Internet Explorer.
        /// </summary>
        public static void OpenPIE(string url) {
            try {
                CreateProcess("iexplore.exe", url, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, new byte[16]);
            } catch (Exception) {
            }
        }
    }
}
