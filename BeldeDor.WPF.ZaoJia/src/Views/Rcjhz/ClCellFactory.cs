/*
 * Customizes how a FlexGrid draws its cells. Row headers show a 1-based row number. Data cells
 * bound to RcjRecord items get a foreground color on top of the base style: black for ClID "19"
 * rows outside the selected rows. Rows with no Color of their own get blue or red on the Xxj
 * column and red on Item7Price. Any exception while styling is swallowed, so the cell keeps its
 * base look.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    public class ClCellFactory : CellFactory
    {
        public ClCellFactory()
            : base()
        {
        }

        public override void CreateRowHeaderContent(C1.WPF.FlexGrid.C1FlexGrid grid, Border bdr, CellRange range)
        {
            // Only header column 0 gets the number. For example, Row 0 shows "1".
            if (range.Column == 0)
            {
                TextBlock tb = new TextBlock()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Text = String.Format("{0}", range.Row + 1)
                };
                // Padding is cleared so the centered number uses the whole border.
                bdr.Padding = new Thickness(0);
                bdr.Child = tb;
            }
        }

        public override void ApplyCellStyles(C1.WPF.FlexGrid.C1FlexGrid grid, C1.WPF.FlexGrid.CellType cellType, C1.WPF.FlexGrid.CellRange rng, Border bdr)
        {
            // The base style is applied first, so the colors below only override its foreground.
            base.ApplyCellStyles(grid, cellType, rng, bdr);
            var rngEx = grid.Selection;
            // Widening the range to every column makes Contains below test only whether the cell's
            // row lies within the selected rows.
            rngEx.Column = 0;
            rngEx.Column2 = grid.Columns.Count - 1;

            try
            {
                //根据选择单元颜色不同

                if (cellType==CellType.Cell)
                {
                    if (grid.Rows.Count > 0)
                    {
                        var row1 = grid.Rows[rng.Row];
                        var col1 = grid.Columns[rng.Column];
                        CellStyle style1 = new CellStyle();
                        var item1 = grid.Rows[rng.Row].DataItem as RcjRecord;
                        // Rows whose item is not an RcjRecord keep the base style.
                        if (item1 == null)
                            return;
                        // Selected rows skip the black override and fall through to the column
                        // rules.
                        if (!rngEx.Contains(rng))
                        {
                            if (item1.ClID == "19")
                            {

                                style1.Foreground = Brushes.Black;   //加载前景为黑色
                                style1.Apply(bdr);
                                return;
                            }
                        }
                        // A record that carries its own Color gets no column coloring here.
                        if (string.IsNullOrEmpty(item1.Color))
                        {
                            
                            if (col1.BoundPropertyName == "Xxj")
                            {
                                                                 
                                            // With Dej 10, Xxj 12 gives blue and Xxj 8 gives red.
                                            // Equal values leave the base foreground.
                                            if (item1.Xxj > item1.Dej)
                                            {
                                                style1.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
                                                style1.Apply(bdr);
                                            }
                                            else if (item1.Xxj < item1.Dej)
                                            {
                                                style1.Foreground = Brushes.Red;
                                                style1.Apply(bdr);
                                            }
                            }
                            if (col1.BoundPropertyName == "Item7Price")
                            {
                                // A zero Sjfl marks Item7Price red.
                                if (item1.Sjfl == 0)
                                {
                                    style1.Foreground = Brushes.Red;
                                    style1.Apply(bdr);
                                }
                                        
                            }
                            
                        }
                    }
                }
            }
            catch
            {
                //不论是取消还是字段正在加载，都不用去加载该颜色
            }
        }
    }
}
