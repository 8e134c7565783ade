/*
 * Builds two sets of report rows from the project's material budget price entries (gDicClysj).
 * BuildCostReportRows filters these materials and gathers the ListZbysde entries under each one's
 * ListYzf. It packs them three at a time into Zccldjjs rows: slots 1–3 carry quota info, Qddexx
 * gets per-resource lines, and Defylst gets fee figures that are then totalled across the slots.
 * BuildSubItemColumns collects resource entries by distinct name across all materials and cuts the
 * names into groups of eight, each group forming the column headers of one FzrcjDwSl row. For
 * every header row it then adds one Fzscrcjxx line per material, with summed quantities under each
 * column. The two methods do not call each other; each reads curProject's data and returns a newly
 * built list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.Report;
using System.Data;
using BeldeDor.WPF.ZaoJia.Common;
using DataAccess;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表数据准备（通用部分）
    /// </summary>
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        /// <summary>
        /// 准备主材表--取定额
        /// </summary>
        /// <param name="curProject"></param>
        /// <param name="curReport"></param>
        /// <param name="reportModel"></param>
        /// <returns></returns>
        private List<Zccldjjs> BuildCostReportRows(ZaoJia_Property curProject, RptGcInfo curReport, ReportModel reportModel)
        {
            // Returned empty when no material passes the filter below, or when the kept materials
            // have no ListZbysde entries at all.
            var res = new List<Zccldjjs>();

            // Keeps a material if any of SfZcje, SfZffycl or SfZffyjs is set, or if SfZfsbf is set
            // and IsSbf() also holds; filtering runs over a new list of gDicClysj's items.
            var list_Clysj = curProject.dwgc_data.gGchz.gDicClysj.ToList().Where(
                                                    a => a.SfZcje || a.SfZffycl || a.SfZffyjs || (a.SfZfsbf && a.IsSbf())).ToList();

            if (!list_Clysj.Any()) return res;

            foreach (var itemYsj in list_Clysj)
            {
                // Flattens every ListZbysde of every ListYzf of this material, keeping their
                // order; a material whose lists are all empty yields no chunks and so contributes
                // no row.
                var listdes = new List<ZaoJia_GC_ClZbysde>();

                foreach (var item_yzf in itemYsj.ListYzf)
                {
                    listdes.AddRange(item_yzf.ListZbysde);
                }

                var splitDes = new List<List<ZaoJia_GC_ClZbysde>>();
                // Cuts listdes into consecutive chunks of at most three, e.g. 7 entries give
                // chunks of 3, 3 and 1; the break ends the loop after the short tail chunk, and a
                // count that is an exact multiple of three never reaches it.
                for (int i = 0; i < listdes.Count(); i += 3)
                {
                    if (listdes.Count() - i >= 3)
                    {
                        splitDes.Add(listdes.Skip(i).Take(3).ToList());
                    }
                    else
                    {
                        splitDes.Add(listdes.Skip(i).Take(listdes.Count() - i).ToList());
                        break;
                    }
                }

                foreach (var items in splitDes)
                {
                    // One output row per chunk, so a material with more than three entries spans
                    // several rows that repeat the same Clmc, Cldw and Cldj.
                    var zccldjjs = new Zccldjjs();

                    zccldjjs.Clmc = itemYsj.Mc;
                    zccldjjs.Cldw = itemYsj.Dw;
                    // Clsl is set to 0 here and this method does not change it later.
                    zccldjjs.Clsl = 0;
                    zccldjjs.Cldj = itemYsj.Ysj.Round();//材料预算价

                    // index counts entries within the chunk, so the k-th entry fills the slot-k
                    // fields (…1, …2 or …3) of the row.
                    var index = 1;
                    foreach (var itemync in items)
                    {
                        //获取带有安装内容
                        string demcString = DbEntrance.getInstance().GetDeZj(itemync.DekID, HardwareInfo.MingChengChuLi(itemync.Debh));

                        // Slot 1: each resource in ListZcrcj adds Csj × Tzxh × Sl to Zjf1, e.g.
                        // Csj 2, Tzxh 3 and Sl 10 add 60. Def1_2 adds the same product also
                        // multiplied by Gysg. Only resources whose Dw is "元" add to Def1_1, with
                        // the product also multiplied by Fzsc.
                        if (index == 1)
                        {
                            zccldjjs.Gcm1 = demcString;
                            zccldjjs.Gcxm1 = itemync.Demc;
                            zccldjjs.Dedw1 = itemync.Dw;
                            zccldjjs.Gcsl1 = itemync.Sl;
                            zccldjjs.Debh1 = itemync.Debh;

                            foreach (var ryys in itemync.ListZcrcj)
                            {
                                zccldjjs.Defylst.Zjf1 += (ryys.Csj * ryys.Tzxh * itemync.Sl).Round();
                                zccldjjs.Defylst.Def1_2 += (ryys.Csj * ryys.Tzxh * itemync.Sl * itemync.Gysg).Round();
                                if (ryys.Dw == "元") zccldjjs.Defylst.Def1_1 += ryys.Csj * ryys.Tzxh * itemync.Sl * itemync.Fzsc;

                                // In slot 1 every resource starts a fresh Qddexxc line with no
                                // lookup by Dh; these lines are the ones slots 2 and 3 later match
                                // against.
                                var model1 = new Qddexxc();
                                model1.Dh = ryys.Bh;
                                model1.Gljmc = ryys.Mc;
                                model1.Dw = ryys.Dw;
                                model1.Sl1 = itemync.Sl.Round(3);
                                model1.Dj = ryys.Csj.Round();
                                model1.De1 = ryys.Tzxh.Round();
                                model1.Je1 = (ryys.Csj * ryys.Tzxh * itemync.Sl).Round();

                                zccldjjs.Qddexx.Add(model1);
                            }

                            // Fee figures come from the sums just gathered: Fzscf1 is Def1_1 times
                            // Fzsc, Gyf1 is Def1_2 times Gysg, and Hj1 adds both to Zjf1, each
                            // result rounded.
                            zccldjjs.Defylst.Fzscffl1 = itemync.Fzsc;
                            zccldjjs.Defylst.Gyffl1 = itemync.Gysg;
                            zccldjjs.Defylst.Fzscf1 = (zccldjjs.Defylst.Def1_1 * itemync.Fzsc).Round();
                            zccldjjs.Defylst.Gyf1 = (zccldjjs.Defylst.Def1_2 * itemync.Gysg).Round();
                            zccldjjs.Defylst.Hj1 = (zccldjjs.Defylst.Zjf1 + zccldjjs.Defylst.Fzscf1 + zccldjjs.Defylst.Gyf1).Round();
                        }
                        else if (index == 2)
                        {
                            zccldjjs.Gcm2 = demcString;
                            zccldjjs.Gcxm2 = itemync.Demc;
                            zccldjjs.Dedw2 = itemync.Dw;
                            zccldjjs.Gcsl2 = itemync.Sl;
                            zccldjjs.Debh2 = itemync.Debh;

                            foreach (var rcjItem in itemync.ListZcrcj)
                            {
                                zccldjjs.Defylst.Zjf2 += (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl).Round();
                                zccldjjs.Defylst.Def2_2 += (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl * itemync.Gysg).Round();
                                if (rcjItem.Dw == "元") zccldjjs.Defylst.Def2_1 += (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl * itemync.Fzsc).Round();

                                // Looks up an existing line whose Dh equals the resource's Bh, so
                                // a resource already listed in slot 1 gets its slot-2 quantity,
                                // quota and amount on that same line; the first match wins.
                                var model1 = zccldjjs.Qddexx.FirstOrDefault(x => x.Dh == rcjItem.Bh);
                                if (model1 != null)
                                {
                                    model1.Sl2 = itemync.Sl.Round(2);
                                    model1.De2 = rcjItem.Tzxh.Round();
                                    model1.Je2 = (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl).Round();
                                }
                                else
                                {
                                    // Without a match a new line is started that carries only
                                    // slot-2 values, leaving its slot-1 fields as a new Qddexxc
                                    // holds them.
                                    var model2 = new Qddexxc();
                                    model2.Dh = rcjItem.Bh;
                                    model2.Gljmc = rcjItem.Mc;
                                    model2.Dw = rcjItem.Dw;
                                    model2.Dj = rcjItem.Csj;
                                    model2.Sl2 = itemync.Sl.Round(3);
                                    model2.De2 = rcjItem.Tzxh.Round();
                                    model2.Je2 = (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl).Round();

                                    zccldjjs.Qddexx.Add(model2);
                                }
                            }

                            // Same fee derivation as slot 1, using Def2_1 and Def2_2 with this
                            // entry's Fzsc and Gysg.
                            zccldjjs.Defylst.Fzscffl2 = itemync.Fzsc;
                            zccldjjs.Defylst.Gyffl2 = itemync.Gysg;
                            zccldjjs.Defylst.Fzscf2 = (zccldjjs.Defylst.Def2_1 * itemync.Fzsc).Round();
                            zccldjjs.Defylst.Gyf2 = (zccldjjs.Defylst.Def2_2 * itemync.Gysg).Round();
                            zccldjjs.Defylst.Hj2 = (zccldjjs.Defylst.Zjf2 + zccldjjs.Defylst.Fzscf2 + zccldjjs.Defylst.Gyf2).Round();
                        }
                        else if (index == 3)
                        {
                            // Slot 3 repeats slot 2's steps with the …3 fields, merging by code
                            // into lines created by slots 1 or 2.
                            zccldjjs.Gcm3 = demcString;
                            zccldjjs.Gcxm3 = itemync.Demc;
                            zccldjjs.Dedw3 = itemync.Dw;
                            zccldjjs.Gcsl3 = itemync.Sl;
                            zccldjjs.Debh3 = itemync.Debh;

                            foreach (var rcjItem in itemync.ListZcrcj)
                            {
                                zccldjjs.Defylst.Zjf3 += (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl).Round();
                                zccldjjs.Defylst.Def3_2 += (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl * itemync.Gysg).Round();
                                if (rcjItem.Dw == "元") zccldjjs.Defylst.Def3_1 += (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl * itemync.Fzsc).Round();

                                var model1 = zccldjjs.Qddexx.FirstOrDefault(x => x.Dh == rcjItem.Bh);
                                if (model1 != null)
                                {
                                    model1.Sl3 = itemync.Sl.Round(2);
                                    model1.De3 = rcjItem.Tzxh.Round();
                                    model1.Je3 = (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl).Round();
                                }
                                else
                                {
                                    var model2 = new Qddexxc();
                                    model2.Dh = rcjItem.Bh;
                                    model2.Gljmc = rcjItem.Mc;
                                    model2.Dw = rcjItem.Dw;
                                    model2.Dj = rcjItem.Csj;
                                    model2.Sl3 = itemync.Sl.Round(2);
                                    model2.De3 = rcjItem.Tzxh.Round();
                                    model2.Je3 = (rcjItem.Csj * rcjItem.Tzxh * itemync.Sl).Round();

                                    zccldjjs.Qddexx.Add(model2);
                                }
                            }

                            zccldjjs.Defylst.Fzscffl3 = itemync.Fzsc;
                            zccldjjs.Defylst.Gyffl3 = itemync.Gysg;
                            zccldjjs.Defylst.Fzscf3 = (zccldjjs.Defylst.Def3_1 * itemync.Fzsc).Round();
                            zccldjjs.Defylst.Gyf3 = (zccldjjs.Defylst.Def3_2 * itemync.Gysg).Round();
                            zccldjjs.Defylst.Hj3 = (zccldjjs.Defylst.Zjf3 + zccldjjs.Defylst.Fzscf3 + zccldjjs.Defylst.Gyf3).Round();
                        }

                        // A chunk holds at most three entries, so index never goes past 3 inside
                        // the branches above.
                        index = index + 1;
                    }

                    // Combines each line across slots: Sl weights each slot's quantity by its
                    // quota, e.g. Sl1 2 with De1 1.5 plus Sl2 4 with De2 0.5 gives 5, while Je
                    // simply adds the three amounts.
                    foreach (var m in zccldjjs.Qddexx)
                    {
                        m.Sl = m.Sl1 * m.De1 + m.Sl2 * m.De2 + m.Sl3 * m.De3;
                        m.Je = m.Je1 + m.Je2 + m.Je3;
                    }

                    // Row totals are plain sums of the per-slot figures, each already rounded
                    // above; in a chunk shorter than three, the unfilled slots contribute whatever
                    // those fields hold on a new row.
                    zccldjjs.Defylst.Zjf = zccldjjs.Defylst.Zjf1 + zccldjjs.Defylst.Zjf2 + zccldjjs.Defylst.Zjf3;
                    zccldjjs.Defylst.Gyf = zccldjjs.Defylst.Gyf1 + zccldjjs.Defylst.Gyf2 + zccldjjs.Defylst.Gyf3;
                    zccldjjs.Defylst.Fzscf = zccldjjs.Defylst.Fzscf1 + zccldjjs.Defylst.Fzscf2 + zccldjjs.Defylst.Fzscf3;
                    zccldjjs.Defylst.Hj = zccldjjs.Defylst.Hj1 + zccldjjs.Defylst.Hj2 + zccldjjs.Defylst.Hj3;

                    res.Add(zccldjjs);
                }
            }
            return res;
        }

        /// <summary>
        /// 准备辅助人材机数据--齐全
        /// </summary>
        /// <param name="curProject"></param>
        /// <param name="curReport"></param>
        /// <param name="reportModel"></param>
        /// <returns></returns>
        private List<FzrcjDwSl> BuildSubItemColumns(ZaoJia_Property curProject, RptGcInfo curReport, ReportModel reportModel)
        {
            // Unlike BuildCostReportRows there is no flag filter: every material in gDicClysj is
            // used, both for collecting column names and for the per-material lines.
            var _Clysj = curProject.dwgc_data.gGchz.gDicClysj.ToList();

            var res = new List<FzrcjDwSl>(); //存放最后的结果

            if (!_Clysj.Any()) return res;

            ///全部辅助合并
            var allfzrcj = new List<ZaoJia_GC_DeRcjXs>();

            // Walks materials, then their ListYzf, reading ListZcde resources before ListZbysde
            // ones; this walk order fixes the order of the columns.
            foreach (var item_ysj in _Clysj)
            {
                foreach (var item_yzf in item_ysj.ListYzf)
                {
                    //子目
                    foreach (var dercj in item_yzf.ListZcde.SelectMany(a => a.ListZcrcj))
                    {
                        // Deduplicates by Mc only: the first resource seen with a given name is
                        // kept, and later ones with the same name are skipped even if their other
                        // fields differ.
                        if (allfzrcj.FirstOrDefault(x => x.Mc == dercj.Mc) == null)
                            allfzrcj.Add(dercj);
                    }

                    foreach (var dercj in item_yzf.ListZbysde.SelectMany(a => a.ListZcrcj))
                    {
                        if (allfzrcj.FirstOrDefault(x => x.Mc == dercj.Mc) == null)
                            allfzrcj.Add(dercj);
                    }
                }
            }

            ///分段
            var splitBySeg = new List<List<ZaoJia_GC_DeRcjXs>>();
            // Same chunking as the quota packing above but eight names per group, e.g. 19 names
            // give groups of 8, 8 and 3, hence three header rows.
            for (int i = 0; i < allfzrcj.Count(); i += 8)
            {
                if (allfzrcj.Count() - i >= 8)
                {
                    splitBySeg.Add(allfzrcj.Skip(i).Take(8).ToList());
                }
                else
                {
                    splitBySeg.Add(allfzrcj.Skip(i).Take(allfzrcj.Count() - i).ToList());
                    break;
                }
            }

            // Each group becomes one FzrcjDwSl whose Mc1..Mc8 hold the group's names in order; in
            // a short last group the remaining Mc fields are not set here.
            foreach (var item3 in splitBySeg)
            {
                var model3 = new FzrcjDwSl();

                var index = 1;
                foreach (var fzitem in item3)
                {
                    if (index == 1)
                    {
                        model3.Mc1 = fzitem.Mc;
                    }
                    else if (index == 2)
                    {
                        model3.Mc2 = fzitem.Mc;
                    }
                    else if (index == 3)
                    {
                        model3.Mc3 = fzitem.Mc;
                    }
                    else if (index == 4)
                    {
                        model3.Mc4 = fzitem.Mc;
                    }
                    else if (index == 5)
                    {
                        model3.Mc5 = fzitem.Mc;
                    }
                    else if (index == 6)
                    {
                        model3.Mc6 = fzitem.Mc;
                    }
                    else if (index == 7)
                    {
                        model3.Mc7 = fzitem.Mc;
                    }
                    else if (index == 8)
                    {
                        model3.Mc8 = fzitem.Mc;
                    }
                    index += 1;
                }
                res.Add(model3);
            }

            ///现在有分段后的辅助，下面按分段的辅助个数进行循环处理
            foreach (var item in res)
            {
                // Xh restarts at 1 for every header row, so a given material carries the same
                // sequence number in each row.
                var index = 1;
                // Every material gets a line in every header row, even when none of its resources
                // matches that row's names, so each row holds as many lines as there are
                // materials.
                foreach (var item_ysj in _Clysj)
                {
                    var model = new Fzscrcjxx();

                    model.Mc = item_ysj.Mc;
                    model.Dw = item_ysj.Dw;
                    model.Xh = index; index += 1;

                    #region 计算辅助数

                    foreach (var itemyzf in item_ysj.ListYzf)
                    {
                        foreach (var itemzc in itemyzf.ListZcde)
                        {
                            // A matching resource adds Tzxh times the owning entry's Sl, e.g. Tzxh
                            // 0.5 and Sl 4 add 2, each term passed through Round(3) before it is
                            // summed; the else-if chain stops at the first column whose name
                            // matches, and names within a row are distinct after the dedup above.
                            foreach (var rcj in itemzc.ListZcrcj)
                            {
                                if (rcj.Mc == item.Mc1)
                                    model.Sl1 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc2)
                                    model.Sl2 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc3)
                                    model.Sl3 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc4)
                                    model.Sl4 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc5)
                                    model.Sl5 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc6)
                                    model.Sl6 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc7)
                                    model.Sl7 += (rcj.Tzxh * itemzc.Sl).Round(3);
                                else if (rcj.Mc == item.Mc8)
                                    model.Sl8 += (rcj.Tzxh * itemzc.Sl).Round(3);
                            }
                        }

                        // ListZbysde entries are counted the same way as ListZcde ones, so a
                        // resource used in both lists adds into the same column of the material's
                        // line.
                        foreach (var itemzb in itemyzf.ListZbysde)
                        {
                            foreach (var rcj in itemzb.ListZcrcj)
                            {
                                if (rcj.Mc == item.Mc1)
                                    model.Sl1 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc2)
                                    model.Sl2 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc3)
                                    model.Sl3 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc4)
                                    model.Sl4 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc5)
                                    model.Sl5 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc6)
                                    model.Sl6 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc7)
                                    model.Sl7 += (rcj.Tzxh * itemzb.Sl).Round(3);
                                else if (rcj.Mc == item.Mc8)
                                    model.Sl8 += (rcj.Tzxh * itemzb.Sl).Round(3);
                            }
                        }
                    }
                    #endregion

                    item.Fzscrcjxx.Add(model);
                }
            }
            // Holds one header row per group of eight names, each carrying its per-material lines
            // in Fzscrcjxx; it is empty when there are no materials or when no material has any
            // resource entries.
            return res;
        }
    }
}
