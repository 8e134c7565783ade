using System;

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
    /// 清单 工作内容
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_QdGznr
    {
        /// <summary>
        /// WorkContent starts empty rather than null. The flags start false, and ParentSeq and Ysid
        /// start at 0.
        /// </summary>
        public ZaoJia_GC_QdGznr() { Gznr = ""; }
        /// <summary>
        /// 序号
        /// </summary>
        public double ParentSeq { get; set; }

        /// <summary>
        /// 清单ysid
        /// </summary>
        public int Ysid { get; set; }
        
        /// <summary>
        /// 是否生成到 工作内容
        /// </summary>
        public bool IsHuan { get; set; }

        /// <summary>
        /// 显示？
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// 工作内容
        /// </summary>
        public string Gznr { get; set; }
    }
}
