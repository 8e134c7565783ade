namespace BeldeDor.WPF.ZaoJia.Models
{
    //计价依据
    public partial class PricingBasisList
    {
        //名称
        public string Mc { get; set; }
        //地区
        public string Dq { get; set; }
        //操作状态
        public string Czzt { get; set; }
        //基价依据
        public string Jjyj { get; set; }
        //the same as Jjyj, under the name some callers use
        public string Jiyj { get { return Jjyj; } set { Jjyj = value; } }

    }
}
