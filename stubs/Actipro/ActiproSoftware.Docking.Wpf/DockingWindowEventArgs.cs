// Stand-in for the event data of Actipro Docking for WPF (ActiproSoftware.Windows.Controls.Docking:
// DockingWindowEventArgs, DockingWindowContextMenuEventArgs): the window the event is about, and for
// closing, whether a handler cancels.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public class DockingWindowEventArgs : RoutedEventArgs
    {
        public DockingWindowEventArgs(RoutedEvent routedEvent, object source, DockingWindow window)
            : base(routedEvent, source)
        {
            Window = window;
        }

        public DockingWindow Window { get; }

        /// <summary>Set by a WindowClosing handler to keep the window open.</summary>
        public bool Cancel { get; set; }
    }

    public class DockingWindowContextMenuEventArgs : DockingWindowEventArgs
    {
        public DockingWindowContextMenuEventArgs(RoutedEvent routedEvent, object source, DockingWindow window)
            : base(routedEvent, source, window)
        {
        }
    }
}
