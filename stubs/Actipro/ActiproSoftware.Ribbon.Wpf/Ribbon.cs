// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.Ribbon (Actipro Ribbon for WPF): holds its tabs,
// its application menu and its quick access toolbar items; no drawing.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    [ContentProperty("Tabs")]
    public class Ribbon : Control
    {
        public static readonly DependencyProperty ApplicationButtonLabelProperty =
            DependencyProperty.Register("ApplicationButtonLabel", typeof(string), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ApplicationMenuProperty =
            DependencyProperty.Register("ApplicationMenu", typeof(ApplicationMenu), typeof(Ribbon), new FrameworkPropertyMetadata(null));

        public Ribbon()
        {
            Tabs = new ObservableCollection<Tab>();
            QuickAccessToolBarItems = new ObservableCollection<object>();
        }

        /// <summary>The text of the application button.</summary>
        public string ApplicationButtonLabel
        {
            get { return (string)GetValue(ApplicationButtonLabelProperty); }
            set { SetValue(ApplicationButtonLabelProperty, value); }
        }

        public ApplicationMenu ApplicationMenu
        {
            get { return (ApplicationMenu)GetValue(ApplicationMenuProperty); }
            set { SetValue(ApplicationMenuProperty, value); }
        }

        public ObservableCollection<object> QuickAccessToolBarItems { get; }

        public ObservableCollection<Tab> Tabs { get; }
    }
}
