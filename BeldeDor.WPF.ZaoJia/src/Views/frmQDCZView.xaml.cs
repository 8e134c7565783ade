/*
 * Code-behind for a ribbon window that builds frmQDCZViewModel from itself, the given division
 * analysis view and the project view model. It binds to that view model and forwards ChkSelQd
 * clicks to its ClickSelQdTo.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using C1.WPF.PropertyGrid;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Galleries;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Controls;


namespace BeldeDor.WPF.ZaoJia.Views
{   
    public partial class frmQDCZView : RibbonWindow
    {
        public frmQDCZView( ucFenBuFxView _ucFbfxView, ucGongChengViewModel _gcvm)
        {
           
            InitializeComponent();

            // Built after InitializeComponent, so the named controls already exist if the view
            // model reaches them through the window.
            _viewModel = new frmQDCZViewModel(this, _ucFbfxView, _gcvm);

            this.DataContext = this._viewModel;
            
        }

        private frmQDCZViewModel _viewModel;

        private void ChkSelQd_Click(object a, RoutedEventArgs b)
        {
            // Neither the sender nor the event arguments are passed on.
            _viewModel.ClickSelQdTo();
        }

        


    }
}
