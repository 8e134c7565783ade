/*
 * Shows a FlexGrid group row's group name as its header text, reading the row from the converter
 * parameter rather than from the bound value. Anything else, including a non-string target, passes
 * the bound value through unchanged, as ConvertBack always does.
 */
using System;
using System.Windows;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Common.AssembleTask;
using C1.WPF.FlexGrid;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    public class GroupHeaderConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            GroupRow gr = parameter as GroupRow;

            System.Windows.Data.CollectionViewGroup group = gr != null ? gr.Group : null;
            if (group == null || gr == null ||
              targetType != typeof(string))
            {
                return value;
            }
            else
                return string.Format("{0}", group.Name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
