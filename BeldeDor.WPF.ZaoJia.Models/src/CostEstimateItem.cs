/*
 * Holds one row of a cost-estimate tree as a bindable, serializable model: codes, names and units,
 * quantities, unit prices, fee amounts and rates, the composite price and total, a parent
 * ZaoJia_GC_Zhys, child rows and a list of default ZaoJia_GC_Dezc resource entries. Nothing here
 * computes fees; values are stored as callers assign them. Most setters raise OnPropertyChanged
 * from ModelBase only when the value actually changes, and plain auto-properties raise nothing.
 * Several text setters cap lengths, and a few properties are coupled: Bh and property mirror each
 * other, Mc, Qdtz and QdGznr rebuild Zhmc when Fbcch is 5, and Mc and Dw copy into linked ListRcj
 * entries when Zmlb is "独". Those rules read Fbcch, Zmlb and Bh at assignment time, so the order
 * in which a loader sets fields matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Serializable lets the runtime serializer copy every field not marked NonSerialized; the key,
    /// parent link, child list, resource list and lookup dictionaries below are marked, so a copy
    /// made that way comes back with them null or zero.
    /// </summary>
    [Serializable]
    public class CostEstimateItem : ModelBase, IKey
    {
        /// <summary>
        /// Plain auto-properties such as this one raise no change notification, so a bound view
        /// only shows a new value when something else makes it re-read the item.
        /// </summary>
        public int Azlb { get; set; }
        /// <summary>
        /// Key is excluded from serialization, so a deserialized item has Key 0 until a caller
        /// assigns one again.
        /// </summary>
        [NonSerialized]
        ulong _Key;
        public ulong Key { get { return _Key; } set { _Key = value; } }
        /// <summary>
        /// 序号
        /// </summary>
        private string _Xh;
        /// <summary>
        /// Accepts a value only when it differs from the current one and has at most 10 characters;
        /// a longer value is dropped with no notification. Length is read from the incoming value,
        /// so assigning null over a non-null Xh throws NullReferenceException rather than clearing
        /// it.
        /// </summary>
        public string Xh
        {
            get { return _Xh; }
            set
            {
                if (_Xh != value && value.Length <= 10)
                {
                    _Xh = value;
                    this.OnPropertyChanged("Xh");
                }
            }
        }
        /// <summary>
        /// 编号 Bh
        /// </summary>
        private string _Bh;
        /// <summary>
        /// The length cap depends on Fbcch: with Fbcch 0 up to 80 characters are kept, otherwise up
        /// to 20; an over-length value leaves _Bh unchanged. The Bh notification at the end sits
        /// outside the change check, so it fires on every assignment, including repeats and
        /// rejected values.
        /// </summary>
        public string Bh
        {
            get { return _Bh; }
            set
            {
                if (_Bh != value)
                {
                    // Fbcch is read at the moment of assignment, so a loader must set Fbcch before
                    // Bh; e.g. a 30-character code is accepted while Fbcch is 0 but rejected if
                    // Fbcch is still 3 at that point.
                    if (Fbcch == 0)
                    {
                        if (value.Length > 80)
                        {

                        }
                        else
                        {
                            this._Bh = value;

                            // Writing property re-enters this setter through property's setter
                            // with the same text. Because _Bh already equals it, the inner call
                            // skips the change block and only raises Bh; then property raises its
                            // own event and this call raises Bh again. One accepted assignment
                            // therefore yields two Bh notifications and one property notification.
                            this.property = value;
                        }
                    }
                    else
                    {
                        if (value.Length > 20)
                        {

                        }
                        else
                        {
                            // Same write-through to property as the Fbcch 0 branch, under the
                            // 20-character cap.
                            this._Bh = value; this.property = value;
                        }
                    }
                }
                this.OnPropertyChanged("Bh");
            }
        }
        /// <summary>
        /// 名称 String 名称
        /// </summary>
        private string _Mc;
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc
        {
            get { return _Mc; }
            set
            {
                if (_Mc != value)
                {
                    // Names over 500 characters are not stored, yet the Mc notification at the end
                    // of the change block still fires. Length is read from the incoming value, so
                    // assigning null over a non-null name throws.
                    if (value.Length <= 500)
                    {
                        // For independently priced rows (Zmlb "独"), the ListRcj entries whose Bh
                        // is "CL-" followed by this row's Bh are renamed too, so that linked
                        // resource entry keeps the same name. For example, with Bh "12" the
                        // entries with Bh "CL-12" are updated. The match uses the Bh held at that
                        // moment, so Bh must already be set when Mc is assigned.
                        if (Zmlb == "独")
                        {
                            ListRcj.Where(o => o.Bh == "CL-" + this.Bh).ForEach(o => o.Mc = value);
                        }
                        this._Mc = value;
                        // Zhmc is the combined text: the name, then, when Qdtz is non-empty, a
                        // line break and Qdtz. For example, Mc "Steel pipe" with Qdtz "DN50" gives
                        // "Steel pipe", Environment.NewLine, "DN50"; with an empty Qdtz, Zhmc
                        // equals Mc. It is rebuilt only while Fbcch is 5; at other levels Zhmc
                        // keeps whatever was last assigned to it.
                        StringBuilder name = new StringBuilder(_Mc);
                        if (Fbcch == 5)
                        {
                            if (!string.IsNullOrEmpty(Qdtz))
                            {
                                name.AppendLine();
                                name.Append(Qdtz);
                            }
                            Zhmc = name.ToString();
                        }
                    }
                    this.OnPropertyChanged("Mc");
                }
            }
        }
        /// <summary>
        /// 单位 Dw
        /// </summary>
        private string _Dw;
        private string _Cgdw;
        public string Cgdw
        {
            get { return _Cgdw; }
            set
            {
                if (_Cgdw != value)
                {
                    _Cgdw = value;
                    this.OnPropertyChanged("Cgdw");
                }
            }
        }
        /// <summary>
        /// 清单提示 Qdtz
        /// </summary>
        private string _Qdtz;
        /// <summary>
        /// 清单提示 Qdtz
        /// </summary>
        public string Qdtz
        {
            get { return _Qdtz; }
            set
            {
                if (_Qdtz != value)
                {
                    _Qdtz = value;
                    // Rebuilds Zhmc by the same rule as the Mc setter, from _Mc and the new text.
                    // _Qdtz has to be stored before this step, because the emptiness check below
                    // reads the Qdtz property.
                    StringBuilder name = new StringBuilder(_Mc);
                    if (Fbcch == 5)
                    {
                        if (!string.IsNullOrEmpty(Qdtz))
                        {
                            name.AppendLine();
                            name.Append(Qdtz);
                        }
                        Zhmc = name.ToString();
                    }
                    this.OnPropertyChanged("Qdtz");
                }
            }
        }
        private string _QdGznr;//工作内容
        public string QdGznr
        {
            get { return _QdGznr; }
            set
            {
                if (_QdGznr != value)
                {
                    _QdGznr = value;
                    // The rebuild uses only Mc and Qdtz. The work content just stored does not
                    // appear in Zhmc, but editing it while Fbcch is 5 still brings Zhmc back in
                    // line with the current name and hint.
                    StringBuilder name = new StringBuilder(Mc);
                    if (Fbcch == 5)
                    {
                        if (!string.IsNullOrEmpty(Qdtz))
                        {
                            name.AppendLine();
                            name.Append(Qdtz);
                        }
                        Zhmc = name.ToString();
                    }
                    this.OnPropertyChanged("QdGznr");
                }
            }
        }

        /// <summary>
        /// 策划清单的组合工作内容
        /// </summary>
        private string _QdJsgz;
        /// <summary>
        /// 策划清单的组合工作内容
        /// </summary>
        public string QdJsgz
        {
            get { return _QdJsgz; }
            set
            {
                if (_QdJsgz != value)
                {
                    _QdJsgz = value;
                    this.OnPropertyChanged("QdJsgz");
                }
            }
        }
        /// <summary>
        ///含独立费标记
        /// </summary>
        private Boolean _IsBzj;
        /// <summary>
        ///含独立费标记
        /// </summary>
        public Boolean IsBzj
        {
            get { return _IsBzj; }
            set
            {
                // The early return on an equal value means listeners only hear about real changes;
                // most notifying properties below follow this pattern.
                if (_IsBzj == value) return;
                _IsBzj = value;
                this.OnPropertyChanged("IsBzj");
            }
        }
        private int _NewFbcch;
        public int NewFbcch
        {
            get { return _NewFbcch; }
            set
            {
                if (_NewFbcch == value) return;
                _NewFbcch = value;
                this.OnPropertyChanged("NewFbcch");
            }
        }
        private bool _IsZyqd;
        public bool IsZyqd
        {
            get { return _IsZyqd; }
            set
            {
                if (_IsZyqd == value) return;
                _IsZyqd = value;
                this.OnPropertyChanged("IsZyqd");
            }
        }
        private string _Zybj;
        private string _Tzbz;
        public string Tzbz
        {
            get { return _Tzbz; }
            set
            {
                if (_Tzbz != value)
                {
                    _Tzbz = value;
                    // A null assignment is stored as an empty string, so Tzbz reads null only
                    // before its first assignment. The comparison above uses the raw value, so
                    // assigning null while the field holds an empty string counts as a change and
                    // notifies again.
                    if (_Tzbz == null)
                    {
                        _Tzbz = string.Empty;
                    }
                    // Any change to Tzbz switches QdtzEnable on. Nothing in this class switches it
                    // back off; that is left to whoever assigns QdtzEnable.
                    QdtzEnable = true;
                    this.OnPropertyChanged("Tzbz");
                }
            }
        }
        private bool _QdtzEnable;
        public bool QdtzEnable
        {
            get { return _QdtzEnable; }
            set
            {
                if (_QdtzEnable == value) return;
                _QdtzEnable = value;
                this.OnPropertyChanged("QdtzEnable");
            }
        }
        private int _Qfid;
        public int Qfid
        {
            get { return _Qfid; }
            set
            {
                if (_Qfid == value) return;
                _Qfid = value;
                this.OnPropertyChanged("Qfid");
            }
        }
        public string Qfjs { get; set; }
        public int Qdlb { get; set; }
        private string _Qualifier;
        public string Qualifier
        {
            get { return _Qualifier; }
            set
            {
                if (_Qualifier != value)
                {
                    _Qualifier = value;
                    this.OnPropertyChanged("Qualifier");
                }
            }
        }
        private string _Zhmc;
        /// <summary>
        /// Zhmc can be set directly, but while Fbcch is 5 the next change to Mc, Qdtz or QdGznr
        /// overwrites a directly assigned value with the rebuilt name text.
        /// </summary>
        public string Zhmc
        {
            get { return _Zhmc; }
            set
            {
                if (_Zhmc != value)
                {
                    _Zhmc = value;
                    this.OnPropertyChanged("Zhmc");
                }
            }
        }
        private bool _IsDel;
        private int _width;
        private bool _isexpand;
        private bool _isvisible;
        public bool IsVisible
        {
            get { return _isvisible; }
            set
            {
                if (_isvisible == value) return;
                _isvisible = value;
                this.OnPropertyChanged("IsVisible");
            }
        }
        public bool IsGl { get; set; }
        public bool IsUnJg { get; set; }

        #region 临时变量
        /// <summary>
        /// 插入定额时的返回的插入位置ID,该ID是子定额的ID，而不是清单ID。。只是在增加定额的时候使用，其他时候，如清单插入子定额的时候使用的是清单ID。
        /// </summary>
        public int RcjID;

        /// <summary>
        /// The default resource list is not serialized. The getter replaces a null with a new empty
        /// list, so ListRcj never returns null, even right after deserialization or after being set
        /// to null, and the Mc and Dw setters can query it without checking.
        /// </summary>
        [NonSerialized]
        private List<ZaoJia_GC_Dezc> _ListRcj;
        /// <summary>
        /// 市场价清单定额默认的人材机
        /// </summary>
        public List<ZaoJia_GC_Dezc> ListRcj
        {
            get
            {
                if (_ListRcj == null)
                    _ListRcj = new List<ZaoJia_GC_Dezc>();
                return _ListRcj;
            }
            set { _ListRcj = value; }
        }
        /// <summary>
        /// 市场价的人机含量，计取主材设备时用
        /// </summary>
        private decimal _HValue;
        /// <summary>
        /// 市场价的人机含量，计取主材设备时用
        /// </summary>
        public decimal HValue
        {
            get { return _HValue; }
            set
            {
                // decimal equality ignores scale, so assigning 1.00m while 1.0m is stored returns
                // here early, and the stored scale, along with any display that depends on it,
                // stays as before. The same holds for every decimal property in this class that
                // compares before storing.
                if (value == this._HValue) return;
                this._HValue = value;
                this.OnPropertyChanged("HValue");
            }
        }
        /// <summary>
        /// 市场价投标人费用设置
        /// </summary>
        private decimal _RjHl;
        /// <summary>
        /// 市场价投标人费用设置
        /// </summary>
        public decimal RjHl
        {
            get { return _RjHl; }
            set
            {
                if (value == this._RjHl) return;
                this._RjHl = value;
                this.OnPropertyChanged("RjHl");
            }
        }
        /// <summary>
        /// 市场价投标人费用设置
        /// </summary>
        private decimal _RgBl;
        /// <summary>
        /// 市场价投标人费用设置
        /// </summary>
        public decimal RgBl
        {
            get { return _RgBl; }
            set
            {
                if (value == this._RgBl) return;
                this._RgBl = value;
                this.OnPropertyChanged("RgBl");
            }
        }
        /// <summary>
        /// 市场价投标人费用设置
        /// </summary>
        private decimal _JxBl;

        /// <summary>
        /// 市场价投标人费用设置
        /// </summary>
        public decimal JxBl
        {
            get { return _JxBl; }
            set
            {
                if (value == this._JxBl) return;
                this._JxBl = value;
                this.OnPropertyChanged("JxBl");
            }
        }
        /// <summary>
        /// 控制价的单价
        /// </summary>
        private decimal kzjDj;
        /// <summary>
        /// 控制价的单价
        /// </summary>
        public decimal KzjDj
        {
            get { return kzjDj; }
            set
            {
                if (value == this.kzjDj) return;
                this.kzjDj = value;
                this.OnPropertyChanged("KzjDj");
            }
        }
        #endregion
        /// <summary>
        /// 定额含量 定额含量
        /// </summary>
        private decimal _Rgsl;
        /// <summary>
        /// 定额含量 定额含量
        /// </summary>
        public decimal Rgsl
        {
            get { return _Rgsl; }
            set
            {
                if (_Rgsl != value)
                {
                    _Rgsl = value;
                    this.OnPropertyChanged("Rgsl");
                }

            }
        }
        /// <summary>
        /// 人工单价 人工单价
        /// </summary>
        private decimal _Rgdj;
        /// <summary>
        /// 人工单价 人工单价
        /// </summary>
        public decimal Rgdj
        {
            get { return _Rgdj; }
            set
            {
                if (_Rgdj != value)
                {
                    _Rgdj = value;
                    this.OnPropertyChanged("Rgdj");
                }
            }
        }
        /// <summary>
        /// 材差含量 材差含量
        /// </summary>
        private decimal _Zcsl;
        /// <summary>
        /// 材差含量 材差含量
        /// </summary>
        public decimal Zcsl
        {
            get { return _Zcsl; }
            set
            {
                if (_Zcsl != value)
                {
                    _Zcsl = value;
                    this.OnPropertyChanged("Zcsl");
                }
            }
        }

        /// <summary>
        /// 独立费整个材差多少钱
        /// </summary>
        private decimal _Zcdj;
        /// <summary>
        /// 独立费整个材差多少钱
        /// </summary>
        public decimal Zcdj
        {
            get { return _Zcdj; }
            set
            {
                if (_Zcdj != value)
                {
                    _Zcdj = value;
                    this.OnPropertyChanged("Zcdj");
                }
            }
        }
        /// <summary>
        /// _Clf is a public field, so code that writes it directly bypasses the Clf notification;
        /// _ZmColor and _Jxf are exposed the same way.
        /// </summary>
        public decimal _Clf;
        public decimal Clf
        {
            get { return _Clf; }
            set
            {
                if (_Clf != value)
                {
                    _Clf = value;
                    this.OnPropertyChanged("Clf");
                }
            }
        }
        public decimal Clfxf { get; set; }
        public decimal Clfxffl { get; set; }
        /// <summary>
        /// Count is not stored. It reports the size of Children, e.g. three child rows give 3
        /// whatever was last assigned, and the empty setter discards assignments. It raises no
        /// notification of its own when children are added or removed.
        /// </summary>
        public int Count
        {
            get
            {
                if (this.Children != null)
                {
                    return this.Children.Count;
                }
                return 0;
            }
            set { }
        }
        /// <summary>
        /// 策划价采购单材费用计算标志(ALL/含/清除)
        /// </summary>
        private string _CsfyBj;
        /// <summary>
        /// 策划价采购单材费用计算标志(ALL/含/清除)
        /// </summary>
        public string CsfyBj
        {
            get { return _CsfyBj; }
            set
            {
                if (_CsfyBj != value)
                {
                    _CsfyBj = value;
                    this.OnPropertyChanged("CsfyBj");
                }
            }
        }
        /// <summary>
        /// 采办量 Cbl
        /// </summary>
        private decimal _Cysl;
        /// <summary>
        /// 采办量 Cbl
        /// </summary>
        public decimal Cysl
        {
            get { return _Cysl; }
            set
            {
                if (_Cysl != value)
                {
                    _Cysl = value;
                    this.OnPropertyChanged("Cysl");
                }
            }
        }
        private decimal _Yssl;
        public decimal Yssl
        {
            get { return _Yssl; }
            set
            {
                if (_Yssl != value)
                {
                    _Yssl = value;
                    this.OnPropertyChanged("Yssl");
                }
            }
        }

        public decimal Declf { get; set; }

        public decimal Dejxf { get; set; }

        /// <summary>
        /// 定额ID 用于取子定额工料机表 同定额库中定额序号
        /// </summary>
        public string DekID { get; set; }
        /// <summary>
        ///  DelFlag
        /// </summary>
        public int DelFlag { get; set; }
        public decimal Dergf { get; set; }
        /// <summary>
        /// 定额直接费中的材差单价
        /// </summary>
        private decimal _DeZcDj;
        /// <summary>
        /// 定额直接费中的材差单价
        /// </summary>
        public decimal DeZcDj
        {
            get { return _DeZcDj; }
            set
            {
                if (_DeZcDj != value)
                {
                    _DeZcDj = value;
                    this.OnPropertyChanged("DeZcDj");
                }
            }
        }
        /// <summary>
        /// 定额直接费中的材差合计
        /// </summary>
        private decimal _DeZcHj;

        /// <summary>
        /// 定额直接费中的材差合计
        /// </summary>
        public decimal DeZcHj
        {
            get { return _DeZcHj; }
            set
            {
                if (_DeZcHj != value)
                {
                    _DeZcHj = value;
                    this.OnPropertyChanged("DeZcHj");
                }
            }
        }
        public decimal Dezjf { get; set; }
        /// <summary>
        /// The parent link is not serialized, so a deserialized item has no Parent until its owner
        /// assigns one again.
        /// </summary>
        [NonSerialized]
        private ZaoJia_GC_Zhys _parent;

        public ZaoJia_GC_Zhys Parent
        {
            get { return this._parent; }
            set
            {
                // Re-assigning the current parent, as compared with ==, raises nothing.
                if (value == _parent) return;
                this._parent = value;
                this.OnPropertyChanged("Parent");
            }
        }
        /// <summary>
        /// This dictionary is excluded from serialization and never created here, so the getter can
        /// return null. The setter has no equality check, so re-assigning the same dictionary still
        /// notifies.
        /// </summary>
        [NonSerialized]
        private Dictionary<ZaoJia_GC_Zhys, string> _BShaJiangGl;
        public Dictionary<ZaoJia_GC_Zhys, string> BShaJiangGl
        {
            get { return _BShaJiangGl; }
            set
            {
                _BShaJiangGl = value;
                OnPropertyChanged("BShaJiangGl");
            }
        }
        /// <summary>
        /// 单价_计税
        /// </summary>
        public decimal Dj_Js { get; set; }
        /// <summary>
        /// DJ_ZB
        /// </summary>
        public decimal Dj_Zb { get; set; }
        public decimal DlMbgjSl { get; set; }
        public string Dw
        {
            get { return _Dw; }
            set
            {
                if (_Dw != value)
                {
                    // Units longer than 20 characters leave _Dw unchanged, but the Dw notification
                    // below still fires, so listeners re-read and get the kept unit. Length is
                    // read from the incoming value, so assigning null over a non-null unit throws.
                    if (value.Length >
                        20)
                    {
                        //提示长度过长

                    }
                    else
                    {
                        // As in the Mc setter, an independently priced row first copies the new
                        // unit to the ListRcj entries whose Bh is "CL-" followed by this row's Bh,
                        // and only then stores its own value.
                        if (Zmlb == "独")
                        {
                            ListRcj.Where(o => o.Bh == "CL-" + this.Bh).ForEach(o => o.Dw = value);
                        }
                        this._Dw = value;
                    }
                    this.OnPropertyChanged("Dw");
                }

            }
        }
        int _EditFlag;
        public int EditFlag
        {
            get { return _EditFlag; }
            set
            {
                if (_EditFlag == value) return;
                _EditFlag = value;
                this.OnPropertyChanged("EditFlag");
            }
        }
        /// <summary>
        /// Fbcch is read by the Bh, Mc, Qdtz and QdGznr setters: 0 raises the Bh cap to 80
        /// characters, and 5 makes name edits rebuild Zhmc. Changing Fbcch does not re-check Bh or
        /// rebuild Zhmc by itself.
        /// </summary>
        public int Fbcch { get; set; }
        public decimal Fcf { get; set; }
        public decimal Fcjc { get; set; }
        public decimal Fcjj { get; set; }
        /// <summary>
        /// F 费用
        /// </summary>
        private decimal _Fl;
        /// <summary>
        /// F 费用
        /// </summary>
        public decimal Fl
        {
            get { return _Fl; }
            set
            {
                if (_Fl != value)
                {
                    _Fl = value;
                    this.OnPropertyChanged("Fl");
                }
            }
        }
        public decimal Fl_Before { get; set; }
        /// <summary>
        /// 直接费计算基础：主材设备费
        /// </summary>
        private decimal _Fxf;
        /// <summary>
        /// 直接费计算基础：主材设备费
        /// </summary>
        public decimal Fxf
        {
            get { return _Fxf; }
            set
            {
                if (_Fxf != value)
                {
                    _Fxf = value;
                    this.OnPropertyChanged("Fxf");
                }
            }
        }
        private decimal _Fxfl;
        /// <summary>
        /// 直接费计算基础：主材设备费费率
        /// </summary>
        public decimal Fxfl
        {
            get { return _Fxfl; }
            set
            {
                if (_Fxfl != value)
                {
                    _Fxfl = value;
                    this.OnPropertyChanged("Fxfl");
                }
            }
        }
        public decimal Fy1 { get; set; }
        public decimal Fy10 { get; set; }
        public decimal Fy2 { get; set; }
        public decimal Fy3 { get; set; }
        public decimal Fy4 { get; set; }
        public decimal Fy5 { get; set; }
        public decimal Fy6 { get; set; }
        public decimal Fy7 { get; set; }
        public decimal Fy8 { get; set; }
        public decimal Fy9 { get; set; }
        public decimal GdHeight { get; set; }
        public decimal GdWidth { get; set; }
        public decimal Gdwj { get; set; }
        public decimal Gf { get; set; }
        public decimal Sf { get; set; }
        public decimal Sj { get; set; }

        /// <summary>
        /// 管理费
        /// </summary>
        private decimal _Glf;
        /// <summary>
        /// 管理费
        /// </summary>
        public decimal Glf
        {
            get { return _Glf; }
            set
            {
                if (_Glf != value)
                {
                    _Glf = value;
                    this.OnPropertyChanged("Glf");
                }
            }
        }
        /// <summary>
        /// 管理费计算基础费率
        /// </summary>
        private decimal _Glffl;
        /// <summary>
        /// 管理费计算基础费率
        /// </summary>
        public decimal Glffl
        {
            get { return _Glffl; }
            set
            {
                if (_Glffl != value)
                {
                    _Glffl = value;
                    this.OnPropertyChanged("Glffl");
                }
            }
        }
        public decimal Glxs { get; set; }
        /// <summary>
        /// 工作类型
        /// </summary>
        private string _Gzlx;
        /// <summary>
        /// 工作类型
        /// </summary>
        public string Gzlx
        {
            get { return _Gzlx; }
            set
            {
                if (_Gzlx != value)
                {
                    _Gzlx = value;
                    this.OnPropertyChanged("Gzlx");
                }
            }
        }
        private string _Zszb_HlZC;
        private string _Zszb_DjZC;
        /// <summary>
        /// 策划价是否已锁定
        /// </summary>
        private Boolean _ZhdjSuoding;
        public bool HasGlde { get; set; }

        public bool HasMbgj { get; set; }
        public decimal Hj_js { get; set; }
        public Dictionary<ZaoJia_GC_Zhys, decimal> Hntcg { get; set; }
        public Boolean Iszb { get; set; }
        /// <summary>
        /// 策划价是否已锁定
        /// </summary>
        public Boolean ZhdjSuoding
        {
            get { return _ZhdjSuoding; }
            set
            {
                if (_ZhdjSuoding != value)
                {
                    _ZhdjSuoding = value;
                    this.OnPropertyChanged("ZhdjSuoding");
                }
            }
        }
        /// <summary>
        /// 静态中数据 计算静态造价使用
        /// </summary>
        private string _Jsjc;
        private decimal _Jsjs;
        public string JsDjGs { get; set; }
        private string _JsHjGs;
        public string JsHjGs
        {
            get { return _JsHjGs; }
            set
            {
                if (_JsHjGs != value)
                {
                    _JsHjGs = value;
                    this.OnPropertyChanged("JsHjGs");
                }
            }
        }
        /// <summary>
        /// 静态中数据 计算静态造价使用
        /// </summary>
        public string Jsjc
        {
            get { return _Jsjc; }
            set
            {
                if (_Jsjc != value)
                {
                    // Over 255 characters the value is dropped and, unlike Bh and Dw, no
                    // notification is raised, so listeners are not told the edit was refused.
                    // Length is read from the incoming value, so assigning null over a non-null
                    // Jsjc throws.
                    if (value.Length > 255)
                    {
                        // 提示长度过长

                    }
                    else
                    {
                        this._Jsjc = value;
                        this.OnPropertyChanged("Jsjc");
                    }


                }
            }
        }
        public string JsJc_Before { get; set; }
        /// <summary>
        /// 静态中数据 计算静态造价使用
        /// </summary>
        public decimal Jsjs
        {
            get { return _Jsjs; }
            set
            {
                if (_Jsjs != value)
                {
                    _Jsjs = value;
                    this.OnPropertyChanged("Jsjs");
                }
            }
        }
        #region 工料机的费用计算
        public decimal Jgf { get; set; }//人工费
        public decimal Jgfc { get; set; }//人工费差
        public decimal Jgsb { get; set; }//机械费
        public decimal Jgzc { get; set; }//主材设备费
        public decimal Jghj { get; set; }//人材机合计
        /// <summary>
        /// 接收计算过程中的机械费价格用于显示。
        /// </summary>
        private decimal _JgsbHj;
        /// <summary>
        /// 接收计算过程中的机械费价格用于显示。
        /// </summary>
        public decimal JgsbHj
        {
            get { return _JgsbHj; }
            set
            {
                // There is no equality check, so every write from a calculation pass notifies,
                // even when the price is unchanged.
                _JgsbHj = value;
                this.OnPropertyChanged("JgsbHj");
            }
        }
        public decimal Rgjc { get; set; }
        public decimal Rgjj { get; set; }
        public decimal Sbf { get; set; }
        public decimal Sbjc { get; set; }
        public decimal Sbjj { get; set; }
        public decimal Spsjf { get; set; }
        public decimal Spsjjc { get; set; }
        public decimal Spsjjj { get; set; }
        public decimal Sptf { get; set; }
        public decimal Sptjc { get; set; }
        public decimal Sptjj { get; set; }
        public decimal Zcf { get; set; }
        public decimal Zcjc { get; set; }
        public decimal Zcjj { get; set; }
        public decimal Zgfc { get; set; }
        public decimal Zgr { get; set; }
        public decimal Zgsb { get; set; }
        public decimal Zgzc { get; set; }
        public decimal Zjf { get; set; }
        public decimal Zhf { get; set; }
        public decimal Zhffl { get; set; }
        #endregion //工料机的费用计算
        /// <summary>
        /// 子目号：原表中数据 没有实际意义
        /// </summary>
        /// <returns></returns>
        public string Zjh { get; set; }

        public string _ZmColor;
        public string ZmColor
        {
            get { return _ZmColor; }
            set
            {
                if (_ZmColor != value)
                {
                    _ZmColor = value;
                    this.OnPropertyChanged("ZmColor");
                }
            }
        }

        /// <summary>
        /// 子目类别：独：独立计算项目 分：标准分部项目 组：引用标准组合项目 定：标准定额子目 
        /// </summary>
        private string _Zmlb;
        /// <summary>
        /// 子目类别：独：独立计算项目 分：标准分部项目 组：引用标准组合项目 定：标准定额子目 
        /// </summary>
        public string Zmlb
        {
            // Zmlb is read by the Mc and Dw setters: only the value "独" makes them also update the
            // matching ListRcj entries. Setting Zmlb later does not go back and sync names or
            // units already stored.
            get { return _Zmlb; }
            set
            {
                if (_Zmlb != value)
                {
                    _Zmlb = value;
                    this.OnPropertyChanged("Zmlb");
                }
            }
        }
        public int Zmlx { get; set; }

        #region 子实体
        /// <summary>
        /// The child list is lost on serialization. Like ListRcj, it is created empty on first
        /// read, so Children never returns null, and Count is 0 for a freshly deserialized item
        /// until its children are added again.
        /// </summary>
        [NonSerialized]
        private List<ZaoJia_GC_Zhys> _Children;
        public List<ZaoJia_GC_Zhys> Children
        {
            get
            {
                if (this._Children == null)
                {
                    this._Children = new List<ZaoJia_GC_Zhys>();
                }
                return this._Children;
            }
            set { this._Children = value; }
        }

        /// <summary>
        /// Unlike Children, this collection is serialized with the item and has no lazy creation,
        /// so readers must allow for null. The equality check compares references, so replacing it
        /// with a different collection that has the same contents still notifies.
        /// </summary>
        private ObservableCollection<ZaoJia_GC_Gcljss> _ListGclJss;
        public ObservableCollection<ZaoJia_GC_Gcljss> ListGclJss
        {
            get { return _ListGclJss; }
            set
            {
                if (_ListGclJss == value) return;
                _ListGclJss = value;
                this.OnPropertyChanged("ListGclJss");
            }
        }
        #endregion

        #region 工料机信息
        private decimal _Rgf;
        public decimal Rgf
        {
            get { return _Rgf; }
            set
            {
                if (_Rgf != value)
                {
                    _Rgf = value;
                    this.OnPropertyChanged("Rgf");
                }
            }
        }
        private decimal _Zgf;
        public decimal Zgf
        {
            get { return _Zgf; }
            set
            {
                if (_Zgf != value)
                {
                    _Zgf = value;
                    this.OnPropertyChanged("Zgf");
                }
            }
        }
        private decimal _Zghj;
        public decimal Zghj
        {
            get { return _Zghj; }
            set
            {
                if (_Zghj != value)
                {
                    _Zghj = value;
                    this.OnPropertyChanged("Zghj");
                }
            }
        }
        private decimal _Lr;
        /// <summary>
        /// 利润
        /// </summary>
        public decimal Lr
        {
            get { return _Lr; }
            set
            {
                if (_Lr != value)
                {
                    _Lr = value;
                    this.OnPropertyChanged("Lr");
                }
            }
        }
        private decimal _Lrfl;
        public decimal Lrfl
        {
            get { return _Lrfl; }
            set
            {
                if (_Lrfl != value)
                {
                    _Lrfl = value;
                    this.OnPropertyChanged("Lrfl");
                }
            }
        }
        private decimal _Zhdj;
        /// <summary>
        /// 综合单价
        /// </summary>
        public decimal Zhdj
        {
            get { return _Zhdj; }
            set
            {
                if (_Zhdj != value)
                {
                    _Zhdj = value;
                    this.OnPropertyChanged("Zhdj");
                }
            }
        }
        /// <summary>
        /// 远古的计算编辑清单时用的价格 现在基本已经不用了
        /// </summary>
        private decimal _ZhdjQd;
        /// <summary>
        /// 远古的计算编辑清单时用的价格 现在基本已经不用了
        /// </summary>
        public decimal ZhdjQd
        {
            get { return _ZhdjQd; }
            set
            {
                if (_ZhdjQd != value)
                {
                    _ZhdjQd = value;
                    this.OnPropertyChanged("ZhdjQd");
                }
            }
        }
        private decimal _Zhhj;
        /// <summary>
        /// 综合合价
        /// </summary>
        public decimal Zhhj
        {
            get { return _Zhhj; }
            set
            {
                if (_Zhhj != value)
                {
                    _Zhhj = value;
                    this.OnPropertyChanged("Zhhj");
                }
            }
        }
        public decimal _Jxf;
        /// <summary>
        /// 机械费
        /// </summary>
        public decimal Jxf
        {
            get { return _Jxf; }
            set
            {
                if (_Jxf != value)
                {
                    _Jxf = value;
                    this.OnPropertyChanged("Jxf");
                }
            }
        }
        public decimal Jxrgf { get; set; }// 机械人工费
        public decimal Jxrggr { get; set; }
        public decimal Jxrgjc { get; set; }// 机械人工费
        public decimal Jxrgjj { get; set;}// 机械人工费
        public decimal Jxfxf { get; set; }// 机械费
        public decimal Jxfxffl { get; set; }// 机械费
        public decimal Jxjc { get; set; }
        public decimal Jxjj { get; set; }
        public decimal Jxclf { get; set; }// 机械材料费
        public decimal Jxcljc { get; set; }// 机械材料费
        public decimal Jxcljj { get; set; }// 机械材料费
        #endregion

        #region 工料机的扩充

        public decimal Lqtf { get; set; }
        public decimal Lqtjc { get; set; }
        public decimal Lqtjj { get; set; }
        #endregion

        private string _Bz;
        public string Bz
        {
            get { return _Bz; }
            set
            {
                // Remarks are stored only when they change and have at most 255 characters; longer
                // text is dropped without notification. Because the inequality test runs first,
                // assigning null over a non-null remark reaches Length and throws.
                if (_Bz != value && value.Length <= 255)
                {
                    _Bz = value;
                    this.OnPropertyChanged("Bz");
                }
            }
        }
        public string Bzbh { get; set; }
        public string BzXs { get; set; }
        public string BzXz { get; set; }

        /// <summary>
        /// 序号：在数据库已经保存的数据中，序号确保数据库中有唯一的
        /// 编号：市场价清单串视图编辑器中允许用户自由编号
        /// </summary>
        /// <returns></returns>
        public new object property
        {
            // The new modifier hides a member of the same name in the base class, so code that
            // holds the item as ModelBase reaches the base member, not this one. The getter
            // returns Bh; the setter turns any value into text with ToString and sends it through
            // the Bh setter, so the length caps and the Fbcch rule apply. For example, the int 105
            // becomes Bh "105". A null value throws at ToString.
            get { return this.Bh; }
            set
            {
                this.Bh = value.ToString();
                // Raised after Bh's own notifications, and raised even when Bh rejected an
                // over-length value.
                OnPropertyChanged("property");
            }
        }

        public int Sjxh { get; set; }
        public decimal Sjgcl { get; set; }

        public decimal Sl_Cb { get; set; }
        public decimal Sl_Before { get; set; }
        public decimal Sl_Zb { get; set; }
        public decimal Zhhj_Before { get; set; }
        public decimal Zhdj_Before { get; set; }
        public int Ysid { get; set; }
        public int Ysid_Gl { get; set; }
        public int Ysid_Before { get; set; }
        public int PYsid { get; set; }
        /// <summary>
        /// 小数位数
        /// </summary>
        public int Zhxs { get; set; }

        public List<ZaoJia_GC_Zhys> Mbgjcg { get; set; }
        public decimal sjgcl_Qd { get; set; }
        /// <summary>
        /// 采购方式
        /// </summary>
        public int CgLb
        {
            // CgLb, YgLb, Sl_Fbr, IsBengsong, IsShaJiang and IsSpt notify on every assignment
            // without comparing, unlike most properties above, so re-assigning the same value
            // still refreshes bound views.
            get { return _CgLb; }
            set
            {
                _CgLb = value;
                this.OnPropertyChanged("CgLb");
            }
        }
        private int _CgLb;
        public string YgLb
        {
            get { return _YgLb; }
            set
            {
                _YgLb = value;
                this.OnPropertyChanged("YgLb");
            }
        }
        private string _YgLb;
        [NonSerialized]
        private List<ZaoJia_GC_Zhys> _ShaJiangGl;
        private bool _IsBengsong;
        private bool _IsShaJiang;
        private Boolean _IsSpt;
        private decimal _Sl_Fbr;

        public decimal Sl_Fbr
        {
            get { return _Sl_Fbr; }
            set
            {
                _Sl_Fbr = value;
                this.OnPropertyChanged("Sl_Fbr");
            }
        }
        public bool IsBengsong
        {
            get { return _IsBengsong; }
            set
            {
                _IsBengsong = value;
                this.OnPropertyChanged("IsBengsong");
            }
        }
        public bool IsShaJiang
        {
            get { return _IsShaJiang; }
            set
            {
                _IsShaJiang = value;
                this.OnPropertyChanged("IsShaJiang");
            }
        }
        public bool IsSpt
        {
            get { return _IsSpt; }
            set
            {
                _IsSpt = value;
                this.OnPropertyChanged("IsSpt");
            }
        }
        [NonSerialized]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _ShuaYGl;
        /// <summary>
        /// 用于市场价存储措施费中的刷油和其它措施费
        /// </summary>
        [NonSerialized]
        private List<ZaoJia_GC_Zhys> _ShuaY;

        [NonSerialized]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _Zhujb;
        [NonSerialized]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _ZhujbGl;
        private string _Gcljss;
        /// <summary>
        /// 减免安装费标记
        /// </summary>
        [NonSerialized]
        private List<ZaoJia_GC_Zhys> _AzFyDe;
        /// <summary>
        /// 减免安装费标记
        /// </summary>
        [NonSerialized]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _AzDe;

        /// <summary>
        /// Nothing is initialised here: strings, ListGclJss, BShaJiangGl, Hntcg and Mbgjcg start
        /// null and numbers start at zero, while ListRcj and Children are created empty on first
        /// read.
        /// </summary>
        public CostEstimateItem()
        {
        }
    }
}
