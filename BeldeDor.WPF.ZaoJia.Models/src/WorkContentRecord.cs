/*
 * Plain data row of work-content text with bill references and a double SortNo. It has only
 * auto-properties and raises no notification.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class WorkContentRecord
    {
        /// <summary>
        /// 工作内容
        /// </summary>
        public string WorkContentText { get; set; }

        public string BillSpecification { get; set; }

        public int BillId { get; set; }

        public double SortNo { get; set; }
    }
}
