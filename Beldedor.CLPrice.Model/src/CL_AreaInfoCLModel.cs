/*
 * Carries one row's values, keyed by CLGuid and AreaGuid, with DataAnnotations labels and required
 * checks. The class has no [Serializable] mark.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaInfoCLModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_AreaInfoCLModel
    {
        [Required(ErrorMessage = "RowID不允许为空")]
		[DisplayName("RowID")]
        public int RowID { get; set; }
        /// <summary>
        /// CLGuid, AreaGuid and CLName are required strings, so validation rejects a null, empty or
        /// whitespace value in any of them.
        /// </summary>
        [Required(ErrorMessage = "CLGuid不允许为空")]
		[DisplayName("CLGuid")]
        public string CLGuid { get; set; }
        [Required(ErrorMessage = "AreaGuid不允许为空")]
		[DisplayName("AreaGuid")]
        public string AreaGuid { get; set; }
        /// <summary>
        /// CLBM, GGXH, Unit, ProductAddr, Firms and Remark carry no Required check and may be null.
        /// </summary>
        [DisplayName("CLBM")]
        public string CLBM { get; set; }
        [Required(ErrorMessage = "CLName不允许为空")]
		[DisplayName("CLName")]
        public string CLName { get; set; }
        [DisplayName("GGXH")]
        public string GGXH { get; set; }
        [DisplayName("Unit")]
        public string Unit { get; set; }
        [DisplayName("ProductAddr")]
        public string ProductAddr { get; set; }
        [DisplayName("Firms")]
        public string Firms { get; set; }
        [DisplayName("Remark")]
        public string Remark { get; set; }
        /// <summary>
        /// SortSQ and DelFlag are non-nullable ints, so their Required checks always pass and an
        /// unset value reads 0.
        /// </summary>
        [Required(ErrorMessage = "SortSQ不允许为空")]
		[DisplayName("SortSQ")]
        public int SortSQ { get; set; }
        [DisplayName("DelFlag")]
        [Required(ErrorMessage = "DelFlag不允许为空")]
		public int DelFlag { get; set; }
    }
}
