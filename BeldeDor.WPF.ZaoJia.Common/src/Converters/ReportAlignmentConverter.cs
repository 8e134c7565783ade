/*
 * Converts alignment codes 1, 2 and 3 to the labels 左, 右 and 中 and back. In both directions,
 * anything unmatched falls back to code 1 or 左.
 */
using System;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    /// <summary>
    /// 报警值的位置
    /// </summary>
    public class ReportAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // int.Parse throws FormatException on non-numeric text such as "abc"; an out-of-range
            // number like 9 keeps the default 左.
            int alignment = int.Parse(value.ToString());
            string result = "左";
            switch (alignment)
            {
                case 1: result = "左"; break;
                case 2: result = "右"; break;
                case 3: result = "中"; break;
                default:
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns a boxed int rather than a string, and an unknown label maps to 1.
            int result = 1;
            string alignment = value.ToString();
            switch (alignment)
            {
                case "左": result = 1; break;
                case "右": result = 2; break;
                case "中": result = 3; break;
                default:
                    break;
            }
            return result;
        }
    }
}
