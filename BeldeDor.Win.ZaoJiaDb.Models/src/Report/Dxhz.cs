using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
#if !WPF
using C1.Win.C1FlexGrid;
#endif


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
    /// Declares nothing of its own, so it behaves exactly like ReportBase&lt;T&gt;.
    /// </summary>
    public class Dxhz<T> : ReportBase<T>
    {
    }
}
