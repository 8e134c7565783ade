/*
 * Draws cells for a FlexGrid. Row headers are numbered from 1, and cell text is coloured by the
 * bound StrcutRcjHz item's IsSel flag: blue when true, black otherwise. The base styles are
 * applied first, and the foreground is set over them. Rows bound to other types keep the base
 * styling, and any exception raised while styling is swallowed.
 */
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.Reports;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    public class ClXxjCellFactory : CellFactory
    {
        public ClXxjCellFactory()
        {
        }

        #region 行头序号
        /// <summary>
        /// 行头序号
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="bdr"></param>
        /// <param name="range"></param>
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            // Only the first header column gets the number. Row indexes start at 0, so row 0 shows
            // "1".
            if (range.Column == 0)
            {
                TextBlock txb = new TextBlock();
                txb.HorizontalAlignment = HorizontalAlignment.Center;
                txb.VerticalAlignment = VerticalAlignment.Center;
                txb.Text = string.Format("{0}", range.Row + 1);

                // Zero padding keeps the number centred in a narrow header.
                bdr.Padding = new Thickness(0);

                bdr.Child = txb;
            }

        }
        #endregion

        public override void ApplyCellStyles(C1FlexGrid grid, CellType cellType, CellRange rng, Border bdr)
        {
            base.ApplyCellStyles(grid, cellType, rng, bdr);
            CellRange rngClip = grid.Selection;
            rngClip.Column = 0;//需要清除样式的开始列索引从 0 开始
            rngClip.Column2 = grid.Columns.Count - 1; //需要清除样式的结束列索引
            try
            {
                if (cellType == CellType.Cell)
                {
                    // Grids with no rows are skipped before indexing Rows.
                    if (grid.Rows.Count > 0)
                    {
                        var row = grid.Rows[rng.Row];
                        var col = grid.Columns[rng.Column];
                        CellStyle st = new CellStyle(); 
                        StrcutRcjHz dataItem = grid.Rows[rng.Row].DataItem as StrcutRcjHz;
                        // A null DataItem or one of another type leaves the base styling in place.
                        if (dataItem == null)
                            return;
                        // Example: an item with IsSel true gets foreground RGB(0,0,255).
                        if (dataItem.IsSel == true)//如果这行被选择
                        {

                            st.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));//设置为蓝色
                            st.Apply(bdr);
                        }
                        else
                        {
                            // Black is set explicitly, so every unselected row gets the same text
                            // colour.
                            st.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));//设置为黑色

                            st.Apply(bdr);
                        }

                    }

                }
            }
            catch { }
        }
    }

}
