using System;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJiaDb.Common;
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
    /// 工程 经济措施
    /// </summary>
    [Serializable]
    public partial class ZaoJia_GC_Jjcx : IKey
    {
        /// <summary>
        /// Not serialized, so after deserialization Key reads 0 until it is assigned again.
        /// </summary>
        [NonSerialized]
        private ulong key;

        /// <summary>
        /// 费率
        /// </summary>
        public decimal Fl { get; set; }

        /// <summary>
        /// 费用编号
        /// </summary>
        public string FyBh { get; set; }

        /// <summary>
        /// 费用名称
        /// </summary>
        public string FyMc { get; set; }

        /// <summary>
        /// 取费工种ID
        /// </summary>
        public int Qfid { get; set; }

        public bool IsZhdj { get; set; }

        public string Jsgs { get; set; }

        public int jsxh { get; set; }

        public string Jsyj { get; set; }

        public string Sjgs { get; set; }

        public double sjxh { get; set; }

        /// <summary>
        /// String fields start empty rather than null. Fl, Qfid and the ordering numbers start at
        /// 0.
        /// </summary>
        public ZaoJia_GC_Jjcx()
        {
            FyBh = string.Empty;
            FyMc = string.Empty;
            Jsyj = string.Empty;
            Jsgs = string.Empty;
            Sjgs = string.Empty;
        }

        public ulong Key
        {
            get
            {
                return key;
            }
            set
            {
                this.key = value;
            }
        }

        /// <summary>The same as FyBh and FyMc, under the names some callers use.</summary>
        public string Bh { get { return FyBh; } set { FyBh = value; } }
        public string Mc { get { return FyMc; } set { FyMc = value; } }
    }
}
