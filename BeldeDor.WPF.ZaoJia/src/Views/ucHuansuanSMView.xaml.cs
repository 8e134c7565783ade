/*
 * Code-behind whose constructor only loads the control's XAML; nothing else is defined here.
 */
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucHuansuanSMView.xaml 的交互逻辑
    /// </summary>
    public partial class ucHuansuanSMView : UserControl
    {
        public ucHuansuanSMView()
        {
            InitializeComponent();
        }
    }
}
