// Stand-in for ActiproSoftware.Windows.Controls.Docking.DockSite (Actipro Docking for WPF): the docking
// host. It shows its child, keeps its document windows (the open ones in its multiple-document host), which
// of them is active, and raises the window events; it draws nothing of its own and has no drag docking.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Docking
{
    [ContentProperty("Child")]
    public class DockSite : Control
    {
        public static readonly RoutedEvent WindowActivatedEvent =
            EventManager.RegisterRoutedEvent("WindowActivated", RoutingStrategy.Bubble, typeof(EventHandler<DockingWindowEventArgs>), typeof(DockSite));

        public static readonly RoutedEvent WindowClosingEvent =
            EventManager.RegisterRoutedEvent("WindowClosing", RoutingStrategy.Bubble, typeof(EventHandler<DockingWindowEventArgs>), typeof(DockSite));

        public static readonly RoutedEvent WindowClosedEvent =
            EventManager.RegisterRoutedEvent("WindowClosed", RoutingStrategy.Bubble, typeof(EventHandler<DockingWindowEventArgs>), typeof(DockSite));

        public static readonly RoutedEvent WindowContextMenuEvent =
            EventManager.RegisterRoutedEvent("WindowContextMenu", RoutingStrategy.Bubble, typeof(EventHandler<DockingWindowContextMenuEventArgs>), typeof(DockSite));

        public static readonly DependencyProperty ChildProperty =
            DependencyProperty.Register("Child", typeof(UIElement), typeof(DockSite), new FrameworkPropertyMetadata(null, OnChildChanged));

        public static readonly DependencyProperty SwitcherProperty =
            DependencyProperty.Register("Switcher", typeof(SwitcherBase), typeof(DockSite), new FrameworkPropertyMetadata(null));

        // Documents in the order they were last activated, the most recent last.
        private readonly List<DockingWindow> activationOrder = new List<DockingWindow>();

        // The open documents, a list replaced whole on each change, so that any thread can read it.
        private IList<DockingWindow> documents = new DockingWindow[0];

        public DockSite()
        {
            DocumentWindows = new ObservableCollection<DocumentWindow>();
            DocumentWindows.CollectionChanged += (s, e) => UpdateDocuments();
        }

        public event EventHandler<DockingWindowEventArgs> WindowActivated
        {
            add { AddHandler(WindowActivatedEvent, value); }
            remove { RemoveHandler(WindowActivatedEvent, value); }
        }

        /// <summary>Raised before a window closes; a handler may cancel.</summary>
        public event EventHandler<DockingWindowEventArgs> WindowClosing
        {
            add { AddHandler(WindowClosingEvent, value); }
            remove { RemoveHandler(WindowClosingEvent, value); }
        }

        public event EventHandler<DockingWindowEventArgs> WindowClosed
        {
            add { AddHandler(WindowClosedEvent, value); }
            remove { RemoveHandler(WindowClosedEvent, value); }
        }

        public event EventHandler<DockingWindowContextMenuEventArgs> WindowContextMenu
        {
            add { AddHandler(WindowContextMenuEvent, value); }
            remove { RemoveHandler(WindowContextMenuEvent, value); }
        }

        /// <summary>The workspace or split container that the site lays out.</summary>
        public UIElement Child
        {
            get { return (UIElement)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        public SwitcherBase Switcher
        {
            get { return (SwitcherBase)GetValue(SwitcherProperty); }
            set { SetValue(SwitcherProperty, value); }
        }

        /// <summary>Every document window created for this site, open or not.</summary>
        public ObservableCollection<DocumentWindow> DocumentWindows { get; }

        /// <summary>The open windows that stand as documents, in the order they were added; readable from any thread.</summary>
        public IList<DockingWindow> Documents { get { return documents; } }

        public bool HasDocuments { get { return Documents.Count > 0; } }

        /// <summary>The window that was activated last and is still open, or null.</summary>
        public DockingWindow ActiveWindow { get; private set; }

        /// <summary>The open document that was activated last, or null.</summary>
        public DockingWindow LastActiveDocument
        {
            get
            {
                for (int i = activationOrder.Count - 1; i >= 0; i--)
                {
                    DockingWindow window = activationOrder[i];
                    if (window.IsOpen && window.State == DockingWindowState.Document)
                        return window;
                }
                return Documents.FirstOrDefault();
            }
        }

        /// <summary>The multiple-document host of the workspace, if the site has one.</summary>
        public MdiHostBase MdiHost
        {
            get
            {
                Workspace workspace = FindWorkspace(Child);
                return workspace == null ? null : workspace.Content as MdiHostBase;
            }
        }

        /// <summary>Closes the primary document (the last active one). False when there is none or the close is cancelled.</summary>
        public bool ClosePrimaryDocument()
        {
            DockingWindow primary = LastActiveDocument;
            return primary != null && primary.Close();
        }

        /// <summary>Takes the open documents again, after a window opened, closed or changed its state.</summary>
        internal void UpdateDocuments()
        {
            documents = new ReadOnlyCollection<DockingWindow>(
                DocumentWindows.Where(w => w.IsOpen && w.State == DockingWindowState.Document).Cast<DockingWindow>().ToList());
            // The multiple-document host holds the open documents, so that their content joins the window and loads.
            MdiHostBase host = MdiHost;
            if (host == null) return;
            foreach (DockingWindow window in host.Items.OfType<DockingWindow>().Except(documents).ToList()) host.Items.Remove(window);
            foreach (DockingWindow window in documents.Where(w => !host.Items.Contains(w))) host.Items.Add(window);
        }

        internal void OnWindowActivated(DockingWindow window)
        {
            activationOrder.Remove(window);
            activationOrder.Add(window);
            ActiveWindow = window;
            RaiseEvent(new DockingWindowEventArgs(WindowActivatedEvent, this, window));
        }

        internal bool OnWindowClosing(DockingWindow window)
        {
            var args = new DockingWindowEventArgs(WindowClosingEvent, this, window);
            RaiseEvent(args);
            return !args.Cancel;
        }

        internal void OnWindowClosed(DockingWindow window)
        {
            activationOrder.Remove(window);
            if (ActiveWindow == window) ActiveWindow = null;
            RaiseEvent(new DockingWindowEventArgs(WindowClosedEvent, this, window));
        }

        internal void OnWindowDestroyed(DockingWindow window)
        {
            activationOrder.Remove(window);
            if (ActiveWindow == window) ActiveWindow = null;
            var document = window as DocumentWindow;
            if (document != null) DocumentWindows.Remove(document);
        }

        private static void OnChildChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var site = (DockSite)d;
            if (e.OldValue != null) { site.RemoveVisualChild((Visual)e.OldValue); site.RemoveLogicalChild(e.OldValue); }
            if (e.NewValue != null) { site.AddLogicalChild(e.NewValue); site.AddVisualChild((Visual)e.NewValue); }
        }

        // The child is the site's one visual child, which Control measures and arranges.
        protected override int VisualChildrenCount { get { return Child == null ? 0 : 1; } }

        protected override Visual GetVisualChild(int index) { return Child; }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get { return (Child == null ? new object[0] : new object[] { Child }).GetEnumerator(); }
        }

        private static Workspace FindWorkspace(object element)
        {
            if (element is Workspace workspace) return workspace;
            if (element is Panel panel)
            {
                foreach (object child in panel.Children)
                {
                    Workspace found = FindWorkspace(child);
                    if (found != null) return found;
                }
            }
            return null;
        }
    }
}
