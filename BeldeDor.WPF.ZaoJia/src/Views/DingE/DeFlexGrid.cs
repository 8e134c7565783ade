/*
 * Grid for a tree of ZaoJia_De_Detree items, styled by the dynamic resource flexgrid_style. Each
 * bound row becomes a read-only white GroupRow at outline level Fbcch minus one, so Fbcch 1 sits
 * at level 0.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.DingE
{
    public class DeFlexGrid : C1FlexGrid
    {
        public DeFlexGrid() : base()
        {
            this.SetResourceReference(C1FlexGrid.StyleProperty, "flexgrid_style");
        }

        protected override Row CreateBoundRow(object dataItem)
        {
            GroupRow group = new GroupRow() { DataItem = dataItem };
            group.Level = (dataItem as ZaoJia_De_Detree).Fbcch - 1;
            group.IsReadOnly = true;
            group.Background = new SolidColorBrush(Colors.White);
            return group;
        }
    }
}
