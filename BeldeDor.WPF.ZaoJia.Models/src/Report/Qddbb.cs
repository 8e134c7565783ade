using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    /// <summary>
    /// 清单对比表: the bill items of two unit projects (names Mc1, Mc2) side by side.
    /// </summary>
    public class Qddbb
    {
        public string Mc1 { get; set; }
        public string Mc2 { get; set; }
        public List<SjdbList> Sjdblist { get; set; } = new List<SjdbList>();
    }

    /// <summary>
    /// One compared item: quantity, unit price and amount of each side, and the differences (first minus second).
    /// </summary>
    public class SjdbList
    {
        public string Bh { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public decimal Sl1 { get; set; }
        public decimal Dj1 { get; set; }
        public decimal Je1 { get; set; }
        public decimal Sl2 { get; set; }
        public decimal Dj2 { get; set; }
        public decimal Je2 { get; set; }
        public decimal Slc { get; set; }
        public decimal Jec { get; set; }
    }
}
