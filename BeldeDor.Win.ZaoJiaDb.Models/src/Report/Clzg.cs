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
    /// Adds no members, so all behaviour comes from ReportBase&lt;T&gt;.
    /// </summary>
    public class Clzg<T> : ReportBase<T>
    {
    }
}
