using BeldeDor.WPF.ZaoJia.Models;
using System;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表打印数据源类
    /// </summary>
    public class ReportSys
    {
        /// <summary>
        /// 打印模式
        /// </summary>
        public int ReportCode { get; set; }

        /// <summary>
        /// 报表文件
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 类名
        /// </summary>
        public string ClsName { get; set; }

        /// <summary>
        /// 类型,0=表格，1=单个字段
        /// </summary>
        public int Type { get; set; }

    }
}
