using System;
using System.Collections.Generic;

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
    [Serializable()]
    public class CopyDataYss
    {
        /// <summary>
        /// These are static fields, so there is one copy buffer shared across the whole process
        /// rather than one per instance.
        /// </summary>
        public static List<ZaoJia_GC_Zhys> ListZhysCopy;
        public static List<ZaoJia_GC_Qdtz> ListQdtzCopy;
        public static List<ZaoJia_GC_Dezc> ListDezcCopy;
        public static List<ZaoJia_GC_QdGznr> ListQdGznrCopy;
        public static List<ZaoJia_GC_Gcljss> LstCopyGclJss;
        public static string strGcIndex;
        public static string strPathIndex;
        public static bool bolCut;

        /// <summary>
        /// Runs once before first use. The lists exist and the two strings are non-null before any
        /// caller reads them, and bolCut starts false.
        /// </summary>
        static CopyDataYss()
        {
            ListDezcCopy = new List<ZaoJia_GC_Dezc>();

            ListZhysCopy = new List<ZaoJia_GC_Zhys>();

            ListQdtzCopy = new List<ZaoJia_GC_Qdtz>();

            ListQdGznrCopy = new List<ZaoJia_GC_QdGznr>();

            LstCopyGclJss = new List<ZaoJia_GC_Gcljss>();

            strGcIndex = string.Empty;

            strPathIndex = string.Empty;

            bolCut = false;
        }
    }
}
