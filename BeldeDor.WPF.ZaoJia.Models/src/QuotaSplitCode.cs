/*
 * Links a Code to a rate through QuotaId and QuotaKey, carrying UnitCoefficient, an IsSplitItem
 * flag, a Name and a double SortNo, none of them validated.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaSplitCode
    {
        public string Code { get; set; }
        public int QuotaId { get; set; }
        public string QuotaKey { get; set; }
        public decimal UnitCoefficient { get; set; }
        public bool IsSplitItem { get; set; }
        public string Name { get; set; }
        public double SortNo { get; set; }
    }
}
