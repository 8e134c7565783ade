/*
 * Plain data row pairing specialty identifiers with work-content text. All members are
 * auto-properties, so changes raise no notification.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaSpecialty
    {
        public int SpecialtyId { get; set; }

        public string SpecialtyCode { get; set; }

        /// <summary>
        /// 工作内容
        /// </summary>
        public string WorkContentText { get; set; }

        public string BillSpecification { get; set; }

        public int BillId { get; set; }

        public double SortNo { get; set; }
    }
}
