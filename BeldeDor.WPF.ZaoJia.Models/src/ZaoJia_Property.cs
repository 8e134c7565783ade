using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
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
    using UndoRedos;
    /// <summary>
    /// A node in the project tree. Lb 1 reads its settings from the "XMGK" group, 3 from
    /// "DWGC", and anything else, including the default 0, from "DXGC". Totals, fee rates and tax
    /// settings live here.
    /// </summary>
    [Serializable]
    public partial class ZaoJia_Property : ModelBase, IDisposable, IDefGroupRow
    {
        private string _GcGuid;
        private string _Mc;
        private decimal _zzj;
        private decimal _Dfzj;
        private DateTime _SaveTime;
        private decimal _Zbkzj;

        private List<NoteEntry> _Zsm;
        private ZaoJia_Property _parent;
        private List<ZaoJia_Property> _Items;
        public int Lb = 0;
        private int _width = 12;
        private bool _isexpand = true;
        private bool _isvisible = true;
        /// <summary>
        /// Fields marked NonSerialized are not carried by serialization, so Clone copies the byte
        /// arrays by hand.
        /// </summary>
        [NonSerialized]
        public Dwgc_Data dwgc_data;
        [NonSerialized]
        public byte[] serbyte_dwgc_data;
        [NonSerialized]
        public Dwgc_Data dwgc_data_tb;
        [NonSerialized]
        public Dwgc_Data dwgc_data_js;
        [NonSerialized]
        public UndoRedo ur;
        [NonSerialized]
        public bool IsDwgcOpen;
        [NonSerialized]
        public bool needser;
        public bool IsInit;
        [NonSerialized]
        public byte[] serbyte_fbfx;
        [NonSerialized]
        public byte[] serbyte_dezc;
        /// <summary>
        /// OpHistory and DicProperty are serialized with the node, while ur is not.
        /// </summary>
        public List<string> OpHistory;
        [NonSerialized]
        public ZaoJia_Property zjbf;
        public string privateGuid;
        public Dictionary<string, List<_Property>> DicProperty;
#if ZAOJIADB

        // Working marks of the comparison views: the kind of tree node, the project type, the
        // comparison side, the level and split shown, the matched information and a remark.
        public string gClasstype { get; set; }
        public string Xmlx { get; set; }
        public string Ssbb { get; set; }
        public string LevelShow { get; set; }
        public string SpitFlag { get; set; }
        public string PpInfo { get; set; }
        public string BzTemp { get; set; }
        public bool IsCheckValue { get; set; }
#endif

        public decimal Aqwm
        {
            get;
            set;
        }

        [Browsable(false)]
        public decimal ProportionRate
        {
            get;
            set;
        }

        [Browsable(false)]
        public int Count
        {
            get { return Items.Count; }
            set { }
        }

        public decimal CsxmHj
        {
            get;
            set;
        }

        /// <summary>
        /// Reads from DicProperty and may return null when the entry is missing. SetValue raises
        /// the change for this one.
        /// </summary>
        public string OperationStatus//操作状态

        {
            get
            {
                // Lb values other than 1 and 3 fall into the last branch and return fixed
                // text.
                if (this.Lb == 1)
                {
                    return this.GetValue("XMGK", "CZZT");
                }
                else if (this.Lb == 3)
                {
                    return "单位工程参考项目操作状态";
                }
                else
                {
                    return "单项工程没有操作状态";
                }

            }
        }

        [Browsable(false)]
        public decimal Dfzj
        {
            get { return _Dfzj; }
            set
            {
                if (_Dfzj == value)
                {
                }
                else
                {
                    _Dfzj = value;
                    OnPropertyChanged("Dfzj");
                }
            }
        }

        [Browsable(false)]
        public decimal UnitPriceMeasureTotal//单价措施项目合计
        {
            get;
            set;
        }

        [Browsable(false)]
        public decimal FbfxHj
        {
            get;
            set;
        }

        public string GcGuid
        {
            get { return _GcGuid; }
            set
            {
                _GcGuid = value;
            }
        }

        public decimal GfHj
        {
            get;
            set;
        }

        [Browsable(false)]
        public bool IsExpand
        {
            get { return _isexpand; }
            set
            {
                if (value == _isexpand)
                {
                }
                else
                {
                    _isexpand = value;
                    Expand(this, _isexpand);
                    OnPropertyChanged("IsExpand");
                }
            }
        }

        public bool IsVisible
        {
            get { return _isvisible; }
            set
            {
                if (_isvisible == value)
                {

                }
                else
                {
                    _isvisible = value;
                    OnPropertyChanged("IsVisible");
                    OnPropertyChanged("RowFlag");
                }
            }
        }

        public List<ZaoJia_Property> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
            }
        }

        public string PricingMethod
        {
            get
            {
                if (this.Lb == 1)
                {
                    return "项目工程没有计价方法";
                }
                else if (this.Lb == 3)
                {
                    // GetValue returns null if the "DWGC" group or the "JJFF" entry is absent.
                    return this.GetValue("DWGC", "JJFF");
                }
                else
                {
                    return "单项工程没有计价方法";
                }
            }
        }

        /// <summary>
        /// No change notification is raised for this property when its entry is written through
        /// SetValue.
        /// </summary>
        public string TaxMethod
        {
            get
            {
                if (this.Lb == 1)
                {
                    return this.GetValue("XMGK", "JSFF");
                }
                else if (this.Lb == 3)
                {
                    return this.GetValue("DWGC", "JSFF");
                }
                else
                {
                    return "单项工程没有计税方法";
                }
            }
        }

        public string VatRateSetting
        {
            get
            {
                if (this.Lb == 1)
                {
                    return this.GetValue("XMGK", "YGZSLTZ");
                }
                else if (this.Lb == 3)
                {
                    return "";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 定额专业代码
        /// </summary>
        public string DQZY
        {
            get
            {
                if (this.Lb == 1)
                {
                    return "";
                }
                else if (this.Lb == 3)
                {
                    return this.GetValue("DWGC", "ZY");
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 定额专业代码对应的定额ID
        /// </summary>
        public string DQDE
        {
            get
            {
                if (this.Lb == 1)
                {
                    return "";
                }
                else if (this.Lb == 3)
                {
                    return this.GetValue("DWGC", "DQDE");
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The name always comes from DicProperty and depends on Lb. It returns null if that
        /// entry is missing.
        /// </summary>
        public string Mc
        {
            get
            {
                if (this.Lb == 1)
                {
                    return this.GetValue("XMGK", "XMMC");
                }
                else if (this.Lb == 3)
                {
                    return this.GetValue("DWGC", "GCMC");
                }
                else
                {
                    return this.GetValue("DXGC", "DXGCMC");
                }
            }
            // The assigned value is discarded. The setter only tells bindings to re-read Mc and
            // property, so renaming has to go through SetValue.
            set
            {
                OnPropertyChanged("Mc");
                OnPropertyChanged("property");
            }
        }

        public ZaoJia_Property Parent
        {
            get { return _parent; }
            set
            {
                // Setting null only clears the link. Width and IsVisible keep their values.
                if (value == _parent)
                {
                }
                else
                {
                    _parent = value;
                    if (_parent != null)
                    {
                        // Indentation grows 12 per level: root 12, child 24, grandchild 36.
                        this.Width = this.Parent.Width + 12;
                        if (!_parent.IsExpand)
                        {
                            this.IsVisible = false;
                        }
                        else
                        {
                            this.IsVisible = true;
                        }

                    }
                    OnPropertyChanged("Parent");
                }
            }
        }

        [Browsable(false)]
        public object property
        {
            get
            {
                return this.Mc;
            }
            // The value is discarded. This setter only raises the notification.
            set
            {
                OnPropertyChanged("property");
            }
        }

        [Browsable(false)]
        public decimal QtxmHj
        {
            get;
            set;
        }

        [Browsable(false)]
        public DateTime SaveTime
        {
            get { return _SaveTime; }
            set
            {
                _SaveTime = value;
            }
        }

        [Browsable(false)]
        public decimal SjHj
        {
            get;
            set;
        }

        [Browsable(false)]
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                {
                }
                else
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        [Browsable(false)]
        public decimal Xmmj
        {
            get;
            set;
        }

        [Browsable(false)]
        public decimal TenderControlTotal
        {
            get { return _Zbkzj; }
            set
            {
                if (_Zbkzj == value)
                {
                }
                else
                {
                    _Zbkzj = value;
                    OnPropertyChanged("TenderControlTotal");
                }
            }
        }

        public decimal Zlje
        {
            get;
            set;
        }

        public decimal Zgj
        {
            get;
            set;
        }

        public decimal Zygczgj
        {
            get;
            set;
        }

        public decimal JrgHj
        {
            get;
            set;
        }

        public decimal Zcbfwf
        {
            get;
            set;
        }

        public decimal BasicFeeRate
        {
            get;
            set;
        }

        public decimal ProtectionFeeRate
        {
            get;
            set;
        }

        public decimal SocialInsuranceRate
        {
            get;
            set;
        }

        public decimal HousingFundRate
        {
            get;
            set;
        }

        public decimal ProjectManagementRate
        {
            get;
            set;
        }

        public decimal TaxRate
        {
            get;
            set;
        }

        /// <summary>
        /// Never returns null, because a missing list is created on first read.
        /// </summary>
        public List<NoteEntry> Zsm
        {
            get
            {
                if (_Zsm == null)
                {
                    _Zsm = new List<NoteEntry>();
                }
                return _Zsm;
            }
            set { _Zsm = value; }
        }

        public decimal Zzj
        {
            get { return _zzj; }
            set
            {
                if (value == _zzj)
                {
                }
                else
                {
                    // The new value must be stored before the sum, or this node would contribute
                    // its old total. With siblings at 100 and 50, changing the 50 to 80 sets the
                    // parent to 180.
                    _zzj = value;
                    if (this.Parent != null)
                    {
                        decimal count = new decimal(0);
                        foreach (ZaoJia_Property item in this.Parent.Items)
                        {
                            count = count + item.Zzj;
                        }
                        // Assigning through the property repeats the sum one level up, up to the
                        // root. It stops where a parent's total comes out unchanged.
                        this.Parent.Zzj = count;
                    }

                    OnPropertyChanged("Zzj");
                    OnPropertyChanged("m_gcZongJia");
                }
            }
        }

        public ZaoJia_Property()
        {
            // Every construction gets fresh GUIDs for privateGuid and GcGuid. needser and IsInit
            // start true.
            ur = new UndoRedo(this);
            this.privateGuid = System.Guid.NewGuid().ToString();
            this.GcGuid = System.Guid.NewGuid().ToString();
            this.Items = new List<ZaoJia_Property>();
            DicProperty = new Dictionary<string, List<_Property>>();
            needser = true;
            IsInit = true;
        }

        /// <summary>
        /// 克隆复用
        /// </summary>
        /// <returns></returns>
        public ZaoJia_Property Clone(bool needdwgcdata = false)
        {

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The copy is made by serialization, so Items, DicProperty and Notes are separate
            // objects from this node's.
            ZaoJia_Property copyobj = EntityHelper.DeepCopyObjectWithSerializable<ZaoJia_Property>(this);

            Debug.Print("Clone——1：" + sw.ElapsedMilliseconds + "ms");
            // The copy is detached from the tree. It has no parent and no children, whatever this
            // node has.
            copyobj.Parent = null;
            copyobj.Items.Clear();

            // These byte arrays are shared by reference between the original and the copy, not
            // duplicated.
            copyobj.serbyte_dwgc_data = this.serbyte_dwgc_data;//二进制数据

            copyobj.serbyte_fbfx = this.serbyte_fbfx;//二进制数据

            copyobj.serbyte_dezc = this.serbyte_dezc;//二进制数据

            // The three data objects are cloned only when requested and the original has them
            // open. Otherwise Clone does not set them.
            if (needdwgcdata)
            {
                if (this.IsDwgcOpen)
                {
                    copyobj.dwgc_data = this.dwgc_data == null ? null : this.dwgc_data.Clone();
                    Debug.Print("Clone——2：" + sw.ElapsedMilliseconds + "ms");
                    copyobj.dwgc_data_js = this.dwgc_data_js == null ? null : this.dwgc_data_js.Clone();

                    copyobj.dwgc_data_tb = this.dwgc_data_tb == null ? null : this.dwgc_data_tb.Clone();
                }
            }



            return copyobj;
        }

        /// <summary>
        /// Disposes children recursively. Afterwards Items is null, so Count and Expand must not be
        /// called on a disposed node.
        /// </summary>
        public void Dispose()
        {
            DicProperty = null;
            if (dwgc_data != null)
            {

                dwgc_data.Dispose();
                dwgc_data = null;
            }
            if (dwgc_data_js != null)
            {
                dwgc_data_js.Dispose();
                dwgc_data_js = null;
            }
            if (dwgc_data_tb != null)
            {
                dwgc_data_tb.Dispose();
                dwgc_data_tb = null;
            }
            if (Items != null)
            {
                Items.ForEach(o => o.Dispose());
                Items = null;
            }
            // This clears only this node's link. The former parent's Items list still holds the
            // node.
            this.Parent = null;
            // The property setter here ignores its value and only raises a notification.
            this.property = null;
        }

        /// <summary>
        /// Collapsing hides every descendant. Expanding restores only children whose own IsExpand
        /// is true.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)
        {
            foreach (ZaoJia_Property item in (data as ZaoJia_Property).Items)
            {
                if (!IsExpand)
                {
                    item.IsVisible = false;
                    this.Expand(item, false);
                }
                else
                {
                    item.IsVisible = true;
                    this.Expand(item, item.IsExpand);
                }
            }
        }

        /// <summary>
        /// 得到工程信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bm"></param>
        /// <returns></returns>
        public string GetValue(string key, string bm)
        {
            // Returns null when the group or entry code is missing. With duplicate entry codes,
            // the first one wins.
            if (DicProperty.ContainsKey(key))
            {
                var p = DicProperty[key].Where(s => s.Bm == bm).FirstOrDefault();
                if (p != null)
                {
                    return p.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// 得到工程信息 by entry code alone: the first entry with that code in any group, else null.
        /// </summary>
        public string GetValue(string bm)
        {
            var p = DicProperty.Values.SelectMany(s => s).FirstOrDefault(s => s.Bm == bm);
            return p?.Value;
        }

        /// <summary>
        /// 保存工程信息 by entry code alone: writes the first entry with that code in any group.
        /// </summary>
        public bool SetValue(string bm, string value)
        {
            var key = DicProperty.Where(d => d.Value.Any(s => s.Bm == bm)).Select(d => d.Key).FirstOrDefault();
            return SetValue(key ?? "", bm, value);
        }

        /// <summary>
        /// 得到最终的总造价
        /// </summary>
        /// <param name="zaojia"></param>
        /// <returns></returns>
        public static decimal GetZzj(ZaoJia_Property zaojia)
        {
            // Lb 3 nodes are leaves whose stored total is taken as is. Any other node is
            // recomputed from its children and written back. A node with no children gets 0.
            if (zaojia.Lb == 3)
            {
                return zaojia.Zzj;
            }
            else
            {
                decimal zzj = new decimal(0);
                foreach (ZaoJia_Property item in zaojia.Items)
                {
                    zzj = zzj + GetZzj(item);
                }
                zaojia.Zzj = zzj;
                return zzj;
            }
        }

        /// <summary>
        /// 保存工程信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bm"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetValue(string key, string bm, string value)
        {
            if (DicProperty.ContainsKey(key))
            {
                var p = DicProperty[key].Where(s => s.Bm == bm).FirstOrDefault();
                if (p != null)
                {
                    p.Value = value;
                    // Only these two entries raise a node-level notification. Other entries change
                    // only the _Property's own Value.
                    if (key == "XMGK" && bm == "CZZT")
                    {
                        OnPropertyChanged("OperationStatus");
                    }
                    if (key == "DWGC" && bm == "JJFF")
                    {
                        OnPropertyChanged("PricingMethod");
                    }
                    return true;
                }
                // A missing entry in an existing group writes both log lines before returning
                // false.
                GlobalZaoJia.WriteLog("不包含工程信息" + key + " " + bm + " " + value + " " + "错误");
            }
            GlobalZaoJia.WriteLog("写入工程信息" + key + " " + bm + " " + value + " " + "错误");
            return false;
        }

        /// <summary>明细类别 of the node (e.g. 单位工程).</summary>
        public string Mxlb { get; set; }
    }
}
