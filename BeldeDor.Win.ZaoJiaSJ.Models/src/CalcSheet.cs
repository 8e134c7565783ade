/*
 * Holds one row of a provisional-price sheet as a binary-serializable model that derives from
 * ModelBase and implements IKey. Each property with a backing field compares the incoming value
 * with the stored one and calls the inherited OnPropertyChanged with its own name only when they
 * differ, so assigning the same value again announces nothing. The auto-properties after Remark
 * hold totals and settlement figures but never call OnPropertyChanged, so changes to them are not
 * announced through that path. Key is kept out of binary serialization.
 */
using System;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 暂估价实际表
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Cetzb : ModelBase, IKey
    {

        /// <summary>
        /// NonSerialized makes binary serialization skip this field, so a deserialized instance
        /// reads Key as 0 until a caller assigns it again.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        /// <summary>
        /// A plain pass-through with no change notification, unlike the text and price properties
        /// below.
        /// </summary>
        public ulong Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        public string SerialNo
        {
            get
            { 
                // A null backing field reads as string.Empty, so callers can test Length or
                // concatenate without a null check; assigning null still stores null internally.
                if (_SerialNo == null)
                    return string.Empty;
                return _SerialNo;  
            }
            set
            {
                // String != compares by value, so assigning an equal but separate string instance
                // changes nothing and raises no notification.
                if (_SerialNo != value)
                {
                    // Values longer than 20 characters are dropped silently: the field keeps its
                    // old value and no notification is raised. For example, a 21-character string
                    // leaves SerialNo unchanged, exactly 20 characters is stored, and null passes
                    // this check and is stored.
                    if (value != null && value.Length > 20)
                    {
                        return;
                    }
                    _SerialNo = value;
                    OnPropertyChanged("SerialNo");
                }
            }
        }
        private string _SerialNo;

        /// <summary>
        /// 编号
        /// </summary>
        public string Code
        {
            get { return _Code; }
            set
            {
                // Code and the other text properties apply no length limit, unlike SerialNo, and
                // return null rather than empty when unset.
                if (_Code != value)
                {
                    _Code = value;
                    OnPropertyChanged("Code");
                }
            }
        }
        private string _Code;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _Name;

        /// <summary>
        /// 规格
        /// </summary>
        public string Specification
        {
            get { return _Specification; }
            set
            {
                if (_Specification != value)
                {
                    _Specification = value;
                    OnPropertyChanged("Specification");
                }
            }
        }
        private string _Specification;

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _Unit; }
            set
            {
                if (_Unit != value)
                {
                    _Unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }
        private string _Unit;

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            get { return _Quantity; }
            set
            {
                // Decimal != compares numeric value only, so changing 1.0m to 1.00m counts as
                // equal: the field keeps its old scale and no notification is raised. The same
                // holds for every decimal property here.
                if (_Quantity != value)
                {
                    _Quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        private decimal _Quantity;

        /// <summary>
        /// 投标单价
        /// </summary>
        public decimal QuoteUnitPrice
        {
            get { return _QuoteUnitPrice; }
            set
            {
                if (_QuoteUnitPrice != value)
                {
                    _QuoteUnitPrice = value;
                    OnPropertyChanged("QuoteUnitPrice");
                }
            }
        }
        private decimal _QuoteUnitPrice;

        /// <summary>
        /// 基准单价
        /// </summary>
        public decimal BaseUnitPrice
        {
            get { return _BaseUnitPrice; }
            set
            {
                if (_BaseUnitPrice != value)
                {
                    _BaseUnitPrice = value;
                    OnPropertyChanged("BaseUnitPrice");
                }
            }
        }
        private decimal _BaseUnitPrice;

        /// <summary>
        /// 采购价
        /// </summary>
        public decimal PurchasePrice
        {
            get { return _PurchasePrice; }
            set
            {
                if (_PurchasePrice != value)
                {
                    _PurchasePrice = value;
                    OnPropertyChanged("PurchasePrice");
                }
            }
        }
        private decimal _PurchasePrice;

        /// <summary>
        /// 确认价
        /// </summary>
        public decimal ConfirmedPrice
        {
            get { return _ConfirmedPrice; }
            set
            {
                if (_ConfirmedPrice != value)
                {
                    _ConfirmedPrice = value;
                    OnPropertyChanged("ConfirmedPrice");
                }
            }
        }
        private decimal _ConfirmedPrice;

        /// <summary>
        /// 风险系数
        /// </summary>
        public decimal RiskCoefficient
        {
            get { return _RiskCoefficient; }
            set
            {
                if (_RiskCoefficient != value)
                {
                    _RiskCoefficient = value;
                    OnPropertyChanged("RiskCoefficient");
                }
            }
        }
        private decimal _RiskCoefficient;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set
            {
                if (_Remark != value)
                {
                    _Remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }
        /// <summary>
        /// Remark is the last property that raises a notification; the members after it are plain
        /// auto-properties.
        /// </summary>
        private string _Remark;

        /// <summary>
        /// 是不是暂估材料包括在明细表
        /// </summary>
        public bool IsMainMaterial { get; set; }
        /// <summary>
        /// 暂估价表投标单价
        /// </summary>
        public decimal QuoteUnitPriceTotal { get; set; }
        /// <summary>
        /// 投标单价
        /// </summary>
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// 暂估价数量
        /// </summary>
        public decimal QuoteQuantity { get; set; }
        /// <summary>
        /// 合价
        /// </summary>
        public decimal QuoteSubtotal { get; set; }//暂估价的合价

        #region 系统添加暂定价在正式项目使用

        /// <summary>
        /// 调差
        /// </summary>
        public decimal CostUnitPrice { get; set; }
        /// <summary>
        /// 结算单价
        /// </summary>
        public decimal CalcUnitPrice { get; set; }
        /// <summary>
        /// 合价
        /// </summary>
        public decimal SubtotalDiff { get; set; }
        /// <summary>
        /// 合价（含税）
        /// </summary>
        public decimal SubtotalDiffRate { get; set; }
        /// <summary>
        /// 偏差说明
        /// </summary>
        public decimal DiffDescription { get; set; }
        #endregion
    }
}
