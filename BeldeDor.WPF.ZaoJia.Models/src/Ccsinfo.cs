namespace BeldeDor.WPF.ZaoJia.Models
{
    public class Ccsinfo
    {

        /// <summary>
        /// Plain property bag; none of these setters raise change notification.
        /// </summary>
        public string jxbh { get; set; }
        /// <summary>
        /// 定额税
        /// </summary>
        public string QuotaTax { get; set; }
        /// <summary>
        /// 定额路桥税
        /// </summary>
        public string QuotaRoadTax { get; set; }
        /// <summary>
        /// 取费标准
        /// </summary>
        public string Markup { get; set; }
    }
}
