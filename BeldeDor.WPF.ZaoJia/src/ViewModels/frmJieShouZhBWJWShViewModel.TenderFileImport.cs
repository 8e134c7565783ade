/*
 * Builds a project from a tender file by filling a reference project with data read from the
 * tender XML, then saves it to StrFilePath. The reference file in DirHelper.DataDir is loaded
 * first, and header values from the XML node gcjbxx (and the optional node gchzb) are written into
 * entries 0 and 1 of gGcList. Then each DwgcList item with Lb == 3 becomes a unit project: it is
 * built from the "单位工程" template and filled by ClsZhaoTouBiaoXML.RecZB. It is then appended to
 * gGcList, optionally calculated, serialized, and its loaded data released. A failed load, parse
 * or save returns null.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouZhBWJWShViewModel : ModelBase
    {
        /// <summary>
        /// 接收招标文件
        /// </summary>
        /// <param name="StrFilePath"></param>
        /// <returns></returns>
        public static XmProject_Data JieShouZbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsCal = true)
        {
            //打开单位工程参照文件
            string StrFileDwgc = DirHelper.DataDir + "\\单位工程参照.gon";
            XmProject_Data xmProjectData = null;
            // If the reference project cannot be deserialized, the method returns null before any
            // XML is read.
            if (!GcOpenSave.DeserializeXmProject(StrFileDwgc, ref xmProjectData, true, true, false)) return null;
            // Clears m_path, so the returned project keeps no path from the reference file. The
            // final save goes to StrFilePath.
            xmProjectData.m_path = "";
            // Removes every top-level entry named "第八章 其它项目". If none exists, the list is left
            // unchanged.
            if (xmProjectData.gGcList.Any(a => a.GcName == "第八章 其它项目"))
            {
                xmProjectData.gGcList.RemoveAll(a => a.GcName == "第八章 其它项目");
            }

            //打开招标文件
            XmlDocument xmlDocument = new XmlDocument();
            // Only the first item's FileTempPath is loaded, and this one document serves every
            // unit project in the loop below. DwgcList must hold at least one item for this index
            // to work.
            xmlDocument.Load(DwgcList[0].FileTempPath);
            XmlNode xmlNode = null;
            //取工程基本信息
            xmlNode = xmlDocument.SelectSingleNode("/root/root/gcxx/gcjbxx");
            var ztbFilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(aa => aa.Keyword == System.IO.Path.GetExtension(DwgcList[0].FileTempPath));
            if (ztbFilter != null)
            {
                // When a filter matches, its Keyword is stored as "area" in the CCJE group of
                // entry 0. Otherwise that value keeps whatever the reference file held.
                xmProjectData.gGcList[0].SetValue("CCJE", "area", ztbFilter.Keyword);
            }
            {
                var xmmc = xmlNode.Attributes.GetNamedItem("xmmc").Value;
                var gcmc = xmlNode.Attributes.GetNamedItem("gcmc").Value;
                var jsdw = xmlNode.Attributes.GetNamedItem("jsdw").Value;
                var fzdw = xmlNode.Attributes.GetNamedItem("fzdw").Value;
                var lxr = xmlNode.Attributes.GetNamedItem("lxr").Value;
                var lxdh = xmlNode.Attributes.GetNamedItem("lxdh").Value;

                string szFlag = string.Empty;
                string szJsgm = StringLookup.GetString(81204);
                // szFlag gets one of two looked-up strings: the first when this attribute equals
                // string 21838, the second for any other value.
                var flag = xmlNode.Attributes.GetNamedItem(StringLookup.GetString(64876)).Value;
                if (flag == StringLookup.GetString(21838))
                {
                    szFlag = StringLookup.GetString(81216);
                }
                else
                {
                    szFlag = StringLookup.GetString(81224);
                }

                var hde = xmlNode.Attributes.GetNamedItem("jsgm").Value;
                if (hde == StringLookup.GetString(21838))
                {
                    szJsgm = StringLookup.GetString(81204);
                }
                else if (hde == StringLookup.GetString(21844))
                {
                    szJsgm = StringLookup.GetString(81232);
                }
                else if (hde == StringLookup.GetString(21850))
                {
                    szJsgm = StringLookup.GetString(81244);
                }
                else if (hde == StringLookup.GetString(19158))
                {
                    szJsgm = StringLookup.GetString(81260);
                }
                else if (hde == StringLookup.GetString(19164))
                {
                    szJsgm = StringLookup.GetString(81272);
                }

                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(49642), xmmc);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(49654), gcmc);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(65840), jsdw);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(81284), lxdh);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(81296), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(64832)).Value);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(81308), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(64932)).Value);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(49228), fzdw + StringLookup.GetString(81322) + lxr);

                // Casting the enum to int and then calling GetHashCode returns that same int. The
                // stored text is therefore the enum's numeric value in decimal.
                xmProjectData.gGcList[0].SetValue("CCJE", "ccbs", ((int)EnumJSFF.HFJS).GetHashCode().ToString());
                xmProjectData.gGcList[0].SetValue("CCJE", "sglb", ((int)EnumSgwj.ZBWJ).GetHashCode().ToString());
                // jssj takes the Mc of the DeData.jjyjLists entry named "13定额解释.htm".
                xmProjectData.gGcList[0].SetValue("CCJE", "jssj", GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault(aa => aa.Name == "13定额解释.htm").Mc);
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(49348), StringLookup.GetString(49164));
                xmProjectData.gGcList[0].SetValue("CCJE", StringLookup.GetString(14620), StringLookup.GetString(14654));
                // The three timestamps are written with the invariant culture, so their text
                // format does not depend on the machine's regional settings.
                xmProjectData.gGcList[0].SetValue(StringLookup.GetString(31504), StringLookup.GetString(49376), DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmProjectData.gGcList[0].SetValue(StringLookup.GetString(31504), StringLookup.GetString(49388), DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmProjectData.gGcList[0].SetValue(StringLookup.GetString(31504), StringLookup.GetString(49400), DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Entry 1 of gGcList receives the project and engineering names read above, under
                // keys in the 31542 group.
                xmProjectData.gGcList[1].SetValue(StringLookup.GetString(31542), StringLookup.GetString(81328), gcmc);
                xmProjectData.gGcList[1].SetValue(StringLookup.GetString(31542), StringLookup.GetString(81344), xmmc);

                // The summary node gchzb is optional. When present, fourteen of its attributes are
                // copied into the GCHZ group of entry 0. When absent, only a single timestamp is
                // written.
                xmlNode = xmlDocument.SelectSingleNode("/root/root/gcxx/gchzb");
                if (xmlNode != null)
                {
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(64480), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(30994)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(64504), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87700)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(64528), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87728)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(64552), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87742)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(64576), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(64566)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(49376), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(81508)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(64596), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(64586)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(49388), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(81556)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(82080), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87776)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(82334), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87796)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(82280), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87826)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(82384), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(87850)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(81472), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(81490)).Value);
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(81520), xmlNode.Attributes.GetNamedItem(StringLookup.GetString(81538)).Value);
                }
                else
                {
                    xmProjectData.gGcList[0].SetValue("GCHZ", StringLookup.GetString(49376), DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                // One parser instance is shared by all units. Its XmProjectData and ProjectNumber
                // are set again for each unit inside the loop.
                ClsZhaoTouBiaoXML myZtbZhengTi = new ClsZhaoTouBiaoXML(false, true);

                myZtbZhengTi.m_strFileExt = System.IO.Path.GetExtension(DwgcList[0].FileTempPath).ToLower();
                // num counts the Lb == 3 items in list order, including ones skipped later for a
                // missing template. For items with Lb 1, 3, 3 the unit numbers passed on are "1"
                // and "2".
                int num = 0;
                foreach (ZaoJia_Property_Xz item in DwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == 3)
                    {
                        //读取单位工程
                        num++;
                        string StrMb = string.Empty;
                        // The template is looked up for each unit. When no template named "单位工程"
                        // exists, a message naming the item's Specialty is shown and that item is
                        // skipped, but num has already been incremented.
                        var gj = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(ax => ax.Name == "单位工程");
                        if (gj != null)
                        {
                            StrMb = DirHelper.DataDir + gj.File;
                        }
                        else
                        {
                            ExpMessageBox.Show(null, item.Specialty + "模板设置中没有单位工程", StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                            continue;
                        }

                        XmProject_Data xmProjectDataGcMb = null;
                        // Any failure while loading the template, or its unit entry gGcList[2],
                        // returns null for the whole import, and nothing is saved to StrFilePath.
                        if (!GcOpenSave.DeserializeXmProject(StrMb, ref xmProjectDataGcMb, true, true, false)) return null;

                        if (!GcOpenSave.DeserializeDWGC(xmProjectDataGcMb.gGcList[2], false, false, true)) return null;


                        xmProjectDataGcMb.m_fileinfo.CreateTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        // Initial values handed to NewGcInitial. The header's ccbs and sglb are
                        // copied into the template's CCJE group just before that call.
                        var d1 = new Dictionary<string, string>();
                        d1.Add(StringLookup.GetString(23770), "");
                        d1.Add(StringLookup.GetString(49216), "");
                        d1.Add("ccbs", StringLookup.GetString(81708));
                        d1.Add(StringLookup.GetString(14620), StringLookup.GetString(14654));
                        d1.Add("jssj", StringLookup.GetString(15304));
                        d1.Add(StringLookup.GetString(49252), StrArea);
                        d1.Add(StringLookup.GetString(49348), StringLookup.GetString(49164));

                        xmProjectDataGcMb.gGcList[0].SetValue("CCJE", "ccbs", xmProjectData.gGcList[0].GetValue("CCJE", "ccbs"));
                        xmProjectDataGcMb.gGcList[0].SetValue("CCJE", "sglb", xmProjectData.gGcList[0].GetValue("CCJE", "sglb"));

                        GcDataInitial.NewGcInitial(xmProjectDataGcMb,d1 ,true, true);
                        // Each unit gets a new GUID even though all units come from the same
                        // template. CalAll below addresses the unit by this GcGuid.
                        xmProjectDataGcMb.gGcList[2].GcGuid = System.Guid.NewGuid().ToString();

                        ZaoJia_Property zaoJia_Property = xmProjectDataGcMb.gGcList[2];

                        // The unit is appended to the main project before parsing, because the
                        // parser is handed xmProjectData and then fills this unit.
                        xmProjectData.gGcList.Add(zaoJia_Property);

                        myZtbZhengTi.XmProjectData = xmProjectData;
                        myZtbZhengTi.ProjectNumber = num.ToString();

                        // szFlag and szJsgm are computed once from the header and written to the
                        // HE group of every unit.
                        zaoJia_Property.SetValue("HE", StringLookup.GetString(81726), szFlag);
                        zaoJia_Property.SetValue("HE", StringLookup.GetString(81738), szJsgm);

                        // RecZB fills the unit from the part of the XML selected by the item's
                        // UnitProjectCode. On failure the unit is removed from gGcList again and
                        // the whole import returns null.
                        if (!myZtbZhengTi.RecZB(xmlDocument, item.UnitProjectCode, 2, zaoJia_Property))
                        {
                            xmProjectData.gGcList.Remove(zaoJia_Property);
                            return null;
                        }

                        // The unit's data is initialized, calculated only when IsCal is true, and
                        // then serialized. A serialization failure returns null.
                        GcDataInitial.GcDtInitial(zaoJia_Property, true);
                        if (IsCal) xmProjectData.cal.CalAll(zaoJia_Property.GcGuid, false, false);
                        if (!GcOpenSave.SerializeDWGC(xmProjectData, zaoJia_Property, false, false, true)) return null;
                        // After a successful save, the unit's loaded dwgc_data is disposed and set
                        // to null. The unit stays in gGcList only as its property record.
                        if (zaoJia_Property.dwgc_data != null)
                        {
                            zaoJia_Property.dwgc_data.Dispose();
                            zaoJia_Property.dwgc_data = null;
                        }
                    }
                }
            }

            if (IsCal)
            {
                // After all units are added, a new CostCalculator is built over the complete
                // project and UpdateDWGCZJ runs on it. The per-unit CalAll calls above used the
                // calculator that came with the reference project.
                xmProjectData.cal = new CostCalculator(xmProjectData);
                xmProjectData.cal.UpdateDWGCZJ();
            }

            // The project is saved to StrFilePath. If saving fails, a message box is shown and
            // null is returned.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, xmProjectData, false, false, false))
            {
                MessageBox.Show("保存过程出错，文件不能被打开！", StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }



            // On success, the returned project holds entry 0, entry 1 and one appended entry per
            // imported unit.
            return xmProjectData;
        }
    }


}
