/*
 * Report type that inherits Data, GcInfo and Hj from ReportBase<T> unchanged.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 承包人工一览表-2009新增-建设工程造价鉴定意见书-差额综合单价变更前
    /// </summary>
    public class Cbrgy13zb_Cetz<T>:ReportBase<T>
    {
        public Cbrgy13zb_Cetz() : base() { }
    }
}
