// Stand-in for the buttons of Actipro Ribbon for WPF (ActiproSoftware.Windows.Controls.Ribbon.Controls:
// Button, PopupButton, SplitButton). A popup button keeps its popup content; there is no popup drawn.
using System;
using System.Windows;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class Button : ButtonBase
    {
    }

    [ContentProperty("PopupContent")]
    public class PopupButton : ButtonBase
    {
        public static readonly RoutedEvent PopupOpeningEvent =
            EventManager.RegisterRoutedEvent("PopupOpening", RoutingStrategy.Bubble, typeof(EventHandler<CancelRoutedEventArgs>), typeof(PopupButton));

        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButton), new FrameworkPropertyMetadata(null));

        /// <summary>Raised before the popup opens; a handler may cancel it.</summary>
        public event EventHandler<CancelRoutedEventArgs> PopupOpening
        {
            add { AddHandler(PopupOpeningEvent, value); }
            remove { RemoveHandler(PopupOpeningEvent, value); }
        }

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }
    }

    public class SplitButton : PopupButton
    {
    }
}
