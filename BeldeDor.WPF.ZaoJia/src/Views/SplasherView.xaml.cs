/*
 * Shows a splash window on a dedicated STA thread that runs its own dispatcher loop, separate from
 * the caller's thread. InitSplasher starts that thread, which builds the window, shows it and runs
 * the dispatcher. ExitSplasher marshals the close onto that thread and sets the shared isClose
 * flag, so the Closing handler lets the close go through. Closing the window shuts its dispatcher
 * down, which ends the thread. The constructor also loads version settings from an XML file into
 * the global settings and uses them to pick the background image.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.OperateViews;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// SplasherView.xaml 的交互逻辑
    /// </summary>
    public partial class SplasherView : System.Windows.Window
    {

        /// <summary>
        /// 启动窗口
        /// </summary>
        public static SplasherView splasherView = null;

        /// <summary>
        /// 定义线程，用于启动窗口的显示
        /// </summary>
        public static Thread _thread = null;

        /// <summary>
        /// 定义一个变量，用于完成Splashview的退出
        /// </summary>
        private static bool isClose = false;

        /// <summary>
        /// 方法据构函数
        /// </summary>
        public SplasherView()
        {
            InitializeComponent();
            UC.G concText = new UC.G();
            #region 设置启动画面图片

            string sysFile = System.IO.Path.Combine(DirHelper.DataDir, concText.Day());
            XmlHelper helper = new XmlHelper(sysFile, false);
            #region 程序版本
            // The version settings read here are stored in the global settings object, where other
            // code can read them.
            ZaoJia.Models.GlobalZaoJia.gSet.Version = helper.ElementsToProp<Models.XtSet_Version>(helper.XElement(concText.Date()));
            #endregion
            // Any IntSoft other than 1 replaces the image with a file under the program's root
            // directory; with 1, the image set in XAML stays.
            if (ZaoJia.Models.GlobalZaoJia.gSet.Version.IntSoft != 1)
                ImageBack.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(DirHelper.RootDir + concText.CrmDay(), UriKind.Absolute));
            #endregion
            helper = null;
        }
        /// <summary>
        /// 隐藏启动窗口 
        /// </summary>
        public static void ExitSplasher()
        {
            if (_thread != null)
            {
                // Acts only while the thread reports Running; before InitSplasher or after the
                // thread ends, the call does nothing.
                if (_thread.ThreadState == ThreadState.Running)
                {
                    if (splasherView != null)
                    {
                        // Invoke runs the close on the splash thread and blocks the caller until
                        // it finishes.
                        splasherView.Dispatcher.Invoke(new Action(() =>
                        {
                            // Set before Close so winSplashView_Closing does not cancel this
                            // close.
                            isClose = true;
                            splasherView.Close();
                            splasherView = null;
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// 显示启动窗口
        /// </summary>
        public static void InitSplasher()
        {
            // While an earlier splash thread is not stopped, the call returns at once, so a second
            // window is not started.
            if (_thread != null)
            {
                if (_thread.ThreadState != ThreadState.Stopped)
                    return;
            }
            _thread = null;
            _thread = new Thread(new ThreadStart(() =>
            {
                splasherView = new SplasherView();
                splasherView.Topmost = false;
                isClose = false;
                splasherView.Closed += (s, e) =>
                {
                    // Shutting down the dispatcher makes Dispatcher.Run below return, which lets
                    // the thread finish.
                    splasherView.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                };
                splasherView.Show();

                Dispatcher.Run();
            }));
            // WPF windows must be created on an STA thread.
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Priority = ThreadPriority.Highest;
            _thread.Start();
        }

        /// <summary>
        /// 当启动界面窗口关时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void winSplashView_Closing(object sender, CancelEventArgs e)
        {
            // Cancels every close attempt not made through ExitSplasher, such as the user closing
            // the window.
            if (!isClose)
            {
                e.Cancel = true;
            }
        }
    }
}
