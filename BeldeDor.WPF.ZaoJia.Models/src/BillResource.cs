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
    /// Plain resource row without change notification. ClID's field is not serialized, so after
    /// deserialization ClID is null while every other value is kept.
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_QdRcj
    {
        /// <summary>
        /// 清单ysid
        /// </summary>
        public int Ysid { get; set; }
        public int RcjLb { get; set; }
        public int RcjLbMx { get; set; }
        public bool IsSelected { get; set; }

        public string Mc { get; set; }

        public string Gg { get; set; }

        public string Bh { get; set; }

        [NonSerialized]
        private string clID;
        public string ClID
        {
            get { return clID; }
            // Assigning the same value returns early.
            set { if (value == clID) return; clID = value; }
        }

        public string Dw { get; set; }

        public decimal Sl { get; set; }

        public decimal Dej { get; set; }

        public decimal Xxj { get; set; }

        public decimal DeHj { get; set; }

        public decimal XHj { get; set; }

        public bool IsZycl { get; set; }

        public bool IsSupplied { get; set; }

        public bool IsMarketPrice { get; set; }

        public bool IsPriceBased { get; set; }

        public bool IsZg { get; set; }

        public bool IsLock { get; set; }
    }
}
