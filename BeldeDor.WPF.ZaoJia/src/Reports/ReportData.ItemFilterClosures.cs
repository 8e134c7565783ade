/*
 * Predicate holders that ReportData uses to filter cost collections. Each nested class keeps one
 * value in a public field: a checked-list entry, a cost item or a code string. Its instance
 * methods compare a candidate's fields against that value. A caller sets the field first and then
 * passes one of the methods to a LINQ call. The FyBh predicates combine a Qfid match with an FyBh
 * value that StringTable.StringLookup returns for a numeric key. DezcHolder groups cost items with
 * the items in ResultSource that share their Bh and RcjLb.
 */
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表数据源类
    /// </summary>
    public partial class ReportData : DataAccess.IReportBuilder<StiReport>
    {
        private sealed partial class ItemFilter
        {
            /// <summary>
            /// Qfid is checked first, so the string lookup runs only for candidates in the same
            /// Qfid. The lookup is not cached and repeats for each such candidate. Every other
            /// member of this class has the same shape with a different key.
            /// </summary>
            internal bool MatchFyBh139046(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(139046);

            internal bool MatchFyBh175328(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175328);

            internal bool MatchFyBh175338(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175338);

            internal bool MatchFyBh175348(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175348);

            internal bool MatchFyBh175594(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175594);

            internal bool MatchFyBh175604(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175604);

            internal bool MatchFyBh120188(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120188);

            internal bool MatchFyBh175614(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175614);

            internal bool MatchFyBh59886(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(59886);

            internal bool MatchFyBh175278(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175278);

            internal bool MatchFyBh120198(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120198);

            internal bool MatchFyBh175288(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175288);

            internal bool MatchFyBh120268(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120268);

            internal bool MatchFyBh175298(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175298);

            internal bool MatchFyBh107006(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(107006);

            internal bool MatchFyBh156742(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(156742);

            internal bool MatchFyBh120218(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120218);

            internal bool MatchFyBh120208(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120208);

            internal bool MatchFyBh120228(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120228);

            internal bool MatchFyBh120248(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120248);

            internal bool MatchFyBh120238(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120238);

            internal bool MatchFyBh139034(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(139034);

            internal bool MatchFyBh120828(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120828);

            internal bool MatchFyBh156750(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(156750);
        }

        /// <summary>
        /// A smaller set of FyBh predicates reading their own jjflItem field. Several keys also
        /// appear in ItemFilter, and 120258 appears only here. jjflItem must be assigned before any
        /// predicate runs, because each one reads its Qfid.
        /// </summary>
        private sealed class JjflAltFilterSet
        {
            public CheckedList jjflItem;

            internal bool MatchFyBh120258(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120258);

            internal bool MatchFyBh175348(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(175348);

            internal bool MatchFyBh120218(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120218);

            internal bool MatchFyBh120208(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120208);

            internal bool MatchFyBh120228(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120228);

            internal bool MatchFyBh120248(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120248);

            internal bool MatchFyBh120238(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(120238);

            internal bool MatchFyBh107006(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(107006);

            internal bool MatchFyBh156742(CostItem2 h) => h.Qfid == jjflItem.Qfid && h.FyBh == StringTable.StringLookup.GetString(156742);
        }

        /// <summary>
        /// Despite its name, jjFlList is compared as a single entry, and only its Qfid is read.
        /// </summary>
        private sealed class JjListFilter
        {
            public CheckedList jjFlList;

            internal bool MatchFyBh156750(CostItem2 h) => h.Qfid == jjFlList.Qfid && h.FyBh == StringTable.StringLookup.GetString(156750);
        }

        private sealed class QdItemWrapper
        {
            public CostItem3 QdItem;

            /// <summary>
            /// Selects CheckedList entries that share the stored item's Qfid. This runs the other
            /// way from the FyBh predicates, which test cost items against a list entry.
            /// </summary>
            internal bool MatchQfid(CheckedList h) => h.Qfid == QdItem.Qfid;
        }

        private sealed class CodeFilter
        {
            public string Code;

            /// <summary>
            /// Compares Code alone, with no Qfid or Ysid limit, so items with the same code from
            /// different scopes all pass.
            /// </summary>
            internal bool MatchCode(CostItem3 h) => h.Code == Code;
        }

        private sealed class McMatchFilter
        {
            public CostItem3 QdItem;

            /// <summary>
            /// Compares only Mc, so every item sharing the stored item's Mc passes whatever its
            /// Code or Ysid.
            /// </summary>
            internal bool MatchMc(CostItem3 h) => h.Mc == QdItem.Mc;
        }

        private sealed class QdItemScope
        {
            public CostItem3 QdItem;

            internal bool MatchYsid(ZaoJia_GC_FtMb h) => h.Ysid == QdItem.Ysid;
        }

        private sealed class DezcFilter
        {
            public CostItem3 itemde;

            /// <summary>
            /// Keeps items under the same Ysid whose RcjID_pb is strictly negative, so zero is
            /// rejected.
            /// </summary>
            internal bool MatchYsidNegativeRcj(CostItem h) => h.Ysid == itemde.Ysid && h.RcjID_pb < 0;

            /// <summary>
            /// Also scoped by Ysid. It drops items whose RcjID is exactly -10 and items flagged
            /// IsFu, and unlike the predicate above it ignores RcjID_pb.
            /// </summary>
            internal bool MatchYsidValidNotFu(CostItem h) => h.Ysid == itemde.Ysid && h.RcjID != -10 && !h.IsFu;
        }

        private sealed class DezcHolder
        {
            /// <summary>
            /// Pool searched by GroupItem. Where is deferred, so each group's members come from the
            /// pool's contents when the group is enumerated, not when GroupItem runs.
            /// </summary>
            public IEnumerable<CostItem> ResultSource;

            public Func<CostItem, DezcGroup<CostItem, IEnumerable<CostItem>>> GroupSelector;

            internal DezcGroup<CostItem, IEnumerable<CostItem>> GroupItem(CostItem item)
            {
                // A new matcher on each call ties each group's deferred predicate to its own key.
                // With one shared matcher, earlier groups would read whatever key was assigned
                // last.
                var matcher = new ItemMatcher { item = item };
                // Example: for a key with Bh A and RcjLb 1 and a pool of (A,1), (A,2), (B,1), the
                // group holds only (A,1). The key item is included if it is in the pool. Two pool
                // items with equal Bh and RcjLb each produce a group with the same members.
                return new DezcGroup<CostItem, IEnumerable<CostItem>>(matcher.item, ResultSource.Where(matcher.MatchItemBhAndLb));
            }
        }

        private sealed class DuplicateMatcher
        {
            public CostItem result;

            /// <summary>
            /// Uses the same Bh and RcjLb test as ItemMatcher, plus the RcjID and IsFu exclusions
            /// of MatchYsidValidNotFu, but has no Ysid check.
            /// </summary>
            internal bool MatchBhAndLb(CostItem item) => item.Bh == result.Bh && item.RcjLb == result.RcjLb && item.RcjID != -10 && !item.IsFu;
        }

        private sealed class ItemMatcher
        {
            public CostItem item;

            /// <summary>
            /// The stored item is the key and the parameter is the candidate. There is no RcjID or
            /// IsFu filtering, so such items are grouped too.
            /// </summary>
            internal bool MatchItemBhAndLb(CostItem result) => item.Bh == result.Bh && item.RcjLb == result.RcjLb;
        }
    }
}
