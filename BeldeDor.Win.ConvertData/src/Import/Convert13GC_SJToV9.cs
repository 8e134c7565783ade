/*
 * Converts a project held in the ZaoJiaSJ XmProject_Data model into the ZaoJia model and saves it
 * to a file. ImportStart loads a default project template, drops its Lb 3 units and hands it to
 * Convert13GCFroXM as projectData. Convert13GCFroXM then walks the source units: each Lb 3 unit
 * becomes a new unit built from another template copy and filled section by section, Lb 2 units
 * fill or clone the template's second slot, and any other unit is copied into the first slot.
 * Nearly every record is copied through DeepCopyObject, which matches properties by name and
 * passes values through text via SetValue. The shared state is projectData, which must be set
 * before conversion, and the progress delegate, which is reset to zero when conversion ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.Windows.Extensions;

using BeldeDor.Win.ConvertData.GcDatas;
using BeldeDor.Win.ZaoJia.Models;
using BeldeDor.Win.ZaoJia.Models.GcDatas;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ConvertData.Import
{
    /// <summary>
    /// An instance holds one source project and one output path. StrFile is only written to, by
    /// ImportStart, and projectData is replaced by a fresh template on every ImportStart call.
    /// </summary>
    public class Convert13GC_SJToV9
    {
        /// <summary>
        /// Receives a progress value: Convert13GCFroXM sends values below 98 while it converts and
        /// 0 when it finishes.
        /// </summary>
        public delegate void SetProgressDelegate(int intValue);

        /// <summary>
        /// value: 获取数据的地址
        /// </summary>
        public string StrFile = string.Empty;
        /// <summary>
        /// value: 导入到当前的数据结果
        /// </summary>
        public XmProject_Data projectData = null;
        #region 内部变量
        /// <summary>
        /// value: 原始数据结构
        /// </summary>
        public BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data SourceprojectData = null;
        /// <summary>
        /// 程序默认的名称
        /// </summary>
        public string m_strXmmc = string.Empty;
        /// <summary>
        /// 进度条
        /// </summary>
        private SetProgressDelegate _setMainPgr;
        #endregion


        #region 实体方法
        /*
         * 深度的复制一个对象
         * oSource：需要复制的值
         * newObject：返回值
        */
        public void DeepCopyObject<T1, T2>(T1 oSource, T2 newSource)
        {
            // Copies by text. Each source property whose name matches a writable target property
            // is read and turned into a string, with byte arrays as Base64 and null as empty text,
            // then parsed back by SetValue for the target's type. Properties come from typeof(T1)
            // and typeof(T2), the compile-time type arguments, so members that exist only on a
            // runtime subtype are not matched. Collections and other reference properties are not
            // carried across, because SetValue assigns text only to targets that can hold a
            // string.
            string strValue = string.Empty;

            //过滤要名字相同的属性
            var PropertyList = from a in typeof(T2).GetProperties()
                               join b in typeof(T1).GetProperties() on new { c1 = a.Name } equals new { c1 = b.Name }
                               select new { c1 = a, c2 = b };

            foreach (var item in PropertyList.ToList())
            {
                // Target properties without a setter are skipped, since PropertyInfo.SetValue
                // would throw on them.
                if (!item.c1.CanWrite) //判断能否写
                {
                    continue;
                }

                // Reset for each property, so a null source value sends empty text and not the
                // previous property's value.
                strValue = "";

                if (item.c2.GetValue(oSource, null) != null)
                {
                    object srcObj = item.c2.GetValue(oSource, null);
                    // Byte arrays go through Base64 so that SetValue's System.Byte[] case can
                    // decode them. Every other value uses ToString, which formats numbers and
                    // dates in the current culture, and the Convert calls that parse them back use
                    // the same culture.
                    strValue = srcObj is byte[] ? Convert.ToBase64String((byte[])srcObj) : srcObj.ToString();
                }

                SetValue(newSource, item.c1, strValue);
            }
        }

        /*
         * 设置对象中的属性数据。
         */
        public void SetValue<T>(T entity, PropertyInfo pi, string Value)
        {
            // Picks the conversion by the property's full type name, so only the exact listed
            // types are parsed. For example, a System.Int32 property given "42" is set to 42. A
            // Nullable or enum property falls to the default branch, is not assignable from
            // string, and keeps its value.
            string data_type = pi.PropertyType.ToString();
            switch (data_type)
            {
                case "System.DateTime":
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
                    pi.SetValue(entity, Convert.FromBase64String(Value), null);
                    break;
                case "System.Decimal":
                    pi.SetValue(entity, Convert.ToDecimal(Value), null);
                    break;
                case "System.Double":
                    pi.SetValue(entity, Convert.ToDouble(Value), null);
                    break;
                case "System.Boolean":
                    pi.SetValue(entity, Convert.ToBoolean(Value), null);
                    break;
                case "System.Single":
                    pi.SetValue(entity, Convert.ToSingle(Value), null);
                    break;
                default:
                    // Other types, such as lists, take the text only where they can hold a string.
                    if (pi.PropertyType.IsAssignableFrom(typeof(string)))
                        pi.SetValue(entity, Value, null);
                    break;
            }
        }
        #endregion

        #region 导入主程序
        /// <summary>
        /// Adds and removes handlers on the same delegate that the constructor sets, so a handler
        /// added here runs alongside the one passed to the constructor.
        /// </summary>
        public event SetProgressDelegate SetMainPgr
        {
            add { _setMainPgr += value; }
            remove { _setMainPgr -= value; }
        }

        /// <summary>
        /// Keeps a reference to the source project. The ref parameter is only read, so the caller's
        /// variable is never reassigned. The file path given here is where ImportStart writes the
        /// converted project.
        /// </summary>
        public Convert13GC_SJToV9(string _StrFile13, ref BeldeDor.Win.ZaoJiaSJ.Models.XmProject_Data _projectData, SetProgressDelegate setProgress)
        {
            StrFile = _StrFile13;
            SourceprojectData = _projectData;
            _setMainPgr = setProgress;
        }

        /// <summary>
        /// Returns empty text on success and a message otherwise. The template is deserialized
        /// fresh and becomes projectData before Convert13GCFroXM runs. That method writes into
        /// projectData and expects the template's unit slots 0 and 1 to exist.
        /// </summary>
        public string ImportStart()
        {
            ZaoJia.Models.XmProject_Data _projectData = null;
            string strXM = DirHelper.DataDir + "DefaultOfProject.xmd";

            if (!GcOpenSaveV9.DeserializeXmProject(strXM, ref _projectData, true, true))
            {
                return "工程文件序列化出错！";
            }

            // Cleared here; XmBaseData later copies the path from the source project.
            _projectData.m_path = "";

            if (_projectData.gGcList.Any(w => w.Lb == 3))
            {//如果工程数据包含预算造价，则直接移除，以免出现两条预算数据
                _projectData.gGcList.RemoveAll(r => r.Lb == 3);
            }

            this.projectData = _projectData;
            // A conversion error ends the import before anything is written to StrFile.
            string m_errstr = this.Convert13GCFroXM();

            if (m_errstr != "")
            {
                return m_errstr;
            }

            // Writes the whole converted project to StrFile. The Lb 3 units were already
            // serialized one by one inside doPropertyGC.
            if (!GcOpenSaveV9.SerializeXmProject(this.StrFile, _projectData, false, false))
            {
                return "工程文件序列化出错！";
            }

            return "";
        }

        //生成
        public string Convert13GCFroXM()
        {
            // Any exception is returned as its message instead of being thrown. The finally block
            // resets progress to 0 whether conversion ends normally, with an error message or with
            // an exception.
            try
            {
                string errstr = string.Empty;
                //原数据
                var soureData = this.SourceprojectData;

                //拷贝一份数据
                DeepCopyObject(soureData, this.projectData);

                //复制工程属性
                XmBaseData(projectData, soureData);

                // Tracks whether the next Lb 2 unit is the first one. Only the first reuses slot 1
                // of the template; later ones get clones of that slot.
                bool isFirst = true;
                // Counted before the loop to split the progress range across Lb 3 units. The
                // division below runs only inside the Lb 3 branch, where this count is at least 1.
                var CountPropertyNum = soureData.gGcList.Where(w => w.Lb == 3).Count();
                
                int i = 0;
                // Units are handled in source order, and units appended to gGcList (Lb 3 units and
                // later Lb 2 clones) keep that order.
                foreach (var gc in soureData.gGcList)
                {
                    if (gc.Lb == 3)
                    {
                        errstr = doPropertyGC(gc);
                        if (errstr != "")
                        {
                            return errstr;
                        }

                        // Each Lb 3 unit advances progress by 100 divided by the count, using
                        // integer division. With 3 units the step is 33: values 33 and 66 are
                        // reported, and 99 is held back by the 98 limit. With 150 units the step
                        // is 0, so progress rises by 1 per unit instead.
                        if (100 / CountPropertyNum != 0)
                        {
                            i += (100 / CountPropertyNum);
                        }
                        else
                        {
                            i++;
                        }

                        if (i < 98)
                        {
                            _setMainPgr(i);
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    else if (gc.Lb == 2)//土建预结算，复制到第二个列表中  
                    {
                        doPropertyOne(gc, isFirst);
                        isFirst = false;

                        continue;
                    }
                    else
                    {
                        //复制工程属性
                        DeepCopyObject(gc, projectData.gGcList[0]);
                        // DeepCopyObject above copies the matching simple properties, and this
                        // call adds Lb and the grouped DicProperty values. Every unit outside Lb 2
                        // and Lb 3 lands in slot 0, so the last such unit's values are the ones
                        // kept.
                        DoPropertyGcAll(projectData.gGcList[0], gc);
                    }
                }

                return errstr;
            }
            catch (Exception err)
            {
                return err.Message;
            }
            finally
            {
                this._setMainPgr(0); //清空进度条
            }
        }

        /// <summary>
        /// The first Lb 2 unit overwrites the template's slot 1. Each later one starts from a
        /// Clone(false) of slot 1, which by then already holds the first unit's values, and is
        /// appended to gGcList before being filled. Any property that the copy does not reach keeps
        /// the first unit's value.
        /// </summary>
        private void doPropertyOne(ZaoJiaSJ.Models.ZaoJia_Property soureGC, bool IsFirst = true)
        {
            if (IsFirst)
            {
                this.DeepCopyObject(soureGC, projectData.gGcList[1]);
                DoPropertyGcAll(projectData.gGcList[1], soureGC);
            }
            else
            {
                ZaoJia_Property newGC = projectData.gGcList[1].Clone(false);
                projectData.gGcList.Add(newGC);
                this.DeepCopyObject(soureGC, newGC);
                DoPropertyGcAll(newGC, soureGC);
            }
        }

        /*
         * 复制工程基础属性
         */
        private void XmBaseData(XmProject_Data xmd, ZaoJiaSJ.Models.XmProject_Data soureData)
        {
            // Copies project-level settings and file info field by field. The name loses its
            // extension, so "Tower.gcx" becomes "Tower", while a name without an extension is kept
            // as is. Both temporary GUIDs are newly generated, so the converted project does not
            // reuse the source's values.
            xmd.IsXm = soureData.IsXm;
            xmd.m_name = string.IsNullOrEmpty(System.IO.Path.GetExtension(soureData.m_name)) ? soureData.m_name : soureData.m_name.Replace(System.IO.Path.GetExtension(soureData.m_name), "");
            xmd.m_path = soureData.m_path;
            xmd.m_fileinfo.Area = soureData.m_fileinfo.Area;
            xmd.m_fileinfo.Bz = soureData.m_fileinfo.Bz;
            xmd.m_fileinfo.count = soureData.m_fileinfo.count;
            xmd.m_fileinfo.CreateTime = soureData.m_fileinfo.CreateTime;
            xmd.m_fileinfo.Czzt = soureData.m_fileinfo.Czzt;
            xmd.m_fileinfo.File = soureData.m_fileinfo.File;
            xmd.m_fileinfo.FileName = soureData.m_fileinfo.FileName;
            xmd.m_fileinfo.Gcmc = soureData.m_fileinfo.Gcmc;
            xmd.m_fileinfo.IsXm = soureData.m_fileinfo.IsXm;
            xmd.m_fileinfo.Jjff = soureData.m_fileinfo.Jjff;
            xmd.m_fileinfo.Pwd = soureData.m_fileinfo.Pwd;
            xmd.m_fileinfo.SaveTime = soureData.m_fileinfo.SaveTime;
            xmd.m_fileinfo.Zzj = soureData.m_fileinfo.Zzj;
            xmd.TempGuid = System.Guid.NewGuid().ToString();
            xmd.strTmpXMGuid = System.Guid.NewGuid().ToString();
        }

        /*
         * 复制单个单位数据
         */
        private string doPropertyGC(ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Builds one Lb 3 unit. The source unit's detail data is loaded first if it is not yet
            // in memory. A fresh copy of the default template is read on each call, and its slot 2
            // becomes the new unit once its detail data is loaded. The unit is added to
            // projectData and the tree is rearranged before any copying. The sections are then
            // filled in a fixed order, the unit is serialized, and its detail data is disposed and
            // released. Returns empty text, or the first error message.
            try
            {
                string errstr = string.Empty;
                if (soureGC.dwgc_data == null)
                {
                    if (!GcOpenSaveInterface.DeserializeDWGC_Inter(soureGC, false, false, true))
                    {
                        return "序列化单位工程出错！";
                    }
                }

                //复制工程属性
                ZaoJia_Property destGC = null;

                string strgc = DirHelper.DataDir + "DefaultOfProject.xmd";
                ZaoJia.Models.XmProject_Data tempdata = null;

                if (!GcOpenSaveV9.DeserializeXmProject(strgc, ref tempdata, true, true))
                {
                    return "工程文件序列化出错！";
                }
                
                // Slot 2 of the template is the unit used as the base, so the template must hold
                // at least three units.
                if (!GcOpenSaveV9.DeserializeDWGC(tempdata.gGcList[2], false, false, true))
                {
                    return "工程文件序列化出错！";
                }

                // Stamped with the current time as invariant-culture text, so the stored format
                // does not depend on the machine's culture.
                tempdata.m_fileinfo.CreateTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
                destGC = tempdata.gGcList[2];

                this.projectData.gGcList.Add(destGC);
                //重新整理，主要对子节点和父节点重新组织
                GcDataArrange.ResetChildAndParent(this.projectData.gGcList);

                // Simple properties and DicProperty values are copied first. do_Qfbl1 later
                // replaces the Hj Gczjje value that DoPropertyGcAll sets, so this order matters.
                this.DeepCopyObject(soureGC, destGC);
                DoPropertyGcAll(destGC, soureGC);
                // The result of do_Jjcx is not checked; that method always returns empty text.
                do_Jjcx(destGC, soureGC);
                HandleMBarshowMsg(20);
                errstr = do_project13(destGC, soureGC); //取项目特征
                if (errstr != "")
                {
                    return errstr;
                }

                HandleMBarshowMsg(50);
                errstr = do_project15(destGC, soureGC); //取单价措施项目特征
                if (errstr != "")
                {
                    return errstr;
                }

                HandleMBarshowMsg(70);
                errstr = do_QtXm(destGC, soureGC); //取其它项目
                if (errstr != "")
                {
                    return errstr;
                }

                HandleMBarshowMsg(80);
                errstr = do_Qfbl1(destGC, soureGC); //取取费设置
                if (errstr != "")
                {
                    return errstr;
                }

                HandleMBarshowMsg(90);
                errstr = do_RmcHz1(destGC, soureGC); //取人材机汇总
                if (errstr != "")
                {
                    return errstr;
                }

                HandleMBarshowMsg(98);
                if (!GcOpenSaveV9.SerializeDWGC(projectData, destGC, false, true))
                {
                    return "工程文件序列化出错！";
                }
                // Runs only after serialization succeeds; if the save fails, the data stays loaded
                // and the error is returned.
                destGC.dwgc_data.Dispose();
                destGC.dwgc_data = null;

                return errstr;
            }
            catch (Exception er)
            {
                return er.Message;
            }
        }

        /*
        * 复制单位工程基础数据
        */
        private void DoPropertyGcAll(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Copies the unit kind, then every value of every DicProperty group through
            // destGC.SetValue(group, code, value). For Lb 3, the Hj group's Gczjje value gets
            // （单位工程） appended, so a value "A" becomes "A（单位工程）". Zzj is reset to 0 in every case.
            destGC.Lb = soureGC.Lb;
            foreach (var item in soureGC.DicProperty)
            {
                foreach (var pro in item.Value)
                {
                    destGC.SetValue(item.Key, pro.Bm, pro.Value);
                }
            }

            if (destGC.Lb == 3)
            {
                destGC.SetValue("Hj", "Gczjje", destGC.GetValue("Hj", "Gczjje") + "（单位工程）");
            }

            destGC.Zzj = 0;
        }

        /*
       * 复制精度控制
       */
        string do_Jjcx(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Replaces both precision lists with element-by-element copies in source order, after
            // clearing whatever the template held. Always returns empty text.
            ZaoJia_GC_JjcxList jjcxlist1 = null;
            destGC.dwgc_data.gJjcx.gJjcxList.Clear();
            foreach (var j in soureGC.dwgc_data.gJjcx.gJjcxList)
            {
                jjcxlist1 = new ZaoJia_GC_JjcxList();
                this.DeepCopyObject(j, jjcxlist1);
                destGC.dwgc_data.gJjcx.gJjcxList.Add(jjcxlist1);
            }

            ZaoJia_GC_Jjcx jjcxlist2 = null;
            destGC.dwgc_data.gJjcx.gJjcx.Clear();
            foreach (var j in soureGC.dwgc_data.gJjcx.gJjcx)
            {
                jjcxlist2 = new ZaoJia_GC_Jjcx();
                this.DeepCopyObject(j, jjcxlist2);
                destGC.dwgc_data.gJjcx.gJjcx.Add(jjcxlist2);
            }

            return "";
        }

        /*
        * 复制项目特征
        */
        string do_project13(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Rows with Fbcch -1 are kept from the template and skipped in the source. The result
            // is the template's -1 rows followed by the source's other rows, in order. Each copied
            // row also gets new copies of its ListGclJss entries, but Parent and Children links
            // are not carried over by DeepCopyObject.
            ZaoJia_GC_Zhys zhys1 = new ZaoJia_GC_Zhys();
            destGC.dwgc_data.gZhys.gDicFbfx.RemoveAll(r =>r.Fbcch!=-1);
            foreach (var zhys in soureGC.dwgc_data.gZhys.gDicFbfx)
            {
                if (zhys.Fbcch == -1) { continue; }
                //复制Zhys数据
                zhys1 = new ZaoJia_GC_Zhys();
                this.DeepCopyObject(zhys, zhys1);
                destGC.dwgc_data.gZhys.gDicFbfx.Add(zhys1);

                foreach (var gcljss in zhys.ListGclJss)
                {
                    //复制项目特征数据
                    var Gcljss1 = new ZaoJia_GC_Gcljss();
                    this.DeepCopyObject(gcljss, Gcljss1);
                    zhys1.ListGclJss.Add(Gcljss1);
                }
            }

            // The quota, material and guidance sections are copied as part of this step; their
            // return values are not checked.
            do_Dezc(destGC, soureGC);
            do_Gljss(destGC, soureGC);
            do_Qdtz15(destGC, soureGC);

            return "";
        }

        /*
        * 复制单价措施项目
        * */
        string do_project15(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            //复制单价措施
            ZaoJia_GC_Zhys zhys1 = new ZaoJia_GC_Zhys();
            // Applies the same keep-and-skip rule on Fbcch -1 as do_project13, to two lists.
            // Unit-price measure rows are copied with their ListGclJss entries; the other measure
            // rows are copied without any child list.
            destGC.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(r => r.Fbcch != -1);
            foreach (var zhys in soureGC.dwgc_data.gZhys.gDicDjCsxm)
            {
                if (zhys.Fbcch == -1) { continue; }
                //复制Zhys数据
                zhys1 = new ZaoJia_GC_Zhys();
                this.DeepCopyObject(zhys, zhys1);
                destGC.dwgc_data.gZhys.gDicDjCsxm.Add(zhys1);

                foreach (var gcljss in zhys.ListGclJss)
                {
                    //复制项目特征数据
                    var Gcljss1 = new ZaoJia_GC_Gcljss();
                    this.DeepCopyObject(gcljss, Gcljss1);
                    zhys1.ListGclJss.Add(Gcljss1);
                }
            }

            //复制其它措施
            destGC.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(r => r.Fbcch != -1);
            foreach (var zhys in soureGC.dwgc_data.gZhys.gDicZjCsxm)
            {
                if (zhys.Fbcch == -1) { continue; }
                //复制Zhys数据
                zhys1 = new ZaoJia_GC_Zhys();
                this.DeepCopyObject(zhys, zhys1);
                destGC.dwgc_data.gZhys.gDicZjCsxm.Add(zhys1);
            }
            return "";
        }

        /*
         * 复制定额指引和取费文本提示
         */
        string do_Qdtz15(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Clears both lists and refills them in source order, with one new object per source
            // row and nothing filtered out.
            ZaoJia_GC_Qdtz zhys1 = new ZaoJia_GC_Qdtz();
            destGC.dwgc_data.gZhys.gDicQdtz.Clear();
            foreach (var zhys in soureGC.dwgc_data.gZhys.gDicQdtz)
            {
                zhys1 = new ZaoJia_GC_Qdtz();
                this.DeepCopyObject(zhys, zhys1);
                destGC.dwgc_data.gZhys.gDicQdtz.Add(zhys1);
            }

            //复制取费文本提示
            var Zgfj1 = new ZaoJia_GC_QdGznr();
            destGC.dwgc_data.gZhys.gDicQdGznr.Clear();
            foreach (var gcljss in soureGC.dwgc_data.gZhys.gDicQdGznr)
            {
                Zgfj1 = new ZaoJia_GC_QdGznr();
                this.DeepCopyObject(gcljss, Zgfj1);
                destGC.dwgc_data.gZhys.gDicQdGznr.Add(Zgfj1);
            }

            return "";
        }

        /*
         * 复制定额厘差
         */
        string do_Dezc(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Follows the same clear-and-copy pattern as the other section copies, here for
            // gDicDezc.
            ZaoJia_GC_Dezc gcljss = new ZaoJia_GC_Dezc();
            destGC.dwgc_data.gZhys.gDicDezc.Clear();
            foreach (var gclj in soureGC.dwgc_data.gZhys.gDicDezc)
            {
                gcljss = new ZaoJia_GC_Dezc();
                this.DeepCopyObject(gclj, gcljss);
                destGC.dwgc_data.gZhys.gDicDezc.Add(gcljss);
            }
            return "";
        }

        /*
         * 复制工料机数据
         */
        string do_Gljss(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Clear-and-copy of the gDicGcljss list held directly on gZhys. This list is separate
            // from the ListGclJss entries nested under each row in do_project13.
            destGC.dwgc_data.gZhys.gDicGcljss.Clear();
            ZaoJia_GC_Gcljss gcljss = null;

            foreach (var gclj in soureGC.dwgc_data.gZhys.gDicGcljss)
            {
                gcljss = new ZaoJia_GC_Gcljss();
                this.DeepCopyObject(gclj, gcljss);
                destGC.dwgc_data.gZhys.gDicGcljss.Add(gcljss);
            }

            return "";
        }

        /*
       * 重组项目特征--主要将LIST里的进行重组
       */
        private void DoResetChildAndParentNew(ZaoJia_GC_Zhys hz)
        {
            ZaoJia_GC_Gcljss Zhysparent = null;
            ZaoJia_GC_Gcljss Gljparent = null;
            ZaoJia_GC_Gcljss Gclparent = null;

            foreach (var item in hz.ListGclJss) //重组数据
            {
                item.Parent = null;
                item.Children.Clear();
            }

            foreach (var item in hz.ListGclJss) //重组数据
            {
                if (item.Cch == 1) //定额
                {
                    Zhysparent = item;
                }

                if (item.Cch == 2) //人、材、机
                {
                    Gljparent = item;
                    if (Zhysparent != null)
                    {
                        item.Parent = Zhysparent;
                        Zhysparent.Children.Add(item);
                    }
                }

                if (item.Cch == 3) //人、材、机
                {
                    Gclparent = item;

                    if (Gljparent != null)
                    {
                        item.Parent = Gljparent;
                        Gljparent.Children.Add(item);
                    }
                    else if (Zhysparent != null)
                    {
                        item.Parent = Zhysparent;
                        Zhysparent.Children.Add(item);
                    }
                }
            }
        }

        /*
        * 复制其它数据
        */
        string do_QtXm(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            //复制其它项目
            ZaoJia_GC_Qtxm zhys1 = null;
            // Copies the remaining sections in turn, clearing each destination list and refilling
            // it from the source. Only gDicQtxm is filtered, to rows with Cch 2: a source with
            // rows of Cch 1, 2 and 2 yields two rows.
            destGC.dwgc_data.gQtxm.gDicQtxm.Clear();
            foreach (var zhys in soureGC.dwgc_data.gQtxm.gDicQtxm.Where(w => w.Cch == 2))
            {
                zhys1 = new ZaoJia_GC_Qtxm();
                this.DeepCopyObject(zhys, zhys1);
                destGC.dwgc_data.gQtxm.gDicQtxm.Add(zhys1);
            }


            //复制造价金额
            ZaoJia_GC_Zlje zhys2 = new ZaoJia_GC_Zlje();
            destGC.dwgc_data.gQtxm.gDicZlje.Clear();
            foreach (var zhys in soureGC.dwgc_data.gQtxm.gDicZlje)
            {
                zhys2 = new ZaoJia_GC_Zlje();
                this.DeepCopyObject(zhys, zhys2);
                destGC.dwgc_data.gQtxm.gDicZlje.Add(zhys2);
            }

            //主要材料
            ZaoJia_GC_Zgjclb zhys3 = null;
            destGC.dwgc_data.gGchz.gDicZgjcl.Clear();
            foreach (var zhys in soureGC.dwgc_data.gGchz.gDicZgjcl)
            {
                zhys3 = new ZaoJia_GC_Zgjclb();
                this.DeepCopyObject(zhys, zhys3);
                // Dj is taken from Dj_Tb after the copy, replacing the Dj value that
                // DeepCopyObject set from the same-named source property.
                zhys3.Dj = zhys.Dj_Tb;
                destGC.dwgc_data.gGchz.gDicZgjcl.Add(zhys3);
            }

            //甲供材料
            ZaoJia_GC_Jgclb zhys4 = null;
            destGC.dwgc_data.gGchz.gDicJgcl.Clear();
            foreach (var zhys in soureGC.dwgc_data.gGchz.gDicJgcl)
            {
                zhys4 = new ZaoJia_GC_Jgclb();
                this.DeepCopyObject(zhys, zhys4);
                // Same Dj_Tb override as for the main materials above.
                zhys4.Dj = zhys.Dj_Tb;
                destGC.dwgc_data.gGchz.gDicJgcl.Add(zhys4);
            }

            //材料调整表
            ZaoJia_GC_Cetzb zhys5 = null;
            destGC.dwgc_data.gGchz.gCetzb.Clear();
            foreach (var zhys in soureGC.dwgc_data.gGchz.gCetzb)
            {
                zhys5 = new ZaoJia_GC_Cetzb();
                this.DeepCopyObject(zhys, zhys5);
                destGC.dwgc_data.gGchz.gCetzb.Add(zhys5);
            }
            //总价措施调整表
            ZaoJia_GC_Zygczg gcljss = null;
            destGC.dwgc_data.gQtxm.gDicZygczg.Clear();
            foreach (var gclj in soureGC.dwgc_data.gQtxm.gDicZygczg)
            {
                gcljss = new ZaoJia_GC_Zygczg();
                this.DeepCopyObject(gclj, gcljss);
                destGC.dwgc_data.gQtxm.gDicZygczg.Add(gcljss);
            }
            //单价措施费
            ZaoJia_GC_JrgFl gcljssA = null;
            destGC.dwgc_data.gQtxm.gDicJrgFl.Clear();
            foreach (var gclj in soureGC.dwgc_data.gQtxm.gDicJrgFl)
            {
                gcljssA = new ZaoJia_GC_JrgFl();
                this.DeepCopyObject(gclj, gcljssA);
                destGC.dwgc_data.gQtxm.gDicJrgFl.Add(gcljssA);
            }

            //计日工
            ZaoJia_GC_Jrg gcljssB = null;
            destGC.dwgc_data.gQtxm.gDicJrg.Clear();
            foreach (var gclj in soureGC.dwgc_data.gQtxm.gDicJrg)
            {
                gcljssB = new ZaoJia_GC_Jrg();
                this.DeepCopyObject(gclj, gcljssB);
                destGC.dwgc_data.gQtxm.gDicJrg.Add(gcljssB);
            }

            //总承包服务费
            ZaoJia_GC_Zcbfwf gcljssC = null;
            destGC.dwgc_data.gQtxm.gDicZcbfwf.Clear();
            foreach (var gclj in soureGC.dwgc_data.gQtxm.gDicZcbfwf)
            {
                gcljssC = new ZaoJia_GC_Zcbfwf();
                this.DeepCopyObject(gclj, gcljssC);
                destGC.dwgc_data.gQtxm.gDicZcbfwf.Add(gcljssC);
            }

            //索赔现场签证table
            ZaoJia_GC_Spxcqz gcljssD = null;
            destGC.dwgc_data.gQtxm.gDicSpxcqz.Clear();
            foreach (var gclj in soureGC.dwgc_data.gQtxm.gDicSpxcqz)
            {
                // Gives every source row a non-null Items list, writing into the source data, so
                // the index-matching loop below can enumerate it.
                if (gclj.Items == null) gclj.Items = new List<ZaoJiaSJ.Models.ZaoJia_GC_Spxcqz>();
                gcljssD = new ZaoJia_GC_Spxcqz();
                this.DeepCopyObject(gclj, gcljssD);
                destGC.dwgc_data.gQtxm.gDicSpxcqz.Add(gcljssD);
            }
            // A row's sub-items are rows of the same list, so each converted row gets the
            // converted rows at the positions of its source sub-items.
            var spxcqzSource = soureGC.dwgc_data.gQtxm.gDicSpxcqz.ToList();
            // Example: if source row 0 lists rows 2 and 3 as items, destination row 0 gets
            // destination rows 2 and 3. The indexes line up because the destination list was
            // cleared and filled from the same source rows in the same order. A sub-item that
            // IndexOf does not find in the list is skipped.
            for (int i = 0; i < spxcqzSource.Count; i++)
            {
                foreach (var subItem in spxcqzSource[i].Items)
                {
                    int subIndex = spxcqzSource.IndexOf(subItem);
                    if (subIndex >= 0) destGC.dwgc_data.gQtxm.gDicSpxcqz[i].Items.Add(destGC.dwgc_data.gQtxm.gDicSpxcqz[subIndex]);
                }
            }

            //人机价格调整
            ZaoJia_GC_Rzrjcl gcljssE = null;
            destGC.dwgc_data.gGchz.gDicRzrjcl.Clear();
            foreach (var gclj in soureGC.dwgc_data.gGchz.gDicRzrjcl)
            {
                gcljssE = new ZaoJia_GC_Rzrjcl();
                this.DeepCopyObject(gclj, gcljssE);
                destGC.dwgc_data.gGchz.gDicRzrjcl.Add(gcljssE);
            }

            //甲供已购材料
            ZaoJia_GC_Jkygcl gcljssF = null;
            destGC.dwgc_data.gGchz.gDicJkygcl.Clear();
            foreach (var gclj in soureGC.dwgc_data.gGchz.gDicJkygcl)
            {
                gcljssF = new ZaoJia_GC_Jkygcl();
                this.DeepCopyObject(gclj, gcljssF);
                destGC.dwgc_data.gGchz.gDicJkygcl.Add(gcljssF);
            }

            //按专业类型定额管理费or利润--一个单位工程一条记录
            ZaoJia_GC_Gcdlf gcljssG = null;
            destGC.dwgc_data.gZhys.gDicGcDlf.Clear();
            foreach (var gclj in soureGC.dwgc_data.gZhys.gDicGcDlf)
            {
                gcljssG = new ZaoJia_GC_Gcdlf();
                this.DeepCopyObject(gclj, gcljssG);
                destGC.dwgc_data.gZhys.gDicGcDlf.Add(gcljssG);
            }

            return "";
        }

        /*
        * 复制取费设置
        */
        string do_Qfbl1(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Unit summary rows are replaced wholesale, but rate settings are merged by key. Only
            // keys already in the template's gDicQfbl get the source's Blsz. Source keys the
            // template lacks are dropped, and template keys the source lacks keep their values.
            ZaoJia_GC_Dwhz zhys2 = null;
            destGC.dwgc_data.gGchz.gDicDwhz.Clear();
            foreach (var zhys in soureGC.dwgc_data.gGchz.gDicDwhz)
            {
                zhys2 = new ZaoJia_GC_Dwhz();
                this.DeepCopyObject(zhys, zhys2);
                destGC.dwgc_data.gGchz.gDicDwhz.Add(zhys2);
            }

            foreach (var jsstemp in soureGC.dwgc_data.gGchz.gDicQfbl)
            {
                if (destGC.dwgc_data.gGchz.gDicQfbl.Any(a => a.Key == jsstemp.Key))
                {
                    destGC.dwgc_data.gGchz.gDicQfbl[jsstemp.Key].Blsz = jsstemp.Value.Blsz;
                }
            }

            // These assignments run after the merge. The Gczjje text written here replaces the
            // suffixed value that DoPropertyGcAll set earlier.
            destGC.Zzj = 0;
            destGC.SetValue("Hj", "Gczjje", "Qfbl1");
            destGC.dwgc_data.gDicIsCal = true;

            return "";
        }

        /*
        * 复制人材机汇总
        */
        string do_RmcHz1(ZaoJia_Property destGC, ZaoJiaSJ.Models.ZaoJia_Property soureGC)
        {
            // Clear-and-copy of the resource summary list, the last section filled before
            // doPropertyGC serializes the unit.
            ZaoJia_GC_RcjHz zhys2 = null;
            destGC.dwgc_data.gGchz.gDicRcjHz.Clear();
            foreach (var zhys in soureGC.dwgc_data.gGchz.gDicRcjHz)
            {
                zhys2 = new ZaoJia_GC_RcjHz();
                this.DeepCopyObject(zhys, zhys2);
                destGC.dwgc_data.gGchz.gDicRcjHz.Add(zhys2);
            }

            return "";
        }

        private void HandleMBarshowMsg(int p_intic)
        {
            if ((p_intic + 1) > 100)
                p_intic = 0;
        }

        string getEnumZYLBToString(string strcode)
        {
            string strValue = "未知";
            try
            {
                int tempV = 0;
                tempV = (int)Enum.Parse(typeof(EnumZYLB), strcode);
                strValue = tempV.ToString();
            }
            catch
            {
                strValue = "未知";
            }
            return strValue;
        }
        #endregion
    }
}
