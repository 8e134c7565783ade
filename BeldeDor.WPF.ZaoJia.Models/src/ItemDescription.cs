namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 清单工程量计算说明
    /// </summary>
    public class ItemDescription
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 清单规范
        /// </summary>
        public string ItemSpec { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }
    }
}
