using System;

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
    ///单位汇总对象 
    ///</summary>
    [Serializable]
    public partial class ZaoJia_GC_Dwhz : ModelBase, IKey
    {
#if ZAOJIADB
        /// <summary>Remark of the comparison views on this row (e.g. "不存在" when the other side lacks it).</summary>
        public string BzTemp { get; set; }
#endif
        /// <summary>
        /// Xh is assigned twice, and the second assignment has no effect because the value is
        /// unchanged. Xmlb is not initialised here and starts as null.
        /// </summary>
        public ZaoJia_GC_Dwhz()
        {
            Xh = "";
            Sjxh = "";
            Xh = "";
            FyBh = "";
            FyMc = "";
            Jsyj = "";
            Jsgs = "";
            Jsgs_Tb = "";
            PcSm = "";
        }

        [NonSerialized]
        ulong _Key;

        private string _Sjxh;
        public string Sjxh
        {
            get
            {
                return _Sjxh;
            }
            set
            {
                if (_Sjxh != value)
                {
                    _Sjxh = value;
                    OnPropertyChanged("Sjxh");
                }
            }
        }

        private string _Xh;
        public string Xh
        {
            get
            {
                return _Xh;
            }
            set
            {
                // Values longer than 10 characters are silently ignored, so the old Xh is kept.
                // Assigning null clears the value.
                if (_Xh != value && (value == null || value.Length <= 10))
                {
                    _Xh = value;
                    OnPropertyChanged("Xh");
                }
            }
        }

        private string _FyBh;
        /// <summary>
        /// 费用编号
        ///</summary>
        public string FyBh
        {
            get
            {
                return _FyBh;
            }
            set
            {
                if (_FyBh != value)
                {
                    _FyBh = value;
                    OnPropertyChanged("FyBh");
                }
            }
        }

        private string _FyMc;
        /// <summary>
        /// 费用名称
        ///</summary>
        public string FyMc
        {
            get
            {
                return _FyMc;
            }
            set
            {
                // Names over 255 characters are ignored and the old value is kept. The change
                // event is raised even when nothing was stored.
                if (_FyMc != value && (value == null || value.Length <= 255))
                {
                    _FyMc = value;
                }
                OnPropertyChanged("FyMc");
            }
        }

        private string _Jsyj;
        /// <summary>
        /// 基数依据
        ///</summary>
        public string Jsyj
        {
            get
            {
                return _Jsyj;
            }
            set
            {
                if (_Jsyj != value)
                {
                    _Jsyj = value;
                    OnPropertyChanged("Jsyj");
                }
            }
        }

        private string _Jsgs;
        /// <summary>
        /// 计算公式
        ///</summary>
        public string Jsgs
        {
            get
            {
                return _Jsgs;
            }
            set
            {
                if (_Jsgs != value)
                {
                    _Jsgs = value;
                    OnPropertyChanged("Jsgs");
                }
            }
        }

        private decimal _Jsjs;
        /// <summary>
        /// 计算基数
        ///</summary>
        public decimal Jsjs
        {
            get
            {
                return _Jsjs;
            }
            set
            {

                if (_Jsjs != value)
                {
                    _Jsjs = value;
                    OnPropertyChanged("Jsjs");
                }
            }
        }

        private decimal _Fl;
        /// <summary>
        /// 费率
        ///</summary>
        public decimal Fl
        {
            get
            {
                return _Fl;
            }
            set
            {
                if (_Fl != value)
                {
                    // The rate is stored to 4 decimal places, so 0.12345 becomes 0.1235.
                    _Fl = Math.Round(value, 4, MidpointRounding.AwayFromZero);
                    OnPropertyChanged("Fl");
                }
            }
        }

        private decimal _Je;
        /// <summary>
        /// 金额
        ///</summary>
        public decimal Je
        {
            get
            {
                return _Je;
            }
            set
            {
                if (_Je != value)
                {
                    _Je = value;
                    OnPropertyChanged("Je");
                }
            }
        }

        private string _Xmlb;
        /// <summary>
        /// 项目类别
        ///</summary>
        public string Xmlb
        {
            get
            {
                return _Xmlb;
            }
            set
            {
                if (_Xmlb != value)
                {
                    _Xmlb = value;
                    OnPropertyChanged("Xmlb");
                }
            }
        }

        /// <summary>
        /// Equality covers Xh, FyBh, FyMc, Jsyj, Jsgs, Jsjs, Fl, Xmlb and PcSm only. Je, the _Tb
        /// fields, Key and IsDel are ignored, so rows with different amounts can still compare
        /// equal. This is an overload, not an override of object.Equals.
        /// </summary>
        public bool Equals(ZaoJia_GC_Dwhz obj)
        {
            if (obj == null)
            {
                return false;
            }
                if (Xh == obj.Xh &&
                    FyBh == obj.FyBh &&
                    FyMc == obj.FyMc &&
                    Jsyj == obj.Jsyj &&
                    Jsgs == obj.Jsgs &&
                    Jsjs == obj.Jsjs &&
                    Fl == obj.Fl &&
                    Xmlb == obj.Xmlb &&
                    PcSm == obj.PcSm
                    )
                {
                    return true;
                }
                else
                    return false;
        }
        /// <summary>
        /// The key is stored separately and is not derived from any field. It is NonSerialized, so
        /// it resets to 0 after serialization through the formatter.
        /// </summary>
        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public decimal Fl_Tb { get; set; }

        public decimal Je_Tb { get; set; }

        public decimal JePc { get; set; }

        public decimal JePcl { get; set; }

        public string Jsgs_Tb { get; set; }

        public string PcSm { get; set; }

        public int Qfid { get; set; }

        public bool IsUnJg { get; set; }

        public int Jsxh { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDel { get; set; }

        public string Dwhzid { get; set; }
        public string Dwmc { get; set; }
        public string Zmlb { get; set; }
        public bool IsNoDispaly { get; set; }
        /// <summary>The same as FyMc, under the name the bid-file check uses.</summary>
        public string Jcdw { get { return FyMc; } set { FyMc = value; } }
    }
}
