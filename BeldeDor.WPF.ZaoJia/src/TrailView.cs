/*
 * Window that only closes itself: a press on the element wired to OnMouseDown, or releasing
 * Return, dismisses it.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// TrailView.xaml 的交互逻辑
    /// </summary>
    public partial class TrailView : Window
    {
        public TrailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any mouse button closes it, not just the left one.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
                this.Close();
        }
    }
}
