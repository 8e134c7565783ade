using System;
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 安装费用计算表(ItemInstallFee)描述:
    /// </summary>
    [Serializable]
    public class ItemInstallFee
    {
        /// <summary>
        /// 材料系数
        /// </summary>
        public decimal MaterialRatio { get; set; }
        /// <summary>
        /// 费率
        /// </summary>
        public decimal Rate { get; set; }
        /// <summary>
        /// 机械系数
        /// </summary>
        public decimal MachineRatio { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public int Category { get; set; }
        /// <summary>
        /// 取费计算
        /// </summary>
        public string SignFormula { get; set; }
        /// <summary>
        /// 取费说明
        /// </summary>
        public string SignDescription { get; set; }
        /// <summary>
        /// 人工系数
        /// </summary>
        public decimal LabourRatio { get; set; }
        /// <summary>
        /// ID号
        /// </summary>
        public int RefId { get; set; }
    }
}
