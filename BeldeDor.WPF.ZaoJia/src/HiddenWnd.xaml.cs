/*
 * Watches for Windows device-change messages through a WPF window. Once the window is loaded, its
 * native handle is passed to WindowsDeviceNotification.RegisterDeviceNotification and a hook is
 * added to its HwndSource. When a device arrives or is removed, the hook calls
 * App.CheckDogThread(false, false).
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using BeldeDor.WPF.ZaoJia.Common.Helpers;


namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// HiddenWnd.xaml 的交互逻辑
    /// </summary>
    public partial class HiddenWnd : Window
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        public HiddenWnd()
        {
            InitializeComponent();
        }
        private void BeldeDor_WPF_ZaoJia_HiddenWnd_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle exists only after the window has been created, so this setup runs
            // in Loaded and not in the constructor.
            IntPtr Handle = (new WindowInteropHelper(this)).Handle;
            //注册系统设备事件
            WindowsDeviceNotification.RegisterDeviceNotification(Handle);
            HwndSource hs = HwndSource.FromHwnd(Handle);
            // FromHwnd returns null when no HwndSource owns the handle; in that case no hook is
            // added and device messages are never seen.
            if (hs != null)
            {
                hs.AddHook(new HwndSourceHook(WndProc));
            }
        }
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_DEVICECHANGE:
                    switch ((int)wParam)
                    {

                        case DBT_DEVICEARRIVAL:
                            App.CheckDogThread(false, false);
                            break;

                        case DBT_DEVICEREMOVECOMPLETE:
                            App.CheckDogThread(false, false);
                            break;
                    }
                    break;

            }
            // handled is never set and zero is returned, so every message still goes on to default
            // processing.
            return IntPtr.Zero;

        }

    }
}
