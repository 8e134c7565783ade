// Stand-in for ActiproSoftware.Windows.Data.BooleanAndConverter (Actipro Shared for WPF): a multi-value
// converter that is true when every bound value is true.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ActiproSoftware.Windows.Data
{
    public class BooleanAndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0) return false;
            foreach (object value in values)
            {
                if (value == DependencyProperty.UnsetValue || !(value is bool) || !(bool)value)
                    return false;
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
