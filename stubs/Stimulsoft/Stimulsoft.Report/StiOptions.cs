// Stand-in for Stimulsoft.Report.StiOptions (Stimulsoft Reports): the engine-wide options the program sets
// (viewer theme and scale, localization, Excel export). They keep their values.
using System.IO;

namespace Stimulsoft.Report
{
    public static class StiOptions
    {
        public static class Configuration
        {
            /// <summary>The localization file or name the engine uses.</summary>
            public static string Localization { get; set; }

            public static bool SearchLocalizationFromRegistry { get; set; }
        }

        public static class Localization
        {
            /// <summary>The localization file loaded last.</summary>
            public static string LoadedFile { get; private set; }

            /// <summary>Takes the localization file to use; it must exist.</summary>
            public static void Load(string path)
            {
                if (!File.Exists(path)) throw new FileNotFoundException("Localization file not found.", path);
                LoadedFile = path;
            }
        }

        public static class Export
        {
            public static class Excel
            {
                public static bool DivideBigCells { get; set; } = true;
            }
        }

        public static class Viewer
        {
            public static class Windows
            {
                public static class WPFViewer
                {
                    /// <summary>The zoom of the active page in the WPF viewer, 1 being 100 %.</summary>
                    public static double ScaleActivePage { get; set; } = 1d;
                }
            }
        }

        public static class Wpf
        {
            /// <summary>The viewer themes.</summary>
            public enum Themes
            {
                Office2013Theme,
            }

            public static Themes CurrentTheme { get; set; }
        }
    }
}
