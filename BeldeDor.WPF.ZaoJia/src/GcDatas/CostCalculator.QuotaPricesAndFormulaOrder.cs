/*
 * Computes quota prices for a cost breakdown, then numbers formula items so each comes after the
 * items its formula references. JisuanJxOrPbDej rewrites Dej on the items in place, summing prices
 * up from lines that name a line in their Jsjc or point to it through ParentYsid or ParentYsidJx.
 * It can also return a labour-plus-material total with a percentage surcharge. FenXiSJXH prepares
 * each item's Jsjc, gives leaf items a synthetic child and hands the IsFbFx == 1 items to
 * FenXiSJXH_Two. That method numbers them in Jsxh, where 10000 means not yet numbered, through
 * TryAssignSequence, which walks references depth-first using ParseFormulaTokens.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 计算机械或人材机的定额价
        /// </summary>
        public decimal JisuanJxOrPbDej(List<CostItem> dezclist, int intlx, decimal decqtfl = 0)
        {
            // Lines of RcjLb 4 or 6 first take the summed Dej of every line whose Jsjc names them
            // as "[Ysid]"; a line that no other line references keeps its old Dej. Every item
            // needs a non-null Jsjc. This runs first so the RcjLb 6 values are current when the
            // machinery sub-group totals below add them.
            List<CostItem> listDezctemp = dezclist.Where(a => a.RcjLb == 4 || a.RcjLb == 6).ToList();
            foreach (CostItem dezc in listDezctemp)
            {
                List<CostItem> ltemp = dezclist.Where(p => p.Jsjc.IndexOf(("[" + dezc.Ysid + "]")) >= 0).ToList();
                if (ltemp.Any())
                {
                    dezc.Dej = ltemp.Sum(a => a.Dej);
                }
            }

            //先修改人工、材料单价
            List<CostItem> listRollYinSu = dezclist.Where(p => p.RcjLb == 1 || p.RcjLb == 2).ToList();
            foreach (CostItem dezc in listRollYinSu)
            {
                // Dynamic lines and all labour lines sum their children by ParentYsid; the other
                // material lines sum the lines that reference them in Jsjc, so a material with no
                // referencing line gets 0.
                if (dezc.SpecLB == 13 || dezc.SpecLB == 24 || dezc.RcjLb == 1)//动态人工，动态材料
                {
                    dezc.Dej = dezclist.Where(p => p.ParentYsid == dezc.Ysid).Sum(p => p.Dej);
                }
                else if (dezc.RcjLb == 2)
                {
                    dezc.Dej = dezclist.Where(p => p.Jsjc.Contains(("[" + dezc.Ysid + "]"))).Sum(p => p.Dej);
                }
                else if (dezc.RcjLb == 3)
                {
                    dezc.Dej = dezclist.Where(p => p.ParentYsidJx == dezc.Ysid).Sum(p => p.Dej);
                }
            }

            //修改机械的小类价格
            List<CostItem> jinixiaoleiItems = dezclist.Where(a => a.RcjLb == 3 && a.SpecLB == 26).ToList();
            // Each sub-group header (RcjLb 3, SpecLB 26) is priced from its sub-lines (SpecLB 27).
            // Those lines are filtered to RcjLb 3, so only the machinery branch applies to them,
            // and it sums the children of the line itself.
            foreach (CostItem dezcft in jinixiaoleiItems)
            {
                //更新定额里面每行的取费(机械小类)
                List<CostItem> l2temp = dezclist.Where(p => p.RcjLb == 3 && p.SpecLB == 27 && p.ParentYsidJx == dezcft.Ysid).ToList();
                foreach (CostItem dezc in l2temp)
                {
                    if (dezc.SpecLB == 13 || dezc.SpecLB == 24 || dezc.RcjLb == 1)//动态人工，动态材料
                    {
                        dezc.Dej = dezclist.Where(p => p.ParentYsid == dezcft.Ysid).Sum(p => p.Dej);
                    }
                    else if (dezc.RcjLb == 2)//材料
                    {
                        dezc.Dej = dezclist.Where(p => p.Jsjc.Contains(("[" + dezcft.Ysid + "]"))).Sum(p => p.Dej);
                    }
                    else if (dezc.RcjLb == 3)//机械
                    {
                        dezc.Dej = dezclist.Where(p => p.ParentYsidJx == dezc.Ysid).Sum(p => p.Dej);
                    }
                }
                // The header total is its RcjLb 3 sub-lines, just repriced above, plus its RcjLb 6
                // children, priced in the first loop.
                dezcft.Dej = dezclist.Where(p => p.ParentYsidJx == dezcft.Ysid && p.RcjLb == 3).Sum(p => p.Dej);
                dezcft.Dej += dezclist.Where(p => p.ParentYsidJx == dezcft.Ysid && p.RcjLb == 6).Sum(p => p.Dej);
            }
            //人工或者人材机合计
            if (intlx == 1) return 0;
            else
            {
                decimal dec = 0;
                // With intlx 1 the call only updates prices in place and returns 0. Otherwise, for
                // example, labour lines of 60 and material lines of 40 with decqtfl 5 give 100
                // plus a surcharge of 5.00, returning 105.
                dec = dezclist.Where(p => p.RcjLb == 1 || p.RcjLb == 5).Sum(p => p.Dej);
                dec += dezclist.Where(p => p.RcjLb == 2 || p.RcjLb == 5).Sum(p => p.Dej);
                dec += (dec * decqtfl / 100).Round(2);
                return dec;
            }
        }

        /// <summary>
        /// 根据公式计算
        /// </summary>
        public bool FenXiSJXH(ObservableCollection<CostItem3> ListZhys, List<CostItem3> ListZhysHasParentCode)
        {
            List<CostItem3> ListJsgs = null;
            // Only IsFbFx == 0 items, in Xssx order, get their leaves prepared; ListZhysTemp
            // records each leaf Ysid already given a synthetic child, so a Ysid met twice is
            // handled once.
            List<CostItem3> fbJsgsList = ListZhys.Where(a => a.IsFbFx == 0).OrderBy(a => a.Xssx).ToList();
            List<CostItem3> ListZhysTemp = new List<CostItem3>();

            fbJsgsList.ForEach(a =>
            {
                if (a.Children.Any())
                {
                    InitAllChild(a.Children, ListZhysTemp);
                }
                else
                {
                    CostItem3 item = ListZhysTemp.FirstOrDefault(p => p.ParentYsid == a.Ysid);
                    if (item == null)
                    {
                        // The synthetic child shares the leaf's Ysid and carries that id as its
                        // Jsjc.
                        CostItem3 z = new CostItem3() { Ysid = a.Ysid, Jsjc = a.Ysid.ToString() };
                        a.Children.Add(z);
                        ListZhysTemp.Add(new CostItem3() { ParentYsid = a.Ysid });
                    }
                }
            });

            List<CostItem3> fbJsgsList3=ListZhysTemp.Distinct().ToList();

            // Items with Ffid above 0 start with an empty Jsjc; the rest start from their Jsgs
            // formula text.
            foreach (CostItem3 fbjsgs in ListZhys.Where(a=>a.Ffid>0).ToList())
            {
                fbjsgs.Jsjc = "";
            }
            foreach (CostItem3 fbjsgs in ListZhys.Where(a => a.Ffid <1).ToList())
            {
                fbjsgs.Jsjc = fbjsgs.Jsgs;
            }
            foreach (CostItem3 fbjsgs in fbJsgsList3)
            {
                AppendChildCodes(fbjsgs, fbjsgs);
            }
            // The items to number are the IsFbFx == 1 ones not found in ListZhysHasParentCode by
            // Except's default equality; ListCode gathers the Xssxs codes of the IsFbFx == 0 items
            // so ParseFormulaTokens can recognise them.
            ListJsgs = ListZhys.Where(a => a.IsFbFx == 1).ToList();
            ListJsgs = ListJsgs.Except(ListZhysHasParentCode).ToList();
            List<string> ListCode = ListZhys.Where(a => a.IsFbFx == 0).Select(a => a.Xssxs).ToList();

            return FenXiSJXH_Two(ListJsgs, ListCode);
        }

        /// <summary>
        /// The same treatment as FenXiSJXH gives its top items, one level down and on:
        /// every leaf below gets one synthetic child carrying its own Ysid, once per Ysid.
        /// </summary>
        private void InitAllChild(IEnumerable<CostItem3> children, List<CostItem3> ListZhysTemp)
        {
            foreach (CostItem3 a in children)
            {
                if (a.Children.Any())
                {
                    InitAllChild(a.Children, ListZhysTemp);
                }
                else if (ListZhysTemp.FirstOrDefault(p => p.ParentYsid == a.Ysid) == null)
                {
                    a.Children.Add(new CostItem3() { Ysid = a.Ysid, Jsjc = a.Ysid.ToString() });
                    ListZhysTemp.Add(new CostItem3() { ParentYsid = a.Ysid });
                }
            }
        }

        public bool FenXiSJXH_Two(List<CostItem3> fbJsgsList, List<string> ListCode)
        {
            foreach (CostItem3 item in fbJsgsList)
            {
                // 10000 marks an item as not yet numbered; TryAssignSequence treats any other
                // value as done.
                item.Jsxh = 10000;
            }
            int sum = 1;
            foreach (CostItem3 item in fbJsgsList)
            {
                String xh = "[" + item.Ysid + "]";
                // Each true return uses up one number, so the loop runs until the item itself is
                // numbered and the next call returns false. The path xh starts with the item's own
                // reference. An item left at 10000 was blocked by a reference cycle, and the pass
                // reports false while earlier items keep their Jsxh.
                while (TryAssignSequence(fbJsgsList, ListCode, item, sum, xh))
                    sum++;
                if (item.Jsxh == 10000)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 解析计算式
        /// </summary>
        /// <param name="zhysChildern">递归的当前节点</param>
        private void AppendChildCodes(CostItem3 zhys, CostItem3 zhysChildern)
        {
            if (zhys.Children.Any())
            {
                // The root itself is skipped, and so is any descendant whose Jsjc holds '{',
                // though the walk still descends into its children. A descendant is referenced
                // when it has its own Jsgs or is a direct child of the root, so children with Ysid
                // 7 and 8 under a root with empty Jsjc give "[7]+[8]".
                if (!zhysChildern.Equals(zhys) && !zhysChildern.Jsjc.Contains("{"))
                {
                    if (!string.IsNullOrEmpty(zhysChildern.Jsgs) || zhys.Children.Contains(zhysChildern))
                    {
                        if (string.IsNullOrEmpty(zhys.Jsjc))
                        {
                            zhys.Jsjc += String.Format("[{0}]", zhysChildern.Ysid);

                        }
                        else
                        {
                            zhys.Jsjc += String.Format("+[{0}]", zhysChildern.Ysid);
                        }
                    }
                    if (zhysChildern.Children.Count == 0)
                        return;
                }
                foreach (CostItem3 childern in zhysChildern.Children)
                {
                    AppendChildCodes(zhys, childern);
                }
            }
        }

        private bool TryAssignSequence(List<CostItem3> fbJsgsList, List<string> ListCode, CostItem3 item, int xhsum, string xhs)
        {
            // An already numbered item returns false, which ends the caller's while loop. If a
            // formula token already appears on the path xhs, the formula leads back to an item
            // still being resolved, so the call returns false and leaves the item unnumbered.
            if (item.Jsxh == 10000)
            {
                foreach (string ys in ParseFormulaTokens(item.Jsjc, ListCode))
                {
                    if (xhs.IndexOf("[" + ys + "]") >= 0)
                        return false;
                }
                // Dependencies are the listed items whose "[Ysid]" appears in this item's Jsjc.
                // The first dependency that takes a number ends the call with true, one that stays
                // unnumbered aborts with false, and one numbered above xhsum is moved down to
                // xhsum.
                List<CostItem3> tempListjs = fbJsgsList.Where(p => item.Jsjc.IndexOf("[" + p.Ysid + "]") >= 0).ToList();
                foreach (CostItem3 tempItem in tempListjs)
                {
                    if (TryAssignSequence(fbJsgsList, ListCode, tempItem, xhsum, xhs + "+[" + tempItem.Ysid.ToString() + "]"))
                    {
                        return true;
                    }
                    else
                    {
                        if (tempItem.Jsxh == 10000)
                            return false;
                        else if (tempItem.Jsxh > xhsum)
                        {
                            tempItem.Jsxh = xhsum;
                            return true;
                        }
                    }
                }
                // Reached only when every dependency is numbered at or below xhsum. Example: item
                // 1 with Jsjc "[2]" and item 2 with no references; at sum 1 the recursion numbers
                // item 2 as 1, at sum 2 item 1 takes 2, and the third call returns false.
                item.Jsxh = xhsum;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 解析计算式，获取公式中的所有定额混编ysid
        /// </summary>
        /// <param name="formula">计算式</param>
        private List<string> ParseFormulaTokens(string formula, List<string> ListCode)
        {
            List<string> list = new List<string>();
            // Pieces split at operators are kept only when they equal a code in ListCode.
            list = formula.Split('+', '-', '*', '/', '(', ')', '^').Where(v => ListCode.Contains(v)).ToList();
            List<string> uList = new List<string>();
            int sTmpIndex = 0;
            int eTmpIndex = 0;
            sTmpIndex = formula.IndexOf('[');
            eTmpIndex = formula.IndexOf(']');
            // Each pass takes the text between the first '[' and the first ']', then drops
            // everything up to that ']'; the scan stops when either bracket is missing or ']'
            // comes first. For "[3]*1.1+[5]" it yields "3" and "5", added after any ListCode
            // pieces, with duplicates kept.
            for (; sTmpIndex >= 0 && eTmpIndex > 0 && eTmpIndex > sTmpIndex; sTmpIndex = formula.IndexOf('['), eTmpIndex = formula.IndexOf(']'))
            {
                string ys = formula.Substring(sTmpIndex + 1, eTmpIndex - sTmpIndex - 1);
                uList.Add(ys);
                formula = formula.Substring(eTmpIndex + 1, formula.Length - eTmpIndex - 1);
            }
            list.AddRange(uList);
            return list;
        }
    }
}
