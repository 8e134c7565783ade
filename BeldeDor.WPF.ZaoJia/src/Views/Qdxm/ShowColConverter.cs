/*
 * Two-way converter between the stored codes "0", "1" and "2" and the labels for hidden, shown and
 * frozen; any other value passes through unchanged.
 */
#region

using System;
using System.Globalization;
using System.Windows.Data;

#endregion

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class ShowColConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "0":
                    return "隐藏";
                case "1":
                    return "显示";
                case "2":
                    return "冻结";
            }

            // Non-string values also reach here, since the as-cast gives null and null matches no
            // case.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "隐藏":
                    return "0";
                case "显示":
                    return "1";
                case "冻结":
                    return "2";
            }

            return value;
        }
    }
}
