namespace BeldeDor.Win.ZaoJia.Models
{
    /// <summary>
    /// 工程信息
    /// </summary>
    public class XtSet_Gcxx
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Bh { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc { get; set; }
        /// <summary>
        /// 数值
        /// </summary>
        public string ShuZhi { get; set; }

        /// <summary>
        /// All four fields are plain text with no checks or change notification. Value stays a
        /// string even when it holds a number.
        /// </summary>
        public string Description { get; set; }
    }
}
