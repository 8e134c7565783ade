/*
 * Builds a private view model from the window and the given CostItem3 list, then binds the window
 * to it.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmLockQd.xaml 的交互逻辑
    /// </summary>
    public partial class frmLockQd : RibbonWindow
    {
        private frmLockQdViewModel vm;
        public frmLockQd(List<CostItem3> _ListQd)
        {
            InitializeComponent();
            vm = new frmLockQdViewModel(this, _ListQd);
            this.DataContext = vm;
        }
    }
}
