/// <summary>
/// 文件名： McglCellFactory.cs
/// 功能描述：工料机分析样式
/// 创建标识：  2019年11月2日
/// </summary>
using C1.WPF.FlexGrid;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views.RowHeaders
{
    public class McglCellFactory : CellFactory
    {
        public McglCellFactory() : base()
        {
        }
        /// <summary>
        /// Fills only the first row header column with the row number in parentheses, counting from
        /// one, so range.Row 0 shows "(1)". Other header columns get no content from this override.
        /// </summary>
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            if (range.Column == 0)
            {
                TextBlock tb = new TextBlock();
                tb.HorizontalAlignment = HorizontalAlignment.Center;
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = string.Format("({0})", range.Row + 1);
                // Zero padding gives the centred text the whole header cell.
                bdr.Padding = new System.Windows.Thickness(0);
                bdr.Child = tb;
            }
        }
    }
}
