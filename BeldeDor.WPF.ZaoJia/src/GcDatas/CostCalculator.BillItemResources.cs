/*
 * Rebuilds the shared resource-row list gDicQdRcj from the rows in gDicDezc, then attaches those
 * rows to cost items and annotates them. QD_RCJ clears the shared collections and sums quantities
 * of rows that share code, name, unit, prices, Ysid and category. It writes one CostQdRcjItem per
 * group and hands rows to the matching items of three cost-item collections by Ysid. It then
 * computes rounded amounts, sets flags from four lookup tables in gGchz, and totals row amounts on
 * items whose IsCb is false. Errors come back as the exception message instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// Returns an empty string on success. Because gDicQdRcj and every QdRcj list are cleared
        /// first, a failure partway leaves them holding only what was built before the exception.
        /// </summary>
        private string QD_RCJ(ZaoJia_Property zjp)
        {
            try
            {
                zjp.dwgc_data.gZhys.gDicQdRcj.Clear();

                // Union drops repeated elements under the items' equality, so an item present in
                // more than one collection is cleared and filled once. zzz is a deferred query, so
                // each later use re-reads the three collections.
                var zzz = zjp.dwgc_data.gZhys.gDicFbfx.Union(zjp.dwgc_data.gZhys.gDicZjCsxm).Union(zjp.dwgc_data.gZhys.gDicDjCsxm);

                foreach (var item in zzz)
                {
                    item.QdRcj.Clear();
                }

                // Groups are keyed by code, name, unit, hj, Sl minus hj, Ysid and both category
                // fields, and each group's Sl values are summed. Rows with IsLsj true and false
                // are grouped separately here.
                var list = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == true)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, Ysid = x.ysid, RcjLb = x.rcj_lb, RcjLbMx = x.rcj_lb_mx })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                var list2 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == false)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, Ysid = x.ysid, RcjLb = x.rcj_lb, RcjLbMx = x.rcj_lb_mx })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                list.AddRange(list2);

                // Regrouping merges a true-flag group and a false-flag group whose keys match,
                // since anonymous types compare by value: quantities 2 and 3 under the same key
                // give one entry with sl 5.
                var gro = list.GroupBy(x => x.Key).Select(zz => new { zz.Key, sl = zz.Sum(x => x.sl) }).ToList();

                foreach (var item in gro)
                {
                    // Each merged group becomes one row carrying RcjLbMx, which the
                    // category-sensitive join further down can match.
                    CostQdRcjItem qd = new CostQdRcjItem();
                    qd.Ysid = item.Key.Ysid;
                    qd.Bh = item.Key.Bh;
                    qd.Mc = item.Key.Mc;
                    qd.Dw = item.Key.Dw;
                    qd.Dej = item.Key.Dej;
                    qd.Xxj = item.Key.Xxj;
                    qd.RcjLb = item.Key.RcjLb;
                    qd.RcjLbMx = item.Key.RcjLbMx;
                    qd.Sl = item.sl;
                    zjp.dwgc_data.gZhys.gDicQdRcj.Add(qd);
                }

                var list3 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == true)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, Ysid = x.ysid, RcjLb = x.rcj_lb, RcjLbMx = x.rcj_lb_mx })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                var list4 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == false)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, Ysid = x.ysid, RcjLb = x.rcj_lb, RcjLbMx = x.rcj_lb_mx })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                list3.AddRange(list4);

                var gro2 = list3.GroupBy(x => x.Key).Select(zz => new { zz.Key, sl = zz.Sum(x => x.sl) }).ToList();

                // Except compares the anonymous items by value over every key field and the summed
                // quantity, and also removes duplicates. Only groups of gro2 with no equal entry
                // in gro are added.
                foreach (var item in gro2.Except(gro))
                {
                    CostQdRcjItem qd = new CostQdRcjItem();
                    qd.Ysid = item.Key.Ysid;
                    qd.Bh = item.Key.Bh;
                    qd.Mc = item.Key.Mc;
                    qd.Dw = item.Key.Dw;
                    qd.Dej = item.Key.Dej;
                    qd.Xxj = item.Key.Xxj;
                    qd.RcjLb = item.Key.RcjLb;
                    qd.RcjLbMx = item.Key.RcjLbMx;
                    qd.Sl = item.sl;
                    zjp.dwgc_data.gZhys.gDicQdRcj.Add(qd);
                }

                // This pass drops RcjLbMx from the key and adds IsLsj, so true and false rows
                // never share a group, even after regrouping.
                var list5 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == true)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, IsLsj = x.IsLsj, Ysid = x.ysid, RcjLb = x.rcj_lb })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                var list6 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == false)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, IsLsj = x.IsLsj, Ysid = x.ysid, RcjLb = x.rcj_lb })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                list5.AddRange(list6);

                var list7 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == true)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, IsLsj = x.IsLsj, Ysid = x.ysid, RcjLb = x.rcj_lb })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                // list7 and list8 repeat the queries of list5 and list6, so every group appears
                // twice in list5 until Distinct below removes the exact copies.
                list5.AddRange(list7);

                var list8 = zjp.dwgc_data.gZhys.gDicDezc.Where(x => x.IsLsj == false)
                    .GroupBy(x => new { Bh = x.Bh, Mc = x.Mc, Dw = x.Dw, Dej = x.hj, Xxj = x.Sl - x.hj, IsLsj = x.IsLsj, Ysid = x.ysid, RcjLb = x.rcj_lb })
                    .Select(zz => new { zz.Key, sl = zz.Sum(x => x.Sl) }).ToList();

                list5.AddRange(list8);

                // Unless gIsMax30Precision is set, Dej and Xxj are rounded with Math.Round's
                // default to-even midpoint rule before regrouping, so near-equal prices merge.
                // With PreZCHj 2, Dej 1.231 and 1.234 both become 1.23, and their quantities 2 and
                // 3 sum to 5.
                var gro5 = list5.Distinct().GroupBy(x => new
                {
                    x.Key.Bh,
                    x.Key.Mc,
                    x.Key.Dw,
                    Dej = !GlobalZaoJia.gDataZCPlus.gIsMax30Precision ? Math.Round(x.Key.Dej, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj) : x.Key.Dej,
                    Xxj = !GlobalZaoJia.gDataZCPlus.gIsMax30Precision ? Math.Round(x.Key.Xxj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj) : x.Key.Xxj,
                    x.Key.Ysid,
                    x.Key.IsLsj,
                    x.Key.RcjLb
                }).Select(zz => new { zz.Key, sl = zz.Sum(x => x.sl) }).ToList();

                foreach (var item in gro5)
                {
                    // These rows carry the rounded prices and get no RcjLbMx assignment, so they
                    // keep whatever RcjLbMx a new CostQdRcjItem starts with.
                    CostQdRcjItem qd = new CostQdRcjItem();
                    qd.Ysid = item.Key.Ysid;
                    qd.Bh = item.Key.Bh;
                    qd.Mc = item.Key.Mc;
                    qd.Dw = item.Key.Dw;
                    qd.Dej = item.Key.Dej;
                    qd.Xxj = item.Key.Xxj;
                    qd.RcjLb = item.Key.RcjLb;
                    qd.Sl = item.sl;
                    zjp.dwgc_data.gZhys.gDicQdRcj.Add(qd);
                }

                // Removes rows whose quantity is exactly zero, including groups whose signed
                // quantities cancel, such as 2 and -2.
                zjp.dwgc_data.gZhys.gDicQdRcj.RemoveAll(x => x.Sl == 0);

                var qdall = zjp.dwgc_data.gZhys.gDicQdRcj.GroupBy(x => new { x.Ysid }).Select(x => new { key = x.Key, qdrcjlist = x.ToList() })
                    .ToList();

                // Rows go to each cost item whose id equals their Ysid. Rows with no matching item
                // stay only in gDicQdRcj, and the same row objects are shared, so later flag
                // changes show in both places.
                var list9 =
                    (from f in qdall
                     join c in zzz on new { id = f.key.Ysid } equals new { c.id }
                     select new { fi = c, listqdrcj = f.qdrcjlist }).ToList();

                if (list9.Any())
                {
                    foreach (var item in list9)
                    {
                        item.fi.QdRcj.AddRange(item.listqdrcj);
                    }
                }

                foreach (var item in zjp.dwgc_data.gZhys.gDicQdRcj)
                {
                    // Amounts are the per-row product rounded to the configured digits: with
                    // PreZCHj 2, Dej 12.345 and Sl 2 give DeHj 24.69.
                    item.DeHj = (item.Dej * item.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                    item.XHj = (item.Xxj * item.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                }

                foreach (var item in zjp.dwgc_data.gZhys.gDicQdRcj)
                {
                    // All flags are reset before the lookups below, which only ever set them true,
                    // so this reset must stay ahead of them.
                    item.Gg = "";
                    item.Isxz = true;
                    item.IsZg = false;
                    item.IsJg = false;
                    item.IsZycl = false;
                    item.IsLock = false;
                }

                // A row is marked IsZg when a gDicZgjcl entry matches its code, name, unit and Dej
                // exactly and that entry's sl is negative. IsJg below follows the same rule
                // against gDicJgcl.
                var list10 = (from f in zjp.dwgc_data.gZhys.gDicQdRcj
                              join z in zjp.dwgc_data.gGchz.gDicZgjcl on new { bh = f.Bh, mc = f.Mc, dw = f.Dw, dj = f.Dej } equals
                                  new { z.bh, z.mc, z.dw, z.dj }
                              select new { fi = f, item = z }).Where(x => x.item.sl < 0).ToList();

                foreach (var item in list10)
                {
                    item.fi.IsZg = true;
                }

                var list11 = (from f in zjp.dwgc_data.gZhys.gDicQdRcj
                              join j in zjp.dwgc_data.gGchz.gDicJgcl on new { bh = f.Bh, mc = f.Mc, dw = f.Dw, dj = f.Dej } equals
                                  new { j.bh, j.mc, j.dw, j.dj }
                              select new { fi = f, item = j }).Where(x => x.item.sl < 0).ToList();

                foreach (var item in list11)
                {
                    item.fi.IsJg = true;
                }

                #region Zycl

                // This match also requires both category fields, so rows from the second pass are
                // compared on their unassigned RcjLbMx.
                var list12 = (from f in zjp.dwgc_data.gZhys.gDicQdRcj
                              join r in zjp.dwgc_data.gGchz.gDicRcjHz on new
                              {
                                  bh = f.Bh,
                                  mc = f.Mc,
                                  dw = f.Dw,
                                  dej = f.Dej,
                                  rcj_lb = f.RcjLb,
                                  rcj_lb_mx = f.RcjLbMx
                              } equals new { r.bh, r.mc, r.dw, r.dej, rcj_lb = r.RcjLb, rcj_lb_mx = r.RcjLbMx }
                              select new { fi = f, item = r }).Where(x => x.item.IsZycl).ToList();

                foreach (var item in list12)
                {
                    item.fi.IsZycl = item.item.IsZycl;
                }

                #endregion

                #region 增减费

                // Zgf sums the unrounded Dej times Sl, while Zghj sums the already rounded DeHj,
                // so the two can differ. Two rows of 1.005 times 1 with zero-digit rounding give
                // Zgf 2.01 but Zghj 2. Items with IsCb true keep their earlier totals.
                List<CostItem3> list13 = zzz.Where(x => x.IsCb == false).ToList();
                if (list13.Any())
                {
                    foreach (var item in list13)
                    {
                        var zgjclb =
                            item.QdRcj.Where(x => x.IsZb == false).ToList();
                        item.Zgf = zgjclb.Sum(x => x.Dej * x.Sl);
                        item.Zghj = zgjclb.Sum(x => x.DeHj);
                    }
                }

                #endregion

                #region 锁定执行人材机

                // Locked rows are matched on Xh as well as price, code, name, unit and Ysid. Xh is
                // not assigned in this method, so the join relies on the value each new row starts
                // with.
                var list14 = (from f in zjp.dwgc_data.gZhys.gDicQdRcj
                              join r in zjp.dwgc_data.gGchz.gDicRcjLock on
                                  new { dej = f.Dej, bh = f.Bh, mc = f.Mc, dw = f.Dw, ysid = f.Ysid, xh = f.Xh }
                                  equals new { r.dej, r.bh, r.mc, r.dw, r.ysid, r.xh }
                              select new { fi = f, item = r }).ToList();

                if (list14.Any())
                {
                    foreach (var item in list14)
                    {
                        item.fi.IsLock = true;
                    }
                }

                #endregion

                return string.Empty;
            }
            catch (Exception e)
            {
                // Callers tell success from failure by the empty string. Only the message is
                // returned, and the exception is not rethrown.
                return e.Message;
            }
        }
    }
}
