using System.Collections.Generic;

#if ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// 打印数据包
    /// </summary>
    public class PrintData
    {
        /// <summary>
        /// All three lists start empty, but each setter stores whatever it is given, null included.
        /// </summary>
        private List<RptGcInfo> listinfo = new List<RptGcInfo>();
        /// <summary>
        /// 工程信息
        /// </summary>
        public List<RptGcInfo> GcInfo
        {
            get { return listinfo; }
            set { this.listinfo = value; }
        }

        /// <summary>
        /// Typed as object, so rows of different types can share one list; a reader must cast each
        /// item back to its row type.
        /// </summary>
        private List<object> listdata = new List<object>();
        /// <summary>
        /// 款项信息
        /// </summary>
        public List<object> Data
        {
            get { return listdata; }
            set { this.listdata = value; }
        }

        private List<RptHj> listhj = new List<RptHj>();
        /// <summary>
        /// 汇总合计
        /// </summary>
        public List<RptHj> Hj
        {
            get { return listhj; }
            set { this.listhj = value; }
        }
    }
}
