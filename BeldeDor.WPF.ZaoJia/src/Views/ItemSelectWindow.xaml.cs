/*
 * Code-behind for a ribbon window that stores the ucGongChengView it was opened from and binds a
 * frmShiZhXJHJSViewModel built with this window as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ItemSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ItemSelectWindow : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public ItemSelectWindow(ucGongChengView _gongchengView)
        {
            // Insert code required on object creation below this point.
            gongchengView = _gongchengView;
            InitializeComponent();
            // gongchengView is already assigned here, so the view model can use it through the
            // window reference it is given.
            vm = new frmShiZhXJHJSViewModel(this);
            this.DataContext = vm;
        }

        private frmShiZhXJHJSViewModel vm;

    }
}
