/*
 * Forwards click and double-click events from this control to whichever of two view models is its
 * DataContext, so that both hosts can use the same view. The checkbox handlers try
 * ucFuZhuViewModel first and fall back to frmXuanZeMBGJViewModel. The double-click handlers test
 * each type in turn. Any other DataContext leaves every event unhandled.
 */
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
            // Loads the XAML and attaches the handlers below to their controls; without this call
            // none of these events reach the view models.
            this.InitializeComponent();
        }

        /// <summary>
        /// This view is shared by two hosts. ucFuZhuViewModel is checked first and
        /// frmXuanZeMBGJViewModel second, so a context of any other type ignores the click.
        /// </summary>
        private void ck_MoBan_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast yields null for a null or differently typed DataContext, so this falls
            // through instead of throwing.
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                // Passes the sender so the view model can read the clicked checkbox itself.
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

        /// <summary>
        /// Each line calls its view model only when the DataContext is of that type.
        /// </summary>
        private void dg_mb_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (this.DataContext as ucFuZhuViewModel)?.MbDoubleClick();
            (this.DataContext as frmXuanZeMBGJViewModel)?.MbDoubleClick();
        }

        private void dg_gj_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (this.DataContext as ucFuZhuViewModel)?.GjDoubleClick();
            (this.DataContext as frmXuanZeMBGJViewModel)?.GjDoubleClick();
        }

        /// <summary>
        /// Unlike the grid double-clicks, this forwards the sender.
        /// </summary>
        private void Csqd_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (this.DataContext as ucFuZhuViewModel)?.Csqd_DbClick(sender);
            (this.DataContext as frmXuanZeMBGJViewModel)?.Csqd_DbClick(sender);
        }
    }
}
