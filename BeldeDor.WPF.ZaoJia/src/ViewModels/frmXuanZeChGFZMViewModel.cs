/*
 * Runs a selection dialog whose FlexGrid lists CostItem3 rows taken from one of two collections on
 * the owning view's data, chosen by the rab_Fbfx and rab_Csxm radio buttons. The constructor wires
 * the grid and button events and loads the list without touching the grid. On Loaded, the grid is
 * sized and the row at the window's intRow is selected and scrolled to. Checking IsSel on a row
 * with a positive Fbcch copies that state down to the rows under it. Apply writes the Ysid of
 * every checked row with Fbcch 0 into the window's listYsid and closes the window.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeChGFZMViewModel: ModelBase
    {
        #region 变量区
        /// <summary>
        /// The dialog window this view model drives; it supplies the grid, the buttons, and the
        /// intRow, intLx and listYsid fields used below.
        /// </summary>
        private frmXuanZeChGFZM zscgf;//选择窗体
        #endregion

        #region 属性区
        /// <summary>
        /// Holds the same collection object as the source data, so IsSel changes here change the
        /// shared items.
        /// </summary>
        private ObservableCollection<CostItem3> _VisibleItems;
        public ObservableCollection<CostItem3> VisibleItems
        {
            get{return _VisibleItems;}
            set{
                if (_VisibleItems!=value)
                {
                    _VisibleItems = value;
                    this.OnPropertyChanged("VisibleItems");
                }
            }
        }
        #endregion

        #region 构造函数
        public frmXuanZeChGFZMViewModel(frmXuanZeChGFZM _zscgf)
        {
            zscgf = _zscgf;

            VisibleItems = new ObservableCollection<CostItem3>();
            #region FlexGrid的Coll的样式
            this.zscgf.fg_zhys.SetFgDefault();
            // Edits are limited to the IsSel column by fg_zhys_BeginningEdit; CellEditEnded then
            // passes a header's new state down to its rows.
            this.zscgf.fg_zhys.CellFactory = new ZhysCellFactory("IsSel", 1);
            this.zscgf.fg_zhys.BeginningEdit += fg_zhys_BeginningEdit;
            this.zscgf.fg_zhys.CellEditEnded += fg_zhys_CellEditEnded;


            #endregion

            #region 窗体的事件
            this.zscgf.Loaded += ZscgfLoad_Loaded;

            #region 工具按钮的事件

            zscgf.CmdSelectAll.Click += CmdselectAll_Click;
            zscgf.CmdClear.Click += CmdClear_Click;
            zscgf.CmdSelectQuYu.Click += CmdSelectQuYu_Click;
            zscgf.CmdExit.Click += CmdExit_Click;
            zscgf.CmdApply.Click += CmdApply_Click;
            zscgf.rab_Fbfx.Click += rab_Fbfx_Click;
            zscgf.rab_Csxm.Click += rab_Csxm_Click;
            #endregion
            #endregion

            // Passing false loads and clears the items without refreshing the grid, because the
            // grid is only sized and positioned once the window's Loaded event fires.
            setZsx(false);
        }

        #endregion

        void rab_Csxm_Click(object sender, RoutedEventArgs e)
        {
            setZsx();
        }

        void rab_Fbfx_Click(object sender, RoutedEventArgs e)
        {
            setZsx();
        }

        void CmdApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The list is cleared before anything else, so an empty VisibleItems leaves
                // listYsid empty and the window open.
                zscgf.listYsid.Clear();
                if (VisibleItems.Count == 0) return;
                // Only rows with Fbcch 0 are returned; checked rows with a positive Fbcch count
                // only through the rows under them.
                var selzhys = VisibleItems.Where(h => h.IsSel && h.Fbcch == 0);
                foreach (var item in selzhys)
                {
                    zscgf.listYsid.Add(item.Ysid);
                }
                zscgf.Close();
            }
            catch (Exception)
            {
            }
        }

        void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                zscgf.Close();
            }
            catch (Exception)
            {
            }
        }

        #region 业务

        /// <summary>
        /// 改变子单项Sel状态
        /// </summary>
        public void ChangeIsShow_Click(object sender)
        {
            // The clicked checkbox's parent Grid carries the row item as its DataContext, and its
            // IsChecked state is copied to that item's IsSel.
            var chbox = sender as CheckBox;
            if (chbox == null) return;
            var gridSel = chbox.Parent as Grid;
            if (gridSel != null)
            {
                var item = gridSel.DataContext as CostItem3;
                if (item == null) return;
                item.IsSel = chbox.IsChecked == true;
            }
            ChangeChildrenSel();
        }
        /// <summary>
        /// 改变从属于父所有的行为此row的子单项
        /// </summary>
        private void ChangeChildrenSel()
        {
            // Works from the grid's current selection cell rather than the clicked checkbox. It
            // reads VisibleItems by grid row number, so it relies on the grid rows being in the
            // same order as the collection.
            var fg = zscgf.fg_zhys;
            if (fg.Selection.Row >= fg.Rows.Count || fg.Selection.Row < 0) return;
            if (fg.Selection.Column >= fg.Columns.Count || fg.Selection.Column < 0) return;
            var boundPorperty = fg.Columns[fg.Selection.Column].BoundPropertyName;
            var fgItem = fg.Rows[fg.Selection.Row].DataItem as CostItem3;
            if (boundPorperty != "IsSel") return;
            if (fgItem.Fbcch <= 0) return;
            // A row with Fbcch n owns the following rows up to the next row whose Fbcch is between
            // 1 and n. For Fbcch values [1,2,0,0,2,0,1], the row at index 1 sets indexes 2 and 3
            // and stops at index 4; the row at index 0 sets indexes 1 to 5 and stops at index 6.
            for (int i = fg.Selection.Row + 1; i < VisibleItems.Count; i++)
            {
                var childItem = VisibleItems[i];
                if (childItem.Fbcch > 0 && childItem.Fbcch <= fgItem.Fbcch) { break; }
                // The row at the window's intRow keeps its own state while its neighbours are
                // changed.
                if (i == zscgf.intRow) continue;
                childItem.IsSel = fgItem.IsSel;
            }
        }
        /// <summary>
        /// grid编辑结束时
        /// </summary>
        private void fg_zhys_CellEditEnded(object sender, CellEditEventArgs e)
        {
            var fg = sender as C1FlexGrid;
            if (e.Row >= fg.Rows.Count || e.Row < 0) return;
            if (e.Column >= fg.Columns.Count || e.Column < 0) return;
            var boundPorperty = fg.Columns[e.Column].BoundPropertyName;
            var psItem = fg.Rows[e.Row].DataItem as CostItem3;
            if (boundPorperty != "IsSel") return;
            if (psItem.Fbcch <= 0) return;
            // Uses the same downward rule as ChangeChildrenSel, but starts from the edited cell
            // instead of the selection.
            for (int i = e.Row + 1; i < VisibleItems.Count; i++)
            {
                var childItem = VisibleItems[i];
                if (childItem.Fbcch > 0 && childItem.Fbcch <= psItem.Fbcch) { break; }
                if (i == zscgf.intRow) continue;
                childItem.IsSel = psItem.IsSel;
            }
        }

        /// <summary>
        /// 框选行
        /// </summary>
        private void CmdSelectQuYu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Does nothing while no grid row is selected; otherwise it checks every row in the
                // grid's current selection range.
                if (zscgf.fg_zhys.Selection.Row < 0) return;
                foreach (CostItem3 item in zscgf.fg_zhys.SelectedItems)
                {
                    item.IsSel = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        private void CmdClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Needs a selected grid row, like the other toolbar buttons, before it clears
                // every item.
                if (zscgf.fg_zhys.Selection.Row < 0) return;
                foreach (var item in VisibleItems)
                {
                    item.IsSel = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void CmdselectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (zscgf.fg_zhys.Selection.Row < 0) return;
                foreach (var item in VisibleItems)
                {
                    // Checks only rows with Fbcch 0 and unchecks the others, so a header's
                    // checkbox never triggers a downward pass here.
                    if (item.Fbcch == 0)
                    {
                        item.IsSel = true;
                    }
                    else
                    {
                        item.IsSel = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 窗体加载完毕时
        /// </summary>
        private void ZscgfLoad_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                setFlexGridSource();
            }
            catch (Exception)
            {
            }
        }

        #region 重置子项
        /// <summary>
        /// 取数据来源
        /// </summary>
        private void setZsx(bool a = true)
        {
            try
            {
                // The rab_Fbfx state picks gDicFbfx; any other state picks gDicDjCsxm.
                if (zscgf.rab_Fbfx.IsChecked == true)
                {
                    VisibleItems = zscgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx;
                }
                else { VisibleItems = zscgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm; }
                // Selections are cleared on every switch, so ticks from the previous list never
                // carry over.
                foreach (var item in VisibleItems)
                {
                    item.IsSel = false;
                }
                // A nonzero count is checked before the refresh, so the grid is never sized with
                // an end row of -1.
                if (VisibleItems.Count == 0) return;
                if (a)
                {
                    setFlexGridSource();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 刷新FlexGrid
        /// </summary>
        private void setFlexGridSource()
        {
            zscgf.fg_zhys.AutoSizeRows(0, VisibleItems.Count-1);
            // Positioning happens only when intRow is above 0. A row past the end is clamped to
            // the last row: with 5 items and intRow 8, row 4 is selected.
            if (zscgf.intRow > 0)
            {
                if (VisibleItems.Count > zscgf.intRow)//不知怎么当是工程量清单时  出现总数小于行数的情况
                {
                    zscgf.fg_zhys.Select(zscgf.intRow, 0);
                }
                else
                {
                    zscgf.fg_zhys.Select(VisibleItems.Count - 1, 0);
                }
                zscgf.fg_zhys.ScrollIntoView(zscgf.fg_zhys.Selection.Row, zscgf.fg_zhys.Selection.Column, true);

                //若是所选的类型，则将与此项同一父级的其他子目均设为选中状态
                if ((zscgf.intLx == 1 && zscgf.rab_Fbfx.IsChecked == true) || (zscgf.intLx == 2 && zscgf.rab_Csxm.IsChecked == true))//若是定额子目,或是措施项目
                {
                    // This is false when the row was clamped, so sibling rows are checked only
                    // when intRow really exists in the list.
                    if (zscgf.fg_zhys.Selection.Row == zscgf.intRow)
                    {
                        var selzhys = zscgf.fg_zhys.Rows[zscgf.fg_zhys.Selection.Row].DataItem as CostItem3;
                        if (selzhys == null) return;
                        // Siblings share the selected row's Parent, have Fbcch 0, a different
                        // Ysid, and a non-empty Bh or Mc. The selected row itself is left
                        // unchecked.
                        var zhyses = VisibleItems.Where(h => h.Parent == selzhys.Parent && h.Fbcch == 0 && h.Ysid != selzhys.Ysid && (h.Bh != "" || h.Mc != ""));
                        foreach (var item in zhyses)
                        {
                            if (item.Fbcch == 0) item.IsSel = true;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// grid开始编辑时
        /// </summary>
        private void fg_zhys_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var fg = sender as C1FlexGrid;
            if (e.Row >= fg.Rows.Count || e.Row < 0) return;
            if (e.Column >= fg.Columns.Count || e.Column < 0) return;
            var boundPorperty = fg.Columns[e.Column].BoundPropertyName;
            // Cancelling every other column keeps the grid read-only except for the IsSel
            // checkbox.
            if (boundPorperty != "IsSel")
            {
                e.Cancel = true;
            }
        }
        #endregion

    }
}
