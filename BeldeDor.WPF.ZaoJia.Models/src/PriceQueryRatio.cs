/*
 * Two serializable data classes with no logic: a code and display row with a show flag, and a rate
 * entry that ties a fee name, cost code, category and rate to a project type. The list properties
 * have no initializer and no constructor fills them, so each stays null until a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Marks the type for runtime serialization, which includes the backing fields of its
    /// auto-properties.
    /// </summary>
    [Serializable]
    public class PriceQueryRatio
    {
        #region Properties

        public string Code { get; set; }

        public string Remark { get; set; }

        public bool IsShow { get; set; }

        public string DisplayName { get; set; }

        #endregion Properties
    }

    [Serializable]
    public class PriceQueryRate
    {
        #region Properties

        /// <summary>
        /// 参考费率
        /// </summary>
        public string ReferenceFee { get; set; }

        /// <summary>
        /// A decimal rate kept beside the text ReferenceFee; nothing here keeps the two in step.
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public List<string> FlList { get; set; }

        /// <summary>
        /// 工程类型
        /// </summary>
        public string ProjectType { get; set; }

        public bool IsMultiRate { get; set; }

        /// <summary>
        /// 安全文明施工，企业管理费，安全生产风险抵押金，质量保证金，利润
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 费用名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 费用编号
        /// </summary>
        public string CostCode { get; set; }

        /// <summary>
        /// 取费id
        /// </summary>
        public int Qfid { get; set; }

        /// <summary>
        /// 取费说明
        /// </summary>
        public string FeeDescription { get; set; }

        /// <summary>
        /// 多费率.费用_费用 -> 费率
        /// </summary>
        public List<string> FeeFormulas { get; set; }

        /// <summary>
        /// Held as text, so any ordering by it compares strings, where "10" sorts before "9".
        /// </summary>
        public string Index { get; set; }

        public string JsMark { get; set; }

        public string OperationStatus { get; set; }

        /// <summary>
        /// 备注字段,用于特殊化判断
        /// </summary>
        public string RateRemark { get; set; }

        #endregion Properties
    }
}
