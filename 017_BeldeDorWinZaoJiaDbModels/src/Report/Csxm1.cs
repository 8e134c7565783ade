using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;


namespace BeldeDor.Win.ZaoJiaDb.Models.Report
{
    /// <summary>
    /// Declares nothing of its own, so it behaves exactly like ReportBase&lt;T&gt;.
    /// </summary>
    public class Csxm1<T> : ReportBase<T>
    {
    }
}
