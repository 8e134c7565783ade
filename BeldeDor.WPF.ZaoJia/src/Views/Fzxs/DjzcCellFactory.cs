/*
 * Styles the unit-price composition grid. The row header's first column shows a one-based row
 * number, and in the TempDepart column the text turns red for a CostItem whose Sl differs from
 * Desl or whose XiShu is not 1. Header rows (RcjID -10, the same mark DjzcFlexGrid uses) and rows
 * without a CostItem keep their look. A converter alongside shows a coefficient of 1 as blank and
 * turns a blank entry back into "1".
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    /// <summary>
    /// 单价组成序号列，相差序号栏
    /// </summary>
    public class DjzcCellFactory : CellFactory
    {
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            // range.Row is zero-based, so the first row shows 1.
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
            CellRange sel = grid.Selection;
            sel.Column = 0;
            sel.Column2 = grid.Columns.Count - 1;

            // Any exception raised in here, such as an index outside Rows or Columns, is
            // swallowed, and the cell keeps its existing look.
            try
            {
                if (cellType == CellType.Cell)
                {
                    if (grid.Rows.Count == 0)
                        return;
                    Row row = grid.Rows[rng.Row];
                    Column col = grid.Columns[rng.Column];
                    CellStyle st = new CellStyle();
                    CostItem dezcTemp = grid.Rows[rng.Row].DataItem as CostItem;
                    if (dezcTemp == null)
                    {
                        return;
                    }
                    if (dezcTemp.RcjID == -10)
                    {
                        return;
                    }
                    switch (col.BoundPropertyName)
                    {
                        case "TempDepart":
                            // For example, Sl 3 with Desl 2, or Sl equal to Desl with XiShu 0.8,
                            // gives red; Sl 2, Desl 2 and XiShu 1 leave the cell unchanged.
                            if (dezcTemp.Sl != dezcTemp.Desl || dezcTemp.XiShu != 1)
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
    /// <summary>
    /// 设置为数字转换
    /// </summary>
    public class DjzcXsConvert : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            decimal d = MathExtension.StringToDecimal(value.ToString());
            // A parsed value equal to 1 displays as an empty cell; anything else, such as 0.85, is
            // returned as the decimal.
            if (d == 1)
            {
                return "";
            }
            else
                return d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Empty or whitespace-only input maps back to "1", so clearing the cell restores the
            // coefficient that was shown as blank; other text passes through unchanged.
            if ((value.ToString().Trim()) == "")
            {
                return "1";
            }
            else
                return value;
        }

        #endregion
    }
}
