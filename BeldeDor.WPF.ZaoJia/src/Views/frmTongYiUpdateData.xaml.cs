/*
 * Code-behind for a ribbon window that keeps the project data and binds to a view model built with
 * the window itself.
 */
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmTongYiUpdateData : RibbonWindow
    {
        public XmProject_Data xmpro;
        frmTongYiUpdateDataViewModel vm;
        public frmTongYiUpdateData(XmProject_Data _xmpro)
        {
            InitializeComponent();
            xmpro = _xmpro;
            // xmpro is assigned before this line, so the view model can read it through the
            // window.
            vm = new frmTongYiUpdateDataViewModel(this);
            this.DataContext = vm;
        }
    }

}
