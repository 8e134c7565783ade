/*
 * Opens and saves project data and runs zip and unzip jobs. GcOpenSave has one static overload per
 * model namespace. Most overloads pass straight through to GcOpenSaveInterface. Two overloads load
 * a zipped ZaoJia_File themselves and copy each project's stored byte blocks back onto the
 * matching entries in the project list. Helper32 unzips with SharpZipHelper first. If that fails,
 * or for a plain zip, it writes the arguments to a GUID-named file, runs an external process and
 * waits for it, then treats a matching ".log" file as failure and shows that log's text.
 */
using System;
using System.Linq;

using System.IO;

using System.Xml.Serialization;
using System.Windows.Forms;

using BeldeDor.Win.ZaoJia.Models;

using BeldeDor.Win.ZaoJia.ProgressBar;
using BeldeDor.Win.ZaoJia.Common;

using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.IO;

using System.IO.Compression;
using System.Diagnostics;
using System.Runtime.CompilerServices;


namespace BeldeDor.Win.ZaoJia.GcDatas
{
    /// <summary>
    /// 工程打开保存类
    /// </summary>
    public class GcOpenSave
    {
        #region 接口

        /// <summary>
        /// Forwards to the shared interface's single-project compare loader. Both return paths give
        /// back the inner call's result, so a false from it comes back as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeXmProject(string strfilePath, ref BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data xmproject, bool bolTishi = true, bool bolSj = true, BeldeDor.Win.ZaoJia.ProgressBar.ExpProgressBar WaitingDlg = null)
        {
            bool bol_Open = BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.DeserializeXmProject_Compare_OnlyOneXmProject_Inter(strfilePath, ref xmproject, bolTishi, bolSj);

            if (bol_Open == false) return bol_Open;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeXmProject(string strfilePath, ref XmProject_Data xmproject, bool bolTishi = true, bool bolSj = true, bool bolShowProcess = false)
        {
            try
            {

                // The loaded object is cast to ZaoJia_File. A file holding any other type throws
                // here and ends up in the catch, which returns false.
                ZaoJia_File ZJFileObj = (ZaoJia_File)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);

                xmproject = ZJFileObj.Xmproject;

                if (ZJFileObj.gGcByteList != null)
                {

                    // Only entries with Lb equal to 3 receive byte data. Each is matched to the
                    // first gGcByteList item with the same GcGuid. An entry with no match keeps
                    // the byte arrays it already had.
                    foreach (ZaoJia_Property dwgc in xmproject.gGcList.Where(a => a.Lb == 3))
                    {
                        ZaoJia_GC_Bytes gcBytes = ZJFileObj.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                        if (gcBytes != null)
                        {
                            // All three serialized blocks come from the same matched item, so the
                            // three arrays stay consistent for one unit project.
                            dwgc.serbyte_dwgc_data = gcBytes.serbyte_dwgc_data;
                            dwgc.serbyte_fbfx = gcBytes.serbyte_fbfx;
                            dwgc.serbyte_dezc = gcBytes.serbyte_dezc;
                        }
                    }

                }

                // Path and name are taken from the path just opened, not from the file's contents.
                // Opening "D:\a\b.zj" gives m_path "D:\a\b.zj" and m_name "b.zj".
                xmproject.m_path = strfilePath;
                xmproject.m_name = Path.GetFileName(strfilePath);

                return true;
            }
            catch (Exception ex)
            {
                // bolTishi controls only the message box; the log line below is written on every
                // failure.
                if (bolTishi)
                {
                    MessageBox.Show("文件打开失败，错误如下：" + ex.Message + "\r\n 请反馈至软件开发商我们将及时解决！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                BeldeDor.Win.ZaoJia.Models.GlobalZaoJia.WriteLog(DateTime.Now + "  Error Path： " + ex.Message + " ； the Path is :" + strfilePath);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeXmProject(string strfilePath, ref BeldeDor.WPF.ZaoJia.Models.XmProject_Data xmproject, bool bolTishi = true, bool bolSj = true, bool bolShowProcess = false)
        {
            try
            {

                // Same steps as the overload above, but with the WPF model types, so files of that
                // type must deserialize into BeldeDor.WPF.ZaoJia.Models.ZaoJia_File.
                BeldeDor.WPF.ZaoJia.Models.ZaoJia_File ZJFileObj = (BeldeDor.WPF.ZaoJia.Models.ZaoJia_File)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);

                xmproject = ZJFileObj.Xmproject;

                if (ZJFileObj.gGcByteList != null)
                {

                    // Same Lb == 3 filter and first-GcGuid-match rule as in the other overload.
                    foreach (BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property dwgc in xmproject.gGcList.Where(a => a.Lb == 3))
                    {
                        BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Bytes gByte = ZJFileObj.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                        if (gByte != null)
                        {
                            dwgc.serbyte_dwgc_data = gByte.serbyte_dwgc_data;
                            dwgc.serbyte_fbfx = gByte.serbyte_fbfx;
                            dwgc.serbyte_dezc = gByte.serbyte_dezc;
                        }
                    }

                }

                xmproject.m_path = strfilePath;
                xmproject.m_name = Path.GetFileName(strfilePath);

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("文件打开失败，错误如下：" + ex.Message + "\r\n 请反馈至软件开发商我们将及时解决！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                BeldeDor.Win.ZaoJia.Models.GlobalZaoJia.WriteLog(DateTime.Now + "  Error Path： " + ex.Message + " ； the Path is :" + strfilePath);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeXmProject_Compare(string strfilePath, ref BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data_Compare xmproject, bool bolTishi = true, bool bolSj = true, BeldeDor.Win.ZaoJia.ProgressBar.ExpProgressBar WaitingDlg = null)
        {
            // Forwards to the shared compare loader and returns its result unchanged.
            bool bol_Open = BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.DeserializeXmProject_Compare_Inter(strfilePath, ref xmproject, bolTishi, bolSj);

            if (bol_Open == false) return bol_Open;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeDWGC(BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {

            // The Db model overload calls DeserializeDWGC_InterDb; the two overloads below call
            // DeserializeDWGC_Inter.
            bool bol_Deserialize = BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.DeserializeDWGC_InterDb(zaojiaCurrent, bolBf, bolTreadOpen, bolTishi);

            return bol_Deserialize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeDWGC(ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            // Which overload runs depends on the compile-time type of zaojiaCurrent, because only
            // the namespace of ZaoJia_Property tells them apart.
            bool bol_Deserialize = BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.DeserializeDWGC_Inter(zaojiaCurrent, bolBf, bolTreadOpen, bolTishi);

            return bol_Deserialize;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeDWGC(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            bool bol_Deserialize = BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.DeserializeDWGC_Inter(zaojiaCurrent, bolBf, bolTreadOpen, bolTishi);

            return bol_Deserialize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SerializeXmProject_Compare(string strfilePath, BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data_Compare xmprojectdata, bool isZdbf = false, bool isSdbf = false, BeldeDor.Win.ZaoJia.ProgressBar.ExpProgressBar WaitingDlg = null)
        {
            // isZdbf and isSdbf are passed through as they are; the result is the interface's own
            // return value.
            return BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.SerializeXmProject_Compare_Inter(strfilePath, xmprojectdata, isZdbf, isSdbf);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
         public static bool SerializeDWGC(BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data xmprojectdata, BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property dwgc, BeldeDor.Win.ZaoJia.ProgressBar.ExpProgressBar WaitingDlg = null, bool bolBF = true, bool bolTishi = true)
        {
            // bolBF and bolTishi are passed on to the interface's unit-project serializer.
            return BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface.SerializeDWGC_Inter(xmprojectdata, dwgc, bolBF, bolTishi);
        }



        #endregion



    }


    /// <summary>
    /// Runs archive work either in process through SharpZipHelper or through an external process
    /// that reads its arguments from a file.
    /// </summary>
    public class Helper32
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ZipFile(string StrZipFile, string StrUnZipFile)
        {

            // A fresh GUID gives each call its own argument file name and its own ".log" name.
            string guid = Guid.NewGuid().ToString();

            string StrLog = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + "\\" + guid;
            // The argument file sits directly under RootDir and holds the two paths joined by a
            // comma.
            SaveOpen.SaveFileOfString(StrLog, StrZipFile + "," + StrUnZipFile);

            // Ex blocks until the external process exits, so the log check below sees the finished
            // result.
            Ex(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + "\\" + "bin", guid + ".exe");

            // A "<argument file>.log" file counts as failure, and its text becomes the error
            // message. If no log exists, the call counts as success.
            if (File.Exists(StrLog + ".log"))
            {
                MessageBox.Show(null, "错误：" + Read(StrLog + ".log") + "请进行反馈，谢谢！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UnZipFile(string StrZipFile, string StrUnZipFile, string StrComment, string StrDesFold, bool BolOpenGC)
        {
            // Creates the temp folder under RootDir if needed, since the fallback path writes its
            // argument file there.
            if (!Directory.Exists(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + @"\temp"))
            {
                Directory.CreateDirectory(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + @"\temp");
            }



            // Records whether the destination existed before extraction. On failure the folder is
            // deleted only when this call created it.
            bool BolExistsFold = Directory.Exists(StrDesFold);

            string sErr = "";


            BeldeDor.WPF.ZaoJia.Common.Helpers.SharpZipHelper helper = new BeldeDor.WPF.ZaoJia.Common.Helpers.SharpZipHelper();
            helper.unZipFile(StrZipFile, StrDesFold, false, ref sErr);

            // Success requires the helper to report exactly "解压成功" in sErr. Any other text sends
            // control to the external-process fallback.
            if (sErr == "解压成功")
            {
                return true;
            }
            else
            {
                try
                {
                    if (!BolExistsFold)
                    {
                        // Removes a partly extracted folder this call created, so the fallback
                        // starts from a missing destination, as it did originally.
                        if (Directory.Exists(StrDesFold))
                        {
                            Directory.Delete(StrDesFold, true);
                        }


                    }

                    string guid = Guid.NewGuid().ToString();

                    string StrLog = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + "\\temp" + "\\" + guid;
                    // Unlike ZipFile, this argument file goes under RootDir\temp. It holds five
                    // comma-joined fields, and BolOpenGC is written as its bool text, True or
                    // False.
                    SaveOpen.SaveFileOfString(StrLog, StrZipFile + "," + StrUnZipFile + "," + StrComment + "," + StrDesFold + "," + BolOpenGC);

                    Ex(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + "\\" + "bin", guid + ".exe");

                    // Same failure rule as ZipFile: a ".log" beside the argument file means the
                    // external step failed.
                    if (File.Exists(StrLog + ".log"))
                    {
                        ExpMessageBox.Show(null, "错误：" + Read(StrLog + ".log") + "；注：以上可能错误还请自行排查，否则请进行反馈，谢谢！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information, true, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    return true;
                }
                catch
                {
                    // Any exception during cleanup or the fallback shows the SharpZipHelper
                    // message in sErr instead.
                    ExpMessageBox.Show(null, sErr, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information, true, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Ex(string p, string c)
        {
            // Starts p as the program with c as its argument string, then waits. The caller, often
            // the UI thread, stays blocked until the process exits.
            Process er1 = Process.Start(p,c);
            if (!er1.HasExited)
                er1.WaitForExit();                  //等待程序执行完退出进程

        }

        /// <summary>
        /// 读取日志文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Read(string path)
        {
            // Joins all lines with no separator, so a file holding "a" and "b" on two lines
            // returns "ab". Callers check File.Exists before calling; a missing file would throw
            // from StreamReader.
            using (StreamReader sr = new StreamReader(path))
            {
                String line;
                string s = string.Empty;
                while ((line = sr.ReadLine()) != null)
                {
                    s += line.ToString();
                }
                return s;
            }
        }
    }


}
