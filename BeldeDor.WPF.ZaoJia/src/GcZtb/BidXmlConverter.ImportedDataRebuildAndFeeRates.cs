/*
 * Rebuilds the imported composition and resource summary data of one unit project and derives fee
 * rates from fee IDs. RefreshGcData syncs each composition row with the summary row of the same
 * code, prunes duplicate "seed" rows, and may rescale seed quantities by 100. It then rebuilds
 * parent-child links, regenerates the summary from the compositions, and fills missing prices from
 * aggregate rows or quota prices. SetFL_FromQfid applies the shared fee-rate setup and can
 * recompute management and profit rates from the fee formula text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class BidXmlConverter
    {
        #region 方法
        /// <summary>
        /// 检查并处理特殊的数据
        /// 解决定额编号与特殊材料编号相同时，电子投标书不取取的问题。
        /// </summary>
        /// <param name="dwgc"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshGcData(ZaoJia_Property dwgc = null)
        {
            //正常导入定额文件
            if (SkipRebuild) return;
            // New resource IDs start just above ExportLevel and increase by one for each
            // composition row that has none; rows that already have a positive RcjID keep it.
            int idex = ExportLevel + 1;
            // Inner join on Bh, so only composition rows whose code also appears in the resource
            // summary are synced. ToList takes a snapshot, which allows rows to be removed from
            // gDicDezc inside the loop below.
            var dezctemp = dwgc.dwgc_data.gGchz.gDicRcjHz
                .Join(dwgc.dwgc_data.gZhys.gDicDezc, m => m.Bh, n => n.Bh, (m, n) => new { m, n })
                .Select(k => new
                {
                    Bh = k.m.Bh,
                    Mc = k.m.Mc,
                    Dw = k.m.Dw,
                    Dej = k.m.Dej,
                    Xxj = k.m.Xxj,
                    RcjLb = k.m.RcjLb,
                    RcjLbMx = k.m.RcjLbMx,
                    c2 = k.n
                }).ToList();

            foreach (var item0 in dezctemp)
            {
                //设置id
                if (item0.c2.RcjID <= 0)
                    item0.c2.RcjID = idex++;

                // The summary row is the source of truth, so its code, name, unit, quota price,
                // market price and category overwrite the composition row's values.
                item0.c2.Bh = item0.Bh;
                item0.c2.Mc = item0.Mc;
                item0.c2.Dw = item0.Dw;
                item0.c2.Dej = item0.Dej;
                item0.c2.Xxj = item0.Xxj;
                //将人材机类别写进去
                item0.c2.RcjLb = item0.RcjLb;
                item0.c2.RcjLbMx = item0.RcjLbMx;

                // For category 3, PbLb is cleared. The detailed category is reset to 0 only when
                // no RcjID_pb link exists, so linked rows keep the RcjLbMx copied above.
                if (item0.c2.RcjLb == 3)
                {
                    item0.c2.PbLb = 0;
                    if (item0.c2.RcjID_pb <= 0)
                    {
                        item0.c2.RcjLbMx = 0;
                    }
                }

                //如果是种子单位
                if (item0.Dw == "种子" || item0.Dw == "Seed")
                {
                    // Pruning is skipped when m_BolChuliSpeCL is set.
                    if (!m_BolChuliSpeCL)
                    {
                        // Runs only when more than one category-4 row has a name equal to this
                        // seed code. One such row is then removed each time a seed row with this
                        // code is visited.
                        if (dwgc.dwgc_data.gZhys.gDicDezc.Count(k => k.Mc.Equals(item0.Bh) && k.RcjLb == 4) > 1)
                        {
                            var firsttemp = dwgc.dwgc_data.gZhys.gDicDezc
                                .Where(k => k.Mc.Equals(item0.Bh) && k.RcjLb == 4)
                                .ToList().Max(k => k.Sl);
                            // If any matching quantity is negative, the smallest quantity is
                            // chosen instead of the largest. For example, quantities 2, 5 and -1
                            // select -1, while 2 and 5 select 5.
                            if (dwgc.dwgc_data.gZhys.gDicDezc
                                .Where(k => k.Mc.Equals(item0.Bh) && k.RcjLb == 4)
                                .ToList().Any(k => k.Sl < 0))
                            {
                                firsttemp = dwgc.dwgc_data.gZhys.gDicDezc
                                    .Where(k => k.Mc.Equals(item0.Bh) && k.RcjLb == 4)
                                    .ToList().Min(k => k.Sl);
                            }
                            // This lookup matches on name and quantity only, without the
                            // category-4 filter. If no row matches, the null result is passed to
                            // Remove.
                            var fdezc = dwgc.dwgc_data.gZhys.gDicDezc
                                .FirstOrDefault(k => k.Mc.Equals(item0.Bh) && k.Sl == firsttemp);
                            dwgc.dwgc_data.gZhys.gDicDezc.Remove(fdezc);
                        }
                    }
                }
            }

            //种子单位的数量处理
            bool bolDecz = false;
            // The query is lazy, so it sees gDicDezc after the pruning above.
            var seeddezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(k => k.Dw == "种子" || k.Dw == "Seed");
            // Only the first seed row that passes all three null checks decides whether quantities
            // are scaled. The loop breaks after comparing it, whatever the result.
            foreach (var firstdezctemp in seeddezc)
            {
                if (firstdezctemp == null) continue;
                CostItem3 fbfx = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(k => k.Ysid == firstdezctemp.Ysid);
                if (fbfx == null) continue;
                // Loads the standard composition for the item's processed code, using quantity 1,
                // to get reference quantities.
                List<CostItem> stddezc = DbEntrance.getInstance().GetDezc(DefaultCatalogCode, HardwareInfo.MingChengChuLi(fbfx.Bh), decimal.One, 1);
                CostItem stdcl = stddezc.FirstOrDefault(k => k.Bh == firstdezctemp.Bh);
                if (stdcl == null) continue;
                // A stored quantity exactly one hundredth of the standard means the import is 100
                // times too small. For example, 0.5 against a standard 50 sets the flag.
                if (firstdezctemp.Sl * 100 == stdcl.Sl)
                    bolDecz = true;
                break;
            }
            if (bolDecz)
            {
                // Rejoins against the pruned composition list, keeping only rows whose summary
                // unit is seed.
                dezctemp = dwgc.dwgc_data.gGchz.gDicRcjHz
                    .Join(dwgc.dwgc_data.gZhys.gDicDezc, m => m.Bh, n => n.Bh, (m, n) => new { m, n })
                    .Where(k => k.m.Dw == "种子" || k.m.Dw == "Seed")
                    .Select(k => new
                    {
                        Bh = k.m.Bh,
                        Mc = k.m.Mc,
                        Dw = k.m.Dw,
                        Dej = k.m.Dej,
                        Xxj = k.m.Xxj,
                        RcjLb = k.m.RcjLb,
                        RcjLbMx = k.m.RcjLbMx,
                        c2 = k.n
                    }).ToList();
                foreach (var itemr0 in dezctemp)
                {
                    if (itemr0.Dw == "种子" || itemr0.Dw == "Seed")
                    {
                        if (!m_BolChuliSpeCL)
                        {
                            // Both the working quantity and the quota quantity are scaled, so 0.5
                            // becomes 50. This runs once per call, so a second call would scale
                            // the rows again.
                            itemr0.c2.Sl = itemr0.c2.Sl * 100;
                            itemr0.c2.Desl = itemr0.c2.Desl * 100;
                        }
                    }
                }
            }

            //建立定额组成的父子关系
            Models.GcDatas.GcDataArrange.InitialDezcParentAndChildren(dwgc, dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicDjCsxm).ToList());
            //加载其它数据
            Models.GcDatas.GcDataArrange.TZRcjHzFromDezc(XmProjectData, dwgc, dwgc.dwgc_data.gZhys.gDicDezc.ToList(),
                false);
            // Category data is applied only when ApplySjfl is set. It comes after TZRcjHzFromDezc
            // because that call regenerates the summary rows being iterated.
            if (ApplySjfl)
            {
                foreach (var item0 in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    //从分类表中加载手工换算数据
                    DeRcjDetail mx = DbEntrance.getInstance().GetRcjZm(DefaultCatalogCode, item0.Bh).FirstOrDefault();
                    // A catalog entry replaces the category and reapplies the quota price. Without
                    // one, a default category is assigned only when the existing value is 0.
                    if (mx != null)
                    {
                        Models.GcDatas.GcDataArrange.SetYgzDej(XmProjectData, dwgc, mx);
                        item0.Sjfl = mx.Sjfl;
                    }
                    else
                    {
                        //如果分类为0时，则赋值
                        if (item0.Sjfl != 0) continue;
                        Models.GcDatas.GcDataArrange.InitialYgzRcjHzSjfl(XmProjectData, item0);
                    }
                }
            }

            //重新赋值除税价
            foreach (var item0 in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(k => k.RcjLbMx == 11).ToList())
            {
                // In the blocks below, later matching name rules overwrite Xxj set by earlier
                // ones. For example, an aluminium strand item ends up with the insulated-wire
                // aggregate price if that row exists, else the bare-wire one.
                if (item0.RcjLbMx == 11)
                {
                    // A ton-unit item with no market price borrows the first ton-unit row that has
                    // a nonzero price.
                    if (item0.Dw == "t" && item0.Xxj == 0)
                    {
                        var hjitem = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(k => k.Dw == "t" && k.Xxj != 0);
                        if (hjitem != null)
                        {
                            item0.Xxj = hjitem.Xxj;
                        }
                    }
                    if (item0.Mc.IndexOf("铜绞线", StringComparison.Ordinal) >= 0)
                    {
                        var hjitem = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(k => k.Mc == "导线综合");
                        if (hjitem != null)
                        {
                            item0.Xxj = hjitem.Xxj;
                        }
                    }
                    if (item0.Mc.IndexOf("铝绞线", StringComparison.Ordinal) >= 0)
                    {
                        var hjitem = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(k => k.Mc == "导线综合");
                        if (hjitem != null)
                        {
                            item0.Xxj = hjitem.Xxj;
                        }
                    }
                    if (item0.Mc.IndexOf("铝绞线", StringComparison.Ordinal) >= 0)
                    {
                        var hjitem = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(k => k.Mc == "绝缘导线综合");
                        if (hjitem != null)
                        {
                            item0.Xxj = hjitem.Xxj;
                        }
                    }
                    if (item0.Mc.IndexOf("铜芯聚氯乙烯绝缘电力电缆", StringComparison.Ordinal) >= 0)
                    {
                        var hjitem = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(k => k.Mc == "电力电缆综合");
                        if (hjitem != null)
                        {
                            item0.Xxj = hjitem.Xxj;
                        }
                    }
                    if (item0.Mc.IndexOf(StringTable.StringLookup.GetString(61090), StringComparison.Ordinal) >= 0)
                    {
                        var hjitem = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(k => k.Mc == "电力电缆综合");
                        if (hjitem != null)
                        {
                            item0.Xxj = hjitem.Xxj;
                        }
                    }
                }
                // Mode 0 pushes the found market price. When no price was found, both the
                // tax-inclusive and tax-exclusive prices fall back to the quota price, and mode 1
                // is used.
                if (item0.Xxj != 0)
                {
                    Models.GcDatas.GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item0, 0);
                }
                else
                {
                    item0.Hsdj = item0.Dej;
                    item0.Csdj = item0.Dej;
                    Models.GcDatas.GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item0, 1);
                }
            }
            //没有单价的设置默认单价
            foreach (var item0 in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(k => k.Xxj == 0))
            {
                // Every row still without a market price, including category-11 rows left at zero
                // above, takes its quota price. A row whose quota price is also 0 stays at 0.
                if (item0.Xxj == 0) item0.Xxj = item0.Dej;
                item0.Hsdj = item0.Xxj;
                item0.Csdj = item0.Xxj;
                Models.GcDatas.GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item0, 0);
            }
        }
        /// <summary>
        /// 根据取费ID设置费率
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        /// <param name="bolFsFl"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetFL_FromQfid(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys, bool bolFsFl = false)
        {
            // Only items whose Fbcch is zero are processed.
            if (zhys.Fbcch != 0) return;
            // The shared initial rate setup always runs first, so the recalculation below only
            // overrides its management and profit rates.
            GcDatas.GcDataInitial.SetFL_FromQfid(xmpro, dwgc, zhys, null);
            if (bolFsFl)
            {
                //处理利润
                string bolth = string.Empty;
                // The formula text is upper-cased before the BH checks. With no matching Qfid it
                // stays empty and the labour-only base is used.
                CostItem2 jsgs = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(k => k.Qfid == zhys.Qfid);
                if (jsgs != null)
                {
                    bolth = jsgs.Jsgs.ToUpper();
                }
                // Rates are rounded to 2 decimals only when the first project's BHaoJian setting
                // is exactly "yes", otherwise to 4.
                string bhaojian = xmpro.gGcList[0].GetValue("BHaoJian", "defualt");
                // The "BH=1.1" check alone decides this branch, since any text containing it also
                // contains "BH=1".
                if (bolth.IndexOf("BH=1", StringComparison.Ordinal) >= 0 && bolth.IndexOf("BH=1.1", StringComparison.Ordinal) >= 0)
                {
                    try
                    {
                        // The base is labour plus machinery. For example, Glf 30 with Rgjj 100 and
                        // Jxjj 50 gives 30 / 150 = 0.2.
                        zhys.Glffl = (zhys.Glf / (zhys.Rgjj + zhys.Jxjj)).Round(bhaojian == "yes" ? 2 : 4);
                        zhys.Lrfl = (zhys.Lr / (zhys.Rgjj + zhys.Jxjj)).Round(bhaojian == "yes" ? 2 : 4);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Exceptions from the division, such as a zero base, are swallowed, and the
                    // rates keep the values left by the shared setup call.
                    try
                    {
                        // The base is labour only. For example, Lr 12 with Rgjj 100 gives a profit
                        // rate of 0.12.
                        zhys.Glffl = (zhys.Glf / zhys.Rgjj).Round(bhaojian == "yes" ? 2 : 4);
                        zhys.Lrfl = (zhys.Lr / zhys.Rgjj).Round(bhaojian == "yes" ? 2 : 4);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion
    }
}
