// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs (Actipro Ribbon for
// WPF): the data of a ribbon control's Click, with the command it runs, if any.
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        public ExecuteRoutedEventArgs(RoutedEvent routedEvent, object source, ICommand command, object commandParameter)
            : base(routedEvent, source)
        {
            Command = command;
            CommandParameter = commandParameter;
        }

        public ICommand Command { get; }

        public object CommandParameter { get; }
    }
}
