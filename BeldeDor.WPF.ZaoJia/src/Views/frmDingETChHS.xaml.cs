/*
 * Code-behind for a ribbon window whose grid dgDeHs shows DeHuanSuan rows from a view model that
 * is built with the window itself. Rows are re-measured to fit wrapped text when the window first
 * renders, when dg_zhys is resized, and after a combobox cell edit. A double-click toggles a row's
 * checkbox result or its dropdown state. While the selected row's dropdown is open, the grid's
 * scroll position is held in place. Filter text and picks from the nested JCFlexGrid list go to
 * the view model.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmDingETChHS.xaml 的交互逻辑
    /// </summary>
    public partial class frmDingETChHS : RibbonWindow
    {
        public frmDingETChHSViewModel vm;
        public ucGongChengView gongchengview;
        /// <summary>
        /// Selected record passed in by the caller; the view model reaches it through the window.
        /// </summary>
        public DwgjRecord SelDwgj = null;
        /// <summary>
        /// Starts false, and the constructor sets it to false again on each new window.
        /// </summary>
        public bool m_bolOk = false;
        public string m_strReturn_glde = string.Empty;

        /// <summary>
        /// Grid scroll position saved by the mouse-wheel handler and put back by the scroll-changed
        /// handler while a dropdown is open.
        /// </summary>
        Point scrollposition = new Point();
        /// <summary>
        /// Defaults to 1; the constructor overwrites it with its intLx argument.
        /// </summary>
        public int m_intLx = 1;
        public frmDingETChHS(ucGongChengView _gongchengview, DwgjRecord _SelDwgj, int intLx = 1)
        {
            InitializeComponent();
            this.gongchengview = _gongchengview;
            SelDwgj = _SelDwgj;
            m_intLx = intLx;
            // The view model is created only after the fields above are set, so its constructor
            // can already read gongchengview, SelDwgj and m_intLx from this window.
            vm = new frmDingETChHSViewModel(this);
            this.DataContext = vm;
            m_bolOk = false;
        }

        private void SetRowHeight(C1FlexGrid detailsGrid, IEnumerable<Row> rows, int extraHeight)
        {
            var columns = new List<Column>();
            // Only visible columns with TextWrapping set to true are measured, because other
            // columns do not change a row's height.
            detailsGrid.Columns.Where(rowCol => rowCol.Visible &&
                rowCol.TextWrapping.HasValue && rowCol.TextWrapping.Value == true).ForEach(o => columns.Add(o));
            foreach (var row in rows)
            {
                SetRowHeight(detailsGrid, row, columns, extraHeight);
            }
        }
        
        /// <summary>
        /// Finds the tallest content among the given columns for one row and resizes the row only
        /// when the change is large enough.
        /// </summary>
        private void SetRowHeight(C1FlexGrid detailsGrid, Row row, IEnumerable<Column> lstCol, int extraHeight)
        {
            var cellFactory = detailsGrid.GetCellFactory();
            var maxHeight = 0d;

            foreach (var column in lstCol)
            {
                // For a Combobox row's Dzsz cell, the height comes from the Measuresize element
                // filled with the row's Result text, not from a grid cell.
                if (column.ColumnName == "Dzsz" && (row.DataItem as DeHuanSuan).Label == "Combobox")
                {
                    Measuresize.Text = (row.DataItem as DeHuanSuan).Result.ToString();
                    Measuresize.Measure(new Size(column.ActualWidth, double.PositiveInfinity));
                    var desiredSize = Measuresize.DesiredSize;
                    if (desiredSize.Height > maxHeight)
                    {
                        maxHeight = desiredSize.Height;
                    }
                    continue;
                }
                // measure cell content
                var sampleCell = cellFactory.CreateCell(detailsGrid, ((RowCol)column).GridPanel.CellType, new CellRange(row.Index, column.Index));
                sampleCell.Measure(new Size(column.ActualWidth, double.PositiveInfinity));
                var size = sampleCell.DesiredSize;
                cellFactory.DisposeCell(detailsGrid, ((RowCol)column).GridPanel.CellType, sampleCell);
                if (size.Height > maxHeight)
                {
                    maxHeight = size.Height;
                }
            }

            // update row height
            if (maxHeight > 0 && Math.Abs((maxHeight + 7) + extraHeight - row.ActualHeight) > 6)
            {
                row.Height = maxHeight + 7;
            }
        }
        private void frmDingETChHS_ContentRendered(object sender, EventArgs e)
        {
            SetRowHeight(this.dgDeHs, this.dgDeHs.Rows, 5);
        }

        /// <summary>
        /// A width change can change how text wraps, so every row is measured again.
        /// </summary>
        private void dg_zhys_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetRowHeight(this.dgDeHs, this.dgDeHs.Rows, 5);
        }

        private void dgDeHs_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            // A row index below zero means nothing is selected.
            if (fg.Selection.Row < 0) return;
            //判断选取的换算类型
            DeHuanSuan dh = fg.Rows[fg.Selection.Row].DataItem as DeHuanSuan;

            if (fg.Selection.Column == fg.Columns["Dzsz"].Index)
            {
                // Toggles the dropdown only when the double-click lands on the Dzsz column of a
                // Combobox row.
                if (dh.Label == "Combobox")
                {
                    if (!dh.isdropdownopen) dh.isdropdownopen = true;
                    else dh.isdropdownopen = false;
                }
            }
            // CheckBox rows flip their boolean Result wherever the row is double-clicked.
            if (dh.Label == "CheckBox")
            {
                if ((bool)dh.Result) dh.Result = false;
                else dh.Result = true;
            }
        }

        /// <summary>
        /// PreviewMouseWheel runs before the grid scrolls, so the position saved here is the one
        /// from before the wheel moved it.
        /// </summary>
        private void dgDeHs_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            
            if (dgDeHs.Selection.Row < 0) return;

            DeHuanSuan dh = dgDeHs.Rows[dgDeHs.Selection.Row].DataItem as DeHuanSuan;

            if (dh.isdropdownopen)
                scrollposition = dgDeHs.ScrollPosition;
        }
        private void dgDeHs_ScrollPositionChanged(object sender, EventArgs e)
        {

            if (dgDeHs.Selection.Row < 0) return;

            DeHuanSuan dh = dgDeHs.Rows[dgDeHs.Selection.Row].DataItem as DeHuanSuan;

            // Puts the saved position back so the grid stays still while the wheel scrolls inside
            // the open dropdown.
            if (dh.isdropdownopen)
                dgDeHs.ScrollPosition = scrollposition;
        }
        
        private void dgDeHs_CellEditEnded(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            //判断选取的换算类型
            DeHuanSuan dh = fg.Rows[fg.Selection.Row].DataItem as DeHuanSuan;

            if (fg.Selection.Column == fg.Columns["Dzsz"].Index)
            {
                if (dh.Label == "Combobox")
                {
                    // Only the row that was edited is measured again.
                    SetRowHeight(fg, fg.Rows.Where(h=>h.Index == e.Row), 5);
                }
            }
        }

        private void JCcombobox_DropDownOpened(object sender, C1.WPF.PropertyChangedEventArgs<bool> e)
        {
            if ((bool)e.NewValue)
            {
                // The pick code is the text of Result up to its first space; it is matched against
                // each ListPb entry's Bm.
                string CurPB = vm.SelDehs.Result.ToString().Split(' ')[0];
                vm.SelPb = vm.ListPb.FirstOrDefault(h => h.Bm == CurPB);
                ((sender as C1.WPF.C1DropDown).FindName("JCFlexGrid") as C1.WPF.FlexGrid.C1FlexGrid).ScrollIntoView(vm.ListPb.IndexOf(vm.SelPb), 0);
            }
            else
                dgDeHs.StartEditing(false);
        }

        private void JCFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.ShowPb((sender as TextBox).Text);
        }

        private void JCFlexGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.DoubleClickPb((sender as C1FlexGrid).Selection.Row);
        }
    }
}
