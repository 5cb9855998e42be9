/*
 * Fills the Windows CE memory status structure through coredll's GlobalMemoryStatus. The
 * sequential layout marshals the eight uint fields in declared order onto the native struct, and
 * the wrapper returns false instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace TalbeTo.Utils {
    // Windows CE's MEMORYSTATUS; the callers read dwAvailPhys as ullAvailPhys.
    [StructLayout(LayoutKind.Sequential)]
    public class MemoryStatus {
        public uint dwLength;
        public uint dwMemoryLoad;
        public uint dwTotalPhys;
        public uint ullAvailPhys;
        public uint dwTotalPageFile;
        public uint dwAvailPageFile;
        public uint dwTotalVirtual;
        public uint dwAvailVirtual;

        [DllImport("coredll.dll")]
        private static extern void GlobalMemoryStatus([In, Out] MemoryStatus lpBuffer);

        public static bool GlobalMemoryStatusWinCE(MemoryStatus status) {
            try {
                // The length field must hold the struct size before the call; eight 4-byte fields
                // give 32.
                status.dwLength = (uint)Marshal.SizeOf(typeof(MemoryStatus));
                GlobalMemoryStatus(status);
                return true;
            } catch (Exception) {
                return false;
            }
        }
    }
}
