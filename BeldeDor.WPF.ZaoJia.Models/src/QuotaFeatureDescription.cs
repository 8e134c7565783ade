/*
 * Plain data holder with auto-properties only, so it raises no change notification and carries no
 * Serializable mark.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaFeatureDescription
    {
        public string BillSpecification { get; set; }

        public double SortNo { get; set; }

        public int FeatureDescriptionId { get; set; }

        public string ProjectFeature { get; set; }

        public string FeatureDescription { get; set; }

        public string Remark { get; set; }
    }
}
