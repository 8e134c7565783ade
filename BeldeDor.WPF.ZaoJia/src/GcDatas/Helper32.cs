/*
 * Wraps archive and zlib operations for the application. ZipFile and UnZipFile call SharpZipHelper
 * in-process. ZipFileXceed, ZipFileXceed_List and the two zlib methods hand their work to
 * ZaoJiaSels.exe instead. Each of those writes its paths, space-separated, into a new GUID-named
 * file under RootDir\CacheDir, starts the tool with that GUID plus an operation suffix and blocks
 * until the tool exits. A "<guid>.ltp" file beside the request is treated as the tool's failure
 * report, and Read turns that report into one string for display.
 */
using System;
using System.IO;
using System.Xml.Serialization;


using System.Windows;

using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Runtime.CompilerServices;


namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public class Helper32
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZipFile(string StrZipFile, string StrUnZipFile)
        {
            BeldeDor.WPF.ZaoJia.Common.Helpers.SharpZipHelper hppZipSff = new BeldeDor.WPF.ZaoJia.Common.Helpers.SharpZipHelper();
            hppZipSff.ZipFile(StrZipFile, StrUnZipFile);
            // The helper's outcome is not inspected, so true only means the helper call returned
            // without throwing.
            return true;
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="StrZipFile"></param>
        /// <param name="StrUnZipFile"></param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZipFileXceed(string StrZipFile, string StrUnZipFile)
        {
            // A fresh GUID gives each call its own request file, so a report left by an earlier
            // call is never picked up.
            string strGazip = Guid.NewGuid().ToString();
            string strGazipFile = DirHelper.RootDir + @"\CacheDir\" + strGazip;
            // The tool reads both paths from this file, joined by one space, e.g. "C:\a.zip
            // C:\b.txt".
            BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfString(strGazipFile, StrZipFile + " " + StrUnZipFile);
            // Only the GUID and the ".spit" suffix are passed, not the full path. The call blocks
            // until the tool exits, so the check below sees its final output.
            ShelExecuteRundDLLExe(DirHelper.RootDir + "\\bin\\ZaoJiaSels.exe", strGazip + ".spit");
            // A report file next to the request means the tool failed; its text is shown to the
            // user and false is returned.
            if (File.Exists(strGazipFile + ".ltp"))
            {
                MessageBox.Show(null, "注意：" + Read(strGazipFile + ".ltp") + "", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 压缩文件2
        /// </summary>
        /// <param name="StrZipFile"></param>
        /// <param name="ListStrUnZipFile"></param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZipFileXceed_List(string StrZipFile, List<string> ListStrUnZipFile)
        {
            string strGazip = Guid.NewGuid().ToString();
            string strGazipFile = DirHelper.RootDir + @"\CacheDir\" + strGazip;
            string strAll = StrZipFile;
            foreach (string item in ListStrUnZipFile)
            {
                // The zip path comes first, then every item, each preceded by one space. For
                // example, "a.zip" with ["x","y"] gives "a.zip x y", and an empty list leaves only
                // the zip path.
                strAll = strAll + @" " + item;
            }
            BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfString(strGazipFile, strAll);
            // Same tool and ".spit" suffix as ZipFileXceed; only the number of paths in the
            // request file differs.
            ShelExecuteRundDLLExe(DirHelper.RootDir + "\\bin\\ZaoJiaSels.exe", strGazip + ".spit");
            if (File.Exists(strGazipFile + ".ltp"))
            {
                MessageBox.Show(null, "注意：" + Read(strGazipFile + ".ltp") + "", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;

        }

        /// <summary>
        /// 解压缩文件(带备注）
        /// </summary>
        /// <param name="StrZipFile"></param>
        /// <param name="StrUnZipFile"></param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UnZipFile(string StrZipFile, string StrUnZipFile, string StrComment, string StrDesFold, bool BolOpenGC)
        {

            // Only this method creates CacheDir; the methods that write request files into it do
            // not create it themselves.
            if (!Directory.Exists(DirHelper.RootDir + @"\CacheDir"))
            {
                Directory.CreateDirectory(DirHelper.RootDir + @"\CacheDir");
            }
            string szTempFile = "";
            // Only StrZipFile and StrDesFold reach the helper, with false as its third argument.
            BeldeDor.WPF.ZaoJia.Common.Helpers.SharpZipHelper hppZipSff = new BeldeDor.WPF.ZaoJia.Common.Helpers.SharpZipHelper();
            // The helper reports through its out value: "解压成功" means success, anything else is
            // the message to show.
            hppZipSff.unZipFile(StrZipFile, StrDesFold, false, ref szTempFile);
            if (szTempFile == "解压成功")
            {
                return true;
            }
            else
            {
                // Failures go through ExpMessageBox with an information icon, unlike the asterisk
                // MessageBox used by the tool-based methods.
                ExpMessageBox.Show(null, szTempFile, "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return false;
            }

        }


        #region "内部函数"

        /// <summary>
        /// 运行 压缩文件函数里面的扩展工具函数
        /// </summary>
        /// <param name="StrExeFile"></param>
        /// <param name="StrArg"></param>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShelExecuteRundDLLExe(string StrExeFile, string StrArg)
        {
            // WaitForExit makes every caller synchronous: the calling thread stays blocked until
            // the tool finishes, and only then do callers look for the .ltp file.
            System.Diagnostics.Process hppShellRunSmd = System.Diagnostics.Process.Start(StrExeFile, StrArg);
            if (!hppShellRunSmd.HasExited)
                hppShellRunSmd.WaitForExit();
        }


        /// <summary>
        /// 读取文件的所有内容
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Read(string path)
        {
            // StreamReader throws if the path does not exist; every caller here checks File.Exists
            // first.
            using (StreamReader sr = new StreamReader(path))
            {
                string line;
                string strCon = string.Empty;
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines are joined with no separator, so a report "bad\r\nfile" becomes
                    // "badfile".
                    strCon += line.ToString();
                }
                return strCon;
            }
        }

        /// <summary>
        /// zlib格式压缩文件
        /// </summary>
        /// <param name="StrSrcFile"></param>
        /// <param name="StrToFile"></param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZLibCompressFile(string StrSrcFile, string StrToFile)
        {
            
            string strGazip = Guid.NewGuid().ToString();
            string strGazipFile = DirHelper.RootDir + @"\CacheDir\" + strGazip;
            BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfString(strGazipFile, StrSrcFile + " " + StrToFile);
            // Differs from the zip requests only in the ".compresszlib" suffix; source and target
            // paths are written in that order.
            ShelExecuteRundDLLExe(DirHelper.RootDir + "\\bin\\ZaoJiaSels.exe", strGazip + ".compresszlib");
            if (File.Exists(strGazipFile + ".ltp"))
            {
                MessageBox.Show(null, "注意：" + Read(strGazipFile + ".ltp") + "", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;

        }

        /// <summary>
        /// zlib格式解压缩文件
        /// </summary>
        /// <param name="StrSrcFile"></param>
        /// <param name="StrToFile"></param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZLibDeCompressFile(string StrSrcFile, string StrToFile)
        {
            
            string strGazip = Guid.NewGuid().ToString();
            string strGazipFile = DirHelper.RootDir + @"\CacheDir\" + strGazip;
            BeldeDor.WPF.ZaoJia.Common.IO.SaveOpen.SaveFileOfString(strGazipFile, StrSrcFile + " " + StrToFile);
            ShelExecuteRundDLLExe(DirHelper.RootDir + "\\bin\\ZaoJiaSels.exe", strGazip + ".decompresszlib");
            // Unlike the compress path, a failure report is not shown; the caller only gets false
            // and the .ltp text is left unread.
            if (File.Exists(strGazipFile + ".ltp"))
            {
                return false;
            }
            return true;

        }


        #endregion
    }
}
