/*
 * Builds each row of a C1FlexGrid bound to CostItem3 items as a GroupRow with an outline level.
 * Items whose Fbcch equals -1 become read-only level-1 rows, and all others become level-0 rows
 * tinted BlanchedAlmond.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.CgGCLJSS
{
    public class CgGcljssGrid : C1FlexGrid
    {
        #region 构造函数
        /// <summary>
        /// 注册业务逻辑
        /// </summary>
        public CgGcljssGrid()
            : base()
        {
            SetResourceReference(C1FlexGrid.StyleProperty, "CollapsibleColumnStyle");
        }
        #endregion

        #region 多表头样式
        protected override Row CreateBoundRow(object dataItem)
        {
            var row = new GroupRow { DataItem = dataItem };

            // Every bound item must be a CostItem3, since the result of the as-cast is
            // dereferenced directly.
            if ((dataItem as CostItem3).Fbcch == -1)
            {
                row.Level = 1;
                row.IsReadOnly = true;
            }
            else
            {
                row.Level = 0;
                row.Background = new SolidColorBrush(Colors.BlanchedAlmond);

            }
            return row;
        }
        #endregion
    }
}
