/*
 * Turns entries of the unit project's gDicFbfx collection that have IsZty equal to 1 and a nonzero
 * JzYs into CostReportRow lists for three report layouts. Each builder runs the same filter, skips
 * entries with IsTxy set, fills one or more rows per entry, and returns an empty list when nothing
 * matches. BuildSplitRows lays out child groups in four name/amount column pairs. The other two
 * builders divide each entry's cost totals by Sjgcl and attach resource lines. All three read the
 * class's zeroAmounts field last and clear every amount when it is set, keeping names, codes and
 * quantities.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using Stimulsoft.Report.Dictionary;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        /// <summary>
        /// 报表数据需要特殊处理 like pp> wz > T1
        /// </summary>
        private List<CostReportRow> BuildSplitRows(ZaoJia_Property myProp, RptGcInfo gcReportInfo, ReportModel reportMod)
        {
            List<CostReportRow> ret = new List<CostReportRow>();
            // The query is lazy, so Any and the foreach below each run the filter over gDicFbfx.
            var ztyList = myProp.dwgc_data.gZhys.gDicFbfx.Where(x => x.IsZty == 1 && x.JzYs != 0);
            if (!ztyList.Any()) return ret;
            foreach (var item in ztyList)
            {
                // Entries with IsTxy set produce no rows.
                if (item.IsTxy) continue;
                //拆分一级 
                List<QdZmChaifen> chaifens = SplitChildrenIntoGroups(item, 4);

                foreach (var cf in chaifens)
                {
                    // A group with no children adds no row, so it takes no line in the report.
                    if (cf.Children.Count == 0) continue;
                    var itemFirst = cf.Qd;
                    CostReportRow bhj = new CostReportRow();
                    bhj.Bh = GcFuctionHelper.GetZhysParentBh(itemFirst);
                    // Only the row for the first group in the list gets name, unit and amount, so
                    // later rows for the same entry show just the code.
                    if (cf.Equals(chaifens[0]))
                    {
                        bhj.Mc = itemFirst.Mc;
                        bhj.Dw = itemFirst.Dw;
                        bhj.Je = itemFirst.Zhdj.ToString();
                    }
                    //拆分二级 
                    var js = cf.Children;
                    // Counts from 1 to place children in column pairs Mc1/Je1 through Mc4/Je4;
                    // from the fifth child on, none of the branches match and that child is not
                    // shown.
                    int yysCell = 1;
                    foreach (var jsItem in js)
                    {
                        if (yysCell == 1)
                        {
                            bhj.Mc1 = jsItem.Mc;
                            bhj.Je1 = jsItem.Zhdj;
                        }
                        else if (yysCell == 2)
                        {
                            bhj.Mc2 = jsItem.Mc;
                            bhj.Je2 = jsItem.Zhdj;
                        }
                        else if (yysCell == 3)
                        {
                            bhj.Mc3 = jsItem.Mc;
                            bhj.Je3 = jsItem.Zhdj;
                        }
                        else if (yysCell == 4)
                        {
                            bhj.Mc4 = jsItem.Mc;
                            bhj.Je4 = jsItem.Zhdj;
                        }
                        yysCell++;
                    }
                    ret.Add(bhj);
                }
            }

            // Runs after all rows are built, so codes and names stay and only amounts are cleared;
            // Je is a string here and becomes empty instead of zero.
            if (zeroAmounts)
            {
                foreach (var item in ret)
                {
                    item.Je = "";
                    item.Je1 = 0;
                    item.Je2 = 0;
                    item.Je3 = 0;
                    item.Je4 = 0;
                }
            }
            return ret;
        }

        /// <summary>
        /// 报表数据需要特殊处理 like pp> wz > txx > T1
        /// </summary>
        private List<CostReportRow> BuildItemRows(ZaoJia_Property myProp, RptGcInfo gcReportInfo, ReportModel reportMod)
        {
            List<CostReportRow> ret = new List<CostReportRow>();
            var ztyList = myProp.dwgc_data.gZhys.gDicFbfx.Where(x => x.IsZty == 1 && x.JzYs != 0);
            if (!ztyList.Any()) return ret;
            foreach (var item in ztyList)
            {
                if (item.IsTxy) continue;
                CostReportRow bhj = new CostReportRow();

                // Unlike BuildSplitRows, this builds exactly one row per entry that passes the
                // filter.
                bhj.Bh = GcFuctionHelper.GetZhysParentBh(item);
                bhj.Mc = item.Mc;
                bhj.Dw = item.Dw;
                bhj.Sl = item.Yssl;
                bhj.Zhdj = item.Zhdj;


                // Turns the entry's total into a per-unit figure, and a zero Sjgcl is treated as 1
                // so the total passes through unchanged; e.g. Zjf 1200 with Sjgcl 10 gives 120,
                // and with Sjgcl 0 gives 1200.
                bhj.Zjf = item.Zjf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Zjgcf = item.Zjgcf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Qtgc1 = item.Qtgc1 / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Qtgc2 = item.Qtgc2 / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Gf = item.Gf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Glf = item.Glf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));

                bhj.Lr = item.Lr / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Sj = item.Sj / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                // Both columns take the composite unit price Zhdj, not a sum of the divided parts
                // above.
                bhj.Jagcf = item.Zhdj;
                bhj.Zhhj = item.Zhdj;

                List<CostQdRcjItem> qdRcjList = item.QdRcj;

                foreach (var cItem in qdRcjList)
                {
                    // Leaves out resource entries with RcjLb 3 and a nonzero RcjLbMx; all other
                    // entries are copied in their QdRcj order.
                    if (cItem.RcjLb == 3 && cItem.RcjLbMx != 0) continue;
                    CostSubItem rcj = new CostSubItem();
                    rcj.Dh = cItem.Bh;
                    rcj.Mc = cItem.Mc;
                    rcj.Sl = cItem.Sl;
                    rcj.Dw = cItem.Dw;
                    rcj.Dj = cItem.Xxj;
                    rcj.Hj = cItem.XHj;
                    bhj.Qdxrcj.Add(rcj);
                }
                ret.Add(bhj);
            }

            // Clears every amount, including sub-item prices and totals, but keeps quantities, so
            // the report still shows items and amounts of work with no prices.
            if (zeroAmounts)
            {
                foreach (var item in ret)
                {
                    item.Zhdj = 0;
                    item.Zjf = 0;
                    item.Zjgcf = 0;
                    item.Qtgc1 = 0;
                    item.Qtgc2 = 0;
                    item.Gf = 0;
                    item.Glf = 0;
                    item.Lr = 0;
                    item.Sj = 0;
                    item.Jagcf = 0;
                    // Tzfy is cleared here even though this builder never sets it.
                    item.Tzfy = 0;
                    item.Zhhj = 0;
                    foreach (var jj in item.Qdxrcj)
                    {
                        jj.Dj = 0;
                        jj.Hj = 0;
                    }
                }
            }
            return ret;
        }

        //<summary>
        //报表数据需要特殊处理 like pp> wz > txx > T2
        //</summary>
        private List<CostReportRow> BuildItemRowsWithExtras(ZaoJia_Property myProp, RptGcInfo gcReportInfo, ReportModel reportMod)
        {
            List<CostReportRow> ret = new List<CostReportRow>();
            var ztyList = myProp.dwgc_data.gZhys.gDicFbfx.Where(x => x.IsZty == 1 && x.JzYs != 0);
            if (!ztyList.Any()) return ret;
            foreach (var item in ztyList)
            {
                if (item.IsTxy) continue;
                CostReportRow bhj = new CostReportRow();

                bhj.Bh = GcFuctionHelper.GetZhysParentBh(item);
                bhj.Mc = item.Mc;
                bhj.Dw = item.Dw;
                bhj.Sl = item.Yssl;
                bhj.Zhdj = item.Zhdj;


                bhj.Zjf = item.Zjf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Zjgcf = item.Zjgcf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Qtgc1 = item.Qtgc1 / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Qtgc2 = item.Qtgc2 / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Gf = item.Gf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Glf = item.Glf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));

                bhj.Lr = item.Lr / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Sj = item.Sj / ((item.Sjgcl == 0 ? 1 : item.Sjgcl));
                bhj.Jagcf = item.Zhdj;
                bhj.Zhhj = item.Zhdj;
                var qdRcjList = item.QdRcj;

                // Starts the sub-item list with five fixed summary lines whose labels come from
                // the string table; each holds a per-unit amount divided by Sjgcl the same way as
                // above.
                bhj.Qdxrcj.Add(new CostSubItem() { Dh = StringTable.StringLookup.GetString(58862), Mc = StringTable.StringLookup.GetString(154002), Hj = item.Dezjf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl)) });
                bhj.Qdxrcj.Add(new CostSubItem() { Dh = StringTable.StringLookup.GetString(58868), Mc = StringTable.StringLookup.GetString(154014), Hj = item.Zjf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl)) });
                // This line and the next two are tagged Rcjlb 1, 2 and 3, and resources of each
                // kind are placed after the matching line below.
                bhj.Qdxrcj.Add(new CostSubItem() { Dh = "", Mc = StringTable.StringLookup.GetString(154026), Hj = item.Rgf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl)), Rcjlb = 1 });
                // y1 and y2 are kept as references so they can serve as insertion anchors in the
                // loop that follows.
                CostSubItem y1 = new CostSubItem() { Dh = "", Mc = StringTable.StringLookup.GetString(154040), Hj = item.Clf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl)), Rcjlb = 2 };
                bhj.Qdxrcj.Add(y1);
                CostSubItem y2 = new CostSubItem() { Dh = "", Mc = StringTable.StringLookup.GetString(154054), Hj = item.Jxf / ((item.Sjgcl == 0 ? 1 : item.Sjgcl)), Rcjlb = 3 };
                bhj.Qdxrcj.Add(y2);
                foreach (var cItem in qdRcjList)
                {
                    if (cItem.RcjLb == 3 && cItem.RcjLbMx != 0) continue;
                    CostSubItem rcj = new CostSubItem();
                    rcj.Dh = cItem.Bh;
                    rcj.Mc = cItem.Mc;
                    rcj.Sl = cItem.Sl;
                    rcj.Dw = cItem.Dw;
                    rcj.Dj = cItem.Xxj;
                    rcj.Hj = cItem.XHj;
                    // Inserting at y1's current index puts the entry just before y1, and each
                    // later entry lands after the earlier ones; e.g. [A,B,R1,y1,y2] becomes
                    // [A,B,R1,L1,y1,y2], then [A,B,R1,L1,L2,y1,y2].
                    if (cItem.RcjLb == 1)
                    {
                        bhj.Qdxrcj.Insert(bhj.Qdxrcj.IndexOf(y1), rcj);
                    }
                    // RcjLb 2 entries gather before y2, so they follow the y1 summary line.
                    if (cItem.RcjLb == 2)
                    {
                        bhj.Qdxrcj.Insert(bhj.Qdxrcj.IndexOf(y2), rcj);
                    }
                    // RcjLb 3 entries are appended after y2 at the end, and entries with any other
                    // RcjLb are built but not added.
                    if (cItem.RcjLb == 3)
                    {
                        bhj.Qdxrcj.Add(rcj);
                    }
                }
                ret.Add(bhj);
            }

            // Clears the same fields as BuildItemRows, which also zeroes the Hj values of the five
            // summary lines.
            if (zeroAmounts)
            {
                foreach (var item in ret)
                {
                    item.Zhdj = 0;
                    item.Zjf = 0;
                    item.Zjgcf = 0;
                    item.Qtgc1 = 0;
                    item.Qtgc2 = 0;
                    item.Gf = 0;
                    item.Glf = 0;
                    item.Lr = 0;
                    item.Sj = 0;
                    item.Jagcf = 0;
                    item.Tzfy = 0;
                    item.Zhhj = 0;
                    foreach (var jj in item.Qdxrcj)
                    {
                        jj.Dj = 0;
                        jj.Hj = 0;
                    }
                }
            }
            return ret;
        }
    }
}
