/*
 * Holds an editable tree grid for ZaoJia_De_RcjTree items, where each row becomes a white GroupRow
 * at level Fbcch minus one, and a one-way converter that inverts a boolean.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    public class PbflFlexGrid : C1FlexGrid
    {

        public PbflFlexGrid() : base()
        {
            this.SetResourceReference(C1FlexGrid.StyleProperty, "flexgrid_style");
        }


        protected override Row CreateBoundRow(object dataItem)
        {
            GroupRow group = new GroupRow() { DataItem = dataItem };
            group.Level = (dataItem as ZaoJia_De_RcjTree).Fbcch - 1;
            // Rows stay editable here, unlike the read-only rows of DeFlexGrid.
            group.IsReadOnly = false;
            group.Background = new SolidColorBrush(Colors.White);
            return group;
        }


    }

    public class BoolEnabledConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Ensure you target a boolean property
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // True becomes false and false becomes true; a null or non-boolean value fails the
            // unboxing cast and throws.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
    }
}
