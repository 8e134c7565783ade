// Stand-in for ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow (Actipro Ribbon for WPF): the window
// that hosts a ribbon. A plain WPF window here; there is no chrome of its own.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public class RibbonWindow : Window
    {
        /// <summary>The application name shown in the window's caption beside the document title.</summary>
        public string ApplicationName { get; set; }
    }
}
