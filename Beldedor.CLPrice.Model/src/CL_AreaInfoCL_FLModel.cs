/*
 * Carries one row's values with DataAnnotations labels and required checks, and all six properties
 * are marked Required.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaInfoCL_FLModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_AreaInfoCL_FLModel
    {
        /// <summary>
        /// RowID and SortSQ are non-nullable ints, so Required never rejects them, and an unset
        /// value reads 0.
        /// </summary>
        [Required(ErrorMessage = "RowID不允许为空")]
		[DisplayName("RowID")]
        public int RowID { get; set; }
        /// <summary>
        /// Each of the four string properties fails validation when it is null, empty or
        /// whitespace.
        /// </summary>
        [Required(ErrorMessage = "FLGuid不允许为空")]
		[DisplayName("FLGuid")]
        public string FLGuid { get; set; }
        [Required(ErrorMessage = "AreaGuid不允许为空")]
		[DisplayName("AreaGuid")]
        public string AreaGuid { get; set; }
        [Required(ErrorMessage = "FLCode不允许为空")]
		[DisplayName("FLCode")]
        public string FLCode { get; set; }
        [Required(ErrorMessage = "FLName不允许为空")]
		[DisplayName("FLName")]
        public string FLName { get; set; }
        [Required(ErrorMessage = "SortSQ不允许为空")]
		[DisplayName("SortSQ")]
        public int SortSQ { get; set; }
    }
}
