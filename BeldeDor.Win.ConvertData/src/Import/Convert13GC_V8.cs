/*
 * Converts a saved project in the older model (BeldeDor.WPF.ZaoJia.Models) into the caller's
 * XmProject_Data of the newer model. Convert13GCFroXM loads the old file, copies the project-level
 * fields and then walks the old entry list. Each Code3 unit is rebuilt by JS_Convert from a
 * template shell. Code2 summaries go to BzGCTZB, and every other entry is merged into the target's
 * first entry. Field copying runs through DeepCopyObject, which matches public properties by name
 * and passes values through strings, and through ProJectCopy for keyed property groups. The target
 * project is shared state changed in place, and errors come back as message strings, with an empty
 * string meaning success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJiaSJ.Models;
using System.IO;
using BeldeDor.Win.ZaoJiaSJ.Models.GcDatas;
using ActiproSoftware.Windows.Extensions;
using System.Globalization;
using System.Data;
using System.Reflection;
using System.Threading;
using BeldeDor.Win.ConvertData.GcDatas;

namespace BeldeDor.Win.ConvertData.Import
{
    /// <summary>
    /// 老工程从12倒出V8
    /// </summary>
    public class Convert13GC_V8
    {
        #region 公共属性

        /// <summary>
        /// 老工程文件
        /// </summary>
        public string StrFile = string.Empty;
        /// <summary>
        /// 目标工程文件
        /// </summary>
        public XmProject_Data projectData = null;
        public string m_strXmmc = string.Empty;

        #endregion

        #region 委托

        /// <summary>
        /// Receives a progress value; Convert13GCFroXM sends step values below 98 and a final 0.
        /// </summary>
        public delegate void SetProgressDelegate(int intValue);
        /// <summary>
        /// 进度条委托
        /// </summary>
        public event SetProgressDelegate SetMainPgr;

        #endregion

        #region 构造函数

        /// <param name="_StrFile13">打开文件</param>
        public Convert13GC_V8(string _StrFile13, ref XmProject_Data _projectData, SetProgressDelegate setProgress)
        {
            StrFile = _StrFile13;
            // Only the reference is kept, so every change made during conversion lands in the
            // caller's project object.
            projectData = _projectData;

            // Xm_Convert writes into m_fileinfo field by field, so the target needs an instance
            // before conversion; an existing one is kept and its fields are overwritten later.
            if (projectData.m_fileinfo == null)
            {
                projectData.m_fileinfo = new BeldeDor.Win.ZaoJiaSJ.Models.FileInfo();
            }

            // Convert13GCFroXM invokes this handler for step updates and again in its finally
            // block to reset the display to 0.
            SetMainPgr = setProgress;
        }

        #endregion

        #region 从工程中获取

        /// <summary>
        /// 12版本->V8
        /// </summary>
        /// <returns></returns>
        public string Convert13GCFroXM()
        {
            // Any exception is caught and its message returned, so callers can tell success only
            // by an empty string. The finally block resets progress to 0 on every exit, early
            // returns included.
            try
            {
                string strMsg = string.Empty;
                BeldeDor.WPF.ZaoJia.Models.XmProject_Data oldProject = null;

                // Loads the old-format file into oldProject; a false result returns before the
                // target project is touched.
                if (!GcOpenSaveV8.DeserializeXmProject(StrFile, ref oldProject, true, true))
                    return "打开文件错误";

                // Files saved below version 825 are rejected without changing the target.
                if (oldProject.m_fileinfo.FileVersion < 825)
                    return "老版本工程转换前请先升级工程版本";

                string strJSFF = oldProject.gGcList[0].GetValue(PropertyName.attName, ZaoJia_Property.BD_JSFF_OR_JE);

                // Project-level properties are copied by name first; Xm_Convert then sets name,
                // path and file info explicitly and assigns new GUIDs.
                DeepCopyObject(oldProject, projectData);
                Xm_Convert(projectData, oldProject);

                // Tracks whether a summary entry has been seen yet; BzGCTZB writes the first one
                // into the existing slot and appends clones for later ones.
                bool isCopyXm = true;
                //计算总数
                int jsNum = 0;
                // Hava sets the progress step as 100 / Hava in integer division: 3 units step by
                // 33 (33, 66, 99), while 150 units give a step of 0 and fall back to adding 1 per
                // unit.
                int Hava = oldProject.gGcList.Where(t => t.Lb == 3).Count();
                foreach (var js in oldProject.gGcList)
                {
                    if (js.Lb == (int)EnumGcPropertyType.Code3)
                    {
                        strMsg = JS_Convert(js);

                        //转换过程中出现异常提示
                        if (strMsg != "")
                        {
                            // The first failing unit stops the loop; units converted before it
                            // stay in projectData.gGcList.
                            return strMsg;
                        }

                        if (100 / Hava != 0)
                        {
                            jsNum = jsNum + 100 / Hava;
                        }
                        else
                        {
                            jsNum++;
                        }
                        // Only values below 98 are reported, so with 3 units the third value, 99,
                        // is never sent.
                        if (jsNum < 98)
                        {
                            SetMainPgr(jsNum);
                            Thread.Sleep(100);
                        }
                    }
                    else if (js.Lb == (int)EnumGcPropertyType.Code2)
                    {
                        //2是汇总
                        BzGCTZB(js, isCopyXm);
                        // Cleared after the first summary so that later summaries are appended as
                        // new entries.
                        isCopyXm = false;
                    }
                    else //非js，只做属性复制
                    {
                        // All such entries merge into the same first target entry, so when there
                        // are several, later ones overwrite matching properties set by earlier
                        // ones.
                        DeepCopyObject(js, projectData.gGcList[0]);
                        //////此处固定类型为0，工程信息类别
                        ProJectCopy(projectData.gGcList[0], js);
                    }
                }

                return strMsg;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                SetMainPgr(0);
            }
        }
      
        /// <summary>
        /// The first old summary goes into gGcList[1], which the target already holds, and later
        /// ones go into clones of gGcList[1] appended to the list. A clone starts from whatever
        /// gGcList[1] holds at that moment, which is already the first summary's values. It is then
        /// overwritten by name-matched properties and the copied property groups.
        /// </summary>
        private void BzGCTZB(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz, bool isCopyXm = true)
        {
            if (isCopyXm)
            {
                //第一个汇总是框架,从第二个开始添加
                DeepCopyObject(srctz, projectData.gGcList[1]);

                ProJectCopy(projectData.gGcList[1], srctz);
            }
            else
            {
                ZaoJia_Property hz = projectData.gGcList[1].Clone(false);
                projectData.gGcList.Add(hz);
                DeepCopyObject(srctz, hz);
                ProJectCopy(hz, srctz);
            }
        }

        /// <summary>
        /// Copies identity and file-info fields one by one rather than through DeepCopyObject. The
        /// name loses its extension: "demo.gc" becomes "demo", and a name without an extension is
        /// kept as is.
        /// </summary>
        private void Xm_Convert(XmProject_Data destxm, BeldeDor.WPF.ZaoJia.Models.XmProject_Data srcxm)
        {
            destxm.IsXm = srcxm.IsXm;

            string strExt = Path.GetExtension(srcxm.m_name);
            destxm.m_name = string.IsNullOrEmpty(strExt) ? srcxm.m_name : srcxm.m_name.Replace(strExt, "");
            destxm.m_path = srcxm.m_path;

            destxm.m_fileinfo.Area = srcxm.m_fileinfo.Area;
            destxm.m_fileinfo.Bz = srcxm.m_fileinfo.Bz;

            destxm.m_fileinfo.count = srcxm.m_fileinfo.count;

            destxm.m_fileinfo.CreateTime = srcxm.m_fileinfo.CreateTime;
            destxm.m_fileinfo.Czzt = srcxm.m_fileinfo.Czzt;
            destxm.m_fileinfo.File = srcxm.m_fileinfo.File;
            destxm.m_fileinfo.FileName = srcxm.m_fileinfo.FileName;
            destxm.m_fileinfo.Gcmc = srcxm.m_fileinfo.Gcmc;
            destxm.m_fileinfo.IsXm = srcxm.m_fileinfo.IsXm;
            destxm.m_fileinfo.Jjff = srcxm.m_fileinfo.Jjff;
            destxm.m_fileinfo.Pwd = srcxm.m_fileinfo.Pwd;
            destxm.m_fileinfo.SaveTime = srcxm.m_fileinfo.SaveTime;
            destxm.m_fileinfo.Zzj = srcxm.m_fileinfo.Zzj;

            // Fresh GUIDs are made on every run, so two conversions of the same file never share
            // these values.
            destxm.TempGuid = Guid.NewGuid().ToString();
            destxm.strTmpXMGuid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// js转换
        /// </summary>
        /// <param name="js"></param>
        /// <returns></returns>
        private string JS_Convert(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property js)
        {
            // Rebuilds one old unit as a new unit. A shell is taken from the template whose Jjff
            // matches the unit's FileVersion_jjff value, appended to projectData.gGcList and
            // filled section by section. Each section step returns an empty string on success; the
            // first non-empty message is returned and the later steps are skipped.
            BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srcJs = js;

            try
            {
                string strMsg = string.Empty;

                // Detail data may not be loaded yet; it is deserialized here because every later
                // step reads srcJs.dwgc_data.
                if (srcJs.dwgc_data == null)
                {
                    if (!GcOpenSaveV8.DeserializeDWGC(srcJs, false, false, true))
                        return "反序列土建数据失败";
                }

                ZaoJia_Property dest_js = null;

                // Only templates with DiquMark "-1" qualify, and the first match in MbList is
                // used.
                var muban = ZaoJiaSJ.Models.GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(t => t.Jjff == srcJs.GetValue(PropertyName.attGcBlock, PropertyName.FileVersion_jjff) && t.DiquMark == "-1");
                if (muban == null)
                    return "模板为空";

                //模板初始化
                var file = DirHelper.DataDir + muban.File;

                XmProject_Data mobanData = null;
                // The template file is loaded once per unit. Slot 2 of its list is the unit used
                // as the shell, and its detail data must be deserialized before the section steps
                // write into it.
                if (!GcOpenSaveInterface.DeserializeXmProject_Inter(file, ref mobanData, true, true))
                    return "模板为空";

                if (!GcOpenSaveInterface.DeserializeDWGC_Inter(mobanData.gGcList[2], false, false, true))
                    return "模板为空";

                //新建工程时间强制改成现在时间
                mobanData.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                //模板空壳
                dest_js = mobanData.gGcList[2];

                // The shell is appended before it is filled, so when a later step fails, the
                // partly filled unit stays in the project.
                projectData.gGcList.Add(dest_js);

                //重新排序
                GcDataArrange.ResetChildAndParent(projectData.gGcList);

                /////开始赋值
                DeepCopyObject(srcJs, dest_js);

                // ProJectCopy runs after DeepCopyObject, so the property-group values and the
                // reset of Zzj to 0 override anything copied by name.
                ProJectCopy(dest_js, srcJs);

                // The section order is fixed: gJjcx lists, sub-items, measures, other items,
                // summaries and rates, then resource totals. The last of these, in its YL branch,
                // recalculates the Dezc rows copied by ConvertZhys.
                ConvertDeJZJCX(dest_js, srcJs);

                SetProgress(20);
                strMsg = ConvertZhys(dest_js, srcJs);
                if (strMsg != "")
                {
                    return strMsg;
                }

                SetProgress(50);
                strMsg = ConvertCssm(dest_js, srcJs);
                if (strMsg != "")
                {
                    return strMsg;
                }

                SetProgress(70);
                strMsg = ConvertQtxm(dest_js, srcJs);
                if (strMsg != "")
                {
                    return strMsg;
                }

                SetProgress(80);
                strMsg = ConvertBxfy(dest_js, srcJs);
                if (strMsg != "")
                {
                    return strMsg;
                }

                SetProgress(90);
                strMsg = ConvertJsCount(dest_js, srcJs);
                if (strMsg != "")
                {
                    return strMsg;
                }

                SetProgress(98);
                // When projectData.IsXm is set, the filled detail data is serialized, then
                // disposed and set to null, so anything after this point must reload it before
                // reading dwgc_data.
                if (projectData.IsXm)
                {
                    GcOpenSaveInterface.SerializeDWGC_Inter(projectData, dest_js, false, true);
                    dest_js.dwgc_data.Dispose();
                    dest_js.dwgc_data = null;
                }


                return strMsg;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        #region 重写反射赋值 private void DeepCopyObject<T>(T oSource, T newSource)

        /// <summary>
        /// Copies every writable target property that has a source property of exactly the same
        /// name. The property lists come from the generic type arguments, not from the runtime
        /// types. Each value passes through a string, byte arrays as Base64 and others via
        /// ToString, and SetValue parses it back. A null source value becomes an empty string,
        /// which the numeric, date and Boolean branches reject with an exception. Lists and other
        /// non-string reference types are not copied, so callers copy child lists themselves.
        /// </summary>
        public void DeepCopyObject<T1, T2>(T1 oSource, T2 newSource)
        {

            string scrValue = string.Empty;
            Type type2 = typeof(T2);
            //获取目标对象属性
            PropertyInfo[] newPi = type2.GetProperties();

            //复制对象属性
            Type type = typeof(T1);
            PropertyInfo[] pi = type.GetProperties();

            //输入属性值

            List<Tuple<PropertyInfo, PropertyInfo>> listTemp = newPi.Join(pi, c1 => new { c1.Name }, c2 => new { c2.Name }, (c1, c2) => new Tuple<PropertyInfo, PropertyInfo>(c1, c2)).ToList();
            foreach (Tuple<PropertyInfo, PropertyInfo> vpi in listTemp)
            {
                if (vpi.Item1.CanWrite)
                {
                    scrValue = "";

                    if (vpi.Item2.GetValue(oSource, null) != null)
                    {
                        object srcObj = vpi.Item2.GetValue(oSource, null);
                        // ToString and the Convert calls in SetValue both use the current culture,
                        // so the round trip stays consistent within one run; DateTime values lose
                        // fractional seconds because the default format omits them.
                        scrValue = srcObj is byte[] ? Convert.ToBase64String((byte[])srcObj) : srcObj.ToString();
                    }
                    SetValue(newSource, vpi.Item1, scrValue);
                }
            }
        }

        public void SetValue<T>(T entity, PropertyInfo pi, string Value)
        {
            // Dispatch is by the full type name. Other types fall through to the default branch,
            // which assigns the raw string only where the property can hold a string.
            switch (pi.PropertyType.ToString())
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
                    // Pairs with the Base64 encoding in DeepCopyObject; an empty string yields an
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
                    // Accepts "True" and "False" in any case, which matches what bool.ToString
                    // produced on the source side.
                    pi.SetValue(entity, Convert.ToBoolean(Value), null);
                    break;
                case "System.Single":
                    pi.SetValue(entity, Convert.ToSingle(Value), null);
                    break;
                default:
                    // Only types that can take a string, such as string or object, receive the raw
                    // text; nullable numbers, enums and collections keep their existing value.
                    if (pi.PropertyType.IsAssignableFrom(typeof(string)))
                        pi.SetValue(entity, Value, null);
                    break;
            }
        }
        #endregion
      

        #region 赋值值
        /// <summary>
        /// Sets the category, then copies every entry of every property group by its key and Bm
        /// code. For Code3 units the BD_JSFF_GY value under attGcBlock is then raised by one: "2"
        /// becomes "3", and a missing or non-numeric value parses as 0 and becomes "1". Because
        /// this runs after the group copy, it shifts the copied source value; Zzj is reset to 0
        /// last.
        /// </summary>
        private void ProJectCopy(ZaoJia_Property tz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property yTZ)
        {
            tz.Lb = yTZ.Lb;

            foreach (var v in yTZ.DicProperty)
            {
                foreach (var v2 in v.Value)
                {
                    tz.SetValue(v.Key, v2.Bm, v2.Value);
                }
            }

            if (tz.Lb == (int)EnumGcPropertyType.Code3)
            {
                int jsff;
                int.TryParse(tz.GetValue(PropertyName.attGcBlock, ZaoJia_Property.BD_JSFF_GY), out jsff);
                tz.SetValue(PropertyName.attGcBlock, ZaoJia_Property.BD_JSFF_GY, (jsff + 1).ToString());
            }

            tz.Zzj = 0m;
        }

        #region copy造价汇总

        /// <summary>
        /// Replaces the shell's sub-item rows. Rows with Fbcch -1 stay from the template, source
        /// rows with Fbcch -1 are skipped, and every other source row is copied along with its
        /// ListGclJss children, which DeepCopyObject does not carry over. The Dezc, Gcljss, Qdtz
        /// and QdGznr lists follow through the Copy_ helpers, and the result is always an empty
        /// string.
        /// </summary>
        private string ConvertZhys(ZaoJia_Property desttz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz)
        {
            var zhy = new ZaoJia_GC_Zhys();
            desttz.dwgc_data.gZhys.gDicFbfx.RemoveAll(t => t.Fbcch != -1);

            foreach (var zhy_item in srctz.dwgc_data.gZhys.gDicFbfx)
            {
                if (zhy_item.Fbcch == -1)
                    continue;

                zhy = new ZaoJia_GC_Zhys();
                DeepCopyObject(zhy_item, zhy);
                desttz.dwgc_data.gZhys.gDicFbfx.Add(zhy);

                foreach (var zgc_item in zhy_item.ListGclJss)
                {
                    var zhy_gcljss = new ZaoJia_GC_Gcljss();
                    DeepCopyObject(zgc_item, zhy_gcljss);
                    zhy.ListGclJss.Add(zhy_gcljss);
                }
            }

            Copy_dezc(desttz, srctz);
            Copy_qddz(desttz, srctz);
            Copy_qdtz(desttz, srctz);
            return "";
        }
        /// <summary>
        /// Clears and refills gDicGcljss; with an empty source the target list ends up empty rather
        /// than keeping template rows.
        /// </summary>
        private string Copy_qddz(ZaoJia_Property desttz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz)
        {
            ZaoJia_GC_Gcljss v = null;
            desttz.dwgc_data.gZhys.gDicGcljss.Clear();
            foreach (var iv in srctz.dwgc_data.gZhys.gDicGcljss)
            {
                v = new ZaoJia_GC_Gcljss();
                DeepCopyObject(iv, v);
                desttz.dwgc_data.gZhys.gDicGcljss.Add(v);
            }
            return "";
        }
        /// <summary>
        /// Clears and refills gDicQdtz and gDicQdGznr the same way, each row as a new name-matched
        /// copy.
        /// </summary>
        private string Copy_qdtz(ZaoJia_Property desttz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz)
        {
            //清单调整类型
            var v_bxf_qdtzlx = new ZaoJia_GC_Qdtz();
            desttz.dwgc_data.gZhys.gDicQdtz.Clear();
            foreach (var v_bxf_qdtzlx_temp in srctz.dwgc_data.gZhys.gDicQdtz)
            {
                v_bxf_qdtzlx = new ZaoJia_GC_Qdtz();
                DeepCopyObject(v_bxf_qdtzlx_temp, v_bxf_qdtzlx);
                desttz.dwgc_data.gZhys.gDicQdtz.Add(v_bxf_qdtzlx);
            }

            //清单工作内容
            var v_bxf_qdznr = new ZaoJia_GC_QdGznr();
            desttz.dwgc_data.gZhys.gDicQdGznr.Clear();
            foreach (var v_bg_qdznr_temp in srctz.dwgc_data.gZhys.gDicQdGznr)
            {
                v_bxf_qdznr = new ZaoJia_GC_QdGznr();
                DeepCopyObject(v_bg_qdznr_temp, v_bxf_qdznr);
                desttz.dwgc_data.gZhys.gDicQdGznr.Add(v_bxf_qdznr);
            }

            return "";
        }
        /// <summary>
        /// The Dezc rows copied here are recalculated later by ConvertJsCount when the project's
        /// BD_JSFF_GY matches YL.
        /// </summary>
        private string Copy_dezc(ZaoJia_Property desttz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz)
        {
            var dezc = new ZaoJia_GC_Dezc();
            desttz.dwgc_data.gZhys.gDicDezc.Clear();
            foreach (var p in srctz.dwgc_data.gZhys.gDicDezc)
            {
                dezc = new ZaoJia_GC_Dezc();
                DeepCopyObject(p, dezc);
                desttz.dwgc_data.gZhys.gDicDezc.Add(dezc);
            }

            return "";
        }
        #endregion

        #region 拷贝措施项目
        /// <summary>
        /// Clears and refills gJjcxList and gJjcx with name-matched copies of the source rows,
        /// dropping whatever the template held.
        /// </summary>
        private string ConvertDeJZJCX(ZaoJia_Property desttz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz)
        {
            ZaoJia_GC_JjcxList tmpjjcxlist = null;
            desttz.dwgc_data.gJjcx.gJjcxList.Clear();
            foreach (var item in srctz.dwgc_data.gJjcx.gJjcxList)
            {
                tmpjjcxlist = new ZaoJia_GC_JjcxList();
                DeepCopyObject(item, tmpjjcxlist);
                desttz.dwgc_data.gJjcx.gJjcxList.Add(tmpjjcxlist);
            }

            ZaoJia_GC_Jjcx jjcx = null;
            desttz.dwgc_data.gJjcx.gJjcx.Clear();
            foreach (var item in srctz.dwgc_data.gJjcx.gJjcx)
            {
                jjcx = new ZaoJia_GC_Jjcx();
                DeepCopyObject(item, jjcx);
                desttz.dwgc_data.gJjcx.gJjcx.Add(jjcx);
            }

            return "";
        }

        /// <summary>
        /// Applies the same Fbcch -1 rule as ConvertZhys: template rows with -1 stay and source
        /// rows with -1 are skipped. It covers gDicDjCsxm with its child quantity rows and
        /// gDicZjCsxm, whose rows are copied without children.
        /// </summary>
        private string ConvertCssm(ZaoJia_Property desttz, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property srctz)
        {
            var zhy = new ZaoJia_GC_Zhys();
            desttz.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(t => t.Fbcch != -1);
            foreach (var cs_item in srctz.dwgc_data.gZhys.gDicDjCsxm)
            {
                if (cs_item.Fbcch == -1)
                    continue;

                zhy = new ZaoJia_GC_Zhys();
                DeepCopyObject(cs_item, zhy);
                desttz.dwgc_data.gZhys.gDicDjCsxm.Add(zhy);

                foreach (var zgc_item in cs_item.ListGclJss)
                {
                    var cs_gcljss = new ZaoJia_GC_Gcljss();
                    DeepCopyObject(zgc_item, cs_gcljss);
                    zhy.ListGclJss.Add(cs_gcljss);
                }
            }

            desttz.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(t => t.Fbcch != -1);
            foreach (var cs_item in srctz.dwgc_data.gZhys.gDicZjCsxm)
            {
                if (cs_item.Fbcch == -1)
                    continue;

                zhy = new ZaoJia_GC_Zhys();
                DeepCopyObject(cs_item, zhy);
                desttz.dwgc_data.gZhys.gDicZjCsxm.Add(zhy);
            }

            return "";
        }
        #endregion

        /// <summary>
        /// 回填其他项目
        /// </summary>
        /// <param name="vdestJs"></param>
        /// <param name="vsrcJs"></param>
        /// <returns></returns>
        private string ConvertQtxm(ZaoJia_Property vdestJs, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property vsrcJs)
        {
            //其他项目
            ZaoJia_GC_Qtxm dest_gc_qtxm = null;
            vdestJs.dwgc_data.gQtxm.gDicQtxm.Clear();
            // Only source rows whose Cch equals 暂估价 are copied into gDicQtxm; other source rows
            // are dropped, and the template's rows are cleared before the copy.
            foreach (var srcItem in vsrcJs.dwgc_data.gQtxm.gDicQtxm.Where(t => t.Cch == (int)EnumClType.暂估价))
            {
                dest_gc_qtxm = new ZaoJia_GC_Qtxm();
                DeepCopyObject(srcItem, dest_gc_qtxm);
                vdestJs.dwgc_data.gQtxm.gDicQtxm.Add(dest_gc_qtxm);
            }

            //暂列金额
            ZaoJia_GC_Zlje destzlje = null;
            vdestJs.dwgc_data.gQtxm.gDicZlje.Clear();
            foreach (var zl_item in vsrcJs.dwgc_data.gQtxm.gDicZlje)
            {
                destzlje = new ZaoJia_GC_Zlje();
                DeepCopyObject(zl_item, destzlje);
                vdestJs.dwgc_data.gQtxm.gDicZlje.Add(destzlje);
            }

            //暂估材料
            ZaoJia_GC_Zgjclb destzgcl = null;
            vdestJs.dwgc_data.gGchz.gDicZgjcl.Clear();
            foreach (var zg_item in vsrcJs.dwgc_data.gGchz.gDicZgjcl)
            {
                destzgcl = new ZaoJia_GC_Zgjclb();
                DeepCopyObject(zg_item, destzgcl);
                vdestJs.dwgc_data.gGchz.gDicZgjcl.Add(destzgcl);
            }

            //甲供材料
            ZaoJia_GC_Jgclb destgcl = null;
            vdestJs.dwgc_data.gGchz.gDicJgcl.Clear();
            foreach (var jg_item in vsrcJs.dwgc_data.gGchz.gDicJgcl)
            {
                destgcl = new ZaoJia_GC_Jgclb();
                DeepCopyObject(jg_item, destgcl);
                vdestJs.dwgc_data.gGchz.gDicJgcl.Add(destgcl);
            }

            ZaoJia_GC_Cetzb wxclbgcl = null;
            vdestJs.dwgc_data.gGchz.gCetzb.Clear();
            foreach (var wx_item in vsrcJs.dwgc_data.gGchz.gCetzb)
            {
                wxclbgcl = new ZaoJia_GC_Cetzb();
                DeepCopyObject(wx_item, wxclbgcl);
                vdestJs.dwgc_data.gGchz.gCetzb.Add(wxclbgcl);
            }

            ZaoJia_GC_Zygczg zyggl = null;
            vdestJs.dwgc_data.gQtxm.gDicZygczg.Clear();
            foreach (var tmp in vsrcJs.dwgc_data.gQtxm.gDicZygczg)
            {
                zyggl = new ZaoJia_GC_Zygczg();
                DeepCopyObject(tmp, zyggl);
                vdestJs.dwgc_data.gQtxm.gDicZygczg.Add(zyggl);
            }

            //计日工分类
            ZaoJia_GC_JrgFl dest_gc_jrg1 = null;
            vdestJs.dwgc_data.gQtxm.gDicJrgFl.Clear();
            foreach (var v_gc_jrg1_temp in vsrcJs.dwgc_data.gQtxm.gDicJrgFl)
            {
                dest_gc_jrg1 = new ZaoJia_GC_JrgFl();
                DeepCopyObject(v_gc_jrg1_temp, dest_gc_jrg1);
                vdestJs.dwgc_data.gQtxm.gDicJrgFl.Add(dest_gc_jrg1);
            }

            //计日工
            ZaoJia_GC_Jrg dest_gc_jrg = null;
            vdestJs.dwgc_data.gQtxm.gDicJrg.Clear();
            foreach (var v_gc_jrg_temp in vsrcJs.dwgc_data.gQtxm.gDicJrg)
            {
                dest_gc_jrg = new ZaoJia_GC_Jrg();
                DeepCopyObject(v_gc_jrg_temp, dest_gc_jrg);
                vdestJs.dwgc_data.gQtxm.gDicJrg.Add(dest_gc_jrg);
            }

            //总承包服务费
            ZaoJia_GC_Zcbfwf dest_gc_zcbfwf = null;
            vdestJs.dwgc_data.gQtxm.gDicZcbfwf.Clear();
            foreach (var v_gc_zcbfwf_temp in vsrcJs.dwgc_data.gQtxm.gDicZcbfwf)
            {
                dest_gc_zcbfwf = new ZaoJia_GC_Zcbfwf();
                DeepCopyObject(v_gc_zcbfwf_temp, dest_gc_zcbfwf);
                vdestJs.dwgc_data.gQtxm.gDicZcbfwf.Add(dest_gc_zcbfwf);
            }

            ZaoJia_GC_Spxcqz dest_gc_spxcqz = null;
            vdestJs.dwgc_data.gQtxm.gDicSpxcqz.Clear();
            foreach (var v_gc_spxcqz_temp in vsrcJs.dwgc_data.gQtxm.gDicSpxcqz)
            {
                // A missing sub-item list on a source row is replaced with an empty one so that
                // the relinking loop below can iterate every row.
                if (v_gc_spxcqz_temp.Items == null)
                    v_gc_spxcqz_temp.Items = new List<BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Spxcqz>();
                dest_gc_spxcqz = new ZaoJia_GC_Spxcqz();
                DeepCopyObject(v_gc_spxcqz_temp, dest_gc_spxcqz);
                vdestJs.dwgc_data.gQtxm.gDicSpxcqz.Add(dest_gc_spxcqz);
            }
            // A row's sub-items are rows of the same list, so each converted row gets the
            // converted rows at the positions of its source sub-items.
            var spxcqzSource = vsrcJs.dwgc_data.gQtxm.gDicSpxcqz.ToList();
            // The loop above added one target row per source row in the same order, so index i is
            // the same row on both sides. Example: source rows [A, B, C] with A.Items = [C] give
            // target row 0 the target row at index 2. A sub-item that is not in the list is
            // skipped.
            for (int i = 0; i < spxcqzSource.Count; i++)
            {
                foreach (var subItem in spxcqzSource[i].Items)
                {
                    int subIndex = spxcqzSource.IndexOf(subItem);
                    if (subIndex >= 0) vdestJs.dwgc_data.gQtxm.gDicSpxcqz[i].Items.Add(vdestJs.dwgc_data.gQtxm.gDicSpxcqz[subIndex]);
                }
            }

            ZaoJia_GC_Rzrjcl destrzf = null;
            vdestJs.dwgc_data.gGchz.gDicRzrjcl.Clear();
            foreach (var rz_item in vsrcJs.dwgc_data.gGchz.gDicRzrjcl)
            {
                destrzf = new ZaoJia_GC_Rzrjcl();
                DeepCopyObject(rz_item, destrzf);
                vdestJs.dwgc_data.gGchz.gDicRzrjcl.Add(destrzf);
            }

            ZaoJia_GC_Jkygcl destjygcl = null;
            vdestJs.dwgc_data.gGchz.gDicJkygcl.Clear();
            foreach (var jk_item in vsrcJs.dwgc_data.gGchz.gDicJkygcl)
            {
                destjygcl = new ZaoJia_GC_Jkygcl();
                DeepCopyObject(jk_item, destjygcl);
                vdestJs.dwgc_data.gGchz.gDicJkygcl.Add(destjygcl);
            }

            ZaoJia_GC_Gcdlf dest_gc_gcdlf = null;
            vdestJs.dwgc_data.gZhys.gDicGcDlf.Clear();
            foreach (var v_gc_dlfx_temp in vsrcJs.dwgc_data.gZhys.gDicGcDlf)
            {
                dest_gc_gcdlf = new ZaoJia_GC_Gcdlf();
                DeepCopyObject(v_gc_dlfx_temp, dest_gc_gcdlf);
                vdestJs.dwgc_data.gZhys.gDicGcDlf.Add(dest_gc_gcdlf);
            }

            return "";
        }

        /// <summary>
        /// 赋值单位汇总，其他汇总
        /// </summary>
        /// <param name="vdestJs"></param>
        /// <param name="vsrcJs"></param>
        /// <returns></returns>
        private string ConvertBxfy(ZaoJia_Property vdestJs, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property vsrcJs)
        {
            // Summary rows are replaced wholesale, but rates are merged. For each source key
            // already in the shell's gDicQfbl, only Blsz is overwritten and the other fields keep
            // their template values; source keys the shell lacks are ignored.
            ZaoJia_GC_Dwhz dw_hz_Temp = null;
            vdestJs.dwgc_data.gGchz.gDicDwhz.Clear();
            foreach (var v_dw_gchz_temp in vsrcJs.dwgc_data.gGchz.gDicDwhz)
            {
                dw_hz_Temp = new ZaoJia_GC_Dwhz();
                DeepCopyObject(v_dw_gchz_temp, dw_hz_Temp);
                vdestJs.dwgc_data.gGchz.gDicDwhz.Add(dw_hz_Temp);
            }

            //保存费率
            foreach (var jsstemp in vsrcJs.dwgc_data.gGchz.gDicQfbl)
            {
                if (vdestJs.dwgc_data.gGchz.gDicQfbl.Any(t => t.Key == jsstemp.Key))
                {
                    vdestJs.dwgc_data.gGchz.gDicQfbl[jsstemp.Key].Blsz = jsstemp.Value.Blsz;
                }           
            }

            vdestJs.dwgc_data.gDicIsCal = true;
            return "";
        }

        /// <summary>
        /// 工日消耗量 //人材机
        /// </summary>
        /// <param name="vdestJs"></param>
        /// <param name="vsrcJs"></param>
        /// <returns></returns>
        private string ConvertJsCount(ZaoJia_Property vdestJs, BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property vsrcJs)
        {
            // Replaces the resource totals. Only when the project's method code equals YL, every
            // Dezc row and every resource-total row is then recalculated through GcDataArrange
            // with that code and the BD_QDDIQU value.
            ZaoJia_GC_RcjHz jsHz = null;
            vdestJs.dwgc_data.gGchz.gDicRcjHz.Clear();
            foreach (var dwHzTemp in vsrcJs.dwgc_data.gGchz.gDicRcjHz)
            {
                jsHz = new ZaoJia_GC_RcjHz();
                DeepCopyObject(dwHzTemp, jsHz);
                vdestJs.dwgc_data.gGchz.gDicRcjHz.Add(jsHz);
            }

            // GetHashCode on an int returns the int itself, so this compares against YL's numeric
            // value as a string. The value is read from gGcList[0] under attName, a different
            // group from the attGcBlock value that ProJectCopy raises.
            if (projectData.gGcList[0].GetValue(PropertyName.attName, ZaoJia_Property.BD_JSFF_GY) == ((int)EnumJSFF.YL).GetHashCode().ToString())
            {
                //计算定额
                foreach (ZaoJia_GC_Dezc dezcTmp in vdestJs.dwgc_data.gZhys.gDicDezc)
                {
                    GcDataArrange.UpdateDezcYgzDej(projectData.gGcList[0].GetValue(PropertyName.attName, ZaoJia_Property.BD_JSFF_GY),
                        projectData.gGcList[0].GetValue(PropertyName.attName, ZaoJia_Property.BD_QDDIQU), dezcTmp, 1);
                }
                //工料机汇总
                foreach (ZaoJia_GC_RcjHz rjcHzTmp in vdestJs.dwgc_data.gGchz.gDicRcjHz)
                {
                    GcDataArrange.UpdateRcjhzYgzDej(projectData.gGcList[0].GetValue(PropertyName.attName, ZaoJia_Property.BD_JSFF_GY),
                        projectData.gGcList[0].GetValue(PropertyName.attName, ZaoJia_Property.BD_QDDIQU), rjcHzTmp, 1);
                }
            }

            return "";
        }

        #endregion

        private void SetProgress(int intValue)
        {
            if (intValue + 1 > 100)
                intValue = 0;
        }

        #region 其他

        /// <summary>
        /// 转换字段-ZYLB 12-V8
        /// </summary>
        /// <param name="zylb12"></param>
        /// <returns></returns>
        private string Covert_ZYLB(string zylb12)
        {
            // Maps an EnumZYLB member name to its number as a string, matching names
            // case-sensitively. A numeric string passes through as its number, and an unknown,
            // empty or null input returns "-1".
            string strDefelt = "-1";
            try
            {
                int enumZYLB = 0;
                enumZYLB = (int)System.Enum.Parse(typeof(EnumZYLB), zylb12);                

                return enumZYLB.ToString();
            }
            catch
            {
                return strDefelt;
            }
        }


        #endregion


        #endregion
    }
}
