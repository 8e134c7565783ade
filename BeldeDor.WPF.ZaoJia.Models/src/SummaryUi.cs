/*
 * A list of tree nodes for a resource summary; each node carries a Leibie text, a Lever number, a
 * category id and a visibility flag.
 */
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 界面级别的人材机汇总统计模型
    /// </summary>
    public class SummaryUi
    {
        /// <summary>
        /// A public field rather than a property, and null until assigned.
        /// </summary>
        public List<ResourceSummaryNode> ListRcjTree;
    }

    /// <summary>
    /// 界面级别的人材机树形模型
    /// </summary>
    public class ResourceSummaryNode
    {
        public string Leibie { get; set; }

        public int Lever { get; set; }

        public int ResourceCategory { get; set; }

        public bool Visible { get; set; }
    }
}
