using System.Drawing;

namespace BeldeDor.Win.ZaoJia.Properties
{
    /// <summary>
    /// The program's resources. The images and icons of the original resource file are not in the
    /// repository: each one is a blank (transparent) placeholder drawn in code at the size its control
    /// shows it, 16 x 16 for small images, 32 x 32 for large ones and the splash size for the splash
    /// backgrounds. The resource string is hidden text: it hands back its own name.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// new Bitmap(width, height) makes a 32bpp ARGB image with every pixel zero, so it is fully
        /// transparent. Width and height must both be positive, or the constructor throws.
        /// </summary>
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        /// <summary>
        /// This is a property, not a field, so each read builds a new 16 x 16 bitmap. Every caller
        /// gets its own instance and can dispose it without touching the image of another control.
        /// </summary>
        private static Bitmap Small => Blank(16, 16);

        private static Bitmap Large => Blank(32, 32);

        /// <summary>
        /// Each read builds a new 32 x 32 bitmap and wraps its handle, so ExpTAIYA and sanjiao1
        /// never share one Icon object.
        /// </summary>
        private static Icon BlankIcon => Icon.FromHandle(Large.GetHicon());

        internal static string SFTitle => "SFTitle";

        internal static Icon ExpTAIYA => BlankIcon;

        internal static Icon sanjiao1 => BlankIcon;

        /// <summary>
        /// This is a method rather than a property, but it behaves the same way: every call returns
        /// a new 32 x 32 bitmap.
        /// </summary>
        internal static Bitmap SiteIcon()
        {
            return Large;
        }

        internal static Bitmap QuotaIcon()
        {
            return Large;
        }

        // The splash backgrounds, at the splash form's client size.
        internal static Bitmap Desktop => Blank(684, 382);

        /// <summary>
        /// Sanliu is the same size as Desktop, so either one fills the splash client area without
        /// scaling.
        /// </summary>
        internal static Bitmap Sanliu => Blank(684, 382);

        internal static Bitmap AboutSmall => Small;
        internal static Bitmap AltMLarge => Large;
        internal static Bitmap AltMSmall => Small;
        internal static Bitmap AppLogo => Large;
        internal static Bitmap Cancel => Small;
        internal static Bitmap CascadeLarge => Large;
        internal static Bitmap CascadeSmall => Small;
        internal static Bitmap Cd => Large;
        internal static Bitmap ChartLarge => Large;
        internal static Bitmap ChartSmall => Small;
        internal static Bitmap ClearCompareImage => Small;
        internal static Bitmap ClearLarge => Large;
        internal static Bitmap ClearSmall => Small;
        internal static Bitmap CloseAllLarge => Large;
        internal static Bitmap CloseAllSmall => Small;
        internal static Bitmap CloseProjectLarge => Large;
        internal static Bitmap CloseProjectSmall => Small;
        internal static Bitmap CloseWindowLarge => Large;
        internal static Bitmap CloseWindowSmall => Small;
        internal static Bitmap ClouTagImage => Small;
        internal static Bitmap CollapseAllLarge => Large;
        internal static Bitmap CollapseAllSmall => Small;
        internal static Bitmap ContactLarge => Large;
        internal static Bitmap ContactSmall => Small;
        internal static Bitmap DataCompareSmall => Small;
        internal static Bitmap Delete => Small;
        internal static Bitmap ExpandAllLarge => Large;
        internal static Bitmap ExpandAllSmall => Small;
        internal static Bitmap ExportLarge => Large;
        internal static Bitmap ExportSmall => Small;
        internal static Bitmap F12Large => Large;
        internal static Bitmap F12Small => Small;
        internal static Bitmap FormatLarge => Large;
        internal static Bitmap FormatSmall => Small;
        internal static Bitmap Mail_32Xh => Large;
        internal static Bitmap ManualLarge => Large;
        internal static Bitmap ManualSmall => Small;
        internal static Bitmap NewProjectLarge => Large;
        internal static Bitmap NewProjectSmall => Small;
        internal static Bitmap Ok => Small;
        internal static Bitmap OpenBackupSmall => Small;
        internal static Bitmap OpenProjectLarge => Large;
        internal static Bitmap OpenProjectSmall => Small;
        internal static Bitmap RefreshImage => Small;
        internal static Bitmap ReportLarge => Large;
        internal static Bitmap ReportSmall => Small;
        internal static Bitmap SaveProjectLarge => Large;
        internal static Bitmap SaveProjectSmall => Small;
        internal static Bitmap SeaTagImage => Small;
        internal static Bitmap StatusBarLarge => Large;
        internal static Bitmap StatusBarSmall => Small;
        internal static Bitmap TileHorizontalLarge => Large;
        internal static Bitmap TileHorizontalSmall => Small;
        internal static Bitmap ToolLarge => Large;
        internal static Bitmap ToolSmall => Small;
        internal static Bitmap ToolbarLarge => Large;
        internal static Bitmap ToolbarSmall => Small;
        internal static Bitmap Toto => Large;
        internal static Bitmap ViewLarge => Large;
        internal static Bitmap ViewSmall => Small;
        internal static Bitmap WindowSmall => Small;
        /// <summary>
        /// A name that starts with a digit needs a leading underscore to be a valid C# identifier.
        /// </summary>
        internal static Bitmap _20090408212338879 => Small;
        internal static Bitmap _2015_11_08_16_57_57_633 => Small;
        internal static Bitmap add_5 => Small;
        internal static Bitmap anzhuang20 => Small;
        /// <summary>
        /// cancel and Cancel are two separate members, because C# names are case-sensitive. Both
        /// return a new 16 x 16 image.
        /// </summary>
        internal static Bitmap cancel => Small;
        internal static Bitmap f1 => Small;
        internal static Bitmap f2 => Small;
        internal static Bitmap find => Small;
        internal static Bitmap jianzao20 => Small;
        internal static Bitmap movestock => Large;
        internal static Bitmap order_1 => Small;
        internal static Bitmap pushpin => Small;
        internal static Bitmap pushpin2 => Small;
        internal static Bitmap rm => Small;
        internal static Bitmap search => Small;
        /// <summary>
        /// C# allows Chinese characters in identifiers, so these members are used by exactly these
        /// names.
        /// </summary>
        internal static Bitmap 任务管理器 => Small;
        internal static Bitmap 全部保存 => Large;
        internal static Bitmap 列表 => Small;
        internal static Bitmap 删除 => Small;
        internal static Bitmap 参数设置 => Small;
        internal static Bitmap 另存为 => Large;
        internal static Bitmap 商品服务 => Small;
        internal static Bitmap 定位MDF => Small;
        internal static Bitmap 工程 => Small;
        internal static Bitmap 市场学院32X32 => Large;
        internal static Bitmap 往来单位 => Large;
        internal static Bitmap 打开 => Small;
        internal static Bitmap 打开备份文件 => Large;
        internal static Bitmap 数据对比 => Large;
        internal static Bitmap 新建工程 => Small;
        internal static Bitmap 未选中 => Small;
        internal static Bitmap 进货 => Small;
        internal static Bitmap 选中 => Small;
        internal static Bitmap 采购 => Large;
        internal static Bitmap 项目_1 => Small;
    }
}
