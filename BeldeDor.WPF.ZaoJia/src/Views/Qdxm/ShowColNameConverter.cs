/*
 * Two-way converter that swaps a column's ColName for its ShowName, and back, using the
 * ReportSysColInfo list given to the constructor; values with no match are returned unchanged.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.ViewModels;

#endregion

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class ShowColNameConverter : IValueConverter
    {
        private List<ReportSysColInfo> _listcolnames;

        public ShowColNameConverter(List<ReportSysColInfo> _listcolnames)
        {
            this._listcolnames = null;
            this._listcolnames = _listcolnames;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Compares against value.ToString(), so a null value throws; with duplicate names the
            // first entry wins.
            ReportSysColInfo cl = _listcolnames.FirstOrDefault(h => h.ColName == value.ToString());
            if (cl != null)
            {
                return cl.ShowName;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reverse lookup by ShowName; two columns sharing a ShowName both map back to the
            // first one's ColName.
            ReportSysColInfo cl = _listcolnames.FirstOrDefault(h => h.ShowName == value.ToString());
            if (cl != null)
            {
                return cl.ColName;
            }
            return value;
        }
    }
}
