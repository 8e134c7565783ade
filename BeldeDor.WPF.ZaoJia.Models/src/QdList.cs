namespace BeldeDor.WPF.ZaoJia.Models
{
    //清单费用代码选择表
    public partial class QdList
    {
        //期单工料机类型
        public string QdGf { get; set; }
        //期单kmc
        public string QdkMc { get; set; }
    }
}
