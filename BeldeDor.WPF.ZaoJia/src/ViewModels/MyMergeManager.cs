/*
 * Decides which grid cells join into one merged cell for the C1FlexGrid it serves. Cells are
 * merged only in data rows bound to a ReportSetInfo whose ProName is one of four listed names.
 * Such a cell grows left and right across neighbours in the same row while they show the same
 * non-empty text. Every other request gets back the range it passed in.
 */
using System;
using C1.WPF.FlexGrid;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class MyMergeManager : IMergeManager
    {
        //合并范围控制
        public CellRange GetMergedRange(C1FlexGrid grid, CellType cellType, CellRange rg)
        {
            Row row = grid.Rows[rg.Row];
            Column col = grid.Columns[rg.Column];
            var bpName = col.BoundPropertyName;
            //判断是否进行数据绑定
            if (cellType == CellType.Cell)
            {
                // Header cells, unbound columns and rows bound to other types skip all merge
                // logic.
                if (row.DataItem is ReportSetInfo && !string.IsNullOrEmpty(bpName))
                {
                    ReportSetInfo model = row.DataItem as ReportSetInfo;
                    try
                    {
                        string strZaoju = model.ProName;
                        if (!(strZaoju == "建筑工程费" || strZaoju == "专业工程费" || strZaoju == "给排水工程" || strZaoju == "电气工程"))
                        {
                            return rg;
                        }
                        // The loop stops one short of the last column so that i + 1 is always a
                        // valid index.
                        for (int i = rg.Column; i < grid.Columns.Count - 1; i++)
                        {
                            if (string.IsNullOrEmpty(GetCellText(grid, rg.Row, i)))
                            {
                                break;
                            }
                            if (GetCellText(grid, rg.Row, i) != GetCellText(grid, rg.Row, i + 1))
                            {
                                break;
                            }
                            else
                            {
                                rg.Column2 = i + 1;

                            }


                        }

                        // j > 0 keeps j - 1 at zero or above, so the leftward scan can reach
                        // column 0 but never go past it.
                        for (int j = rg.Column; j > 0; j--)
                        {
                            // An empty cell never starts or continues a merge, so blank neighbours
                            // stay separate.
                            if (string.IsNullOrEmpty(GetCellText(grid, rg.Row, j)))
                            {
                                break;
                            }
                            if (GetCellText(grid, rg.Row, j) != GetCellText(grid, rg.Row, j - 1))
                            {
                                break;
                            }
                            else
                            {
                                rg.Column = j - 1;

                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return rg;
        }

        private string GetCellText(C1FlexGrid grid, int row, int column)
        {
            // Cells are compared by their ToString text, so values of different types that print
            // alike count as equal.
            return grid[row, column].ToString();
        }
    }
}
