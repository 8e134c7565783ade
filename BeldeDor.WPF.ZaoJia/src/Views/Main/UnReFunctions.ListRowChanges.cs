/*
 * Applies single recorded row changes, during undo and redo, to the lists held in a project's
 * dwgc_data: materials, contractor items, unit summaries, pricing-program rows, sub-item rows and
 * the tree of cost items. Most handlers find the target slot from a neighbouring row's Key
 * ("quote"), a Qfid or a plain index, and check that the row found there is the expected one
 * before they insert, remove or update. A failed lookup or a mismatch returns false and leaves the
 * list as it was. Handlers for sorted lists re-sort only after a successful change. The tree
 * handlers rebuild parent and child links and record the nodes they touch in zhysList, and
 * RecalcListChanges triggers the summary recalculation for the affected Ysid values.
 */
namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    using BeldeDor.WPF.ZaoJia.Common.Helpers;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views.Func;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;

    //  命令的具体执行函数
    public partial class UnReFunctions : Functions
    {
        //  按Key查索引
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetPositionByKey(IList<CostItem> lst, ulong quote)
        {
            // A quote of 0 stands for no preceding row, so the slot is the head of the list.
            if (quote == 0)
                return 0;

            // Scans from the end, so with duplicate keys the last match wins, and returns the slot
            // just after it. For keys [5, 9, 12] and quote 9, the match is at index 1 and the
            // result is 2; -1 means the key is absent.
            for (int i = lst.Count - 1; i >= 0; i--)
            {
                if (lst[i].Key == quote)
                {
                    return i + 1;
                }
            }

            return -1;
        }

        //  重新汇总人材机
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RecalcListChanges(UnReData arg, bool useNewClone = true)
        {
            // Collects the distinct Ysid values of the cloned rows. For a record that is not a
            // list this stays empty, but the recalculation below still runs when ReCal is All, and
            // the method returns true in every case.
            List<int> lst = new List<int>();
            // useNewClone selects which snapshot drives the recalculation: true uses the new state (redo),
            // false uses the old state (undo). Only list-type records carry a CostItem[] clone.
            if (useNewClone)
            {
                if (arg.IsList)
                {
                    CostItem[] obj = arg.NewClone as CostItem[];
                    lst.AddRange(obj.Select(x => x.Ysid).Distinct());
                }
            }
            else
            {
                if (arg.IsList)
                {
                    CostItem[] obj = arg.OldClone as CostItem[];
                    lst.AddRange(obj.Select(x => x.Ysid).Distinct());
                }
            }

            // Any ReCal other than NeedCal.All skips the recalculation entirely.
            if (arg.ReCal == NeedCal.All)
            {
                arg.CurrentGc.dwgc_data.OnRcjhzChange(lst, true, false, false, false, null);
            }
            return true;
        }

        //  处理替换材料
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ApplyZgjclChange(UnReData arg, object old, object data, ulong quote)
        {
            // The old and new rows are cast with as, so a row of another type reaches
            // ReplaceAfterQuote as null. That helper's result is passed straight back.
            ObservableCollection<GcZgjclRecord> lst = arg.CurrentGc.dwgc_data.gGchz.gDicZgjcl;
            return ReplaceAfterQuote<GcZgjclRecord>(lst, old as GcZgjclRecord, data as GcZgjclRecord, quote);
        }
        //  处理移除材料
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveZgjclAndSort(UnReData arg, ulong quote = 0UL)
        {
            // Proto carries the row that the helper takes out at the slot named by quote.
            GcZgjclRecord zgjclb = arg.Proto as GcZgjclRecord;
            bool result = RemoveEntryAfterQuote<GcZgjclRecord>(arg.CurrentGc.dwgc_data.gGchz.gDicZgjcl, zgjclb, quote);
            if (!result) return result;

            // The list is re-sorted only after a successful removal, so a failed step leaves the
            // order of gDicZgjcl untouched.
            QtxmFunctions func = new QtxmFunctions();
            func.SortZgjclb(arg.CurrentGc.dwgc_data.gGchz.gDicZgjcl);

            return true;
        }
        //  处理插入材料
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddZgjclAndSort(UnReData arg, ulong quote = 0UL)
        {
            GcZgjclRecord zgjclb = arg.Proto as GcZgjclRecord;

            bool result = InsertAfterQuote<GcZgjclRecord>(arg.CurrentGc.dwgc_data.gGchz.gDicZgjcl, zgjclb, quote);
            if (!result) return result;

            // A new QtxmFunctions is created on each call only to run the sort over the whole
            // material list.
            QtxmFunctions func = new QtxmFunctions();
            func.SortZgjclb(arg.CurrentGc.dwgc_data.gGchz.gDicZgjcl);
            return true;
        }

        //  处理替换措施费
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ApplyCetzbChange(UnReData arg, object old, object data, ulong quote)
        {

            // Follows the same pattern as the material replacement, applied to gCetzb.
            ObservableCollection<ContractorMaterialItem> lst = arg.CurrentGc.dwgc_data.gGchz.gCetzb;
            return ReplaceAfterQuote<ContractorMaterialItem>(lst, old as ContractorMaterialItem, data as ContractorMaterialItem, quote);
        }

        //  处理移除措施费
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveCetzbAndSort(UnReData arg, ulong quote = 0UL)
        {
            ContractorMaterialItem cetzb = arg.Proto as ContractorMaterialItem;

            bool result = RemoveEntryAfterQuote<ContractorMaterialItem>(arg.CurrentGc.dwgc_data.gGchz.gCetzb, cetzb, quote);
            if (!result) return result;

            QtxmFunctions func = new QtxmFunctions();
            // After a successful removal, the contractor list is re-sorted with SortCbrzyclb.
            func.SortCbrzyclb(arg.CurrentGc.dwgc_data.gGchz.gCetzb);

            return true;
        }
        //  处理插入措施费
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddCetzbAndSortZgjcl(UnReData arg, ulong quote = 0UL)
        {
            ContractorMaterialItem cetzb = arg.Proto as ContractorMaterialItem;

            bool result = InsertAfterQuote<ContractorMaterialItem>(arg.CurrentGc.dwgc_data.gGchz.gCetzb, cetzb, quote);
            if (!result) return result;

            QtxmFunctions func = new QtxmFunctions();
            // Unlike the removal handler, this re-sorts gDicZgjcl rather than gCetzb after the
            // contractor row is inserted.
            func.SortZgjclb(arg.CurrentGc.dwgc_data.gGchz.gDicZgjcl);
            return true;
        }

        //  处理移除单位
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveDwhzByKey(UnReData arg, GcDwhzRecord data, ulong quote)
        {
            ObservableCollection<GcDwhzRecord> lst = arg.CurrentGc.dwgc_data.gGchz.gDicDwhz;
            // The slot is checked against both -1 and the list length, because a slot equal to
            // Count holds no row to remove.
            int i = FindPositionAfterKey<GcDwhzRecord>(lst, quote);
            if (i != -1 && i < lst.Count)
            {
                // The key comparison confirms that the row at the slot is the recorded one. If it
                // is not, nothing is removed and false is returned.
                if (data.Key == lst[i].Key)
                {
                    lst.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InsertDwhz(UnReData arg, GcDwhzRecord data, ulong quote)
        {
            ObservableCollection<GcDwhzRecord> lst = arg.CurrentGc.dwgc_data.gGchz.gDicDwhz;
            int i = FindPositionAfterKey<GcDwhzRecord>(lst, quote);
            // Any slot other than -1 is used directly, and a slot equal to Count appends.
            if (i == -1)
            {
                return false;
            }
            else
            {
                lst.Insert(i, data);
            }

            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReplaceDwhz(UnReData arg, GcDwhzRecord old, GcDwhzRecord data, ulong quote)
        {
            ObservableCollection<GcDwhzRecord> lst = arg.CurrentGc.dwgc_data.gGchz.gDicDwhz;
            int i = FindPositionAfterKey<GcDwhzRecord>(lst, quote);
            if (i != -1 && i < lst.Count)
            {
                // DeepCopyObject is called with the listed row instead of replacing the list
                // element, so the list keeps the same instance.
                if (old.Key == lst[i].Key)
                {
                    data.DeepCopyObject<GcDwhzRecord>(lst[i]);
                    return true;
                }
            }

            return false;
        }


        //  处理移除计价程式（有前缀的）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveNextJjcxList(UnReData arg, CheckedList item, int Qfid)
        {
            ObservableCollection<CheckedList> lst = arg.CurrentGc.dwgc_data.gJjcx.gJjcxList;
            // Qfid identifies the prefix row, and the search takes its first occurrence; the row
            // to remove is the one directly after it. With Qfids [3, 7, 9] and Qfid 7, n is 1 and
            // the candidate is at index 2.
            int n = -1;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].Qfid == Qfid)
                {
                    n = i;
                    break;
                }
            }

            if (n != -1)
            {
                // The candidate is removed only when its Qfid matches the recorded item's.
                if (item.Qfid == lst[n + 1].Qfid)
                {
                    CheckedList resver1 = lst[n + 1].DeepCopyObjectWithSerializable<CheckedList>();
                    lst.RemoveAt(n + 1);

                    return true;
                }
            }

            return false;
        }
        //  处理插入计价程式（有前缀的）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InsertJjcxListAfter(UnReData arg, CheckedList item, int Qfid)
        {
            ObservableCollection<CheckedList> lst = arg.CurrentGc.dwgc_data.gJjcx.gJjcxList;
            int n = -1;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].Qfid == Qfid)
                {
                    n = i;
                    break;
                }
            }

            // Without the prefix row there is no anchor, so nothing is inserted. Otherwise the
            // item goes directly after the first row with that Qfid.
            if (n == -1)
            {
                return false;
            }
            else
            {
                lst.Insert(n + 1, item);
            }

            return true;
        }
        //  处理替换计价程式（有前缀的）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReplaceNextJjcxList(UnReData arg, CheckedList item, CheckedList resver, int Qfid)
        {
            ObservableCollection<CheckedList> lst = arg.CurrentGc.dwgc_data.gJjcx.gJjcxList;
            int n = -1;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].Qfid == Qfid)
                {
                    n = i;
                    break;
                }
            }

            if (n == -1) return false;
            // Uses the same anchor rule as removal: the row after the prefix must carry the
            // recorded item's Qfid before DeepCopyObject updates it.
            if (item.Qfid != lst[n + 1].Qfid) return false;
            resver.DeepCopyObject<CheckedList>(lst[n + 1]);

            return true;
        }
        //  处理移除计价程式（没有前缀的）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveJjcxByKey(UnReData arg, CostItem2 oldData, ulong quote)
        {
            // oldClone refers to the same object as oldData and is not a copy.
            var oldClone = oldData;
            List<CostItem2> lst = arg.CurrentGc.dwgc_data.gJjcx.gJjcx;
            // Rows of other programs are filtered out, so the slot is resolved only within the
            // rows sharing oldData's Cxid. The match is then removed from the full gJjcx list.
            var vlst = lst.Where(x => x.Cxid == oldClone.Cxid).ToList();

            //  找出要移除对象在集合lst中的位置
            int i = FindPositionAfterKey<CostItem2>(vlst, quote);
            if (i != -1 && i < vlst.Count)
            {
                if (oldClone.Key == vlst[i].Key)
                {
                    arg.CurrentGc.dwgc_data.gJjcx.gJjcx.Remove(vlst[i]);
                    return true;
                }
            }

            return false;
        }
        //  处理插入计价程式（没有前缀的）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReinsertJjcx(UnReData arg, CostItem2 oldData, ulong quote)
        {
            var oldClone = oldData;
            List<CostItem2> lst = arg.CurrentGc.dwgc_data.gJjcx.gJjcx;
            var vlst = lst.Where(x => x.Cxid == oldClone.Cxid).ToList();

            // The slot is relative to the filtered group and must be translated to a position in
            // the full list before inserting.
            int i = FindPositionAfterKey<CostItem2>(vlst, quote);
            if (i == -1)
            {
                return false;
            }

            int j = 0;
            // When the slot is past the end of the filtered group, the item goes right after the
            // group's last element in the full list, or at the end if the group is empty.
            if (i > vlst.Count - 1)
            {
                j = vlst.Count == 0 ? arg.CurrentGc.dwgc_data.gJjcx.gJjcx.Count : arg.CurrentGc.dwgc_data.gJjcx.gJjcx.IndexOf(vlst[vlst.Count - 1]) + 1;
            }
            else
            {
                // Maps a slot inside the group to the full list by the index of the row now there.
                // With full list [A(c1), B(c2), C(c1), D(c2)], group c1 is [A, C]. Slot 1 gives j
                // = 2, before C, and slot 2 takes the branch above and gives 3, after C.
                j = arg.CurrentGc.dwgc_data.gJjcx.gJjcx.IndexOf(vlst[i]);
            }
            arg.CurrentGc.dwgc_data.gJjcx.gJjcx.Insert(j, oldClone);

            return true;
        }
        //  处理替换计价程式（没有前缀的）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReplaceJjcx(UnReData arg, CostItem2 oldData, CostItem2 saveData, ulong quote)
        {
            var oldClone = oldData;
            List<CostItem2> lst = arg.CurrentGc.dwgc_data.gJjcx.gJjcx;
            var vlst = lst.Where(x => x.Cxid == oldClone.Cxid).ToList();

            // Applies the same group filtering and key check as removal. The matching row is then
            // updated in place through DeepCopyObject.
            int i = FindPositionAfterKey<CostItem2>(vlst, quote);
            if (i != -1 && i < vlst.Count)
            {
                if (oldClone.Key == vlst[i].Key)
                {
                    saveData.DeepCopyObject<CostItem2>(vlst[i]);
                    return true;
                }
            }

            return false;
        }

        //  处理插入取费文件中的子项的操作
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InsertQdtz(UnReData arg, ListItemEntry item, int i_in)
        {
            // The sub-item handlers address rows by plain index, not by key. Insert makes no
            // checks: List.Insert throws when i_in is outside 0..Count, and a call that succeeds
            // always returns true.
            List<ListItemEntry> lst = arg.CurrentGc.dwgc_data.gZhys.gDicQdtz;

            lst.Insert(i_in, item);
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReplaceQdtz(UnReData arg, ListItemEntry item, ListItemEntry clone, int n)
        {
            var lst = arg.CurrentGc.dwgc_data.gZhys.gDicQdtz;
            // Only Tzid is compared, so any row at index n with the same Tzid is accepted and
            // updated.
            if (item.Tzid != lst[n].Tzid)
            {
                return false;
            }
            else
            {
                clone.DeepCopyObject<ListItemEntry>(lst[n]);
                return true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveQdtz(UnReData arg, ListItemEntry item, int n)
        {
            var lst = arg.CurrentGc.dwgc_data.gZhys.gDicQdtz;
            // Casting both sides to object forces a reference comparison, so the row at n must be
            // the very instance recorded, not just an equal one.
            if ((object)item != (object)lst[n])
            {
                return false;
            }
            else
            {
                lst.Remove(item);
                return true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveQdGznr(UnReData arg, WorkContentEntry item, int i_in)
        {
            // Applies the same reference check as RemoveQdtz, over the work-content list.
            var lst = arg.CurrentGc.dwgc_data.gZhys.gDicQdGznr;
            if ((object)item != (object)lst[i_in])
            {
                return false;
            }
            else
            {
                lst.Remove(item);
                return true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InsertQdGznr(UnReData arg, WorkContentEntry item, int i_in)
        {
            var lst = arg.CurrentGc.dwgc_data.gZhys.gDicQdGznr;
            // As with InsertQdtz, the index is used without checks and the result is always true.
            lst.Insert(i_in, item);
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReplaceQdGznr(UnReData arg, WorkContentEntry item, WorkContentEntry clone, int n)
        {
            var lst = arg.CurrentGc.dwgc_data.gZhys.gDicQdGznr;
            // Work-content rows are matched on their Gznr value before the update in place.
            if (item.Gznr != lst[n].Gznr)
            {
                return false;
            }
            else
            {
                clone.DeepCopyObject<WorkContentEntry>(lst[n]);
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RestoreGcljss(UnReData arg, ProjectQuantityItem ljss, ProjectQuantityItem clone)
        {
            // Makes no lookup or check: clone is passed ljss through DeepCopyObject, and the call
            // always reports success.
            clone.DeepCopyObject<ProjectQuantityItem>(ljss);
            return true;
        }

        //  删除子项
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveZhysNode(ZaoJia_Property dwgc, CostItem3 oldData, ulong quote)
        {
            CostItem3 fb_list_item = oldData;

            // Qdlb picks the list: 0 gives gDicFbfx, 1 gives gDicDjCsxm, and any other value falls
            // through to gDicZjCsxm.
            var qd = (fb_list_item.Qdlb == 0 ? dwgc.dwgc_data.gZhys.gDicFbfx : dwgc.dwgc_data.gZhys.gDicZjCsxm);
            if (fb_list_item.Qdlb == 1) qd = dwgc.dwgc_data.gZhys.gDicDjCsxm;

            int i = FindPositionAfterKey<CostItem3>(qd, quote);
            if (i != -1)
            {
                if (fb_list_item.Key == qd[i].Key)
                {
                    CostItem3 obj = qd[i];
                    // The row at slot 0 is never removed; the call returns false before anything
                    // changes.
                    if (i == 0)
                    {
                        return false;
                    }
                    // The node and its parent are added to zhysList before the removal.
                    zhysList.Add(obj);
                    zhysList.Add(obj.Parent);
                    // Rows with Ysid -1 or a non-zero Fbcch keep their ListRcj entries in
                    // gDicDezc, and other rows have those entries removed.
                    if (obj.Ysid != -1 && obj.Fbcch == 0)
                    {
                        obj.ListRcj.ToList().ForEach(item => dwgc.dwgc_data.gZhys.gDicDezc.Remove(item));
                    }

                    qd.Remove(obj);

                    // Every node's child list is cleared so the rebuild below starts from empty
                    // child lists.
                    qd.ForEach(item => item.Children.Clear());

                    // Parent and child links are rebuilt over the whole list from index 0, after
                    // the removal.
                    Dwgc_Data.ResetChildAndParent<CostItem3>(0, qd);

                    return true;
                }
            }

            return false;
        }

        //  插入子项
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InsertZhysNode(ZaoJia_Property dwgc, CostItem3 zhys, ulong quote)
        {
            var qd = (zhys.Qdlb == 0 ? dwgc.dwgc_data.gZhys.gDicFbfx : dwgc.dwgc_data.gZhys.gDicZjCsxm);
            if (zhys.Qdlb == 1) qd = dwgc.dwgc_data.gZhys.gDicDjCsxm;

            int i = FindPositionAfterKey<CostItem3>(qd, quote);
            if (i == -1)
            {
                return false;
            }
            // Slot 0 is refused for insertion as it is for removal, so nothing can be placed
            // before the first row.
            if (i == 0)
            {
                return false;
            }

            zhys.Children.Clear();
            qd.Insert(i, zhys);
            // The inserted node's ListRcj rows are added to gDicDezc without the Ysid and Fbcch
            // test that removal applies.
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(zhys.ListRcj);

            qd.ForEach(item => item.Children.Clear());

            Dwgc_Data.ResetChildAndParent<CostItem3>(0, qd);

            // After the rebuild, each child of the inserted node gets PYsid set to the node's
            // Ysid.
            zhys.Children.ForEach(item => item.PYsid = zhys.Ysid);

            // zhysList receives the parent before the node, the reverse of the order used in
            // RemoveZhysNode.
            zhysList.Add(zhys.Parent);
            zhysList.Add(zhys);

            return true;
        }
    }
}
