/*
 * Drives a password-setting dialog: the constructor hooks the view's OK and Cancel buttons. OK
 * saves the new password into the active project's file info and closes the view, but only when
 * both boxes match and the password differs from the current one. Cancel closes without saving.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmSettingPasswordViewModel
    {
        public frmSettingPasswordView m_FrmSettingPasswordView;
        /// <summary>
        /// Read from GlobalZaoJia once in the constructor, so later changes to the active project
        /// don't affect where the password is saved.
        /// </summary>
        XmProject_Data _mActiveXm;

        public string m_StrPw;

        public frmSettingPasswordViewModel(frmSettingPasswordView _frmSettingPWView, string _strPw)
        {
            m_FrmSettingPasswordView = _frmSettingPWView;
            _mActiveXm = GlobalZaoJia.gActiveXm;
            m_StrPw = _strPw;
            m_FrmSettingPasswordView.btnOk.Click += new RoutedEventHandler(this.btnOk_Click);
            m_FrmSettingPasswordView.btnCancel.Click += new RoutedEventHandler(this.btnCancel_Click);
        }

        /// <summary>
        /// 保存密码(确定按钮单击事件)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Both boxes are compared after trimming, so "abc " matches "abc".
            if (m_FrmSettingPasswordView.pwbSetPassWord.Password.Trim() != m_FrmSettingPasswordView.pwbConfirmPassWord.Password.Trim())
            {
                //两次密码输入不一致，请重新设置
                MessageBox.Show("两次密码输入不一致，请重新设置！", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                clearPW();
                return;
            }
            // m_StrPw is the current password passed in; entering it again is rejected.
            if (m_StrPw == m_FrmSettingPasswordView.pwbSetPassWord.Password.Trim())
            {
                MessageBox.Show("该预算项目的密码与当前设定的密码一致，请重新设置！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                clearPW();
                return;
            }
            _mActiveXm.m_fileinfo.Pwd = m_FrmSettingPasswordView.pwbSetPassWord.Password;
            m_FrmSettingPasswordView.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            m_FrmSettingPasswordView.Close();
        }

        /// <summary>
        /// Empties both boxes after a rejected attempt, so both must be typed again.
        /// </summary>
        void clearPW()
        {
            m_FrmSettingPasswordView.pwbSetPassWord.Clear();
            m_FrmSettingPasswordView.pwbConfirmPassWord.Clear();
        }
    }
}
