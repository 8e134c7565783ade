/*
 * Rebuilds imported project data so quota-resource rows, the resource summary and their prices
 * agree. ArrangeGcData joins summary rows to quota-resource rows by Bh and copies the summary
 * fields onto them. For rows with two looked-up units, it then trims duplicates and may scale
 * quantities by 100. After rebuilding parent links and the summary, it settles tax rates and
 * prices. SetFL_FromQfid applies rates through GcDataInitial and can then recompute Glffl and Lrfl
 * from amounts already on the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using System.Xml.Linq;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsBBZhaoTouBiaoXML
    {
        /// <summary>
        /// Returns at once when SkipSummary is set; otherwise the steps run in a fixed order,
        /// because each reads data shaped by the one before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ArrangeGcData(ZaoJia_Property dwgc = null)
        {
            if (SkipSummary) return;

            // Ids continue from ParseStage; for example, with ParseStage 10, two rows with RcjID 0
            // get 11 and 12, and rows with a positive id keep it.
            int id = this.ParseStage + 1;
            // The join yields one pair per matching quota row, so one summary row's values are
            // copied onto every quota row with its Bh; ToList fixes the pairs so removals below do
            // not disturb the loop.
            var dezclistCL = (from a in dwgc.dwgc_data.gGchz.gDicRcjHz
                              join b in dwgc.dwgc_data.gZhys.gDicDezc
                              on a.Bh equals b.Bh
                              select new { a.Bh, a.Mc, a.Dw, a.Dej, a.Xxj, a.RcjLb, a.RcjLbMx, b }).ToList();
            foreach (var item in dezclistCL)
            {
                if (item.b.RcjID <= 0)
                    item.b.RcjID = id++;
                item.b.Bh = item.Bh;
                item.b.Mc = item.Mc;
                item.b.Dw = item.Dw;
                item.b.Dej = item.Dej;
                item.b.Xxj = item.Xxj;
                item.b.RcjLb = item.RcjLb;
                item.b.RcjLbMx = item.RcjLbMx;
                // For RcjLb 3, PbLb is always reset, and RcjLbMx is reset only when no RcjID_pb is
                // linked.
                if (item.b.RcjLb == 3)
                {
                    item.b.PbLb = 0;//清空配比类别
                    if (item.b.RcjID_pb <= 0)//清空
                    {
                        item.b.RcjLbMx = 0;
                    }
                }
                // When m_BolChuliSpeCL is set, rows with these two units skip both this duplicate
                // trimming and the later scaling.
                if (item.Dw == StringTable.StringLookup.GetString(44336) || item.Dw == StringTable.StringLookup.GetString(60182))
                {

                    if (m_BolChuliSpeCL) continue;
                    // Among quota rows sharing the Bh, the kept Sl is the largest, or the smallest
                    // if any Sl is negative; one row with a different Sl is removed per pass. For
                    // example, Sl 5 and 2 keeps 5, while -3 and 4 keeps -3.
                    if (dwgc.dwgc_data.gZhys.gDicDezc.Count(a => a.Bh == item.Bh) > 1)
                    {
                        var dedeltemp = dwgc.dwgc_data.gZhys.gDicDezc.Where(a => a.Bh == item.Bh).ToList();
                        decimal firsttemp = dedeltemp.Max(c => c.Sl);
                        if (dedeltemp.Any(c => c.Sl < 0))
                        {
                            firsttemp = dedeltemp.Min(c => c.Sl);
                        }
                        var dezcdelitem = dwgc.dwgc_data.gZhys.gDicDezc.FirstOrDefault(c => c.Bh == item.Bh && c.Sl != firsttemp);
                        dwgc.dwgc_data.gZhys.gDicDezc.Remove(dezcdelitem);
                    }
                }
            }
            var isshangfu = false;
            // The query is lazy and is evaluated when the loop below enumerates it, after the
            // trimming above.
            var specialdezclist = dwgc.dwgc_data.gZhys.gDicDezc.Where(a => a.Dw == StringTable.StringLookup.GetString(44336) || a.Dw == StringTable.StringLookup.GetString(60182));

            // Only the first row whose Fbfx parent yields a database template with the same RcjLb
            // and Dw decides the outcome, because the loop breaks there whether or not the values
            // match.
            foreach (var firstdezctemp in specialdezclist)
            {
                if (firstdezctemp != null)
                {
                    var eyyTempZbxxContrlScale = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Ysid == firstdezctemp.Ysid);
                    if (eyyTempZbxxContrlScale != null)
                    {
                        var gycDectempleteList = DbEntrance.getInstance().GetDezc(ProjectId, HardwareInfo.MingChengChuLi(eyyTempZbxxContrlScale.Bh), 1, 1);
                        var dectemple100 = gycDectempleteList.FirstOrDefault(a => a.RcjLb == firstdezctemp.RcjLb && a.Dw == firstdezctemp.Dw);
                        if (dectemple100 != null)
                        {
                            // A quantity 100 times smaller than the template's marks the data as
                            // scaled; for example, Sl 0.5 against template Sl 50 sets isshangfu.
                            if (firstdezctemp.Sl * 100 == dectemple100.Sl)
                            {
                                isshangfu = true;
                            }
                            break;
                        }
                    }
                }
            }
            if (isshangfu)
            {
                // The re-join is limited to the two units, and each joined row has both Sl and
                // Desl multiplied by 100, so 0.5 becomes 50.
                dezclistCL = (from a in dwgc.dwgc_data.gGchz.gDicRcjHz
                              join b in dwgc.dwgc_data.gZhys.gDicDezc
                              on a.Bh equals b.Bh
                              where a.Dw == StringTable.StringLookup.GetString(44336) || a.Dw == StringTable.StringLookup.GetString(60182)
                              select new { a.Bh, a.Mc, a.Dw, a.Dej, a.Xxj, a.RcjLb, a.RcjLbMx, b }).ToList();
                foreach (var item in dezclistCL)
                {
                    if (item.Dw == StringTable.StringLookup.GetString(44336) || item.Dw == StringTable.StringLookup.GetString(60182))
                    {
                        if (m_BolChuliSpeCL) continue;
                        item.b.Sl = item.b.Sl * 100;
                        item.b.Desl = item.b.Desl * 100;
                    }
                }
            }
            // Parent and child links are built from Fbfx and DjCsxm items, and the summary step
            // runs on the quota rows after trimming and scaling, so it sees the adjusted
            // quantities.
            GcDataArrange.InitialDezcParentAndChildren(dwgc, dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicDjCsxm).ToList());
            GcDataArrange.TZRcjHzFromDezc(XmProjectData, dwgc, dwgc.dwgc_data.gZhys.gDicDezc.ToList(), false);

            // A database record for the Bh supplies Sjfl and an SetYgzDej update; without one, a
            // nonzero Sjfl is kept and only a zero Sjfl is initialized.
            if (m_BolSbSjfl)
            {
                foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz)
                {
                    var objztb = DbEntrance.getInstance().GetRcjZm(ProjectId, item.Bh).FirstOrDefault();
                    if (objztb != null)
                    {
                        GcDataArrange.SetYgzDej(XmProjectData, dwgc, objztb);
                        item.Sjfl = objztb.Sjfl;
                    }
                    else
                    {
                        if (item.Sjfl != 0) continue;
                        GcDataArrange.InitialYgzRcjHzSjfl(XmProjectData, item);
                    }
                }
            }

            // ToList snapshots rows whose Xxj is zero before any of them is changed inside the
            // loop.
            foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(a => a.Xxj == 0).ToList())
            {
                // RcjLbMx 11 rows borrow Xxj from fixed summary codes chosen by unit or by name
                // fragment; the checks run in sequence, so the last matching one sets Xxj.
                if (item.RcjLbMx == 11)
                {
                    if (item.Dw == StringTable.StringLookup.GetString(75018))
                    {
                        var zgi_ztb = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(a => a.Bh == "1-20061010-0000-0014");
                        if (zgi_ztb != null)
                        {
                            item.Xxj = zgi_ztb.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf(StringTable.StringLookup.GetString(159550), StringComparison.Ordinal) >= 0)
                    {
                        var zgi_ztb = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(a => a.Bh == "1-02210008-0000-0002");
                        if (zgi_ztb != null)
                        {
                            item.Xxj = zgi_ztb.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf(StringTable.StringLookup.GetString(159556), StringComparison.Ordinal) >= 0)
                    {
                        var zgi_ztb = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(a => a.Bh == "1-02210008-0000-0003");
                        if (zgi_ztb != null)
                        {
                            item.Xxj = zgi_ztb.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf(StringTable.StringLookup.GetString(159564), StringComparison.Ordinal) >= 0)
                    {
                        var zgi_ztb = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(a => a.Bh == "1-02210008-0000-0006");
                        if (zgi_ztb != null)
                        {
                            item.Xxj = zgi_ztb.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf(StringTable.StringLookup.GetString(159572), StringComparison.Ordinal) >= 0)
                    {
                        var zgi_ztb = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(a => a.Bh == "1-02210008-0000-0007");
                        if (zgi_ztb != null)
                        {
                            item.Xxj = zgi_ztb.Xxj;
                        }
                    }
                    if (item.Mc.IndexOf(StringTable.StringLookup.GetString(61090), StringComparison.Ordinal) >= 0)
                    {
                        var zgi_ztb = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(a => a.Bh == "1-02210008-0000-0004");
                        if (zgi_ztb != null)
                        {
                            item.Xxj = zgi_ztb.Xxj;
                        }
                    }
                }
                // A borrowed price is applied in mode 0; with no price, Hsdj and Csdj fall back to
                // Dej and mode 1 is used.
                if (item.Xxj != 0)
                {
                    GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item, 0);
                }
                else
                {
                    item.Hsdj = item.Dej;
                    item.Csdj = item.Dej;
                    GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item, 1);
                }
            }

            // Every non-RcjLb 3 row, including those handled above, ends with Xxj falling back to
            // Dej when zero, and Hsdj and Csdj equal to Xxj, then a mode 0 update.
            foreach (var item in dwgc.dwgc_data.gGchz.gDicRcjHz.Where(a => a.RcjLb != 3))
            {
                if (item.Xxj == 0) item.Xxj = item.Dej;
                item.Hsdj = item.Xxj;
                item.Csdj = item.Xxj;
                GcDataArrange.UpdateRcjXxj(XmProjectData, dwgc, item, 0);
            }
        }

        /// <summary>
        /// Only items with Fbcch 0 are processed; the shared rate setup always runs before the
        /// optional recomputation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFL_FromQfid(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys, bool bolFsFl = false)
        {
            if (zhys.Fbcch != 0) return;
            GcDataInitial.SetFL_FromQfid(xmpro, dwgc, zhys, null);
            if (bolFsFl)
            {
                // When no Jjcx row matches Fbfid, jjbzconfig stays empty; otherwise its Jsgs is
                // uppercased before the ordinal searches.
                var jjbzconfig = "";
                var jjcx_model = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(a => a.Fbfid == zhys.Fbfid);
                if (jjcx_model != null)
                {
                    jjbzconfig = jjcx_model.Jsgs.ToUpper();
                }
                // The setting is read from the first entry of gGcList and picks 2 or 4 rounding
                // digits.
                var decimaldigits = xmpro.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018));
                // When both fragments appear, the base is Rgjj plus Jxjj, otherwise Rgjj alone;
                // for Glf 30, Rgjj 100 and Jxjj 50, Glffl is 0.2 in this branch and 0.3 in the
                // other.
                if (jjbzconfig.IndexOf(StringTable.StringLookup.GetString(139404), StringComparison.Ordinal) >= 0 && jjbzconfig.IndexOf(StringTable.StringLookup.GetString(139412), StringComparison.Ordinal) >= 0)
                {
                    //二次重算费率
                    try
                    {
                        // A zero base throws on decimal division, and the empty catch then leaves
                        // both rates as the shared setup set them.
                        zhys.Glffl = (zhys.Glf / (zhys.Rgjj + zhys.Jxjj)).Round((decimaldigits == StringTable.StringLookup.GetString(21838)) ? 2 : 4);
                        zhys.Lrfl = (zhys.Lr / (zhys.Rgjj + zhys.Jxjj)).Round((decimaldigits == StringTable.StringLookup.GetString(21838)) ? 2 : 4);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    //二次重算费率
                    try
                    {
                        // Both rates share the Rgjj divisor, so a zero Rgjj stops at the first
                        // line and neither rate changes.
                        zhys.Glffl = (zhys.Glf / (zhys.Rgjj)).Round((decimaldigits == StringTable.StringLookup.GetString(21838)) ? 2 : 4);
                        zhys.Lrfl = (zhys.Lr / (zhys.Rgjj)).Round((decimaldigits == StringTable.StringLookup.GetString(21838)) ? 2 : 4);
                    }
                    catch
                    {
                    }
                }

            }
        }
    }
}
