/*
 * Computes the fee summary of one unit project and writes the results straight onto Prop.
 * CalculateCosts sums cost rows into entries of gGchz.gDicQfbl and calls CalculateTierFee five
 * times for tiered fees that share one base. It finishes with SetSummaryTotal. EvaluateFormula and
 * ExtractOperands work on cost formulas separately: both split a formula on arithmetic operators,
 * and EvaluateFormula replaces each code-like operand with a number taken from a cost-item list or
 * an entry dictionary. The shared global settings supply the tier tables and the rounding
 * precision.
 */
namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.Models;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;

    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 计算造价,并更新至模型实体类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CalculateCosts(ZaoJia_Property Prop)
        {
            // Any exception in the steps below is returned as its message instead of propagating.
            // An empty string means either success or the early stop below, so callers cannot tell
            // those two apart by the return value alone.
            try
            {
                string ZhYsStr = string.Empty;
                // ZhYsStr takes Zybj from the first list entry that passes IsListRegistered and
                // stays empty when no entry passes.
                if (GlobalZaoJia.gSet.DeData.DeList.Any(DelegateCache.Instance.IsListRegistered))
                {
                    ZhYsStr = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(DelegateCache.Instance.IsListRegistered).Zybj;
                }
                decimal dectotal = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsFbcchZeroE).Select(DelegateCache.Instance.ComputeZhdjValue).Sum();
                // With no such entry and a base above 100000 (e.g. 150000), a value is set on
                // Prop, a warning is added and the method stops. None of the entries below is then
                // updated, and SetSummaryTotal does not run.
                if (ZhYsStr == "" && dectotal > 100000)
                {
                    Prop.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(142114), StringTable.StringLookup.GetString(45172));
                    Warnings.Add(StringTable.StringLookup.GetString(168680));
                    return "";
                }

                // dectotal is reused for a different base, now over the union of both row
                // dictionaries. Union drops elements that are equal by the element type's default
                // equality, so a row present in both is counted once.
                dectotal = Prop.dwgc_data.gZhys.gDicFbfx.Union(Prop.dwgc_data.gZhys.gDicDjCsxm).Where(DelegateCache.Instance.IsFbcchZeroE).Select(DelegateCache.Instance.ComputeZgrSjgcl).Sum();

                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168724)].Blsz = dectotal;
                // Pairs each gDicZgjcl entry with each gDicQdRcj entry whose keys match, using the
                // two key selectors. Only pairs accepted by HasRcjLbTwo are kept before wrapping.
                var pList = Prop.dwgc_data.gGchz.gDicZgjcl
                    .Join(Prop.dwgc_data.gZhys.gDicQdRcj,
                          DelegateCache.Instance.CreateZgjclbNameRecord,
                          DelegateCache.Instance.CreateQdRcjPriceRecord,
                          DelegateCache.Instance.NewPair)
                    .Where(DelegateCache.Instance.HasRcjLbTwo)
                    .Select(DelegateCache.Instance.WrapQdRcj2)
                    .ToList();

                // Only matched items get IsZg set; this loop never clears the flag on any other
                // item.
                foreach (var item in pList)
                {
                    item.c2.IsZg = true;
                }

                // The sum is split by IsNotSb and IsSb into two entries, each rounded to PreDeGLJ
                // decimals. The category sums that follow are stored unrounded.
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168734)].Blsz = (Prop.dwgc_data.gGchz.gDicZgjcl.Where(DelegateCache.Instance.IsNotSb).Select(DelegateCache.Instance.SelectHj).Sum()).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168748)].Blsz = (Prop.dwgc_data.gGchz.gDicZgjcl.Where(DelegateCache.Instance.IsSb).Select(DelegateCache.Instance.SelectHjForSum).Sum()).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);

                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168762)].Blsz = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsFbcchZero3).Select(DelegateCache.Instance.ComputeRgjjValue).Sum();
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168774)].Blsz = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsFbcchZeroB).Select(DelegateCache.Instance.ComputeFcjjZcjjSptjjValue).Sum();
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168786)].Blsz = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsFbcchZeroC).Select(DelegateCache.Instance.ComputeJxjjValue).Sum();
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168798)].Blsz = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsFbcchZeroD).Select(DelegateCache.Instance.ComputeJxgValue).Sum();

                // These two entries come from values stored on Prop itself, parsed with
                // StringToDecimal, rather than from row sums.
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168812)].Blsz = Prop.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(153824)).StringToDecimal();
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168828)].Blsz = Prop.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(153856)).StringToDecimal();

                // Recomputed because dectotal was overwritten above; this is the same base the
                // guard checked.
                dectotal = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsFbcchZeroE).Select(DelegateCache.Instance.ComputeZhdjValue).Sum();
                // All five tiered fees share this base. The int argument selects which global tier
                // table CalculateTierFee uses.
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168844)].Blsz = CalculateTierFee(Prop, dectotal, 1);
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168862)].Blsz = CalculateTierFee(Prop, dectotal, 2);
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168884)].Blsz = CalculateTierFee(Prop, dectotal, 3);
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168904)].Blsz = CalculateTierFee(Prop, dectotal, 4);
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168918)].Blsz = CalculateTierFee(Prop, dectotal, 5);
                Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168936)].Blsz = dectotal;

                SetSummaryTotal(Prop);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 按累进费率计算费用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal CalculateTierFee(ZaoJia_Property Prop, decimal total, int left)
        {
            decimal Je = 0;

            List<Gcjsqtf> ListGcjsqtf = new List<Gcjsqtf>();
            // Each case also publishes the chosen global tier list onto Prop, replacing the list
            // that was there. A left value outside 1 to 5 leaves ListGcjsqtf empty, so the method
            // returns 0.
            switch (left)
            {
                case 1:
                    if (Prop.dwgc_data.gGchz.SgcdjsfList == null)
                        Prop.dwgc_data.gGchz.SgcdjsfList = new List<Gcjsqtf>();
                    // After this assignment, Prop and the global settings reference the same list
                    // object, so an edit made through either is seen by both.
                    Prop.dwgc_data.gGchz.SgcdjsfList = ListGcjsqtf = GlobalZaoJia.gSet.DeData.SgcdjsfList;
                    break;
                case 2:
                    if (Prop.dwgc_data.gGchz.JsdwyzglfList == null)
                        Prop.dwgc_data.gGchz.JsdwyzglfList = new List<Gcjsqtf>();
                    Prop.dwgc_data.gGchz.JsdwyzglfList = ListGcjsqtf = GlobalZaoJia.gSet.DeData.JsdwyzglfList;
                    break;
                case 3:
                    if (Prop.dwgc_data.gGchz.JsxmxxhfList == null)
                        Prop.dwgc_data.gGchz.JsxmxxhfList = new List<Gcjsqtf>();
                    Prop.dwgc_data.gGchz.JsxmxxhfList = ListGcjsqtf = GlobalZaoJia.gSet.DeData.JsxmxxhfList;
                    break;
                case 4:
                    if (Prop.dwgc_data.gGchz.GcjlfList == null)
                        Prop.dwgc_data.gGchz.GcjlfList = new List<Gcjsqtf>();
                    Prop.dwgc_data.gGchz.GcjlfList = ListGcjsqtf = GlobalZaoJia.gSet.DeData.GcjlfList;
                    break;
                case 5:
                    if (Prop.dwgc_data.gGchz.SjwjscfList == null)
                        Prop.dwgc_data.gGchz.SjwjscfList = new List<Gcjsqtf>();
                    Prop.dwgc_data.gGchz.SjwjscfList = ListGcjsqtf = GlobalZaoJia.gSet.DeData.SjwjscfList;
                    break;
            }
            // Tiers are read in list order, and Js is compared against the total expressed in
            // units of 10000. The first tier whose Js exceeds that figure is chosen, so the list
            // has to be in ascending Js order to pick the right band.
            if (ListGcjsqtf.Count > 0)
            {
                Gcjsqtf gcjsqtf = new Gcjsqtf();
                foreach (var item in ListGcjsqtf)
                {
                    if (item.Js > total / 10000)
                    {
                        gcjsqtf = item;
                        break;
                    }
                }
                if (gcjsqtf != null)
                {
                    // First tier: a flat rate on the full total, with Fl as a percentage. Example:
                    // a total of 500000 gives 50, so a first tier with Js 100 and Fl 1.5 is chosen
                    // and yields 500000*1.5/100 = 7500.
                    if (gcjsqtf.Js == ListGcjsqtf[0].Js)
                    {
                        Je = total * gcjsqtf.Fl / 100;
                    }
                    else
                    {
                        // Later tiers: (total/10000 − Js) is scaled by Fl percent and the tier's
                        // Je is added, all in units of 10000; the result is then multiplied back
                        // by 10000.
                        Je = ((total / 10000 - gcjsqtf.Js) * (gcjsqtf.Fl / 100) + gcjsqtf.Je) * 10000;
                    }
                }
                else
                {
                    return 0;
                }
                // Rounded to PreDeGLJ decimals, like the other fee entries.
                return Je.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
            }
            return 0;
        }

        /// <summary>
        /// 汇总合计
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSummaryTotal(ZaoJia_Property Prop)
        {
            // Sums Zhhj over the Fbfx rows that IsZdWithZeroChild accepts, then rounds the sum and
            // stores it under its own entry. It reads row data only, so its result does not depend
            // on the entries CalculateCosts set before it.
            var total = Prop.dwgc_data.gZhys.gDicFbfx.Where(DelegateCache.Instance.IsZdWithZeroChild).
                    Select(DelegateCache.Instance.GetZhhj).Sum();
            Prop.dwgc_data.gGchz.gDicQfbl[StringTable.StringLookup.GetString(168954)].Blsz = total.Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
        }

        /// <summary>
        /// 公式转换,返回公式值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EvaluateFormula(string com, Dictionary<string, ZaoJia_GC_Qfblb> dicbl, List<CostItem3> ListCode, ref bool reportMissing)
        {
            // First removes every occurrence of a looked-up substring, then splits on + - * / ( )
            // ^. Numbers, empty pieces and codes all become operands, and only those matching one
            // of the two patterns are substituted.
            string strcom = com.Replace(StringTable.StringLookup.GetString(18458), "");
            Regex barx = new Regex(StringTable.StringLookup.GetString(105270));
            Regex barx1 = new Regex(StringTable.StringLookup.GetString(105304));
            string[] operators = strcom.Split(new[] { '+', '-', '*', '/', '(', ')', '^' });
            // Operands are processed in the order ResetListBlSort returns them.
            List<string> ListVari = GcDataInitial.ResetListBlSort(operators.ToList());
            for (int i = 0; i < ListVari.Count(); i++)
            {
                CodeFilter codeFilter = new CodeFilter();
                codeFilter.TargetCode = ListVari[i];
                string str1 = codeFilter.TargetCode;
                if (str1 != "")
                {
                    if (barx.IsMatch(str1) || barx1.IsMatch(str1))
                    {
                        ZaoJia_GC_Qfblb Qfblb = null;
                        // Cost-item codes take precedence over entry keys: an operand found in
                        // ListCode gets that item's Zhhj even if dicbl also holds it.
                        CostItem3 ZhysTemp = ListCode.FirstOrDefault(codeFilter.MatchesCode);
                        if (ZhysTemp != null)
                        {
                            // Replace swaps every occurrence of the operand text anywhere in the
                            // formula, including inside longer operands, so the processing order
                            // affects the result. Invariant culture keeps '.' as the decimal
                            // separator whatever the machine locale.
                            strcom = strcom.Replace(str1, ZhysTemp.Zhhj.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            Qfblb = dicbl.FirstOrDefault(codeFilter.MatchesBlLbKey).Value;
                            if (Qfblb == null)
                            {
                                // reportMissing is shared by reference across calls, so a missing code is
                                // reported only once; the code is then still replaced with a fixed
                                // value so the formula can be evaluated.
                                if (reportMissing)
                                {
                                    string error = string.Empty;
                                    // The GcTsInfo prefix is added only when g_BolAddTSInfo is
                                    // set.
                                    if (g_BolAddTSInfo)
                                    {
                                        error = GcTsInfo + StringTable.StringLookup.GetString(168972) + str1 + StringTable.StringLookup.GetString(168990);
                                    }
                                    else
                                    {
                                        error = StringTable.StringLookup.GetString(168972) + str1 + StringTable.StringLookup.GetString(168990);
                                    }
                                    ExpMessageBox.Show(null, error, StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk, true);
                                    reportMissing = false;
                                }
                                strcom = strcom.Replace(str1, StringTable.StringLookup.GetString(15304));
                            }
                            else
                            {
                                // Entry values are written with invariant culture, the same as
                                // cost-item totals.
                                strcom = strcom.Replace(str1, Qfblb.Blsz.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }
            // The returned text still holds its operators and any operands that were not
            // substituted; evaluating it is left to the caller.
            return strcom;
        }

        /// <summary>
        /// 获取公式变量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ExtractOperands(string com)
        {
            // Uses the same strip-and-split as EvaluateFormula, so it returns the operand sequence
            // that method walks, minus pieces HasText rejects. No substitution happens here.
            string strcom = com.Replace(StringTable.StringLookup.GetString(18458), "");
            Regex barx = new Regex(StringTable.StringLookup.GetString(105270));
            Regex barx1 = new Regex(StringTable.StringLookup.GetString(105304));
            string[] operators = strcom.Split(new[] { '+', '-', '*', '/', '(', ')', '^' });
            return GcDataInitial.ResetListBlSort(operators.ToList()).Where(DelegateCache.Instance.HasText).ToList();
        }
    }
}
