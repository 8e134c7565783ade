/*
 * Plain data record for one fee detail: a code, a name and four independent boolean flags, with no
 * logic.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    //费用明细
    public class FeeDetail
    {
        public string FeeDetailCode { get; set; }
        public string FeeDetailName { get; set; }
        public bool IsShow { get; set; }
        public bool IsSelfMade { get; set; }
        public bool IsUnitSummary { get; set; }
        public bool IsOtherItem { get; set; }
    }
}
