/*
 * Holds one row carrying a PeriodGuid, a PageGuid and a CLGuid with a nullable SortSQ, as
 * serializable auto-properties with DataAnnotations labels.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_Period_PageCLModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class CL_Period_PageCLModel
    {
        /// <summary>
        /// RowID and RowGuid are the only Required members, and RowID, being an int, always passes.
        /// The three Guid strings may be null.
        /// </summary>
        [DisplayName("RowID")]
        [Required(ErrorMessage = "RowID不允许为空")]
        public int RowID { get; set; }
        [Required(ErrorMessage = "RowGuid不允许为空")]
        [DisplayName("RowGuid")]
        public string RowGuid { get; set; }
        [DisplayName("PeriodGuid")]
        public string PeriodGuid { get; set; }
        [DisplayName("PageGuid")]
        public string PageGuid { get; set; }
        [DisplayName("CLGuid")]
        public string CLGuid { get; set; }
        [DisplayName("SortSQ")]
        public int? SortSQ { get; set; }
    }
}
