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
    /// Adds no members; all behaviour and row typing come from ReportBase&lt;T&gt;.
    /// </summary>
    public class MainMaterialReport<T> : ReportBase<T>
    {
       

    }
}
