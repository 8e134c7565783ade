/*
 * A topmost tool window whose buttons each paste their own caption into the main window by
 * bringing it forward, putting the caption on the clipboard and sending Ctrl+V. While the window
 * is loaded, the shared flag IsInputTsfh stays true; unloading resets it and empties the
 * clipboard.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using BeldeDor.WPF.ZaoJia.Common.DllAPI;
    using BeldeDor.WPF.ZaoJia.Models;
    using System.Windows;
    using System.Windows.Interop;
    using System;
    using C1.WPF.Toolbar;

    public partial class PasteToolbarWindow : Window
    {
        private MainWindowView mainView;

        public PasteToolbarWindow(MainWindowView MainView)
        {
            this.InitializeComponent();
            base.Topmost = true;
            base.WindowStyle = WindowStyle.ToolWindow;
            // Manual startup location is needed for the fixed Left and Top to take effect.
            base.WindowStartupLocation = WindowStartupLocation.Manual;
            base.Left = 800.0;
            base.Top = 260.0;
            this.mainView = MainView;
        }

        private void PasteButton_Click(object sender, RoutedEventArgs e)
        {
            // The main window is shown and focused first so the synthesized keystrokes reach it
            // rather than this toolbar.
            IntPtr hwnd = new WindowInteropHelper((Window)this.mainView).Handle;
            InterAction.ShowWindowAsync(hwnd, 5);
            InterAction.SetForegroundWindow(hwnd);
            string str = (sender as C1ToolbarButton).Content.ToString();
            Clipboard.SetDataObject(str);
            // Ctrl down, V down, V up, Ctrl up (flag 2 is key-up), so the focused window receives
            // one Ctrl+V.
            InterAction.keybd_event(0x11, 0, 0, 0);
            InterAction.keybd_event(0x56, 0, 0, 0);
            InterAction.keybd_event(0x56, 0, 2, 0);
            InterAction.keybd_event(0x11, 0, 2, 0);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            GlobalZaoJia.g_AppVar.IsInputTsfh = false;
            Clipboard.Clear();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            GlobalZaoJia.g_AppVar.IsInputTsfh = true;
        }
    }
}
