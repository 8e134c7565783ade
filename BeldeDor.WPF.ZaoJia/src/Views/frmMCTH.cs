/*
 * Dialog that collects a search string and a replacement string. Code that opens it can set
 * m_strSelect first, then read BolOK, m_strSelect and m_strReplace after it closes. BolOK is true
 * only when OK passed validation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmMCTH.xaml 的交互逻辑
    /// </summary>
    public partial class frmMCTH : global::ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {

        public string m_strSelect;
        public string m_strReplace;
        public bool BolOK;

        public frmMCTH()
        {
            InitializeComponent();
            m_strSelect = string.Empty;
            m_strReplace = string.Empty;
            BolOK = false ;
        }

        private void frmMCTH_FormClosing()
        {
            BolOK = false;
            // This runs from ContentRendered, after the window is first shown. It resets BolOK and
            // fills the search box with whatever m_strSelect held at that moment.
            txtSelect.Text=m_strSelect;
        }
        private void frmMCTH_ContentRendered(object sender, EventArgs e)
        {
            frmMCTH_FormClosing();
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(txtSelect.Text))
            {
                MessageBox.Show("查找内容不能为空！", "窗口提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // An empty replacement is accepted only if the user answers Yes. Answering No returns
            // and leaves the dialog open for editing.
            if (String.IsNullOrEmpty(txtReplace.Text))
            {
                MessageBoxResult result = MessageBox.Show("替换内容为空！", "窗口提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                    return;
            }
            // The strings are stored only on this path. After Cancel they keep their earlier
            // values, so callers must check BolOK before using them.
            BolOK = true;
            m_strSelect = txtSelect.Text;
            m_strReplace = txtReplace.Text;
            this.Close();
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdCancel_Click(object sender, RoutedEventArgs e)
        {
            BolOK = false;
            this.Close();
        }
    }
}
