/*
 * Defines ConversionRatio. Ratio is held as a string rather than a number, so any arithmetic on it
 * needs parsing first.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class ConversionRatio
    {
        public string Ratio { get; set; }
        public string RatioMaterialCode { get; set; }
        public string Debh { get; set; }
        public int QuotaId { get; set; }
        public string QuotaKey { get; set; }
    }
}
