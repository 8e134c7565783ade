// Stand-in for the docking windows of Actipro Docking for WPF (ActiproSoftware.Windows.Controls.Docking:
// DockingWindow, DocumentWindow, ToolWindow, DockingWindowState, Direction). A window keeps its content, title,
// state and whether it is open; opening, closing and activating go through its dock site's events.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>Where a docking window stands.</summary>
    public enum DockingWindowState
    {
        Docked,
        AutoHide,
        Document,
    }

    /// <summary>Where a window is docked against a target: Content puts it into the target container.</summary>
    public enum Direction
    {
        Content,
    }

    public class DockingWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DockingWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(DockingWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty CanCloseProperty =
            DependencyProperty.Register("CanClose", typeof(bool?), typeof(DockingWindow), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(DockingWindowState), typeof(DockingWindow), new FrameworkPropertyMetadata(DockingWindowState.Docked, (d, e) => ((DockingWindow)d).DockSite?.UpdateDocuments()));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(DockingWindow), new FrameworkPropertyMetadata(true, OnIsOpenChanged));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(DockingWindow), new FrameworkPropertyMetadata(false, OnIsSelectedChanged));

        private readonly DockSite ownerSite;
        private bool settingOpen;

        public DockingWindow() : this(null, DockingWindowState.Docked, true) { }

        protected DockingWindow(DockSite dockSite, DockingWindowState state, bool isOpen)
        {
            ownerSite = dockSite;
            State = state;
            SetOpen(isOpen);
        }

        /// <summary>The dock site given at creation, else the nearest one above in the logical tree.</summary>
        public DockSite DockSite
        {
            get
            {
                if (ownerSite != null) return ownerSite;
                for (DependencyObject parent = LogicalTreeHelper.GetParent(this); parent != null; parent = LogicalTreeHelper.GetParent(parent))
                {
                    if (parent is DockSite site) return site;
                }
                return null;
            }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public bool? CanClose
        {
            get { return (bool?)GetValue(CanCloseProperty); }
            set { SetValue(CanCloseProperty, value); }
        }

        public DockingWindowState State
        {
            get { return (DockingWindowState)GetValue(StateProperty); }
            private set { SetValue(StateProperty, value); }
        }

        /// <summary>Whether the window is open. Setting it opens or closes the window.</summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>Whether the window is the selected one of its container; selecting it deselects the others.</summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>The state a window takes when it is opened or docked.</summary>
        protected virtual DockingWindowState OpenState { get { return DockingWindowState.Docked; } }

        public void Open()
        {
            if (!IsOpen) SetOpen(true);
        }

        /// <summary>Closes the window unless a WindowClosing handler cancels; true when it is closed.</summary>
        public bool Close()
        {
            if (!IsOpen) return true;
            DockSite site = DockSite;
            if (site != null && !site.OnWindowClosing(this)) return false;
            SetOpen(false);
            if (site != null) site.OnWindowClosed(this);
            return true;
        }

        public void Dock()
        {
            State = OpenState;
            Open();
        }

        /// <summary>Docks the window into <paramref name="target"/> (a window container), moving it there from its old one.</summary>
        public void Dock(FrameworkElement target, Direction direction)
        {
            if (target is ItemsControl container && !container.Items.Contains(this))
            {
                (LogicalTreeHelper.GetParent(this) as ItemsControl)?.Items.Remove(this);
                container.Items.Add(this);
            }
            Dock();
        }

        public void AutoHide()
        {
            State = DockingWindowState.AutoHide;
            Open();
        }

        /// <summary>Opens the window if needed and makes it the active one.</summary>
        public void Activate()
        {
            Open();
            DockSite site = DockSite;
            if (site != null) site.OnWindowActivated(this);
        }

        /// <summary>Takes the window out of its dock site for good, closing it first when asked and still open.</summary>
        public void Destroy(bool closeIfOpen)
        {
            if (closeIfOpen && IsOpen && !Close()) return;
            DockSite site = DockSite;
            if (site != null) site.OnWindowDestroyed(this);
        }

        private void SetOpen(bool open)
        {
            settingOpen = true;
            try { IsOpen = open; }
            finally { settingOpen = false; }
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue) return;
            var container = ItemsControl.ItemsControlFromItemContainer(d) ?? LogicalTreeHelper.GetParent(d) as ItemsControl;
            if (container == null) return;
            foreach (object item in container.Items)
            {
                if (item != d && item is DockingWindow other) other.IsSelected = false;
            }
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (DockingWindow)d;
            window.DockSite?.UpdateDocuments();
            // IsOpen set to false from outside closes the window without asking WindowClosing.
            if (window.settingOpen || (bool)e.NewValue) return;
            DockSite site = window.DockSite;
            if (site != null) site.OnWindowClosed(window);
        }
    }

    public class DocumentWindow : DockingWindow
    {
        /// <summary>Creates a closed document window of <paramref name="dockSite"/>; Open, Dock or Activate shows it.</summary>
        public DocumentWindow(DockSite dockSite, string name, string title, ImageSource imageSource, object content)
            : base(dockSite, DockingWindowState.Document, false)
        {
            if (!string.IsNullOrEmpty(name)) Name = name;
            Title = title;
            ImageSource = imageSource;
            Content = content;
            dockSite.DocumentWindows.Add(this);
        }

        protected override DockingWindowState OpenState { get { return DockingWindowState.Document; } }
    }

    public class ToolWindow : DockingWindow
    {
    }
}
