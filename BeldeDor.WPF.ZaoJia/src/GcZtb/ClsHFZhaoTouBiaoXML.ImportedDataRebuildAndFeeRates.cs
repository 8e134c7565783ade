/*
 * Reconciles imported cost data for one unit project, then reprices its resource summary.
 * RebuildGcDataLists copies summary fields onto the matching detail rows by name and prunes some
 * duplicates. It detects a hundredfold quantity scale against the database, then rebuilds the
 * parent/child links and the summary from the detail list before repricing each resource category.
 * SetFL_FromQfid applies the standard rate setup and can then derive the management and profit
 * rates from the amounts already on the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.Runtime.CompilerServices;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildGcDataLists(ZaoJia_Property dwgc = null)
        {
            // When SkipRecalculation is set, nothing is touched and the imported lists stay as
            // they are.
            if (SkipRecalculation) return;

            // Fresh ids start just above ExportLevel: with ExportLevel 5, the first row without an
            // id gets 6 and the next gets 7.
            int _rcjId = ExportLevel + 1;
            // The join matches on Mc alone, so one summary row can pair with several detail rows
            // and each pair yields one result. ToList fixes the pairs before the loop removes rows
            // from gDicDezc.
            var relt1 = (from d in dwgc.dwgc_data.gGchz.gDicRcjHz
                         join vf in dwgc.dwgc_data.gZhys.gDicDezc on new { d.Mc } equals new { vf.Mc }
                         select new { d.Bh, d.Mc, d.Dw, d.Dej, d.Xxj, d.RcjLb, d.RcjLbMx, c2 = vf }).ToList();
            foreach (var item in relt1)
            {
                // Only ids that are zero or negative are replaced, so rows that already have an id
                // keep it.
                if (item.c2.RcjID <= 0)
                    item.c2.RcjID = _rcjId++;

                // The summary row overwrites the detail row's code, unit, prices and category, so
                // the detail takes the summary's values.
                item.c2.Bh = item.Bh;
                item.c2.Mc = item.Mc;
                item.c2.Dw = item.Dw;
                item.c2.Dej = item.Dej;
                item.c2.Xxj = item.Xxj;
                item.c2.RcjLb = item.RcjLb;
                item.c2.RcjLbMx = item.RcjLbMx;

                // Category 3 rows lose their PbLb, and their RcjLbMx is cleared unless they carry
                // a positive RcjID_pb.
                if (item.c2.RcjLb == 3)
                {
                    item.c2.PbLb = 0;
                    if (item.c2.RcjID_pb <= 0) { item.c2.RcjLbMx = 0; }
                }

                // Rows in either of the two looked-up units are deduplicated per Ysid and RcjID,
                // unless m_BolChuliSpeCL is set.
                if (item.Dw == StringLookup.GetString(44336) || item.Dw == StringLookup.GetString(60182))
                {
                    if (m_BolChuliSpeCL) continue;

                    int tempcount = dwgc.dwgc_data.gZhys.gDicDezc.Count(p => p.Ysid == item.c2.Ysid && p.RcjID == item.c2.RcjID);
                    if (tempcount > 1)
                    {
                        List<CostItem> temp01 = (from p in dwgc.dwgc_data.gZhys.gDicDezc
                                                 where p.Ysid == item.c2.Ysid where p.RcjID == item.c2.RcjID
                                                 select p).ToList();
                        // The row to drop is the one with the largest Sl, or the smallest if any
                        // Sl is negative. For Sl 2 and 5, the row with 5 is removed; for -3 and 4,
                        // the row with -3 is removed. Only the first row with that value goes.
                        decimal kg1 = temp01.Max(p => p.Sl);
                        if (temp01.Any(p => p.Sl < 0)) { kg1 = temp01.Min(p => p.Sl); }
                        var item001 = (from p in dwgc.dwgc_data.gZhys.gDicDezc
                                       where p.Ysid == item.c2.Ysid where p.RcjID == item.c2.RcjID
                                       where p.Sl == kg1
                                       select p).FirstOrDefault();
                        dwgc.dwgc_data.gZhys.gDicDezc.Remove(item001);
                    }
                }
            }

            // temp_bol records whether the imported quantities for these units are one hundredth
            // of the database values.
            bool temp_bol = false;
            CostItem firstdezctemp = null;

            var temp0001 = from p in dwgc.dwgc_data.gZhys.gDicDezc
                           where p.Dw == StringLookup.GetString(44336) || p.Dw == StringLookup.GetString(60182)
                           select p;
            // Only the first row with a matching Ysid in gDicFbfx and a database row with the same
            // Bh, Mc and Dw is compared. The break ends the scan whatever the result.
            foreach (var item in temp0001.ToList())
            {
                firstdezctemp = item;
                if (firstdezctemp == null) continue;

                var temp_RcjHz = (from l in dwgc.dwgc_data.gZhys.gDicFbfx
                                  where l.Ysid == firstdezctemp.Ysid
                                  select l).FirstOrDefault();
                if (temp_RcjHz == null) continue;

                string temp_str = HardwareInfo.MingChengChuLi(temp_RcjHz.Bh);
                List<CostItem> temp01 = DbEntrance.getInstance().GetDezc(this.ProjectCode, temp_str, decimal.One, 1);
                var temp02 = (from p in temp01
                              where p.Bh == firstdezctemp.Bh where p.Mc == firstdezctemp.Mc
                              where p.Dw == firstdezctemp.Dw
                              select p).FirstOrDefault();
                if (temp02 == null) continue;

                // For example, an imported Sl of 0.05 against a database Sl of 5 sets temp_bol.
                if (firstdezctemp.Sl * 100m == temp02.Sl) { temp_bol = true; }
                break;
            }

            // When the scale is detected, Sl and Desl of every detail row in those units are
            // multiplied by 100.
            if (temp_bol)
            {
                relt1 = (from d in dwgc.dwgc_data.gGchz.gDicRcjHz
                         join a in dwgc.dwgc_data.gZhys.gDicDezc on new { d.Mc } equals new { a.Mc }
                         where d.Dw == StringLookup.GetString(44336) || d.Dw == StringLookup.GetString(60182)
                         select new { d.Bh, d.Mc, d.Dw, d.Dej, d.Xxj, d.RcjLb, d.RcjLbMx, c2 = a }).ToList();
                foreach (var item in relt1)
                {
                    if (item.Dw == StringLookup.GetString(44336) || item.Dw == StringLookup.GetString(60182))
                    {
                        if (m_BolChuliSpeCL) continue;
                        item.c2.Sl = item.c2.Sl * 100m;
                        item.c2.Desl = item.c2.Desl * 100m;
                    }
                }
            }

            // The links are rebuilt only after the removals and scaling, so they reflect the final
            // detail list. Union drops duplicate entries across the two lists.
            GcDataArrange.InitialDezcParentAndChildren(dwgc, (from p in dwgc.dwgc_data.gZhys.gDicFbfx
                                                              select p).Union(from p in dwgc.dwgc_data.gZhys.gDicDjCsxm
                                                                              select p).ToList());
            // The summary is rebuilt from a new list holding the current detail rows.
            GcDataArrange.TZRcjHzFromDezc(this.XmProjectData, dwgc, dwgc.dwgc_data.gZhys.gDicDezc.ToList(), false);

            // When m_BolSbSjfl is set, a database record found by Bh supplies Sjfl. Without one, a
            // nonzero Sjfl is kept and only a zero one is initialised.
            if (this.m_BolSbSjfl)
            {
                foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    var item1 = DbEntrance.getInstance().GetRcjZm(this.ProjectCode, item.Bh).FirstOrDefault();
                    if (item1 != null)
                    {
                        GcDataArrange.SetYgzDej(this.XmProjectData, dwgc, item1);
                        item.Sjfl = item1.Sjfl;
                    }
                    else
                    {
                        if (item.Sjfl != decimal.Zero) continue;
                        GcDataArrange.InitialYgzRcjHzSjfl(this.XmProjectData, item);
                    }
                }
            }

            // Priced category 3 rows are handled first. For RcjLbMx 11, Xxj is copied from the
            // summary row with a fixed code, chosen by unit or by name substring. When several
            // tests match, the last one wins.
            foreach (var item in (from p in dwgc.dwgc_data.gGchz.gDicRcjHz where p.RcjLb == 3 && p.RcjLbMx > 0 select p).ToList())
            {
                if (item.RcjLbMx == 11)
                {
                    string c2 = StringLookup.GetString(75018);
                    if (item.Dw == c2)
                    {
                        var item1 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == CharExtension._CharSX("2"));
                        if (item1 != null) { item.Xxj = item1.Xxj; }
                    }
                    if (item.Mc.IndexOf(StringLookup.GetString(159550), StringComparison.Ordinal) >= 0)
                    {
                        var items = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == CharExtension._CharSX("5"));
                        if (items != null) { item.Xxj = items.Xxj; }
                    }
                    if (item.Mc.IndexOf(StringLookup.GetString(159556), StringComparison.Ordinal) >= 0)
                    {
                        var item1 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == CharExtension._CharSX("7"));
                        if (item1 != null) { item.Xxj = item1.Xxj; }
                    }
                    if (item.Mc.IndexOf(StringLookup.GetString(159564), StringComparison.Ordinal) >= 0)
                    {
                        var item1 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == CharExtension._CharSX("9"));
                        if (item1 != null) { item.Xxj = item1.Xxj; }
                    }
                    if (item.Mc.IndexOf(StringLookup.GetString(159572), StringComparison.Ordinal) >= 0)
                    {
                        var item1 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == CharExtension._CharSX("b"));
                        if (item1 != null) { item.Xxj = item1.Xxj; }
                    }
                    if (item.Mc.IndexOf(StringLookup.GetString(61090), StringComparison.Ordinal) >= 0)
                    {
                        var item1 = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(p => p.Bh == CharExtension._CharSX("d"));
                        if (item1 != null) { item.Xxj = item1.Xxj; }
                    }
                }

                // A nonzero Xxj is applied with mode 0. Otherwise both Hsdj and Csdj fall back to
                // Dej, and mode 1 is used.
                if (item.Xxj != decimal.Zero)
                {
                    GcDataArrange.UpdateRcjXxj(this.XmProjectData, dwgc, item, 0);
                }
                else
                {
                    item.Hsdj = item.Dej; item.Csdj = item.Dej;
                    GcDataArrange.UpdateRcjXxj(this.XmProjectData, dwgc, item, 1);
                }
            }

            // Category 1 and 2 rows default Xxj to Dej when it is zero. For example, Dej 120 and
            // Xxj 0 make Xxj, Hsdj and Csdj all 120 before the update.
            foreach (var item in (from p in dwgc.dwgc_data.gGchz.gDicRcjHz where p.RcjLb == 1 || p.RcjLb == 2 select p).ToList())
            {
                if (item.Xxj == decimal.Zero) { item.Xxj = item.Dej; }
                item.Hsdj = item.Xxj; item.Csdj = item.Xxj;
                GcDataArrange.UpdateRcjXxj(this.XmProjectData, dwgc, item, 0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFL_FromQfid(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys, bool bolFsFl = false)
        {
            // Only items whose Fbcch is zero are processed; all others return unchanged.
            if (zhys.Fbcch != 0) return;

            // The standard rate setup always runs first, so its rates stay in place whenever the
            // recalculation below is skipped or fails.
            GcDataInitial.SetFL_FromQfid(xmpro, dwgc, zhys, null);
            if (bolFsFl)
            {
                string str_jsgs = string.Empty;
                // Jsgs comes from the first gJjcx entry with the same Flid, upper-cased, and stays
                // empty when there is none.
                CostItem2 jjcx1 = (from j in dwgc.dwgc_data.gJjcx.gJjcx where j.Flid == zhys.Flid select j).FirstOrDefault();
                if (jjcx1 != null) { str_jsgs = jjcx1.Jsgs.ToUpper(); }

                // This reads the first project entry, so gGcList must hold at least one element.
                string str_gclb = xmpro.gGcList[0].GetValue(StringLookup.GetString(13006), StringLookup.GetString(13018));
                // Both substrings must occur in the formula for the base to include Jxjj; the
                // second test is a double negative meaning "is present".
                if ((str_jsgs.IndexOf(StringLookup.GetString(139404), StringComparison.Ordinal) >= 0) &&
                    (!(str_jsgs.IndexOf(StringLookup.GetString(139412), StringComparison.Ordinal) < 0)))
                {
                    try
                    {
                        // The rate is the amount divided by the sum of Rgjj and Jxjj, rounded to 2
                        // places for one project type and 4 otherwise. For example, Glf 30 over
                        // 200 + 100 gives 0.1.
                        zhys.Glffl = (zhys.Glf / (zhys.Rgjj + zhys.Jxjj)).Round(str_gclb == StringLookup.GetString(21838) ? 2 : 4);
                        zhys.Lrfl = (zhys.Lr / (zhys.Rgjj + zhys.Jxjj)).Round(str_gclb == StringLookup.GetString(21838) ? 2 : 4);
                    }
                    catch
                    {
                    }

                }
                else
                {
                    try
                    {
                        // Here the base is Rgjj alone: Glf 30 over Rgjj 200 gives 0.15. A zero
                        // base makes the decimal division throw, and the empty catch leaves the
                        // earlier rates in place.
                        zhys.Glffl = (zhys.Glf / zhys.Rgjj).Round(str_gclb == StringLookup.GetString(21838) ? 2 : 4);
                        zhys.Lrfl = (zhys.Lr / zhys.Rgjj).Round(str_gclb == StringLookup.GetString(21838) ? 2 : 4);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
