using System;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Extensions;
#else
using BeldeDor.Win.ZaoJia.Common.Extensions;
#endif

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
    /// Labour, material and machine summary row. Most setters raise a change only when the value
    /// differs; the exceptions are noted where they occur.
    /// </summary>
    [Serializable()]
    public partial class ZaoJia_GC_RcjHz : ModelBase
    {
#if ZAOJIADB
        /// <summary>Remark of the comparison views on this row (e.g. "不存在" when the other side lacks it).</summary>
        public string BzTemp { get; set; }
#endif
        #region Fields (37) 
        private string _PcSm;
        private decimal _JzDj;
        private decimal _Cgj;
        private decimal _Qrj;
        private decimal _Fxxs;
        private decimal _Qz_B;
        private decimal _JgSl;
        private decimal _JgXxj;

        private string _Bh;

        private string _Mc;

        private string _Gg;

        private string _Dw;

        private decimal _Sl;

        private decimal _Dej;

        private decimal _DeHj;

        private decimal _Xxj;

        private decimal _XHj;

        private decimal _Dwjc;

        private decimal _Jchj;

        private string _Gys;

        private string _Cd;

        private string _Pinpai;

        private string _Zldj;

        private string _Bz;

        private string _DeliveryMode;

        private string _DeliveryPlace;

        private bool _IsZg;

        private bool _IsJg;

        private bool _IsJp;

        private bool _IsZycl;

        private bool isCetz;

        private bool isZstz;

        private string clID;
        private bool _IsLock;
        private bool _IsLockHL;

        private int _PbLb;
        private bool _IsBS;
        private string _YG;
        private int _EditFlag;
        private string _Color;

        private int _sjxh;
        private decimal _Hsdj;
        private decimal _Sjfl;
        private decimal _Csdj;
        private bool _IsJs;
        /// <summary>
        /// This field is not serialized, so Zjbl reads 0 after deserialization until it is assigned
        /// again.
        /// </summary>
        [NonSerialized]
        private decimal _Zjbl;


        private decimal _Cbffl;
        #endregion Fields 

        #region Properties (37) 

        public int Sjxh
        {
            get { return _sjxh; }
            set
            {
                if (_sjxh != value)
                {
                    _sjxh = value;
                    OnPropertyChanged("Sjxh");
                }
            }
        }
        public string Bh
        {
            get { return _Bh; }
            set
            {
                if (_Bh != value)
                {
                    _Bh = value;
                    OnPropertyChanged("Bh");
                }
            }
        }

        public string Bz
        {
            get { return _Bz; }
            set
            {
                // Unlike Cd and Gys, this field has no length limit. Bh, Dw, Pinpai, Zldj, PcSm
                // and the delivery fields are also unbounded.
                if (_Bz != value)
                {
                    _Bz = value;
                    OnPropertyChanged("Bz");
                }
            }
        }

        public string Cd
        {
            get { return _Cd; }
            set
            {
                // Over 255 characters the value is cut to its first 255 characters.
                // Null is stored as given.
                if (_Cd != value)
                {
                    _Cd = value == null ? null : value.Left(255);
                    OnPropertyChanged("Cd");
                }
            }
        }

        public decimal Cgj
        {
            get { return _Cgj; }
            set
            {
                if (_Cgj != value)
                {
                    _Cgj = value;
                    OnPropertyChanged("Cgj");
                }
            }
        }

        public string ClID
        {
            get { return clID; }
            set
            {
                if (value == clID)
                {
                    return;
                }
                clID = value;
                OnPropertyChanged("ClID");
            }
        }

        public decimal DeHj
        {
            get { return _DeHj; }
            set
            {
                if (_DeHj != value)
                {
                    _DeHj = value;
                    OnPropertyChanged("DeHj");
                }
            }
        }

        public decimal Dej
        {
            get { return _Dej; }
            set
            {
                if (_Dej != value)
                {
                    _Dej = value;
                    OnPropertyChanged("Dej");
                }
            }
        }

        public string DeliveryMode
        {
            get { return _DeliveryMode; }
            set
            {
                if (_DeliveryMode != value)
                {
                    _DeliveryMode = value;
                    OnPropertyChanged("DeliveryMode");
                }
            }
        }

        public string DeliveryPlace
        {
            get { return _DeliveryPlace; }
            set
            {
                if (_DeliveryPlace != value)
                {
                    _DeliveryPlace = value;
                    OnPropertyChanged("DeliveryPlace");
                }
            }
        }

        public string Dw
        {
            get { return _Dw; }
            set
            {
                if (_Dw != value)
                {
                    _Dw = value;
                    OnPropertyChanged("Dw");
                }
            }
        }

        public decimal Dwjc
        {
            get { return _Dwjc; }
            set
            {
                if (_Dwjc != value)
                {
                    _Dwjc = value;
                    OnPropertyChanged("Dwjc");
                }
            }
        }

        public decimal Fxxs
        {
            get { return _Fxxs; }
            set
            {
                if (_Fxxs != value)
                {
                    _Fxxs = value;
                    OnPropertyChanged("Fxxs");
                }
            }
        }

        public string Gg
        {
            get { return _Gg; }
            set
            {
                if (_Gg != value)
                {
                    // The stored text is value.Left(255), not value itself, so the guard above
                    // compares new input against that stored form. When they differ, each repeat
                    // of the same input stores the text and raises again.
                    _Gg = value.Left(255);
                    OnPropertyChanged("Gg");
                }
            }
        }

        public string Gys
        {
            get { return _Gys; }
            set
            {
                // Gys has the same 255 limit and null rule as Cd: longer input is cut to 255
                // characters.
                if (_Gys != value)
                {
                    _Gys = value == null ? null : value.Left(255);
                    OnPropertyChanged("Gys");
                }
            }
        }

        /// <summary>
        /// There is no equality guard, so IsBS is raised on every assignment, even when the value
        /// is unchanged. IsJg, IsJp, IsLock, IsLockHL, IsZg and IsZycl below behave the same way.
        /// </summary>
        public bool IsBS
        {
            get { return _IsBS; }

            set
            {
                _IsBS = value;
                OnPropertyChanged("IsBS");
            }
        }

        public bool IsCetz
        {
            get { return isCetz; }
            set
            {
                if (isCetz != value)
                {
                    isCetz = value;
                    OnPropertyChanged("IsCetz");
                }
            }
        }

        /// <summary>
        /// Auto-properties such as IsChaiFen, IsPb, JsDj, PerLB, RcjLb, RcjLbMx, ScBj, Scxs, Sl_Cs,
        /// Sl_Qd, TbDj and TbSl raise no change notification, so a bound view does not update when
        /// code sets them.
        /// </summary>
        public bool IsChaiFen { get; set; }

        public bool IsJg
        {
            get { return _IsJg; }

            set
            {
                _IsJg = value;
                OnPropertyChanged("IsJg");
            }
        }

        public bool IsJp
        {
            get { return _IsJp; }

            set
            {
                _IsJp = value;
                OnPropertyChanged("IsJp");
            }
        }

        public bool IsLock
        {
            get { return _IsLock; }

            set
            {
                _IsLock = value;
                OnPropertyChanged("IsLock");
            }
        }

        public bool IsLockHL
        {
            get { return _IsLockHL; }

            set
            {
                _IsLockHL = value;
                OnPropertyChanged("IsLockHL");
            }
        }

        public bool IsPb { get; set; }

        public bool IsZg
        {
            get { return _IsZg; }

            set
            {
                _IsZg = value;
                OnPropertyChanged("IsZg");
            }
        }

        public bool IsZstz
        {
            get { return isZstz; }
            set
            {
                if (isZstz != value)
                {
                    isZstz = value;
                    OnPropertyChanged("IsZstz");
                }
            }
        }
        public bool IsZycl
        {
            get { return _IsZycl; }
            set
            {
                _IsZycl = value;
                OnPropertyChanged("IsZycl");
            }
        }

        public decimal Jchj
        {
            get { return _Jchj; }
            set
            {
                if (_Jchj != value)
                {
                    _Jchj = value;
                    OnPropertyChanged("Jchj");
                }
            }
        }

        public decimal JgSl
        {
            get { return _JgSl; }
            set
            {
                if (_JgSl != value)
                {
                    _JgSl = value;
                    OnPropertyChanged("JgSl");
                }
            }
        }

        public decimal JgXxj
        {
            get { return _JgXxj; }
            set
            {
                if (_JgXxj != value)
                {
                    _JgXxj = value;
                    OnPropertyChanged("JgXxj");
                }
            }
        }

        public decimal JsDj { get; set; }

        public decimal JzDj
        {
            get { return _JzDj; }
            set
            {
                if (_JzDj != value)
                {
                    _JzDj = value;
                    OnPropertyChanged("JzDj");
                }
            }
        }

        public string Mc
        {
            get { return _Mc; }
            set
            {
                if (_Mc != value)
                {
                    // Mc is stored through Left(255) like Gg, so the change check runs against the
                    // stored form, not the raw input.
                    _Mc = value.Left(255);
                    OnPropertyChanged("Mc");
                }
            }
        }

        public int PbLb
        {
            get { return _PbLb; }
            // This is a plain setter: PbLb changes raise no notification.
            set { _PbLb = value; }
        }

        public string PcSm
        {
            get { return _PcSm; }
            set
            {
                if (_PcSm != value)
                {
                    _PcSm = value;
                    OnPropertyChanged("PcSm");
                }
            }
        }

        public int PerLB { get; set; }

        public string Pinpai
        {
            get { return _Pinpai; }
            set
            {
                if (_Pinpai != value)
                {
                    _Pinpai = value;
                    OnPropertyChanged("Pinpai");
                }
            }
        }

        public decimal Qrj
        {
            get { return _Qrj; }
            set
            {
                if (_Qrj != value)
                {
                    _Qrj = value;
                    OnPropertyChanged("Qrj");
                }
            }
        }

        public int RcjLb { get; set; }

        public int RcjLbMx { get; set; }

        public int ScBj { get; set; }

        public decimal Scxs { get; set; }

        public decimal Sl
        {
            get { return _Sl; }
            set
            {
                if (_Sl != value)
                {
                    _Sl = value;
                    OnPropertyChanged("Sl");
                }
            }
        }

        public decimal Sl_Cs { get; set; }

        public decimal Sl_Qd { get; set; }

        public decimal TbDj { get; set; }

        public decimal TbSl { get; set; }

        public decimal XHj
        {
            get { return _XHj; }
            set
            {
                if (_XHj != value)
                {
                    _XHj = value;
                    OnPropertyChanged("XHj");
                }
            }
        }

        public decimal Xxj
        {
            get { return _Xxj; }
            set
            {
                if (_Xxj != value)
                {
                    // The guard compares the raw value with the stored Round(4) result. If the two
                    // differ, assigning the same raw value again stores it and raises again.
                    _Xxj = value.Round(4);
                    OnPropertyChanged("Xxj");
                }
            }
        }

        public string YG
        {
            get { return _YG; }
            set
            {
                // YG is raised on every assignment, with no equality check.
                _YG = value;
                OnPropertyChanged("YG");
            }
        }

        public string Zldj
        {
            get { return _Zldj; }
            set
            {
                if (_Zldj != value)
                {
                    _Zldj = value;
                    OnPropertyChanged("Zldj");
                }
            }
        }

        public decimal Hsdj
        {
            get { return _Hsdj; }
            set
            {
                if (_Hsdj != value)
                {
                    // Hsdj is stored through Round(4), with the same guard behaviour as Xxj.
                    _Hsdj = value.Round(4);
                    OnPropertyChanged("Hsdj");
                }
            }
        }

        public decimal Sjfl
        {
            get { return _Sjfl; }
            set
            {
                if (_Sjfl != value)
                {
                    // Sjfl is stored through Round(4), so the guard compares raw input against the
                    // stored result.
                    _Sjfl = value.Round(4);
                    OnPropertyChanged("Sjfl");
                }
            }
        }

        public decimal Csdj
        {
            get { return _Csdj; }
            set
            {
                if (_Csdj != value)
                {
                    // Csdj is stored through Round(4) like Sjfl.
                    _Csdj = value.Round(4);
                    OnPropertyChanged("Csdj");
                }
            }
        }

        public decimal Cbffl
        {
            get { return _Cbffl; }
            set
            {
                if (_Cbffl != value)
                {
                    // Cbffl is stored as given, without the Round(4) that Sjfl and Csdj apply.
                    _Cbffl = value;
                    OnPropertyChanged("Cbffl");
                }
            }
        }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Text fields start empty rather than null, while Color and ClID are not set and stay
        /// null. EditFlag is already 0, so its assignment raises nothing.
        /// </summary>
        public ZaoJia_GC_RcjHz()
        {
            Bh = "";
            Mc = "";
            Gg = "";
            Dw = "";
            Gys = "";
            Cd = "";
            Pinpai = "";
            Zldj = "";
            Bz = "";
            DeliveryMode = "";
            DeliveryPlace = "";
            PcSm = "";
            EditFlag = 0;
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (2) 

        public bool Equal(ZaoJia_GC_RcjHz obj)
        {
            // A null argument is never a match.
            if (obj == null)
                return false;
            // The match uses only Bh, Mc, Dw, Gg, Dej, RcjLb and RcjLbMx; Sl, Xxj, the other
            // amounts and the flags are ignored. Strings compare with ==, which is ordinal and
            // case-sensitive. This is a separate method, not an Equals override, so collections
            // and == still use reference identity.
            if (this.Bh == obj.Bh && this.Mc == obj.Mc && this.Dw == obj.Dw && this.Gg == obj.Gg
                && this.Dej == obj.Dej && this.RcjLb == obj.RcjLb && this.RcjLbMx == obj.RcjLbMx)
                return true;
            else
                return false;
        }

        public int EditFlag
        {
            get { return _EditFlag; }
            set
            {
                if (_EditFlag != value)
                {
                    _EditFlag = value;
                    OnPropertyChanged("EditFlag");
                }
            }
        }

        public string Color
        {
            get { return _Color; }
            set
            {
                if (_Color != value)
                {
                    _Color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        public decimal Zjbl
        {
            get { return _Zjbl; }
            set
            {
                if (_Zjbl != value)
                {
                    // Zjbl is stored through Round(4), so the guard compares raw input against the
                    // stored result.
                    _Zjbl = value.Round(4);
                    OnPropertyChanged("Zjbl");
                }
            }
        }

        public bool IsJs
        {
            get { return _IsJs; }
            set
            {
                // IsJs is raised on every assignment, even when the value is unchanged.
                _IsJs = value;
                OnPropertyChanged("IsJs");
            }
        }
        #endregion Methods 

        // Link fields matching ZaoJia_GC_Dezc's Strfxbm, Bj, Bm, IsMainBj, BdgclFlag, ID (bid-file summaries).
        public string Yspbm { get; set; }
        public string Debj { get; set; }
        public string Debm { get; set; }
        public string Strbm { get; set; }
        public bool IsMainBj { get; set; }
        public bool BdgclFlag { get; set; }
        public int ID { get; set; }
        /// <summary>Name of the grid column that shows the row number.</summary>
        public const string Property_Xh = "Xh";
    }
}
