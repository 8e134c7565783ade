/*
 * Extends CL_AreaInfoCL_FLModel with an int CLNum, which has no validation attribute and reads 0
 * when never set.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaInfoCL_FLExModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_AreaInfoCL_FLExModel:CL_AreaInfoCL_FLModel
    {
        [DisplayName("CLNum")]
        public int CLNum { get; set; }
    }
}
