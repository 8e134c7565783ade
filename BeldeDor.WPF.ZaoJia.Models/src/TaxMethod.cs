using System.Collections.Generic;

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
    /// 计费方法
    /// 建筑安装结合方法,分开计算方法
    /// </summary>
    public partial class Jsff
    {
        /// <summary>
        /// 计价方法的名称
        /// </summary>
        public EnumJSFF eJsff;

        /// <summary>
        /// 基价程序费率列表
        /// </summary>
        public List<JjcxFl> JjcxFlList;

        /// <summary>
        /// 计价文件-markup 表
        /// </summary>
        public List<CsFl> CsFlList;

        /// <summary>
        /// 国家计价文件费率列表 key:对应Markup 表名
        /// </summary>
        public Dictionary<string, List<GfFl>> GfFlList;
        public List<PricingFeeCategory> jjcxFlBcs;
        // 组号 (ZH), 编号 (ID), 工程类别 (Gclb) and 专业类别 (zylb) of the tax method, as the system upgrade reads them.
        public int ID;
        public string ZH;
        public string Gclb;
        public int zylb;
        /// <summary>
        /// All collections start empty so a new tax method can be filled without null checks.
        /// </summary>
        public Jsff()
        {
            this.CsFlList = new List<CsFl>();
            this.GfFlList = new Dictionary<string, List<GfFl>>();
            this.JjcxFlList = new List<JjcxFl>();
            this.jjcxFlBcs = new List<PricingFeeCategory>();
        }
    }
}
