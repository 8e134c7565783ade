/*
 * Static helpers for an estimating program: they rewrite item codes and formula text, rescale the
 * prices of child rows with optional undo recording, trace fee-code dependencies between pricing
 * rows, round and convert quantities by unit, and handle windows, dialogs, downloads and
 * unzipping. The class keeps no state of its own. Values are read from the arguments, from the
 * unit's data under dwgc.dwgc_data, or from the shared settings in GlobalZaoJia.gSet. The one long
 * call chain runs from ModifyUnitPrice (price type 2) to GetExcludedAmount, which calls
 * GetNeededFybhList, GetJjcx and CollectDependentCodes. RegReplaceJSS relies on JianChaJX and
 * DeleteJX, and ReplaceCalcString relies on ModifyEachdity. Several methods show a MessageBox and
 * so block until the user answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.ViewModels;



namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// Declares no fields, so every method depends only on its arguments and on GlobalZaoJia. Calls
    /// do not need to come in any order, except where one method calls another as noted at that
    /// method.
    /// </summary>
    public static class GcFuctionHelper
    {
        #region 替换清单名称
        /// <summary> 
        /// 替换清单名称
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HuanMingCheng(string YuanZFC, string XinPBBH, DeRcjDetail depb)
        {
            // Holds one character at a time while the scans below look for the first character
            // that is neither a digit nor a dot.
            string youhaoFHYP_PF = string.Empty;
            string str = string.Empty;
            string djbh = string.Empty;
            string mc = string.Empty;
            str = YuanZFC;
            // With no detail row, or an empty DjBh (checked two lines down), the original text
            // comes back unchanged, even when Mc starts with a code.
            if (depb == null) return str;
            djbh = depb.DjBh == null ? "" : depb.DjBh;
            mc = depb.Mc == null ? "" : depb.Mc;
            if (djbh == "") return str;
            // The first branch runs when Mc itself starts with a code of one of four shapes: A
            // plus three digits, C plus four digits, Z or ZS plus three digits, or an upper-case D
            // plus six digits. Otherwise DjBh supplies the replacement in the else branch.
            if (new Regex(@"^([Aa][\d]{3})").IsMatch(mc)
                || new Regex(@"^([Cc][\d]{4})").IsMatch(mc)
                || new Regex(@"^([Zz]([Ss])?[\d]{3})").IsMatch(mc)
                || new Regex(@"^(D[\d]{6})").IsMatch(mc))
            {
                //优化替换--替换暂估价
                if (new Regex(@"^([Aa][\d]{3})").IsMatch(YuanZFC)
                    && (new Regex(@"^([Aa][\d]{3})").IsMatch(mc) || new Regex(@"^([Cc][\d]{4})").IsMatch(mc)))
                {
                    // Only the leading code is replaced, and it is replaced by the whole of mc,
                    // not just mc's own prefix. For example, "A123xyz" with mc "C4567" becomes
                    // "C4567xyz". The A and C shapes may replace each other, while the Z and D
                    // shapes replace only their own kind.
                    return RegStrReplaceEx(str, @"^([Aa][\d]{3})", mc);
                }
                else if (new Regex(@"^([Cc][\d]{4})").IsMatch(YuanZFC)
                    && (new Regex(@"^([Aa][\d]{3})").IsMatch(mc) || new Regex(@"^([Cc][\d]{4})").IsMatch(mc)))
                {
                    return RegStrReplaceEx(str, @"^([Cc][\d]{4})", mc);
                }
                else if (new Regex(@"^([Zz]([Ss])?[\d]{3})").IsMatch(YuanZFC)
                    && new Regex(@"^([Zz]([Ss])?[\d]{3})").IsMatch(mc))
                {
                    return RegStrReplaceEx(str, @"^([Zz]([Ss])?[\d]{3})", mc);
                }
                else if (new Regex(@"^(D[\d]{6})").IsMatch(YuanZFC)
                    && new Regex(@"^(D[\d]{6})").IsMatch(mc))
                {
                    return RegStrReplaceEx(str, @"^(D[\d]{6})", mc);
                }
                else if (YuanZFC != "" && (YuanZFC.Left(1) == "A" || YuanZFC.Left(1) == "C"))
                {
                    if ((YuanZFC.Left(1).ToUpper() == "A" && (new Regex(@"^([Aa][\d]{3})").IsMatch(mc) || new Regex(@"^([Cc][\d]{4})").IsMatch(mc)))
                        || (YuanZFC.Left(1).ToUpper() == "C" && new Regex(@"^([Zz]([Ss])?[\d]{3})").IsMatch(mc)))
                    {
                        // Returns mc followed by the text from the first character, at or after
                        // position 1, that is not an ASCII digit (48 to 57) and not '.'. If every
                        // scanned character is a digit or a dot, the loop ends and the unchanged
                        // text is returned at the end of the method.
                        for (int i = 1; i < YuanZFC.Length; i++)
                        {
                            youhaoFHYP_PF = YuanZFC.Mid(i, 1);
                            char[] charArray = youhaoFHYP_PF.ToCharArray();
                            if (charArray.Length == 0) continue;

                            int asc = charArray[0];
                            if ((asc < 48 || asc > 57) && youhaoFHYP_PF != ".")
                            {
                                str = YuanZFC.Mid(i, YuanZFC.Length - i + 1);
                                return mc + str;
                            }
                        }

                    }
                }
            }
            else
            {
                //优化替换 替换清单

                if (YuanZFC != "" && (YuanZFC.Left(1) == "A"
                    || YuanZFC.Left(1) == "C"
                    || (YuanZFC.IndexOf(@"Y", StringComparison.Ordinal) >= 0 && YuanZFC.IndexOf(@"Y", StringComparison.Ordinal) < 4)))
                {
                    // First letters that differ, where either one is "A", leave the text
                    // unchanged. For example, a "C..." text with a DjBh starting "A" stays as it
                    // is, while "C..." with a DjBh starting "D" goes on to the scan.
                    if (YuanZFC.Left(1) != djbh.Left(1)
                        && (YuanZFC.Left(1) == "A" || djbh.Left(1) == "A"))
                    {
                        return str;
                    }
                    // Same scan as in the A/C branch, but DjBh is put in front of the remaining
                    // text instead of mc.
                    for (int i = 1; i < YuanZFC.Length; i++)
                    {
                        youhaoFHYP_PF = YuanZFC.Mid(i, 1);
                        char[] charArray = youhaoFHYP_PF.ToCharArray();
                        if (charArray.Length == 0) continue;

                        int asc = charArray[0];
                        if ((asc < 48 || asc > 57) && youhaoFHYP_PF != ".")
                        {
                            str = YuanZFC.Mid(i, YuanZFC.Length - i + 1);
                            return djbh + str;
                        }
                    }
                }
            }
            // Reached when no rule applied or no scan found a stop character; str still equals
            // YuanZFC here.
            return str;
        }
        #endregion

        #region 修改清单名称
        /// <summary> 
        /// 修改清单名称
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCodeOffset(string strBm, int intNum)
        {
            // Codes starting with "5-" or "7-" get an offset two larger. For example, ("5-12", 3)
            // returns 5 and ("3-12", 3) returns 3.
            int num = intNum;
            if (strBm.Left(2) == "5-" || strBm.Left(2) == "7-")
            {
                num = num + 2;
            }
            return num;
        }

        /// <summary>
        /// 使用正则替换
        /// </summary>
        /// <param name="s"></param>
        /// <param name="Pattern"></param>
        /// <param name="Replace"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegStrReplaceEx(string s, string Pattern, string Replace)
        {
            // Every match is replaced, but each pattern passed in from this class is anchored with
            // ^, so there is at most one. Replace is a .NET substitution pattern, so '$' sequences
            // in it are expanded rather than copied.
            Regex reg = new Regex(Pattern);
            if (reg.IsMatch(s))
            {
                return reg.Replace(s, Replace);
            }
            else
            {
                // With no match, s is returned unchanged, which is the same result Regex.Replace
                // would give.
                return s;
            }
        }
        #endregion

        #region 修改清单综合价
        /// <summary>
        /// 修改清单综合价
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        /// <param name="dblOldDj"></param>
        /// <param name="DblNewDj"></param>
        /// <param name="intLx"></param>
        /// <param name="ListSet">需要修改的类型，0=人材机费，1=措施费，2=规费，3=企业管理费，4=利润</param>
        /// <param name="cmd"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ModifyUnitPrice(ZaoJia_Property dwgc,
            CostItem3 zhys, decimal dblOldDj, decimal DblNewDj, int intLx, List<bool> ListSet, UndoRedoData cmd = null)
        {
            // Equal old and new prices change nothing and record no undo data.
            if (DblNewDj == dblOldDj) return;
            // Type 1 scales the Yssl quantity of each qualifying child by the ratio new/old. For
            // example, old 50 and new 60 give a ratio of 1.2, so Yssl 10 becomes 12 (6 dp).
            if (intLx == 1)
            {
                // A zero old price returns before the division, so no child is touched.
                if (dblOldDj == Decimal.Zero) return;
                decimal geshu = Decimal.Zero;
                geshu = DblNewDj / dblOldDj;
                if (zhys != null)
                {
                    foreach (CostItem3 item in zhys.Children)
                    {
                        // Each child is recorded before the filter below, so rows that are skipped
                        // are still recorded in cmd.
                        if (cmd != null)
                        {
                            cmd.AddData(item, Operate.Update, false);
                        }
                        // Skips rows whose Zmlb is "分部", and rows whose Zybj is "2" with Dw "元" or
                        // "项".
                        if (item.Zmlb != "分部" && !(item.Zybj == "2" && (item.Dw == "元" || item.Dw == "项")))
                        {
                            if (dblOldDj == 0)
                            {
                                if (item.Fl != decimal.Zero)
                                {
                                    item.Yssl = (item.Fl * DblNewDj).Round(6);
                                }
                            }
                            else
                            {
                                // When the new price is zero, Fl keeps Yssl divided by the old
                                // price (4 dp) before Yssl is cleared. For example, Yssl 12 with
                                // old price 60 stores Fl 0.2.
                                if (DblNewDj == 0)
                                {
                                    if (dblOldDj != 0)
                                    {
                                        item.Fl = (item.Yssl / dblOldDj).Round(4);
                                    }
                                    item.Yssl = decimal.Zero;
                                }
                                else
                                {
                                    item.Yssl = (item.Yssl * geshu).Round(6);
                                }
                            }

                            // Cysl is rebuilt from the new Yssl times Zhxs, and Gcljss is emptied,
                            // so the row no longer carries its previous Gcljss text.
                            item.Cysl = (item.Yssl * item.Zhxs).Round(6);
                            item.Gcljss = "";
                        }
                    }
                }
            }
            else if (intLx == 2)
            {
                // Type 2 scales coefficients instead. The amount of each category switched off in
                // ListSet is taken out of both prices first, so only the included part sets the
                // ratio. For example, old 100, new 120 and an excluded 20 give (120-20)/(100-20) =
                // 1.25. ListSet needs at least five entries, and zhys must not be null on this
                // path.
                decimal jdej = Decimal.Zero;
                if (!ListSet[0])
                {
                    // ListSet index 0 to 4 maps to GetExcludedAmount type 1 to 5; the RemoveAll
                    // filters below use the same mapping.
                    jdej = GetExcludedAmount(dwgc, zhys, 1);
                    DblNewDj = DblNewDj - jdej;
                    dblOldDj = dblOldDj - jdej;
                }
                if (!ListSet[1])
                {
                    jdej = GetExcludedAmount(dwgc, zhys, 2);
                    DblNewDj = DblNewDj - jdej;
                    dblOldDj = dblOldDj - jdej;
                }
                if (!ListSet[2])
                {
                    jdej = GetExcludedAmount(dwgc, zhys, 3);
                    DblNewDj = DblNewDj - jdej;
                    dblOldDj = dblOldDj - jdej;
                }
                if (!ListSet[3])
                {
                    jdej = GetExcludedAmount(dwgc, zhys, 4);
                    DblNewDj = DblNewDj - jdej;
                    dblOldDj = dblOldDj - jdej;
                }
                if (!ListSet[4])
                {
                    jdej = GetExcludedAmount(dwgc, zhys, 5);
                    DblNewDj = DblNewDj - jdej;
                    dblOldDj = dblOldDj - jdej;
                }

                // If the included part of the old price is zero, the method stops before dividing.
                if (dblOldDj == Decimal.Zero)
                    return;
                // The ratio is rounded to 6 dp before use, so every coefficient below is scaled by
                // the same rounded value.
                decimal geshu = (DblNewDj / dblOldDj).Round(6);

                List<CostItem> curlist = new List<CostItem>();
                foreach (CostItem3 item in zhys.Children)
                {
                    // ToList copies the child's ListRcj, so the RemoveAll calls below change only
                    // this working list and not the child's collection.
                    curlist = item.ListRcj.ToList();

                    // Each switched-off category is dropped by RcjLb/RcjLbMx: 1 for the first, 2
                    // with RcjLbMx other than 1 or 2 for the second, 2 with 1 for the third, 2
                    // with 2 for the fourth, and 3 for the fifth.
                    if (!ListSet[0])
                    {
                        curlist.RemoveAll(h => h.RcjLb == 1); //不用调整，移除人材机
                    }
                    if (!ListSet[1])
                    {
                        curlist.RemoveAll(h => h.RcjLb == 2 && h.RcjLbMx != 1 && h.RcjLbMx != 2);//不用调整，移除措施
                    }
                    if (!ListSet[2])
                    {
                        curlist.RemoveAll(h => h.RcjLb == 2 && h.RcjLbMx == 1);//不用调整，移除规费
                    }
                    if (!ListSet[3])
                    {
                        curlist.RemoveAll(h => h.RcjLb == 2 && h.RcjLbMx == 2);//不用调整，移除企业管理费
                    }
                    if (!ListSet[4])
                    {
                        curlist.RemoveAll(h => h.RcjLb == 3);//不用调整，移除利润
                    }
                    // Only rows without a PbParent are scaled.
                    curlist = curlist.Where(h => h.PbParent == null).ToList();

                    foreach (CostItem item1 in curlist)
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(item1, Operate.Update, false);
                        }
                        // For example, XiShu 1.0 times a ratio of 1.25 gives 1.25, rounded to 4
                        // dp.
                        item1.XiShu = (item1.XiShu * geshu).Round(4);
                        // A negative ratio, which happens when the new price falls below the
                        // excluded amounts, resets XiShu to 1 and Sl to 0.001 (the decimal 1 with
                        // scale 3) on rows whose Sl is non-zero. Rows with Sl zero keep the
                        // negative coefficient.
                        if (geshu < 0)
                        {
                            if (item1.Sl != 0)
                            {
                                //如果数量不等于0
                                item1.XiShu = 1;
                                item1.Sl = new decimal(1, 0, 0, false, 3);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 企业管理费计算项计算
        /// <summary>
        /// 企业管理费计算项计算
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        /// <param name="intLx"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetExcludedAmount(ZaoJia_Property dwgc, CostItem3 zhys, int intLx)
        {
            // Sums, over all children of zhys, the amount one fee category adds to a unit price,
            // including fee rows that compound on other fee rows. Returns zero when zhys.Sjgcl is
            // zero.
            decimal result = decimal.Zero;
            if (zhys.Sjgcl == 0) return result;
            // Each type from 1 to 5 maps to two or four codes. Each code is used both as a
            // property name on CostItem3 and as text searched for in the pricing formulas. A type
            // outside 1 to 5 leaves the list empty, so the result is zero.
            List<string> list = new List<string>();
            if (intLx == 1)//人材机费
            {
                list.Add("1-1");
                list.Add("1-2");
            }
            if (intLx == 2)//措施费
            {
                list.Add("2-1");
                list.Add("2-2");
                list.Add("2-3");
                list.Add("2-4");
            }
            if (intLx == 3)//规费
            {
                list.Add("3-1");
                list.Add("3-2");
            }
            if (intLx == 4)//企业管理费
            {
                list.Add("M-3");
                list.Add("M-4");
            }
            if (intLx == 5)//利润
            {
                list.Add("M-2");
                list.Add("M-5");
            }

            List<CostItem2> jjList = new List<CostItem2>();
            PropertyInfo[] ps = typeof(CostItem3).GetProperties();
            Dictionary<string, decimal> htbl = new Dictionary<string, decimal>();
            // Each child uses the fee codes needed by the M-3 row of its own Qfid, and only
            // pricing rows of that Qfid.
            foreach (CostItem3 zb in zhys.Children)
            {
                int intQfid = zb.Qfid;
                List<string> listNeedFybhReturn = GetNeededFybhList(dwgc, intQfid);

                decimal gcljjedj = decimal.Zero;
                decimal sumdj = decimal.Zero;
                foreach (string item in list)
                {
                    // htbl and jjList are reused for each code, so they are cleared first. htbl
                    // maps each row's upper-case FyBh to the amount that row produced for the
                    // current code.
                    htbl.Clear();

                    jjList.Clear();
                    // Collects the rows of this Qfid whose formula mentions the code, and,
                    // recursively, rows whose formulas mention those rows' codes.
                    GetJjcx(dwgc.dwgc_data.gJjcx.gJjcx.Where(h => h.Qfid == intQfid).ToList(), jjList, item);
                    // Keeps rows whose Fl is not 100 and whose FyBh is in the needed list,
                    // compared without regard to case. An empty needed list (Qfid 0 or no M-3 row)
                    // drops every row.
                    jjList = jjList.Where(h => h.Fl != 100 && listNeedFybhReturn.Any(h1 => string.Equals(h1, h.FyBh, StringComparison.CurrentCultureIgnoreCase))).ToList();

                    decimal djValue = decimal.Zero;
                    // Looks for a CostItem3 property whose name equals the code, ignoring case.
                    // When there is none, djValue stays zero.
                    PropertyInfo p = ps.FirstOrDefault(h => string.Equals(h.Name, item, StringComparison.CurrentCultureIgnoreCase));
                    if (p != null)
                    {
                        djValue = (decimal)p.GetValue(zb, null);
                    }

                    foreach (CostItem2 jjcxItem in jjList)
                    {
                        // Each row adds its percentage of the base. For example, a base of 200 and
                        // Fl 8 give 16.
                        decimal fyvalue = djValue * jjcxItem.Fl / 100;
                        gcljjedj += fyvalue;
                        // Dictionary.Add throws ArgumentException if two rows in jjList share an
                        // FyBh, ignoring case.
                        htbl.Add(jjcxItem.FyBh.ToUpper(), fyvalue);
                    }

                    // The base value itself is counted once per code, on top of the fee amounts.
                    gcljjedj += djValue;

                    // In the second pass, each row that depends on another row computed for this
                    // code adds that row's amount times its own rate. For example, an M-4 row at 5
                    // that depends on M-3's 16 adds 0.8.
                    foreach (CostItem2 item1 in jjList)
                    {
                        CostItem2 Jjcx = item1;

                        List<string> listjjcx_YSFY = new List<string>();
                        CollectDependentCodes(dwgc, listjjcx_YSFY, Jjcx);
                        foreach (string itemfybh in listjjcx_YSFY)
                        {
                            CostItem2 dqjj = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(h => h.Qfid == Jjcx.Qfid && string.Equals(h.FyBh, itemfybh, StringComparison.CurrentCultureIgnoreCase));
                            if (dqjj != null)
                            {
                                // htbl keys are upper-case, and CollectDependentCodes collects
                                // upper-case codes, so the key test compares the same case.
                                if (htbl.Keys.Contains(itemfybh))
                                {
                                    KeyValuePair<string, decimal> de = htbl.FirstOrDefault(h => h.Key.ToUpper() == itemfybh);
                                    gcljjedj += de.Value * Jjcx.Fl / 100;
                                }
                            }
                        }
                    }
                }
                // gcljjedj gathers all codes of the type for this child, and is then multiplied by
                // the child's sjgcl_Qd.
                sumdj += gcljjedj * zb.sjgcl_Qd;
                // sumdj starts at zero for each child, so result is the sum of each child's
                // weighted total.
                result += sumdj;
            }
            return result;
        }



        /// <summary>
        /// 返回工程量及变更工程量需要取企管费明细表的费用项
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="intQfid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetNeededFybhList(ZaoJia_Property dwgc, int intQfid)
        {
            // Returns the codes, without duplicates, that the M-3 pricing row of this Qfid depends
            // on. Without a positive Qfid, or without such a row, the list is empty.
            List<string> listNeedFybhReturn = new List<string>();
            if (intQfid > 0)
            {
                // The row's FyBh is upper-cased before it is compared with "M-3", so the stored
                // code's case does not matter.
                CostItem2 jjcx = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(h => h.Qfid == intQfid && h.FyBh.ToUpper() == "M-3");
                if (jjcx != null)
                {
                    List<string> listjjcx_YSFY = new List<string>();
                    CollectDependentCodes(dwgc, listjjcx_YSFY, jjcx);
                    listNeedFybhReturn.AddRange(listjjcx_YSFY);
                }
            }
            // CollectDependentCodes already skips codes it holds, so Distinct only guards against
            // duplicates in the list it started with.
            listNeedFybhReturn = listNeedFybhReturn.Distinct().ToList();

            return listNeedFybhReturn;
        }

        /// <summary> 
        /// 取得基价构成指定计价行的要取费用项
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CollectDependentCodes(ZaoJia_Property dwgc, List<string> ListFybhNeed, CostItem2 Jjcx)
        {
            // Spaces are removed and the formula is upper-cased before it is split on arithmetic
            // operators. A '-' right after M is not split on, so codes such as "M-3" stay whole.
            string str1 = Jjcx.Sjgs.Replace(" ", "").ToUpper();
            // Only tokens that are exactly M-1 to M-5, optionally followed by SHUI, count as
            // references. Numbers and other names are ignored.
            Regex no = new Regex(@"^M-[12345]$"), yes = new Regex("^M-[12345]SHUI$");
            string[] strspit = Regex.Split(str1, @"(?<!M)-|[+*/()^]");
            List<string> liststr = GcDataInitial.ResetListBlSort(strspit.ToList());
            for (int i = 0; i < liststr.Count; i++)
            {
                str1 = liststr[i];
                if (str1 == "") continue;
                if (no.IsMatch(str1) || yes.IsMatch(str1))
                {
                    // A code already in the list is skipped, which also stops the recursion from
                    // looping when two rows refer to each other.
                    if (!ListFybhNeed.Contains(str1))
                    {
                        // The referenced row must have the same Qfid. A code with no such row is
                        // not added and is not followed.
                        CostItem2 subjjcx = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(h => h.Qfid == Jjcx.Qfid && h.FyBh.ToUpper() == str1.ToUpper());
                        if (subjjcx != null)
                        {
                            ListFybhNeed.Add(str1);
                            // Depth-first: for the formula "M-1*0.1+M-2", the list receives M-1,
                            // then everything M-1 depends on, then M-2. Entries are upper-case
                            // because the formula was upper-cased.
                            CollectDependentCodes(dwgc, ListFybhNeed, subjjcx);
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetJjcx(List<CostItem2> listjjcxall, List<CostItem2> listjjcxget, string strFybh)
        {
            // Builds, depth-first into listjjcxget, every row whose formula refers to strFybh,
            // directly or through other rows' codes.
            foreach (CostItem2 jjcx in listjjcxall)
            {
                // The formula and the code are both lower-cased before comparing, so codes such
                // as "M-3" match whatever case they are given in.
                if (jjcx.Sjgs.ToLower().Contains(strFybh.ToLower()))
                {
                    // Rows already collected are not visited again, which ends the recursion when
                    // formulas refer to each other. The test is a substring test, so a code also
                    // matches inside any longer text that contains it.
                    if (!listjjcxget.Contains(jjcx))
                    {
                        listjjcxget.Add(jjcx);
                        GetJjcx(listjjcxall, listjjcxget, jjcx.FyBh.ToLower());
                    }
                }
            }
        }
        #endregion

        #region 公式编辑器插入括号
        /// <summary>
        /// 公式编辑器插入括号
        /// </summary>
        /// <param name="StrJSS"></param>
        /// <param name="KuoHaoLX"></param>
        /// <param name="SelStart"></param>
        /// <param name="SelText"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string InsertBrackets(string StrJSS, int KuoHaoLX, ref int SelStart, string SelText)
        {
            string str = StrJSS;
            // For blank text, only the bare pair is returned, with the caret inside. Type 1 gives
            // "[]" here but wraps non-blank text in "( )". An unknown type returns the text and
            // leaves SelStart unchanged.
            if (StrJSS.Trim() == "")
            {
                switch (KuoHaoLX)
                {
                    case 1:
                        str = "[]";
                        SelStart = 1;
                        break;

                    case 2:
                        str = "<>";
                        SelStart = 1;
                        break;

                    case 3:
                        str = "{#{}}";
                        SelStart = 2;
                        break;
                }
                return str;
            }
            else
            {
                // The text is split into the part before the caret, the selection and the rest.
                // For example, "a+b" with SelStart 2 and SelText "b" under type 1 gives "a+(b)"
                // and a caret at 2+1+2 = 5, after the closing bracket. With no selection, the
                // caret moves one place, between the brackets.
                string sLeft = StrJSS.Left(SelStart);
                string sText = SelText;
                string sRight = StrJSS.Right(StrJSS.Length - sLeft.Length - sText.Length);

                switch (KuoHaoLX)
                {
                    case 1:
                        str = sLeft + "(" + sText + ")" + sRight;
                        if (SelText == "")
                        {
                            SelStart = SelStart + 1;
                        }
                        else
                        {
                            SelStart = SelStart + SelText.Length + 2;
                        }
                        break;

                    case 2:
                        str = sLeft + "<" + sText + ">" + sRight;
                        if (SelText == "")
                        {
                            SelStart = SelStart + 1;
                        }
                        else
                        {
                            SelStart = SelStart + SelText.Length + 2;
                        }
                        break;

                    case 3:
                        // This case opens with "{#{" and closes with "}}", like the empty-text
                        // form "{#{}}". The caret offsets assume an opener three characters long.
                        str = sLeft + "{#{" + sText + "}}" + sRight;
                        if (SelText == "")
                        {
                            SelStart = SelStart + 2;
                        }
                        else
                        {
                            SelStart = SelStart + SelText.Length + 3;
                        }
                        break;

                    default:
                        break;
                }
                return str;
            }
        }
        #endregion

        #region 释放内存

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReleaseMemory(bool isApi = false)
        {
            // Failures are only logged with their message and are not rethrown, so callers always
            // continue.
            try
            {
                ReleaseMem.RefreshMemory(isApi);
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("[ReleaseMemory]:" + ex.Message);
            }
        }
        #endregion

        #region 单位工程上下文下项目是否达到最大注册分部数目

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DekHasRegist(ZaoJia_Property dwgc, string strDekID, bool BolTishi)
        {
            // A library registered in the settings always passes, before the id is checked. An
            // empty id also passes.
            if (GlobalZaoJia.gSet.DeData.DeList.Count(h => h.DekId == strDekID && h.IsRegistered) > 0)
            {
                return true;
            }
            if (string.IsNullOrEmpty(strDekID)) return true;
            // Union drops rows that appear in more than one of the three collections, so each row
            // counts once.
            IEnumerable<CostItem3> lstDek = dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
            // More than 25 rows with this library id fail, and exactly 25 still pass. BolTishi
            // only decides whether the user is told.
            if (lstDek.Count(h => h.DekID == strDekID) > 25)
            {
                if (BolTishi)
                {
                    MessageBox.Show("文件里面已经注册项目分部项数为25，不允许在此工程包含单位工程中申报该定额库项目的分部项！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                return false;
            }

            return true;
        }
        #endregion

        #region 设置窗体位置

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetWindowPos(Window window, double left, double top, double width, double height)
        {
            double actualWidth = SystemParameters.WorkArea.Width;//屏幕工作区域宽度
            double actualHeight = SystemParameters.WorkArea.Height;

            // A non-positive left or top leaves the window where it is. Otherwise the position and
            // size are applied only if all four checks below pass, never in part.
            if (left <= 0 || top <= 0)
            {
            }
            else
            {
                // Rejects a position past the work area, a window that would overflow it, or a
                // height under 100.
                if (left > actualWidth || top > actualHeight)
                {
                    return;
                }

                if (left + width > actualWidth || top + height > actualHeight)
                {
                    return;
                }

                if (height < 100)
                {
                    return;
                }

                window.Left = left;
                window.Top = top;
                window.Width = width;
                window.Height = height;
            }
        }
        #endregion

        #region 是否人材机、汇总和工程造价表的空白行

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmptyRowOfYss(this CostItem3 zhys)
        {
            // Null counts as not empty. Bh and Zhmc must both equal "" exactly, so a null field
            // makes the row non-empty.
            if (zhys != null)
            {
                if (zhys.Bh == "" && zhys.Zhmc == "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region 补充清单编号结尾到9

        //自动补齐价格组成与清单编号
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SupplyQD_BH(string strBH)
        {
            try
            {
                // The StringHasher hash of the first three characters is compared with a fixed set
                // of values. Any exception, for example from a null code, gives false.
                switch (StringHasher.ComputeStringHash(strBH.Left(3)))
                {
                    case 1606511993:
                    case 1840854206:
                    case 2244208610:
                    case 2411440347:
                    case 2569130361:
                    case 2645885728:
                    case 2814794751:
                    case 3049136964:
                    case 3350692821:
                    case 3452491368:
                        return true;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        #endregion

        #region 判断是否为需要统计的GC_Dezc节点

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNeedSum(CostItem dezc)
        {
            bool bol = true;
            // Walks up the PbParent chain. A row counts when every ancestor is a split (IsChaiFen)
            // row up to one with no parent, and stops counting at the first ancestor that is not
            // split. For example, a row under a split parent whose own parent is null gives true.
            if (dezc.PbParent == null)
            {
                return true;
            }
            else if (dezc.PbParent != null)
            {
                if (!dezc.PbParent.IsChaiFen)
                {
                    return false;
                }
                else
                {
                    return IsNeedSum(dezc.PbParent);
                }
            }

            return bol;
        }
        #endregion

        #region 获取拆分子节点（或者父级为拆分节点）指标累加值
        //获取父级为拆分节点指标累加值

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal SummaryFtRcjSl(CostItem dezc, int intLx = 1)
        {
            decimal fl = decimal.Zero;
            // A top-level row gives Sjsl times its DeParent.Sjgcl (type 1), or its plain Sjsl (any
            // other type). A row under split parents multiplies its Sjsl by its parent's result,
            // and a non-split parent gives zero. For example, a child Sjsl of 0.5 under a split
            // parent with Sjsl 2 and Sjgcl 10 gives 0.5 × 20 = 10. Each level is rounded to
            // PreZCSl.
            if (dezc.PbParent == null)
            {
                if (intLx == 1)
                {
                    return (dezc.Sjsl * dezc.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return (dezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }

            }
            else if (dezc.PbParent != null)
            {
                if (!dezc.PbParent.IsChaiFen)
                {
                    return decimal.Zero;
                }
                else
                {
                    //人材机统计索引 ==合计数量
                    return (dezc.Sjsl * SummaryFtRcjSl(dezc.PbParent, intLx)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }

            return fl;
        }

        #endregion




        #region 判断匹配系数是否是暂估价数据(费用类别需要特殊处理，其他类别正常提取)
        //暂估价匹配系数为1 && 数据库中为暂估价信息

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExistsMatchingDezc(ZaoJia_Property dwgc, string strbh, string strmc, string strdw, decimal decdej, int rcjlb, int rcjlbmx)
        {
            // All six fields must match exactly, and only rows that have a PbParent are
            // considered.
            var zc = dwgc.dwgc_data.gZhys.gDicDezc.FirstOrDefault(h => h.Bh == strbh && h.Mc == strmc && h.Dw == strdw && h.Dej == decdej && h.RcjLb == rcjlb && h.RcjLbMx == rcjlbmx && h.PbParent != null);
            if (zc != null)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 获取软件名称或者软件版本号

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftVersionOrZdy()
        {
            // The custom text is returned as it is stored. The default text joins a fixed prefix,
            // the title and the version, and ends with a space.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsZdyVersion)
            {
                return GlobalZaoJia.gSet.UserDef.Basic.ZdyVersion;
            }
            else
            {
                return "工程：" + GlobalZaoJia.gSet.Version.Title + " " + GlobalZaoJia.gSet.Version.Version + " ";
            }
        }
        #endregion

        #region 清单公式专业编辑器替换函数
        //清单公式专业编辑器替换函数

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReplaceCalcString(this string strFormulaCalc, string strBL, string StrValue)
        {
            // Full-width brackets and plus signs become ASCII, and all spaces are removed before
            // matching, so the patterns below see one consistent form.
            strFormulaCalc = strFormulaCalc.Replace("（", "(");
            strFormulaCalc = strFormulaCalc.Replace("）", ")");
            strFormulaCalc = strFormulaCalc.Replace("＋", "+");
            strFormulaCalc = strFormulaCalc.Replace(" ", "");

            // A formula that is nothing but the variable is replaced whole.
            if (strFormulaCalc == strBL) return StrValue;

            string StrPattern = string.Empty;
            StringBuilder StrbKeyWord = new StringBuilder();
            // Each keyword is "DEQ" plus a suffix. "DEQ" is swapped for strBL below, and strBL is
            // used as regex text. A keyword counts only when it is not preceded by '*' or '/', and
            // not followed by '*', '|', '/', a digit or a letter.
            StrbKeyWord.Append(@"(^|[^\*/])DEQDL(?=([^\*|/|\d|A-Za-z]|$))|");
            StrbKeyWord.Append(@"(^|[^\*/])DEQDJ(?=([^\*|/|\d|A-Za-z]|$))|");
            StrbKeyWord.Append(@"(^|[^\*/])DEQRGF(?=([^\*|/|\d|A-Za-z]|$))|");
            StrbKeyWord.Append(@"(^|[^\*/])DEQJXF(?=([^\*|/|\d|A-Za-z]|$))|");
            StrbKeyWord.Append(@"(^|[^\*/])DEQXHL(?=([^\*|/|\d|A-Za-z]|$))|");
            StrbKeyWord.Append(@"(^|[^\*/])DEQXHF(?=([^\*|/|\d|A-Za-z]|$))|");
            StrbKeyWord.Append(@"(^|[^\*/])DEQGCL(?=([^\*|/|\d|A-Za-z]|$))");

            StrPattern = StrbKeyWord.ToString().Replace("DEQ", strBL);
            StrbKeyWord.Clear();

            string returnV = string.Empty;
            Regex reg = new Regex(StrPattern);

            returnV = strFormulaCalc;
            MatchCollection collection = reg.Matches(strFormulaCalc);
            // Each match includes the single character before the keyword. For example, with strBL
            // "X" and value "5", "2+XDL" matches "+XDL" and becomes "2+5DL": only the strBL part
            // is replaced, and the suffix stays.
            foreach (Match item in collection.Cast<Match>().Reverse())
            {
                // Matches are applied from last to first, so each match's original position is
                // still valid in the string as already rewritten.
                int eachdityStart = item.Index;
                returnV = ModifyEachdity(returnV, eachdityStart, item.ToString().Length, item.ToString(), strBL, StrValue);
            }

            return returnV;
        }

        // 操作返回值造价特别调用函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ModifyEachdity(string StrJSSprocess, int start, int len, string StrOldName, string strOldDateStr, string strNewDateStr)
        {
            string strStart, strEnd, outputInfo;
            // The string is rebuilt as the text before the match, the rewritten match and the text
            // after it. Replace changes every occurrence of the old text inside the matched piece
            // only.
            strStart = StrJSSprocess.Substring(0, start);
            strEnd = StrJSSprocess.Substring(start + len, StrJSSprocess.Length - start - len);
            string newstring = StrOldName.Replace(strOldDateStr, strNewDateStr);
            outputInfo = (strStart + newstring + strEnd);
            return outputInfo;
        }

        #endregion

        #region 取得人材机类型

        /// <summary> 
        /// 判断人材机类型
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RenCaiJiPuanDuan(string StrBianHao)
        {
            // Empty codes give 0. The code is upper-cased, then tested in order: GF, RF or F
            // prefixes give 3, one exact code gives 1, eight exact codes give 3, and anything else
            // falls through to the last checks.
            if (StrBianHao == "") return 0;
            StrBianHao = StrBianHao.ToUpper();

            if (StrBianHao.Left(2) == "GF" || StrBianHao.Left(2) == "RF" || StrBianHao.Left(1) == "F")
                return 3;
            if (StrBianHao == @"E1-1-1@民工综合单价")
                return 1;
            if (StrBianHao == "AB1@建标【2008】20-1-1" || StrBianHao == "AB2@建标【2008】20-2-1" ||
                StrBianHao == "AB3@建标【2008】20-1-2" || StrBianHao == "AB4@建标【2008】20-2-2" ||
                StrBianHao == "AH8@建标【2008】20-8-1" || StrBianHao == "AH9@建标【2008】20-8-2" ||
                StrBianHao == "AB@建标【2008】20-3" || StrBianHao == "AV@建标【2008】20-4")
                return 3;
            if (StrBianHao.Left(2) == "FB")
                return 4;

            return 2;
        }
        #endregion

        #region 替换不同站点下项目特征关键字
        //替换不同站点下项目特征关键字

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ChuliGJZ(string StrGJZ)
        {
            // Inserts "[]" before every "、" in the text.
            return StrGJZ.Replace("、", "[]、");
        }
        #endregion

        #region 获取系统默认的保存目录

        /// <summary>
        /// 获取系统默认的保存目录
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSystemSavePath()
        {
            return GlobalZaoJia.gSet.UserDef.Save.SavePath;
        }

        /// <summary>
        /// 检测打开的单位工程是否超过限制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckDwgcOpenNum()
        {
            // Counts open items with Lb 3 across every project in LstXm. Going over five only
            // shows a message; nothing is returned and the caller is not stopped.
            Int32 alNum = GlobalZaoJia.LstXm.Sum(xmpro => xmpro.gGcList.Count(h1 => h1.Lb == 3 && h1.IsDwgcOpen));
            if (alNum > 5)
            {
                ExpMessageBox.Show(null, "每个项目最多只能打开5个单位工程！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
            }

        }
        #endregion

        #region 无论文件合并还是替换，判断合并文件与原文件的工程名称、工程编号、建设单位名称都应相同，不同的文件禁止操作。
        //无论文件合并还是替换，判断合并文件与原文件的工程名称、工程编号、建设单位名称都应相同，不同的文件禁止操作。

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckFileSameInfo(XmProject_Data xmproSrc, XmProject_Data xmproTo)
        {
            // Compares three GCLC values of the first gGcList entry in order: GCMC, then GCBH,
            // then SJDW. The first difference shows a message naming xmproTo's path and returns
            // false. An empty gGcList throws before any comparison.
            if (xmproSrc.gGcList[0].GetValue("GCLC", "GCMC") !=
                 xmproTo.gGcList[0].GetValue("GCLC", "GCMC"))
            {
                MessageBox.Show("工程：" + xmproTo.m_path + "与原工程工程名称不同不能导入。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (xmproSrc.gGcList[0].GetValue("GCLC", "GCBH") !=
                xmproTo.gGcList[0].GetValue("GCLC", "GCBH"))
            {
                MessageBox.Show("工程：" + xmproTo.m_path + "与原工程工程编号不同不能导入。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (xmproSrc.gGcList[0].GetValue("GCLC", "SJDW") !=
                xmproTo.gGcList[0].GetValue("GCLC", "SJDW"))
            {
                MessageBox.Show("工程：" + xmproTo.m_path + "与原工程建设单位不同不能导入。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckFileSameInfo2(ZaoJia_Property Xm_dwgcSrc, XmProject_Data xmproTo)
        {
            // Same three checks, in the same order, but the source values come from a single
            // ZaoJia_Property instead of a project's first entry.
            if (Xm_dwgcSrc.GetValue("GCLC", "GCMC") !=
                xmproTo.gGcList[0].GetValue("GCLC", "GCMC"))
            {
                MessageBox.Show("工程：" + xmproTo.m_path + "与原工程工程名称不同不能导入。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (Xm_dwgcSrc.GetValue("GCLC", "GCBH") !=
                xmproTo.gGcList[0].GetValue("GCLC", "GCBH"))
            {
                MessageBox.Show("工程：" + xmproTo.m_path + "与原工程工程编号不同不能导入。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (Xm_dwgcSrc.GetValue("GCLC", "SJDW") !=
                xmproTo.gGcList[0].GetValue("GCLC", "SJDW"))
            {
                MessageBox.Show("工程：" + xmproTo.m_path + "与原工程建设单位不同不能导入。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;
        }

        #endregion

        #region [删除][增加][修改]项目特征附注时，之后的文本行号都应随之调整位置

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RegReplaceJSS(string StrJSS, int lngStartRow, bool BolInsertOrDel)
        {
            string StrInput = StrJSS;
            int i = 0;
            string[,] NewTemp;

            // Every bracketed tag is first swapped for a unique GUID placeholder. Without this,
            // renumbering one tag could produce text that a later Replace for another tag would
            // hit again, such as [3] becoming [4] and then [5]. Duplicate tags are all swapped on
            // the first Replace, and their later entries find nothing.
            Regex regTagFindatt = new Regex(@"\[[^\]]+\]");
            MatchCollection collectionAtt = regTagFindatt.Matches(StrJSS);
            NewTemp = new string[collectionAtt.Count, 2];
            foreach (var itemAtt in collectionAtt)
            {
                NewTemp[i, 0] = itemAtt.ToString();
                NewTemp[i, 1] = "<" + System.Guid.NewGuid().ToString() + ">";
                StrInput = StrInput.Replace(NewTemp[i, 0], NewTemp[i, 1]);
                i++;
            }
            i = 0;
            foreach (var itemAtt in collectionAtt)
            {
                if (BolInsertOrDel)
                {
                    // BolInsertOrDel true shifts tags up, and false shifts them down. For example,
                    // inserting at row 3 turns "a[2]b[3]" into "a[2]b[4]".
                    StrInput = StrInput.Replace(NewTemp[i, 1], JianChaJX(NewTemp[i, 0], lngStartRow));
                }
                else
                {
                    StrInput = StrInput.Replace(NewTemp[i, 1], DeleteJX(NewTemp[i, 0], lngStartRow));
                }
                i++;
            }
            return StrInput;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string JianChaJX(string StrJX, int lngStartRow)
        {
            // Strips the brackets and adds one to numbers at or above the start row. Tags below
            // the start row are rebuilt unchanged.
            string StrRow = StrJX.Substring(1, StrJX.Length - 2);
            if (StrRow.StringToInt() >= lngStartRow)
            {
                StrRow = (StrRow.StringToInt() + 1).ToString();
            }
            StrJX = @"[" + StrRow + @"]";
            return StrJX;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string DeleteJX(string StrJX, int lngStartRow)
        {
            // Subtracts one from numbers at or above the start row. The tag for the start row
            // itself also drops, so deleting at row 3 turns [3] into [2] and [4] into [3].
            string StrRow = StrJX.Substring(1, StrJX.Length - 2);
            if (StrRow.StringToInt() >= lngStartRow)
            {
                StrRow = (StrRow.StringToInt() - 1).ToString();
            }
            StrJX = @"[" + StrRow + @"]";
            return StrJX;
        }
        #endregion

        #region 返回当前系统注册的压缩包后缀名称
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ZtbFilter> GetZtbFilters()
        {
            // The setting holds entries separated by '|', each with fields separated by ';'. For
            // example, "kw;.a;.b;.c;1" yields Keyword "kw", ZbFilter ".a", KzjFilter ".b",
            // TbFilter ".c" and Level 1. Empty entries and entries with fewer than five fields are
            // dropped.
            return GlobalZaoJia.gSet.SoftInfo.BasicInfo.ZTBFileExt
                           .Split(new[] { '|' })
                           .Where(str1 => !string.IsNullOrEmpty(str1))
                           .Select(str1 => str1.Split(';'))
                           .Where(strspit => strspit.Count() >= 5)
                           .Select(strspit => new ZtbFilter()
                           {
                               Keyword = strspit[0].Trim(),
                               ZbFilter = strspit[1].Trim(),
                               KzjFilter = strspit[2].Trim(),
                               TbFilter = strspit[3].Trim(),
                               Level = strspit[4].Trim().StringToInt()
                           }).ToList();
        }
        #endregion

        #region 获取官方加密处理的软件版本号
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftNum(string strSoftNum)
        {
            // Upper-cases the Md5.MDString result of the given text.
            return Common.Encrypt.Md5.MDString(strSoftNum).ToUpper();
        }
        #endregion

        #region 根据不同类型转换为OpenDialog

        /// <summary>
        /// 根据不同类型转换为OpenDialog
        /// </summary>
        /// <param name="listztbFilter"></param>
        /// <param name="intlx">1、招标书 ，2、投标书，3、控制价</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetOpenDialogFilter(List<ZtbFilter> listztbFilter, int intlx)
        {
            // Each non-empty extension becomes "*ext;", so ZbFilter ".zb" gives "*.zb;" and the
            // result keeps a trailing ';'. Type 2 takes both TbFilter and KzjFilter from each
            // entry, and any type other than 1 to 3 returns an empty string.
            StringBuilder sfilter = new StringBuilder();
            if (intlx == 1) //1、招标书 
            {
                foreach (var ztbFilter in listztbFilter)
                {
                    if (!string.IsNullOrEmpty(ztbFilter.ZbFilter))
                    {
                        sfilter.Append("*" + ztbFilter.ZbFilter + ";");
                    }
                }
            }
            else if (intlx == 2) //2、投标书
            {
                foreach (var ztbFilter in listztbFilter)
                {
                    if (!string.IsNullOrEmpty(ztbFilter.TbFilter))
                    {
                        sfilter.Append("*" + ztbFilter.TbFilter + ";");
                    }
                    if (!string.IsNullOrEmpty(ztbFilter.KzjFilter))
                    {
                        sfilter.Append("*" + ztbFilter.KzjFilter + ";");
                    }
                }
            }
            else if (intlx == 3)  //3、控制价
            {
                foreach (var ztbFilter in listztbFilter)
                {
                    if (!string.IsNullOrEmpty(ztbFilter.KzjFilter))
                    {
                        sfilter.Append("*" + ztbFilter.KzjFilter + ";");
                    }
                }
            }
            return sfilter.ToString();
        }

        #endregion

        #region 下载文件
        //下载文件

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DownloadFile(string _strurl, string _path)
        {
            try
            {
                long length = 0;//定义一个读取长度
                System.Net.WebRequest req = System.Net.WebRequest.Create(_strurl);//创建一个http连接
                System.Net.WebResponse res = req.GetResponse();//使用响应[打开连接]

                length = res.ContentLength;//把数据长度赋给starPos

                Stream getstream = res.GetResponseStream();//创建数据流
                StreamReader sr = new StreamReader(getstream);//流内数据
                // The buffer is sized from Content-Length; a response without a length (-1) is
                // read whole instead. A short read leaves the rest of the buffer zero-filled.
                byte[] nbytes;
                if (length < 0)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        getstream.CopyTo(ms);
                        nbytes = ms.ToArray();
                    }
                }
                else
                {
                    nbytes = new byte[length];//创建一个 byte数组
                }
                int nReadSize = nbytes.Length;
                int newPos = 0;
                // Reads until the buffer is full or the stream ends. When the length was unknown,
                // length stays negative, so this loop is skipped because the data was already
                // copied.
                while (length > 0)
                {
                    int readsize = getstream.Read(nbytes, newPos, nReadSize);
                    if (readsize == 0)
                    {
                        break;
                    }
                    newPos += readsize;
                    nReadSize -= readsize;
                }

                //创建一个文件
                using (System.IO.FileStream fs = new System.IO.FileStream(_path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
                {
                    fs.SetLength(0); //如果文件之前已经存在，则覆盖他
                    fs.Write(nbytes, 0, nbytes.Length);
                    getstream.Close(); //关闭数据流
                    sr.Close();
                }
            }
            catch (Exception)
            {
                // Exceptions from the request, the read or the write reach the caller unchanged.
                throw;
            }
        }
        #endregion

        #region 返回父级作用域编码
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetZhysParentBh(this CostItem3 zhys)
        {
            CostItem3 Parent = zhys.Parent;    //取父级节点
            // A node without a parent uses its own Bh.
            if (Parent == null) return zhys.Bh;

            //父级下断点编码 继承该断点编码
            if (!Parent.Bh.Contains("@") && IsFbQdCode(zhys.Bh))
                return Parent.Bh + zhys.Bh;

            // Under a parent whose Bh has no "@", a code that is not of the split kind keeps only
            // its own Bh, or "" when that is null.
            if (!Parent.Bh.Contains("@") || string.IsNullOrEmpty(Parent.Bh))
                return zhys.Bh ?? "";   //根目录下段不处理

            // A parent at the top level gives parent Bh plus own Bh. Deeper nodes recurse, so each
            // ancestor reached through "@" codes is put in front, for example grandparent + parent
            // + child.
            if (Parent.Parent == null) return Parent.Bh + zhys.Bh;

            return GetZhysParentBh(Parent) + zhys.Bh;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetZhysParentMc(CostItem3 zhys)
        {
            CostItem3 Parent = zhys.Parent;    //取父级节点
            // Builds names exactly as GetZhysParentBh builds codes, using the same Bh tests but
            // joining Mc values. A node without a parent returns its own Mc.
            if (Parent == null) return zhys.Mc;

            //父级下断点名称 继承该断点名称
            if (!Parent.Bh.Contains("@") && IsFbQdCode(zhys.Bh))
                return Parent.Mc + zhys.Mc;

            if (!Parent.Bh.Contains("@") || string.IsNullOrEmpty(Parent.Bh))
                return zhys.Mc ?? "";   //根目录下段不处理

            if (Parent.Parent == null) return Parent.Mc + zhys.Mc;

            return GetZhysParentMc(Parent) + zhys.Mc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsFbQdCode(string Bh)
        {
            // A code counts only if it contains "@" and splitting it on '-' leaves an empty first
            // part, which means it starts with '-'. For example, "-01@x" gives true.
            if (!Bh.Contains("@")) return false;

            bool bol = false;
            List<string> lstStr = new List<string>();
            lstStr = Bh.Split(new[] { '-' }).ToList();
            if (lstStr.Count >= 2 && lstStr[0] == "")   //代表确实是分部-清单类型的编码处理
                return true;

            return bol;
        }

        #endregion

        #region 取节点断点的最后编码
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetZhysLastBh(CostItem3 zhys)
        {
            // Returns exactly what GetZhysParentBh returns for the same node.
            return GetZhysParentBh(zhys);
        }
        #endregion

        #region 是否老完整性评审下载过来的项目
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsOldFlStyle(string strDekMc)
        {
            //老的分类规则
            if (strDekMc.Contains("仿古") || strDekMc.Contains("市政") ||
                strDekMc.Contains("园林绿化工程"))
            {
                return true;
            }
            return false;
        }
        #endregion


        #region 递归查找分部分项下的所有子节点
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetFbcchAllChild(CostItem3 zaoJia_GC_Zhys, List<CostItem3> rsList)
        {
            // Appends all descendants in pre-order (each child, then its subtree); the starting
            // node itself is not added.
            if (zaoJia_GC_Zhys.Children.Count==0)return;

            foreach (var zhys in zaoJia_GC_Zhys.Children)
            {
                rsList.Add(zhys);
                if (zhys.Children.Count>0) GetFbcchAllChild(zhys,rsList);
            }
        }
        #endregion

        #region 窗体关闭事件，如果其父窗体不是活动窗体则激发父窗体
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // When a window that has an Owner unloads, the Owner is activated.
            var currWin = sender as Window;
            if (currWin != null && currWin.Owner != null)
            {
                Window parent = currWin.Owner;
                if (parent != null) parent.Activate();
            }
        }
        #endregion
        #region 获取解压后的文件名称
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetZipXmlFile(string StrXMLFile, ref bool isZlip)
        {
            // Each call unpacks into a new folder named by a GUID under RootDir\tempzip, so calls
            // do not overwrite each other's output.
            var strPath = DirHelper.RootDir + @"\tempzip\" + Guid.NewGuid().ToString();
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            var StrXMLFileTemp = strPath + @"\" + Guid.NewGuid().ToString() + Path.GetExtension(StrXMLFile);
            Helper32 helper = new Helper32();
            // The ZLib decompressor is tried first, and success is judged only by whether the
            // output file exists. If it does not, the second unzip helper is tried, and isZlip is
            // set to false once that helper succeeds.
            helper.ZLibDeCompressFile(StrXMLFile, StrXMLFileTemp);
            isZlip = true;
            if (!File.Exists(StrXMLFileTemp))
            {
                XceedZipCompressClass clsExpZip = new XceedZipCompressClass();
                clsExpZip.UnZipZtbXML(StrXMLFile, StrXMLFileTemp);
                if (!File.Exists(StrXMLFileTemp))
                {
                    // When both attempts fail, "" is returned and isZlip stays true.
                    return "";
                }
                isZlip = false;
            }
            return StrXMLFileTemp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetGetZipFileName()
        {
            return "清标分析";
        }
        #endregion


        #region 单位是否需要调整(如：m ..)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNeedJxjs(RcjRecord rcjhz)
        {
            var bol = true;
            // Only split (IsChaiFen) records need it, and never those whose Dw is "组元".
            if (!rcjhz.IsChaiFen || rcjhz.Dw == "组元")
                bol = false;
            return bol;
        }

        #endregion


        #region 仿古建筑添加机械费用
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZaoJia_GC_Jxysj AddJxysjRecord(XmProject_Data xmpro, ZaoJia_Property dwgc, RcjRecord jxItem)
        {
            ZaoJia_GC_Jxysj itemjxysj = new ZaoJia_GC_Jxysj();
            itemjxysj.Bh = jxItem.Bh;
            itemjxysj.Mc = jxItem.Mc;
            itemjxysj.Dw = jxItem.Dw;
            itemjxysj.Dej = jxItem.Dej;

            // Ysj takes the record's Xxj, and the tax and total fields start at zero.
            itemjxysj.Ysj = jxItem.Xxj;

            itemjxysj.Bbfy = decimal.Zero;
            itemjxysj.YlfCcs = decimal.Zero; //车船税
            itemjxysj.KbHj = decimal.Zero;

            // Finds the quota row with the same Bh, Mc, Dw and Dej, then reads its direct child
            // rows (PbParent equal to that row).
            var jxzc = dwgc.dwgc_data.gZhys.gDicDezc.FirstOrDefault(h => h.Bh == jxItem.Bh && h.Mc == jxItem.Mc && h.Dw == jxItem.Dw && h.Dej == jxItem.Dej);
            if (jxzc != null)
            {
                IEnumerable<CostItem> listGDF = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.PbParent == jxzc);
                if (listGDF.Any())
                {
                    //名称解析处理
                    foreach (var zc in listGDF)
                    {
                        // "一" is removed from each child's name before hashing, and the hash picks
                        // the field that receives the child's Sjsl. Unmatched names are ignored,
                        // and a later child with a matching name overwrites an earlier one.
                        string mcMoldify = zc.Mc.Replace("一", "");

                        switch (StringHasher.ComputeStringHash(mcMoldify))
                        {
                            case 862668782:
                            case 3413564571:
                            case 4015503495:
                            case 3298362713:
                                itemjxysj.Dxlf = zc.Sjsl;
                                break;

                            case 56357179:
                            case 741164000:
                            case 4061373061:
                                itemjxysj.Zjf = zc.Sjsl;
                                break;

                            case 1569079028:
                            case 169457025:
                            case 1700789639:
                            case 1301118141:
                                itemjxysj.Jcxlf = zc.Sjsl;
                                break;

                            case 2952675435:
                            case 3300987120:
                            case 2197538695:
                            case 3134610517:
                                itemjxysj.Acfzxlf = zc.Sjsl;
                                break;

                            case 4037024294:
                            case 2807016541:
                            case 1295016856:
                            case 538132100:
                                itemjxysj.Jxg = zc.Sjsl;
                                break;

                            case 2916450182:
                            case 3526262339:
                                itemjxysj.Trq = zc.Sjsl;
                                break;

                            case 1905113381:
                            case 172810330:
                                itemjxysj.Mq = zc.Sjsl;
                                break;

                            case 583518195:
                            case 3679454344:
                                itemjxysj.Zy = zc.Sjsl;
                                break;

                            case 1562202819:
                            case 3465411128:
                                itemjxysj.Qy = zc.Sjsl;
                                break;

                            case 1967654766:
                            case 3805246491:
                                itemjxysj.Cy = zc.Sjsl;
                                break;

                            case 3783819635:
                            case 2112116232:
                                itemjxysj.Mei = zc.Sjsl;
                                break;

                            case 813871568:
                            case 3136774245:
                                itemjxysj.Dian = zc.Sjsl;
                                break;

                            case 831577699:
                            case 1166387032:
                                itemjxysj.Shui = zc.Sjsl;
                                break;

                            case 3035353433:
                            case 1840340214:
                                itemjxysj.Muchai = zc.Sjsl;
                                break;
                        }

                    }
                    // The record is added and returned only when the row has children. Otherwise
                    // nothing is added and null is returned.
                    dwgc.dwgc_data.gGchz.gDicJxysj.Add(itemjxysj);
                    return itemjxysj;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RcjRecord CalculateRcjFromJxysj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Jxysj calJxysj)
        {
            // The vehicle tax is looked up by the CCS setting's name, then by Markup and machine
            // code. With FB24JXF true only QuotaTax is used; otherwise QuotaTax and QuotaRoadTax
            // are added. When either lookup fails the tax is zero.
            var sttCcs = dwgc.GetValue("FBFXTZFY", "CCS"); //计算与假设条件表-车船税 选择时提取
            bool blCcsIs32Version = dwgc.GetValue("FBFXTZFY", "FB24JXF").StringToBool();
            calJxysj.YlfCcs = decimal.Zero;
            var CcsYlf = GlobalZaoJia.gSet.DeData.CcsList.FirstOrDefault(h => h.Mc == sttCcs);
            if (CcsYlf != null)
            {
                var curCcs = GlobalZaoJia.gSet.DeData.CcsinfoList.FirstOrDefault(h => h.Markup == CcsYlf.Markup && h.jxbh == calJxysj.Bh);
                if (curCcs != null)
                {
                    if (blCcsIs32Version)
                        calJxysj.YlfCcs = curCcs.QuotaTax.StringToDecimal();
                    else
                        calJxysj.YlfCcs = curCcs.QuotaTax.StringToDecimal() + curCcs.QuotaRoadTax.StringToDecimal();
                }
                else
                    calJxysj.YlfCcs = decimal.Zero;
            }
            else
                calJxysj.YlfCcs = decimal.Zero;

            // A non-null result from CalJxysj is flagged IsJs and passed to UpdateRcjXxj. The
            // result is returned even when it is null.
            var itemjx = xmpro.cal.CalJxysj(dwgc, calJxysj);

            if (itemjx != null)
            {
                itemjx.IsJs = true;
                GcDataArrange.UpdateRcjXxj(xmpro, dwgc, itemjx, 0);
            }
            return itemjx;
        }
        #endregion

        #region 替换字符后的数据清洗，目前只支持一种替换模式，替换为空
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ReplaceLowOrderASCIICharacters(String tmp)
        {
            // Removes tabs, carriage returns and NUL characters; line feeds and other control
            // characters stay.
            var pattern = @"[\t\r\x00]";
            return Regex.Replace(tmp, pattern, "");
        }
        #endregion

        #region 根据工程量单位进行换算
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal GetGCLFormat(decimal decgcl, string strcgdw, bool bolTs = true)
        {
            // The default is 6 decimal places. A unit found in lstDwWs after lower-casing uses its
            // ws, and ws 0 means whole numbers through RoundGclToInteger, which may prompt the
            // user. An unlisted "个" also goes to whole numbers. For example, ws 2 turns 3.14159
            // into 3.14.
            decimal dec6 = decgcl.Round(6);

            strcgdw = strcgdw.ToLower();
            var dwws = GlobalZaoJia.gSet.UserDef.lstDwWs.FirstOrDefault(h => h.Name == strcgdw);
            if (dwws != null)
            {
                if (dwws.ws == 0)
                {
                    dec6 = RoundGclToInteger(decgcl, strcgdw, bolTs);
                }
                else
                {
                    dec6 = decgcl.Round(dwws.ws);
                }
                return dec6;
            }
            else
            {
                if (strcgdw == "个")
                {
                    dec6 = RoundGclToInteger(decgcl, strcgdw, bolTs);
                }
            }
            return dec6;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSameCgdw(string strDw1, string strDw2)
        {
            // Units match without regard to case, or when a conversion entry with Xs 1 links them
            // in either direction.
            strDw1 = strDw1.ToLower();
            strDw2 = strDw2.ToLower();
            if (strDw1 == strDw2)
            {
                return true;
            }
            List<UserDef_DwZhList> listDwzh = GlobalZaoJia.gSet.UserDef.lstDwZh.Where(h => (h.Dw1 == strDw1 || h.Dw2 == strDw1) && h.Xs == 1).ToList();
            if (listDwzh.Any(h => h.Dw1 == strDw2 || h.Dw2 == strDw2))
            {
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetUnitConversionFactor(string strDw1, string strDw2)
        {
            strDw1 = strDw1.ToLower();
            strDw2 = strDw2.ToLower();
            if (strDw1 == strDw2)
            {
                return 1;
            }
            // An entry with Xs 1 linking both units returns 1. Otherwise a directed entry gives
            // its Xs when it is listed as Dw1 to Dw2, and 0 is returned when no entry links the
            // units.
            List<UserDef_DwZhList> listDwzh = GlobalZaoJia.gSet.UserDef.lstDwZh.Where(h => (h.Dw1 == strDw1 || h.Dw2 == strDw1) && h.Xs == 1).ToList();
            if (listDwzh.Any(h => h.Dw1 == strDw2 || h.Dw2 == strDw2))
            {
                return listDwzh[0].Xs;
            }
            var dwzh = GlobalZaoJia.gSet.UserDef.lstDwZh.FirstOrDefault(h => (h.Dw1 == strDw1 && h.Dw2 == strDw2) || (h.Dw1 == strDw2 && h.Dw2 == strDw1 && h.Xs != 0));
            if (dwzh != null)
            {
                if (dwzh.Dw1 == strDw1)
                {
                    return dwzh.Xs;
                }
                if (dwzh.Dw1 == strDw2)
                {
                    return 1 / dwzh.Xs;
                }
            }
            return 0;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal RoundGclToInteger(decimal decgcl, string strdw, bool bolTs = true)
        {
            decimal d = decgcl.Round(6);
            // Whole numbers are returned without a prompt. When bolTs is false the answer is taken
            // as Yes.
            if (decgcl == System.Math.Floor(decgcl))
            {
                d = decgcl.Round(0);
            }
            else
            {
                var dialogResult = MessageBoxResult.Yes;
                if (bolTs)
                {
                    dialogResult = MessageBox.Show("工程量不是个，是否需要转换为" + strdw + "整数？", "系统提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                }
                switch (dialogResult)
                {
                    case MessageBoxResult.Yes:
                        if (strdw == "个")
                        {
                            // For "个" a fraction always rounds up, so 2.3 becomes 3. Other units
                            // use Round(0). Answering No, or closing the dialog, keeps 6 decimal
                            // places.
                            if (decgcl > System.Math.Floor(decgcl))
                            {
                                d = System.Math.Floor(decgcl) + 1;
                            }
                            else
                            {
                                d = System.Math.Floor(decgcl);
                            }
                        }
                        else
                        {
                            d = decgcl.Round(0);
                        }
                        break;
                    case MessageBoxResult.No:
                        d = decgcl.Round(6);
                        break;
                    default:
                        break;
                }
            }
            return d;
        }
        #endregion

        #region 根据不同的单位返回相应的暂估价
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static decimal ConvertPriceToUnit(string strZdjDw, string strGcclDw, decimal decZdj)
        {
            // Units are compared without regard to case. An entry from the price unit to the
            // quantity unit divides the price by Xs, and a reverse entry multiplies it. For
            // example, Xs 1000 turns 5000 into 5. With no entry, or Xs zero, the price is returned
            // unchanged.
            strZdjDw = strZdjDw.ToLower();
            strGcclDw = strGcclDw.ToLower();
            if (strZdjDw == strGcclDw)
            {
                return decZdj;
            }
            else
            {
                var zhxs = GlobalZaoJia.gSet.UserDef.lstDwZh.FirstOrDefault(h => h.Dw1 == strZdjDw && h.Dw2 == strGcclDw);
                if (zhxs != null && zhxs.Xs != 0)
                {
                    return decZdj / zhxs.Xs;
                }

                var zhxs2 = GlobalZaoJia.gSet.UserDef.lstDwZh.FirstOrDefault(h => h.Dw2 == strZdjDw && h.Dw1 == strGcclDw);
                if (zhxs2 != null && zhxs2.Xs != 0)
                {
                    return decZdj * zhxs2.Xs;
                }
                return decZdj;
            }
        }
        #endregion

        #region 成都需求计价行完整性评审 判断费用是否为可以复制费用项
        /// <summary>
        /// 判断费用是否为可以复制费用项
        /// </summary>
        /// <param name="Dwgc"></param>
        /// <param name="Dwgc2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuplicateProject(this ZaoJia_Property Dwgc, ZaoJia_Property Dwgc2)
        {
            // Null on either side gives false, and an Equals match gives true. Otherwise the
            // pricing lists must have the same count, and every row in Dwgc2 with a positive Qfid
            // must have a row in Dwgc with the same Qfid and Mc.
            if (Dwgc == null) return false;
            if (Dwgc2 == null) return false;

            if (Dwgc.Equals(Dwgc2)) return true;

            if (Dwgc2.dwgc_data.gJjcx.gJjcxList.Count != Dwgc.dwgc_data.gJjcx.gJjcxList.Count) return false;
            if (Dwgc2.dwgc_data.gJjcx.gJjcxList.Any(h => h.Qfid > 0 && !Dwgc.dwgc_data.gJjcx.gJjcxList.Any(h1 => h1.Qfid == h.Qfid && h1.Mc == h.Mc))) return false;

            return true;
        }

        /// <summary>
        /// 返回单位工程计价行的复制标识串
        /// </summary>
        /// <param name="Dwgc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDwgcCopyStr(ZaoJia_Property Dwgc)
        {
            // Joins positive-Qfid rows as "Qfid@Mc", sorted by Qfid and separated by ';', for
            // example "1@a;3@b".
            return string.Join(";", Dwgc.dwgc_data.gJjcx.gJjcxList.Where(h => h.Qfid > 0).OrderBy(h => h.Qfid).Select(h => h.Qfid + "@" + h.Mc));
        }
        #endregion

        #region 获取软件编号
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftNum2020(string strfileExt, string strZzj)
        {
            var SoftNum = string.Empty;
            // Only the three listed extensions pick the fixed GUID string. Any other extension
            // passes an empty string on to EncryptStr.
            switch (strfileExt.Trim().ToLower())
            {
                case ".fjggz-gtj6":
                case ".fjggz-gtj":
                case ".zbbg":
                    SoftNum = "D02B33F5-C8D0-4BC9-AAF6-F3C3D9260AAE";
                    break;
            }

            SoftNum = EncryptStr(SoftNum, strZzj.StringToDouble());
            // An empty result warns the user but is still returned, so callers must check for it.
            if (string.IsNullOrEmpty(SoftNum))
            {
                var strTemp = @"该文件记录的软件编号无法识别！
请检查该文件的原始加密狗或加密卡编号";
                MessageBox.Show(strTemp, "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return SoftNum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string EncryptStr(string strGUID, double sZzjBh)
        {
            // Passes the GUID string and the numeric form of strZzj straight to
            // DllAPIHelp.EncryptStr.
            return DllAPIHelp.EncryptStr(strGUID, sZzjBh);
        }

        #endregion

        /// <summary>The code a template item names a linked row by: the row's Hang (see ucFenBuFxViewModel.LinkedTemplateRecalc, whose
        /// source entries point at the linked row through Ysfxid == Hang).</summary>
        public static string GetDwgcRowRelevanceID(CostItem3 zhys) => zhys.Hang;

        /// <summary>The OEM code of this build, matched against the templates' OemCode: none, the standard build.</summary>
        public static string GetOEMVersion() => "";

    }
}
