/*
 * Turns a bool into a WPF Visibility with the sense inverted: true collapses the element so it
 * takes no layout space, and false shows it. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class BooleanToNoVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a bool.
            bool v = (bool)value;
            
            if (v)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
