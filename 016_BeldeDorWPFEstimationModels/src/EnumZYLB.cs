namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 专业类别
    /// </summary>
    public enum EnumZYLB
    {
        /// <summary>
        /// 公路工程
        /// </summary>
        公路 = 1
    }
}
