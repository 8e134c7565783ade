using System.Windows.Forms;
#if !WPF
using C1.Win.C1FlexGrid;
#endif
using System.Data.SQLite;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// An empty subclass that inherits everything from ReportBase&lt;T&gt; unchanged.
    /// </summary>
    public class Cbrgy13zb_Cetz<T> : ReportBase<T>
    {
    }
}
