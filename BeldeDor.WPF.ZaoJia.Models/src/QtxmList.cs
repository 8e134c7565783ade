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
    public class QtxmList
    {
        /// <summary>
        /// ColumnWidth defaults to zero and Visible to false until they are assigned.
        /// </summary>
        public int Cch { get; set; }

        public string Name { get; set; }

        public bool Visible { get; set; }
    }
}
