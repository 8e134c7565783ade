/*
 * Dialog for report tip settings, with the check states held in ReportTiShiSZViewModel. On OK,
 * each flag is copied onto the ReportSetTips entry with the matching key under
 * GlobalZaoJia.gSet.UserDef, and the tips are then saved through Settings.getInstance(). Closing
 * any other way leaves the stored settings as they were.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Data.SQLite;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class ReportTiShiSZ : RibbonWindow
    {
        ReportTiShiSZViewModel vm;
        public ReportTiShiSZ()
        {
            InitializeComponent();

            vm = new ReportTiShiSZViewModel();
            this.DataContext = vm;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the "tishi", "fullpage" or "changuigcl" entry is missing, FirstOrDefault
                // returns null and the assignment throws. The catch then shows the message, and
                // SaveConfigUserDefRepotTip is not reached.
                GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Key == "tishi").IsSet = vm.IsTiShi;
                GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Key == "fullpage").IsSet = vm.IsFullPage;
                GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Key == "changuigcl").IsSet = vm.IsChangGuiGCL;
                ReportTip zhucaiTip = GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Key == "zhucai");
                // "zhucai" is null-checked, so a missing entry is skipped instead of ending in the
                // catch.
                if (zhucaiTip != null) zhucaiTip.IsSet = vm.IsMainMaterial;
                Settings.getInstance().SaveConfigUserDefRepotTip();

            }
            catch
            {

                MessageBox.Show("设置错误，请检查！", "工路", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // The window closes whether or not the save succeeded.
            this.Close();
        }
    }
}
