using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Plain serializable data. No property raises change notification or is validated.
    /// </summary>
    [Serializable]
    public class TemplateFeeItem
    {
        /// <summary>
        /// 工程量
        /// </summary>
        public decimal ProjectQuantity { get; set; }

        public int Kind { get; set; }
        /// <summary>
        /// 系数
        /// </summary>
        public decimal Coefficient { get; set; }

        /// <summary>
        /// 材料总预算ID
        /// </summary>
        public int Ysid { get; set; }

        /// <summary>
        /// 工料总预算ID
        /// </summary>
        public int Ysid_gl { get; set; }
    }
}
