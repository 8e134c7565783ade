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
    public class ZaoJia_GC_Jxysj : ModelBase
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
        /// <summary>
        /// _ZjfXxj has no wrapping property here.
        /// </summary>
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
        public decimal SubtotalDirectCost { get; set; }
        public decimal SubtotalLaborFee { get; set; }
        public decimal SubtotalBasicFee { get; set; }
        public decimal SubtotalSafetyFee { get; set; }
        public decimal SubtotalMachineryFee { get; set; }
        public decimal SubtotalFuelFee { get; set; }
        public decimal SubtotalCoalFee { get; set; }
        public decimal SubtotalMainMaterial { get; set; }
        public decimal SubtotalAuxMaterial { get; set; }
        public decimal SubtotalOtherMaterial { get; set; }
        public decimal SubtotalCoal { get; set; }
        public decimal SubtotalElectricity { get; set; }
        public decimal ShuiXxj { get; set; }
        public decimal MuchaiXxj { get; set; }
        #endregion

        /// <summary>
        /// Unit and UnitPrice raise no change notification either.
        /// </summary>
        public string Unit { get; set; }
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Setting the same code again raises no change event.
        /// </summary>
        public string Code
        {
            get { return _Bh; }
            set { if (_Bh != value) { _Bh = value; OnPropertyChanged("Bh"); } }
        }
        public string Name
        {
            get { return _Mc; }
            set { if (_Mc != value) { _Mc = value; OnPropertyChanged("Mc"); } }
        }
        /// <summary>
        /// Decimal comparison is by value, so 1.0 and 1.00 count as equal and raise no event.
        /// </summary>
        public decimal BudgetPrice
        {
            get { return _Ysj; }
            set { if (_Ysj != value) { _Ysj = value; OnPropertyChanged("BudgetPrice"); } }
        }
        public decimal DirectCost
        {
            get { return _Zjf; }
            set { if (_Zjf != value) { _Zjf = value; OnPropertyChanged("DirectCost"); } }
        }
        public decimal LaborFee
        {
            get { return _Dxlf; }
            set { if (_Dxlf != value) { _Dxlf = value; OnPropertyChanged("LaborFee"); } }
        }
        public decimal BasicFee
        {
            get { return _Jcxlf; }
            set { if (_Jcxlf != value) { _Jcxlf = value; OnPropertyChanged("BasicFee"); } }
        }
        public decimal SafetyFee
        {
            get { return _Acfzxlf; }
            set { if (_Acfzxlf != value) { _Acfzxlf = value; OnPropertyChanged("SafetyFee"); } }
        }
        public decimal ExpenseAllowance
        {
            get { return _Bbfy; }
            set { if (_Bbfy != value) { _Bbfy = value; OnPropertyChanged("ExpenseAllowance"); } }
        }
        public decimal AllowanceTotal
        {
            get { return _Bbhj; }
            set { if (_Bbhj != value) { _Bbhj = value; OnPropertyChanged("AllowanceTotal"); } }
        }
        public decimal MachineryFee
        {
            get { return _Jxg; }
            set { if (_Jxg != value) { _Jxg = value; OnPropertyChanged("MachineryFee"); } }
        }
        public decimal FuelFee
        {
            get { return _Trq; }
            set { if (_Trq != value) { _Trq = value; OnPropertyChanged("FuelFee"); } }
        }
        public decimal CoalFee
        {
            get { return _Mq; }
            set { if (_Mq != value) { _Mq = value; OnPropertyChanged("CoalFee"); } }
        }
        public decimal MainMaterial
        {
            get { return _Zy; }
            set { if (_Zy != value) { _Zy = value; OnPropertyChanged("MainMaterial"); } }
        }
        public decimal AuxMaterial
        {
            get { return _Qy; }
            set { if (_Qy != value) { _Qy = value; OnPropertyChanged("AuxMaterial"); } }
        }
        public decimal OtherMaterial
        {
            get { return _Cy; }
            set { if (_Cy != value) { _Cy = value; OnPropertyChanged("OtherMaterial"); } }
        }
        public decimal Coal
        {
            get { return _Mei; }
            set { if (_Mei != value) { _Mei = value; OnPropertyChanged("Coal"); } }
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
        public decimal FuelFeeTransport
        {
            get { return _YlfCcs; }
            set { if (_YlfCcs != value) { _YlfCcs = value; OnPropertyChanged("FuelFeeTransport"); } }
        }
        public decimal ExcavationTotal
        {
            get { return _KbHj; }
            set { if (_KbHj != value) { _KbHj = value; OnPropertyChanged("ExcavationTotal"); } }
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
