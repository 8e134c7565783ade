namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    /// <summary>
    /// 工程项目单价构成分析: one row of the item listings that the report builders fill from the budget items
    /// (number columns Xm/Xiang/Mu/Jie by level, quota number, quantity and calculation text).
    /// </summary>
    public class Gcxmdjgcfx
    {
        public string Xh { get; set; }
        public string Bh { get; set; }
        public string Debh { get; set; }
        public string Xm { get; set; }
        public string Xiang { get; set; }
        public string Mu { get; set; }
        public string Jie { get; set; }
        public string Mc { get; set; }
        public string Dw { get; set; }
        public int Flh { get; set; }
        public decimal Gcl { get; set; }
        public decimal Sl { get; set; }
        public decimal Yssl { get; set; }
        public decimal Zhdj { get; set; }
        public string Jss { get; set; }
        public string Bz { get; set; }
    }
}
