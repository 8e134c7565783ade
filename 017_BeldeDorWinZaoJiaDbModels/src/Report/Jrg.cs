namespace BeldeDor.Win.ZaoJiaDb.Models.Report
{
    /// <summary>
    /// Generic report type, unrelated to the decimal Jrg properties elsewhere.
    /// </summary>
    public class Jrg<T> : ReportBase<T>
    {
    }
}
