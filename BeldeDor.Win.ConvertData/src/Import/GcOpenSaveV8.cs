/*
 * Loads a zipped project file, checks its password, and writes it back through a temporary file.
 * Each unit's compressed data travels as a byte blob keyed by GcGuid. Opening copies those blobs
 * onto the units with Lb == 3. DeserializeDWGC then unpacks one unit's main data and its two item
 * lists, either directly or through LoadDwgcDataByTread's background threads. For those threads,
 * WaitLoadData polls the shared IsInit flag. Saving runs in reverse: SerializeDWGC packs each
 * changed unit's live data into its byte fields, and SerializeXmProject then collects those fields
 * into the file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.Win.ConvertData.Import
{/// <summary>
/// 保存格式 方便以后 序列化
/// </summary>
    public class GcOpenSaveV8
    {
        #region 打开工项

        /// <summary>
        /// 打开工项
        /// </summary>
        /// <param name="strfilePath">文件路径</param>
        /// <param name="xmproject">工项数据</param>
        /// <returns>成功就是true,失败就是false</returns>
        public static bool DeserializeXmProject(string strfilePath, ref XmProject_Data xmproject, bool bolTishi = true , bool bolSj = true)
        {
            // Any exception from loading, the cast or the blob copy ends up in the catch below,
            // which returns false.
            try
            {
                System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();

                // The whole file is unzipped as one object; if it is not a ZaoJia_File, the cast
                // throws and the open fails.
                ZaoJia_File zaojiafile = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);

                // The ref parameter is assigned before the password check, so if the user cancels,
                // the caller still holds the loaded data even though the method returns false.
                xmproject = zaojiafile.Xmproject;


                if (xmproject.m_fileinfo != null)
                {
                    // A password dialog appears only when the stored Pwd is not blank; the open
                    // continues only when the dialog reports IsOk.
                    if (!string.IsNullOrWhiteSpace(xmproject.m_fileinfo.Pwd))
                    {
                        var frm = new frmInputPassWord(xmproject.m_fileinfo.Pwd);
                        frm.ShowDialog();
                        if (!frm.IsOk)
                            return false;
                    }
                }

                // Blobs are stored beside the project rather than inside the units. They are
                // copied back only onto Lb 3 units whose GcGuid matches; with duplicate GcGuids
                // the first blob wins, and unmatched units keep their current byte fields.
                if (zaojiafile.gGcByteList != null)
                {
                    foreach (var dwgc in xmproject.gGcList.Where(h => h.Lb == 3))
                    {
                        ZaoJia_GC_Bytes gcbyte = zaojiafile.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                        if (gcbyte != null)
                        {
                            dwgc.serbyte_dwgc_data = gcbyte.serbyte_dwgc_data;
                            dwgc.serbyte_fbfx = gcbyte.serbyte_fbfx;
                            dwgc.serbyte_dezc = gcbyte.serbyte_dezc;
                        }
                    }
                }

                System.Diagnostics.Debug.Print("加载zip费时：" + stopWatch.ElapsedMilliseconds + "毫秒");
                // m_path is read later when DeserializeDWGC or the background loader copies the
                // project file after a decode failure, and SerializeXmProject writes m_name into
                // the file info.
                xmproject.m_path = strfilePath;
                xmproject.m_name = Path.GetFileName(strfilePath);

                #region 动态单价

                if (bolSj)
                {
                }

                #endregion

                System.Diagnostics.Debug.Print("DeserializeXmProject 动态单价：" + stopWatch.ElapsedMilliseconds + "毫秒");
                System.Diagnostics.Debug.Print("DeserializeXmProject 总打开时间：" + stopWatch.ElapsedMilliseconds + "毫秒");

                return true;
            }
            catch (Exception ex)
            {
                // bolTishi only suppresses the message box; the failure is logged either way.
                if (bolTishi)
                {
                    MessageBox.Show("反序列化工程出错1：" + ex.Message + "\r\n", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog(DateTime.Now + "    反序列化工程出错1：" + ex.Message + "   " + strfilePath);
                return false;
            }
        }

        /// <summary>
        /// 打开单位工程
        /// </summary>
        /// <param name="bolTreadOpen">是否启用线程打开</param>
        public static bool DeserializeDWGC(ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi=true)
        {
            try
            {
                #region 启用线程先加载数据

                // The threaded path only starts background decompression of dwgc_data (intLx 2)
                // and returns true at once. The fbfx and dezc lists are not rebuilt here, so true
                // does not mean the data is ready.
                if (bolTreadOpen)
                {
                    System.Diagnostics.Stopwatch stopWatch1 = new System.Diagnostics.Stopwatch();
                    stopWatch1.Start();
                    if (bolBf)
                    {
                    }
                    System.Diagnostics.Debug.Print("打开   清空动态价格时间：" + stopWatch1.ElapsedMilliseconds + "毫秒");

                    // A unit whose dwgc_data is already set is left untouched, so reopening it
                    // keeps the in-memory data instead of re-reading the bytes.
                    if (zaojiaCurrent.dwgc_data == null)
                    {
                        LoadDwgcDataByTread(null, zaojiaCurrent,2);
                    }
                }
                #endregion
                else
                {
                    #region 课件
                    System.Diagnostics.Stopwatch stopWatch1 = new System.Diagnostics.Stopwatch();
                    stopWatch1.Start();
                    if (bolBf)
                    {
                    }
                    System.Diagnostics.Debug.Print("打开   清空动态价格时间：" + stopWatch1.ElapsedMilliseconds + "毫秒");

                    if (zaojiaCurrent.dwgc_data == null)
                    {
                        // If there are no bytes, dwgc_data stays null. DeserializeFbfxDezc then
                        // returns true without doing anything, and the unit opens empty.
                        zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);
                        System.Diagnostics.Debug.Print("反序列Dhgc时间：" + stopWatch1.ElapsedMilliseconds + "毫秒");
                        // When the lists fail to decode, the user is warned and the project file
                        // on disk is copied into the data folder under a GUID-prefixed name.
                        // dwgc_data stays assigned, so a later call skips decoding because the
                        // null check above no longer matches.
                        if (!DeserializeFbfxDezc(zaojiaCurrent))
                        {
                            MessageBox.Show(null, "打开单位工程出错:FBFX文件发生损坏", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            // The owning project is found by searching every loaded project for
                            // one whose unit list contains this unit; if none does, no copy is
                            // made.
                            XmProject_Data xmproject = GlobalZaoJia.LstXm.FirstOrDefault(h => h.gGcList.Contains(zaojiaCurrent));
                            if (xmproject != null)
                            {
                                File.Copy(xmproject.m_path, DirHelper.DataDir + @"\" + Guid.NewGuid() + @"_BAK_" + xmproject.m_name, true);
                            }
                            return false;
                        }

                    }
                    System.Diagnostics.Debug.Print("反序列化费比费额时间：" + stopWatch1.ElapsedMilliseconds + "毫秒");

                    System.Diagnostics.Debug.Print("DeserializePrice   总加载时间：" + stopWatch1.ElapsedMilliseconds + "毫秒");
                    #endregion
                }
                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("反序列化工程出错1：" + ex.Message + "\r\n", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog(DateTime.Now + "   反序列化单位工程出错：" + ex.Message + "   " + zaojiaCurrent.GetValue("MC", ""));

                return false;
            }
        }
        #endregion

        #region 生成文件
        /// <summary>
        /// 保存工项（保存文件）
        /// </summary>
        /// <param name="isZdbf">是否自动备份</param>
        /// <param name="isSdbf">是否手动备份</param>
        public static bool SerializeXmProject(string strfilePath, XmProject_Data xmprojectdata , bool isZdbf = false, bool isSdbf = false)
        {
            try
            {
                // Automatic backups (isZdbf) skip this check so that no dialog appears.
                if (!isZdbf)
                {
                    // The first Lb 3 unit with no packed main data is reported. Answering Yes
                    // saves anyway, with that unit's blob null; answering No logs the problem and
                    // aborts.
                    var gc = xmprojectdata.gGcList.FirstOrDefault(h => h.Lb == 3 && h.serbyte_dwgc_data == null);
                    if (gc != null)
                    {
                        if (
                            MessageBox.Show(null, "保存出错\r\n" + gc.Mc + "单位工程名称为空，请重命名所有单位工程", "提示", MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question) == DialogResult.No)
                        {
                            GlobalZaoJia.WriteLog(DateTime.Now + "  保存出错  单位工程名称为空，请重命名所有单位工程" + gc.Mc + "  个之后不再提醒   " +
                                             strfilePath);
                            return false;
                        }
                    }
                }

                var file = new ZaoJia_File();

                #region 保存

                if (xmprojectdata.m_fileinfo == null)
                {
                    xmprojectdata.m_fileinfo = new BeldeDor.WPF.ZaoJia.Models.FileInfo();
                }

                // The summary fields come from the first unit. An empty gGcList throws
                // ArgumentOutOfRangeException, which is reported as a save failure.
                xmprojectdata.m_fileinfo.Gcmc = xmprojectdata.gGcList[0].Mc;
                xmprojectdata.m_fileinfo.FileName = xmprojectdata.m_name;
                xmprojectdata.m_fileinfo.SaveTime = DateTime.Now.ToString();
                // The invariant culture makes the stored number text independent of the machine's
                // locale, for example its decimal separator.
                xmprojectdata.m_fileinfo.Zzj = xmprojectdata.gGcList[0].Zzj.ToString(CultureInfo.InvariantCulture);
                xmprojectdata.m_fileinfo.Czzt = (xmprojectdata.gGcList[0].GetValue("JSFS" , ""));
                xmprojectdata.m_fileinfo.IsXm =  xmprojectdata.IsXm;

                // CreateTime is set only on the first save, and later saves keep it.
                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.CreateTime))
                {
                    xmprojectdata.m_fileinfo.CreateTime = DateTime.Now.ToString();
                }
                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.OriginalVersion))
                {
                }

                file.Xmproject = xmprojectdata;

                // One blob record is written per Lb 3 unit, keyed by GcGuid, which is the shape
                // DeserializeXmProject reads back. The current byte fields are copied as they are,
                // so SerializeDWGC must have run for every edited unit first.
                foreach (var dwgc in xmprojectdata.gGcList.Where(h => h.Lb == 3))
                {
                    var gcbyte = new ZaoJia_GC_Bytes()
                                     {
                                         GcGuid = dwgc.GcGuid,
                                         serbyte_dwgc_data = dwgc.serbyte_dwgc_data,
                                         serbyte_fbfx = dwgc.serbyte_fbfx,
                                         serbyte_dezc = dwgc.serbyte_dezc

                                     };

                    file.gGcByteList.Add(gcbyte);
                }

                if (!Directory.Exists(DirHelper.RootDir + @"\Temp"))
                {
                    Directory.CreateDirectory(DirHelper.RootDir + @"\Temp");
                }
                // The data is written to a GUID-named temp file and then copied over the target,
                // so an exception during serialization leaves the existing target file unchanged.
                var tempPath = DirHelper.RootDir + @"\Temp\" + Guid.NewGuid() + Path.GetExtension(strfilePath);

                SaveOpenManager.SaveObjZipNoEncrypt(tempPath, file);

                File.Copy(tempPath, strfilePath, true);
                try
                {
                    // A temp file that cannot be deleted is left behind and does not fail the
                    // save.
                    File.Delete(tempPath);
                }
                catch
                {
                }
                #endregion
                return true;
            }
            catch (Exception kk)
            {
                // Automatic backups fail silently apart from the log entry.
                if (!isZdbf)
                {
                    MessageBox.Show(null, "保存文件失败\r\n" + kk.Message + "\r\n", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog(DateTime.Now + "    保存文件失败    " + kk.Message + "   " + strfilePath);

                return false;
            }
        }

        /// <summary>
        /// 序列化单位工程数据
        /// </summary>
        /// <param name="bolBF">是否生成备份</param>
        /// <param name="bolTishi">是否弹出提示</param>
        public static bool SerializeDWGC(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, bool bolBF = true, bool bolTishi=true)
        {
            try
            {
                // Null units and units other than Lb 3 are rejected without changing anything. A
                // unit whose dwgc_data is null keeps its old main blob, and DeserializeFbfxDezcLM,
                // despite its name, repacks the two lists.
                if (dwgc == null) return false;

                if (dwgc.Lb !=3)
                    return false;

                #region 序列化单位工程

                //序列化 dwgc
                dwgc.serbyte_dwgc_data = dwgc.dwgc_data == null ? dwgc.serbyte_dwgc_data : SaveOpenManager.SaveObj2byteZip(dwgc.dwgc_data);

                //序列化其它两个费比费额数据

                DeserializeFbfxDezcLM(dwgc);


                if (xmprojectdata.IsXm & bolBF)
                {
                }
                #endregion
                return true;
            }
            catch (Exception kk)
            {
                if (bolTishi)
                {
                    MessageBox.Show(null, "保存单位工程出错\r\n" + kk.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                GlobalZaoJia.WriteLog(DateTime.Now + "    保存单位工程出错    " + kk.Message + "   " + dwgc.GetValue("MC" , ""));

                return false;
            }
        }
        #endregion


        /// <summary>
        /// 等待后台线程反序列化数据完成
        /// </summary>
        public static void WaitLoadData(XmProject_Data xmprojectdata, ZaoJia_Property dwgc)
        {
            try
            {
                // The method returns immediately for null arguments, for a unit with no bytes, or
                // for a unit whose IsInit is already true.
                if (xmprojectdata == null) return;
                if (dwgc == null) return;

                //如果byte 为空 或者反序列化完成
                if (dwgc.serbyte_dwgc_data == null)
                {
                    return;
                }
                if (dwgc.IsInit)
                {
                    return;
                }
                // The loop polls every 5 ms and has no timeout. It ends only when IsInit becomes
                // true, which the intLx 1 thread in LoadDwgcDataByTread sets on each of its exit
                // paths.
                do
                {
                    Thread.Sleep(5);
                }
                while (!dwgc.IsInit);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 启用线程 打开
        /// </summary>
        /// <param name="intLx">1 反序列化Gcmx数据  2反序列化Dwgc</param>
        public static bool LoadDwgcDataByTread(XmProject_Data xmprojectdata, ZaoJia_Property dwgc,int intLx=1)
        {
            // intLx 1 rebuilds the item lists, and any other value takes the else branch that
            // decompresses dwgc_data.
            try
            {
                //反序列化Gcmx数据
                if (intLx == 1)
                {
                    // Null arguments count as nothing to do and return true, while a unit with no
                    // bytes returns false.
                    if (xmprojectdata == null) return true;
                    if (dwgc == null) return true;

                    //如果byte 为空 或者反序列化完成
                    if (dwgc.serbyte_dwgc_data == null)
                    {
                        return false;
                    }
                    // This loop blocks the calling thread until dwgc_data is non-null, for example
                    // once the intLx 2 thread has finished. It has no timeout.
                    do
                    {
                        Thread.Sleep(5);
                    }
                    while (dwgc.dwgc_data == null);


                    // IsInit is cleared before the thread starts so that WaitLoadData blocks until
                    // the lists are rebuilt.
                    dwgc.IsInit = false;
                    new Thread(delegate()
                                   {

                                       try
                                       {
                                       //反序列化指标数据和分部分项数据
                                       if (!DeserializeFbfxDezc(dwgc))
                                       {
                                           MessageBox.Show(null, "打开单位工程出错:FBFX文件发生损坏", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                           dwgc.IsInit = true;

                                           File.Copy(xmprojectdata.m_path, DirHelper.DataDir + @"\" + Guid.NewGuid() + @"_BAK_" + xmprojectdata.m_name, true);
                                           return;
                                       }

                                       dwgc.IsInit = true;
                                       }
                                       catch (Exception ex)
                                       {
                                           GlobalZaoJia.WriteLog(DateTime.Now + "   反序列化单位工程出错：" + ex.Message + "   " + dwgc.GetValue("MC", ""));
                                           dwgc.IsInit = true;
                                       }
                                   })
                                   {
                                   }.Start();
                }
                #region Dwgc数据序列化
                else
                {
                    if (dwgc == null) return true;

                    // The decompression runs on a new thread and the method returns true
                    // immediately. If it throws, the error is only logged and dwgc_data is left
                    // unassigned.
                    new Thread(delegate()
                                   {
                                       try
                                       {
                                           dwgc.dwgc_data = dwgc.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dwgc_data);
                                       }
                                       catch (Exception ex)
                                       {
                                           GlobalZaoJia.WriteLog(DateTime.Now + "   反序列化单位工程出错：" + ex.Message + "   " + dwgc.GetValue("MC", ""));
                                       }
                                   })
                    {
                    }.Start();

                }
                #endregion


                // True means the work was started or skipped, not that the data is loaded.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }



        /// <summary>
        /// 序列化费比
        /// </summary>
        private static bool DeserializeFbfxDezcLM(ZaoJia_Property dwgc)
        {
            // A unit that was never opened keeps its existing blobs. gZhys.gDicFbfx and gDicDezc
            // must be non-null, because a null collection throws here, and SerializeDWGC catches
            // and reports that.
            if (dwgc.dwgc_data == null) return true;

            var ms = new MemoryStream();

            var fbfxbyteList = new List<byte[]>();
            var dezcbyteList = new List<byte[]>();

            var startTime = DateTime.Now;
            // Each item is written to its own MemoryStream, and the byte arrays are later
            // compressed as one list. For example, three fbfx items become a list of three arrays,
            // which becomes a single serbyte_fbfx blob.
            foreach (var item in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                using (ms = new MemoryStream())
                {
                    ZaoJia_GC_Zhys.WriteToStream(item, ms);
                    fbfxbyteList.Add(ms.ToArray());
                }
            }
            var endtime = DateTime.Now - startTime;
            System.Diagnostics.Debug.Print("gDicFbfx序列化时间" + endtime.TotalSeconds + "毫秒");

            startTime = DateTime.Now;
            foreach (var item in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                using (ms = new MemoryStream())
                {
                    ZaoJia_GC_Dezc.WriteToStream(item, ms);
                    dezcbyteList.Add(ms.ToArray());
                }
            }
            endtime = DateTime.Now - startTime;
            System.Diagnostics.Debug.Print("gDicDezc序列化时间" + endtime.TotalSeconds + "毫秒");

            startTime = DateTime.Now;
            // fbfxbyteList is never null at this point, so the blob is always replaced. An empty
            // collection produces a compressed empty list, not null.
            dwgc.serbyte_fbfx = fbfxbyteList == null ? dwgc.serbyte_fbfx : SaveOpenManager.SaveObj2byteZip(fbfxbyteList);
            endtime = DateTime.Now - startTime;
            System.Diagnostics.Debug.Print("序列化LeiMu1时间" + endtime.TotalSeconds + "毫秒");

            startTime = DateTime.Now;
            dwgc.serbyte_dezc = dezcbyteList == null ? dwgc.serbyte_dezc : SaveOpenManager.SaveObj2byteZip(dezcbyteList);
            endtime = DateTime.Now - startTime;
            System.Diagnostics.Debug.Print("序列化LeiMu2时间" + endtime.TotalSeconds + "毫秒");

            fbfxbyteList = null;
            dezcbyteList = null;
            ms = null;

            return true;
        }

        /// <summary>
        /// 反序列化费比费额
        /// </summary>
        private static bool DeserializeFbfxDezc(ZaoJia_Property dwgc)
        {
            // With no main data there is nothing to fill, and the result counts as success.
            if (dwgc.dwgc_data == null) return true;

            MemoryStream ms = null;

            var fbfxbyteList = new List<byte[]>();
            var dezcbyteList = new List<byte[]>();

            // Both collections are created if missing and then cleared, so a repeated call
            // rebuilds them instead of appending duplicate items.
            if (dwgc.dwgc_data.gZhys.gDicFbfx == null)
                dwgc.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<ZaoJia_GC_Zhys>();
            if (dwgc.dwgc_data.gZhys.gDicDezc == null)
                dwgc.dwgc_data.gZhys.gDicDezc = new List<ZaoJia_GC_Dezc>();

            dwgc.dwgc_data.gZhys.gDicFbfx.Clear();
            dwgc.dwgc_data.gZhys.gDicDezc.Clear();
            // The version comes from dwgc_data.m_fileinfo, which must be non-null. It is passed to
            // every ReadFromStream call below.
            int fileVersion = dwgc.dwgc_data.m_fileinfo.FileVersion;

            // A null blob yields a null list, and the loops below treat it as empty, so that
            // collection simply stays empty.
            fbfxbyteList = dwgc.serbyte_fbfx == null ? null : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_fbfx);
            dezcbyteList = dwgc.serbyte_dezc == null ? null : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dezc);

            foreach (var bytedata in fbfxbyteList ?? new List<byte[]>())
            {
                using (ms = new MemoryStream(bytedata))
                {
                    var item = ZaoJia_GC_Zhys.ReadFromStream(ms , fileVersion);
                    // A null item stops decoding with false. Items already added stay in place,
                    // and the dezc list is not read at all if an fbfx item fails.
                    if(item == null) return false;
                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(item);
                }
            }
            foreach (var bytedata in dezcbyteList ?? new List<byte[]>())
            {
                using (ms = new MemoryStream(bytedata))
                {
                    var item = ZaoJia_GC_Dezc.ReadFromStream(ms, fileVersion);
                    if (item == null) return false;
                    dwgc.dwgc_data.gZhys.gDicDezc.Add(item);
                }
            }

            fbfxbyteList = null;
            dezcbyteList = null;
            ms = null;

            return true;
        }
    }
}
