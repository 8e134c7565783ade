namespace BeldeDor.WPF.Estimation.Models
{
    public class MubanList
    {
        #region Properties

        /// <summary>
        /// 地德卡规则编号
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// 地区标识
        /// </summary>
        public string DiquMark { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string File { get; set; }

        /// <summary>
        /// PricingMethod, ZyMark and PricingBasis are free text with no default, so each is null
        /// until assigned.
        /// </summary>
        public string PricingMethod { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string DisplayName { get; set; }

        public string ZyMark { get; set; }

        public string PricingBasis { get; set; }

        #endregion Properties
    }
}
