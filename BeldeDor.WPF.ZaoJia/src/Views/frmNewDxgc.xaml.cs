/*
 * Dialog that collects a number and a name for a new single-item project and hands them back
 * through public fields. The caller checks m_bolOk after the window closes. It is true only when
 * OK was pressed with both trimmed texts non-empty, and only then are m_ReturnBh and m_ReturnMc
 * filled. Cancelling or closing the window any other way leaves them as empty strings.
 */
using System;



using System.Windows;
using System.Windows.Controls;
using C1.WPF.PropertyGrid;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Galleries;
using BeldeDor.WPF.ZaoJia.ViewModels;

using BeldeDor.WPF.ZaoJia.Common;
namespace BeldeDor.WPF.ZaoJia.Views
{   
    public partial class frmNewDxgc : RibbonWindow
    {
        /// <summary>
        /// 返回新建单项工程编号
        /// </summary>
        public string m_ReturnBh;
        /// <summary>
        /// 返回新建单项工程名称
        /// </summary>
        public string m_ReturnMc;
        /// <summary>
        /// Tells the caller whether the return fields hold valid input.
        /// </summary>
        public bool m_bolOk;
        public frmNewDxgc()
        {
            this.m_ReturnBh = string.Empty;
            this.m_ReturnMc = string.Empty;
            this.m_bolOk = false;

            InitializeComponent();
            // Reset after InitializeComponent, so the flag is false however initialization went.
            this.m_bolOk = false;

        }

        #region Control Event
        /// <summary>
        /// 确定事件
        /// </summary>
        private void CmdOk_Click(object a, RoutedEventArgs b)
        {
            // The number is checked before the name, so if both are empty only the number message
            // appears. Because of Trim, whitespace-only input counts as empty.
            if (TextBh.Text.Trim() == "")
            {
                MessageBox.Show("请先输入单项工程编号！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else if (this.TextMc.Text.Trim() == "")
            {
                MessageBox.Show("请先输入单项工程名称！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // Trimmed values are stored, so " 01 " is returned as "01".
                m_ReturnBh = this.TextBh.Text.Trim();
                m_ReturnMc = this.TextMc.Text.Trim();

                m_bolOk = true;
                // The flag is set before Close, so it is already true when code waiting on the
                // close reads it.
                this.Close();
            }
        }
        /// <summary>
        /// 退出事件
        /// </summary>
        private void CmdCancel_Click(object a, RoutedEventArgs b)
        {
            this.Close();

        }

        #endregion
    }
}
