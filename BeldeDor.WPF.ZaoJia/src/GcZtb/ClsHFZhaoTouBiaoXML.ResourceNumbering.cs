/*
 * Assigns sequential material numbers (ClID) to the project's resource summary, then copies them
 * onto quota materials and bill resources that share a code (Bh). It also rebuilds m_ListRcjHz
 * from the quota materials, splitting them into two groups by which of four lookup strings their
 * Df field contains. One counter runs through every phase, so the numbers never repeat within one
 * call. Each linking query runs only after the entries it reads have been numbered, so the order
 * of the steps matters.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        /// <summary>
        /// Renumbers summary resources from 1, then points quota items and bill resource items at
        /// those numbers. Quota-level materials are appended to m_ListRcjHz with numbers that
        /// continue the same sequence. info defaults to null but is dereferenced at once, so a
        /// non-null value is required.
        /// </summary>
        void RebuildResourceList(ZaoJia_Property info = null)
        {
            // One counter serves the summary entries and both appended groups, so new entries
            // continue after the last summary number instead of restarting at 1.
            int i = 1;
            foreach (ZaoJia_GC_RcjHz za in info.dwgc_data.gGchz.gDicRcjHz)
            {
                za.ClID = (i++).ToString();
            }
            // Every quota and bill item is first reset to a fixed lookup value, so any item that
            // no later join matches keeps that value rather than an old number.
            foreach (ZaoJia_GC_Dezc za in info.dwgc_data.gZhys.gDicDezc)
            {
                za.ClID = StringTable.StringLookup.GetString(15304);
            }
            foreach (ZaoJia_GC_QdRcj za in info.dwgc_data.gZhys.gDicQdRcj)
            {
                za.ClID = StringTable.StringLookup.GetString(15304);
            }
            // Joined only on Bh, so when several summary rows share a code, the item ends with the
            // ClID of the last matching row in join order.
            var t1 = (from tt1 in GcDataInitial.RcjhzListBySl(info)
                      join t11 in info.dwgc_data.gZhys.gDicDezc on tt1.Bh equals t11.Bh
                      select new { tt1, t11 }).ToList();
            foreach (var t in t1)
            {
                t.t11.ClID = t.tt1.ClID;
            }
            var t2 = (from tt1 in GcDataInitial.RcjhzListBySl(info)
                      join t11 in info.dwgc_data.gZhys.gDicQdRcj on tt1.Bh equals t11.Bh
                      select new { tt1, t11 }).ToList();
            foreach (var t in t2)
            {
                t.t11.ClID = t.tt1.ClID;
            }

            // Cleared before appending, so repeated calls do not pile up entries.
            m_ListRcjHz.Clear();
            // Takes quota items whose Df is null or contains none of the four lookup strings. Gczl
            // is divided by 100 when Df is set and lacks the 15304 string. For example, Gczl 250
            // with such a Df plus Gczl 30 with a null Df gives sl = 2.5 + 30 = 32.5.
            var t3 = (from tt in info.dwgc_data.gZhys.gDicDezc
                      where tt.Df == null || (!tt.Df.Contains(StringTable.StringLookup.GetString(34599)) && !tt.Df.Contains(StringTable.StringLookup.GetString(34636))
                      && !tt.Df.Contains(StringTable.StringLookup.GetString(34678)) && !tt.Df.Contains(StringTable.StringLookup.GetString(34701)))
                      group tt by new
                      {
                          tt.Bh,
                          tt.Mc,
                          tt.RcjLb
                      } into ttt
                      select new { ttt.Key.RcjLb, ttt.Key.Bh, ttt.Key.Mc, sl = ttt.Sum(k => k.Df != null && !k.Df.Contains(StringTable.StringLookup.GetString(15304)) ? k.Gczl / 100 : k.Gczl) }).ToList();
            foreach (var t in t3)
            {
                ZaoJia_GC_RcjHz qd = new ZaoJia_GC_RcjHz();
                qd.ClID = (i++).ToString();
                qd.Bh = t.Bh;
                qd.Mc = t.Mc;
                // Unit prices are fixed at 1, so both totals equal the quantity rounded to two
                // places, such as 32.5 giving 32.50.
                qd.Dw = StringTable.StringLookup.GetString(75276);
                qd.Dej = 1;
                qd.Xxj = 1;
                qd.Sl = t.sl;
                qd.DeHj = t.sl.Round(2);
                qd.XHj = t.sl.Round(2);
                qd.IsZycl = false;
                qd.IsZg = false;
                qd.IsChaiFen = false;
                qd.RcjLbMx = 0;
                qd.RcjLb = t.RcjLb;
                m_ListRcjHz.Add(qd);
            }
            // At this point m_ListRcjHz holds only the entries from t3. Because the join uses Bh
            // alone, two groups that share a code but differ in Mc or RcjLb both match, and the
            // later one's ClID wins.
            var t4 = (from tt1 in m_ListRcjHz
                      join t11 in info.dwgc_data.gZhys.gDicDezc on tt1.Bh equals t11.Bh
                      where t11.Df == null || (!t11.Df.Contains(StringTable.StringLookup.GetString(34599)) && !t11.Df.Contains(StringTable.StringLookup.GetString(34636))
                      && !t11.Df.Contains(StringTable.StringLookup.GetString(34678)) && !t11.Df.Contains(StringTable.StringLookup.GetString(34701)))
                      select new { tt1, t11 }).ToList();
            foreach (var t in t4)
            {
                t.t11.ClID = t.tt1.ClID;
            }

            // This is the exact complement of the t3 filter. Grouping also by Dw, Dej and Xxj
            // keeps items with different prices as separate entries.
            var t5 = (from tt in info.dwgc_data.gZhys.gDicDezc
                      where (tt.Df != null && (tt.Df.Contains(StringTable.StringLookup.GetString(34599)) || tt.Df.Contains(StringTable.StringLookup.GetString(34636))
                      || tt.Df.Contains(StringTable.StringLookup.GetString(34678)) || tt.Df.Contains(StringTable.StringLookup.GetString(34701))))
                      group tt by new
                      {
                          tt.Bh,
                          tt.Mc,
                          tt.Dw,
                          tt.Dej,
                          tt.Xxj,
                          tt.RcjLb
                      } into ttt
                      select new { ttt.Key.RcjLb, ttt.Key.Bh, ttt.Key.Mc, ttt.Key.Dw, ttt.Key.Dej, ttt.Key.Xxj, sl = ttt.Sum(k => k.Df != null && !k.Df.Contains(StringTable.StringLookup.GetString(15304)) ? k.Gczl / 100 : k.Gczl) }).ToList();
            foreach (var t in t5)
            {
                ZaoJia_GC_RcjHz qd = new ZaoJia_GC_RcjHz();
                qd.ClID = (i++).ToString();
                qd.Bh = t.Bh;
                qd.Mc = t.Mc;
                qd.Dw = t.Dw;
                qd.Dej = t.Dej;
                qd.Xxj = t.Xxj;
                qd.Sl = t.sl;
                // Totals are price times quantity. For example, Dej 3.5 and Sl 2.5 give DeHj 8.75.
                qd.DeHj = (qd.Dej * qd.Sl).Round(2);
                qd.XHj = (qd.Xxj * qd.Sl).Round(2);
                qd.IsZycl = false;
                qd.IsZg = false;
                qd.IsChaiFen = true;
                qd.RcjLbMx = 0;
                qd.RcjLb = t.RcjLb;
                m_ListRcjHz.Add(qd);
            }
            // Joined on the t5 grouping key, so each split quota item links to the entry of its own
            // price. Only quota items that pass this filter are linked here.
            var t6 = (from tt1 in m_ListRcjHz
                      join t11 in info.dwgc_data.gZhys.gDicDezc on new { tt1.Bh, tt1.Mc, tt1.Dw, tt1.Dej, tt1.Xxj, tt1.RcjLb } equals new { t11.Bh, t11.Mc, t11.Dw, t11.Dej, t11.Xxj, t11.RcjLb }
                      where t11.Df != null && (t11.Df.Contains(StringTable.StringLookup.GetString(34599)) || t11.Df.Contains(StringTable.StringLookup.GetString(34636))
                      || t11.Df.Contains(StringTable.StringLookup.GetString(34678)) || t11.Df.Contains(StringTable.StringLookup.GetString(34701)))
                      select new { tt1, t11 }).ToList();
            // Later pairs overwrite earlier ones. If a t3 entry happens to share the full key with
            // a t5 group, the t5 entry is later in m_ListRcjHz and its ClID is kept.
            foreach (var t in t6)
            {
                t.t11.ClID = t.tt1.ClID;
            }
        }
    }
}
