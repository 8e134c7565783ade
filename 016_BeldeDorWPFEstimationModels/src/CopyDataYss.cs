using System;
using System.Collections.Generic;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 复制数据暂存
    /// </summary>
    [Serializable]
    public class CopyDataYss
    {
        /// <summary>
        /// Process-wide clipboard shared by every open project; contents persist until overwritten.
        /// </summary>
        public static List<CostItem2> ListZhysCopy = null;
        public static List<ZaoJia_GC_Qdtz> CopiedFeeItems = null;
        public static List<ResourceItem> ListDezcCopy = null;
        public static List<ZaoJia_GC_QdGznr> CopiedWorkContents = null;
        public static string strGcIndex = string.Empty;
        public static string strPathIndex = string.Empty;
        /// <summary>
        /// 判断剪切
        /// </summary>
        public static bool IsCut = false;
        public static List<ProjectCalcDetail> LstCopyGclJss = null;

        /// <summary>
        /// Runs once per process, so the lists start empty rather than null; code that sets them
        /// back to null must handle that itself.
        /// </summary>
        static CopyDataYss()
        {
            ListDezcCopy = new List<ResourceItem>();
            ListZhysCopy = new List<CostItem2>();
            CopiedFeeItems = new List<ZaoJia_GC_Qdtz>();
            CopiedWorkContents = new List<ZaoJia_GC_QdGznr>();
            LstCopyGclJss = new List<ProjectCalcDetail>();
            strGcIndex = string.Empty;
            strPathIndex = string.Empty;
            IsCut = false;
        }
    }
}
