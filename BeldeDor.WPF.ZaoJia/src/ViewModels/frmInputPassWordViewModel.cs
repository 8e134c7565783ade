/*
 * Checks a typed password against one supplied by the caller and allows three tries. Each OK
 * click, or Enter in the password box, compares the trimmed input. A match sets m_BolIsOk and
 * closes the window, while a miss uses up one try, reports how many remain and clears the box.
 */
using System;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmInputPassWordViewModel
    {
        /// <summary>
        /// Stays false unless a matching password was entered, including when the window is
        /// cancelled or the attempts run out.
        /// </summary>
        public bool m_BolIsOk;

        private frmInputPassWordView m_InPwView;
        private string m_strPassWord;
        private int m_iTotalNum;//输入次数

        public frmInputPassWordViewModel(frmInputPassWordView _frmInputPw, string _strInitialPassWord)
        {
            m_BolIsOk = false;
            m_InPwView = _frmInputPw;
            m_strPassWord = _strInitialPassWord;
            m_iTotalNum = 3;
            InitializationEvent();
        }
        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (m_iTotalNum > 0)
            {
                if (m_strPassWord == m_InPwView.pwbInputPassWord.Password.Trim())
                {
                    m_BolIsOk = true;
                    m_InPwView.Close();
                    return;
                }
                else
                {
                    // Starting from 3, misses report 2, then 1, then 0, and on the third miss the
                    // window closes with m_BolIsOk still false.
                    m_iTotalNum--;
                    MessageBox.Show("密码错误，您还剩余输入次数为：" + m_iTotalNum + "次?", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    m_InPwView.pwbInputPassWord.Clear();
                    if (m_iTotalNum == 0)
                    {
                        m_InPwView.Close();
                    }
                    return;
                }
            }
            else
            {
                // With no attempts left the input is not checked at all.
                m_InPwView.Close();
            }
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            m_InPwView.Close();
        }

        /// <summary>
        /// 初始化响应事件
        /// </summary>
        private void InitializationEvent()
        {
            this.m_InPwView.btnOk.Click += new RoutedEventHandler(btnOK_Click);
            this.m_InPwView.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            // Subscribed to KeyDown despite the handler's name; it passes a null sender and null
            // args to btnOK_Click, which reads neither.
            this.m_InPwView.pwbInputPassWord.KeyDown += new System.Windows.Input.KeyEventHandler(pwbInputPassWord_KeyUp);
            this.m_InPwView.Loaded += new RoutedEventHandler(m_InPwView_Loaded);
        }

        void m_InPwView_Loaded(object sender, RoutedEventArgs e)
        {
            this.m_InPwView.pwbInputPassWord.Focus();
        }

        void pwbInputPassWord_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)//当密码框里按下回车 
            {
                btnOK_Click(null, null);
            }
        }
    }
}
