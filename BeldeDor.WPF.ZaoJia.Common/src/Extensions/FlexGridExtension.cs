/*
 * Extension methods that configure C1FlexGrid controls and act on their rows: grid defaults, text
 * lookup, height fitting, hit-testing a mouse click, group collapsing, bolding rows that match a
 * second grid, and scrolling. The public row-sizing methods gather the visible, text-wrapping
 * columns once, then pass them to private per-row helpers. Those helpers measure throwaway cells
 * built by the grid's own cell factory. The two setup methods share one static PreviewKeyDown
 * handler, and no other state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.Common.Extensions
{
    public static class FlexGridExtension
    {
        // Left out, wrap and FullMatch take what every other caller passes: no wrap, exact match.
        public static int FindRow(this C1FlexGrid flex, string text, int startRow, string colname, bool wrap = false, bool FullMatch = true)
        {
            int rows = flex.Rows.Count;
            // Runs at most rows + 1 times, so with wrap the start row is tested again last.
            // Example: with 5 rows, start 3 and wrap, rows 3, 4, 0, 1, 2, 3 are tested. Without
            // wrap, only rows 3 and 4 are tested. An empty grid returns -1 at once.
            for (int tries = 0; rows > 0 && tries <= rows; tries++)
            {
                if (!wrap && startRow + tries >= rows)
                    break;
                // go to next row (wrap around if necessary)
                int r = (startRow + tries) % rows;
                var val = flex[r, colname];
                if (FullMatch)
                {
                    // An exact match is an ordinal, case-sensitive comparison of the cell's
                    // ToString. Null cells never match.
                    if (val != null && val.ToString() == text)
                        return r;
                }
                else
                {
                    // A partial match is a case-insensitive substring test, so an empty text
                    // matches the first non-null cell.
                    if (val != null && val.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) > -1)
                        return r;
                }
            }
            return -1;
        }

        public static void SetFgDefault(this C1FlexGrid fg, SelectionMode sm = SelectionMode.Row)
        {
            fg.SelectionMode = sm;
            fg.HeadersVisibility = HeadersVisibility.Column;
            fg.GridLinesVisibility = GridLinesVisibility.Both;
            fg.AllowDragging = AllowDragging.None;
            fg.SelectionBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 160));
            fg.ClipboardCopyMode = ClipboardCopyMode.None;
            fg.ClipboardPasteMode = ClipboardCopyMode.None;
            fg.KeyActionTab = KeyAction.MoveAcross;
            fg.KeyActionEnter = KeyAction.MoveAcross;
            fg.GroupRowBackground = new SolidColorBrush(Colors.White);
            fg.AllowSorting = false;
            fg.AreRowGroupHeadersFrozen = false;
            fg.AutoGenerateColumns = false;
            fg.ShowErrors = false;
            fg.MinRowHeight = 20;
            fg.TreeIndent = 10;
            fg.AllowResizing = AllowResizing.Both;

            // Each call adds one more subscription of the shared handler to the grid.
            fg.PreviewKeyDown += fg_KeyDown;
        }

        #region   程序数据表格控制
        /// <summary>
        /// 程序数据表格控制
        /// </summary>
        private static void fg_KeyDown(object sender, KeyEventArgs e)
        {
            C1FlexGrid _fgrid = sender as C1FlexGrid;
            // Because this runs on PreviewKeyDown and leaves e.Handled unset, the edit is
            // committed before the grid's own Enter action (MoveAcross) runs.
            switch (e.Key)
            {
                case Key.Enter:
                    _fgrid.FinishEditing(false);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Same defaults as SetFgDefault, except that HeadersVisibility is left as the grid already
        /// has it, and cell merging is turned off by clearing MergeManager.
        /// </summary>
        public static void SetFgDefaultShowNum(this C1FlexGrid fg, SelectionMode sm = SelectionMode.Row)
        {
            fg.SelectionMode = sm;
            fg.GridLinesVisibility = GridLinesVisibility.Both;
            fg.AllowDragging = AllowDragging.None;
            fg.SelectionBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 160));
            fg.ClipboardCopyMode = ClipboardCopyMode.None;
            fg.ClipboardPasteMode = ClipboardCopyMode.None;
            fg.KeyActionTab = KeyAction.MoveAcross;
            fg.KeyActionEnter = KeyAction.MoveAcross;
            fg.GroupRowBackground = new SolidColorBrush(Colors.White);
            fg.AllowSorting = false;
            fg.AreRowGroupHeadersFrozen = false;
            fg.AutoGenerateColumns = false;
            fg.ShowErrors = false;
            fg.MinRowHeight = 20;
            fg.MergeManager = null;
            fg.TreeIndent = 10;
            fg.AllowResizing = AllowResizing.Both;

            fg.PreviewKeyDown += fg_KeyDown;
        }

        public static void AutoSizeRow(this C1FlexGrid fg, Row row)
        {
            List<Column> columns = new List<Column>();
            // Only visible columns with TextWrapping on are measured, so a row's height is fitted
            // to its wrapped text alone.
            fg.Columns.Where(rowCol => rowCol.Visible && rowCol.TextWrapping == true).ForEach(o => columns.Add(o));

            AutoSizeRow(fg, row, columns);
        }

        public static void AutoSizeRow(this C1FlexGrid fg, int rowIndex)
        {
            // Out-of-range indexes are ignored here. The other overloads do no such check.
            if (rowIndex < 0 || rowIndex >= fg.Rows.Count)
                return;

            List<Column> columns = new List<Column>();
            fg.Columns.Where(rowCol => rowCol.Visible && rowCol.TextWrapping == true).ForEach(o => columns.Add(o));

            AutoSizeRow(fg, fg.Rows[rowIndex], columns);
        }

        public static void AutoSizeRows(this C1FlexGrid fg, int startRow, int endRow)
        {
            List<Column> columns = new List<Column>();
            fg.Columns.Where(col => col.Visible && col.TextWrapping == true).ForEach(o => columns.Add(o));

            // endRow is inclusive, and both bounds must lie within Rows, or the indexer throws.
            for (int i = startRow; i <= endRow; i++)
                AutoSizeRow(fg, fg.Rows[i], columns);
        }

        public static void AutoSizeRows(this C1FlexGrid fg, IEnumerable<Row> lstRow)
        {
            List<Column> columns = new List<Column>();
            fg.Columns.Where(col => col.Visible && col.TextWrapping == true).ForEach(o => columns.Add(o));

            foreach (Row row in lstRow)
                AutoSizeRow(fg, row, columns);
        }

        public static void AutoSizeRows(this C1FlexGrid fg)
        {
            AutoSizeRows(fg, fg.Rows);
        }

        #region AutoSizeRow

        private static void AutoSizeRow(C1FlexGrid fg, Row row, IEnumerable<Column> lstCol)
        {

            ICellFactory factory = fg.GetCellFactory();
            double _maxHeight = 0;
            foreach (var col in lstCol)
            {
                // The cell type comes from the column's panel, so the measured element matches
                // what that panel would render.
                CellType cellType = col.GridPanel.CellType;
                FrameworkElement fElement = factory.CreateCell(fg, cellType, new CellRange(row.Index, col.Index));
                // The grid's font settings are copied onto the cell so that it measures as it will
                // display.
                fElement.SetValue(TextElement.FontSizeProperty, fg.FontSize);
                fElement.SetValue(TextElement.FontFamilyProperty, fg.FontFamily);
                fElement.SetValue(TextElement.FontWeightProperty, fg.FontWeight);
                fElement.SetValue(TextElement.FontStyleProperty, fg.FontStyle);
                // Width is fixed to the column and height is unbounded, so DesiredSize.Height is
                // the height the wrapped content needs.
                fElement.Measure(new Size(col.ActualWidth, double.PositiveInfinity));
                Size desiredSize = fElement.DesiredSize;
                // Each measured cell is handed back to the factory right after measuring.
                factory.DisposeCell(fg, cellType, fElement);

                if (desiredSize.Height <= _maxHeight)
                    continue;

                _maxHeight = desiredSize.Height;
            }

            // The target height is the tallest cell plus 7. Example: tallest 30 gives a target of
            // 37. A current height of 40 differs by 3 and is left alone, while a current height of
            // 20 differs by 17 and is set to 37.
            if (_maxHeight > 0 && Math.Abs(_maxHeight + 7 - row.ActualHeight) > 6)
            {//小于6的行高差忽略
                // The cast truncates the fractional part of the measured height before adding 7.
                row.Height = (int) _maxHeight + 7;
            }
        }

        #endregion

        #region 右键选中表格商品

        /// <summary>
        /// 右键选中表格商品
        /// </summary>
        /// <param name="e"></param>
        /// <param name="fgrid"></param>
        public static void MouseRightSelectRow(this MouseButtonEventArgs e, C1FlexGrid fgrid)
        {
            //首先选择Flexgrid中被右击的行
            try
            {
                int _iRow = fgrid.Selection.Row, _iCol = fgrid.Selection.Column, _iRow1 = -1, _iCol1 = -1;
                // Hit-testing starts after the header sizes and adds row heights and column widths
                // in turn, from index 0, until the running total passes the click point.
                double H = fgrid.ColumnHeaders.ActualHeight, W = fgrid.RowHeaders.ActualWidth;
                Point p = e.GetPosition(fgrid);
                #region
                for (int i = 0; i < fgrid.Rows.Count; i++)
                {
                    H = H + fgrid.Rows[i].ActualHeight;
                    // Example with no scrolling, a header of 25 and rows of 20: a click at y = 60
                    // passes the total only after row 1 (25 + 20 + 20 = 65), so row 1 is chosen.
                    if (p.Y - fgrid.ScrollPosition.Y < H)
                    {
                        _iRow1 = i;
                        break;
                    }
                }
                for (int i = 0; i < fgrid.Columns.Count; i++)
                {
                    W = W + fgrid.Columns[i].ActualWidth;
                    if (p.X - fgrid.ScrollPosition.X < W)
                    {
                        _iCol1 = i;
                        break;
                    }
                }
                #endregion
                // Selection changes only when the clicked cell differs from the current one and
                // both indexes were found. A click beyond the last row or column leaves -1 and
                // changes nothing.
                if ((_iRow != _iRow1 || _iCol != _iCol1) && _iRow1 != -1 && _iCol1 != -1)
                {
                    fgrid.Select(_iRow1, _iCol1, true);
                }
            }
            catch (Exception)
            { }

        }

        #endregion

        #region   扩展组行折叠方法
        /// <summary>
        /// 扩展组行折叠方法
        /// </summary>
        /// <param name="fg"></param>
        /// <param name="row"></param>
        /// <param name="isCollapsed"></param>
        public static void GroupRowCollapsed(this C1FlexGrid fg, int row, bool isCollapsed)
        {
            // The row at index row must be a GroupRow, or the cast yields null and the call fails;
            // ordinary rows above it are skipped.
            var rwo = fg.Rows[row] as GroupRow;
            // The state is then copied upward to each enclosing group.
            rwo.IsCollapsed = isCollapsed;
            var level = rwo.Level;
            for (int i = row - 1; i >= 0; i--)
            {
                var rowEntity = fg.Rows[i] as GroupRow;
                // Only group rows with a lower level than the last one set are changed, so
                // siblings are skipped. Example: for target levels 2, then a level-2 row at 4, a
                // level-1 row at 3 and a level-0 row at 0, rows 3 and 0 change and row 4 does not.
                if (rowEntity != null && rowEntity.Level < level)
                {
                    rowEntity.IsCollapsed = isCollapsed;
                    level = rowEntity.Level;
                }
            }
        }
        #endregion

        #region 标记包裹型供应商最低税后价格

        /// <summary>
        /// 标记包裹型供应商最低税后价格
        /// </summary>
        /// <param name="FgZGCL">商品询价表格数据集</param>
        /// <param name="FGCL">商品预报价表格数据集</param>
        public static void BiaoJiZGJCL(this C1FlexGrid FgZGCL, C1FlexGrid FGCL, bool bolCbrzycl = false)
        {
            // All rows of FGCL are reset to normal weight first, so only rows matched on this call
            // end up bold.
            for (int i = 0; i < FGCL.Rows.Count; i++)//初始化表格行字体为正常字体
            {
                FGCL.Rows[i].FontWeight = FontWeights.Normal;
            }
            if (bolCbrzycl)
            {
                for (int i = 0; i < FGCL.Rows.Count; i++)
                {
                    for (int j = 0; j < FgZGCL.Rows.Count; j++)
                    {
                        try
                        {
                            // When FJHBH is not null, the key is SPBM plus "-FJHBH", with no
                            // suffix if FJHBH is empty. Example: SPBM "A01" with FJHBH "2" must
                            // equal "A01-2" in FGCL.
                            if (FgZGCL[j, "FJHBH"] != null)
                            {
                                if (FGCL[i, "SPBM"].ToString() == FgZGCL[j, "SPBM"].ToString() + (FgZGCL[j, "FJHBH"].ToString() == "" ? "" : "-" + FgZGCL[j, "FJHBH"].ToString())
                                && FgZGCL[j, "SPDW"].Equals(FGCL[i, "SPDW"]) && FgZGCL[j, "SPGG"].Equals(FGCL[i, "SPGG"]))
                                {
                                    FGCL.Rows[i].FontWeight = FontWeights.Bold;
                                    // The inner loop stops at the first matching FgZGCL row, since
                                    // one match is enough to bold the FGCL row.
                                    break;
                                }
                            }
                            else
                            {
                                if (FGCL[i, "SPBM"].ToString() == FgZGCL[j, "SPBM"].ToString() && FgZGCL[j, "SPDW"].Equals(FGCL[i, "SPDW"]) && FgZGCL[j, "SPGG"].Equals(FGCL[i, "SPGG"]))
                                {
                                    FGCL.Rows[i].FontWeight = FontWeights.Bold;
                                    break;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            else
            {
                // When bolCbrzycl is false, SPGG is not compared. Instead, XZJHS in FgZGCL must
                // equal CBXZJHS in FGCL once both are converted to decimal.
                for (int i = 0; i < FGCL.Rows.Count; i++)
                {
                    for (int j = 0; j < FgZGCL.Rows.Count; j++)
                    {
                        try
                        {
                            if (FgZGCL[j, "FJHBH"] != null)
                            {
                                if (FGCL[i, "SPBM"].ToString() == FgZGCL[j, "SPBM"].ToString() + (FgZGCL[j, "FJHBH"].ToString() == "" ? "" : "-" + FgZGCL[j, "FJHBH"].ToString())
                                && FgZGCL[j, "SPDW"].Equals(FGCL[i, "SPDW"]) && FgZGCL[j, "XZJHS"].ToString().StringToDecimal() == FGCL[i, "CBXZJHS"].ToString().StringToDecimal())
                                {
                                    FGCL.Rows[i].FontWeight = FontWeights.Bold;
                                    break;
                                }
                            }
                            else
                            {
                                if (FGCL[i, "SPBM"].ToString() == FgZGCL[j, "SPBM"].ToString() && FgZGCL[j, "SPDW"].Equals(FGCL[i, "SPDW"]) && FgZGCL[j, "XZJHS"].ToString().StringToDecimal() == FGCL[i, "CBXZJHS"].ToString().StringToDecimal())
                                {
                                    FGCL.Rows[i].FontWeight = FontWeights.Bold;
                                    break;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Same as AutoSizeRows(fg, lstRow), but IntExtra pixels are added to each target height.
        /// </summary>
        public static void AutoSizeRows(this C1FlexGrid fg, IEnumerable<Row> lstRow, int IntExtra)
        {
            List<Column> columns = new List<Column>();
            fg.Columns.Where(col => col.Visible && col.TextWrapping == true).ForEach(o => columns.Add(o));

            foreach (Row row in lstRow)
                AutoSizeRow(fg, row, columns, IntExtra);
        }

        /// <summary>
        /// 增加表格行高
        /// </summary>
        /// <param name="fg"></param>
        /// <param name="row"></param>
        /// <param name="lstCol"></param>
        /// <param name="IntExtra"></param>
        private static void AutoSizeRow(C1FlexGrid fg, Row row, IEnumerable<Column> lstCol, int IntExtra)
        {
            ICellFactory factory = fg.GetCellFactory();
            double _maxHeight = 0;
            foreach (var col in lstCol)
            {
                CellType cellType = col.GridPanel.CellType;
                FrameworkElement fElement = factory.CreateCell(fg, cellType, new CellRange(row.Index, col.Index));
                // Unlike the other helper, this one does not copy the grid's font settings onto
                // the cell before measuring.
                fElement.Measure(new Size(col.ActualWidth, double.PositiveInfinity));
                Size desiredSize = fElement.DesiredSize;
                factory.DisposeCell(fg, cellType, fElement);

                if (desiredSize.Height <= _maxHeight)
                    continue;

                _maxHeight = desiredSize.Height;
            }

            // Example: a tallest cell of 30 with IntExtra 10 gives a target of 47. The height is
            // not truncated here, and differences of 6 or less are still ignored.
            if (_maxHeight > 0 && Math.Abs(_maxHeight + 7 + IntExtra - row.ActualHeight) > 6)
            {//小于6的行高差忽略
                row.Height = _maxHeight + 7 + IntExtra;
            }
        }

        public static void ScrollIntoView(this C1FlexGrid c1FlexGrid, int intRow, int intCol, bool bolBz = true)
        {
            // Row indexes outside Rows return without scrolling.
            if (c1FlexGrid.Rows.Count <= intRow) return;
            if (intRow < 0) return;
            if (bolBz)
                c1FlexGrid.ScrollIntoView(intRow, intCol);
            else
            {
                // This is about half the number of rows that fit in the grid's height. Example: a
                // height of 400 with rows of 20 gives 10.
                var intYd =
                    Math.Round(
                        c1FlexGrid.ActualHeight / c1FlexGrid.Rows[intRow].ActualHeight / 2, 0);
                int intScroll = intYd.ToString().StringToInt();
                // The grid first scrolls to the row that many rows below the target, or to the
                // last row if that would run past the end, and then back to the target. Example:
                // for row 50 it goes to 60, then 50, which leaves row 50 near the middle of the
                // view.
                if (intRow + intScroll < c1FlexGrid.Rows.Count)
                    c1FlexGrid.ScrollIntoView(intRow + intScroll, intCol);
                else
                {
                    c1FlexGrid.ScrollIntoView(c1FlexGrid.Rows.Count - 1, intCol);
                }
                c1FlexGrid.ScrollIntoView(intRow, intCol);
            }
        }
    }
}
