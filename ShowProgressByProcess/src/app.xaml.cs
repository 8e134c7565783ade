/*
 * Runs one prompt window per executable path: a new process either starts the WPF app itself or,
 * when another process from the same file is already running, forwards its whole command line to
 * that process. Arguments are width, height, x, y, a "MaxWindow" flag and the prompt text, with an
 * optional seventh "Show" or "Hide" command; a lone "Show" or "Hide" is also accepted. The
 * forwarding side brings the other instance forward and packs the joined arguments into a
 * WM_COPYDATA message tagged 1024. It sends that message to the window found by RaiseOtherProcess,
 * whose handler in MainWindow parses it with GetShowOrHide and SetWindowLocation.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace ShowProgressByProcess
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        #region 方法

        private const int WsMaximize = 0x3;
        private const int WmCopydata = 0x4A;

        private struct Copydatastruct
        {
            public IntPtr DwData;
            public int CbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string LpData;
        }

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, Int32 msg, IntPtr wParam, ref Copydatastruct lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        [STAThread]
        public static void Main(string[] args)
        {
            string strCommondLine = string.Empty;
            strCommondLine = string.Join(" ", args);

            Process instance = RunningInstance();

            if (instance == null)
            {
                // With no running instance a lone "Hide" has nothing to hide, so the process exits
                // without creating a window.
                if (args.Length == 1 && args[0] == "Hide")
                {
                    Environment.Exit(0);
                    return;
                }
                var app = new App();
                app.InitializeComponent();
                string strMsg = string.Empty;
                if (args.Length == 6)
                {
                    strMsg = args[5];
                }
                var window = new MainWindow(strMsg);
                app.MainWindow = window;
                SetWindowLocation(window, args);
                window.Show(); //这句不能少

                app.Run();
            }
            else
            {
                HandleRunningInstance(instance);

                // CbData counts the default-code-page bytes plus one for the terminating null
                // added when LpData is marshaled as an LPStr; e.g. "Hide" gives 4 bytes and CbData
                // 5.
                var bytes = Encoding.Default.GetBytes(strCommondLine);
                var len = bytes.Length;

                var cds = new Copydatastruct();
                cds.DwData = (IntPtr)1024; // 这是信息标记,每种消息对应不同的值,此处为任音意
                cds.LpData = strCommondLine;
                cds.CbData = len + 1;

                IntPtr otherProcessHandle = RaiseOtherProcess("ExpWaitingDlg");
                // SendMessage waits until the receiving window's WndProc has handled the data, so
                // Main returns only after delivery.
                SendMessage(otherProcessHandle, WmCopydata, IntPtr.Zero, ref cds);
            }
        }

        private static Process RunningInstance()
        {
            Process currentProcess = Process.GetCurrentProcess();

            Process[] allRunningInstances = Process.GetProcessesByName(currentProcess.ProcessName);

            // MainModule can throw for processes whose modules can't be read; if the one-pass
            // query throws, the loop below retries process by process and skips only the ones that
            // fail.
            try
            {
                return allRunningInstances.FirstOrDefault(
                    process =>
                    process.Id != currentProcess.Id && process.MainModule.FileName == currentProcess.MainModule.FileName);
            }
            catch
            {
                foreach (Process process in allRunningInstances)
                {
                    try
                    {
                        if (process.Id != currentProcess.Id &&
                            process.MainModule.FileName == currentProcess.MainModule.FileName)
                        {
                            return process;
                        }
                    }
                    catch
                    {

                    }
                }
                return null;
            }
        }

        public static IntPtr RaiseOtherProcess(string strTitle)
        {
            IntPtr rslt = IntPtr.Zero;
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                if (current.Id != process.Id)
                {
                    // MainWindowHandle is zero while the other instance's window is hidden, so the
                    // window is then looked up by its title instead; the loop stops at the first
                    // other process either way and returns whichever handle was found last.
                    rslt = process.MainWindowHandle;
                    if (rslt.ToInt32() == 0)
                    {
                        rslt = FindWindow(null, strTitle);
                        int pid = -1;
                        GetWindowThreadProcessId(rslt, out pid);
                        if (pid == process.Id) break;
                    }
                    break;
                }
            }
            return rslt;
        }

        private static void HandleRunningInstance(Process instance)
        {
            InterAction.SetForegroundWindow(instance.MainWindowHandle);
        }

        public static double StringToDouble(string StrIn)
        {
            double doubleValue = 0;
            // A failed parse leaves 0, so e.g. "abc" yields 0 while "300" yields 300.
            double.TryParse(StrIn, out doubleValue);

            return doubleValue;
        }

        public static void SetWindowLocation(Window windows, string[] args)
        {
            // Fewer than six arguments, such as a lone "Show", leave size, position and prompt
            // unchanged.
            if (args.Length < 6) return;

            //[0]窗体宽度 [1]窗体高度 [2]窗体x坐标 [3]窗体y坐标  [4]是否最大化  [5]文字提示信息
            windows.Width = StringToDouble(args[0]);
            windows.Height = StringToDouble(args[1]);

            // e.g. "400 120 10 20 Normal Busy" sets a 400x120 window at (10, 20) with prompt
            // "Busy"; "MaxWindow" in the fifth slot ignores x and y and uses 0, 0.
            if (args[4].ToString() == "MaxWindow")
            {
                windows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                windows.Left = 0;
                windows.Top = 0;
            }
            else
            {
                windows.Left = StringToDouble(args[2]);
                windows.Top = StringToDouble(args[3]);
            }

            string strTitleInfo = args[5];

            (windows as MainWindow).SetMessege(strTitleInfo);
            return;

        }

        public static string GetShowOrHide(string[] args)
        {
            string strInfo = string.Empty;
            // Seven arguments means a full forwarded message whose last item is the command; a
            // single argument is a bare command; any other count returns an empty string, which
            // matches no case in the handler.
            if (args.Length == 7)
            {
                strInfo = args[6];//接收另一进程时的参数
            }

            if (args.Length == 1)
            {
                strInfo = args[0];//启动进程时的参数
            }
            return strInfo;
        }

        #endregion
    }
}
