/*
 * Maps a category string to its display label and back. Each of the three known categories gains
 * the suffix 管理, so 执费 becomes 执费管理, and ConvertBack strips the suffix again.
 */
using System;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.Qtxm
{
    /// <summary>
    /// 名称绑定
    /// </summary>
    public class QtxmlbConvert : IValueConverter
    {
        /// <summary>
        /// value must be non-null because ToString is called on it. Any category other than the
        /// three listed displays as an empty string.
        /// </summary>
        public object Convert(object value, Type targetType,object parameter, System.Globalization.CultureInfo culture)
        {
            var strLb = value.ToString();
            if (strLb == "人材机")
            {
                return strLb.ToString() + "管理";
            }
            else if(strLb== "执费")
            {
                return strLb.ToString() + "管理";
            }
            else if (strLb== "其他")
            {
                return strLb.ToString() + "管理";
            }
            else
                return "";
        }
        /// <summary>
        /// Any label that is not one of the three known forms converts back to 其他, including the
        /// empty string Convert produces for unknown categories.
        /// </summary>
        public object ConvertBack( object value, Type targetType, object parameter,
System.Globalization.CultureInfo culture)
        {
            var strLb = value.ToString();
            if (strLb == "人材机管理")
            {
                return "人材机";
            }
            else if (strLb == "执费管理")
            {
                return "执费";
            }
            else if(strLb== "其他管理")
            {
                return "其他";
            }
            else
                return "其他";
        }
    }
}
