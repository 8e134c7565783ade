/*
 * Converts report style values kept as text into WPF display values and back. Comma-separated
 * decimal channels become a "#" hex colour string, a number is scaled by four thirds for font
 * size, and "True" or "False" text picks italic or bold. Each converter reads its input through
 * ToString, so a null value, or text that won't parse, throws. The converters share no state and
 * can be used independently.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    public class ReportColorConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Any number of channels is accepted and each must parse as an int: "255,0,128" gives
            // "#ff0080". A value above 255 gives three or more hex digits and shifts the later
            // channels.
            var ipt1 = value.ToString().Split(",".ToCharArray());
            string rightVal = "#";
            foreach (var item in ipt1)
            {
                // PadLeft keeps small values two digits wide, so 8 becomes "08" rather than "8".
                rightVal += System.Convert.ToString(int.Parse(item), 16).PadLeft(2, '0');
            }
            return rightVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            int chartNum = 0;
            string chartStr = "";
            var rightVal = new List<int>();

            foreach (var ipt in value.ToString().ToCharArray())
            {
                // A '#' is skipped wherever it appears, not only at the start.
                if (ipt == '#') continue;
                chartStr = chartStr + ipt;
                chartNum++;
                // Characters are read in pairs, so an odd final character never completes a pair
                // and is dropped.
                if (chartNum == 2)
                {
                    rightVal.Add(System.Convert.ToInt32(chartStr, 16));
                    chartNum = 0;
                    chartStr = "";
                }
            }
            // At least four pairs are needed, or indexing throws. Extra pairs are ignored.
            // "#ff008040" gives "255,0,128,64".
            return string.Format("{0},{1},{2},{3}", rightVal[0], rightVal[1], rightVal[2], rightVal[3]);
        }
    }

    /// <summary>  
    /// 转换字体大小  
    /// </summary>  
    public class ReportFontSizeConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Multiplying by 4/3 turns points (1/72 inch) into WPF's 1/96-inch units: 12 becomes
            // 16. ConvertBack returns the value without dividing.
            return (double.Parse(value.ToString()) * 4.0) / 3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>  
    /// 转换字体斜体  
    /// </summary>  
    public class ReportFontStyleConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {

            // bool.Parse ignores case, so "true" and "TRUE" both give italic. Any other text
            // throws FormatException.
            return bool.Parse(value.ToString()) ? FontStyles.Italic : FontStyles.Normal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the value isn't a FontStyle. Any style other than
            // Italic, such as Oblique, gives false.
            var myValue = (System.Windows.FontStyle)value;
            return myValue == FontStyles.Italic;
        }
    }

    public class ReportFontWeightConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return bool.Parse(value.ToString()) ? FontWeights.Bold : FontWeights.Normal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Any weight other than Bold, such as SemiBold, maps back to false.
            var myValue = (FontWeight)value;
            return myValue == FontWeights.Bold;
        }
    }
}
