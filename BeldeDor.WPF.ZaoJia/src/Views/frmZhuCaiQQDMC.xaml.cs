/*
 * Window for one selected CostItem whose behaviour lives in frmZhuCaiQQDMCViewModel, which is
 * given this window. The code-behind only forwards the show checkbox click and persists the
 * IsEditZcAndZmMc user setting.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmZhuCaiQQDMCView : RibbonWindow
    {
        public frmZhuCaiQQDMCViewModel vm;
		public frmZhuCaiQQDMCView(CostItem _selDezc, ucGongChengViewModel _gcvm)
		{
			InitializeComponent();
			this.vm = new frmZhuCaiQQDMCViewModel(this, _selDezc, _gcvm);
			this.ckbIsChangeZMMC.IsChecked = GlobalZaoJia.gSet.UserDef.Basic.IsEditZcAndZmMc;
			this.DataContext = this.vm;
		}

        private void CkbIsShow_Click(object sender, RoutedEventArgs e)
        {
            this.vm.CkbIsShow_Click(sender);
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate checkbox (null) skips the save, so the stored setting stays
            // unchanged.
            if (this.ckbIsChangeZMMC.IsChecked.HasValue)
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsEditZcAndZmMc = this.ckbIsChangeZMMC.IsChecked.Value;
                Settings.getInstance().SaveConfigUserDef();
            }
        }
    }
}
