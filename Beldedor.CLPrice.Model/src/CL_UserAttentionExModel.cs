/*
 * Extends CL_UserAttentionModel with area and CLBase_ strings, whose CLBase_ names match
 * CL_AreaBasicCLModel. None of them carries a Required check, so any may be null.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_UserAttentionExModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_UserAttentionExModel: CL_UserAttentionModel
    {
        /// <summary>
        /// [Serializable] is absent on both this class and its base.
        /// </summary>
        [DisplayName("AreaGuid")]
        public string AreaGuid { get; set; }
        [DisplayName("AreaName")]
        public string AreaName { get; set; }
        [DisplayName("CLBase_BH")]
        public string CLBase_BH { get; set; }
        [DisplayName("CLBase_Name")]
        public string CLBase_Name { get; set; }
        [DisplayName("CLBase_GGXH")]
        public string CLBase_GGXH { get; set; }
        [DisplayName("CLBase_DW")]
        public string CLBase_DW { get; set; }
        [DisplayName("CLBase_BZ")]
        public string CLBase_BZ { get; set; }
    }
}
