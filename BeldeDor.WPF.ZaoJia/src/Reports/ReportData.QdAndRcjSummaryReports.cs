/*
 * Builds the row data for several cost report tables from the current unit project's property
 * data. Each method returns a ListAndMeasureReport whose GcInfo holds one header entry and whose
 * Data holds the rows. Every builder takes the unit project name from the property and the project
 * name from the first entry of projectData.gGcList. The list-based builders read CostItem3 entries
 * from gZhys.gDicFbfx, and the resource builders read RcjRecord entries from gGchz.gDicRcjHz.
 * Where a method checks ZeroAmounts, it clears money fields after the rows are built, leaving
 * codes, names, units and quantities for a blank form. None of these methods reads the templet
 * parameter.
 */
using C1.WPF.FlexGrid;
using DataAccess;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Components.Table;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : IReportBuilder<StiReport>
    {
        /// <summary>
        /// 单位工程清单单价汇总表
        /// </summary>
        /// <param name="property"></param>
        /// <param name="templet"></param>
        /// <returns></returns>
        private ListAndMeasureReport<GclQddj> BuildQdReport2(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<GclQddj> reportBase = new ListAndMeasureReport<GclQddj>();

            RptGcInfo gc = new RptGcInfo();
            gc.Dwgcmc = property.GetValue("WorkName", "工程名称");
            // gGcList[0] needs at least one entry; an empty list throws here, and every builder
            // below does the same.
            gc.Xmmc = projectData.gGcList[0].Mc;
            reportBase.GcInfo.Add(gc);

            List<CostItem3> gczhys = new List<CostItem3>();
            // Collects the descendants of the gDicFbfx entry named 人工费. If no entry has that name,
            // a message is shown and the report is still returned, with no rows.
            var fbfxItem = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Mc == "人工费");
            if (fbfxItem != null)
            {
                CollectAllDescendants(fbfxItem, gczhys);
            }
            else
            {
                ShowMessage("系统清单存在错误，请关闭系统，重新初始化软件！", "提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
            }
            List<GclQddj> qddjs = new List<GclQddj>();
            // Entries whose Xh equals xcom._0 are dropped before any numbering happens.
            var vItems = gczhys.Where(x => x.Xh != xcom._0).ToList();
            int i = 1;
            foreach (var item in vItems)
            {
                // Entries with IsTxy set add no rows and do not advance the parent number i.
                if (item.IsTxy == true)
                {

                }
                else
                {

                    GclQddj qddj = new GclQddj();
                    qddj.Xh = i.ToString();

                    qddj.Bm = GcFuctionHelper.GetZhysParentBh(item);
                    qddj.Mc = item.Mc;
                    // Each per-unit figure divides a total by Sjgcl, using 1 when Sjgcl is zero to
                    // avoid dividing by zero. For example, Rgf 500 with Sjgcl 10 gives Rgje 50,
                    // while Sjgcl 0 leaves 500.
                    qddj.Rggr = item.Zgr / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    // Rgdj comes from the QdRcj row whose Xxm is 合计; if there is no such row it
                    // keeps its default.
                    var rcj = item.QdRcj.FirstOrDefault(x => x.Xxm == "合计");
                    if (rcj != null)
                    {
                        qddj.Rgdj = rcj.Xxj;
                    }
                    qddj.Rgje = item.Rgf / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Clje = item.Clf / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Jxsyf = item.Jxf / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Qt = item.Qtgc / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    // Glf merges two per-unit shares: Glf 300 and Gf 100 with Sjgcl 4 give 100.
                    qddj.Glf = item.Glf / (item.Sjgcl == 0 ? 1 : item.Sjgcl) + item.Gf / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Sj = item.Sj / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Lr = item.Lr / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Fcf = item.Fcf / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Zcf = item.Zcf / (item.Sjgcl == 0 ? 1 : item.Sjgcl);
                    qddj.Zhdj = item.Zhdj;
                    i++;
                    // num numbers child rows (1), (2) and so on, and it keeps counting across all
                    // four category loops below instead of restarting for each category.
                    int num = 1;
                    // The XHj of each IsZcj row is added undivided to the per-unit Fcf. For
                    // example, a per-unit value of 20 plus an XHj of 35 gives 55.
                    foreach (CostQdRcjItem item2 in item.QdRcj.Where(x => x.IsZcj == true))
                    {
                        qddj.Fcf += item2.XHj;
                    }
                    // The parent row is added before its children, so each parent is followed
                    // directly by its breakdown. A QdRcj row that matches more than one of the
                    // four filters below produces one child row per match.
                    qddjs.Add(qddj);
                    foreach (CostQdRcjItem item2 in item.QdRcj.Where(x => x.IsRgf == true))
                    {

                        // Labour child rows fill only Rggr, Rgdj and Rgje, taken from the
                        // resource's quantity, price and total.
                        GclQddj qddj2 = new GclQddj();
                        qddj2.Xh = "(" + num.ToString() + ")";
                        qddj2.Bm = item2.Bh;
                        qddj2.Mc = item2.Mc;
                        qddj2.Rggr = item2.Sl;
                        qddj2.Rgdj = item2.Xxj;
                        qddj2.Rgje = item2.XHj;




                        qddjs.Add(qddj2);
                        num++;
                    }
                    foreach (CostQdRcjItem item2 in item.QdRcj.Where(x => x.IsClf == true))
                    {

                        // Material child rows put the total XHj in both Zcf and Clje, alongside
                        // the quantity, unit and price.
                        GclQddj qddj2 = new GclQddj();
                        qddj2.Xh = "(" + num.ToString() + ")";
                        qddj2.Bm = item2.Bh;
                        qddj2.Mc = item2.Mc;
                        qddj2.Zchl = item2.Sl;
                        qddj2.Zcdw = item2.Dw;
                        qddj2.Zcdj = item2.Xxj;
                        qddj2.Zcf = item2.XHj;

                        qddj2.Clje = item2.XHj;

                        qddjs.Add(qddj2);
                        num++;
                    }
                    foreach (CostQdRcjItem item2 in item.QdRcj.Where(x => x.IsZcj == true))
                    {
                        // IsZcj rows also appear as children, with their XHj in Fcf and Clje; the
                        // same amounts were already added to the parent's Fcf above.
                        GclQddj qddj2 = new GclQddj();
                        qddj2.Xh = "(" + num.ToString() + ")";
                        qddj2.Bm = item2.Bh;
                        qddj2.Mc = item2.Mc;
                        qddj2.Fcf = item2.XHj;
                        qddj2.Clje = item2.XHj;
                        qddjs.Add(qddj2);
                        num++;
                    }
                    // Rows whose Xxm contains 安装费用 put their total in the Jxsyf column only.
                    foreach (CostQdRcjItem item2 in item.QdRcj.Where(x => x.Xxm.Contains("安装费用")))
                    {
                        GclQddj qddj2 = new GclQddj();
                        qddj2.Xh = "(" + num.ToString() + ")";
                        qddj2.Bm = item2.Bh;
                        qddj2.Mc = item2.Mc;
                        qddj2.Jxsyf = item2.XHj;

                        qddjs.Add(qddj2);
                        num++;
                    }


                }
            }

            // Blanking walks every row, parents and children alike. It keeps Rggr, Zchl, Zcdw,
            // codes and names.
            if (ZeroAmounts == true)
            {
                foreach (GclQddj item in qddjs)
                {
                    item.Rgdj = 0;
                    item.Rgje = 0;
                    item.Clje = 0;
                    item.Jxsyf = 0;
                    item.Qt = 0;
                    item.Glf = 0;
                    item.Sj = 0;
                    item.Lr = 0;
                    item.Fcf = 0;
                    item.Zcf = 0;
                    item.Zhdj = 0;
                    item.Zcdj = 0;
                }
            }
            reportBase.Data = qddjs;
            return reportBase;
        }
        private ListAndMeasureReport<GclQddj> BuildZhysListReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<GclQddj> reportBase = new ListAndMeasureReport<GclQddj>();

            RptGcInfo gc = new RptGcInfo();
            gc.Dwgcmc = property.GetValue("WorkName", "工程名称");
            gc.Xmmc = projectData.gGcList[0].Mc;
            reportBase.GcInfo.Add(gc);


            List<CostItem3> gczhys = new List<CostItem3>();
            // This list covers the descendants of the 分部分项 entry; if that entry is missing, the
            // message is shown and the report has no rows.
            var fbfxItem = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(x => x.Mc == "分部分项");
            if (fbfxItem != null)
            {
                CollectAllDescendants(fbfxItem, gczhys);
            }
            else
            {
                ShowMessage("系统清单存在错误，请关闭系统，重新初始化软件！", "提示", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
            }
            List<GclQddj> qddjs = new List<GclQddj>();
            int i = 1;
            // Unlike BuildQdReport2, every collected entry becomes exactly one row here, with no
            // filtering and no child rows.
            foreach (var item in gczhys)
            {
                GclQddj qddj = new GclQddj();
                qddj.Xm = i.ToString();
                // Entries for which IsLittleQd(false) is true take their code from
                // GcFuctionHelper.GetZhysParentBh instead of their own Bh.
                if (item.IsLittleQd(false) == true)
                {
                    qddj.Xmh = GcFuctionHelper.GetZhysParentBh(item);
                }
                else
                {
                    qddj.Xmh = item.Bh;
                }

                qddj.Mc = item.Mc;
                qddj.Dw = item.Dw;
                qddj.Sl = item.Yssl;
                qddj.Dj = item.Zhdj;
                qddj.Hj = item.Zhhj;
                qddjs.Add(qddj);
                i++;
            }
            // Only Dj and Hj are cleared, so the quantity Sl still prints.
            if (ZeroAmounts == true)
            {
                foreach (GclQddj item in qddjs)
                {
                    item.Dj = 0;
                    item.Hj = 0;
                }
            }
            reportBase.Data = qddjs;
            return reportBase;
        }

        /// <summary>
        /// 单位工程概况表
        /// </summary>
        /// <param name="property"></param>
        /// <param name="templet"></param>
        /// <returns></returns>
        private ListAndMeasureReport<GclQddj> BuildCostSummaryReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<GclQddj> reportBase = new ListAndMeasureReport<GclQddj>();

            RptGcInfo gc = new RptGcInfo();
            gc.Dwgcmc = property.GetValue("WorkName", "工程名称");
            gc.Xmmc = projectData.gGcList[0].Mc;
            reportBase.GcInfo.Add(gc);


            List<GclQddj> qddjs = new List<GclQddj>();
            // Only entries with Fbcch equal to 0 are taken, one row each, read straight from the
            // flat list without walking descendants.
            List<CostItem3> gczhys = property.dwgc_data.gZhys.gDicFbfx.Where(x => x.Fbcch == 0).ToList();
            int i = 1;
            foreach (var item in gczhys)
            {
                GclQddj qddj = new GclQddj();
                qddj.Xh = i.ToString();
                qddj.Bm = item.Bh;
                qddj.Fxgcsm = item.Mc;
                qddj.Dw = item.Dw;
                qddj.Rg = item.Rgf;
                qddj.Jx = item.Jxf;
                qddj.Cl = item.Clf;

                // Rgf 100, Jxf 50 and Clf 250 give Rcjhj 400.
                qddj.Rcjhj = item.Rgf + item.Jxf + item.Clf;
                qddj.Zjf = item.Zjf;
                // Zhf sums the five charges that are not part of Zjf: Qtgc, Glf, Gf, Lr and Sj.
                qddj.Zhf = item.Qtgc + item.Glf + item.Gf + item.Lr + item.Sj;
                // Zhfl is Zhf over Zjf rounded to three places; for example, Zhf 120 and Zjf 400
                // give 0.3. When Zjf is zero the division is skipped and Zhfl keeps its default.
                if (qddj.Zjf != 0)
                    qddj.Zhfl = MathExtension.Round(qddj.Zhf / qddj.Zjf, 3);
                qddj.Fxdj = item.Zhdj;
                qddj.Sm = item.QdGznr;
                qddjs.Add(qddj);
                i++;
            }
            // Blanking keeps Bm, Fxgcsm, Dw and Sm.
            if (ZeroAmounts == true)
            {
                foreach (GclQddj item in qddjs)
                {
                    item.Rg = 00;
                    item.Jx = 0;
                    item.Cl = 0;
                    item.Rcjhj = 0;
                    item.Zjf = 0;
                    item.Zhf = 0;
                    item.Zhfl = 0;
                    item.Fxdj = 0;
                }
            }
            reportBase.Data = qddjs;
            return reportBase;
        }



        /// <summary>
        /// 单项工程经济指标汇总表
        /// </summary>
        /// <param name="property"></param>
        /// <param name="templet"></param>
        /// <returns></returns>
        private ListAndMeasureReport<CostItem3> BuildZhysFatherReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<CostItem3> reportBase = new ListAndMeasureReport<CostItem3>();
            RptGcInfo gc = new RptGcInfo();
            gc.Dwgcmc = property.GetValue("WorkName", "工程名称");
            gc.Xmmc = projectData.gGcList[0].Mc;
            reportBase.GcInfo.Add(gc);
            // Entries are chosen by a Bh starting with 3. The report data is this same list of
            // source objects, so the Xh written below changes the project's own entries.
            List<CostItem3> gczhys = property.dwgc_data.gZhys.gDicFbfx.Where(x => x.Bh.StartsWith("3.")).ToList();
            foreach (var item in gczhys)
            {
                // Entries with Fbcch 2 label themselves with their own Bh; every other entry takes
                // the Bh of the entry returned by GetFatherBh.
                if (item.Fbcch == 2)
                    item.Xh = item.Bh;
                else
                {
                    var fatheritem = GetFatherBh(item);
                    item.Xh = fatheritem.Bh;
                }
            }
            // No ZeroAmounts blanking is applied to this report.
            reportBase.Data = gczhys;
            return reportBase;
        }

        /// <summary>
        /// 人材机汇总表
        /// </summary>
        /// <returns></returns>
        private ListAndMeasureReport<RcjRecord> BuildRcjHzReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<RcjRecord> reportBase = new ListAndMeasureReport<RcjRecord>();

            RptGcInfo gc = new RptGcInfo();
            gc.Dwgcmc = property.GetValue("WorkName", "工程名称");
            gc.Xmmc = projectData.gGcList[0].Mc;
            reportBase.GcInfo.Add(gc);

            List<RcjRecord> gcyhzs2 = property.dwgc_data.gGchz.gDicRcjHz;
            List<RcjRecord> gcyhzs = new List<RcjRecord>();
            int i = 1;
            // Each kept record is copied into a new RcjRecord, so the blanking below leaves
            // gDicRcjHz unchanged.
            foreach (var item in gcyhzs2)
            {
                // Records with RcjLb 3 and a nonzero RcjLbMx are skipped and take no sequence
                // number.
                if (item.RcjLb == 3 && item.RcjLbMx != 0)
                    continue;

                RcjRecord gcc = new RcjRecord();
                gcc.Bh = item.Bh;
                gcc.Mc = item.Mc;
                gcc.Dw = item.Dw;
                gcc.Dej = item.Dej;
                gcc.Sl = item.Sl;
                gcc.Xxj = item.Xxj;
                gcc.DeHj = item.DeHj;
                gcc.XHj = item.XHj;
                // The unit difference is market unit price minus quota unit price. Example: Xxj 150
                // and Dej 120 give 30. It is worked out before blanking and is not cleared in
                // blank-form mode.
                gcc.Dwjc = item.Xxj - item.Dej;
                gcc.Bz = item.Bz;
            
                // Sjxh counts only kept rows. If the second of three records is skipped, the other
                // two get 1 and 2.
                gcc.Sjxh = i;
                gcyhzs.Add(gcc);
                i++;
            }

            // Blanking clears prices and totals but keeps the quantity Sl.
            if (ZeroAmounts == true)
            {
                foreach (RcjRecord item in gcyhzs)
                {
                    item.Dej = 0;
                    item.Xxj = 0;
                    item.DeHj = 0;
                    item.XHj = 0;
                }
            }
            reportBase.Data = gcyhzs;

            return reportBase;
        }
        private ListAndMeasureReport<RcjRecord> BuildRcjHzListReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<RcjRecord> reportBase = new ListAndMeasureReport<RcjRecord>();

            RptGcInfo gc = new RptGcInfo();
            gc.Dwgcmc = property.GetValue("WorkName", "工程名称");
            gc.Xmmc = projectData.gGcList[0].Mc;
            reportBase.GcInfo.Add(gc);

            List<RcjRecord> gcyhzs2 = property.dwgc_data.gGchz.gDicRcjHz;
            List<RcjRecord> gcyhzs = new List<RcjRecord>();
            int i = 1;

            // Only records with RcjLbMx equal to 11 are listed, and their Bh column is replaced by
            // a running number starting at 1.
            foreach (var item in gcyhzs2.Where(x => x.RcjLbMx == 11))
            {
                RcjRecord gcc = new RcjRecord();
                gcc.Bh = i.ToString();
                gcc.Mc = item.Mc;
                gcc.Dw = item.Dw;
                gcc.Gg = item.Gg;
                gcc.Sl = item.Sl;
                gcc.Xxj = item.Xxj;
                gcyhzs.Add(gcc);
                i++;
            }
            // This list has no ZeroAmounts blanking, so Xxj always prints.
            reportBase.Data = gcyhzs;

            return reportBase;
        }
    }
}
