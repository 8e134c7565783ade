/*
 * Holds a RowGuid together with a BaseFLGuid, a CLBase_Guid and an optional SortSQ, as
 * serializable auto-properties.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaBasicFL_MXModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class CL_AreaBasicFL_MXModel
    {
        /// <summary>
        /// RowID is nullable and not required, so RowGuid is the only Required property and must be
        /// a non-blank string to pass validation.
        /// </summary>
        [DisplayName("RowID")]
        public int? RowID { get; set; }
        [Required(ErrorMessage = "RowGuid不允许为空")]
        [DisplayName("RowGuid")]
        public string RowGuid { get; set; }
        [DisplayName("BaseFLGuid")]
        public string BaseFLGuid { get; set; }
        [DisplayName("CLBase_Guid")]
        public string CLBase_Guid { get; set; }
        [DisplayName("SortSQ")]
        public int? SortSQ { get; set; }
    }
}
