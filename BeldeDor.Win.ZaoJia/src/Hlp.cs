namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// Names the splash screen reads: the version settings file under the data folder and its
    /// element, the same ones Settings reads, and the splash title.
    /// </summary>
    internal static class Hlp
    {
        public const string 基础配置_版本配置 = @"Config\Version.xml";
        public const string 版本 = "BasicInfo";
        public const string ZaoJiaSoftware = "全过程造价智能审核软件";
    }
}
