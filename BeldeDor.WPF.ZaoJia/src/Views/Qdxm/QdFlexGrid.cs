/*
 * C1FlexGrid styled by the "MyFlexGrid" resource whose bound rows become editable white GroupRow
 * objects, indented by each item's Fbcch.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class QdFlexGrid : C1FlexGrid
    {
        public QdFlexGrid()
        {
            this.SetResourceReference(StyleProperty, "MyFlexGrid");
        }

        protected override Row CreateBoundRow(object dataItem)
        {
            // Fbcch 1 gives level 0; every item must be a ZaoJia_Qd_Qdxm, or the cast yields null
            // and reading Fbcch throws.
            return new GroupRow()
            {
                DataItem = dataItem,
                Level = (dataItem as ZaoJia_Qd_Qdxm).Fbcch - 1,
                IsReadOnly = false,
                Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
            };
        }
    }
}
