/*
 * Scales the quantities or prices of one unit project's resource records by user-chosen
 * coefficients, then recalculates the project and refreshes what depends on it. When OptHanLiang
 * is checked, quantities (Sl) of gDicDezc entries are multiplied. Otherwise, prices (Xxj) of
 * gDicRcjHz entries are multiplied instead. Checkboxes on the view, lockedRcjList and ExistingZhys
 * decide which records are left out. The coefficients live in the shared amountThree to
 * amountSeven fields, taken either from one value or from the rows of ListRcj. The unit data is
 * loaded on demand and written back and released afterwards if the project is not open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dgctzzj;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        /// <summary>
        /// Returns false only when the unit data cannot be deserialized, and true after a full
        /// pass. xs is used only when qd is true. isdgczjSave adds a final AdjustDwgcZhys step.
        /// </summary>
        private bool ApplyRatioAdjustment(ZaoJia_PropertyXz xz, decimal xs, bool qd, bool isdgczjSave = false)
        {
            // Nothing is rolled back. If an exception occurs, records already scaled and
            // AdjustedPrice values already zeroed stay changed, and the exception propagates to
            // the caller.
            try
            {
                // AdjustedPrice is zeroed on every row of both lists first, so it is reset even
                // when the method returns false at the deserialize check.
                foreach (var dgczjxs in ListRcj)
                {
                    dgczjxs.AdjustedPrice = 0;
                }
                foreach (var dgczjxs in ListGczj)
                {
                    dgczjxs.AdjustedPrice = 0;
                }
                // Holds gDicDezc entries to leave out of quantity scaling. Every scaling pass
                // below subtracts this list with Except.
                List<CostItem> xbjhzrcj = new List<CostItem>();
                // Holds gDicRcjHz entries to leave out of price scaling.
                List<RcjRecord> rcjvalue = new List<RcjRecord>();

                List<CostItem> allxbjhzrcj = new List<CostItem>();
                // Snapshot of the non-excluded gDicRcjHz entries whose Xxj was already zero before
                // any scaling. Used only by the final match.
                List<RcjRecord> allrcjvalue = new List<RcjRecord>();

                List<RcjRecord> allrcjobj = new List<RcjRecord>();

                // Chooses the mode: scale quantities of gDicDezc entries, or scale Xxj prices of
                // gDicRcjHz entries.
                if (view.OptHanLiang.IsChecked == true)
                {
                    // With qd, one value drives four coefficients and amountSeven keeps its
                    // previous value. Example: xs = 1.1 sets amountThree, amountFour, amountFive
                    // and amountSix to 1.1.
                    if (qd)
                    {
                        amountThree = xs;
                        amountFour = xs;
                        amountFive = xs;
                        amountSix = xs;
                    }
                    else
                    {
                        // Otherwise the coefficients come from the rows of ListRcj by position, so
                        // this branch reads ListRcj[0] through ListRcj[5] and needs at least six
                        // rows.
                        amountThree = ListRcj[0].Coefficient;
                        amountFour = ListRcj[1].Coefficient;
                        amountFive = ListRcj[2].Coefficient;
                        amountSeven = ListRcj[3].Coefficient;
                        amountSix = ListRcj[4].Coefficient;
                        amountSeven = ListRcj[5].Coefficient;
                    }
                    // Loads the unit data only when it is not in memory. On failure the method
                    // stops with false before anything is scaled.
                    if (xz.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(xz.UnitProject, false, false, true)) return false;
                    }

                    xz.MaterialCost = 0;
                    // Each checked box excludes gDicDezc entries whose matching gDicRcjHz row has
                    // the named flag at zero. Rows match on five key pairs; a missing match
                    // excludes nothing. An entry can be added by several boxes, which is harmless
                    // because Except only tests membership.
                    if (view.ChkDLF.IsChecked == true)
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                               on new { JsBm = a.RcjGlhGc, Dm = a.RcjGlhGcHz, Dw = a.Dw, a.Zt, a.Lx } equals new { JsBm = b.JsBz, Dm = b.Dm, Dw = b.Dw, Zt = b.Zt, Lx = b.Lx }
                                           where b.RgCl == 0
                                           select a).Distinct());
                    }
                    if (view.ChkZC.IsChecked == true)
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                               on new { JsBm = a.RcjGlhGc, Dm = a.RcjGlhGcHz, Dw = a.Dw, a.Zt, a.Lx } equals new { JsBm = b.JsBz, Dm = b.Dm, Dw = b.Dw, Zt = b.Zt, Lx = b.Lx }
                                           where b.JxCl == 0
                                           select a).Distinct());
                    }
                    // Unlike the other boxes, this one matches against gDicJpcl on three keys and
                    // tests JgCl.
                    if (view.ChkJPCL.IsChecked == true)
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicJpcl
                                               on new { Bm = a.RcjGlhGc, Mc = a.RcjGlhGcHz, a.Dw } equals new { b.Bm, b.Mc, b.Dw }
                                           where b.JgCl == 0
                                           select a).Distinct());
                    }
                    if (view.ChkJXCL.IsChecked == true)
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                               on new { JsBm = a.RcjGlhGc, Dm = a.RcjGlhGcHz, Dw = a.Dw, a.Zt, a.Lx } equals new { JsBm = b.JsBz, Dm = b.Dm, Dw = b.Dw, Zt = b.Zt, Lx = b.Lx }
                                           where b.JxCl == 0
                                           select a).Distinct());
                    }
                    if (view.ChkSPT.IsChecked == true)
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                               on new { JsBm = a.RcjGlhGc, Dm = a.RcjGlhGcHz, Dw = a.Dw, a.Zt, a.Lx } equals new { JsBm = b.JsBz, Dm = b.Dm, Dw = b.Dw, Zt = b.Zt, Lx = b.Lx }
                                           where b.MmXs == 0
                                           select a).Distinct());
                    }
                    // Locked records are matched on Bh, Mc, Dw and RcjLb, and are excluded here
                    // only when their CzYl1 is zero.
                    if (lockedRcjList.Any())
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in lockedRcjList
                                               on new { a.Bh, a.Mc, a.Dw, a.RcjLb } equals new { b.Bh, b.Mc, b.Dw, b.RcjLb }
                                           where b.CzYl1 == 0
                                           select a).Distinct());
                    }
                    // Only roots whose Bz equals the project's GcGuid followed by Xmpro.m_path
                    // count. Each is looked up by Ysid in gDicFbfx and gDicDjCsxm together, taking
                    // the first hit. The resource lists of that item's direct children are then
                    // excluded; deeper descendants are not visited.
                    if (ExistingZhys.Any())
                    {
                        List<CostItem3> rootNotTryFballlistchlid = new List<CostItem3>();
                        foreach (var root in ExistingZhys)
                        {
                            if (root.Bz != (xz.UnitProject.GcGuid + xz.Xmpro.m_path)) continue;
                            var findNotTry = xz.UnitProject.dwgc_data.gZhys.gDicFbfx
                                .Union(xz.UnitProject.dwgc_data.gZhys.gDicDjCsxm)
                                .FirstOrDefault(z => z.Ysid == root.Ysid);
                            if (findNotTry != null) rootNotTryFballlistchlid.Add(findNotTry);
                        }
                        foreach (var tryarr in rootNotTryFballlistchlid)
                        {
                            foreach (var child in tryarr.Children)
                            {
                                xbjhzrcj.AddRange(child.ListRcj);
                            }
                        }
                    }
                    // Each suffix pass recomputes its set from the full gDicDezc minus exclusions.
                    // Example: Sl 2.5 with amountThree 1.2 becomes 3.0 after rounding to PreZCSl.
                    allxbjhzrcj = xz.UnitProject.dwgc_data.gZhys.gDicDezc.Except(xbjhzrcj).Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsCtrl)).ToList();
                    foreach (var chdvlue in allxbjhzrcj)
                    {
                        chdvlue.Sl = (chdvlue.Sl * amountThree).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    allxbjhzrcj = xz.UnitProject.dwgc_data.gZhys.gDicDezc.Except(xbjhzrcj).Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsCz)).ToList();
                    foreach (var chdvlue in allxbjhzrcj)
                    {
                        chdvlue.Sl = (chdvlue.Sl * amountSix).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    allxbjhzrcj = xz.UnitProject.dwgc_data.gZhys.gDicDezc.Except(xbjhzrcj).Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsMm)).ToList();
                    foreach (var chdvlue in allxbjhzrcj)
                    {
                        ScaleDezcQuantity(chdvlue, amountFour, amountFive);
                    }
                    // Recalculates the whole unit project so the scaled quantities feed into its
                    // totals.
                    xz.Xmpro.cal.CalAll(xz.UnitProject.GcGuid, false, false);
                }
                else
                {
                    // Same coefficient choice as above. This branch reads ListRcj[0] through
                    // ListRcj[4], so it needs five rows.
                    if (qd)
                    {
                        amountThree = xs;
                        amountFour = xs;
                        amountFive = xs;
                        amountSix = xs;
                    }
                    else
                    {
                        amountThree = ListRcj[0].Coefficient;
                        amountFour = ListRcj[1].Coefficient;
                        amountFive = ListRcj[2].Coefficient;
                        amountSeven = ListRcj[3].Coefficient;
                        amountSix = ListRcj[4].Coefficient;
                    }
                    if (xz.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(xz.UnitProject, false, false, true)) return false;
                    }

                    xz.MaterialCost = 0;
                    // In this mode most boxes exclude gDicRcjHz rows from price scaling. Some
                    // boxes filter by Lx category and others by the joined flag; for DLF the query
                    // selects the gDicRcjHz side.
                    if (view.ChkRGDJ.IsChecked == true)
                    {
                        rcjvalue.AddRange(xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Where(a => a.Lx == CsEnum.人机单价到工料机综合单价项目));
                    }
                    if (view.ChkDLF.IsChecked == true)
                    {
                        rcjvalue.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                               on new { JsBm = a.RcjGlhGc, Dm = a.RcjGlhGcHz, Dw = a.Dw, a.Zt, a.Lx } equals new { JsBm = b.JsBz, Dm = b.Dm, Dw = b.Dw, Zt = b.Zt, Lx = b.Lx }
                                           where b.RgCl == 0
                                           select b).Distinct());
                    }
                    // This box adds to the gDicDezc exclusion list instead, and that list is read
                    // only in the quantity pass below.
                    if (view.ChkJXCL.IsChecked == true)
                    {
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                               on new { JsBm = a.RcjGlhGc, Dm = a.RcjGlhGcHz, Dw = a.Dw, a.Zt, a.Lx } equals new { JsBm = b.JsBz, Dm = b.Dm, Dw = b.Dw, Zt = b.Zt, Lx = b.Lx }
                                           where b.JxCl == 0
                                           select a).Distinct());
                    }
                    if (view.ChkZC.IsChecked == true)
                    {
                        rcjvalue.AddRange(xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Where(a => a.Lx == CsEnum.人材机综合单价项目));
                    }
                    if (view.ChkJPCL.IsChecked == true)
                    {
                        rcjvalue.AddRange((from a in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                           join b in xz.UnitProject.dwgc_data.gGchz.gDicJpcl
                                               on new { Bm = a.RcjGlhGc, Mc = a.RcjGlhGcHz, a.Dw } equals new { b.Bm, b.Mc, b.Dw }
                                           where b.JgCl == 0
                                           select a).Distinct());
                    }
                    if (view.ChkSPT.IsChecked == true)
                    {
                        rcjvalue.AddRange(xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Where(a => a.Lx == CsEnum.商品砼));

                    }
                    // Here locked records are excluded from both price and quantity scaling, with
                    // no CzYl1 test.
                    if (lockedRcjList.Any())
                    {
                        rcjvalue.AddRange((from a in xz.UnitProject.dwgc_data.gGchz.gDicRcjHz
                                           join b in lockedRcjList
                                                on new { a.Bh, a.Mc, a.Dw, a.RcjLb } equals new { b.Bh, b.Mc, b.Dw, b.RcjLb }
                                           select a).Distinct());
                        xbjhzrcj.AddRange((from a in xz.UnitProject.dwgc_data.gZhys.gDicDezc
                                           join b in lockedRcjList
                                                on new { a.Bh, a.Mc, a.Dw, a.RcjLb } equals new { b.Bh, b.Mc, b.Dw, b.RcjLb }
                                           select a).Distinct());
                    }
                    // Captures the zero-price snapshot before any Xxj is multiplied. Entries with
                    // Xxj zero stay zero under scaling.
                    allrcjobj = xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Except(rcjvalue).ToList();
                    allrcjvalue.AddRange(allrcjobj.Where(a => a.Xxj == 0));
                    // ToList fixes the set before the loop. Every new Xxj is rounded to PreGLJXxj
                    // and then passed to UpdateRcjXxj so it propagates through the project.
                    foreach (var chdobj in allrcjobj.Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsCtrl)).ToList())
                    {
                        chdobj.Xxj = (chdobj.Xxj * amountThree).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                        GcDataArrange.UpdateRcjXxj(xz.Xmpro, xz.UnitProject, chdobj);
                    }
                    // Recomputed from gDicRcjHz so this pass sees the current collection. Entries
                    // with the g_strCsJx suffix go through ScaleRcjHzXxj with two coefficients.
                    allrcjobj = xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Except(rcjvalue).ToList();
                    foreach (var chdobj in allrcjobj.Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsJx)).ToList())
                    {
                        ScaleRcjHzXxj(chdobj, amountFour, amountFive);
                        GcDataArrange.UpdateRcjXxj(xz.Xmpro, xz.UnitProject, chdobj);
                    }

                    // When JXCL is checked, this whole block is skipped: no g_strCsJx quantity
                    // scaling and no g_strCsCz or g_strCsMm price scaling.
                    if (view.ChkJXCL.IsChecked != true)
                    {
                        allxbjhzrcj = xz.UnitProject.dwgc_data.gZhys.gDicDezc.Except(xbjhzrcj).Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsJx)).ToList();
                        foreach (var chdvlue in allxbjhzrcj)
                        {
                            chdvlue.Sl = (chdvlue.Sl * amountSix).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                        }
                        allrcjobj = xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Except(rcjvalue).ToList();
                        foreach (var chdobj in allrcjobj.Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsCz)).ToList())
                        {
                            chdobj.Xxj = (chdobj.Xxj * amountSix).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                            GcDataArrange.UpdateRcjXxj(xz.Xmpro, xz.UnitProject, chdobj);
                        }
                        allrcjobj = xz.UnitProject.dwgc_data.gGchz.gDicRcjHz.Except(rcjvalue).ToList();
                        foreach (var chdobj in allrcjobj.Where(a => a.RcjGlhGc.EndsWith(vsGlobal.g_strCsMm)))
                        {
                            // With RGDJ checked, Mm-suffix rows whose unit equals string-table
                            // entry 75018 keep their price.
                            if (view.ChkRGDJ.IsChecked == true && chdobj.Dw == StringTable.StringLookup.GetString(75018)) continue;
                            chdobj.Xxj = (chdobj.Xxj * amountSix).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                            GcDataArrange.UpdateRcjXxj(xz.Xmpro, xz.UnitProject, chdobj);
                        }
                    }
                    // Recalculates after the price changes so that the dependent totals are
                    // current before the zero-price check.
                    xz.Xmpro.cal.CalAll(xz.UnitProject.GcGuid, false, false);

                    // allrcjobj is the most recently computed non-excluded set; both paths build
                    // it the same way. Snapshot entries are dropped when their key fields line up
                    // crosswise with a current zero-price entry: JsBz with RcjGlhGc, WldmGc with
                    // RcjGlhGcHz, WldmGcHz with Mc, and their own zero Xxj with that entry's BjYs.
                    if (allrcjobj.Any(a => a.Xxj == 0))
                    {
                        var matchedRcj = (from a in allrcjvalue
                                          join b in allrcjobj
                                           on new { x = a.Xxj, x1 = a.JsBz, x2 = a.WldmGc, x3 = a.WldmGcHz, x4 = a.Dw, x5 = a.Lx, x6 = a.Zt } equals new { x = b.BjYs, x1 = b.RcjGlhGc, x2 = b.RcjGlhGcHz, x3 = b.Mc, x4 = b.Dw, x5 = b.Lx, x6 = b.Zt }
                                          where b.Xxj == 0
                                          select new { a, b }).Select(t => t.a).ToList();
                        // Only zero-price entries with non-zero Sl are kept. RcjHzList is appended
                        // to and not cleared here, so repeated calls accumulate entries.
                        RcjHzList.AddRange(allrcjobj.Where(a => a.Xxj == 0 && a.Sl != 0).Except(matchedRcj).ToList());
                    }

                }
                // Runs after either mode, once the recalculation has finished.
                AddPropertyTotal(xz.UnitProject);
                if (isdgczjSave)
                {
                    AdjustDwgcZhys(xz, false);
                }

                // Refreshes the project's view only when one is found.
                var gongChengView = OperateView.GetGongChengView(xz.Xmpro, xz.UnitProject);
                if (gongChengView != null)
                {
                    gongChengView.vm.ShuaXinGcData(xz.UnitProject);
                }

                // For a project that is not open, the changes are serialized and the data
                // released. The next call therefore deserializes it again at the load check.
                if (!xz.UnitProject.IsDwgcOpen)
                {
                    GcOpenSave.SerializeDWGC(xz.Xmpro, xz.UnitProject, false, false, true);
                    if (xz.UnitProject.dwgc_data != null) xz.UnitProject.dwgc_data.Dispose(); xz.UnitProject.dwgc_data = null;
                }

                return true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
    }
}
