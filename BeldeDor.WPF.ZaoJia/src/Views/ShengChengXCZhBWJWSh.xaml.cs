/*
 * Code-behind for a ribbon window that keeps the project data and a region string and hands both
 * to its view model. It builds the view model with the window itself, sets it as the binding
 * source, and closes the window from its close button.
 */
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using xmg = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmShengChengXCZhBWJWSh : RibbonWindow
    {
        public XmProject_Data XmProject;
        public frmShengChengXCZhBWJWShViewModel vm;
        string strDiQu = string.Empty;
        public frmShengChengXCZhBWJWSh(XmProject_Data _XmProject,string _strDiQu)
        {
            InitializeComponent();
            XmProject = _XmProject;
            this.strDiQu = _strDiQu;
            // XmProject and strDiQu are assigned first, so the view model can already read them
            // through the window reference it receives here.
            this.vm = new frmShengChengXCZhBWJWShViewModel(this, strDiQu);
            this.DataContext = vm;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

}
