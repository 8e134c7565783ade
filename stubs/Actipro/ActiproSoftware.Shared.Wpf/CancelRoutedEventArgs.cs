// Stand-in for ActiproSoftware.Windows.CancelRoutedEventArgs (Actipro Shared for WPF): routed event data
// that a handler may cancel.
using System.Windows;

namespace ActiproSoftware.Windows
{
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        /// <summary>Set by a handler to stop the action that raised the event.</summary>
        public bool Cancel { get; set; }
    }
}
