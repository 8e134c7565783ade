/*
 * Links MaterialCode and MixCode with a decimal Quantity under a ProcessId and Category, with no
 * checks.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaMixFactor
    {
        public string MaterialCode { get; set; }
        public int ProcessId { get; set; }
        public int Category { get; set; }
        public string MixCode { get; set; }
        public decimal Quantity { get; set; }
    }
}
