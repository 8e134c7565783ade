/*
 * Loads and saves project files. Opening unzips a container into an XmProject_Data and reattaches
 * stored byte blobs, keyed by GcGuid, to the gGcList entries whose Lb is 3. It then runs upgrade
 * and initialisation steps; each entry's own data is unpacked later, either synchronously by
 * DeserializeDWGC_Inter or on background threads by LoadDwgcDataByTread_Inter. Saving works in
 * reverse: SerializeDWGC_Inter packs an entry's live data into its serbyte_* fields, and
 * SerializeXmProject_Inter writes those fields out through a temporary file. The serbyte_* fields
 * are the state these steps share, and IsInit marks when a background load has finished, which
 * WaitLoadData polls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System.Threading;
using System.Windows;

namespace BeldeDor.WPF.ConvertData.GcDatas
{
    /// <summary>
    /// 工程数据文件存取与初始化文件类
    /// </summary>
    public class GcOpenSaveInterface
    {
        #region 打开文件



        /// <summary>
        /// 反序列化xm
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="xmproject"></param>
        /// <param name="bolTishi"></param>
        /// <param name="bolSj"></param>
        /// <param name="bolShowProcess"></param>
        /// <returns></returns>
        public static bool DeserializeXmProject_Inter(string strfilePath, ref XmProject_Data xmproject, bool bolTishi = true, bool bolSj = true, bool bolShowProcess=false)
        {
            try
            {
                // Clears the read-only flag before anything else, so a later save that overwrites
                // this path with File.Copy is not refused because of that flag.
                RemoveFileReadonlyAttribute(strfilePath);
                // The container holds the project object plus a separate list of per-entry byte
                // blobs. If the file holds some other type, the cast throws, and the catch below
                // turns that into a false result.
                ZaoJia_File zaojialist = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);
                xmproject = zaojialist.Xmproject;
                // Progress values rise through 28, 35, 48 and 50 on this path, leaving the rest of
                // the bar to whatever the caller does next.
                if (bolShowProcess)
                    WaitingDlg.SetProgress(28);
                if (xmproject.m_fileinfo != null)
                {
                    //加载文件文件密码
                    if (!string.IsNullOrWhiteSpace(xmproject.m_fileinfo.Pwd))
                    {
                        // The splash window is closed before the modal password dialog and
                        // reopened at 30 afterwards. If the dialog reports failure, the method
                        // returns false, but xmproject has already been assigned through the ref
                        // parameter.
                        if (bolShowProcess)
                            WaitingDlg.ExitSplasher();
                        var view = new frmInputPassWordView(xmproject.m_fileinfo.Pwd);
                        view.ShowDialog();
                        if (!view.GetResult())
                            return false;
                        if (bolShowProcess)
                            WaitingDlg.InitSplasher("正在打开文件，请稍候...", 30, false);
                    }
                }

                #region 加载存储的工程结构二进制数据到工程属性中
                // Each Lb 3 entry takes the first blob whose GcGuid matches. Entries with no match
                // keep their current byte fields, and a null gGcByteList skips this step entirely.
                if (zaojialist.gGcByteList != null)
                {
                    foreach (ZaoJia_Property dwgc in xmproject.gGcList.Where(h => h.Lb == 3))
                    {
                        ZaoJia_GC_Bytes gc = zaojialist.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                        if (gc != null)
                        {
                            dwgc.serbyte_dwgc_data = gc.serbyte_dwgc_data;
                            dwgc.serbyte_fbfx = gc.serbyte_fbfx;
                            dwgc.serbyte_dezc = gc.serbyte_dezc;
                        }
                    }

                }
                #endregion
                // Path and name come from the path actually opened, not from stored values. Later
                // saves use m_name for the file header and m_path for error backups.
                xmproject.m_path = strfilePath;
                xmproject.m_name = Path.GetFileName(strfilePath);
                if (bolShowProcess)
                    WaitingDlg.SetProgress(35);
                #region 老文件升级
                // The upgrader returns an empty string when it has nothing to report. A message
                // containing "文件格式不正确" is fatal and only offers OK. Any other message lets the
                // user continue with Yes or stop with No.
                if (bolSj)
                {
                    VersionUpgrader gcbbsj = new VersionUpgrader();
                    string strMs = gcbbsj.ProjectBanBenSJ2013(xmproject, bolShowProcess);
                    if (strMs != "")
                    {
                        if (bolShowProcess)
                        {
                            WaitingDlg.ExitSplasher();
                        }

                        if (strMs.IndexOf("文件格式不正确", StringComparison.Ordinal) >= 0)
                        {
                            MessageBox.Show(strMs, "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                        MessageBoxResult result = MessageBox.Show(strMs + "\r\n或者点击【是】按钮继续操作、点击【否】按钮取消操作。", "蔚领预算V20.0", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.No)
                        {
                            return false;
                        }
                    }
                }
                #endregion
                if (bolShowProcess)
                    WaitingDlg.SetProgress(48);
                // Project-level initialisation runs only after any upgrade has been accepted.
                GcDataInitialFile.GcDtInitialFile(xmproject);
                if (bolShowProcess)
                    WaitingDlg.SetProgress(50);

                return true;
            }
            catch (Exception ex)
            {
                // On any exception the splash is closed and the error is always logged. The
                // message box appears only when bolTishi is true, and the result is false.
                if (bolShowProcess)
                    WaitingDlg.ExitSplasher();
                if (bolTishi)
                {
                    MessageBox.Show("文件操作出现异常，错误信息：" + ex.Message + "。\r\n\r\n详细异常信息已经记录在软件错误日志里。", "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                GlobalZaoJia.WriteLog(System.DateTime.Now + "  SerializeXmProject_Inter：" + ex.Message + "，" + strfilePath);
                return false;
            }
        }

        /// <summary>
        /// 将文件只读多取消或取消只读权限
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void RemoveFileReadonlyAttribute(string filePath)
        {
            // A null, empty or missing path returns silently.
            if (string.IsNullOrEmpty(filePath)) return;
            if (!File.Exists(filePath)) return;
            FileAttributes fileAttribute = File.GetAttributes(filePath);
            // Only the ReadOnly bit is removed and other attributes are kept. For example,
            // ReadOnly|Archive becomes Archive.
            if ((fileAttribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(filePath, fileAttribute & ~FileAttributes.ReadOnly);
            }
        }


        /// <summary>
        /// 加载更新文件数据
        /// </summary>
        /// <param name="zaojiaCurrent"></param>
        /// <param name="bolBf"></param>
        /// <param name="bolTreadOpen">按单位工程分别打开(指定按同步方式显示)</param>
        public static bool DeserializeDWGC_Inter(ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            try
            {

                // Entries whose Lb is not 3 carry no data to load, so they count as success.
                if (zaojiaCurrent.Lb != 3)
                {
                    return true;
                }
                // In threaded mode this only starts background deserialization through intLx 2 and
                // returns true at once. dwgc_data is filled in later by that thread, and
                // GcDtInitial is not called on this path.
                if (bolTreadOpen)
                {
                    //备份数据
                    if (bolBf)
                    {
                        //初始化文件
                        GcDataInitialFile.GcPropertyBf(zaojiaCurrent);
                    }

                    if (zaojiaCurrent.dwgc_data == null)
                    {
                        LoadDwgcDataByTread_Inter(null, zaojiaCurrent, 2);
                    }
                }
                else
                {
                    //备份数据
                    if (bolBf)
                    {
                        //初始化文件
                        GcDataInitialFile.GcPropertyBf(zaojiaCurrent);
                    }

                    // Data that is already loaded is not deserialized again; only the backup and
                    // GcDtInitial run.
                    if (zaojiaCurrent.dwgc_data == null)
                    {

                        // Null bytes give a null dwgc_data. LoadFileGcProperties then returns
                        // false, which sends control into the error branch.
                        zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);
                        if (!LoadFileGcProperties(zaojiaCurrent))
                        {
                            ExpMessageBox.Show(null, "程序运行出现异常，无法加载分部分项文件数据，程序操作被中断。", "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None, MessageBoxOptions.DefaultDesktopOnly);
                            // The owning project is looked up in GlobalZaoJia.LstXm so its file
                            // can be copied into the error backup folder. The GUID prefix keeps
                            // each copy's name distinct.
                            XmProject_Data _zaojiafile = GlobalZaoJia.LstXm.FirstOrDefault(h => h.gGcList.Contains(zaojiaCurrent));
                            if (_zaojiafile != null)
                            {
                                File.Copy(_zaojiafile.m_path, DirHelper.DataDir + @"错误文件备份\" + System.Guid.NewGuid().ToString() + @"_" + _zaojiafile.m_name, true);
                            }

                            // Partially loaded data is disposed and cleared, so the next call
                            // deserializes again instead of treating the entry as loaded.
                            if (zaojiaCurrent.dwgc_data != null)
                            {
                                zaojiaCurrent.dwgc_data.Dispose();
                                zaojiaCurrent.dwgc_data = null;
                            }

                            return false;
                        }
                        // A message containing "程序运行出现" is shown and loading continues. Any other
                        // message asks Yes or No, and No returns false while leaving dwgc_data
                        // loaded.
                        DwgcDataSJ gcbbsj = new DwgcDataSJ();
                        string strMs = gcbbsj.DwgcBanBenSJ2013(zaojiaCurrent);
                        if (strMs != "")
                        {
                            if (strMs.Contains("程序运行出现"))
                            {
                                ExpMessageBox.Show(null, strMs, "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                            else
                            {
                                MessageBoxResult result = ExpMessageBox.Show(null, strMs + "\r\n或者点击【是】按钮继续操作、点击【否】按钮取消操作。", "蔚领预算V20.0", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (result == MessageBoxResult.No)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    GcDataInitialFile.GcDtInitial(zaojiaCurrent);
                }
                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("文件操作出现异常，错误信息：" + ex.Message + "。\r\n\r\n详细异常信息已经记录在软件错误日志里。", "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                // The log entry records the entry's F_Name so the failing entry can be identified.
                GlobalZaoJia.WriteLog(System.DateTime.Now + "  DeserializeDWGC_Inter：" + ex.Message + "\r\n  工程名：" + zaojiaCurrent.GetValue("F_Name"));

                return false;
            }
        }
        /// <summary>
        /// 用多线程方式加载数据
        /// </summary>
        /// <param name="xmprojectdata"></param>
        /// <param name="dwgc"></param>
        /// <param name="intLx"></param>
        /// <returns></returns>
        public static bool LoadDwgcDataByTread_Inter(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, int intLx = 1)
        {
            try
            {
                #region 启用多线程加载
                // Mode 1 is the second stage. It waits for dwgc_data to be assigned, for example
                // by the mode 2 branch below, then finishes loading on a new thread.
                if (intLx == 1)
                {
                    if (xmprojectdata == null)
                        return true;
                    if (dwgc == null)
                        return true;
                    // With no stored bytes there is nothing to wait for, so the method returns
                    // false.
                    if (dwgc.serbyte_dwgc_data == null)
                    {
                        return false;
                    }
                    // Polls every 5 ms on the calling thread until dwgc_data is non-null.
                    do
                    {
                        Thread.Sleep(5);
                    }
                    while (dwgc.dwgc_data == null);
                    // IsInit is cleared before the thread starts, so WaitLoadData blocks until the
                    // thread finishes. Every exit path of the thread sets IsInit back to true,
                    // including failures and the catch.
                    dwgc.IsInit = false;
                    Thread t1 = new Thread(() =>
                        {
                            try
                            {
                            if (!LoadFileGcProperties(dwgc))
                            {
                                // IsInit is set before the backup copy, so anyone waiting is
                                // released even if the copy throws. A throwing copy lands in the
                                // catch, which sets IsInit again.
                                ExpMessageBox.Show(null, "程序运行出现异常，无法加载分部分项文件数据，程序操作被中断。", "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None, MessageBoxOptions.DefaultDesktopOnly);
                                dwgc.IsInit = true;
                                File.Copy(xmprojectdata.m_path, DirHelper.DataDir + @"错误文件备份\" + System.Guid.NewGuid().ToString() + @"_" + xmprojectdata.m_name, true);
                                return;
                            }

                            DwgcDataSJ gcbbsj = new DwgcDataSJ();
                            string strMs = gcbbsj.DwgcBanBenSJ2013(dwgc);

                            if (strMs != "")
                            {
                                // Unlike the synchronous path, a non-fatal upgrade message cannot
                                // be answered here. Loading stops with IsInit true, and
                                // GcDtInitialFile is not run.
                                if (strMs.Contains("程序运行出现"))
                                {
                                    ExpMessageBox.Show(null, strMs, "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                                }
                                else
                                {
                                    ExpMessageBox.Show(null, strMs + "\r\n请取消此窗口，再进行操作。", "蔚领预算V20.0", MessageBoxButton.OK,
                                                        MessageBoxImage.Exclamation);
                                    dwgc.IsInit = true;
                                    return;
                                }
                            }

                            GcDataInitialFile.GcDtInitialFile(xmprojectdata, dwgc, false);
                            // F_FlagCalData is stored as a string, and a missing value counts as
                            // "false". The flag is cleared before CalAll and set back to "true" if
                            // CalAll returns false, so a failed calculation stays pending for the
                            // next load. A value bool.Parse rejects throws into the catch.
                            if (bool.Parse(dwgc.GetValue("F_FlagCalData") ?? "false") || dwgc.dwgc_data.gDicIsCal)
                            {
                                dwgc.SetValue("F_FlagCalData", "false");
                                if (!xmprojectdata.cal.CalAll(dwgc.GcGuid))
                                {
                                    dwgc.SetValue("F_FlagCalData", "true");
                                }
                            }
                            dwgc.IsInit = true;
                            }
                            catch (Exception ex)
                            {
                                GlobalZaoJia.WriteLog(System.DateTime.Now + "  LoadDwgcDataByTread_Inter：" + ex.Message + "\r\n  工程名：" + dwgc.GetValue("F_Name"));
                                dwgc.IsInit = true;
                            }
                        }
                    );
                    // The method returns true right after starting the thread. The outcome is
                    // visible only through IsInit, F_FlagCalData and the log.
                    t1.Start();
                }
                else
                {
                    //加载
                    if (dwgc == null)
                    {
                        // For any intLx other than 1, a null entry is treated as nothing to do.
                        return true;
                    }
                    else
                    {
                        Thread t1 = new Thread
                            (() =>
                            {
                                try
                                {
                                    // Deserialization runs off the calling thread. Null bytes
                                    // assign null, and an exception is only logged, leaving
                                    // dwgc_data as it was.
                                    dwgc.dwgc_data = dwgc.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dwgc_data);
                                }
                                catch (Exception ex)
                                {
                                    GlobalZaoJia.WriteLog(System.DateTime.Now + "  LoadDwgcDataByTread_Inter：" + ex.Message);
                                }
                            }
                        );
                        t1.Start();
                    }
                }
                #endregion



                return true;
            }
            catch (Exception)
            {
                // This catch covers only thread creation, the wait and startup. Exceptions inside
                // the threads are handled by their own catches.
                return false;
            }
        }

        /// <summary>
        /// 分部分项水晶报表数据加载
        /// </summary>
        /// <returns></returns>
        static bool LoadFileGcProperties(ZaoJia_Property gcProperty)
        {

            //对旧版的文件进行兼容
            if (gcProperty.dwgc_data == null)
                return false;
            // Rebuilds gDicFbfx and gDicDezc from serbyte_fbfx and serbyte_dezc. Each field is a
            // zipped List<byte[]> with one element per record, as written by AddFileGcProperties.
            MemoryStream stream = null;
            List<byte[]> datafbfx = new List<byte[]>();
            List<byte[]> datadezc = new List<byte[]>();

            // The collections are created if missing and then cleared, so repeated loads replace
            // records instead of appending duplicates.
            if (gcProperty.dwgc_data.gZhys.gDicFbfx == null)
                gcProperty.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<ZaoJia_GC_Zhys>();

            if (gcProperty.dwgc_data.gZhys.gDicDezc == null)
                gcProperty.dwgc_data.gZhys.gDicDezc = new List<ZaoJia_GC_Dezc>();
            gcProperty.dwgc_data.gZhys.gDicFbfx.Clear();
            gcProperty.dwgc_data.gZhys.gDicDezc.Clear();

            // The file version stored with the entry is passed to every record reader, so each
            // record is read with the layout matching that version.
            int fileversion = gcProperty.dwgc_data.m_fileinfo.FileVersion;
            // A null byte field yields an empty list, which leaves the matching collection empty.
            datafbfx = gcProperty.serbyte_fbfx == null ? new List<byte[]>() : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(gcProperty.serbyte_fbfx);
            datadezc = gcProperty.serbyte_dezc == null ? new List<byte[]>() : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(gcProperty.serbyte_dezc);

            // Each record is read from its own stream. If a record reads as null, the method
            // returns false with the collections partly filled. For example, with three fbfx
            // records where the second fails, gDicFbfx holds one item and gDicDezc is empty.
            foreach (byte[] t in datafbfx)
            {
                using (stream = new MemoryStream(t))
                {
                    ZaoJia_GC_Zhys fbfx = ZaoJia_GC_Zhys.ReadFromStream(stream, fileversion);
                    if (fbfx == null)
                        return false;
                    gcProperty.dwgc_data.gZhys.gDicFbfx.Add(fbfx);
                }
            }
            foreach (byte[] t in datadezc)
            {
                using (stream = new MemoryStream(t))
                {
                    ZaoJia_GC_Dezc dezc = ZaoJia_GC_Dezc.ReadFromStream(stream, fileversion);
                    if (dezc == null)
                        return false;
                    gcProperty.dwgc_data.gZhys.gDicDezc.Add(dezc);
                }
            }

            datafbfx = null;
            datadezc = null;
            stream = null;
            return true;
        }


        #endregion

        #region 保存文件
        /// <summary>
        /// 序列化数据保存文件
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="xmprojectdata"></param>
        /// <param name="isZdbf"></param>
        /// <param name="isSdbf"></param>
        /// <returns></returns>
        public static bool SerializeXmProject_Inter(string strfilePath, XmProject_Data xmprojectdata, bool isZdbf = false, bool isSdbf = false, bool bolShowProcess = false)
        {
            try
            {


                // Automatic saves, where isZdbf is true, skip this check and also suppress the
                // error box in the catch. Otherwise the first Lb 3 entry without dwgc bytes
                // triggers a backup copy of the current file before the question is asked. The
                // question defaults to No, and No aborts the save.
                if (!isZdbf)
                {
                    #region 工程数量过大提醒
                    ZaoJia_Property dwgc = xmprojectdata.gGcList.FirstOrDefault(h => h.Lb == 3 && h.serbyte_dwgc_data == null);
                    if (dwgc != null)
                    {
                        //备份
                        File.Copy(xmprojectdata.m_path, DirHelper.DataDir + @"错误文件备份\" + System.Guid.NewGuid().ToString() + @"_" + xmprojectdata.m_name, true);

                        if (ExpMessageBox.Show(null, "您的文件分部分项数量为" + dwgc.Mc + "条，工程数量过大。\r\n建议优化您的工程数量后，再进行保存。\r\n是否继续保存文件操作？", "蔚领预算V20.0", MessageBoxButton.YesNo, MessageBoxImage.Question, true, MessageBoxResult.No) == MessageBoxResult.No)
                        {
                            GlobalZaoJia.WriteLog(System.DateTime.Now + "  SerializeXmProject_Inter：分部分项数量过大，程序被中断，数量：" + dwgc.Mc + "，" + strfilePath);
                            return false;
                        }
                    }
                    #endregion
                }

                #region  序列化文件更新信息
                // The file header is refreshed on every save. gGcList[0] supplies the name, total,
                // and calculation state, which defaults to "true" when the flag is absent. An
                // empty list throws, and the catch turns that into false.
                if (xmprojectdata.m_fileinfo == null)
                {
                    xmprojectdata.m_fileinfo = new BeldeDor.WPF.ZaoJia.Models.FileInfo();
                }
                xmprojectdata.m_fileinfo.Gcmc = xmprojectdata.gGcList[0].Mc;
                xmprojectdata.m_fileinfo.FileName = xmprojectdata.m_name;
                xmprojectdata.m_fileinfo.SaveTime = System.DateTime.Now.ToString();
                xmprojectdata.m_fileinfo.Zzj = xmprojectdata.gGcList[0].Zzj.ToString(CultureInfo.InvariantCulture);
                xmprojectdata.m_fileinfo.Area = GlobalZaoJia.gSet.SoftInfo.BasicInfo.Area;
                xmprojectdata.m_fileinfo.Version = GlobalZaoJia.gSet.Version.Version;
                xmprojectdata.m_fileinfo.Czzt = xmprojectdata.gGcList[0].GetValue("F_FlagCalData") ?? "true";
                xmprojectdata.m_fileinfo.IsXm = xmprojectdata.IsXm;
                // CreateTime and OriginalVersion are written only once, on the first save, and
                // kept after that.
                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.CreateTime))
                {
                    xmprojectdata.m_fileinfo.CreateTime = System.DateTime.Now.ToString();
                }
                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.OriginalVersion))
                {
                    xmprojectdata.m_fileinfo.OriginalVersion = GlobalZaoJia.gSet.Version.Version;
                }
                #endregion

                #region  序列化存储项目数据信息
                // The container mirrors what DeserializeXmProject_Inter reads: one blob per Lb 3
                // entry, keyed by GcGuid. Only the byte fields are copied, so live edits must
                // first be packed by SerializeDWGC_Inter to be included.
                ZaoJia_File zaojialist = new ZaoJia_File();
                zaojialist.Xmproject = xmprojectdata;
                foreach (ZaoJia_Property dwgc in xmprojectdata.gGcList.Where(h => h.Lb == 3))
                {
                    ZaoJia_GC_Bytes gc = new ZaoJia_GC_Bytes
                    {
                        GcGuid = dwgc.GcGuid,
                        serbyte_dwgc_data = dwgc.serbyte_dwgc_data,
                        serbyte_fbfx = dwgc.serbyte_fbfx,
                        serbyte_dezc = dwgc.serbyte_dezc
                    };
                    zaojialist.gGcByteList.Add(gc);
                }
                #endregion
                //序列化保存项目文件
                //直接保存存在杀毒软件查杀的风险，先存临时文件，再重命名存放到数据文件夹
                if (!Directory.Exists(DirHelper.RootDir + @"Temp\SaveFile\"))
                {
                    Directory.CreateDirectory(DirHelper.RootDir + @"Temp\SaveFile\");
                }
                // The container is fully written to a GUID-named temp file with the target's
                // extension before the target is overwritten by copy. A failed serialization
                // therefore leaves the existing file untouched.
                string strLjtempfilePath = DirHelper.RootDir + @"Temp\SaveFile\" + System.Guid.NewGuid().ToString() + Path.GetExtension(strfilePath);
                SaveOpenManager.SaveObjZipNoEncrypt(strLjtempfilePath, zaojialist);
                System.IO.File.Copy(strLjtempfilePath, strfilePath, true);
                try
                {
                    // A failed delete is ignored, and the temp file may then remain in
                    // Temp\SaveFile.
                    System.IO.File.Delete(strLjtempfilePath);
                }
                catch
                {

                }

                if (bolShowProcess)
                    WaitingDlg.SetProgress(96);
                return true;
            }
            catch (Exception ex)
            {
                // The error box shows only for manual saves, but every failure is logged with the
                // target path and returns false.
                if (bolShowProcess)
                    WaitingDlg.ExitSplasher();

                if (!isZdbf)
                {
                    ExpMessageBox.Show(null, "文件操作出现异常，错误信息：" + ex.Message + "。\r\n\r\n详细异常信息已经记录在软件错误日志里。", "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                GlobalZaoJia.WriteLog(System.DateTime.Now + "  SerializeXmProject_Inter：" + ex.Message + "\r\n  工程名：" + strfilePath);
                return false;
            }
        }



        /// <summary>
        ///  序列化数据保存文件
        /// </summary>
        /// <param name="xmprojectdata"></param>
        /// <param name="dwgc"></param>
        /// <param name="bolShowProcess"></param>
        /// <param name="bolBF"></param>
        /// <param name="bolTishi"></param>
        /// <returns></returns>
        public static bool SerializeDWGC_Inter(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, bool bolShowProcess = false, bool bolBF = true, bool bolTishi = true)
        {
            try
            {
                // Null entries and entries whose Lb is not 3 return false here.
                // DeserializeDWGC_Inter, by contrast, returns true for entries whose Lb is not 3.
                if (dwgc == null)
                    return false;
                if (dwgc.Lb != 3)
                    return false;

                // When the entry's data was never loaded, the previous bytes are kept, so an
                // unloaded entry still saves its original data.
                dwgc.serbyte_dwgc_data = dwgc.dwgc_data == null ? dwgc.serbyte_dwgc_data : SaveOpenManager.SaveObj2byteZip(dwgc.dwgc_data);
                if (bolShowProcess)
                    WaitingDlg.SetProgress(40);
                #region 将分部分项和定额组成数据存为文件格式，并存在工程的结构文件里面
                // Packs gDicFbfx and gDicDezc into serbyte_fbfx and serbyte_dezc alongside the
                // main data, ready for SerializeXmProject_Inter to collect.
                AddFileGcProperties(dwgc);

                #endregion
                if (bolShowProcess)
                    WaitingDlg.SetProgress(56);
                //备份数据
                if (xmprojectdata.IsXm & bolBF)
                {
                    // Backup runs only when the project's IsXm is true and bolBF is set.
                    GcDataInitialFile.GcPropertyBf(dwgc);
                }
                if (bolShowProcess)
                    WaitingDlg.SetProgress(88);
                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    ExpMessageBox.Show(null, "保存父级文件出现异常，错误信息：" + ex.Message, "蔚领预算V20.0", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                // Failures are logged with the entry's F_Name and return false. The message box
                // depends on bolTishi.
                GlobalZaoJia.WriteLog(System.DateTime.Now + "  SerializeDWGC_Inter：" + ex.Message + "\r\n  工程名：" + dwgc.GetValue("F_Name"));
                return false;
            }
        }




        /// <summary>
        /// 等待数据加载
        /// </summary>
        /// <param name="dwgc"></param>
        public static void WaitLoadData(XmProject_Data xmprojectdata, ZaoJia_Property dwgc)
        {
            try
            {
                // Returns immediately when either argument is null, when there are no stored
                // bytes, or when loading has already finished.
                if (xmprojectdata == null)
                    return;
                if (dwgc == null)
                    return;
                if (dwgc.serbyte_dwgc_data == null)
                {
                    return;
                }
                if (dwgc.IsInit)
                {
                    return;
                }

                // Polls every 5 ms until IsInit becomes true, as set by the mode 1 thread of
                // LoadDwgcDataByTread_Inter. Exceptions are swallowed.
                do
                {
                    Thread.Sleep(5);
                }
                while (!dwgc.IsInit);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// 序列化存储分部分项水晶报表数据
        /// </summary>
        /// <returns></returns>
        static bool AddFileGcProperties(ZaoJia_Property gcProperty)
        {
            //对旧版的文件进行兼容
            if (gcProperty.dwgc_data == null)
                return true;
            // Writes each record to its own stream and collects one byte array per record, the
            // layout LoadFileGcProperties reads back. Empty collections produce zipped empty
            // lists, not null fields.
            MemoryStream stream = new MemoryStream();
            List<byte[]> datafbfx = new List<byte[]>();
            List<byte[]> datadezc = new List<byte[]>();
            foreach (ZaoJia_GC_Zhys fbfx in gcProperty.dwgc_data.gZhys.gDicFbfx)
            {
                using (stream = new MemoryStream())
                {
                    ZaoJia_GC_Zhys.WriteToStream(fbfx, stream);
                    datafbfx.Add(stream.ToArray());
                }
            }
            foreach (ZaoJia_GC_Dezc dezc in gcProperty.dwgc_data.gZhys.gDicDezc)
            {
                using (stream = new MemoryStream())
                {
                    ZaoJia_GC_Dezc.WriteToStream(dezc, stream);
                    datadezc.Add(stream.ToArray());
                }
            }
            // Both lists are zipped into the entry's byte fields, replacing what was stored
            // before.
            gcProperty.serbyte_fbfx = datafbfx == null ? gcProperty.serbyte_fbfx : SaveOpenManager.SaveObj2byteZip(datafbfx);
            gcProperty.serbyte_dezc = datadezc == null ? gcProperty.serbyte_dezc : SaveOpenManager.SaveObj2byteZip(datadezc);
            datafbfx = null;
            datadezc = null;
            stream = null;
            return true;
        }
        #endregion


    }
}
