/*
 * Shows the given text in a dialog and, on OK, turns off the shared IsElseSoftKill setting if the
 * checkbox is ticked. The setting is saved only when it differs from the value read when the
 * dialog opened.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ElseSoftTishi.xaml 的交互逻辑
    /// </summary>
    public partial class frmElseSoftTishi:RibbonWindow
    {
        //true允许其它软件设备和打印机正常使用
        bool bolAllow = false;
        /// <summary>
        /// Reads the flag at open so the OK handler can tell whether the user changed it.
        /// </summary>
        public frmElseSoftTishi(string strInfo)
        {
            InitializeComponent();
            this.txtContent.Text = strInfo;
            //true允许其它软件设备和打印机正常使用
            bolAllow = GlobalZaoJia.gSet.UserDef.Basic.IsElseSoftKill;            
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            //true允许其它软件设备和打印机正常使用
            if (chkts.IsChecked == true)
            {
                // Ticking the box only ever clears the flag; leaving it unticked keeps the current
                // value.
                GlobalZaoJia.gSet.UserDef.Basic.IsElseSoftKill = false;
            }
            //true允许其它软件设备和打印机正常使用
            //两个值不一样
            if (GlobalZaoJia.gSet.UserDef.Basic.IsElseSoftKill!=bolAllow)
            {
                // Saves just this one key, so an unchanged flag writes nothing.
                Settings.getInstance().SaveConfigUserDefBasicSingle("IsElseSoftKill");
            }
            this.Close();
        }
    }
}
