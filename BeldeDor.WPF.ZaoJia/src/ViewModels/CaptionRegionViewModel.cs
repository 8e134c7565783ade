/*
 * Drives a form that lists the project's cost items in a FlexGrid, where the user ticks rows and
 * copies a name between each ticked item and its single matching resource row. The form's intLx
 * sets the direction of the copy. The constructor configures the grid and attaches the button and
 * grid handlers. Loaded then sets the title and calls get_Data, which binds Items to the project's
 * gDicFbfx collection and unticks every row. Apply records each edit in a new UndoRedoData, pushes
 * it onto the project's undo stack, recalculates the project only if something changed, reports
 * the error count and closes the form.
 */
using ActiproSoftware.Windows.Controls.Docking;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public  class CaptionRegionViewModel : ModelBase
    {
        /// <summary>
        /// The form this view model drives; its grid, buttons and project view must already exist,
        /// because the constructor attaches handlers to them.
        /// </summary>
        private frmZiMuQZhCMC _zmqzc { get; set; }
        /// <summary>
        /// A new instance is created on each Apply, so every Apply becomes its own undo step.
        /// </summary>
        private UndoRedoData _UndoRedoData { get; set; }

        /// <summary>
        /// Raises change notification only when a different collection instance is assigned;
        /// setting the same instance again is ignored.
        /// </summary>
        public ObservableCollection<CostItem3> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                if (_Items != value)
                {
                    _Items = value;
                    OnPropertyChanged("Items");
                }
            }
        }
        private ObservableCollection<CostItem3> _Items = new ObservableCollection<CostItem3>();

        /// <summary>
        /// Only grid setup and handler wiring happen here; the rows are loaded later, when the form
        /// raises Loaded.
        /// </summary>
        public CaptionRegionViewModel(frmZiMuQZhCMC _zmqzc)
        {
            this._zmqzc = _zmqzc;
            Items = new ObservableCollection<CostItem3>();
            _zmqzc.fg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _zmqzc.fg_zhys.CellFactory = new ZhysCellFactory("自定义单位列", 1);
            _zmqzc.Loaded += Fhs_Loaded;
            _zmqzc.fg_zhys.BeginningEdit += Fg_BeginningEdit;
            _zmqzc.CmdSelectAll.Click += CmdSelectAll_Click;
            _zmqzc.CmdClear.Click += CmdClear_Click;
            _zmqzc.CmdSelectQuYu.Click += CmdSelectQuYu_Click;
            _zmqzc.CmdExit.Click += CmdExit_Click;
            _zmqzc.CmdApply.Click += CmdApply_Click;
        }

        /// <summary>
        /// intLx 1 and 2 each set a title; any other value keeps the current title, and Apply then
        /// only closes the form.
        /// </summary>
        private void Fhs_Loaded(object sender, RoutedEventArgs e)
        {
            if (_zmqzc.intLx == 1)
            {
                _zmqzc.ApplicationName = "在其他材料中汇总指定的子目双击项修改";
            }
            else if (_zmqzc.intLx == 2)
            {
                _zmqzc.ApplicationName = "子目自定义材料名复制";
            }
            get_Data();
        }

        private void get_Data()
        {
            try
            {
                Items.Clear(); ;
                // Items now refers to the project's own collection, so ticks and name edits act on
                // the project's items themselves.
                Items = _zmqzc.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx;
                foreach (CostItem3 row in Items)
                {
                    row.IsSel = false;
                }

                // With no rows the range would run from 0 to -1, so sizing is skipped.
                if (Items.Count == 0) return;
                _zmqzc.fg_zhys.AutoSizeRows(0, Items.Count - 1);

            }
            catch (Exception)
            {
            }
        }

        private void CmdApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _UndoRedoData = new UndoRedoData();
                int errCount = 0;
                bool IsCal = false;
                if (_zmqzc.intLx == 1)
                {
                    // Only ticked items with Fbcch equal to 0 are processed, and their matches are
                    // the ListRcj rows with RcjLb 2 and RcjLbMx 1. Exactly one match is edited,
                    // more than one adds to errCount, and none is skipped without counting. For
                    // example, ticked items with 1, 2 and 0 matches give one edit and errCount 1.
                    foreach (CostItem3 temp in Items.Where(h => h.IsSel && h.Fbcch == 0))
                    {
                        var rows = temp.ListRcj.Where(h => h.RcjLb == 2 && h.RcjLbMx == 1).ToList();
                        if (rows.Count == 1)
                        {
                            // The row is recorded before its Mc changes, so undo can restore the
                            // old name.
                            _UndoRedoData.AddData(rows[0], Operate.EDITED);
                            //赋值
                            rows[0].Mc = temp.Zhmc.Replace("（"+ "子目名" + "）","");
                            IsCal = true;
                        }
                        else if (rows.Count > 1)
                        {
                            errCount++;
                        }
                    }
                    // The undo entry is saved and inserted even when no row was edited.
                    _UndoRedoData.SaveNewState();
                    _zmqzc.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_UndoRedoData,"子目自定义材料名复制");
                    if (IsCal)
                    {
                        // The full recalculation for this project's GcGuid runs only if at least
                        // one name was copied.
                        _zmqzc.gongchengView.vm.xmProject_Data.cal.CalAll(_zmqzc.gongchengView.vm.Dwgc_property.GcGuid);
                    }
                    if (errCount>0)
                    {
                        System.Windows.Forms.MessageBox.Show("子目自定义材料名复制完成，其中有 "+ errCount+ " 行材料名未赋值成功，请检查材料名行用户输入项目是否为空或者是多行！","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("子目自定义材料名复制完成，没有发生错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (_zmqzc.intLx == 2)
                {
                    // Same selection and matching rules as intLx 1, but the copy runs the other
                    // way: the resource row's Mc becomes the item's Zhmc.
                    foreach (CostItem3 temp in Items.Where(h => h.IsSel && h.Fbcch == 0))
                    {
                        var rows = temp.ListRcj.Where(h => h.RcjLb == 2 && h.RcjLbMx == 1).ToList();
                        if (rows.Count == 1)
                        {
                            // The item, not the resource row, is recorded, because the item is the
                            // object that changes here.
                            _UndoRedoData.AddData(temp, Operate.EDITED);
                            //赋值
                            temp.Zhmc = rows[0].Mc;
                            IsCal = true;
                        }
                        else if (rows.Count > 1)
                        {
                            errCount++;
                        }
                    }
                    _UndoRedoData.SaveNewState();
                    _zmqzc.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_UndoRedoData, "子目自定义材料名复制");
                    if (IsCal)
                    {
                        _zmqzc.gongchengView.vm.xmProject_Data.cal.CalAll(_zmqzc.gongchengView.vm.Dwgc_property.GcGuid);
                    }
                    if (errCount > 0)
                    {
                        System.Windows.Forms.MessageBox.Show("子目自定义材料名复制完成，其中子目名替换有 " + errCount + " 行材料名未赋值成功，请检查材料名行用户输入项目是否为空或者是多行！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("子目自定义材料名复制完成，没有发生错误！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

                // The form closes after Apply in every case, including intLx values that have no
                // branch.
                _zmqzc.Close();
            }
            catch (Exception)
            {
            }
        }

        private void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            _zmqzc.Close();
        }
        private void CmdSelectQuYu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Adds the grid's selected rows to the ticked set and leaves other ticks as they
                // are; it does nothing when the grid has no current row.
                if (_zmqzc.fg_zhys.Selection.Row < 0) return;
                foreach (CostItem3 row in _zmqzc.fg_zhys.SelectedItems)
                {
                    row.IsSel = true;
                }
            }
            catch (Exception)
            {
            }
        }
        private void CmdClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unticks every item, not just the selected rows, but only when the grid has a
                // current row.
                if (_zmqzc.fg_zhys.Selection.Row < 0) return;
                foreach (CostItem3 row in Items)
                {
                    row.IsSel = false;
                }
            }
            catch (Exception)
            {
            }
        }
        private void CmdSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ticks every item, but only when the grid has a current row.
                if (_zmqzc.fg_zhys.Selection.Row < 0) return;
                foreach (CostItem3 row in Items)
                {
                    row.IsSel = true;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Cancels editing in every column except the one bound to Bz. An out-of-range row or
        /// column index returns early without cancelling the edit.
        /// </summary>
        private void Fg_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            //不再当前行 退出 或越界退出
            if (e.Row >= fg.Rows.Count || e.Row < 0)
            {
                return;
            }
            //不再当前列 退出 或越界退出
            if (e.Column >= fg.Columns.Count || e.Column < 0)
            {
                return;
            }
            string column = fg.Columns[e.Column].BoundPropertyName;
            switch (column)
            {

                case "Bz":
                    break;
                default:
                    e.Cancel = true;
                    break;
            }

        }


    }

}
