/*
 * A choice window that turns a click on one of seven radio buttons into an integer code from 0 to
 * 6, stored in the public field intLx. The OK button only closes the window, so intLx holds
 * whichever option was clicked last.
 */
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXZDLF.xaml 的交互逻辑
    /// </summary>
    public partial class frmXZDLF : Window
    {
        /// <summary>
        /// Each radio handler below sets its own code: all 0, fbxf 1, csxm 2, zgj 3, bj 4, sq 5, sh
        /// 6.
        /// </summary>
        public int intLx;
        public frmXZDLF()
        {
            // Starts at 0, the same code as the "all" button, so closing without clicking any
            // option leaves 0.
            intLx = 0; 
            InitializeComponent();
        }
        private void rdb_all_Click(object sender, RoutedEventArgs e)
        {
            intLx = 0;
        }
        private void rdb_fbxf_Click(object sender, RoutedEventArgs e)
        {
            intLx = 1;
        }
        private void rdb_csxm_Click(object sender, RoutedEventArgs e)
        {
            intLx = 2;
        }
        private void rdb_zgj_Click(object sender, RoutedEventArgs e)
        {
            intLx = 3;
        }
        private void rdb_bj_Click(object sender, RoutedEventArgs e)
        {
            intLx = 4;
        }

        private void rdb_sq_Click(object sender, RoutedEventArgs e)
        {
            intLx = 5;
        }
        private void rdb_sh_Click(object sender, RoutedEventArgs e)
        {
            intLx = 6;
        }
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so intLx is the only result this window leaves
            // behind.
            this.Close();
        }
    }
}
