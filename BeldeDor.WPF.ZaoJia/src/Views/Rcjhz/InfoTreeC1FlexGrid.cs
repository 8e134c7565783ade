/*
 * Tree grid where every row is a GroupRow whose outline level comes from the length of its item's
 * category code.
 */
using C1.WPF.FlexGrid;
using Beldedor.CLPrice.Model;
using System;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    /// <summary>
    /// 人工师 > 日常价汇总表 > 信息价 > 岗位级树
    /// </summary>
    /// <remarks>2017.01.24</remarks>
    public class InfoTreeC1FlexGrid : C1FlexGrid
    {
        public InfoTreeC1FlexGrid()
        {
            this.SetResourceReference(C1FlexGrid.StyleProperty, "GridStyle");
        }
        #region override OnRefreshed
        /// <summary>
        /// 继承临时数据值改变树的级别处理
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        protected override Row CreateBoundRow(Object dataItem)
        {
            GroupRow GR1 = new GroupRow();
            GR1.DataItem = dataItem;
            try
            {
                // Two code characters make one level; integer division means FLCode 0102 gives
                // level 2, and a five-character code also gives 2. If the item is not a
                // CL_AreaYearPeriodFLModel or its code is null, the exception is ignored and the
                // row keeps GroupRow's default level.
                GR1.Level = (dataItem as CL_AreaYearPeriodFLModel).FLCode.Length / 2;
            }
            catch
            {
            }
            return GR1;
        }
        #endregion
    }
}
