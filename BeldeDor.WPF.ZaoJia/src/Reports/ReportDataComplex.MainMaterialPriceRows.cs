/*
 * Turns each material price entry that passes PredicateCache.Instance.HasYzfWithZcde into one or
 * more Zccldjjs report rows. The ZaoJia_GC_ClZcde entries under all of a material's ListYzf are
 * pooled and cut into consecutive groups of at most three. Each group becomes one row, and its
 * entries fill slots 1, 2 and 3 in order. For each slot the method sums costs into Defylst and
 * merges ListZcrcj items into the shared Qddexx detail list by their Bh code. Slot figures are
 * then combined into row-level totals before the row is added.
 */
using DataAccess;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.Report;
using StringTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Zccldjjs> BuildReportRows3(ZaoJia_Property prop, RptGcInfo gcinfo, ReportModel reportModel)
        {
            List<Zccldjjs> zccldjjss = new List<Zccldjjs>();
            // Only materials matching the cached predicate are processed, and the result keeps the
            // order of gDicClysj.
            List<ZaoJia_GC_Clysj> clysjList = prop.dwgc_data.gGchz.gDicClysj.Where(PredicateCache.Instance.HasYzfWithZcde).ToList();
            if (!clysjList.Any())
            {
                // Returns an empty list, not null, when no material qualifies, so callers can
                // enumerate the result without a check.
                return zccldjjss;
            }
            foreach (ZaoJia_GC_Clysj clysj in clysjList)
            {
                // Entries are pooled in ListYzf order and then in each ListZcde order. This order
                // alone decides which slot of which row an entry lands in.
                List<ZaoJia_GC_ClZcde> zcdeList = new List<ZaoJia_GC_ClZcde>();
                foreach (ZaoJia_GC_ClYzf yzf in clysj.ListYzf)
                {
                    zcdeList.AddRange(yzf.ListZcde);
                }
                List<List<ZaoJia_GC_ClZcde>> groups = new List<List<ZaoJia_GC_ClZcde>>();
                int offset = 0;
                // The loop stops once offset reaches Count, so an exact multiple of three adds no
                // empty group.
                while (offset < zcdeList.Count)
                {
                    if (zcdeList.Count - offset >= 3)
                    {
                        // For example, seven entries give groups of 3, 3 and 1. That makes three
                        // rows for this material, each repeating its Mc, Dw and rounded Ysj.
                        groups.Add(zcdeList.Skip(offset).Take(3).ToList());
                        offset += 3;
                    }
                    else
                    {
                        // The remainder of one or two entries becomes the final, shorter group, so
                        // its row leaves slots 2 or 3 unset.
                        groups.Add(zcdeList.Skip(offset).Take(zcdeList.Count - offset).ToList());
                        break;
                    }
                }
                using (List<List<ZaoJia_GC_ClZcde>>.Enumerator groupEnumerator = groups.GetEnumerator())
                {
                    while (groupEnumerator.MoveNext())
                    {
                        List<ZaoJia_GC_ClZcde> group = groupEnumerator.Current;
                        // Each group gets a fresh row, so Defylst sums and Qddexx items never
                        // carry over between groups of the same material.
                        Zccldjjs zccldjjs = new Zccldjjs();
                        zccldjjs.Clmc = clysj.Mc;
                        zccldjjs.Cldw = clysj.Dw;
                        zccldjjs.Clsl = 0m;
                        // Cldj is rounded once per row from the material's Ysj. Clsl is fixed at
                        // zero in this method.
                        zccldjjs.Cldj = clysj.Ysj.Round(2);
                        // Slots are numbered from 1. A group never holds more than three entries,
                        // so the three branches below cover every entry.
                        int index = 1;
                        foreach (ZaoJia_GC_ClZcde zcde in group)
                        {
                            // The lookup runs for every entry before its slot is chosen, so a
                            // group of three makes three DbEntrance calls.
                            string de = DbEntrance.getInstance().GetDeZj(zcde.DekID, HardwareInfo.MingChengChuLi(zcde.Debh));
                            if (index == 1)
                            {
                                zccldjjs.Gcm1 = de;
                                zccldjjs.Gcxm1 = zcde.Demc;
                                zccldjjs.Dedw1 = zcde.Dw;
                                zccldjjs.Gcsl1 = zcde.Sl;
                                zccldjjs.Debh1 = zcde.Debh;
                                // Slot 1 always appends a new Qddexx item for every ListZcrcj
                                // element without checking for an existing Dh. Slots 2 and 3 later
                                // merge into these items.
                                foreach (ZaoJia_GC_DeRcjXs rcj in zcde.ListZcrcj)
                                {
                                    // Each product is rounded before it is added, so Zjf1 is a sum
                                    // of rounded lines. For example, Csj 10, Tzxh 2 and Sl 3 add
                                    // 60.00.
                                    zccldjjs.Defylst.Zjf1 += (rcj.Csj * rcj.Tzxh * zcde.Sl).Round(2);
                                    zccldjjs.Defylst.Def1_2 += (rcj.Csj * rcj.Tzxh * zcde.Sl * zcde.Gysg).Round(2);
                                    // Only items whose Dw equals the looked-up string feed Def1_1,
                                    // which is the base for Fzscf1 below.
                                    if (rcj.Dw == StringLookup.GetString(75018))
                                    {
                                        zccldjjs.Defylst.Def1_1 += rcj.Csj * rcj.Tzxh * zcde.Sl * zcde.Fzsc;
                                    }
                                    Qddexxc item = new Qddexxc
                                    {
                                        Dh = rcj.Bh,
                                        Gljmc = rcj.Mc,
                                        Dw = rcj.Dw,
                                        Sl1 = zcde.Sl.Round(3),
                                        Dj = rcj.Csj.Round(2),
                                        De1 = rcj.Tzxh.Round(2),
                                        Je1 = (rcj.Csj * rcj.Tzxh * zcde.Sl).Round(2)
                                    };
                                    zccldjjs.Qddexx.Add(item);
                                }
                                // These slot figures are set after the loop because Def1_1 and
                                // Def1_2 are only complete once every ListZcrcj item has been
                                // added.
                                zccldjjs.Defylst.Fzscffl1 = zcde.Fzsc;
                                zccldjjs.Defylst.Gyffl1 = zcde.Gysg;
                                zccldjjs.Defylst.Fzscf1 = (zccldjjs.Defylst.Def1_1 * zcde.Fzsc).Round(2);
                                zccldjjs.Defylst.Gyf1 = (zccldjjs.Defylst.Def1_2 * zcde.Gysg).Round(2);
                                // The slot total is Zjf1 + Fzscf1 + Gyf1, rounded to two places.
                                zccldjjs.Defylst.Hj1 = (zccldjjs.Defylst.Zjf1 + zccldjjs.Defylst.Fzscf1 + zccldjjs.Defylst.Gyf1).Round(2);
                            }
                            else if (index == 2)
                            {
                                zccldjjs.Gcm2 = de;
                                zccldjjs.Gcxm2 = zcde.Demc;
                                zccldjjs.Dedw2 = zcde.Dw;
                                zccldjjs.Gcsl2 = zcde.Sl;
                                zccldjjs.Debh2 = zcde.Debh;
                                // Slot 2 follows the same accumulation as slot 1, but it writes
                                // the Sl2, De2 and Je2 columns.
                                using (IEnumerator<ZaoJia_GC_DeRcjXs> rcjEnumerator = zcde.ListZcrcj.GetEnumerator())
                                {
                                    while (rcjEnumerator.MoveNext())
                                    {
                                        ZaoJia_GC_DeRcjXs rcjItem = rcjEnumerator.Current;
                                        zccldjjs.Defylst.Zjf2 += (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl).Round(2);
                                        zccldjjs.Defylst.Def2_2 += (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl * zcde.Gysg).Round(2);
                                        if (rcjItem.Dw == StringLookup.GetString(75018))
                                        {
                                            zccldjjs.Defylst.Def2_1 += (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl * zcde.Fzsc).Round(2);
                                        }
                                        // Matching on Dh lets one detail line show the same code's
                                        // figures from several slots. If slot 1 added two items
                                        // with the same code, the first one receives these values.
                                        Qddexxc existing = zccldjjs.Qddexx.FirstOrDefault(q => q.Dh == rcjItem.Bh);
                                        if (existing != null)
                                        {
                                            existing.Sl2 = zcde.Sl.Round(2);
                                            existing.De2 = rcjItem.Tzxh.Round(2);
                                            existing.Je2 = (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl).Round(2);
                                        }
                                        else
                                        {
                                            // A code that slot 1 did not have gets a new line with
                                            // only the slot 2 columns set.
                                            Qddexxc item = new Qddexxc
                                            {
                                                Dh = rcjItem.Bh,
                                                Gljmc = rcjItem.Mc,
                                                Dw = rcjItem.Dw,
                                                Dj = rcjItem.Csj,
                                                Sl2 = zcde.Sl.Round(3),
                                                De2 = rcjItem.Tzxh.Round(2),
                                                Je2 = (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl).Round(2)
                                            };
                                            zccldjjs.Qddexx.Add(item);
                                        }
                                    }
                                }
                                zccldjjs.Defylst.Fzscffl2 = zcde.Fzsc;
                                zccldjjs.Defylst.Gyffl2 = zcde.Gysg;
                                // Fzscf2 and Gyf2 use the finished Def2_1 and Def2_2 sums, so they
                                // must stay after the loop.
                                zccldjjs.Defylst.Fzscf2 = (zccldjjs.Defylst.Def2_1 * zcde.Fzsc).Round(2);
                                zccldjjs.Defylst.Gyf2 = (zccldjjs.Defylst.Def2_2 * zcde.Gysg).Round(2);
                                zccldjjs.Defylst.Hj2 = (zccldjjs.Defylst.Zjf2 + zccldjjs.Defylst.Fzscf2 + zccldjjs.Defylst.Gyf2).Round(2);
                            }
                            else if (index == 3)
                            {
                                zccldjjs.Gcm3 = de;
                                zccldjjs.Gcxm3 = zcde.Demc;
                                zccldjjs.Dedw3 = zcde.Dw;
                                zccldjjs.Gcsl3 = zcde.Sl;
                                zccldjjs.Debh3 = zcde.Debh;
                                // Slot 3 mirrors slot 2 and merges into lines added by either
                                // earlier slot.
                                using (IEnumerator<ZaoJia_GC_DeRcjXs> rcjEnumerator = zcde.ListZcrcj.GetEnumerator())
                                {
                                    while (rcjEnumerator.MoveNext())
                                    {
                                        ZaoJia_GC_DeRcjXs rcjItem = rcjEnumerator.Current;
                                        zccldjjs.Defylst.Zjf3 += (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl).Round(2);
                                        zccldjjs.Defylst.Def3_2 += (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl * zcde.Gysg).Round(2);
                                        if (rcjItem.Dw == StringLookup.GetString(75018))
                                        {
                                            zccldjjs.Defylst.Def3_1 += (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl * zcde.Fzsc).Round(2);
                                        }
                                        // A code already added by slot 1 or slot 2 gets its Sl3,
                                        // De3 and Je3 filled in on that same line.
                                        Qddexxc existing = zccldjjs.Qddexx.FirstOrDefault(q => q.Dh == rcjItem.Bh);
                                        if (existing != null)
                                        {
                                            existing.Sl3 = zcde.Sl.Round(2);
                                            existing.De3 = rcjItem.Tzxh.Round(2);
                                            existing.Je3 = (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl).Round(2);
                                        }
                                        else
                                        {
                                            Qddexxc item = new Qddexxc
                                            {
                                                Dh = rcjItem.Bh,
                                                Gljmc = rcjItem.Mc,
                                                Dw = rcjItem.Dw,
                                                Dj = rcjItem.Csj,
                                                Sl3 = zcde.Sl.Round(2),
                                                De3 = rcjItem.Tzxh.Round(2),
                                                Je3 = (rcjItem.Csj * rcjItem.Tzxh * zcde.Sl).Round(2)
                                            };
                                            zccldjjs.Qddexx.Add(item);
                                        }
                                    }
                                }
                                // As for the other slots, these depend on the finished Def3_1 and
                                // Def3_2 sums.
                                zccldjjs.Defylst.Fzscffl3 = zcde.Fzsc;
                                zccldjjs.Defylst.Gyffl3 = zcde.Gysg;
                                zccldjjs.Defylst.Fzscf3 = (zccldjjs.Defylst.Def3_1 * zcde.Fzsc).Round(2);
                                zccldjjs.Defylst.Gyf3 = (zccldjjs.Defylst.Def3_2 * zcde.Gysg).Round(2);
                                zccldjjs.Defylst.Hj3 = (zccldjjs.Defylst.Zjf3 + zccldjjs.Defylst.Fzscf3 + zccldjjs.Defylst.Gyf3).Round(2);
                            }
                            // Moves to the next slot even when an entry has no ListZcrcj items, so
                            // positions stay tied to group order.
                            index++;
                        }
                        // Runs only after all slots are filled, so each merged line combines its
                        // slot columns. For example, Sl1 2 with De1 1.5 plus Sl2 4 with De2 0.5
                        // gives Sl 5.
                        foreach (Qddexxc row in zccldjjs.Qddexx)
                        {
                            row.Sl = row.Sl1 * row.De1 + row.Sl2 * row.De2 + row.Sl3 * row.De3;
                            row.Je = row.Je1 + row.Je2 + row.Je3;
                        }
                        // Row totals add the three slot figures without rounding again. Each
                        // figure was already rounded when it was computed.
                        zccldjjs.Defylst.Zjf = zccldjjs.Defylst.Zjf1 + zccldjjs.Defylst.Zjf2 + zccldjjs.Defylst.Zjf3;
                        zccldjjs.Defylst.Gyf = zccldjjs.Defylst.Gyf1 + zccldjjs.Defylst.Gyf2 + zccldjjs.Defylst.Gyf3;
                        zccldjjs.Defylst.Fzscf = zccldjjs.Defylst.Fzscf1 + zccldjjs.Defylst.Fzscf2 + zccldjjs.Defylst.Fzscf3;
                        zccldjjs.Defylst.Hj = zccldjjs.Defylst.Hj1 + zccldjjs.Defylst.Hj2 + zccldjjs.Defylst.Hj3;
                        // The row is added only after its totals are set, and rows are added in
                        // group order.
                        zccldjjss.Add(zccldjjs);
                    }
                }
            }
            // Rows for each material appear together, in gDicClysj order, with one row per group
            // of up to three entries.
            return zccldjjss;
        }
    }
}
