/*
 * Ribbon dialog whose four check boxes are copied into the public bolHas flags, which stay
 * readable after the window closes.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmRCJXZ.xaml 的交互逻辑
    /// </summary>
    public partial class frmRCJXZ : RibbonWindow
    {
        public bool bolHasRg; public bool bolHasCl; public bool bolHasZC; public bool bolHasJx;
        public frmRCJXZ()
        {
            InitializeComponent();
            Datacheck();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Datacheck();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Datacheck();  Close();
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Only IsChecked == true gives true, and an unchecked or indeterminate (null) box gives
        /// false. It runs at construction, unload and OK, while Exit closes without reading, so the
        /// flags keep their last read values.
        /// </summary>
        private void Datacheck()
        {
            this.bolHasRg = ChkRG.IsChecked == true ? true : false;
            this.bolHasCl = ChkCL.IsChecked == true ? true : false;
            this.bolHasZC = ChkZC.IsChecked == true ? true : false;
            this.bolHasJx = ChkJX.IsChecked == true ? true : false;
        }
    }
}
