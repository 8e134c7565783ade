/*
 * Builds a cost project from an imported tender XML file by loading a fixed project template,
 * copying header attributes from the XML's data/data node into the template's first entry, then
 * walking DwgcList to add units. Each entry whose Lb is 3 loads a separate unit template, has its
 * data filled from the same XmlDocument by ClsBBZhaoTouBiaoXML.RecZB, is optionally calculated,
 * and is serialized on its own. Any other entry renames or clones the template's second entry
 * instead. The assembled project is recalculated when IsCal is set and saved to StrFilePath. A
 * failed load, import or save returns null.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Extensions;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Newtonsoft.Json;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouZhBWJWShViewModel : ModelBase
    {
        /// <summary>
        /// NoInlining keeps this method in its own stack frame instead of letting the JIT inline it
        /// into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmProject_Data JieShouBB_Zb2023File(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsCal = true)
        {
            // 供应商组织
            string StrGys = DirHelper.DataDir + "\\Mb\\福州市建设工程专用(A)\\ZAOJIA\\供应商组织.zaojia";
            // The template is deserialized into a fresh object, and each call starts from that
            // file's contents.
            XmProject_Data XmProjectResult = null;
            if (!GcOpenSave.DeserializeXmProject(StrGys, ref XmProjectResult, true, true, false))
            {
                // If the template cannot be loaded, nothing is built and the caller gets null.
                return null;
            }
            // Clearing the path detaches the result from the template file. The project is written
            // only to StrFilePath at the end.
            XmProjectResult.m_path = "";
            // Only entries sharing the first entry's GcGuid are kept. Later steps index
            // gGcList[1], so the template must hold at least two such entries.
            if (XmProjectResult.gGcList.Any(d => d.GcGuid != XmProjectResult.gGcList[0].GcGuid))
                XmProjectResult.gGcList.RemoveAll(d => d.GcGuid != XmProjectResult.gGcList[0].GcGuid);

            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external DTDs or entities referenced by
            // the file.
            doc.XmlResolver = null;
            // DwgcList must be non-empty, because its first entry supplies the XML path for the
            // whole import.
            doc.Load(DwgcList[0].FileTempPath);

            XmlNode nodeGcgzlx = null;//概算工程
            nodeGcgzlx = doc.SelectSingleNode("data/data");

            // Index 0 is the project-level property set that receives all header values below.
            ZaoJia_Property Z1Proper = XmProjectResult.gGcList[0];

            //定额库
            ZtbFilter Ztbfilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault((ZtbFilter d) => d.Keyword == "deDefault");

            // When no filter has the keyword "deDefault", the template's existing value is left
            // unchanged.
            if (Ztbfilter != null)
            {
                Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_ZthMc, Ztbfilter.Keyword);
            }
            // Each header read falls back to "" when the attribute is missing. Jsdd is the
            // exception and falls back to a lookup string.
            string Xmmc = nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49642)) != null ? nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49642)).Value : "";
            string Xmbh = nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49654)) != null ? nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49654)).Value : "";
            //编制人
            string Zzbzr = nodeGcgzlx.Attributes.GetNamedItem(GcConst.BiaoZhunValue.Field_ZsBzr) != null ? nodeGcgzlx.Attributes.GetNamedItem(GcConst.BiaoZhunValue.Field_ZsBzr).Value : "";
            //工程名称
            string Gcmc = nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65828)) != null ? nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65828)).Value : "";
            //项目名称
            string Projectname = nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82000)) != null ? nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82000)).Value : "";
            //建设地点
            string Jsdd = nodeGcgzlx.Attributes.GetNamedItem("address") != null ? nodeGcgzlx.Attributes.GetNamedItem("address").Value : StringTable.StringLookup.GetString(15304);
            //建设单位
            string Jsdw = nodeGcgzlx.Attributes.GetNamedItem(GcConst.BiaoZhunValue.Field_ZsJsdw) != null ? nodeGcgzlx.Attributes.GetNamedItem(GcConst.BiaoZhunValue.Field_ZsJsdw).Value : "";
            string Area = nodeGcgzlx.Attributes.GetNamedItem("area") != null ? nodeGcgzlx.Attributes.GetNamedItem("area").Value : "";
            //总价证书编号
            string zjzsbh = nodeGcgzlx.Attributes.GetNamedItem(GcConst.BiaoZhunValue.Field_ZsZJZsbh) != null ? nodeGcgzlx.Attributes.GetNamedItem(GcConst.BiaoZhunValue.Field_ZsZJZsbh).Value : "";

            string StrFcXz = "";
            string StrFcLx = "";
            if (nodeGcgzlx.Attributes.GetNamedItem(GcConst.ObjAttri.ObjFcXz) != null)
            {
                string FcXzValue = nodeGcgzlx.Attributes.GetNamedItem(GcConst.ObjAttri.ObjFcXz).Value;
                // A value of "2" and a missing attribute both produce the 81216 lookup string. Any
                // unmatched value produces 81224.
                if (FcXzValue == "2")
                    StrFcXz = StringTable.StringLookup.GetString(81216);
                else if (FcXzValue == StringTable.StringLookup.GetString(21850))
                    StrFcXz = StringTable.StringLookup.GetString(82024);
                else
                    StrFcXz = StringTable.StringLookup.GetString(81224);
            }
            else
            {
                StrFcXz = StringTable.StringLookup.GetString(81216);
            }
            // A present value that matches none of the five cases leaves StrFcLx as "". A missing
            // attribute gives the 81232 string.
            if (nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82036)) != null)
            {
                string FcLxValue = nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82036)).Value;
                if (FcLxValue == "2")
                    StrFcLx = StringTable.StringLookup.GetString(81204);
                else if (FcLxValue == StringTable.StringLookup.GetString(21844))
                    StrFcLx = StringTable.StringLookup.GetString(81232);
                else if (FcLxValue == StringTable.StringLookup.GetString(21850))
                    StrFcLx = StringTable.StringLookup.GetString(81244);
                else if (FcLxValue == StringTable.StringLookup.GetString(19158))
                    StrFcLx = StringTable.StringLookup.GetString(81260);
                else if (FcLxValue == StringTable.StringLookup.GetString(19164))
                    StrFcLx = StringTable.StringLookup.GetString(81272);
            }
            else
            {
                StrFcLx = StringTable.StringLookup.GetString(81232);
            }

            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, StringTable.StringLookup.GetString(49642), Xmmc);
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, StringTable.StringLookup.GetString(49654), Xmbh);
            // The two names are joined by a line break. For example, "A" and "B" become "A\r\nB",
            // and two missing attributes give just "\r\n".
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_ZsGcmc, Gcmc + "\r\n" + Projectname);
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_ZsJsdw, Jsdw);
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_ZsJsdd, Jsdd);
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_ZsZJZsbh, zjzsbh);

            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_ZsBzr, Zzbzr);
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_dwbb, "5");//电委版福州
            // The project's area is set to one of two lookup strings. It uses the first only when
            // the XML area equals the 21844 string.
            if (Area == StringTable.StringLookup.GetString(21844))
            {
                Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, "area", StringTable.StringLookup.GetString(80712));
            }
            else
            {
                Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, "area", StringTable.StringLookup.GetString(80866));
            }
            // A missing project_tab or a value of "2" selects JSFF_JZGCZJFFJS, and any other value
            // selects JSFF_ZB. The method is stored as the enum's integer as text, since
            // GetHashCode on an int returns the int itself.
            if (nodeGcgzlx.Attributes.GetNamedItem("project_tab") == null || nodeGcgzlx.Attributes.GetNamedItem("project_tab").Value == "2")
            {
                Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_jsff, ((int)EnumJSFF.JSFF_JZGCZJFFJS).GetHashCode().ToString());
            }
            else
            {
                Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_jsff, ((int)EnumJSFF.JSFF_ZB).GetHashCode().ToString());
            }
            // The sgwj field is always set to Sgwj_HFJS, whatever the XML says.
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_sgwj, ((int)EnumSgwj.Sgwj_HFJS).GetHashCode().ToString());
            //项目人工取技工 福州取A指标
            Z1Proper.SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.GcZhibiaoEdit.Gc_qjg_rgdj, GcConst.DhZhibiao._AG);
            // All three timestamps use the invariant culture, so the stored text does not depend
            // on the machine's regional settings.
            Z1Proper.SetValue(GcConst.ObjGuid, GcConst.DhZhibiao.AZhb_Jcsj, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            Z1Proper.SetValue(GcConst.ObjGuid, GcConst.DhZhibiao.ZhtTime, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            Z1Proper.SetValue(GcConst.ObjGuid, GcConst.DhZhibiao.Zbyqhf_Jcsj, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            #region 总价信息
            // The zongjia block is optional. When it is absent, the fields under the Gczz_zjzsbh
            // table keep their template values.
            if (doc.SelectSingleNode("data/data/zongjia") != null)//总价证书
            {
                nodeGcgzlx = doc.SelectSingleNode("data/data/zongjia");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzsbh_Wzl, nodeGcgzlx.Attributes.GetNamedItem(GcConst.GcZongJia.Gczz_zjzsbh_Wzl) != null ? nodeGcgzlx.Attributes.GetNamedItem(GcConst.GcZongJia.Gczz_zjzsbh_Wzl).Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_jsdw, nodeGcgzlx.Attributes.GetNamedItem("buildpeople") != null ? nodeGcgzlx.Attributes.GetNamedItem("buildpeople").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_chzjdqgs, nodeGcgzlx.Attributes.GetNamedItem("buildmoney") != null ? nodeGcgzlx.Attributes.GetNamedItem("buildmoney").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_chzjdqhj, nodeGcgzlx.Attributes.GetNamedItem("zjqc") != null ? nodeGcgzlx.Attributes.GetNamedItem("zjqc").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_bh, nodeGcgzlx.Attributes.GetNamedItem("zjzsbh") != null ? nodeGcgzlx.Attributes.GetNamedItem("zjzsbh").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_jssj, nodeGcgzlx.Attributes.GetNamedItem("zsjssj") != null ? nodeGcgzlx.Attributes.GetNamedItem("zsjssj").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_sjddrq, nodeGcgzlx.Attributes.GetNamedItem("zsjsddrq") != null ? nodeGcgzlx.Attributes.GetNamedItem("zsjsddrq").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.GcZongJia.Gczz_zjzs_gphtgk, nodeGcgzlx.Attributes.GetNamedItem("gphtgk") != null ? nodeGcgzlx.Attributes.GetNamedItem("gphtgk").Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, StringTable.StringLookup.GetString(64576), nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64576)) != null ? nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64576)).Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.DhZhibiao.AZhb_Jcsj, nodeGcgzlx.Attributes.GetNamedItem(GcConst.DhZhibiao.AZhb_Jcsj) != null ? nodeGcgzlx.Attributes.GetNamedItem(GcConst.DhZhibiao.AZhb_Jcsj).Value : "");
                Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, StringTable.StringLookup.GetString(64596), nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64596)) != null ? nodeGcgzlx.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64596)).Value : "");
                // The attribute indexer returns null for a missing name, so a missing ZhtTime is
                // stored as "".
                if (nodeGcgzlx.Attributes[GcConst.DhZhibiao.ZhtTime] == null)
                {
                    Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.DhZhibiao.ZhtTime, "");
                }
                else
                {
                    Z1Proper.SetValue(GcConst.GcZongJia.Gczz_zjzsbh, GcConst.DhZhibiao.ZhtTime, nodeGcgzlx.Attributes.GetNamedItem(GcConst.DhZhibiao.ZhtTime).Value);
                }
            }
            #endregion
            XmProjectResult.gGcList[1].SetValue(GcConst.DwValue.Table_Name, GcConst.DwValue.ObjBianHao, Xmbh);
            XmProjectResult.gGcList[1].SetValue(GcConst.DwValue.Table_Name, GcConst.DwValue.ObjMingCheng, Xmmc);

            ClsBBZhaoTouBiaoXML m_Ztb = new ClsBBZhaoTouBiaoXML(false, true);
            // The lowercased extension of the first unit's file is passed to the importer. For
            // example, "Data.XML" gives ".xml".
            m_Ztb.m_strFileExt = Path.GetExtension(DwgcList[0].FileTempPath).ToLower();
            // FClx counts Lb-3 units, and FClx1 counts the others. They drive the importer's unit
            // index and the clone-or-overwrite choice.
            int FClx = 0;
            int FClx1 = 0;
            foreach (ZaoJia_Property_Xz d in DwgcList)
            {
                if (d.ZaoJiaProperty.Lb == 3)
                {
                    // The counter advances before the template lookup. A unit skipped for a
                    // missing template still uses up a number.
                    FClx = FClx + 1;
                    string MbPath = string.Empty;
                    // Every Lb-3 unit uses the template with Id "3", so a missing template skips
                    // every such unit after one message each.
                    var mb = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(t => t.Id == "3");
                    if (mb != null)
                        MbPath = DirHelper.DataDir + mb.File;
                    else
                    {
                        ExpMessageBox.Show(null, d.Specialty + "找不到对应的模板", "概算", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                        continue;
                    }

                    XmProject_Data XmProjectcg = null;
                    if (!GcOpenSave.DeserializeXmProject(MbPath, ref XmProjectcg, true, true, false))
                    {
                        return null;
                    }
                    // Index 2 of the unit template is the unit that gets imported, so the template
                    // must hold at least three entries.
                    if (!GcOpenSave.DeserializeDWGC(XmProjectcg.gGcList[2], false, false, true))
                    {
                        return null;
                    }
                    XmProjectcg.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                    Dictionary<string, string> dicAttr = new Dictionary<string, string>();//fileType
                    dicAttr.Add("fileType", "");
                    dicAttr.Add("tzMoneyUnit", "");
                    dicAttr.Add(GcConst.BiaoZhunValue.Field_jsff, StringTable.StringLookup.GetString(81708));
                    dicAttr.Add(GcConst.GcZhibiaoEdit.Gc_qjg_rgdj, GcConst.DhZhibiao._AG);
                    // Units whose Summary is "施工结算" get a fixed area and qu. All others get the
                    // lookup area and the caller's StrArea.
                    if (d.Summary == "施工结算")
                    {
                        dicAttr.Add("area", GcConst.DhZhibiao.FzqZhb_Gl);//
                        dicAttr.Add("qu", "示范审价服务所"); //
                    }
                    else
                    {
                        dicAttr.Add("area", StringTable.StringLookup.GetString(15304));
                        dicAttr.Add("qu", StrArea); //地区
                    }
                    dicAttr.Add(GcConst.BiaoZhunValue.Field_dwbb, "5");

                    // The template's method fields are copied from the imported project before
                    // NewGcInitial runs. This way the unit is initialized under the same jsff and
                    // sgwj values as the project.
                    XmProjectcg.gGcList[0].SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_jsff, Z1Proper.GetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_jsff));
                    XmProjectcg.gGcList[0].SetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_sgwj, Z1Proper.GetValue(GcConst.BiaoZhunValue.Table_Name, GcConst.BiaoZhunValue.Field_sgwj));
                    GcDataInitial.NewGcInitial(XmProjectcg, dicAttr, true, true);

                    // Every Lb-3 unit comes from the same template file and would carry the same
                    // GcGuid. A fresh GUID keeps each added unit distinct in gGcList and in the
                    // CalAll call.
                    XmProjectcg.gGcList[2].GcGuid = System.Guid.NewGuid().ToString();
                    ZaoJia_Property pro_Gc_New = XmProjectcg.gGcList[2];
                    XmProjectResult.gGcList.Add(pro_Gc_New);
                    // This writes the section type and nature to the unit just added, pro_Gc_New.
                    pro_Gc_New.SetValue(StringTable.StringLookup.GetString(23758), GcConst.ObjAttri.ObjFCLx, StrFcLx);//标段性质
                    pro_Gc_New.SetValue(StringTable.StringLookup.GetString(23758), GcConst.ObjAttri.ObjFcXz, StrFcXz);//标段性质
                    // The importer writes into the project being built. UnitProjectCode2 numbers
                    // Lb-3 units from "1" in list order, so the second such unit gets "2".
                    m_Ztb.XmProjectData = XmProjectResult;
                    m_Ztb.UnitProjectCode2 = FClx.ToString();
                    // RecZB fills pro_Gc_New from the matching unit in the XML document. On
                    // failure, only this unit is taken back out of the list before null is
                    // returned.
                    if (!m_Ztb.RecZB(doc, d.UnitProjectCode, 2, pro_Gc_New, "福建省建设工程计价办法(2017)"))
                    {
                        XmProjectResult.gGcList.Remove(pro_Gc_New);
                        return null;
                    }
                    // Data initialization runs after the import, so it works on the imported rows
                    // rather than the empty template.
                    GcDataInitial.GcDtInitial(pro_Gc_New, true);
                    if (IsCal)
                        XmProjectResult.cal.CalAll(pro_Gc_New.GcGuid, false, false);
                    // Each unit is serialized as soon as it is built. A failed write aborts the
                    // whole import with null.
                    if (!GcOpenSave.SerializeDWGC(XmProjectResult, pro_Gc_New, false, false, true))
                    {

                        return null;
                    }

                    // The unit's data table is disposed and cleared once it has been written, so
                    // each Lb-3 unit holds its data only during its own pass.
                    if (pro_Gc_New.dwgc_data != null)
                    {
                        pro_Gc_New.dwgc_data.Dispose();
                        pro_Gc_New.dwgc_data = null;
                    }
                }
                else
                {
                    // The first non-Lb-3 unit reuses the second entry. For example, three such
                    // units give one overwritten entry and two appended clones.
                    if (FClx1 == 0)
                    {
                        XmProjectResult.gGcList[1].SetValue(GcConst.DwValue.Table_Name, GcConst.DwValue.ObjBianHao, d.UnitProjectCode);
                        XmProjectResult.gGcList[1].SetValue(GcConst.DwValue.Table_Name, GcConst.DwValue.ObjMingCheng, d.UnitProjectName);
                    }
                    else
                    {
                        // Each clone gets a new GUID so it does not collide with the entry it was
                        // copied from.
                        var DwClone = XmProjectResult.gGcList[1].Clone(false);
                        DwClone.GcGuid = System.Guid.NewGuid().ToString();
                        DwClone.SetValue(GcConst.DwValue.Table_Name, GcConst.DwValue.ObjBianHao, d.UnitProjectCode);
                        DwClone.SetValue(GcConst.DwValue.Table_Name, GcConst.DwValue.ObjMingCheng, d.UnitProjectName);
                        XmProjectResult.gGcList.Add(DwClone);
                    }

                    FClx1 = FClx1 + 1;
                }
            }

            if (IsCal)
            {

                // The calculator is rebuilt over the complete unit list before the project totals
                // are updated.
                XmProjectResult.cal = new CostCalculator(XmProjectResult);
                XmProjectResult.cal.UpdateDWGCZJ();
            }
            // The whole project is saved to StrFilePath. If the save fails, a message is shown and
            // null is returned, even though units were already serialized.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, XmProjectResult, false, false, false))
            {
                MessageBox.Show("当前项目另存对话框无法保存项目文件！", "概算", MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }
            return XmProjectResult;
        }
    }
}
