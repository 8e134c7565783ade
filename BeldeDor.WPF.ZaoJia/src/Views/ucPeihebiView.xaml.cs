/*
 * Code-behind for a user control that only loads its XAML layout; it sets no data context and
 * handles no events of its own.
 */
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucPeihebiView.xaml 的交互逻辑
    /// </summary>
    public partial class ucPeihebiView : UserControl
    {
        /// <summary>
        /// 组价文件下面配合比详细界面
        /// </summary>
        public ucPeihebiView()
        {
            this.InitializeComponent();
        }
    }
}
