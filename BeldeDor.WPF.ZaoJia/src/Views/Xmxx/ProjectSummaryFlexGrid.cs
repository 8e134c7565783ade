/*
 * A C1FlexGrid with the shared grid style that lets OperateView.SetOneRowColor color each row
 * whose item is a StrcutRcjHz, using that item's RcjHz.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;

namespace BeldeDor.WPF.ZaoJia.Views.Xmxx
{
    /// <summary>
    ///项目信息 汇总表格
    /// </summary>
    public class ProjectSummaryFlexGrid : C1FlexGrid
    {
        public ProjectSummaryFlexGrid()
            : base()
        {
            this.SetResourceReference(C1.WPF.FlexGrid.C1FlexGrid.StyleProperty, "MyC1FlexGridStyle");
        }

        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            BoundRow r = new C1.WPF.FlexGrid.BoundRow(dataItem);

            StrcutRcjHz gc = dataItem as StrcutRcjHz;
            // Items of any other type get a plain bound row.
            if (gc != null)
            {
                OperateView.SetOneRowColor(gc.RcjHz, r);
            }

            return r;
        }
    }
}
