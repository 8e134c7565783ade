/*
 * Drives a dialog that lists the items of gDicFbfx in a grid and, for each ticked item whose Fbcch
 * is 0, either adds a negative total-weight line (Bh "99") to gDicDezc or takes that line back
 * out. The constructor hooks the view's Loaded, button and grid-edit events. On load the grid is
 * filled, then rows whose Ysid matches an RcjLb 3 line with TsType_zhfy in its Mc are ticked.
 * Apply and Restore follow the same path: disable both buttons, start a fresh UndoRedoData, change
 * gDicDezc for each row, call GcDataArrange.ChuliDezc, set gDicIsCal, recalculate the touched
 * items through CalDingEValue and insert one undo step.
 */
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Keeps no cost data of its own beyond RowItems and the current undo record; every edit goes
    /// to project data reached through the view.
    /// </summary>
    public class frmShangPingTKBCFViewModel : ModelBase
    {
        /// <summary>
        /// Every handler reads project data through view.gongchengView.vm, so the view passed in
        /// must already carry that link when any handler runs.
        /// </summary>
        frmShangPingTKBCF view;
        public frmShangPingTKBCFViewModel(frmShangPingTKBCF _Sptkbcf)
        {
            view = _Sptkbcf;
            // Created once here and refilled in place by LoadData, so the grid's ItemsSource keeps
            // pointing at this same collection.
            this.RowItems = new ObservableCollection<DropdownItem>();
            view.Loaded += View_Loaded;
            view.CmdZDTX.Click += BtnZDTX_Click;
            view.CmdClear.Click += CmdClear_Click;
            view.CmdQuit.Click += BtnQuit_Click;
            view.CmdApply.Click += CmdApply_Click;
            view.CmdHuiFu.Click += CmdHuiFu_Click;
            // Hooked so that only the tick-box column accepts edits.
            view.dg_zhys.BeginningEdit += Dg_zhys_BeginningEdit;
            #region 初始化表格控件
            view.dg_zhys.SetFgDefault(SelectionMode.RowRange);
            C1FlexGrid dg_menu = view.dg_zhys;

            dg_menu.CellFactory = new SptclCellFactory("lb", 2);

            // Users can drag columns to reorder them, but not rows.
            dg_menu.AllowDragging = AllowDragging.Columns;
            #endregion
        }
        private void CmdHuiFu_Click(object sender, RoutedEventArgs e)
        {
            // With no rows the handler returns before the buttons are disabled, so they stay
            // enabled.
            if (RowItems.Count == 0) return;
            view.CmdApply.IsEnabled = false;
            view.CmdHuiFu.IsEnabled = false;
            view.Cursor = Cursors.Wait;
            try
            {
                //撤销恢复
                this.undoRedoData = new UndoRedoData();
                //重新计算的指引记录保存集合
                System.Collections.Generic.List<CostItem3> recalcList = new System.Collections.Generic.List<CostItem3>();
                foreach (var rowItem in RowItems)
                {
                    // Only ticked rows with Fbcch equal to 0 are processed; other rows are neither
                    // changed nor recalculated.
                    if (rowItem.IsSelected && rowItem.Data.Fbcch == 0)
                    {
                        recalcList.Add(rowItem.Data);
                        // The "[工料] " lines are registered as Modify ahead of the Sl change below.
                        undoRedoData.AddData(view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.PbParent == null
                        && h.Mc.IndexOf("[工料] ") >= 0 && h.Ysid == rowItem.Data.Ysid).ToArray(),
                                             Operate.Modify, isarray: true, nc: NeedCal.YES);
                        foreach (var s in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.PbParent == null
                        && h.Mc.IndexOf("[工料] ") >= 0 && h.Ysid == rowItem.Data.Ysid))
                        {
                            // Reverses Apply, which moved Sl into Desl and set Sl to 0; for
                            // example, after Apply Sl is 0 and Desl 2.5, and here Sl becomes 2.5
                            // again.
                            s.Sl = s.Desl;
                        }
                        // The total-weight lines (Bh "99") are recorded with Operate.Delete before
                        // RemoveAll drops them from gDicDezc. The order matters: once they are
                        // removed, the query finds nothing to record.
                        undoRedoData.AddData(view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.PbParent == null
                        && h.Mc.IndexOf(ZaoJia_GC_Dezc_TsType.TsType_zhfy) >= 0 && h.Bh == "99" && h.Ysid == rowItem.Data.Ysid).ToArray(),
                                             Operate.Delete, isarray: true, nc: NeedCal.YES);
                        view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.RcjLb == 2 && h.PbParent == null
                        && h.Mc.IndexOf(ZaoJia_GC_Dezc_TsType.TsType_zhfy) >= 0 && h.Bh == "99" && h.Ysid == rowItem.Data.Ysid);

                        // Runs for the row once its lines for that Ysid are in their final state.
                        GcDataArrange.ChuliDezc(view.gongchengView.vm.xmProject_Data, view.gongchengView.vm.Dwgc_property, rowItem.Data);
                    }
                }
                // gDicIsCal is set just ahead of recalculating the items collected in recalcList.
                view.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                view.gongchengView.vm.xmProject_Data.cal.CalDingEValue(view.gongchengView.vm.Dwgc_property.GcGuid, recalcList);
                // The completion message appears before the undo state is saved and inserted.
                MessageBox.Show($"重新整理完成，等待操作!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                undoRedoData.SaveNewState();
                view.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "重新整理", "", HuanSuan.No);
            }
            catch (Exception ex)
            {
                // On failure SaveNewState and InsertInUnDoRedo are skipped, so no undo step is
                // added.
                MessageBox.Show($"重新整理错误！\n{ex.Message}\n", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                view.CmdApply.IsEnabled = true;
                view.CmdHuiFu.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
            }
            // Reached on both the success and the error path, so the buttons and cursor are
            // restored either way.
            view.CmdApply.IsEnabled = true;
            view.CmdHuiFu.IsEnabled = true;
            view.Cursor = Cursors.Arrow;
        }
        private void CmdApply_Click(object sender, RoutedEventArgs e)
        {
            if (RowItems.Count == 0) return;
            view.CmdApply.IsEnabled = false;
            view.CmdHuiFu.IsEnabled = false;
            view.Cursor = Cursors.Wait;
            try
            {
                //撤销恢复
                this.undoRedoData = new UndoRedoData();
                // Collects each new total line so that all of them enter the undo step as one Add
                // batch after the loop.
                System.Collections.Generic.List<CostItem> Dication_Dezc_List = new System.Collections.Generic.List<CostItem>();
                //重新计算的指引记录保存集合
                System.Collections.Generic.List<CostItem3> recalcList = new System.Collections.Generic.List<CostItem3>();
                foreach (var rowItem in RowItems)
                {
                    if (rowItem.IsSelected && rowItem.Data.Fbcch == 0)
                    {
                        recalcList.Add(rowItem.Data);
                        // Any earlier total line for this Ysid is dropped first, so repeated Apply
                        // leaves one line per item and BuChongRCJ does not count the old line's
                        // RcjID.
                        view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.RcjLb == 2 && h.PbParent == null && h.Mc.IndexOf(ZaoJia_GC_Dezc_TsType.TsType_zhfy) >= 0 && h.Bh == "99" && h.Ysid == rowItem.Data.Ysid);
                        // Moves each nonzero "[工料] " quantity into Desl and sets Sl to 0; Restore
                        // copies Desl back. Lines already at Sl 0 keep their Desl.
                        foreach (var splitItem in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.PbParent == null && h.Mc.IndexOf("[工料] ") >= 0 && h.Sl != 0 && h.Ysid == rowItem.Data.Ysid))
                        {
                            splitItem.Desl = splitItem.Sl;
                            splitItem.Sl = 0;
                        }
                        // ljl sums XHj over this Ysid's RcjLb 3 lines whose Mc contains TsType_gl;
                        // for example, lines with XHj 120 and 80 give 200.
                        decimal ljl = new decimal();
                        foreach (var s in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 3 && h.PbParent == null
                        && h.Mc.IndexOf(ZaoJia_GC_Dezc_TsType.TsType_gl) >= 0 && h.Ysid == rowItem.Data.Ysid))
                        {
                            ljl += s.XHj;
                        }
                        // BuChongRCJ sets only Ysid and the next free RcjID; every other field is
                        // assigned below.
                        CostItem newDicDezc = BuChongRCJ(rowItem.Data);
                        newDicDezc.Bh = "99";
                        newDicDezc.Ysid = rowItem.Data.Ysid;
                        newDicDezc.Sjxh = 50000;
                        newDicDezc.RcjLb = 2;
                        newDicDezc.SpecLB = 0;
                        newDicDezc.Tzbz = "";
                        newDicDezc.Mc = ZaoJia_GC_Dezc_TsType.TsType_zhfy;
                        newDicDezc.Dw = "吨";
                        // With Sl at -1 and the prices at ljl, the line's XHj is -ljl: for ljl 200
                        // it carries Dej 200 and XHj -200.
                        newDicDezc.Sl = -1;
                        newDicDezc.Desl = 0;
                        newDicDezc.Dej = ljl;
                        newDicDezc.Xxj = ljl;
                        newDicDezc.XHj = -ljl;
                        newDicDezc.IsChaiFen = false;
                        newDicDezc.PbLb = 0;
                        newDicDezc.Ysid_Gl = 0;
                        newDicDezc.Csdj = ljl;
                        newDicDezc.Hsdj = ljl;
                        newDicDezc.Sjfl = 0;
                        // The new line is in gDicDezc before ChuliDezc runs for this row.
                        view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(newDicDezc);
                        Dication_Dezc_List.Add(newDicDezc);
                        GcDataArrange.ChuliDezc(view.gongchengView.vm.xmProject_Data, view.gongchengView.vm.Dwgc_property, rowItem.Data);
                    }
                }
                // Runs once after all rows are done, passing an empty array when no row qualified.
                undoRedoData.AddData(Dication_Dezc_List.ToArray(),
                                                            Operate.Add, isarray: true, nc: NeedCal.YES);
                view.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                view.gongchengView.vm.xmProject_Data.cal.CalDingEValue(view.gongchengView.vm.Dwgc_property.GcGuid, recalcList);
                undoRedoData.SaveNewState();
                view.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedoData, "插入重量加总行", "", HuanSuan.No);
            }
            catch (Exception ex)
            {
                // On failure the undo step is not inserted, but the code after the catch still
                // runs.
                MessageBox.Show($"插入重量加总行错误！\n{ex.Message}\n", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // Placed after the try/catch, so this message shows on both paths, followed by
            // restoring the buttons and cursor.
            MessageBox.Show($"重量加总行插入完成，等待操作!", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            view.CmdApply.IsEnabled = true;
            view.CmdHuiFu.IsEnabled = true;
            view.Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// Builds a bare CostItem for _zhys.Ysid with the next RcjID among the gDicDezc lines of
        /// that Ysid: with RcjIDs 3 and 7 present the new one is 8, and with none it is 1.
        /// </summary>
        private CostItem BuChongRCJ(CostItem3 _zhys)
        {
            int newRCJ_Index = 1;
            System.Collections.Generic.IEnumerable<CostItem> ShijiDeZaoJia_s = view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == _zhys.Ysid);
            if (ShijiDeZaoJia_s.Any())
            {
                // The Any() check above keeps Max from running on an empty sequence, where it
                // would throw.
                newRCJ_Index = ShijiDeZaoJia_s.Select(h => h.RcjID).Max() + 1;
            }
            CostItem result = new CostItem
            {
                Ysid = _zhys.Ysid,
                RcjID = newRCJ_Index
            };
            return result;
        }

        private void BtnQuit_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without touching project data.
            view.Close();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();

            BtnZDTX_Click(null, null);//一定要在表格的数据准备好的时候选执行

        }
        public ObservableCollection<DropdownItem> RowItems
        {
            get { return _ZhysXiangZi; }
            set
            {
                // Notification fires only when a different collection is assigned, not when items
                // inside it change.
                if (this._ZhysXiangZi != value)
                {
                    _ZhysXiangZi = value;
                    OnPropertyChanged("RowItems");
                }
            }
        }
        /// <summary>
        /// Only the IsSelected column can be edited. Every other column's edit is cancelled, so the grid
        /// is read-only apart from the tick box.
        /// </summary>
        private void Dg_zhys_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid dg_menu = sender as C1FlexGrid;
            // Out-of-range row or column indexes return without cancelling the edit.
            if (e.Row >= dg_menu.Rows.Count || e.Row < 0) return;
            if (e.Column >= dg_menu.Columns.Count || e.Column < 0) return;
            String column_name = dg_menu.Columns[e.Column].BoundPropertyName;
            // The column is identified by its bound property name, so this still works after
            // columns are dragged into a new order.
            if (column_name != "IsSelected")
            {
                e.Cancel = true;
            }

        }
        private void CmdClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns at once on an empty collection; any exception while unticking is
                // swallowed.
                if (RowItems.Count == 0) return;
                foreach (var rowItem in RowItems)
                {
                    rowItem.IsSelected = false;
                }
            }
            catch (Exception)
            {

            }
        }
        private void BtnZDTX_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ticks each grid row whose Ysid matches a gDicDezc line with TsType_zhfy in Mc,
                // RcjLb 3 and no PbParent. It walks dg_zhys.Rows, so it finds nothing until
                // LoadData has bound the grid. A row matching several lines is simply set to true
                // again.
                foreach (var temp in from item in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc.IndexOf(ZaoJia_GC_Dezc_TsType.TsType_zhfy) >= 0 && h.RcjLb == 3 && h.PbParent == null)
                                     from r in this.view.dg_zhys.Rows
                                     let rowItem = r.DataItem as DropdownItem
                                     where item.Ysid == rowItem.Data.Ysid
                                     select rowItem)
                {
                    temp.IsSelected = true;
                }
            }
            catch (Exception)
            {

            }
        }


        private void LoadData()
        {
            try
            {
                // Clears and refills the same collection on each load, and every row starts
                // unticked.
                if (RowItems != null) RowItems.Clear();
                foreach (CostItem3 s in view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    DropdownItem tt = new DropdownItem();
                    tt.IsSelected = false;
                    tt.Data = s;
                    RowItems.Add(tt);
                }
                // Binding here creates the grid rows that auto-select walks afterwards.
                view.dg_zhys.ItemsSource = RowItems;
                if (view.dg_zhys.Rows.Count > 0)
                {
                    // Selects row 0, column 2, but only when the grid has at least one row.
                    view.dg_zhys.Select(0, 2);
                }
                view.dg_zhys.AutoSizeRows(view.dg_zhys.Rows, 5);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Backing field for RowItems; it is replaced only through the RowItems setter.
        /// </summary>
        private ObservableCollection<DropdownItem> _ZhysXiangZi;
        // 设置撤销恢复的全局辅助类
        private UndoRedoData undoRedoData;
    }
}
