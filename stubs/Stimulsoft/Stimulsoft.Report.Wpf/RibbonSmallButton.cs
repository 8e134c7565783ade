// Stand-in for Stimulsoft.Report.Wpf.RibbonSmallButton (Stimulsoft Reports for WPF): the small button of the
// viewer's ribbon. A plain WPF button here.
namespace Stimulsoft.Report.Wpf
{
    public class RibbonSmallButton : System.Windows.Controls.Button
    {
    }
}
