/*
 * Extends CL_AreaBasicFLModel with an int CLNum. The base class's [Serializable] mark is not
 * inherited by this subclass.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaBasicFLExModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CL_AreaBasicFLExModel:CL_AreaBasicFLModel
    {
        [DisplayName("CLNum")]
        public int CLNum { get; set; }
    }
}
