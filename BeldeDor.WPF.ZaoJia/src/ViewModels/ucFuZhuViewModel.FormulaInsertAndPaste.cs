/*
 * Handles formula-token insertion, bracket insertion and clipboard paste for the quantity grid
 * dg_Jss of the auxiliary-items view, and opens the frmMenChuangView window. InsertGongShi and
 * InsertKuoHao share one guard sequence: the lock toggle must be off, a row must be selected, and
 * the selected column must be bound to Jss. A cell that is not already in edit mode is opened only
 * if its Jss is blank, and the text is then changed inside the editor's TextBox at the caret.
 * tsbPaste_Click turns each clipboard line into a new ProjectQuantityItem inserted at the selected
 * row. It then recalculates and records the whole paste as one undo entry, with a snapshot taken
 * before the rows are inserted and saved after.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Data;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 工程量工程-辅助项目
    /// </summary>
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        #region 插入
        /// <summary>
        /// 插入公式菜单
        /// </summary>
        public void InsertGongShi(string StrHanShu)
        {
            // When the lock toggle is checked, a notice is shown and nothing is edited; the
            // bracket and paste methods below open with the same check.
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_YiJieSuo, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Selection.Row is negative when no row is selected, and then the method returns
            // without any message.
            int hs = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
            if (hs < 0)
            {
                return;
            }
            string ziduan = AuxiliaryView.GongchengliangView.dg_Jss.Columns[AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column].BoundPropertyName;
            // Only the column bound to Jss takes formula tokens; any other column gets a notice
            // and no change.
            if (ziduan != "Jss")
            {
                System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_QingXuanZeGongShiGongChengLiangHangHouZaiFaFenShiLie, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                var gbl = AuxiliaryView.GongchengliangView.dg_Jss.Rows[hs].DataItem as ProjectQuantityItem;
                // With no editor open, editing is started only for a row whose Jss is empty or
                // whitespace. A row that already holds a formula gets a notice and stays
                // untouched, so tokens can be added to existing text only while the cell is
                // already in edit mode.
                if (AuxiliaryView.GongchengliangView.dg_Jss.ActiveEditor == null)
                {
                    if (string.IsNullOrWhiteSpace(gbl.Jss))
                    {
                        AuxiliaryView.GongchengliangView.dg_Jss.StartEditing(true);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_QingXinJianGongChengLiangHangHouZaiFaFenShiLie, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                // The editor is expected to be a Border wrapping a TextBox; if it is something
                // else, or no editor is active, the text does not change and focus is not moved.
                var uie = AuxiliaryView.GongchengliangView.dg_Jss.ActiveEditor as Border;
                if (uie != null)
                {
                    var uib = uie.Child as TextBox;
                    if (uib == null) return;
                    // The caret position is read once before the switch. Each case rebuilds Text
                    // from the part before the caret, the token and the remainder, and then sets
                    // the caret as a fixed offset from that saved start.
                    int selStart = uib.SelectionStart;
                    // StrHanShu picks the token; a value with no case leaves Text unchanged but
                    // still focuses the box.
                    switch (StrHanShu)
                    {
                        //省略号
                        case "Ak":
                            uib.Text = uib.Text.Left(selStart) + " … " + uib.Text.Right(uib.Text.Length - selStart);
                            // The ellipsis token is space, ellipsis, space, three characters, so
                            // selStart + 4 puts the caret one character past its trailing space.
                            uib.SelectionStart = selStart + 4;
                            break;
                        case "AB":
                            // Example: Text "2*" with the caret at 2 becomes "2*a+b", and the
                            // caret moves to 3, between "a" and "+".
                            uib.Text = uib.Text.Left(selStart) + "a+b" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 1;
                            break;
                        case "MN":
                            // Caret offsets are set per case, not from token length: "MAX" has
                            // three characters, but the caret lands at selStart + 1, just after
                            // the M.
                            uib.Text = uib.Text.Left(selStart) + "MAX" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 1;
                            break;
                        case "ZX":
                            uib.Text = uib.Text.Left(selStart) + "MIN" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 1;
                            break;
                        case "Sj":
                            uib.Text = uib.Text.Left(selStart) + "³√" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 1;
                            break;
                        case "TD":
                            uib.Text = uib.Text.Left(selStart) + "T/D" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 4;
                            break;
                        case "Bn":
                            uib.Text = uib.Text.Left(selStart) + "2^n" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 4;
                            break;
                        case "Grm":
                            // The quoted argument is part of the literal token; in an empty box
                            // the text becomes the whole token and the caret goes to 4, right
                            // after "RAIN".
                            uib.Text = uib.Text.Left(selStart) + "RAINDIST(\"GQLM2\")" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 4;
                            break;
                        case "Grm1":
                            uib.Text = uib.Text.Left(selStart) + "RAINDIST(\"GQLM2-1\")" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 4;
                            break;
                        case "Grm2":
                            uib.Text = uib.Text.Left(selStart) + "RAINDIST(\"GQLM2-2\")" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 5;
                            break;
                        case "rrTD":
                            // The two WORKDATE cases differ only in the last argument, 6 or 5, and
                            // in the caret offset, 5 or 4.
                            uib.Text = uib.Text.Left(selStart) + "WORKDATE(,,6)" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 5;
                            break;
                        case "rrTdw":
                            uib.Text = uib.Text.Left(selStart) + "WORKDATE(,,5)" + uib.Text.Right(uib.Text.Length - selStart);
                            uib.SelectionStart = selStart + 4;
                            break;
                    }

                    // Focus is handed back to the TextBox so that typing continues in the cell
                    // editor at the new caret position.
                    uib.Focus();
                }
            }
        }
        /// <summary>
        /// Inserts brackets into the Jss cell editor after the same lock, row, column and
        /// blank-cell checks as InsertGongShi; "KH" passes mode 1 and "KHY" passes mode 2 to
        /// GcFuctionHelper.InsertBrackets, and any other value changes nothing.
        /// </summary>
        public void InsertKuoHao(string strMc)
        {
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_YiJieSuo, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            int hs = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
            if (hs < 0)
            {
                return;
            }
            string ziduan = AuxiliaryView.GongchengliangView.dg_Jss.Columns[AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column].BoundPropertyName;
            if (ziduan != "Jss")
            {
                System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_QingXuanZeGongShiGongChengLiangHangHouZaiFaFenShiLie, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                var gbl = AuxiliaryView.GongchengliangView.dg_Jss.Rows[hs].DataItem as ProjectQuantityItem;
                if (AuxiliaryView.GongchengliangView.dg_Jss.ActiveEditor == null)
                {
                    if (string.IsNullOrWhiteSpace(gbl.Jss))
                    {
                        AuxiliaryView.GongchengliangView.dg_Jss.StartEditing(true);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_QingXinJianGongChengLiangHangHouZaiFaFenShiLie, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                var uie = AuxiliaryView.GongchengliangView.dg_Jss.ActiveEditor as Border;
                if (uie != null)
                {
                    var uib = uie.Child as TextBox;
                    if (uib == null) return;
                    switch (strMc)
                    {
                        case "KH":
                            // InsertBrackets gets the current text, the mode, the caret by
                            // reference and the selected text, and returns the new text. The caret
                            // it writes back is applied only after Text is replaced, so it is
                            // placed within the new text.
                            int Jh = uib.SelectionStart;
                            uib.Text = GcFuctionHelper.InsertBrackets(uib.Text, 1, ref Jh, uib.SelectedText);
                            uib.SelectionStart = Jh;
                            break;
                        case "KHY":
                            int khy = uib.SelectionStart;
                            uib.Text = GcFuctionHelper.InsertBrackets(uib.Text, 2, ref khy, uib.SelectedText);
                            uib.SelectionStart = khy;
                            break;
                    }
                    uib.Focus();
                }
            }
        }

        #endregion

        /// <summary>
        /// 粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void tsbPaste_Click(object sender, EventArgs e)
        {
            // Same lock check as the insert methods: a checked lock shows a notice and blocks the
            // paste.
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                System.Windows.MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_YiJieSuo, BeldeDor.WPF.ZaoJia.Common.Local.Strings.Str_TiShi, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            if (AuxiliaryView.GongchengliangView.dg_Jss == null) return;
            // Pasting needs a selected cost item and a current column named Wz, Mc or Jss;
            // otherwise it returns without a message.
            if (SelectedCostItem == null) return;
            // hc is read once and serves as the first target column for every pasted line.
            int hc = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
            if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName != "Wz" && AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName != "Mc" && AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName != "Jss") { return; }


            // Clipboard content is read as plain string data; a null or empty result ends the
            // paste.
            var idObj = Clipboard.GetDataObject();
            string clipText = (string)idObj.GetData(DataFormats.StringFormat);
            if (string.IsNullOrEmpty(clipText)) return;
            // "\r\n" line ends are first reduced to '\r', and lines are then split on '\r'.
            string[] pieces = clipText.Replace("\r\n", "\r").Split('\r');
            // startRow only guards against there being no selection; the insert position jhsl is
            // read again from Selection.Row below.
            int startRow = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
            if (startRow < 0) return;

            if (idObj.GetDataPresent(DataFormats.StringFormat))
            {
                //可能有的数据是剪切的试用
                if (AuxiliaryView.viewKind == 1)
                {
                    // The paste goes on only when viewKind is 1 and the analysis grid dg_zhys has
                    // a selected row above 0; row 0 or no selection ends here with nothing
                    // inserted.
                    if (!(ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row > 0)) return;
                    // The undo snapshot of the selected item is taken before any row is inserted,
                    // and SaveNewState completes it after the loop, so the whole paste is recorded
                    // as one 插入行 entry.
                    ConstructionViewModel.DivisionAnalysisView.vm.cmd = new UndoRedoData(ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem, Operate.InsertLine, false, NeedCal.False);  //撤销备份
                    // jhsl starts at the selected row and grows by one for each inserted line.
                    // Each new item therefore lands below the previous one and clipboard order is
                    // kept, while existing items from that index on move below the pasted block.
                    var jhsl = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
                    // Empty pieces and pieces equal to a bare line feed are skipped, so blank
                    // clipboard lines add no rows.
                    foreach (string psort in pieces.Where(m => !string.IsNullOrEmpty(m) && m != "\r" && m != "\n"))
                    {
                        // An exception on one line is caught and discarded, and the loop goes on
                        // with the next line.
                        try
                        {
                            string cellText = string.Empty;
                            // Each line starts as a fresh item with empty Wz, Mc and Jss and the
                            // fixed flags below; only the fields matched to pasted text are then
                            // filled.
                            var jsss = new ProjectQuantityItem
                            {
                                IsJiSuan = false,
                                Cch = 2,
                                Jss = "",
                                Wz = "",
                                Mc = "",
                                Xtsl = 1,
                                IsCaogao = false,
                                IsBt = false,
                                Isxj = false
                            };
                            // A tab means the line holds several cells. Field k goes to column hc
                            // + k, for k from 0 to 3, and is kept only if that column is named Wz,
                            // Mc or Jss; fields for other columns and fields past the fourth are
                            // dropped.
                            if (psort.Contains('\t'))
                            {
                                string[] row = psort.Split(new[] { '\t' });
                                // Every target column must be below Columns.Count - 1, so the
                                // grid's last column is never filled by a paste.
                                if (hc < AuxiliaryView.GongchengliangView.dg_Jss.Columns.Count - 1)
                                {
                                    cellText = row[0];
                                    if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName == "Wz")
                                        jsss.Wz = cellText;
                                    if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName == "Mc")
                                        jsss.Mc = cellText;
                                    if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName == "Jss")
                                        jsss.Jss = cellText;
                                }
                                if (hc + 1 < AuxiliaryView.GongchengliangView.dg_Jss.Columns.Count - 1)
                                {
                                    // A line containing a tab splits into at least two fields, so
                                    // row[1] always exists here.
                                    cellText = row[1];
                                    if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 1].ColumnName == "Wz")
                                        jsss.Wz = cellText;
                                    if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 1].ColumnName == "Mc")
                                        jsss.Mc = cellText;
                                    if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 1].ColumnName == "Jss")
                                        jsss.Jss = cellText;
                                }
                                // Example: if hc is on a Wz column followed by Mc and Jss, the
                                // line A, tab, B, tab, 3*4 sets Wz to A, Mc to B and Jss to 3*4,
                                // provided none of these is the last column.
                                if (row.Length >= 3)
                                {
                                    if (row.Length >= 3 && hc + 2 < AuxiliaryView.GongchengliangView.dg_Jss.Columns.Count - 1)
                                    {
                                        cellText = row[2];
                                        if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 2].ColumnName == "Wz")
                                            jsss.Wz = cellText;
                                        if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 2].ColumnName == "Mc")
                                            jsss.Mc = cellText;
                                        if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 2].ColumnName == "Jss")
                                            jsss.Jss = cellText;
                                    }

                                    if (row.Length >= 4 && hc + 3 < AuxiliaryView.GongchengliangView.dg_Jss.Columns.Count - 1)
                                    {
                                        cellText = row[3];
                                        if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 3].ColumnName == "Wz")
                                            jsss.Wz = cellText;
                                        if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 3].ColumnName == "Mc")
                                            jsss.Mc = cellText;
                                        if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc + 3].ColumnName == "Jss")
                                            jsss.Jss = cellText;
                                    }
                                }
                            }
                            else
                            {
                                // A line without tabs fills only the current column.
                                cellText = psort;
                                if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName == "Wz")
                                    jsss.Wz = cellText;
                                if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName == "Mc")
                                    jsss.Mc = cellText;
                                if (AuxiliaryView.GongchengliangView.dg_Jss.Columns[hc].ColumnName == "Jss")
                                    jsss.Jss = cellText;
                            }

                            // The item is inserted into the selected division's list at jhsl, and
                            // that row is selected before JiSuanDQH_GCL(true) runs for it.
                            DistributionViewModel.SelectedItem.ListGclJss.Insert(jhsl, jsss);
                            AuxiliaryView.GongchengliangView.dg_Jss.Select(jhsl, AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column);
                            jhsl = jhsl + 1;
                            DistributionViewModel.JiSuanDQH_GCL(true);   //计算当前行
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // ResetChildAndParent and JiSuanGCL run once over the whole list after all
                    // lines are in, not once per line.
                    ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                    DistributionViewModel.JiSuanGCL();
                    // SaveNewState stores the state after the paste in the command created before
                    // the loop, and InsertInUnDoRedo then records that command under the label
                    // 插入行.
                    ConstructionViewModel.DivisionAnalysisView.vm.cmd.SaveNewState();
                    ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(ConstructionViewModel.DivisionAnalysisView.vm.cmd, "插入行", "", default(HuanSuan));
                }
            }
        }

        /// <summary>
        /// Opens frmMenChuangView with Show, so it does not block. It is owned by the window that
        /// hosts AuxiliaryView, which keeps it in front of that window, and it is placed at a fixed
        /// position of 800, 200. Unlike the methods above, it checks no lock state.
        /// </summary>
        public void btnmcb_Click(object sender, EventArgs e)
        {
            frmMenChuangView frmmc = new frmMenChuangView(ConstructionViewModel, this);
            frmmc.Owner = Window.GetWindow(AuxiliaryView);
            frmmc.Left = 800;
            frmmc.Top = 200;
            frmmc.Show();
        }
    }
}
