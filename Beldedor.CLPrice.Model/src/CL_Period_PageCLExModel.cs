/*
 * Extends CL_Period_PageCLModel with descriptive strings whose names match CL_AreaInfoCLModel's
 * CLBM, CLName, GGXH, Unit and Remark, plus AreaFL. All of them are optional and unvalidated.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_Period_PageCLExModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_Period_PageCLExModel: CL_Period_PageCLModel
    {
        [DisplayName("CLBM")]
        public string CLBM { get; set; }
        [DisplayName("CLName")]
        public string CLName { get; set; }
        [DisplayName("GGXH")]
        public string GGXH { get; set; }
        [DisplayName("Unit")]
        public string Unit { get; set; }
        [DisplayName("Remark")]
        public string Remark { get; set; }
        /// <summary>
        /// AreaFL is a plain string here, and nothing restricts its values.
        /// </summary>
        [DisplayName("AreaFL")]
        public string AreaFL { get; set; }
    }
}
