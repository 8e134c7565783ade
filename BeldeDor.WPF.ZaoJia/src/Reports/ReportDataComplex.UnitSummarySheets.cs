/*
 * Builds the summary sheets that set unit projects side by side, one sheet for each group of at
 * most eight projects. The unit projects picked by IsLbThreeOther are split by SplitIntoGroups.
 * For each project in a group, its data is loaded if absent. FillSummaryColumn then fills
 * QbdgclqdXx2 from the children of the node matching IsXmlbMatchB, and QbdgclqdXx1 from the nodes
 * matching HasXmlb. Each row's Hj becomes the sum of its eight columns, and zeroAmounts clears all
 * amounts at the end.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using StringTable;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Reports
{
   public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        /// <summary>
        /// 各单位工程的汇总表，每组最多8个单位工程，每组一张表。
        /// </summary>
        /// <param name="GcInfo"></param>
        /// <param name="gcInfo"></param>
        /// <param name="model"></param>
        /// <returns>单位工程数据打不开时返回null。</returns>
        List<ReportSheet> BuildSummarySheets(ZaoJia_Property GcInfo, RptGcInfo gcInfo, ReportModel model)
        {
            List<ReportSheet> list = new List<ReportSheet>();

            List<ZaoJia_Property> DwgcList = projectData.gGcList.Where(PredicateCache.Instance.IsLbThreeOther).ToList();
            List<XmDwgcChaifen> groups = SplitIntoGroups(DwgcList, 8);

            foreach (XmDwgcChaifen group in groups)
            {
                ReportSheet sheet = new ReportSheet();
                // c is the 1-based column of the current project and matches FillSummaryColumn's
                // cases 1 to 8, which groups of at most eight keep in range. zrxmxh restarts at 1
                // for each sheet and is shared by both row lists, so their sequence numbers do not
                // overlap within a sheet.
                int c = 1;
                int zrxmxh = 1;
                foreach (ZaoJia_Property dwgc in group.Children)
                {
                    if (dwgc.dwgc_data == null)
                    {
                        // A project that cannot be loaded ends the whole build with null after a
                        // message, and any sheets already built are dropped.
                        if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                        {
                            MessageBox.Show(StringLookup.GetString(23650), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return null;
                        }
                    }

                    ObservableCollection<CostItem3> fbfx = dwgc.dwgc_data.gZhys.gDicFbfx;
                    List<CostItem3> ZgjclList = new List<CostItem3>();
                    CostItem3 z = fbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchB);
                    if (z != null)
                    {
                        ZgjclList.AddRange(z.Children);
                    }
                    else
                    {
                        // A missing IsXmlbMatchB node only shows a message. The QbdgclqdXx2 call
                        // then gets an empty list and writes nothing.
                        ShowReportMessage(StringLookup.GetString(98312), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
                    }
                    FillSummaryColumn(sheet, dwgc, sheet.QbdgclqdXx2, ZgjclList, c, ref zrxmxh);

                    ZgjclList = fbfx.Where(PredicateCache.Instance.HasXmlb).ToList();
                    FillSummaryColumn(sheet, dwgc, sheet.QbdgclqdXx1, ZgjclList, c, ref zrxmxh);

                    // For projects not marked IsDwgcOpen, the data is disposed and cleared only
                    // after both FillSummaryColumn calls have read it.
                    if (!dwgc.IsDwgcOpen)
                    {
                        dwgc.dwgc_data.Dispose();
                        dwgc.dwgc_data = null;
                    }
                    c++;
                }

                foreach (var item in sheet.QbdgclqdXx1)
                {
                    // This sums the eight columns: 100 in column 1 and 50 in column 3, with the
                    // others at zero, give 150.
                    item.Hj = item.Dwje1 + item.Dwje2 + item.Dwje3 + item.Dwje4 + item.Dwje5 + item.Dwje6 + item.Dwje7 + item.Dwje8;
                }
                foreach (var item in sheet.QbdgclqdXx2)
                {
                    item.Hj = item.Dwje1 + item.Dwje2 + item.Dwje3 + item.Dwje4 + item.Dwje5 + item.Dwje6 + item.Dwje7 + item.Dwje8;
                }
                list.Add(sheet);
            }

            // With zeroAmounts set, rows keep their names and numbers, but every column amount and
            // every total is cleared.
            if (zeroAmounts)
            {
                foreach (var sheet in list)
                {
                    foreach (var item in sheet.QbdgclqdXx1)
                    {
                        item.Dwje1 = item.Dwje2 = item.Dwje3 = item.Dwje4 = item.Dwje5 = item.Dwje6 = item.Dwje7 = item.Dwje8 = Decimal.Zero;
                        item.Hj = Decimal.Zero;
                    }
                    foreach (var item in sheet.QbdgclqdXx2)
                    {
                        item.Dwje1 = item.Dwje2 = item.Dwje3 = item.Dwje4 = item.Dwje5 = item.Dwje6 = item.Dwje7 = item.Dwje8 = Decimal.Zero;
                        item.Hj = Decimal.Zero;
                    }
                }
            }

            return list;
        }
    }
}
