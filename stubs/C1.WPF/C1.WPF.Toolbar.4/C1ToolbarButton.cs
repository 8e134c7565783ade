// Stand-in for ComponentOne's C1ToolbarButton (C1.WPF.Toolbar): a plain WPF button.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.Toolbar")]

namespace C1.WPF.Toolbar
{
    public class C1ToolbarButton : Button
    {
    }
}
