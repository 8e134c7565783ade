/*
 * Removes line breaks from bound text for display; ConvertBack returns the value unchanged.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    /// <summary>
    /// 消除回车键
    /// </summary>
    public class TrimmingReturnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Splits on each character of Environment.NewLine and drops empty pieces, which
            // removes lone CR or LF too; on Windows "a\r\nb\nc" becomes "abc".
            string[] results = value.ToString().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return results.Aggregate("", (current, s) => current + s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
