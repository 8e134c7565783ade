using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;


namespace BeldeDor.Win.ZaoJiaDb.Models.Report
{
    /// <summary>
    /// An empty subclass that inherits everything from ReportBase&lt;T&gt; unchanged.
    /// </summary>
    public class Fbrgycl<T> : ReportBase<T>
    {
    }
}
