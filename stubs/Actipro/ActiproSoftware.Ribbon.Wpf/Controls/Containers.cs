// Stand-in for the item containers of Actipro Ribbon for WPF (ActiproSoftware.Windows.Controls.Ribbon.Controls:
// Tab, Group, Menu, ContextMenu, ApplicationMenu, RecentDocumentMenu). They hold their items; no drawing.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.DocumentManagement;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Tab and Group have no members here, so they have no Label, which Actipro's Tab and Group
    /// both have.
    /// </summary>
    public class Tab : ItemsControl
    {
    }

    public class Group : ItemsControl
    {
    }

    public class Menu : ItemsControl
    {
    }

    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
    }

    public class ApplicationMenu : Menu
    {
        public static readonly DependencyProperty AdditionalContentProperty =
            DependencyProperty.Register("AdditionalContent", typeof(object), typeof(ApplicationMenu), new FrameworkPropertyMetadata(null));

        public ApplicationMenu()
        {
            FooterButtons = new ObservableCollection<object>();
        }

        public object AdditionalContent
        {
            get { return GetValue(AdditionalContentProperty); }
            set { SetValue(AdditionalContentProperty, value); }
        }

        public ObservableCollection<object> FooterButtons { get; }
    }

    public class RecentDocumentMenu : Control
    {
        public static readonly DependencyProperty RecentDocumentManagerProperty =
            DependencyProperty.Register("RecentDocumentManager", typeof(RecentDocumentManager), typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(null));

        public RecentDocumentManager RecentDocumentManager
        {
            get { return (RecentDocumentManager)GetValue(RecentDocumentManagerProperty); }
            set { SetValue(RecentDocumentManagerProperty, value); }
        }
    }
}
