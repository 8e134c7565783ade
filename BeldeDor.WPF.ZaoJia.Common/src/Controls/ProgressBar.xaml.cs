/*
 * Code-behind for a user control whose content comes entirely from its XAML, loaded by
 * InitializeComponent in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BeldeDor.WPF.ZaoJia.Common.Controls
{
    /// <summary>
    /// ProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressBar : System.Windows.Controls.UserControl
    {
        public ProgressBar()
        {
            InitializeComponent();
        }
    }
}
