/*
 * Custom cell drawing for a C1FlexGrid of material summary rows. Row headers show a 1-based row
 * number, and the Slxs column is tinted by comparing each row's Xxj price against its Dej price.
 * Cells in other columns, and rows whose data item is not a StrcutRcjHz, keep the base styles.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Util;
using BeldeDor.WPF.ZaoJia.Models;


namespace BeldeDor.WPF.ZaoJia.Views.ProjectViews
{
    public class XmClCellFactory : CellFactory
    {
        public XmClCellFactory()
        {

        }

        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            // Only the header's first column gets the number, so a grid with several header
            // columns shows it once; row index 0 shows 1.
            if (range.Column == 0)
            {
                var tb = new TextBlock()
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Text = string.Format("{0}", (range.Row + 1))
                };
                bdr.Padding = new Thickness(0);
                bdr.Child = tb;
            }
        }

        public override void ApplyCellStyles(C1.WPF.FlexGrid.C1FlexGrid grid, C1.WPF.FlexGrid.CellType cellType, C1.WPF.FlexGrid.CellRange rng, System.Windows.Controls.Border bdr)
        {
            // Base styles go on first, so the foreground set below overrides them instead of being
            // overwritten by them.
            base.ApplyCellStyles(grid, cellType, rng, bdr);
            CellRange StrXuanZe11 = grid.Selection;
            StrXuanZe11.Column = 0;
            StrXuanZe11.Column2 = grid.Columns.Count - 1;
            // Any exception raised while styling is swallowed, so a failing cell simply keeps its
            // base look.
            try
            {
                if (cellType == C1.WPF.FlexGrid.CellType.Cell)
                {
                    if (grid.Rows.Count != 0)
                    {
                        Row dr = grid.Rows[rng.Row];
                        Column dc = grid.Columns[rng.Column];
                        C1.WPF.FlexGrid.CellStyle StrStyle11 = new CellStyle() ;
                            StrcutRcjHz StrMxItems11 = grid.Rows[rng.Row].DataItem as StrcutRcjHz;
                            // Group rows and other non-summary rows stop here and keep the base
                            // styles.
                            if (StrMxItems11 == null) return;
                        switch (dc.BoundPropertyName)
                        {
                            case "Slxs":
                                {
                                    // Example: Xxj 12 with Dej 10 turns the text blue, Xxj 8 with
                                    // Dej 10 turns it red, and equal prices apply no style.
                                    if (StrMxItems11.RcjHz.Xxj > StrMxItems11.RcjHz.Dej)
                                    {
                                        // 价格
                                        StrStyle11.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0,0,255));
                                        StrStyle11.Apply(bdr);
                                    }
                                    else if (StrMxItems11.RcjHz.Xxj < StrMxItems11.RcjHz.Dej)
                                    {
                                        // 价格
                                        StrStyle11.Foreground = Brushes.Red;
                                        StrStyle11.Apply(bdr);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
