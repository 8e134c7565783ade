/*
 * Rolls a cost node's amount up one level of the tree. A node with children sets its own total
 * DeHj to Dej times Sjsl, rounded to the configured precision, and any node with a parent adds its
 * DeHj into that parent's Dej. Dej is only added to here and never reset, so all children must be
 * processed before their parent. When isChaiFen is false, a parent receives amounts only if its
 * own IsChaiFen is set.
 */
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator:ICalculate
    {
        /// <summary>
        /// 从下到上计算 超级节点
        /// </summary>
        /// <param name="node">当前节点</param>
        /// <param name="isChaiFen">是否拆分</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RollUpAmount(CostItem node, bool isChaiFen = true)
        {
            if (isChaiFen)
            {
                // A leaf's DeHj is used as it already stands and is not recomputed.
                if (node.PbParent != null && node.Children == null)//子节点
                {
                    node.PbParent.Dej += node.DeHj;
                }
                else if (node.PbParent != null && node.Children != null)//即是子节点 又是父节点
                {
                    // For example, Dej 12.5 and Sjsl 4 give 50 before rounding.
                    node.DeHj = (node.Dej * node.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                    node.PbParent.Dej += node.DeHj;
                }
                else if (node.PbParent == null && node.Children != null)//根节点
                {
                    // A root has no parent, so its total stays on the root.
                    node.DeHj = (node.Dej * node.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                }
                else
                {
                    //空节点
                }
            }
            else
            {
                if (node.PbParent != null && node.Children == null)//子节点
                {
                    if (node.PbParent.IsChaiFen)
                    {
                        node.PbParent.Dej += node.DeHj;
                    }
                }
                else if (node.PbParent != null && node.Children != null)
                {
                    node.DeHj = (node.Dej * node.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                    if (node.PbParent.IsChaiFen)
                    {
                        node.PbParent.Dej += node.DeHj;
                    }
                }
                else if (node.PbParent == null && node.Children != null && node.IsChaiFen)
                {
                    // In this mode a root recomputes only when it is itself flagged IsChaiFen.
                    node.DeHj = (node.Dej * node.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCHj);
                }
                else
                {
                    //空节点
                }
            }
        }
    }
}
