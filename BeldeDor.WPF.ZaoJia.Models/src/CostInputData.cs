using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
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
    /// Serializable input row; public backing fields are serialized directly, and each wrapping
    /// property raises a change only when the value differs.
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_Jxysj : ModelBase
    {
        #region 成员定义
        /// <summary>
        /// Backing fields are public, so writing them directly skips change notification and bound
        /// views stay stale.
        /// </summary>
        public string _Bh;
        public string _Mc;
        public decimal _Ysj;
        public decimal _Zjf;
        public decimal _ZjfXxj;
        public decimal _Dxlf;
        public decimal _Jcxlf;
        public decimal _Acfzxlf;
        public decimal _Bbfy;
        public decimal _Bbhj;
        public decimal _Jxg;
        public decimal _Trq;
        public decimal _Mq;
        public decimal _Zy;
        public decimal _Qy;
        public decimal _Cy;
        public decimal _Mei;
        public decimal _Dian;
        public decimal _Shui;
        public decimal _Muchai;
        public decimal _YlfCcs;
        public decimal _KbHj;
        #endregion

        #region 小计
        /// <summary>
        /// Subtotals are plain auto-properties and raise no change notification, so bound views do
        /// not refresh when they are set.
        /// </summary>
        public decimal ZjfXxj { get; set; }
        public decimal DxlfXxj { get; set; }
        public decimal JcxlfXxj { get; set; }
        public decimal AcfzxlfXxj { get; set; }
        public decimal JxgXxj { get; set; }
        public decimal TrqXxj { get; set; }
        public decimal MqXxj { get; set; }
        public decimal ZyXxj { get; set; }
        public decimal QyXxj { get; set; }
        public decimal CyXxj { get; set; }
        public decimal MeiXxj { get; set; }
        public decimal DianXxj { get; set; }
        public decimal ShuiXxj { get; set; }
        public decimal MuchaiXxj { get; set; }
        #endregion

        /// <summary>
        /// Dw and Dej raise no change notification either.
        /// </summary>
        public string Dw { get; set; }
        public decimal Dej { get; set; }

        /// <summary>
        /// Setting the same code again raises no change event.
        /// </summary>
        public string Bh
        {
            get { return _Bh; }
            set { if (_Bh != value) { _Bh = value; OnPropertyChanged("Bh"); } }
        }
        public string Mc
        {
            get { return _Mc; }
            set { if (_Mc != value) { _Mc = value; OnPropertyChanged("Mc"); } }
        }
        /// <summary>
        /// Decimal comparison is by value, so 1.0 and 1.00 count as equal and raise no event.
        /// </summary>
        public decimal Ysj
        {
            get { return _Ysj; }
            set { if (_Ysj != value) { _Ysj = value; OnPropertyChanged("Ysj"); } }
        }
        public decimal Zjf
        {
            get { return _Zjf; }
            set { if (_Zjf != value) { _Zjf = value; OnPropertyChanged("Zjf"); } }
        }
        public decimal Dxlf
        {
            get { return _Dxlf; }
            set { if (_Dxlf != value) { _Dxlf = value; OnPropertyChanged("Dxlf"); } }
        }
        public decimal Jcxlf
        {
            get { return _Jcxlf; }
            set { if (_Jcxlf != value) { _Jcxlf = value; OnPropertyChanged("Jcxlf"); } }
        }
        public decimal Acfzxlf
        {
            get { return _Acfzxlf; }
            set { if (_Acfzxlf != value) { _Acfzxlf = value; OnPropertyChanged("Acfzxlf"); } }
        }
        public decimal Bbfy
        {
            get { return _Bbfy; }
            set { if (_Bbfy != value) { _Bbfy = value; OnPropertyChanged("Bbfy"); } }
        }
        public decimal Bbhj
        {
            get { return _Bbhj; }
            set { if (_Bbhj != value) { _Bbhj = value; OnPropertyChanged("Bbhj"); } }
        }
        public decimal Jxg
        {
            get { return _Jxg; }
            set { if (_Jxg != value) { _Jxg = value; OnPropertyChanged("Jxg"); } }
        }
        public decimal Trq
        {
            get { return _Trq; }
            set { if (_Trq != value) { _Trq = value; OnPropertyChanged("Trq"); } }
        }
        public decimal Mq
        {
            get { return _Mq; }
            set { if (_Mq != value) { _Mq = value; OnPropertyChanged("Mq"); } }
        }
        public decimal Zy
        {
            get { return _Zy; }
            set { if (_Zy != value) { _Zy = value; OnPropertyChanged("Zy"); } }
        }
        public decimal Qy
        {
            get { return _Qy; }
            set { if (_Qy != value) { _Qy = value; OnPropertyChanged("Qy"); } }
        }
        public decimal Cy
        {
            get { return _Cy; }
            set { if (_Cy != value) { _Cy = value; OnPropertyChanged("Cy"); } }
        }
        public decimal Mei
        {
            get { return _Mei; }
            set { if (_Mei != value) { _Mei = value; OnPropertyChanged("Mei"); } }
        }
        /// <summary>
        /// Dian, Shui and Muchai keep their short field names as the public property names used in
        /// change events.
        /// </summary>
        public decimal Dian
        {
            get { return _Dian; }
            set { if (_Dian != value) { _Dian = value; OnPropertyChanged("Dian"); } }
        }
        public decimal Shui
        {
            get { return _Shui; }
            set { if (_Shui != value) { _Shui = value; OnPropertyChanged("Shui"); } }
        }
        public decimal Muchai
        {
            get { return _Muchai; }
            set { if (_Muchai != value) { _Muchai = value; OnPropertyChanged("Muchai"); } }
        }
        /// <summary>
        /// The event name must match the property name exactly or bindings will not refresh.
        /// </summary>
        public decimal YlfCcs
        {
            get { return _YlfCcs; }
            set { if (_YlfCcs != value) { _YlfCcs = value; OnPropertyChanged("YlfCcs"); } }
        }
        public decimal KbHj
        {
            get { return _KbHj; }
            set { if (_KbHj != value) { _KbHj = value; OnPropertyChanged("KbHj"); } }
        }
    }

    /// <summary>
    /// One bill row; UnitAmount and Quantity 1 to 10 pair by index with Name1 to Name10 of the
    /// owning summary.
    /// </summary>
    public class QuotaMaterialBillItem
    {
        public string Section { get; set; }
        public string SeqNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal UnitAmount1 { get; set; }
        public decimal UnitAmount2 { get; set; }
        public decimal UnitAmount3 { get; set; }
        public decimal UnitAmount4 { get; set; }
        public decimal UnitAmount5 { get; set; }
        public decimal UnitAmount6 { get; set; }
        public decimal UnitAmount7 { get; set; }
        public decimal UnitAmount8 { get; set; }
        public decimal UnitAmount9 { get; set; }
        public decimal UnitAmount10 { get; set; }
        public decimal Quantity1 { get; set; }
        public decimal Quantity2 { get; set; }
        public decimal Quantity3 { get; set; }
        public decimal Quantity4 { get; set; }
        public decimal Quantity5 { get; set; }
        public decimal Quantity6 { get; set; }
        public decimal Quantity7 { get; set; }
        public decimal Quantity8 { get; set; }
        public decimal Quantity9 { get; set; }
        public decimal Quantity10 { get; set; }
        public decimal Total { get; set; }
        public decimal CalculationBasisRatio { get; set; }
        public decimal Fybl { get; set; }
        public string Remarks { get; set; }
        public string Code { get; set; }
        public string FinanceBudgetQuantity { get; set; }
        public string FinanceBudgetAmount { get; set; }
        public int ResourceCategory { get; set; }
    }
    public class QuotaSummary
    {
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public string Name5 { get; set; }
        public string Name6 { get; set; }
        public string Name7 { get; set; }
        public string Name8 { get; set; }
        public string Name9 { get; set; }
        public string Name10 { get; set; }
        public List<QuotaMaterialBillItem> QuotaBillItems { get; set; }
        public List<QuotaMaterialBillItem> QuotaResourceItems { get; set; }

        public List<QuotaMaterialBillItem> ResourceItems { get; set; }
        /// <summary>
        /// All three row lists start empty so a summary with no rows still binds.
        /// </summary>
        public QuotaSummary()
        {
            this.QuotaBillItems = new List<QuotaMaterialBillItem>();
            this.QuotaResourceItems = new List<QuotaMaterialBillItem>();
            this.ResourceItems = new List<QuotaMaterialBillItem>();
        }
    }

}
