/*
 * Loads and saves project files and the unit-project data packed inside them. On open, a zipped,
 * unencrypted file is read into a comparison container, and each project's properties whose Lb is
 * 3 get their byte blobs reattached by GcGuid. An optional version check then asks the user before
 * continuing. A unit project's detailed data is unpacked from those blobs only when that unit
 * project is opened. On save the reverse happens: the unit-project data is packed into three blobs
 * per property, the blobs are gathered per project into a file object, written to a temporary file
 * and then copied over the target; errors are logged through GlobalZaoJia.WriteLog, shown
 * depending on flags, and reach callers only as a bool.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BeldeDor.Win.ConvertDataDb.GcDatas
{
    public class GcOpenSaveInterface
    {

     #region 项目    

        /// <summary>
        /// Opens a file and returns only its first project through xmproject, after running
        /// GcDtInitialFile on it. When the file holds no project, ListXmpro[0] throws, and the
        /// catch reports that like any other failure. Any further projects in the file are ignored.
        /// </summary>
        public static bool DeserializeXmProject_Compare_OnlyOneXmProject_Inter(string strfilePath, ref XmProject_Data xmproject, bool bolTishi = true,bool bolSj=true)
        {            
            try
            {
                // A fresh container is passed by ref, and the inner call replaces it with the one
                // read from the file.
                XmProject_Data_Compare xmproject_compare = new XmProject_Data_Compare();
                if (!GcOpenSaveInterface.DeserializeXmProject_Compare_Inter(strfilePath, ref xmproject_compare, bolTishi, bolSj))
                {
                    // The inner call has already done its own message and log handling for this
                    // failure.
                    return false;
                }
                xmproject = xmproject_compare.ListXmpro[0];

                // GcDtInitialFile runs only on this first project, and an exception from it ends
                // in the same catch below.
                GcDataInitialFile.GcDtInitialFile(xmproject, true);
                               
              
           }
            catch (Exception ex)
            {
                // The message box depends on bolTishi, but the log entry is always written before
                // returning false.
                if(bolTishi)
               {                  
                MessageBox.Show("打开文件对象出错：" + ex.Message + "，请重新打开文件！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
               }
                GlobalZaoJia.WriteLog("DeserializeXmProject_Inter出现错误：提示信息：" + ex.Message + "。打开文件为：" + strfilePath);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the file into xmproject_compare and rebuilds its ListXmpro from the per-project
        /// records. The caller's ref argument is replaced as soon as reading succeeds, so it
        /// already holds the loaded data even when the version check below returns false. Returns
        /// false on a read error, when the upgrader reports the file is too old, or when the user
        /// declines the upgrade.
        /// </summary>
        public static bool DeserializeXmProject_Compare_Inter(string strfilePath, ref XmProject_Data_Compare xmproject_compare, bool bolTishi = true,bool bolSj=true)
        {            
            try
            {
                // Clearing the read-only bit here means a later File.Copy with overwrite onto this
                // path, as the save method does, isn't refused for that reason.
                GcOpenSaveInterface.RemoveFileReadonlyAttribute(strfilePath);

                //打开文件
                ZaoJia_File load_zaojia_file = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(strfilePath);

                // The container stored in the file is taken as is. Its ListXmpro is then rebuilt
                // because the projects are stored separately in XmprojectList.
                xmproject_compare = load_zaojia_file.xmprocompare;
                

                xmproject_compare.ListXmpro = new List<XmProject_Data>();
                foreach (ZaoJia_File_OneXm item in load_zaojia_file.XmprojectList)
                {
                    XmProject_Data xmproject = item.Xmproject;
                    // When a byte list exists, each property with Lb 3 is matched to its blob
                    // record by GcGuid. A property with no matching record, or a file without a
                    // byte list, leaves the blob fields untouched.
                    if (item.gGcByteList != null)
                    {
                        foreach (ZaoJia_Property dwgc in xmproject.gGcList.Where(p => p.Lb == 3))
                        {
                            ZaoJia_GC_Bytes gcbytes = item.gGcByteList.FirstOrDefault(h => h.GcGuid == dwgc.GcGuid);
                            if (gcbytes != null)
                            {
                                // These three blobs are what DeserializeDWGC_InterDb and
                                // JxDwgcDataDb unpack later; they mirror the ZaoJia_GC_Bytes
                                // records written by SerializeXmProject_Compare_Inter.
                                dwgc.serbyte_dwgc_data = gcbytes.serbyte_dwgc_data;
                                dwgc.serbyte_fbfx = gcbytes.serbyte_fbfx;
                                dwgc.serbyte_dezc = gcbytes.serbyte_dezc;
                            }
                        }
                    }
                    xmproject_compare.ListXmpro.Add(xmproject);
                }
                // DeserializeDWGC_InterDb uses m_path to back up this file when a unit project
                // fails to load. The save method writes m_name into m_fileinfo.FileName.
                xmproject_compare.m_path = strfilePath;
                xmproject_compare.m_name = Path.GetFileName(strfilePath);
              
                if (bolSj)
                {
                    ProjectVersionUpgrader gcbbSj = new ProjectVersionUpgrader();
                    // An empty string from the upgrader means no upgrade is needed. A message
                    // containing 版本过老 means the file can't be upgraded, and loading stops; that
                    // box is shown even when bolTishi is false. Any other message gets a Yes/No
                    // question, and No cancels the open.
                    string ts = gcbbSj.ProjectBanBenSJ2013(xmproject_compare);
                    if (ts != "")
                    {
                        if (ts.IndexOf("版本过老", StringComparison.Ordinal) >= 0)
                        {
                            MessageBox.Show("文件版本与当前软件版本不一致，文件修改过老不能通过升级到当前版本的文件,请您使用对应版本的软件打开!", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        DialogResult reDia = MessageBox.Show(ts + "，\n对文件版本进行升级后，升级后文件在低版本软件中将无法打开，是否继续打开？", GlobalZaoJia.infoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (reDia == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }

             }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("打开文件对象出错：" + ex.Message + "，请重新打开文件！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog("DeserializeXmProject_Inter出现错误：提示信息：" + ex.Message + "。打开文件为：" + strfilePath);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears only the ReadOnly flag and keeps the others; for example, ReadOnly | Archive
        /// becomes Archive. A null or empty path, or a file that doesn't exist, is ignored without
        /// error.
        /// </summary>
        public static void RemoveFileReadonlyAttribute(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return;
            if (!File.Exists(filePath)) return;

            FileAttributes attributes = File.GetAttributes(filePath);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
            }
        }
    #endregion

    #region 得到定额工程对应的子目
   
     //数据库
        public static bool DeserializeDWGC_InterDb(ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            // Unpacks a unit project's data for the ZaoJiaDb model types and prepares it with
            // GcDtInitial. Properties whose Lb isn't 3 have nothing to unpack and count as
            // success. When dwgc_data is already loaded, the unpacking and upgrade steps are
            // skipped and only GcDtInitial runs again.
            try
            {
                if (zaojiaCurrent.Lb != 3) return true;

                if (bolBf)
                {
                    // GcPropertyBf runs before anything is unpacked, so it sees the property as it
                    // was before this load.
                    GcDataInitialFile.GcPropertyBf(zaojiaCurrent);
                }

                if (zaojiaCurrent.dwgc_data == null)
                {

                    //从二进制流转换为原数据类。
                    zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null ? null : (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);


                    if (!JxDwgcDataDb(zaojiaCurrent))
                    {
                        // This warning is shown whatever bolTishi says. The owning file is found
                        // by searching the projects of every open comparison container for this
                        // exact property object. If it is found, the file at its m_path is copied
                        // into DataDir\备份 under a name such as <new guid>__a.xm, with overwrite
                        // on.
                        MessageBox.Show("打开单位工程：" + zaojiaCurrent.Mc + "数据出错，原因可能是数据文件已经损坏！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        var m_path = GlobalZaoJia.LstXm.FirstOrDefault(h => h.ListXmpro.Any(m => m.gGcList.Contains(zaojiaCurrent)));
                        if (m_path != null) File.Copy(m_path.m_path, DirHelper.DataDir + "\\备份\\" + Guid.NewGuid().ToString() + "__" + m_path.m_name, true);//将当前文件进行备份，避免错误的加载的方法覆盖之前的文件                      

                        // Partly filled data is disposed and cleared, so a later call sees
                        // dwgc_data as null and unpacks again instead of using half-read records.
                        if (zaojiaCurrent.dwgc_data != null)
                        {
                            zaojiaCurrent.dwgc_data.Dispose();
                            zaojiaCurrent.dwgc_data = null;
                        }
                        return false;
                    }
                    else
                    {
                        // Reached only when unpacking succeeded, so the upgrader works on the
                        // fully rebuilt collections.
                        PropertyVersionUpgrader dwgc = new PropertyVersionUpgrader();
                        string ts = dwgc.UpgradeDwgcData(zaojiaCurrent);
                        // An empty result means no upgrade was needed. A message containing
                        // 暂无法自动升级打开 is only shown, and loading goes on to GcDtInitial. Any other
                        // message gets a Yes/No question, and No drops the loaded data and returns
                        // false.
                        if (ts != "")
                        {
                            if (ts.Contains("暂无法自动升级打开"))
                            {                        
                                MessageBox.Show(ts, GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                DialogResult reDia = MessageBox.Show(ts + "，\n对文件版本进行升级后，升级后文件在低版本软件中将无法打开，是否继续打开？", GlobalZaoJia.infoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (reDia == DialogResult.No)
                                {
                                    zaojiaCurrent.dwgc_data.Dispose();
                                    zaojiaCurrent.dwgc_data = null;
                                    return false;
                                }
                            }
                        }
                    }
                }


                // Reached after a successful unpack or when the data was already loaded.
                GcDataInitialFile.GcDtInitial(zaojiaCurrent, true);

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("打开单位工程文件出错：" + ex.Message + "，单位工程:" + zaojiaCurrent.Mc, GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog("DeserializeDWGC_Inter出现错误：提示信息：" + ex.Message + "，单位工程:" + zaojiaCurrent.Mc);
                return false;
            }
        }
    
        /// <summary>
        /// Does the same unpacking as DeserializeDWGC_InterDb, but for the Win ZaoJia.Models types.
        /// It has no GcPropertyBf step, no version upgrade and no GcDtInitial call.
        /// </summary>
        public static bool DeserializeDWGC_Inter(BeldeDor.Win.ZaoJia.Models.ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            try
            {
                if (zaojiaCurrent.Lb != 3) return true;

                // Only an unloaded dwgc_data is unpacked; an already loaded one returns true
                // without changes.
                if (zaojiaCurrent.dwgc_data == null)
                {

                    //从二进制流转换为原数据类。
                    zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null ? null : (BeldeDor.Win.ZaoJia.Models.Dwgc_Data)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);


                    if (!JxDwgcData(zaojiaCurrent))
                    {
                        MessageBox.Show("打开单位工程：" + zaojiaCurrent.Mc + "数据出错，原因可能是数据文件已经损坏！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Here LstXm holds projects directly, so the search checks each project's
                        // gGcList rather than a container's ListXmpro.
                        var m_path = BeldeDor.Win.ZaoJia.Models.GlobalZaoJia.LstXm.FirstOrDefault(h => h.gGcList.Contains(zaojiaCurrent));
                        if (m_path != null) File.Copy(m_path.m_path, BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "\\备份\\" + Guid.NewGuid().ToString() + "__" + m_path.m_name, true);//将当前文件进行备份，避免错误的加载的方法覆盖之前的文件                       
                        if (zaojiaCurrent.dwgc_data != null)
                        {
                            zaojiaCurrent.dwgc_data.Dispose();
                            zaojiaCurrent.dwgc_data = null;
                        }
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("打开单位工程文件出错：" + ex.Message + "，单位工程:" + zaojiaCurrent.Mc, GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog("DeserializeDWGC_Inter出现错误：提示信息：" + ex.Message + "，单位工程:" + zaojiaCurrent.Mc);
                return false;
            }
        }

        /// <summary>
        /// Does the same steps as the Win overload above, for the WPF model types, and reports
        /// errors the same way.
        /// </summary>
        public static bool DeserializeDWGC_Inter(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaojiaCurrent, bool bolBf = true, bool bolTreadOpen = false, bool bolTishi = true)
        {
            try
            {
                if (zaojiaCurrent.Lb != 3) return true;

                if (zaojiaCurrent.dwgc_data == null)
                {

                    //从二进制流转换为原数据类。
                    zaojiaCurrent.dwgc_data = zaojiaCurrent.serbyte_dwgc_data == null ? null : (BeldeDor.WPF.ZaoJia.Models.Dwgc_Data)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.Loadbyte2ObjZip(zaojiaCurrent.serbyte_dwgc_data);


                    if (!JxDwgcData(zaojiaCurrent))
                    {
                        MessageBox.Show("打开单位工程：" + zaojiaCurrent.Mc + "数据出错，原因可能是数据文件已经损坏！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        var m_path = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.LstXm.FirstOrDefault(h => h.gGcList.Contains(zaojiaCurrent));
                        if (m_path != null) File.Copy(m_path.m_path, BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "\\备份\\" + Guid.NewGuid().ToString() + "__" + m_path.m_name, true);//将当前文件进行备份，避免错误的加载的方法覆盖之前的文件                       
                        if (zaojiaCurrent.dwgc_data != null)
                        {
                            zaojiaCurrent.dwgc_data.Dispose();
                            zaojiaCurrent.dwgc_data = null;
                        }
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("打开单位工程文件出错：" + ex.Message + "，单位工程:" + zaojiaCurrent.Mc, GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog("DeserializeDWGC_Inter出现错误：提示信息：" + ex.Message + "，单位工程:" + zaojiaCurrent.Mc);
                return false;
            }
        }
        #endregion

        #region 保存
      
        public static bool SerializeXmProject_Inter(string strfilePath, XmProject_Data xmprojectdata, bool isZdbf = false, bool isSdbf = false)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                if (isZdbf == false)
                {
                    MessageBox.Show("保存工程项目文件出错：" + ex.Message + "，请重新保存文件！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                return false;
            }
        }
        /// <summary>
        /// Writes a comparison container and all its projects to strfilePath. The file is first
        /// written under a new GUID name in RootDir\项目转换文件 and only then copied over the target, so
        /// a failure while serializing leaves the existing target untouched. When isZdbf is set,
        /// the error message box, the read-back, the .ftp copy and the content check are all
        /// skipped.
        /// </summary>
        public static bool SerializeXmProject_Compare_Inter(string strfilePath, XmProject_Data_Compare xmprojectdata_Compare, bool isZdbf = false, bool isSdbf = false)
        {
            try
            { 
                // An empty project list is refused with a message even when isZdbf is set.
                if (xmprojectdata_Compare.ListXmpro.Count == 0)
                {
                    MessageBox.Show("当前打开的文件为空工程项目，不能进行保存！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (xmprojectdata_Compare.m_fileinfo == null)
                {
                    xmprojectdata_Compare.m_fileinfo = new BeldeDor.Win.ZaoJiaDb.Models.FileInfo();
                }
                // FileName, SaveTime, Area, Version and IsXm are restamped on every save.
                // CreateTime and OriginalVersion are filled only when empty, so a file keeps its
                // first creation time and version across later saves.
                xmprojectdata_Compare.m_fileinfo.FileName = xmprojectdata_Compare.m_name;
                xmprojectdata_Compare.m_fileinfo.SaveTime = DateTime.Now.ToString();
                //保存时将区域Area和当前软件版本配置好
                xmprojectdata_Compare.m_fileinfo.Area = GlobalZaoJia.gSet.SoftInfo.BasicInfo.Area;
                xmprojectdata_Compare.m_fileinfo.Version = GlobalZaoJia.gSet.Version.Version;
                xmprojectdata_Compare.m_fileinfo.IsXm = xmprojectdata_Compare.IsXm;

                if (string.IsNullOrEmpty(xmprojectdata_Compare.m_fileinfo.CreateTime))
                {
                    xmprojectdata_Compare.m_fileinfo.CreateTime = DateTime.Now.ToString();
                }
                if (string.IsNullOrEmpty(xmprojectdata_Compare.m_fileinfo.OriginalVersion))
                {
                    xmprojectdata_Compare.m_fileinfo.OriginalVersion = GlobalZaoJia.gSet.Version.Version;//新建的项目，就是当前的版本，只有打开老项目的时候，才是加载出来的软件版本
                }

                ZaoJia_File new_zaojia_file = new ZaoJia_File();
                new_zaojia_file.xmprocompare = xmprojectdata_Compare;

                // The layout mirrors DeserializeXmProject_Compare_Inter: each project becomes one
                // ZaoJia_File_OneXm, and each of its Lb 3 properties adds a ZaoJia_GC_Bytes record
                // keyed by GcGuid. The blobs are copied as they are, so changes in a loaded
                // dwgc_data reach the file only if SerializeDWGC_Inter packed them first.
                foreach (XmProject_Data item in xmprojectdata_Compare.ListXmpro)
                {

                    ZaoJia_File_OneXm save_zaojia_file = new ZaoJia_File_OneXm();
                    save_zaojia_file.Xmproject = item;
                    foreach (ZaoJia_Property dwgc in item.gGcList.Where(p => p.Lb == 3))
                    {
                        ZaoJia_GC_Bytes gcbytes = new ZaoJia_GC_Bytes()
                        {
                            GcGuid = dwgc.GcGuid,
                            serbyte_dwgc_data = dwgc.serbyte_dwgc_data,
                            serbyte_fbfx = dwgc.serbyte_fbfx,
                            serbyte_dezc = dwgc.serbyte_dezc
                        };
                        save_zaojia_file.gGcByteList.Add(gcbytes);
                    }
                    new_zaojia_file.XmprojectList.Add(save_zaojia_file);
                }

                if (!Directory.Exists(DirHelper.RootDir + "\\项目转换文件"))
                {
                    Directory.CreateDirectory(DirHelper.RootDir + "\\项目转换文件");
                }
                // For example, a strfilePath of D:\a\b.xm gives RootDir\项目转换文件\<new guid>.xm; only
                // the target's extension is kept.
                string strfileNamestrfilePath = DirHelper.RootDir + "\\项目转换文件\\" + Guid.NewGuid().ToString() + Path.GetExtension(strfilePath);
                SaveOpenManager.SaveObjZipNoEncrypt(strfileNamestrfilePath, new_zaojia_file);

                if (!isZdbf)
                {
                    new_zaojia_file = null;
                    // Reading the temporary file back makes a file that can't be deserialized
                    // throw here, into the catch, before the target is overwritten. The object
                    // read is not used further.
                    new_zaojia_file = (ZaoJia_File)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.LoadObjZipNoEncrypt(strfileNamestrfilePath);

                    // A copy is also kept in DataDir, named after the first project's m_name. For
                    // an m_name of a.xm the copy is a.xm__.xm.ftp, overwritten on each save.
                    File.Copy(strfileNamestrfilePath, BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + "\\" + xmprojectdata_Compare.ListXmpro[0].m_name + "__" + Path.GetExtension(xmprojectdata_Compare.ListXmpro[0].m_name) + ".ftp", true);                                                
                }
                // Overwrite is on, so the target's previous content is replaced only at this step.
                File.Copy(strfileNamestrfilePath, strfilePath, true);

              #region 校验此类文件是否保存有效
                    if (!isZdbf)
                    {
                        try
                        {
                            // The target is compared with the temporary file after the copy. A
                            // mismatch is logged and shown, but the method still returns true, and
                            // an exception from the check is only logged.
                            if (!SaveOpenManager.isValidFileContent(strfilePath, strfileNamestrfilePath))
                            {
                                GlobalZaoJia.WriteLog("报错或局方打开时报错保存文件失败，导致的问题:" + strfilePath);
                                MessageBox.Show("报错或局方打开时报错，因此当前文件保存失败，请尝试将当前项目拷贝至更换的硬盘或重新电脑中再次打开并保存文件，给您带来的不便尽请原谅！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        catch (Exception ex)
                        {
                            GlobalZaoJia.WriteLog("报错或局方打开时报错保存文件失败，报错信息:" + ex.Message + "，导致的问题:" + strfilePath);
                        }
                    }
                    
           #endregion
                return true;
            }
            catch (Exception ex)
            {
                if (!isZdbf)
                {
                    MessageBox.Show("保存工程项目文件出错：" + ex.Message + "，请重新保存文件！", GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                GlobalZaoJia.WriteLog("报错或局方打开时报错保存文件失败：提示信息：" + ex.Message + "。保存文件为：" + strfilePath);
                return false;
            }
        }

        /// <summary>
        /// Packs a unit project's in-memory data back into its blob fields, which
        /// SerializeXmProject_Compare_Inter later copies into the file. Unlike the load methods, a
        /// null property or one whose Lb isn't 3 returns false.
        /// </summary>
        public static bool SerializeDWGC_Inter(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, bool bolBF = true, bool bolTishi = true)
        {
            try
            {
                if (dwgc == null) return false;

                if (dwgc.Lb != 3) return false;

                // When dwgc_data isn't loaded the existing blob is kept, so a unit project that
                // was never opened is saved unchanged.
                dwgc.serbyte_dwgc_data = dwgc.dwgc_data == null ? dwgc.serbyte_dwgc_data : SaveOpenManager.SaveObj2byteZip(dwgc.dwgc_data);

                // A null result from SaveObj2byteZip is only logged. The method goes on and still
                // returns true, leaving serbyte_dwgc_data null.
                if (dwgc.dwgc_data != null && dwgc.serbyte_dwgc_data == null)
                {
                    GlobalZaoJia.WriteLog("保存文件时，数据转换为字节数组时出错，单位工程:" + dwgc.GetValue("gcmc", ""));
                }

                //序列化分项分析和定额与子目的表示方式
                JxBf(dwgc);

                // GcPropertyBf runs only when both xmprojectdata.IsXm and bolBF are true.
                if (xmprojectdata.IsXm & bolBF)
                {
                    GcDataInitialFile.GcPropertyBf(dwgc);
                }

                return true;
            }
            catch (Exception ex)
            {
                if (bolTishi)
                {
                    MessageBox.Show("保存单位工程文件出错：" + ex.Message, GlobalZaoJia.infoTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                GlobalZaoJia.WriteLog("SerializeDWGC_Inter出现错误：提示信息：" + ex.Message + "，单位工程:" + dwgc.GetValue("gcmc", ""));
                return false;
            }
        }


        /// <summary>
        /// Writes each gDicFbfx record and each gDicDezc record to its own MemoryStream, collects
        /// the byte arrays in list order and stores each list zipped in serbyte_fbfx and
        /// serbyte_dezc. One array per record, in the same order, lets JxDwgcDataDb and JxDwgcData
        /// read the records back one by one. With no loaded data it returns true and leaves the
        /// blobs as they are, and empty collections give zipped empty lists.
        /// </summary>
        private static bool JxBf(ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data == null) return true;
            MemoryStream mstream = new MemoryStream();
            List<byte[]> lstbyte_fbfx = new List<byte[]>();
            List<byte[]> lstbyte_dezc = new List<byte[]>();

            #region 存储为二进制

            foreach (ZaoJia_GC_Zhys zhys_fb in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                // Each record gets a fresh stream, which using disposes once ToArray has copied
                // its bytes out.
                using (mstream = new MemoryStream())
                {
                    ZaoJia_GC_Zhys.WriteToStream(zhys_fb, mstream);
                    lstbyte_fbfx.Add(mstream.ToArray());
                }
            }

            //定额信息存储
            foreach (ZaoJia_GC_Dezc zhys_dz in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                using (mstream = new MemoryStream())
                {
                    ZaoJia_GC_Dezc.WriteToStream(zhys_dz, mstream);
                    lstbyte_dezc.Add(mstream.ToArray());
                }
            }
            dwgc.serbyte_fbfx = lstbyte_fbfx == null ? dwgc.serbyte_fbfx : SaveOpenManager.SaveObj2byteZip(lstbyte_fbfx);
            dwgc.serbyte_dezc = lstbyte_dezc == null ? dwgc.serbyte_dezc : SaveOpenManager.SaveObj2byteZip(lstbyte_dezc);

            lstbyte_fbfx = null;
            lstbyte_dezc = null;
            mstream = null;
            #endregion
            return true;
        }

        /// <summary>
        /// Does the inverse of JxBf for the ZaoJiaDb model types: it unzips the two byte-array
        /// lists and rebuilds gDicFbfx and gDicDezc record by record. The collections are created
        /// if missing and cleared first, so a repeated call doesn't add duplicate records.
        /// </summary>
        private static bool JxDwgcDataDb(ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data == null) return false;
            MemoryStream mstream = null;
            List<byte[]> lstbyte_fbfx = new List<byte[]>();
            List<byte[]> lstbyte_dezc = new List<byte[]>();

            if (dwgc.dwgc_data.gZhys.gDicFbfx == null) dwgc.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<ZaoJia_GC_Zhys>();
            if (dwgc.dwgc_data.gZhys.gDicDezc == null) dwgc.dwgc_data.gZhys.gDicDezc = new List<ZaoJia_GC_Dezc>();

            dwgc.dwgc_data.gZhys.gDicFbfx.Clear();
            dwgc.dwgc_data.gZhys.gDicDezc.Clear();

            // The file version stored in the unit project's own m_fileinfo is passed to every
            // ReadFromStream call, so each reader gets the version the data was stored with.
            int src_filever = dwgc.dwgc_data.m_fileinfo.FileVersion;
            //分项分析和定额数组字节中反序列化
            lstbyte_fbfx = dwgc.serbyte_fbfx == null ? new List<byte[]>() : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_fbfx);
            lstbyte_dezc = dwgc.serbyte_dezc == null ? new List<byte[]>() : (List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dezc);

            foreach (byte[] buff in lstbyte_fbfx)
            {
                using (mstream = new MemoryStream(buff))
                {
                    ZaoJia_GC_Zhys dwgczhy_fbfx = ZaoJia_GC_Zhys.ReadFromStream(mstream, src_filever);
                    // A record that can't be read stops the whole unpack with false and leaves the
                    // collections partly filled; DeserializeDWGC_InterDb then disposes dwgc_data.
                    if (dwgczhy_fbfx == null) return false;
                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(dwgczhy_fbfx);
                }
            }

            foreach (byte[] buff in lstbyte_dezc)
            {
                using (mstream = new MemoryStream(buff))
                {
                    ZaoJia_GC_Dezc dwgczhy_dz = ZaoJia_GC_Dezc.ReadFromStream(mstream, src_filever);
                    if (dwgczhy_dz == null) return false;
                    dwgc.dwgc_data.gZhys.gDicDezc.Add(dwgczhy_dz);
                }
            }

            lstbyte_fbfx = null;
            lstbyte_dezc = null;
            mstream = null;

           return true;

        }

        /// <summary>
        /// Does the same as JxDwgcDataDb for the Win ZaoJia.Models types, unzipping through the WPF
        /// SaveOpenManager.
        /// </summary>
        private static bool JxDwgcData(BeldeDor.Win.ZaoJia.Models.ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data == null) return false;
            MemoryStream mstream = null;
            List<byte[]> lstbyte_fbfx = new List<byte[]>();
            List<byte[]> lstbyte_dezc = new List<byte[]>();

            if (dwgc.dwgc_data.gZhys.gDicFbfx == null) dwgc.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<BeldeDor.Win.ZaoJia.Models.ZaoJia_GC_Zhys>();
            if (dwgc.dwgc_data.gZhys.gDicDezc == null) dwgc.dwgc_data.gZhys.gDicDezc = new List<BeldeDor.Win.ZaoJia.Models.ZaoJia_GC_Dezc>();

            dwgc.dwgc_data.gZhys.gDicFbfx.Clear();
            dwgc.dwgc_data.gZhys.gDicDezc.Clear();

            int src_filever = dwgc.dwgc_data.m_fileinfo.FileVersion;
            //分项分析和定额数组字节中反序列化
            lstbyte_fbfx = dwgc.serbyte_fbfx == null ? new List<byte[]>() : (List<byte[]>)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_fbfx);
            lstbyte_dezc = dwgc.serbyte_dezc == null ? new List<byte[]>() : (List<byte[]>)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dezc);

            foreach (byte[] buff in lstbyte_fbfx)
            {
                using (mstream = new MemoryStream(buff))
                {
                    BeldeDor.Win.ZaoJia.Models.ZaoJia_GC_Zhys dwgczhy_fbfx = BeldeDor.Win.ZaoJia.Models.ZaoJia_GC_Zhys.ReadFromStream(mstream, src_filever);
                    if (dwgczhy_fbfx == null) return false;
                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(dwgczhy_fbfx);
                }
            }

            foreach (byte[] buff in lstbyte_dezc)
            {
                using (mstream = new MemoryStream(buff))
                {
                    BeldeDor.Win.ZaoJia.Models.ZaoJia_GC_Dezc dwgczhy_dz = BeldeDor.Win.ZaoJia.Models.ZaoJia_GC_Dezc.ReadFromStream(mstream, src_filever);
                    if (dwgczhy_dz == null) return false;
                    dwgc.dwgc_data.gZhys.gDicDezc.Add(dwgczhy_dz);
                }
            }

            lstbyte_fbfx = null;
            lstbyte_dezc = null;
            mstream = null;

            return true;

        }

        /// <summary>
        /// Does the same again for the WPF ZaoJia.Models types; a record that reads as null returns
        /// false here too.
        /// </summary>
        private static bool JxDwgcData(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data == null) return false;
            MemoryStream mstream = null;
            List<byte[]> lstbyte_fbfx = new List<byte[]>();
            List<byte[]> lstbyte_dezc = new List<byte[]>();

            if (dwgc.dwgc_data.gZhys.gDicFbfx == null) dwgc.dwgc_data.gZhys.gDicFbfx = new ObservableCollection<BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Zhys>();
            if (dwgc.dwgc_data.gZhys.gDicDezc == null) dwgc.dwgc_data.gZhys.gDicDezc = new List<BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Dezc>();

            dwgc.dwgc_data.gZhys.gDicFbfx.Clear();
            dwgc.dwgc_data.gZhys.gDicDezc.Clear();

            int src_filever = dwgc.dwgc_data.m_fileinfo.FileVersion;
            //分项分析和定额数组字节中反序列化
            lstbyte_fbfx = dwgc.serbyte_fbfx == null ? new List<byte[]>() : (List<byte[]>)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_fbfx);
            lstbyte_dezc = dwgc.serbyte_dezc == null ? new List<byte[]>() : (List<byte[]>)BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.Loadbyte2ObjZip(dwgc.serbyte_dezc);

            foreach (byte[] buff in lstbyte_fbfx)
            {
                using (mstream = new MemoryStream(buff))
                {
                    BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Zhys dwgczhy_fbfx = BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Zhys.ReadFromStream(mstream, src_filever);
                    if (dwgczhy_fbfx == null) return false;
                    dwgc.dwgc_data.gZhys.gDicFbfx.Add(dwgczhy_fbfx);
                }
            }

            foreach (byte[] buff in lstbyte_dezc)
            {
                using (mstream = new MemoryStream(buff))
                {
                    BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Dezc dwgczhy_dz = BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Dezc.ReadFromStream(mstream, src_filever);
                    if (dwgczhy_dz == null) return false;
                    dwgc.dwgc_data.gZhys.gDicDezc.Add(dwgczhy_dz);
                }
            }

            lstbyte_fbfx = null;
            lstbyte_dezc = null;
            mstream = null;

            return true;

        }

        #endregion

    }
}
