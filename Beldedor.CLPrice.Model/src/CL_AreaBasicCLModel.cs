/*
 * Holds one row's values as auto-properties with DataAnnotations labels and required checks,
 * marked [Serializable] so the runtime can serialize instances. The class runs no logic itself, so
 * the rules apply only when a caller runs validation.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Beldedor.CLPrice.Model
{
    /// <summary>
    /// 实体类CL_AreaBasicCLModel 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class CL_AreaBasicCLModel
    {
        /// <summary>
        /// int cannot be null, so Required passes for every RowID, including the default 0.
        /// </summary>
        [DisplayName("RowID")]
        [Required(ErrorMessage = "RowID不允许为空")]
        public int RowID { get; set; }
        /// <summary>
        /// Required rejects a null, empty or whitespace-only string, because AllowEmptyStrings is
        /// left at false.
        /// </summary>
        [DisplayName("CLBase_Guid")]
        [Required(ErrorMessage = "CLBase_Guid不允许为空")]
        public string CLBase_Guid { get; set; }
        [DisplayName("AreaGuid")]
        public string AreaGuid { get; set; }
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
        /// <summary>
        /// PriceJSON and TaxPriceJSON are plain strings, and nothing here parses or checks their
        /// content.
        /// </summary>
        [DisplayName("PriceJSON")]
        public string PriceJSON { get; set; }
        [DisplayName("TaxPriceJSON")]
        public string TaxPriceJSON { get; set; }
        [DisplayName("Delflag")]
        public int? Delflag { get; set; }
        [DisplayName("SortSQ")]
        public int? SortSQ { get; set; }
        /// <summary>
        /// 地区分类，保存材料以属于哪个地区，如溧阳，还是武进或是常州
        /// </summary>
        [DisplayName("地区分类，保存材料以属于哪个地区，如溧阳，还是武进或是常州")]
        public string AreaFL { get; set; }
    }
}
