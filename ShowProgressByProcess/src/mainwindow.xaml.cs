/*
 * Shows the prompt text in a WPF window that stays alive while hidden and is controlled by other
 * instances of the same program. Esc hides it and Shift+Esc closes it. Once the window's Win32
 * handle exists, a message hook reads WM_COPYDATA messages tagged 1024 and splits their text into
 * arguments. It then re-positions and shows or hides the window through App.GetShowOrHide and
 * App.SetWindowLocation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using ShowProgressByProcess;

namespace ShowProgressByProcess
{
    /// <summary>
    /// Field order matches the sender's Copydatastruct in App so PtrToStructure reads the same
    /// COPYDATASTRUCT layout.
    /// </summary>
    public struct CopyDataStruct
    {
        public IntPtr dwData;
        public int cbData;
        public string lpData;
    }

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 方法

        /// <summary>
        /// 设置成前台窗口（在父窗口消失后子窗体的其他窗口跑到前面
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public MainWindow(string strMsg)
        {
            InitializeComponent();
            SetMessege(strMsg);
        }

        public void SetMessege(string strMsg)
        {
            tbPrompt.Text = strMsg;
            return;
        }

        

        /// <summary>
        /// Shift+Esc 关闭程序，Esc 隐藏窗口
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Key key = e.Key;
            // Shift+Esc is tested first because the plain Esc check below would otherwise hide the
            // window instead of closing it.
            if (e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift))
                if (key == Key.Escape)
                {
                    Close();
                    e.Handled = true;
                    return;
                }
            if (key == Key.Escape)
            {
                // Hiding keeps the process and window alive, so a later launch still finds this
                // instance and can show it again through WM_COPYDATA.
                Visibility = System.Windows.Visibility.Hidden;
                e.Handled = true;
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook is added here because the HwndSource only exists after the Win32 window is
            // created, which is later than the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source == null) return;
            source.AddHook(new HwndSourceHook(WndProc));
        }

        private const int WM_COPYDATA = 0x004A;
        private const int WM_DEVICECHANGE = 0x0219;
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_COPYDATA:
                    CopyDataStruct mystr = (CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(CopyDataStruct));
                    // Messages with another tag or empty text are ignored but still marked
                    // handled.
                    if (mystr.dwData == (IntPtr)1024 && !string.IsNullOrEmpty(mystr.lpData))
                    {
                        // Splitting on single spaces means every argument, including the prompt
                        // text, must be one space-free token for the counts of 6 and 7 to hold;
                        // e.g. "400 120 10 20 Normal Busy Show" becomes seven items with "Show"
                        // last.
                        string[] args = mystr.lpData.Trim().Split(' ');
                        switch (App.GetShowOrHide(args))
                        {
                            case "Show":
                                App.SetWindowLocation(this, args);
                                Visibility = System.Windows.Visibility.Visible;
                                break;
                            case "Hide":
                                Visibility = System.Windows.Visibility.Hidden;
                                break;
                        }
                    }
                    handled = true;
                    break;
            }
            // Zero is the value the sender's SendMessage call receives.
            return System.IntPtr.Zero;
        }
        #endregion
    }
}
