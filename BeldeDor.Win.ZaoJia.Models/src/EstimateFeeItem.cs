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
    /// Only CalcBase and the four coefficient properties raise change notifications. The other
    /// properties are plain auto-properties, so bound views do not refresh when they are set.
    /// </summary>
    public class EstimateFeeItem : ModelBase
    {
        string _CalcBase;
        /// <summary>
        /// 技术计算
        /// </summary>
        public string CalcBase
        {
            get { return _CalcBase; }
            set {
                // String equality is by value and null equals null, so assigning an equal value
                // raises no notification.
                if (_CalcBase != value)
                {
                    // The field is assigned before notifying, so handlers that read the property
                    // see the new value.
                    _CalcBase = value;
                    // The name string must match the property name exactly, or bindings on this
                    // property will not update.
                    OnPropertyChanged("CalcBase");
                }

            }
        }

        /// <summary>
        /// Unlike Coefficient, which is a decimal, these coefficients are held as text, so any
        /// number parsing happens outside this class.
        /// </summary>
        string _CalcCoefficient;
        /// <summary>
        /// 技术系数 取费0     (如果是适用费用类别的子系数，按以下操作)人材机-》技术系数；人工-》人工系数；材料-》材料系数；机械-》机械系数
        /// </summary>
        public string CalcCoefficient
        {
            get { return _CalcCoefficient; }
            set
            {
                if (_CalcCoefficient != value)
                {
                    _CalcCoefficient = value;
                    OnPropertyChanged("CalcCoefficient");
                }
            }
        }
        string _LaborCoefficient;
        /// <summary>
        /// 人工系数
        /// </summary>
        public string LaborCoefficient
        {
            get { return _LaborCoefficient; }
            set
            {
                if (_LaborCoefficient != value)
                {
                    _LaborCoefficient = value;
                    OnPropertyChanged("LaborCoefficient");
                }
            }
        }
        string _MaterialCoefficient;
        /// <summary>
        /// 材料系数
        /// </summary>
        public string MaterialCoefficient
        {
            get { return _MaterialCoefficient; }
            set
            {
                if (_MaterialCoefficient != value)
                {
                    _MaterialCoefficient = value;
                    OnPropertyChanged("MaterialCoefficient");
                }
            }
        }
        string _MachineCoefficient;
        /// <summary>
        /// 机械系数
        /// </summary>
        public string MachineCoefficient
        {
            get { return _MachineCoefficient; }
            set
            {
                if (_MachineCoefficient != value)
                {
                    _MachineCoefficient = value;
                    OnPropertyChanged("MachineCoefficient");
                }
            }
        }
        /// <summary>
        /// 定额ID
        /// </summary>
        public string QuotaId { get; set; }
        /// <summary>
        /// 费用ID
        /// </summary>
        public int FeeId { get; set; }
        /// <summary>
        /// 费用名称 
        /// </summary>
        public string FeeName { get; set; }
        /// <summary>
        /// 计算规则编号
        /// </summary>
        public string SplitFactor { get; set; }
        /// <summary>
        /// 有效范围1
        /// </summary>
        public int RangeStart { get; set; }
        /// <summary>
        /// 有效范围2
        /// </summary>
        public int RangeEnd { get; set; }
        /// <summary>
        /// 类别代号费用类别（单位工程）
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 计算类型（计算基础的类型）费用类别;
        /// </summary>
        public int CalcType { get; set; }
        /// <summary>
        /// 清单编号
        /// </summary>
        public string ItemCode { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public string ShuoMing { get; set; }
        /// <summary>
        /// 系数
        /// </summary>
        public decimal Coefficient { get; set; }
        /// <summary>
        /// 章节
        /// </summary>
        public string ZhangJie { get; set; }
        /// <summary>
        /// 章节号
        /// </summary>
        public string SectionNo { get; set; }

    }
}
