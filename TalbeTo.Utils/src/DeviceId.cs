/*
 * Reads the device identifier through the Windows CE GetDeviceUniqueID call, passing an ASCII
 * application-data string, and returns the result as uppercase hex.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TalbeTo.Utils {
    public class DeviceId {
        [DllImport("coredll.dll")]
        private static extern int GetDeviceUniqueID(byte[] pbApplicationData, int cbApplicationData, int dwDeviceIDVersion, byte[] pbDeviceIDOutput, ref int pcbDeviceIDOutput);

        public static bool RegistrationCorrect { get; set; }

        public static string GetDeviceID() {
            byte[] appData = Encoding.ASCII.GetBytes("TalbeTo.Utils");
            byte[] id = new byte[20];
            // size is passed in as the buffer length and read back as the byte count the call
            // wrote, which the loop then uses.
            int size = id.Length;
            GetDeviceUniqueID(appData, appData.Length, 1, id, ref size);
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < size; i++) {
                // X2 gives each byte two uppercase digits, e.g. 0x0A becomes "0A", so 20 bytes
                // give 40 characters.
                text.Append(id[i].ToString("X2"));
            }
            return text.ToString();
        }
    }
}
