/*
 * Serializable quantity entry for a template: its code, amount, remark and Ysid index, kept as
 * plain properties with no change notification.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class TemplateFeeQuantity
    {
        /// <summary>
        /// 模板编号
        /// </summary>
        public string TemplateCode { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }
        private string _Bz;
        /// <summary>
        /// Remark simply reads and writes _Bz with no check.
        /// </summary>
        public string Remark
        {
            get { return _Bz; }
            set { _Bz = value; }
        }

        /// <summary>
        ///主材索引值
        /// </summary>
        public int Ysid { get; set; }

    }
}
