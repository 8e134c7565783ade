/*
 * Shows an integer-like code as its EnumJJFF member name, and maps the names 正算 and 反算 back to
 * those members' GetHashCode() values. Any other text converts back to an empty string.
 */
using System;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Gcxx
{
    public class JJFFConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A code with no member shows as its digits.
            return ((EnumJJFF)System.Convert.ToInt32(value)).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sv = value.ToString();
            if (sv == EnumJJFF.正算.ToString()) return EnumJJFF.正算.GetHashCode();
            else if (sv == EnumJJFF.反算.ToString()) return EnumJJFF.反算.GetHashCode();
            else return "";
        }

        #endregion
    }
}
