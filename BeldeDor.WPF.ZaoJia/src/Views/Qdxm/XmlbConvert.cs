/*
 * Two-way mapping between category codes "0" to "6" and their Chinese project-type names. Both
 * directions switch on value.ToString(), so an int 2 and a string "2" both give "路桥工程".
 * ConvertBack returns the code as a string, not a number, so "安装工程" gives "3" and a round trip
 * restores the original text. Unknown input maps to an empty string in either direction, and a
 * null value throws on ToString.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class XmlbConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = null;
            // The match is an exact, case-sensitive string comparison, so " 1" or "01" fall to the
            // default.
            switch (value.ToString())
            {
                case "0":
                    s = "建筑工程";
                    break;
                case "1":
                    s = "装饰工程";
                    break;
                case "2":
                    s = "路桥工程";
                    break;
                case "3":
                    s = "安装工程";
                    break;
                case "4":
                    s = "市政工程";
                    break;
                case "5":
                    s = "轨道交通";
                    break;
                case "6":
                    s = "通用样式";
                    break;
                // An empty string rather than null, so bound text shows blank instead of a
                // fallback.
                default:
                    s = "";
                    break;
            }
            return s;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = null;
            // Names must match exactly, with no trimming; any other text becomes "".
            switch (value.ToString())
            {
                case "建筑工程":
                    s = "0";
                    break;
                case "装饰工程":
                    s = "1";
                    break;
                case "路桥工程":
                    s = "2";
                    break;
                case "安装工程":
                    s = "3";
                    break;
                case "市政工程":
                    s = "4";
                    break;
                case "轨道交通":
                    s = "5";
                    break;
                case "通用样式":
                    s = "6";
                    break;
                // An unrecognised name writes "" back to the source instead of keeping the
                // previous code.
                default:
                    s = "";
                    break;
            }
            return s;
        }
    }
}
