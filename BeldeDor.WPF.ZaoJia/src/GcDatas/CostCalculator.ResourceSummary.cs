/*
 * Rebuilds the resource (人材机) rows for a chosen set of Ysid values inside one project object and
 * attaches them to the matching cost items. Old rows for those Ysids are removed from gDicQdRcj.
 * The quota rows in gDicDezc are regrouped and summed into new CostQdRcjItem rows, which go into
 * gDicQdRcj and into the QdRcj list of each CostItem3 with the same Ysid. The rows then get
 * rounded totals and flags from the project lists of provisional, owner-supplied, main and locked
 * materials, and provisional totals are summed back onto the items. Everything changes dwgc in
 * place, and the same row objects are shared between gDicQdRcj and the items, so flags set late
 * still show on the items.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 工程量汇总人材机
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="ListYsid"></param>
        /// <returns></returns>
        private string RecalculateCosts(ZaoJia_Property dwgc,List<int> ListYsid)
        {
            // Returns an empty string on success and the exception message on failure; changes
            // already made before a failure stay in dwgc.
            try
            {
                //////工程量汇总之前将当前的所有人材机从Dictionary中移除。
                List<CostQdRcjItem> ListQdRcj = dwgc.dwgc_data.gZhys.gDicQdRcj.Where(xx => ListYsid.Contains(xx.Ysid)).ToList();


                // Removal runs over the ToList snapshot, so gDicQdRcj is not changed while it is
                // being enumerated; rows of other Ysids are kept.
                ListQdRcj.ForEach(xx =>
                {
                    dwgc.dwgc_data.gZhys.gDicQdRcj.Remove(xx);
                });

                // Union joins the three item collections and drops entries that are equal under
                // CostItem3's equality; nothing runs until the ToList on the next line.
                var list_zhys = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
                List<CostItem3> list_zhys1 = list_zhys.Where(xx => ListYsid.Contains(xx.Ysid)).ToList();
                
                foreach (var item in list_zhys1)
                {
                    // Each selected item's QdRcj is emptied here and refilled later in this method
                    // from the rebuilt rows.
                    item.QdRcj.Clear();
                }
                // list_rcj is the only source for all the sums below; only rows with EDbj 0, or
                // EDbj 1 together with Tsc 0, are used, so any other rows add nothing.
                List<CostItem> list_rcj = dwgc.dwgc_data.gZhys.gDicDezc.Where(xx => ListYsid.Contains(xx.Ysid)).ToList();

                // 步骤1: 汇总相同人材机
                var mergedList = list_rcj
                    .Where(xx => xx.EDbj == 0)
                    .GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb, xx.RcjLbMx })
                    .Select(g => new
                    {
                        g.Key,
                        sl = g.Sum(x => x.Sl)
                    }).ToList();
                // Same grouping as mergedList but summing EDbsl instead of Sl; appending and
                // regrouping gives Sl plus EDbsl per key. Example: two rows with one key, Sl 2 and
                // 3, EDbsl 0.5 and 0, give 5 and 0.5, merged to 5.5.
                var EDbjlist = list_rcj.Where(xx => xx.EDbj == 0).GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb, xx.RcjLbMx }).Select(g => new
                {
                    g.Key,
                    sl = g.Sum(x => x.EDbsl)
                }).ToList();
                mergedList.AddRange(EDbjlist);

                // Grouping on the anonymous-type key works because anonymous types compare by the
                // values of all their members.
                var mergedList2 = mergedList
                   .GroupBy(xx => xx.Key)
                   .Select(g => new
                   {
                       g.Key,
                       sl = g.Sum(xx1 => xx1.sl)
                   }).ToList();
                foreach (var item in mergedList2)
                {
                    CostQdRcjItem qdrcj = new CostQdRcjItem();
                    qdrcj.Ysid = item.Key.Ysid;
                    qdrcj.Bh = item.Key.Bh;
                    qdrcj.Mc = item.Key.Mc;
                    qdrcj.Dw = item.Key.Dw;
                    qdrcj.Dej = item.Key.Dej;
                    qdrcj.Xxj = item.Key.Xxj;
                    qdrcj.RcjLb = item.Key.RcjLb;
                    qdrcj.RcjLbMx = item.Key.RcjLbMx;
                    qdrcj.Sl = item.sl;
                    dwgc.dwgc_data.gZhys.gDicQdRcj.Add(qdrcj);
                }
                // Rows with EDbj 1 and Tsc 0 are summed the same way in a separate pass, so a key
                // present in both EDbj groups yields one row from each pass.
                var TscList = list_rcj.Where(xx => xx.EDbj == 1 && xx.Tsc == 0).GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb, xx.RcjLbMx }).Select(g => new
                {
                    g.Key,
                    sl = g.Sum(x => x.Sl)
                }).ToList();

                var TscList2 = list_rcj.Where(xx => xx.EDbj == 1 && xx.Tsc == 0).GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb, xx.RcjLbMx }).Select(g => new
                {
                    g.Key,
                    sl = g.Sum(x => x.EDbsl)
                }).ToList();
                TscList.AddRange(TscList2);

                var mergedList3 = TscList
                   .GroupBy(xx => xx.Key)
                   .Select(g => new
                   {
                       g.Key,
                       sl = g.Sum(xx1 => xx1.sl)
                   }).ToList();
                foreach (var item in mergedList3)
                {
                    CostQdRcjItem qdrcj = new CostQdRcjItem();
                    qdrcj.Ysid = item.Key.Ysid;
                    qdrcj.Bh = item.Key.Bh;
                    qdrcj.Mc = item.Key.Mc;
                    qdrcj.Dw = item.Key.Dw;
                    qdrcj.Dej = item.Key.Dej;
                    qdrcj.Xxj = item.Key.Xxj;
                    qdrcj.RcjLb = item.Key.RcjLb;
                    qdrcj.RcjLbMx = item.Key.RcjLbMx;
                    qdrcj.Sl = item.sl;
                    dwgc.dwgc_data.gZhys.gDicQdRcj.Add(qdrcj);
                }



                // 步骤2: 汇总不区分明细类别的人材机
                var tHuiZongRcjResultEntityList = list_rcj
                    .Where(xx => xx.EDbj == 0)
                    .GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb })
                    .Select(g => new
                    {
                        g.Key,
                        sl = g.Sum(x => x.Sl)
                    }).ToList();

                // Step 2 repeats the four sums (Sl and EDbsl for both EDbj groups) on a key
                // without RcjLbMx, and the regrouping below merges all four into one row per key.
                var TscList11 = list_rcj.Where(xx => xx.EDbj == 1 && xx.Tsc == 0)
                    .GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb })
                    .Select(g => new
                    {
                        g.Key,
                        sl = g.Sum(x => x.Sl)
                    }).ToList();
                tHuiZongRcjResultEntityList.AddRange(TscList11);

                var EDbjBhlist = list_rcj.Where(xx => xx.EDbj == 0)
                .GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb }).Select(g => new
                {
                    g.Key,
                    sl = g.Sum(x => x.EDbsl)
                }).ToList();
                tHuiZongRcjResultEntityList.AddRange(EDbjBhlist);

                var TscList22 = list_rcj.Where(xx => xx.EDbj == 1 && xx.Tsc == 0).GroupBy(xx => new { xx.Ysid, xx.Bh, xx.Mc, xx.Dw, xx.Dej, xx.Xxj, xx.RcjLb }).Select(g => new
                {
                    g.Key,
                    sl = g.Sum(x => x.EDbsl)
                }).ToList();
                tHuiZongRcjResultEntityList.AddRange(TscList22);

                var tHuiZongRcjResultEntityList1 = tHuiZongRcjResultEntityList
                    .GroupBy(xx => xx.Key)
                    .Select(g => new
                    {
                        g.Key,
                        sl = g.Sum(xx1 => xx1.sl)
                    }).ToList();
                foreach (var item in tHuiZongRcjResultEntityList1)
                {
                    CostQdRcjItem qdrcj = new CostQdRcjItem();
                    qdrcj.Ysid = item.Key.Ysid;
                    qdrcj.Bh = item.Key.Bh;
                    qdrcj.Mc = item.Key.Mc;
                    qdrcj.Dw = item.Key.Dw;
                    qdrcj.Dej = item.Key.Dej;
                    qdrcj.Xxj = item.Key.Xxj;
                    // RcjLbMx is not set, so these category-level rows keep whatever CostQdRcjItem
                    // gives it by default and sit in gDicQdRcj beside the detail rows from step 1.
                    qdrcj.RcjLb = item.Key.RcjLb;
                    qdrcj.Sl = item.sl;
                    dwgc.dwgc_data.gZhys.gDicQdRcj.Add(qdrcj);
                }

                // 步骤5: 删除数量为零的人材机
                dwgc.dwgc_data.gZhys.gDicQdRcj.RemoveAll(xx => ListYsid.Contains(xx.Ysid) && xx.Sl == 0);

                // 步骤6: 按预算项回填人材机
                var QdRcj_List = dwgc.dwgc_data.gZhys.gDicQdRcj.Where(xx => ListYsid.Contains(xx.Ysid)).ToList();
               

                // 按Ysid分组
                var QdRcj_Ysid_List = QdRcj_List.GroupBy(xx => new { xx.Ysid }).Select(xx => new
                {
                    ysid = xx.Key.Ysid,
                    list_qdrcj = xx.ToList()
                }).ToList();

                // 找到对应的Zhys并更新值
                var update_list = (from item in QdRcj_Ysid_List
                    join zhys in list_zhys1 on item.ysid equals zhys.Ysid
                    where ListYsid.Contains(zhys.Ysid)
                    select new { entity = zhys, listqdrcj = item.list_qdrcj }).ToList();
                if (update_list.Any())
                {
                    foreach (var item in update_list)
                    {
                        // Every selected item with a given Ysid receives the same row objects; the
                        // rounding and flag updates below act on these shared objects and so show
                        // in each item's QdRcj.
                        item.entity.QdRcj.AddRange(item.listqdrcj);
                    }
                }
               

                // 步骤7: 处理四舍五入
                foreach (var item in QdRcj_List)
                {
                    // Totals use Sl after zero-quantity rows are gone; for example Xxj 12.5 and Sl
                    // 5.5 give 68.75 before rounding to the PreZCXhj precision.
                    item.DeHj = MathExtension.Round(item.Dej * item.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                    item.XHj = MathExtension.Round(item.Xxj * item.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                    // Gg and all flags are reset for each rebuilt row, so the steps below set them
                    // only from the current project lists.
                    item.Gg = "";
                    item.Isxz = true; // 默认可修改
                    item.IsZg = false; // 默认非暂估材料
                    item.IsJg = false; // 默认非甲供材料
                    item.IsZycl = false; // 默认非主要材料
                    item.IsLock = false; // 默认不锁定
                }

                // 步骤8: 处理暂估材料
                var list_zgjclb = (from a in dwgc.dwgc_data.gGchz.gDicZgjcl
                                   join b in QdRcj_List on new { a.Bh, a.Mc, a.Dw, a.Dej } equals new { b.Bh, b.Mc, b.Dw, b.Dej }
                                   where ListYsid.Contains(b.Ysid)
                                   select new { entity = a, c2 = b }).ToList();

                // Provisional rows match on Bh, Mc, Dw and Dej only, so RcjLb, RcjLbMx and Xxj are
                // ignored and both the detail and category rows of one material can be flagged.
                foreach (var item in list_zgjclb)
                {
                    item.c2.IsZg = true; //确定暂估材料
                }

                // 步骤9: 处理甲供材料
                var list_jgclb = (from a in dwgc.dwgc_data.gGchz.gDicJgcl
                                  join b in QdRcj_List on new { a.Bh, a.Mc, a.Dw, a.Dej } equals new { b.Bh, b.Mc, b.Dw, b.Dej }
                                  where ListYsid.Contains(b.Ysid)
                                  select new { entity = a, c2 = b }).ToList();

                // Same four-field match as for provisional materials, against gDicJgcl.
                foreach (var item in list_jgclb)
                {
                    item.c2.IsJg = true; //确定甲供材料
                }

                // 步骤9: 处理主要材料
                var list_rcjhz = (from a in dwgc.dwgc_data.gGchz.gDicRcjHz
                                  join b in QdRcj_List on
                                  new { a.Bh, a.Mc, a.Dw, a.Dej, a.RcjLb, a.RcjLbMx } equals new { b.Bh, b.Mc, b.Dw, b.Dej, b.RcjLb, b.RcjLbMx }
                                  where ListYsid.Contains(b.Ysid)
                                  select new { entity = a, c2 = b }).ToList();

                foreach (var item in list_rcjhz)
                {
                    // The main-material match also needs RcjLb and RcjLbMx to agree, and IsZycl is
                    // copied rather than set to true, so a matching entry can leave it false.
                    item.c2.IsZycl = item.entity.IsZycl; //确定主要材料
                }

                // 步骤10: 汇总暂估材料费
                List<CostItem3> list_zgzhys = list_zhys1.Where(xx => xx.QdRcj.Any(yy => yy.IsZg)).ToList();
                // Only items with at least one provisional row get Zgf and Zghj assigned here.
                if (list_zgzhys.Any())
                {
                    foreach (var item in list_zgzhys)
                    {
                        // Zgf sums the already rounded XHj of the item's provisional rows; Zghj
                        // rounds each XHj times the item's Gcl before summing, e.g. XHj 68.75 and
                        // Gcl 2 give 137.5 for that row.
                        item.Zgf = item.QdRcj.Where(yy => yy.IsZg).Select(yy => yy.XHj).Sum();
                        item.Zghj = item.QdRcj.Where(yy => yy.IsZg).Select(yy => MathExtension.Round(yy.XHj * item.Gcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj)).Sum();
                    }
                }

                // 步骤11: 处理人材机锁定
                var list_rcjhz_lock2 = dwgc.dwgc_data.gGchz.gDicRcjLock.Join(QdRcj_List, xx => new { xx.Dej, xx.Bh, xx.Mc, xx.Dw, xx.RcjLb, xx.RcjLbMx }, xx => new { xx.Dej, xx.Bh, xx.Mc, xx.Dw, xx.RcjLb, xx.RcjLbMx }, (Gczd, gc) => new { gctong = gc, gchz = Gczd }).ToList();
                // The lock list is matched on six fields including Dej and RcjLbMx; QdRcj_List
                // already holds only the selected Ysids, so no further Ysid filter is applied.
                if (list_rcjhz_lock2.Any())
                {
                    foreach (var item in list_rcjhz_lock2)
                    {
                        item.gctong.IsLock = true;
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
