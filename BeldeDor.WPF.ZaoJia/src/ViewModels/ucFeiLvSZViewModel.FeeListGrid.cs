/*
 * Handles the fee-rate screen's grid events and fills its detail panes. Selecting a fee-list row
 * goes through OnGridSelectionChanged and RefreshByQfid into DingWeiFlMx. DingWeiFlMx either
 * builds the summary grid from the project's 汇总 rows or shows that row's cost items and its fee
 * category. Editing the Gclb cell is handled by OnCellEditStarting and then OnCellEditEnding3,
 * which share IsEditPending, PreviousCellText and cmd: the first wraps the row in an undo record,
 * and the second applies the change, refreshes the panes and pushes the record onto the project's
 * undo/redo stack. The remaining members publish the grouped category view and the grid data
 * sources.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Inquiry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Any open cell edit is committed first; the click is handed to MouseRightSelectRow only
        /// when the grid has a current row and at most one selected item, so a multi-row selection
        /// is left as it is.
        /// </summary>
        private void OnGridMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as C1FlexGrid;
            if (null != grid)
            {
                grid.FinishEditing();
                if (grid.Selection.Row < 0)
                {
                    return;
                }
                if (grid.SelectedItems.Count > 1)
                {
                    return;
                }
                e.MouseRightSelectRow(grid);
            }
        }
        /// <summary>
        /// Unlike OnGridMouseRightButtonDown, this variant commits the edit and hands the click to
        /// MouseRightSelectRow without checking the row or the selection.
        /// </summary>
        private void OnGridMouseRightSelect(object sender, MouseButtonEventArgs e)
        {
            var flexgrid = sender as C1FlexGrid;
            flexgrid.FinishEditing();
            e.MouseRightSelectRow(flexgrid);
        }

        private void OnGridSelectionChanged(object sender, CellRangeEventArgs e)
        {
            // _ChannelEditItem holds the last handled selection; repeated selection-changed events for
            // the same item return here and do not rebuild the detail panes.
            if (JjcxList_Sel == _ChannelEditItem)
            {
                return;
            }
            _ChannelEditItem = JjcxList_Sel;
            if (JjcxList_Sel == null)
            {
                return;
            }
            // The Qfid is passed along, but RefreshByQfid redraws from the fee-list grid's current
            // selection.
            RefreshByQfid(JjcxList_Sel.Qfid);
        }

        /// <summary>
        /// Rebuilds the detail area from the row selected in dg_fllb; with no selected row (index
        /// -1) nothing changes. The panes are collapsed first, and only the branch matching the
        /// row's Lb value makes its own panes visible again.
        /// </summary>
        public void DingWeiFlMx()
        {
            int rowIndex = FeeRateView.dg_fllb.Selection.Row;
            if (rowIndex >= 0)
            {
                FeeRateView.dg_flAll.Visibility = Visibility.Collapsed;
                FeeRateView.dg_flmx.Visibility = Visibility.Collapsed;
                FeeRateView.tBbl.Visibility = Visibility.Collapsed;
                var grow = FeeRateView.dg_fllb.Rows[rowIndex];
                if (grow["Lb"].ToString() == "汇总")
                {
                    //说明是汇总做法
                    FeeRateView.dg_flAll.Visibility = Visibility.Visible;
                    // ListGcAllFl is cleared too, so each call lists the summary rows once.
                    FeeRateView.dg_flAll.Rows.Clear();
                    ListGcAllFl.Clear();
                    if (FeeRateView.DockWork.Children.Contains(FeeRateView.Docfybl))
                    {
                        FeeRateView.DockWork.Children.Remove(FeeRateView.Docfybl);
                    }
                    // Item names (Xmmc) in these three lists are summed into the TotalCost,
                    // GeneralFee and ManagementFeeRate columns respectively, matched by exact
                    // string.
                    var gc1gcj = new List<string> { "安塞-安塞男", "安塞-普男", "安塞-安塞女", "安塞-普女", "安塞-预制安塞", "安塞-预制助行器", "驱动电池-12V48AH", "驱动电池-12V45AH" };
                    var gc3gcj = new List<string> { "扶手-扶手F8竖直", "扶手-扶手F8倾斜", "扶手-扶手F8可收", "扶手-扶手F8可掀", "扶手-扶手脚板分离" };
                    var gcl = new List<string> { "车座带齿-电急停开关", "车座-电急停开关", "控制器-S600", "控制器-S500", };

                    var C1Gcj = FeeRateView.dg_flAll.Columns.FirstOrDefault(p => p.BoundPropertyName.Equals("TotalCost"));
                    var gfGcj = FeeRateView.dg_flAll.Columns.FirstOrDefault(p => p.BoundPropertyName.Equals("GeneralFee"));
                    var glfGcj = FeeRateView.dg_flAll.Columns.FirstOrDefault(p => p.BoundPropertyName.Equals("ManagementFeeRate"));
                    // The three aggregate columns start hidden and are shown only when some
                    // summary row has an item from their list; once shown, they stay shown for the
                    // rest of the loop.
                    if (C1Gcj != null) C1Gcj.Visible = false;
                    if (gfGcj != null) gfGcj.Visible = false;
                    if (glfGcj != null) glfGcj.Visible = false;

                    IEnumerable<CheckedList> grlist = GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.Where(p => p.Mc == "汇总" && p.Qflb == "直线型");
                    foreach (CheckedList result in grlist)
                    {
                        //一个result 是一行
                        CostInquiryViewModel myItem = new CostInquiryViewModel();
                        System.Reflection.PropertyInfo[] propertys = typeof(CostInquiryViewModel).GetProperties();
                        myItem.TotalCost = 0;
                        myItem.GeneralFee = 0;
                        myItem.ManagementFeeRate = 0;
                        // Every property of CostInquiryViewModel is matched against a cost item
                        // with the same Qfid whose Gclb equals the property name. A found item is
                        // stored in that property by reflection, so the property must accept a
                        // CostItem2. Example: items 安塞-普男 with Fl 2 and 安塞-普女 with Fl 3 give
                        // TotalCost 5.
                        foreach (PropertyInfo pro in propertys)
                        {
                            // Column visibility is reset for every row, so the last summary row
                            // processed decides whether each per-property column shows.
                            var colCol = FeeRateView.dg_flAll.Columns.Where(p => p.BoundPropertyName.Equals(pro.Name));
                            CostItem2 xxx = GetDwgcProperty().dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => p.Qfid == result.Qfid && p.Gclb == pro.Name);

                            if (xxx != null)
                            {
                                pro.SetValue(myItem, xxx, null);
                                colCol.ForEach(p => p.Visible = true);
                                if (gc1gcj.Any(p => p == xxx.Xmmc))
                                {
                                    myItem.TotalCost += xxx.Fl;
                                    if (C1Gcj != null) C1Gcj.Visible = true;
                                }
                                if (gc3gcj.Any(p => p == xxx.Xmmc))
                                {
                                    myItem.GeneralFee += xxx.Fl;
                                    if (gfGcj != null) gfGcj.Visible = true;
                                }
                                if (gcl.Any(p => p == xxx.Xmmc))
                                {
                                    myItem.ManagementFeeRate += xxx.Fl;
                                    if (glfGcj != null) glfGcj.Visible = true;
                                }
                            }
                            else
                            {
                                colCol.ForEach(p => p.Visible = false);
                            }

                        }
                        // Label is always 汇总 here because of the filter on grlist.
                        myItem.Label = result.Mc;
                        myItem.Qfid = result.Qfid;
                        ListGcAllFl.Add(myItem);
                    }
                    if (ListGcAllFl.Count > 0)
                    {
                        // Moves the selection to the first summary row while keeping the current
                        // column.
                        FeeRateView.dg_flAll.Select(0, FeeRateView.dg_flAll.Selection.Column);
                    }
                }
                else
                {
                    FeeRateView.dg_flmx.Visibility = Visibility.Visible;
                    FeeRateView.dg_fybl.Visibility = Visibility.Visible;
                    FeeRateView.tBbl.Visibility = Visibility.Visible;
                    FeeRateView.tBbl.IsSelected = true;
                    // The summary branch removes the ratio panel from DockWork. It is put back,
                    // and the slots resized with Ratios, only when it is missing, so it is never
                    // added twice.
                    if (!FeeRateView.DockWork.Children.Contains(FeeRateView.Docfybl))
                    {
                        FeeRateView.DockWork.Children.Add(FeeRateView.Docfybl);
                        FeeRateView.DockWork.ResizeSlots(Ratios);
                    }

                    // The row's Qfid selects its cost items, ordered by Mingxi; together with Gclb
                    // it also picks the fee category.
                    var dataItem = (CheckedList)grow.DataItem;
                    int intQfid = dataItem.Qfid;
                    JjcxItems = new ObservableCollection<CostItem2>(GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Where(p => p.Qfid == intQfid).OrderBy(p => p.Mingxi));
                    SelectFlCategory(dataItem.Qfid, dataItem.Gclb);
                }
            }
        }
        private void OnGridMouseClickEmpty(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Any edit still open in the last active grid, which may be another grid, is committed
        /// before this grid becomes GlobalZaoJia.ActiveFlexGrid.
        /// </summary>
        private void OnCellEditStarting(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            var flexgrid = sender as C1FlexGrid;
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = flexgrid;
            if (e.Row >= flexgrid.Rows.Count || e.Row < 0)
            {
                return;
            }
            if (e.Column >= flexgrid.Columns.Count || e.Column < 0)
            {
                return;
            }
            // IsEditPending is set for any in-range cell, but cmd and PreviousCellText are
            // prepared only for the Gclb column, the only column OnCellEditEnding3 acts on.
            IsEditPending = true;
            var dataItem = flexgrid.Rows[e.Row].DataItem as CheckedList;
            string propName = flexgrid.Columns[e.Column].BoundPropertyName;
            switch (propName)
            {
                case "Gclb":
                    {
                        PreviousCellText = dataItem.Gclb;
                        cmd = new UndoRedoData(dataItem, Operate.Modify, GetDwgcProperty(), false);
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Acts only after OnCellEditStarting has set IsEditPending; otherwise the edit is
        /// cancelled. The flag is cleared at once, so each start pairs with one end.
        /// </summary>
        private void OnCellEditEnding3(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            string strDesc = string.Empty;
            if (!IsEditPending)
            {
                e.Cancel = true;
                return;
            }
            IsEditPending = false;

            var flexgrid = sender as C1FlexGrid;
            if (e.Row >= flexgrid.Rows.Count || e.Row < 0)
            {
                e.Cancel = true;
                return;
            }
            if (e.Column >= flexgrid.Columns.Count || e.Column < 0)
            {
                return;
            }
            var dataItem = flexgrid.Rows[e.Row].DataItem as CheckedList;

            string propName = flexgrid.Columns[e.Column].BoundPropertyName;
            switch (propName)
            {
                case "Gclb":
                    {
                        // An unchanged name ends here without touching data or the undo stack, and
                        // cmd is left unused.
                        if (dataItem.Gclb == PreviousCellText)
                        {
                            return;
                        }
                        var strGclb = dataItem.Gclb;
                        var intQfid = dataItem.Qfid;
                        // The dependent records are changed and registered in cmd first; then the
                        // panes are redrawn and gBoolJjcxfl marks the change.
                        SaveGradeChange(intQfid, strGclb);
                        DingWeiFlMx();
                        strDesc = "修改施工名称";
                        GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                        break;
                    }
                default:
                    return;
            }

            // SaveNewState runs only after SaveGradeChange has added and changed the Glf and Lr
            // records, so it comes after every change this edit makes. The entry is then inserted
            // with HuanSuan.不保存.
            cmd.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(cmd, strDesc, "", HuanSuan.不保存);
        }

        /// <summary>
        /// Copies the new Gclb to the matching JjcxListItems row. It also sets the Fl of the Qfid's
        /// Jjcx_Glf and Lr cost items to the GlAmount and LrAmount of the first FlCategoryItems
        /// entry with that Qfid. If no such entry exists, nothing is changed, not even Gclb. Each
        /// cost item is added to cmd before its Fl is overwritten.
        /// </summary>
        private void SaveGradeChange(int intqfid, string strGclb)
        {
            var MyJjcxItem = FlCategoryItems.FirstOrDefault(p => p.Qfid == intqfid);
            if (MyJjcxItem != null)
            {
                var jjcx = JjcxListItems.FirstOrDefault(p => p.Qfid == intqfid);
                if (jjcx != null) jjcx.Gclb = strGclb;

                CostItem2 xxxx = GetDwgcProperty().dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => p.Qfid == intqfid && p.Gclb == "Jjcx_Glf");
                if (xxxx != null)
                {
                    cmd.AddData(xxxx, Operate.Modify, false);
                    xxxx.Fl = MyJjcxItem.GlAmount;
                }
                xxxx = GetDwgcProperty().dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => p.Qfid == intqfid && p.Gclb == "Lr");
                if (xxxx != null)
                {
                    cmd.AddData(xxxx, Operate.Modify, false);
                    xxxx.Fl = MyJjcxItem.LrAmount;
                }
            }
        }

        /// <summary>
        /// intQfid is not used; DingWeiFlMx reads the selection from dg_fllb.
        /// </summary>
        private void RefreshByQfid(int intQfid)
        {
            DingWeiFlMx();
        }

        /// <summary>
        /// Raises the change notification only when a different view instance is assigned.
        /// </summary>
        public ListCollectionView JjcxFlCollectionView
        {
            get { return groupedView; }
            set
            {
                if (groupedView != value)
                {
                    groupedView = value;
                    OnPropertyChanged("JjcxFlCollectionView");
                }
            }
        }

        /// <summary>
        /// Points the list and fee-category sources at the current project's collections.
        /// </summary>
        public void XianShiFl()
        {
            JjcxListItems = GetDwgcProperty().dwgc_data.gJjcx.gJjcxList;
            QfflListItems = GetDwgcProperty().dwgc_data.gJjcx.QfList;
        }

        /// <summary>
        /// InitJjcxFl runs first so FlCategoryItems is ready before it is wrapped. Grouping by
        /// Label is set inside DeferRefresh, so the view refreshes once when the block ends. The
        /// finished view is then published through JjcxFlCollectionView.
        /// </summary>
        private void BuildJjcxFlView()
        {
            InitJjcxFl();
            var _ListUtilization = new ListCollectionView(FlCategoryItems);
            using (_ListUtilization.DeferRefresh())
            {
                if (_ListUtilization.GroupDescriptions != null)
                {
                    _ListUtilization.GroupDescriptions.Clear();
                    _ListUtilization.GroupDescriptions.Add(new PropertyGroupDescription("Label"));
                }
            }
            JjcxFlCollectionView = _ListUtilization;
        }


        /// <summary>
        /// The ratio grid gets a filtered copy made by ToList, so later changes to JjcxBlList do
        /// not show until this runs again.
        /// </summary>
        void LoadBlItems()
        {
            FeeRateView.dg_fybl.ItemsSource = GlobalZaoJia.gSet.DeData.JjcxBlList.Where(IsWritableBinding).ToList();
        }
    }
}
