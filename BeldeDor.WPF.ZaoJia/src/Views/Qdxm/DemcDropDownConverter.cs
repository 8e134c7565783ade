/*
 * Decides whether a CostItem3 gets a dropdown, returning true or false. It returns false at the
 * first failed check: value not a CostItem3, empty DekID, or a failed GcDataArrange.IsDeFileExist
 * check. After that, true needs Fbcch equal to 0, Ysid above 0, and a SelectDemc lookup result.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class DemcDropDownConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CostItem3 zhys = value as CostItem3;
            if (zhys == null)
                return false;

            string sDEKID = zhys.DekID;
            if (string.IsNullOrEmpty(sDEKID))
                return false;
            if (!GcDataArrange.IsDeFileExist(sDEKID))
                return false;
            string mc = HardwareInfo.MingChengChuLi(zhys.Bh);
            // Because of short-circuiting, the database lookup runs only for items with Fbcch 0
            // and positive Ysid. Any lookup result except the empty string counts as a match.
            if (zhys.Fbcch == 0 && zhys.Ysid > 0 && DbEntrance.getInstance().SelectDemc(sDEKID, mc) != "")
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
