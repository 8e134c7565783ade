/*
 * Minimal dialog whose confirm button sets DialogResult to true and closes, so a ShowDialog caller
 * can tell confirmation from any other close.
 */
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// QDAddView.xaml 的交互逻辑
    /// </summary>
    public partial class QDAddView : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public QDAddView()
        {
            InitializeComponent();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }
    }
}
