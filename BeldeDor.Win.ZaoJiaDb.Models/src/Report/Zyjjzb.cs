#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    public class Zyjjzb
    {
        private string _dw;
        private string _mc;
        private decimal _shuzhi;
        /// <summary>
        /// PjZb is text while Shuzhi is a decimal, so comparing the two needs a parse that can fail
        /// on non-numeric content.
        /// </summary>
        private string _pjzb;
        /// <summary>
        /// 单位
        /// </summary>
        public string Dw
        {
            get { return _dw; }
            set { _dw = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc
        {
            get { return _mc; }
            set { _mc = value; }
        }

        /// <summary>
        /// 数值
        /// </summary>
        public decimal Shuzhi
        {
            get { return _shuzhi; }
            set { _shuzhi = value; }
        }

        /// <summary>
        /// 平均指标
        /// </summary>
        public string PjZb
        {
            get { return _pjzb; }
            set { _pjzb = value; }
        }
    }
}
