namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Labour fee by category for a named region setting.
    /// </summary>
    public partial class LaborPriceAdjustmentInfo
    {
        //名称
        public string Name { get; set; }
        //适用地区
        public string ApplicableRegion { get; set; }
        //类别
        public string Category { get; set; }
        //人工费
        public decimal LaborFee { get; set; }
    }
}
