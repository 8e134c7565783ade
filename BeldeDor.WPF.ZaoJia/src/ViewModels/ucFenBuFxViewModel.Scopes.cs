using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        // The closure classes of the bill editing: each holds what its caller sets and the predicates the caller
        // hands to Where/FirstOrDefault/All.

        private sealed class ParentSearchContext
        {
            /// <summary>
            /// qdxm must be set before either predicate runs; both read its fields on every call.
            /// </summary>
            public ZaoJia_Qd_Qdxm qdxm;

            /// <summary>
            /// QdID and Fbcch must both match, so a row with the same bill id at another level is
            /// not taken.
            /// </summary>
            internal bool MatchQdxmZhys(CostItem3 h) => h.QdID == qdxm.QdID && h.Fbcch == qdxm.Fbcch;

            internal bool MatchQdxmBhMcFbcch(CostItem3 h) => h.Bh == qdxm.Qdbh && h.Mc == qdxm.Xmmc && h.Fbcch == qdxm.Fbcch;
        }

        private sealed class MaxFbcchClosure
        {
            public List<CostItem3> zhyscalList;

            /// <summary>
            /// The maximum is taken over zhyscalList, not over the sequence being filtered, and is
            /// recomputed for each row tested; an empty zhyscalList makes Max throw.
            /// </summary>
            internal bool MatchMaxFbcch(CostItem3 h) => h.Fbcch == zhyscalList.Max(x => x.Fbcch);
        }

        private sealed class QdxmListClosure
        {
            public List<ZaoJia_Qd_Qdxm> Listqdxm;

            internal bool HasQdxmOfSameQdId(CostItem3 h) => Listqdxm.Any(q => q.QdID == h.QdID);
        }

        private sealed class DeleteContext
        {
            public CostItem3 item;

            internal bool IsOtherZhys(CostItem3 h) => h.Ysid != item.Ysid;
        }

        private sealed class ChildrenContext
        {
            public List<CostItem3> ListFbChildren;

            /// <summary>
            /// List.Contains scans the whole list for every row tested.
            /// </summary>
            internal bool ContainsFbChild(CostItem3 h) => ListFbChildren.Contains(h);
        }

        private sealed class MergeContext
        {
            public string StrXMMC;

            internal bool MatchXmmcLittleQd(CostItem3 h) => h.Zhmc == StrXMMC && GcDataInitial.IsLittleQd(h, false);
        }

        /// <summary>The rows of one group of the first merge pass (same code, name and unit price).</summary>
        private sealed class GroupItemState
        {
            public GroupSummary<GroupKey6<string, string, decimal>, decimal, decimal> itemmb;

            /// <summary>
            /// Only top-level rows (Fbcch 0) of the two given categories match, and only when code,
            /// combined name and unit price all equal the group key.
            /// </summary>
            internal bool MatchZybjZmlbKey(CostItem3 h) =>
                h.Zybj == StringTable.StringLookup.GetString(60974)
                && h.Zmlb == StringTable.StringLookup.GetString(78880)
                && h.Fbcch == 0
                && h.Bh == itemmb.Key.Bh
                && h.Zhmc == itemmb.Key.Zhmc
                && h.Zhdj == itemmb.Key.Zhdj;
        }

        private sealed class SameCodeGroup
        {
            public List<CostItem3> samezm;

            /// <summary>
            /// samezm must hold at least one row; the first row's Ysid is the one compared.
            /// </summary>
            internal bool MatchSameYsidAsFirst(CostItem3 h) => h.Ysid == samezm[0].Ysid;
        }

        private sealed class FzmClosure
        {
            public CostItem3 FzmItem;

            /// <summary>
            /// The three tests are the same Ysid comparison, one per source list.
            /// </summary>
            internal bool MatchFzmYsidMbgj(ZaoJia_GC_Mbgj h) => h.Ysid == FzmItem.Ysid;

            internal bool MatchFzmYsidZhysA(CostItem3 h) => h.Ysid == FzmItem.Ysid;

            internal bool MatchFzmYsidZhysB(CostItem3 h) => h.Ysid == FzmItem.Ysid;
        }

        /// <summary>The template codes (first four characters) of the second merge pass.</summary>
        private sealed class MbListState
        {
            public IEnumerable<string> listmb;

            /// <summary>
            /// Only the first four characters of the code are compared, e.g. Bh "0101001" matches
            /// an entry "0101".
            /// </summary>
            internal bool MatchZybjZmlbLeft4(CostItem3 h) =>
                h.Zybj == StringTable.StringLookup.GetString(126638)
                && h.Zmlb == StringTable.StringLookup.GetString(78880)
                && h.Fbcch == 0
                && listmb.Contains(h.Bh.Left(4));
        }
    }
}
