/*
 * A password prompt window whose view model wires up its controls and decides the outcome.
 * GetResult reports whether the correct password was entered.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace BeldeDor.WPF.ConvertData
{
    /// <summary>
    /// frmInputPassWordView.xaml 的交互逻辑
    /// </summary>
    public partial class frmInputPassWordView : Window
    {
        frmInputPassWordViewModel m_frmInputPassWordViewModel;
        public frmInputPassWordView(String _strInitialPassWord)
        {
            InitializeComponent();
            // The view model subscribes to this window's named controls, so it must be created
            // after InitializeComponent.
            m_frmInputPassWordViewModel = new frmInputPassWordViewModel(this, _strInitialPassWord);
            this.DataContext = m_frmInputPassWordViewModel;
        }

        
        /// <summary>
        /// 获取结果
        /// </summary>
        public bool GetResult()
        {
            // This stays false unless a correct password closed the window, so read it after the
            // window has closed.
            return m_frmInputPassWordViewModel.m_BolIsOk;  
           
        }

    }
}
