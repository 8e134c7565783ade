namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Plain pair linking a calculation base abbreviation to its method; no change notification.
    /// </summary>
    public class CalcBasisItem
    {
        /// <summary>
        /// 计算基数(计费基数)
        /// </summary>
        public string CalcMethod { get; set; }
        /// <summary>
        /// 计算基础简称
        /// </summary>
        public string Title { get; set; }
    }
}
