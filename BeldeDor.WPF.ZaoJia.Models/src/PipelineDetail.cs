/*
 * A plain property bag with no logic: the string fields start null and Quantity1 and Quantity2
 * start at zero until a caller sets them.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class PipelineDetail
    {
        public PipelineDetail() { }
        public string YongChu { get; set; }
        public string PipelineType { get; set; }
        public string PipelineCode1 { get; set; }
        public string PipelineCode2 { get; set; }
        public string Demc { get; set; }
        public string Unit { get; set; }
        public decimal Quantity1 { get; set; }
        public decimal Quantity2 { get; set; }
        public string QuotaKey { get; set; }
    }
    
}
