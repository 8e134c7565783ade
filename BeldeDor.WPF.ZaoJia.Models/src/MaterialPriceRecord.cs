#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif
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
    /// 设备材料价格表
    /// </summary>
    [Serializable]
    public class MaterialPriceRecord : ModelBase, IKey
    {
        public MaterialPriceRecord()
        {
        }

        /// <summary>
        /// [NonSerialized] keeps _Key out of binary serialization, so a deserialized record comes
        /// back with Key 0 and needs a new key assigned before it is used.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        /// <summary>
        /// 序号
        /// </summary>
        private string _Xh;
        public string Xh
        {
            // Null is returned as an empty string, so bound views and callers never see null even
            // while the field is unset.
            get { return _Xh ?? string.Empty; }
            set
            {
                // A value longer than 20 characters is dropped without an error or notification,
                // so the old value stays and a bound view keeps showing it. A null value throws
                // here when it differs from the current value, because Length is read after the
                // inequality test passes.
                if (_Xh != value && value.Length <= 20)
                {
                    _Xh = value;
                    OnPropertyChanged("Xh");
                }
            }
        }
        /// <summary>
        /// 编号
        /// </summary>
        private string _Bh;
        public string Bh
        {
            get { return _Bh ?? string.Empty; }
            set
            {
                // Same 20-character cap as Xh. An overlong value is ignored without notice, and
                // null throws when it differs from the current value.
                if (_Bh != value && value.Length <= 20)
                {
                    _Bh = value;
                    OnPropertyChanged("Bh");
                }
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _Bz;
        public string Bz
        {
            get { return _Bz ?? string.Empty; }
            set
            {
                // Notes are capped at 255 characters. A longer value is discarded and the previous
                // text is kept.
                if (_Bz != value && value.Length <= 255)
                {
                    _Bz = value;
                    OnPropertyChanged("Bz");
                }
            }
        }
        /// <summary>
        /// 产地
        /// </summary>
        private string _Cd;
        public string Cd
        {
            get { return _Cd ?? string.Empty; }
            set
            {
                // No length cap here, unlike Xh or Mc, and null is accepted and then read back as
                // an empty string.
                if (_Cd != value)
                {
                    _Cd = value;
                    OnPropertyChanged("Cd");
                }
            }
        }
        /// <summary>
        /// 供货方式
        /// </summary>
        private string _DeliveryMode;
        public string DeliveryMode
        {
            get { return _DeliveryMode ?? string.Empty; }
            set
            {
                if (_DeliveryMode != value)
                {
                    _DeliveryMode = value;
                    OnPropertyChanged("DeliveryMode");
                }
            }
        }
        /// <summary>
        /// 交货地点
        /// </summary>
        private string _DeliveryPlace;
        public string DeliveryPlace
        {
            get { return _DeliveryPlace ?? string.Empty; }
            set
            {
                if (_DeliveryPlace != value)
                {
                    _DeliveryPlace = value;
                    OnPropertyChanged("DeliveryPlace");
                }
            }
        }
        /// <summary>
        /// 单价
        /// </summary>
        private decimal _Dj;
        public decimal Dj
        {
            get { return _Dj; }
            set
            {
                // The change is raised only when the value really differs, so setting the same
                // price again does not trigger the views bound to Dj.
                if (_Dj != value)
                {
                    _Dj = value;
                    OnPropertyChanged("Dj");
                }
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        private string _Dw;
        public string Dw
        {
            get { return _Dw ?? string.Empty; }
            set
            {
                // The unit is capped at 20 characters. A longer value leaves the old unit in place
                // with no notification.
                if (_Dw != value && value.Length <= 20)
                {
                    _Dw = value;
                    OnPropertyChanged("Dw");
                }
            }
        }
        /// <summary>
        /// 规格
        /// </summary>
        private string _Gg;
        public string Gg
        {
            get { return _Gg ?? string.Empty; }
            set
            {
                // The specification is capped at 255 characters. A longer value is ignored.
                if (_Gg != value && value.Length <= 255)
                {
                    _Gg = value;
                    OnPropertyChanged("Gg");
                }
            }
        }

        /// <summary>
        /// 供应商
        /// </summary>
        private string _Gys;
        public string Gys
        {
            get { return _Gys ?? string.Empty; }
            set
            {
                if (_Gys != value)
                {
                    _Gys = value;
                    OnPropertyChanged("Gys");
                }
            }
        }

        /// <summary>
        /// 合价
        /// </summary>
        private decimal _Hj;
        public decimal Hj
        {
            get { return _Hj; }
            set
            {
                if (_Hj != value)
                {
                    // Hj is stored as given and is not computed from Dj and Sl, so a caller that
                    // changes the price or quantity has to set the total too.
                    _Hj = value;
                    OnPropertyChanged("Hj");
                }
            }
        }

        /// <summary>
        /// These auto-properties raise no change notification, so a bound view will not refresh
        /// when they are set in code.
        /// </summary>
        public bool IsOwnerSupplied { get; set; }
        public bool IsFeatured { get; set; }
        /// <summary>
        /// 是否主材设备
        /// </summary>
        public bool IsMainMaterial{ get; set; }
        public bool IsProvisional { get; set; }

        public string ClassId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Mc;
        public string Mc
        {
            get { return _Mc ?? string.Empty; }
            set
            {
                // The name is capped at 255 characters. A longer value is ignored and null throws
                // when it differs from the current value.
                if (_Mc != value && value.Length <= 255)
                {
                    _Mc = value;
                    OnPropertyChanged("Mc");
                }
            }
        }

        /// <summary>
        /// 品牌
        /// </summary>
        private string _Pinpai;
        public string Pinpai
        {
            get { return _Pinpai ?? string.Empty; }
            set
            {
                if (_Pinpai != value)
                {
                    _Pinpai = value;
                    OnPropertyChanged("Pinpai");
                }
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private decimal _Sl;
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

        /// <summary>
        /// 填报单价
        /// </summary>
        public decimal BidUnitPrice { get; set; }

        /// <summary>
        /// 填报数量
        /// </summary>
        public decimal BidQuantity { get; set; }

        /// <summary>
        /// 质量等级
        /// </summary>
        private string _Zldj;
        public string Zldj
        {
            get { return _Zldj ?? string.Empty; }
            set
            {
                if (_Zldj != value)
                {
                    _Zldj = value;
                    OnPropertyChanged("Zldj");
                }
            }
        }

        /// <summary>
        /// 设备折扣
        /// </summary>
        private string _Sbzk;
        public string Sbzk
        {
            get { return _Sbzk ?? string.Empty; }
            set
            {
                if (_Sbzk != value)
                {
                    _Sbzk = value;
                    OnPropertyChanged("Sbzk");
                }
            }
        }

        /// <summary>
        /// 设备所在位置
        /// </summary>
        private string _SbszPlace;
        public string SbszPlace
        {
            get { return _SbszPlace ?? string.Empty; }
            set
            {
                if (_SbszPlace != value)
                {
                    _SbszPlace = value;
                    OnPropertyChanged("SbszPlace");
                }
            }
        }

        /// <summary>
        /// 增减费
        /// </summary>
        private decimal _Zjf;
        public decimal Zjf
        {
            get { return _Zjf; }
            set
            {
                if (_Zjf != value)
                {
                    _Zjf = value;
                    OnPropertyChanged("Zjf");
                }
            }
        }

        /// <summary>
        /// Key is not serialized and raises no change notification. Setting it always overwrites
        /// the value, even when it is unchanged.
        /// </summary>
        public ulong Key
        {
            get
            {
                return _Key;
            }
            set
            {
                this._Key = value;
            }
        }

    }
}
