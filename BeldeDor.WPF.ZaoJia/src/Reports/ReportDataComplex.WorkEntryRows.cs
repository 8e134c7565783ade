/*
 * Turns project data into report rows of type FeatureRecord, which are returned in parent order
 * and then group order. Each qualifying parent item is split into groups of child entries, and
 * each group becomes one row. Up to four children sit side by side in numbered slots, each with
 * its fee figures and its resource lines. Resource lines are merged by name within a row and
 * collected by code across all rows of the same parent, so the parent's last row can carry totals
 * for every resource used anywhere under it. When the class field zeroAmounts is set, money
 * figures and rates are cleared after building, while quantities stay.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.Report;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Media3D;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        /// <summary>
        /// Returns one FeatureRecord per group of children, in the order the parents and groups are
        /// met. If no parent passes the filter, it returns an empty list rather than null.
        /// </summary>
        private List<FeatureRecord> BuildReportRows2(ZaoJia_Property property, RptGcInfo gongcheng, ReportModel reportModel)
        {
            var mxlst = new List<FeatureRecord>();
            // Only entries whose Rcs equals RenChengShuLiang.Content1 are reported. The query is
            // lazy, so Any below and the foreach each run the filter.
            var qddexxs = property.dwgc_data.gZhys.gDicFbfx
                .Where(a => a.Rcs == RenChengShuLiang.Content1);
            if (!qddexxs.Any())
            {
                return mxlst;
            }
            // Reassigned from GetDeZj before every use, so no value carries from one child to the
            // next.
            var rcsdwjj = string.Empty;
            foreach (var qdItem in qddexxs)
            {
                // Parents with IsTxy set produce no rows at all.
                if (qdItem.IsTxy)
                {
                    continue;
                }
                // These running totals serve the last-row step, where they are reset for each
                // resource code.
                decimal qddexx1Sl = 0m, qddexx1Je = 0m;
                // Holds one entry per distinct resource code Dh across all groups of this parent.
                // The entries are the same object instances that were added to a row's Qddexx, not
                // copies.
                var qddexxlst = new List<Qddexxc>();
                // Rows of this parent only; the last-row step sums resource quantities over them.
                var lstmx = new List<FeatureRecord>();
                // The 4 matches the four slots filled below. Any child counted past the fourth
                // falls through every branch and writes nothing to the row.
                var tmpMxs = SplitChildrenIntoGroups(qdItem, 4);
                foreach (var item in tmpMxs)
                {
                    var itemqd = item.Qd;
                    var rcjsHz = item.Children;                    
                    // Header fields come from the group's Qd, and its unit fills both Qddw and Dw.
                    var itemmx = new FeatureRecord()
                    {
                        Qdbh = itemqd.Bh,
                        Qdmc = itemqd.Mc,
                        Qddw = itemqd.Dw,
                        Dw = itemqd.Dw,
                        Qdsl = itemqd.Yssl,
                        Qddj = itemqd.Zhdj
                    };
                    // Slot number for the next child. It advances only for children that have
                    // resources, so gaps close up: children A (no resources), B and C fill slots 1
                    // and 2 with B and C.
                    var cnt = 1;
                    #region
                    foreach (var rItem in rcjsHz)
                    {
                        var rcjs = rItem.ListRcj;
                        if (!rcjs.Any())
                        {
                            continue;
                        }
                        // Fills a missing DekID from Zybj on the child object itself, so later
                        // readers of this child see the filled value.
                        if (string.IsNullOrEmpty(rItem.DekID))
                        {
                            rItem.DekID = GcDataArrange.GetDekIDByZybj(rItem.Zybj);
                        }
                        rcsdwjj = DbEntrance.getInstance().GetDeZj(rItem.DekID, HardwareInfo.MingChengChuLi(rItem.Bh));
                        // Slot 1. Slots 2 to 4 repeat the same field pattern with their own
                        // suffixes.
                        if (cnt == 1)
                        {
                            #region 第一个工程
                            itemmx.Gcm1 = rcsdwjj;
                            itemmx.Gcxm1 = rItem.Zhmc;
                            itemmx.Dedw1 = rItem.Dw;
                            itemmx.Gcsl1 = rItem.Yssl;
                            itemmx.Debh1 = rItem.Bh;
                            // Each rate is computed by ComputeAmountByCode from a code taken from
                            // the string table. Its paired amount is the child's per-unit value
                            // times Sjgcl, rounded to 2 places; for example, Qtgc1 3.2 with Sjgcl
                            // 1.5 gives 4.8.
                            itemmx.Defylst.Qtgcffl1_1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154068), 1);
                            itemmx.Defylst.Qtgcf1_1 = MathExtension.Round(rItem.Qtgc1 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qtgcffl1_2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154078), 1);
                            itemmx.Defylst.Qtgcf1_2 = MathExtension.Round(rItem.Qtgc2 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Gffl1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154088), 1);
                            itemmx.Defylst.Gf1 = MathExtension.Round(rItem.Gf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qgffl1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(60090), 1);
                            itemmx.Defylst.Qgf1 = MathExtension.Round(rItem.Glf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Lrfl = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59956), 1);
                            itemmx.Defylst.Lr1 = MathExtension.Round(rItem.Lr * rItem.Sjgcl, 2);
                            itemmx.Defylst.Sjfl1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59792), 1);
                            itemmx.Defylst.Sj1 = MathExtension.Round(rItem.Sj * rItem.Sjgcl, 2);
                            // The total and unit price are copied as stored, without rounding.
                            itemmx.Defylst.Hj1 = rItem.Zhhj;
                            itemmx.Defylst.Dwdj1 = rItem.Zhdj;

                            foreach (var ritem in rcjs)
                            {
                                // Resources that have a PbParent are left out of every slot.
                                if (ritem.PbParent != null)
                                {
                                    continue;
                                }
                                // In slot 1 no lookup by name is made, so two resources with the
                                // same name in the first child become two separate entries.
                                var rcjitem = new Qddexxc();
                                rcjitem.Dh = ritem.Bh;
                                rcjitem.Gljmc = ritem.Mc;
                                rcjitem.Dw = ritem.Dw;
                                // Quantity is the per-unit consumption Sl scaled by the parent
                                // entry's Yssl and rounded to 6 places: Sl 0.25 with Yssl 40 gives
                                // 10. De1 keeps the unscaled Sl.
                                rcjitem.Sl1 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                rcjitem.Dj = ritem.Xxj;
                                rcjitem.De1 = ritem.Sl;
                                // Amount is XHj scaled by the same Yssl and rounded to 2 places.
                                rcjitem.Je1 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                itemmx.Qddexx.Add(rcjitem);
                                // Only the first instance seen for a code is registered. Later
                                // resources with that code stay in their row only.
                                if (qddexxlst.Any(a => a.Dh == ritem.Bh))
                                {
                                    continue;
                                }
                                qddexxlst.Add(rcjitem);
                            }
                            #endregion
                        }
                        else if (cnt == 2)
                        {
                            #region
                            // Slot 2 uses the same sources as slot 1. Its profit rate field is
                            // named Lrf2, whereas slot 1's is named Lrfl.
                            itemmx.Gcm2 = rcsdwjj;
                            itemmx.Gcxm2 = rItem.Zhmc;
                            itemmx.Dedw2 = rItem.Dw;
                            itemmx.Gcsl2 = rItem.Yssl;
                            itemmx.Debh2 = rItem.Bh;
                            itemmx.Defylst.Qtgcffl2_1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154068), 1);
                            itemmx.Defylst.Qtgcf2_1 = MathExtension.Round(rItem.Qtgc1 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qtgcffl2_2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154078), 1);
                            itemmx.Defylst.Qtgcf2_2 = MathExtension.Round(rItem.Qtgc2 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Gffl2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154088), 1);
                            itemmx.Defylst.Gf2 = MathExtension.Round(rItem.Gf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qgffl2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(60090), 1);
                            itemmx.Defylst.Qgf2 = MathExtension.Round(rItem.Glf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Lrf2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59956), 1);
                            itemmx.Defylst.Lr2 = MathExtension.Round(rItem.Lr * rItem.Sjgcl, 2);
                            itemmx.Defylst.Sjfl2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59792), 1);
                            itemmx.Defylst.Sj2 = MathExtension.Round(rItem.Sj * rItem.Sjgcl, 2);
                            itemmx.Defylst.Hj2 = rItem.Zhhj;
                            itemmx.Defylst.Dwdj2 = rItem.Zhdj;
                            foreach (var ritem in rcjs)
                            {
                                if (ritem.PbParent != null)                                
                                {                                                                       
                                    continue;
                                }
                                // Merges by name Gljmc, not by code. A resource with the same name
                                // but a different code therefore writes into the existing entry,
                                // which keeps the first Dh and Dj.
                                var rcjitem = itemmx.Qddexx.FirstOrDefault(a => a.Gljmc == ritem.Mc);
                                if (rcjitem != null)
                                {
                                    rcjitem.De2 = ritem.Sl;
                                    rcjitem.Sl2 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                    rcjitem.Je2 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                }
                                else
                                {
                                    // A new entry gets only slot 2 values, so its slot 1 fields
                                    // stay at their defaults.
                                    rcjitem = new Qddexxc();
                                    rcjitem.Dh = ritem.Bh;
                                    rcjitem.Dj = ritem.Xxj;
                                    rcjitem.Gljmc = ritem.Mc;
                                    rcjitem.Dw = ritem.Dw;
                                    rcjitem.Sl2 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                    rcjitem.De2= ritem.Sl;
                                    rcjitem.Je2 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                    itemmx.Qddexx.Add(rcjitem);
                                    // Registered by code, the same way as in slot 1.
                                    if (qddexxlst.Any(a => a.Dh == ritem.Bh))
                                    {
                                        continue;
                                    }
                                    qddexxlst.Add(rcjitem);
                                }
                               
                            }
                            #endregion
                        }
                        else if (cnt == 3)
                        {
                            // Slot 3 follows the slot 2 pattern: it fills an entry found by name,
                            // or else creates a new entry and registers it by code.
                            itemmx.Gcm3 = rcsdwjj;
                            itemmx.Gcxm3 = rItem.Zhmc;
                            itemmx.Dedw3 = rItem.Dw;
                            itemmx.Gcsl3 = rItem.Yssl;
                            itemmx.Debh3 = rItem.Bh;
                            itemmx.Defylst.Qtgcffl3_1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154068), 1);
                            itemmx.Defylst.Qtgcf3_1 = MathExtension.Round(rItem.Qtgc1 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qtgcffl3_2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154078), 1);
                            itemmx.Defylst.Qtgcf3_2 = MathExtension.Round(rItem.Qtgc2 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Gffl3 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154088), 1);
                            itemmx.Defylst.Gf3 = MathExtension.Round(rItem.Gf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qgffl3 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(60090), 1);
                            itemmx.Defylst.Qgf3 = MathExtension.Round(rItem.Glf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Lrf3 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59956), 1);
                            itemmx.Defylst.Lr3 = MathExtension.Round(rItem.Lr * rItem.Sjgcl, 2);
                            itemmx.Defylst.Sjfl3 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59792), 1);
                            itemmx.Defylst.Sj3 = MathExtension.Round(rItem.Sj * rItem.Sjgcl, 2);
                            itemmx.Defylst.Hj3 = rItem.Zhhj;
                            itemmx.Defylst.Dwdj3 = rItem.Zhdj;
                            foreach (var ritem in rcjs)
                            {
                                if (ritem.PbParent != null)
                                {
                                    continue;
                                }
                                var rcjitem = itemmx.Qddexx.FirstOrDefault(a => a.Gljmc == ritem.Mc);
                                if (rcjitem != null)
                                {
                                    rcjitem.De3 = ritem.Sl;
                                    rcjitem.Sl3 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                    rcjitem.Je3 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                }
                                else
                                {
                                    rcjitem = new Qddexxc();
                                    rcjitem.Dh = ritem.Bh;
                                    rcjitem.Dj = ritem.Xxj;
                                    rcjitem.Gljmc = ritem.Mc;
                                    rcjitem.Dw = ritem.Dw;
                                    rcjitem.Sl3 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                    rcjitem.De3 = ritem.Sl;
                                    rcjitem.Je3 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                    itemmx.Qddexx.Add(rcjitem);
                                    if (qddexxlst.Any(a => a.Dh == ritem.Bh))
                                    {
                                        continue;
                                    }
                                    qddexxlst.Add(rcjitem);
                                }
                                
                            }
                        }
                        else if (cnt == 4)
                        {
                            // Slot 4 follows the same pattern and is the last slot. Children
                            // counted after it write nothing.
                            itemmx.Gcm4 = rcsdwjj;
                            itemmx.Gcxm4 = rItem.Zhmc;
                            itemmx.Dedw4 = rItem.Dw;
                            itemmx.Gcsl4 = rItem.Yssl;
                            itemmx.Debh4 = rItem.Bh;
                            itemmx.Defylst.Qtgcffl4_1 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154068), 1);
                            itemmx.Defylst.Qtgcf4_1 = MathExtension.Round(rItem.Qtgc1 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qtgcffl4_2 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154078), 1);
                            itemmx.Defylst.Qtgcf4_2 = MathExtension.Round(rItem.Qtgc2 * rItem.Sjgcl, 2);
                            itemmx.Defylst.Gffl4 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(154088), 1);
                            itemmx.Defylst.Gf4 = MathExtension.Round(rItem.Gf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Qgffl4 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(60090), 1);
                            itemmx.Defylst.Qgf4 = MathExtension.Round(rItem.Glf * rItem.Sjgcl, 2);
                            itemmx.Defylst.Lrf4 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59956), 1);
                            itemmx.Defylst.Lr4 = MathExtension.Round(rItem.Lr * rItem.Sjgcl, 2);
                            itemmx.Defylst.Sjfl4 = ComputeAmountByCode(rItem, StringTable.StringLookup.GetString(59792), 1);
                            itemmx.Defylst.Sj4 = MathExtension.Round(rItem.Sj * rItem.Sjgcl, 2);
                            itemmx.Defylst.Hj4 = rItem.Zhhj;
                            itemmx.Defylst.Dwdj4 = rItem.Zhdj;
                            foreach (var ritem in rcjs)
                            {
                                if (ritem.PbParent != null)
                                {
                                    continue;
                                }
                                var rcjitem = itemmx.Qddexx.FirstOrDefault(a => a.Gljmc == ritem.Mc);
                                if (rcjitem != null)
                                {
                                    rcjitem.De4 = ritem.Sl;
                                    rcjitem.Sl4 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                    rcjitem.Je4 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                }
                                else
                                {
                                    rcjitem = new Qddexxc();
                                    rcjitem.Dh = ritem.Bh;
                                    rcjitem.Dj = ritem.Xxj;
                                    rcjitem.Gljmc = ritem.Mc;
                                    rcjitem.Dw = ritem.Dw;
                                    rcjitem.Sl4 = MathExtension.Round(ritem.Sl * ritem.DeParent.Yssl, 6);
                                    rcjitem.De4 = ritem.Sl;
                                    rcjitem.Je4 = MathExtension.Round(ritem.XHj * ritem.DeParent.Yssl, 2);
                                    itemmx.Qddexx.Add(rcjitem);
                                    if (qddexxlst.Any(a => a.Dh == ritem.Bh))
                                    {
                                        continue;
                                    }
                                    qddexxlst.Add(rcjitem);
                                }
                                
                            }
                        }
                        // Not reached for children skipped because they have no resources.
                        cnt++;
                    }
                    #endregion

                    // Row-level resource totals sum the four slots. For example, Sl1 10 and Sl2 4
                    // give Sl 14, and the Je fields add up the same way.
                    foreach (var qddexx in itemmx.Qddexx)
                    {
                        qddexx.Sl = qddexx.Sl1 + qddexx.Sl2 + qddexx.Sl3 + qddexx.Sl4;
                        qddexx.Je = qddexx.Je1 + qddexx.Je2 + qddexx.Je3 + qddexx.Je4;
                    }

                    // Row fee totals add the slot amounts for each fee kind.
                    itemmx.Defylst.Qtgcf1 = itemmx.Defylst.Qtgcf1_1 + itemmx.Defylst.Qtgcf2_1 + itemmx.Defylst.Qtgcf3_1 + itemmx.Defylst.Qtgcf4_1;
                    itemmx.Defylst.Qtgcf2 = itemmx.Defylst.Qtgcf1_2 + itemmx.Defylst.Qtgcf2_2 + itemmx.Defylst.Qtgcf3_2 + itemmx.Defylst.Qtgcf4_2;
                    itemmx.Defylst.Qgf = itemmx.Defylst.Qgf1 + itemmx.Defylst.Qgf2 + itemmx.Defylst.Qgf3 + itemmx.Defylst.Qgf4;
                    itemmx.Defylst.Gf = itemmx.Defylst.Gf1 + itemmx.Defylst.Gf2 + itemmx.Defylst.Gf3 + itemmx.Defylst.Gf4;
                    itemmx.Defylst.Lr = itemmx.Defylst.Lr1 + itemmx.Defylst.Lr2 + itemmx.Defylst.Lr3 + itemmx.Defylst.Lr4;
                    itemmx.Defylst.Sj = itemmx.Defylst.Sj1 + itemmx.Defylst.Sj2 + itemmx.Defylst.Sj3 + itemmx.Defylst.Sj4;
                    // Added both to the result and to this parent's row list used for totals.
                    mxlst.Add(itemmx);
                    lstmx.Add(itemmx);
                   
                    // Only the parent's last group runs this step. The match is made by Equals
                    // against the final element of the group list.
                    if (item.Equals(tmpMxs[tmpMxs.Count - 1]))
                    {

                        // Walks every distinct resource code collected across this parent's rows.
                        foreach (var qdonedezc in qddexxlst)
                        {
                            // Adds a placeholder with code, name, unit and price but no
                            // quantities, so the last row lists every resource of the parent. This
                            // also ensures the lookup below finds an entry.
                            if (!itemmx.Qddexx.Any(a => a.Dh == qdonedezc.Dh && a.Gljmc == qdonedezc.Gljmc))
                            {
                                var newbjitem = new Qddexxc();
                                newbjitem.Dh = qdonedezc.Dh;
                                newbjitem.Gljmc = qdonedezc.Gljmc;
                                newbjitem.Dw = qdonedezc.Dw;
                                newbjitem.Dj = qdonedezc.Dj;                            
                                itemmx.Qddexx.Add(newbjitem);
                            }

                            qddexx1Sl = 0m;
                            qddexx1Je = 0m;
                            // Adds the Sl and Je of the first entry with this code in each of the
                            // parent's rows, including the last row before it is overwritten. For
                            // example, rows holding 14 and 6 give 20.
                            foreach (var qd2item in lstmx)
                            {
                                var mxoneqdexx1 = qd2item.Qddexx.FirstOrDefault(a => a.Dh == qdonedezc.Dh);
                                if (mxoneqdexx1 != null)
                                {
                                    qddexx1Sl += mxoneqdexx1.Sl;
                                    qddexx1Je += mxoneqdexx1.Je;
                                }
                            }
                            // The last row's entry now carries parent-wide totals, while earlier
                            // rows keep their own sums.
                            var xh1 = itemmx.Qddexx.FirstOrDefault(a => a.Dh == qdonedezc.Dh && a.Gljmc == qdonedezc.Gljmc);
                            if (xh1 != null)
                            {
                                xh1.Sl = qddexx1Sl;
                                xh1.Je = qddexx1Je;
                            }
                        }
          
                        // Parent-level fee totals come from the last group's Qd and are set on the
                        // last row only.
                        itemmx.Defylst.Qtgcfhj1 = itemqd.Qtgc1;
                        itemmx.Defylst.Qtgcfhj2 = itemqd.Qtgc2;
                        itemmx.Defylst.Qgfhj = itemqd.Glf;
                        itemmx.Defylst.Gfhj = itemqd.Gf;
                        itemmx.Defylst.Lrhj = itemqd.Lr;
                        itemmx.Defylst.Sjhj = itemqd.Sj;
                        itemmx.Defylst.Hjzh = itemqd.Zhhj;
                        itemmx.Defylst.Dwdj = itemqd.Zhdj;
                        // Clears the Qddj inside Defylst, while the row's own Qddj keeps Zhdj
                        // unless zeroAmounts clears it below.
                        itemmx.Defylst.Qddj = 0;
                    }
                }
            }

            // Class-level switch that blanks money figures on every row after all rows are built.
            if (zeroAmounts)
            {
                // Clears every slot's rates, amounts, totals and unit prices. Header quantities
                // such as Qdsl and Gcsl1 to Gcsl4 are left as they are.
                foreach (var item in mxlst)
                {
                    item.Defylst.Qtgcffl1_1 = 0;
                    item.Defylst.Qtgcf1_1 = 0;
                    item.Defylst.Qtgcffl1_2 = 0;
                    item.Defylst.Qtgcf1_2 = 0;
                    item.Defylst.Gffl1 = 0;
                    item.Defylst.Gf1 = 0;
                    item.Defylst.Qgffl1 = 0;
                    item.Defylst.Qgf1 = 0;
                    item.Defylst.Lrfl = 0;
                    item.Defylst.Lr1 = 0;
                    item.Defylst.Sjfl1 = 0;
                    item.Defylst.Sj1 = 0;
                    item.Defylst.Hj1 = 0;
                    item.Defylst.Dwdj1 = 0;

                    item.Defylst.Qtgcffl2_1 = 0;
                    item.Defylst.Qtgcf2_1 = 0;
                    item.Defylst.Qtgcffl2_2 = 0;
                    item.Defylst.Qtgcf2_2 = 0;
                    item.Defylst.Gffl2 = 0;
                    item.Defylst.Gf2 = 0;
                    item.Defylst.Qgffl2 = 0;
                    item.Defylst.Qgf2 = 0;
                    item.Defylst.Lrf2 = 0;
                    item.Defylst.Lr2 = 0;
                    item.Defylst.Sjfl2 = 0;
                    item.Defylst.Sj2 = 0;
                    item.Defylst.Hj2 = 0;
                    item.Defylst.Dwdj2 = 0;

                    item.Defylst.Qtgcffl3_1 = 0;
                    item.Defylst.Qtgcf3_1 = 0;
                    item.Defylst.Qtgcffl3_2 = 0;
                    item.Defylst.Qtgcf3_2 = 0;
                    item.Defylst.Gffl3 = 0;
                    item.Defylst.Gf3 = 0;
                    item.Defylst.Qgffl3 = 0;
                    item.Defylst.Qgf3 = 0;
                    item.Defylst.Lrf3 = 0;
                    item.Defylst.Lr3 = 0;
                    item.Defylst.Sjfl3 = 0;
                    item.Defylst.Sj3 = 0;
                    item.Defylst.Hj3 = 0;
                    item.Defylst.Dwdj3 = 0;

                    item.Defylst.Qtgcffl4_1 = 0;
                    item.Defylst.Qtgcf4_1 = 0;
                    item.Defylst.Qtgcffl4_2 = 0;
                    item.Defylst.Qtgcf4_2 = 0;
                    item.Defylst.Gffl4 = 0;
                    item.Defylst.Gf4 = 0;
                    item.Defylst.Qgffl4 = 0;
                    item.Defylst.Qgf4 = 0;
                    item.Defylst.Lrf4 = 0;
                    item.Defylst.Lr4 = 0;
                    item.Defylst.Sjfl4 = 0;
                    item.Defylst.Sj4 = 0;
                    item.Defylst.Hj4 = 0;
                    item.Defylst.Dwdj4 = 0;


                    // Clears the last-row parent totals, which other rows never had set.
                    item.Defylst.Qtgcfhj1 = 0;
                    item.Defylst.Qtgcfhj2 = 0;
                    item.Defylst.Qgfhj = 0;
                    item.Defylst.Gfhj = 0;
                    item.Defylst.Lrhj = 0;
                    item.Defylst.Sjhj = 0;
                    item.Defylst.Hjzh = 0;
                    item.Defylst.Dwdj = 0;
                    item.Defylst.Qddj = 0;
                    // Clears the row's own Qddj, which was filled from Zhdj.
                    item.Qddj = 0;

                    // Clears the row-level fee sums.
                    item.Defylst.Qtgcf1 = 0;
                    item.Defylst.Qtgcf2 = 0;
                    item.Defylst.Qgf = 0;
                    item.Defylst.Gf = 0;
                    item.Defylst.Lr = 0;
                    item.Defylst.Sj = 0;

                    // Clears resource prices, per-unit consumptions and amounts. Sl and Sl1 to Sl4
                    // are not touched, so quantities still appear.
                    foreach (var itemdeexx in item.Qddexx)
                    {
                        itemdeexx.Je = 0;
                        itemdeexx.Dj = 0;
                        itemdeexx.De1 = 0;
                        itemdeexx.Je1 = 0;
                        itemdeexx.De2 = 0;
                        itemdeexx.Je2 = 0;
                        itemdeexx.De3 = 0;
                        itemdeexx.Je3 = 0;
                        itemdeexx.De4 = 0;
                        itemdeexx.Je4 = 0;
                    }
                }
            }
            // Rows are in parent order and then group order. Each parent's final row holds the
            // combined resource and fee totals.
            return mxlst;
        }
    }
}
