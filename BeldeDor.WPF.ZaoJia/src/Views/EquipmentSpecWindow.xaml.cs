/*
 * Code-behind for a ribbon window that stores its ucGongChengView and an id string, then
 * constructs a frmTongYIJSYQBWViewModel from itself and that id and binds it as DataContext.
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
    /// EquipmentSpecWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EquipmentSpecWindow : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public EquipmentSpecWindow(ucGongChengView _gongchengView, string _m_DEKId)
        {
            // Insert code required on object creation below this point.
            InitializeComponent();
            // Both fields are set after InitializeComponent but before the view model is built, so
            // the view model sees them.
            gongchengView = _gongchengView;
            m_DEKId = _m_DEKId;
            vm = new frmTongYIJSYQBWViewModel(this, m_DEKId);
            this.DataContext = vm;
        }

        /// <summary>
        /// The same view model is also the DataContext, so bindings and this field refer to one
        /// instance.
        /// </summary>
        private frmTongYIJSYQBWViewModel vm;
        private string m_DEKId;

    }
}
