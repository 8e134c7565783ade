/*
 * Runs one command-line task per start and exits without a main form. A single argument without
 * '|' runs a NetRockey action that writes its results to config.ini or reads them back. A single
 * "name|mode" argument waits for that process to end and copies a 64- or 32-bit compression
 * executable into place. Two or more arguments read a command file from the license folder and
 * unzip, zip or convert according to the second argument. Every handled path ends with exit code
 * 0, failures included.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using Beldedor.Lock;
using System.Text.RegularExpressions;
using BeldeDor.WPF.ZaoJia.Common.Encrypt;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.IO;
using System.Linq;
using BeldeDor.Interface;
using BeldeDor.Interface.GcDatas;
using System.Threading;
using BeldeDor.WPF.ZaoJia.Common;

namespace Launcher
{
    static class AppLauncher
    {
        /// <summary>
        /// Holds the command file's text and is set only on the path that reads a file from the
        /// license folder.
        /// </summary>
        public static string FileContent = string.Empty;//文件内容

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            #region 参数审核
            if (args.Length == 1)
            {
                // The argument's value picks the action, and any other value does nothing. Either
                // way the process exits here with code 0, even on failure.
                if (args[0].IndexOf("|") < 0)
                {
                    try
                    {
                        switch (args[0])
                        {
                            case "0":
                                bool IsSucess = NetRockey.CheckWLS();
                                // Results go to the [nets] section of config.ini beside the
                                // executable; wlgIndex joins HandleWLG with '|', so handles 3 and
                                // 7 give "3|7", which case "1" reads back.
                                DllAPIHelp.WritePrivateProfileString("nets", "flag", IsSucess.ToString(), System.Windows.Forms.Application.StartupPath + "\\config.ini");
                                DllAPIHelp.WritePrivateProfileString("nets", "state", NetRockey.g_StrWLSHid.ToString(), System.Windows.Forms.Application.StartupPath + "\\config.ini");
                                DllAPIHelp.WritePrivateProfileString("nets", "info", NetRockey.FindWLS(), System.Windows.Forms.Application.StartupPath + "\\config.ini");
                                string temp = string.Empty;
                                temp = string.Join("|", NetRockey.HandleWLG);
                                DllAPIHelp.WritePrivateProfileString("nets", "wlgIndex", temp, System.Windows.Forms.Application.StartupPath + "\\config.ini");
                                break;
                            case "1":
                                StringBuilder tmp = new StringBuilder(255);
                                // The 255-character buffer truncates longer values, which would
                                // cut the handle list short.
                                DllAPIHelp.GetPrivateProfileString("nets", "wlgIndex", "", tmp, 255, System.Windows.Forms.Application.StartupPath + "\\config.ini");
                                string temp2 = tmp.ToString();
                                if (!String.IsNullOrEmpty(temp2))
                                {
                                    // Empty pieces are dropped, so "3||7" gives 3 and 7; a
                                    // non-numeric piece makes ushort.Parse throw, which lands in
                                    // the catch and ends the process before CloseDog.
                                    NetRockey.HandleWLG.AddRange(temp2.Split('|').Where(p => !String.IsNullOrEmpty(p)).Select(q => ushort.Parse(q)));
                                    NetRockey.CloseDog();
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                        Environment.Exit(0);
                    }
                    Environment.Exit(0);
                }
                else
                {
                    try
                    {
                        // The form is "processName|mode": mode 0 installs the x64 executable, 1
                        // the x86 one, and anything else, including an empty part after '|', does
                        // nothing.
                        string[] vs0 = args[0].Split('|');
                        switch (vs0[1])
                        {
                            case "0":
                                ReplaceZipExecutable(vs0[0], true);
                                break;
                            case "1":
                                ReplaceZipExecutable(vs0[0], false);
                                break;
                            default:
                                break;
                        }
                        Environment.Exit(0);
                    }
                    catch
                    {
                        Environment.Exit(0);
                    }
                }
            }
            if (args.Length > 1)
            {
                // args[0] names a command file in the license folder; if that file is missing,
                // nothing is logged and Main falls through to Application.Exit.
                string filepath = AppDomain.CurrentDomain.BaseDirectory + "license\\" + args[0];
                if (File.Exists(filepath))
                {
                    try
                    {
                        // Line breaks are dropped while reading, so the command must work as a
                        // single line.
                        FileContent = AppLauncher.ReadFileText(filepath);
                        switch (args[1])
                        {
                            case "0":
                                XceedZipInter.UnZipFile(FileContent);
                                break;
                            case "1":
                                XceedZipInter.ZipFile(FileContent);
                                break;
                            case "2":
                                // Mode 2 expects "first#second"; without a '#', files[1] throws
                                // and the catch below logs the message.
                                string[] files = Regex.Split(FileContent, "#", RegexOptions.IgnoreCase);
                                string msg = ConvertMDB_AllFunction.convert_MDB13(files[0], files[1]);
                                if (msg != "") SaveOpen.SaveFileOfString(filepath + ".log", msg);
                                break;
                            default:
                                break;
                        }

                        Environment.Exit(0);
                    }
                    catch (System.Exception ex)
                    {
                        // Failures are logged to the command file's name plus ".log", and the
                        // process still exits with 0.
                        SaveOpen.SaveFileOfString(filepath + ".log", ex.Message);
                        Environment.Exit(0);
                    }
                }
            }
            #endregion
            Application.Exit();
        }
        /// <summary>
        /// 返回进程句柄
        /// </summary>
        static Process Exists(string proName)
        {
            // Returns the first running process with that name, or null when none is running.
            Process[] myPro = Process.GetProcessesByName(proName);
            return myPro.FirstOrDefault();
        }
        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns></returns>
        public static string ReadFileText(string filepath)
        {
            // Lines are joined with no separator, so a file with "a" and "b" on two lines gives
            // "ab".
            using (StreamReader sr = new StreamReader(filepath))
            {
                String line;
                String stringValue = string.Empty;
                while ((line = sr.ReadLine()) != null)
                {
                    stringValue += line.ToString();
                }
                return stringValue;
            }
        }
        /// <summary>
        /// 等待进程退出后，替换压缩组件exe
        /// </summary>
        /// <param name="proName"></param>
        static string ReplaceZipExecutable(string proName, bool isUNZIP)
        {
            // Polls once a second with no time limit, so this blocks for as long as the named
            // process runs.
            while (Exists(proName) != null)
            {
                Thread.Sleep(1000);
            }
            string conExe = (AppDomain.CurrentDomain.BaseDirectory + "XceedZip.exe");
            if (isUNZIP)
            {
                // On a 32-bit system the 64-bit request returns at once, before the Is64 entry
                // below is written.
                if (!Environment.Is64BitOperatingSystem) return "";
                string XceedZippath = AppDomain.CurrentDomain.BaseDirectory + "x64\\XceedZip.exe";
                if (File.Exists(XceedZippath))
                {
                    File.Copy(XceedZippath, conExe, true);
                    // After copying, the MD5 hashes of both files are compared; a mismatch shows a
                    // notice and writes a marker into RestartInfo.ini.
                    string md_A = Md5.MDFile(XceedZippath);
                    string md_B = Md5.MDFile(conExe);
                    if (md_A != md_B)
                    {
                        MessageBox.Show("您请求解析压缩包的系统架构或版本不支持（64bit），请联系管理员提供32bit压缩文件给您！",
                            "第三方logo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        SaveOpen.SaveFileOfString(System.AppDomain.CurrentDomain.BaseDirectory + "RestartInfo.ini", "EDX");
                    }
                }
            }
            else
            {

                string XceedZippath = AppDomain.CurrentDomain.BaseDirectory + "\\x86\\XceedZip.exe";
                // When the variant's file is absent, no copy happens, but the Is64 entry is still
                // written.
                if (File.Exists(XceedZippath))
                {
                    File.Copy(XceedZippath, conExe, true);
                    string md_A = Md5.MDFile(XceedZippath);
                    string md_B = Md5.MDFile(conExe);
                    if (md_A != md_B)
                    {
                        MessageBox.Show("您请求解析压缩包的系统架构或版本不支持（32bit），请联系管理员提供64bit压缩文件给您！",
                            "第三方logo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        SaveOpen.SaveFileOfString(System.AppDomain.CurrentDomain.BaseDirectory + "RestartInfo.ini", "EDU");
                    }
                }
            }
            // Records the requested variant as "True" or "False" under [Restart] Is64 in
            // config.ini; the return value is always empty.
            DllAPIHelp.WritePrivateProfileString("Restart", "Is64", isUNZIP.ToString(), System.AppDomain.CurrentDomain.BaseDirectory + "config.ini");
            return "";
        }
    }
}
