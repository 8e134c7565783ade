using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    //缺省费率制定方案
    public class FlbzList
    {
        //计价依据
        public string PricingBasis { get; set; }
        //采用费用代码
        public string Markup { get; set; }
        //markup的名称
        public List<string> ClassificationNames { get; set; }
        /// <summary>
        /// The name list starts empty so callers can add to it without a null check.
        /// </summary>
        public FlbzList()
        {
            ClassificationNames = new List<string>();
        }
    }
}
