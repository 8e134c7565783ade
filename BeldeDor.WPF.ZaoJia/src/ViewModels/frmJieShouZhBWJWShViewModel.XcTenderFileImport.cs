/*
 * Builds a project from a bundled template, fills its header fields from the AppendInfo and
 * BiddingDataInfo nodes of the XML tender file named by the first list entry, and then walks the
 * list. Entries with Lb 3 become unit projects: each is loaded from a per-type template, filled by
 * BidXmlConverter from the same XML document, optionally calculated, saved and has its data
 * released. Other entries become appendix rows derived from the project's second entry. The
 * project is then optionally recalculated and saved to StrFilePath. Any failed load, import or
 * save returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using System.Windows;
using System.Xml;
using System.IO;
using Microsoft.Win32;

using ActiproSoftware.Windows.Extensions;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouZhBWJWShViewModel : ModelBase
    {

        //接收下厂造价文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmProject_Data JieShouXCZbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList,string StrArea, bool IsCal=true)
        {

            // This copies only the reference, so DwgcList_regin and DwgcList are the same list.
            var DwgcList_regin = DwgcList;

            string StrFileName = DirHelper.DataDir + "XCZJModel.gclm";
            XmProject_Data prodata = null;
            // DeserializeXmProject fills prodata through the ref argument; a false result ends the
            // import with null.
            if (!GcOpenSave.DeserializeXmProject(StrFileName, ref prodata, true, true, false))
                return null;
            // Clears the stored path on the template copy; the result is written to StrFilePath at
            // the end.
            prodata.m_path = "";
            
            


            // Keeps only entries with Lb 1. Later lines index gGcList[0] and gGcList[1], so the
            // template must keep at least two such entries.
            if (prodata.gGcList.Any(p => p.Lb != 1))
            {
                prodata.gGcList.RemoveAll(p => p.Lb != 1);
            }





            // Disabling the resolver stops the loader from fetching external DTDs or entities.
            // Only the first entry's FileTempPath is read, so an empty DwgcList throws here.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(DwgcList[0].FileTempPath);

            XmlNode nsingle = null;
            nsingle = doc.SelectSingleNode("root/AppendInfo");


            ZaoJia_Property gcXmd = prodata.gGcList[0];
            // If no filter has a Keyword equal to StrArea, JSGC_CBFY keeps the template's value.
            ZtbFilter zbf = GcFuctionHelper.GetZtbFilters().FirstOrDefault(p => p.Keyword == StrArea);
            if (zbf != null)
            {
                gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_CBFY, zbf.Keyword);
            }


            string StrProjectName = nsingle.Attributes.GetNamedItem("PrjName").Value;
            string StrProjectGm = nsingle.Attributes.GetNamedItem("PrjLength").Value;
            string StrJSDW = nsingle.Attributes.GetNamedItem("BuildCompany").Value;
            string StrJSDANME = nsingle.Attributes.GetNamedItem("Owner").Value;
            string StrTELNO = nsingle.Attributes.GetNamedItem("OwnerPhone").Value;
            string StrSg = "";
            // A single entry with Summary "一般计税" is enough to choose the first constructor name
            // for the whole project.
            if (DwgcList_regin.Where(p => p.Summary == "一般计税").Any())
            {
                StrSg = "示范施工单位";
            }
            else
            {
                StrSg = "示范施工单位（分部）";
            }
            



            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_XMMC, StrProjectName);
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_XMGM, StrProjectGm);
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_ZXMC, StrJSDANME);
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_DWMC, StrJSDW);
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_TEL, StrTELNO);
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_ZXDW, StrSg);

            // These three header values are fixed and do not depend on the XML file.
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_TZXX_XZGM, ((int)EnumJSFF.投标费用).ToString());
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_TZXX_SGWJ, ((int)EnumSgwj.定额工程).ToString());
            gcXmd.SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.JSGC_TZXX_JSBZ, "建设[2014]380号");


            // The invariant culture keeps the stored timestamp format the same whatever the
            // machine's locale.
            gcXmd.SetValue(EnumDataItem.TB, EnumDataItemValue.JSGC_TZXX_ZBSJ, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            gcXmd.SetValue(EnumDataItem.TB, EnumDataItemValue.JSGC_TZXX_BZRQ, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            gcXmd.SetValue(EnumDataItem.TB, EnumDataItemValue.JSGC_TZXX_CZSJ, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));


            prodata.gGcList[1].SetValue(EnumDataItem.GCBASEINFO, EnumDataItemValue.GCZB_DWGCBH, StrProjectGm);
            prodata.gGcList[1].SetValue(EnumDataItem.GCBASEINFO, EnumDataItemValue.GCZB_DWGCMC, StrProjectName);

            //标底信息
            nsingle = doc.SelectSingleNode("root/BiddingDataInfo");
            // If the bidding node is absent, only the opening time is set, to the current time.
            // The other bidding fields keep their template values.
            if (nsingle != null)
            {
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_BKGS, nsingle.Attributes.GetNamedItem("Method").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_BKBL, nsingle.Attributes.GetNamedItem("Parameter").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_JJFSS, nsingle.Attributes.GetNamedItem("Expert").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_BKSJ, nsingle.Attributes.GetNamedItem("BiddingPrice").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_BKBFS, nsingle.Attributes.GetNamedItem("BiddingPriceW").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_DKKSSJ, nsingle.Attributes.GetNamedItem("OpenTime").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_TB_TBGS, nsingle.Attributes.GetNamedItem("ExpType").Value);
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_TB_TBYJ, nsingle.Attributes.GetNamedItem("Date").Value);
                // The four extra attributes are read only when the lowercased extension contains
                // ".sx". Other extensions skip them.
                if (Path.GetExtension(DwgcList[0].FileTempPath).ToLower().Contains(".sx") == true)
                {
                    gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_TB_BPPBL, nsingle.Attributes.GetNamedItem("RisksRatio1").Value);
                    gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_TB_ZCDYBL, nsingle.Attributes.GetNamedItem("RisksRatio2").Value);
                    gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_TB_TBYQED, nsingle.Attributes.GetNamedItem("TenderPriceOverPrice1").Value);
                    gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_TB_TBYQED2, nsingle.Attributes.GetNamedItem("TenderPriceOverPrice2").Value);
                }
            }
            else
            {
                gcXmd.SetValue(EnumDataItem.BK, EnumDataItemValue.JSGC_BK_DKKSSJ, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }





            //准备导入的单位工程
            BidXmlConverter wj = new BidXmlConverter(false, true);
            // The converter is built once and reused for every unit. It is given the file
            // extension so it can handle that file format.
            wj.m_strFileExt = Path.GetExtension(DwgcList[0].FileTempPath).ToLower();




             //准备导入的单位工程
            int dis = 0;
            // hsd counts non-unit entries, so only the first one reuses gGcList[1].
            int hsd = 0;
            //单位工程
            foreach (var dw in DwgcList_regin)
            {
                if (dw.ZaoJiaProperty.Lb == 3)
                {

                    dis++;
                    //创建单位工程
                    string FileName = string.Empty;
                    // The unit template is chosen by matching the unit type. With no match, a
                    // message is shown and only this unit is skipped.
                    MubanList muban = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(p => p.StrDwgclx == dw.ZaoJiaProperty.Dwgclx);
                    if (muban != null)
                    {
                        FileName = DirHelper.DataDir + muban.File;
                    }
                    else
                    {
                        ExpMessageBox.Show(null, dw.Specialty + "的单位工程数据异常.", "系统共享计价软件", MessageBoxButton.OK, MessageBoxImage.Information);
                        continue;
                    }

                    XmProject_Data prodata_dwgc = null;
                    if (!GcOpenSave.DeserializeXmProject(FileName, ref prodata_dwgc, true, true, false))
                        return null;
                    // The unit's own data lives at index 2 of the template project and is loaded
                    // separately from the project file.
                    if (!GcOpenSave.DeserializeDWGC(prodata_dwgc.gGcList[2], false, false, true)) return null;
                    prodata_dwgc.m_fileinfo.CreateTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);


                    //初始化 ----------------------------->            
                    //初始化 ----------------------------->
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add(EnumDataItemValue.JSGC_DWBM, "");
                    dic.Add(EnumDataItemValue.JSGC_XMMC, "");
                    dic.Add(EnumDataItemValue.JSGC_JSLB, EnumDataItemValue.JSGC_JSLB_ZLJJ);
                    dic.Add(EnumDataItemValue.JSGC_ZBKSSJ, "建设[2014]380号");
                    if (dw.Summary == "一般计税")
                    {

                        dic.Add(EnumDataItemValue.JSGC_ZXDW, "示范施工单位");
                        dic.Add(EnumDataItemValue.JSGC_JSGK_CZSJ, "一般计税");
                    }
                    else
                    {
                        dic.Add(EnumDataItemValue.JSGC_ZXDW, "示范施工单位（分部）");
                        dic.Add(EnumDataItemValue.JSGC_JSGK_CZSJ, StrArea);
                    }
                    dic.Add(EnumDataItemValue.JSGC_SGWJ, EnumDataItemValue.JSGC_SGWJ_DEGC);


                    //每个单位工程，仅计算模版文件中的第一条工程.
                    prodata_dwgc.gGcList[0].SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.GCBASEINFO_FFGF, prodata_dwgc.gGcList[0].GetValue(EnumDataItem.BASEINFO, EnumDataItemValue.GCBASEINFO_FFGF));
                    prodata_dwgc.gGcList[0].SetValue(EnumDataItem.BASEINFO, EnumDataItemValue.GCBASEINFO_BULX, prodata_dwgc.gGcList[0].GetValue(EnumDataItem.BASEINFO, EnumDataItemValue.GCBASEINFO_BULX));

                    GcDataInitial.NewGcInitial(prodata_dwgc, dic, true, true);


                    //工程名称                    
                    prodata_dwgc.gGcList[2].GcGuid = Guid.NewGuid().ToString();//分部工程.
                    ZaoJia_Property gc = prodata_dwgc.gGcList[2];

                    //添加到原来项目里.
                    prodata.gGcList.Add(gc);
                    
                    // The converter writes into the same project object on every pass.
                    wj.XmProjectData = prodata;




                    wj.ProjectCode = dis.ToString();

                    // RecZB imports the part of the XML file for this unit code into gc. On
                    // failure the unit is taken out of the project and the whole import returns
                    // null.
                    if (!wj.RecZB(doc, dw.UnitProjectCode, 2, gc))
                    {
                        prodata.gGcList.Remove(gc);
                        return null;
                    }
                    GcDataInitial.GcDtInitial(gc, true);

                    // Only this unit is calculated here, using the calculator that came with the
                    // template project.
                    if (IsCal)
                        prodata.cal.CalAll(gc.GcGuid, false, false);

                    //保存单位工程.
                    if (!GcOpenSave.SerializeDWGC(prodata, gc, false, false, true))
                        return null;

                    // Once the unit is saved, its in-memory data is disposed and the reference is
                    // set to null. The returned project therefore holds these units without their
                    // loaded data.
                    if (gc.dwgc_data != null)
                    {
                        gc.dwgc_data.Dispose();
                        gc.dwgc_data = null;
                    }
                }
                else
                {

                    //合计单位工程
                    //创建附录数据
                    if (hsd == 0)
                    {
                        // The first summary entry reuses gGcList[1]. Each later one clones it with
                        // a new GUID. With three summary entries, index 1 is updated and two
                        // clones are appended.
                        prodata.gGcList[1].SetValue(EnumDataItem.GCBASEINFO, EnumDataItemValue.GCZB_DWGCBH, dw.UnitProjectCode);
                        prodata.gGcList[1].SetValue(EnumDataItem.GCBASEINFO, EnumDataItemValue.GCZB_DWGCMC, dw.UnitProjectName);
                    }

                    else
                    {
                        ZaoJia_Property gc_fl = prodata.gGcList[1].Clone(false);
                        gc_fl.GcGuid = Guid.NewGuid().ToString();
                        gc_fl.SetValue(EnumDataItem.GCBASEINFO, EnumDataItemValue.GCZB_DWGCBH, dw.UnitProjectCode);
                        gc_fl.SetValue(EnumDataItem.GCBASEINFO, EnumDataItemValue.GCZB_DWGCMC, dw.UnitProjectName);
                        prodata.gGcList.Add(gc_fl);

                    }

                    hsd++;

                }


            }

            //汇总
            if (IsCal)
            {
                // A fresh calculator is built over the final project, which now includes every
                // unit and appendix entry, before the unit totals are updated.
                prodata.cal = new CostCalculator(prodata);
                prodata.cal.UpdateDWGCZJ();
            }
           

            // The project file goes to the caller's path. The unit data was already saved per unit
            // inside the loop.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, prodata, false, false, false))
            {
                MessageBox.Show("保存文件错误,接收下厂步文失败！", "系统共享计价软件", MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }
            return prodata;
        }


    }
}
