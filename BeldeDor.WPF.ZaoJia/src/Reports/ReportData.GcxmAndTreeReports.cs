/*
 * Builds the data sources for several cost-sheet reports of one unit project. It also builds the
 * catalogue of report templates. Each builder fills a ListAndMeasureReport with one RptGcInfo
 * header row and a list of rows. The rows come from the cost items in
 * xmb.dwgc_data.gZhys.gDicFbfx, picked by their Fbcch level. The builders share the projectData
 * list, whose first entry gives the project name, so that list must not be empty. They also share
 * the ZeroAmounts flag and the helpers CollectAllDescendants and GetFentanQd. GetReportTree
 * flattens REPORTS.XML into a two-level list, and BuildTreeEntryReport turns that list into
 * printable rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Stimulsoft.Report;
using System.IO;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Data;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.Report;


namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : DataAccess.IReportBuilder<StiReport>
    {
        /// <summary>
        /// Makes one unit-price row per cost item whose Fbcch is 0. Money columns are per unit of
        /// quantity, except Hj and Zhdj, which are copied as they are.
        /// </summary>
        private ListAndMeasureReport<GclQddj> BuildQdReport3(ZaoJia_Property xmb, string sgdName)
        {
            ListAndMeasureReport<GclQddj> qdandcsxm = new ListAndMeasureReport<GclQddj>();
            RptGcInfo rptGcInfo = new RptGcInfo();
            rptGcInfo.Dwgcmc = xmb.GetValue("DWGCMC");
            rptGcInfo.Xmmc = projectData.gGcList[0].Mc;
            qdandcsxm.GcInfo.Add(rptGcInfo);

            List<CostItem3> hgList = new List<CostItem3>();

            // Only the first item with Fbcch 1 is expanded, so items under any later Fbcch-1 item
            // do not count as members of hgList.
            CostItem3 dxgc = xmb.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => (a.Fbcch == 1));
            if (dxgc != null)
            {
                CollectAllDescendants(dxgc, hgList);
            }

            List<GclQddj> listQd = new List<GclQddj>();

            List<CostItem3> zhuanYeList = xmb.dwgc_data.gZhys.gDicFbfx.Where(a => (a.Fbcch == 0)).ToList();
            int xh = 1;
            // Flattens the Items of every Ftmx entry with Mb 1 into one sequence. Row items are
            // matched to it by FtXh against the cost item's Fbcxh.
            var zfList = xmb.dwgc_data.gZhys.gDicFtmx.Where(r => r.Mb == 1).SelectMany(a => a.Items, (a, b) => b);
            foreach (var item in zhuanYeList)
            {
                GclQddj gq = new GclQddj();

                gq.Bh = item.Bh;
                // Items found under the first Fbcch-1 item show their parent's code from
                // GetZhysParentBh instead of their own Bh.
                if (hgList.Contains(item)) gq.Bh = item.GetZhysParentBh();

                var fa = zfList.FirstOrDefault(a => (a.FtXh == item.Fbcxh));
                if (fa != null)
                {
                    gq.Txf = fa.FtJe;
                }
                gq.Mc = item.Mc;
                gq.Dw = item.Dw;
                gq.Gcl = item.Yssl;
                // A zero quantity divides by 1, so the total is shown unchanged as the unit value.
                // For example, Rgf 120 with Yssl 0 gives 120, and with Yssl 4 it gives 30.
                gq.Rgf = item.Rgf / (item.Yssl == 0 ? 1 : item.Yssl);
                gq.Clf = item.Clf / (item.Yssl == 0 ? 1 : item.Yssl);
                gq.Jxf = item.Jxf / (item.Yssl == 0 ? 1 : item.Yssl);
                gq.Gljhj = item.Zjf / (item.Yssl == 0 ? 1 : item.Yssl);

                // 把取费填充到单价上 
                if (gq.Gljhj == 0) gq.Gljhj = item.Zhdj;

                // Adds other work, management fee, fees, profit and tax into one per-unit
                // surcharge, using the same zero-quantity guard.
                gq.Zhf = 
                    (item.Qtgc+item.Glf +item.Gf + item.Lr + item.Sj) / 
                    (item.Yssl == 0 ? 1 : item.Yssl);
                // Gives the surcharge as a percentage of the per-unit direct cost, to three
                // decimals. For example, Zjf 200 and Yssl 4 give Gljhj 50, and fees of 60 give Zhf
                // 15 and Zhffl 30. When Zjf is 0 the rate stays at its default.
                if (item.Zjf != 0) gq.Zhffl = MathExtension.Round(gq.Zhf / gq.Gljhj * 100, 3);
                gq.Txf = item.Txf / (item.Yssl == 0 ? 1 : item.Yssl);
                gq.Hj = item.Zhhj;
                gq.Zhdj = item.Zhdj;
                listQd.Add(gq);
                xh++;
            }
            // Clears every money column but keeps Bh, Mc, Dw and Gcl, so the rows still print with
            // quantities only.
            if (ZeroAmounts)
            {
                foreach (var item in listQd)
                {
                    item.Rgf = 0;
                    item.Clf = 0;
                    item.Jxf = 0;
                    item.Gljhj = 0;
                    item.Gljhj = 0;
                    item.Zhf = 0;
                    item.Zhffl = 0;
                    item.Txf = 0;
                    item.Hj = 0;
                    item.Zhdj = 0;
                }
            }

            qdandcsxm.Data = listQd;
            return qdandcsxm;
        }

        /// <summary>
        /// Lists every item under the first Fbcch-1 item, minus those returned by GetFentanQd, with
        /// name, unit, unit price and quantity.
        /// </summary>
        private ListAndMeasureReport<Gcxmdjgcfx> BuildGcxmReport(ZaoJia_Property xmb, string sgdName)
        {
            ListAndMeasureReport<Gcxmdjgcfx> qdandcsxm = new ListAndMeasureReport<Gcxmdjgcfx>();
            RptGcInfo rptGcInfo = new RptGcInfo();
            rptGcInfo.Dwgcmc = xmb.GetValue("DWGCMC");
            rptGcInfo.Xmmc = projectData.gGcList[0].Mc;
            qdandcsxm.GcInfo.Add(rptGcInfo);

            List<CostItem3> hgList = new List<CostItem3>();

            CostItem3 dxgc = xmb.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => (a.Fbcch == 1));
            if (dxgc != null)
            {
                CollectAllDescendants(dxgc, hgList);
            }else{
                // With no Fbcch-1 item, the user is told and the report still returns, with its
                // header and an empty list.
                ShowMessage("注意：没有发现单项", "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
            }

            List<Gcxmdjgcfx> listQd = new List<Gcxmdjgcfx>();
            List<CostItem3> licaiedQdlist = GetFentanQd(hgList);
            // Except yields distinct items in first-seen order, so duplicates in hgList also drop
            // out, but only when some items are excluded.
            if (licaiedQdlist.Any()) hgList = hgList.Except(licaiedQdlist).ToList();
            foreach (var item in hgList)
            {
                var gsQd = new Gcxmdjgcfx();

                gsQd.Mc = item.Mc;
                gsQd.Dw = item.Dw;
                gsQd.Zhdj = item.Zhdj;
                gsQd.Yssl = item.Yssl;
                // Items of level 0 put their code in the Debh column and all other levels put it
                // in Bh, so each row fills only one of the two.
                if (item.Fbcch == 0) gsQd.Debh = item.Bh; else gsQd.Bh = item.Bh;

                listQd.Add(gsQd);
            }
            // Only Zhdj is a money column here, so only it is cleared.
            if (ZeroAmounts)
            {
                foreach (var item in listQd)
                {
                    item.Zhdj = 0;
                }
            }

            qdandcsxm.Data = listQd;
            return qdandcsxm;
        }

        /// <summary>
        /// Makes one row per Fbcch-3 cost item not returned by GetFentanQd, with its fee id,
        /// quantity and remark.
        /// </summary>
        private ListAndMeasureReport<Gcxmdjgcfx> BuildChildItemReport(ZaoJia_Property xmb, string sgdName)
        {
            ListAndMeasureReport<Gcxmdjgcfx> qdandcsxm = new ListAndMeasureReport<Gcxmdjgcfx>();
            RptGcInfo rptGcInfo = new RptGcInfo();
            rptGcInfo.Dwgcmc = xmb.GetValue("DWGCMC");
            rptGcInfo.Xmmc = projectData.gGcList[0].Mc;
            qdandcsxm.GcInfo.Add(rptGcInfo);

            List<BeldeDor.WPF.ZaoJia.Models.Report.Gcxmdjgcfx> hgList = new List<BeldeDor.WPF.ZaoJia.Models.Report.Gcxmdjgcfx>();
            List<CostItem3> qdlist = xmb.dwgc_data.gZhys.gDicFbfx.Where(a => (a.Fbcch == 3)).ToList();
            List<CostItem3> licaiedQdlist = GetFentanQd(qdlist);
            if (licaiedQdlist.Any()) qdlist = qdlist.Except(licaiedQdlist).ToList();
            foreach (CostItem3 item in qdlist)
            {
                BeldeDor.WPF.ZaoJia.Models.Report.Gcxmdjgcfx gsQd = new BeldeDor.WPF.ZaoJia.Models.Report.Gcxmdjgcfx();
                gsQd.Mc = item.Mc;
                gsQd.Dw = item.Dw;
                gsQd.Flh = item.Qfid;
                gsQd.Gcl = item.Yssl;
                gsQd.Bz = item.Bz;

                // Places the item's code in the column that matches its level: 0 goes to Xm, 1 or
                // 2 to Xiang, and 3 to Mu. Failing those, Jie is used when the item has a level-0
                // child.
                if (item.Fbcch == 0)
                    gsQd.Xm = item.Bh;
                else if (item.Fbcch == 1 || item.Fbcch == 2)
                    gsQd.Xiang = item.Bh;
                else if (item.Fbcch == 3)
                    gsQd.Mu = item.Bh;
                else if (item.Children.Where(a=>a.Fbcch == 0).Any())
                    gsQd.Jie = item.Bh;

                hgList.Add(gsQd);
            }
            qdandcsxm.Data = hgList;
            return qdandcsxm;
        }

        /// <summary>
        /// Lists the same items as BuildGcxmReport, numbered from 1 and with a calculation text per
        /// row.
        /// </summary>
        private ListAndMeasureReport<Gcxmdjgcfx> BuildIndexedItemReport(ZaoJia_Property xmb, string sgdName)
        {
            ListAndMeasureReport<Gcxmdjgcfx> qdandcsxm = new ListAndMeasureReport<Gcxmdjgcfx>();
            RptGcInfo rptGcInfo = new RptGcInfo();
            rptGcInfo.Dwgcmc = xmb.GetValue("DWGCMC");
            rptGcInfo.Xmmc = projectData.gGcList[0].Mc;
            qdandcsxm.GcInfo.Add(rptGcInfo);

            List<CostItem3> hgList = new List<CostItem3>();

            CostItem3 dxgc = xmb.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => (a.Fbcch == 1));
            if (dxgc != null)
            {
                CollectAllDescendants(dxgc, hgList);
            }
            else
            {
                ShowMessage("注意：没有发现单项", "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
            }

            List<Gcxmdjgcfx> listQd = new List<Gcxmdjgcfx>();
            // Numbering starts after the exclusion, so Xh runs 1, 2, 3 with no gaps for removed
            // items.
            int xh = 1;
            List<CostItem3> licaiedQdlist = GetFentanQd(hgList);
            if (licaiedQdlist.Any()) hgList = hgList.Except(licaiedQdlist).ToList();
            foreach (var item in hgList)
            {
                var gsQd = new Gcxmdjgcfx();
                gsQd.Mc = item.Mc;
                // Items for which IsLittleQd(false) is true take their parent's code, so they
                // print under that code.
                gsQd.Debh = item.IsLittleQd(false) ? item.GetZhysParentBh() : item.Bh;
                gsQd.Sl = item.Yssl;
                gsQd.Dw = item.Dw;
                gsQd.Xh = xh.ToString();
                gsQd.Jss = item.Jsgs;
                // Level-0 rows show their quantity as text instead of the formula from Jsgs.
                if (item.Fbcch == 0) gsQd.Jss = item.Yssl.ToString();
                listQd.Add(gsQd);
                xh++;
            }

            qdandcsxm.Data = listQd;
            return qdandcsxm;
        }

        /// <summary>
        /// Walks up the Parent chain and returns the nearest ancestor whose Fbcch is 2. Such an
        /// ancestor must exist, or the walk reaches a null Parent and reading its Fbcch throws.
        /// </summary>
        public CostItem3 GetFatherBh(CostItem3 zaoJia_GC_Zhys)
        {
            if (zaoJia_GC_Zhys.Parent.Fbcch == 2) return zaoJia_GC_Zhys.Parent;
            else return GetFatherBh(zaoJia_GC_Zhys.Parent);
        }

        /// <summary>
        /// Turns the report catalogue into numbered rows. Entries whose name, or whose parent's
        /// name, contains either of the two marker words are left out.
        /// </summary>
        private ListAndMeasureReport<CostItem3> BuildTreeEntryReport(ZaoJia_Property xmb, string sgdName)
        {
            var result = new ListAndMeasureReport<CostItem3>();
            RptGcInfo rptGcInfo = new RptGcInfo();
            rptGcInfo.Dwgcmc = xmb.GetValue("DWGCMC");
            rptGcInfo.Xmmc = projectData.gGcList[0].Mc;
            result.GcInfo.Add(rptGcInfo);

            var tempList = new List<CostItem3>();
            ObservableCollection<ReportModel> reportTree = GetReportTree();
            var i = 1;
            foreach (var report in reportTree)
            {
                var qd = new CostItem3();
                if (report.ReportName.Contains("审查") || report.ReportName.Contains("预结算"))
                    continue;
                else
                {
                    if (report.ParentName != null && (report.ParentName.Contains("审查") || report.ParentName.Contains("预结算")))
                        continue;
                    // Xh counts only the entries that are kept, so it starts at 1 and has no gaps.
                    qd.Xh = i.ToString();
                    if (report.ReportName.Contains("——"))
                    {
                        // Names containing a double dash are split on the closing bracket. For
                        // "【3】——X" this gives "【3" and "——X": Bh becomes " 3", with the opening
                        // bracket turned into a space, and Mc becomes "——X".
                        string[] vs = report.ReportName.Split('】');
                        // When the split does not give exactly two parts, Bh and Mc stay unset,
                        // but the row is still added and numbered.
                        if (vs.Length == 2)
                        {
                            qd.Bh = vs[0].Replace('【', ' ');
                            qd.Mc = vs[1];
                        }
                    }
                    else
                    {
                        qd.Mc = report.ReportName;
                    }

                    tempList.Add(qd);
                    i++;
                }
            }
            result.Data = tempList;
            return result;
        }

        /// <summary>
        /// Passes the project's property items through as they are, with only the single-item
        /// project name taken from TZB_DXGCMC as the header.
        /// </summary>
        private ListAndMeasureReport<BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property> BuildPropertyReport2(ZaoJia_Property xmb, string sgdName)
        {
            ListAndMeasureReport<BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property> qdandcsxm = new ListAndMeasureReport<BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property>();
            RptGcInfo rptGcInfo = new RptGcInfo();
            rptGcInfo.Dxgcmc = xmb.GetValue("TZB_DXGCMC");
            qdandcsxm.GcInfo.Add(rptGcInfo);
            qdandcsxm.Data = xmb.Items;
            return qdandcsxm;
        }

        /// <summary>
        /// 填充工程报告列表
        /// </summary>
        public ObservableCollection<ReportModel> GetReportTree()
        {
            ObservableCollection<ReportModel> reportTree = new ObservableCollection<ReportModel>();
            var path = Path.Combine(DirHelper.DataDir, "REPORTS.XML");
            ReportXmlHelper reportXml = new ReportXmlHelper(path);
            // Reads the ReportTree node of REPORTS.XML in the data folder into one ReportBt per
            // group, each holding its list of reports.
            List<ReportBt> reportBt = reportXml.XmlToList<ReportBt>(reportXml.doc.SelectSingleNode("//ReportTree"));
            // IDs are unique and follow output order. A group takes the current value and each of
            // its reports takes the next one. For example, group A with two reports gets 0, 1 and
            // 2, and the next group starts at 3.
            int ReportId = 0;
            foreach (var item in reportBt)
            {
                ReportModel reportModel;
                reportModel = new ReportModel()
                {
                    ReportID = ReportId,
                    ReportLevel = 0,
                    IsChecked = item.IsChecked,
                    ReportName = item.Name,
                    Note = item.ReportKind
                };
                reportTree.Add(reportModel);
                // Group rows are level 0 and report rows level 1. Each report row follows its
                // group directly and carries the group name as ParentName and the group's kind as
                // Note.
                foreach (var reportItem in item.Report)
                {
                    ReportId++;
                    var reportModelItem = new ReportModel();
                    reportModelItem.ReportID = ReportId;
                    reportModelItem.IsChecked = reportItem.IsChecked;
                    reportModelItem.ReportLevel = 1;
                    reportModelItem.ParentName = item.Name;
                    reportModelItem.ReportName = reportItem.Name;
                    reportModelItem.FormName = reportItem.FormName;
                    reportModelItem.Type = reportItem.Type;
                    reportModelItem.ReportPath = reportItem.Path;
                    reportModelItem.IsComplex = reportItem.IsComplex;
                    reportModelItem.Note = item.ReportKind;
                    reportModelItem.ReportGuid = reportItem.ReportGuid;
                    reportModelItem.Fonts = reportItem.Fonts;
                    reportModelItem.ReportSet = reportItem.ReportSet;
                    reportTree.Add(reportModelItem);
                }
                ReportId++;
            }
            return reportTree;
        }
    }
}
