/*
 * Code-behind for a window that keeps a project data object in a public field. It builds its view
 * model from the window itself and passes checkbox clicks on to it.
 */
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 单个项目设置  用于多单位工程编制- 新建单个项目 添加到现在的项目上-- 视图
    /// </summary>
    public partial class frmDgcZhc  
    {

        public XmProject_Data xmpro;//公开的字段用于和ViewModel交互
        public frmDgcZhcViewModel vm;

        public frmDgcZhc(XmProject_Data _xmpro)
        {
            InitializeComponent();
            xmpro = _xmpro;
            // xmpro is assigned before the view model is built from this window, so the project is
            // already set when the view model's constructor runs.
            vm = new frmDgcZhcViewModel(this);
            this.DataContext = vm;          
          
        }

        private void ChkSelected_Click(object sender, RoutedEventArgs e)
        {
            vm.ChangeIsShow_Click(sender);
        }
    }
}
