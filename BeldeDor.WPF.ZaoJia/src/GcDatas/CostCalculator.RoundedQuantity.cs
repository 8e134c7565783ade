/*
 * Computes a cost item's rounded quantity by walking up its PbParent chain. It multiplies each
 * level's Sjsl and rounds to the PreZCSl precision at every level.
 */
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        /// <summary>
        /// 递归 计算子目对应的工程量
        /// </summary>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal ComputeRoundedQuantity(CostItem currentDezc, int temp = 1)
        {
            decimal result = default(decimal);

            if (currentDezc.PbParent == null)
            {
                // At the top of the chain, a temp of 1 scales Sjsl by the DeParent's Sjgcl; any
                // other temp uses Sjsl alone.
                if (temp == 1)
                {
                    return  (currentDezc.Sjsl * currentDezc.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else//temp!=1
                {  //子目对应的附件时
                    return (currentDezc.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }                
            }
            else if (currentDezc.PbParent != null)
            {
                // A parent not marked IsChaiFen makes this item's quantity zero, whatever its own
                // Sjsl is.
                if (!currentDezc.PbParent.IsChaiFen)
                {
                    return decimal.Zero;
                }
                // The same temp is passed up the chain. For example, a top item with Sjsl 3 and
                // Sjgcl 4 gives 12, so a child with Sjsl 2 gives 24 before rounding.
                return (currentDezc.Sjsl * ComputeRoundedQuantity(currentDezc.PbParent,temp)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            return result;
        }
    }
}
