/*
 * Carries one row's values as auto-properties, marked [Serializable] and annotated so that a
 * DataAnnotations validator or display layer gets labels and required checks.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaBasicFLModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class CL_AreaBasicFLModel
    {
        /// <summary>
        /// Required on a non-nullable int passes for any value, 0 included.
        /// </summary>
        [DisplayName("RowID")]
        [Required(ErrorMessage = "RowID不允许为空")]
        public int RowID { get; set; }
        /// <summary>
        /// BaseFLGuid fails Required when it is null, empty or whitespace.
        /// </summary>
        [DisplayName("BaseFLGuid")]
        [Required(ErrorMessage = "BaseFLGuid不允许为空")]
        public string BaseFLGuid { get; set; }
        [DisplayName("AreaGuid")]
        public string AreaGuid { get; set; }
        [DisplayName("BaseFLCode")]
        public string BaseFLCode { get; set; }
        [DisplayName("BaseFLName")]
        public string BaseFLName { get; set; }
        /// <summary>
        /// AreaFL and SortSQ carry no Required check and may be left null.
        /// </summary>
        [DisplayName("AreaFL")]
        public string AreaFL { get; set; }
        [DisplayName("SortSQ")]
        public int? SortSQ { get; set; }
    }
}
