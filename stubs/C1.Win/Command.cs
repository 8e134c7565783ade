// Stand-in for the ComponentOne WinForms command library (C1.Win.C1Command), a library that can't be had here.
// Only the members that the Win parts call, built on System.Windows.Forms: a docking tab is a TabControl,
// a command dock a Panel, a toolbar a ToolStrip whose command links are ToolStripButtons that raise their
// command's Click. Visual styles are kept as plain values and change nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace C1.Win.C1Command
{
    public enum VisualStyle { Custom, Office2010Blue }
    public enum TabStyleEnum { Default, Office2007, Office2010 }
    public enum TabSizeModeEnum { Fixed }
    public enum CloseBoxPositionEnum { Default, AllPages }

    [Flags]
    public enum ButtonLookFlags { Default = 0, Text = 1, Image = 2 }

    public class ClickEventArgs : EventArgs
    {
        internal ClickEventArgs() { }
    }

    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    /// <summary>A command: its Click is raised by the links that show it.</summary>
    [ToolboxItem(false)]
    public class C1Command : Component
    {
        private string text;
        private Image image;
        private bool pressed, enabled = true, visible = true;
        internal event Action Changed;

        public event ClickEventHandler Click;

        public string Name { get; set; }
        public string ShortcutText { get; set; }
        public string Text { get { return text; } set { text = value; Changed?.Invoke(); } }
        public Image Image { get { return image; } set { image = value; Changed?.Invoke(); } }
        public bool Pressed { get { return pressed; } set { pressed = value; Changed?.Invoke(); } }
        /// <summary>
        /// Enabled can't be set in this stub, so every link stays enabled. In C1Command it is a
        /// public settable property.
        /// </summary>
        internal bool Enabled { get { return enabled; } }
        public bool Visible { get { return visible; } set { visible = value; Changed?.Invoke(); } }

        internal void Invoke() { Click?.Invoke(this, new ClickEventArgs()); }
    }

    /// <summary>Shows a command on a toolbar as one ToolStripButton.</summary>
    [ToolboxItem(false)]
    public class C1CommandLink : Component
    {
        internal readonly ToolStripButton Tool = new ToolStripButton();
        private C1Command command;
        private string text;
        private ButtonLookFlags look;

        public C1CommandLink() { Tool.Click += (s, e) => command?.Invoke(); }

        public C1Command Command
        {
            get { return command; }
            set
            {
                if (command != null) command.Changed -= Show;
                command = value;
                if (command != null) command.Changed += Show;
                Show();
            }
        }

        public string Text { get { return text ?? command?.Text; } set { text = value; Show(); } }
        public ButtonLookFlags ButtonLook { get { return look; } set { look = value; Show(); } }
        public int SortOrder { get; set; }

        private void Show()
        {
            Tool.Text = Text;
            Tool.Image = command?.Image;
            Tool.DisplayStyle = look == ButtonLookFlags.Text ? ToolStripItemDisplayStyle.Text
                : look == ButtonLookFlags.Image ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            Tool.Checked = command != null && command.Pressed;
            Tool.Enabled = command == null || command.Enabled;
            Tool.Available = command == null || command.Visible;
        }
    }

    /// <summary>Holds the commands of a form.</summary>
    public class C1CommandHolder : Component, ISupportInitialize
    {
        public List<C1Command> Commands { get; } = new List<C1Command>();
        public object Owner { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A toolbar: a ToolStrip that shows its command links.</summary>
    public class C1ToolBar : ToolStrip, ISupportInitialize
    {
        private bool horizontal = true;

        public C1ToolBar()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            CommandLinks = new NotifyList<C1CommandLink>();
            CommandLinks.Inserted = (i, link) => Items.Insert(Math.Min(i, Items.Count), link.Tool);
            CommandLinks.Removed = link => Items.Remove(link.Tool);
        }

        public NotifyList<C1CommandLink> CommandLinks { get; }
        public C1CommandHolder CommandHolder { get; set; }
        /// <summary>
        /// The toolbar's ButtonLook settings and their Enforce flags are only stored. Each link
        /// shows its own ButtonLook, while C1ToolBar can impose its look on all links.
        /// </summary>
        public bool ButtonLookEnforceHorz { get; set; }
        public bool ButtonLookEnforceVert { get; set; }
        public ButtonLookFlags ButtonLookHorz { get; set; }
        public ButtonLookFlags ButtonLookVert { get; set; }
        public Color ForeHiColor { get; set; }
        public int MinButtonSize { get; set; }
        public bool Movable { get; set; }
        public VisualStyle VisualStyle { get; set; }

        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; LayoutStyle = value ? ToolStripLayoutStyle.HorizontalStackWithOverflow : ToolStripLayoutStyle.VerticalStackWithOverflow; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A dock area: a Panel that takes docking tabs and toolbars.</summary>
    public class C1CommandDock : Panel, ISupportInitialize
    {
        public int Id { get; set; }

        /// <summary>Puts the control into this dock; with no dock area showing, at the given point.</summary>
        public void DockOrFloatChild(Control child, Point location)
        {
            if (child.Parent != this) Controls.Add(child);
            if (Dock == DockStyle.None) child.Dock = DockStyle.Fill;
            else child.Location = location;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A docking tab: a TabControl whose pages can be hidden, closed (middle click or the tab menu) and auto-hidden.</summary>
    public class C1DockingTab : TabControl, ISupportInitialize
    {
        private readonly List<C1DockingTabPage> pages = new List<C1DockingTabPage>();
        private bool syncing, canClose;

        public C1DockingTab()
        {
            MouseUp += (s, e) =>
            {
                int index = TabIndexAt(e.Location);
                if (index < 0 || !canClose) return;
                if (e.Button == MouseButtons.Middle) ClosePage(TabPages[index]);
                else if (e.Button == MouseButtons.Right)
                {
                    var menu = new ContextMenuStrip();
                    TabPage page = TabPages[index];
                    menu.Items.Add("\u5173\u95ed", null, (o, a) => ClosePage(page));
                    menu.Show(this, e.Location);
                }
            };
        }

        /// <summary>
        /// Apart from CanCloseTabs, these settings are only stored. Tabs can't be dragged,
        /// auto-hidden or given a caption or close box here, as C1DockingTab allows.
        /// </summary>
        public bool AcceptsCtrlTab { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool CanAutoHide { get; set; }
        public bool CanCloseTabs { get { return canClose; } set { canClose = value; } }
        public bool CanMoveTabs { get; set; }
        public CloseBoxPositionEnum CloseBox { get; set; }
        public bool ShowCaption { get; set; }
        public bool ShowSingleTab { get; set; } = true;
        public int TabAreaSpacing { get; set; }
        public int TabsSpacing { get; set; }
        public TabSizeModeEnum TabSizeMode { get; set; }
        public TabStyleEnum TabStyle { get; set; }
        public StringAlignment TabTextAlignment { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        /// <summary>Selects the page (the sliding animation is left out).</summary>
        public void SlideShowPage(int index)
        {
            if (index >= 0 && index < TabCount) SelectedIndex = index;
        }

        private int TabIndexAt(Point p)
        {
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(p)) return i;
            return -1;
        }

        /// <summary>Raises the page's Closing; when nobody cancels, takes the page out.</summary>
        private void ClosePage(TabPage page)
        {
            var e = new CancelEventArgs();
            (page as C1DockingTabPage)?.RaiseClosing(e);
            if (e.Cancel) return;
            TabPages.Remove(page);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!syncing && e.Control is C1DockingTabPage page && !pages.Contains(page))
            {
                pages.Add(page);
                page.Owner = this;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (!syncing && e.Control is C1DockingTabPage page && pages.Remove(page)) page.Owner = null;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ShowPages();
        }

        /// <summary>Shows the pages whose TabVisible is set, in the order they were added.</summary>
        internal void ShowPages()
        {
            if (syncing) return;
            syncing = true;
            try
            {
                TabPage selected = SelectedTab;
                foreach (C1DockingTabPage p in pages)
                    if (!p.TabVisible && TabPages.Contains(p)) TabPages.Remove(p);
                int at = 0;
                foreach (C1DockingTabPage p in pages)
                {
                    if (!p.TabVisible) continue;
                    if (!TabPages.Contains(p)) TabPages.Insert(Math.Min(at, TabPages.Count), p);
                    at = TabPages.IndexOf(p) + 1;
                }
                if (selected != null && TabPages.Contains(selected)) SelectedTab = selected;
            }
            finally { syncing = false; }
        }

        public void BeginInit() { }
        public void EndInit() { ShowPages(); }
    }

    public class C1DockingTabPage : TabPage
    {
        private bool tabVisible = true;
        internal C1DockingTab Owner;

        public event CancelEventHandler Closing;

        public bool CaptionVisible { get; set; }
        public Image Image { get; set; }

        public bool TabVisible
        {
            get { return tabVisible; }
            set { tabVisible = value; Owner?.ShowPages(); }
        }

        internal void RaiseClosing(CancelEventArgs e) { Closing?.Invoke(this, e); }
    }
}
