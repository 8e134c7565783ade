using System.Collections.Generic;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 计价方法
    /// </summary>
    public class PricingMethod
    {
        public EnumJJFF pricingMethodType;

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
        public List<TaxMethod> JsffList;

        /// <summary>
        /// JsffList is assigned twice; the second assignment replaces the first empty list.
        /// </summary>
        public PricingMethod()
        {
            this.JjcxList = new List<Jjcx>();
            this.CsDqList = new List<CsDq>();
            this.GclxdyList = new List<Gclxdy>();
            this.JsffList = new List<TaxMethod>();

            // Every new pricing method starts with exactly two tax methods, simplified VAT first
            // and general VAT second.
            this.JsffList = new List<TaxMethod>() { 
            new TaxMethod(){taxMethodType= EnumJSFF.增值税简易计税},
            new TaxMethod(){taxMethodType= EnumJSFF.增值税一般计税}
            };
        }
    }
}
