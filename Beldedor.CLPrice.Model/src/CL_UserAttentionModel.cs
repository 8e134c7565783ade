/*
 * Holds one row pairing a CLGuid with a UserGuid, with DataAnnotations labels and required checks
 * on five of its six properties.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_UserAttentionModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_UserAttentionModel
    {
        [Required(ErrorMessage = "RowID不允许为空")]
		[DisplayName("RowID")]
        public int RowID { get; set; }
        [Required(ErrorMessage = "RowGuid不允许为空")]
		[DisplayName("RowGuid")]
        public string RowGuid { get; set; }
        [Required(ErrorMessage = "CLGuid不允许为空")]
		[DisplayName("CLGuid")]
        public string CLGuid { get; set; }
        [Required(ErrorMessage = "UserGuid不允许为空")]
		[DisplayName("UserGuid")]
        public string UserGuid { get; set; }
        /// <summary>
        /// IsNoticed is nullable, so unlike RowID its Required check fails when the value is null.
        /// </summary>
        [Required(ErrorMessage = "IsNoticed不允许为空")]
		[DisplayName("IsNoticed")]
        public int? IsNoticed { get; set; }
        /// <summary>
        /// CLType is an optional string with no validation.
        /// </summary>
        [DisplayName("CLType")]
        public string CLType { get; set; }
    }
}
