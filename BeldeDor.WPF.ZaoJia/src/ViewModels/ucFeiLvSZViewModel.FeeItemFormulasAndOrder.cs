/*
 * Manages the cost-item rows that share one Qfid, held in JjcxItems and filtered from the gJjcx
 * list of GetDwgcProperty(). It parses and resolves their formulas, orders the rows by jsxh, and
 * inserts or deletes rows. A formula in Jsgs may name another row by its 1-based place, as "@n",
 * by a braced name, or by a code of one capital letter and digits. ParseFormulaTokens and
 * ResolveFormulaFromExpression both first turn each "@n" into that row's FyBh. Insert and delete
 * change the full list and rebuild JjcxItems from it. They then renumber the "@n" references in
 * every formula that has one and rebuild its Sjgs, recording those rows in an UndoRedoData that is
 * pushed to the undo stack. ChangeJsxh swaps jsxh values so a row sits after the rows it depends
 * on and before the rows that depend on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System.Data;
using C1.WPF.FlexGrid;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using System.Data.SQLite;
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.GcDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 从计算公式中取出变量项
        /// </summary>
        /// <param name="selJjcx"></param>
        private List<string> ParseFormulaTokens(CostItem2 selJjcx)
        {
            // Returns the operands the formula depends on, in the order they appear, with
            // duplicates kept; the "@n" positions count in the current JjcxItems, so that list
            // must be the row's own group.
            var tokens = new List<string>();
            string newString = selJjcx.Jsgs.Replace(" ", "");

            // regex1 picks braced names and regex2 codes such as "A12"; both test for a match
            // anywhere in a part, and plain numbers such as "0.5" match neither, so constants are
            // dropped.
            Regex regex1 = new Regex(@"{[A-Z0-9]+}");
            Regex regex2 = new Regex(@"[A-Z]{1}[0-9]+"); // 字母数字mm形式的匹配方式，限定开头只能是字母，目前暂时不支持开头含有数字
            Regex regex3 = new Regex(@"@\d+\.*\d*");
            var mat = new Regex(@"[@][0-9]+\.*[0-9]*").Matches(newString);
            foreach (var reference in mat)
            {
                if (!regex3.IsMatch(reference.ToString()))
                {
                    newString = newString.Replace(reference.ToString(), "0");
                    continue;
                }
                // The digits after "@" become the position. For example, with 5 items "@3" becomes
                // JjcxItems[2].FyBh and "@5" JjcxItems[4].FyBh, while "@0" or "@6" becomes "0".
                var mats = System.Text.RegularExpressions.Regex.Match(reference.ToString(), @"\d+\.*\d*").Value;
                int position = Convert.ToInt32(mats);
                if (JjcxItems.Count < 1 || position < 1)
                {
                    newString = newString.Replace(reference.ToString(), "0");
                }
                else
                {
                    if (JjcxItems.Count < position)
                        newString = newString.Replace(reference.ToString(), "0");
                    else
                        newString = newString.Replace(reference.ToString(), JjcxItems[position - 1].FyBh);
                }

            }

            // Splitting on operators and parentheses leaves only operands; adjacent operators or a
            // leading "(" produce empty parts, which the loop skips.
            string[] parts = newString.Split(new char[] { '+', '-', '*', '/', '(', ')' });

            for (int i = 0; i < parts.Count(); i++)  //每次循环取出的结果，如果是zgf2等，加入结果
            {
                string str = parts[i];
                if (str != "")
                {
                    if (regex1.IsMatch(str))
                    {
                        tokens.Add(str);

                    }
                    else if (regex2.IsMatch(str))
                    {
                        tokens.Add(str);

                    }

                }


            }
            return tokens;

        }

        #region 根据计算公式jsgs将sjgs赋值

        /// <summary>
        /// 根据计算公式将CostItem2的jsgs值赋值给Sjgs
        /// </summary>
        /// <param name="selJjcx"></param>
        public void ResolveFormulaFromExpression(CostItem2 selJjcx)
        {
            // Works on a spaceless copy of Jsgs: Jsgs itself is left as typed, and only Sjgs
            // receives the result, in which positions and names have become codes.
            string newString = selJjcx.Jsgs.Replace(" ", "");

            Regex regex1 = new Regex(@"{[A-Z0-9]+}");
            Regex regex2 = new Regex(@"[A-Z]{1}[0-9]+"); // 字母数字mm形式的匹配方式，限定开头只能是字母，目前暂时不支持开头含有数字
            Regex regex3 = new Regex(@"@\d+\.*\d*");
            // Same "@n" rule as ParseFormulaTokens: n maps to JjcxItems[n-1].FyBh, and anything
            // outside 1..Count maps to "0".
            var mat = new Regex(@"[@][0-9]+\.*[0-9]*").Matches(newString);
            foreach (var reference in mat)
            {
                if (!regex3.IsMatch(reference.ToString()))
                {
                    newString = newString.Replace(reference.ToString(), "0");
                    continue;
                }
                var mats = System.Text.RegularExpressions.Regex.Match(reference.ToString(), @"\d+\.*\d*").Value;
                int position = Convert.ToInt32(mats);
                if (JjcxItems.Count < 1 || position < 1)
                {
                    newString = newString.Replace(reference.ToString(), "0");
                }
                else
                {
                    if (JjcxItems.Count < position)
                        newString = newString.Replace(reference.ToString(), "0");
                    else
                        newString = newString.Replace(reference.ToString(), JjcxItems[position - 1].FyBh);
                }

            }

            string[] parts = newString.Split(new char[] { '+', '-', '*', '/', '(', ')' });
            // The replacements below are whole-string Replace calls on newString, so each one also
            // changes any longer operand that contains the same text; the order they run in is
            // that of the list returned by GcDataInitial.ResetListBlSort.
            List<string> list1 = GcDataInitial.ResetListBlSort(parts.ToList());
            for (int i = 0; i < list1.Count(); i++)  //每次循环取出的结果，如果是zgf2等，进行替换
            {
                string str = list1[i];
                if (str != "")
                {
                    if (regex1.IsMatch(str))
                    {
                        // A braced name is compared, braces included, with FyMc of the rows in
                        // this Qfid and replaced by that row's FyBh. Only when no row matches is
                        // the global JjcxBlList searched by Mc, and a name found in neither
                        // becomes "0".
                        if (JjcxItems.FirstOrDefault(p => p.Qfid == selJjcx.Qfid && p.FyMc == str) is CostItem2 namedItem)
                            newString = newString.Replace(str, namedItem.FyBh);

                        else
                        {
                            BindingEntry ret = GlobalZaoJia.gSet.DeData.JjcxBlList.FirstOrDefault(p => p.Mc == str);
                            if (ret is null)
                                newString = newString.Replace(str, "0");
                            else
                                newString = newString.Replace(str, ret.Bh);

                        }
                    }
                    else if (regex2.IsMatch(str))
                    {
                        // A bare code is kept as written when it is the FyBh of a row in this Qfid
                        // or the Bh of a JjcxBlList entry; otherwise it is replaced by "0".
                        if (JjcxItems.FirstOrDefault(p => p.Qfid == selJjcx.Qfid && p.FyBh + "" == str) is null &&
                            GlobalZaoJia.gSet.DeData.JjcxBlList.FirstOrDefault(p => p.Bh + "" == str) is null)
                            newString = newString.Replace(str, "0");
                    }
                }
            }
            selJjcx.Sjgs = newString;
        }
        #endregion

        #region 交换JjcxItems在全局的index
        /// <summary>
        /// 根据selJjcx的jsxh值调整程序的显示次序
        /// </summary>
        /// <param name="selJjcx"></param>
      
        public void ChangeJsxh(CostItem2 selJjcx)
        {
            // Children run first, then parents; every step swaps two jsxh values rather than
            // renumbering, so the set of jsxh numbers in the group stays the same.
            ChangeJsxhWithChildren(selJjcx);

            ChangeJsxhWithParents(selJjcx);

        }
        /// <summary>
        /// 调整这条子项jsxh
        /// </summary>
        /// <param name="midJjcx"></param>
        public void ChangeJsxhWithChildren(CostItem2 midJjcx)
        {
            // The rows whose FyBh is among the operands ParseFormulaTokens finds in midJjcx's
            // formula, that is, the rows midJjcx depends on.
            List<CostItem2> findList = JjcxItems.Where(p => ParseFormulaTokens(midJjcx).Contains(p.FyBh)).ToList();
            if (findList.Count == 0)
            {
            }
            else
            {
                // Swaps with the referenced row that has the highest jsxh. For example, midJjcx at
                // 2 referencing rows at 4 and 7 takes 7, and that row takes 2; that row is then
                // checked against its own references because it moved earlier. If midJjcx is
                // already at 7 or above, nothing changes and the recursion stops.
                var num = findList.Max(p => p.jsxh);
                CostItem2 changeJjcx = findList.FirstOrDefault(p => p.jsxh == num);
                if (changeJjcx is null) return;
                if (midJjcx.jsxh >= num) return;
                changeJjcx.jsxh = midJjcx.jsxh;
                midJjcx.jsxh = num;
                ChangeJsxhWithChildren(changeJjcx);

            }

        }
        /// <summary>
        /// 调整这条母项的jsxh
        /// </summary>
        /// <param name="midJjcx"></param>
        public void ChangeJsxhWithParents(CostItem2 midJjcx)
        {
            ////获取上项菜谱children包含fy明细的最小jsxh
            List<CostItem2> findList = JjcxItems.Where(p => p.Jsgs.Contains(midJjcx.FyBh)).ToList();
            // Parents are the rows whose raw Jsgs text contains midJjcx.FyBh.
            if (findList.Count == 0)
            {
            }
            else
            {
                // Swaps with the lowest-jsxh parent when midJjcx sits after it. For example,
                // midJjcx at 6 with parents at 3 and 8 takes 3, and that parent takes 6. midJjcx's
                // children are rechecked because it moved earlier, and the parent's own parents
                // because it moved later.
                var num = findList.Min(p => p.jsxh);
                if (midJjcx.jsxh <= num) return;
                CostItem2 changeJjcx = findList.FirstOrDefault(p => p.jsxh == num);
                if (changeJjcx != null)
                {
                    changeJjcx.jsxh = midJjcx.jsxh;
                    midJjcx.jsxh = num;
                    ChangeJsxhWithChildren(midJjcx);  //递归
                    ChangeJsxhWithParents(changeJjcx);
                }
            }
        }

        #endregion

        #region 操作JjcxItems：包括  插入，删除
        /// <summary>
        /// 插入费用种类
        /// </summary>
        public void InsertJjcxFy()
        {
            //控制界面的输入，如果JjcxList_Sel的fy列表不存在第一行，则不能操作
            if (FeeRateView.dg_flmx.Selection.Row < 0)
                return;
            // Any exception in this block is caught below, shown in a message box and written to
            // the log; changes made before the failure are not undone.
            try
            {
                 //解决 交换任务后  窗体无法使用  的问题
                if (GlobalZaoJia.ActiveFlexGrid != null)
                {
                    // Commits a pending grid cell edit before the underlying lists are replaced.
                    GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                }
                //先判断一下第一行是否存在，如果不存在，则不再进行任何操作
                CostItem2 sgfyItem = JjcxItems.FirstOrDefault(p => p.FyBh == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.SGFY);
                if (sgfyItem is null)
                    return;

                int qfid = JjcxList_Sel.Qfid;
                // The blank row carries the selected group's Qfid, so the Qfid filter below keeps
                // it in the rebuilt JjcxItems.
                CostItem2 nm = CreateBlankItem(qfid);
                // Inserting at the selected row's index in the full list places the new row
                // directly before the selected one. JjcxItems is then replaced by a new
                // collection, not edited in place.
                int selIndex = GetDwgcProperty().dwgc_data.gJjcx.gJjcx.IndexOf(SelectedCalcItem);
                GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Insert(selIndex, nm);
                JjcxItems = new ObservableCollection<CostItem2>(GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Where(p => p.Qfid == qfid));
                SelectedCalcItem = nm;
                // newIndex is the new row's 0-based place in the group, so newIndex+1 is the "@"
                // number it now holds. For example, a row inserted second gives newIndex 1, and
                // references from "@2" upward shift by one.
                int newIndex = JjcxItems.IndexOf(nm);

                #region 修改公式【含有"@"的计算项】
                //先修改jsgs，再改sjgs
                cmd = new UndoRedoData(SelectedCalcItem, Operate.HuanHang, false);
                // cmd receives each row that has "@" through AddData before its formula is
                // rewritten; SaveNewState and the undo-stack push after the loop complete the
                // entry.
                double ang = 1;
                foreach (CostItem2 jjcxItem in JjcxItems)
                {
                    // sjxh is renumbered 1, 2, 3, … in the new display order for every item,
                    // including those without "@".
                    jjcxItem.sjxh = ang++;  //调整后，sjxh需要重置
                    if (!jjcxItem.Jsgs.Contains("@"))
                        continue;
                    cmd.AddData(jjcxItem, Operate.Update);
                    // Numbers are read from the spaceless formula, and that string is written back
                    // to Jsgs, so the stored formula loses its spaces even when no number changes.
                    string oldString = jjcxItem.Jsgs.Replace(" ", "");
                    Regex regex = new Regex(@"@\d+\.*\d*");
                    MatchCollection mc = new Regex(@"[@][0-9]+\.*[0-9]*").Matches(oldString);
                    List<int> aas = mc.Cast<object>()
                        .Where(x => regex.IsMatch(x.ToString()))
                        .Select(x => Regex.Match(x.ToString(), @"\d+\.*\d*").Value)
                        .Select(x => Convert.ToInt32(x))
                        .ToList();
                    aas.Sort();
                    // Renumbering runs from the highest number down so a shifted reference is not
                    // shifted again. For example, with "@3" and "@4" and the new item second, "@4"
                    // becomes "@5" and then "@3" becomes "@4". In ascending order both would
                    // end as "@5". A reference is matched whole, so "@1" does not touch "@12".
                    aas.Reverse();   //这步操作是为了优先修改大于index+1的数
                    foreach (var refNo in aas)  //以下语句用于改变公式中的@3公式
                    {
                        // Only references at or after the insertion position in this list move up
                        // by one.
                        if (refNo < newIndex + 1) continue;
                        int NewVal = refNo + 1;   //将公式内以@number表示的数字修改成NewVal
                        oldString = Regex.Replace(oldString, "@" + refNo + @"(?!\d)", "@" + NewVal);
                    }
                    jjcxItem.Jsgs = oldString;
                    // Sjgs is rebuilt from the renumbered Jsgs against the new JjcxItems, so each
                    // "@n" resolves to the same row it named before the insert.
                    ResolveFormulaFromExpression(jjcxItem);
                }

                cmd.SaveNewState();
                GetDwgcProperty().ur.InsertInUnDoRedo(cmd, "改变了菜谱的费用次序");

                #endregion

            }
            catch (Exception e)
            {
                MessageBox.Show("未知错误，请检查JjcxItems绑定是否准确", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                //写出错语句
                GlobalZaoJia.WriteLog("插入费用项时产生错误：" + e.Message);
            }
        }

        /// <summary>
        /// 新建空白费用项
        /// </summary>
        /// <param name="qfid"></param>
        private CostItem2 CreateBlankItem(int qfid)
        {
            // All text fields start empty, so the new row has no "@" and the renumbering loop
            // skips it; Fl starts at 100 and jsxh at 0.
            CostItem2 nm = new CostItem2
            {
                Fl = Convert.ToDecimal(100),
                FyBh = "",
                FyMc = "",
                Jsgs = "",
                jsxh = 0,
                Jsyj = "",
                Qfid = qfid,
                Sjgs = "",
            };
            return nm;
        }
        
        /// <summary>
        /// 删除费用种类
        /// </summary>
        public void DeleteJjcxFy()
        {
            //控制界面的输入，如果JjcxList_Sel的fy列表不存在第一行，则不能操作
            if (FeeRateView.dg_flmx.Selection.Row < 0)
                return;
            // Failures are caught below, shown and logged; answering No to the confirmation leaves
            // everything unchanged.
            try
            {
                //解决 交换任务后  窗体无法使用  的问题
                if (GlobalZaoJia.ActiveFlexGrid != null)
                {
                    GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                }
                // The SGFY row cannot be deleted; the method returns without any message.
                if (SelectedCalcItem.FyBh == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.SGFY)
                    return;
                else if (MessageBox.Show("你确定要删除该项菜谱嘛？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    cmd = new UndoRedoData(SelectedCalcItem, Operate.Del);
                    int qfid = JjcxList_Sel.Qfid;
                    // The deleted row's code and 0-based place in the group are read before
                    // Remove. str1 is used to drop the code from formulas and later to decide
                    // gBoolJjcxfl, and selIndex+1 is the "@" number that disappears.
                    string str1 = SelectedCalcItem.FyBh;
                    int selIndex = JjcxItems.IndexOf(SelectedCalcItem);
                    GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Remove(SelectedCalcItem);
                    // The list is rebuilt first, so the rewritten "@n" resolve against the rows
                    // that remain.
                    JjcxItems = new ObservableCollection<CostItem2>(GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Where(p => p.Qfid == qfid));

                    foreach (CostItem2 jjcxItem in JjcxItems)
                    {
                        if (!jjcxItem.Jsgs.Contains("@"))
                            continue;
                        cmd.AddData(jjcxItem, Operate.Update);
                        string formula = jjcxItem.Jsgs.Replace(" ", "");
                        // Operands are split out and rejoined with "+", leaving out any that equal
                        // the deleted code. For example, "A1+B2+@3" with B2 deleted becomes
                        // "A1+@3" once the Substring below removes the leading "+".
                        string[] parts = formula.Split(new char[] { '+', '-', '*', '/', '(', ')' });
                        string newFormula = "";
                        for (int i = 0; i < parts.Count(); i++)
                        {
                            if (parts[i] != str1)  //遍历计算公式，去除删除项
                            {
                                newFormula = newFormula + "+" + parts[i];
                            }

                        }
                        newFormula = newFormula.Substring(1, newFormula.Length - 1);
                        if (newFormula == "")
                        {

                        }
                        else
                        {
                            Regex regex1 = new Regex(@"@\d+\.*\d*");
                            MatchCollection mc = new Regex(@"[@][0-9]+\.*[0-9]*").Matches(newFormula);
                            List<int> aas = mc.Cast<object>()
                                .Where(x => regex1.IsMatch(x.ToString()))
                                .Select(x => Regex.Match(x.ToString(), @"\d+\.*\d*").Value)
                                .Select(x => Convert.ToInt32(x))
                                .ToList();
                            aas.Sort();
                            // str is the deleted row's "@" number; its reference is removed
                            // together with one adjoining "+": the following one at the start of
                            // the formula, the preceding one elsewhere. For example, with selIndex
                            // 1 both "@2+A1" and "A1+@2" become "A1".
                            int str = selIndex + 1;  //修改形如 @str的计算公式
                            Match m7 = Regex.Match(newFormula, "@" + str + @"(?!\d)");
                            var kk7 = m7.Success ? m7.Index : -1;
                            if (kk7 == 0)
                            {
                                int val = selIndex + 1;   //备注：替换语句"@val+"须写于替换语句"@val该行后，否则@9等值会变成@09而导致公式失效
                                newFormula = Regex.Replace(newFormula, "@" + val + @"(?!\d)\+", "");

                            }
                            else if (kk7 > 0)
                            {
                                int val = selIndex + 1;   //备注：替换语句"@val+"须写于替换语句"@val该行后，否则@9等值会变成@09而导致公式失效
                                newFormula = Regex.Replace(newFormula, @"\+@" + val + @"(?!\d)", "");

                            }

                            // Ascending order works here because each lower number has already
                            // been vacated. For example, with selIndex 1 and "@3", "@4", the
                            // results are "@2" and "@3".
                            foreach (int refNo in aas)  //以下语句用于改变公式中的@*公式
                            {
                                // References at or below the deleted row's number keep their
                                // value.
                                if (refNo <= selIndex + 1) continue;
                                int NewVal = refNo - 1;   //将公式内以@number表示的数字修改成NewVal
                                newFormula = Regex.Replace(newFormula, "@" + refNo + @"(?!\d)", "@" + NewVal);
                            }
                        }

                        jjcxItem.Jsgs = newFormula;
                        // Sjgs is rebuilt against JjcxItems without the deleted row; a formula
                        // emptied by the removal is stored as an empty string.
                        ResolveFormulaFromExpression(jjcxItem);

                    }

                    // Selection stays at the same index, or falls back to the new last row when
                    // the last row was the one deleted.
                    if (JjcxItems.Count > 0)
                        SelectedCalcItem = JjcxItems[Math.Min(selIndex, JjcxItems.Count - 1)];
                    cmd.SaveNewState();
                    GetDwgcProperty().ur.InsertInUnDoRedo(cmd, "");
                    // gDicIsCal is set on the active project's unit data after every confirmed
                    // delete.
                    GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gDicIsCal = true;
                    if ((str1 == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.JTGJF) || (str1 == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.ZHJ) || (str1 == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.HJ)
                        || (str1 == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.WHFGLJF) || (str1 == BeldeDor.WPF.ZaoJia.Models.AuxGlo.Fystrs.QTGLZC)
                        || (str1 == StringTable.StringLookup.GetString(120874))) //删除这几项菜谱时，需要重新加载dataGrid
                    {
                        GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.gBoolJjcxfl = true;
                    }
                }

            }
            catch (Exception ex)
            {

                MessageBox.Show("未知错误，请检查JjcxItems绑定是否准确", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                //写出错语句
                GlobalZaoJia.WriteLog("删除费用项时发生错误：" + ex.Message.ToString());
            }
        }
        #endregion
    }
}
