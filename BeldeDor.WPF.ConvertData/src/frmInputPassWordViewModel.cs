/*
 * Checks the typed password against the expected one and allows three tries. A match sets
 * m_BolIsOk and closes the window. The third wrong try closes the window with m_BolIsOk still
 * false, and Cancel does the same.
 */
using System;
using System.Windows;
using System.Windows.Input;


namespace BeldeDor.WPF.ConvertData
{
    public class frmInputPassWordViewModel
    {
        /// <summary>
        /// 窗口对象
        /// </summary>
        frmInputPassWordView m_frmInputPW;
        public bool m_BolIsOk;
        string m_strInitialPassWord;
        /// <summary>
        /// Tries left, starting at 3 and reduced by one on each wrong entry.
        /// </summary>
        int m_iInputTimes;

        public frmInputPassWordViewModel(frmInputPassWordView _frmInputPw,String _strInitialPassWord)
        {
            m_BolIsOk = false;
            m_frmInputPW = _frmInputPw;
            m_strInitialPassWord = _strInitialPassWord;
            m_iInputTimes = 3;
            Init();
        }

        /// <summary>
        /// 事件初始化
        /// </summary>
        private void Init()
        {
            // Handlers attach directly to the window's named controls.
            m_frmInputPW.btnOk.Click += new RoutedEventHandler(btnOk_Click);
            m_frmInputPW.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            // The handler is hooked to KeyDown despite its name. Return submits like the OK
            // button, with a null sender and null arguments.
            m_frmInputPW.pwbInputPassWord.KeyDown += new KeyEventHandler(pwbInputPassWord_KeyUp);
            m_frmInputPW.Loaded += new RoutedEventHandler(m_frmInputPW_Loaded);
          
        }


        void m_frmInputPW_Loaded(object sender, RoutedEventArgs e)
        {
            m_frmInputPW.pwbInputPassWord.Focus();
        }

        void pwbInputPassWord_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnOk_Click(null, null);
            }
        }
      

       

        /// <summary>
        /// 确定
        /// </summary>
        void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (m_iInputTimes > 0)
            {
                // Only the typed text is trimmed, so " abc " matches "abc". An expected password
                // with spaces at either end can never match.
                if (m_strInitialPassWord == m_frmInputPW.pwbInputPassWord.Password.Trim())
                {
                    m_BolIsOk = true;
                    m_frmInputPW.Close();
                }
                else
                {
                    // After the first wrong entry the counter goes from 3 to 2 and the message
                    // says 2 tries are left. At 0 the window closes.
                    m_iInputTimes--;
                    MessageBox.Show("密码错误，还有" + m_iInputTimes + "次输入机会！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    m_frmInputPW.pwbInputPassWord.Clear();

                    if (m_iInputTimes == 0)
                    {
                        m_frmInputPW.Close();
                    }
                }
            }
            else
            {
                // This branch is reached only when the counter is already 0.
                m_frmInputPW.Close();
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing here leaves m_BolIsOk false, so GetResult reports failure.
            m_frmInputPW.Close();
        }

       

       
    }
}
