/*
 * Two-way converter between an integer Qfid and its Mc name, looked up in the active project's
 * gJjcxList; unknown, non-positive or unavailable entries become empty text one way and 0 the
 * other.
 */
#region

using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;

#endregion

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class QfidConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing active project is logged and shows as empty text.
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                GlobalZaoJia.WriteLog("工程为null");
                return "";
            }

            // The value must be a boxed int, and the first entry with a matching Qfid wins.
            CheckedList data =
                GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(
                    o => o.Qfid == (int) value);
            if (data == null || data.Qfid <= 0)
            {
                return "";
            }
            return data.Mc;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack matches by Mc text, so with duplicate names the first entry's Qfid is
            // returned.
            if (GlobalZaoJia.gActiveXm.gActiveDwgc == null) return 0;
            CheckedList data =
                GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(o => o.Mc == (string) value);
            if (data == null || data.Qfid <= 0)
            {
                return 0;
            }
            return data.Qfid;
        }
    }
}
