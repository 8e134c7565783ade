namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// Declares a report type that inherits all its data from ReportBase&lt;T&gt;.
    /// </summary>
    public class OtherItemsSheet<T>:ReportBase<T>
    {
        public OtherItemsSheet() : base() { }
    }
}
