/*
 * Holds the message, the percentage and the indeterminate flag for the waiting dialog, which uses
 * it as its data context. Changes are announced through OnPropertyChanged from ModelBase.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Windows;

namespace BeldeDor.WPF.ConvertData
{
    /// <summary>
    /// 步骤等待窗体VM
    /// </summary>
    public class WaitingDlgViewModel : ModelBase, IDisposable
    {
        private WaitingDlg mWait;//等待窗口


        /// <summary>
        /// 是否显示
        /// </summary>
        public bool BolXianShi;


        public WaitingDlgViewModel(WaitingDlg _waitingDlg)
        {
            BolXianShi = false;
            mWait = _waitingDlg;


            strMsg = "正在加载";
            // These are start-up values; InitSplasher overwrites both.
            Progress = 5;
        }

        #region IDisposable 成员

        /// <summary>
        ///  释放资源
        /// </summary>
        public void Dispose()
        {
                     
        }
        #endregion
      
        private string m_strMsg;
        public string strMsg
        {
            get { return m_strMsg; }
            set
            {
                // An equal value returns early, so no notification is raised.
                if (m_strMsg == value)
                    return;

                m_strMsg = value;
                OnPropertyChanged("strMsg");
            }
        }

        private double m_Progress;
        public double Progress
        {
            get { return m_Progress; }
            set
            {
                if (m_Progress == value)
                    return;

                m_Progress = value;
                OnPropertyChanged("Progress");
                // strProgress is derived from Progress, so it is announced too.
                OnPropertyChanged("strProgress");
            }
        }


        /// <summary>
        /// A Progress of 42.5 gives "42.5%", and the text is empty while IsIndeter is true. The
        /// setter ignores its value and only re-raises the notification.
        /// </summary>
        public string strProgress
        {
            get {
                if (IsIndeter)
                {
                    return "";
                }
                return Progress.ToString() + "%"; }
            set
            {
                OnPropertyChanged("strProgress");
            }
        }

        //是否为不确定进度条 ProgressBar IsIndeterminate="True"
        private bool m_IsIndeter;
        public bool IsIndeter
        {
            get { return m_IsIndeter; }
            set
            {
                if (m_IsIndeter == value)
                    return;

                m_IsIndeter = value;
                OnPropertyChanged("IsIndeter");
            }
        }


    }
}
