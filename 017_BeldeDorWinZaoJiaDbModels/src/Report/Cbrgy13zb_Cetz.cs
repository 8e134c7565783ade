using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data.SQLite;

namespace BeldeDor.Win.ZaoJiaDb.Models.Report
{
    /// <summary>
    /// An empty subclass that inherits everything from ReportBase&lt;T&gt; unchanged.
    /// </summary>
    public class Cbrgy13zb_Cetz<T> : ReportBase<T>
    {
    }
}
