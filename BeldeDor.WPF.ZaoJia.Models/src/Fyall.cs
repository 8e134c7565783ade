/*
 * Fee record with a name, a code and adjustability kept as text.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class Fyall
    {
        public string FeeName { get; set; }
        public string FeeCode { get; set; }
        public string IsFeeRateAdjustable { get; set; }
    }
}
