/*
 * Report type whose data, header and total lists all come from ReportBase<T>.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 分包人工用材料表-内江版
    /// 包含：标准表、单项包工表
    /// </summary>
    public class SubcontractLaborMaterialSheet<T>:ReportBase<T>
    {
        public SubcontractLaborMaterialSheet() : base(){ }
    }
}
