/*
 * Window whose behaviour lives in frmQdTyzjViewModel. The constructor passes that view model this
 * window, the main view, two project data objects, a cost item list, an optional file and a flag,
 * then binds it as DataContext.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmQdTyzj.xaml 的交互逻辑
    /// </summary>
    public partial class frmQdTyzj : global::ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public frmQdTyzjViewModel vm;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public frmQdTyzj(MainWindowView _main, XmProject_Data _xmproLeft, XmProject_Data _xmpro, List<CostItem3> _Listzhys, ClsZjFile _ZjFile = null, bool _IsQddjCheck = false)
        {
            InitializeComponent();
            // The view model gets this window as its first argument. The same instance stays
            // reachable through the public vm field.
            vm = new frmQdTyzjViewModel(this,_main, _xmproLeft, _xmpro, _Listzhys, _ZjFile, _IsQddjCheck);
            this.DataContext = vm;
        }
    }
}
