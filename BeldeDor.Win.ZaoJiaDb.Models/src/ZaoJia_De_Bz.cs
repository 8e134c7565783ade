using System.ComponentModel.DataAnnotations;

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
    /// 模板册说明
    /// </summary>
    public partial class ZaoJia_De_Bz:ModelBase
    {
        /// <summary>
        /// 备注编号
        /// </summary>
        public string BzBh { get; set; }
        /// <summary>
        /// 备注说名
        /// </summary>
        public string BzSm { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string ThMc { get; set; }

        /// <summary>
        /// Although the class derives from ModelBase, none of its members raises PropertyChanged.
        /// </summary>
        public string DekID { get; set; }
    }
}
