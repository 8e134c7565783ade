/*
 * Ribbon dialog whose logic lives in frmQfblbViewModel: the view model is built with the window
 * itself and becomes the data context, Confirm forwards to it and Cancel closes the window.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Interaction logic for frmQfblb.xaml
    /// </summary>
    public partial class frmQfblb : RibbonWindow
    {
        public frmQfblbViewModel vm;
        public ucGongChengViewModel gongChengView;

        public frmQfblb( ucFenBuFxView _ucFbfxView,ucGongChengViewModel _gcvm)
        {
            InitializeComponent();
            // Set before the view model is built, so it is already available through the window
            // reference.
            this.gongChengView = _gcvm;            
            vm = new frmQfblbViewModel(this);            
            this.DataContext = vm;  
        }      

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            vm.click_OK();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        
    }
}
