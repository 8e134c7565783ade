/*
 * Turns loaded estimate data into row objects for printed reports. A bill item's sub-items are cut
 * into fixed-size groups, amounts are summed by a cost label, and fee rates are totalled. Rows are
 * built for a sub-item analysis table, a main-material usage table and two side-by-side tables
 * that compare materials or bill items across unit projects. The single-project builders read
 * Project.dwgc_data filtered by ReportModelContext.versionImpl. The comparison builders walk every
 * non-deleted unit project in projectData, loading each one's data on demand and releasing it
 * afterwards. The analysis builder and both comparison builders read the shared zeroAmounts flag
 * and, when it is set, blank prices after the rows are built while leaving quantities in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Collections.ObjectModel;


namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 合并已查找到的数据，形成报表多维数组
    /// </summary>
    public partial class ReportDataComplex
    {
        #region 构建零时文件数据
        #region 拆分清单子目
        /// <summary>
        /// 拆分清单子目
        /// </summary>
        /// <param name="da">清单项</param>
        /// <param name="cutLength">每行长</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<QdZmChaifen> SplitChildrenIntoGroups(CostItem3 da, int cutLength = 4)
        {
            // With fewer children than cutLength, one group holds the whole Children collection;
            // otherwise full groups come first and a shorter tail group follows. Example with 10
            // children and cutLength 4: pageCount is 2, giving children 0–3 and 4–7, and the
            // remainder of 2 adds a last group of children 8 and 9. Exactly cutLength children
            // take the else path and yield one full group with no tail.
            List<QdZmChaifen> tmplist = new List<QdZmChaifen>();

            if (da.Children.Count < cutLength)
            {
                QdZmChaifen qlist = new QdZmChaifen();
                qlist.Qd = da;

                // Hands over da.Children as a whole instead of adding items, unlike the other
                // branches, which fill each new group's Children one by one.
                qlist.Children = da.Children;
                tmplist.Add(qlist);
            }
            else
            {
                // Integer division drops the remainder, which the tail block below picks up.
                int pageCount = da.Children.Count / cutLength;//总页数
                for (int i = 0; i < pageCount; i++)
                {
                    QdZmChaifen tmpqd = new QdZmChaifen();
                    tmpqd.Qd = da;

                    #region 选择5个项目

                    // Each guard adds the child at the next offset only while that offset is below
                    // cutLength; the guards stop at offset 4, so a group holds at most five
                    // children.
                    if (cutLength > 0)
                    {
                        tmpqd.Children.Add(da.Children[i * cutLength]);  //默认最少有1个
                    }
                    if (cutLength > 1)
                    {
                        tmpqd.Children.Add(da.Children[i * cutLength + 1]);
                    }
                    if (cutLength > 2)
                    {
                        tmpqd.Children.Add(da.Children[i * cutLength + 2]);
                    }
                    if (cutLength > 3)
                    {
                        tmpqd.Children.Add(da.Children[i * cutLength + 3]);
                    }
                    if (cutLength > 4)
                    {
                        tmpqd.Children.Add(da.Children[i * cutLength + 4]);
                    }

                    #endregion

                    tmplist.Add(tmpqd);
                }

                //最后一页
                if (da.Children.Count % cutLength != 0)
                {
                    QdZmChaifen lastpaget = new QdZmChaifen();

                    lastpaget.Qd = da;

                    // Each test keeps the tail inside the list: with 10 children and cutLength 4
                    // the base index is 8, so offsets 0 and 1 pass and offset 2 (index 10) is
                    // skipped.
                    if (pageCount * cutLength < da.Children.Count)
                    {
                        lastpaget.Children.Add(da.Children[pageCount * cutLength]);
                    }
                    if (pageCount * cutLength + 1 < da.Children.Count)
                    {
                        lastpaget.Children.Add(da.Children[pageCount * cutLength + 1]);
                    }
                    if (pageCount * cutLength + 2 < da.Children.Count)
                    {
                        lastpaget.Children.Add(da.Children[pageCount * cutLength + 2]);
                    }
                    if (pageCount * cutLength + 3 < da.Children.Count)
                    {
                        lastpaget.Children.Add(da.Children[pageCount * cutLength + 3]);
                    }
                    if (pageCount * cutLength + 4 < da.Children.Count)
                    {
                        lastpaget.Children.Add(da.Children[pageCount * cutLength + 4]);
                    }
                    tmplist.Add(lastpaget);
                }
            }


            return tmplist;
        }

        /// <summary>
        /// Picks a per-unit sum of cost fields by the label in BackType and, in budget mode, scales
        /// it to the item's quantity. The enterprise and quota direct-cost labels share the same
        /// four-field sum as the first case, while the composite label adds only Rgf and Jxrgf. An
        /// unknown label matches no case and leaves the value at zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private decimal ComputeAmountByCode(CostItem3 Item, string BackType, int isYs = 1)
        {
            decimal tmpdj = new decimal();
            switch (BackType)
            {
                case "人材机直接费合计":
                    {
                        tmpdj = Item.Rgjj + Item.Fcjj + Item.Zcjj + Item.Jxjj;
                        break;
                    }
                case "直接工程费(企业)":
                case "直接工程费(定额)":
                    {
                        tmpdj = Item.Rgjj + Item.Fcjj + Item.Zcjj + Item.Jxjj;
                        break;
                    }
                case "直接工程费(综)":
                    {
                        tmpdj = Item.Rgf + Item.Jxrgf;
                        break;
                    }
                case "直接工程费(设)":
                    {
                        tmpdj = Item.Rgjj + Item.Fcjj + Item.Sptjj + Item.Zcjj + Item.Jxjj + Item.Qtgc + Item.Glf;
                        break;
                    }
                case "成品单价表":
                    {
                        tmpdj = Item.Zjf + Item.Sbf + Item.Qtgc + Item.Glf + Item.Gf + Item.Lr;
                        break;
                    }

            }
            // With the default isYs of 1 the per-unit sum is multiplied by Sjgcl and rounded to
            // three places: a sum of 12.5 with Sjgcl 2.0004 gives 25.005. Any other isYs returns
            // the unscaled per-unit sum.
            if (isYs == 1)
            {
                tmpdj = MathExtension.Round((tmpdj * Item.Sjgcl), 3); //预算保留三位 
            }
            return tmpdj;
        }

        /// <summary>
        /// 计算工程变更量总和
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private decimal SumJjcxFl(ZaoJia_Property xm, CostItem3 Item, List<string> ListStr)
        {
            // Adds the Fl of the first gJjcx record matching both the item's FbfxBh and each fee
            // code in ListStr. Codes with no matching record add nothing, an empty list returns 0,
            // and a code listed twice is counted twice. Reads xm.dwgc_data, which must already be
            // loaded.
            decimal rl = 0;
            foreach (string Fybh in ListStr)
            {
                CostItem2 jjslItem = xm.dwgc_data.gJjcx.gJjcx.FirstOrDefault(Linq => Linq.FbfxBh == Item.FbfxBh && Linq.Fybh == Fybh);
                if (jjslItem != null)
                {
                    rl = rl + jjslItem.Fl;
                }
            }
            return rl;
        }
        /// <summary>
        /// Builds one analysis row per current-version item, skipping IsTxy items, with one detail
        /// line per child. Xmh takes the parent-based code from GetZhysParentBh rather than the
        /// item's own Bh.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<Gcdjfxb> BuildFbfxReportRows(ZaoJia_Property Project, RptGcInfo rptInfo, ReportModel dr)
        {
            List<Gcdjfxb> gcList2 = new List<Gcdjfxb>();
            IEnumerable<CostItem3> tmpFbfxList = Project.dwgc_data.gZhys.gDicFbfx.Where(Linq => Linq.Version == ReportModelContext.versionImpl);
            foreach (var Item in tmpFbfxList)
            {
                if (Item.IsTxy)
                    continue;

                Gcdjfxb gcItem = new Gcdjfxb();

                gcItem.Xmh = GcFuctionHelper.GetZhysParentBh(Item);
                gcItem.Xmmc = Item.Mc;
                gcItem.Dw = Item.Dw;
                gcItem.Dj = Item.Zhdj;
                gcItem.Sl = Item.Yssl;
                gcItem.Txf = Item.Txf;
                //公安定额子目构成
                foreach (var SubItem in Item.Children)
                {
                    Demxlist demx = new Demxlist();
                    demx.Bh = SubItem.Bh;
                    demx.Mc = SubItem.Mc;
                    demx.Dw = SubItem.Dw;

                    demx.Sl = SubItem.Yssl;
                    demx.Rgf = SubItem.Rgf;
                    demx.Clf = SubItem.Clf;
                    demx.Jxf = SubItem.Jxf;
                    demx.Rcjhj = SubItem.Zjf;
                    // Zhf sums Qtgc, Glf, Gf, Lr and Sj; the rate below sets this sum against Zjf.
                    demx.Zhf = SubItem.Qtgc + SubItem.Glf + SubItem.Gf + SubItem.Lr + SubItem.Sj;
                    // Fl is Zhf as a percentage of Zjf: Zhf 30 over Zjf 120 gives 25.000. A zero
                    // Zjf skips the division and leaves Fl at its default.
                    if (SubItem.Zjf != 0)
                        demx.Fl = MathExtension.Round((demx.Zhf / SubItem.Zjf) * 100, 3);

                    demx.Zhdj = SubItem.Zhdj;
                    demx.Zhhj = SubItem.Zhhj;

                    gcItem.DemxLst.Add(demx);
                }
                gcList2.Add(gcItem);

            }

            // When zeroAmounts is set, every price and fee on the rows is cleared after building,
            // while quantities, codes and names stay.
            if (zeroAmounts)
            {
                foreach (Gcdjfxb Item in gcList2)
                {
                    Item.Dj = 0;
                    Item.Txf = 0;
                    foreach (Demxlist subItem in Item.DemxLst)
                    {
                        subItem.Rgf = 0;
                        subItem.Clf = 0;
                        subItem.Jxf = 0;
                        subItem.Rcjhj = 0;
                        subItem.Zhf = 0;
                        subItem.Fl = 0;
                        subItem.Zhdj = 0;
                        subItem.Zhhj = 0;

                    }
                }

            }

            return gcList2;
        }
        /// <summary>
        /// Builds one main-material row per summary material, listing each current-version item
        /// that uses it with its per-unit and total usage. tmpFbfxList is a deferred query, so the
        /// version filter runs again for every material.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<Zygljyl> BuildZygljyReportRows(ZaoJia_Property Project, RptGcInfo rptInfo, ReportModel dr)
        {
            List<Zygljyl> zygljList = new List<Zygljyl>();
            IEnumerable<CostItem3> tmpFbfxList = Project.dwgc_data.gZhys.gDicFbfx.Where(Linq => Linq.Version == ReportModelContext.versionImpl);
            List<RcjRecord> tmpRcjList = Project.dwgc_data.gGchz.gDicRcjHz;
            foreach (RcjRecord rcjItem in tmpRcjList)
            {
                //过滤配合比材料
                if (rcjItem.RcjLb == 3 && rcjItem.RcjLbMx != 0)
                {
                    continue;
                }
                // Every material that passes the filter gets a row even when no item uses it, in
                // which case Qdyrcjlist stays empty.
                Zygljyl zygljyl_Item = new Zygljyl();
                zygljyl_Item.Mc = rcjItem.Mc;
                zygljyl_Item.Dw = rcjItem.Dw;
                // ListRcj is matched on the material code and its price, so the same code at two
                // prices is treated as two materials.
                var lst = tmpFbfxList.Where(L => L.ListRcj.Any(r => r.Bh == rcjItem.Bh && r.Xxj == rcjItem.Xxj));
                foreach (var rcj in lst)
                {
                    QdyrcjList qdRcj = new QdyrcjList();
                    qdRcj.Mc = rcj.Mc;
                    qdRcj.Bh = GcFuctionHelper.GetZhysParentBh(rcj);
                    qdRcj.Sl = rcj.Yssl;
                    // The item was matched through ListRcj, but its usage comes from QdRcj; an
                    // item whose QdRcj lacks the same code and price is left out of the listing.
                    var SubRcj = rcj.QdRcj.FirstOrDefault(L => L.Bh == rcjItem.Bh && L.Xxj == rcjItem.Xxj);
                    if (SubRcj == null)
                    {
                        continue;
                    }
                    qdRcj.De = SubRcj.Sl;
                    // Yl is per-unit usage times the item's quantity: 0.35 per unit on 200 units
                    // gives 70.
                    qdRcj.Yl = (SubRcj.Sl * rcj.Yssl);
                    zygljyl_Item.Qdyrcjlist.Add(qdRcj);

                }
                zygljList.Add(zygljyl_Item);

            }
            return zygljList;
        }
        /// <summary>
        /// Builds the material comparison table. Unit projects are grouped by SplitIntoGroups with
        /// a size of 6, and each group becomes one Gbdzyxm whose numbered columns hold each
        /// project's quantity and price per material. A failed load shows a message and returns
        /// null, discarding the groups already built.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<Gbdzyxm> BuildGbdzyxmRcjRows(ZaoJia_Property Project, RptGcInfo rptInfo, ReportModel dr)
        {
            List<Gbdzyxm> Rcjdm = new List<Gbdzyxm>();

            // Deleted projects are left out before grouping; the source is projectData, not the
            // Project argument.
            List<ZaoJia_Property> tmpGcList = projectData.gGcList.Where(p => !p.IsDelete).ToList();
            List<XmDwgcChaifen> dwgcList = SplitIntoGroups(tmpGcList, 6);


            foreach (var Item in dwgcList)
            {
                Gbdzyxm gbItem = new Gbdzyxm();
                // index is the current project's column within its group and restarts at 1 for
                // each group.
                int index = 1;
                int rcjIndex = 1;
                foreach (ZaoJia_Property gcItem in Item.Children)
                {
                    //判定工程是否已加载，若没加载则打开
                    if (gcItem.dwgc_data == null)
                    {
                        // Loads a unit project only when its data is absent; a failed load stops
                        // the whole report.
                        if (!GcDatas.GcOpenSave.DeserializeDWGC(gcItem, false, false, true))
                        {
                            MessageBox.Show("单位工程打开失败！系统无法继续.", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return null;
                        }
                    }

                    List<RcjRecord> tmpRcjList = gcItem.dwgc_data.gGchz.gDicRcjHz;
                    foreach (RcjRecord rcjItem in tmpRcjList)
                    {
                        //过滤配合比材料
                        if (rcjItem.RcjLbMx != 0 && rcjItem.RcjLb == 3)
                        {
                            continue;
                        }

                        //过滤数量为0的材料
                        if (rcjItem.Sl == 0)
                        {
                            continue;
                        }

                        // Rows are merged across the group's projects by material code alone, so
                        // one row collects the same code from different projects even at different
                        // prices. Within one project, a second record with the same code
                        // overwrites the first in that column.
                        GbdzyxmQdxx rcj = gbItem.Rcjxx.FirstOrDefault(Linq => Linq.Bh == rcjItem.Bh);

                        if (rcj == null)
                        {
                            GbdzyxmQdxx gc = new GbdzyxmQdxx();
                            gc.Bh = rcjItem.Bh;
                            gc.Mc = rcjItem.Mc;
                            gc.Dw = rcjItem.Dw;
                            gbItem.Rcjxx.Add(gc);
                            rcj = gc;
                            rcjIndex++;
                        }
                        // A project's name reaches its column header only when it contributes at
                        // least one material row.
                        switch (index)
                        {
                            case 1:
                                rcj.Sl1 = rcjItem.Sl;
                                rcj.Dj1 = rcjItem.Xxj;
                                gbItem.Mc1 = gcItem.Mc;
                                break;
                            case 2:
                                rcj.Sl2 = rcjItem.Sl;
                                rcj.Dj2 = rcjItem.Xxj;
                                gbItem.Mc2 = gcItem.Mc;
                                break;
                            case 3:
                                rcj.Sl3 = rcjItem.Sl;
                                rcj.Dj3 = rcjItem.Xxj;
                                gbItem.Mc3 = gcItem.Mc;
                                break;
                            case 4:
                                rcj.Sl4 = rcjItem.Sl;
                                rcj.Dj4 = rcjItem.Xxj;
                                gbItem.Mc4 = gcItem.Mc;
                                break;
                            case 5:
                                rcj.Sl5 = rcjItem.Sl;
                                rcj.Dj5 = rcjItem.Xxj;
                                gbItem.Mc5 = gcItem.Mc;
                                break;
                            case 6:
                                rcj.Sl6 = rcjItem.Sl;
                                rcj.Dj6 = rcjItem.Xxj;
                                gbItem.Mc6 = gcItem.Mc;
                                break;
                        }
                    }
                    // After reading, the data of any project not flagged IsDwgcOpen is disposed
                    // and set to null, so it is loaded again on the next run; projects flagged
                    // open keep theirs.
                    if (!gcItem.IsDwgcOpen)
                    {
                        gcItem.dwgc_data.Dispose();
                        gcItem.dwgc_data = null;
                    }
                    index++;

                }

                foreach (GbdzyxmQdxx subItem in gbItem.Rcjxx)
                {
                    // Slhj totals the six quantities and Djhj becomes their quantity-weighted
                    // average price: Sl1 10 at Dj1 5 and Sl2 30 at Dj2 7 give Slhj 40 and Djhj (50
                    // + 210) / 40 = 6.5. With Slhj zero the division is skipped and Djhj keeps the
                    // raw weighted sum.
                    subItem.Slhj = subItem.Sl1 + subItem.Sl2 + subItem.Sl3 + subItem.Sl4 + subItem.Sl5 + subItem.Sl6;
                    subItem.Djhj = subItem.Dj1 * subItem.Sl1 + subItem.Dj2 * subItem.Sl2 + subItem.Dj3 * subItem.Sl3 + subItem.Dj4 * subItem.Sl4 + subItem.Dj5 * subItem.Sl5 + subItem.Dj6 * subItem.Sl6;
                    if (subItem.Slhj != 0)
                        subItem.Djhj = subItem.Djhj / subItem.Slhj;

                }
                Rcjdm.Add(gbItem);
            }
            //不显示材料单价
            if (zeroAmounts)
            {
                // Only the column prices and the averaged price are cleared; Sl1 to Sl6 and Slhj
                // stay.
                foreach (Gbdzyxm Item in Rcjdm)
                {
                    foreach (var Sitem in Item.Rcjxx)
                    {
                        Sitem.Dj1 = 0;
                        Sitem.Dj2 = 0;
                        Sitem.Dj3 = 0;
                        Sitem.Dj4 = 0;
                        Sitem.Dj5 = 0;
                        Sitem.Dj6 = 0;
                        Sitem.Djhj = 0;
                    }
                }

            }
            return Rcjdm;
        }


        /// <summary>
        /// Builds the bill-item comparison table with the same grouping, column and
        /// load-and-release scheme as the material comparison. Rows come from each project's
        /// current-version items and are merged by their parent-based code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private List<Gbdzyxm> BuildGbdzyxmQdRows(ZaoJia_Property Project, RptGcInfo rptInfo, ReportModel dr)
        {
            List<Gbdzyxm> Qddj = new List<Gbdzyxm>();
            List<ZaoJia_Property> tmpGcList = projectData.gGcList.Where(p => !p.IsDelete).ToList();
            List<XmDwgcChaifen> dwgcList = SplitIntoGroups(tmpGcList, 6);
            foreach (var Item in dwgcList)
            {
                Gbdzyxm gbItem = new Gbdzyxm();
                int index = 1;
                foreach (ZaoJia_Property gcItem in Item.Children)
                {
                    //判定工程是否已加载，若没加载则打开
                    if (gcItem.dwgc_data == null)
                    {
                        if (!GcDatas.GcOpenSave.DeserializeDWGC(gcItem, false, false, true))
                        {
                            MessageBox.Show("单位工程打开失败！系统无法继续.", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return null;
                        }
                    }

                    ObservableCollection<CostItem3> tmpFbfxList = gcItem.dwgc_data.gZhys.gDicFbfx;
                    List<CostItem3> tmpFbfxList2 = new List<CostItem3>();

                    // Finds the first item whose Bh starts with "0" and that either has the
                    // current version or a Bh ending in "R"; CollectBranchZhys then gathers items
                    // from it into tmpFbfxList2. Each Bh examined before a match must be
                    // non-empty, since both Substring calls index into it.
                    CostItem3 fbfx = tmpFbfxList.FirstOrDefault(Linq => (Linq.Version == ReportModelContext.versionImpl || Linq.Bh.Substring(Linq.Bh.Length - 1, 1) == "R") && Linq.Bh.Substring(0, 1) == "0");

                    if (fbfx != null)
                    {
                        CollectBranchZhys(fbfx, tmpFbfxList2);
                    }
                    else
                    {
                        // Without such an item the project gets a message and contributes no rows,
                        // yet it still uses up a column index.
                        ShowReportMessage(StringTable.StringLookup.GetString(98312), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
                    }

                    // Only current-version items among those collected become rows.
                    foreach (var qdItem in tmpFbfxList2.Where(Linq => Linq.Version == ReportModelContext.versionImpl))
                    {
                        //包含补充规则的不要在报表中显示
                        if (qdItem.IsTxy) { continue; }

                        // GetZhysParentBh is the merge key, so the same parent-based code in
                        // different projects shares one row, and each project fills its own column
                        // with quantity Yssl and unit price Zhdj.
                        GbdzyxmQdxx qd = gbItem.Qdxx.FirstOrDefault(Linq => Linq.Bh == GcFuctionHelper.GetZhysParentBh(qdItem));
                        if (qd == null)
                        {
                            GbdzyxmQdxx tmpQd = new GbdzyxmQdxx();
                            tmpQd.Bh = GcFuctionHelper.GetZhysParentBh(qdItem);
                            tmpQd.Mc = qdItem.Mc;
                            tmpQd.Dw = qdItem.Dw;
                            gbItem.Qdxx.Add(tmpQd);
                            qd = tmpQd;
                        }
                        switch (index)
                        {
                            case 1:
                                qd.Sl1 = qdItem.Yssl;
                                qd.Dj1 = qdItem.Zhdj;
                                gbItem.Mc1 = gcItem.Mc;
                                break;
                            case 2:
                                qd.Sl2 = qdItem.Yssl;
                                qd.Dj2 = qdItem.Zhdj;
                                gbItem.Mc2 = gcItem.Mc;
                                break;
                            case 3:
                                qd.Sl3 = qdItem.Yssl;
                                qd.Dj3 = qdItem.Zhdj;
                                gbItem.Mc3 = gcItem.Mc;
                                break;
                            case 4:
                                qd.Sl4 = qdItem.Yssl;
                                qd.Dj4 = qdItem.Zhdj;
                                gbItem.Mc4 = gcItem.Mc;
                                break;
                            case 5:
                                qd.Sl5 = qdItem.Yssl;
                                qd.Dj5 = qdItem.Zhdj;
                                gbItem.Mc5 = gcItem.Mc;
                                break;
                            case 6:
                                qd.Sl6 = qdItem.Yssl;
                                qd.Dj6 = qdItem.Zhdj;
                                gbItem.Mc6 = gcItem.Mc;
                                break;
                        }
                    }
                    if (!gcItem.IsDwgcOpen)
                    {
                        gcItem.dwgc_data.Dispose();
                        gcItem.dwgc_data = null;
                    }
                    index++;
                }

                // Totals and the weighted average price follow the same rule as the material
                // table, including the skipped division when Slhj is zero.
                foreach (GbdzyxmQdxx subItem in gbItem.Qdxx)
                {
                    subItem.Slhj = subItem.Sl1 + subItem.Sl2 + subItem.Sl3 + subItem.Sl4 + subItem.Sl5 + subItem.Sl6;
                    subItem.Djhj = subItem.Dj1 * subItem.Sl1 + subItem.Dj2 * subItem.Sl2 + subItem.Dj3 * subItem.Sl3 + subItem.Dj4 * subItem.Sl4 + subItem.Dj5 * subItem.Sl5 + subItem.Dj6 * subItem.Sl6;
                    if (subItem.Slhj != 0)
                        subItem.Djhj = subItem.Djhj / subItem.Slhj;

                }
                Qddj.Add(gbItem);
            }
            //不显示清单单价
            if (zeroAmounts)
            {
                // Only the column prices and the averaged price are cleared; quantities and their
                // totals stay.
                foreach (Gbdzyxm Item in Qddj)
                {
                    foreach (var Sitem in Item.Qdxx)
                    {
                        Sitem.Dj1 = 0;
                        Sitem.Dj2 = 0;
                        Sitem.Dj3 = 0;
                        Sitem.Dj4 = 0;
                        Sitem.Dj5 = 0;
                        Sitem.Dj6 = 0;
                        Sitem.Djhj = 0;
                    }
                }

            }
            return Qddj;
        }
        #endregion


        #endregion
    }
}
