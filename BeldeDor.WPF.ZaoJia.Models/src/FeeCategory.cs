namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 规费费率
    /// </summary>
    public class FeeCategory : ModelBase
    {

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 参考费率
        /// </summary>
        public string ReferenceFee { get; set; }

        /// <summary>
        /// 费率
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// 工程类型
        /// </summary>
        public string ProjectType { get; set; }

        /// <summary>
        /// 是否多费率
        /// </summary>
        public bool IsMultiRate { get; set; }

        /// <summary>
        /// These are plain auto-properties that never call OnPropertyChanged from ModelBase, so a
        /// binding is not told when Markup or any field here changes.
        /// </summary>
        public string Markup { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string DisplayName { get; set; }

    }
}
