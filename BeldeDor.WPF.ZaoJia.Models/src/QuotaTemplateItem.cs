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
    /// Only IsChoose and IsHasXz raise change notifications. Bound views do not see changes to the
    /// other properties.
    /// </summary>
    public class ZaoJia_GC_Mbgj : ModelBase
    {
        #region 属性
        public string Remark { get; set; }
        public string Debh { get; set; }
        public string Debh_hnt { get; set; }
        public int QuotaId { get; set; }
        public int QuotaIdMix { get; set; }
        public string QuotaKey { get; set; }
        public int ItemType { get; set; }
        public decimal Quantity { get; set; }
        public string Demc { get; set; }
        public string Unit { get; set; }
        public decimal UnitPrice { get; set; }
        public bool IsSystem { get; set; }
        private bool _IsChoose;
        public bool IsChoose
        {
            get { return _IsChoose; }
            set { if (_IsChoose != value) { _IsChoose = value; OnPropertyChanged("IsChoose"); } }
        }
        private bool _IsHasXz;
        public bool IsHasXz
        {
            get { return _IsHasXz; }
            set { if (_IsHasXz != value) { _IsHasXz = value; OnPropertyChanged("IsHasXz"); } }
        }
        public string DynamicCondition
        {
            get;
            set;
        }
        #endregion
    }
}
