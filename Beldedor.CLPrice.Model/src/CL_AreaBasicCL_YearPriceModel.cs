/*
 * Holds twelve month values for a single YearFlag, each one a string. There are no validation
 * attributes and no [Serializable] mark, so any property may be null and no format is enforced.
 */
namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaBasicCL_YearPriceModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_AreaBasicCL_YearPriceModel
    {
        public string YearFlag { get; set; }
        public string Month1 { get; set; }
        public string Month2 { get; set; }
        public string Month3 { get; set; }
        public string Month4 { get; set; }
        public string Month5 { get; set; }
        public string Month6 { get; set; }
        public string Month7 { get; set; }
        public string Month8 { get; set; }
        public string Month9 { get; set; }
        public string Month10 { get; set; }
        public string Month11 { get; set; }
        public string Month12 { get; set; }
    }
}
