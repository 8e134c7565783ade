/*
 * Extends the C1 drop-down with two class handlers, registered once in the static constructor and
 * also invoked for events already marked handled. When keyboard focus moves to a text box other
 * than the header, the native window hosting that text box is passed to
 * InterAction.SetActiveWindow. When a key is pressed inside the header text box, the drop-down is
 * closed.
 */
using System.Windows;
using C1.WPF;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace BeldeDor.WPF.ZaoJia.Common.Controls
{
    public class ExpDropDown : C1DropDown
    {
        static ExpDropDown()
        {
            //拦截键盘焦点捕获
            EventManager.RegisterClassHandler(typeof(ExpDropDown), UIElement.PreviewGotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnPreviewGotKeyboardFocusEvent), true);
            //预览键盘按键，当因为输入很有可能会打开下拉菜单时立即关闭
            EventManager.RegisterClassHandler(typeof(ExpDropDown), UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnDropDownOpened), true);
        }
        private static void OnPreviewGotKeyboardFocusEvent(object sender, KeyboardFocusChangedEventArgs e)
        {
            var c = sender as C1HeaderedContentControl;
            var t = e.NewFocus as TextBoxBase;
            // The header is compared by reference, so focus entering the header's own text box is
            // ignored.
            if (t != null && c.Header as TextBoxBase != t)
            {
                // Only elements hosted in a Win32 HwndSource yield a window handle; otherwise
                // nothing happens.
                HwndSource s = PresentationSource.FromVisual(t) as HwndSource;
                if (s != null)
                {
                    InterAction.SetActiveWindow(s.Handle);
                }
            }
        }
        private static void OnDropDownOpened(object sender, RoutedEventArgs e)
        {
            var c = sender as C1HeaderedContentControl;
            var t = e.Source as TextBoxBase;
            // Source is the original element of the key press, so this matches only keys typed
            // into the header text box itself.
            if (t != null && c.Header as TextBoxBase == t)
            {
                var d = c as C1DropDownButton;
                d.IsDropDownOpen = false;
            }
        }
    }
}
