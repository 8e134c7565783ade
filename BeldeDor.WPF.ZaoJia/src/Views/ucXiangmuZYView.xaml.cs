/*
 * Code-behind for a user control that only loads its XAML; it holds no logic of its own.
 */
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows.Controls;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    ///     ucXiangmuZYView.xaml 的交互逻辑
    /// </summary>
    public partial class ucXiangmuZYView : UserControl
    {
        public ucXiangmuZYView()
        {
            InitializeComponent();
        }
    }
}
