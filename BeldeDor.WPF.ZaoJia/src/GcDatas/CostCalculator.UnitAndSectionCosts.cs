/*
 * Recalculates the cost amounts of a unit project's selected items. First it zeroes the amount
 * fields of every entry in ListSelZhys. Then it makes ordered passes over ListSelDezcs: reset
 * coefficients, recompute actual quantities and line totals, roll lines up, and add each line's
 * total into the Rgjj, Fcjj, Zcjj, Sbjj, Sptjj or Jxjj sum of its DeParent. Later passes read sums
 * built by earlier ones: percentage lines take their unit price from the parent's sum so far, and
 * indicator lines take amounts from a matching item in the project's item and measure collections.
 * The result is an empty string on success or the exception's message on failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 计算造价
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// A line of a split quota belongs to the split root whose line it hangs under (PbParent).
        /// </summary>
        private static bool IsChildOf(CostItem root, CostItem item) => item.PbParent == root;

        /// <summary>
        /// 计算单位、分部全部造价
        /// </summary>
        /// <param name="property"></param>
        /// <param name="ListSelZhys"></param>
        /// <param name="ListSelDezcs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)] 

        private string CalculateGcCost(ZaoJia_Property property, List<CostItem3> ListSelZhys, List<CostItem> ListSelDezcs)
        {
            // Any exception in any pass is caught below and turned into its message. Passes that
            // already ran have written their values into the items, so a failure leaves them
            // partly recalculated.
            try
            {
                //清零
                var listZhys = ListSelZhys;
                // A null ListSelZhys makes Any throw, and that ends up as the returned message
                // rather than escaping.
                if (listZhys.Any())
                {
                    foreach (var itemZhys in listZhys)
                    {
                        // Rgjj, Fcjj, Zcjj, Sbjj, Sptjj and Jxjj are the fields the passes below
                        // increase with += on each DeParent. Zeroing them here means a parent that
                        // is in this list starts those sums from zero instead of adding onto a
                        // previous run.
                        itemZhys.Rgjj = 0;
                        itemZhys.Fcjj = 0;
                        itemZhys.Zcjj = 0;
                        itemZhys.Sbjj = 0;
                        itemZhys.Jxjj = 0;
                        itemZhys.Rgf = 0;
                        itemZhys.Clf = 0;
                        itemZhys.Fcf = 0;
                        itemZhys.Sbf = 0;
                        itemZhys.Zcf = 0;
                        itemZhys.Jxf = 0;
                        itemZhys.Rgjc = 0;
                        itemZhys.Fcjc = 0;
                        itemZhys.Fcjc = 0;
                        itemZhys.Sbjc = 0;
                        itemZhys.Jxjc = 0;
                        itemZhys.Glf = 0;
                        itemZhys.Lr = 0;
                        itemZhys.Zhdj = 0;
                        itemZhys.Zhhj = 0;
                        itemZhys.Zgf = 0;
                        itemZhys.Zghj = 0;
                        itemZhys.Zgr = 0;
                        itemZhys.DeZcDj = 0;
                        itemZhys.DeZcHj = 0;
                        itemZhys.Jxyrgjj = 0;
                        itemZhys.Jxyrgjc = 0;
                        itemZhys.Jxcc = 0;
                        itemZhys.Zhuangcjj = 0;
                        itemZhys.Zhuangcjc = 0;
                        itemZhys.Ybhntjc = 0;
                        itemZhys.Jxyrgjc = 0;

                        // Second group of resets, covering fee and charge totals that are
                        // recalculated elsewhere from the sums built below.
                        itemZhys.Zjgcf = 0;
                        itemZhys.Zjf = 0;
                        itemZhys.Jbzjf = 0;
                        itemZhys.Rgf = 0;
                        itemZhys.Declf = 0;
                        itemZhys.Dejxf = 0;
                        itemZhys.Deqtf = 0;
                        itemZhys.Qtzjf = 0;
                        itemZhys.Lxgcf = 0;
                        itemZhys.Dyjsgzjf = 0;
                        itemZhys.Yjsgzjf = 0;
                        itemZhys.Aqwmlzcsf = 0;
                        itemZhys.Qtzjfqtf = 0;
                        itemZhys.Xcjf = 0;
                        itemZhys.Lsssf = 0;
                        itemZhys.Xcglf = 0;
                        itemZhys.Jctz = 0;
                        itemZhys.Cljc = 0;
                        itemZhys.Ybhntjc = 0;
                        itemZhys.Jjf = 0;
                        itemZhys.Lr = 0;
                        itemZhys.Zhuangcf = 0;
                        #region 新增字段
                        // Added fields are cleared the same way, with IsTxy set back to false.
                        itemZhys.Sj = 0;
                        itemZhys.Sbdj = 0;
                        itemZhys.Sbf = 0;
                        itemZhys.Yzf = 0;
                        itemZhys.Cgbgf = 0;
                        itemZhys.Jxylf = 0;
                        itemZhys.Sptjj = 0;
                        itemZhys.Sptjc = 0;
                        itemZhys.Jxrgf = 0;
                        itemZhys.Cg = 0;
                        itemZhys.Sw = 0;
                        itemZhys.Jxg = 0;
                        itemZhys.Qtgc = 0;
                        itemZhys.Qtgc1 = 0;
                        itemZhys.Djf = 0;
                        itemZhys.Yjf = 0;
                        itemZhys.Yef = 0;
                        itemZhys.Gyf = 0;
                        itemZhys.Fsf = 0;
                        itemZhys.Yhf = 0;
                        itemZhys.Xcf = 0;
                        itemZhys.Zyf = 0;
                        itemZhys.Qtgc2 = 0;
                        itemZhys.Sff = 0;
                        itemZhys.Jbf = 0;
                        itemZhys.Yff = 0;
                        itemZhys.Tqf = 0;
                        itemZhys.Qnf = 0;
                        itemZhys.Cwf = 0;
                        itemZhys.Gf = 0;
                        itemZhys.Ylf = 0;
                        itemZhys.Syf = 0;
                        itemZhys.Ybf = 0;
                        itemZhys.Gsf = 0;
                        itemZhys.Zff = 0;
                        itemZhys.Fzsc = 0;
                        itemZhys.Txf = 0;
                        itemZhys.Zjgc = 0;
                        itemZhys.Jagcf = 0;
                        itemZhys.Wmf = 0;
                        itemZhys.Abf = 0;
                        itemZhys.Lsf = 0;
                        itemZhys.Ndjf = 0;
                        itemZhys.Zjyhjjf = 0;
                        itemZhys.IsTxy = false;
                        itemZhys.Zhhj_Before = 0;
                        itemZhys.KzjBl = 0;
                        #endregion 新增字段
                    }
                }
                #region 定额直接费
                // Lines from a split item, locked lines and lines flagged IsFromDaPiao or
                // FromRcjSjsl are left out of the reset, so they keep their own XiShu, Sjfl, Csdj
                // and Hsdj.
                var listZcResult = ListSelDezcs.Where((x) => x.IsFromChaiFenFenBuFenXianXiangMu == false && x.IsLock == false && x.IsFromDaPiao == false && x.FromRcjSjsl == false).ToList();
                if (listZcResult.Any())
                {
                    #region 系数
                    foreach (var itemZCResult in listZcResult)
                    {
                        // With XiShu set to 1, the next pass gives these lines Sjsl equal to Sl.
                        itemZCResult.XiShu = 1;
                        itemZCResult.Sjfl = 0;
                        itemZCResult.Csdj = 0;
                        itemZCResult.Hsdj = 0;
                    }
                    #endregion
                }
                #region 定额名称
                var zic = 1;
                // This pass covers every line, including the ones excluded above, so those still
                // apply their kept XiShu.
                listZcResult = ListSelDezcs.Select((x) => x).ToList();
                if (listZcResult.Any())
                {
                    foreach (var x in listZcResult)
                    {
                        // Example: XiShu 1, Sl 2.5 and Dej 40 give Sjsl 2.5 and DeHj 100, each
                        // rounded to its configured precision.
                        x.Sjsl = (x.XiShu * x.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                        x.DeHj = (x.Sjsl * x.Dej).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                        // Sjxh numbers all lines from 1 in list order; the roll-up ordering below
                        // sorts on it.
                        x.Sjxh = zic++;
                        // Gg is cleared on every line.
                        x.Gg = "";
                    }
                }
                #endregion

                //还原（包含不要容量或者新增式容量）的定额
                var listfd = ListSelDezcs.Where((x) => x.IsFromChaiFenFenBuFenXianXiangMu == false && x.IsLock == false && x.IsFromDaPiao == false && x.FromRcjSjsl == false && (x.IsSpXiangMu == true && x.SpRongLiang == false || x.IsHaveChaiFen == true && x.ListAll.Where(m => m.SpecLB == 98).Any())).ToList();
                // The filter needs the four flags clear, plus either IsSpXiangMu with SpRongLiang
                // false, or IsHaveChaiFen with any ListAll entry of SpecLB 98. && binds tighter
                // than ||, so those are the two alternatives.
                if (listfd.Any())
                {
                    foreach (var itemfd in listfd)
                    {
                        itemfd.IsChaiFen = false;
                    }
                }
                // These lines get Dej and DeHj zeroed after their DeHj was just computed, so any
                // later sum that reads their DeHj gets nothing from them.
                var listcf = ListSelDezcs.Where(DelegateCache.Instance.IsChaiFenWithChildren).ToList();
                if (listcf.Any())
                {
                    foreach (var itemcf in listcf)
                    {
                        itemcf.Dej = 0;
                        itemcf.DeHj = 0;
                    }
                }
                // Clearing IsChaiFen here matters for the Sptjj branch further down, which only
                // takes lines whose IsChaiFen is false.
                var listcf3 = ListSelDezcs.Where(DelegateCache.Instance.IsChaiFenRcj3Leaf).ToList();
                if (listcf3.Any())
                {
                    foreach (var itemcf3 in listcf3)
                    {
                        itemcf3.IsChaiFen = false;
                    }
                }
                // Lines are grouped by the key from GetDezcYsid and, within a group, taken in
                // descending Sjxh, so later-numbered lines roll up before earlier ones.
                var listhz = ListSelDezcs.Where(DelegateCache.Instance.HasParentOrChildren).OrderBy(DelegateCache.Instance.GetDezcYsid).ThenByDescending((x) => x.Sjxh).ToList();
                if (listhz.Any())
                {
                    foreach (var itemhz in listhz)
                    {
                        RollUpAmount(itemhz, false);
                    }
                }
                // Each line picked by NeedsDezcAdjust adds its DeHj into one bucket of its
                // DeParent, chosen by RcjLb and RcjLbMx.
                var listHzDe = ListSelDezcs.Where(DelegateCache.Instance.NeedsDezcAdjust).ToList();
                if (listHzDe.Any())
                {
                    // 8.汇总定额
                    foreach (var itemZcResult in listHzDe)
                    {
                        //12.验算 费用 3.4.5新增加了机械
                        if (itemZcResult.RcjLb == 1)//人材机类别 1:人工;2:材料;3:机械;4:主材;5:设备 7形成费用
                        {
                            itemZcResult.DeParent.Rgjj += itemZcResult.DeHj;
                        }
                        // For RcjLb 2 the else-if chain picks exactly one bucket: RcjLbMx 1 goes
                        // to Zcjj, 2 to Sbjj, 4 with IsChaiFen false to Sptjj, and anything else
                        // to Fcjj. For example, RcjLbMx 4 with IsChaiFen true lands in Fcjj.
                        if (itemZcResult.RcjLb == 2 && itemZcResult.RcjLbMx == 1)//人材机类别 1:人工;2:材料;3:机械;4:主材;5:设备 7形成费用
                        {
                            itemZcResult.DeParent.Zcjj += itemZcResult.DeHj;
                        }
                        else if (itemZcResult.RcjLb == 2 && itemZcResult.RcjLbMx == 2)//人材机类别 1:人工;2:材料;3:机械;4:主材;5:设备 7形成费用
                        {
                            itemZcResult.DeParent.Sbjj += itemZcResult.DeHj;
                        }
                        else if (itemZcResult.RcjLb == 2 && itemZcResult.RcjLbMx == 4 && !itemZcResult.IsChaiFen)//人材机类别 1:人工;2:材料;3:机械;4:主材;5:设备 7形成费用
                        {
                            itemZcResult.DeParent.Sptjj += itemZcResult.DeHj;
                        }
                        else if (itemZcResult.RcjLb == 2)//人材机类别 1:人工;2:材料;3:机械;4:主材;5:设备 7形成费用
                        {
                            itemZcResult.DeParent.Fcjj += itemZcResult.DeHj;
                        }
                        // This is a separate if, not part of the chain. A line whose RcjLb is not
                        // 1, 2 or 3 adds nothing.
                        if (itemZcResult.RcjLb == 3)//人材机类别 1:人工;2:材料;3:机械;4:主材;5:设备 7形成费用
                        {
                            itemZcResult.DeParent.Jxjj += itemZcResult.DeHj;
                        }
                    }
                }
                #endregion 定额直接费
                #region 拆分定额汇总
                // Split roots are summed through their child lines, found by IsChildOf on
                // PbParent. Each root rescans the whole list, so the work grows with roots times
                // lines.
                var listRoot = ListSelDezcs.Where(DelegateCache.Instance.IsRootChaiFen).ToList();
                if (listRoot.Any())
                {
                    foreach (var itemRoot in listRoot)
                    {
                        var listChild = ListSelDezcs.Where((x) => IsChildOf(itemRoot, x));
                        // The query is deferred, so it runs once per root inside this loop.
                        foreach (var itemChild in listChild)
                        {
                            if (itemChild.RcjLb == 1)
                            {
                                // The child's DeHj is scaled by the root's Sjsl and rounded to
                                // PreDeGLJ before it is added, and it goes to the child's own
                                // DeParent, not the root. Example: DeHj 12.5 with root Sjsl 3 adds
                                // 37.5 to Rgjj.
                                itemChild.DeParent.Rgjj += (itemChild.DeHj * itemRoot.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                            // Same bucket rules as the pass above: one material bucket by RcjLbMx
                            // and IsChaiFen, plus separate labour and machine checks.
                            if (itemChild.RcjLb == 2 && itemChild.RcjLbMx == 1)
                            {
                                itemChild.DeParent.Zcjj += (itemChild.DeHj * itemRoot.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                            else if (itemChild.RcjLb == 2 && itemChild.RcjLbMx == 2)
                            {
                                itemChild.DeParent.Sbjj += (itemChild.DeHj * itemRoot.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                            else if (itemChild.RcjLb == 2 && itemChild.RcjLbMx == 4 && !itemChild.IsChaiFen)
                            {
                                itemChild.DeParent.Sptjj += (itemChild.DeHj * itemRoot.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                            else if (itemChild.RcjLb == 2)
                            {
                                itemChild.DeParent.Fcjj += (itemChild.DeHj * itemRoot.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                            if (itemChild.RcjLb == 3)
                            {
                                itemChild.DeParent.Jxjj += (itemChild.DeHj * itemRoot.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                            }
                        }
                    }
                }
                #endregion 拆分定额汇总
                #region 定额计算基价
                // Percentage lines priced on labour run after the sums above, so they see the
                // parent's Rgjj including direct and split contributions.
                var listsldj = ListSelDezcs.Where(DelegateCache.Instance.IsSpecRcj1Root).ToList();
                if (listsldj.Any())
                {
                    var listParent = listsldj.Select((x) => x.DeParent).Distinct().ToList();
                    foreach (var itemParent in listParent)
                    {
                        // sl is read once per parent before any of its percentage lines add, so
                        // lines under one parent do not compound. Example: Rgjj 2000 with lines of
                        // Sjsl 5 and 3 gives DeHj 100 and 60, and Rgjj ends at 2160.
                        decimal sl = itemParent.Rgjj;
                        // This query is deferred and re-filters listsldj for each parent.
                        var listres2 = listsldj.Where((x) => x.DeParent == itemParent);
                        foreach (var itemres in listres2)
                        {
                            itemres.Dej = sl;
                            // Sjsl acts as a percentage here: DeHj is Dej times Sjsl divided by
                            // 100, rounded to PreZCHj.
                            itemres.DeHj = (itemres.Dej * itemres.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            itemres.DeParent.Rgjj += itemres.DeHj;
                        }
                    }
                }
                // Same percentage scheme, priced on and added back into the parent's Fcjj.
                var listsldj2 = ListSelDezcs.Where(DelegateCache.Instance.IsSpecRcj2Root).ToList();
                if (listsldj2.Any())
                {
                    var listParent = listsldj2.Select((x) => x.DeParent).Distinct().ToList();
                    foreach (var itemParent in listParent)
                    {
                        decimal sl = itemParent.Fcjj;
                        var listres2 = listsldj2.Where((x) => x.DeParent == itemParent);
                        foreach (var itemres in listres2)
                        {
                            itemres.Dej = sl;
                            itemres.DeHj = (itemres.Dej * itemres.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            itemres.DeParent.Fcjj += itemres.DeHj;
                        }
                    }
                }
                // Same percentage scheme on Jxjj. This runs last of the three, so it sees Jxjj
                // including earlier machine contributions.
                var listsldj3 = ListSelDezcs.Where(DelegateCache.Instance.IsSpecRcj3Root).ToList();
                if (listsldj3.Any())
                {
                    var listParent = listsldj3.Select((x) => x.DeParent).Distinct().ToList();
                    foreach (var itemParent in listParent)
                    {
                        decimal sl = itemParent.Jxjj;
                        var listres2 = listsldj3.Where((x) => x.DeParent == itemParent);
                        foreach (var itemres in listres2)
                        {
                            itemres.Dej = sl;
                            itemres.DeHj = (itemres.Dej * itemres.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            itemres.DeParent.Jxjj += itemres.DeHj;
                        }
                    }
                }
                #endregion
                #region 定额按指标计算基价
                // Indicator lines take their price from another item's amounts rather than from
                // their own parent.
                var listrg = ListSelDezcs.Where(DelegateCache.Instance.IsSpecRcj1Match).ToList();
                if (listrg.Any())
                {
                    // Union merges the three item collections and drops duplicates by default
                    // equality, so an item present in more than one is matched once.
                    var listGczc = property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicZjCsxm.Union(property.dwgc_data.gZhys.gDicDjCsxm));
                    foreach (var itemDeZC in listrg)
                    {
                        // Zeroing first means a line with no match, or a SpecLB other than 1 or 2,
                        // adds 0 below.
                        itemDeZC.Dej = 0;
                        itemDeZC.DeHj = 0;
                        // The match compares GylcsxId with Cskz3 and FbfxId with Cskz2, ignoring
                        // case through ToLower, and takes the first hit. A null Cskz2 or Cskz3
                        // throws and ends the calculation through the catch.
                        var listRes = listGczc.FirstOrDefault(x => x.GylcsxId.ToLower() == itemDeZC.Cskz3.ToLower() && x.FbfxId.ToLower() == itemDeZC.Cskz2.ToLower());
                        if (listRes != null)
                        {
                            if (itemDeZC.SpecLB == 1)
                            {
                                // The parent's Sjgcl of 0 is replaced by 1 to avoid dividing by
                                // zero. Example: matched Rgjj 50, Sjgcl 20 and parent Sjgcl 10
                                // give Dej 100; with Sjsl 8, DeHj is 8.
                                itemDeZC.Dej = (listRes.Rgjj * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                            if (itemDeZC.SpecLB == 2)
                            {
                                // SpecLB 2 prices on the matched item's labour plus machine
                                // amounts instead of labour alone.
                                itemDeZC.Dej = ((listRes.Rgjj + listRes.Jxjj) * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                        }
                        // This is outside the match check, so every selected line adds to Rgjj,
                        // including the zero of an unmatched line.
                        itemDeZC.DeParent.Rgjj += itemDeZC.DeHj;
                    }
                }
                #endregion
                #region 定额计算不要容量
                // The filter takes SpecLB 11 to 23 with SpRongLiang false. Only 11 and 12 get a
                // price here; the rest are zeroed and add 0 to Fcjj.
                var listclgs = ListSelDezcs.Where((x) => x.IsFromChaiFenFenBuFenXianXiangMu == false && x.IsLock == false && x.IsFromDaPiao == false && x.FromRcjSjsl == false && x.SpecLB >= 11 && x.SpecLB <= 23 && x.SpRongLiang == false).ToList();
                if (listclgs.Any())
                {
                    var listGczc = property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicZjCsxm.Union(property.dwgc_data.gZhys.gDicDjCsxm));
                    foreach (var itemDeZC in listclgs)
                    {
                        itemDeZC.Dej = 0;
                        itemDeZC.DeHj = 0;
                        // Same case-insensitive lookup as the labour indicator pass.
                        var listRes = listGczc.FirstOrDefault(x => x.GylcsxId.ToLower() == itemDeZC.Cskz3.ToLower() && x.FbfxId.ToLower() == itemDeZC.Cskz2.ToLower());
                        if (listRes != null)
                        {
                            if (itemDeZC.SpecLB == 11)
                            {
                                // Same formulas as SpecLB 1 and 2 above, but the result goes into
                                // Fcjj instead of Rgjj.
                                itemDeZC.Dej = (listRes.Rgjj * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                            if (itemDeZC.SpecLB == 12)
                            {
                                itemDeZC.Dej = ((listRes.Rgjj + listRes.Jxjj) * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                        }
                        itemDeZC.DeParent.Fcjj += itemDeZC.DeHj;
                    }
                }
                #endregion 
                #region 定额生成不要容量按指标计算基价
                // SpecLB 21 to 23 were zeroed by the previous pass and are priced again here, so
                // these values are what they keep.
                var listclgsz = ListSelDezcs.Where((x) => x.IsFromChaiFenFenBuFenXianXiangMu == false && x.IsLock == false && x.IsFromDaPiao == false && x.FromRcjSjsl == false && x.SpecLB >= 21 && x.SpecLB <= 23 && x.SpRongLiang == false).ToList();
                if (listclgsz.Any())
                {
                    var listGczc = property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicZjCsxm.Union(property.dwgc_data.gZhys.gDicDjCsxm));
                    foreach (var itemDeZC in listclgsz)
                    {
                        itemDeZC.Dej = 0;
                        itemDeZC.DeHj = 0;
                        // The lookup repeats on the same merged collections.
                        var listRes = listGczc.FirstOrDefault(x => x.GylcsxId.ToLower() == itemDeZC.Cskz3.ToLower() && x.FbfxId.ToLower() == itemDeZC.Cskz2.ToLower());
                        if (listRes != null)
                        {
                            if (itemDeZC.SpecLB == 21)
                            {
                                itemDeZC.Dej = (listRes.Rgjj * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                            if (itemDeZC.SpecLB == 22)
                            {
                                itemDeZC.Dej = ((listRes.Rgjj + listRes.Jxjj) * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                            // SpecLB 23 prices on the matched item's machine amount only; 21 uses
                            // labour, and 22 uses labour plus machine.
                            if (itemDeZC.SpecLB == 23)
                            {
                                itemDeZC.Dej = ((listRes.Jxjj) * listRes.Sjgcl / (itemDeZC.DeParent.Sjgcl == 0 ? 1 : itemDeZC.DeParent.Sjgcl)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                                itemDeZC.DeHj = (itemDeZC.Dej * itemDeZC.Sjsl / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                            }
                        }
                        // The result goes into the parent's Jxjj for every selected line, matched
                        // or not.
                        itemDeZC.DeParent.Jxjj += itemDeZC.DeHj;
                    }
                }
                #endregion
                // An empty string tells the caller the calculation finished.
                return "";
            }
            catch (System.Exception ex)
            {
                // The error is returned, not rethrown, so callers must check for a non-empty
                // string to detect failure.
                return ex.Message;
            }
        }
    }
}
