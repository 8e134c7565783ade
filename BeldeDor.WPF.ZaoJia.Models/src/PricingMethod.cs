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
    /// 计价方法
    /// </summary>
    public class Jjff
    {
        public EnumJJFF eJjff;

        /// <summary>
        /// 计价程序
        /// </summary>
        public List<Jjcx> JjcxList;

        /// <summary>
        /// 取费
        /// </summary>
        public List<CsDq> CsDqList;

        /// <summary>
        /// 工料机显示等艺
        /// </summary>
        public List<Gclxdy> GclxdyList;

        /// <summary>
        /// 计算方法
        /// </summary>
        public List<Jsff> JsffList;

        /// <summary>
        /// JsffList is assigned twice; the second assignment replaces the first empty list.
        /// </summary>
        public Jjff()
        {
            this.JjcxList = new List<Jjcx>();
            this.CsDqList = new List<CsDq>();
            this.GclxdyList = new List<Gclxdy>();
            this.JsffList = new List<Jsff>();

            // Every new pricing method starts with exactly two tax methods, simplified VAT first
            // and general VAT second.
            this.JsffList = new List<Jsff>() { 
            new Jsff(){eJsff= EnumJSFF.增值税简易计税},
            new Jsff(){eJsff= EnumJSFF.增值税一般计税}
            };
        }
    }
}
