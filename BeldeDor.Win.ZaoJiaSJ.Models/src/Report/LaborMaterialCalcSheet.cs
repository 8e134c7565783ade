/*
 * Declares a report type over ReportBase<T> that inherits its three lists unchanged.
 */
using BeldeDor.Win.ZaoJiaSJ.Models;
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 工料机差异分析信息
    /// </summary>
    public class LaborMaterialCalcSheet<T>:ReportBase<T>
    {
        public LaborMaterialCalcSheet() : base(){ }
    }
}
