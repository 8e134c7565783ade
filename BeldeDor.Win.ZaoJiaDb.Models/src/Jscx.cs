using System.Reflection;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 计算程序项: a code of a fee formula (Jsgs) and the bill-line property (Info) whose value stands for it when the
    /// formula is worked out.
    /// </summary>
    public class Jscx
    {
        public PropertyInfo Info { get; set; }
        public string Jsgs { get; set; }
        public string Bhj { get; set; }
    }
}
