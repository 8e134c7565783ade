/*
 * Replays one recorded edit on a project, forward through DoReDo or backward through DoUnDo, and
 * refreshes the project through DoFlush. Each dispatcher reads the entry's data kind (Lx) and
 * operation (Op), picks a handler, passes it the project or entry together with Proto, the clone
 * pair and Quote, and returns that handler's bool. The two dispatchers mirror each other: an Add
 * in one direction calls the handler the other direction uses for Delete. For most kinds, Modify
 * passes the clone pair in reverse order between the two directions. HZ and DEZC replays store the
 * project guid in currentGcGuid, and DoFlush reads it to decide whether to recalculate totals
 * before calling the project's OnFlush, so recalculation starts only after one of those kinds has
 * been replayed.
 */
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Windows;


namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    /// <summary>
    /// 实际撤销重做功能
    /// </summary>
    public partial class UnReFunctions:Models.UndoRedos.Functions
    {
        /// <summary>
        /// This holds the guid of the last project replayed through an HZ or DEZC entry. It starts
        /// as "" so that DoFlush skips recalculation until one of those entries has run.
        /// </summary>
        private string currentGcGuid;
        private List<CostItem3> zhysList;
        private List<CostItem> dezcList;
        private List<string> guidHistory;
        /// <summary>
        /// This times only the OnFlush call inside DoFlush.
        /// </summary>
        private System.Diagnostics.Stopwatch flushStopwatch;

        /// <summary>
        /// Creates the lists and the stopwatch up front, so none of the fields is null when DoFlush
        /// or either dispatcher first runs.
        /// </summary>
        public UnReFunctions()
        {
            flushStopwatch = new System.Diagnostics.Stopwatch();
            zhysList = new List<CostItem3>();
            dezcList = new List<CostItem>();
            guidHistory = new List<string>();

            currentGcGuid = "";
        }

        /// <summary>
        /// 执行刷新列表的操作
        /// </summary>
        public void DoFlush(Models.UndoRedos.UnReData unredata, bool beforeafter)
        {
            // The current project is captured before OnFlush runs, so it can be put back
            // afterwards if OnFlush leaves unredata.CurrentGc null.
            ZaoJia_Property  CurrentGC = unredata.CurrentGc;
            // Totals are recalculated only on the false pass of beforeafter, and only once an HZ
            // or DEZC entry has recorded a project guid. Entries of other types never set
            // currentGcGuid, so until one of those two types is replayed this step is skipped.
            if (beforeafter== false && currentGcGuid != "")
            {
                // This runs before OnFlush, so whatever it changes is already in place when
                // OnFlush is called for the same pass.
                FlushCalculations();
            }
            // The stopwatch is restarted on every call, so it times only this call's OnFlush and
            // not the recalculation above.
            flushStopwatch.Restart();
            if (unredata != null)
            {
                // OnFlush receives the whole entry and the same beforeafter value that decided
                // above whether totals were recalculated.
                unredata.CurrentGc.dwgc_data.OnFlush(unredata, beforeafter);
            }
            // Elapsed now holds only this call's OnFlush time and keeps that value until the next
            // DoFlush restarts the stopwatch.
            flushStopwatch.Stop();
            // This restores the project captured at the top, so the flag below is set on the same
            // project that was current when the flush began.
            if (unredata.CurrentGc == null)
            {
                // Example: if OnFlush sets CurrentGc to null, the project read at entry is written
                // back. If OnFlush swaps in a different non-null project, that project is kept and
                // gets the flag below.
                unredata.CurrentGc = CurrentGC;
            }
            // The calculation flag is set after the flush and after any restore, so it always
            // lands on a non-null project.
            unredata.CurrentGc.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 重做
        /// </summary>
        public bool DoReDo(UnReData data)
        {
            // Dispatch has two levels. Lx picks the kind of edited data and Op picks the
            // operation. Each matched handler's bool is returned unchanged, with no flush or
            // further bookkeeping here.
            switch (data.Lx)
            {
                // Reading data.CurrentGc.GcGuid below throws NullReferenceException if the entry
                // has no current project, before any handler runs.
                case ObjType.HZ://汇总表
                    {
                        // Only HZ and DEZC edits record the project guid. This guid is what lets
                        // DoFlush recalculate totals afterwards.
                        currentGcGuid = data.CurrentGc.GcGuid;
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Redo of an Add passes the project, Proto and Quote to
                                    // InsertZhysNode. Because of the as cast, a Proto that is not
                                    // a CostItem3 arrives as null.
                                    return InsertZhysNode(data.CurrentGc, data.Proto as CostItem3, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    // DoUnDo calls this same RemoveZhysNode for an Add, so one
                                    // pair of handlers serves both directions.
                                    return RemoveZhysNode(data.CurrentGc, data.Proto as CostItem3, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    // If the new state is not a CostItem3, redo is reported as
                                    // done without applying anything. Undo, by contrast, falls
                                    // back to Proto in this case.
                                    if (!(data.NewClone is CostItem3))
                                    {
                                        return true;
                                    }
                                    return RestoreZhysNode(data, data.OldClone as CostItem3, data.NewClone as CostItem3, data.Quote);
                                }
                            case Operate.Con://连接型
                                {
                                    // Con passes the clones in the same order as Modify, old first
                                    // and then new. No type check guards them here, so a clone of
                                    // another type reaches the handler as null.
                                    return RestoreZhysWithChildren(data, data.OldClone as CostItem3, data.NewClone as CostItem3, data.Quote);
                                }
                            case Operate.Del://删除-新增（粘贴）
                                {
                                    // The Del operation stands for a delete-then-add pair, as in a
                                    // paste. The true flag selects the redo direction, and DoUnDo
                                    // passes false.
                                    return MoveZhysNode(data, true);
                                }
                        }
                        // A known kind whose operation is not listed leaves the switch here and
                        // ends at the shared return true at the bottom.
                        break;
                    }
                case ObjType.DEZC:
                    {
                        // The guid is recorded here so that DoFlush recalculates totals after a
                        // DEZC redo.
                        currentGcGuid = data.CurrentGc.GcGuid;
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // The DEZC handlers take the project itself rather than the
                                    // whole entry, like the HZ Add and Delete handlers.
                                    return ReinsertDezcNode(data.CurrentGc, data.Proto as CostItem, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return DeleteDezcNode(data.CurrentGc, data.Proto as CostItem, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    // Redo passes old then new to UpdateDezcNode, and DoUnDo
                                    // passes new then old to the same method. Unlike HZ Modify,
                                    // neither direction guards the clone types.
                                    return UpdateDezcNode(data, data.OldClone as CostItem, data.NewClone as CostItem, data.Quote);
                                }

                        }
                        break;
                    }
                case ObjType.RGCB:
                    {
                        // RGCB and RGCB_DETAIL keep the same add, delete and modify pattern, but
                        // cast Quote to int, unlike HZ and DEZC.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // For this type, Quote must hold a boxed int. Unboxing with
                                    // (int) throws InvalidCastException if it holds any other
                                    // type, including a long, and throws NullReferenceException if
                                    // it is null.
                                    return InsertQdtz(data, data.Proto as ListItemEntry, (int)data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    // Redo of a Delete calls RemoveQdtz with the same Proto and
                                    // int Quote that undo of an Add uses.
                                    return RemoveQdtz(data, data.Proto as ListItemEntry, (int)data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    // For Modify, Quote is still unboxed even though the clones
                                    // carry the change. A Modify entry of this kind with a null
                                    // Quote therefore throws before ReplaceQdtz runs.
                                    return ReplaceQdtz(data, data.OldClone as ListItemEntry, data.NewClone as ListItemEntry, (int)data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.RGCB_DETAIL:
                    {

                        // Same shape as RGCB, with WorkContentEntry items. The boxed-int rule for
                        // Quote applies to every operation here.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return InsertQdGznr(data, data.Proto as WorkContentEntry, (int)data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveQdGznr(data, data.Proto as WorkContentEntry, (int)data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceQdGznr(data, data.OldClone as WorkContentEntry, data.NewClone as WorkContentEntry, (int)data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.GCLJSS:
                    {
                        // Only Modify is recorded for this type. Any other operation returns
                        // false, which reports failure instead of the silent true given for
                        // unhandled cases elsewhere.
                        if (data.Op != Operate.Modify)
                        {
                            return false;
                        }
                        // Proto is the item edited in place, and NewClone supplies the state to
                        // apply. DoUnDo passes OldClone in that slot instead.
                        return RestoreGcljss(data, data.Proto as ProjectQuantityItem, data.NewClone as ProjectQuantityItem);

                    }
                case ObjType.JJCX_LIST:
                    {
                        // Quote is unboxed to int for every operation of this kind as well, with
                        // the same exceptions when it holds another type or null.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return InsertJjcxListAfter(data, data.Proto as CheckedList, (int)data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveNextJjcxList(data, data.Proto as CheckedList, (int)data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceNextJjcxList(data, data.OldClone as CheckedList, data.NewClone as CheckedList, (int)data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.JJCX_DETAIL:
                    {
                        // Here Quote goes to the handlers as an uncast object, so its type is
                        // checked only inside ReinsertJjcx, RemoveJjcxByKey and ReplaceJjcx, if at
                        // all.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return ReinsertJjcx(data, data.Proto as CostItem2, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveJjcxByKey(data, data.Proto as CostItem2, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceJjcx(data, data.OldClone as CostItem2, data.NewClone as CostItem2, data.Quote);
                                }
                        }
                        break;
                    }
                // These edit types share one set of generic handlers. Proto and both clones are
                // passed as plain objects, without casting.
                case ObjType.RGRCJS://灰色字段
                case ObjType.CLZSQD://灰色字段
                case ObjType.JXZSQD://灰色字段
                case ObjType.JXGFJSG://灰色字段
                case ObjType.JRGFLQD:
                case ObjType.JCXFLQD:
                case ObjType.SBZSQD://灰色字段
                    {
                        // Redo of an Add calls RedoInsert and redo of a Delete calls UndoRedoItem.
                        // DoUnDo swaps the two, so each of these handlers is reached from both
                        // directions whatever its name says.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return RedoInsert(data, data.Proto, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return UndoRedoItem(data, data.Proto, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    // Modify hands over both clones uncast, with the old clone
                                    // first on redo and the new clone first on undo.
                                    return RedoReplace(data, data.OldClone, data.NewClone, data.Quote);
                                }
                        }
                        break;
                    }
                // As with GCLJSS, only Modify is supported here. Proto is the target, and the new
                // clone is passed in, where undo passes the old one.
                case ObjType.JRG_FL:
                    {
                        if (data.Op != Operate.Modify)
                        {
                            return false;
                        }
                        return RestoreJrg(data, data.Proto as ZaoJia_GC_JrgFl, data.NewClone as ZaoJia_GC_JrgFl);
                    }
                case ObjType.RCJHZ:
                    {
                        // RCJHZ lists only Modify and Con. Add and Delete entries of this kind
                        // fall through to the final return true without any change being applied.
                        switch (data.Op)
                        {
                            case Operate.Modify:
                                {
                                    // For RCJHZ, the bool flag means "undo": false here for redo,
                                    // and true in DoUnDo.
                                    return ApplyUndoRedo(data, false);
                                }
                            case Operate.Con:
                                {
                                    // Con uses the same flag convention as Modify: false on redo,
                                    // true on undo.
                                    return RecalcListChanges(data, false);
                                }
                        }
                        break;
                    }
                case ObjType.DETAILS:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Add and Delete for this type carry no prototype. The handler
                                    // works from data and Quote alone, and the name says it
                                    // re-sorts the list afterwards.
                                    return AddZgjclAndSort(data,  data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveZgjclAndSort(data,  data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ApplyZgjclChange(data, data.OldClone, data.NewClone, data.Quote);
                                }
                        }
                        break;

                    }
                case ObjType.DETAIL:
                    {
                        // As with DETAILS, Add and Delete hand over only the entry and Quote.
                        // Modify passes the clones uncast, old first on redo.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return AddCetzbAndSortZgjcl(data,  data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveCetzbAndSort(data,  data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ApplyCetzbChange(data, data.OldClone, data.NewClone, data.Quote);
                                }
                        }
                        break;

                    }
                case ObjType.DBHZ:
                    {
                        // Items are cast to GcDwhzRecord, so a Proto or clone of another type
                        // arrives as null. Quote stays an uncast object.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return InsertDwhz(data, data.Proto as GcDwhzRecord, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveDwhzByKey(data, data.Proto as GcDwhzRecord, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceDwhz(data, data.OldClone as GcDwhzRecord, data.NewClone as GcDwhzRecord, data.Quote);
                                }

                        }
                        break;
                    }
                case ObjType.FBFX:
                    {
                        // Redo of an Add calls RemoveJgclAndSort and redo of a Delete calls
                        // RestoreJgclAndSort. DoUnDo pairs them the other way round, so the two
                        // stay inverses of each other as the code uses them.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return RemoveJgclAndSort(data, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RestoreJgclAndSort(data, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return RestoreJgclEntry(data, data.OldClone, data.NewClone, data.Quote);
                                }
                        }
                        break;
                    }
                // Any ObjType not listed above leaves through here and is treated as done by the
                // return below.
                default:
                    break;
            }
            // Reached when an edit type or operation has no handler. The edit is reported as done
            // so that undo and redo do not stop on it.
            return true;
        }

        /// <summary>
        /// 撤消
        /// </summary>
        public bool DoUnDo(UnReData data)
        {
            // Mirrors DoReDo case by case: each Add runs the handler that redo uses for Delete,
            // and Delete runs the one redo uses for Add. For most kinds Modify receives the clone
            // pair in reverse order.
            switch (data.Lx)
            {
                case ObjType.HZ://汇总表
                    {
                        // Undo also records the guid, so the next DoFlush on its false pass
                        // recalculates totals after an HZ undo. A null CurrentGc throws here
                        // before the handler runs.
                        currentGcGuid = data.CurrentGc.GcGuid;
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Undoing an Add removes the item that redo inserts with the
                                    // same Proto and Quote.
                                    return RemoveZhysNode(data.CurrentGc, data.Proto as CostItem3, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return InsertZhysNode(data.CurrentGc, data.Proto as CostItem3, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    // If NewClone is missing or is not a CostItem3, Proto is used
                                    // as the current state. The "as" cast gives null on a type
                                    // mismatch, which is why this check is needed.
                                    CostItem3 gsbdata = data.NewClone as CostItem3;
                                    if (gsbdata == null)
                                        gsbdata = data.Proto as CostItem3;
                                    // Example: if NewClone is null but Proto is a CostItem3, the
                                    // call receives Proto and OldClone, which are the slots that
                                    // redo fills with OldClone and NewClone.
                                    return RestoreZhysNode(data, gsbdata, data.OldClone as CostItem3, data.Quote);
                                }
                            case Operate.Con:
                                {
                                    // Con is reversed as a plain swap. Unlike Modify, there is no
                                    // fallback to Proto when NewClone is missing.
                                    return RestoreZhysWithChildren(data, data.NewClone as CostItem3, data.OldClone as CostItem3, data.Quote);
                                }
                            case Operate.Del://删除-新增（粘贴）
                                {
                                    // The false flag replays the delete-then-add pair in the undo
                                    // direction, the opposite of DoReDo.
                                    return MoveZhysNode(data, false);
                                }
                        }
                        break;
                    }
                case ObjType.DEZC:
                    {
                        // As in the HZ case, recording the guid here turns on recalculation in the
                        // next false-pass DoFlush and needs a non-null CurrentGc.
                        currentGcGuid = data.CurrentGc.GcGuid;
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return DeleteDezcNode(data.CurrentGc, data.Proto as CostItem, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return ReinsertDezcNode(data.CurrentGc, data.Proto as CostItem, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    // The clone order is the reverse of redo, so UpdateDezcNode
                                    // always gets the state to leave first and the state to reach
                                    // second.
                                    return UpdateDezcNode(data, data.NewClone as CostItem, data.OldClone as CostItem, data.Quote);
                                }

                        }
                        break;
                    }
                case ObjType.RGCB:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Quote must again hold a boxed int. For an Add that is being
                                    // undone, RemoveQdtz receives the same Proto and Quote that
                                    // InsertQdtz received on redo.
                                    return RemoveQdtz(data, data.Proto as ListItemEntry, (int)data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return InsertQdtz(data, data.Proto as ListItemEntry, (int)data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceQdtz(data, data.NewClone as ListItemEntry, data.OldClone as ListItemEntry, (int)data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.RGCB_DETAIL:
                    {

                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Undoing an Add of work content removes it through the
                                    // handler redo uses for Delete, with the same int Quote.
                                    return RemoveQdGznr(data, data.Proto as WorkContentEntry, (int)data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return InsertQdGznr(data, data.Proto as WorkContentEntry, (int)data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceQdGznr(data, data.NewClone as WorkContentEntry, data.OldClone as WorkContentEntry, (int)data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.GCLJSS:
                    {
                        // Only Modify is supported. Proto is the target, and OldClone restores the
                        // state from before the edit.
                        if (data.Op != Operate.Modify)
                        {
                            return false;
                        }
                        // The pairing with redo works only because Proto is the same object in
                        // both directions and only the source clone changes.
                        return RestoreGcljss(data, data.Proto as ProjectQuantityItem, data.OldClone as ProjectQuantityItem);
                    }
                case ObjType.JJCX_LIST:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Undoing an Add in this list calls RemoveNextJjcxList, and
                                    // undoing a Delete calls InsertJjcxListAfter, with the same
                                    // int Quote in both.
                                    return RemoveNextJjcxList(data, data.Proto as CheckedList, (int)data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return InsertJjcxListAfter(data, data.Proto as CheckedList, (int)data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceNextJjcxList(data, data.NewClone as CheckedList, data.OldClone as CheckedList, (int)data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.JJCX_DETAIL:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Quote passes uncast here, as in the redo branch for this
                                    // kind.
                                    return RemoveJjcxByKey(data, data.Proto as CostItem2, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return ReinsertJjcx(data, data.Proto as CostItem2, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceJjcx(data, data.NewClone as CostItem2, data.OldClone as CostItem2, data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.RGRCJS://灰色字段
                case ObjType.CLZSQD://灰色字段
                case ObjType.JXZSQD://灰色字段
                case ObjType.JXGFJSG://灰色字段
                case ObjType.JRGFLQD:
                case ObjType.JCXFLQD:
                case ObjType.SBZSQD://灰色字段
                    {
                        // The generic handlers are swapped the opposite way to redo: UndoRedoItem
                        // handles Add and RedoInsert handles Delete.
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    return UndoRedoItem(data, data.Proto, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RedoInsert(data, data.Proto, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return RedoReplace(data, data.NewClone, data.OldClone, data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.JRG_FL:
                    {
                        if (data.Op != Operate.Modify)
                        {
                            return false;
                        }
                        // OldClone fills the slot that redo fills with NewClone, while Proto stays
                        // the target in both directions.
                        return RestoreJrg(data, data.Proto as ZaoJia_GC_JrgFl, data.OldClone as ZaoJia_GC_JrgFl);
                    }
                case ObjType.RCJHZ:
                    {
                        // As in DoReDo, only Modify and Con are listed. Add and Delete of this
                        // kind fall through to return true.
                        switch (data.Op)
                        {
                            case Operate.Modify:
                                {
                                    // true marks this as the undo direction. DoReDo passes false
                                    // to the same handler.
                                    return ApplyUndoRedo(data, true);
                                }
                            case Operate.Con:
                                {
                                    return RecalcListChanges(data, true);
                                }
                        }
                        break;
                    }
                case ObjType.DETAILS:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Undoing a DETAILS Add runs the handler redo uses for Delete,
                                    // again with only the entry and Quote.
                                    return RemoveZgjclAndSort(data,  data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return AddZgjclAndSort(data,  data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ApplyZgjclChange(data, data.NewClone, data.OldClone, data.Quote);
                                }
                        }
                        break;

                    }
                case ObjType.DETAIL:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Undo pairs these handlers the same way: RemoveCetzbAndSort
                                    // undoes an Add and AddCetzbAndSortZgjcl undoes a Delete.
                                    return RemoveCetzbAndSort(data,  data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return AddCetzbAndSortZgjcl(data,  data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ApplyCetzbChange(data, data.NewClone, data.OldClone, data.Quote);
                                }
                        }
                        break;

                    }

                case ObjType.DBHZ:
                    {
                        switch (data.Op)
                        {
                            case Operate.Add:
                                {
                                    // Undoing an Add goes through RemoveDwhzByKey, and a Proto
                                    // that is not a GcDwhzRecord arrives as null.
                                    return RemoveDwhzByKey(data, data.Proto as GcDwhzRecord, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return InsertDwhz(data, data.Proto as GcDwhzRecord, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return ReplaceDwhz(data, data.NewClone as GcDwhzRecord, data.OldClone as GcDwhzRecord, data.Quote);
                                }
                        }
                        break;
                    }
                case ObjType.FBFX:
                    {
                        switch (data.Op)
                        {
                            // RestoreJgclAndSort undoes an Add and RemoveJgclAndSort undoes a
                            // Delete, the reverse of the redo pairing.
                            case Operate.Add:
                                {
                                    return RestoreJgclAndSort(data, data.Quote);
                                }
                            case Operate.Delete:
                                {
                                    return RemoveJgclAndSort(data, data.Quote);
                                }
                            case Operate.Modify:
                                {
                                    return RestoreJgclEntry(data, data.NewClone, data.OldClone, data.Quote);
                                }
                        }
                        break;
                    }
                default:
                    // Kinds with no case here leave the switch and are reported as done by the
                    // return below.
                    break;
            }
            // Unhandled edit types and operations are reported as done, the same as in DoReDo.
            return true;
        }
    }
}
