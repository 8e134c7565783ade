using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucMobanGJView.xaml 的交互逻辑
    /// </summary>
    public partial class ucMobanGJView : UserControl
    {
        public ucMobanGJView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This view is shared by two hosts. ucFuZhuViewModel is checked first and
        /// frmXuanZeMBGJViewModel second, so a context of any other type ignores the click.
        /// </summary>
        private void ck_MoBan_Click(object sender, RoutedEventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.MoBan_Click(sender);
            }
            else
            {
                frmXuanZeMBGJViewModel frm = this.DataContext as frmXuanZeMBGJViewModel;
                if (frm != null)
                {
                    frm.MoBan_Click(sender);
                }
            }
        }
        /// <summary>
        /// Follows the same dispatch order as the template checkbox handler.
        /// </summary>
        private void ck_GjBan_Click(object sender, RoutedEventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.GjBan_Click(sender);
            }
            else
            {
                frmXuanZeMBGJViewModel frm = this.DataContext as frmXuanZeMBGJViewModel;
                if (frm != null)
                {
                    frm.GjBan_Click(sender);
                }
            }
        }
    }
}
