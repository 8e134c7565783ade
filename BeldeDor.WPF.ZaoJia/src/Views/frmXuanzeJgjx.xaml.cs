/*
 * Ribbon window that keeps the ucGongChengView it was opened from, builds its view model with a
 * reference to itself and binds it as data context. Clicking ChkZc reloads the form through the
 * view model with true, and releasing Up or Down in dg_jgcl ends the grid's current edit.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using ActiproSoftware.Windows.Controls.Ribbon;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views.Func;
    using BeldeDor.WPF.ZaoJia.ViewModels;

    /// <summary>
    /// frmXuanzeJgjx.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanzeJgjx : RibbonWindow
    {
        private UndoRedoData undoRedoBefore;//撤消恢复保存数据
        private string undoRoRedoNote;  //撤消重做功能注释
        public ucGongChengView gongchengView;
        public frmXuanzeJgjxViewModel vm;
        QtxmFunctions func = new QtxmFunctions();

        public frmXuanzeJgjx()
        {
            // Only loads the XAML: vm, gongchengView and the data context stay unset.
            this.InitializeComponent();
        }

        public frmXuanzeJgjx(ucGongChengView _gongchengView)
        {
            this.InitializeComponent();
            this.gongchengView = _gongchengView;
            // gongchengView is set before the view model is built, so it already holds the passed
            // view when the view model receives this window.
            this.vm = new frmXuanzeJgjxViewModel(this);
            this.DataContext = this.vm;
        }

        private void ChkZc_Click(object sender, RoutedEventArgs e)
        {
            this.vm.LoadForm(true);
        }

        private void dg_jgcl_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the vertical arrow keys end the edit, and other keys leave editing as it is.
            if ((e.Key == Key.Down) || (e.Key == Key.Up))
            {
                this.dg_jgcl.FinishEditing();
            }
        }
    }
}
