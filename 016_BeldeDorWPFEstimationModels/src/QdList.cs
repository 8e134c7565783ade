namespace BeldeDor.WPF.ZaoJia.Models
{
    //清单费用代码选择表
    public class QdList
    {
        //期单工料机类型
        public string BillRegulation { get; set; }
        //期单kmc
        public string BillItemName { get; set; }
    }
}
