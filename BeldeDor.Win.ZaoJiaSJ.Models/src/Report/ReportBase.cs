/*
 * Gives report types three lists: rows of type T in Data, project header rows in GcInfo and total
 * rows in Hj, each created empty per instance.
 */
using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 报表数据基类
    /// </summary>
    public class ReportBase<T>
    {
        /// <summary>
        /// The list starts empty, but any assigned list, null included, replaces it.
        /// </summary>
        private List<T> _data = new List<T>();
        /// <summary>
        /// 数据信息
        /// </summary>
        public List<T> Data
        {
            get { return _data; }
            set { _data = value; }
        }

        private List<RptGcInfo> _gcInfo = new List<RptGcInfo>();
        /// <summary>
        /// 工程信息
        /// </summary>
        public List<RptGcInfo> GcInfo
        {
            get { return _gcInfo; }
            set { _gcInfo = value; }
        }

        private List<RptHj> _hj = new List<RptHj>();
        /// <summary>
        /// 汇总合计
        /// </summary>
        public List<RptHj> Hj
        {
            get { return _hj; }
            set { _hj = value; }
        }
    }
}
