namespace BeldeDor.WPF.ZaoJia.Models
{
    //人工费市场价信息表(用于定额导入设置)
    public partial class LaborPriceInfo
    {
        //名称
        public string Name { get; set; }
        //生效地区
        public string Region { get; set; }
        //人工1
        public decimal LaborRate1 { get; set; }
        //人工2
        public decimal LaborRate2 { get; set; }
        //人工3
        public decimal LaborRate3 { get; set; }
        //机械土石方
        public decimal MechanicalLaborRate { get; set; }
    }
}
