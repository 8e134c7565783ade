/*
 * Code-behind for a ribbon window that holds an XmProject_Data project, creates a
 * frmTongYiCZTZZJViewModel with itself as argument and binds it as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows.Forms;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// CostRateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostRateWindow : RibbonWindow
    {
        public BeldeDor.WPF.ZaoJia.Models.XmProject_Data xmpro;
        public BeldeDor.WPF.ZaoJia.ViewModels.frmTongYiCZTZZJViewModel ViewModel;
        public CostRateWindow(BeldeDor.WPF.ZaoJia.Models.XmProject_Data _xmpro)
        {
            // Insert code required on object creation below this point.
            xmpro = _xmpro;
            InitializeComponent();
            // xmpro is set before this line, so the view model constructor can read the project
            // from the window it is given.
            ViewModel = new BeldeDor.WPF.ZaoJia.ViewModels.frmTongYiCZTZZJViewModel(this);
            this.DataContext = ViewModel;
        }

        /// <summary>
        /// Passes only the clicked control to the view model's ChangeIsShow_Click, and the routed
        /// event args are not used.
        /// </summary>
        private void IsSelected_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ChangeIsShow_Click(sender);
        }
    }
}
