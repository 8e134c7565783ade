/*
 * Works out one adjustment coefficient for a list of unit-project entries. For each entry it loads
 * the project data if needed and sums cost components from its record tables, giving a per-entry
 * total zj. Each checked view option then subtracts a rebate or a set of records from zj and drops
 * the matching records from the working lists, so the final locked-record pass does not subtract
 * them a second time. Each entry's zj is stored in TzzjDwgcs and added into num, and the
 * coefficient is built from num, amountOne, amountTwo and a. The method returns 1 if loading
 * fails, if num is under 1000, or if the coefficient is not positive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal CalculateDiscountRatio(List<BeldeDor.WPF.ZaoJia.Views.Dropdowns.ZaoJia_PropertyXz> ListDWGC, decimal a)
        {
            #region 初始化变量
            decimal num = 0, rcf = 0, jxf = 0, clf = 0, zbf = 0, gkf = 0, jgf = 0,
                    jpcl = 0, zhjx = 0, zhjg = 0, zhgk = 0, glf = 0, qjf = 0, zj = 0;
            List<CostItem3> zhys = new List<CostItem3>();
            List<RcjRecord> ListRcj = new List<RcjRecord>();
            List<RcjRecord> ListAllRcj = new List<RcjRecord>();
            TzzjDwgcs.Clear();
            // bMach selects the mode, and the mode changes which locked records are used, which
            // components go into zj, and whether CalcDezcCost and CalculateLockedAmount run.
            bool bMach = view.OptXXJ.IsChecked == true;
            #endregion
            foreach (var item in ListDWGC)
            {
                if (item.UnitProject.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true))
                    {
                        return Decimal.One;
                    }
                }

                // These lists are reused for every entry, so they are emptied first to keep one
                // entry's records out of the next.
                zhys.Clear();
                ListAllRcj.Clear();

                if (!bMach)
                {
                    ListAllRcj.AddRange(lockedRcjList.Where(g => g.IsJg));
                    zhys.AddRange(ExistingZhys.Where(g => g.IsSelected));
                }
                else
                {
                    ListAllRcj.AddRange(lockedRcjList.Where(g => g.IsZg));
                    // Adds the project's own locked records that are not yet in the list, matched
                    // on Gljz, Gcdwid, Mchglid, JsgszhzDef, PDSort and Item, so no key is added
                    // twice.
                    foreach (var xqcid in item.UnitProject.dwgc_data.gGchz.gDicRcjLock)
                    {
                        var tmp = ListAllRcj.FirstOrDefault(g => g.Gljz == xqcid.Gljz && g.Gcdwid == xqcid.Gcdwid && g.Mchglid == xqcid.Mchglid && g.JsgszhzDef == xqcid.JsgszhzDef && g.PDSort == xqcid.PDSort && g.Item == xqcid.Item);
                        if (tmp == null)
                        {
                            ListAllRcj.Add(xqcid);
                        }
                    }
                }
                ListRcj.Clear();
                ListRcj.AddRange(item.UnitProject.dwgc_data.gGchz.gDicRcjHz);
                // The component sums restart for each entry, while num keeps the running total
                // across all entries.
                rcf = 0; jxf = 0; clf = 0; zbf = 0; gkf = 0; jgf = 0;
                jpcl = 0; zhjx = 0; zhjg = 0; zhgk = 0; glf = 0; qjf = 0; zj = 0;


                // Picks gDicRcjHz records that share Gcdwid, Mchglid, JsgszhzDef, PDSort and Item
                // with a gDicDezc entry but have a different Gljz; only the ChkDLF step uses this
                // list.
                var lstBgrcj = item.UnitProject.dwgc_data.gZhys.gDicDezc
                            .Join(item.UnitProject.dwgc_data.gGchz.gDicRcjHz, bg => new { bg.Gcdwid, bg.Mchglid, bg.JsgszhzDef, bg.PDSort, bg.Item }, xq => new { xq.Gcdwid, xq.Mchglid, xq.JsgszhzDef, xq.PDSort, xq.Item }, (bg, xq) => new { bg, xq })
                            .Where(x => x.xq.Gljz != x.bg.Gljz)
                            .Select(x => x.xq)
                            .Distinct()
                            .ToList();
                // Rcf is split by Rltj code: 0 into rcf, 1 into jxf, 2 into clf, 4 into gkf and 8
                // into jgf; records with any other code are not counted.
                rcf += ListRcj.Where(x => x.Rltj == 0).Select(x => x.Rcf).Sum();
                jxf += ListRcj.Where(x => x.Rltj == 1).Select(x => x.Rcf).Sum();
                clf += ListRcj.Where(x => x.Rltj == 2).Select(x => x.Rcf).Sum();
                gkf += ListRcj.Where(x => x.Rltj == 4).Select(x => x.Rcf).Sum();
                jgf += ListRcj.Where(x => x.Rltj == 8).Select(x => x.Rcf).Sum();

                // Hsf is summed by Flag code, and glf, qjf and zbf each take several codes.
                zhjx += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(g => g.Flag == "20").Select(x => x.Hsf).Sum();
                zhjg += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(g => g.Flag == "22").Select(x => x.Hsf).Sum();
                zhgk += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(g => g.Flag == "21").Select(x => x.Hsf).Sum();
                glf += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(g => g.Flag == "15" || g.Flag == "17").Select(x => x.Hsf).Sum();
                qjf += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(g => g.Flag == "25" || g.Flag == "30" || g.Flag == "31" || g.Flag == "32").Select(x => x.Hsf).Sum();
                zbf += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(g => g.Flag == "24" || g.Flag == "33").Select(x => x.Hsf).Sum();

                // Only the first item with Flag "38" is used; if there is none, f stays 0.
                List<CostItem3> LstGjdef =
                    (item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(x => x.Flag == "38")).Take(1).ToList();
                var f = 0m;
                if (LstGjdef.Count == 1)
                {
                    var gg = new BeldeDor.WPF.ZaoJia.Common.CalExpression.Calcengine();
                    // The expression is the text of Jsgs from the looked-up marker to its end,
                    // with another looked-up string in front of it; a result above 1 is treated as
                    // 0.
                    f = gg.Evaluate(StringTable.StringLookup.GetString(21838) + LstGjdef[0].Jsgs.Substring(LstGjdef[0].Jsgs.IndexOf(StringTable.StringLookup.GetString(48872)), LstGjdef[0].Jsgs.Length - LstGjdef[0].Jsgs.IndexOf(StringTable.StringLookup.GetString(48872))));
                    if (f > Decimal.One) f = 0m;
                }
                jpcl += item.UnitProject.dwgc_data.gZhys.gDicFbfx.Where(x => x.dwmeidm.Contains("RD")).Select(x => x.Hsf)
                    .Sum();
                var zhqj = "";
                // In bMach mode zj leaves out zhjg, glf and zbf; otherwise it sums all twelve
                // components. zhqj differs between modes and is passed to every CalculateRebate
                // call with a substring removed.
                if (bMach)
                {
                    zj = (rcf + jxf + clf + jgf + gkf + zhjx + zhgk + jpcl + qjf);
                    zhqj = StringTable.StringLookup.GetString(105338);
                }
                else
                {
                    zj = (rcf + jxf + clf + jgf + gkf
                    + zhjx + zhgk + zhjg + glf + qjf + zbf + jpcl);
                    zhqj = StringTable.StringLookup.GetString(104988);
                }
                #region 定额调整
                if (view.ChkRGDJ.IsChecked == true)
                {
                    decimal yjrgf = 0;
                    yjrgf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105512), StringTable.StringLookup.GetString(105524));
                    yjrgf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105536), "");
                    yjrgf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105550), "");

                    yjrgf += yjrgf * f;
                    zj -= yjrgf;
                    ListAllRcj.RemoveAll(g => g.Rltj == 0);
                    ListRcj.RemoveAll(g => g.Rltj == 0);
                }

                if (view.ChkJXCL.IsChecked == true)
                {
                    decimal yjjxclf = 0;
                    yjjxclf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105560), StringTable.StringLookup.GetString(105572));
                    yjjxclf += yjjxclf * f;
                    zj -= yjjxclf;
                    ListAllRcj.RemoveAll(g => g.Rltj == 1);
                    ListRcj.RemoveAll(g => g.Rltj == 1);
                }
                // Subtracts the Rcf of the ListRcj records that match lstBgrcj on six keys, then
                // removes those records from ListRcj and ListAllRcj.
                if (view.ChkDLF.IsChecked == true)
                {
                    var lst = lstBgrcj
                    .Join(ListRcj, x => new { x.Gljz, x.Gcdwid, x.Mchglid, x.JsgszhzDef, x.PDSort, x.Item },
                        y => new { y.Gljz, y.Gcdwid, y.Mchglid, y.JsgszhzDef, y.PDSort, y.Item },
                        (x, y) => y)
                    .Distinct()
                    .ToList();
                    zj -= lst.Sum(g => g.Rcf);
                    ListRcj = ListRcj.Except(lst).ToList();
                    lst = lstBgrcj
                    .Join(ListAllRcj, x => new { x.Gljz, x.Gcdwid, x.Mchglid, x.JsgszhzDef, x.PDSort, x.Item },
                        y => new { y.Gljz, y.Gcdwid, y.Mchglid, y.JsgszhzDef, y.PDSort, y.Item },
                        (x, y) => y)
                    .Distinct()
                    .ToList();
                    ListAllRcj = ListAllRcj.Except(lst).ToList();
                }
                if (view.ChkZC.IsChecked == true)
                {
                    decimal cldjf = 0;
                    cldjf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105584), StringTable.StringLookup.GetString(105596));
                    cldjf += cldjf * f;
                    // This second rebate is scaled by (1 + f) on its own and added after the first
                    // has already been scaled.
                    cldjf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105608), "") * (1 + f);

                    zj -= cldjf;
                    ListAllRcj.RemoveAll(g => g.Rltj == 2);
                    ListRcj.RemoveAll(g => g.Rltj == 2);
                }
                if (view.ChkSPT.IsChecked == true)
                {
                    decimal yjgkf = 0;
                    yjgkf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105618), "");
                    yjgkf += yjgkf * f;
                    zj -= yjgkf;
                    ListAllRcj.RemoveAll(g => g.Rltj == 4);
                    ListRcj.RemoveAll(g => g.Rltj == 4);
                }
                if (view.ChkJPCL.IsChecked == true)
                {
                    decimal yjjgf = 0;
                    yjjgf += CalculateRebate(item.UnitProject, zhqj.Replace(StringTable.StringLookup.GetString(18458), ""), StringTable.StringLookup.GetString(105626), StringTable.StringLookup.GetString(105638));
                    yjjgf += yjjgf * f;

                    // Records that match a gDicJpcl entry with ZclJFh above 0, on Gljz/Rcjglz,
                    // Gcdwid/Jsdwid and Mchglid/Clxh, are removed from both lists. Only the rebate
                    // yjjgf is subtracted here, not the Rcf of those records.
                    var jgs = item.UnitProject.dwgc_data.gGchz.gDicJpcl;
                    var lst = jgs
                        .Join(ListRcj, jp => new { Gljz = jp.Rcjglz, Gcdwid = jp.Jsdwid, Mchglid = jp.Clxh }, xq => new { xq.Gljz, xq.Gcdwid, xq.Mchglid },
                                (jp, xq) => new { jp, xq })
                        .Where(x => x.jp.ZclJFh > 0)
                        .Select(x => x.xq).ToList();
                    zj -= yjjgf;
                    ListRcj = ListRcj.Except(lst).ToList();
                    lst = jgs
                        .Join(ListAllRcj, jp => new { Gljz = jp.Rcjglz, Gcdwid = jp.Jsdwid, Mchglid = jp.Clxh }, xq => new { xq.Gljz, xq.Gcdwid, xq.Mchglid },
                                (jp, xq) => new { jp, xq })
                        .Where(x => x.jp.ZclJFh > 0)
                        .Select(x => x.xq).ToList();
                    ListAllRcj = ListAllRcj.Except(lst).ToList();
                }
                // Any locked records still left after the option steps have their matching
                // gDicRcjHz Rcf subtracted. Outside bMach mode, the CalcDezcCost of their matching
                // gDicDezc entries is subtracted as well.
                if (ListAllRcj.Any())
                {
                   var sumjbg = item.UnitProject.dwgc_data.gGchz.gDicRcjHz
                        .Join(ListAllRcj
                        , x => new { x.Gljz,x.Gcdwid,x.Mchglid,x.JsgszhzDef,x.Item, x.PDSort }
                        , y => new { y.Gljz, y.Gcdwid, y.Mchglid, y.JsgszhzDef, y.Item, y.PDSort }
                        , (x, y) => x)
                        .Distinct()
                        .Select(g=>g.Rcf).Sum();
                    zj -= sumjbg;
                    var ListBgRcDef = item.UnitProject.dwgc_data.gZhys.gDicDezc
                        .Join(ListAllRcj
                        , x => new { x.Gljz, x.Gcdwid, x.Mchglid, x.JsgszhzDef, x.Item, x.PDSort }
                        , y => new { y.Gljz, y.Gcdwid, y.Mchglid, y.JsgszhzDef, y.Item, y.PDSort }
                        , (x, y) => x).ToList();
                    ListBgRcDef = ListBgRcDef.Distinct().ToList();
                    zj -= bMach ? 0 : CalcDezcCost(item.UnitProject, ListBgRcDef);
                }

                // zhys is empty in bMach mode, so this step applies only to the selected
                // ExistingZhys.
                if (zhys.Any())
                {
                    zj -= CalculateLockedAmount(item, zhys, ListAllRcj);
                }
                #endregion
                // zj, after all deductions, is both added to num and stored with its entry in
                // TzzjDwgcs.
                num += zj;
                DwgcInfo tzzj = new DwgcInfo();
                tzzj.Tzzjdwgc = item; tzzj.TzzjTo = zj;
                TzzjDwgcs.Add(tzzj);
                // Data that this method loaded for a closed project is disposed and set to null,
                // so the next call loads it again.
                if (!item.UnitProject.IsDwgcOpen)
                {
                    item.UnitProject.dwgc_data.Dispose();
                    item.UnitProject.dwgc_data = null;
                }
            }
            BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.ReleaseMemory(false);
            // A combined total below 1000 skips the calculation, returns 1, and writes no
            // attribute.
            if (num < 1000m)
            {
                return Decimal.One;
            }
            else
            {
                amountTwo = ShowQwzj;
                amountOne = ListGczj[0].AdjustedPrice;
                // The coefficient is rounded to 7 places. For example, num = 100000, amountOne =
                // 500000, amountTwo = 480000 and a = 1 give 1 - 20000 / 100000 × 1 = 0.8.
                decimal DblXS = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(Decimal.One - (amountOne - amountTwo) / num * a, 7);
                // The attribute is written to every processed project before the sign check, so a
                // value that is zero or negative is stored even though 1 is returned.
                TzzjDwgcs.ForEach(t => t.Tzzjdwgc.UnitProject.AddAttribute("fGjXS", DblXS));
                if (DblXS <= decimal.Zero)
                {
                    // A message is shown and the coefficient falls back to 1 when it is zero or
                    // below.
                    System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(105650), StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    DblXS = Decimal.One;
                }
                return DblXS;
            }
        }
    }
}
