/*
 * Builds a project from a bid XML file. It loads a base project template and fills the project
 * header and the unit entry at index 1 from attributes of the XML's ZBFA and ZBFASX nodes. It then
 * walks the unit list. For each construction-type unit it loads a separate unit template,
 * initializes it and appends its unit to the project. A shared BidXmlConverter then reads that
 * unit's data from the same XML document, after which the unit is optionally calculated, saved and
 * its detail data released. Other units reuse or clone the entry at index 1. Project totals are
 * updated when calculation is on, the whole project is serialized to StrFilePath, and any failed
 * load, conversion or save returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using BeldeDor.WPF.ZaoJia.Models;
using System.Xml;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using BeldeDor.WPF.ZaoJia.GcZtb;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
   public partial class frmJieShouTBWJWShViewModel:ModelBase
    {
        /// <summary>
        ///  接收西成投标文件
        /// </summary>
        /// <param name="StrFilePath"></param>
        /// <param name="DwgcList"></param>
        /// <param name="StrArea"></param>
        /// <param name="IsJxzc"></param>
        /// <param name="IsBzde"></param>
        /// <param name="IsTscl"></param>
        /// <param name="IsCal"></param>
        /// <returns></returns>
         [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmProject_Data JieShouXCTbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsJxzc, bool IsBzde, bool IsTscl, bool IsCal = true)
        {
            //载入模板
            string filePath = DirHelper.DataDir + "20190707001.gzjp";
            XmProject_Data tXmData = null;
            // A template load failure ends the import with null before any XML is read.
            if (!GcOpenSave.DeserializeXmProject(filePath, ref tXmData, true, true, false))
            {
                return null;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Only the first entry's temp path is loaded, and this one document is passed to the
            // converter for every unit; each unit picks its part by UnitProjectCode.
            xmlDoc.Load(DwgcList[0].FileTempPath);
            XmlNode GcpropertyNode = null;
            GcpropertyNode = xmlDoc.SelectSingleNode("/CZJELXML/XMXX/ZBFA");

            // Index 0 holds the project-level properties and index 1 the unit entry renamed below.
            // Imported construction units are appended after these.
            ZaoJia_Property mZaoJiaPro = tXmData.gGcList[0];

            // The tender number is set only when StrArea exactly matches a filter keyword;
            // otherwise the template's value stays.
            ZtbFilter fttbbh = GcFuctionHelper.GetZtbFilters().FirstOrDefault(e => e.Keyword == StrArea);
            if (fttbbh != null)
            {
                mZaoJiaPro.SetValue("工程信息", "投标编号", fttbbh.Keyword);
            }
            string gcmc = GcpropertyNode.Attributes["gcmc"].Value;
            string gcxh = GcpropertyNode.Attributes["rainggcbh"].Value;
            string dwmc = GcpropertyNode.Attributes["dwmc"].Value;
            string xmmc = GcpropertyNode.Attributes["rainggcmc"].Value;
            string blh = GcpropertyNode.Attributes["bianliuha"].Value;
            string lxr = GcpropertyNode.Attributes["lxr"].Value;
            mZaoJiaPro.SetValue("工程信息", "工程名称", gcmc);
            mZaoJiaPro.SetValue("工程信息", "投标单位", dwmc);
            mZaoJiaPro.SetValue("工程信息", "工程编号", gcxh);
            mZaoJiaPro.SetValue("工程信息", "项目名称", xmmc);
            mZaoJiaPro.SetValue("工程信息", "编 办",blh);
            mZaoJiaPro.SetValue("工程信息", "联系电话", lxr);

            // An int's hash code is the int itself, so the stored string is the enum member's
            // numeric value.
            mZaoJiaPro.SetValue("工程信息","计税方法", ((int)EnumJSFF.简易方法).GetHashCode().ToString());
            mZaoJiaPro.SetValue("工程信息", "取费文件", ((int)EnumSgwj.Sgwj2018).GetHashCode().ToString());
            mZaoJiaPro.SetValue("工程信息", "编制人", "王小明");

            tXmData.gGcList[1].SetValue("单位工程信息", "单位工程编号", gcxh);
            tXmData.gGcList[1].SetValue("单位工程信息", "单位工程名称", gcmc);


            // The second node is optional. When it is absent, only the opening time is set, to the
            // current time in invariant culture.
            GcpropertyNode = xmlDoc.SelectSingleNode("/CZJELXML/XMXX/ZBFASX");
            if (GcpropertyNode != null)
            {
                mZaoJiaPro.SetValue("工程信息", "招标范围", GcpropertyNode.Attributes["zbfw"].Value);
                mZaoJiaPro.SetValue("工程信息", "其他约定", GcpropertyNode.Attributes["qtyd"].Value);
                mZaoJiaPro.SetValue("工程信息", "联系人员", GcpropertyNode.Attributes["lxry"].Value);
                mZaoJiaPro.SetValue("工程信息", "现场踏勘", GcpropertyNode.Attributes["xzth"].Value);
                mZaoJiaPro.SetValue("工程信息", "开标时间", GcpropertyNode.Attributes["kbsj"].Value);
            }
            else
            {
                //没有招标范围属性则设置时间为现在
                mZaoJiaPro.SetValue("工程信息", "开标时间", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }

            // One converter instance serves all units, and its properties are reassigned in each
            // iteration before RecZB.
            BidXmlConverter ctbxml = new BidXmlConverter(false, true);
            tXmData.cal = new CostCalculator(tXmData);
            // IndexSg counts construction units and becomes the converter's ProjectCode, so the
            // first such unit gets "1" and the second "2". IndexJx counts the other units.
            int IndexSg = 0;
            int IndexJx = 0;
            foreach (ZaoJia_Property_Xz xz in DwgcList)
            {
                if (xz.ZaoJiaProperty.Lb == (int)EnumDwgcType.施工项目)
                {
                    IndexSg++;
                    //模板文件
                    string modelFile = string.Empty;
                    // A missing template shows a message and skips only this unit. IndexSg has
                    // already been incremented, so the next unit's code still advances (it gets
                    // "2" even if unit "1" was skipped).
                    MubanList modelList = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(e => e.Name == "江西工程模板(标准)");
                    if(modelList!=null)
                    {
                        modelFile = DirHelper.DataDir + modelList.File;
                    }
                    else
                    {
                        ExpMessageBox.Show(null, xz.Specialty+"：模板[江西工程模板(标准)]没有找到，请在初始化的时候选择模板导入操作！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                        continue;
                    }
                    //载入模板
                    XmProject_Data tSubProject = null;
                    if (!GcOpenSave.DeserializeXmProject(modelFile, ref tSubProject, true, true, false))
                    {
                        return null;
                    }
                    // The unit at index 2 of the unit template is the one whose data is loaded and
                    // later moved into the main project.
                    if (!GcOpenSave.DeserializeDWGC(tSubProject.gGcList[2], false, false, true))
                        return null;

                
                    tSubProject.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                    //替换数据

                    Dictionary<string, string> ddRows = new Dictionary<string, string>();
                    // These replacement values go to NewGcInitial together with the sub-project;
                    // StrArea becomes its specialty.
                    ddRows.Add("工程信息.投标编号", "");
                    ddRows.Add("工程信息.编 办", "");
                    ddRows.Add("计税方法", ((int)EnumJSFF.建筑业简易).ToString());
                    ddRows.Add("编制人", "王小明");
                    ddRows.Add("取费文件", EnumSgwj.Sgwj2018.GetHashCode().ToString());
                    ddRows.Add("工程信息.专业", StrArea);


                    // Copying these header values before initialization gives the sub-project the
                    // same tax method and fee file as the main project.
                    tSubProject.gGcList[0].SetValue("工程信息", "计税方法", mZaoJiaPro.GetValue("工程信息", "计税方法"));
                    tSubProject.gGcList[0].SetValue("工程信息","取费文件", mZaoJiaPro.GetValue("工程信息", "取费文件"));

                    GcDataInitial.NewGcInitial(tSubProject, ddRows, true, true);

                    // Every appended unit comes from the same template, so a fresh GUID keeps each
                    // one distinct; CalAll later uses it to target that unit.
                    tSubProject.gGcList[2].GcGuid = System.Guid.NewGuid().ToString();
                    ZaoJia_Property subPro = tSubProject.gGcList[2];
                    // The unit is added before RecZB because the converter works on the whole
                    // project assigned to XmProjectData. On failure it is removed again before
                    // null is returned.
                    tXmData.gGcList.Add(subPro);
                    ctbxml.XmProjectData = tXmData;
                    ctbxml.ProjectCode = IndexSg.ToString();
                    ctbxml.m_BolImportJXZC = IsJxzc;
                    ctbxml.SkipRebuild = IsBzde;
                    ctbxml.m_InttbBzJk = 1;
                    ctbxml.m_BolChuliSpeCL= IsTscl;
                    ctbxml.ApplySjfl = true;
                    if (!ctbxml.RecZB(xmlDoc, xz.UnitProjectCode,(int) XmTypes.投标文件, subPro))
                    {
                        tXmData.gGcList.Remove(subPro);
                        return null;
                    }
                    GcDataInitial.GcDtInitial(subPro, true);

                    // CalAll targets only this unit by its GUID; totals across all units are
                    // updated once after the loop.
                    if (IsCal) tXmData.cal.CalAll(subPro.GcGuid, false, false);

                    // Saving the unit first allows its dwgc_data to be disposed and nulled right
                    // after. This keeps only one unit's detail data in memory at a time, and
                    // GC.Collect then reclaims it.
                    if (!GcOpenSave.SerializeDWGC(tXmData, subPro, false, false, true))
                        return null;

                    if(subPro.dwgc_data != null)
                    {
                        subPro.dwgc_data.Dispose();
                        subPro.dwgc_data = null;
                    }
                   
                    GC.Collect();
                }
                else
                {
                    // The first non-construction unit reuses the entry at index 1, and each later
                    // one gets a clone with a new GUID plus its own code and name. For example,
                    // three such units yield index 1 plus two appended clones.
                    if (IndexJx == 0)
                    {
                        tXmData.gGcList[1].SetValue("单位工程信息", "单位工程编号", xz.UnitProjectCode);
                        tXmData.gGcList[1].SetValue("单位工程信息", "单位工程名称", xz.UnitProjectName);
                    }
                    else
                    {
                        ZaoJia_Property pro1 = tXmData.gGcList[1].Clone(false);
                        pro1.GcGuid = System.Guid.NewGuid().ToString();
                        pro1.SetValue("单位工程信息", "单位工程编号", xz.UnitProjectCode);
                        pro1.SetValue("单位工程信息", "单位工程名称", xz.UnitProjectName);
                        tXmData.gGcList.Add(pro1);
                    }
                    IndexJx++;
                }

            }

            //释放内存
            GcFuctionHelper.ReleaseMemory(false);

            // UpdateDWGCZJ runs once, after each construction unit has been calculated on its own.
            if (IsCal)
            {
                tXmData.cal.UpdateDWGCZJ();
            }


            //保存
            if (!GcOpenSave.SerializeXmProject(StrFilePath, tXmData, false, false, false))
            {


                // When the save fails, a message is shown and null is returned, so the caller
                // receives no project.
                MessageBox.Show("保存西成数据失败，请检查是否安装【北京造价平台升级补丁包】和杀毒软件是否禁止了.Net程序！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return null;
            }
            else
            {
                return tXmData;
            }
        }




    }
}
