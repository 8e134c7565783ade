/*
 * Code-behind for a ribbon window that takes an XmProject_Data project, stores it in xmpro and
 * binds a frmTongYiTXFLViewModel built with this window as DataContext.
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
    /// frmTongYiTXFL.xaml 的交互逻辑
    /// </summary>
    public partial class frmTongYiTXFL : RibbonWindow
    {
        public BeldeDor.WPF.ZaoJia.Models.XmProject_Data xmpro;
        public frmTongYiTXFL(BeldeDor.WPF.ZaoJia.Models.XmProject_Data _xmpro)
        {
            // Insert code required on object creation below this point.
            InitializeComponent();
            // xmpro is assigned after InitializeComponent but before the view model is created, so
            // the view model sees the project set.
            xmpro = _xmpro;
            vm = new frmTongYiTXFLViewModel(this);
            this.DataContext = vm;
        }

        private frmTongYiTXFLViewModel vm;

    }
}
