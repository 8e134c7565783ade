/*
 * Code-behind for a user control whose constructor only loads its XAML layout; no handlers or
 * state are defined here.
 */
using C1.WPF;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Beldedor.CLPrice.Model;
using C1.WPF.FlexGrid;
using System.Drawing.Printing;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucGongliaojiView.xaml 的交互逻辑
    /// </summary>
    public partial class ucGongliaojiView : UserControl
    {
        public ucGongliaojiView()
        {
            InitializeComponent();
        }
    }
}
