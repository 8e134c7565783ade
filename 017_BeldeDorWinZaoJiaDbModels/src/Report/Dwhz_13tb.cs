using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;


namespace BeldeDor.Win.ZaoJiaDb.Models.Report
{
    /// <summary>
    /// Adds no members, so all behaviour comes from ReportBase&lt;T&gt;.
    /// </summary>
    public class Dwhz_13tb<T> : ReportBase<T>
    {
    }
}
