/*
 * Despite the file name, this declares PipelineMessage, a property bag with no behavior. Strings
 * default to null, NeedYouQi to false, and GongChengZj and GuanDaoWJ to zero, and nothing
 * validates them.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class PipelineMessage
    {
        public PipelineMessage() { }
        public string QuotaKey { get; set; }
        public string InsulationType { get; set; }
        public bool NeedYouQi { get; set; }
        public string GuanDaoDe { get; set; }
        public string GuanDaoMc { get; set; }
        public string Unit { get; set; }
        public string OutletCode { get; set; }
        public string FirstPipelineCode { get; set; }
        public string SecYouQiDe { get; set; }
        public int GongChengZj { get; set; }
        public decimal GuanDaoWJ { get; set; }
    }
}
