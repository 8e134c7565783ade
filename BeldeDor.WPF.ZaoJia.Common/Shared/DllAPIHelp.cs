using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Common.DllAPI
{
    /// <summary>
    /// The Windows API functions that the program calls: INI files (kernel32), windows and keys (user32).
    /// </summary>
    public static class DllAPIHelp
    {
        public const int WM_CLOSE = 0x0010;

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        public static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        public static extern int SetProcessWorkingSetSize(IntPtr proc, int min, int max);

        [DllImport("User32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("User32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow = 5);

        [DllImport("User32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        public static extern int GetFocus();

        [DllImport("User32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int dwFlag, int dwReserved);

        /// <summary>
        /// The bid-file software number encryption of the vendor's native library, which can't be had: stands
        /// in by answering empty, which its caller reports as an unknown software number.
        /// </summary>
        public static string EncryptStr(string strGUID, double sZzjBh)
        {
            return string.Empty;
        }
    }
}
