/*
 * Code-behind for a user control whose constructor only loads its XAML layout and adds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// PriceQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class PriceQueryView : UserControl
    {
        public PriceQueryView()
        {
            InitializeComponent();
        }

    }
}
