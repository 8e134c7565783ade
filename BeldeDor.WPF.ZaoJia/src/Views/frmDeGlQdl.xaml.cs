/*
 * Asks how quota items are linked to list quantities and keeps the choices in the INI file between
 * uses. On construction, ReadConfig sets the controls from the DeBindWindow section of
 * INI\Config.INI. OK copies the control states into the public fields, sets m_BolOK and closes.
 * Cancel only closes, so m_BolOK stays false and the caller should ignore the other fields. On
 * every close, the Closed handler writes the current control states back to the file.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// View interaction logic for the frmDeGlQdl class.
    /// </summary>
    public partial class frmDeGlQdl : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        #region ModelProperty
        public bool m_IsAllFw = false;
        public bool m_IsSameDw = false;
        public bool m_IsClearJss = false;
        public bool m_BolOK = false;

        #endregion

        #region 構造函數

        /// <summary>
        /// 参数设置
        /// </summary>
        public frmDeGlQdl()
        {
            this.m_IsAllFw = false;
            this.m_IsSameDw = false;
            this.m_IsClearJss = false;
            m_BolOK = false;
            InitializeComponent();
            // The settings are saved on every close, whether by OK, by Cancel or by the title bar.
            this.Closed+=new EventHandler(frmDeGlQdl_Closed);
            // Must follow InitializeComponent, because it sets the controls that exist only from
            // then on.
            ReadConfig();
            m_BolOK = false;
        }
        #endregion

        #region 窗口关闭，保存配置文件
        private void frmDeGlQdl_Closed(object sender, EventArgs e)
        {
            WriteConfig();
        }
        #endregion

        #region 窗口点击确定，关联
        private void CmdOk_Click(object sender, RoutedEventArgs e)
        {
            m_BolOK = true;
            // IsChecked is a nullable bool, and comparing with true turns null into false.
            this.m_IsAllFw = this.radAll_Fw.IsChecked == true;
            this.m_IsSameDw = this.radSameDw.IsChecked == true;
            this.m_IsClearJss = this.chkClearJss.IsChecked == true;
            this.Close();
        }
        #endregion

        #region 窗口点击取消，关闭
        private void CmdCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 读取关联配置

        /// <summary>
        /// Empty results leave the XAML default state of a control unchanged, so a missing key or
        /// file changes nothing.
        /// </summary>
        private void ReadConfig()
        {
            string str = string.Empty;
            StringBuilder sb = new StringBuilder(255);
            // The default is "", so a missing key returns an empty string and the check below
            // skips it.
            DllAPIHelp.GetPrivateProfileString("DeBindWindow", "IsAllFw", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"INI\Config.INI");
            str = sb.ToString();
            if (!string.IsNullOrEmpty(str))
            {
                this.radAll_Fw.IsChecked = str.StringToBool();
                // The pair of radio buttons is set to opposite states from one stored value.
                this.radSel_Fw.IsChecked = !str.StringToBool();
            }
            // The same buffer is reused, because each call refills it before it is read.
            DllAPIHelp.GetPrivateProfileString("DeBindWindow", "IsSameDw", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"INI\Config.INI");
            str = sb.ToString();
            if (!string.IsNullOrEmpty(str))
            {
                this.radSameDw.IsChecked = str.StringToBool();
                this.radAllDe.IsChecked = !str.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("DeBindWindow", "IsClearJss", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"INI\Config.INI");
            str = sb.ToString();
            if (!string.IsNullOrEmpty(str))
            {
                this.chkClearJss.IsChecked = str.StringToBool();
            }

            sb = null;
        }
        #endregion

        #region 保存关联配置

        private void WriteConfig()
        {
            // Only one button of each radio pair is written, since ReadConfig rebuilds its partner
            // as the opposite; a nullable bool writes "True" or "False", or an empty string when
            // null.
            DllAPIHelp.WritePrivateProfileString("DeBindWindow", "IsAllFw", this.radAll_Fw.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"INI\Config.INI");
            DllAPIHelp.WritePrivateProfileString("DeBindWindow", "IsSameDw", this.radSameDw.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"INI\Config.INI");
            DllAPIHelp.WritePrivateProfileString("DeBindWindow", "IsClearJss", this.chkClearJss.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"INI\Config.INI");
        }

        #endregion

    }
}
