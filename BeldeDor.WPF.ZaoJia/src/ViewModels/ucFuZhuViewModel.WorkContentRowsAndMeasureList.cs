/*
 * Handles the editing commands of the auxiliary panel: moving entries in gDicQdtz, adding,
 * inserting and deleting entries in gDicQdGznr, undo records for quantity text boxes, picking a
 * CostItem3 from the measure list, and keys in the quantity grid. Adding, inserting and deleting
 * share one sequence: check that viewKind is 1 and that IsLittleQd accepts the selected item,
 * change the list, strip ",QDGZNR" from StrHasShow, call ShowQdtzNotes and BuildGznrText, then
 * fill DistributionViewModel.cmd and push it to the undo stack with a label. The text box handlers
 * share cmd and lastValue across two calls, so GotFocus must run before LostFocus.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        #region 前段验证
        /// <summary>
        /// Moves the selected entry one row down by putting the next row's entry in front of it in
        /// gDicQdtz. Positions come from IndexOf on the list, not from grid row numbers. Nothing
        /// happens with no selection or on the last row.
        /// </summary>
        private void MoveQdtzDown()
        {
            // Nothing is moved unless IsLittleQd accepts the selected item.
            if (GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false) == false) return;
            if (AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row < 0 || AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row == AuxiliaryView.QingdanTzView.dg_qdtz.Rows.Count - 1) return;
            var SelectRow = AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row;
            var Selqdtz = AuxiliaryView.QingdanTzView.dg_qdtz.Rows[SelectRow].DataItem as ListItemEntry;
            var NextSelqdtz = AuxiliaryView.QingdanTzView.dg_qdtz.Rows[SelectRow+1].DataItem as ListItemEntry;//准备下移的清单条件
            var selebh = AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.IndexOf(Selqdtz);
            var nextbh = AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.IndexOf(NextSelqdtz);
            // Example: list [A,B,C] with A selected gives selebh 0 and nextbh 1. Insert gives
            // [B,A,B,C], then RemoveAt(2) drops the old B, leaving [B,A,C]. The +1 allows for the
            // shift caused by the insert, and it relies on the next entry lying after the selected
            // one in the list.
            AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Insert(selebh, NextSelqdtz);
            AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.RemoveAt(nextbh+1);
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace(",QDGZNR", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildXmtzText();
            }
            // The selection follows the moved entry to its new row.
            AuxiliaryView.QingdanTzView.dg_qdtz.Select(SelectRow + 1, 0);
        }
        /// <summary>
        /// Appends an empty, hidden entry tied to SelQdZhys.Ysid to the end of gDicQdGznr and
        /// records it as an insert, so undo can remove it. It is only active when viewKind is 1.
        /// </summary>
        private void gznrAdd()
        {
            if (AuxiliaryView.viewKind == 1)
            {
                if (GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false) == false) return;
                WorkContentEntry gznr = new WorkContentEntry();
                gznr.Ysid = SelQdZhys.Ysid;
                gznr.Gznr = "";
                gznr.IsHuan = false;
                gznr.IsShow = false;
                AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.Add(gznr);
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace(",QDGZNR", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildGznrText();
                //清单工作内容内存命令
                DistributionViewModel.cmd = new UndoRedoData();
                if (DistributionViewModel.cmd != null)
                {
                    // The new entry is registered before SaveNewState captures the state after the
                    // change. Pushing the command under "增加工作内容" makes the whole addition one undo
                    // step.
                    DistributionViewModel.cmd.AddData(gznr, Operate.insert, false);
                }
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "增加工作内容", "", HuanSuan.QianDuan);
                // Selects the last row, where the appended entry shows, and keeps the current
                // column.
                AuxiliaryView.QingdanTzView.dg_gznr.Select(AuxiliaryView.QingdanTzView.dg_gznr.Rows.Count - 1, AuxiliaryView.QingdanTzView.dg_gznr.Selection.Column);
            }
        }
        /// <summary>
        /// Inserts an empty entry in front of the selected one. It takes Ysid from the selected
        /// entry rather than from SelQdZhys.
        /// </summary>
        private void gznrInsert()
        {
            if (AuxiliaryView.viewKind == 1)
            {
                if (GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false) == false) return;
                if (AuxiliaryView.QingdanTzView.dg_gznr.Selection.Row < 0) return;
                var rowIndex = AuxiliaryView.QingdanTzView.dg_gznr.Selection.Row;
                var inser = AuxiliaryView.QingdanTzView.dg_gznr.Rows[AuxiliaryView.QingdanTzView.dg_gznr.Selection.Row].DataItem as WorkContentEntry;
                // Example: if the selected entry is at index 3 in gDicQdGznr, the new entry goes
                // to index 3 and the selected one moves to 4.
                var yShowid = AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.IndexOf(inser);
                WorkContentEntry gznr = new WorkContentEntry();
                gznr.Ysid = inser.Ysid;
                gznr.Gznr = "";
                gznr.IsHuan = false;
                gznr.IsShow = false;
                ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.Insert(yShowid, gznr);
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace(",QDGZNR", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildGznrText();
                //内存命令
                DistributionViewModel.cmd = new UndoRedoData();
                if (DistributionViewModel.cmd != null)
                {
                    DistributionViewModel.cmd.AddData(gznr, Operate.insert, false);
                }
                DistributionViewModel.cmd.SaveNewState();
                DistributionViewModel.DistributionView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "插入工作内容", "", HuanSuan.QianDuan);
                // Reselecting the same row index lands on the newly inserted blank row, which now
                // holds that position.
                AuxiliaryView.QingdanTzView.dg_gznr.Select(rowIndex, AuxiliaryView.QingdanTzView.dg_gznr.Selection.Column);
            }
        }
        private void gznrDelete()
        {
            // The row index is captured before the deletion so the selection can be restored
            // afterwards. This capture and the reselection at the end run even when viewKind is
            // not 1.
            var selrowindex = AuxiliaryView.QingdanTzView.dg_gznr.Selection.Row;
            if (AuxiliaryView.viewKind == 1)
            {
                if (GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false) == false) return;
                if (AuxiliaryView.QingdanTzView.dg_gznr.Selection.Row < 0) return;
                DistributionViewModel.cmd = new UndoRedoData();
                var dgznr = AuxiliaryView.QingdanTzView.dg_gznr.Rows[AuxiliaryView.QingdanTzView.dg_gznr.Selection.Row].DataItem as WorkContentEntry;
                var yShowid = AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.IndexOf(dgznr);
                //内存命令
                if (DistributionViewModel.cmd != null)
                {
                    // The deleted entry and the selected item are added to cmd before RemoveAt, so
                    // the undo record holds them as they were before the removal.
                    DistributionViewModel.cmd.AddData(dgznr, Operate.delete, false);
                    DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.update, false);

                }
                ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.RemoveAt(yShowid);
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace(",QDGZNR", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildGznrText();
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "删除工作内容", "", HuanSuan.QianDuan);
            }
            // Example: with 5 rows, deleting row 2 leaves 4 rows, and 3 > 2, so row 2 is selected
            // and now shows the entry that was below it. Deleting row 4 leaves 4 rows, and 3 > 4
            // fails, so the last row, 3, is selected. An empty grid gets no selection.
            if (AuxiliaryView.QingdanTzView.dg_gznr.Rows.Count - 1 > selrowindex)
            {
                AuxiliaryView.QingdanTzView.dg_gznr.Select(selrowindex, AuxiliaryView.QingdanTzView.dg_gznr.Selection.Column);
            }
            else
            {
                if (AuxiliaryView.QingdanTzView.dg_gznr.Rows.Count > 0)
                {
                    AuxiliaryView.QingdanTzView.dg_gznr.Select(AuxiliaryView.QingdanTzView.dg_gznr.Rows.Count - 1, AuxiliaryView.QingdanTzView.dg_gznr.Selection.Column);
                }
            }

        }
        #endregion
        #region 工程量
        /// <summary>
        /// Starts an undo record for a quantity text box: it snapshots SelectedItem as an update
        /// and keeps the box text in lastValue for txtInput_LostFocus to compare. It does nothing
        /// when no item is selected.
        /// </summary>
        public void txtInput_GotFocus(object sender)
        {//输入框获得焦点事件
            if (AuxiliaryView.viewKind == 1)
            {
                if (DistributionViewModel.SelectedItem == null) return;
                var item = (TextBox)sender;
                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.update, false);
                lastValue = item.Text;
            }
        }
        public void txtInput_LostFocus(object sender)
        {
            if (AuxiliaryView.viewKind == 1)
            {//输入框失去焦点事件
                var item = (TextBox)sender;
                // The name is lower-cased, so the labels match whatever the control's casing. A
                // box whose text equals lastValue returns without pushing cmd. Names not listed
                // record nothing.
                switch (item.Name.ToLower())
                {
                    case "txtjsgcl":
                        if (item.Text == lastValue)
                        {
                            return;
                        }
                        // SaveNewState captures the state after the edit, which pairs it with the
                        // snapshot cmd took in txtInput_GotFocus.
                        DistributionViewModel.cmd.SaveNewState();
                        ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "计算工程量", "", HuanSuan.QianDuan);
                        break;
                    case "txteqx":
                        if (item.Text == lastValue)
                        {
                            return;
                        }
                        DistributionViewModel.cmd.SaveNewState();
                        ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "增加偏移量", "", HuanSuan.QianDuan);
                        break;
                    case "txtks1":
                        if (item.Text == lastValue)
                        {
                            return;
                        }
                        DistributionViewModel.cmd.SaveNewState();
                        ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "修改开始桩号", "", HuanSuan.QianDuan);
                        break;
                    case "txtks2":
                        if (item.Text == lastValue)
                        {
                            return;
                        }
                        DistributionViewModel.cmd.SaveNewState();
                        ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "修改开始桩号", "", HuanSuan.QianDuan);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        private bool IsSupplyQdCode(string a)
        {
            // Delegates the check on the code string to GcFuctionHelper.SupplyQD_BH.
            return GcFuctionHelper.SupplyQD_BH(a);
        }

        #region 措施清单
        /// <summary>
        /// 措施清单
        /// </summary>
        public ObservableCollection<CostItem3> ListCsqd
        {
            get { return zhysList; }
            set
            {
                // The notification is raised only when a different collection reference is
                // assigned. Assigning the same instance again does not refresh the bindings.
                if (zhysList != value)
                {
                    zhysList = value;
                    OnPropertyChanged("ListCsqd");
                }
            }
        }

        public void XianShiMbgjCsqd()
        {
        }

        /// <summary>
        /// 措施清单双击事件
        /// </summary>
        public void Csqd_DbClick(object sender)
        {
            // The sender is cast directly, so this handler expects a C1FlexGrid.
            var Cxmmb = (C1.WPF.FlexGrid.C1FlexGrid)sender;

            var item1 = Cxmmb.Rows[Cxmmb.Selection.Row].DataItem as CostItem3;

            if (item1 != null)
            {
                // The row's Xh, Bh, Mc and Dw are shown joined by spaces, while its Ysid goes into
                // TxtCSQD.Tag, keeping the chosen item's id apart from the display text.
                AuxiliaryView.MobanGjView.Txt_DeBh.Text = item1.Xh + " " + item1.Bh + " " + item1.Mc + " " + item1.Dw; ;
                AuxiliaryView.MobanGjView.TxtCSQD.Tag = item1.Ysid;
            }
            // The drop-down closes even when the row holds no CostItem3.
            AuxiliaryView.MobanGjView.TxtCSQD.IsDropDownOpen = false;

        }

        public void ChkQdqd()
        {
            // IsChecked is a nullable bool, and only true disables TxtCSQD; false or null leaves
            // it enabled.
            if (AuxiliaryView.MobanGjView.OptCurrentQD.IsChecked == true)
            {
                AuxiliaryView.MobanGjView.TxtCSQD.IsEnabled = false;
            }
            else
            {
                AuxiliaryView.MobanGjView.TxtCSQD.IsEnabled = true;
            }
        }
        #endregion
        //选择措施清单
        private void TxtCsqd_SelectionChanged(object a, SelectionChangedEventArgs b)
        {
            try
            {
                XianShiMbgjCsqd();
            }
            catch
            {

            }
        }

        private void Grid_SelectionChanged(object a, CellRangeEventArgs b)
        {
            C1FlexGrid grid = a as C1FlexGrid;
            // Resizes the height of the newly selected row to fit its content. Senders that are
            // not a C1FlexGrid are ignored.
            if (grid != null) grid.AutoSizeRow(grid.Selection.Row);
        }

        /// <summary>
        /// Runs before the grid handles the key. Enter steps through a fixed order of cells, Down
        /// on the last row calls btnxz2_Click, Ctrl+C and Ctrl+V copy or paste a row, and F4, F7,
        /// F8 and F9 act in the Jss column.
        /// </summary>
        public void dg_Jss_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var keyBoard = e.Key;
            var dg_q = sender as C1FlexGrid;
            // In the WPF Key enum, values up to Key.Down cover keys such as Back, Tab, Return,
            // Escape, Space, Home, End and the arrows, while letters and function keys are larger
            // and skip this block. Within it, only Return and Down go on; every other such key
            // returns at once and is left to the grid.
            if (keyBoard <= Key.Down)
            {
                if (keyBoard == Key.Return)
                {
                    var rowIndex = dg_q.Selection.Row;
                    // Enter navigation depends on the bound property name of the current column,
                    // and unbound columns stop here.
                    string colClac = dg_q.Columns[dg_q.Selection.Column].BoundPropertyName;
                    if (colClac == null)
                    {
                        return;
                    }
                    switch (colClac)
                    {
                        case "Hbfs":
                        case "Extracl":
                            // FinishEditing(false) commits the cell edit before the selection
                            // moves.
                            dg_q.FinishEditing(false);
                            // Example with IsInputByEnter on: Enter in Hbfs goes to Extracl on the
                            // same row, and Enter in Extracl goes to Hbfs on the next row. With it
                            // off, Enter in Hbfs goes straight to Hbfs on the next row.
                            if (colClac == "Extracl" || !GlobalZaoJia.gSet.UserDef.Basic.IsInputByEnter)
                            {
                                if (dg_q.Selection.Row == dg_q.Rows.Count - 1)
                                {
                                    // On the last row, btnxz2_Click runs before rowIndex + 1 is
                                    // selected.
                                    btnxz2_Click(null, null);
                                }
                                dg_q.Select(rowIndex + 1, dg_q.Columns["Hbfs"].Index, true);
                            }
                            else
                            {
                                dg_q.Select(rowIndex, dg_q.Columns["Extracl"].Index, true);
                            }
                            break;
                        // Je leads to Dj, and Dj leads to Hbfs, both on the same row.
                        case "Je":
                            dg_q.FinishEditing(false);
                            dg_q.Select(rowIndex, dg_q.Columns["Dj"].Index, true);
                            break;
                        case "Dj":
                            dg_q.FinishEditing(false);
                            dg_q.Select(rowIndex, dg_q.Columns["Hbfs"].Index, true);
                            break;
                        default:
                            dg_q.FinishEditing(false);
                            // In any other column Enter only commits, unless the cell is in the
                            // last column. There it moves to Extraje on the next row, calling
                            // btnxz2_Click first on the last row.
                            if (dg_q.Selection.Column == dg_q.Columns.Count - 1)
                            {
                                if (dg_q.Selection.Row == dg_q.Rows.Count - 1)
                                {
                                    btnxz2_Click(null, null);
                                }

                                dg_q.Select(rowIndex + 1, dg_q.Columns["Extraje"].Index, true);
                                return;
                            }
                            break;
                    }
                }
                else if (keyBoard == Key.Down)
                {
                    // Down on the last row calls btnxz2_Click and stops. On other rows it falls
                    // through and returns further down, leaving the move to the grid.
                    if (dg_q.Selection.Row == dg_q.Rows.Count - 1)
                    {
                        btnxz2_Click(null, null);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            dg_q.FindName("");
            if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                switch (e.Key)
                {

                    case Key.C:
                        //单行复制数据
                        if (IsNeedCallEdit == false && AuxiliaryView.GongchengliangView.btnLock.IsChecked == false)
                        {
                            CopyItemsToClipboard();
                            e.Handled = true;
                        }
                        break;
                    case Key.V:
                        //单行粘贴数据
                        if (IsNeedCallEdit == false && AuxiliaryView.GongchengliangView.btnLock.IsChecked == false)
                        {
                            MenuPaste_GCL();
                            e.Handled = true;
                        }
                        break;
                }
            if (e.Key == Key.Down)
            {
                return;
            }
            if (dg_q.Rows.Count == 0)
            {
                return;
            }
            if (dg_q.Selection.Row == -1)
            {
                return;
            }
            // Enter was dealt with above, so only other keys reach the function-key shortcuts.
            if (e.Key != Key.Return)
            {
                // The F-key shortcuts apply only in the Jss (formula) column.
                if (dg_q.Selection.Column == dg_q.Columns["Jss"].Index)
                {
                    //F7 插入左括号
                    if (e.Key == Key.F7)
                    {
                        // Opens the editor when the cell is not being edited, so that the bracket
                        // goes into the editor's text box.
                        if (dg_q.ActiveEditor == null)
                        {
                            dg_q.StartEditing(true);
                        }
                        if (dg_q.ActiveEditor is Border border)
                        {

                            TextBox textBox = border.Child as TextBox;
                            // The caret position is passed by ref so InsertBrackets can report
                            // where the caret belongs. It is set back after Text is replaced,
                            // since replacing Text does not keep the caret.
                            int selindex = textBox.SelectionStart;
                            textBox.Text = GcFuctionHelper.InsertBrackets(textBox.Text, 2, ref selindex, textBox.SelectedText);
                            textBox.SelectionStart = selindex;
                        }
                        return;
                    }
                    //F8 插入右括号
                    if (e.Key == Key.F8)
                    {
                        if (dg_q.ActiveEditor == null)
                        {
                            dg_q.StartEditing(true);
                        }
                        if (dg_q.ActiveEditor is Border border)
                        {

                            TextBox textBox = border.Child as TextBox;
                            int selindex = textBox.SelectionStart;
                            // Mode 1 here, 2 for F7 and 3 for F9 tell InsertBrackets which bracket
                            // form to insert around the selected text.
                            textBox.Text = GcFuctionHelper.InsertBrackets(textBox.Text, 1, ref selindex, textBox.SelectedText);
                            textBox.SelectionStart = selindex;
                        }
                        return;
                    }
                    //F9 插入括号
                    if (e.Key == Key.F9)
                    {
                        if (dg_q.ActiveEditor == null)
                        {
                            dg_q.StartEditing(true);
                        }
                        if (dg_q.ActiveEditor is Border border)
                        {

                            TextBox textBox = border.Child as TextBox;
                            int selindex = textBox.SelectionStart;
                            textBox.Text = GcFuctionHelper.InsertBrackets(textBox.Text, 3, ref selindex, textBox.SelectedText);
                            textBox.SelectionStart = selindex;
                        }
                        return;
                    }
                    //F4 插入四则运算
                    if (e.Key == Key.F4)
                    {
                        // F4 is the only shortcut here without a return, and nothing follows it in
                        // the method.
                        btncr2_Click(null, null);
                    }
                }
            }
        }

        public void chkXtsl_Click()
        {
            // IsChecked is a nullable bool, so only true shows the extracyj column; false or null
            // hide it.
            if (AuxiliaryView.GongchengliangView.ChkXtsl.IsChecked == true)
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsShowJssxtsl = true;
                // The user setting and the column visibility are kept in step. The setting is then
                // saved under the key "IsShowJssxtsl", so the choice survives a restart.
                AuxiliaryView.GongchengliangView.dg_Jss.Columns["extracyj"].Visible = true;
            }
            else
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsShowJssxtsl = false;
                AuxiliaryView.GongchengliangView.dg_Jss.Columns["extracyj"].Visible = false;
            }
            Models.Settings.getInstance().SaveConfigUserDefBasicSingle("IsShowJssxtsl");

        }
        public ProjectQuantityItem SelectedCostItem
        {
            // Backed by gcljssItem; the notification is raised only when a different item
            // reference is assigned.
            get { return gcljssItem; }
            set
            {
                if (gcljssItem != value)
                {
                    gcljssItem = value;
                    OnPropertyChanged("SelectedCostItem");
                }
            }
        }
    }
}
