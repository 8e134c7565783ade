/*
 * Ribbon window whose constructor that takes a project view stores it, creates
 * frmXuanzeZbssViewModel with the window and binds it as data context. Clicking the checkbox asks
 * the view model to reload the form with true, and pressing Up or Down in the dg_jgcl grid ends
 * any cell edit.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanzeZbss
    /// </summary>
    public partial class frmXuanzeZbss : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public BeldeDor.WPF.ZaoJia.ViewModels.frmXuanzeZbssViewModel vm;
        private UndoRedoData mEditJgcl;
        private string mJgbh;
        private QtxmFunctions mQtxmFunctions;                              //其他项目的方法

        /// <summary>
        /// Builds only the helper and the XAML; gongchengView and vm stay null here.
        /// </summary>
        public frmXuanzeZbss()
        {
            mQtxmFunctions = new QtxmFunctions();

            InitializeComponent();
        }

        public frmXuanzeZbss(ucGongChengView _gongchengView)
        {
            mQtxmFunctions = new QtxmFunctions();

            InitializeComponent();

            gongchengView = _gongchengView;            
            vm = new BeldeDor.WPF.ZaoJia.ViewModels.frmXuanzeZbssViewModel(this);
            this.DataContext = vm;
        }

         private void ChkZc_Click (object sender, System.Windows.RoutedEventArgs e) {
            vm.LoadForm(true);
        }

        private void dg_jgcl_KeyUp(object sender, KeyEventArgs e)
        {
            // Commits the cell being edited when the arrow keys move between rows; other keys
            // leave editing alone.
            if (e.Key == Key.Down || e.Key == Key.Up)
                dg_jgcl.FinishEditing();
        }


    }
}
