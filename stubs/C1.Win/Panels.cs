// Stand-in for the ComponentOne WinForms split container, input panel and themes (C1.Win.C1SplitContainer,
// C1.Win.C1InputPanel, C1.Win.C1Themes), libraries that can't be had here. Only the members that the Win
// parts call, built on System.Windows.Forms panels, splitters and labels. Themes change nothing: no theme is
// installed and every control keeps its default look.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace C1.Win.C1SplitContainer
{
    public enum PanelDockStyle { Left, Right }
    public enum ToolTipGradient { None, Linear }

    /// <summary>Panels docked one beside the other with a splitter between each two; the last fills the rest.</summary>
    public class C1SplitContainer : Control, ISupportInitialize
    {
        public C1SplitContainer()
        {
            Panels = new NotifyList<C1SplitterPanel>();
            Panels.Changed = Arrange;
        }

        public NotifyList<C1SplitterPanel> Panels { get; }
        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }
        public Color CollapsingAreaColor { get; set; }
        public Color FixedLineColor { get; set; }
        public Color SplitterColor { get; set; }
        public ToolTipGradient ToolTipGradient { get; set; }

        private void Arrange()
        {
            SuspendLayout();
            Controls.Clear();
            for (int i = Panels.Count - 1; i >= 0; i--)
            {
                C1SplitterPanel panel = Panels[i];
                bool last = i == Panels.Count - 1;
                DockStyle dock = last ? DockStyle.Fill : (DockStyle)Enum.Parse(typeof(DockStyle), panel.Dock.ToString());
                panel.SetDock(dock);
                Controls.Add(panel);
                if (!last) Controls.Add(new Splitter { Dock = dock, Width = 4, BackColor = SplitterColor.IsEmpty ? SystemColors.ControlDark : SplitterColor });
            }
            // docking lays out the last control first: put the first panel last
            for (int i = 0; i < Controls.Count; i++) Controls.SetChildIndex(Controls[i], Controls.Count - 1 - i);
            ResumeLayout();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1SplitterPanel : Panel
    {
        private PanelDockStyle dock;

        public new PanelDockStyle Dock { get { return dock; } set { dock = value; (Parent as C1SplitContainer)?.Panels.Changed?.Invoke(); } }
        public double SizeRatio { get; set; }
        internal void SetDock(DockStyle style) { base.Dock = style; }
    }
}

namespace C1.Win.C1InputPanel
{
    public enum VisualStyle { Custom }

    /// <summary>An item of an input panel; it shows one control.</summary>
    [ToolboxItem(false)]
    public class InputComponent : Component
    {
        internal readonly Control View;
        internal InputComponent(Control view) { View = view; }

        public string Name { get { return View.Name; } set { View.Name = value; } }
        public string Text { get { return View.Text; } set { View.Text = value; } }
        public int Width { get { return View.Width; } set { View.Width = value; } }
        public int Height { get { return View.Height; } set { View.Height = value; } }
        public bool Visible { get { return View.Visible; } set { View.Visible = value; } }
        public object Tag { get; set; }
    }

    public class InputLabel : InputComponent
    {
        public InputLabel() : base(new Label { AutoSize = false }) { }
    }

    /// <summary>A panel that lays out its items one after the other.</summary>
    public class C1InputPanel : FlowLayoutPanel, ISupportInitialize
    {
        public C1InputPanel()
        {
            Items = new NotifyList<InputComponent>();
            Items.Inserted = (i, item) => { Controls.Add(item.View); Controls.SetChildIndex(item.View, i); };
            Items.Removed = item => Controls.Remove(item.View);
        }

        public NotifyList<InputComponent> Items { get; }
        public C1.Framework.AutoSizeElement AutoSizeElement { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace C1.Win.C1Themes
{
    /// <summary>Themes: none is installed here, so every control keeps its default look.</summary>
    public class C1ThemeController : Component
    {
        public static string ApplicationTheme { get; set; }

        /// <summary>The installed themes: none.</summary>
        public static string[] GetThemes() { return new string[0]; }

        public static bool IsObjectThemeable(object obj) { return obj is Control; }

        public void SetTheme(Control control, string theme) { }
    }
}
