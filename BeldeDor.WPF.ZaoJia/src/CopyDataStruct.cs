/*
 * Holds a numeric tag, a byte count and a string payload, named and ordered like the Win32
 * COPYDATASTRUCT.
 */
using System;

namespace BeldeDor.WPF.ZaoJia
{
    public struct CopyDataStruct
    {
        public IntPtr dwData;
        public int cbData;
        public string lpData;
    }
}
