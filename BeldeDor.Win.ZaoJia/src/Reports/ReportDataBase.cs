namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// Base of the report data builders (ReportData): T is the report object the builder fills.
    /// Both parts of ReportData derive from it.
    /// </summary>
    public abstract class ReportDataBase<T>
    {
    }
}
