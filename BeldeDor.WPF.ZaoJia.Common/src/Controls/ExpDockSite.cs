/*
 * Docking site that runs the base mouse-down handling, then marks the event handled so it stops
 * bubbling to ancestors.
 */
using System.Windows;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.Common.Controls
{
    public class ExpDockSite : ActiproSoftware.Windows.Controls.Docking.DockSite
    {
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            e.Handled = true;
        }
    }
}
