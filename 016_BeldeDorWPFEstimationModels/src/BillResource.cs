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
    /// Plain resource row without change notification. ItemId's field is not serialized, so after
    /// deserialization ItemId is null while every other value is kept.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_QdRcj
    {
        /// <summary>
        /// 清单ysid
        /// </summary>
        public int Ysid { get; set; }
        public int LaborMaterialType { get; set; }
        public int LaborMaterialSubType { get; set; }
        public bool IsSelected { get; set; }

        public string Name { get; set; }

        public string Spec { get; set; }

        public string Code { get; set; }

        [NonSerialized]
        private string clID;
        public string ItemId
        {
            get { return clID; }
            // Assigning the same value returns early.
            set { if (value == clID) return; clID = value; }
        }

        public string Unit { get; set; }

        public decimal Quantity { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal UnitTotal { get; set; }

        public decimal BaseAmount { get; set; }

        public decimal TotalAmount { get; set; }

        public bool IsMainMaterial { get; set; }

        public bool IsSupplied { get; set; }

        public bool IsMarketPrice { get; set; }

        public bool IsPriceBased { get; set; }
    }
}
