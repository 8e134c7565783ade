using System;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// 清单 工作内容
    /// </summary>
    [Serializable]
    public class ItemWorkContent
    {
        /// <summary>
        /// WorkContent starts empty rather than null. The flags start false, and ParentSeq and Ysid
        /// start at 0.
        /// </summary>
        public ItemWorkContent() { WorkContent = ""; }
        /// <summary>
        /// 序号
        /// </summary>
        public double ParentSeq { get; set; }

        /// <summary>
        /// 清单ysid
        /// </summary>
        public int Ysid { get; set; }
        
        /// <summary>
        /// 是否生成到 工作内容
        /// </summary>
        public bool IsHuan { get; set; }

        /// <summary>
        /// 显示？
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// 工作内容
        /// </summary>
        public string WorkContent { get; set; }
    }
}
