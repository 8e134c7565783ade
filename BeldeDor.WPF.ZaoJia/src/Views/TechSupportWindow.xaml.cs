using ActiproSoftware.Windows.Controls.Ribbon;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// TechSupportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TechSupportWindow : RibbonWindow
    {
        /// <summary>
        /// Appends the name to RootDir plus "Tools\" by plain concatenation, so RootDir must end
        /// with a separator; for "a.exe" the result is RootDir + "Tools\a.exe".
        /// </summary>
        public void ShowTool(string str)
        {
            string Str = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + @"Tools\" + str;
            Shell(Str);
        }

        /// <summary>
        /// Starts the file with no arguments. Any exception is caught and shown as a message box
        /// with its full text, so callers never see a launch failure.
        /// </summary>
        private void Shell(string fileName)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
                p.FileName = fileName;
                p.Arguments = "";
                System.Diagnostics.Process.Start(p);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public TechSupportWindow()
        {
            InitializeComponent();
            // Any value other than 1 switches to the alternate layout; with 1, the XAML defaults
            // stay as they are.
            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.Version.IntSoft != 1)
            {
                LblFwrx.Visibility = Visibility.Collapsed;
                LblJlq1.Visibility = Visibility.Collapsed;
                LblJlq2.Visibility = Visibility.Collapsed;
                LblGzSj.Content = "示例单位";
                txtKf1.Visibility = Visibility.Collapsed;
                txtKf2.Visibility = Visibility.Collapsed;
                txtKf3.Visibility = Visibility.Collapsed;
                txtKf4.Visibility = Visibility.Collapsed;
                txtKf5.Visibility = Visibility.Visible;

            }
        }

        private void btnYchelp_Click(object sender, RoutedEventArgs e)
        {
            string Str = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.GongYongDir + @"用户手册\常见问题120.chm";
            Shell(Str);
            // Shell catches its own errors, so this hint always appears, whether the help file
            // opened or not.
            System.Windows.MessageBox.Show("如无法浏览“常见问题120”，可进入合同资料库查询“常见问题120.chm”。", "信息提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Run_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink h = sender as Hyperlink;
            string strUri = h.NavigateUri.ToString();
            // An empty URI is skipped, and nothing is launched.
            if (strUri != "")
            {
                // A link without a scheme gets http:// in front, so the shell opens it in the browser.
                Shell(h.NavigateUri.IsAbsoluteUri ? strUri : "http://" + strUri);
            }
        }
    }
}
