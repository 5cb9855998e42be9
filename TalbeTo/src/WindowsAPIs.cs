/*
 * P/Invoke declarations into Windows CE's coredll.dll: the window holding mouse capture,
 * SendMessage, and the edit-control message that returns a line count.
 */
using System;
using System.Runtime.InteropServices;

namespace TalbeTo {
    public class WindowsAPIs {
        [DllImport("coredll.dll")]
        public static extern IntPtr GetCapture();
        [DllImport("coredll.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        public const int EM_GETLINECOUNT = 0xBA;
    }
}
