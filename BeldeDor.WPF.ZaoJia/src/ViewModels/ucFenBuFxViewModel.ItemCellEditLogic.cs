/*
 * Handles edits and selection changes on rows of a cost-item grid. ApplyCellEdit keeps Cysl and
 * Yssl linked through Zhxs, and may recompute Zhhj and Jsgs. It then handles the rows in gDicMbGj
 * that point at the edited row and runs the calculation that fits the row's kind. UpdateJsgsText
 * and WarnUnitQuantityMismatch share the m_IsJsgsColTishi flag, so their message is shown once.
 * The edit path reads blankText and filterText, text fields filled before the edit arrives. Each
 * calculation path sets gDicIsCal to true afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text.RegularExpressions;
using Stimulsoft.Report;
using System.Data;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid.Cells;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using C1.WPF.FlexGrid.ColumnFilter;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    ///  分部分析viewmodel
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase,IDisposable
    {
        #region 更新计算公式文本

        /// <summary>
        /// 按计算方式用合价或单价更新计算公式文本
        /// </summary>
        /// <param name="a"></param>
        private void UpdateJsgsText(CostItem3 a)
        {
            // The warning is checked before Jsgs is rewritten, so it can appear even when the new
            // text ends up empty.
            WarnUnitQuantityMismatch(a);
            // Under GC_JSFL_YuSuan, Jsgs mirrors Zhhj, otherwise Zhdj, and a zero value gives
            // empty text: Zhhj 0 gives "", Zhhj 12.5 gives "12.5".
            if (gongChengViewModel.Dwgc_property.GetValue(GgbSjProperty.GC_JSFL, GgbSjProperty.GongChengSheZhi) == GgbSjProperty.GC_JSFL_YuSuan)
            {
                a.Jsgs = a.Zhhj == 0 ? "" : a.Zhhj.ToString();
            }
            else
            {
                a.Jsgs = a.Zhdj == 0 ? "" : a.Zhdj.ToString();
            }
        }
        #endregion


        #region 数量不为1时的系数提示
        /// <summary>
        /// The message appears only while m_IsJsgsColTishi is false and Yssl differs from 1, and
        /// setting the flag keeps later calls silent while it stays true.
        /// </summary>
        void WarnUnitQuantityMismatch(CostItem3 a)
        {
            if (gongChengViewModel.Dwgc_property.GetValue(GgbSjProperty.GC_JSFL, GgbSjProperty.GongChengSheZhi) == GgbSjProperty.GC_JSFL_YuSuan)
            {//预算费用文件
                if (!gongChengViewModel.m_IsJsgsColTishi && a.Yssl != 1)
                {
                    MessageBox.Show("当前清单公式列含有清单工料机时会受到系数的影响!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    gongChengViewModel.m_IsJsgsColTishi = true;
                }
            }
            else
            {
                if (!gongChengViewModel.m_IsJsgsColTishi && a.Yssl != 1)
                {
                    MessageBox.Show("当前清单公式列含有清单工料机时会受到系数的影响!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    gongChengViewModel.m_IsJsgsColTishi = true;
                }
            }
        }
        #endregion

        #region 计算

        /// <summary>
        /// 计算单行的钉额或者分部分析的表达量
        /// </summary>
        /// <param name="item"></param>
        void CalculateItemValue(CostItem3 item)
        {
            // Rows are told apart by kind: Fbcch 0 rows, then rows accepted by IsLittleQd, and
            // every remaining row goes to CalFenBuValue.
            if (item.Fbcch == 0)
            {//定额行
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, item);
            }
            else if (GcDataInitial.IsLittleQd(item, false))//清单小行
            {
                gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, item);
            }
            else
            {//分部
                gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, item);
            }
            // The flag is set after whichever of the three calculations ran.
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        #endregion

        #region 替换引用公式中的编码

        /// <summary>
        /// 替换引用公式中的编码
        /// </summary>
        void ReplaceCodeInFormulas(CostItem3 item, string strOldCode, string strNewCode, List<CostItem3> listqtxmtemp, List<CostItem3> listtemp1)
        {
            string strOldIndex = strOldCode;
            // Nothing changes if either code is null or empty.
            if (!string.IsNullOrEmpty(strOldIndex) && !string.IsNullOrEmpty(strNewCode))
            {
                if (listtemp1.Any())
                {
                    foreach (var zjtemp in listtemp1)
                    {
                        // Each row in listtemp1 goes to cmd.AddData before its Jsgs is touched,
                        // even when the formula has no match.
                        cmd.AddData(zjtemp, Models.UndoRedos.Operate.修改, false);
                        // Splitting on the operators leaves the operands: "A1*2+(B3-1)" gives A1,
                        // 2, B3 and 1, and whitespace-only pieces are dropped.
                        List<string> substrs = zjtemp.Jsgs.Split('+', '-', '*', '/', '(', ')').Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                        // The careful path runs only when some operand merely contains the old
                        // code, such as "A12" for old code "A1". Otherwise a plain text Replace is
                        // done.
                        if (substrs.Any(x => x.Contains(strOldIndex) && x != strOldIndex))
                        {
                            bool flg = false;
                            bool replaced = false;
                            foreach (var substr in substrs)
                            {
                                if (!substr.Contains(strOldIndex))
                                {
                                    continue;
                                }
                                else if (substr != strOldIndex)//qtxm引用公式出现(@xmmbh*2)本质相同有系数
                                {
                                    // An operand that contains the old code but differs from it is
                                    // looked up by Order in listqtxmtemp. A match is hidden as "@"
                                    // plus its Ysid, so the regex below cannot rewrite it. flg is
                                    // set even when no match exists.
                                    var temp = listqtxmtemp.FirstOrDefault(x => x.Order == substr);
                                    if (temp != null)
                                    {
                                        zjtemp.Jsgs = zjtemp.Jsgs.Replace(substr, string.Format("@{0}", temp.Ysid));
                                    }
                                    flg = true;
                                }
                                else if (!replaced)
                                {
                                    // This replacement runs once on the whole formula text and
                                    // changes only operands that equal the old code exactly.
                                    zjtemp.Jsgs = Regex.Replace(zjtemp.Jsgs, @"(?<=^|[-+*/()])" + Regex.Escape(strOldIndex) + @"(?=$|[-+*/()])", m => strNewCode);
                                    // With the flag set, later operands equal to the old code do
                                    // not run the whole-text regex again.
                                    replaced = true;
                                }

                            }

                            // The placeholders are turned back into their operands. With Order
                            // "A12", Ysid 7, old "A1" and new "B1", the formula "A1+A12" becomes
                            // "A1+@7", then "B1+@7", then "B1+A12".
                            if (flg)
                            {
                                var substrs2 = substrs.Where(x => x.Contains(strOldIndex) && x != strOldIndex).ToList();
                                foreach (var substr2 in substrs2)
                                {
                                    var temp = listqtxmtemp.FirstOrDefault(x => x.Order == substr2);
                                    if (temp != null)
                                    {
                                        zjtemp.Jsgs = zjtemp.Jsgs.Replace(string.Format("@{0}", temp.Ysid), substr2);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This Replace is purely textual: with old "A1" and new "B1", "A1*2"
                            // becomes "B1*2".
                            zjtemp.Jsgs = zjtemp.Jsgs.Replace(strOldIndex, strNewCode);
                        }
                    }
                }
            }
        }
        #endregion

        #region 查询上级

        /// <summary>
        /// 查询上级
        /// </summary>
        List<CostItem3> GetAncestorItems(CostItem3 selZhys)
        {
            // Recursion lists ancestors from the root down. For C under B under A it returns [A,
            // B]: the item itself is left out, and a root gives an empty list.
            List<CostItem3> listZhys = new List<CostItem3>();
            if (selZhys.Parent != null)
            {
                listZhys.AddRange(GetAncestorItems(selZhys.Parent));
                listZhys.Add(selZhys.Parent);
            }
            return listZhys;
        }
        #endregion

        #region 列-编辑单元格改变

        /// <summary>
        /// 列-编辑单元格改变
        /// </summary>
        bool ApplyCellEdit(CostItem3 dataItem, string colName, int rIn)
        {
            // flex is only used at the end to redraw the grid.
            C1FlexGrid flex = this.DistributionView.dg_zhys;
            // "评分" rows are refused: Cysl is put back from blankText and false is returned before
            // anything else changes.
            if (dataItem.Zmlb == "评分")
            {
                MessageBox.Show("评分部分表达量不能修改!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                dataItem.Cysl = ParseDecimal(blankText);
                return false;
            }

            //重新计算工程量和预算数量
            decimal oldYssl = 0;

            // Column names are compared ignoring case. Any other column skips to the price step
            // with oldYssl still 0.
            if (string.Equals(colName, "Cysl", StringComparison.CurrentCultureIgnoreCase))
            {
                //表达量修改
                decimal cysl = 0;
                // Non-empty filterText wins over the cell's value. The second argument is true for
                // Cysl and Gcljss edits and false for Yssl.
                if (filterText != "")
                {
                    cysl = EvaluateAmount(filterText, true);//计算改变后的值
                }
                else
                {
                    cysl = EvaluateAmount(dataItem.Cysl.ToString(), true);//计算改变后的值
                }

                oldYssl = dataItem.Yssl;
                dataItem.Cysl = cysl;
                // Yssl = Cysl / Zhxs, so Cysl 20 with Zhxs 10 gives Yssl 2. A Zhxs of 0 throws
                // DivideByZeroException for decimal.
                dataItem.Yssl = dataItem.Cysl / dataItem.Zhxs;
                //清空工程量公式
                dataItem.Gcljss = "";
            }
            else if (string.Equals(colName, "Yssl", StringComparison.CurrentCultureIgnoreCase))
            {
                //预算数量修改
                decimal yssl = 0;
                if (filterText != "")
                {
                    yssl = EvaluateAmount(filterText, false);
                }
                else
                {
                    yssl = EvaluateAmount(dataItem.Yssl.ToString(), false);
                }
                dataItem.Yssl = yssl;
                // For Yssl edits the previous value comes from the text captured before the edit,
                // because the row's own Yssl has already been overwritten; oldYssl feeds the linked
                // quantity update below.
                oldYssl = ZaoJia.Common.Extensions.MathExtension.StringToDecimal(blankText);//获取修改前的值
                // This is the inverse link: Yssl 2 with Zhxs 10 gives Cysl 20.
                dataItem.Cysl = dataItem.Yssl * dataItem.Zhxs;
                //清空工程量公式
                dataItem.Gcljss = "";
            }
            else if (string.Equals(colName, "Gcljss", StringComparison.CurrentCultureIgnoreCase))
            {
                //预算工程量公式
                dataItem.Gcljss = dataItem.Gcljss.Replace("＋", "+");
                // The full-width plus has already been turned into "+", so expressions typed with
                // either sign go through EvaluateQuantityExpression.
                string temp = dataItem.Gcljss;
                if (temp.IndexOf("+") >= 0)
                {
                    temp = EvaluateQuantityExpression(dataItem, temp).ToString();
                }

                decimal yssl = 0;
                yssl = EvaluateAmount(temp, true);
                oldYssl = dataItem.Yssl;
                // Gcljss text that does not match FormulaValuenRegex goes through GetGCLFormat
                // with the unit Cgdw. Text that matches is used as is, and in both cases Yssl is
                // then derived from Cysl.
                if (!new Regex(ExpParseHelper.FormulaValuenRegex).IsMatch(dataItem.Gcljss))
                {
                    dataItem.Cysl = GcFuctionHelper.GetGCLFormat(yssl, dataItem.Cgdw, true);
                    dataItem.Yssl = dataItem.Cysl / dataItem.Zhxs;
                }
                else
                {
                    dataItem.Cysl = yssl;
                    dataItem.Yssl = dataItem.Cysl / dataItem.Zhxs;
                }
            }

            // Zhhj is recomputed only for leaf rows with Fbcch above 0. An empty Jsgs always
            // triggers it, while a filled Jsgs asks the user under GC_JSFL_YuSuan and is left
            // alone otherwise.
            if (dataItem.Fbcch > 0 && dataItem.Children.Count == 0)
            {
                //价格列
                if (!string.IsNullOrEmpty(dataItem.Jsgs))
                {
                    if (gongChengViewModel.Dwgc_property.GetValue(GgbSjProperty.GC_JSFL, GgbSjProperty.GongChengSheZhi) == GgbSjProperty.GC_JSFL_YuSuan)
                    {
                        var result = MessageBox.Show("是否计算合价？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        switch (result)
                        {
                            case MessageBoxResult.Yes:
                                // Zhhj = Yssl × Zhdj rounded to 2 places, e.g. Yssl 2 and Zhdj
                                // 10.5 give 21.
                                dataItem.Zhhj = (dataItem.Yssl * dataItem.Zhdj).Round(2);
                                UpdateJsgsText(dataItem);
                                break;
                            case MessageBoxResult.No:
                                break;
                        }
                    }
                }
                else
                {//没有引用
                    dataItem.Zhhj = (dataItem.Yssl * dataItem.Zhdj).Round(2);
                    UpdateJsgsText(dataItem);
                }
            }

            // This runs for every accepted edit, whichever column changed.
            CheckConversionFactor();

            #region 处理工料机相关
            // newYssl is taken after all quantity changes and is later passed with oldYssl to
            // ApplyQuantityChange.
            decimal newYssl = dataItem.Yssl;

            // A nonzero Ysid_Gl is made negative on Yes, so 15 and -15 both become -15, and is set
            // to 0 on No.
            if (dataItem.Ysid_Gl != 0)
            {
                if (MessageBox.Show("是否删除所有相关工料机数据", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    dataItem.Ysid_Gl = -Math.Abs(dataItem.Ysid_Gl);
                }
                else dataItem.Ysid_Gl = 0;
            }
            else
            {
                bool isShow = false;
                // Otherwise the gDicMbGj rows whose Ysid_gl equals this row's Ysid are handled.
                // The user is asked only if one of them lists this row in ZhysOrExpGl.
                var listgjs = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(x => x.Ysid_gl == dataItem.Ysid);
                if (listgjs.Any())
                {
                    if (listgjs.Any(x => x.ZhysOrExpGl.Any() && x.ZhysOrExpGl.Any(y => y.Ysid == dataItem.Ysid)))
                    {
                        isShow = true;
                        if (MessageBox.Show("是否删除所有相关工料机数据", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Yes keeps the linked rows but negates their Ysid_gl and sets Gcl to
                            // 0, each passed to cmd.AddData first.
                            var glist = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(y => y.Ysid_gl == dataItem.Ysid);
                            foreach (var temp in glist)
                            {
                                cmd.AddData(temp, Operate.修改, false, NeedCal.删除修改工料机);
                                temp.Ysid_gl = -1 * Math.Abs(temp.Ysid_gl);
                                temp.Gcl = 0;
                            }
                        }
                        else
                        {
                            dataItem.Ysid_Gl = 0;
                            // ToList fixes the set before the loop removes entries from gDicMbGj,
                            // so the sequence being walked does not change under it.
                            var glist = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(y => y.Ysid_gl == dataItem.Ysid).ToList();
                            foreach (var temp in glist)
                            {
                                cmd.AddData(temp, Operate.删除, false, NeedCal.删除修改工料机);
                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Remove(temp);
                            }
                        }
                    }
                }
                // With no row listing this one in ZhysOrExpGl, the linked rows are removed without
                // asking.
                if (!isShow)
                {
                    var glist = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(x => x.Ysid_gl == dataItem.Ysid).ToList();
                    foreach (var temp in glist)
                    {
                        cmd.AddData(temp, Operate.删除, false, NeedCal.删除修改工料机);
                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Remove(temp);
                    }
                }
            }
            #endregion

            #region 主界面上数据修改

            // Fbcch 0 rows push the new Yssl through UpdateGclByYsid. A nonzero Yssl on a 措施定额 row
            // that is not IsBengsong also calls AddQtzcFromDatabase.
            if (dataItem.Fbcch == 0)
            {
                UpdateGclByYsid(dataItem.Ysid, dataItem.Yssl, dataItem.Bh, false, true);
                if (dataItem.Yssl != 0 && GetDeNameByCode(dataItem.Zybj) == Resource.措施定额 && !dataItem.IsBengsong)
                {
                    AddQtzcFromDatabase(rIn, HardwareInfo.MingChengChuLi(dataItem.Bh), GetDekID(dataItem.Zybj));
                }

            }

            //清单工程量联动修改
            if (GcDataInitial.IsLittleQd(dataItem, false) && !dataItem.IsBzj)
            {
                // If the CalStandard column is visible, ApplyQuantityChange gets zeros. Otherwise,
                // with IsQdDeGclRelate on, it gets the old and new Yssl.
                if (((RowCol)DistributionView.dg_zhys.Columns["CalStandard"]).Visible)
                {
                    ApplyQuantityChange(rIn, 0, 0, false);
                }
                else if (GlobalZaoJia.gSet.UserDef.Basic.IsQdDeGclRelate)
                {
                    ApplyQuantityChange(rIn, oldYssl, newYssl, false);
                }
            }
            #endregion

            // This mirrors CalculateItemValue, except the last branch needs Fbcch above 0.
            if (dataItem.Fbcch == 0)
            {
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, dataItem);
            }
            else if (GcDataInitial.IsLittleQd(dataItem, false))//清单小行
            {
                gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, dataItem);
            }
            else if (dataItem.Fbcch > 0)
            {
                gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, dataItem);
            }

            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            // The grid is redrawn only when the pre-edit text parses to zero.
            if (MathExtension.StringToDecimal(blankText) == 0)
            {
                flex.Invalidate();
            }

            // true tells the caller the edit was accepted.
            return true;
        }

        #endregion

        #region //判断QD单元格是否可以修改
        /// <summary>
        /// Returns false as soon as any row with Fbcch above 0 has a Jsgs operand exactly equal to
        /// strValue. "A1*2" with "A1" gives false, and an empty ListZhys gives true.
        /// </summary>
        bool ReferencesCode(string strValue)
        {
            //有修改的时候先判断qd公式框有没有使用了此QD-----------qd公式不进行系数处理-------
            var listqd = ListZhys.Where(x => x.Fbcch > 0);
            foreach (var item in listqd)
            {
                string[] listIndex = item.Jsgs.Split('+', '-', '*', '/', '(', ')');
                if (listIndex.Any(x => x == strValue))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 分析 顺序修改
        /// <summary>
        /// 分析 顺序修改
        /// </summary>
        bool ValidateDistribution()
        {
            // Passes ListZhys with a null second argument to FenXiSJXH and returns its result
            // unchanged.
            return gongChengViewModel. xmProject_Data.cal.FenXiSJXH(ListZhys, null);
        }
        #endregion

        #region FlexGrid_SelectChanged

        /// <summary>
        /// 改变选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSelectedItemChanged(object sender, CellRangeEventArgs e)
        {
            // Reselecting the same item does nothing. previousSelItem is stored before the null
            // check, so a cleared selection is remembered too.
            if (SelectedItem == previousSelItem)
            {
                return;
            }
            StrHasShow = "";
            previousSelItem = SelectedItem;

            // The selected row is autosized even when no item is selected.
            DistributionView.dg_zhys.AutoSizeRow(DistributionView.dg_zhys.Selection.Row);

            CostItem3 modeitem = SelectedItem;
            if (modeitem == null)
                return;

            // The list is refreshed only for Fbcch 0 rows.
            if (modeitem.Fbcch == 0)
            {
                RefreshDemcList(modeitem);
            }
            UpdateSelectedQingDan();
            GenZongDingWei();

            // Both text boxes are reset to "0" on every selection change.
            gongChengViewModel.DivisionAuxView.BeizhuView.BZ_TextXS.Text = "0";
            gongChengViewModel.DivisionAuxView.GongliaojiView.txtxs.Text = "0";
            RefreshActiveTab();
        }
        #endregion
        #region 设置选择的清单(操作分部分析反选时使用qd小项显示)

        void UpdateSelectedQingDan()
        {
            // Runs only after the null check above. SelQdZhys is set for Fbcch above 0 rows that
            // have no children or at least one Fbcch 0 child, and is cleared otherwise.
            if (SelectedItem.Fbcch > 0 && (!SelectedItem.Children.Any() || SelectedItem.Children.Any(x => x.Fbcch == 0)))
            {
                gongChengViewModel.DivisionAuxView.vm.SelQdZhys = SelectedItem;
            }
            else
            {
                gongChengViewModel.DivisionAuxView.vm.SelQdZhys = null;
            }
        }
        #endregion

    }
}
