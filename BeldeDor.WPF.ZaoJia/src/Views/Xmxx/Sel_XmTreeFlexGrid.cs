/*
 * A tree-style C1FlexGrid for picking project items. Each bound ZaoJia_Property_Xz becomes a
 * GroupRow whose outline level and background come from its ZaoJiaProperty.Lb.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Util;
using BeldeDor.WPF.ZaoJia.Models;



namespace BeldeDor.WPF.ZaoJia.Views.Xmxx
{
    public class Sel_XmTreeFlexGrid : C1FlexGrid
    {
        public Sel_XmTreeFlexGrid()
        {
            // SetResourceReference looks the style up by key at run time, so the grid picks up a
            // replaced YanKWenCellTreeExStyle resource.
            this.SetResourceReference(C1FlexGrid.StyleProperty, "YanKWenCellTreeExStyle");
        }

        protected override Row CreateBoundRow(object dataItem)
        {
            GroupRow row = new GroupRow
            {
                DataItem = dataItem
            };
            ZaoJia_Property_Xz StrGeiJiXiang11 = dataItem as ZaoJia_Property_Xz;

            if (StrGeiJiXiang11 != null)
            {
                row.IsReadOnly = false;
                // Level is Lb minus 2: Lb 2 gives level 0, Lb 3 gives level 1, and Lb 1 gives
                // level -1.
                row.Level = StrGeiJiXiang11.ZaoJiaProperty.Lb-2;
                if (StrGeiJiXiang11.ZaoJiaProperty.Lb == 1)
                {
                    row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorXm);
                }
                else if ((StrGeiJiXiang11.ZaoJiaProperty.Lb == 2))
                {
                    row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDx);
                }
                else
                {
                    // Any Lb other than 1 or 2 uses the ColorDw colour.
                    row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDw);
                }
            }

            return row;
        }
    }
}
