/*
 * Loads and saves project files in which each unit project (a gGcList entry with Lb == 3) keeps
 * its data as compressed byte arrays next to the project tree. Loading first runs
 * DeserializeXmProject_Inter for the whole file, which handles the password prompt, copies the
 * byte arrays onto the unit projects, asks about upgrades and initialises the project.
 * DeserializeDWGC_Inter then runs per unit project: it decompresses dwgc_data and rebuilds the two
 * record collections through LoadFbFxForMemery. Saving goes the other way: SerializeDWGC_Inter
 * packs live data back into the byte arrays via MergeFbFxToMemery, and SerializeXmProject_Inter
 * writes a temporary file, may re-read it as a check, and then copies it over the target. The
 * serbyte_* fields, dwgc_data and IsInit are the state shared by these steps and by the background
 * threads of WaitLoadDataNoBf.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJiaSJ.Models;
using System.Windows.Forms;

namespace BeldeDor.Win.ConvertData.GcDatas
{
    /// <summary>
    /// 这是造价软件Winform和Wpf端都需要的方法，降低了代码的重复性
    /// </summary>
    public class GcOpenSaveInterface
    {
        #region 打开和保存的公共方法

        /// <summary>
        /// 载入工程文件
        /// </summary>
        /// <param name="strfilePath">工程文件的路径</param>
        /// <param name="xmproject">工程数据</param>
        /// <param name="bolTishi">是否弹出提示</param>
        /// <param name="bolSj">确认是否需要升级</param>
        /// <returns>返回true表示正确打开，false表示打开异常</returns>
        public static bool DeserializeXmProject_Inter(string strfilePath, ref XmProject_Data xmproject, bool bolTishi = true, bool bolSj = true)
        {
            ZaoJia_File zaoJiaFile;
            try
            {
                // The read-only flag is cleared before loading because a read-only file would make
                // the later overwrite of this same path by File.Copy in SerializeXmProject_Inter
                // fail.
                RemoveFileReadonlyAttribute(strfilePath);

                //先加载整个工程，再加载单位工程
                zaoJiaFile = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);
                // The ref parameter is replaced here, before any prompt, so the caller holds the
                // loaded project even when a later step returns false (password cancelled, upgrade
                // declined).
                xmproject = zaoJiaFile.Xmproject;

                if (xmproject.m_fileinfo != null)
                {
                    // A non-blank Pwd blocks on a modal password dialog. If the dialog does not
                    // report IsOk, the load ends with false.
                    if (!string.IsNullOrWhiteSpace(xmproject.m_fileinfo.Pwd))
                    {
                        frmInputPassWord frmpwd = new frmInputPassWord(xmproject.m_fileinfo.Pwd);
                        frmpwd.ShowDialog();
                        if (!frmpwd.IsOk) return false;
                        frmpwd.Dispose();
                        frmpwd = null;
                    }
                }

                //把文件中的数据重新赋予给单位工程
                if (zaoJiaFile.gGcByteList != null)
                {
                    // Each unit project is matched by GcGuid to an entry in gGcByteList, taking
                    // the first match if GUIDs repeat. Unit projects with no match keep the byte
                    // fields they already had.
                    foreach (var dwgc in xmproject.gGcList.Where(h => h.Lb == 3))
                    {
                        ZaoJia_GC_Bytes result = zaoJiaFile.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                        if (result != null)
                        {
                            // Only the serialized bytes are attached here. dwgc_data is left
                            // untouched and is decompressed later by DeserializeDWGC_Inter.
                            dwgc.serbyte_dwgc_data = result.serbyte_dwgc_data;
                            dwgc.serbyte_fbfx = result.serbyte_fbfx;
                            dwgc.serbyte_dezc = result.serbyte_dezc;
                        }
                    }
                }

                // Path and name come from the path actually opened, so a renamed file takes its
                // new name. SerializeXmProject_Inter later uses m_name for FileName and for backup
                // names, and m_path for backup copies.
                xmproject.m_path = strfilePath;
                xmproject.m_name = Path.GetFileName(strfilePath);

                //工程升级
                if (bolSj)
                {
                    // An empty string from the upgrader means nothing to report. A message
                    // containing the "no upgrade needed" phrase shows an information box and ends
                    // the load with false. Any other text asks Yes/No, and No also ends it with
                    // false.
                    GcVersionUpgrader sj = new GcVersionUpgrader();
                    string sjstr = sj.ProjectBanBenSJ2013(xmproject);
                    if (sjstr != "")
                    {
                        if (sjstr.IndexOf("不需要升级", StringComparison.Ordinal) >= 0)
                        {
                            MessageBox.Show(@"文件内容是最新版本，不需要升级", @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }

                        DialogResult result = MessageBox.Show(sjstr + @" 是否需要升级？", @"载入工程", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);

                        if (result == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }

                // Initialisation runs only after the password and upgrade checks pass, so a
                // cancelled or declined load never reaches it.
                GcDataInitialFile.GcDtInitialFile(xmproject, true);

                return true;
            }
            catch (Exception ex)
            {
                // bolTishi controls only this error dialog. The log entry with the path is always
                // written, and the password and upgrade dialogs above are shown regardless of
                // bolTishi.
                if (bolTishi) MessageBox.Show(@"载入工程失败:" + ex.Message + "。如有此问题，请与软件技术支持联系！", @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog("载入工程失败:" + ex.Message + "。打开的文件名路径是：" + strfilePath);

                return false;
            }
        }

        /// <summary>
        /// 删除文件只读属性
        /// </summary>
        /// <param name="filePath"></param>
        public static void RemoveFileReadonlyAttribute(string filePath)
        {
            // A null or empty path and a missing file are ignored without error, so the method can
            // be called before the file exists.
            if (string.IsNullOrEmpty(filePath)) return;
            if (!File.Exists(filePath)) return;

            FileAttributes attributes = File.GetAttributes(filePath);

            // Bitmask test and clear, which keep every other attribute. For example,
            // ReadOnly|Archive becomes Archive.
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
            }

        }


        /// <summary>
        /// 解析单位工程
        /// </summary>
        /// <param name="zaojiaCurrent"></param>
        /// <param name="bolBf">进行了BF处理</param>
        /// <param name="bolTreadOpen">是否开启附加线程</param>
        /// <param name="bolTishi"></param>
        /// <returns></returns>
        public static bool DeserializeDWGC_Inter(ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            try
            {
                // Entries that are not unit projects (Lb != 3) do nothing and fall through to
                // return true.
                if (zaojiaCurrent.Lb == 3)//单位工程
                {
                    // In threaded mode the method only starts a background decompression
                    // (WaitLoadDataNoBf with lx 2) and returns true at once. It skips the record
                    // rebuild, the version check and GcDtInitial, so dwgc_data may still be null
                    // when it returns.
                    if (bolTreadOpen)
                    {
                        if (bolBf)
                        {
                            // GcPropertyBf runs before the dwgc_data check, so it runs even when
                            // the data was already loaded.
                            GcDataInitialFile.GcPropertyBf(zaojiaCurrent);
                        }

                        if (zaojiaCurrent.dwgc_data == null)
                        {
                            WaitLoadDataNoBf(null, zaojiaCurrent, 2);
                        }
                    }
                    else
                    {
                        if (bolBf)
                        {
                            GcDataInitialFile.GcPropertyBf(zaojiaCurrent);
                        }

                        //这个zaojiaCurrent.dwgc_data为了防止重复加载数据
                        if (zaojiaCurrent.dwgc_data == null)
                        {
                            // Null byte data gives a null dwgc_data, and LoadFbFxForMemery then
                            // returns false, so a unit project without stored bytes takes the
                            // failure path below.
                            zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);

                            // On failure the owning project is found by searching
                            // GlobalZaoJia.LstXm for a gGcList containing this instance. Its file
                            // is copied to DataDir with overwrite, named as a new GUID followed
                            // directly by m_name with no separator.
                            if (!LoadFbFxForMemery(zaojiaCurrent))
                            {
                                MessageBox.Show(@"载入单位工程失败:分部分项数据读取异常，工程文件已备份到￥/Data！", @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                XmProject_Data xmprojectdata = GlobalZaoJia.LstXm.FirstOrDefault(h => h.gGcList.Contains(zaojiaCurrent));
                                if (xmprojectdata != null)
                                {
                                    File.Copy(xmprojectdata.m_path,
                                        DirHelper.DataDir + @"\" + Guid.NewGuid() + @"" + xmprojectdata.m_name, true);
                                }

                                // Disposing and nulling dwgc_data resets the reload guard, so a
                                // later call tries again from the bytes.
                                if (zaojiaCurrent.dwgc_data != null)
                                {
                                    zaojiaCurrent.dwgc_data.Dispose();
                                    zaojiaCurrent.dwgc_data = null;
                                }
                                return false;
                            }

                            // If the version check text contains the phrase about not opening in a
                            // higher-version program, the user is only warned and loading
                            // continues. Any other non-empty text asks Yes/No, and No discards
                            // dwgc_data and returns false.
                            DwgcVersionCheck sj = new DwgcVersionCheck();
                            string sjstr = sj.DwgcBanBenSJ2013(zaojiaCurrent);
                            if (sjstr != "")
                            {
                                if (sjstr.Contains("单位工程不能在高版本软件中打开"))
                                {
                                    MessageBox.Show(sjstr, @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    DialogResult result = MessageBox.Show(sjstr + @" 是否需要升级？", @"载入工程", MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question);

                                    if (result == DialogResult.No)
                                    {
                                        zaojiaCurrent.dwgc_data.Dispose();
                                        zaojiaCurrent.dwgc_data = null;
                                        return false;
                                    }
                                }
                            }
                        }

                        // GcDtInitial runs on every non-threaded call for a unit project,
                        // including when dwgc_data was already loaded and the block above was
                        // skipped.
                        GcDataInitialFile.GcDtInitial(zaojiaCurrent, true);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show(@"载入工程失败:" + ex.Message + "。请联系软件客服电话：12345678", @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // The log names the unit project through its label2/text value. The dialog above
                // depends on bolTishi, but this log line does not.
                GlobalZaoJia.WriteLog("载入工程文件失败:" + ex.Message + "。单位工程名称为：" + zaojiaCurrent.GetValue("label2", "text"));
                return false;
            }
        }

        /// <summary>
        /// 保存工程
        /// </summary>
        /// <param name="strfilePath">保存工程的路径</param>
        /// <param name="xmprojectdata">保存工程的数据</param>
        /// <param name="isZdbf">是否是批量生成过程调用的自动保存</param>
        /// <param name="isSdbf">是否是界面上点击保存时调用的自动保存</param>
        public static bool SerializeXmProject_Inter(string strfilePath, XmProject_Data xmprojectdata, bool isZdbf = false, bool isSdbf = false)
        {
            try
            {
                if (!isZdbf)
                {
                    // Before a normal save, look for a unit project whose dwgc or fbfx bytes are
                    // still missing; only the first one found is reported. Automatic saves
                    // (isZdbf) skip both this check and the re-read check below.
                    ZaoJia_Property zaojiaCurrent = xmprojectdata.gGcList.FirstOrDefault(h => h.Lb == 3 && (h.serbyte_dwgc_data == null || h.serbyte_fbfx == null));

                    if (zaojiaCurrent != null)
                    {
                        //备份文件
                        if (!string.IsNullOrEmpty(xmprojectdata.m_path)) File.Copy(xmprojectdata.m_path,
                            DirHelper.DataDir + @"\" + Guid.NewGuid() + @"" + xmprojectdata.m_name, true);

                        // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter
                        // cancels the save.
                        if (MessageBox.Show(@"您的整个工程保存工程时没有完成所有数据的初始化！
        这个工程的一个子工程" + zaojiaCurrent.Mc + @"正在数据初始化，请稍后马上试试。
        如果您停止运行软件，请到￥/data文件夹下找回你的文件,用记事本打开工程文件可以读取工程的数据，请复制出来保存给软件客服！  继续保存工程？", @"载入工程", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            GlobalZaoJia.WriteLog("注意：取消保存，子工程" + zaojiaCurrent.Mc + "保存出现了异常，参考文件名：" + strfilePath);
                            return false;
                        }
                    }
                }

                if (xmprojectdata.m_fileinfo == null)
                {
                    // Fully qualified because System.IO, which is imported here, also defines a
                    // FileInfo type.
                    xmprojectdata.m_fileinfo = new BeldeDor.Win.ZaoJiaSJ.Models.FileInfo();
                }

                // Header values are taken from gGcList[0], so an empty list throws here and the
                // save returns false through the catch. Zzj uses the invariant culture, while
                // SaveTime uses the current culture's date format.
                xmprojectdata.m_fileinfo.Gcmc = xmprojectdata.gGcList[0].Mc;
                xmprojectdata.m_fileinfo.FileName = xmprojectdata.m_name;
                xmprojectdata.m_fileinfo.SaveTime = DateTime.Now.ToString();
                xmprojectdata.m_fileinfo.Zzj = xmprojectdata.gGcList[0].Zzj.ToString(CultureInfo.InvariantCulture);
                xmprojectdata.m_fileinfo.Area = GlobalZaoJia.gSet.SoftInfo.BasicInfo.Area;
                xmprojectdata.m_fileinfo.Version = GlobalZaoJia.gSet.Version.Version;
                xmprojectdata.m_fileinfo.Czzt = xmprojectdata.gGcList[0].GetValue("label21", "text");
                xmprojectdata.m_fileinfo.IsXm = xmprojectdata.IsXm;

                // CreateTime and OriginalVersion are filled only when empty, so the first save
                // sets them and later saves keep them. SaveTime and Version are rewritten on every
                // save.
                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.CreateTime))
                {
                    xmprojectdata.m_fileinfo.CreateTime = DateTime.Now.ToString();
                }

                if (string.IsNullOrEmpty(xmprojectdata.m_fileinfo.OriginalVersion))
                {
                    xmprojectdata.m_fileinfo.OriginalVersion = GlobalZaoJia.gSet.Version.Version;
                }

                ZaoJia_File zaoJiaFile = new ZaoJia_File { Xmproject = xmprojectdata };

                // The file is built from the byte fields, not from dwgc_data, so
                // SerializeDWGC_Inter must run for an open unit project before this call.
                // Otherwise the bytes written are the ones from load or from the last pack.
                foreach (var dwgc in xmprojectdata.gGcList.Where(h => h.Lb == 3))
                {
                    ZaoJia_GC_Bytes mergeDataFullResult = new ZaoJia_GC_Bytes
                    {
                        GcGuid = dwgc.GcGuid,
                        serbyte_dwgc_data = dwgc.serbyte_dwgc_data,
                        serbyte_fbfx = dwgc.serbyte_fbfx,
                        serbyte_dezc = dwgc.serbyte_dezc
                    };

                    zaoJiaFile.gGcByteList.Add(mergeDataFullResult);
                }

                if (!Directory.Exists(DirHelper.RootDir + @"BaoFany"))
                {
                    Directory.CreateDirectory(DirHelper.RootDir + @"BaoFany");
                }

                // The temporary name is a new GUID plus the target's extension under RootDir\data;
                // for example, a target "a.gcx" gives data\<guid>.gcx. A failed write therefore
                // leaves the target file untouched.
                string strpath = DirHelper.RootDir + @"data\" + Guid.NewGuid() + Path.GetExtension(strfilePath); ;//先保存到临时文件

                SaveOpenManager.SaveObjZipNoEncrypt(strpath, zaoJiaFile);

                //2016-11-22自动保存完成后重新读取单位工程，看保存后的数据一致没有
                if (!isZdbf)
                {
                    // Round-trip check: the temporary file is read back and every entry must have
                    // both dwgc and fbfx bytes. A failed check only backs up the old file and logs
                    // it; the save still goes ahead.
                    zaoJiaFile = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(strpath);
                    if (zaoJiaFile.gGcByteList.Any(h => h.serbyte_dwgc_data == null || h.serbyte_fbfx == null))
                    {
                        if (!string.IsNullOrEmpty(xmprojectdata.m_path)) File.Copy(xmprojectdata.m_path,
                            DirHelper.DataDir + @"\" + Guid.NewGuid() + @"" + xmprojectdata.m_name, true);

                        GlobalZaoJia.WriteLog("注意：保存的工程文件可能存在异常，错误文件备份到￥/Data,参考文件名：" + strfilePath);
                    }

                    // The re-read copy exists only for the check, so its project is disposed
                    // straight away.
                    zaoJiaFile.Xmproject.Dispose();
                    zaoJiaFile.Xmproject = null;
                    zaoJiaFile = null;
                }

                // The target is overwritten only after the temporary file has been written and,
                // for normal saves, checked.
                File.Copy(strpath, strfilePath, true);

                #region 清除临时文件

                try
                {
                    // If the delete fails, the temporary file stays in the data folder and the
                    // method still returns true.
                    File.Delete(strpath);
                }
                catch
                {
                    //文件被占用，此时删除会失败
                }

                #endregion

                return true;
            }
            catch (Exception ex)
            {
                //写入日志
                if (!isZdbf)
                {
                    // Only interactive saves show a dialog. Failures during automatic saves are
                    // only logged.
                    MessageBox.Show(@"保存工程失败:" + ex.Message + "。如有此问题，请与软件技术支持联系！", @"载入工程",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                GlobalZaoJia.WriteLog("保存工程失败:" + ex.Message + "。单位工程名称为：" + strfilePath);

                return false;
            }
        }

        #endregion

        #region 打开单位工程
        /// <summary>
        /// 保存单位工程
        /// </summary>
        /// <param name="xmprojectdata"></param>
        /// <param name="dwgc"></param>
        /// <param name="bolBF">进行了BF处理</param>
        /// <param name="bolTishi"></param>
        /// <returns></returns>
        public static bool SerializeDWGC_Inter(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, bool bolBF = true, bool bolTishi = true)
        {
            try
            {
                // A null or non-unit entry returns false with no message, unlike
                // DeserializeDWGC_Inter, which returns true for non-unit entries.
                if (dwgc == null) return false;
                if (dwgc.Lb != 3) return false;
                // A unit project that was never opened (dwgc_data null) keeps its loaded bytes,
                // and MergeFbFxToMemery likewise leaves its record bytes as they are.
                dwgc.serbyte_dwgc_data = dwgc.dwgc_data == null ? dwgc.serbyte_dwgc_data : SaveOpenManager.SaveObj2byteZip(dwgc.dwgc_data);
                MergeFbFxToMemery(dwgc);

                // GcPropertyBf runs only when the project's IsXm flag and bolBF are both true.
                if (xmprojectdata.IsXm && bolBF)
                {
                    GcDataInitialFile.GcPropertyBf(dwgc);
                }

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show(@"保存单位工程失败:" + ex.Message, @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // dwgc cannot be null here, because the null case returned before anything could
                // throw.
                GlobalZaoJia.WriteLog("保存单位工程失败:" + ex.Message + "。单位工程名称为：" + dwgc.GetValue("label2", "text"));
                return false;
            }
        }


        /// <summary>
        /// 等待导入数据
        /// </summary>
        /// <param name="xmprojectdata"></param>
        /// <param name="dwgc"></param>
        public static void WaitLoadData(XmProject_Data xmprojectdata, ZaoJia_Property dwgc)
        {
            try
            {
                // Returns at once when there is nothing to wait for or the unit project is already
                // initialised. Otherwise it polls every 5 ms with no timeout until another thread
                // sets IsInit, as the lx 1 thread of WaitLoadDataNoBf does on each of its exit
                // paths.
                if (xmprojectdata == null) return;
                if (dwgc == null) return;
                if (dwgc.serbyte_dwgc_data == null)
                {
                    return;
                }

                //如果以前打开过，无需再次打开
                if (dwgc.IsInit)
                {
                    return;
                }

                do
                {
                    Thread.Sleep(5);
                } while (!dwgc.IsInit);
            }
            catch
            {

            }

        }

        /// <summary>
        /// Two modes chosen by lx. With lx 1 it waits for dwgc_data and then starts a thread that
        /// rebuilds records, checks the version, initialises, recalculates and sets IsInit. Any
        /// other lx only starts a thread that decompresses dwgc_data. True means that mode's work
        /// was started or there was nothing to do, not that loading succeeded.
        /// </summary>
        private static bool WaitLoadDataNoBf(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, int lx = 1)
        {
            try
            {
                if (lx == 1)
                {
                    // A null project or unit project counts as nothing to do (true). Missing dwgc
                    // bytes return false, because the wait below would never end.
                    if (xmprojectdata == null) return true;
                    if (dwgc == null) return true;
                    if (dwgc.serbyte_dwgc_data == null)
                    {
                        return false;
                    }

                    // Blocks the caller, polling every 5 ms with no timeout, until another thread,
                    // such as an lx 2 thread, has assigned dwgc_data.
                    do
                    {
                        Thread.Sleep(5);
                    } while (dwgc.dwgc_data == null);

                    //这里没有设定为打开，因为没有初始化呢
                    dwgc.IsInit = false;
                    Thread thread = new Thread(() =>
                    {
                        try
                        {
                        // On a failed record rebuild, IsInit is set before the backup copy, so
                        // waiters in WaitLoadData are released even if the copy throws. The catch
                        // below sets it too.
                        if (!LoadFbFxForMemery(dwgc))
                        {
                            MessageBox.Show(@"载入单位工程失败:分部分项数据读取异常，工程文件已备份到￥/Data！", @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            dwgc.IsInit = true;

                            File.Copy(xmprojectdata.m_path,
                                DirHelper.DataDir + @"\" + Guid.NewGuid() + @"" + xmprojectdata.m_name, true);
                            if (dwgc.dwgc_data != null)
                            {
                                dwgc.dwgc_data.Dispose();
                                dwgc.dwgc_data = null;
                            }
                        }
                        else
                        {
                            // Unlike the synchronous path, any version message other than the
                            // higher-version warning gets an OK-only box and aborts: IsInit is set
                            // and dwgc_data discarded. The higher-version warning falls through to
                            // initialisation.
                            DwgcVersionCheck sj = new DwgcVersionCheck();
                            string sjstr = sj.DwgcBanBenSJ2013(dwgc);
                            if (sjstr != "")
                            {
                                if (sjstr.Contains("单位工程不能在高版本软件中打开"))
                                {
                                    MessageBox.Show(sjstr, @"载入工程", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    MessageBox.Show(sjstr + @"是否需要升级？", @"载入工程", MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                                    dwgc.IsInit = true;
                                    dwgc.dwgc_data.Dispose();
                                    dwgc.dwgc_data = null;
                                    return;
                                }
                            }

                            GcDataInitialFile.GcDtInitialFile(xmprojectdata, dwgc, false);

                            // Recalculation runs when the label2/bltbf flag is set or gDicIsCal is
                            // true. The flag is cleared to "no" first and set back to "yes" if
                            // CalAll returns false, so a failed recalculation stays marked.
                            if (bool.Parse(dwgc.GetValue("label2", "bltbf")) || dwgc.dwgc_data.gDicIsCal)
                            {
                                dwgc.SetValue("label2", "bltbf", "no");
                                if (!xmprojectdata.cal.CalAll(dwgc.GcGuid, null, true, true))
                                {
                                    dwgc.SetValue("label2", "bltbf", "yes");
                                }
                            }

                            // IsInit becomes true only after initialisation and recalculation, so
                            // WaitLoadData returns only when the unit project is ready.
                            dwgc.IsInit = true;
                        }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged and IsInit is still set, so a failure cannot leave
                            // WaitLoadData polling.
                            GlobalZaoJia.WriteLog("载入单位工程失败:" + ex.Message + "。单位工程名称为：" + dwgc.GetValue("label2", "text"));
                            dwgc.IsInit = true;
                        }
                    });
                    thread.Start();
                }
                else
                {
                    if (dwgc == null) return true;
                    Thread thread = new Thread(() =>
                    {
                        try
                        {
                            // Exceptions in this thread are only logged, leaving dwgc_data
                            // unchanged. The caller does not wait for this thread.
                            dwgc.dwgc_data = dwgc.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dwgc_data);
                        }
                        catch (Exception ex)
                        {
                            GlobalZaoJia.WriteLog("载入单位工程失败:" + ex.Message + "。单位工程名称为：" + dwgc.GetValue("label2", "text"));
                        }
                    });
                    thread.Start();

                }


                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 把分部分项和定额措施数据写入字节数组，保存单位工程必须要调用
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private static bool MergeFbFxToMemery(ZaoJia_Property dwgc)
        {
            // With no dwgc_data there is nothing to pack, so the existing byte fields are kept and
            // the result is true. Otherwise each record becomes its own byte array, in collection
            // order, and each list is compressed into one field. LoadFbFxForMemery reads the
            // records back in that same order.
            if (dwgc.dwgc_data == null) return true;
            MemoryStream memoryStreamFbfx = new MemoryStream();
            List<byte[]> lstgzdzfbfx = new List<byte[]>();

            foreach (var gzDz in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                // A fresh stream per record means each array holds exactly one record's bytes.
                using (memoryStreamFbfx = new MemoryStream())
                {
                    GcZhysRecord.WriteToStream(gzDz, memoryStreamFbfx);

                    lstgzdzfbfx.Add(memoryStreamFbfx.ToArray());
                }
            }

            List<byte[]> lstgzdzdezc = new List<byte[]>();

            foreach (var gzDz in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                using (memoryStreamFbfx = new MemoryStream())
                {
                    GcDezcRecord.WriteToStream(gzDz, memoryStreamFbfx);

                    lstgzdzdezc.Add(memoryStreamFbfx.ToArray());
                }
            }


            // Both lists are created above, so both byte fields are always replaced. An empty
            // collection yields a compressed empty list.
            dwgc.serbyte_fbfx = lstgzdzfbfx == null ? dwgc.serbyte_fbfx : SaveOpenManager.SaveObj2byteZip(lstgzdzfbfx);
            dwgc.serbyte_dezc = lstgzdzdezc == null ? dwgc.serbyte_dezc : SaveOpenManager.SaveObj2byteZip(lstgzdzdezc);

            lstgzdzfbfx = null;
            lstgzdzdezc = null;
            memoryStreamFbfx = null;
            return true;
        }

        /// <summary>
        /// 加载分部分项和定额措施数据
        /// </summary>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        private static bool LoadFbFxForMemery(ZaoJia_Property dwgc)
        {
            // A null dwgc_data counts as failure, and callers then take their backup-and-discard
            // path. Both collections are created if missing and cleared, so reloading never
            // duplicates records.
            if (dwgc.dwgc_data == null) return false;
            MemoryStream memoryStreamFbfx = null;
            List<byte[]> lstgzdzfbfx = new List<byte[]>();
            List<byte[]> lstgzdzdezc = new List<byte[]>();
            if (dwgc.dwgc_data.gZhys.gDicFbfx == null) dwgc.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<GcZhysRecord>();
            if (dwgc.dwgc_data.gZhys.gDicDezc == null) dwgc.dwgc_data.gZhys.gDicDezc = new List<GcDezcRecord>();

            dwgc.dwgc_data.gZhys.gDicFbfx.Clear();
            dwgc.dwgc_data.gZhys.gDicDezc.Clear();

            // The same file version from dwgc_data.m_fileinfo is passed to every record read
            // below.
            int version = dwgc.dwgc_data.m_fileinfo.FileVersion;

            // A null byte field is read as an empty list, so a unit project without records loads
            // empty collections and returns true.
            lstgzdzfbfx = dwgc.serbyte_fbfx == null ? new List<byte[]>() : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_fbfx);
            lstgzdzdezc = dwgc.serbyte_dezc == null ? new List<byte[]>() : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dezc);

            foreach (var item in lstgzdzfbfx)
            {
                using (memoryStreamFbfx = new MemoryStream(item))
                {
                    GcZhysRecord model = GcZhysRecord.ReadFromStream(memoryStreamFbfx, version);
                    // One unreadable record stops the load with false. Records added before it
                    // stay in the collection, and callers then dispose dwgc_data.
                    if (model == null) return false;
                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(model);
                }
            }

            foreach (var item in lstgzdzdezc)
            {
                using (memoryStreamFbfx = new MemoryStream(item))
                {
                    GcDezcRecord model = GcDezcRecord.ReadFromStream(memoryStreamFbfx, version);
                    if (model == null) return false;
                    dwgc.dwgc_data.gZhys.gDicDezc.Add(model);
                }
            }

            lstgzdzfbfx = null;
            lstgzdzdezc = null;
            memoryStreamFbfx = null;
            return true;
        }
        #endregion
    }
}
