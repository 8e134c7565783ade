/*
 * Reports facts about the running Windows platform: a segment-wise comparison of dotted versions,
 * a mapping of Environment.OSVersion to a small enum, and a registry check for .NET Framework
 * 4.5.1 or later that reuses the comparison. All members are static and keep no state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class SystemPlatformHelper
    {
        /// <summary>
        /// 判断一个系统版本是否小于某一版本
        /// </summary>
        /// <param name="newver">系统当前版本</param>
        /// <param name="oldver">系统比较版本</param>
        /// <returns></returns>
        public static bool CompareVersion(string newver, string oldver)
        {
            // Starts true, so versions that are equal, including ones that differ only by trailing
            // zero segments, report true.
            bool isok = true;
            string[] oldarr = oldver.Split(new string[] { "." }, StringSplitOptions.None);
            string[] newarr = newver.Split(new string[] { "." }, StringSplitOptions.None);
            List<int> oldseg = new List<int>();
            List<int> newseg = new List<int>();
            //相同小版本的比较 
            int max = (oldarr.Length > newarr.Length) ? oldarr.Length : newarr.Length;
            // Both versions are padded with zeros to the longer length, so "4.5" is compared as
            // 4.5.0; int.Parse throws on any non-numeric segment such as "4.5b".
            for (int i = 0; i < max; i++)
            {
                oldseg.Add((i < oldarr.Length) ? int.Parse(oldarr[i]) : 0);
                newseg.Add((i < newarr.Length) ? int.Parse(newarr[i]) : 0);
            }
            // The first unequal segment decides, so the method returns true when newver is greater
            // than or equal to oldver. E.g. newver "4.7.2" against "4.5.1": 4 equals 4, then 5 < 7
            // breaks with true; newver "4.5" against "4.5.1" reaches 1 > 0 and yields false.
            for (int j = 0; j < oldseg.Count; j++)
            {
                if (oldseg[j] == newseg[j])
                    continue;
                else if (oldseg[j] < newseg[j])
                    break;
                else
                    isok = false;
                break;
            }
            return isok;
        }
        /// <summary>
        /// Checks Platform together with Major and Minor in order: NT 5.1 maps to WindowsXP, 6.0 to
        /// WindowsVista, 6.1 to Windows7 and 6.2 to Windows8, and anything else to Other.
        /// </summary>
        public static SystemType GetSystemType()
        {

            if (Environment.OSVersion.Platform == PlatformID.Win32Windows && Environment.OSVersion.Version.Minor == 10 && Environment.OSVersion.Version.Revision.ToString() == "2222A")
            {
                return SystemType.Windows98Second;
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1)
            {
                return SystemType.WindowsXP;
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0)
            {
                return SystemType.WindowsVista;
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
            {
                return SystemType.Windows7;
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 2)
            {
                return SystemType.Windows8;
            }
            else
                return SystemType.Other;
        }

        /// <summary>
        /// True only when the v4\Full key exists, its Install value is "1" and its Version is at
        /// least 4.5.1; if any step throws, the catch reports true rather than false.
        /// </summary>
        public static bool IsDotNetInstalled()
        {
            try
            {
                bool state = false;
                RegistryKey netReg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
                if (netReg != null
                    && netReg.GetValue("Install", true).ToString() == "1"
                    && CompareVersion(netReg.GetValue("Version", true).ToString(), "4.5.1"))
                {
                    state = true;
                }
                return state;
            }
            catch
            {
                return true;
            }

        }

        public enum SystemType
        {
            Windows98Second,
            WindowsXP,
            WindowsVista,
            Windows7,
            Windows8,
            Other
        }

    }
}
