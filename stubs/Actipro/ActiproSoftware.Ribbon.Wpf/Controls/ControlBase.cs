// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase (Actipro Ribbon for
// WPF): the base of the ribbon's buttons. It is a WPF button whose Click is the ribbon's routed event
// with ExecuteRoutedEventArgs; a click of the WPF button raises it. Label, image and check state are kept as values.
// ButtonBase (same namespace) is the base that the ribbon's button types share.
using System;
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    public abstract class ControlBase : System.Windows.Controls.Button
    {
        public static readonly new RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(ControlBase));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ControlBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ImageSourceLargeProperty =
            DependencyProperty.Register("ImageSourceLarge", typeof(ImageSource), typeof(ControlBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ControlBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>Raised when the control is clicked.</summary>
        public new event EventHandler<ExecuteRoutedEventArgs> Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public ImageSource ImageSourceLarge
        {
            get { return (ImageSource)GetValue(ImageSourceLargeProperty); }
            set { SetValue(ImageSourceLargeProperty, value); }
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new ExecuteRoutedEventArgs(ClickEvent, this, Command, CommandParameter));
        }
    }

    public abstract class ButtonBase : ControlBase
    {
    }
}
