/*
 * Supplies two cell factories for row-numbered grids. ShowNumHjCellFactory writes a one-based
 * number in the first row-header column of every row except the last, which it labels 合计.
 * ShowNumCellFactory numbers every row and, for StrcutRcjHz rows, colours the 加权后单价 column by
 * comparing RcjHz.Xxj against RcjHz.Dej: blue when higher, red when lower, and the base style when
 * equal.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    /// <summary>
    /// 审查表，序号列合计，清单人工机单价对比颜色
    /// </summary>
    public class ShowNumHjCellFactory : CellFactory
    {
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            if (range.Column == 0)
            {
                // The last index is Count minus one. With five rows, rows 0 to 3 show 1 to 4 and
                // row 4 shows 合计, while a grid with a single row shows only 合计.
                if (grid.Rows.Count - 1 == range.Row) //合计序号为空
                {
                    TextBlock tb = new TextBlock()
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Text = string.Format("{0}", "合计")
                    };
                    bdr.Padding = new Thickness(0);//单元序号宽度由TextBlock撑开
                    bdr.Child = tb;
                }
                else
                {
                    TextBlock tb = new TextBlock()
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Text = string.Format("{0}", range.Row + 1)
                    };
                    bdr.Padding = new Thickness(0);//单元序号宽度由TextBlock撑开
                    bdr.Child = tb;
                }
            }
        }
    }
    /// <summary>
    /// 库取价格表，序号列
    /// </summary>
    public class ShowNumCellFactory : CellFactory
    {
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            if (range.Column == 0)
            {
                TextBlock tb = new TextBlock()
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = string.Format("{0}", range.Row + 1)
                };
                bdr.Padding = new Thickness(0);//单元序号宽度由TextBlock撑开
                bdr.Child = tb;
            }
        }

        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            // The base styling is applied first, so the colour set below overrides it.
            base.ApplyCellStyles(grid, cellType, rng, bdr);
            CellRange sel = grid.Selection;
            sel.Column = 0;
            sel.Column2 = grid.Columns.Count - 1;
            try
            {
                if (cellType == CellType.Cell)
                {
                    // With no rows there is nothing to look up; any other failure in this block,
                    // such as a null RcjHz, is swallowed by the empty catch.
                    if (grid.Rows.Count == 0)
                        return;
                    Row row = grid.Rows[rng.Row];
                    Column col = grid.Columns[rng.Column];
                    CellStyle st = new CellStyle();
                    // Rows whose item is not a StrcutRcjHz keep the base style.
                    StrcutRcjHz rcjTemp = grid.Rows[rng.Row].DataItem as StrcutRcjHz;
                    if (rcjTemp == null)
                        return;
                    switch (col.BoundPropertyName)
                    {
                        case "加权后单价":
                            // For example, Dej 10 with Xxj 12 gives blue, Xxj 8 gives red, and Xxj
                            // 10 leaves the base style.
                            if (rcjTemp.RcjHz.Xxj > rcjTemp.RcjHz.Dej)
                            {
                                st.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                                st.Apply(bdr);
                            }
                            else if (rcjTemp.RcjHz.Xxj < rcjTemp.RcjHz.Dej)
                            {
                                st.Foreground = Brushes.Red;
                                st.Apply(bdr);
                            }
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
