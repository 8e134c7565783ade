// Stand-in for Stimulsoft.Report.Wpf.StiThemesHelper (Stimulsoft Reports for WPF): loads the viewer theme
// (StiOptions.Wpf.CurrentTheme) into an element. Themes are drawing only and none ship with the stand-in,
// so nothing is merged.
using System;
using System.Windows;

namespace Stimulsoft.Report.Wpf
{
    public static class StiThemesHelper
    {
        public static void LoadTheme(FrameworkElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
        }
    }
}
