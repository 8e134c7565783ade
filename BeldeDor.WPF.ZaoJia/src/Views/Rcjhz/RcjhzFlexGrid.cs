/*
 * Summary grid whose rows are coloured through OperateView.SetOneRowColor as they are created.
 */
using System;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    /// <summary>
    /// 日常价汇总表控件
    /// </summary>
    public class RcjhzFlexGrid : C1FlexGrid
    {
        public RcjhzFlexGrid()
        {
            // SetResourceReference looks up GridStyle dynamically, so the grid picks up the style
            // if the resource is replaced later.
            this.SetResourceReference(C1FlexGrid.StyleProperty, "GridStyle");
        }

        #region override OnRefreshed
        /// <summary>
        /// 给新增行数据一个灰色
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        protected override Row CreateBoundRow(Object dataItem)
        {
            BoundRow br = new BoundRow(dataItem);
            // Items that are not RcjRecord are passed to SetOneRowColor as null.
            OperateView.SetOneRowColor(dataItem as RcjRecord, br);
            return br;
        }
        #endregion
    }
}
