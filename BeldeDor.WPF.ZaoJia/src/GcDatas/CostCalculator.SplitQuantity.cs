/*
 * Resolves an item's quantity by walking up its parent chain: a root item keeps its own Sjsl, a
 * child of a split parent with PbLb 3 is scaled by that parent's resolved quantity, and other
 * children resolve to zero.
 */
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        #region 工程量的计算

        //清单组价的计算
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal ResolveSplitQuantity(CostItem Dezc)
        {
            decimal result = 0;
            if (Dezc.PbParent == null)//没有父亲
            {
                // A top-level item's own quantity is the result, and this also ends the recursion.
                return Dezc.Sjsl;
            }

            #region 是清单的子定额或者组价措施的子定额

            if (Dezc.PbParent != null)
            {
                //清单下的非组价工料机
                if (Dezc.PbParent.IsChaiFen && Dezc.PbParent.PbLb != 3)
                {
                    return 0;
                }
                else if (Dezc.PbParent.IsChaiFen && Dezc.PbParent.PbLb == 3)//组价措施下的组价工料机
                {
                    // Quantities multiply up the chain, e.g. Sjsl 2 under a root parent with Sjsl
                    // 3 gives 6, rounded to the PreZCSl precision.
                    return (Dezc.Sjsl * this.ResolveSplitQuantity(Dezc.PbParent)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else if (!Dezc.PbParent.IsChaiFen)
                {
                    return 0;
                }
            }

            #endregion

            return result;
        }

        #endregion
    }
}
