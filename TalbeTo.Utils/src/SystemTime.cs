/*
 * Sets the device clock from a DateTime by copying its parts into a SYSTEMTIME and passing it to
 * the native SetSystemTime.
 */
using System;
using System.Runtime.InteropServices;

namespace TalbeTo.Utils {
    /// <summary>
    /// Eight 16-bit fields in this order, matching the native SYSTEMTIME layout that is marshalled
    /// by reference.
    /// </summary>
    public struct SYSTEMTIME { 
        public short wYear; 
        public short wMonth; 
        public short wDayOfWeek; 
        public short wDay; 
        public short wHour; 
         public short wMinute; 
        public short wSecond; 
        public short wMilliSeconds; 
    };

    public class SystemTime {
         
        [DllImport("coredll.dll",SetLastError=true)] 

        public static extern bool SetSystemTime([In] ref SYSTEMTIME st); 

        public static void SetSystemTime(DateTime dateTime)  {
            SYSTEMTIME st; 
            // Fields are copied without time-zone conversion, and the native SetSystemTime reads
            // them as UTC, so pass a UTC value. DayOfWeek casts to 0 for Sunday, as SYSTEMTIME
            // expects.
            st.wYear = (Int16)dateTime.Year; 
            st.wMonth = (Int16)dateTime.Month; 
            st.wDayOfWeek =(Int16)dateTime.DayOfWeek; 
            st.wDay =  (Int16)dateTime.Day; 
            st.wHour =  (Int16)dateTime.Hour; 
            st.wMinute =  (Int16)dateTime.Minute; 
            st.wSecond =  (Int16)dateTime.Second; 
            st.wMilliSeconds =  (Int16)dateTime.Millisecond; 
            SetSystemTime(ref st); 
        }
    }
}
