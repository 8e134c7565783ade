 using System.Collections.Generic;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.CostEstimating.Models.DbDatas
{
    public class DekInfo
    {
        public List<UnitPriceItem> list_De_Dwgj { get; set; }
        public List<RcjDetail> list_De_RcjMx { get; set; }
        public List<ZaoJia_De_Detree> list_De_Detree { get; set; }

        public DBHelper dbhelper_DEK { get; set; }

        /// <summary>
        /// The three lists start empty rather than null; dbhelper_DEK is not set here and stays
        /// null until a caller assigns it.
        /// </summary>
        public DekInfo()
        {
            list_De_Dwgj = new List<UnitPriceItem>();
            list_De_RcjMx = new List<RcjDetail>();
            list_De_Detree = new List<ZaoJia_De_Detree>();
        }
    }
}
