/*
 * P/Invoke declarations into coredll.dll, the Windows CE core library. They cover getting and
 * releasing device contexts, creating memory DCs, bitmaps and DIB sections, and copying pixels
 * between DCs with BitBlt or StretchBlt.
 */
using System;
using System.Runtime.InteropServices;

namespace TalbeTo.Utils {
    public class CoreDLL {
        [DllImport("Coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("coredll.dll")]
        internal static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("Coredll.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateDIBSection(IntPtr hdc, IntPtr hdr, uint colors, ref IntPtr pBits, IntPtr hFile, uint offset);
        [DllImport("coredll.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
        [DllImport("coredll.dll")]
        public static extern int DeleteDC(IntPtr hdc);
        [DllImport("coredll.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("coredll.dll")]
        public static extern IntPtr DeleteObject(IntPtr hObject);
        [DllImport("coredll.dll")]
        public static extern int BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);
        [DllImport("coredll.dll")]
        public static extern int StretchBlt(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest, IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, uint dwRop);
        /// <summary>
        /// Raster operation for BitBlt and StretchBlt that copies source pixels to the destination
        /// unchanged.
        /// </summary>
        public static uint SRCCOPY = 0x00CC0020;
    }
}
