// Stand-in for Stimulsoft.Report.Wpf.StiFontHelper (Stimulsoft Reports for WPF): the fonts installed on the
// system, as WPF lists them.
using System.Linq;
using System.Windows.Media;

namespace Stimulsoft.Report.Wpf
{
    public static class StiFontHelper
    {
        public static FontFamily[] GetSystemFonts()
        {
            return Fonts.SystemFontFamilies.ToArray();
        }
    }
}
