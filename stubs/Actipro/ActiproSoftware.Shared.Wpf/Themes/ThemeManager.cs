// Stand-in for ActiproSoftware.Windows.Themes.ThemeManager and ThemeName (Actipro Shared for WPF): keeps
// the name of the current theme; there is no drawing, so no theme resources are loaded.
namespace ActiproSoftware.Windows.Themes
{
    /// <summary>The theme names the program chooses from.</summary>
    public enum ThemeName
    {
        Office2013,
        Office2013LightGray,
        Office2013Silver,
        Office2013Dark,
        Metro2013,
    }

    public static class ThemeManager
    {
        private static string currentTheme = ThemeName.Office2013.ToString();

        public static string CurrentTheme
        {
            get { return currentTheme; }
            set { currentTheme = value; }
        }
    }
}
