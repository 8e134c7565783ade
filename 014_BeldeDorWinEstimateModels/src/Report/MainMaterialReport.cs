namespace BeldeDor.Win.Estimate.Models.Report
{
    /// <summary>
    /// Adds no members; all behaviour and row typing come from ReportBase&lt;T&gt;.
    /// </summary>
    public class MainMaterialReport<T> : ReportBase<T>
    {
       

    }
}
