using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        // The closure classes of the calculation: each holds what its caller sets and the predicates or actions the
        // caller hands to Where/FirstOrDefault/ForEach.

        private sealed class DezcRemover
        {
            /// <summary>
            /// Must be set before a delegate runs; with a null Property the first call throws a
            /// NullReferenceException.
            /// </summary>
            public ZaoJia_Property Property;

            /// <summary>
            /// Both methods make the same removal from gDicDezc, so each call site gets its own
            /// delegate.
            /// </summary>
            internal void RemoveDezc(CostItem item) => Property.dwgc_data.gZhys.gDicDezc.Remove(item);

            internal void RemoveDezc2(CostItem item) => Property.dwgc_data.gZhys.gDicDezc.Remove(item);
        }

        private sealed class ExcludedYsidFilter
        {
            /// <summary>
            /// Contains scans the list, so filtering 1,000 items against 50 ids takes up to 50,000
            /// comparisons.
            /// </summary>
            public List<int> ListYsid;

            internal bool IsNotExcluded(CostItem item) => !ListYsid.Contains(item.Ysid);
        }

        private sealed class CostScope
        {
            public ZaoJia_Property Property;

            /// <summary>
            /// Both methods make the same removal from gDicDezc.
            /// </summary>
            internal void RemoveDezc(CostItem item) => Property.dwgc_data.gZhys.gDicDezc.Remove(item);

            internal void RemoveDezcDuplicate(CostItem item) => Property.dwgc_data.gZhys.gDicDezc.Remove(item);
        }

        private sealed class ExcludedDezcYsidFilter
        {
            public List<int> Listysid;

            internal bool IsNotExcluded(CostItem item) => !Listysid.Contains(item.Ysid);
        }

        private sealed class DezcRemoveScope
        {
            public ZaoJia_Property dwgc;

            public List<int> ListYsid;

            internal void RemoveDezc(CostItem item) => dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);

            /// <summary>
            /// Returns true for the rows listed in ListYsid, the opposite of the IsNotExcluded
            /// filters.
            /// </summary>
            internal bool ContainsDezcYsid(CostItem item) => ListYsid.Contains(item.Ysid);
        }

        private sealed class CodeFilter
        {
            public string TargetCode;

            /// <summary>
            /// String equality is ordinal and case-sensitive; a null TargetCode matches only items
            /// whose Code is null.
            /// </summary>
            internal bool MatchesCode(CostItem3 item) => item.Code == TargetCode;

            internal bool MatchesBlLbKey(KeyValuePair<string, ZaoJia_GC_Qfblb> entry) => entry.Key == TargetCode;
        }

        private sealed class ParentListScope
        {
            public List<CostItem> Listtemp2;

            /// <summary>
            /// An item without a parent never matches, even if Listtemp2 holds a null entry.
            /// </summary>
            internal bool HasParentInList(CostItem item) => item.PbParent != null && Listtemp2.Contains(item.PbParent);
        }

        private sealed class CodeMatchScope
        {
            public CostCalculator Owner;

            /// <summary>
            /// Must be set. A target without a code matches nothing. The test is a substring one,
            /// so code A1 also matches a formula naming A12.
            /// </summary>
            public CostItem3 ZhysTarget;

            /// <summary>A descendant whose formula names the target's code.</summary>
            internal bool MatchesJsgs(CostItem3 item) =>
                !string.IsNullOrEmpty(ZhysTarget.Code) && item.Jsgs != null && item.Jsgs.Contains(ZhysTarget.Code);
        }

        private sealed class CostContext
        {
            public ZaoJia_Property Property;

            public List<RcjRecord> NeededRcjHz;

            internal void RemoveRcjHz(RcjRecord item) => Property.dwgc_data.gGchz.gDicRcjHz.Remove(item);

            internal void RemoveRcjHzDuplicate(RcjRecord item) => Property.dwgc_data.gGchz.gDicRcjHz.Remove(item);
        }

        /// <summary>Finds the summary rows that share the target's key (code, name, unit, base price).</summary>
        private sealed class RcjHzDuplicateMatcher
        {
            /// <summary>
            /// Must be set before use; all five predicates compare rows against it.
            /// </summary>
            public RcjRecord Target;

            private bool SameKey(RcjRecord item) =>
                item.Bh == Target.Bh && item.Mc == Target.Mc && item.Dw == Target.Dw && item.Dej == Target.Dej;

            internal bool MatchesSameKeyOtherXxj(RcjRecord item) => SameKey(item) && item.Xxj != Target.Xxj;

            /// <summary>
            /// This and the Sl == 0 predicates split the same-key rows by Sl, so each row falls on
            /// exactly one side.
            /// </summary>
            internal bool MatchesSameKeyNonZeroSl(RcjRecord item) => SameKey(item) && item.Sl != 0;

            internal bool MatchesSameKeyZeroSl(RcjRecord item) => SameKey(item) && item.Sl == 0;

            internal bool MatchesSameKeyZeroSlCopy(RcjRecord item) => SameKey(item) && item.Sl == 0;

            /// <summary>
            /// ReferenceEquals keeps Target from matching itself. Other rows equal to it in every
            /// field still match.
            /// </summary>
            internal bool MatchesSameKeyOtherInstance(RcjRecord item) => SameKey(item) && !ReferenceEquals(item, Target);
        }

        private sealed class JpclScope
        {
            public CostJpclbItem result;

            /// <summary>
            /// A null Gg on the record compares as empty text, but result.Gg is used as it is, so a
            /// null result.Gg matches no record.
            /// </summary>
            internal bool MatchesJpclbRcj(RcjRecord item) =>
                item.Bh == result.Bh && item.Mc == result.Mc && (item.Gg ?? "") == result.Gg && item.Dw == result.Dw;
        }
    }
}
