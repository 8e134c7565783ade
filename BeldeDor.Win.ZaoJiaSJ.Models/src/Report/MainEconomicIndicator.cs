/*
 * Holds one row of an indicator table as four plain properties, each backed by a private field
 * with no checks, so the strings may be null and the decimal value defaults to 0.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 主要技术经济指标表
    /// </summary>
    public class MainEconomicIndicator
    {
        private string _dw;
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _dw; }
            set { _dw = value; }
        }


        private string _mc;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _mc; }
            set { _mc = value; }
        }


        /// <summary>
        /// Decimal rather than string, so the value can be summed or compared directly, unlike
        /// AverageIndicator, which is stored as text.
        /// </summary>
        private decimal _shuzhi;
        /// <summary>
        /// 数值
        /// </summary>
        public decimal Shuzhi
        {
            get { return _shuzhi; }
            set { _shuzhi = value; }
        }


        private string _pjzb;
        /// <summary>
        /// 平均指标
        /// </summary>
        public string AverageIndicator
        {
            get { return _pjzb; }
            set { _pjzb = value; }
        }


    }
}
