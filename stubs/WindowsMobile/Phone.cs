// Stand-in for Microsoft.WindowsMobile.Telephony.Phone, the device's telephone.
// This host places no calls: Talk records the number it was asked to dial.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsMobile.Telephony
{
    public class Phone
    {
        public static readonly List<string> DialledNumbers = new List<string>();

        public void Talk(string phoneNumber)
        {
            lock (DialledNumbers)
                DialledNumbers.Add(phoneNumber);
            Console.Error.WriteLine("Phone stand-in: dialling " + phoneNumber);
        }
    }
}
