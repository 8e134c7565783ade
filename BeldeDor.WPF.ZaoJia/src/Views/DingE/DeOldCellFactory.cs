/*
 * Supplies C1FlexGrid pieces for the DingE views: cell factories that set a hover tooltip on each
 * cell's Border after the base content is built, a grid that pairs each bound row with a
 * disposable CustomDeGroupRow, and a merge manager that joins equal neighbouring texts in the
 * first two columns. The tooltips come either from a DwgjRecord row item or from a Name or Text
 * column of the grid.
 */
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF.FlexGrid;
using System.Collections.Generic;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views.DingE
{
    public class DeOldCellFactory: CellFactory
    {
        /// <summary>
        /// Any exception from building the content or the tooltip is swallowed, so the cell keeps
        /// whatever was built before the failure.
        /// </summary>
        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);


                // The tooltip is set per cell, so every cell of a DwgjRecord row shows the same
                // text, and rows bound to other items get none.
                var b = grid.Rows[rng.Row].DataItem as DwgjRecord;
                if (b != null)
                {
                    string strText = string.Format("定额编号：{0}\n定额名称：{1}\n定额单位：{2}\n定额单价：{3}\n工作内容：{4}", b.Debh, b.Demc, b.Dw, b.DeDj, b.Gznr);
                    ToolTipService.SetToolTip(bdr, strText);
                }
            }
            catch
            {

            }
        }
    }

    #region 定额列表表格样式
    
    public class DeOldFlexGrid : C1FlexGrid
    {
        /// <summary>
        /// Holds one CustomDeGroupRow per bound row created; a reload of the rows and Dispose
        /// release them.
        /// </summary>
        List<CustomDeGroupRow> _customRowList;

        /// <summary>
        /// 注册业务逻辑
        /// </summary>
        public DeOldFlexGrid():base()
        {
            _customRowList = new List<CustomDeGroupRow>();
            LoadingRows += (s, e) =>
            {
                // The list is null after Dispose, and this check keeps a later reload from
                // throwing here.
                if (_customRowList != null)
                {
                    foreach (var item in _customRowList)
                    {
                        item.Dispose();
                    }
                    _customRowList.Clear();
                }
            };
        }
        /// <summary>
        ///  注册多表头逻辑
        /// </summary>
        protected override Row CreateBoundRow(object dataItem)
        {
            var row = new BoundRow(dataItem);
            // The wrapper is built around the row and kept only for later disposal; the grid
            // itself receives the plain BoundRow.
            _customRowList.Add(new CustomDeGroupRow(row));
            return row;
        }
        /// <summary>
        /// 释放当前列表资源
        /// </summary>
        public void Dispose()
        {
            if (_customRowList != null)
            {
                foreach (var item in _customRowList)
                {
                    item.Dispose();
                }
                // Setting the list to null turns a second Dispose call into a no-op.
                _customRowList = null;
            }
        }
    }

    /// <summary>
    /// Merges a cell in column 0, or a data cell in column 1, with adjacent cells of the same row
    /// that hold the same non-empty text, by widening the range it was given to the left and right.
    /// </summary>
    public class DeOldMerge: IMergeManager
    {
        public CellRange GetMergedRange(C1FlexGrid grid, CellType cellType, CellRange rng)
        {
            var model = grid.Rows[rng.Row].DataItem as DwgjRecord;

            if ((cellType == CellType.Cell && rng.Column == 1) || rng.Column == 0)
            {

                // Extends right while each cell equals its right neighbour: for row texts A, A, A,
                // B and a start at column 0, Column2 grows to 1, then to 2, and stops at the B.
                for (var j = rng.Column; j < grid.Columns.Count - 1; j++)
                {
                    var str1 = getval(grid, rng.Row, j);
                    var str2 = getval(grid, rng.Row, j + 1);
                    if (!string.IsNullOrEmpty(str1) && !string.IsNullOrEmpty(str2) && str1 == str2)
                    {
                        rng.Column2 = j + 1;
                        continue;
                    }
                    break;
                }

                // Extends left the same way; starting at column 1 in that row, Column drops to 0,
                // so both columns report the range 0 to 2 and merge as one block.
                for (var j = rng.Column; j > 0 ; j--)
                {
                    var str1 = getval(grid, rng.Row, j);
                    var str2 = getval(grid, rng.Row, j - 1);
                    if (!string.IsNullOrEmpty(str1) && !string.IsNullOrEmpty(str2) && str1 == str2)
                    {
                        rng.Column = j - 1;
                        continue;
                    }
                    break;
                }
            }
            return rng;
        }

        private string getval(C1FlexGrid a,int b,int c)
        {
            // Null cell values read as an empty string, so they never match a neighbour in the
            // merge checks.
            return (a[b, c] ?? "").ToString();
        }
    }
    #endregion

    #region 树形节点行显示提示

    public class DeTreeToolTipCellFactory : CellFactory
    {

        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);


                    // Every cell of a row gets that row's Name column value as its tooltip.
                    string strText = string.Format("节点名称：{0}", grid[rng.Row, grid.Columns["Name"].Index]);
                    ToolTipService.SetToolTip(bdr, strText);
            }
            catch
            {

            }
        }
    }
    #endregion 

    #region 层高调整树形节点行显示提示

    public class CzxdToolTipCellFactory : CellFactory
    {

        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);


                // Works like the tree tooltip factory above but reads the Text column instead of
                // Name.
                string strText = string.Format("节点名称：{0}", grid[rng.Row, grid.Columns["Text"].Index]);
                ToolTipService.SetToolTip(bdr, strText);
            }
            catch
            {

            }
        }
    }
    #endregion 
    #region 上移下移行显示提示

    /// <summary>
    /// Builds the same DwgjRecord tooltip as DeOldCellFactory.
    /// </summary>
    public class DeMxToolTipCellFactory : CellFactory
    {
        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);

                var b = grid.Rows[rng.Row].DataItem as DwgjRecord;
                if (b != null)
                {
                    string strText = string.Format("定额编号：{0}\n定额名称：{1}\n定额单位：{2}\n定额单价：{3}\n工作内容：{4}", b.Debh, b.Demc, b.Dw, b.DeDj, b.Gznr);
                    ToolTipService.SetToolTip(bdr, strText);
                }
            }
            catch
            {

            }
        }
    }
    #endregion
}
