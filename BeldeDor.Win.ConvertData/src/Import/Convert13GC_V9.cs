/*
 * Converts a project file read through the ZaoJia models, version 904 or later, into the ZaoJiaSJ
 * project object passed to the constructor, changing that object in place. Convert13GCFroXM loads
 * the source, copies project-level data, then walks the source's entries by their Lb value: 3
 * becomes a new unit built from a pricing-method template and filled table by table, 2 fills or
 * appends a construction-project entry, and any other value overwrites entry 0. Nearly all copying
 * goes through DeepCopyObject, which moves same-named scalar and string properties as text and
 * leaves collections to per-table loops. Each step reports failure by returning a non-empty
 * message, and the first message ends the conversion.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.Win.ConvertData.GcDatas;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJiaSJ.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BeldeDor.Win.ConvertData.Import
{
    /// <summary>
    /// One instance works on one source file and one target project; the target is the caller's own
    /// object, so every change made here is visible to the caller even though the field is not the
    /// ref variable itself.
    /// </summary>
    public  class Convert13GC_V9
    {
        /// <summary>
        /// Receives progress values; the unit loop reports running totals below 98, and 0 is sent
        /// when the conversion ends.
        /// </summary>
        public delegate void SetProgressDelegate(int intValue);

        /// <summary>
        /// Path of the source project file, read once by Convert13GCFroXM.
        /// </summary>
        public  string StrFile = string.Empty;

        /// <summary>
        /// Target project; its gGcList must already hold entries at index 0 and 1, because those
        /// entries are overwritten in place rather than added.
        /// </summary>
        public XmProject_Data projectData = null;

        public string m_strXmmc = string.Empty;

        /// <summary>
        /// Invoked directly without a null check, so the delegate given to the constructor must not
        /// be null; assigning it in the constructor replaces any earlier handlers.
        /// </summary>
        public event  SetProgressDelegate SetMainPgr; 
        public Convert13GC_V9(string _StrFile13, ref XmProject_Data _projectData,SetProgressDelegate setProgress)
        {   
            StrFile = _StrFile13;
            projectData = _projectData;
            // Created when missing because CopyProjectBasics writes file-info fields without
            // checking for null.
            if (projectData.m_fileinfo == null)
            {
                projectData.m_fileinfo = new BeldeDor.Win.ZaoJiaSJ.Models.FileInfo();
            }
            SetMainPgr = setProgress;
        }

        /// <summary>
        /// 1.3项目外壳 GC 转化 到  v9
        /// </summary>
        /// <returns></returns>
        public string Convert13GCFroXM()
        {
            // Any exception from loading or converting comes back as its message; the finally
            // block resets progress to 0 on every exit, including the early returns.
            try
            {
                string strErMsg = string.Empty;
                BeldeDor.Win.ZaoJia .Models.XmProject_Data projectDataSource = null ;
                // The source is read into the older model types; a false result ends the
                // conversion before anything in the target is touched.
                if (!GcOpenSaveV9.DeserializeXmProject(StrFile, ref projectDataSource, true, true))
                    return "项目打开失败！文件流异常!";

                // Files whose FileVersion is below 904 are refused with a message.
                if (projectDataSource .m_fileinfo .FileVersion <904)
                    return "项目文件格式讹误，请重新制作！";

                string path = projectDataSource.gGcList[ 0 ].GetValue("dwgc_source_gj", "fpathdanwei");

                // Copies only the project's scalar and string properties; gGcList and other
                // collections are skipped by DeepCopyObject and rebuilt entry by entry in the loop
                // below.
                DeepCopyObject(projectDataSource, this.projectData);

                // Runs after the generic copy so the stripped name, path, file info and fresh
                // GUIDs replace anything the generic copy wrote to the same members.
                CopyProjectBasics(this.projectData, projectDataSource);

                // True until the first Lb 2 entry is handled, so only that entry overwrites target
                // entry 1; later ones are appended.
                bool isOrder = true;
                int mainPgr = 0;
                // Number of Lb 3 entries, used to split 100 progress points; it cannot be 0 inside
                // the Lb 3 branch, because reaching that branch means at least one such entry
                // exists.
                int count = projectDataSource.gGcList.Where(a => a.Lb == 3).Count();//有分部分项的单位工程个数

                foreach (BeldeDor.Win.ZaoJia.Models.ZaoJia_Property ngc_data in projectDataSource.gGcList)
                {
                    
                    if (ngc_data.Lb == 3)
                    {//新GC
                        // Each unit is built, and for IsXm projects saved, before the next entry
                        // is read; an error returns at once and leaves the entries already
                        // converted in the target.
                        strErMsg = ConvertUnitProject(ngc_data);

                        if (strErMsg != "")
                        {
                            return strErMsg;
                        }
                        else
                        {
                            // Integer division gives every unit an equal share: 3 units give 33
                            // each, reaching 33, 66 and 99; with more than 100 units the share is
                            // 0, so each unit adds 1 instead.
                            if (100 / count != 0)
                            {
                                mainPgr += 100 / count;
                            }
                            else
                            {
                                mainPgr++;
                            }
                            // Only totals below 98 are reported, so with 3 units the final 99 is
                            // never sent; each report is followed by a 100 ms pause on the calling
                            // thread.
                            if (mainPgr < 98) { SetMainPgr(mainPgr); System.Threading.Thread.Sleep(100); };
                        }

                    }
                    else if (ngc_data.Lb == 2)
                    {//新单位工程

                        // Lb 2 entries are handled in source order, so the first one in the file
                        // is the one written into entry 1.
                        CopyConstructionProject(ngc_data, isOrder);
                        isOrder = false;
                    }
                    else
                    {
                        // Any other Lb value is treated as the project-level entry and overwrites
                        // target entry 0; if several occur, each overwrites the one before.
                        DeepCopyObject(ngc_data, projectData.gGcList[0]);
                        CopyBasicProperties(projectData.gGcList[0], ngc_data);

                    }
                
                }

                // Reached only when every unit converted, so this is the empty string.
                return strErMsg;
            }

            catch (System.Exception e)
            {
                return e.Message;
            }
            finally
            {
                SetMainPgr(0);
            }
        }

        /// <summary>
        /// 建设项目赋值
        /// </summary>
        /// <param name="gc_sourceData"></param>
        /// <param name="isOrder">第一个有效的默认赋值进去；其他的存集合</param>
        private void CopyConstructionProject(BeldeDor.Win.ZaoJia.Models.ZaoJia_Property gc_sourceData,bool isOrder = true)
        {
            // The first construction entry reuses target entry 1 as it stands.
            if (isOrder)
            {//建设项目
                DeepCopyObject(gc_sourceData, projectData.gGcList[1]);
                CopyBasicProperties(projectData.gGcList[1], gc_sourceData);
            }
            else
            {
                // Later entries start from entry 1's Clone(false) result, which already holds the
                // first source's values, so properties and DicProperty codes the new source does
                // not set keep whatever that clone holds.
                ZaoJia_Property gc_v9new = projectData.gGcList[1].Clone(false);
                // Appended before the copy; the list holds this same object, so the writes below
                // show up through gGcList.
                projectData.gGcList.Add(gc_v9new);
                DeepCopyObject(gc_sourceData, gc_v9new);
                CopyBasicProperties(gc_v9new, gc_sourceData);
            }

        }

        #region  1.5 externas 转 v9
        /// <summary>
        /// 1.3项目外壳与1.5 项目文件基础数据 复制
        /// </summary>
        /// <param name="newProjectdata"></param>
        /// <param name="projectDataSource"></param>
        private void CopyProjectBasics(XmProject_Data newProjectdata, ZaoJia.Models.XmProject_Data projectDataSource)
        {
            newProjectdata.IsXm = projectDataSource.IsXm;
            string extension = Path.GetExtension(projectDataSource.m_name);
            // Drops the extension from the name, e.g. "plan.gcx" becomes "plan"; Replace removes
            // every occurrence of that text, not only the trailing one, and a name without an
            // extension is kept unchanged.
            newProjectdata.m_name = string.IsNullOrEmpty(extension) ? projectDataSource.m_name : projectDataSource.m_name.Replace(extension, "");
            newProjectdata.m_path = projectDataSource.m_path;

            // File-info fields are copied one by one; the target's m_fileinfo exists because the
            // constructor creates it when missing.
            newProjectdata.m_fileinfo.Area = projectDataSource.m_fileinfo.Area;
            newProjectdata.m_fileinfo.Bz = projectDataSource.m_fileinfo.Bz;
            newProjectdata.m_fileinfo.count = projectDataSource.m_fileinfo.count;
            newProjectdata.m_fileinfo.CreateTime = projectDataSource.m_fileinfo.CreateTime;
            newProjectdata.m_fileinfo.Czzt = projectDataSource.m_fileinfo.Czzt;
            newProjectdata.m_fileinfo.File = projectDataSource.m_fileinfo.File;
            newProjectdata.m_fileinfo.FileName = projectDataSource.m_fileinfo.FileName;
            newProjectdata.m_fileinfo.Gcmc = projectDataSource.m_fileinfo.Gcmc;
            newProjectdata.m_fileinfo.IsXm = projectDataSource.m_fileinfo.IsXm;
            newProjectdata.m_fileinfo.Jjff = projectDataSource.m_fileinfo.Jjff;
            newProjectdata.m_fileinfo.Pwd = projectDataSource.m_fileinfo.Pwd;
            newProjectdata.m_fileinfo.SaveTime = projectDataSource.m_fileinfo.SaveTime;
            newProjectdata.m_fileinfo.Zzj = projectDataSource.m_fileinfo.Zzj;
            // Both identifiers are newly generated, so the converted project shares neither with
            // the source.
            newProjectdata.TempGuid = System.Guid.NewGuid().ToString();
            newProjectdata.strTmpXMGuid = System.Guid.NewGuid().ToString();
        }
        #endregion


        #region 1.3 dwgc  1.5  dwgc

        /// <summary>
        /// 1.3 dwgc 与 1.5 dwgc 数据复制
        /// </summary>
        /// <param name="dwgcsource"></param>
        private string ConvertUnitProject(BeldeDor.Win.ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            // Exceptions become the returned message, so the caller's loop stops on them like any
            // other error.
            try
            {
                string strErr = string.Empty;
                // Unit data may already be loaded with the project; it is read from its stream
                // only when absent.
                if (dwgcsource.dwgc_data == null)
                {
                    if (!GcOpenSaveV9.DeserializeDWGC(dwgcsource, false, false, true)) return "GC打开失败！文件流异常!";
                }
                BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new = null;
                BeldeDor.Win.ZaoJiaSJ.Models.MubanList muban = null;

                // The template is the first registered one whose Jjff equals the unit's basic_info
                // Jjff and whose DiquMark is empty; no match ends this unit with an error.
                muban = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(a => a.Jjff == dwgcsource.GetValue("basic_info", "Jjff") && a.DiquMark == "");
                if (muban == null) return "当前工程计价方法与模板计价方法不匹配！未找到定额接口对应的模板文件！";


                string fileDate = DirHelper.DataDir + muban.File;
                XmProject_Data _projectDataMuban = null;
                // The template project is deserialized on every call from the data directory plus
                // the template's file name.
                if (!GcOpenSaveInterface.DeserializeXmProject_Inter(fileDate, ref _projectDataMuban, true, true)) return "当前工程计价方法与模板计价方法不匹配！未找到定额接口对应的模板文件！";
                // Entry 2 of the template project becomes the new unit, and its table data is
                // loaded here before anything is copied into it.
                if (!GcOpenSaveInterface.DeserializeDWGC_Inter(_projectDataMuban.gGcList[2], false, false, true)) return "当前工程计价方法与模板计价方法不匹配！未找到定额接口对应的模板文件！";

                // Stamped with the current time in invariant-culture text.
                _projectDataMuban.m_fileinfo.CreateTime= System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
                gc_v9new = _projectDataMuban.gGcList[2];
                // The unit joins the target list before ResetChildAndParent runs on the whole
                // list, so that pass includes it; the copies that follow fill the object already
                // in the list.
                projectData.gGcList.Add(gc_v9new);
                
                BeldeDor.Win.ZaoJiaSJ.Models.GcDatas.GcDataArrange.ResetChildAndParent(projectData.gGcList);
               

                // Scalar properties first, then DicProperty groups, then pricing programs;
                // CopyBasicProperties also zeroes Zzj and tags rebuild_index, which
                // ConvertCostSummary later replaces with "4".
                DeepCopyObject(dwgcsource, gc_v9new);
                CopyBasicProperties(gc_v9new, dwgcsource);

                CopyPricingPrograms(gc_v9new, dwgcsource);//数据对接

                CheckProgress(20);
                // Each stage returns an empty string on success; the first non-empty result ends
                // this unit and is passed back to Convert13GCFroXM unchanged.
                strErr = ConvertFbfxItems(gc_v9new, dwgcsource);
                if (strErr != "")
                {
                    return strErr;
                }


                CheckProgress(50);
                strErr = ConvertMeasureItems(gc_v9new, dwgcsource);
                if (strErr != "")
                {
                    return strErr;
                }


                CheckProgress(70);
                strErr = ConvertOtherItems(gc_v9new, dwgcsource);
                if (strErr != "")
                {
                    return strErr;
                }


                CheckProgress(80);
                strErr = ConvertCostSummary(gc_v9new, dwgcsource);
                if (strErr != "")
                {
                    return strErr;
                }

                CheckProgress(90);
                strErr = ConvertRcjSummary(gc_v9new, dwgcsource);
                if (strErr != "")
                {
                    return strErr;
                }

                CheckProgress(98);

                // For IsXm projects the unit is saved at once and its table data disposed and set
                // to null, so the entry kept in gGcList carries no loaded data afterwards;
                // otherwise the data stays in memory.
                if (projectData.IsXm)
                {
                    GcOpenSaveInterface.SerializeDWGC_Inter(projectData, gc_v9new, false, true);//单位工程存储
                    gc_v9new.dwgc_data.Dispose();
                    gc_v9new.dwgc_data = null;

                }

                // Always empty here, since every earlier failure has already returned.
                return strErr;
            }
            catch (System.Exception e)
            {
                return e.Message;
            }

        }
        /// <summary>
        /// 深复制
        /// </summary>
        /// <param name="oSource">原值</param>
        /// <param name="newSource">新data</param>
        public  void DeepCopyObject<T1, T2>(T1 oSource, T2 newSource)
        {
            string tempSource = string.Empty;
         
           
            // Property lists come from the generic type arguments, not the runtime types, so
            // members that exist only on a derived class of T1 or T2 are not seen.
            PropertyInfo[] piNewArray = typeof(T2).GetProperties() ;
            PropertyInfo[] piOldArray = typeof(T1).GetProperties();

            // Pairs target and source properties by name alone; a name found on only one side is
            // ignored, and the types need not match because the value travels as text.
            var matchedNames = (from t1 in piNewArray.ToList() join t2 in piOldArray .ToList()
                                 on t1.Name equals t2.Name select  new  { PiPrev = t1, PiNext = t2 }  ).ToList();

            foreach (var itemName in matchedNames)
            {
                // Read-only target properties are skipped.
                if (itemName.PiPrev.CanWrite == false) { continue; }
                // Reset for each pair, so a null source value becomes an empty string rather than
                // the previous property's text.
                tempSource = "";
                if (itemName.PiNext.GetValue(oSource, null) != null)
                {
                    object srcValue = itemName.PiNext.GetValue(oSource, null);
                    // Byte arrays become Base64 so SetValue can turn them back into bytes;
                    // everything else uses ToString, e.g. 12.5m becomes "12.5" under the current
                    // culture.
                    tempSource = srcValue is byte[] ? Convert.ToBase64String((byte[])srcValue) : srcValue.ToString();
                }


                // The target property's type decides the conversion; an empty string from a null
                // source is rejected by the numeric, date and Boolean branches with a
                // FormatException, which the callers' try blocks turn into a message.
                SetValue<T2>(newSource, itemName.PiPrev, tempSource);
            }  
                 
            
        }

        /// <summary>
        /// 按属性类型赋值
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="pi">新data属性</param>
        /// <param name="Value">原值</param>
        public void SetValue<T>(T entity, PropertyInfo pi, string Value)
        {
            string t = pi.PropertyType.ToString();
           

            // Dispatches on the full type name of the target property; enums, nullable types,
            // lists and nested objects match no case, fail the string check in the default branch
            // and are left unchanged, which is why callers copy child lists themselves.
            switch (pi.PropertyType.ToString())
            {
                
                   
                    case "System.DateTime":
                    // Parsed with the current culture, the same culture ToString used on the
                    // source side.
                    pi.SetValue(entity, Convert.ToDateTime(Value), null);
                    break;

                    case "System.Int16":
                    pi.SetValue(entity, Convert.ToInt16(Value), null);
                    break;
                    case "System.Int32":
                    pi.SetValue(entity, Convert.ToInt32(Value), null);
                    break;
                    case "System.Int64":
                    pi.SetValue(entity, Convert.ToInt64(Value), null);
                    break;
                    case "System.UInt64":
                    pi.SetValue(entity, Convert.ToUInt64(Value), null);
                    break;
                    case "System.Byte[]":
                    // Reverses the Base64 text made in DeepCopyObject; an empty string gives an
                    // empty array.
                    pi.SetValue(entity, Convert.FromBase64String(Value), null);
                    break;
                    case "System.Decimal":
                    pi.SetValue(entity, Convert.ToDecimal(Value), null);
                    break;
                    case "System.Double":
                    pi.SetValue(entity, Convert.ToDouble(Value), null);
                    break;
                    case "System.Boolean":
                    // Accepts the "True" and "False" text that Boolean.ToString produces, in any
                    // letter case.
                    pi.SetValue(entity, Convert.ToBoolean(Value), null);
                    break;
                    case "System.Single":
                    pi.SetValue(entity, Convert.ToSingle(Value), null);
                    break;
                    default:
                    // Covers string itself and also object or any interface string implements,
                    // which then receive the text rather than the original value.
                    if (pi.PropertyType.IsAssignableFrom(typeof(string)))
                    {
                        pi.SetValue(entity, Value, null);
                    }
                    break;
            }
        }


        #endregion

        #region 数据处理

        /// <summary>
        /// 基础数据处理 
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private void CopyBasicProperties(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            // Lb is copied explicitly because the branch below depends on it.
            gc_v9new.Lb = dwgcsource.Lb;

            // Every group and code in the source's DicProperty is written into the target; codes
            // the source lacks keep their existing target values.
            foreach (var itemJbxx in dwgcsource.DicProperty  )  
            {
                foreach(var item in itemJbxx .Value )
                {
                    gc_v9new.SetValue(itemJbxx.Key, item.Bm, item.Value); 
                }
                
            }
            if (gc_v9new.Lb == 3)
            {
                // Units get a marker appended, e.g. "2" becomes "2(数据对接)"; when the unit's
                // conversion reaches ConvertCostSummary this value is overwritten with "4".
                gc_v9new.SetValue("basic_info", "rebuild_index", gc_v9new.GetValue("basic_info", "rebuild_index") + "(数据对接)");
            }
            // The total is zeroed for every entry type, not only units.
            gc_v9new.Zzj = new decimal(0);

        }

        /// <summary>
        /// 计价程序数据复制
        /// </summary>
        private string CopyPricingPrograms(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata

            // Both pricing-program lists are emptied and rebuilt row by row from the source, so
            // none of the template's rows survive and row order follows the source.
            gc_v9new.dwgc_data.gJjcx.gJjcxList.Clear();
            ZaoJiaSJ.Models.ZaoJia_GC_JjcxList jxcx_ListTemp = null;
            foreach (var jxcx_List in dwgcsource.dwgc_data.gJjcx.gJjcxList)
            {
                jxcx_ListTemp = new ZaoJiaSJ.Models.ZaoJia_GC_JjcxList();
                DeepCopyObject(jxcx_List, jxcx_ListTemp);
                gc_v9new.dwgc_data.gJjcx.gJjcxList.Add(jxcx_ListTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Jjcx jxcxTemp = null;
            gc_v9new.dwgc_data.gJjcx.gJjcx.Clear();
            foreach (var item in dwgcsource.dwgc_data.gJjcx.gJjcx)
            {
                jxcxTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Jjcx();
                DeepCopyObject(item, jxcxTemp);
                gc_v9new.dwgc_data.gJjcx.gJjcx.Add(jxcxTemp);
            }
          

            #endregion
            return "";
        }

        /// <summary>
        /// 分部分项数据复制
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string ConvertFbfxItems(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.GcZhysRecord zys = new ZaoJiaSJ.Models.GcZhysRecord();

            //分部分项 
            gc_v9new.dwgc_data.gZhys.gDicFbfx.RemoveAll(a => a.Fbcch != -1);
            // Template rows with Fbcch -1 were kept by the RemoveAll above and the source's own -1
            // rows are skipped here, so the result is the template's -1 rows followed by the
            // source's other rows in source order.
            foreach (var zyList in dwgcsource.dwgc_data.gZhys.gDicFbfx)
            {
                if (zyList.Fbcch == -1) { continue; }
                zys = new ZaoJiaSJ.Models.GcZhysRecord();
                DeepCopyObject(zyList, zys);
                gc_v9new.dwgc_data.gZhys.gDicFbfx.Add(zys);

                // Each row's quantity-calculation list is copied separately because DeepCopyObject
                // leaves list properties alone; the copies are attached to the new row, not to the
                // unit-wide gDicGcljss.
                foreach (var itemjz in zyList.ListGclJss)
                {
                    ZaoJiaSJ.Models.ZaoJia_GC_Gcljss gcljss = new ZaoJiaSJ.Models.ZaoJia_GC_Gcljss();
                    DeepCopyObject(itemjz, gcljss);
                    zys.ListGclJss.Add(gcljss);
                }
            }

            // The remaining item tables are replaced whole once the rows are in place.
            CopyDezc(gc_v9new, dwgcsource);
            CopyGcljss(gc_v9new, dwgcsource);
            CopyQdExtensions(gc_v9new, dwgcsource);

            #endregion

            return "";
        }

        /// <summary>
        /// 单价措施
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string ConvertMeasureItems(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.GcZhysRecord zys = new ZaoJiaSJ.Models.GcZhysRecord();
            // Same rule as the item rows: template rows with Fbcch -1 stay, source rows with -1
            // are skipped, and each copied row gets its own quantity-calculation list.
            gc_v9new.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(a => a.Fbcch != -1);
            foreach (var zyList in dwgcsource.dwgc_data.gZhys.gDicDjCsxm)
            {
                if (zyList.Fbcch == -1) { continue; }
                zys = new ZaoJiaSJ.Models.GcZhysRecord();
                DeepCopyObject(zyList, zys);
                gc_v9new.dwgc_data.gZhys.gDicDjCsxm.Add(zys);

                foreach (var itemjz in zyList.ListGclJss)
                {
                    ZaoJiaSJ.Models.ZaoJia_GC_Gcljss gcljss = new ZaoJiaSJ.Models.ZaoJia_GC_Gcljss();
                    DeepCopyObject(itemjz, gcljss);
                    zys.ListGclJss.Add(gcljss);
                }
            }

            // The second measure list follows the same Fbcch rule, but its rows get no sub-list
            // copy.
            gc_v9new.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(a => a.Fbcch != -1);
            foreach (var zyList in dwgcsource.dwgc_data.gZhys.gDicZjCsxm)
            {
                if (zyList.Fbcch == -1) { continue; }
                zys = new ZaoJiaSJ.Models.GcZhysRecord();
                DeepCopyObject(zyList, zys);
                gc_v9new.dwgc_data.gZhys.gDicZjCsxm.Add(zys);
            }
            #endregion

            return "";
        }
        /// <summary>
        /// 清单拓展数据
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string CopyQdExtensions(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.ZaoJia_GC_Qdtz qdTz = new ZaoJiaSJ.Models.ZaoJia_GC_Qdtz();
            // Both tables are cleared and refilled from every source row, with no Fbcch filtering
            // unlike the row lists.
            gc_v9new.dwgc_data.gZhys.gDicQdtz.Clear();

            foreach (var tzqdList in dwgcsource.dwgc_data.gZhys.gDicQdtz)
            {
                qdTz = new ZaoJiaSJ.Models.ZaoJia_GC_Qdtz();
                DeepCopyObject(tzqdList, qdTz);
                gc_v9new.dwgc_data.gZhys.gDicQdtz.Add(qdTz);
            }

            #region add gc_9 models
            ZaoJiaSJ.Models.ZaoJia_GC_QdGznr qdgzTempGC9 = new ZaoJiaSJ.Models.ZaoJia_GC_QdGznr();
            gc_v9new.dwgc_data.gZhys.gDicQdGznr.Clear();
            foreach (var qdgz in dwgcsource.dwgc_data.gZhys.gDicQdGznr)
            {
                qdgzTempGC9 = new ZaoJiaSJ.Models.ZaoJia_GC_QdGznr();
                DeepCopyObject(qdgz, qdgzTempGC9);
                gc_v9new.dwgc_data.gZhys.gDicQdGznr.Add(qdgzTempGC9);
            }
            #endregion
            #endregion

            return "";
        }
        /// <summary>
        /// 定额组成数据复制
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string CopyDezc(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.GcDezcRecord ddtemp = new ZaoJiaSJ.Models.GcDezcRecord();
            // Replaces the template's table with copies of every source row, in source order.
            gc_v9new.dwgc_data.gZhys.gDicDezc.Clear();
            foreach (var dezc in dwgcsource.dwgc_data.gZhys.gDicDezc)
            {
                ddtemp = new ZaoJiaSJ.Models.GcDezcRecord();
                DeepCopyObject(dezc, ddtemp);
                gc_v9new.dwgc_data.gZhys.gDicDezc.Add(ddtemp);
            }
            #endregion

            return "";
        }
        /// <summary>
        /// 工料机数据复制
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string CopyGcljss(ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.ZaoJia_GC_Gcljss gcljss = null;
            // Fills the unit-wide list; the per-row lists were already filled in the row
            // conversions.
            gc_v9new.dwgc_data.gZhys.gDicGcljss.Clear();
            foreach (var ljsList in dwgcsource.dwgc_data.gZhys.gDicGcljss)
            {
                gcljss = new ZaoJiaSJ.Models.ZaoJia_GC_Gcljss();
                DeepCopyObject(ljsList, gcljss);
                gc_v9new.dwgc_data.gZhys.gDicGcljss.Add(gcljss);
            }
            #endregion

            return "";
        }

        /// <summary>
        /// 其他项目
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string ConvertOtherItems(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.ZaoJia_GC_Qtxm qdtemp = null;
            // Only source rows with Cch 2 are brought over, and all template rows are cleared
            // first, so rows at other levels are absent from the result.
            gc_v9new.dwgc_data.gQtxm.gDicQtxm.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicQtxm.Where(a => a.Cch == 2))
            {
                qdtemp = new ZaoJiaSJ.Models.ZaoJia_GC_Qtxm();
                DeepCopyObject(qdList, qdtemp);
                gc_v9new.dwgc_data.gQtxm.gDicQtxm.Add(qdtemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Zlje qdTemp = null;
            gc_v9new.dwgc_data.gQtxm.gDicZlje.Clear();
            // The remaining tables in this method are each cleared and refilled from the source in
            // order, keeping no template rows.
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicZlje)
            {
                qdTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Zlje();
                DeepCopyObject(qdList, qdTemp);
                gc_v9new.dwgc_data.gQtxm.gDicZlje.Add(qdTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Zgjclb zgjclbTemp = null;
            gc_v9new.dwgc_data.gGchz.gDicZgjcl.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gGchz.gDicZgjcl)
            {
                zgjclbTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Zgjclb();
                DeepCopyObject(qdList, zgjclbTemp);
                gc_v9new.dwgc_data.gGchz.gDicZgjcl.Add(zgjclbTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Jgclb jgclbTemp = null;
            gc_v9new.dwgc_data.gGchz.gDicJgcl.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gGchz.gDicJgcl)
            {
                jgclbTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Jgclb();
                DeepCopyObject(qdList, jgclbTemp);
                gc_v9new.dwgc_data.gGchz.gDicJgcl.Add(jgclbTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Cetzb cetzbTemp = null;
            gc_v9new.dwgc_data.gGchz.gCetzb.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gGchz.gCetzb)
            {
                cetzbTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Cetzb();
                DeepCopyObject(qdList, cetzbTemp);
                gc_v9new.dwgc_data.gGchz.gCetzb.Add(cetzbTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Zygczg zygczgTemp = null;
            gc_v9new.dwgc_data.gQtxm.gDicZygczg.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicZygczg)
            {
                zygczgTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Zygczg();
                DeepCopyObject(qdList, zygczgTemp);
                gc_v9new.dwgc_data.gQtxm.gDicZygczg.Add(zygczgTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_JrgFl jrgFlTemp = null;
            gc_v9new.dwgc_data.gQtxm.gDicJrgFl.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicJrgFl)
            {
                jrgFlTemp = new ZaoJiaSJ.Models.ZaoJia_GC_JrgFl();
                DeepCopyObject(qdList, jrgFlTemp);
                gc_v9new.dwgc_data.gQtxm.gDicJrgFl.Add(jrgFlTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Jrg jrgTemp = null;
            gc_v9new.dwgc_data.gQtxm.gDicJrg.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicJrg)
            {
                jrgTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Jrg();
                DeepCopyObject(qdList, jrgTemp);
                gc_v9new.dwgc_data.gQtxm.gDicJrg.Add(jrgTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Zcbfwf zcbfwfTemp = null;
            gc_v9new.dwgc_data.gQtxm.gDicZcbfwf.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicZcbfwf)
            {
                zcbfwfTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Zcbfwf();
                DeepCopyObject(qdList, zcbfwfTemp);
                gc_v9new.dwgc_data.gQtxm.gDicZcbfwf.Add(zcbfwfTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Spxcqz spxcqzTemp = null;
            gc_v9new.dwgc_data.gQtxm.gDicSpxcqz.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gQtxm.gDicSpxcqz)
            {
                // A null Items list on the source is replaced with an empty one, so the link pass
                // below can enumerate every row; this changes the source object.
                if(qdList.Items==null) qdList.Items = new List<ZaoJia.Models.ZaoJia_GC_Spxcqz>();
                spxcqzTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Spxcqz();
                DeepCopyObject(qdList, spxcqzTemp);
                gc_v9new.dwgc_data.gQtxm.gDicSpxcqz.Add(spxcqzTemp);
            }
            // A row's sub-items are rows of the same list, so each converted row gets the
            // converted rows at the positions of its source sub-items.
            var spxcqzSource = dwgcsource.dwgc_data.gQtxm.gDicSpxcqz.ToList();
            // For source rows A, B, C where A.Items holds B and C, converted row 0 receives
            // converted rows 1 and 2; this positional match holds because the target list was
            // cleared and got one row per source row in the same order, and a sub-item not found
            // in the list gives index -1 and is dropped.
            for (int i = 0; i < spxcqzSource.Count; i++)
            {
                foreach (var subItem in spxcqzSource[i].Items)
                {
                    int subIndex = spxcqzSource.IndexOf(subItem);
                    if (subIndex >= 0) gc_v9new.dwgc_data.gQtxm.gDicSpxcqz[i].Items.Add(gc_v9new.dwgc_data.gQtxm.gDicSpxcqz[subIndex]);
                }
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Rzrjcl gcRzrjclTemp = null;
            gc_v9new.dwgc_data.gGchz.gDicRzrjcl.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gGchz.gDicRzrjcl)
            {
                gcRzrjclTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Rzrjcl();
                DeepCopyObject(qdList, gcRzrjclTemp);
                gc_v9new.dwgc_data.gGchz.gDicRzrjcl.Add(gcRzrjclTemp);
            }

            ZaoJiaSJ.Models.ZaoJia_GC_Jkygcl gcXjkygclTemp = null;
            gc_v9new.dwgc_data.gGchz.gDicJkygcl.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gGchz.gDicJkygcl)
            {
                gcXjkygclTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Jkygcl();
                DeepCopyObject(qdList, gcXjkygclTemp);
                gc_v9new.dwgc_data.gGchz.gDicJkygcl.Add(gcXjkygclTemp);
            }


            // This fee table belongs to gZhys but is copied here with the other-item tables, in
            // the same clear-and-refill way.
            ZaoJiaSJ.Models.ZaoJia_GC_Gcdlf gcDlfTemp = null;
            gc_v9new.dwgc_data.gZhys.gDicGcDlf.Clear();
            foreach (var qdList in dwgcsource.dwgc_data.gZhys.gDicGcDlf)
            {
                gcDlfTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Gcdlf();
                DeepCopyObject(qdList, gcDlfTemp);
                gc_v9new.dwgc_data.gZhys.gDicGcDlf.Add(gcDlfTemp);
            }


            #endregion

            return "";
        }

        /// <summary>
        /// 费用汇总 
        /// </summary>
        /// <param name="gc_v9new"></param>
        /// <param name="dwgcsource"></param>
        private string ConvertCostSummary(ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.ZaoJia_GC_Dwhz dwhzTemp = null;
            // Summary rows are replaced whole from the source.
            gc_v9new.dwgc_data.gGchz.gDicDwhz.Clear();
            foreach (ZaoJia.Models.ZaoJia_GC_Dwhz dwhzList in dwgcsource.dwgc_data.gGchz.gDicDwhz)
            {
                dwhzTemp = new ZaoJiaSJ.Models.ZaoJia_GC_Dwhz();
                DeepCopyObject(dwhzList, dwhzTemp);
                gc_v9new.dwgc_data.gGchz.gDicDwhz.Add(dwhzTemp);
            }

            // Rates are carried over only for keys the template already has; source-only keys are
            // ignored and template-only keys keep their template Blsz.
            foreach (var jsstemp in dwgcsource.dwgc_data.gGchz.gDicQfbl)
            {
                if (gc_v9new.dwgc_data.gGchz.gDicQfbl.Any(a => a.Key == jsstemp.Key))
                {
                    gc_v9new.dwgc_data.gGchz.gDicQfbl[jsstemp.Key].Blsz = jsstemp.Value.Blsz;
                }
            }
     
                // Runs after the data copies: the total is zeroed again, rebuild_index becomes
                // "4", replacing the marker CopyBasicProperties added, and gDicIsCal is set.
                gc_v9new.Zzj = new decimal(0);
                gc_v9new.SetValue("basic_info", "rebuild_index", "4");
                gc_v9new.dwgc_data.gDicIsCal = true;
      

            #endregion

            return "";
        }

        /// <summary>
        /// Replaces the template's resource summary with copies of every source row; it is the last
        /// copy stage before the unit may be saved.
        /// </summary>
        private string ConvertRcjSummary(BeldeDor.Win.ZaoJiaSJ.Models.ZaoJia_Property gc_v9new, ZaoJia.Models.ZaoJia_Property dwgcsource)
        {
            #region cusdata
            ZaoJiaSJ.Models.ZaoJia_GC_RcjHz rcjHzTemp = null;
            gc_v9new.dwgc_data.gGchz.gDicRcjHz.Clear();
            foreach (ZaoJia.Models.ZaoJia_GC_RcjHz rcjHzList in dwgcsource.dwgc_data.gGchz.gDicRcjHz)
            {
                rcjHzTemp = new ZaoJiaSJ.Models.ZaoJia_GC_RcjHz();
                DeepCopyObject(rcjHzList, rcjHzTemp);
                gc_v9new.dwgc_data.gGchz.gDicRcjHz.Add(rcjHzTemp);
            }


            #endregion

            return "";
        }
  

        #endregion

        private void CheckProgress(int a)
        {
            if ((a + 1) > 100) a = 0;
        }
        /// <summary>
        /// Returns the numeric value of the EnumZYLB member named by zylbName as text; Enum.Parse
        /// also accepts a numeric string, e.g. "3" returns "3", and any parse failure, including
        /// null or an unknown name, returns the fixed text in tempStr.
        /// </summary>
        private string GetZylbValue(string zylbName)
        {
            string tempStr = "碎石";
            int nTempValue;
            try
            {
                nTempValue = 0;
                nTempValue = (int)Enum.Parse(typeof(BeldeDor.Win.ZaoJiaSJ.Models.EnumZYLB), zylbName);

                return nTempValue.ToString();
            }
            catch
            {
                return tempStr;
            }
        }
    }  
}
