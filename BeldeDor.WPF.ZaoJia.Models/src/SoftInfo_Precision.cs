
/*
 * Holds integer counts of decimal places used when rounding quota quantities, material prices,
 * totals and subtotals. Every property is freely settable and reads zero until it is assigned.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class SoftInfo_Precision
    {
        public int PreDeGLJ { get; set; } //定额工料机汇总到小数位数
        public int PreZCDj { get; set; } //主材单价小数位数
        public int PreZCHj { get; set; } //主材合价小数位数
        public int PreZCSl { get; set; } //主材数量小数位数
        public int PreZCXhj { get; set; } //主材小合计小数位数
        public int PreZCXxj { get; set; } //主材小小计小数位数
        public int PreZgr { get; set; }
        public int PreDeSl { get; set; } //定额数量小数位数
        public int PreDeCySl { get; set; } //定额抽取数量小数位数
        public int PreGLJXxj { get; set; } //工料机小小计小数位数
    }
}
