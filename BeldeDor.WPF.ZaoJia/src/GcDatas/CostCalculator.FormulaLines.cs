/*
 * Recalculates the formula list of a project's cost table in staged passes. Tax and sundry-work
 * lines that have a sequence number are gathered, along with rate items for any formula operands
 * that are not direct-cost, direct-engineering or management codes. Lines that sit under such a
 * cost row without using its code are set aside; the rest are ordered by FenXiSJXH and priced by
 * CalculateItemPrices. The set-aside lines then get a rewritten calculation basis and are
 * reordered by FenXiSJXH_Two and priced. Parent subtotals are then rebuilt, the other lines are
 * priced again, and the total cost is published.
 */
using BeldeDor.WPF.ZaoJia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        #region 计算『计算公式清单』中相应内容
        /// <summary>
        /// The passes read and overwrite Jsxh, Jsjc and Zhhj on the table rows, so their order
        /// matters: the third pass clears every Jsxh and Jsjc set before it.
        /// </summary>
        public string CalculateFormulas(ZaoJia_Property dwgc)
        {
            // Stays empty on every path that reaches the end, even when no total-cost row exists;
            // only a failed ordering returns something else.
            string returnValue = string.Empty;
            #region 获得1-14章下所有经济构成明细符合条件内容相应数据
            //所有序号不为空，且经济构成等于一般税金或零星工作费的数据进行计算
            List<CostItem3> ListZhysTemp = dwgc.dwgc_data.gZhys.gDicFbfx.Where(c => !string.IsNullOrWhiteSpace(c.Xh) && (c.Jjgc == "一般税金" || c.Jjgc == "零星工作费")).ToList();

            // A separate list, so the rate items and reordering below leave ListZhysTemp
            // untouched; later passes reuse it as the set of original lines.
            List<CostItem3> listZhys = ListZhysTemp.ToList();

            //获取表内1-13章下所有直接费、直接工程费、管理费数据，不包含一般税金和零星费数据
            var ListCode = dwgc.dwgc_data.gZhys.gDicFbfx.Where(c => c.Jjgc == "直接费" || c.Jjgc == "直接工程费" || c.Jjgc == "管理费").ToList();

            #region 获取表内1-13章中所有组成体系中使用到的费率数据 ，并且排除掉在代号数据中存在的费率数据

            // Each formula operand that is not the Code of a direct-cost, direct-engineering or
            // management row becomes a new rate item whose Xh holds the operand, so the ordering
            // step can treat it as an input. Example: operands ZJF and R, where only ZJF is such a
            // code, add one item with Xh R.
            List<CostItem3> listZhysTemp = new List<CostItem3>();
            listZhys.ForEach(c =>
            {
                List<string> lis1 = ExtractOperands(c.Jsgs);
                // ExtractOperands may give null here, in which case the line adds nothing.
                if (lis1 != null)
                {
                    foreach (string st in lis1)
                    {
                        if (ListCode.Where(d => d.Code == st).FirstOrDefault() == null)
                        {
                            listZhysTemp.Add(new CostItem3() { Xh = st, Jjgc = "计算公式清单生成的组成体系中的费率数据" });
                        }
                    }
                }
            });
            listZhysTemp = listZhysTemp.Distinct().ToList();
            listZhys.AddRange(listZhysTemp);

            #endregion 
            #endregion

            #region 排除掉其他分项章节内最终计算的中包含的经济构成科目数据
            List<CostItem3> ListZhysFeiKongHaoCharged = new List<CostItem3>();
            // A line is set aside when some ancestor is a direct-cost, direct-engineering or
            // management row whose Code its own formula does not use. Example: an ancestor 直接费 row
            // with Code ZJF and a formula using only a rate R sets the line aside; a formula using
            // ZJF keeps it in the normal pass.
            for (int i = 0; i < listZhys.Count; i++)
            {
                CostItem3 zhy = listZhys[i];
                // Lines without a formula are never set aside.
                if (string.IsNullOrEmpty(zhy.Jsgs))
                    continue;
                var ListParent = GetAncestors(zhy);
                List<string> listCodeTemp = ExtractOperands(zhy.Jsgs);
                var listParents = ListParent.Where(c => (c.Jjgc == "直接费" || c.Jjgc == "直接工程费" || c.Jjgc == "管理费") && !listCodeTemp.Contains(c.Code)).ToList();
                if (listParents.Any())
                {
                    // The total is cleared because the first pricing pass excludes this line; it
                    // gets a value again only in the third pass.
                    zhy.Zhhj = 0;
                    ListZhysFeiKongHaoCharged.Add(zhy);
                }

            }

            // FenXiSJXH orders the whole table with the set-aside lines in view; on failure the
            // user is told and the method stops before any price is computed.
            if (!FenXiSJXH(dwgc.dwgc_data.gZhys.gDicFbfx, ListZhysFeiKongHaoCharged))
            {
                MessageBox.Show(Filters.FenXi_Tip2, Filters.Tip, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return Filters.FenXi_Tip2;
            }


            // Sorting by Jsxh relies on FenXiSJXH having just assigned the sequence
            // numbers.
            listZhys = listZhys.Except(ListZhysFeiKongHaoCharged).OrderBy(c => c.Jsxh).ToList();

            #endregion

            #region 第二层，计算『计算公式清单』上的内容
            // Prices the ordinary lines in Jsxh order, with ListCode giving the code rows their
            // formulas may reference.
            CalculateItemPrices(dwgc, listZhys, ListCode);
            #endregion

            #region 第三层，计算公式上为费用项代号的值
            if (ListZhysFeiKongHaoCharged.Any())
            {
                // Every Jsxh and Jsjc in the table is cleared so the second ordering starts fresh;
                // each set-aside line's basis then begins as a copy of its formula.
                foreach (CostItem3 zhy in dwgc.dwgc_data.gZhys.gDicFbfx.Where(c => c.Jsxh != 0))
                {
                    zhy.Jsxh = 0;
                }
                foreach (CostItem3 zhy in dwgc.dwgc_data.gZhys.gDicFbfx.Where(c => !string.IsNullOrEmpty(c.Jsjc)))
                {
                    zhy.Jsjc = "";
                }
                listZhys = ListZhysFeiKongHaoCharged.ToList();
                List<CostItem3> listCalc = new List<CostItem3>();
                foreach (CostItem3 listZhy in listZhys)
                {
                    listCalc.Add(listZhy);
                    if (string.IsNullOrEmpty(listZhy.Jsjc))
                        listZhy.Jsjc = listZhy.Jsgs;
                    // Only operands that are codes of direct-cost, direct-engineering or
                    // management rows matter here; a formula with none keeps its basis as written.
                    List<string> listCodeTemp = ExtractOperands(listZhy.Jsgs);
                    listCodeTemp = listCodeTemp.Where(s => ListCode.Any(c => c.Code == s)).ToList();
                    if (listCodeTemp.Count == 0)
                        continue;
                    List<CostItem3> listParent = GetAncestors(listZhy);
                    List<CostItem3> listParentCode = listParent.Where(c => listCodeTemp.Contains(c.Code)).ToList();
                    // The basis is rewritten only when some referenced code belongs to an
                    // ancestor. A code that is not an ancestor's is replaced by that row's Ysid
                    // between two lookup strings. An ancestor's code is removed unless the basis
                    // contains lookup string 169082. Example: with ancestor code ZJF and
                    // non-ancestor GLF whose Ysid is 12, ZJF is cut out and GLF becomes the
                    // wrapped reference to 12.
                    if (listParentCode.Any())
                    {
                        foreach (string str in listCodeTemp)
                        {
                            CostItem3 codeZhys = listParentCode.FirstOrDefault(c => c.Code == str);
                            if (codeZhys == null)
                            {
                                codeZhys = ListCode.FirstOrDefault(c => c.Code == str);
                                if (codeZhys != null)
                                    listZhy.Jsjc = listZhy.Jsjc.Replace(str, StringTable.StringLookup.GetString(53600) + codeZhys.Ysid + StringTable.StringLookup.GetString(53606));
                            }
                            else if (!listZhy.Jsjc.Contains(StringTable.StringLookup.GetString(169082)))
                            {
                                listZhy.Jsjc = listZhy.Jsjc.Replace(str, "");
                            }
                        }
                    }
                    // For each coded ancestor, original lines whose formula text contains that
                    // code are pulled into this pass. The ancestor chain itself is left out, and
                    // so is the whole branch under the ancestor's child that leads to the current
                    // line. UpdateCodeReferences then adjusts the pulled lines for that code.
                    List<CostItem3> listFirstCode = listParent.Where(c => !string.IsNullOrEmpty(c.Code)).ToList();
                    foreach (CostItem3 firstCodeZhys in listFirstCode)
                    {
                        List<CostItem3> listLinked = ListZhysTemp.Where(c => !string.IsNullOrEmpty(c.Jsgs) && c.Jsgs.Contains(firstCodeZhys.Code)).ToList();
                        if (listLinked.Any())
                        {
                            List<CostItem3> listExclude = new List<CostItem3>();
                            CostItem3 parentChild = firstCodeZhys.Children.FirstOrDefault(c => listParent.Contains(c));
                            if (parentChild != null)
                            {
                                listExclude.Add(parentChild);
                                listExclude.AddRange(GetDescendants(parentChild));
                            }
                            listLinked = listLinked.Except(listExclude).ToList();
                            listLinked = listLinked.Except(listParent).ToList();
                            listCalc.AddRange(listLinked);
                            UpdateCodeReferences(dwgc, listZhys, listLinked, firstCodeZhys.Code);
                        }
                    }
                }

                // Same rate-item step as in the first pass, here for the set-aside lines, dropping
                // any item equal to a set-aside line; AppendChildCodes gets each item as both
                // arguments.
                List<CostItem3> listZhysTemp2 = new List<CostItem3>();
                listZhys.ForEach(c =>
                {
                    List<string> lis1 = ExtractOperands(c.Jsgs);
                    if (lis1 != null)
                    {
                        foreach (string st in lis1)
                        {
                            if (ListCode.Where(d => d.Code == st).FirstOrDefault() == null)
                            {
                                listZhysTemp2.Add(new CostItem3() { Xh = st });
                            }
                        }
                    }
                });
                listZhysTemp2 = listZhysTemp2.Distinct().Except(listZhys).ToList();
                listCalc.AddRange(listZhysTemp2);
                foreach (CostItem3 zhy in listZhysTemp2)
                {
                    AppendChildCodes(zhy, zhy);
                }
                // Repeats are removed before FenXiSJXH_Two, since a line can be added both as
                // set-aside and as linked; only the code strings of the code rows are passed.
                var listCode = ListCode.Select(c => c.Code).ToList();
                listCalc = listCalc.Distinct().ToList();
                if (!FenXiSJXH_Two(listCalc, listCode))
                {
                    MessageBox.Show(Filters.FenXi_Tip2, Filters.Tip, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return Filters.FenXi_Tip2;
                }
                // Sorted by the Jsxh values FenXiSJXH_Two has just assigned, then priced with the
                // same code rows as the first pass.
                listCalc = listCalc.OrderBy(c => c.Jsxh).ToList();

                #region 计算第二层的『计算公式清单』中的费率的值 

                CalculateItemPrices(dwgc, listCalc, ListCode);

                #endregion
            }
            #endregion

            // Parents are walked from the deepest line upward, given by the reversal, so
            // each subtotal is built from children that are already up to date. Level 0 items are
            // skipped.
            List<CostItem3> listJc = ListZhysTemp.Where(c => c.Level != 0).Reverse().ToList();

            #region 第四层 非空行替换相应数据
            if (listJc.Any())
            {
                foreach (CostItem3 jc in listJc)
                {
                    CalculateParentPrice(jc);
                }
            }
            #endregion

            #region 第五层，计算『计算公式清单』上计算结果为0的相应内容
            // Runs only when lines were set aside: the original lines, minus the descendants of
            // each non-top-level set-aside line, are priced once more after the subtotals above.
            if (ListZhysFeiKongHaoCharged.Any())
            {
                // The original lines are used only to look up descendants. The Level 0 filter leaves out
                // top-level separately charged lines.
                List<CostItem3> ListZhysFeiKongHao = ListZhysFeiKongHaoCharged.Where(c => c.Level != 0).Distinct().ToList();
                List<CostItem3> listZhysTemp2 = ListZhysTemp.ToList();
                foreach (CostItem3 f in ListZhysFeiKongHao)
                {
                    listZhysTemp2 = listZhysTemp2.Except(GetDescendants(f)).ToList();
                }
                //重置计算基础
                foreach (CostItem3 f in listZhysTemp2.Where(c => c.Level > 1).ToList())
                {
                    // Only lines deeper than level 1 get their basis restored to the formula text;
                    // level 0 and 1 lines keep their current Jsjc.
                    f.Jsjc = f.Jsgs;
                }
                var listCode = ListCode.Select(c => c.Code).ToList();
                List<CostItem3> listZhysTemp3 = new List<CostItem3>();
                listZhysTemp2.ForEach(c =>
                {
                    List<string> lis1 = ExtractOperands(c.Jsgs);
                    if (lis1 != null)
                    {
                        foreach (string st in lis1)
                        {
                            if (ListCode.Where(d => d.Code == st).FirstOrDefault() == null)
                            {
                                listZhysTemp3.Add(new CostItem3() { Xh = st });
                            }
                        }
                    }
                });
                listZhysTemp3 = listZhysTemp3.Distinct().ToList();
                listZhysTemp2.AddRange(listZhysTemp3);
                foreach (CostItem3 c in listZhysTemp3)
                {
                    AppendChildCodes(c, c);
                }
                // A failed ordering here stops the method after the fourth pass has already
                // changed the subtotals.
                if (!FenXiSJXH_Two(listZhysTemp2, listCode))
                {
                    MessageBox.Show(Filters.FenXi_Tip2, Filters.Tip, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return Filters.FenXi_Tip2;
                }
                listZhysTemp2 = listZhysTemp2.OrderBy(c => c.Jsxh).ToList();
                CalculateItemPrices(dwgc, listZhysTemp2, ListCode);
            }

            #endregion

            // The first row whose economic component is 总造价 supplies the project total. Its total
            // is written to the Zhhj column as text with two decimals and to dwgc.Zzj, and that
            // row's unit price Zhdj is set to the same total.
            var zzjc = dwgc.dwgc_data.gZhys.gDicFbfx.Where(o => o.Jjgc == "总造价").FirstOrDefault();
            if (zzjc != null)
            {
                dwgc.SetValue("执行当前列设置", "Zhhj", zzjc.Zhhj.ToString("n2"));
                dwgc.Zzj = zzjc.Zhhj;
                var zzjc2 = dwgc.dwgc_data.gZhys.gDicFbfx.Where(o => o.Jjgc == "总造价").FirstOrDefault();
                if (zzjc2 != null)
                {
                    zzjc2.Zhhj = zzjc.Zhhj;
                    zzjc2.Zhdj = zzjc.Zhhj;
                }
            }
            else
            {
                // With no total row, only a notice is shown; the recalculated rows stay as they
                // are and the method still returns the empty string.
                MessageBox.Show("当前建筑项目中没有处理上层不计取规费,下层计取规费的特殊《计算总造价》\n1、在第19章其他相关费用新增总造价！\n2、在场费用添加『做特殊规费检查清障』！\n3、序号不为空的章节更改为不计取规费！\n4、在一般调整费中增加特殊情况处理章节将其序号改为空！", Filters.Tip, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return returnValue;
        }
        #endregion  
    }
}
