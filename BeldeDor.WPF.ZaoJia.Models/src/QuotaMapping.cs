using System;
using System.ComponentModel.DataAnnotations;   

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// Serializable quota code mapping; it does not derive from ModelBase, so no property raises
    /// change notification.
    /// </summary>
    [Serializable()]
    public class ZaoJia_GC_SptHf
    {
        /// <summary>
        /// 要素Id
        /// </summary>
        public int Ysid { get; set; }
        /// <summary>
        /// 定额编号（第一个）
        /// </summary>
        public string Debh { get; set; }
        /// <summary>
        /// 定额编号（另一个）
        /// </summary>
        public string Debh1 { get; set; }
        /// <summary>
        /// 定额编号（循环）
        /// </summary>
        public string Debh2 { get; set; }
        /// <summary>
        /// 系数1
        /// </summary>
        public decimal Bl1 { get; set; }
        /// <summary>
        /// 系数2
        /// </summary>
        public decimal Bl2 { get; set; }
        /// <summary>
        /// Empty public constructor; every value starts at its default of 0 or null.
        /// </summary>
        public ZaoJia_GC_SptHf()
        {
        }
    }
}
