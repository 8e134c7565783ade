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
    /// Plain holder with no change notification, so setting Jjff or Mc raises no property event.
    /// </summary>
    public class CsJsjc
    {
        /// <summary>
        /// 键入方法
        /// </summary>
        public string Jjff { get; set; }

        /// <summary>
        /// 计算基础名称
        /// </summary>
        public string Mc { get; set; }
    }

    public class CsFl : ModelBase
    {
        private decimal _FL;
        /// <summary>
        /// 备注
        /// </summary>
        public string Bz { get; set; }

        /// <summary>
        /// 参考费率
        /// </summary>
        public string CkFl { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        public string Dq { get; set; }

        /// <summary>
        /// 费率
        /// </summary>
        public decimal Fl
        {
            get { return _FL; }
            set
            {
                // Raises the change only when the rate differs. Decimal equality ignores scale, so
                // assigning 0.10m over a stored 0.1m counts as equal and the stored value stays
                // 0.1m.
                if (_FL != value)
                {
                    _FL = value;
                    OnPropertyChanged("Fl");
                }
            }
        }

        /// <summary>
        /// 工程类型
        /// </summary>
        public string Gclx { get; set; }

        /// <summary>
        /// 是否多费率
        /// </summary>
        public bool IsDuoFl { get; set; }

        /// <summary>
        /// 计算基础
        /// </summary>
        public string Jsjc { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Mc { get; set; }

        public CsFl()
        {

        }
        public string ZylbStr { get; set; }
        public string ZhXm { get; set; }
    }

    /// <summary>
    /// 地区定义
    /// </summary>
    public class CsDq : ModelBase
    {
        /// <summary>
        /// 地区
        /// </summary>
        public string Dq { get; set; }
    }

    /// <summary>
    /// Plain holder that does not derive from ModelBase, so its values raise no change
    /// notification.
    /// </summary>
    public partial class DicRcjLbMx
    {
        /// <summary>
        /// 人材机类别
        /// </summary>
        public int RcjLb { get; set; }

        /// <summary>
        /// 人材机类别明细
        /// </summary>
        public int RcjLbMx { get; set; }

        /// <summary>
        /// 人材机类别明细名称
        /// </summary>
        public string RcjLbMxMc { get; set; }
    }


}
