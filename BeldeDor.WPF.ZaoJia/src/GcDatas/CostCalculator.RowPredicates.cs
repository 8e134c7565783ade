/*
 * Row filters and per-group cost sums for the cost calculator. The predicates test CostItem3 rows
 * by their Xmlb category, their descendants, Fbcch and Qfid. The grouping helpers pair each group
 * key with the sum of its per-item costs. Each per-item cost is a rounded quantity times the
 * parent's sjgcl_Qd, rounded to PreZCSl precision. CalRequest matches properties by GcGuid.
 */
using System.Data;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using Newtonsoft.Json;

// ReSharper disable PossibleMultipleEnumeration

namespace BeldeDor.WPF.ZaoJia.GcDatas {
    public partial class CostCalculator : ICalculate {
        /// <summary>
        /// True only when Xmlb equals one of five looked-up strings and at least one descendant
        /// passes the cached IsEmptyZeroRow check; Any stops at the first such descendant.
        /// </summary>
        private bool HasTargetXmlbEntries(CostItem3 a) => (a.Xmlb == StringTable.StringLookup.GetString(21844) || a.Xmlb == StringTable.StringLookup.GetString(21850) ||
                                                           a.Xmlb == StringTable.StringLookup.GetString(19158) || a.Xmlb == StringTable.StringLookup.GetString(19164) ||
                                                           a.Xmlb == StringTable.StringLookup.GetString(21856)) && GetDescendants(a).Any(DelegateCache.Instance.IsEmptyZeroRow);

        /// <summary>
        /// Qfid zero or negative counts as priceable, since only a positive Qfid excludes the row.
        /// </summary>
        private bool IsPricableRow(CostItem3 a) => a.Fbcch == 0 && !IsEmptyRowOfYss(a) && !(a.Qfid > 0);

        /// <summary>
        /// The group key is kept as is and paired with the total of ComputeItemCost over the
        /// group's items.
        /// </summary>
        private GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> SumGroupCostsPrimary(IGrouping<GroupKey<string, string, string, decimal, decimal, int, int, int>, CostItem> g) =>
            new GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>(g.Key, g.Sum(ComputeItemCost));

        /// <summary>
        /// If ComputeRoundedQuantity with 2 gives 1.23 and the parent's sjgcl_Qd is 2, the product
        /// 2.46 is then rounded to PreZCSl places.
        /// </summary>
        private decimal ComputeItemCost(CostItem a) => MathExtension.Round(ComputeRoundedQuantity(a, 2) * a.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

        private GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal> SumGroupCostsSecondary(IGrouping<GroupKey<string, string, string, decimal, decimal, int, int, int>, CostItem> g) =>
            new GroupSum2<GroupKey<string, string, string, decimal, decimal, int, int, int>, decimal>(g.Key, g.Sum(ComputeItemCostAlt));

        private decimal ComputeItemCostAlt(CostItem a) => MathExtension.Round(ComputeRoundedQuantity(a, 2) * a.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

        /// <summary>
        /// Same summing as above, but over ChaiFenGroupKey, whose sixth slot is a bool.
        /// </summary>
        private GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal> SumGroupCostsByBool(IGrouping<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, CostItem> g) =>
            new GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal>(g.Key, g.Sum(ComputeItemCostB));

        private decimal ComputeItemCostB(CostItem a) => MathExtension.Round(ComputeRoundedQuantity(a, 2) * a.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

        private GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal> SumGroupCostsByBoolAlt(IGrouping<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, CostItem> g) =>
            new GroupSum2<ChaiFenGroupKey<string, string, string, decimal, decimal, bool, int, int>, decimal>(g.Key, g.Sum(ComputeItemCostC));

        private decimal ComputeItemCostC(CostItem a) => MathExtension.Round(ComputeRoundedQuantity(a, 2) * a.DeParent.sjgcl_Qd, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

        /// <summary>
        /// The scope carries both this calculator and the target row, so MatchesJsgs can reach
        /// them; both must be set before Any runs.
        /// </summary>
        private bool HasMatchingEntry(CostItem3 a) {
            var scope = new CodeMatchScope();
            scope.Owner = this;
            scope.ZhysTarget = a;
            return GetDescendants(scope.ZhysTarget).Any(scope.MatchesJsgs);
        }

        /// <summary>
        /// Holds one GcGuid; both matchers compare it to a property's GcGuid with string equality.
        /// </summary>
        private sealed class CalRequest {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h) => h.GcGuid == GcGuid;

            internal bool MatchesGuidAlt(ZaoJia_Property h) => h.GcGuid == GcGuid;
        }
    }
}
