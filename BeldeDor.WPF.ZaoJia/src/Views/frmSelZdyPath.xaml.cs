/*
 * Dialog whose Confirm button sets DialogResult to true and closes it, so a caller using
 * ShowDialog can tell confirmation from any other way of closing.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmSelZdyPath.xaml 的交互逻辑
    /// </summary>
    public partial class frmSelZdyPath : RibbonWindow
    {
        
        public frmSelZdyPath()
        {
            InitializeComponent();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
