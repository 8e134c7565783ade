namespace BeldeDor.WPF.ZaoJia.Models
{
    //计价依据
    public class PricingBasisList
    {
        //名称
        public string BasisName { get; set; }
        //地区
        public string Region { get; set; }
        //操作状态
        public string OperationStatus { get; set; }
        //基价依据
        public string BasisText { get; set; }

    }
}
