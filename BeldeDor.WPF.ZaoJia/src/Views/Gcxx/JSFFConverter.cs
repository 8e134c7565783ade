using System;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Gcxx
{
    /// <summary>
    /// Shows an EnumJSFF code as its member name and maps the name back to the code.
    /// </summary>
    public class JSFFConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value outside the enum still converts and shows as its number; null gives 0, which
            // shows as that member's name if 0 is defined. The codes 1 and 2 carry other names
            // besides, so their own names are given here.
            int code = System.Convert.ToInt32(value);
            return code == 1 ? nameof(EnumJSFF.增值税一般计税) : code == 2 ? nameof(EnumJSFF.增值税简易计税) : ((EnumJSFF)code).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sv = value.ToString();
            // GetHashCode of an enum member returns its underlying integer, so this gives back the
            // stored code; any other text gives an empty string.
            if (sv == EnumJSFF.正算.ToString()) return EnumJSFF.正算.GetHashCode();
            else if (sv == EnumJSFF.反算.ToString()) return EnumJSFF.反算.GetHashCode();
            else return "";
        }

        #endregion
    }
}
