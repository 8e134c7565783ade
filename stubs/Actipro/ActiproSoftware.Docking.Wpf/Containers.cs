// Stand-in for the layout containers of Actipro Docking for WPF (ActiproSoftware.Windows.Controls.Docking:
// Workspace, StandardMdiHost, SplitContainer, ToolWindowContainer, StandardSwitcher). They
// hold their children; the layout and the drawing are not rebuilt.
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>The area of a dock site that holds the multiple-document host.</summary>
    public class Workspace : ContentControl
    {
    }

    /// <summary>The base of the hosts that show document windows.</summary>
    public abstract class MdiHostBase : ItemsControl
    {
    }

    public class StandardMdiHost : MdiHostBase
    {
    }

    /// <summary>Lays its children side by side, split in <see cref="Orientation"/>.</summary>
    public class SplitContainer : Panel
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SplitContainer), new FrameworkPropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>Gives the children equal shares again, or the given ratios; a layout matter only, so nothing is kept here.</summary>
        public void ResizeSlots(params double[] ratios)
        {
            InvalidateMeasure();
        }
    }

    /// <summary>Holds tool windows that share one place, one of them selected.</summary>
    public class ToolWindowContainer : ItemsControl
    {
        /// <summary>Whether the container holds any open window (a closed window leaves its container).</summary>
        public bool HasWindows
        {
            get { return Items.OfType<DockingWindow>().Any(w => w.IsOpen); }
        }
    }

    /// <summary>The base of the window switchers of a dock site.</summary>
    public abstract class SwitcherBase : Control
    {
    }

    public class StandardSwitcher : SwitcherBase
    {
    }
}
