/*
 * Turns a numeric level into a left-only indent of 8 units per level; ConvertBack passes the value
 * through unchanged.
 */
using System;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    /// <summary>
    /// 报警位数
    /// </summary>
    public class ReportMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int multiply = int.Parse(value.ToString());
            // 10 is treated as 2, so it indents 16 rather than 80; a level of 3 gives a left
            // margin of 24.
            if (multiply == 10) multiply = 2;
            return new System.Windows.Thickness(multiply * 8, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
