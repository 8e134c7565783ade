/*
 * Holds copied rows for copy and cut in static lists, along with two index strings and a cut flag.
 * They are shared by every caller in the process. Nothing here fills or clears them.
 */
using System;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 复制数据暂存
    /// </summary>
    [Serializable]
    public class CopyDataYss
    {
        public static List<ZaoJia_GC_Zhys> ListZhysCopy = null;
        public static List<ZaoJia_GC_Qdtz> ListQdtzCopy = null;
        public static List<ZaoJia_GC_Dezc> ListDezcCopy = null;
        public static List<ZaoJia_GC_QdGznr> ListQdGznrCopy = null;
        public static string strGcIndex = string.Empty;
        public static string strPathIndex = string.Empty;
        /// <summary>
        /// 判断剪切
        /// </summary>
        public static bool bolCut = false;
        public static List<ZaoJia_GC_Gcljss> LstCopyGclJss = null;

        /// <summary>
        /// Replaces the null field initializers with empty lists before first use, so readers can
        /// enumerate without null checks until some caller assigns null.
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
