/*
 * Builds report data for the StiReport-based report builder: a merged labour, material and machine
 * list from unit projects the user picks, the system-data container behind a chosen report, the
 * menu of export types for a category code, and small wait and message helpers. ReportZdy_SysData
 * calls BuildSysDataContainer, which fills an RptGcInfo header and asks GetShowSysDataList for
 * rows chosen by the tail of model.ReportGuid, then passes the result to BuildReport.
 * BuildRcjHzReport2 loads each selected project's data when needed, copies its records, and
 * disposes the data again for projects not marked open. The methods share the class fields
 * projectData and reportView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using DataAccess;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Views;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using C1.WPF;
using C1.WPF.FlexGrid;
using MessageBox = System.Windows.MessageBox;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表数据
    /// </summary>
    public partial class ReportData : IReportBuilder<StiReport>
    {
        #region 从工程dwgc导出数据,数据用StiReport

        /// <summary>
        /// 人材机汇总数据
        /// </summary>
        /// <param name="dxgc"></param>
        /// <param name="rptguid"></param>
        /// <returns></returns>
        private Rcj_Jc<RcjRecord> BuildRcjHzReport2(ZaoJia_Property dxgc, string rptguid)
        {
            // dataRcj gets one merged record per group, dataRcjSum is dataRcj plus a trailing
            // subtotal row, and listrcjJc gathers raw records from every selected project before
            // merging.
            var dataRcj = new List<RcjRecord>();
            var dataRcjSum = new List<RcjRecord>();
            var listrcjJc = new List<RcjRecord>(); //进场人工材料机械 纳入报表

            // Every exit path returns this object; the early exits return it with no header and no
            // data added.
            var dataRcjOpen = new Rcj_Jc<RcjRecord>();

            RptGcInfo info = new RptGcInfo();
            // The header is read from dxgc, not from the projects selected in the dialog.
            info.Dwgcmc = dxgc.GetValue(DwgcTName.dwgc_dwgczb, DwgcOptions.dwgc_dwmc);
            info.Jsdw = dxgc.GetValue(DwgcTName.dwgc_dwgczb, DwgcOptions.dwgc_jsdw);
            // The dialog is modal and owned by reportView, so SelectedProperties is read only
            // after the user closes it.
            var f = new frmXuanZeDWGC(projectData, 3)
            {
                Owner = reportView
            };
            f.ShowDialog();
            var listxzgc = f.SelectedProperties;

            // Only null counts as no selection; an empty list passes and yields a header plus a
            // single subtotal row whose XHj is 0.
            if (listxzgc == null)
            {
                ShowMessage("请至少选择一项单位工程!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return dataRcjOpen;
            }

            foreach (var gc in listxzgc)
            {
                // Data is deserialized on demand; one failure aborts the whole report, discarding
                // records already gathered from earlier projects.
                if (gc.dwgc_data == null)
                    if (!GcOpenSave.DeserializeDWGC(gc, false, false, true))
                        return dataRcjOpen;
                listrcjJc.AddRange(GcDataInitial.RcjhzListBySl(gc));

                // Any project not marked open has its data disposed and cleared once its records
                // are copied, whether it was loaded here or earlier.
                if (!gc.IsDwgcOpen)
                {
                    gc.dwgc_data.Dispose();
                    gc.dwgc_data = null;
                }
            }

            GcFuctionHelper.ReleaseMemory(false);
            // 汇总人材机
            info.Dwgcmc = dxgc.GetValue(DwgcTName.dwgc_dwgczb,DwgcOptions.dwgc_dwmc);
            dataRcjOpen.GcInfo.Add(info);
            // The group key includes both Dej and Xxj, so one Bh at two prices stays two rows;
            // e.g. Bh "A" at Xxj 10 with Sl 2 in one project and 3 in another merges into Sl 5.
            var queryrcjJc = from items in listrcjJc
                where items.Ialb != "g3" //除去管理费和利润
                group items by new
                {
                    items.Bh,
                    items.Mc,
                    items.Dw,
                    items.Dej,
                    items.Xxj
                } // 分组
                into g
                select new
                {
                    g.Key, // 这是组键--这里是人工、材料、机械标题
                    sl = g.Sum(t => t.Sl)
                };

            foreach (var items in queryrcjJc)
            {
                var node_Rcj = new RcjRecord();
                node_Rcj.Bh = items.Key.Bh;
                node_Rcj.Mc = items.Key.Mc;
                node_Rcj.Dw = items.Key.Dw;
                node_Rcj.Dej = items.Key.Dej;
                node_Rcj.Xxj = items.Key.Xxj;
                node_Rcj.Sl = items.sl;
                // The line amount is quantity times Xxj rounded to 3 places; for the example
                // above, 5 × 10 gives XHj 50.
                node_Rcj.XHj = (items.sl * items.Key.Xxj).Round(3);
                dataRcj.Add(node_Rcj);
            }

            // Rows are ordered by Bh with the default string comparison before the subtotal is
            // appended, so the subtotal always comes last.
            dataRcj = dataRcj.OrderBy(p => p.Bh).ToList();
            dataRcjSum.AddRange(dataRcj);
            // The XHj initializer runs before Add, so the sum covers only item rows, and rows
            // whose Dw is "%" are left out of it; the subtotal row has no Bh or Sl.
            dataRcjSum.Add(new RcjRecord
            {
                Mc = "本工程小计",
                Dw = "元",
                XHj = dataRcjSum.Where(h => h.Dw != "%").Sum(p => p.XHj)
            });

            dataRcjOpen.Data = dataRcjSum.ToList();
            return dataRcjOpen;
        }


        /// <summary>
        /// 生成系统数据报表
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public StiReport ReportZdy_SysData(ZaoJia_Property gc, ReportModel model)
        {
            var mReport = new StiReport();
            // The data is gathered first and then handed to BuildReport, which produces the
            // returned report.
            var rpt = BuildSysDataContainer(gc, model);
            mReport = BuildReport(rpt, model, "", 3);
            return mReport;
        }

        /// <summary>
        /// 获取系统数据
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        private ListAndMeasureReport<object> BuildSysDataContainer(ZaoJia_Property gc, ReportModel model)
        {
            var rpt = new ListAndMeasureReport<object>();
            var info = new RptGcInfo();
            // The project name always comes from the first entry of projectData.gGcList, whatever
            // gc is, so that list must not be empty.
            info.Xmmc = projectData.gGcList[0].Mc;
            // Section-type nodes name themselves; unit projects take the section name from their
            // parent and add their own name; any other type leaves both fields unset.
            if (gc.Lb == (int)CL_GcType.ZJ_DXGC)  info.Dxgcmc = gc.GetValue(PropertyTName.tzgsgc,PropertyOptions.Mc);
            if (gc.Lb == PropertyLbs.Item_dwgc)
            {
                info.Dxgcmc = gc.Parent.GetValue(PropertyTName.tzgsgc,PropertyOptions.Mc);
                info.Dwgcmc = gc.GetValue(DwgcTName.dwgc_dwgczb,DwgcOptions.dwgc_dwmc);
            }
            rpt.GcInfo.Add(info);
            // Only unit projects get the total amount and its Chinese-text form.
            if (gc.Lb == PropertyLbs.Item_dwgc) FillCapitalAmount(gc, info);
            rpt.Data = GetShowSysDataList(gc, model);
            return rpt;
        }

        private void FillCapitalAmount(ZaoJia_Property gc,RptGcInfo info)
        {
            // The Chinese text is built from the default ToString text of Zzj.
            info.Zzj = gc.Zzj;
            info.Zzj_Ucase = info.Zzj.ToString().ConvertToChinese();
        }

        /// <summary>
        /// 报表导出类型设置
        /// </summary>
        /// <param name="intlb"></param>
        /// <returns></returns>
        public List<ReportSys> GetSysDataALl(int intlb)
        {
            // Entries with ReportCode 0 or 1 are headings and are always added; ReportCode 2
            // entries are the selectable exports. intlb 0 adds every export, 1, 2 or 3 add only
            // that group's exports, and any other value yields headings only. The two Excel
            // entries share a ClsName and differ only in Type.
            var lstType = new List<ReportSys>();

            lstType.Add(new ReportSys() {ReportCode = 0, Name = "--------预算文件--------"});
            lstType.Add(new ReportSys() {ReportCode = 1, Name = "概预算表格式"});
            if (intlb == 1 || intlb == 0)
                lstType.Add(new ReportSys()
                {
                    ReportCode = 2,
                    Name = "电子表格",
                    ClsName = "ReportSys_EleDz_YSB",
                    Type = (int) ReportSystype.概算Excel
                });
            lstType.Add(new ReportSys() {ReportCode = 1, Name = "清单计价格式"});
            if (intlb == 2 || intlb == 0)
                lstType.Add(new ReportSys()
                {
                    ReportCode = 2,
                    Name = "电子表格",
                    ClsName = "ReportSys_EleDz_YSB",
                    Type = (int) ReportSystype.招标文件Excel
                });
            lstType.Add(new ReportSys() {ReportCode = 1, Name = "单位工程费用数据"});


            if (intlb == 3 || intlb == 0)
            {
                lstType.Add(new ReportSys()
                {
                    Name = "基本费用数据",
                    ClsName = "ReportSys_jbfsf",
                    ReportCode = 2,
                    Type = (int) ReportSystype.SysCsv
                });
                lstType.Add(new ReportSys()
                {
                    Name = "材料表",
                    ClsName = "ReportSys_clb",
                    ReportCode = 2,
                    Type = (int) ReportSystype.SysCsv
                });
                lstType.Add(new ReportSys()
                {
                    Name = "人材机汇总表",
                    ClsName = "ReportSys_RcjHz",
                    ReportCode = 2,
                    Type = (int) ReportSystype.SysCsv
                });
                lstType.Add(new ReportSys()
                {
                    Name = "单项确认表",
                    ClsName = "ReportSys_dxqrb",
                    ReportCode = 2,
                    Type = (int) ReportSystype.SysCsv
                });
                lstType.Add(new ReportSys()
                {
                    Name = "暂估价",
                    ClsName = "ReportSys_Zgj_Hz",
                    ReportCode = 2,
                    Type = (int) ReportSystype.SysCsv
                });
            }

            return lstType;
        }


        /// <summary>
        /// 获取信息列表
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public List<object> GetShowSysDataList(ZaoJia_Property gc, ReportModel model)
        {
            // Examples: "A_B_ch" gives key "B", "A_Zgj_Hz" gives "Zgj_Hz", and a guid with no
            // underscore is used whole as the key.
            var parts = model.ReportGuid.Split('_');
            var rptName = parts.LastOrDefault();
            // A trailing "_ch" is skipped for the key, and a "Zgj" part keeps its following part.
            if (parts.Length > 1 && (rptName == "ch" || parts[parts.Length - 2] == "Zgj"))
                rptName = rptName == "ch" ? parts[parts.Length - 2] : "Zgj_" + rptName;
            switch (rptName)
            {
                case "file":
                    // For "file", a guid ending in "_ch" lists the items of the first project in
                    // gGcList instead of gc's own items.
                    if (model.ReportGuid.EndsWith("_ch"))
                        return projectData.gGcList[0].Items.ToList<object>();
                    else
                        return gc.Items.ToList<object>();
                case "clb":
                    // These cases read gc.dwgc_data, which this method never loads, so it must
                    // already be present.
                    return gc.dwgc_data.gGchz.gDicZgjcl.ToList<object>();
                case "RcjHz":
                    return gc.dwgc_data.gGchz.gDicJgcl.ToList<object>();
                case "dxqrb":
                    return gc.dwgc_data.gGchz.gCetzb.ToList<object>();
                case "Zgj_Hz":
                    return gc.dwgc_data.gGchz.gDicDwhz.ToList<object>();
                case "Zgj_Mx":
                    return gc.dwgc_data.gGchz.gDicRcjHz.ToList<object>();
                case "jbfsf":
                    return gc.dwgc_data.gGchz.gDicJpcl.ToList<object>();
            }

            // Keys the switch did not match are compared, in order, with strings looked up from
            // the string table; the first three of these filter their rows, and the rest return
            // whole collections.
            if (rptName == StringTable.StringLookup.GetString(151768))
                return gc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1).ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151788))
                return gc.dwgc_data.gZhys.gDicZjCsxm.Where(h => h.Fbcch != -1).ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151808))
                return gc.dwgc_data.gQtxm.gDicQtxm.Where(PredicateCache.Instance.HasCch).ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151828))
                return gc.dwgc_data.gQtxm.gDicZlje.ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151848))
                return gc.dwgc_data.gQtxm.gDicZygczg.ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151872))
                return gc.dwgc_data.gQtxm.gDicJrg.ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151890))
                return gc.dwgc_data.gQtxm.gDicZcbfwf.ToList<object>();
            if (rptName == StringTable.StringLookup.GetString(151914))
                return gc.dwgc_data.gQtxm.gDicSpxcqz.ToList<object>();

            // With no match the result is null, which BuildSysDataContainer stores as the report
            // data.
            return null;
        }


        /// <summary>
        /// 等待
        /// </summary>
        private void WaitForReport()
        {
            // Blocks through ReportHelper.WaitOneThread.
            ReportHelper.WaitOneThread();
        }

        /// <summary>
        /// 弹出提示框
        /// </summary>
        /// <param name="messageBoxText">提示内容</param>
        /// <param name="caption">标题内容</param>
        /// <param name="button">按钮选择</param>
        /// <param name="icon">图标显示</param>
        /// <param name="defaultResult">默认选择</param>
        /// <returns></returns>
        private MessageBoxResult ShowMessage(string messageBoxText, string caption, MessageBoxButton button,
            MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            // All arguments pass straight to ReportHelper.ExpMsgShow; defaultResult is None unless
            // the caller gives one.
            return ReportHelper.ExpMsgShow(messageBoxText, caption, button, icon, defaultResult);
        }
        #endregion
    }
}
