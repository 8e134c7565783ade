/*
 * Code-behind for a ribbon window that creates a SelectionViewModel from itself, binds to it, and
 * forwards IsSel clicks to the view model's ChangeIsShow_Click.
 */
using System.Windows;
using System.Windows.Controls;


using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{  
    public partial class SelectionWindow : RibbonWindow
    {
        public ucGongChengView gongchengView;
        private SelectionViewModel _viewModel;
        public SelectionWindow(ucGongChengView _gongchengView)
         {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            // gongchengView is assigned before this call, so it is already set on the window that
            // the view model receives.
            _viewModel = new SelectionViewModel(this);
            this.DataContext = this._viewModel;
        }    

        private void IsSel_Click(object sender, RoutedEventArgs e)
        {
            // The sender is passed unchanged, so the view model can tell which control raised the
            // click.
            _viewModel.ChangeIsShow_Click(sender);
        }

    }
}
