/*
 * Shows a waiting dialog over the application's active window, either as a window in this process
 * or, for indeterminate progress, as a separate executable launched from the application
 * directory. InitSplasher picks the mode. getOwner finds the owner window and copies its size,
 * position, startup location and maximized state into static fields that both modes use for
 * placement. One static dialog and one static view model are shared, so SetProgress updates
 * whichever dialog was created last. ExitSplasher closes that dialog and, if the external process
 * was started, runs the executable again with the argument kill, writes Kill=false to
 * WaitingDlg.ini and reactivates the owner.
 */
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BeldeDor.WPF.ConvertData
{
    /// <summary>
    /// WaitingDlg.xaml 的交互逻辑
    /// </summary>
    public partial class WaitingDlg : Window
    {

        static WaitingDlg diag = null;//新等待窗体实例
        /// <summary>
        /// This is assigned in the constructor, so it always refers to the most recently
        /// constructed dialog. It stays null until the first dialog exists.
        /// </summary>
        static WaitingDlgViewModel waitingDlgViewModel;//新等待窗体VM


        /// <summary>
        /// These four fields and the two below are filled by getOwner. When no owner window exists
        /// they keep their values from the previous call, or 0 on the first call.
        /// </summary>
        static double owerWindth = 0;//父窗体宽度
        static double owerHeight = 0;//父窗体高度
        static double owerLeft = 0;//x轴距离
        static double owerTop = 0;//y轴距离
        static bool isMaxWindow = false;//父窗体是否最大化
        /// <summary>
        /// This is copied from the owner. ShowSplasher overrides it with CenterScreen for a
        /// maximized owner, and the override lasts until the next getOwner call.
        /// </summary>
        static WindowStartupLocation _mWindowStartupLocation = WindowStartupLocation.CenterScreen;//父窗体指示要对新窗口使用的位置

        /// <summary>
        /// This path is used both to launch the executable and to find its running copies by full
        /// file name.
        /// </summary>
        static string strWaitingDlgExePath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.RootDir + "BeldeDor.WPF.WaitingDlg.exe";//画面展示机
        /// <summary>
        /// True from the external launch until setMainExe handles it. setMainExe acts only while it
        /// is set.
        /// </summary>
        static bool bolShowSplasher = false;//是否启动启动画面

        /// <summary>
        /// Overwritten by every getOwner call. setMainExe reactivates it.
        /// </summary>
        static Window mOwner = null;//父窗口



        /// <summary>
        /// 构造等待窗体
        /// </summary>
        public WaitingDlg()
        {
            InitializeComponent();
            // Replacing the static view model here is what lets InitSplasher and SetProgress reach
            // this instance.
            waitingDlgViewModel = new WaitingDlgViewModel(this);
            this.DataContext = waitingDlgViewModel;

        }

        /// <summary>
        /// 退出等待窗体
        /// </summary>
        public static void ExitSplasher()
        {
            if (diag != null)
            {
                // Invoke runs Close on the dialog's own thread and waits for it to finish.
                diag.Dispatcher.Invoke(new Action(() =>
                {
                    diag.Close();
                }));
            }
            // This runs even when no in-process dialog exists, so ending the external session also
            // goes through here.
            setMainExe();//设置为画面展示机激活
        }


        /// <summary>
        /// 初始化画面展示机
        /// </summary>
        /// <param name="strMsg"></param>
        private static void ShowSplasher(string strMsg)
        {
            // Any earlier external session is ended and every running copy of the executable is
            // killed before a new one starts.
            setMainExe();//设置为前台激活
            CloseProcessExe();
            // The call is made for its side effect of refreshing the geometry fields read below.
            Window _mOwner = getOwner();

            string isIndeterminate = "";
            // The fifth argument is "true" only for a maximized owner, which also forces
            // CenterScreen.
            if (isMaxWindow)
            {
                isIndeterminate = "true";
                _mWindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                isIndeterminate = "false";
            }
            // Kill=true is written before the launch. setMainExe sets it back to false.
            DllAPIHelp.WritePrivateProfileString("WaitingDlg", "Kill", "true", AppDomain.CurrentDomain.BaseDirectory + "\\WaitingDlg.ini");

            // Arguments are separated by spaces: width, height, left, top, the maximized flag, the
            // message, and the startup location as its integer value. For example, an 800x600
            // owner at (100,50), not maximized, with CenterScreen gives "800 600 100 50 false
            // 正在加载...... 1". A message containing spaces spreads over several arguments.
            string strArguments = owerWindth.ToString() + " " + owerHeight.ToString() + " " + owerLeft.ToString() + " " + owerTop.ToString() + " " + isIndeterminate + " " + strMsg + " " + _mWindowStartupLocation.GetHashCode();

            // The flag is set before StartExe, so it is true even when the executable is missing
            // and nothing starts.
            bolShowSplasher = true;
            StartExe(new ProcessStartInfo(strWaitingDlgExePath, strArguments));
        }

        /// <summary>
        /// 开启一个exe
        /// </summary>
        /// <param name="ps"></param>
        private static void StartExe(ProcessStartInfo ps)
        {
            // A missing executable is skipped without any exception or process.
            if (!File.Exists(ps.FileName))
            {//判断文件是否存在
                return;
            }
            Process exe = new Process();
            exe.StartInfo = ps;
            exe.Start();
        }

        /// <summary>
        /// 设置主进程为前台进程
        /// </summary>
        private static void setMainExe()
        {
            try
            {
                if (bolShowSplasher)
                {
                    // A second instance is started with the single argument kill; the running
                    // process is not touched directly.
                    StartExe(new ProcessStartInfo(strWaitingDlgExePath, "kill"));

                    DllAPIHelp.WritePrivateProfileString("WaitingDlg", "Kill", "false", AppDomain.CurrentDomain.BaseDirectory + "\\WaitingDlg.ini");
                    bolShowSplasher = false;

                    // The owner is brought back to the foreground only when its ShowActivated flag
                    // is set.
                    if (mOwner != null)//判断主进程是否在激活中
                    {
                        if (mOwner.ShowActivated)
                        {
                            mOwner.Activate();
                        }
                    }

                }
            }
            catch
            { }

        }


        /// <summary>
        /// 初始化等待窗，等待窗体
        /// </summary>
        /// <param name="strMsg"></param>
        /// <param name="Progress"></param>
        /// <param name="IsIndeter"></param>
        public static void InitSplasher(string strMsg = "正在加载......", double Progress = 1, bool IsIndeter = false)
        {
            try
            {

                #region 启动Process
                // An indeterminate request takes the external path, so the in-process path below
                // always has IsIndeter false.
                if (IsIndeter)
                {
                    ShowSplasher(strMsg);
                    return;
                }
               #endregion

                #region 启动本身

                // Any earlier in-process dialog is closed, so diag tracks only the new one.
                ExitSplasher();//退出等待窗体

                Window _mOwner = getOwner();


                // The constructor replaces waitingDlgViewModel, so the settings below go to this
                // dialog's view model.
                diag = new WaitingDlg();
                try
                {
                    // A failure to set the owner is ignored, and the dialog then opens without
                    // one.
                    diag.Owner = _mOwner;//设置父窗体指示新窗口的所有者
                }
                catch { }
                // The dialog takes the owner's rendered size, so it covers the owner.
                diag.Width = owerWindth;
                diag.Height = owerHeight;
                waitingDlgViewModel.IsIndeter = IsIndeter;
                if (isMaxWindow)
                {
                    // For a maximized owner the dialog is centred: Manual becomes CenterScreen and
                    // other values are kept. Otherwise Left and Top match the owner.
                    diag.WindowStartupLocation = _mWindowStartupLocation == WindowStartupLocation.Manual ? WindowStartupLocation.CenterScreen : _mWindowStartupLocation;
                }
                else
                {
                    diag.Left = owerLeft;
                    diag.Top = owerTop;
                }


                waitingDlgViewModel.strMsg = strMsg;
                waitingDlgViewModel.Progress = Progress;


                // Queued UI work is allowed to run before the dialog is shown.
                DispatcherHelper.DoEvents();
                // Show does not block, so control returns to the caller. Progress then reaches the
                // screen only through the DoEvents call in SetProgress.
                diag.Show();

               #endregion
            }
            catch
            {
            }

        }

        /// <summary>
        /// 获得父窗体
        /// </summary>
        /// <returns></returns>
        private static Window getOwner()
        {
            // The field is cleared first, so an owner from an earlier call is not reused.
            mOwner = null;//父窗口
            #region 获取父窗口
            // The active window is preferred, and MainWindow is the fallback.
            foreach (Window item in Application.Current.Windows)
            {
                if (item.IsActive)
                {
                    mOwner = item;
                    break;
                }
            }
            if (mOwner == null)
                mOwner = Application.Current.MainWindow;
            #endregion

            if (mOwner == null)
                return null;
            // ActualWidth and ActualHeight are the rendered size, but Left and Top of a maximized
            // window need not match its screen area. For that reason the maximized case is centred
            // instead of placed.
            owerWindth = mOwner.ActualWidth;
            owerHeight = mOwner.ActualHeight;
            owerLeft = mOwner.Left;
            owerTop = mOwner.Top;
            _mWindowStartupLocation = mOwner.WindowStartupLocation;
            isMaxWindow = mOwner.WindowState == WindowState.Maximized;

            return mOwner;
        }

        /// <summary>
        /// 设置进度
        /// </summary>
        /// <param name="progress"></param>
        public static void SetProgress(double progress)
        {

            // Before the first dialog is constructed, this method does nothing.
            if (waitingDlgViewModel != null)
            {
                waitingDlgViewModel.Progress = progress;
                // DoEvents lets the new value render while the caller's loop holds the UI thread.
                // For example, calling SetProgress(i * 10) inside a loop updates the display on
                // every step.
                DispatcherHelper.DoEvents();
            }
        }

        /// <summary>
        /// 关闭当前窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void window1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// 输入在 window1 中时调用。
        /// </summary>
        private void window1_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.KeyboardDevice.IsKeyDown(Key.LeftShift) ||
                e.KeyboardDevice.IsKeyDown(Key.RightShift))
                //  这里需要检查键盘按下了 Shift 键.  
                switch (e.Key)
                {
                    //  如果 Shift 键已按下并且按下的键是 Escape，  
                    //  那么关闭等待窗体.  
                    case Key.Escape:

                        this.Close();
                        // This also ends any external waiting session and reactivates the owner.
                        ExitSplasher();
                        break;
                }
        }

        /// <summary>
        /// 关闭所有等待窗体程序进程
        /// </summary>
        public static void CloseProcessExe()
        {
            Process current = Process.GetCurrentProcess();

            Process[] allp = Process.GetProcesses();
            foreach (Process px in allp)
            {
                try
                {
                    // Reading MainModule fails for many processes, for example when access is
                    // denied or the bitness differs. Each failure is skipped so the loop goes on.
                    // Matching is on the full path, ignoring case.
                    if (px.MainModule.FileName.Equals(strWaitingDlgExePath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        px.Kill();
                    }
                }
                catch
                {
                }
            }
        }


    }
}
