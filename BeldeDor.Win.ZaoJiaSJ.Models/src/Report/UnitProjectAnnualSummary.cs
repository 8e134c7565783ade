/*
 * Report type over ReportBase<T>; the constructor only chains to the base, which creates empty
 * lists.
 */
using BeldeDor.Win.ZaoJiaSJ.Models;
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 单位工程造价汇总表-内江版
    /// 包含：标准表、送农民工工资保障金版、计综合费版
    /// </summary>
    public class UnitProjectAnnualSummary<T> : ReportBase<T>
    {
        public UnitProjectAnnualSummary()
            : base()
        { }
    }
}
