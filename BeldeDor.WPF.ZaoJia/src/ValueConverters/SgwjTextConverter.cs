/*
 * Turns the codes "1", "2" and "3" into the labels 甲, 乙 and 丙, and turns those labels back into
 * the text of the matching EnumSgwj member's GetHashCode(). Any other value passes through as its
 * own text.
 */
using System;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;

namespace ValueConverters
{
    class SgwjTextConverter : IValueConverter
    {
        #region IValueConverter 成員

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both directions compare text, so an int 1 and a string "1" are handled alike,
            // because ToString() of either gives "1".
            string sv = value.ToString();
            switch (sv)
            {
                case "1": return "甲";
                case "2": return "乙";
                case "3": return "丙";
                default: return sv;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sv = value.ToString();
            switch (sv)
            {
                case "甲": return EnumSgwj.甲.GetHashCode().ToString();
                case "乙": return EnumSgwj.乙.GetHashCode().ToString();
                case "丙": return EnumSgwj.丙.GetHashCode().ToString();
                default: return sv;
            }
        }

        #endregion
    }
}
