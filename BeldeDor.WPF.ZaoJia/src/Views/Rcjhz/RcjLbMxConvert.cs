/*
 * Converts a sub-category code to its name from the global RcjMxList and converts a name back to
 * its code. Only entries whose RcjLb is 2 are considered.
 */
using System;
using System.Linq;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    /// <summary>
    /// 名称绑定
    /// </summary>
    public class RcjLbMxConvert : IValueConverter
    {
        public object Convert(object value, Type targetType,
      object parameter, System.Globalization.CultureInfo culture)
        {
            // value must be a non-null integer string, because int.Parse throws on anything else.
            int num = int.Parse( value.ToString());
            string strNameLb = GlobalZaoJia.gSet.DeData.RcjMxList.Where(h => h.RcjLbMx == num && h.RcjLb == 2).
                Select(dicRcjLbMx=>dicRcjLbMx.RcjLbMxMc).FirstOrDefault() ;

            // No match, or a match with an empty name, shows 无类别.
            if (string.IsNullOrEmpty(strNameLb))
            {
                return ("无类别");
            }
            else
                return strNameLb;
        }
        public object ConvertBack( object value, Type targetType, object parameter,
System.Globalization.CultureInfo culture)
        {
            string num = value.ToString();          
            // The first entry with that name wins. An unknown name, such as 无类别, yields the
            // default value of the code type.
            var iCodeLbMX = GlobalZaoJia.gSet.DeData.RcjMxList.Where(h => h.RcjLbMxMc == num && h.RcjLb == 2).
               Select(dicRcjLbMx => dicRcjLbMx.RcjLbMx).FirstOrDefault();
            return iCodeLbMX;
        }
    }
}
