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
    /// 定额 章节表
    /// </summary>
    public partial class ZaoJia_De_Detree:ModelBase
    {
        /// <summary>
        /// 定额唯一标识
        /// </summary>
        public string DekID { get; set; }
        /// <summary>
        /// 定额编码
        /// </summary>
        public string Debh { get; set; }
        /// <summary>
        /// 非标题的次级节点数目
        /// </summary>
        public int Fbcch { get; set; }
        /// <summary>
        /// 顺序号
        /// </summary>
        public double Sjxh { get; set; }
        /// <summary>
        /// 章节号
        /// </summary>
        public string Zjh { get; set; }
        /// <summary>
        /// 节点标题
        /// </summary>
        public string ZjMc { get; set; }
        /// <summary>
        /// 是否默认
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// 向前引用节点的编号
        /// </summary>
        public string ForwardZjh { get; set; }
    }
}
