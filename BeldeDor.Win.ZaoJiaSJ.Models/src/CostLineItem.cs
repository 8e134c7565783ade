using System;
using System.IO;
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
    ///  定额子窗口数据
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_Dezc : ModelBase, IKey
    {

        /// <summary>
        /// Every string field starts as an empty string rather than null, so the setters can call
        /// Left on them and WriteToStream never has to write a null. RcjID_pb starts at -1 and
        /// xishu at 1; SpecLB and EditFlag start at 0. ClID is the one string left null.
        /// </summary>
        public ZaoJia_GC_Dezc()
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
            FlBh = "";
            RcjID_pb = -1;
            EditFlag = 0;
            SpecLB = 0;
            xishu = 1;
            Tzbz = "";
        }
        private string bh;
        /// <summary>
        /// 编号
        /// 项目主材库定额编号
        /// </summary>
        public string Bh
        {
            get { return bh; }
            set
            {
                // The comparison runs before truncation. A value longer than 20 characters is
                // stored cut down, so assigning that same long value again still counts as a
                // change and raises the event again.
                if (bh != value)
                {
                    // Left(20) is applied to value directly, so assigning null to Bh depends on
                    // how Left handles a null receiver.
                    bh = value.Left(20);
                    OnPropertyChanged("Bh");
                }
            }
        }

        private string bz;
        /// <summary>
        /// 备注
        /// </summary>
        public string Bz
        {
            get { return bz; }
            set
            {
                if (bz != value)
                {
                    bz = value;
                    OnPropertyChanged("Bz");
                }
            }
        }

        private string cd;
        /// <summary>
        /// 产地
        /// 记录项目主材厂地
        /// </summary>
        public string Cd
        {
            get { return cd; }
            set
            {
                if (cd != value)
                {
                    cd = value;
                    OnPropertyChanged("Cd");
                }
            }
        }

        /// <summary>
        /// NonSerialized fields such as Children, ClID, DeParent, Forward, Next and PbParent are
        /// dropped by the Serializable formatter. They come back null after a round trip through
        /// it, and the links have to be rebuilt by the caller.
        /// </summary>
        [NonSerialized]
        private ZaoJia_GC_Dezc children;
        /// <summary>
        /// 子项目
        /// </summary>
        public ZaoJia_GC_Dezc Children
        {
            get { return children; }
            set
            {
                if (!ReferenceEquals(children, value))
                {
                    children = value;
                }
            }
        }

        [NonSerialized]
        private string clID;
        /// <summary>
        /// 材料ID
        /// </summary>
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

        private decimal dehj;
        /// <summary>
        /// 定额合价
        /// 定额含量*定额单价
        /// </summary>
        public decimal DeHj
        {
            get { return dehj; }
            set
            {
                if (dehj != value)
                {
                    dehj = value;
                    OnPropertyChanged("DeHj");
                }
            }
        }

        private decimal dej;
        /// <summary>
        /// 定额单价
        /// </summary>
        public decimal Dej
        {
            get { return dej; }
            set
            {
                if (dej != value)
                {
                    // The unit price is held to 4 decimal places with half-away-from-zero
                    // rounding, so 1.23455 is stored as 1.2346 and -1.23455 as -1.2346. The
                    // comparison above uses the unrounded value.
                    dej = Math.Round(value, 4, MidpointRounding.AwayFromZero);
                    OnPropertyChanged("Dej");
                }
            }
        }

        private string deliverymode;
        /// <summary>
        /// 是否送货
        /// </summary>
        public string DeliveryMode
        {
            get { return deliverymode; }
            set
            {
                if (deliverymode != value)
                {
                    deliverymode = value;
                    OnPropertyChanged("DeliveryMode");
                }
            }
        }

        private string deliveryplace;
        /// <summary>
        /// 注明送货地点
        /// </summary>
        public string DeliveryPlace
        {
            get { return deliveryplace; }
            set
            {
                if (deliveryplace != value)
                {
                    deliveryplace = value;
                    OnPropertyChanged("DeliveryPlace");
                }
            }
        }

        [NonSerialized]
        private ZaoJia_GC_Zhys deParent;
        /// <summary>
        /// 父亲
        /// </summary>
        public ZaoJia_GC_Zhys DeParent
        {
            get { return deParent; }
            set
            {
                deParent = value;
            }
        }

        private decimal desl;
        /// <summary>
        /// 定额含量
        /// </summary>
        public decimal Desl
        {
            get { return desl; }
            set
            {
                if (desl != value)
                {
                    // Quota content is held to 6 decimal places, for example 0.1234565 becomes
                    // 0.123457.
                    desl = Math.Round(value, 6, MidpointRounding.AwayFromZero);
                    OnPropertyChanged("Desl");
                }
            }
        }

        private string dw;
        /// <summary>
        /// 单位,主材库定额单位
        /// </summary>
        public string Dw
        {
            get { return dw; }
            set
            {
                if (dw != value)
                {
                    dw = value.Left(20);
                    // When the parent row is an "独" row whose Bh matches this item and RcjLb is 2,
                    // the unit is copied up to that parent so both rows show the same text. The
                    // copy happens before this item raises its own change event.
                    if (DeParent != null && DeParent.Zmlb == "独" && bh == DeParent.Bh && RcjLb == 2)
                    {
                        // 对应的行
                        DeParent.Dw = dw;
                    }
                    OnPropertyChanged("Dw");
                }
            }
        }

        /// <summary>
        /// The allowed values are 0 for unedited, 1 for new and 2 for modified. The setter does not
        /// check the range.
        /// </summary>
        private int _EditFlag;

        /// <summary>
        ///编辑状态，用于后台统计和保存时使用
        /// 0表示没有编辑,1表示新增数据,2表示修改数据
        /// </summary>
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

        /// <summary>
        /// 分类编号
        /// </summary>
        public string FlBh { get; set; }

        /// <summary>
        /// _Key is never read here, because Key is computed from RcjID instead.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        [NonSerialized]
        private ZaoJia_GC_Dezc _Forward;

        public ZaoJia_GC_Dezc Forward
        {
            get { return _Forward; }
            set { _Forward = value; }
        }
        private string gg;
        /// <summary>
        /// 规格
        /// </summary>
        public string Gg
        {
            get { return gg; }
            set
            {
                if (gg != value)
                {
                    // Gg and Mc are capped at 255 characters and Bh and Dw at 20; the other
                    // strings are not capped.
                    gg = value.Left(255);
                    OnPropertyChanged("Gg");
                }
            }
        }

        private string gys;
        /// <summary>
        /// 供应商
        /// </summary>
        public string Gys
        {
            get { return gys; }
            set
            {
                if (gys != value)
                {
                    gys = value;
                    OnPropertyChanged("Gys");
                }
            }
        }

        private bool isCetz;
        /// <summary>
        /// 是否参与税金计算
        /// </summary>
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

        private bool isChaiFen;
        /// <summary>
        /// 是否计算拆分
        /// </summary>
        public bool IsChaiFen
        {
            get { return isChaiFen; }
            set
            {
                if (isChaiFen != value)
                {
                    isChaiFen = value;
                    OnPropertyChanged("IsChaiFen");
                }
            }
        }

        private bool isFu;
        /// <summary>
        /// 是否辅材
        /// 主要为滞后材料使用，滞后材料在判断辅材的情况下可以引用滞后的，否则只能引用非滞后的
        /// </summary>
        public bool IsFu
        {
            get { return isFu; }
            set
            {
                if (isFu != value)
                {
                    isFu = value;
                    OnPropertyChanged("IsFu");
                }
            }
        }

        private bool isJg = false;
        /// <summary>
        /// 是否有佣金
        /// </summary>
        public bool IsJg
        {
            get { return isJg; }
            set
            {
                if (isJg != value)
                {
                    isJg = value;
                    OnPropertyChanged("IsJg");
                }
            }
        }

        private bool isJp;
        /// <summary>
        /// 是否甲供
        /// </summary>
        public bool IsJp
        {
            get { return isJp; }
            set
            {
                if (isJp != value)
                {
                    isJp = value;
                    OnPropertyChanged("IsJp");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, IsLock raises the change event even when the value is
        /// unchanged.
        /// </summary>
        private bool _IsLock;
        /// <summary>
        /// 是否锁定，如果锁定不允许修改或者删除
        /// </summary>
        public bool IsLock
        {
            get { return _IsLock; }
            set
            {
                _IsLock = value;
                OnPropertyChanged("IsLock");
            }
        }

        private bool isPb;
        /// <summary>
        /// 控制材料 1表示是控制材料
        /// </summary>
        public bool IsPb
        {
            get { return isPb; }
            set
            {
                if (isPb != value)
                {
                    isPb = value;
                    OnPropertyChanged("IsPb");
                }
            }
        }

        private bool isPbfz;
        /// <summary>
        /// 是否是品牌系列材料
        /// </summary>
        public bool IsPbfz
        {
            get { return isPbfz; }
            set
            {
                if (isPbfz != value)
                {
                    isPbfz = value;
                    OnPropertyChanged("IsPbfz");
                }
            }
        }

        private bool isZg;
        /// <summary>
        /// 是否暂估
        /// </summary>
        public bool IsZg
        {
            get { return isZg; }
            set
            {
                if (isZg != value)
                {
                    isZg = value;
                    OnPropertyChanged("IsZg");
                }
            }
        }

        private bool isZstz;
        /// <summary>
        /// 是否不计税
        /// </summary>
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

        private bool isZycl = false;
        /// <summary>
        /// 是否自有材料
        /// </summary>
        public bool IsZycl
        {
            get { return isZycl; }
            set
            {
                if (isZycl != value)
                {
                    isZycl = value;
                    OnPropertyChanged("IsZycl");
                }
            }
        }

        /// <summary>
        /// 键值
        /// </summary>
        public ulong Key
        {
            get { return (ulong)RcjID; }
            set { }
        }

        private string mc;
        /// <summary>
        /// 名称
        /// </summary>
        public string Mc
        {
            get { return mc; }
            set
            {
                if (mc != value)
                {
                    mc = value.Left(255);
                    // The same "独" rule as in Dw applies here. The parent receives the truncated
                    // name in both Mc and Zhmc.
                    if (DeParent != null && DeParent.Zmlb == "独" && bh == DeParent.Bh && RcjLb == 2)
                    {
                        // 对应的行
                        DeParent.Mc = mc;
                        DeParent.Zhmc = mc;
                    }
                    OnPropertyChanged("Mc");
                }
            }
        }

        [NonSerialized]
        private ZaoJia_GC_Dezc next;
        /// <summary>
        /// 后继材料
        /// </summary>
        public ZaoJia_GC_Dezc Next
        {
            get { return next; }
            set
            {
                next = value;
            }
        }

        private int pbLb;
        /// <summary>
        /// 品牌类型 0表示没有品牌,1表示通用品牌 2表示专用品牌 3表示指定产地 4指定供应商
        /// </summary>
        public int PbLb
        {
            get { return pbLb; }
            set
            {
                if (pbLb != value)
                {
                    pbLb = value;
                    OnPropertyChanged("PbLb");
                }
            }
        }


        [NonSerialized]
        private ZaoJia_GC_Dezc pbParent;
        /// <summary>
        /// 控制材料父亲
        /// </summary>
        public ZaoJia_GC_Dezc PbParent
        {
            get { return pbParent; }
            set
            {
                pbParent = value;
            }
        }
        private int specLb;
        /// <summary>
        /// 专用材料类别 0表示没有品牌,1表示尤文帕斯 2表示氩气
        /// </summary>
        public int SpecLB
        {
            get { return specLb; }
            set
            {
                if (specLb != value)
                {
                    specLb = value;
                    OnPropertyChanged("SpecLB");
                }
            }
        }

        private string pinpai;
        /// <summary>
        /// 品牌
        /// </summary>
        public string Pinpai
        {
            get { return pinpai; }
            set
            {
                if (pinpai != value)
                {
                    pinpai = value;
                    OnPropertyChanged("Pinpai");
                }
            }
        }

        private int _RcjID;
        /// <summary>
        /// 主材库ID
        /// </summary>
        public int RcjID
        {
            get { return _RcjID; }
            set
            {
                if (_RcjID != value)
                {
                    _RcjID = value;
                    OnPropertyChanged("RcjID");
                }
            }
        }

        /// <summary>
        /// 主材库品牌ID
        /// </summary>
        public int RcjID_pb { get; set; }

        private int rcjlb;
        /// <summary>
        /// 主材库类别 1为独立材料，2为主材
        /// </summary>
        public int RcjLb
        {
            get { return rcjlb; }
            set
            {
                if (rcjlb != value)
                {
                    rcjlb = value;
                    OnPropertyChanged("RcjLb");
                }
            }
        }

        private int rcjlbMx;
        /// <summary>
        /// 主材库类别明细 材料，安装人工，电力资源费，自有，农民工
        /// 1  2  3 10  0
        /// 材料，安装人工，电力资源费，自有，农民工
        /// </summary>
        public int RcjLbMx
        {
            get { return rcjlbMx; }
            set
            {
                if (rcjlbMx != value)
                {
                    rcjlbMx = value;
                    OnPropertyChanged("RcjLbMx");
                }
            }
        }

        private int scBj;
        /// <summary>
        /// 生产标记
        /// </summary>
        public int ScBj
        {
            get { return scBj; }
            set
            {
                if (scBj != value)
                {
                    scBj = value;
                    OnPropertyChanged("ScBj");
                }
            }
        }

        private decimal scxs;
        /// <summary>
        ///生产系数
        /// </summary>
        public decimal Scxs
        {
            get { return scxs; }
            set
            {
                if (scxs != value)
                {
                    scxs = value;
                    OnPropertyChanged("Scxs");
                }
            }
        }

        /// <summary>
        /// 审核标记
        /// </summary>
        public int ShBj { get; set; }

        /// <summary>
        /// 顺序号
        /// </summary>
        public double Sjxh { get; set; }

        private decimal sl;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Sl
        {
            get { return sl; }
            set
            {
                if (sl != value)
                {
                    // Quantity is rounded to 6 places with half-away-from-zero rounding.
                    sl = Math.Round(value, 6, MidpointRounding.AwayFromZero);
                    OnPropertyChanged("Sl");
                }
            }
        }

        private decimal xhj;
        /// <summary>
        /// 施工合价
        /// </summary>
        public decimal XHj
        {
            get { return xhj; }
            set
            {
                if (xhj != value)
                {
                    xhj = value;
                    OnPropertyChanged("XHj");
                }
            }
        }

        private decimal xxj;
        /// <summary>
        /// 限价
        /// </summary>
        public decimal Xxj
        {
            get { return xxj; }
            set
            {
                if (xxj != value)
                {
                    xxj = value;
                    OnPropertyChanged("Xxj");
                }
            }
        }

        /// <summary>
        /// 子建议书ID
        /// </summary>
        public int Ysid { get; set; }

        /// <summary>
        /// 参考子建议书Id 为了处理工料分析引用的材料删除原材料库的情况
        /// </summary>
        public int Ysid_Gl { get; set; }

        private string zldj;
        /// <summary>
        /// 主料单价
        /// </summary>
        public string Zldj
        {
            get { return zldj; }
            set
            {
                if (zldj != value)
                {
                    zldj = value;
                    OnPropertyChanged("Zldj");
                }
            }
        }


        private decimal xishu;
        /// <summary>
        /// 原定额系数
        /// 会签过消老工程用，和文件里的定额系数是一样的
        /// </summary>
        public decimal XiShu
        {
            get { return xishu; }
            set
            {
                if (xishu != value)
                {
                    xishu = value;
                    OnPropertyChanged("XiShu");
                }
            }
        }

        /// <summary>
        /// 实际数量 用于计算指标
        /// </summary>
        public decimal Sjsl { get; set; }

        /// <summary>
        /// 不折前数量
        /// </summary>
        public decimal Bzqsl { get; set; }

        private string _Tzbz;
		/// <summary>
        /// 调整备注
        ///</summary>
		public string Tzbz
		{
            get { return _Tzbz; }
            set
            {
                if (_Tzbz != value)
                {
                    _Tzbz = value;
                    OnPropertyChanged("Tzbz");
                }
            }
		}

        private decimal _Hsdj;
        /// <summary>
        /// 含税单价
        /// </summary>
        public decimal Hsdj
        {
            get { return _Hsdj; }
            set
            {
                if (_Hsdj != value)
                {
                    _Hsdj = value;
                    OnPropertyChanged("Hsdj");
                }
            }
        }

        private decimal _Sjfl;
        /// <summary>
        /// 税金费率
        /// </summary>
        public decimal Sjfl
        {
            get { return _Sjfl; }
            set
            {
                if (_Sjfl != value)
                {
                    _Sjfl = value;
                    OnPropertyChanged("Sjfl");
                }
            }
        }

        private decimal _Csdj;
        /// <summary>
        /// 除税单价
        /// </summary>
        public decimal Csdj
        {
            get { return _Csdj; }
            set
            {
                if (_Csdj != value)
                {
                    _Csdj = value;
                    OnPropertyChanged("Csdj");
                }
            }
        }

        /// <summary>
        /// The Hsdj2 through Csdj3 values and Dj_Tb are not written to the stream by WriteToStream.
        /// </summary>
        public decimal Hsdj2 { get; set; }

        public decimal Sjfl2 { get; set; }

        public decimal Csdj2 { get; set; }

        public decimal Hsdj3 { get; set; }

        public decimal Sjfl3 { get; set; }

        public decimal Csdj3 { get; set; }

        public decimal Dj_Tb { get; set; }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="toWrite"></param>
        /// <param name="where"></param>
        public static void WriteToStream(ZaoJia_GC_Dezc toWrite, Stream where)
        {
            // The writer is not disposed, so the caller's stream stays open and positioned after
            // this record. Field order here must match ReadFromStream exactly, because the format
            // has no names or lengths apart from the string length prefixes.
            BinaryWriter b = new BinaryWriter(where);
            // Null strings are written as empty strings, so they are read back as empty strings
            // rather than null.
            b.Write(toWrite.Bh ?? String.Empty);
            b.Write(toWrite.Bz ?? String.Empty);

            b.Write(toWrite.Cd ?? String.Empty);
            b.Write(toWrite.ClID ?? String.Empty);

            b.Write(toWrite.DeHj);
            b.Write(toWrite.Dej);

            b.Write(toWrite.DeliveryMode ?? String.Empty);
            b.Write(toWrite.DeliveryPlace ?? String.Empty);
            b.Write(toWrite.Desl);
            b.Write(toWrite.Dw ?? String.Empty);
            b.Write(toWrite.EditFlag);
            b.Write(toWrite.FlBh ?? String.Empty);
            b.Write(toWrite.Gg ?? String.Empty);
            b.Write(toWrite.Gys ?? String.Empty);
            b.Write(toWrite.IsCetz);
            b.Write(toWrite.IsChaiFen);
            b.Write(toWrite.IsFu);
            b.Write(toWrite.IsJg);
            b.Write(toWrite.IsJp);
            b.Write(toWrite.IsLock);
            b.Write(toWrite.IsPb);
            b.Write(toWrite.IsPbfz);
            b.Write(toWrite.IsZg);
            b.Write(toWrite.IsZstz);
            b.Write(toWrite.IsZycl);
            b.Write(toWrite.Mc ?? String.Empty);
            b.Write(toWrite.PbLb);
            b.Write(toWrite.SpecLB);
            b.Write(toWrite.Pinpai ?? String.Empty);
            b.Write(toWrite.RcjID);
            b.Write(toWrite.RcjID_pb);
            b.Write(toWrite.RcjLb);
            b.Write(toWrite.RcjLbMx);
            b.Write(toWrite.ScBj);
            b.Write(toWrite.Scxs);
            b.Write(toWrite.ShBj);
            b.Write(toWrite.Sl);
            b.Write(toWrite.XHj);
            b.Write(toWrite.Xxj);
            b.Write(toWrite.Ysid);
            b.Write(toWrite.Ysid_Gl);

            b.Write(toWrite.Zldj ?? String.Empty);
            b.Write(toWrite.XiShu);

            b.Write(toWrite.Sjsl);
            b.Write(toWrite.Bzqsl);

            b.Write(toWrite.Tzbz ?? String.Empty);
            b.Write(toWrite.Hsdj);
            b.Write(toWrite.Sjfl);
            b.Write(toWrite.Csdj);
        }

        public static ZaoJia_GC_Dezc ReadFromStream(Stream from, int intbanben)
        {
            try
            {
                // Fields are read in the exact order WriteToStream writes them. Setters run during
                // the read, so the string caps and decimal rounding are reapplied to the stored
                // values.
                BinaryReader b = new BinaryReader(from);

                ZaoJia_GC_Dezc toReturn = new ZaoJia_GC_Dezc();

                // The properties are assigned with DeParent still null, so the Dw and Mc setters
                // do not push values to a parent while reading.
                toReturn.Bh = b.ReadString();
                toReturn.Bz = b.ReadString();

                toReturn.Cd = b.ReadString();
                toReturn.ClID = b.ReadString();

                toReturn.DeHj = b.ReadDecimal();
                toReturn.Dej = b.ReadDecimal();

                toReturn.DeliveryMode = b.ReadString();
                toReturn.DeliveryPlace = b.ReadString();

                toReturn.Desl = b.ReadDecimal();
                toReturn.Dw = b.ReadString();
                toReturn.EditFlag = b.ReadInt32();
                toReturn.FlBh = b.ReadString();
                toReturn.Gg = b.ReadString();
                toReturn.Gys = b.ReadString();
                toReturn.IsCetz = b.ReadBoolean();
                toReturn.IsChaiFen = b.ReadBoolean();
                toReturn.IsFu = b.ReadBoolean();
                toReturn.IsJg = b.ReadBoolean();
                toReturn.IsJp = b.ReadBoolean();
                toReturn.IsLock = b.ReadBoolean();
                toReturn.IsPb = b.ReadBoolean();
                toReturn.IsPbfz = b.ReadBoolean();
                toReturn.IsZg = b.ReadBoolean();
                toReturn.IsZstz = b.ReadBoolean();
                toReturn.IsZycl = b.ReadBoolean();
                toReturn.Mc = b.ReadString();
                toReturn.PbLb = b.ReadInt32();
                toReturn.SpecLB = b.ReadInt32();
                toReturn.Pinpai = b.ReadString();
                toReturn.RcjID = b.ReadInt32();
                toReturn.RcjID_pb = b.ReadInt32();
                toReturn.RcjLb = b.ReadInt32();
                toReturn.RcjLbMx = b.ReadInt32();
                toReturn.ScBj = b.ReadInt32();
                toReturn.Scxs = b.ReadDecimal();
                toReturn.ShBj = b.ReadInt32();
                toReturn.Sl = b.ReadDecimal();
                toReturn.XHj = b.ReadDecimal();
                toReturn.Xxj = b.ReadDecimal();
                toReturn.Ysid = b.ReadInt32();
                toReturn.Ysid_Gl = b.ReadInt32();

                toReturn.Zldj = b.ReadString();
                toReturn.XiShu = b.ReadDecimal();

                toReturn.Sjsl = b.ReadDecimal();
                toReturn.Bzqsl = b.ReadDecimal();


                toReturn.Tzbz = b.ReadString();
                toReturn.Hsdj = b.ReadDecimal();
                toReturn.Sjfl = b.ReadDecimal();
                toReturn.Csdj = b.ReadDecimal();


                // Every version branch returns the same object, so intbanben does not change what
                // is read.
                if (intbanben < 800) return toReturn;

                if (intbanben < 801) return toReturn;

                if (intbanben < 804) return toReturn;

                return toReturn;
            }
            catch(Exception ex)
            {
                GlobalZaoJia.WriteLog("反序列化ZaoJia_GC_Dezc出错，原因：" + ex.Message);
                return null;
            }
        }

        // Link fields that the bid-file and summary code of the WinForms program reads: the summary
        // material's code (Rcj_id), the quota's code and number (Bm, Bj), the bill's code (Strfxbm).
        public string Rcj_id { get; set; }
        public string Strfxbm { get; set; }
        public string Bm { get; set; }
        public string Bj { get; set; }
        public int ID { get; set; }
        public bool IsMainBj { get; set; }
        public bool BdgclFlag { get; set; }
    }
}
