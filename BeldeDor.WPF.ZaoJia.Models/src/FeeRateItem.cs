#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Fee rate row. Only FeeRate raises change notification; the other properties are plain.
    /// </summary>
    public class FeeRateItem : ModelBase
    {

        public string Remark { get; set; }
        public string ReferenceRate { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        public string Region { get; set; }

        private decimal _FL=0;

        /// <summary>
        /// 费率
        /// </summary>
        public decimal FeeRate
        {
            set
            {
                // Skips notification when the value is equal, so re-entering the same rate does
                // not trigger recalculation through bindings. FeeRate starts at 0 until set.
                if (_FL != value)
                {
                    _FL = value;
                    OnPropertyChanged("FeeRate"); 
                }
            }
            get
            {
                return _FL;
            }
            
        }
        

      
        public string ProjectType { get; set; }
        /// <summary>
        /// 是否为多费率
        /// </summary>
        public bool IsMultiRate { get; set; }

        /// <summary>
        /// 计算基础(简称)
        /// </summary>
        public string CalcBasis { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Title { get; set; }
    }
}
