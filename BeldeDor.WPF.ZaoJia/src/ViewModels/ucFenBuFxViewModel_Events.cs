/*
 * Handles edits and selection changes in the view's grids and checks the entries of a CostItem3.
 * XianShiDingEonBh fills LstDingE and DwgjList for SelectedItem and sets Bol_BhDropDown to show
 * whether either list has entries. ValidateCellEdit turns expression text typed into the Rc and Hl
 * cells into a number and records the expression in filterText. The two private predicates read
 * the Jstj markers in a CostItem3's ListGclJss.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using System.Text.RegularExpressions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        public void XianShiDingEonBh()
        {
            // These three returns come before the clearing below, so a rejected call leaves the
            // earlier lists and Bol_BhDropDown as they were.
            if (this.DistributionView.dg_zhys.Selection.Row < 0) return;
            if (SelectedItem == null) return;
            if (!IsNeedCallEdit) return;
            // Each accepted call starts from empty lists with Bol_BhDropDown false, and the flag
            // goes back to true only at the end.
            LstDingE.Clear();
            DwgjList.Clear();
            Bol_BhDropDown = false;
            // Only items with Fbcch 0 and a non-empty Bh are looked up, so any other item ends
            // with both lists empty.
            if (SelectedItem != null && SelectedItem.Fbcch == 0 && (!string.IsNullOrEmpty(SelectedItem.Bh)))
            {
                //选中的是子分部，直接判断是只选择定额，数量不显示
                var listZhys = new List<CostItem3>();
                string strZybj = "", strDecId = "";
                var strBH = SelectedItem.Bh;
                //这里需要判断定额类型，并查找定额
                strBH = HardwareInfo.MingChengChuLi(strBH);
                if (!string.IsNullOrEmpty(strBH))
                {
                    // The item's own Zybj comes first. When it is empty, the Zybj of the DeList
                    // entry equal to the selected CmbDEK item is used, and strZybj stays "" if
                    // there is none.
                    if (SelectedItem.Zybj != "")
                    {
                        strZybj = SelectedItem.Zybj;
                    }
                    else
                    {
                        if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null)
                        {
                            var strPath = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(d => d == this.gongChengViewModel.QuotaView.CmbDEK.SelectedItem);
                            if (strPath != null)
                            {
                                strZybj = strPath.Zybj;
                            }
                        }
                    }
                    
                    // From the ListZhys entries with that Zybj, keeps the first entry for each
                    // distinct Zhdj. For entries A(Zhdj 1), B(Zhdj 1) and C(Zhdj 2), LstDingE gets
                    // A and C.
                    listZhys = ListZhys.Where(b => b.Zybj == strZybj).ToList();
                    var decCollect = listZhys.Select(b => b.Zhdj).Distinct().ToList();
                    foreach (var deczhdj in decCollect)
                    {
                        var zhys = listZhys.FirstOrDefault(c => (c.Zhdj == deczhdj));
                        if (zhys != null)
                        {
                            LstDingE.Add(zhys);
                        }
                    }
                    LstDingE = LstDingE.ToList();
                    //为了使在编辑的时候定额时更新
                    strDecId = GcDataArrange.GetDekIDByZybj(strZybj);
                    if (strDecId != "")  //如果不为空，判断对应的定额是否已经下载过
                    {
                        // Returning here skips the Bol_BhDropDown step at the end, so the flag
                        // stays false even when LstDingE already has entries.
                        if (!GcDataArrange.IsDeFileExist(strDecId)) return;
                        DwgjList = DbEntrance.getInstance().DwgjFromDebh(strDecId, strBH,true);
                        // SelectedDekZhys is null when no returned entry has a Dwgjbh exactly
                        // equal to strBH.
                        SelectedDekZhys = DwgjList.FirstOrDefault(b => b.Dwgjbh == strBH);
                        //模糊查询单位估价
                    }
                }
                if (LstDingE.Count > 0)
                {
                    Bol_BhDropDown = true;
                }
                else if (DwgjList.Count > 0)
                {
                    Bol_BhDropDown = true;
                }
            }
        }

        public void dg_Dwgj_SelectionChanged(object sender)
        {
            // Senders that are not a C1FlexGrid, and grids with no selected row, are ignored.
            // Otherwise the selected row is scrolled into view at column 0.
            var grid = sender as C1FlexGrid;
            if (grid == null) return;
            if (grid.Selection.Row < 0) return;
            grid.ScrollIntoView(grid.Selection.Row, 0, true);
        }

        /// <summary>
        /// 进行表达式的计算
        /// </summary>
        private void ValidateCellEdit(object sender, CellEditEventArgs e)
        {
            var grid = sender as C1FlexGrid;
            // Row 0 is skipped along with out-of-range rows.
            if (e.Row < grid.Rows.Count && e.Row > 0)
            {
                if (e.Column < grid.Columns.Count && e.Column >= 0)
                {
                    var item = grid.Rows[e.Row].DataItem as CostItem3;
                    string boundPropertyName = grid.Columns[e.Column].BoundPropertyName;
                    // The Csjsf cell is cancelled only for this Zybj value, and the code still
                    // goes on to the switch, which has no Csjsf case.
                    if (item.Zybj == "00018.001" && boundPropertyName == "Csjsf")
                    {
                        e.Cancel = true;
                    }
                    // Only the Rc and Hl columns rewrite the editor text, and cells bound to any
                    // other property are left as typed.
                    switch (boundPropertyName)
                    {
                        case "Rc":
                            // The active editor must be a Border that wraps a TextBox, or the text
                            // is left unchanged.
                            var hdrBorder = grid.ActiveEditor as Border;
                            if (hdrBorder != null)
                            {
                                var textBox = hdrBorder.Child as TextBox;
                                if (textBox != null)
                                {
                                    filterText = "";
                                    // A plain signed number such as "-3.5" is kept as typed, and
                                    // any other text is evaluated as an expression.
                                    if (!new Regex(@"^[+-]?[0-9]+(\.[0-9]+)?$").IsMatch(textBox.Text))
                                    {
                                        var strNum = textBox.Text;
                                        // These replacements turn "。" into "." and both "、" and
                                        // "×" into "*", so that Calcengine gets ASCII operators.
                                        // For example, "2×3" becomes "2*3".
                                        strNum = strNum.Replace("。", ".");
                                        strNum = strNum.Replace("、", "*");
                                        strNum = strNum.Replace("×", "*");

                                        var calc = new Calcengine();
                                        var deczhdj = calc.Evaluate(strNum);
                                        // A nonzero result keeps the normalized expression in
                                        // filterText, and a zero result stores "=". The box then
                                        // shows the result, so "2×3" leaves filterText "2*3" and
                                        // the text "6".
                                        if (deczhdj != 0)
                                        {
                                            filterText = strNum;
                                        }
                                        else
                                        {
                                            filterText = "=";
                                        }
                                        textBox.Text = deczhdj.ToString();
                                    }
                                }
                            }
                            break;
                        case "Hl":
                            var hdlBorder = grid.ActiveEditor as Border;
                            if (hdlBorder != null)
                            {
                                var textBox = hdlBorder.Child as TextBox;
                                if (textBox != null)
                                {
                                    filterText = "";
                                    // Works like the Rc case, except that the choice between the
                                    // expression and "=" depends on the divided value, so a Zhxs
                                    // of 0 always stores "=".
                                    if (!new Regex(@"^[+-]?[0-9]+(\.[0-9]+)?$").IsMatch(textBox.Text))
                                    {
                                        var nums = textBox.Text;
                                        nums = nums.Replace("。", ".");
                                        nums = nums.Replace("、", "*");
                                        nums = nums.Replace("×", "*");

                                        var calc = new Calcengine();
                                        // The evaluated amount is divided by the item's Zhxs, so
                                        // with a result of 12 and Zhxs 4 the cell gets 3; a Zhxs
                                        // of zero gives 0.
                                        decimal deczhdj = item.Zhxs != 0 ? calc.Evaluate(nums) / item.Zhxs : 0;
                                        if (deczhdj != 0)
                                        {
                                            filterText = nums;
                                        }
                                        else
                                        {
                                            filterText = "=";
                                        }
                                        textBox.Text = deczhdj.ToString();
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        private bool HasPriceEntries(CostItem3 a)
        {
            // Looks for a ListGclJss entry whose Jstj contains all three markers. An entry with
            // only some of them does not count, and an empty list gives false.
            var zhys_jg =
                a.ListGclJss.FirstOrDefault(
                    (gcljss) =>
                        (gcljss.Jstj.Contains(DbTuDataIntroduce.TzJiSuanStart) && gcljss.Jstj.Contains(DbTuDataIntroduce.TzJiSuanEnd) && gcljss.Jstj.Contains(DbTuDataIntroduce.TzJisuanFenG)));

            if (zhys_jg != null)
            {
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断其它费用总和是否满足条件
        /// </summary>
        private bool IsTotalMatching(CostItem3 a, decimal b)
        {
            // Sums Jgcl over the entries whose Jstj contains both QiTa markers. A zero sum,
            // including when no entry matches, returns true for any b. Otherwise the sum must
            // equal b exactly, so parts of 5 and 7 match b = 12 but not b = 10.
            decimal zf = a.ListGclJss.Where((d) => (d.Jstj.Contains(DbTuDataIntroduce.QiTaStart) && d.Jstj.Contains(DbTuDataIntroduce.QiTaEnd))).Select(d => d.Jgcl).Sum();
            if (zf == 0) return true;
            else if (zf != b)
            {
                return false;
            }
            return true;
        }
    }
}
