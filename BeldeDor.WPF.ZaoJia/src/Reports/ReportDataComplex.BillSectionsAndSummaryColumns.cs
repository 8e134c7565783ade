/*
 * Builds the data rows for several cost report sheets from unit project cost trees.
 * SplitIntoGroups cuts the unit project list into groups of at most a (default 8), so that each
 * group fits the eight fixed amount columns. FillSummaryColumn then writes one project's items
 * into the c-th column of a summary sheet and adds rows for items not listed yet. The three
 * bill-section builders walk one unit project's item collection. Each takes the section nodes
 * picked by a cached predicate, gathers their leaf items and turns them into lines with unit price
 * and total. Each builder clears its amounts at the end when the zeroAmounts flag is set.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using StringTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Reports
{
   public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        /// <summary>
        /// 添加转账清单项目和金额。
        /// </summary>
        /// <param name="qdzr">待添加转账金额的转账清单。</param>
        /// <param name="dwgc">转入该转入清单的单位工程项目。</param>
        /// <param name="qddgcqdxx2s">转账清单。</param>
        /// <param name="ZgjclList">单位工程下下的所有直属材料节点的集合。</param>
        /// <param name="c">当前转账清单对应的单位工程项目在所有单位工程项目中的序数。从1开始。</param>
        /// <param name="zrxmxh">引用外部转账清单的所以列。从1开始。</param>
        void FillSummaryColumn(ReportSheet qdzr, ZaoJia_Property dwgc, List<SummaryRow> qddgcqdxx2s,
            List<CostItem3> ZgjclList, int c, ref int zrxmxh)
        {
            // Each item either updates an existing row or appends a new one. Calls made for
            // different columns of the same sheet therefore build up one row per distinct item.
            foreach (var zrItem in ZgjclList)
            {
                // The holder wraps the item so that its match method can serve as the
                // FirstOrDefault predicate over the existing rows.
                CostItemHolder holder = new CostItemHolder();
                holder.qdItem = zrItem;
                SummaryRow mx = qddgcqdxx2s.FirstOrDefault(holder.MatchesZhysMcQddgcqdxx2);
                // With no match yet, a new row is appended with the item's Bh, its name and the
                // running sequence number. Because zrxmxh is passed by ref, numbering continues
                // across calls: after rows 1 to 3 the next new row gets 4, and the caller then
                // sees 5.
                if (mx == null)
                {
                    SummaryRow qddgcqdxx2 = new SummaryRow();
                    qddgcqdxx2.Zc = zrItem.Bh;
                    qddgcqdxx2.Xc = zrxmxh.ToString();
                    qddgcqdxx2.Mc = zrItem.Mc;
                    qddgcqdxx2s.Add(qddgcqdxx2);
                    mx = qddgcqdxx2;
                    zrxmxh++;
                }
                // c picks which of the eight amount columns gets this item's Zhhj, and which
                // column header takes the unit project's name. The amount is assigned, not added,
                // so a second item that matches the same row in the same column replaces the
                // first. For c outside 1 to 8 nothing is written, though a new row is still
                // appended.
                switch (c)
                {
                    case 1:
                        mx.Dwje1 = zrItem.Zhhj;
                        qdzr.Mc1 = dwgc.Mc;
                        break;
                    case 2:
                        mx.Dwje2 = zrItem.Zhhj;
                        qdzr.Mc2 = dwgc.Mc;
                        break;
                    case 3:
                        mx.Dwje3 = zrItem.Zhhj;
                        qdzr.Mc3 = dwgc.Mc;
                        break;
                    case 4:
                        mx.Dwje4 = zrItem.Zhhj;
                        qdzr.Mc4 = dwgc.Mc;
                        break;
                    case 5:
                        mx.Dwje5 = zrItem.Zhhj;
                        qdzr.Mc5 = dwgc.Mc;
                        break;
                    case 6:
                        mx.Dwje6 = zrItem.Zhhj;
                        qdzr.Mc6 = dwgc.Mc;
                        break;
                    case 7:
                        mx.Dwje7 = zrItem.Zhhj;
                        qdzr.Mc7 = dwgc.Mc;
                        break;
                    case 8:
                        mx.Dwje8 = zrItem.Zhhj;
                        qdzr.Mc8 = dwgc.Mc;
                        break;
                }
            }
        }

        /// <summary>
        /// 因为8列流出的空间不够，所以得使用列数分斤，工程量清单表一组8列，如果超出8组，那么就另起炉灶。
        /// </summary>
        /// <param name="DwgcList">所有单位工程。</param>
        /// <param name="a">分斤用的列数。</param>
        /// <returns>返回的，已经分组好的8以下的数组。</returns>
        List<XmDwgcChaifen> SplitIntoGroups(List<ZaoJia_Property> DwgcList, int a = 8)
        {
            List<XmDwgcChaifen> FinalList = new List<XmDwgcChaifen>();
            // With fewer than a projects there is one group, whose Children is the input list
            // itself; an empty list also gives one empty group. Exactly a projects go to the else
            // branch and give one full group.
            if (DwgcList.Count < a)
            {
                XmDwgcChaifen xmDwgcChaifen = new XmDwgcChaifen();
                xmDwgcChaifen.Children = DwgcList;
                FinalList.Add(xmDwgcChaifen);
            }
            else
            {
                // Example with a = 8: 19 projects give k = 2 full groups (0-7, 8-15) and a last
                // group with 16-18; 16 projects give just the two full groups.
                int k = DwgcList.Count / a;
                // Each pass copies indices i*a through i*a+a-1. The a > n guards cover group sizes
                // up to 10.
                for (int i = 0; i < k; i++)
                {
                    XmDwgcChaifen xmDwgcChaifen1 = new XmDwgcChaifen();
                    if (a > 0) xmDwgcChaifen1.Children.Add(DwgcList[i * a]);
                    if (a > 1) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 1]);
                    if (a > 2) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 2]);
                    if (a > 3) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 3]);
                    if (a > 4) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 4]);
                    if (a > 5) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 5]);
                    if (a > 6) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 6]);
                    if (a > 7) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 7]);
                    if (a > 8) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 8]);
                    if (a > 9) xmDwgcChaifen1.Children.Add(DwgcList[i * a + 9]);
                    FinalList.Add(xmDwgcChaifen1);
                }
                // The remainder group takes the indices from k*a up to the end of the list, and
                // each index is checked against Count.
                if (DwgcList.Count % a != 0)
                {
                    XmDwgcChaifen xmDwgcChaifen = new XmDwgcChaifen();
                    if (k * a < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a]);
                    if (k * a + 1 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 1]);
                    if (k * a + 2 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 2]);
                    if (k * a + 3 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 3]);
                    if (k * a + 4 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 4]);
                    if (k * a + 5 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 5]);
                    if (k * a + 6 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 6]);
                    if (k * a + 7 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 7]);
                    if (k * a + 8 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 8]);
                    if (k * a + 9 < DwgcList.Count) xmDwgcChaifen.Children.Add(DwgcList[k * a + 9]);
                    FinalList.Add(xmDwgcChaifen);
                }
            }

            return FinalList;
        }

        /// <summary>
        /// 取单个单位工程的各个清单列表。单位工程->清单->清单子目。
        /// </summary>
        /// <param name="GcInfo"></param>
        /// <param name="gcInfo"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        List<BillSection> BuildBillSectionsWithExclusions(ZaoJia_Property GcInfo, RptGcInfo gcInfo, ReportModel model)
        {
            List<BillSection> list = new List<BillSection>();

            // When no node matches IsXmlbMatchC, a message is shown but the method does not
            // return, and the sections below are still built.
            CostItem3 zgcqdjh = GcInfo.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchC);

            if (zgcqdjh == null)
            {
                ShowReportMessage(StringLookup.GetString(98312), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }

            // Every node that matches ParentXmlbMatchA becomes one section, in the collection's
            // order.
            IEnumerable<CostItem3> ZhysList1 = GcInfo.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.ParentXmlbMatchA);

            foreach (var zyItem in ZhysList1)
            {
                // The section total is the node's own stored Zhhj, not a sum of the lines added
                // below.
                BillSection item = new BillSection() { Mc = zyItem.Mc, HjMc = zyItem.Mc, Hj = zyItem.Zhhj, Zmh = zyItem.Bh };
                List<CostItem3> ZgjclList = new List<CostItem3>();
                CollectBranchZhys(zyItem, ZgjclList);
                //输出一个zy的子节点（最小叶子节点）
                List<CostItem3> ZgjclListRefences = GetFentanQd(ZgjclList);
                // Items returned by GetFentanQd are dropped from the lines. Except also removes
                // duplicate items, but it only runs when there is something to exclude.
                if (ZgjclListRefences.Any())
                    ZgjclList = ZgjclList.Except(ZgjclListRefences).ToList();
                foreach (CostItem3 gItem in ZgjclList)
                {
                    BillLine qz = new BillLine();
                    qz.Mc = gItem.Mc;
                    qz.Zmh = gItem.Bh;
                    qz.Dw = gItem.Dw;
                    qz.Sl = gItem.Yssl;
                    qz.Qdtz = gItem.Bz;
                    // Items that pass IsLittleQd always show Zhdj. Other items show it only when
                    // their quantity Yssl is nonzero: Yssl 0 with Zhdj 12.5 prints a unit price of
                    // 0. Hj still takes Zhhj unchanged.
                    if (GcDataInitial.IsLittleQd(gItem, false))
                    {
                        qz.Dj = gItem.Zhdj;
                    }
                    else
                    {
                        qz.Dj = gItem.Yssl != Decimal.Zero ? gItem.Zhdj : Decimal.Zero;
                    }
                    qz.Hj = gItem.Zhhj;
                    item.Qdzmlist.Add(qz);
                }
                list.Add(item);
            }

            // With zeroAmounts set, section totals and line unit prices and totals are cleared
            // after building. Names, codes, units and quantities stay.
            if (zeroAmounts)
            {
                foreach (var item in list)
                {
                    item.Hj = Decimal.Zero;
                    foreach (var qd in item.Qdzmlist)
                    {
                        qd.Dj = Decimal.Zero;
                        qd.Hj = Decimal.Zero;
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Builds the same kind of sections as BuildBillSectionsWithExclusions, from the nodes
        /// chosen by IsXmlbMatchD and ParentXmlbMatchB, and drops GetFentanQd items the same way.
        /// Unlike that method, a line gets a unit price and total only when its item passes
        /// IsLittleQd.
        /// </summary>
        List<BillSection> BuildBillSectionsWithSplitLines(ZaoJia_Property GcInfo, RptGcInfo gcInfo, ReportModel model)
        {
            List<BillSection> list = new List<BillSection>();

            CostItem3 zgcqdjh = GcInfo.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchD);
            if (zgcqdjh == null)
            {
                ShowReportMessage(StringLookup.GetString(98312), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }
            IEnumerable<CostItem3> ZhysList1 = GcInfo.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.ParentXmlbMatchB);
            foreach (var zyItem in ZhysList1)
            {
                BillSection item = new BillSection() { Mc = zyItem.Mc, HjMc = zyItem.Mc, Hj = zyItem.Zhhj, Zmh = zyItem.Bh };
                List<CostItem3> ZgjclList = new List<CostItem3>();
                CollectBranchZhys(zyItem, ZgjclList);//输出一个zy的子节点（最小叶子节点）
                List<CostItem3> ZgjclListRefences = GetFentanQd(ZgjclList);
                if (ZgjclListRefences.Any())
                    ZgjclList = ZgjclList.Except(ZgjclListRefences).ToList();
                foreach (CostItem3 gItem in ZgjclList)
                {
                    BillLine qz = new BillLine();
                    qz.Mc = gItem.Mc;
                    qz.Zmh = gItem.Bh;
                    qz.Dw = gItem.Dw;
                    qz.Sl = gItem.Yssl;
                    qz.Qdtz = gItem.Bz;
                    // Dj and Hj are set only inside this branch. Lines that fail IsLittleQd keep
                    // name, unit, quantity and remark, and whatever BillLine gives for the two
                    // amounts.
                    if (GcDataInitial.IsLittleQd(gItem, false))
                    {
                        qz.Dw = gItem.Dw;
                        qz.Sl = gItem.Yssl;
                        qz.Qdtz = gItem.Bz;
                        qz.Dj = gItem.Zhdj;
                        qz.Hj = gItem.Zhhj;
                    }
                    item.Qdzmlist.Add(qz);
                }
                list.Add(item);
            }

            if (zeroAmounts)
            {
                foreach (var item in list)
                {
                    item.Hj = Decimal.Zero;
                    foreach (var qd in item.Qdzmlist)
                    {
                        qd.Dj = Decimal.Zero;
                        qd.Hj = Decimal.Zero;
                    }
                }
            }

            return list;
        }


        /// <summary>
        /// Builds sections from the nodes matching ParentXmlbMatchC, after the same message check
        /// (here with IsXmlbMatchE), and excludes no GetFentanQd items. Every collected leaf
        /// becomes a line with Zhdj and Zhhj copied as they are, and the remark comes from Qdtz
        /// rather than Bz. Sections get only a name and a total, with no HjMc or Zmh.
        /// </summary>
        List<BillSection> GetDifGclqdb(ZaoJia_Property GcInfo, RptGcInfo gcInfo, ReportModel model)
        {
            List<BillSection> list = new List<BillSection>();

            CostItem3 ZhysSrc = GcInfo.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchE);
            if (ZhysSrc == null)
            {
               ShowReportMessage(StringLookup.GetString(98312), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }

            IEnumerable<CostItem3> ZhysListSrc = GcInfo.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.ParentXmlbMatchC);

            foreach (var zyItem in ZhysListSrc)
            {
                BillSection item = new BillSection() { Mc = zyItem.Mc, Hj = zyItem.Zhhj };
                List<CostItem3> ZgjclList = new List<CostItem3>();
                CollectBranchZhys(zyItem, ZgjclList);
                //输出一个zy的子节点（最小叶子节点）
                foreach (CostItem3 gItem in ZgjclList)
                {
                    BillLine qz = new BillLine();
                    qz.Mc = gItem.Mc;
                    qz.Dw = gItem.Dw;
                    qz.Zmh = gItem.Bh;
                    qz.Sl = gItem.Yssl;
                    qz.Dj = gItem.Zhdj;
                    qz.Hj = gItem.Zhhj;
                    qz.Qdtz = gItem.Qdtz;
                    item.Qdzmlist.Add(qz);
                }
                list.Add(item);
            }

            if (zeroAmounts)
            {
                foreach (var item in list)
                {
                    item.Hj = Decimal.Zero;
                    foreach (var qd in item.Qdzmlist)
                    {
                        qd.Dj = Decimal.Zero;
                        qd.Hj = Decimal.Zero;
                    }
                }
            }

            return list;
        }


        /// <summary>
        /// 对某个单位工程取分项信息，目前返回空列表。
        /// </summary>
        /// <param name="GcInfo"></param>
        /// <param name="gcInfo"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        List<FeatureRecord> BuildFeatureRecords(ZaoJia_Property GcInfo, RptGcInfo gcInfo, ReportModel model)
        {
            List<FeatureRecord> list = new List<FeatureRecord>();

            IEnumerable<CostItem3> zyItemsSrc = GcInfo.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.HasEmptyChildSixth);

            List<CostItem2> lt = GcInfo.dwgc_data.gJjcx.gJjcx;

            return list;
        }
    }
}
