/*
 * Passes the window, the given RcjRecord list and the flag to a new private view model, then binds
 * to it. The window itself does not read the list or the flag.
 */
using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmLockRcj.xaml 的交互逻辑
    /// </summary>
    public partial class frmLockRcj : RibbonWindow
    {
        private frmLockRcjViewModel vm;
        public frmLockRcj(List<RcjRecord> _ListRcj, bool _boolHl)
        {
            InitializeComponent();
            vm = new frmLockRcjViewModel(this, _ListRcj, _boolHl);
            this.DataContext = vm;
        }


        
    }
}
