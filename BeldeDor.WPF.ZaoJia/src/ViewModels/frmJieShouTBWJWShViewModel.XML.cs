/*
 * Imports a bid XML file into a new project and saves it. A template project is loaded from
 * Data.mdb in the data directory. Header attributes from the XML at DwgcList[0].FileTempPath are
 * written into the report entry gGcList[0]. Each DwgcList entry with Lb 3 becomes a unit project
 * built from a template, filled by ClsCZZhaoTouBiaoXML, optionally calculated, serialized and
 * released; any other entry renames or clones gGcList[1]. The finished project is written to
 * StrFilePath and returned, and any failing step returns null instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Windows;
using System.Globalization;

using Microsoft.Win32;
using Caliburn.Micro;

using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Media;

using BeldeDor.WPF.ZaoJia.Common.Helpers;

using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {       
        #region 上传文件处理部分
        /// <summary>
        /// 上传XML文件
        /// </summary>
        /// <param name="IsJxzc">插入暂存</param>
        /// <param name="IsBzde">使用定额含量</param>
        /// <param name="IsTscl">处理特殊材料</param>
        public static XmProject_Data JieShouWJTBFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsJxzc, bool IsBzde, bool IsTscl,bool IsCal=true)
        {
            // The filter holds the caller's list so that its MatchesExtension predicate can be
            // used below to choose a ZtbFilter for the report entry.
            TempExtensionFilterFourth extensionFilter = new TempExtensionFilterFourth();
            extensionFilter.DwgcList = DwgcList;
            string StrDataFile = DirHelper.DataDir + "\\Data.mdb";

            XmProject_Data xmProject = null;
            // A failure here returns null before the XML is opened; the code after this assumes
            // the template has at least gGcList[0] and gGcList[1].
            if (!GcOpenSave.DeserializeXmProject(StrDataFile, ref xmProject, true, true, false))
            {
                return null;
            }
            XmlDocument m_xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // references.
            m_xmlDoc.XmlResolver = null;
            // Only the first entry's file is loaded, and every unit in the loop reads from this
            // same document; an empty DwgcList throws here.
            m_xmlDoc.Load(DwgcList[0].FileTempPath);

            XmlNode xml_node = null;
            // The four attributes below are read through GetNamedItem(...).Value, so a missing
            // ProjectCost node or a missing attribute throws a NullReferenceException rather than
            // yielding an empty value.
            xml_node = m_xmlDoc.SelectSingleNode("/BeldeDor/ProjectCost");
            //根据文件提取的信息
            ZaoJia_Property baoGaoGcs = xmProject.gGcList[0];
            // The first filter the predicate accepts supplies ZJFF; when none matches, ZJFF keeps
            // the template's value.
            ZtbFilter ztbfilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(extensionFilter.MatchesExtension);
            if (ztbfilter != null)
            {
                baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.ZJFF, ztbfilter.Keyword);
            }
            string StrTbrq = xml_node.Attributes.GetNamedItem("TbDate").Value;
            string StrSgdwmc = xml_node.Attributes.GetNamedItem("Tbr").Value;
            string StrSgdwzzzs = xml_node.Attributes.GetNamedItem("TbrZsbh").Value;
            string StrZzjgdm = xml_node.Attributes.GetNamedItem("TbrZzjgdm").Value;

            string StrJsdd = "";
            string StrUnitPrice = "";

            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.SGDW, StrSgdwmc);
            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.SGZB, StrSgdwzzzs);

            // BaseOption is optional; when it is absent, StrJsdd and StrUnitPrice stay empty and
            // are later written as empty strings to every unit.
            if (m_xmlDoc.SelectSingleNode(@"/BeldeDor/ProjectCost/BaseOption") != null)
            {
                xml_node = m_xmlDoc.SelectSingleNode(@"/BeldeDor/ProjectCost/BaseOption");

                baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.LXR,
                    xml_node.Attributes.GetNamedItem("LinkMan").Value + "/" + xml_node.Attributes.GetNamedItem("PhoneNum").Value);
                baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.ZZJGDM, StrZzjgdm);
                baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.LXR_LXFS, xml_node.Attributes.GetNamedItem("Fax").Value);
                string StrCbjsffM = xml_node.Attributes.GetNamedItem("CbjsffM").Value;
                // Only an exact match gives "101"; any other value, including an empty attribute,
                // gives "102".
                if (StrCbjsffM=="使用程序编制")
                {
                    StrJsdd = "101";
                }
                else
                {
                    StrJsdd = "102";
                }

                string StrUnitPricePattern = xml_node.Attributes.GetNamedItem("UnitPricePattern").Value;
                // Values "1" to "5" are copied as they are; any other value leaves StrUnitPrice
                // empty, e.g. "6" gives "".
                switch (StrUnitPricePattern)
                {
                    case "1":
                        StrUnitPrice = "1";
                        break;
                    case "2":
                        StrUnitPrice = "2";
                        break;
                    case "3":
                        StrUnitPrice = "3";
                        break;
                    case "4":
                        StrUnitPrice = "4";
                        break;
                    case "5":
                        StrUnitPrice = "5";
                        break;
                    default:
                        break;
                }
            }
            // These report fields are fixed whatever the file holds, but JSFF and BZSM are
            // overwritten again by each imported unit's template inside the loop.
            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.XMLX, "1");
            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.JSDD, "100");
            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.JSFF, ((int)EnumJSFF.一般计税法).ToString());
            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.BZSM, ((int)EnumSgwj.清单规则计算).ToString());
            baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.CXSJ, "2014");

            baoGaoGcs.SetValue(GcFactory.TagBzxx, XmXxTags.BZRQ, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            baoGaoGcs.SetValue(GcFactory.TagBzxx, XmXxTags.SHRQ, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            baoGaoGcs.SetValue(GcFactory.TagBzxx, XmXxTags.SHRQ2, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            if (m_xmlDoc.SelectSingleNode(@"/BeldeDor/ProjectCost/SSZ/Header") != null)
            {
                xml_node = m_xmlDoc.SelectSingleNode(@"/BeldeDor/ProjectCost/SSZ/Header");
                baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.XMMC, xml_node.Attributes.GetNamedItem("Xmmc").Value);
                baoGaoGcs.SetValue(GcFactory.TagXmxx, XmXxTags.XMBH, xml_node.Attributes.GetNamedItem("Xmdm").Value);

                baoGaoGcs.SetValue(GcFactory.TagXmgk, XmXxTags.ZZDW, xml_node.Attributes.GetNamedItem("Jsdw").Value);
                baoGaoGcs.SetValue(GcFactory.TagXmgk, XmXxTags.BZRQ, xml_node.Attributes.GetNamedItem("Shdw").Value);
                baoGaoGcs.SetValue(GcFactory.TagXmgk, XmXxTags.ZZZJR, xml_node.Attributes.GetNamedItem("Lxr").Value);

                // The indexer returns null for a missing attribute, so a missing SHRQ writes ""
                // instead of throwing as the other reads in this block do.
                if (xml_node.Attributes[XmXxTags.SHRQ] == null)
                {
                    baoGaoGcs.SetValue(GcFactory.TagXmgk, XmXxTags.SHRQ, "");
                }
                else
                {
                    baoGaoGcs.SetValue(GcFactory.TagXmgk, XmXxTags.SHRQ, xml_node.Attributes.GetNamedItem(XmXxTags.SHRQ).Value);
                }

            }
            // The bidder name becomes the code and the bid date the name; the first entry that is
            // not Lb 3 replaces both values.
            xmProject.gGcList[1].SetValue(GcFactory.TagDwgc, XmXxTags.DWGCBM, StrSgdwmc);
            xmProject.gGcList[1].SetValue(GcFactory.TagDwgc, XmXxTags.DWGCMC, StrTbrq);

            //建立计算对象
            ClsCZZhaoTouBiaoXML czzcheXml = new ClsCZZhaoTouBiaoXML(false, true);

            // A single calculator over the whole project serves the per-unit CalAll calls and the
            // final UpdateDWGCZJ.
            xmProject.cal = new CostCalculator(xmProject);
            // tagIndex gives the 1-based UnitProjectNo and rises before the template check, while
            // tagIndex2 is the 0-based RecZB index and rises only when RecZB runs; e.g. if the
            // first Lb 3 unit is skipped, the next gets number "2" and index 0.
            int tagIndex = 0;
            int tagIndex1 = 0;
            int tagIndex2 = 0;
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 3)
                {
                    tagIndex++;
                    //单位工程导入
                    //导入单位工程文件
                    string wjgcFile = string.Empty;
                    // The predicate is cached in the static field on first use and does not take
                    // item, so every unit resolves against the same MbList lookup.
                    MubanList foundMb = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(MubanLookup.MubanFileLookup ?? (MubanLookup.MubanFileLookup = MubanLookup.Instance.MatchesStatusCode));
                    if (foundMb != null)
                    {
                        wjgcFile = DirHelper.DataDir + foundMb.File;
                    }
                    else
                    {
                        // With no template, only this entry is skipped and the loop goes on.
                        ExpMessageBox.Show(null, item.Specialty + "没有模板参与当前造价方式，导入失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                        continue;
                    }
                    XmProject_Data xmProjectWjgc = null;
                    // A template or unit-data load failure abandons the whole import; units
                    // already added are not saved.
                    if (!GcOpenSave.DeserializeXmProject(wjgcFile, ref xmProjectWjgc, true, true, false))
                    {
                        return null;
                    }
                    // Entry 2 of the template is the unit project whose data this call loads.
                    if (!GcOpenSave.DeserializeDWGC(xmProjectWjgc.gGcList[2], false, false, true))
                        return null;

                    xmProjectWjgc.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                    //对单位工程基本信息赋值
                    Dictionary<string, string> dicT = new Dictionary<string, string>();
                    dicT.Add(XmXxTags.ZJComboId, "");
                    dicT.Add(XmXxTags.ZaoJiaId, "");
                    dicT.Add(XmXxTags.JSFF, "1");
                    dicT.Add(XmXxTags.CXSJ, "2014");

                    // A summary of exactly "营改增" gives JSDD "102" and scheme "02"; any other
                    // summary gives "101" and the caller's StrArea.
                    if (item.Summary == "营改增")
                    {
                        dicT.Add(XmXxTags.JSDD, "102");//营改增
                        dicT.Add(XmXxTags.BZFADDZgjs, "02");//费用费率优先生效方案特殊，必须在上面专门赋值
                    }
                    else
                    {
                        dicT.Add(XmXxTags.JSDD, "101");//营改增之前
                        dicT.Add(XmXxTags.BZFADDZgjs, StrArea);
                    }

                    GcDataInitial.NewGcInitial(xmProjectWjgc,dicT, true, true);
                    // A fresh GUID keeps units built from the same template distinct within
                    // xmProject, and CalAll addresses the unit by this GUID.
                    xmProjectWjgc.gGcList[2].GcGuid = Guid.NewGuid().ToString();
                    ZaoJia_Property wjgc = xmProjectWjgc.gGcList[2];
                    xmProject.gGcList.Add(wjgc);

                    //对报告工程属性赋值
                    xmProject.gGcList[0].SetValue(GcFactory.TagXmxx, XmXxTags.JSFF, xmProjectWjgc.gGcList[0].GetValue(GcFactory.TagXmxx, XmXxTags.JSFF));
                    xmProject.gGcList[0].SetValue(GcFactory.TagXmxx, XmXxTags.BZSM, xmProjectWjgc.gGcList[0].GetValue(GcFactory.TagXmxx, XmXxTags.BZSM));

                    //对单位工程属性赋值
                    wjgc.SetValue(GcFactory.TagZaoJia, ZaoJiaTags.BZYJBH, StrUnitPrice);
                    wjgc.SetValue(GcFactory.TagZaoJia, ZaoJiaTags.CIA, StrJsdd);

                    //导入单位工程中的ZaoJia_Data
                    czzcheXml.XmProjectData = xmProject;
                    czzcheXml.UnitProjectNo = tagIndex.ToString(CultureInfo.InvariantCulture);
                    czzcheXml.m_BolImportJXZC = IsJxzc;
                    czzcheXml.UseDefaultPricing = IsBzde;
                    czzcheXml.m_InttbBzJk = (int)OpenZtbJkName.清单;
                    czzcheXml.m_BolChuliSpeCL = IsTscl;
                    czzcheXml.m_BolSbSjfl = true;
                    // On failure the half-built unit is taken out of gGcList before null is
                    // returned.
                    if (!czzcheXml.RecZB(m_xmlDoc, tagIndex2++, 1, wjgc, "/BeldeDor/ProjectCost/SSZ/ProjectDetail"))
                    {
                        xmProject.gGcList.Remove(wjgc);
                        return null;
                    }

                    GcDataInitial.GcDtInitial(wjgc, true);

                    //工程文件计算
                    if(IsCal) xmProject.cal.CalAll(wjgc.GcGuid, false, false);

                    //清除单位工程数据库文件
                    if (!GcOpenSave.SerializeDWGC(xmProject, wjgc, false, false, true))
                        return null;
                    if (wjgc.dwgc_data != null)
                    {
                        wjgc.dwgc_data.Dispose();
                        wjgc.dwgc_data = null;
                    }
                    GC.Collect();
                }
                else
                {
                    //检查自动导入处理
                    if (tagIndex1 == 0)//首次导入
                    {
                        xmProject.gGcList[1].SetValue(GcFactory.TagDwgc, XmXxTags.DWGCBM, item.UnitProjectCode);
                        xmProject.gGcList[1].SetValue(GcFactory.TagDwgc, XmXxTags.DWGCMC, item.UnitProjectName);
                    }
                    else
                    {
                        ZaoJia_Property wj = xmProject.gGcList[1].Clone(false);
                        wj.GcGuid = Guid.NewGuid().ToString();
                        wj.SetValue(GcFactory.TagDwgc, XmXxTags.DWGCBM, item.UnitProjectCode);
                        wj.SetValue(GcFactory.TagDwgc, XmXxTags.DWGCMC, item.UnitProjectName);
                        xmProject.gGcList.Add(wj);
                    }
                    tagIndex1++;
                }
            }

            GcFuctionHelper.ReleaseMemory(false);

            // The totals are refreshed only when the units were calculated, in step with the
            // per-unit CalAll.
            if(IsCal)
            {
               xmProject.cal.UpdateDWGCZJ();
            }

            // A save failure shows a message and returns null, even though the project was built
            // in memory.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, xmProject, false, false,false))
            {
                MessageBox.Show("HTML网页数据保存出错", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }
            else
                return xmProject;
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public void BtnClose()
        {
            View.Close();
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void CheckBoxNjClick()
        {
            // The warning appears only when the list had entries, but the list is cleared either
            // way.
            if (DwgcList.Any())
            {
                MessageBox.Show("请选择证书日期为2014年5月15日以后的施工企业该文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            DwgcList.Clear();
        }
        #endregion

        private sealed class ExtensionFilter
        {
            public string strExtension;

            internal bool MatchesExtension(ZtbFilter h)
            {
                return h.KzjFilter.ToLower() == strExtension || h.TbFilter.ToLower() == strExtension;
            }
        }

        [Serializable]
        private sealed partial class MubanLookup
        {
            /// <summary>
            /// Instance supplies the method groups that the static Func fields below are filled
            /// with; the fields start as null and are assigned on first use.
            /// </summary>
            public static readonly MubanLookup Instance = new MubanLookup();
            public static Func<DeList, bool> UnregisteredDeListPredicate;
            public static Func<JjyjList, bool> JiyjListPredicate;
            public static Func<MubanList, bool> MubanFilter;
            public static Func<MubanList, bool> MubanFilterTwo;
            public static Func<MubanList, bool> MubanFilterThree;
            public static Func<ZaoJia_Property_Xz, bool> ZaoJiaPropertyFilter;
            public static Func<MubanList, bool> MubanFilterFour;
            public static Func<MubanList, bool> MubanFileLookup;

            /// <summary>
            /// True for any entry whose IsRegistered is false.
            /// </summary>
            internal bool IsUnregistered(DeList h)
            {
                return !h.IsRegistered;
            }

            /// <summary>
            /// Jiyj must equal "1" exactly; for example " 1" or "01" gives false.
            /// </summary>
            internal bool HasJiyj(JjyjList h)
            {
                return h.Jiyj == "1";
            }

            internal bool HasMubanJjyj(MubanList h)
            {
                return h.Jjyj == "1";
            }

            internal bool HasMubanJjyjSecond(MubanList h)
            {
                return h.Jjyj == "1";
            }

            internal bool HasMubanJjyjThird(MubanList h)
            {
                return h.Jjyj == "1";
            }

            /// <summary>
            /// Same exact "营改增" test the import loop applies to Summary when it picks JSDD.
            /// </summary>
            internal bool HasZbJjyj(ZaoJia_Property_Xz h)
            {
                return h.Summary == "营改增";
            }

            /// <summary>
            /// Like the other MubanList tests, this accepts only Jjyj equal to "1".
            /// </summary>
            internal bool HasMubanJjyjFourth(MubanList h)
            {
                return h.Jjyj == "1";
            }
        }
    }

}
