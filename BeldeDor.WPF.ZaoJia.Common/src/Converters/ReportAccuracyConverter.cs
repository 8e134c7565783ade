/*
 * Binding converter between numeric codes "0" to "6" and unit labels such as V, KV or Ω;
 * ConvertBack is the exact inverse of Convert. Both directions compare the value's string form, so
 * an int 3 and the string "3" both give "KV".
 */
using System;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    /// <summary>
    /// 报警的精确度
    /// </summary>
    public class ReportAccuracyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string accuracy = value.ToString();
            string result = "";
            switch (accuracy)
            {
                case "0": result = "V%"; break;
                case "1": result = "Gy.V%"; break;
                case "2": result = "V"; break;
                case "3": result = "KV"; break;
                case "4": result = "Ω"; break;
                case "5": result = "KΩ"; break;
                case "6": result = "MΩ"; break;
                // Unknown codes, such as "7", yield an empty string rather than an error, while a
                // null value throws at ToString.
                default:
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string accuracy = value.ToString();
            string result = "";
            switch (accuracy)
            {
                case "V%": result = "0"; break;
                case "Gy.V%": result = "1"; break;
                case "V": result = "2"; break;
                case "KV": result = "3"; break;
                case "Ω": result = "4"; break;
                case "KΩ": result = "5"; break;
                case "MΩ": result = "6"; break;
                // Matching is exact and case-sensitive, so "kv" or " V" yields an empty string.
                default:
                    break;
            }
            return result;
        }
    }
}
