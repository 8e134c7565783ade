/*
 * Turns a numeric Fbcch code from 1 to 9 into its Chinese display label for one-way binding. For
 * example, 3 gives "定额" and 9 gives "暂估". Any other integer gives an empty string.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class FbcchConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = string.Empty;
            // The value goes through ToString and int.Parse, so a boxed int or a numeric string
            // both work. A null value throws NullReferenceException, and a non-numeric value such
            // as "abc" throws FormatException.
            switch (int.Parse(value.ToString()))
            {
                case 1:
                    str = "人工";
                    break;
                case 2:
                    str = "暂订";
                    break;
                case 3:
                    str = "定额";
                    break;
                case 4:
                    str = "套子目";
                    break;
                case 5:
                    str = "手动";
                    break;
                case 6:
                    str = "DEF";
                    break;
                case 7:
                    str = "索引";
                    break;
                case 8:
                    str = "估";
                    break;
                case 9:
                    str = "暂估";
                    break;
                // Codes such as 0, 10 or negatives fall through and leave str empty.
                default:
                    break;
            }
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This always throws, so bindings using this converter must stay one-way.
            throw new Exception();
        }
    }
}
