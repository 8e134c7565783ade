/*
 * Report type reusing ReportBase<T> as is; rows of type T go in Data.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 承包人材料一览表（2008新增）
    /// </summary>
    public class ContractorMaterials2008<T> : ReportBase<T>
    {
        public ContractorMaterials2008() : base() { }
    }
}
