/*
 * Builds each row of a FlexGrid bound to CostItem objects. Each row gets an outline level and a
 * background brush chosen from the item's flags, and every row is left editable. An item whose
 * RcjID is -10 becomes a level-0 row, and items with IsFu set become level 1 or 2 depending on
 * IsPbfz. Building a row can also zero a top-level item's quantity and prices.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    public class FtzmFlexGrid : C1FlexGrid
    {
        public FtzmFlexGrid()
            : base()
        {
            // The style comes from the GridStyle001 resource as a dynamic reference, so it is
            // looked up in the resource tree and follows later changes to that resource.
            SetResourceReference(StyleProperty, "GridStyle001");
        }

        protected override Row CreateBoundRow(object dataItem)
        {
            var row = new GroupRow();
            row.DataItem = dataItem;
            row.IsReadOnly = false;

            var dewcx = dataItem as CostItem;
            // An item with IsFu false and an RcjID other than -10 gets no level or background here
            // and keeps whatever GroupRow sets by default.
            if (dewcx.RcjID != -10)
            {
                if (dewcx.IsFu && !dewcx.IsPbfz)
                {
                    row.Level = 1;
                    // A top-level item measured in 元 or 宗 has its quantity and prices set to zero
                    // while its row is built, which changes the data item itself.
                    if (dewcx.DeParent == null && (dewcx.Dw == "元" || dewcx.Dw == "宗"))    
                    {
                        dewcx.Sl = 0;
                        dewcx.Dej = 0;
                        dewcx.Xxj = 0;
                    }
                    // Trace: RcjLb 2 with RcjLbMx 1, 2 or 3 gives the fixed RGB(150,170,230)
                    // brush, and any other case gives the user's ColorL0. If IsJg or IsZg is also
                    // set, either brush is then replaced by RGB(255,180,160), so RcjLb 2, RcjLbMx
                    // 2 and IsJg end with the second colour.
                    if (dewcx.RcjLb == 2)
                    {
                        if (dewcx.RcjLbMx == 1 || dewcx.RcjLbMx == 3)
                        {
                            row.Background = new SolidColorBrush(Color.FromRgb(150, 170, 230));
                        }
                        else if (dewcx.RcjLbMx == 2)
                        {
                            row.Background = new SolidColorBrush(Color.FromRgb(150, 170, 230));
                        }
                        else
                        {
                            row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL0);
                        }
                    }
                    else
                    {
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL0);
                    }
                    if (dewcx.IsJg || dewcx.IsZg)
                    {
                        row.Background = new SolidColorBrush(Color.FromRgb(255, 180, 160));
                    }
                }
                if (dewcx.IsFu && dewcx.IsPbfz)
                {
                    row.Level = 2;
                    row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDjBt);
                }
            }
            else
            {
                row.Level = 0;
                row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDjBt);
            }
            return row;
        }
    }
}
