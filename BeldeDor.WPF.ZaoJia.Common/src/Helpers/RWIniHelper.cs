/*
 * Reads and writes INI files through the Win32 profile-string functions in kernel32, passing the
 * file path on each call. It also exposes the shell32 ShellExecute call with a typed show-window
 * argument. The class keeps no state.
 */
using System;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// 操作INI文件.
    /// </summary>
    public class RWIniHelper
    {
        /// <summary>
        /// The API copies the value into retVal, writing at most size characters including the
        /// terminating null.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string value, string filePath);
        #region INI Get Set

        /// <summary>
        /// Values follow the Win32 show-window constants, and some names share a value: SW_NORMAL
        /// and SW_SHOWNORMAL are both 1.
        /// </summary>
        public enum ShowCommands
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_FORCEMINIMIZE = 11,
            SW_MAX = 11,
        }
        /// <summary>
        /// The ShowCommands value is marshalled as its integer for the show-command argument, and
        /// the raw IntPtr result is returned.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern IntPtr ShellExecute(
            IntPtr hwnd,
            string lpOperation,
            string lpFile,
            string lpParameters,
            string lpDirectory,
            ShowCommands nShowCmd);


        /// <summary>
        /// 读取指定section:部分,指定key中的值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string ReadValue(string section, string key, string sPath)
        {
            // The 255-character buffer caps the result, so longer values come back truncated. A
            // missing section or key yields the empty default passed below.
            StringBuilder sbOut = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", sbOut, 255, sPath);
            return sbOut.ToString();
        }

        /// <summary>
        /// 写入指定section:部分,指定key中的值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void WriteValue(string section, string key, string value, string sPath)
        {
            // Writes the value into the file, adding the section or key when absent.
            WritePrivateProfileString(section, key, value, sPath);
        }

        #endregion
    }
}
