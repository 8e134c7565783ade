/*
 * Holds small state objects for CostCalculator whose instance methods act as predicates, key
 * selectors and list-building actions in its queries. Each object keeps the values its methods
 * compare against or append to in public fields, so those fields must be set before a method is
 * handed out as a delegate. Most filters test one of three things: a ZaoJia_Property's GcGuid, a
 * CostItem3's Ysid against a shared ysid list, or a CostItem against a reference record field by
 * field. The appender classes replace or extend that shared list through the owning calculator's
 * tree walks, so later filters that read the same list see the larger set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial class CostCalculator : ICalculate
    {
        private sealed partial class CalcRequest
        {
            /// <summary>
            /// Calculator whose CollectDescendantYsids and CollectParentYsids PropertyYsidAppender
            /// reaches through this request.
            /// </summary>
            public CostCalculator Owner;
            public string GcGuid;
            /// <summary>
            /// Ysid set that the Contains predicates test against. PropertyYsidAppender swaps in
            /// whatever list each collect call returns, and it must be non-null before any
            /// predicate runs, since Contains is called on it directly.
            /// </summary>
            public List<int> ListYsid;

            /// <summary>
            /// String == compares values ordinally, so a null GcGuid here matches only properties
            /// whose GcGuid is also null.
            /// </summary>
            internal bool MatchesPropertyGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            /// <summary>
            /// Applies the same GcGuid test as MatchesPropertyGuid, so either one can be passed as
            /// the delegate with identical results.
            /// </summary>
            internal bool MatchesPropertyGuidCopy(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            /// <summary>
            /// Both conditions must hold, so a listed Ysid with Fbcch 1 is rejected. List.Contains
            /// scans linearly, so each call costs time in proportion to the list's length.
            /// </summary>
            internal bool ContainsYsidWithZeroFbcch(CostItem3 h)
            {
                return ListYsid.Contains(h.Ysid) && h.Fbcch == 0;
            }

            /// <summary>
            /// Membership test only, with no Fbcch condition; ContainsDezcYsid applies the same
            /// test to CostItem.
            /// </summary>
            internal bool ContainsZhysYsid(CostItem3 zhys)
            {
                return ListYsid.Contains(zhys.Ysid);
            }

            internal bool ContainsDezcYsid(CostItem dezc)
            {
                return ListYsid.Contains(dezc.Ysid);
            }
        }

        /// <summary>
        /// Pairs one property with a request, so a callback invoked once per ysid can grow that
        /// request's list.
        /// </summary>
        private sealed class PropertyYsidAppender
        {
            public ZaoJia_Property Property;
            public CalcRequest Context;

            /// <summary>
            /// Passes the current list in and stores the list that comes back, so successive calls
            /// chain through the request and each one sees the previous result.
            /// </summary>
            internal void AppendYsid(int s)
            {
                Context.ListYsid = Context.Owner.CollectDescendantYsids(Property, s, Context.ListYsid);
            }

            /// <summary>
            /// Same chaining as AppendYsid, but through CollectParentYsids.
            /// </summary>
            internal void AppendYsidAlternate(int s)
            {
                Context.ListYsid = Context.Owner.CollectParentYsids(Property, s, Context.ListYsid);
            }
        }

        /// <summary>
        /// Holds only the GcGuid that both matchers compare, so MatchesGuid and MatchesGuidAlt give
        /// the same answer for any property.
        /// </summary>
        private sealed class FlagContext
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        /// <summary>
        /// Same GcGuid-only shape as FlagContext; each numbered filter carries its own GcGuid
        /// value.
        /// </summary>
        private sealed class GuidMatchFilterTwo
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        private sealed class GuidMatchFilterThree
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        private sealed class GuidMatchFilterFour
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        private sealed class GuidMatchFilterFive
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        private sealed class GuidMatchFilterSix
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        /// <summary>
        /// Combines the GcGuid test with the ysid-and-Fbcch test, reading its own listYsid rather
        /// than a request's list.
        /// </summary>
        private sealed class DistributionContext
        {
            public string GcGuid;
            public List<int> listYsid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            /// <summary>
            /// Rejects an item with a non-zero Fbcch even when its Ysid is listed.
            /// </summary>
            internal bool ContainsYsidWithZeroFbcch(CostItem3 zhys)
            {
                return listYsid.Contains(zhys.Ysid) && zhys.Fbcch == 0;
            }
        }

        /// <summary>
        /// Besides the GcGuid test, carries the calculator that NodeDistributionState uses to walk
        /// item trees.
        /// </summary>
        private sealed class GuidOwnerFilter
        {
            public string GcGuid;
            public CostCalculator Owner;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        /// <summary>
        /// Grows listYsid in place from tree walks. It mutates the list rather than replacing the
        /// reference, as PropertyYsidAppender does, so every holder of the same list sees the
        /// additions.
        /// </summary>
        private sealed class NodeDistributionState
        {
            public List<int> listYsid;
            public GuidOwnerFilter GuidFilter;

            /// <summary>
            /// AddRange keeps duplicates, so a ysid reached from two nodes appears twice.
            /// Contains-based filters answer the same either way.
            /// </summary>
            internal void AddDescendantYsids(CostItem3 s)
            {
                listYsid.AddRange(GuidFilter.Owner.GetDescendants(s).Select<CostItem3, int>(DelegateCache.Instance.GetYsidB));
            }

            internal void AddAncestorYsids(CostItem3 s)
            {
                // This adds the ysids of GetAncestors. It reads each one
                // through GetYsidC, while AddDescendantYsids uses GetYsidB.
                listYsid.AddRange(GuidFilter.Owner.GetAncestors(s).Select<CostItem3, int>(DelegateCache.Instance.GetYsidC));
            }
        }

        private sealed class GuidMatchFilterSeven
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        /// <summary>
        /// Same test as DistributionContext.ContainsYsidWithZeroFbcch, over a list supplied
        /// directly.
        /// </summary>
        private sealed class ActiveYsidFilter
        {
            public List<int> listYsid;

            internal bool MatchesActiveYsid(CostItem3 zhys)
            {
                return listYsid.Contains(zhys.Ysid) && zhys.Fbcch == 0;
            }
        }

        private sealed class GuidMatchFilterEight
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        private sealed class GuidMatchFilterNine
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        /// <summary>
        /// Matches a CostItem to an RcjRecord only when Bh, Mc, Dw, Dej, RcjLb and RcjLbMx all
        /// agree.
        /// </summary>
        private sealed class DezcSignatureFilter
        {
            public RcjRecord result;

            /// <summary>
            /// A difference in any single field, such as the same Bh and Mc but another Dw, makes
            /// the item fail.
            /// </summary>
            internal bool MatchesDezcSignature(CostItem h)
            {
                return h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej
                    && h.RcjLb == result.RcjLb && h.RcjLbMx == result.RcjLbMx;
            }
        }

        private sealed class GuidMatchFilterTen
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        private sealed class GcSearchCriteria
        {
            public string GcGuid;

            internal bool MatchesGuid(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }

            internal bool MatchesGuidAlt(ZaoJia_Property h)
            {
                return h.GcGuid == GcGuid;
            }
        }

        /// <summary>
        /// Selects items whose RcjID_pb equals the RcjID of the held dezc item.
        /// </summary>
        private sealed class RcjIdFilter
        {
            public CostItem dezc;

            internal bool MatchesRcjId(CostItem h)
            {
                return h.RcjID_pb == dezc.RcjID;
            }
        }

        /// <summary>
        /// Splits items that point at dezcft through RcjID_pb by their Dw, compared with one
        /// StringTable entry, and by RcjLb. For a fixed dezcft, MatchesSpecialRcjId and
        /// MatchesRcjIdNotSpecial divide the matches into two disjoint sets. The three level
        /// predicates then divide the not-special set by RcjLb 1, 2 and 3, and items with any other
        /// RcjLb match none of those three.
        /// </summary>
        private sealed class RcjFilterSet
        {
            public CostItem dezcft;
            /// <summary>
            /// Slots where a caller can store filters; no method of this class reads them.
            /// </summary>
            public Func<CostItem, bool> FirstFilter;
            public Func<CostItem, bool> SecondFilter;
            public Func<CostItem, bool> ThirdFilter;

            internal bool MatchesSpecialRcjId(CostItem h)
            {
                // The StringTable lookup runs on every call, because the Dw test comes first.
                return h.Dw == StringTable.StringLookup.GetString(44336) && h.RcjID_pb == dezcft.RcjID;
            }

            internal bool MatchesLevelOneRcj(CostItem h)
            {
                return h.RcjLb == 1 && h.RcjID_pb == dezcft.RcjID && h.Dw != StringTable.StringLookup.GetString(44336);
            }

            internal bool MatchesLevelTwoRcj(CostItem h)
            {
                return h.RcjLb == 2 && h.RcjID_pb == dezcft.RcjID && h.Dw != StringTable.StringLookup.GetString(44336);
            }

            internal bool MatchesLevelThreeRcj(CostItem h)
            {
                return h.RcjLb == 3 && h.RcjID_pb == dezcft.RcjID && h.Dw != StringTable.StringLookup.GetString(44336);
            }

            internal bool MatchesRcjIdNotSpecial(CostItem h)
            {
                return h.RcjID_pb == dezcft.RcjID && h.Dw != StringTable.StringLookup.GetString(44336);
            }

            /// <summary>
            /// Same result as MatchesSpecialRcjId, but the RcjID test comes first, so &amp;&amp;
            /// skips the string lookup whenever the IDs differ.
            /// </summary>
            internal bool MatchesRcjIdSpecial(CostItem h)
            {
                return h.RcjID_pb == dezcft.RcjID && h.Dw == StringTable.StringLookup.GetString(44336);
            }
        }

        /// <summary>
        /// Collects into listZhysTemp the items that GetAncestors returns for each node passed in.
        /// </summary>
        private sealed class ZhysCollector
        {
            public List<CostItem3> listZhysTemp;
            public CostCalculator Owner;

            /// <summary>
            /// Appends without checking listZhysTemp, so nodes that share ancestors add those
            /// ancestors more than once.
            /// </summary>
            internal void AddZhysChildren(CostItem3 s)
            {
                listZhysTemp.AddRange(Owner.GetAncestors(s));
            }
        }

        /// <summary>
        /// Matches an item when its non-empty Code, or its Ysid as text, is among the tokens that
        /// ParseFormulaTokens extracts from item.Jsjc using ListCode.
        /// </summary>
        private sealed class CodeFilter2
        {
            public CostCalculator Owner;
            public CostItem3 item;
            public List<string> ListCode;

            /// <summary>
            /// When the Code branch fails, the formula is parsed a second time. For example, with
            /// tokens {"A1","12"}, an item with an empty Code and Ysid 12 matches only through the
            /// second branch.
            /// </summary>
            internal bool MatchesCodeOrYsid(CostItem3 h)
            {
                return (!string.IsNullOrEmpty(h.Code) && Owner.ParseFormulaTokens(item.Jsjc, ListCode).Contains(h.Code))
                    || Owner.ParseFormulaTokens(item.Jsjc, ListCode).Contains(h.Ysid.ToString());
            }
        }

        /// <summary>
        /// Membership predicate over ListCode, for filtering plain strings.
        /// </summary>
        private sealed class CodeContainsFilter
        {
            public List<string> ListCode;

            internal bool ContainsCode(string h)
            {
                return ListCode.Contains(h);
            }
        }

        /// <summary>
        /// Holds a Jxysj record and a CostItem for three matchers over CostItem and RcjRecord
        /// collections.
        /// </summary>
        private sealed class JxysjContext
        {
            public ZaoJia_GC_Jxysj calJxysj;
            public CostItem jxzc;

            /// <summary>
            /// Keys on Bh, Dw and Dej only, so items that differ just in Mc still match.
            /// </summary>
            internal bool MatchesJxysjKey(CostItem h)
            {
                return h.Bh == calJxysj.Bh && h.Dw == calJxysj.Dw && h.Dej == calJxysj.Dej;
            }

            internal bool MatchesParentDezc(CostItem h)
            {
                return h.PbParent == jxzc;
            }

            /// <summary>
            /// Adds Mc to the key and requires RcjLb 3, so it is narrower than MatchesJxysjKey.
            /// </summary>
            internal bool MatchesRcjHzJxysj(RcjRecord h)
            {
                return h.RcjLb == 3 && h.Bh == calJxysj.Bh && h.Mc == calJxysj.Mc && h.Dw == calJxysj.Dw && h.Dej == calJxysj.Dej;
            }
        }

        /// <summary>
        /// Builds five-part BbKey rows from ZaoJia_GC_DeRcjXs records and matches RcjRecords
        /// against the held Clysj record.
        /// </summary>
        private sealed class ClysjContext
        {
            public CostCalculator Owner;
            public ZaoJia_GC_Clysj calclYsj;
            public Func<ZaoJia_GC_DeRcjXs, BbKey<string, string, string, decimal, int>> FirstSelector;
            public Func<ZaoJia_GC_DeRcjXs, BbKey<string, string, string, decimal, int>> SecondSelector;

            /// <summary>
            /// The last key part is Owner.ParseCode applied to Lx. BuildRowAlternate builds an
            /// identical key, so rows produced through either selector compare alike.
            /// </summary>
            internal BbKey<string, string, string, decimal, int> BuildRow(ZaoJia_GC_DeRcjXs c2)
            {
                return new BbKey<string, string, string, decimal, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, Owner.ParseCode(c2.Lx));
            }

            internal BbKey<string, string, string, decimal, int> BuildRowAlternate(ZaoJia_GC_DeRcjXs c2)
            {
                return new BbKey<string, string, string, decimal, int>(c2.Bh, c2.Mc, c2.Dw, c2.Dej, Owner.ParseCode(c2.Lx));
            }

            /// <summary>
            /// Mirrors JxysjContext.MatchesRcjHzJxysj, but requires RcjLb 2 and compares against
            /// the Clysj record.
            /// </summary>
            internal bool MatchesLevelTwoRcjHz(RcjRecord h)
            {
                return h.RcjLb == 2 && h.Bh == calclYsj.Bh && h.Mc == calclYsj.Mc && h.Dw == calclYsj.Dw && h.Dej == calclYsj.Dej;
            }
        }
    }
}
