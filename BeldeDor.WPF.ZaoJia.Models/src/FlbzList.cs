/*
 * Default rate scheme record: a pricing basis, a fee code and a list of markup names.
 */
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    //缺省费率制定方案
    public partial class FlbzList
    {
        //计价依据
        public string Jjyj { get; set; }
        //采用费用代码
        public string Fy { get; set; }
        //markup的名称
        public List<string> Mc { get; set; }
        /// <summary>
        /// The name list starts empty, so callers can add without a null check.
        /// </summary>
        public FlbzList()
        {
            Mc = new List<string>();
        }
    }
}
