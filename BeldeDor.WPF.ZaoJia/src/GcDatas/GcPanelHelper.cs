using System.Collections.Generic;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 记住窗体的大小和状态：Listen 把窗体按名称登记，关闭时记下它的位置大小，下次以同一名称打开时还原（本次运行内有效）。
    /// </summary>
    public static class GcPanelHelper
    {
        private static readonly Dictionary<string, Rect> bounds = new Dictionary<string, Rect>();
        private static readonly Dictionary<string, WindowState> states = new Dictionary<string, WindowState>();

        public static void Listen(Window window, string name)
        {
            // A null window or an empty name is ignored: nothing is restored and nothing is
            // recorded.
            if (window == null || string.IsNullOrEmpty(name)) return;
            if (bounds.TryGetValue(name, out Rect rect))
            {
                // Without Manual, WPF places the window by its startup location and ignores Left
                // and Top.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = rect.Left;
                window.Top = rect.Top;
                window.Width = rect.Width;
                window.Height = rect.Height;
                // Closing always writes states together with bounds, so this lookup finds an
                // entry.
                window.WindowState = states[name];
            }
            window.Closing += (sender, e) =>
            {
                // Bounds of a maximized or minimized window describe that state; RestoreBounds
                // keeps the normal size.
                bounds[name] = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight) : window.RestoreBounds;
                // A minimized window comes back as normal.
                states[name] = window.WindowState == WindowState.Minimized ? WindowState.Normal : window.WindowState;
            };
        }
    }
}
