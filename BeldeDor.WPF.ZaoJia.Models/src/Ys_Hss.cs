/*
 * Resource summary quantities: AuxResourceQuantities holds eleven column names and a list of
 * AuxResourceInfo rows, each row carrying eleven quantity fields, matching the names in count.
 */
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>  人材机汇总费计算公式表 YS_UPFRCJ </summary>
    public class AuxResourceQuantities
    {
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public string Name5 { get; set; }
        public string Name6 { get; set; }
        public string Name7 { get; set; }
        public string Name8 { get; set; }
        public string Name9 { get; set; }
        public string Name10 { get; set; }
        public string Name11 { get; set; }
        public List<AuxResourceInfo> AuxResourceInfos { get; set; }
        /// <summary>
        /// The row list starts empty, so a summary with no rows can still be enumerated.
        /// </summary>
        public AuxResourceQuantities()
        {
            this.AuxResourceInfos = new List<AuxResourceInfo>();
        }
    }
    public class AuxResourceInfo
    {
        /// <summary>
        /// SeqNo is an int here, unlike the string SeqNo of the bill items.
        /// </summary>
        public int SeqNo { get; set; }
        public string ResourceName { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// Unset quantities default to zero, so an unused column reads as 0 rather than empty.
        /// </summary>
        public decimal Quantity1 { get; set; }
        public decimal Quantity2 { get; set; }
        public decimal Quantity3 { get; set; }
        public decimal Quantity4 { get; set; }
        public decimal Quantity5 { get; set; }
        public decimal Quantity6 { get; set; }
        public decimal Quantity7 { get; set; }
        public decimal Quantity8 { get; set; }
        public decimal Quantity9 { get; set; }
        public decimal Quantity10 { get; set; }
        public decimal Quantity11 { get; set; }
    }
}
