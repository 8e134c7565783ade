/*
 * Spreads a change in a section's price over its quota-type cost items by scaling their XiShu
 * coefficients, and checks whether an expression uses names that are not known variables.
 * DistributeCostDifference calls CollectQuotasFromSection, which takes items with IsDe == 1 from
 * each child of the section and passes them through FilterUnmatchedQuotas to drop any that match
 * an entry in the shared lockedRcjList. The difference is turned into a ratio of new to old total
 * XHj, and that ratio is applied to each selected item in every child. ContainsInvalidToken is
 * independent of the other methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Docking;
using System.Data;
using Newtonsoft.Json;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Dgctzzj;
using BeldeDor.WPF.ZaoJia.GcDatas;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {

        /// <summary>
        /// Returns the items that have no counterpart in lockedRcjList, matching on Type, Name,
        /// Jgsm and IsGl together, so items that match a locked entry are left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CostItem> FilterUnmatchedQuotas(List<CostItem> dezclist)
        {
            var join = from dezc in dezclist
                       join xf in lockedRcjList
                       on new
                       {
                           dezc.Type,
                           dezc.Name,
                           dezc.Jgsm,
                           dezc.IsGl
                       }
                       equals new
                       {
                           xf.Type,
                           xf.Name,
                           xf.Jgsm,
                           xf.IsGl
                       }
                       select new { dezc, xf };

            // Except also removes duplicates, as judged by CostItem's own equality, so an item
            // listed twice is returned once.
            return dezclist.Except(join.Select(xb => xb.dezc)).ToList();
        }

        /// <summary>
        /// In auto mode the result is cut down to just the first item whose IsGl is false; if no
        /// item has IsGl false, the list comes back empty and nothing is distributed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CostItem> CollectQuotasFromSection(CostItem3 z, bool IsAuto)
        {
            List<CostItem> ListTempDezc = new List<CostItem>();
            foreach (CostItem3 Zhy in z.Children)
            {
                ListTempDezc.AddRange(Zhy.ListRcj.Where(x => x.IsDe == 1));
            }
            ListTempDezc = FilterUnmatchedQuotas(ListTempDezc);
            if (IsAuto && ListTempDezc.Count > 0)
            {
                var zcj = ListTempDezc.FirstOrDefault(x => x.IsGl == false);
                ListTempDezc.Clear();
                if (zcj != null)
                    ListTempDezc.Add(zcj);
            }
            return ListTempDezc;
        }

        /// <summary>
        /// addFL, when non-zero, divides the price difference before it is added to the total; zero
        /// is treated as one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DistributeCostDifference(CostItem3 z, decimal OriginalValue, decimal newvalue, bool IsAuto, decimal addFL = 0)
        {
            if (newvalue == OriginalValue) return;
            decimal totalprice = decimal.Zero;
            decimal totalprice2 = decimal.Zero;
            List<CostItem> ListTempDezc2 = CollectQuotasFromSection(z, IsAuto);
            if (ListTempDezc2.Count == 0) return;
            totalprice = MathExtension.Round(ListTempDezc2.Sum(v => v.XHj), 2);
            // Example: total XHj 200, new minus original 50, addFL 0 gives 250 and a ratio of
            // 1.25; with addFL 1.25 the added part is 40, giving 240 and a ratio of 1.2.
            totalprice2 = totalprice + MathExtension.Round((newvalue - OriginalValue) / (addFL == decimal.Zero ? decimal.One : addFL), 2);
            // A zero total would make the ratio a division by zero, so nothing is scaled.
            if (totalprice == decimal.Zero) return;
            var e2j = totalprice2 / totalprice;
            decimal endxishu = e2j;
            List<CostItem> temppp = new List<CostItem>();
            foreach (var Rcj in z.Children)
            {
                // The factor starts again from the plain ratio for each child, so a blended factor
                // from one child does not carry over to the next.
                endxishu = e2j;
                temppp = Rcj.ListRcj.Where(x => ListTempDezc2.Contains(x)).ToList();
                foreach (var j in temppp)
                {
                    if (!ListTempDezc2.Contains(j))
                        continue;
                    if (Rcj.ListRcj.Any(x => x.XHj != 0))
                    {
                        var firstrcj = Rcj.ListRcj.FirstOrDefault(y => y.XHj != 0);
                        var toatalxh = j.XHj;
                        var totalde = j.DeHj;
                        // The blended factor weights the ratio by XHj and leaves the DeHj share
                        // unscaled. That share is DeHj times the Sl of the child's first item with
                        // non-zero XHj over 100, times one plus Glffl plus Lrfl. Example: XHj 100,
                        // DeHj 50, Sl 10, rates 0.1 and 0.1 give a share of 6, so the factor is
                        // (125 + 6) / 106, about 1.236.
                        endxishu = (toatalxh * e2j + totalde * firstrcj.Sl / 100 * (1 + Rcj.Glffl + Rcj.Lrfl)) / (toatalxh + totalde * firstrcj.Sl / 100 * (1 + Rcj.Glffl + Rcj.Lrfl));

                    }
                    j.XiShu = MathExtension.Round(j.XiShu * endxishu, 6);
                    // A negative factor would give a negative coefficient, so the item is reset to
                    // XiShu 1 with a quantity of 0.001.
                    if (endxishu < 0 && j.Sl != 0)
                    {
                        j.XiShu = 1;
                        j.Sl = 0.001m;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ContainsInvalidToken(string BGExpression)
        {
            var Str = BGExpression.Replace(" ", "");
            Regex reg = new Regex(@"^((-?\d+.?\d*)[Ee]{1}(-?\d+)|(-?\d+.?\d*))$");
            Regex reg1 = new Regex(@"(-?\d+.?\d*)[Ee]{1}(-?\d+)");
            var resolvedata = Str.Split(new char[] { '+', '-', '*', '/', '(', ')', '^' });//需要考虑+-()*/ ^这些，特殊情况
            // Tokens are the pieces between operators and brackets after spaces are removed;
            // numeric tokens are dropped.
            List<string> FindStr = GcDataInitial.ResetListBlSort(resolvedata.ToList()).Where(x => double.TryParse(x, out var ss) == false).ToList();
            // True when any remaining token is not a key of dictBGVariable.
            return FindStr.Where(x => NavigationHelper.dictBGVariable.Keys.Contains(x) == false).Any();
        }

    }
}
