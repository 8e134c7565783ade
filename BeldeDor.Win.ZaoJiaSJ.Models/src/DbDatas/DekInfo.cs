 using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.DbDatas
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.DbDatas
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.DbDatas
#else
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
#endif
{
    public class DekInfo
    {
        public List<ZaoJia_De_Dwgj> list_De_Dwgj { get; set; }
        public List<ZaoJia_De_RcjMx> list_De_RcjMx { get; set; }
        public List<ZaoJia_De_Detree> list_De_Detree { get; set; }

        public DBHelper dbhelper_DEK { get; set; }

        /// <summary>
        /// The three lists start empty rather than null; dbhelper_DEK is not set here and stays
        /// null until a caller assigns it.
        /// </summary>
        public DekInfo()
        {
            list_De_Dwgj = new List<ZaoJia_De_Dwgj>();
            list_De_RcjMx = new List<ZaoJia_De_RcjMx>();
            list_De_Detree = new List<ZaoJia_De_Detree>();
        }
    }
}
