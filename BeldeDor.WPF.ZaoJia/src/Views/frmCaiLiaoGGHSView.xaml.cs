/*
 * Builds a ribbon window whose view model gets a reference back to this window, the two name
 * strings and the cost item, and then serves as the data context.
 */
using ActiproSoftware.Text;
namespace BeldeDor.WPF.ZaoJia.Views
{
    using ActiproSoftware.Windows.Controls.Ribbon;
    using System.Windows;
    using System.Windows.Controls;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.ViewModels;

    /// <summary>
    /// CaiLiaoGGHSView.xaml 的交互逻辑
    /// </summary>
    public partial class frmCaiLiaoGGHSView : RibbonWindow
    {
        public frmCaiLiaoGGHSViewModel m_CLGuiGeHSvm;

        /// <summary>
        /// 初始化窗体CaiLiaoGuiGeHSView
        /// </summary>
        public frmCaiLiaoGGHSView(string newName, string oldName, CostItem _dataItem)
        {
            this.InitializeComponent();
            // InitializeComponent runs first, so the view model is created for a window whose XAML
            // elements already exist.
            this.m_CLGuiGeHSvm = new frmCaiLiaoGGHSViewModel(this, newName, oldName, _dataItem);
            this.DataContext = m_CLGuiGeHSvm;
        }
    }
}
