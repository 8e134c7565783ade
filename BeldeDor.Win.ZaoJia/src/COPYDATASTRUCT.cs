/*
 * Mirrors the Win32 COPYDATASTRUCT layout, with lpData marshalled as an ANSI string, for passing
 * data between programs in WM_COPYDATA messages.
 */
using System;
using System.Runtime.InteropServices;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 结构体主要用于一个Windows Form程序向另一个Windows Form程序传递参数
    /// </summary>
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
