#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 子目备注费
    /// </summary>
    public class ZaoJia_De_Bzf
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Bh { get; set; }
        /// <summary>
        /// 备注编号
        /// </summary>
        public string Bzbh { get; set; }

        /// <summary>
        /// This is a plain data row with no validation, so Flag accepts any int, not only 1 or 2.
        /// </summary>
        public string DekID { get; set; }

        /// <summary>
        /// Like every other string here, this can be null until it is set.
        /// </summary>
        public string Dw { get; set; }

        /// <summary>
        /// 1费用2说明
        /// </summary>
        public int Flag { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        public string Lb { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Sl { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public string XBh { get; set; }
    }
}
