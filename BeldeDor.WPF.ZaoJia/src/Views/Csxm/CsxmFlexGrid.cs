/*
 * Builds each row of a C1FlexGrid bound to CheckedList items as a GroupRow. Items with a positive
 * Qfid become editable level-1 rows, and the rest become read-only, selected level-0 rows. Every
 * row gets a white background, and items flagged IsSelected also get MediumBlue text.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Csxm
{
    public class CsxmFlexGrid : C1FlexGrid
    {
        #region 构造函数
        /// <summary>
        /// 注册业务逻辑
        /// </summary>
        public CsxmFlexGrid()
            : base()
        {
            SetResourceReference(C1FlexGrid.StyleProperty, "CollapsibleColumnStyle");
        }
        #endregion

        #region 多表头样式
        protected override Row CreateBoundRow(object dataItem)
        {
            var row = new GroupRow { DataItem = dataItem };

            // A Qfid of 0 or below, negatives included, falls to the level-0 branch.
            if ((dataItem as CheckedList).Qfid > 0)
            {
                row.Level = 1;
                row.IsReadOnly = false;
            }
            else
            {
                row.Level = 0;
                row.IsReadOnly = true;
                row.Selected = true;
            }
            if ((dataItem as CheckedList).IsSelected == true)
            {
                row.Foreground = new SolidColorBrush(Colors.MediumBlue);
            }
            row.Background = new SolidColorBrush(Colors.White);
            return row;
        }
        #endregion
    }
}
