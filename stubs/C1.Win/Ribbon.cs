// Stand-in for the ComponentOne WinForms ribbon (C1.Win.C1Ribbon), a library that can't be had here.
// Only the members that the Win parts call, built on System.Windows.Forms: the ribbon is a row of
// ToolStrips (application menu, quick access toolbar, toolbars) above a TabControl whose pages hold one
// GroupBox with a ToolStrip per ribbon group. Every ribbon item wraps one ToolStripItem and raises its own
// Click. Visual styles are kept as plain values and change nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Framework
{
    public enum AutoSizeElement { None, Width, Both }
}

namespace C1.Win.C1Ribbon
{
    public enum VisualStyle { Custom, Office2010Blue }

    public enum TextImageRelation { ImageBeforeText, ImageAboveText }

    /// <summary>A list that tells its owner about each change.</summary>
    public class NotifyList<T> : Collection<T>
    {
        internal Action<int, T> Inserted;
        internal Action<T> Removed;
        internal Action Changed;

        public void AddRange(IEnumerable<T> items) { foreach (T item in items) Add(item); }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Inserted?.Invoke(index, item);
            Changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            Removed?.Invoke(item);
            Changed?.Invoke();
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(Count - 1);
        }
    }

    /// <summary>Ribbon items; each one's ToolStripItem is kept in the same order in the target strip.</summary>
    public class RibbonItemCollection : NotifyList<RibbonItem>
    {
        private readonly ToolStripItemCollection target;
        private readonly ToolStripItem anchor;
        private readonly bool links;
        private readonly List<ToolStripItem> tools = new List<ToolStripItem>();

        internal RibbonItemCollection(ToolStripItemCollection target, ToolStripItem anchor = null, bool links = false)
        {
            this.target = target;
            this.anchor = anchor;
            this.links = links;
        }

        protected override void InsertItem(int index, RibbonItem item)
        {
            if (target != null)
            {
                ToolStripItem tool = links ? item.CreateLink() : item.Tool;
                int at = index < tools.Count ? target.IndexOf(tools[index])
                    : index > 0 ? target.IndexOf(tools[index - 1]) + 1
                    : anchor == null ? 0 : target.IndexOf(anchor) + 1;
                target.Insert(at, tool);
                tools.Insert(index, tool);
            }
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (target != null)
            {
                target.Remove(tools[index]);
                tools.RemoveAt(index);
            }
            base.RemoveItem(index);
        }
    }

    /// <summary>Base of all ribbon items: wraps one ToolStripItem.</summary>
    [ToolboxItem(false)]
    public class RibbonItem : Component
    {
        internal readonly ToolStripItem Tool;
        private Image smallImage, largeImage;
        private TextImageRelation relation;
        private bool visible = true;

        internal RibbonItem(ToolStripItem tool)
        {
            Tool = tool;
            tool.ImageScaling = ToolStripItemImageScaling.None;
            if (tool is ToolStripSplitButton split)
                split.ButtonClick += (s, e) => OnClick(e);
            else
                tool.Click += (s, e) => OnClick(e);
        }

        public event EventHandler Click;

        public string Name { get { return Tool.Name; } set { Tool.Name = value; } }
        public virtual string Text { get { return Tool.Text; } set { Tool.Text = value; } }
        public object Tag { get; set; }
        public string ToolTip { get { return Tool.ToolTipText; } set { Tool.ToolTipText = value; } }
        public string Description { get; set; }
        public bool Enabled { get { return Tool.Enabled; } set { Tool.Enabled = value; } }

        /// <summary>The item's own setting (a ToolStripItem reads as hidden while its strip is).</summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; Tool.Available = value; }
        }

        public Image SmallImage { get { return smallImage; } set { smallImage = value; ShowImage(); } }
        public Image LargeImage { get { return largeImage; } set { largeImage = value; ShowImage(); } }

        public TextImageRelation TextImageRelation
        {
            get { return relation; }
            set
            {
                relation = value;
                Tool.TextImageRelation = value == TextImageRelation.ImageAboveText ? System.Windows.Forms.TextImageRelation.ImageAboveText
                    : System.Windows.Forms.TextImageRelation.ImageBeforeText;
                ShowImage();
            }
        }

        private void ShowImage()
        {
            bool large = relation == TextImageRelation.ImageAboveText;
            Tool.Image = large ? largeImage ?? smallImage : smallImage ?? largeImage;
        }

        protected virtual void OnClick(EventArgs e) { Click?.Invoke(this, e); }

        /// <summary>A button standing for this item in another strip (quick access toolbar).</summary>
        internal ToolStripItem CreateLink()
        {
            var link = new ToolStripButton(null, smallImage ?? largeImage, (s, e) => OnClick(e));
            link.ToolTipText = string.IsNullOrEmpty(ToolTip) ? Text : ToolTip;
            if (link.Image == null) link.Text = Text;
            return link;
        }

        public override string ToString() { return Text; }
    }

    public class RibbonButton : RibbonItem
    {
        public RibbonButton() : this(new ToolStripButton()) { }
        internal RibbonButton(ToolStripItem tool) : base(tool) { }

        public Keys ShortcutKeys { get; set; }
    }

    public class RibbonCheckBox : RibbonButton
    {
        /// <summary>
        /// This stub shows the check box as a toolbar button that stays pressed while checked,
        /// where C1Ribbon draws a check box with its tick.
        /// </summary>
        public RibbonCheckBox() : base(new ToolStripButton { CheckOnClick = true })
        {
            ((ToolStripButton)Tool).CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, e);
        }

        public event EventHandler CheckedChanged;

        public bool Checked { get { return ((ToolStripButton)Tool).Checked; } set { ((ToolStripButton)Tool).Checked = value; } }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public RibbonToggleButton() : base(new ToolStripButton { CheckOnClick = true })
        {
            ((ToolStripButton)Tool).CheckedChanged += (s, e) =>
            {
                if (Pressed && ToggleGroup != null)
                    foreach (RibbonToggleButton other in ToggleGroup.Items.OfType<RibbonToggleButton>())
                        if (other != this) other.Pressed = false;
                PressedChanged?.Invoke(this, e);
            };
        }

        public event EventHandler PressedChanged;

        public bool Pressed { get { return ((ToolStripButton)Tool).Checked; } set { ((ToolStripButton)Tool).Checked = value; } }
        public bool AllowSelection { get; set; }
        internal RibbonToggleGroup ToggleGroup;
    }

    /// <summary>Toggle buttons of which at most one is pressed, shown as a drop-down.</summary>
    public class RibbonToggleGroup : RibbonItem
    {
        /// <summary>
        /// The buttons sit in a drop-down here, where C1Ribbon lays out a toggle group's buttons
        /// side by side in the group.
        /// </summary>
        public RibbonToggleGroup() : base(new ToolStripDropDownButton())
        {
            Items = new RibbonItemCollection(((ToolStripDropDownButton)Tool).DropDownItems);
            Items.Inserted = (i, item) => { if (item is RibbonToggleButton t) t.ToggleGroup = this; };
            Items.Removed = item => { if (item is RibbonToggleButton t) t.ToggleGroup = null; };
        }

        public RibbonItemCollection Items { get; }
    }

    public class RibbonLabel : RibbonItem
    {
        public RibbonLabel() : base(new ToolStripLabel()) { }
        public RibbonLabel(string text) : this() { Text = text; }

        public int MaxTextWidth
        {
            get { return Tool.AutoSize ? 0 : Tool.Width; }
            set { Tool.AutoSize = value <= 0; if (value > 0) Tool.Width = value; }
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparator() : base(new ToolStripSeparator()) { }
    }

    public class RibbonProgressBar : RibbonItem
    {
        public RibbonProgressBar() : base(new ToolStripProgressBar()) { }

        private ToolStripProgressBar Bar { get { return (ToolStripProgressBar)Tool; } }
        public int Value { get { return Bar.Value; } set { Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value)); } }
        public int Width { get { return Bar.Width; } set { Bar.AutoSize = false; Bar.Width = value; } }
        public int Height { get { return Bar.Height; } set { Bar.AutoSize = false; Bar.Height = value; } }
    }

    public class RibbonComboBox : RibbonItem
    {
        public RibbonComboBox() : base(new ToolStripComboBox())
        {
            Box.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
        }

        private ToolStripComboBox Box { get { return (ToolStripComboBox)Tool; } }
        public event EventHandler SelectedIndexChanged;
        public ComboBox.ObjectCollection Items { get { return Box.Items; } }
    }

    /// <summary>An item that opens a drop-down list of other items.</summary>
    public class RibbonDropDownBase : RibbonItem
    {
        internal RibbonDropDownBase(ToolStripDropDownItem tool) : base(tool)
        {
            Items = new RibbonItemCollection(tool.DropDownItems);
        }

        public RibbonItemCollection Items { get; }
    }

    public class RibbonMenu : RibbonDropDownBase
    {
        public RibbonMenu() : base(new ToolStripDropDownButton()) { }
    }

    public class RibbonSplitButton : RibbonDropDownBase
    {
        public RibbonSplitButton() : base(new ToolStripSplitButton()) { }
    }

    /// <summary>One line of a list (the application menu's right pane): shows the text of its items.</summary>
    public class RibbonListItem : RibbonItem
    {
        public RibbonListItem() : base(new ToolStripMenuItem())
        {
            // With no target strip, the inner items get no place of their own, so a click raises
            // only this list item's Click, never an inner item's, unlike C1Ribbon.
            Items = new RibbonItemCollection(null);
            Items.Changed = Show;
        }

        public RibbonListItem(params RibbonItem[] items) : this() { Items.AddRange(items); }

        public RibbonItemCollection Items { get; }

        public bool AllowSelection
        {
            get { return Tool.Enabled; }
            set { Tool.Enabled = value; }
        }

        private void Show()
        {
            Tool.Text = string.Join("  ", Items.Where(i => !(i is RibbonSeparator) && !string.IsNullOrEmpty(i.Text)).Select(i => i.Text));
            RibbonItem withImage = Items.FirstOrDefault(i => i.SmallImage != null);
            Tool.Image = withImage?.SmallImage;
            if (Items.Count > 0 && Items.All(i => i is RibbonSeparator)) Tool.Text = new string('\u2500', 20);
        }

        protected override void OnClick(EventArgs e)
        {
            Show();
            base.OnClick(e);
        }
    }

    public class RibbonGroup : Component
    {
        internal readonly GroupBox Box = new GroupBox { Padding = new Padding(2) };
        internal readonly ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true, Location = new Point(3, 16), BackColor = Color.Transparent };
        private bool visible = true;

        public RibbonGroup()
        {
            Box.Controls.Add(Strip);
            Strip.SizeChanged += (s, e) => Fit();
            Items = new RibbonItemCollection(Strip.Items);
            Items.Changed = Fit;
            Fit();
        }

        private void Fit() { Box.Size = new Size(Math.Max(Strip.PreferredSize.Width + 6, 40), Strip.PreferredSize.Height + 22); }

        public RibbonItemCollection Items { get; }
        public string Name { get { return Box.Name; } set { Box.Name = value; } }
        public string Text { get { return Box.Text; } set { Box.Text = value; } }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Box.Visible = value; } }
    }

    public class RibbonTab : Component
    {
        internal readonly TabPage Page = new TabPage();
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
        private bool visible = true;
        internal C1Ribbon Ribbon;

        public RibbonTab()
        {
            Page.Controls.Add(flow);
            Groups = new NotifyList<RibbonGroup>();
            Groups.Changed = () =>
            {
                flow.Controls.Clear();
                foreach (RibbonGroup g in Groups) flow.Controls.Add(g.Box);
            };
        }

        public NotifyList<RibbonGroup> Groups { get; }
        public string Name { get { return Page.Name; } set { Page.Name = value; } }
        public string Text { get { return Page.Text; } set { Page.Text = value; } }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Ribbon?.ShowTabs(); } }
    }

    /// <summary>A strip of items above or beside the ribbon tabs.</summary>
    public class RibbonToolBar : Component
    {
        internal readonly ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true };

        public RibbonToolBar() { Items = new RibbonItemCollection(Strip.Items); }

        public RibbonItemCollection Items { get; }
        public string Name { get { return Strip.Name; } set { Strip.Name = value; } }
        public bool Visible { get { return Strip.Visible; } set { Strip.Visible = value; } }
    }

    public class RibbonTopToolBar : RibbonToolBar { }
    public class RibbonBottomToolBar : RibbonToolBar { }
    public class RibbonConfigToolBar : RibbonToolBar { }

    /// <summary>Quick access toolbar: buttons that stand for items shown elsewhere.</summary>
    public class RibbonQat : RibbonToolBar
    {
        private bool below;
        internal C1Ribbon Ribbon;

        public RibbonQat()
        {
            ItemLinks = new RibbonItemCollection(Strip.Items, null, true);
            var menu = new ContextMenuStrip();
            var item = new ToolStripMenuItem("\u5728\u529f\u80fd\u533a\u4e0b\u65b9\u663e\u793a");
            item.Click += (s, e) => BelowRibbon = !BelowRibbon;
            menu.Items.Add(item);
            menu.Opening += (s, e) => item.Checked = below;
            Strip.ContextMenuStrip = menu;
        }

        public RibbonItemCollection ItemLinks { get; }

        public event EventHandler PositionChanged;

        /// <summary>Shows the toolbar below the ribbon instead of beside the application menu.</summary>
        public bool BelowRibbon
        {
            get { return below; }
            set
            {
                if (below == value) return;
                below = value;
                Ribbon?.ShowTop();
                PositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The application menu: one drop-down with its left, right and bottom panes one after the other.</summary>
    public class RibbonApplicationMenu : Component
    {
        internal readonly ToolStripDropDownButton Tool = new ToolStripDropDownButton { ShowDropDownArrow = true, ImageScaling = ToolStripItemImageScaling.None };
        internal readonly ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true };
        private readonly ToolStripSeparator rightAnchor = new ToolStripSeparator(), bottomAnchor = new ToolStripSeparator();

        public RibbonApplicationMenu()
        {
            Strip.Items.Add(Tool);
            Tool.DropDownItems.Add(rightAnchor);
            Tool.DropDownItems.Add(bottomAnchor);
            LeftPaneItems = new RibbonItemCollection(Tool.DropDownItems);
            RightPaneItems = new RibbonItemCollection(Tool.DropDownItems, rightAnchor);
            BottomPaneItems = new RibbonItemCollection(Tool.DropDownItems, bottomAnchor);
            Text = "\u6587\u4ef6";
        }

        public RibbonItemCollection LeftPaneItems { get; }
        public RibbonItemCollection RightPaneItems { get; }
        public RibbonItemCollection BottomPaneItems { get; }
        public string Name { get { return Tool.Name; } set { Tool.Name = value; } }
        public string Text { get { return Tool.Text; } set { Tool.Text = value; } }
        /// <summary>
        /// This image is only kept in this stub, and the application button shows its text;
        /// C1Ribbon shows this image on that button.
        /// </summary>
        public Image LargeImage { get; set; }
        public bool Visible { get { return Strip.Visible; } set { Strip.Visible = value; } }
        public int DropDownWidth { get { return Tool.DropDown.Width; } set { Tool.DropDown.AutoSize = true; Tool.DropDown.MinimumSize = new Size(value, 0); } }
    }

    /// <summary>The ribbon: its top row of strips and a TabControl of tabs, docked at the top of its form.</summary>
    public class C1Ribbon : Control, ISupportInitialize
    {
        private readonly FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 27, WrapContents = false };
        private readonly FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 27, WrapContents = false, Visible = false };
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private RibbonApplicationMenu appMenu;
        private RibbonQat qat;
        private RibbonTopToolBar topBar;
        private RibbonConfigToolBar configBar;
        private RibbonBottomToolBar bottomBar;
        private bool minimized, qatBelow;
        private const int PagesHeight = 118;

        public C1Ribbon()
        {
            Dock = DockStyle.Top;
            Controls.Add(tabs);
            Controls.Add(top);
            Controls.Add(bottom);
            Fit();
            ApplicationMenuHolder = new RibbonApplicationMenu();
            QatHolder = new RibbonQat();
            TopToolBarHolder = new RibbonTopToolBar();
            ConfigToolBarHolder = new RibbonConfigToolBar();
            BottomToolBarHolder = new RibbonBottomToolBar();
            Tabs = new NotifyList<RibbonTab>();
            Tabs.Inserted = (i, t) => t.Ribbon = this;
            Tabs.Removed = t => t.Ribbon = null;
            Tabs.Changed = ShowTabs;
            tabs.DoubleClick += (s, e) => Minimized = !Minimized;
            tabs.SelectedIndexChanged += (s, e) => { if (minimized) Minimized = false; };
        }

        public NotifyList<RibbonTab> Tabs { get; }
        public RibbonApplicationMenu ApplicationMenu { get { return appMenu; } }
        public RibbonQat Qat { get { return qat; } }

        public RibbonApplicationMenu ApplicationMenuHolder { get { return appMenu; } set { appMenu = value; ShowTop(); } }
        public RibbonQat QatHolder { get { return qat; } set { qat = value; ShowTop(); } }
        public RibbonTopToolBar TopToolBarHolder { get { return topBar; } set { topBar = value; ShowTop(); } }
        public RibbonConfigToolBar ConfigToolBarHolder { get { return configBar; } set { configBar = value; ShowTop(); } }
        public RibbonBottomToolBar BottomToolBarHolder { get { return bottomBar; } set { bottomBar = value; ShowTop(); } }

        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }
        /// <summary>
        /// This setting is only kept; this stub shows no key tips, where C1Ribbon shows them over
        /// the ribbon's items.
        /// </summary>
        public bool SupportsKeyTips { get; set; }

        public event EventHandler MinimizedChanged;

        /// <summary>A minimized ribbon shows only its tab headers.</summary>
        public bool Minimized
        {
            get { return minimized; }
            set
            {
                if (minimized == value) return;
                minimized = value;
                Fit();
                MinimizedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Fit()
        {
            Height = top.Height + (minimized ? tabs.ItemSize.Height + 6 : PagesHeight) + (qatBelow ? bottom.Height : 0);
        }

        internal void ShowTop()
        {
            top.Controls.Clear();
            bottom.Controls.Clear();
            if (qat != null) qat.Ribbon = this;
            foreach (var bar in new Control[] { appMenu?.Strip, qat?.Strip, topBar?.Strip, configBar?.Strip, bottomBar?.Strip })
                if (bar != null) (qat != null && bar == qat.Strip && qat.BelowRibbon ? bottom : top).Controls.Add(bar);
            qatBelow = bottom.Controls.Count > 0;
            bottom.Visible = qatBelow;
            Fit();
        }

        internal void ShowTabs()
        {
            TabPage selected = tabs.SelectedTab;
            tabs.TabPages.Clear();
            foreach (RibbonTab t in Tabs)
                if (t.Visible) tabs.TabPages.Add(t.Page);
            if (selected != null && tabs.TabPages.Contains(selected)) tabs.SelectedTab = selected;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SendToBack(); // docked first, so it stays above every other control docked at the top
        }

        public void BeginInit() { }
        public void EndInit() { ShowTabs(); }
    }

    /// <summary>Status bar: a StatusStrip with a left pane and a right pane of ribbon items.</summary>
    public class C1StatusBar : StatusStrip, ISupportInitialize
    {
        private readonly ToolStripStatusLabel spring = new ToolStripStatusLabel { Spring = true };

        public C1StatusBar()
        {
            Dock = DockStyle.Bottom;
            Items.Add(spring);
            LeftPaneItems = new RibbonItemCollection(Items);
            RightPaneItems = new RibbonItemCollection(Items, spring);
        }

        public RibbonItemCollection LeftPaneItems { get; }
        public RibbonItemCollection RightPaneItems { get; }
        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SendToBack();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A form that shows a ribbon; its visual style is kept and changes nothing.</summary>
    public class C1RibbonForm : Form
    {
        public VisualStyle VisualStyleHolder { get; set; }
        public Color BackgroundColor { get { return BackColor; } set { BackColor = value; } }
    }
}
