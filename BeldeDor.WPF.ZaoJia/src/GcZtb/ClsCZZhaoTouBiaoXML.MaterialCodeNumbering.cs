/*
 * Renumbers the material IDs (ClID) of a unit project's resource summary and of its quota and bill
 * resource rows. Summary rows get sequential numbers. Every quota and bill row is first reset to a
 * fixed default code, then any row that matches an entry of GcDataInitial.RcjhzListBySl takes that
 * entry's ID. RcjHzItems is then rebuilt with merged entries for non-fee quota rows, numbered on
 * from the same counter, and their IDs are written back to the matching quota rows.
 */
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF;
using BeldeDor.WPF.ConvertData;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    /// <summary>
    /// 拦标价第二种方法先指定C列然后其他大列号:计价表导出XML文件包括人材机汇总和定额
    /// </summary>
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// dwgc must be supplied despite the null default, since its data is read at once. The
        /// single index counter runs through every numbering pass, so the numeric IDs handed out in
        /// one call never repeat.
        /// </summary>
        public void UpdateClIDRcjhzAndDezc(ZaoJia_Property dwgc = null)
        {
            var index = 1;
            foreach (var dj in dwgc.dwgc_data.gGchz.gDicRcjHz)
            {
                dj.ClID = (index++).ToString();
            }
            // The reset comes first so that any row the joins below do not match keeps the fixed
            // default rather than an earlier ID.
            foreach (var dj in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                dj.ClID = "011-01-001-001";
            }
            foreach (var dj in dwgc.dwgc_data.gZhys.gDicQdRcj)
            {
                dj.ClID = "011-01-001-001";
            }
            // Quota rows match on code, name, unit, quantity, category and detail category. A row
            // that matches several entries keeps the ID of the last pair applied.
            var kee = (from rc in GcDataInitial.RcjhzListBySl(dwgc)
                       join jbp in dwgc.dwgc_data.gZhys.gDicDezc
                           on new { a = rc.Bh, b = rc.Mc, c = rc.Dw, d = rc.Sl, e = rc.RcjLb, f = rc.RcjLbMx }
                           equals new { a = jbp.Bh, b = jbp.Name, c = jbp.Dw, d = jbp.Sl, e = jbp.RcjLb, f = jbp.RcjLbMx }
                       select new { rc.ClID, c2 = jbp }).ToList();
            foreach (var item in kee)
            {
                item.c2.ClID = item.ClID;
            }
            // Bill resource rows match the same way, except that they use the quota price Dej
            // instead of the quantity.
            var klk = (from rc in GcDataInitial.RcjhzListBySl(dwgc)
                       join jbp in dwgc.dwgc_data.gZhys.gDicQdRcj
                           on new { a = rc.Bh, b = rc.Mc, c = rc.Dw, d = rc.Dej, e = rc.RcjLb, f = rc.RcjLbMx }
                           equals new { a = jbp.Bh, b = jbp.Name, c = jbp.Dw, d = jbp.Dej, e = jbp.RcjLb, f = jbp.RcjLbMx }
                       select new { rc.ClID, c2 = jbp }).ToList();
            foreach (var item in klk)
            {
                item.c2.ClID = item.ClID;
            }
            //先合并计价DE人材机
            RcjHzItems.Clear();
            // Non-fee quota rows are merged by code, name and category. Each row's quantity is
            // rounded to two decimals before summing, e.g. 1.234 and 2.341 give 1.23 + 2.34 =
            // 3.57. The ToList call runs the Select, so its side effects (advancing index and
            // filling RcjHzItems) take place.
            var ResultDe = (from c in dwgc.dwgc_data.gZhys.gDicDezc
                            where c.IsFyj == false
                            group c by new { c.Bh, Mc = c.Name, c.RcjLb } into gg
                            select new { gg.Key, sl = gg.Sum(s => MathExtension.Round(s.Sl, 2)) }).ToList()
                .Select(h =>
                {
                    // With 3 summary entries, index is 4 here, so the first merged entry gets ClID
                    // "4".
                    var ct = new ZaoJia_GC_RcjHz() { ClID = (index++).ToString() };
                    ct.Bh = h.Key.Bh;
                    ct.Mc = h.Key.Mc;
                    // Merged entries are treated as amounts: unit 元 and unit prices of 1, so both
                    // totals equal the summed quantity.
                    ct.Dw = "元";
                    ct.Dej = 1.00M;
                    ct.Xxj = 1.00M;
                    ct.Sl = h.sl;
                    ct.DeHj = MathExtension.Round(h.sl, 2);
                    ct.XHj = MathExtension.Round(h.sl, 2);
                    ct.IsZycl = false;
                    ct.IsZg = false;
                    ct.IsChaiFen = false;
                    ct.RcjLbMx = 0;
                    ct.RcjLb = h.Key.RcjLb;
                    RcjHzItems.Add(ct);
                    return ct;
                }).ToList();
            // The group join followed by "from jds in f" acts as an inner join. At this point
            // RcjHzItems holds only the merged entries, so each non-fee quota row takes its
            // group's ID.
            var JoinDe = (from g in RcjHzItems
                          join j in dwgc.dwgc_data.gZhys.gDicDezc
                              on new { g.Bh, g.Mc, g.RcjLb } equals new { j.Bh, Mc = j.Name, j.RcjLb }
                              into f
                          from jds in f
                          where jds.IsFyj == false
                          select new { a = g, b = jds }).ToList();
            foreach (var item in JoinDe)
            {
                item.b.ClID = item.a.ClID;
            }
            //再合并计价QD人材机
            var ResultQd = (from c in dwgc.dwgc_data.gZhys.gDicDezc
                            where c.IsFyj == false && c.clZhyFhxs.Count == 0
                            group c by new DetailGroupKey<string, string, string, decimal, decimal, int>(c.Bh, c.Name, c.Dw, c.Dej, c.Xxj, c.RcjLb) into gg
                            select GroupTotal(gg)).Select((h, ii) =>
                            {
                                var ct = new ZaoJia_GC_RcjHz() { ClID = (index++).ToString() };
                                ct.Bh = h.Key.Bh;
                                ct.Mc = h.Key.Mc;
                                ct.Dw = h.Key.Dw;
                                ct.Dej = h.Key.Dej;
                                ct.Xxj = h.Key.Xxj;
                                ct.Sl = h.sl;
                                ct.DeHj = MathExtension.Round(ct.Dej * ct.Sl, 2);
                                ct.XHj = MathExtension.Round(ct.Xxj * ct.Sl, 2);
                                ct.IsZycl = false;
                                ct.IsZg = false;
                                ct.IsChaiFen = true;
                                ct.RcjLbMx = 0;
                                ct.RcjLb = h.Key.RcjLb;
                                RcjHzItems.Add(ct);
                                return ct;
                            }).ToList();
            // RcjHzItems now also holds the first-pass entries (unit 元, prices 1), so this join
            // matches against both sets. A quota row matched here loses its earlier ID to the
            // later one.
            var JoinQd = (from g in RcjHzItems
                          join j in dwgc.dwgc_data.gZhys.gDicDezc
                              on new { g.Bh, g.Mc, g.Dw, g.Dej, g.Xxj, g.RcjLb } equals new { j.Bh, Mc = j.Name, j.Dw, j.Dej, j.Xxj, j.RcjLb }
                              into f
                          from jds in f
                          where jds.IsFyj == false && jds.clZhyFhxs.Count == 0
                          select new { a = g, b = jds }).ToList();
            foreach (var item in JoinQd)
            {
                item.b.ClID = item.a.ClID;
            }
        }
    }
}
