/*
 * Plain data row with auto-properties only, so it raises no change notification and SortNo is held
 * as a double.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaProjectFeature
    {
        public string BillSpecification { get; set; }

        public int BillId { get; set; }

        public double SortNo { get; set; }

        public int Tzid { get; set; }

        public string ProjectFeature { get; set; }
    }
}
