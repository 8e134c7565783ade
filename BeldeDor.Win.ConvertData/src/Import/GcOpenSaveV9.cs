/*
 * Reads and writes project files in which each unit-project entry of category Dwgc carries its
 * data as separate compressed byte arrays: one for the main unit data and two holding per-record
 * byte lists. Opening loads the project object and attaches each unit's byte arrays to it.
 * Decoding those bytes into objects happens later, per unit, either synchronously or on background
 * threads. On the threaded path, a decode thread fills dwgc_data, a second thread rebuilds the
 * record collections and then sets IsInit, and WaitLoadData polls IsInit. Saving reverses this:
 * units are re-encoded into bytes first, then the whole project is written through a temporary
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.Win.ZaoJia.Models;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ConvertData.Import
{
    /// <summary>
    /// 项目文件读取
    /// </summary>
    public class GcOpenSaveV9
    {

        #region 反序列化存储数据
        /// <summary>
        ///  反序列化存储工程数据
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="xmproject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeXmProject(string strfilePath, ref XmProject_Data xmproject, 
            bool bolTishi = true,bool bolSj =true)
        {
            try
            {
                // Cast to ZaoJia_File, so a file holding another root type throws here and the
                // method returns false from the catch.
                ZaoJia_File zFile = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);
                xmproject = zFile.Xmproject;

                if (xmproject.m_fileinfo != null)
                {
                    // A non-blank password opens the input dialog. Cancelling or failing it
                    // returns false, even though xmproject has already been assigned through the
                    // ref parameter.
                    if (string.IsNullOrWhiteSpace(xmproject.m_fileinfo.Pwd) == false)
                    {
                        frmInputPassWord fInput = new frmInputPassWord(xmproject.m_fileinfo.Pwd);
                        fInput.ShowDialog();
                        if (fInput.IsOk == false)
                            return false;
                    }
                }


                // The byte arrays are stored beside the project object, matched by GcGuid. Units
                // of other categories get nothing copied.
                if (zFile.gGcByteList != null)
                {
                    foreach (ZaoJia_Property dwgc in xmproject.gGcList.Where(h => h.Lb == Dkxm_Lb.Dwgc))
                    {
                        // A unit with no matching GcGuid keeps whatever byte fields it was
                        // deserialized with.
                        ZaoJia_GC_Bytes zBytes = zFile.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                        if (zBytes != null)
                        {
                            dwgc.serbyte_dwgc_data = zBytes.serbyte_dwgc_data;
                            dwgc.serbyte_fbfx = zBytes.serbyte_fbfx;
                            dwgc.serbyte_dezc = zBytes.serbyte_dezc;
                        }
                    }
                }


                // Path and name are set only after loading succeeds. SerializeXmProject copies
                // m_name into the file info, and the failure backups read m_path.
                xmproject.m_path = strfilePath;
                xmproject.m_name = Path.GetFileName(strfilePath);
                
                return true;
            }
            catch (Exception ex)
            {
                // bolTishi only controls the dialog. The failure is logged either way.
                if (bolTishi)
                {
                    MessageBox.Show("反序列化数据出现问题：" + ex.Message +
                         "\n请将源文件发送到支持邮箱cysarex@braletor.com，同时将本地电脑C:\\zaojia文件夹下所有文件一并发送。", "提示",
                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                GlobalZaoJia.WriteLog(DateTime.Now + "反序列化数据出现问题：" + ex.Message + "  文件路径：" + strfilePath);
                return false;
            }
        }
        /// <summary>
        ///  反序列化存储项目全部数据
        /// </summary>
        /// <param name="zaojiaCurrent"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DeserializeDWGC(ZaoJia_Property zaojiaCurrent,
            bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            try
            {
                // Threaded open only starts decoding of the main unit data. The record collections
                // are not rebuilt here; that is done by LoadDwgcDataByTread with intLx 1.
                if (bolTreadOpen)
                {
                    Stopwatch stimer = new Stopwatch();
                    stimer.Start();

                    Debug.Print("备份时间：" + stimer.ElapsedMilliseconds.ToString() + "ms");

                    if (zaojiaCurrent.dwgc_data == null)
                    {
                        // intLx 2 starts a background thread that decodes serbyte_dwgc_data into
                        // dwgc_data and returns at once, so dwgc_data may still be null when this
                        // method returns true.
                        LoadDwgcDataByTread(null, zaojiaCurrent, 2);
                    }
                }
                else
                {
                    Stopwatch stimer = new Stopwatch();
                    stimer.Start();

                    Debug.Print("备份时间：" + stimer.ElapsedMilliseconds.ToString() + "ms");

                    // Skipped when dwgc_data is already present, so a unit that was decoded before
                    // is not parsed again.
                    if (zaojiaCurrent.dwgc_data == null)
                    {
                        zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null
                            ? null
                            : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);
                        Debug.Print("全部数据解析时间：" + stimer.ElapsedMilliseconds.ToString() + "ms");
                        // A null dwgc_data, for example from null serbyte_dwgc_data, makes
                        // LoadDwgcDetail return true, so the warning appears only when a record
                        // fails to read.
                        if (LoadDwgcDetail(zaojiaCurrent) == false)
                        {
                            MessageBox.Show(null, "导入数据出现问题，当前工程要出现问题，请将此工程文件发给广联达数字项目部门，邮箱cysarex@braletor.com",
                                       "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            // The owning project is found by searching every loaded project for
                            // this unit. If none holds it, no backup is made but false is still
                            // returned.
                            var xmProject = GlobalZaoJia.LstXm.FirstOrDefault(h => h.gGcList.Contains(zaojiaCurrent));
                            if (xmProject != null)
                            {
                                // A fresh GUID folder per failure keeps earlier backup copies from
                                // being overwritten.
                                var strBackupDir = DirHelper.DataDir + @"\" + Guid.NewGuid().ToString();
                                Directory.CreateDirectory(strBackupDir);
                                File.Copy(xmProject.m_path, strBackupDir + @"\" + xmProject.m_name, true);
                            }
                            return false;
                        }
                    }
                    Debug.Print("文件解析阶段时间：" + stimer.ElapsedMilliseconds.ToString() + "ms");
                    Debug.Print("导入到模块内存时间：" + stimer.ElapsedMilliseconds.ToString() + "ms");
                }

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("反序列化数据出现问题：" + ex.Message + "\n请将该文件发送到支持邮箱cysarex@braletor.com，我们将及时解决该问题。", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                }

                // The log names the unit's Gcmc value rather than a file path, because a unit has
                // no path of its own.
                GlobalZaoJia.WriteLog(DateTime.Now + "反序列化数据出现问题：" + ex.Message + "  文件路径："
                    +
                    zaojiaCurrent.GetValue(ZaoJia_Field.Gcmc.ToString(), ""));

                return false;

            }
        }
        /// <summary>
        /// 序列化存储工程数据
        /// </summary>
        /// <param name="strfilePath"></param>
        /// <param name="xmprojectdata"></param>
        /// <param name="isZdbf">自动备份</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SerializeXmProject(string strfilePath, XmProject_Data xmprojectdata, bool isZdbf = false,
            bool isSdbf = false)
        {
            try
            {
                // Automatic backup saves skip this check and its dialog entirely.
                if (isZdbf == false)
                {
                    // A Dwgc unit whose serbyte_dwgc_data is still null has no bytes to save, so
                    // its stored data would be empty.
                    ZaoJia_Property dwgc = xmprojectdata.gGcList.FirstOrDefault(h => h.Lb == Dkxm_Lb.Dwgc && h.serbyte_dwgc_data == null);
                    if (dwgc != null)
                    {
                        // Answering Yes continues the save anyway. No logs the refusal and aborts
                        // with false.
                        if (MessageBox.Show(null, "单位工程" + dwgc.Mc + "的工程数据正在维护中不能保存工程！请确保工程中的单位工程造价文件数据全部加载后，保存工程文件！",
                               "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            GlobalZaoJia.WriteLog(DateTime.Now + "单位工程" + dwgc.Mc + "的工程数据正在维护中不能保存工程！请确保工程中的单位工程造价文件数据全部加载后，保存工程文件！  文件路径：" + strfilePath);
                            return false;
                        }
                    }
                }

                //　先保存一次工程相关信息
                if (xmprojectdata.m_fileinfo == null)
                    xmprojectdata.m_fileinfo = new BeldeDor.Win.ZaoJia.Models.FileInfo();
                // The summary fields come from the first list entry. An empty gGcList throws here,
                // and the save fails through the catch.
                xmprojectdata.m_fileinfo.Gcmc = xmprojectdata.gGcList[0].Mc;
                xmprojectdata.m_fileinfo.FileName = xmprojectdata.m_name;
                xmprojectdata.m_fileinfo.SaveTime = System.DateTime.Now.ToString();
                // InvariantCulture keeps the decimal separator the same whatever the machine's
                // regional settings are.
                xmprojectdata.m_fileinfo.Zzj = xmprojectdata.gGcList[0].Zzj.ToString(System.Globalization.CultureInfo.InvariantCulture);
                xmprojectdata.m_fileinfo.Czzt = xmprojectdata.gGcList[0].GetValue(
                        ZaoJia_Field.Czzt.ToString(), ""); ;
                xmprojectdata.m_fileinfo.IsXm = xmprojectdata.IsXm;
                // CreateTime is written only on the first save. SaveTime is refreshed on every
                // save.
                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.CreateTime))
                {
                    xmprojectdata.m_fileinfo.CreateTime = System.DateTime.Now.ToString();
                }

                //保存工程信息
                ZaoJia_File zaoJia_File = new ZaoJia_File();
                zaoJia_File.Xmproject = xmprojectdata;

                // Each entry copies the unit's current byte arrays. Callers that want edits saved
                // must run SerializeDWGC on each unit first.
                foreach (ZaoJia_Property dwgc in xmprojectdata.gGcList.Where(h => h.Lb == Dkxm_Lb.Dwgc))
                {
                    ZaoJia_GC_Bytes zBytes = new ZaoJia_GC_Bytes
                    {
                        GcGuid = dwgc.GcGuid,
                        serbyte_dwgc_data = dwgc.serbyte_dwgc_data,
                        serbyte_fbfx = dwgc.serbyte_fbfx,
                        serbyte_dezc = dwgc.serbyte_dezc,
                    };

                    zaoJia_File.gGcByteList.Add(zBytes);
                }

                //先保存到临时目录
                if (Directory.Exists(DirHelper.RootDir + @"\TempSaveDir") == false)
                {
                    Directory.CreateDirectory(DirHelper.RootDir + @"\TempSaveDir");
                }
                // The GUID name keeps concurrent saves apart, and the target's extension is kept
                // on the temporary file.
                var str_tempdir = DirHelper.RootDir + @"\TempSaveDir\" + Guid.NewGuid().ToString() + Path.GetExtension(strfilePath);
                // Writing to the temporary file first means a failure while serializing throws
                // before the target file is touched.
                SaveOpenManager.SaveObjZipNoEncrypt(str_tempdir, 
                    zaoJia_File);



                // The finished file replaces the target, overwriting any existing one.
                File.Copy(str_tempdir, strfilePath, true);
                try
                {
                    // A temporary file that cannot be deleted does not fail a save that has
                    // already completed.
                    File.Delete(str_tempdir);
                }
                catch
                {


                }


                return true;
            }
            catch (Exception ex)
            {
                // Automatic backups fail silently apart from the log entry.
                if (isZdbf == false)
                {
                    MessageBox.Show(null, "保存工程出现问题：" + ex.Message +
                        "\n请将源文件发送到支持邮箱cysarex@braletor.com，我们将及时解决该问题。", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                GlobalZaoJia.WriteLog(DateTime.Now + "保存工程出现问题：" + ex.Message + "  文件路径：" + strfilePath);

                return false;
            }
        }

        /// <summary>
        /// 序列化存储单位工程数据
        /// </summary>
        /// <param name="xmprojectdata"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SerializeDWGC(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, bool bolBF = true,
            bool bolTishi = true)
        {
            try
            {
                // A null or non-Dwgc unit returns false without any dialog or log entry.
                if (dwgc == null) return false;
                if (dwgc.Lb != Dkxm_Lb.Dwgc) return false;
                // When the unit was never decoded, its existing bytes are kept unchanged rather
                // than cleared.
                dwgc.serbyte_dwgc_data = (dwgc.dwgc_data == null ? dwgc.serbyte_dwgc_data
                  : SaveOpenManager.SaveObj2byteZip(dwgc.dwgc_data));
                // The record collections are re-encoded after the main data, into serbyte_fbfx and
                // serbyte_dezc.
                SaveDwgcDetail(dwgc);
                if (xmprojectdata.IsXm && bolBF)
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show(null, "保存单位工程出现问题：" + ex.Message, "提示",
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                GlobalZaoJia.WriteLog(DateTime.Now + "保存单位工程出现问题：" + ex.Message + "  文件路径："
                    + dwgc.GetValue(ZaoJia_Field.Gcmc.ToString(), ""));

                return false;
            }
        }
        #endregion

        #region 延时加载机制

        /// <summary>
        /// 等待加载数据
        /// </summary>
        /// <param name="xmprojectdata"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WaitLoadData(XmProject_Data xmprojectdata, ZaoJia_Property dwgc)
        {
            try
            {
                // Returns immediately when there is nothing to wait for: no project, no unit, no
                // bytes, or loading has already finished.
                if (xmprojectdata == null) return;
                if (dwgc == null) return;
                if (dwgc.serbyte_dwgc_data == null)
                {
                    return;
                }
                if (dwgc.IsInit)
                {
                    return;
                }

                // Blocks the calling thread, checking every 5 ms until the detail thread started
                // by LoadDwgcDataByTread sets IsInit.
                do
                {
                    System.Threading.Thread.Sleep(5);
                } while (dwgc.IsInit == false);

            }
            catch
            {

            }

        }

        /// <summary>
        /// 线程加载数据
        /// </summary>
        /// <param name="xmprojectdata"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LoadDwgcDataByTread(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, int intLx = 1)
        {
            try
            {

                // intLx 1 rebuilds the record collections. Any other value, such as the 2 passed
                // by DeserializeDWGC, decodes the main unit data.
                if (intLx == 1)
                {
                    // A null project or unit counts as success without starting a thread.
                    if (xmprojectdata == null) return true;
                    if (dwgc == null) return true;
                    // Returns false when the unit has no stored bytes, since there is nothing to
                    // decode.
                    if (dwgc.serbyte_dwgc_data == null)
                    {
                        return false;
                    }
                    // Spins on the calling thread until dwgc_data is non-null, which is normally
                    // set by the intLx 2 decode thread.
                    do
                    {
                        Thread.Sleep(5);
                    } while (dwgc.dwgc_data == null);

                    // IsInit is cleared before the thread starts, so WaitLoadData keeps blocking
                    // until the rebuild ends.
                    dwgc.IsInit = false;

                    // The rebuild runs off the calling thread. Its success is reported only
                    // through IsInit and the failure handling inside it.
                    Thread tr = new Thread(delegate ()
                    {
                        try
                        {
                        var bol = LoadDwgcDetail(dwgc);
                        if (bol == false)
                        {
                            MessageBox.Show(null, "导入数据出现问题，当前工程要出现问题，请将此工程文件发给广联达数字项目部门，邮箱cysarex@braletor.com",
                                       "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            // IsInit is set on success, failure and exception alike, so every wait
                            // on the unit ends.
                            dwgc.IsInit = true;
                            var strBackupDir = DirHelper.DataDir + @"\" + Guid.NewGuid().ToString();
                            Directory.CreateDirectory(strBackupDir);
                            // The backup uses the project passed in, so the copy made is that
                            // project's own file.
                            File.Copy(xmprojectdata.m_path, strBackupDir + @"\" + xmprojectdata.m_name, true);
                        }
                        else
                        {
                            dwgc.IsInit = true;
                        }
                        }
                        catch (Exception ex)
                        {
                            GlobalZaoJia.WriteLog(DateTime.Now + "反序列化数据出现问题：" + ex.Message);
                            dwgc.IsInit = true;
                        }
                    });
                    tr.Start();
                }
                else
                {
                    // Only a null unit is checked here. A null project is accepted.
                    if (dwgc == null) return true;
                    Thread tr_bf = new Thread(delegate ()
                    {
                        try
                        {
                            // If decoding throws, dwgc_data stays null and the error goes only to
                            // the log.
                            dwgc.dwgc_data = dwgc.serbyte_dwgc_data == null
                                ? null
                                : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dwgc_data);
                        }
                        catch (Exception ex)
                        {
                            GlobalZaoJia.WriteLog(DateTime.Now + "反序列化数据出现问题：" + ex.Message);
                        }
                    });
                    tr_bf.Start();

                }

                // True means the thread was started, not that its work succeeded.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 第二阶段序列化
        /// <summary>
        ///  第二阶段序列化存储数据
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SaveDwgcDetail(ZaoJia_Property dwgc)
        {
            // A unit that was never decoded leaves its record byte arrays unchanged.
            if (dwgc.dwgc_data == null) return true;

            MemoryStream memStream = null;
            List<byte[]> lstfbfx = new List<byte[]>();
            List<byte[]> lstdezc = new List<byte[]>();
            //序列化存储分部分项
            DateTime dt = System.DateTime.Now;
            // Each record is written to its own stream, giving one byte array per record.
            // LoadDwgcDetail reads them back in the same order.
            foreach (ZaoJia_GC_Zhys dezc in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                using (memStream = new MemoryStream())
                {
                    ZaoJia_GC_Zhys.WriteToStream(dezc, memStream);
                    lstfbfx.Add(memStream.ToArray());                 
                }
            }
            TimeSpan ts = System.DateTime.Now - dt;
            Debug.Print("分部分项序列化："+(ts).TotalSeconds+"秒");
            //序列化存储定额换算
            dt = System.DateTime.Now;
            // gZhys and both collections must be non-null. Otherwise the foreach throws into
            // SerializeDWGC's catch.
            foreach (ZaoJia_GC_Dezc dezc in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                using (memStream = new MemoryStream())
                {
                    ZaoJia_GC_Dezc.WriteToStream(dezc, memStream);
                    lstdezc.Add(memStream.ToArray());
                }
            }
            ts = System.DateTime.Now - dt;
            Debug.Print("定额换算："+(ts).TotalSeconds + "秒");
            dt = System.DateTime.Now;
            // The list of per-record arrays is compressed into a single byte array. An empty
            // collection still produces a stored, empty list.
            dwgc.serbyte_fbfx = (lstfbfx == null ? dwgc.serbyte_fbfx 
                : SaveOpenManager.SaveObj2byteZip(lstfbfx));
            ts = System.DateTime.Now - dt;
            Debug.Print("存储分部分项：" + (ts).TotalSeconds + "秒");
            dt = System.DateTime.Now;
            dwgc.serbyte_dezc = (lstdezc == null ? dwgc.serbyte_dezc :
                SaveOpenManager.SaveObj2byteZip(lstdezc));
            ts = System.DateTime.Now - dt;
            Debug.Print("存储定额：" + (ts).TotalSeconds + "秒");

            lstfbfx = null;
            lstdezc = null;
            memStream = null;
            return true;
        }

        #region 第二阶段反序列化
        /// <summary>
        ///  第二阶段反序列化单位工程数据
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool LoadDwgcDetail(ZaoJia_Property dwgc)
        {
            // An undecoded unit counts as success with nothing rebuilt.
            if (dwgc.dwgc_data == null) return true;
            MemoryStream memStream = null;
            List<byte[]> lstfbfx = new List<byte[]>();
            List<byte[]> lstdezc = new List<byte[]>();

            // Missing collections are created so the Add calls below always have a target.
            if (dwgc.dwgc_data.gZhys.gDicFbfx == null)
                dwgc.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<ZaoJia_GC_Zhys>();
            if (dwgc.dwgc_data.gZhys.gDicDezc == null)
                dwgc.dwgc_data.gZhys.gDicDezc = new List<ZaoJia_GC_Dezc>();
            // Clearing first means repeated loads replace the records instead of appending
            // duplicates.
            dwgc.dwgc_data.gZhys.gDicFbfx.Clear();
            dwgc.dwgc_data.gZhys.gDicDezc.Clear();

            // The version stored with the unit data is passed to every record reader, so each
            // record is read according to that file version.
            int intVersion = dwgc.dwgc_data.m_fileinfo.FileVersion;

            // Missing byte arrays give empty lists, which leave the collections empty and return
            // true.
            lstfbfx = (dwgc.serbyte_fbfx == null ? new List<byte[]>()
               : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_fbfx));
            lstdezc = (dwgc.serbyte_dezc == null ? new List<byte[]>()
                : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dezc));

            foreach (byte[] bdata in lstfbfx)
            {
                using (memStream = new MemoryStream(bdata))
                {
                    var gc_zhys = ZaoJia_GC_Zhys.ReadFromStream(memStream, intVersion);
                    // The first unreadable record returns false at once. Records already added
                    // stay, and the Dezc records are not loaded at all.
                    if (gc_zhys == null) return false;

                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(gc_zhys);
                }
            }
            // Dezc records are rebuilt only after all Fbfx records have loaded successfully.
            foreach (byte[] bdata in lstdezc)
            {
                using (memStream = new MemoryStream(bdata))
                {
                    var dezc = ZaoJia_GC_Dezc.ReadFromStream(memStream, intVersion);
                    if (dezc == null) return false;
                    dwgc.dwgc_data.gZhys.gDicDezc.Add(dezc);
                }
            }

            lstfbfx = null;
            lstdezc = null;
            memStream = null;
            return true;
        }
        #endregion

        #endregion
    }
}
