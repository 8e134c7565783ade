/*
 * Fills two side panels for the row selected in the distribution grid. BuildDistributionSummary
 * loads the quota's standard resources for the selected item and passes them through SetYgzDej
 * (and JisuanJxOrPbDej under one calculation method). It then compares them with the item's
 * current resources and writes a change report into a text box, in three sections for resource
 * categories 1, 2 and 3, or "无" when nothing differs. XianShiMbgj loads two template lists for the
 * quota, flags the entries used by items linked to the selected row, attaches parent bill text to
 * them and binds them to two grids. A marker in StrHasShow stops XianShiMbgj from running again
 * while the marker is present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel
    {
        /// <summary>
        /// 分析一条子目的名称
        /// </summary>
        public void BuildDistributionSummary()
        {
            // Set first so that every early return below leaves the box showing "无" rather than an
            // older report.
            gongChengViewModel.DivisionAuxView.HuanshSmView.txtHSQK.Text = "无";
            // One buffer per resource category (RcjLb 1, 2, 3); each collects newline-separated
            // lines, and they are joined in that order at the end.
            string strGL = "", strGJ = "", strQT = "";
            string strDek = GetDekID(SelectedItem.Zybj);
            if (strDek == "") return;
            //读取定额文件
            if (!GcDataArrange.IsDeFileExist(strDek)) return;
            XianShiGJCL();
            // Standard resource list for the quota, keyed by the processed item code; the next two
            // calls work on this same list before it is compared.
            List<CostItem> les = DbEntrance.getInstance().GetDezc(strDek, HardwareInfo.MingChengChuLi(SelectedItem.Bh), 1, 1);
            GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, les, true);
            // Only when the first project's calculation-method attribute equals the numeric string
            // of fbjx are the standard prices recalculated.
            if (gongChengViewModel.xmProject_Data.gGcList[0].GetValue(Constant.LOCATION_FENBUFXCCS, Constant.ATTRIBUTE_JSFF) == Convert.ToString((int)EnumJSFF.fbjx))
            {
                gongChengViewModel.xmProject_Data.cal.JisuanJxOrPbDej(les, 1, 0);
            }
            // Deferred query: it drops names containing any of three resource codes, and
            // category-1 entries whose Bj parses to zero. Because it is never materialised, it is
            // re-run over les each time it is enumerated, including once per current resource in
            // the last loop.
            IEnumerable<CostItem> resultdwgj = from e in les
                         where !e.Mc.Contains(Resources.WPF.FenBu_YgzzfBm)
                             && !e.Mc.Contains(Resources.WPF.FenBu_YgzgzfBm)
                             && !(e.RcjLb == 1 && e.Bj.StringToDecimal() == 0)
                             && !e.Mc.Contains(Resources.WPF.FenBu_Ssfybm)
                         select e;
            foreach (var result in resultdwgj)
            {
                // Current resources whose pre-conversion name matches this quota resource; the
                // first one is skipped below when it is unchanged, and an empty list means the
                // resource is no longer in the item.
                List<CostItem> tmplist = (from item in gongChengViewModel.DivisionAuxView.vm.GetDezc
                                                where item.JSqMc == result.Mc
                                                select item).ToList();
                // The three cases differ only in the target buffer and the quantity label, which
                // is 工日 for category 2.
                switch (result.RcjLb)
                {
                    case 1:
                        for (int i = 0; i < tmplist.Count; i++)
                        {
                            if (i == 0)
                            {
                                // The first match is skipped when the name is unchanged and the
                                // amount stays within 0.01 of the standard. Example: standard 10 ×
                                // 2 = 20 and current 10.005 × 2 = 20.01 differ by 0.01, so no line
                                // is written. A price change can therefore go unreported when the
                                // total stays that close.
                                if ((Math.Abs(tmplist[i].Dej * tmplist[i].Sjsl - result.Dej * result.Sl) <= (decimal)0.01) && tmplist[i].Mc == result.Mc) continue;
                                // A resource measured in 元 with the same quantity is also skipped,
                                // whatever its price.
                                if (result.Dw == "元" && result.Sl == tmplist[i].Sjsl) continue;
                                // The separator is added only when the buffer already has text, so
                                // no section starts with a blank line.
                                if (strGL != "") strGL += "\n";
                                // Each differing field is then appended as "standard <> current".
                                strGL += Resources.WPF.FenBu_GetTmp + tmplist[i].Mc;
                                if (tmplist[i].Mc != result.Mc)
                                    strGL += Resources.WPF.FenBu_TmpName + result.Mc + " <> " + tmplist[i].Mc;
                                if (tmplist[i].Dej != result.Dej)
                                    strGL += " 单价" + result.Dej + " <> " + tmplist[i].Dej;
                                if (tmplist[i].Sjsl != result.Sl)
                                    strGL += " 工程量" + result.Sl + " <> " + tmplist[i].Sjsl;
                            }
                            else
                            {
                                // Matches after the first mean the standard resource maps to
                                // several current ones; each extra one is listed with its own
                                // price and quantity, with no tolerance check.
                                if (strGL != "") strGL += "\n";
                                strGL += "取" + tmplist[i].Mc;
                                strGL = strGL + " 单价" + tmplist[i].Dej + " 工程量" + tmplist[i].Sjsl;
                            }
                        }
                        break;
                    case 2:
                        for (int i = 0; i < tmplist.Count; i++)
                        {
                            if (i == 0)
                            {
                                if ((Math.Abs(tmplist[i].Dej * tmplist[i].Sjsl - result.Dej * result.Sl) <= (decimal)0.01) && tmplist[i].Mc == result.Mc) continue;
                                if (result.Dw == "元" && result.Sl == tmplist[i].Sjsl) continue;
                                if (strGJ != "") strGJ += "\n";
                                strGJ += Resources.WPF.FenBu_GetTmp + tmplist[i].Mc;
                                if (tmplist[i].Mc != result.Mc)
                                    strGJ += Resources.WPF.FenBu_TmpName + result.Mc + " <> " + tmplist[i].Mc;
                                if (tmplist[i].Dej != result.Dej)
                                    strGJ += " 单价" + result.Dej + " <> " + tmplist[i].Dej;
                                if (tmplist[i].Sjsl != result.Sl)
                                    strGJ += " 工日" + result.Sl + " <> " + tmplist[i].Sjsl;
                            }
                            else
                            {
                                if (strGJ != "") strGJ += "\n";
                                strGJ += "取" + tmplist[i].Mc;
                                strGJ = strGJ + " 单价" + tmplist[i].Dej + " 工日" + tmplist[i].Sjsl;
                            }
                        }
                        break;
                    case 3:
                        for (int i = 0; i < tmplist.Count; i++)
                        {
                            if (i == 0)
                            {
                                if ((Math.Abs(tmplist[i].Dej * tmplist[i].Sjsl - result.Dej * result.Sl) <= (decimal)0.01) && tmplist[i].Mc == result.Mc) continue;
                                if (result.Dw == "元" && result.Sl == tmplist[i].Sjsl) continue;
                                if (strQT != "") strQT += "\n";
                                strQT += Resources.WPF.FenBu_GetTmp + tmplist[i].Mc;
                                if (tmplist[i].Mc != result.Mc)
                                    strQT += Resources.WPF.FenBu_TmpName + result.Mc + " <> " + tmplist[i].Mc;
                                if (tmplist[i].Dej != result.Dej)
                                    strQT += " 单价" + result.Dej + " <> " + tmplist[i].Dej;
                                if (tmplist[i].Sjsl != result.Sl)
                                    strQT += " 工程量" + result.Sl + " <> " + tmplist[i].Sjsl;
                            }
                            else
                            {
                                if (strQT != "") strQT += "\n";
                                strQT += "取" + tmplist[i].Mc;
                                strQT = strQT + " 单价" + tmplist[i].Dej + " 工程量" + tmplist[i].Sjsl;
                            }
                        }
                        break;
                }
                // From here on, only quota resources with no current counterpart remain; they are
                // reported under the "no template" heading for their kind.
                if (tmplist.Any()) continue;
                switch (result.RcjLb)
                {
                    case 1:
                        if (strGL != "") strGL += "\n";
                        strGL += Resources.WPF.FenBu_NoTmp + result.Mc;
                        strGL += " 单价" + result.Dej;
                        // "#0.00" rounds to two decimals and keeps at least one integer digit,
                        // e.g. 0.126 gives "0.13" and 1.5 gives "1.50".
                        strGL += " 工程量" + result.Sl.ToString("#0.00");
                        break;
                    case 2:
                        if (strGJ != "") strGJ += "\n";
                        strGJ += Resources.WPF.FenBu_NoTmp1 + result.Mc;
                        strGJ += " 单价" + result.Dej;
                        strGJ += " 工日" + result.Sl.ToString("#0.00");
                        break;
                    case 3:
                        if (strQT != "") strQT += "\n";
                        strQT += Resources.WPF.FenBu_NoTmp2 + result.Mc;
                        strQT += " 单价" + result.Dej;
                        strQT += " 工程量" + result.Sl.ToString("#0.00");
                        break;
                }
            }
            // Current resources to check for additions. && binds tighter than ||, so category 1 is
            // kept only when its Bj parses to zero, while categories 2 and 3 are kept whatever
            // their Bj.
            var gc = (from result in gongChengViewModel.DivisionAuxView.vm.GetDezc
                      where !result.Mc.Contains(Resources.WPF.FenBu_YgzzfBm)
                          && !result.Mc.Contains(Resources.WPF.FenBu_YgzgzfBm)
                          && (result.RcjLb == 1 && result.Bj.StringToDecimal() == 0 || result.RcjLb == 2 || result.RcjLb == 3)
                          && !result.Mc.Contains(Resources.WPF.FenBu_Ssfybm)
                      select result).ToList();
            // Matching uses the current name Mc against the standard names, not JSqMc. A current
            // resource whose name differs from every standard name is listed here even if it was
            // already reported through its JSqMc above.
            foreach (var xh in from xh in gc
                               let matched = from r in resultdwgj where r.Mc == xh.Mc select r
                               where !matched.Any()
                               select xh)
            {
                switch (xh.RcjLb)
                {
                    case 1:
                        if (strGL != "") strGL += "\n";
                        strGL += Resources.WPF.FenBu_JcTmp + xh.Mc;
                        strGL += " 单价" + xh.Dej;
                        strGL += " 工程量" + xh.Sjsl.ToString("#0.00");
                        break;
                    case 2:
                        if (strGJ != "") strGJ += "\n";
                        strGJ += Resources.WPF.FenBu_JcTmp1 + xh.Mc;
                        strGJ += " 单价" + xh.Dej;
                        strGJ += " 工日" + xh.Sjsl.ToString("#0.00");
                        break;
                    case 3:
                        if (strQT != "") strQT += "\n";
                        strQT += Resources.WPF.FenBu_JcTmp2 + xh.Mc;
                        strQT += " 单价" + xh.Dej;
                        strQT += " 工程量" + xh.Sjsl.ToString("#0.00");
                        break;
                }
            }

            // Sections are joined with a newline prefix on the later ones. Example: "a", "b", "c"
            // give "a\nb\nc".
            if (strGL != "")
            {
                strGJ = "\n" + strGJ;
            }
            if (strGL != "" || strGJ != "")
            {
                strQT = "\n" + strQT;
            }
            gongChengViewModel.DivisionAuxView.HuanshSmView.txtHSQK.Text = strGL + strGJ + strQT;
            // The text is empty only when all three buffers stayed empty.
            if (gongChengViewModel.DivisionAuxView.HuanshSmView.txtHSQK.Text == "") gongChengViewModel.DivisionAuxView.HuanshSmView.txtHSQK.Text = "无";
        }


        /// <summary>
        /// 显示定额章节的命令模板和工价
        /// </summary>
        public void XianShiMbgj()
        {
            // StrHasShow records which panels have been filled; this one returns at once if its
            // marker is present. The marker is appended before the null and empty-row checks, so a
            // call that exits on those still counts as shown.
            if (StrHasShow.IndexOf(@"贰幂", StringComparison.Ordinal) >= 0) return;
            StrHasShow = StrHasShow + @"贰幂";
            if (SelectedItem == null) return;
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row)) return;

            // Both grids are cleared before the row-count check, so an empty distribution grid
            // leaves both panels blank.
            gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Clear();
            gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Clear();


            if (DistributionView.dg_zhys.Rows.Count < 1)
                return;

            int intgcbh;
            string strDek;
            // When Fbcch is non-zero, the grids are only cleared and no templates are loaded.
            if (SelectedItem.Fbcch != 0)
            {
                gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Clear();
                gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Clear();
            }
            else
            {
                strDek = GetDekID(SelectedItem.Zybj);
                // A missing quota file returns here with both grids already cleared.
                if (!GcDataArrange.IsDeFileExist(strDek)) return;
                gongChengViewModel.DivisionAuxView.vm.XianShiMbgjCsqd();
                if (strDek != "")
                {
                    // Union drops duplicates under default equality, so an element present in more
                    // than one of the three collections is processed once.
                    var intvariable = from v in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm) // 单位工程对象获得分步分项、专价参数项目、单价参数项目
                                      select v;
                    string sm = SelectedItem.Bh;
                    string mc = HardwareInfo.MingChengChuLi(sm);

                    // Lists of kind 3 and 4 for the quota and item code; iteml is bound to dg_gj
                    // and iterr to dg_mb at the end.
                    ObservableCollection<ZaoJia_De_Mbgj> iteml = new ObservableCollection<ZaoJia_De_Mbgj>(DbEntrance.getInstance().GetMbGj(strDek, mc, 3, false));

                    ObservableCollection<ZaoJia_De_Mbgj> iterr = new ObservableCollection<ZaoJia_De_Mbgj>(DbEntrance.getInstance().GetMbGj(strDek, mc, 4, false));

                    // For each item tied to the selected row, the template entry whose Xh equals
                    // the item's integer code is flagged. FirstOrDefault means only the first
                    // entry with that Xh is marked.
                    foreach (var item in intvariable.Where(IsLinkedToSelectedYsid))
                    {
                        intgcbh = item.Bh_IntType;
                        ZaoJia_De_Mbgj inew = iteml.FirstOrDefault(e => e.Xh == intgcbh);
                        if (inew != null)
                        {
                            inew.IsHasXz = true;
                            // DyQd becomes four lines (the parent's Xh, Bh, Mc and Dw), set only
                            // when IsLittleQd accepts the parent; otherwise it keeps the value it
                            // was loaded with.
                            if (item.Parent != null
                                && GcDataInitial.IsLittleQd(item.Parent, false))
                            {
                                inew.DyQd = item.Parent.Xh + "\n" + item.Parent.Bh + "\n" + item.Parent.Mc + "\n" + item.Parent.Dw; //打印清单
                            }
                        }
                        ZaoJia_De_Mbgj inewt = iterr.FirstOrDefault(e => e.Xh == intgcbh);
                        if (inewt != null)
                        {
                            inewt.IsHasXz = true;
                            if (item.Parent != null
                                && GcDataInitial.IsLittleQd(item.Parent, false))
                            {
                                inewt.DyQd = item.Parent.Xh + "\n" + item.Parent.Bh + "\n" + item.Parent.Mc + "\n" + item.Parent.Dw; //打印清单
                            }
                        }
                    }

                    // Assigning ItemsSource replaces whatever the grids showed; their rows were
                    // cleared earlier in this call.
                    gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.ItemsSource = iterr;
                    gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.ItemsSource = iteml;
                }
            }
        }


    }
}
