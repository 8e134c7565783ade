/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no behavior.
 */
using System.Windows.Controls;
using C1.WPF;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// UcBeizhuView.xaml 的交互逻辑
    /// </summary>
    public partial class ucBeizhuView : UserControl
    {
        public ucBeizhuView()
        {
            InitializeComponent();
        }
    }
}
