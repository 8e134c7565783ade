using System.ComponentModel.DataAnnotations;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// Pipeline detail row with two code and quantity pairs; Quantity1 belongs with PipelineCode1
    /// and Quantity2 with PipelineCode2.
    /// </summary>
    public class PipelineDetail
    {
        public string YongChu { get; set; }

        public string PipelineType { get; set; }

        public string PipelineCode1 { get; set; }

        public string PipelineCode2 { get; set; }

        public string Demc { get; set; }

        public string Unit { get; set; }

        public decimal Quantity1 { get; set; }

        public decimal Quantity2 { get; set; }

        public string CategoryCode { get; set; }
    }
}
