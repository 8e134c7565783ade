/*
 * Builds a project file from a received bid file. It loads the selected project template and
 * copies bidder and reviewer details from the unit-info node of the first entry's XML into the
 * project-info record (gGcList[0]). Each list entry with Lb 3 gets a fresh unit project from the
 * area template; the shared parser fills it from the same XML by unit code, then it is optionally
 * calculated, saved and released. Other entries become item-info records. The project is then
 * optionally totalled, saved to StrFilePath and returned; null means a load, parse or save step
 * failed.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {
        /// <summary>
        /// 接收投标文件
        /// </summary>
        /// <param name="StrFilePath">投标文件文件名称</param>
        /// <param name="DwgcList">投标文件单位工程集合</param>
        /// <param name="StrArea">区域代码</param>
        /// <param name="IsJxzc">是否将机械台班材料转换成机械</param>
        /// <returns></returns>
        public static XmProject_Data JieShouHFTbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsJxzc, bool IsBzde,bool IsTscl, bool IsCal = true)
        {
            string tempdat = DirHelper.DataDir + GcWindowsParamter.SelectProjectTemplate;
            XmProject_Data XmData = null;
            // Everything below writes into this template's records, with gGcList[0] as project
            // info and gGcList[1] as item info, so a failed load ends the import with null and no
            // message.
            if (!GcOpenSave.DeserializeXmProject(tempdat, ref XmData, true, true))
            {
                return null;
            }
            // The filter keyword comes from the first entry's setting. DwgcList must not be empty,
            // since index 0 throws on an empty list. If no filter matches, the template's value
            // stays.
            ZtbFilter FilterTemp = GcFuctionHelper.GetZtbFilters().FirstOrDefault(item => item.Keyword == DwgcList[0].ZaoJiaProperty.GetValue(StringMb.PorpApplicationSetting, StringMb.PorpZtbfilter));
            if (FilterTemp != null)
            {
                XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpZtbfilter, FilterTemp.Keyword);
            }
            //读取投标文件内容，拷贝至项目文件，工程文件工程信息
            XmlDocument xml = new XmlDocument();
            // With no resolver, external DTDs and entities named in the bid XML are not fetched.
            // The XML comes from the first entry's FileTempPath; StrFilePath is only the save
            // target.
            xml.XmlResolver = null;
            xml.Load(DwgcList[0].FileTempPath);
            XmlNode dwgcnode = null;
            dwgcnode = xml.SelectSingleNode(StringMb.PorpDwgcinfoNode);
            // These reads give an empty string when the unit-info node or a named attribute is
            // missing, so the null check on dwgcnode further down is still reached.
            string Txzb = dwgcnode?.Attributes?.GetNamedItem(StringMb.PorpBidBuilder)?.Value ?? string.Empty;//投标人
            string Szdq = dwgcnode?.Attributes?.GetNamedItem(StringMb.PorpArea)?.Value ?? string.Empty; //地区
            string Zs = dwgcnode?.Attributes?.GetNamedItem("Zs")?.Value ?? string.Empty; //造数
            string Fqr = dwgcnode?.Attributes?.GetNamedItem("Fqr")?.Value ?? string.Empty; //负责人
            string Lxdh = dwgcnode?.Attributes?.GetNamedItem("Lxdh")?.Value ?? string.Empty; //联系电话
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpBuilder, Txzb);
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpAddress, Szdq);
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpPrincipal, Fqr);
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpCompile, Zs);
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpCompilePhone, Lxdh);
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, "sgwj", StringMb.PorpSgwjDefault);
            //读取项目基础选项,从当前选择的模板
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpJsff, ((int)EnumJSFF.ZhdCompile).ToString());
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpSgwj, ((int)EnumSgwj.Base).ToString());
            XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpProvince, StringMb.PorpSdzf);
            // The region value is written as the project name and the bidder as the project
            // number. Later non-section items overwrite both with the first such item's name and
            // code.
            XmData.gGcList[1].SetValue(StringMb.PorpGcxmInfo, StringMb.Porpgcxmmc, Szdq);
            XmData.gGcList[1].SetValue(StringMb.PorpGcxmInfo, StringMb.PorpGcxmbh, Txzb);

            if (dwgcnode != null)
            {//找到投标人跟项目负责人
                XmData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpCompile, dwgcnode.Attributes.GetNamedItem("Zs").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpCompileInfo, StringMb.PorpCompileName, dwgcnode.Attributes.GetNamedItem("Zs").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpIDmark, dwgcnode.Attributes.GetNamedItem("Sfzh").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpCompileIDMark, dwgcnode.Attributes.GetNamedItem("Sfzs").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpBID, dwgcnode.Attributes.GetNamedItem("Zbfzr").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpCompileDate, dwgcnode.Attributes.GetNamedItem("Zbfzdd").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpBidPhone, dwgcnode.Attributes.GetNamedItem("Zbfzdh").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpBidDate, dwgcnode.Attributes.GetNamedItem("Zbfzsj").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpBidID, dwgcnode.Attributes.GetNamedItem("Zbfzzsbh").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpBidIDDate, dwgcnode.Attributes.GetNamedItem("Zbfzfzdw").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpChecked, dwgcnode.Attributes.GetNamedItem("Shr").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpCheckedIDMark, dwgcnode.Attributes.GetNamedItem("Shdd").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpCheckedInfo, StringMb.PorpCheckedPhone, dwgcnode.Attributes.GetNamedItem("Shdh").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpCheckedInfo, StringMb.PorpCheckedDate, dwgcnode.Attributes.GetNamedItem("Shsj").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpCheckedInfo, StringMb.PorpCheckedID, dwgcnode.Attributes.GetNamedItem("Shzsbh").Value);
                XmData.gGcList[0].SetValue(StringMb.PorpCheckedInfo, StringMb.PorpCheckedIDDate, dwgcnode.Attributes.GetNamedItem("Sfzh").Value);
            }
            else
            {
                // With no unit-info node, only the compile date is filled, using the current time
                // in invariant-culture form.
                XmData.gGcList[0].SetValue(StringMb.PorpBidInfo, StringMb.PorpCompileDate, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
            // One parser serves every unit project, and its settings are set again on each pass.
            // The calculator must exist before the loop because each unit's CalAll and the final
            // totals use it.
            ClsHFZhaoTouBiaoXML ztb = new ClsHFZhaoTouBiaoXML(false, true);
            XmData.cal = new CostCalculator(XmData);
            int dwgcxh = 0;
            int jxzJldwgc = 0;
            foreach (ZaoJia_Property_Xz item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 3)//分部项
                {
                    // The serial is counted before the template check, so a skipped entry still
                    // uses a number. For sections A, B, C where A is skipped, B gets "2" and C
                    // gets "3".
                    dwgcxh = dwgcxh + 1;
                    //读取项目基础选项,从当前选择的模板
                    string path = "";
                    // The template is looked up by StrArea, which is the same for every entry. If
                    // it is missing, every section entry is skipped with its own message, and the
                    // project is still saved without unit projects.
                    MubanList mbsubfile = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(item1 => item1.No == StrArea);
                    if (mbsubfile != null)
                    {
                        path = DirHelper.DataDir + mbsubfile.File;
                    }
                    else
                    {
                        ExpMessageBox.Show(null, item.Specialty + "地区模版不存在,可能地区选择不正确，请检查。", "项目转换", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                        continue;
                    }

                    XmProject_Data TempData = null;
                    if (!GcOpenSave.DeserializeXmProject(path, ref TempData, true, true))
                    {
                        return null;
                    }

                    // The template's unit project sits at index 2 and its data is loaded here,
                    // before NewGcInitial sets it up with dicInfo.
                    if (!GcOpenSave.DeserializeDWGC(TempData.gGcList[2], false, false, true))
                        return null;
                    TempData.m_fileinfo.CreateTime = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
                    //创建项目
                    Dictionary<string, string> dicInfo = new Dictionary<string, string>();
                    dicInfo.Add("dwgcbh", "");
                    dicInfo.Add("dwgcmc", "");
                    dicInfo.Add("jsff", "2");
                    dicInfo.Add(StringMb.PorpProvince, StringMb.PorpSdzf);
                    dicInfo.Add("sgwj", "3");
                    dicInfo.Add("Area", StrArea);
                    // These lines copy the project's calculation method and constructor type into
                    // the template before initialisation.
                    TempData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpJsff, XmData.gGcList[0].GetValue(StringMb.PorpPrjInfo, StringMb.PorpJsff));
                    TempData.gGcList[0].SetValue(StringMb.PorpPrjInfo, StringMb.PorpSgwj, XmData.gGcList[0].GetValue(StringMb.PorpPrjInfo, StringMb.PorpSgwj));


                    GcDataInitial.NewGcInitial(TempData, dicInfo, true, true);
                    // A new GUID keeps units copied from the same template apart, since CalAll is
                    // keyed by this value.
                    TempData.gGcList[2].GcGuid = System.Guid.NewGuid().ToString();
                    ZaoJia_Property TempDwgcPro = TempData.gGcList[2];
                    XmData.gGcList.Add(TempDwgcPro);
                    ztb.XmProjectData = XmData;
                    ztb.UnitProjectSerial = dwgcxh.ToString();
                    ztb.m_BolImportJXZC = IsJxzc;
                    ztb.SkipRecalculation = IsBzde;
                    ztb.m_InttbBzJk = 1;
                    ztb.m_BolChuliSpeCL = IsTscl;
                    ztb.m_BolSbSjfl = true;
                    // RecZB fills the unit from the part of the XML that matches this entry's unit
                    // code. On failure the unit is removed and the import returns null. Units
                    // saved on earlier passes stay written, but the project file is not.
                    if (!ztb.RecZB(xml, item.UnitProjectCode, 1, TempDwgcPro, "接收投标文件_"))
                    {
                        XmData.gGcList.Remove(TempDwgcPro);
                        return null;
                    }

                    // The unit is initialised after parsing so that the optional calculation works
                    // on the imported data.
                    GcDataInitial.GcDtInitial(TempDwgcPro, true);
                    if (IsCal)
                        XmData.cal.CalAll(TempDwgcPro.GcGuid, false, false);
                    // Each unit is saved on its own, before the project file is saved at the end.
                    if (!GcOpenSave.SerializeDWGC(XmData, TempDwgcPro, false, false, true))
                        return null;
                    // Once saved, the unit's in-memory data is disposed and cleared before the
                    // next pass, so only one unit's data is held at a time.
                    if (TempDwgcPro.dwgc_data != null)
                    {
                        TempDwgcPro.dwgc_data.Dispose();
                        TempDwgcPro.dwgc_data = null;
                    }
                    GC.Collect();
                }

                else //非分部项
                {
                    // The first non-section entry overwrites gGcList[1] in place.
                    if (jxzJldwgc == 0)
                    {
                        XmData.gGcList[1].SetValue(StringMb.PorpGcxmInfo, StringMb.Porpgcxmmc, item.UnitProjectName);
                        XmData.gGcList[1].SetValue(StringMb.PorpGcxmInfo, StringMb.PorpGcxmbh, item.UnitProjectCode);
                    }
                    else
                    {
                        // Later non-section entries clone gGcList[1], which holds the first
                        // entry's values, then overwrite the name and code and append the clone
                        // with its own GUID. Three such entries give gGcList[1] plus two appended
                        // records.
                        ZaoJia_Property jxzJlInfoTemp = XmData.gGcList[1].Clone(false);
                        jxzJlInfoTemp.GcGuid = System.Guid.NewGuid().ToString();
                        jxzJlInfoTemp.SetValue(StringMb.PorpGcxmInfo, StringMb.Porpgcxmmc, item.UnitProjectName);
                        jxzJlInfoTemp.SetValue(StringMb.PorpGcxmInfo, StringMb.PorpGcxmbh, item.UnitProjectCode);
                        XmData.gGcList.Add(jxzJlInfoTemp);
                    }

                    jxzJldwgc++;
                }
            }
            GcFuctionHelper.ReleaseMemory(false);
            if (IsCal)
            {
                // Project totals are updated once, after all units are calculated, and only when
                // IsCal is set.
                XmData.cal.UpdateDWGCZJ();
            }

            // The project is written to StrFilePath. On failure a message box is shown and null is
            // returned, even though the unit saves have already happened.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, XmData))
            {
                MessageBox.Show("转换文件序列化出错.", "项目转换", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return null;
            }
            return XmData;
        }
    }
}
