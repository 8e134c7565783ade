/*
 * A C1FlexGrid that shows ZaoJia_Property_Xz items as a tree. Every bound row is a GroupRow whose
 * level and background come from the wrapped ZaoJiaProperty.Lb.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Xmxx
{
    public class Sel_AllXmTreeFlexGrid : C1FlexGrid
    {
        public Sel_AllXmTreeFlexGrid()
            : base()
        {
            this.SetResourceReference(C1.WPF.FlexGrid.C1FlexGrid.StyleProperty, "MyC1FlexGridStyle");
        }

        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            GroupRow r = new GroupRow() { DataItem = dataItem };

            ZaoJia_Property_Xz gc = dataItem as ZaoJia_Property_Xz;
            if (gc != null)
            {
                r.IsReadOnly = false;
                // Lb 1 gives level 0, Lb 2 gives level 1, and so on.
                r.Level = gc.ZaoJiaProperty.Lb - 1;

                // Lb 1 and 2 each take their own color from the user settings, and any other Lb
                // takes the third.
                if (gc.ZaoJiaProperty.Lb == 1)
                {
                    r.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorXm);

                }
                else if (gc.ZaoJiaProperty.Lb == 2)
                {
                    r.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDx);
                }
                else
                {
                    r.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDw);
                }
            }


            return r;
        }
    }
}
