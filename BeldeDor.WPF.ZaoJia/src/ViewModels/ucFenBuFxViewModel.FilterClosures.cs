/*
 * Defines small nested helper classes for ucFenBuFxViewModel. Each one holds captured values, such
 * as a record, a list of ids, a key string or a reference to the owning view model, and exposes
 * predicate methods that test a candidate record against that state. Most predicates compare Ysid
 * values; others compare Bh and RcjLb, DekId, Debh, Zjh or Qfid. The predicates read their fields
 * each time they run, so the fields must be set before a predicate is evaluated. Changing a field
 * afterwards changes the results of later evaluations. SelectDezcGroup goes further and builds a
 * group by filtering a source sequence through a fresh ItemBhFilter.
 */
using System;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using System.Linq;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Threading;
using System.Text;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {

        private sealed partial class GroupCheckState
        {
            /// <summary>
            /// Supplies the Bh, Zhmc and Zhdj key values that IsKeyMatch compares; it must be
            /// assigned before IsKeyMatch gets past its first three tests.
            /// </summary>
            public GroupSummary<GroupKey6<string, string, decimal>, decimal, decimal> itemmb2;

            /// <summary>
            /// True only when Zybj and Zmlb equal two lookup-table strings, Fbcch is zero, and Bh,
            /// Zhmc and Zhdj all equal the group key. Because &amp;&amp; short-circuits, the key is
            /// read only after the first three tests pass.
            /// </summary>
            internal bool IsKeyMatch(CostItem3 h)
            {
                return h.Zybj == StringTable.StringLookup.GetString(126638)
                    && h.Zmlb == StringTable.StringLookup.GetString(78880)
                    && h.Fbcch == 0
                    && h.Bh == itemmb2.Key.Bh
                    && h.Zhmc == itemmb2.Key.Zhmc
                    && h.Zhdj == itemmb2.Key.Zhdj;
            }
        }

        private sealed class PairGroup
        {
            public List<CostItem3> SameSysidItems;
            public Func<CostItem3, bool> SameSysidPredicate;

            internal bool IsSameSysid(CostItem3 h)
            {
                // Compares against the first list element only, so SameSysidItems must be
                // non-empty or the index throws. For example, if element 0 has Ysid 7, any item
                // with Ysid 7 matches.
                return h.Ysid == SameSysidItems[0].Ysid;
            }
        }

        private sealed class ChildMatchState
        {
            /// <summary>
            /// All three ChildMatchState methods apply the same Ysid test against this record, one
            /// for ZaoJia_GC_Mbgj and two for CostItem3.
            /// </summary>
            public CostItem3 ContextZhys;
            public Func<CostItem3, bool> ContextZhysPredicate;

            internal bool IsMbgjSysidMatch(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == ContextZhys.Ysid;
            }

            internal bool IsZhysSysidMatch(CostItem3 h)
            {
                return h.Ysid == ContextZhys.Ysid;
            }

            internal bool IsZhysSysidMatchAlt(CostItem3 h)
            {
                return h.Ysid == ContextZhys.Ysid;
            }
        }

        private sealed class MbgjDialogState
        {
            public frmChaKanMBGJDYZM MbgjView;

            internal bool IsViewSysid(CostItem3 h)
            {
                // Reads MbgjView.vm.LngYSID on every call, so it matches against the view's
                // current value rather than a value copied earlier.
                return h.Ysid == MbgjView.vm.LngYSID;
            }
        }

        private sealed class FirstItemFilter
        {
            public CostItem3 firstzhys;
            public Func<ZaoJia_GC_Mbgj, bool> FirstZhysPredicate;

            internal bool IsFirstGlSysid(CostItem3 h)
            {
                // Unlike IsFirstSysid below, this compares the candidate's Ysid with
                // firstzhys.Ysid_Gl, not with firstzhys.Ysid.
                return h.Ysid == firstzhys.Ysid_Gl;
            }

            internal bool IsFirstSysid(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == firstzhys.Ysid;
            }
        }

        private sealed class ItemSysidFilter
        {
            public ZaoJia_GC_Mbgj item;

            internal bool IsItemSysid(CostItem3 x)
            {
                return x.Ysid == item.Ysid;
            }
        }

        private sealed class LinkRowState
        {
            public int LngRow_HNT;
            public ucFenBuFxViewModel Owner;

            internal bool IsRowSysid(ZaoJia_GC_MbgjSl h)
            {
                // Indexes Owner.ListZhys with LngRow_HNT on each call, so the index must stay
                // within the list's range. If the list changes between calls, a different row is
                // compared.
                return h.Ysid == Owner.ListZhys[LngRow_HNT].Ysid;
            }
        }

        private sealed class ItemFilterContext
        {
            public CostItem3 item;
            public Func<ZaoJia_GC_Mbgj, bool> MbgjPredicateOne;
            public Func<ZaoJia_GC_Mbgj, bool> MbgjPredicateTwo;
            public Func<ZaoJia_GC_Mbgj, bool> MbgjPredicateThree;

            internal bool IsItemSysidOne(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == item.Ysid;
            }

            internal bool IsItemSysidTwo(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == item.Ysid;
            }

            internal bool IsItemSysidThree(ZaoJia_GC_Mbgj h)
            {
                return h.Ysid == item.Ysid;
            }
        }

        private sealed class ResultSysidFilter
        {
            public ZaoJia_GC_Mbgj result;

            internal bool IsAbsSysidMatch(CostItem3 h)
            {
                // Math.Abs makes the sign of Ysid_gl irrelevant: a stored value of -15 or 15 both
                // match an item whose Ysid is 15.
                return h.Ysid == Math.Abs(result.Ysid_gl);
            }
        }

        private sealed class AnalysisState
        {
            public IEnumerable<CostItem> DezcSource;
            public Func<CostItem, DezcGroup<CostItem, IEnumerable<CostItem>>> DezcGroupSelector;

            /// <summary>
            /// Pairs the given item with every DezcSource entry that shares its Bh and RcjLb. The
            /// item itself is included if it is in the source. A new filter is created per call, so
            /// each group's query keeps its own item.
            /// </summary>
            internal DezcGroup<CostItem, IEnumerable<CostItem>> SelectDezcGroup(CostItem item)
            {
                ItemBhFilter filter = new ItemBhFilter();
                filter.item = item;
                // Where is deferred, so DezcSource is read whenever the resulting sequence is
                // enumerated, not at this line.
                return new DezcGroup<CostItem, IEnumerable<CostItem>>(filter.item, DezcSource.Where(filter.IsSameBhAndLb));
            }
        }

        private sealed class DezcRow
        {
            public CostItem result;

            internal bool IsActiveChild(CostItem item)
            {
                // Matches rows with the same Bh and RcjLb as result, but rejects rows whose RcjID
                // is -10 and rows flagged IsFu.
                return item.Bh == result.Bh && item.RcjLb == result.RcjLb && item.RcjID != -10 && !item.IsFu;
            }
        }

        private sealed class ItemBhFilter
        {
            public CostItem item;

            internal bool IsSameBhAndLb(CostItem result)
            {
                return item.Bh == result.Bh && item.RcjLb == result.RcjLb;
            }
        }

        private sealed class DeMatchContext
        {
            public CostItem3 item;

            internal bool IsDeMatchOne(ZaoJia_De_Mbgj h)
            {
                // Bh goes through HardwareInfo.MingChengChuLi before comparison with Debh, and Sl
                // must equal Glxs exactly. IsDeMatchTwo applies the identical test.
                return h.Debh == HardwareInfo.MingChengChuLi(item.Bh) && h.Sl == item.Glxs;
            }

            internal bool IsDeMatchTwo(ZaoJia_De_Mbgj h)
            {
                return h.Debh == HardwareInfo.MingChengChuLi(item.Bh) && h.Sl == item.Glxs;
            }
        }

        private sealed class SysidListFilter
        {
            public List<int> listysid;

            /// <summary>
            /// List.Contains scans linearly, so filtering n records against m ids costs about n·m
            /// comparisons. Duplicate ids in listysid do not change the result.
            /// </summary>
            internal bool IsInSysidListQdtz(ListItemEntry o)
            {
                return listysid.Contains(o.Ysid);
            }

            internal bool IsInSysidListGznr(WorkContentEntry o)
            {
                return listysid.Contains(o.Ysid);
            }

            internal bool IsInSysidListDezc(CostItem o)
            {
                return listysid.Contains(o.Ysid);
            }
        }

        private sealed class CutPasteState
        {
            public List<int> listysidtemp;

            internal bool IsInTempSysidList(CostItem3 h)
            {
                // Same membership test as SysidListFilter, applied to CostItem3 rows against
                // listysidtemp.
                return listysidtemp.Contains(h.Ysid);
            }
        }

        private sealed class NeedSysidFilter
        {
            public List<int> listysidneed;

            internal bool IsInNeedSysidList(CostItem h)
            {
                // Membership test of CostItem rows against listysidneed, using a linear Contains
                // scan.
                return listysidneed.Contains(h.Ysid);
            }
        }

        private sealed class ItemLinkFilter
        {
            public CostItem3 item;

            internal bool IsLinkedQdtz(ListItemEntry h)
            {
                // The three methods match the three child record types by the same Ysid as item.
                return h.Ysid == item.Ysid;
            }

            internal bool IsLinkedGznr(WorkContentEntry h)
            {
                return h.Ysid == item.Ysid;
            }

            internal bool IsLinkedDezc(CostItem h)
            {
                return h.Ysid == item.Ysid;
            }
        }

        private sealed class ChildRecordLists
        {
            public List<ListItemEntry> TempQdtzList;
            public List<WorkContentEntry> gznrtemplist;
            public List<CostItem> dezctemplist;

            internal bool ContainsTempQdtz(ListItemEntry h)
            {
                // List.Contains uses each element type's Equals, so whether a match means the same
                // instance or equal contents depends on those types.
                return TempQdtzList.Contains(h);
            }

            internal bool ContainsTempGznr(WorkContentEntry h)
            {
                return gznrtemplist.Contains(h);
            }

            internal bool ContainsTempDezc(CostItem h)
            {
                return dezctemplist.Contains(h);
            }
        }

        private sealed class BzBhFilter
        {
            public string BzBh;

            internal bool IsBzBhMatch(DeBzItem h)
            {
                // Dereferences h.DeBz, so a record whose DeBz is null throws here instead of
                // returning false.
                return h.DeBz.BzBh == BzBh;
            }
        }

        private sealed class InsertClosure
        {
            public ucFenBuFxViewModel OwnerViewModel;
            public CostItem SelectedDezc;

            internal bool IsSelectedRootDezc(CostItem h)
            {
                // Reads OwnerViewModel.SelectedItem on each call. It matches rows of that item
                // with the same RcjLb as SelectedDezc, that are not IsFu, and that have no
                // PbParent.
                return h.Ysid == OwnerViewModel.SelectedItem.Ysid && h.RcjLb == SelectedDezc.RcjLb && !h.IsFu && h.PbParent == null;
            }
        }

        private sealed class InsertZcClosure
        {
            public ucFenBuFxViewModel OwnerViewModel;
            public CostItem SelectedDezc;

            internal bool IsSelectedRootDezcAlt(CostItem h)
            {
                // Same test as IsSelectedRootDezc, evaluated against this closure's own owner and
                // SelectedDezc.
                return h.Ysid == OwnerViewModel.SelectedItem.Ysid && h.RcjLb == SelectedDezc.RcjLb && !h.IsFu && h.PbParent == null;
            }
        }

        private sealed class DeIdFilter
        {
            public string strdemc;

            internal bool IsDeMcMatch(DeList h)
            {
                // Matches by the DekMc text exactly, using the string equality operator, which
                // compares ordinally and is case-sensitive.
                return h.DekMc == strdemc;
            }
        }

        private sealed class DezcMatchFilter
        {
            public CostItem dezcsel;

            internal bool IsSameDezcRcj(RcjRecord h)
            {
                // All seven fields must be equal, so records that differ only in IsChaiFen or
                // RcjLbMx do not match.
                return h.Bh == dezcsel.Bh
                    && h.Mc == dezcsel.Mc
                    && h.Dw == dezcsel.Dw
                    && h.Dej == dezcsel.Dej
                    && h.IsChaiFen == dezcsel.IsChaiFen
                    && h.RcjLb == dezcsel.RcjLb
                    && h.RcjLbMx == dezcsel.RcjLbMx;
            }
        }

        private sealed class DeTreeSearch
        {
            public string Zjh;
            public string strdebh;

            internal bool IsZjhMatch(ZaoJia_De_Detree h)
            {
                // Tests a tree node by Zjh; IsDebhMatch below tests a DwgjRecord by Debh, each
                // against its own field.
                return h.Zjh == Zjh;
            }

            internal bool IsDebhMatch(DwgjRecord h)
            {
                return h.Debh == strdebh;
            }
        }

        private sealed class DebhZjhFilter
        {
            public string strdebh;
            public string Zjh;

            internal bool IsDebhMatchOne(DwgjRecord h)
            {
                return h.Debh == strdebh;
            }

            internal bool IsZjhMatchOne(DwgjRecord h)
            {
                // Filters DwgjRecord by Zjh; the other two methods apply the same Debh test.
                return h.Zjh == Zjh;
            }

            internal bool IsDebhMatchTwo(DwgjRecord h)
            {
                return h.Debh == strdebh;
            }
        }

        private sealed class DekContext
        {
            /// <summary>
            /// All six DekContext methods apply the identical DekId equality against strdekid.
            /// </summary>
            public string strdekid;

            internal bool IsDekIdOne(DeList h)
            {
                return h.DekId == strdekid;
            }

            internal bool IsDekIdTwo(DeList h)
            {
                return h.DekId == strdekid;
            }

            internal bool IsDekIdThree(DeList h)
            {
                return h.DekId == strdekid;
            }

            internal bool IsDekIdFour(DeList h)
            {
                return h.DekId == strdekid;
            }

            internal bool IsDekIdFive(DeList h)
            {
                return h.DekId == strdekid;
            }

            internal bool IsDekIdSix(DeList h)
            {
                return h.DekId == strdekid;
            }
        }

        private sealed class DwgjContext
        {
            public DwgjRecord DeDwgj;

            internal bool IsQfidMatch(CheckedList h)
            {
                // The Qfid > 0 guard means a zero or negative Qfid never matches, even when
                // DeDwgj.QfID has the same value.
                return h.Qfid > 0 && h.Qfid == DeDwgj.QfID;
            }
        }

        private sealed class DekIdMatchFilter
        {
            public string strdekid;

            internal bool IsDekIdMatch(DeList h)
            {
                return h.DekId == strdekid;
            }
        }

        private sealed class DwgjItemContext
        {
            public DwgjRecord DeDwgj;

            internal bool IsDwgjQfidMatch(CheckedList h)
            {
                // Same positive-Qfid test as DwgjContext, against this class's own DeDwgj.
                return h.Qfid > 0 && h.Qfid == DeDwgj.QfID;
            }
        }

        private sealed class DebhContext
        {
            public string debhtemp;

            internal bool IsDebhPrefix(DeList h)
            {
                // True when debhtemp starts with Tzz under ordinal comparison. For example,
                // debhtemp "AB12" with Tzz "AB" gives index 0, which is a match, while Tzz "B1"
                // gives 1, which is not.
                return debhtemp.IndexOf(h.Tzz, StringComparison.Ordinal) == 0;
            }
        }

        private sealed partial class ElementSysidFilter
        {
            public ucFenBuFxViewModel OwnerViewModel;
            public int LngYSID_GL;

            internal bool IsTagSysid(CostItem3 h)
            {
                // Parses the TxtCSQD.Tag text on every call. A null Tag throws, and text that is
                // not an integer makes int.Parse throw FormatException.
                return h.Ysid == int.Parse(OwnerViewModel.gongChengViewModel.ucfbfxfz.MobanGjView.TxtCSQD.Tag.ToString());
            }
        }
    }
}
