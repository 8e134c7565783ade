#pragma warning disable 1591

namespace BeldeDor.WPF.ZaoJia.Views {
    
    
    /// <summary>
    /// frmXuanzeZgcl
    /// </summary>
    public partial class frmXuanzeZgcl : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow, System.Windows.Markup.IComponentConnector {

        public ucGongChengView gongchengView;

        public BeldeDor.WPF.ZaoJia.ViewModels.frmXuanzeZgclViewModel vm;


        /// <summary>
        /// Parameterless form has no view model or DataContext; ChkZc_Click would fail on a null vm
        /// if used.
        /// </summary>
        public frmXuanzeZgcl() {
            InitializeComponent();
        }

        public frmXuanzeZgcl(ucGongChengView _gongchengView) {
            this.InitializeComponent();
            gongchengView = _gongchengView;
            // The view model gets this window, so InitializeComponent must run first for named
            // controls to exist.
            vm = new BeldeDor.WPF.ZaoJia.ViewModels.frmXuanzeZgclViewModel(this);
            this.DataContext = vm;
        }

        private void ChkZc_Click (object sender, System.Windows.RoutedEventArgs e) {
            vm.LoadForm(true);
        }

        private void dg_zgjcl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Committing the edit on Up/Down keeps a half-typed cell value from being lost when
            // the row changes.
            if (e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Up)
                dg_zgjcl.FinishEditing();
        }


    }
}
