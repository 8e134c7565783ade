/*
 * Computes the combined quantity of a sub-item under a uniform adjustment by evaluating the
 * formulas of its cost items. CalculateTotal works on a deep copy of the project's cost items for
 * the sub-item's Qfid. CalculateNestedTotal works directly on a list supplied by the caller and so
 * changes that list's items. Both pick the items named in a, gather the items linked to the type
 * item through CollectJjcxTree, and inline referenced items with the recursive ExpandFormula. They
 * then turn each formula into arithmetic by substituting 1, bfslDll - 1 or 0 for its codes,
 * evaluate it with DataTable.Compute, and multiply the sum by the quantity.
 */
using System;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Text.RegularExpressions;
using System.Data;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel:ModelBase
    {
        /// <summary>
        /// 获取分部分项子目综合后的数值
        /// </summary>
        /// <param name="propertyTemp">工程属性</param>
        /// <param name="a">所有统一调整子目和子目所含子目编码数组</param>
        /// <param name="zhystemp">子目主要工作信息</param>
        /// <param name="type">Z编码不等于000001的  比如 Z00011</param>
        /// <param name="d">L1+J1+Z00010</param>
        /// <param name="gclDll">工程量</param>
        /// <param name="bfslDll">部分数量 (工程总量或者部分工程量)</param>
        private decimal CalculateTotal(ZaoJia_Property propertyTemp, string[] a, CostItem3 zhystemp, string type, string d, decimal gclDll, decimal bfslDll)
        {
            decimal result = 0;
            // The deep copy lets the Sjgs rewriting below leave the project's data unchanged; only
            // items with the same Qfid as zhystemp are considered.
            List<CostItem2> listgjjcxTemp = EntityHelper.DeepCopyObjectWithSerializable<List<CostItem2>>(propertyTemp.dwgc_data.gJjcx.gJjcx.Where(s => s.Qfid == zhystemp.Qfid).ToList());
            // Compares everything after the first character of type with "00010"; an empty
            // type throws here. The added item has an empty formula and
            // rate 100, so the tree lookup below can find it.
            if (type.Substring(1, type.Length - 1) == "00010")
            {
                listgjjcxTemp.Add(new CostItem2() { FyBh = type, FyMc = type + "厂区外综合管道修正系数", Sjgs = "", Fl = 100 });
            }

            List<CostItem2> listGjjcx = new List<CostItem2>();
            List<CostItem2> listTemp = new List<CostItem2>();
            List<CostItem2> listTempAll = new List<CostItem2>();

            foreach (var t in a)
            {
                // The lookup ignores case; codes in a with no matching item are skipped, and a
                // code repeated in a adds the same object twice.
                CostItem2 zjgjjcx = listgjjcxTemp.FirstOrDefault(s => s.FyBh.ToUpper() == t.ToUpper());
                if (zjgjjcx != null)
                {
                    listTemp.Add(zjgjjcx);
                }
            }

            listGjjcx.Clear();
            // CollectJjcxTree fills listGjjcx from listgjjcxTemp, starting at the item whose code
            // equals type; if none matches, null is passed.
            CollectJjcxTree(listgjjcxTemp.FirstOrDefault(s => s.FyBh.ToUpper() == type.ToUpper()), listGjjcx, listgjjcxTemp);

            // Keeps the first entry per code, sorts by Paixu and drops the type item itself,
            // leaving the items ExpandFormula may inline.
            List<CostItem2> listTempNew = listGjjcx.GroupBy(s => s.FyBh).Select(s => s.First()).OrderBy(s => s.Paixu).ToList();
            listTempNew.RemoveAll(s => s.FyBh.ToUpper() == type.ToUpper());

            List<string> zlys = new List<string>();
            zlys.Clear();
            listTempAll.Clear();

            foreach (CostItem2 item in listTemp)
            {
                ExpandFormula(item, listTempNew);
                // Every L becomes L1 and every J becomes L2; the order matters, because replacing
                // J first would give L2 and then L12.
                item.Sjgs = item.Sjgs.Replace("L", "L1").Replace("J", "L2");
                if (item.Sjgs == "")
                {
                    // With no formula the value is 1 divided by the rate as a fraction; Fl 100
                    // gives a divisor of 1, Fl 50 a divisor of 0.5.
                    item.Sjgs = "1/" + (item.Fl / 100M).Round(7);
                }
                else
                {
                    // Otherwise the expanded formula is prefixed with L1 and divided by the same
                    // rate fraction.
                    item.Sjgs = "L1" + item.Sjgs + "/" + (item.Fl / 100M).Round(7);
                }
                // Strips the L<digits>-<code> groups and the L1/L2 markers, then splits on '+' to
                // get the distinct codes left in the formula.
                IEnumerable<string> s1 = Regex.Replace(item.Sjgs, "L[0-9]+-[A-Za-z0-9]*", "").Replace("L1", "").Replace("L2", "").Split('+').Distinct();

                foreach (var item1 in s1)
                {
                    if (item1 == "Z00010")
                    {
                        // For Z00010 the code and the character after it are taken; if that
                        // character is '/', only the bare code is kept, otherwise the
                        // seven-character string is kept so the replacement below covers both.
                        var s = item.Sjgs.Substring(item.Sjgs.IndexOf("Z00010"), item1.Length + 1);

                        if (s.LastIndexOf("/") == item1.Length)
                        {
                            zlys.Add(item1);
                        }
                        else
                        {
                            zlys.Add(item.Sjgs.Substring(item.Sjgs.IndexOf("Z00010"), item1.Length + 1));
                        }
                    }
                    else
                    {
                        zlys.Add(item1);
                    }
                }

                listTempAll.Add(item);
            }

            foreach (CostItem2 item in listTempAll)
            {
                // Compares case-sensitively here, unlike the lookups above.
                if (item.FyBh != type)
                {
                    foreach (var item2 in zlys)
                    {
                        // Each collected code is replaced as a plain substring: the type code
                        // becomes 1, the code equal to d becomes bfslDll - 1, and any other code
                        // becomes 0; for example, bfslDll 3 puts 2 in place of d.
                        if (item2.ToUpper() == type)
                        {
                            item.Sjgs = item.Sjgs.Replace(item2, "1");
                        }
                        else if (item2.ToUpper() == d)
                        {
                            item.Sjgs = item.Sjgs.Replace(item2, (bfslDll - 1).ToString());
                        }
                        else
                        {
                            item.Sjgs = item.Sjgs.Replace(item2, "0");
                        }
                    }
                }
                else
                {
                    // The type item itself takes the part quantity directly instead of its
                    // formula.
                    item.Sjgs = bfslDll.ToString();
                }
                DataTable dt = new DataTable();
                // DataTable.Compute evaluates the string as an expression; text it can't parse
                // throws, and the result is stored back as text for the sum below.
                item.Sjgs = dt.Compute(item.Sjgs, "").ToString();
            }

            // Example: gclDll 10, Yssl 2 and evaluated items 1 and 0.5 give 10 × 2 × 1.5 = 30.
            decimal total = gclDll * zhystemp.Yssl;
            result += total * listTempAll.Select(s => Convert.ToDecimal(s.Sjgs)).Sum();

            return result;
        }

        /// <summary>
        /// 获取分部分项子目综合后的数值
        /// </summary>
        /// <param name="listgjjcxTemp">费用项目</param>
        /// <param name="a">所有统一调整子目和子目所含子目编码数组</param>
        /// <param name="type">Z编码不等于000001的  比如 Z00011</param>
        /// <param name="d">L1+J1+Z00010</param>
        /// <param name="gclDll">工程量</param>
        /// <param name="bfslDll">部分数量 (工程总量或者部分工程量)</param>
        private decimal CalculateNestedTotal(List<CostItem2> listgjjcxTemp, string[] a, string type, string d, decimal gclDll, decimal bfslDll)
        {
            decimal result = 0;
            // The synthetic item goes into the caller's list itself, so a repeated call with the
            // same list adds it again.
            if (type.Substring(1, type.Length - 1) == "00010")
            {
                listgjjcxTemp.Add(new CostItem2() { FyBh = type, FyMc = type + "厂区外综合管道修正系数", Sjgs = "", Fl = 100 });
            }

            List<CostItem2> listGjjcx = new List<CostItem2>();
            List<CostItem2> listTemp = new List<CostItem2>();
            List<CostItem2> listTempAll = new List<CostItem2>();

            foreach (var t in a)
            {
                CostItem2 zjgjjcx = listgjjcxTemp.FirstOrDefault(s => s.FyBh.ToUpper() == t.ToUpper());
                if (zjgjjcx != null)
                {
                    listTemp.Add(zjgjjcx);
                }
            }

            listGjjcx.Clear();
            CollectJjcxTree(listgjjcxTemp.FirstOrDefault(s => s.FyBh.ToUpper() == type.ToUpper()), listGjjcx, listgjjcxTemp);

            List<CostItem2> listTempNew = listGjjcx.GroupBy(s => s.FyBh).Select(s => s.First()).OrderBy(s => s.Paixu).ToList();
            listTempNew.RemoveAll(s => s.FyBh.ToUpper() == type.ToUpper());

            List<string> zlys = new List<string>();
            zlys.Clear();
            listTempAll.Clear();

            // Unlike in CalculateTotal, these items belong to the caller's list, so their Sjgs
            // stays rewritten after return.
            foreach (CostItem2 item in listTemp)
            {
                ExpandFormula(item, listTempNew);
                item.Sjgs = item.Sjgs.Replace("L", "L1").Replace("J", "L2");
                if (item.Sjgs == "")
                {
                    item.Sjgs = "1/" + (item.Fl / 100M).Round(7);
                }
                else
                {
                    item.Sjgs = "L1" + item.Sjgs + "/" + (item.Fl / 100M).Round(7);
                }
                IEnumerable<string> s1 = Regex.Replace(item.Sjgs, "L[0-9]+-[A-Za-z0-9]*", "").Replace("L1", "").Replace("L2", "").Split('+').Distinct();

                foreach (var item1 in s1)
                {
                    if (item1 == "Z00010")
                    {
                        var s = item.Sjgs.Substring(item.Sjgs.IndexOf("Z00010"), item1.Length + 1);

                        if (s.LastIndexOf("/") == item1.Length)
                        {
                            zlys.Add(item1);
                        }
                        else
                        {
                            zlys.Add(item.Sjgs.Substring(item.Sjgs.IndexOf("Z00010"), item1.Length + 1));
                        }
                    }
                    else
                    {
                        zlys.Add(item1);
                    }
                }

                listTempAll.Add(item);
            }

            foreach (CostItem2 item in listTempAll)
            {
                if (item.FyBh != type)
                {
                    foreach (var item2 in zlys)
                    {
                        if (item2.ToUpper() == type)
                        {
                            item.Sjgs = item.Sjgs.Replace(item2, "1");
                        }
                        else if (item2.ToUpper() == d)
                        {
                            item.Sjgs = item.Sjgs.Replace(item2, (bfslDll - 1).ToString());
                        }
                        else
                        {
                            item.Sjgs = item.Sjgs.Replace(item2, "0");
                        }
                    }
                }
                else
                {
                    item.Sjgs = bfslDll.ToString();
                }
                DataTable dt = new DataTable();
                item.Sjgs = dt.Compute(item.Sjgs, "").ToString();
            }

            // There is no Yssl factor here: gclDll 10 with evaluated items 1 and 0.5 gives 15.
            result += gclDll * listTempAll.Select(s => Convert.ToDecimal(s.Sjgs)).Sum();

            return result;
        }

        /// <summary>
        /// 将计算公式中引用的费用项目展开
        /// </summary>
        private void ExpandFormula(CostItem2 item, List<CostItem2> list)
        {
            if (item == null) return;
            // Children are the items in list whose code equals one of the '+'-separated terms
            // exactly.
            List<CostItem2> children = list.Where(s => item.Sjgs.Split('+').Contains(s.FyBh)).ToList();
            if (children.Count == 0) return;

            // parts is taken once, so each child rebuilds Sjgs from the original terms and only
            // the last matching child's expansion survives this pass; the recursive call handles
            // the rest.
            string[] parts = item.Sjgs.Split('+');
            foreach (CostItem2 child in children)
            {
                if (parts.Contains(child.FyBh))
                {
                    item.Sjgs = "";
                    foreach (string part in parts)
                    {
                        if (part == child.FyBh)
                        {
                            // The term becomes L, then the child's formula, a looked-up string and
                            // the child's rate fraction; Fl 50 gives 0.5.
                            item.Sjgs = item.Sjgs + part.Replace(child.FyBh, "L" + child.Sjgs + StringTable.StringLookup.GetString(105874) + (child.Fl / 100M).Round(7)) + "+";
                        }
                        else
                        {
                            item.Sjgs = item.Sjgs + part + "+";
                        }
                    }
                }
                // Each term was appended with a trailing '+', so the final one is removed.
                if (item.Sjgs.LastIndexOf("+") == item.Sjgs.Length - 1)
                {
                    item.Sjgs = item.Sjgs.Substring(0, item.Sjgs.Length - 1);
                }
            }
            // Recurses until no term matches a code in list, so terms brought in by a child's own
            // formula are expanded as well.
            ExpandFormula(item, list);
        }
    }
}
