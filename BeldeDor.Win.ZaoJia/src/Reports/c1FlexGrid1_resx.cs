namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// The header layouts of the material summary grids (CostSummaryGrid), from the grid's resource
    /// file, which is not in the repository. They are hidden text: each hands back its own name.
    /// </summary>
    internal static class c1FlexGrid1_resx
    {
        public static string GcclXwHzHeadStyle => "GcclXwHzHeadStyle";
        public static string GcclJzHzHeadStyle => "GcclJzHzHeadStyle";
        public static string GcclCzHzHeadStyle => "GcclCzHzHeadStyle";
    }
}
