/*
 * Paints FlexGrid data cells from their ProjectQuantityItem and labels row headers.
 * ApplyCellStyles takes the grid's selection, stretched to span every column, and styles only
 * cells outside it. Locked items get grey; otherwise the item's Color string is used when present,
 * else one fixed colour for Cch 1, another for Isxj, and white for the rest. Text is black in each
 * case. Row headers in column 0 show a fixed prefix followed by the 1-based row number.
 */
using C1.WPF.FlexGrid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;
namespace BeldeDor.WPF.ZaoJia.Views.GcJss
{
    public class GcJssCellFactory : CellFactory
    {
        private IValueConverter mGroupHeaderText;

        public GcJssCellFactory()
            : base()
        {
            mGroupHeaderText = new GcJssConverters.GroupHeaderConverter();
        }

        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            // Setting Column to 0 and Column2 to the last column makes the range cover whole
            // selected rows. For example, a selection at row 5, column 2 leaves every cell of row
            // 5 unstyled.
            CellRange cellsel = grid.Selection;
            cellsel.Column = 0;
            cellsel.Column2 = grid.Columns.Count - 1;
            try
            {
                if (cellType == CellType.Cell)
                {
                    if (grid.Rows.Count != 0)
                    {
                        var row = grid.Rows[rng.Row];
                        var col = grid.Columns[rng.Column];
                        CellStyle CellStyle = new CellStyle { };
                        // Rows whose data item is not a ProjectQuantityItem get no style.
                        ProjectQuantityItem gcljss = grid.Rows[rng.Row].DataItem as ProjectQuantityItem;
                        if (gcljss == null)
                        {
                            return;
                        }
                        // The lock check comes first, so a locked item is grey even when it has a
                        // Color value.
                        if (gcljss.IsLock)
                        {
                            if (!cellsel.Contains(rng))
                            {
                                CellStyle.Background = new SolidColorBrush(Color.FromRgb(220, 218, 210));
                                CellStyle.Foreground = Brushes.Black;
                                CellStyle.Apply(bdr);
                            }
                        }
                        else
                        {
                            // A null or empty Color falls back to the flag colours. Cch 1 is
                            // tested before Isxj, so an item with both gets the Cch colour.
                            if (string.IsNullOrEmpty(gcljss.Color))
                            {
                                if (gcljss.Cch == 1)
                                {
                                    if (!cellsel.Contains(rng))
                                    {
                                        CellStyle.Background = new SolidColorBrush(Color.FromRgb(100, 230, 201));
                                        CellStyle.Foreground = Brushes.Black;
                                        CellStyle.Apply(bdr);
                                    }
                                }
                                else
                                {
                                    if (gcljss.Isxj)
                                    {
                                        if (!cellsel.Contains(rng))
                                        {
                                            CellStyle.Background = new SolidColorBrush(Color.FromRgb(180, 255, 180));
                                            CellStyle.Foreground = Brushes.Black;
                                            CellStyle.Apply(bdr);
                                        }
                                    }
                                    else
                                    {
                                        if (!cellsel.Contains(rng))
                                        {
                                            CellStyle.Background = Brushes.White;
                                            CellStyle.Foreground = Brushes.Black;
                                            CellStyle.Apply(bdr);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!cellsel.Contains(rng))
                                {
                                    // Color is parsed by ColorConverter, so it must be a form that
                                    // converter accepts, such as a named colour or #RRGGBB. A
                                    // string it cannot parse throws; the catch below absorbs it
                                    // and no style is applied to the cell.
                                    CellStyle.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(gcljss.Color));
                                    CellStyle.Foreground = Brushes.Black;
                                    CellStyle.Apply(bdr);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Only column 0 of the row header gets content. The text is the fixed prefix plus
        /// range.Row + 1, so the first row is labelled 1.
        /// </summary>
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            if(range.Column == 0)
            {
                TextBlock tb = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = string.Format("合计{0}", range.Row + 1),
                };
                bdr.Padding = new Thickness(0);
                bdr.Child = tb;
            }
        }
    }
}
