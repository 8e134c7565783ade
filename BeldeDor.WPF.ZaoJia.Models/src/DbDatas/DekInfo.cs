/*
 * Bundles three entity lists with a DBHelper. The constructor creates each list empty, so callers
 * can add to them at once.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using BeldeDor.Common.Entity;
using BeldeDor.Common.Utilitys;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    public class DekInfo
    {
        public List<ZaoJia_De_Dwgj> m_list_De_Dwgj { get; set; }
        public List<ZaoJia_De_RcjMx> m_list_De_RcjMx { get; set; }
        public List<ZaoJia_De_Detree> m_list_De_Detree { get; set; }
        /// <summary>
        /// The constructor never sets this, so it stays null until a caller assigns it.
        /// </summary>
        public DBHelper m_dbhelper_DEK { get; set; }

        public DekInfo()
        {
            m_list_De_Dwgj = new List<ZaoJia_De_Dwgj>();
            m_list_De_RcjMx = new List<ZaoJia_De_RcjMx>();
            m_list_De_Detree = new List<ZaoJia_De_Detree>();
        }
    }
}
