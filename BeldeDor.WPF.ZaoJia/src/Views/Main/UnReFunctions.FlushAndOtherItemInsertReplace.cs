/*
 * Recalculates estimate values after undo or redo edits, and inserts, removes or overwrites rows
 * in the keyed item lists those edits touch. FlushCalculations consumes the shared buffers
 * dezcList, zhysList and guidHistory plus currentGcGuid as they stand on entry. It runs only the
 * calculator steps the collected rows call for, then empties the buffers even when a step throws.
 * The list helpers locate a row by the Key of the row it follows, with 0 or 1 meaning the head.
 * RedoInsert and RedoReplace pick a collection by arg.Lx, apply a helper, then sort that section
 * and recalculate it.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    public partial class UnReFunctions : Functions
    {
        // The quota-line and bill-row tests FlushCalculations passes to Where and Select.
        private static bool DezcHasParent(CostItem dezc) => dezc.DeParent != null;

        private static CostItem3 GetDezcParent(CostItem dezc) => dezc.DeParent;

        /// <summary>
        /// Rows with Fbcch 0 are the only ones sent to CalDingEValue; every other row goes down the
        /// bill path selected by HasNonZeroFbcch.
        /// </summary>
        private static bool HasZeroFbcch(CostItem3 zhys) => zhys.Fbcch == 0;

        private static bool HasNonZeroFbcch(CostItem3 zhys) => zhys.Fbcch != 0;

        // The bill-row tests (Fbcch 5 is the bill level, Qdlb 0/1/2 the sub-item, unit-price and total-price measure lists).
        private static bool IsLittleQdOfType(CostItem3 zhys) => zhys.Fbcch == 5 && GcDatas.GcDataInitial.IsLittleQd(zhys);

        /// <summary>
        /// Each of these two tests gates a single ValidateSelectedZhys call in FlushCalculations,
        /// however many rows match.
        /// </summary>
        private static bool MatchesType5Flag0(CostItem3 zhys) => zhys.Fbcch == 5 && zhys.Qdlb == 0;

        private static bool MatchesType5Flag1(CostItem3 zhys) => zhys.Fbcch == 5 && zhys.Qdlb == 1;

        private static bool HasPositiveKindFlag2(CostItem3 zhys) => zhys.Fbcch > 0 && zhys.Qdlb == 2;

        /// <summary>
        /// Same test as HasPositiveKindFlag2; that one gates FilterSelectedZhys, while this one
        /// gates CalCsRate.
        /// </summary>
        private static bool HasPositiveKindWithFlag2(CostItem3 zhys) => HasPositiveKindFlag2(zhys);

        /// <summary>
        /// A Qdlb of -1 also counts, so such rows trigger CalFenBu even when IsLittleQd rejects
        /// them.
        /// </summary>
        private static bool IsLittleQdOrUnset(CostItem3 zhys) => GcDatas.GcDataInitial.IsLittleQd(zhys) || zhys.Qdlb == -1;

        #region 格式化方法

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FlushCalculations()
        {
            try
            {
                // Restart zeroes the timer and starts it. It is stopped only on the success path,
                // so after an exception it keeps running until the next Restart.
                flushStopwatch.Restart();
                // Parents are appended to whatever zhysList already holds, and this Distinct only
                // merges duplicates among the new parents. For example, three quota rows under one
                // parent P add P once, so the filters below apply Distinct again across the whole
                // list.
                zhysList.AddRange(dezcList.Where(DezcHasParent).Select(GetDezcParent).Distinct().ToList());
                var zhyslist = zhysList.Where(HasZeroFbcch).Distinct().ToList();

                //重新计算综合费用
                GlobalZaoJia.gActiveXm.cal.CalDingEValue(currentGcGuid, zhyslist);
                //重新计算清单值
                var wzhys = zhysList.Where(HasNonZeroFbcch).Distinct().ToList();
                // Only Fbcch 5 rows accepted by IsLittleQd get bill values recalculated, but all
                // nonzero rows still feed the checks that follow.
                GlobalZaoJia.gActiveXm.cal.CalQingDanValue(currentGcGuid, wzhys.Where(IsLittleQdOfType).ToList());

                if (wzhys.Any(MatchesType5Flag0))
                    ValidateSelectedZhys(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicFbfx);

                if (wzhys.Any(MatchesType5Flag1))
                    ValidateSelectedZhys(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDjCsxm);

                if (wzhys.Any(HasPositiveKindFlag2))
                    FilterSelectedZhys(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicZjCsxm);

                // CalFenBu runs once if any row matches, not once per row.
                if (wzhys.Where(IsLittleQdOrUnset).FirstOrDefault() != null)
                {
                    GlobalZaoJia.gActiveXm.cal.CalFenBu(currentGcGuid);
                }

                // CalCsRate is likewise called once, with true, when any row has a positive Fbcch
                // and Qdlb 2.
                if (wzhys.Where(HasPositiveKindWithFlag2).ToList().Any())
                    GlobalZaoJia.gActiveXm.cal.CalCsRate(currentGcGuid, true);

                //切换清单范围
                if (guidHistory.Count > 1 && 
                    (guidHistory.Contains(ObjType.JrgRt.ToString()) | guidHistory.Contains(ObjType.JyltjzRt.ToString()) | guidHistory.Contains(ObjType.JyltzdRt.ToString()) | guidHistory.Contains(ObjType.LockRt.ToString())))
                {
                    // Reached only when more than one entry was recorded and at least one is among
                    // the four root type names; the | operators evaluate all four Contains calls.
                    // Only JrgRt adds the CalQtxmSwitch step, and CalTabSwitch follows whichever
                    // name matched.
                    if (guidHistory.Contains(ObjType.JrgRt.ToString()))
                    {
                        GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(currentGcGuid, 3);
                    }
                    GlobalZaoJia.gActiveXm.cal.CalTabSwitch(2, currentGcGuid);
                }

                zhyslist = null;
                wzhys = null;

                flushStopwatch.Stop();
            }
            catch (Exception ex)
            {
                // Only the message is logged and the exception is swallowed, so the caller sees a
                // normal return.
                GlobalZaoJia.WriteLog("格式化数据错误：" + ex.Message);
            }
            finally
            {
                // The buffers are cleared in finally because zhysList is appended to, not
                // replaced; a failed flush would otherwise leave its rows to be recalculated again
                // by the next one.
                zhysList.Clear();
                dezcList.Clear();
                guidHistory.Clear();

                currentGcGuid = "";
            }
        }
        #endregion

        #region 加入到集合的方法

        /// <summary>
        /// 返回传入的正确位置序号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int FindPositionAfterKey<T>(IList<T> lst, ulong quote) where T : IKey
        {
            // quote is the Key of the row to follow, and the backward scan returns the slot after
            // the last row with that key. Example: keys [4, 9, 9, 15] with quote 9 give 3, quote 1
            // gives 0 without scanning, and no match gives -1. Unlike the collection helpers
            // below, quote 0 is searched for like any other key.
            if (quote == 1)//传入的值为1，则说明是位置一
                return 0;

            for (var i = lst.Count - 1; i >= 0; i--)
            {
                if (lst[i].Key == quote)
                    return i + 1;
            }
            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RestoreJrg(UnReData arg, ZaoJia_GC_JrgFl data, ZaoJia_GC_JrgFl jrg)
        {
            // jrg is passed first and data second, the same order ReplaceAfterQuote uses with the
            // incoming value first and the list item second. arg supplies only CurrentGc.GcGuid,
            // and the CalQtxmSwitch result becomes the return value.
            EntityHelper.DeepCopyObject(jrg, data);

            return GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 7);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveEntryAfterQuote<T>(ObservableCollection<T> lst, T data, ulong index) where T : IKey
        {
            // index is the Key of the row the entry followed. The entry is removed only if its own
            // Key equals data.Key, so a list that has changed since the insert returns false and
            // stays untouched. Example: keys [3, 7, 12], index 7 and data.Key 12 remove the third
            // row.
            if (index == 0 || index == 1)//传入的值为0或1，则说明是位置一
            {
                if (data.Key != lst[0].Key)
                    return false;
                lst.RemoveAt(0);
            }
            else
            {
                // The anchor is the first row whose Key equals index; later duplicates are
                // ignored.
                var get = lst.Where(p => p.Key == index).FirstOrDefault();
                if (get == null)
                    return false;

                var a = lst.IndexOf(get);
                if (data.Key != lst[a + 1].Key)
                    return false;
                lst.RemoveAt(a + 1);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RedoInsert(BeldeDor.WPF.ZaoJia.Models.UndoRedos.UnReData arg, object data, ulong index)
        {
            // A fresh QtxmFunctions is created on every call, including for branches that never
            // use it.
            QtxmFunctions QtxmFunctions = new QtxmFunctions();
            // data is cast with as to the chosen collection's item type. A failed insert skips
            // both the sort and the recalculation.
            switch (arg.Lx)
            {
                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Jrg:

                    var jrgs = arg.CurrentGc.dwgc_data.gQtxm.gDicQtxm;

                    var jrg = data as ZaoJia_GC_Qtxm;

                    var b = InsertAfterQuote<ZaoJia_GC_Qtxm>(jrgs, jrg, index);
                    if (b)
                    {
                        // Jrg alone rebuilds relations with SetRelationShipInsert_Qtxm before
                        // sorting. It returns the insert result and ignores what CalQtxmSwitch
                        // reports, whereas the other sorting branches return the recalculation
                        // result.
                        QtxmFunctions.SetRelationShipInsert_Qtxm(jrgs, jrg);
                        QtxmFunctions.SortQtxm(jrgs);
                        GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 0);
                    }
                    
                    return b;
                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Zlje:
                    var zljes = arg.CurrentGc.dwgc_data.gQtxm.gDicZlje;

                    var zlje = data as ZaoJia_GC_Zlje;

                    var c = InsertAfterQuote<ZaoJia_GC_Zlje>(zljes, zlje, index);
                    if (c)
                    {
                        QtxmFunctions.SortZlje(zljes);
                        c = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 1);
                    }
                    return c;

                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Zygczg:
                    var zygczgs = arg.CurrentGc.dwgc_data.gQtxm.gDicZygczg;
                    var zygczg = data as ZaoJia_GC_Zygczg;

                    var d = InsertAfterQuote<ZaoJia_GC_Zygczg>(zygczgs, zygczg, index);
                    if (d)
                    {
                        QtxmFunctions.SortZygczg(zygczgs);
                        d = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 4);
                    }
                    return d;
                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Jbrg:
                    var jbrgs = arg.CurrentGc.dwgc_data.gQtxm.gDicJrg;
                    var djbrg = data as ZaoJia_GC_Jrg;

                    var e = InsertAfterQuote<ZaoJia_GC_Jrg>(jbrgs, djbrg, index);
                    if (e)
                    {
                        QtxmFunctions.SortJrg(jbrgs);
                        e = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 7);
                    }
                    return e;
                // Lock entries are never reinserted by redo; the call just reports false.
                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Lock:

                    return false;

                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Zcbfwf:
                    var zcbfwfs = arg.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf;
                    var zcbfwf = data as ServiceFeeItem;
                    var i = InsertAfterQuote<ServiceFeeItem>(zcbfwfs, zcbfwf, index);
                    if (i)
                    {
                        QtxmFunctions.SortZcbfwf(zcbfwfs);
                        i = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 8);
                    }
                    return i;

                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Spxcqz:
                    var spxcqzs = arg.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz;
                    var spxcqz = data as ZaoJia_GC_Spxcqz;

                    var j = InsertAfterQuote<ZaoJia_GC_Spxcqz>(spxcqzs, spxcqz, index);
                    if (j)
                    {
                        QtxmFunctions.SortSpxcqz(spxcqzs);
                        j = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 9);
                    }
                    return j;

                case BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.Tsxmzg:
                    var tsxmzgs = arg.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg;
                    var tsxmzg = data as ZaoJia_GC_Tsxmzg;

                    // Tsxmzg rows are inserted without any sort or recalculation.
                    var k = InsertAfterQuote<ZaoJia_GC_Tsxmzg>(tsxmzgs, tsxmzg, index);
                    return k;

                default:
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InsertAfterQuote<T>(ObservableCollection<T> lst, T data, ulong index) where T : IKey
        {
            // index 0 or 1 inserts at the head without looking at the list. Otherwise the new row
            // goes directly after the first row whose Key equals index, and an absent anchor
            // returns false with no change. Example: keys [3, 7, 12] with index 7 place data at
            // position 2, between 7 and 12.
            if (index == 0 || index == 1)//传入的值为0或1，则说明是位置一
            {
                lst.Insert(0, data);
            }
            else
            {
                var get = lst.Where(p => p.Key == index).FirstOrDefault();
                if (get == null)
                    return false;

                lst.Insert(lst.IndexOf(get) + 1, data);
            }
            return true;
        }
        #endregion

        #region 修改集合的方法

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReplaceAfterQuote<T>(ObservableCollection<T> lst, T old, T data, ulong index) where T : IKey
        {
            // The target is found exactly as in RemoveEntryAfterQuote and must still carry
            // old.Key. The new values are deep-copied onto the existing object, so the same
            // instance stays in the list. No Insert, Remove or indexer set is made, so the
            // collection itself raises no change event.
            if (index == 0 || index == 1)//传入的值为0或1，则说明是位置一
            {
                if (lst[0].Key != old.Key)
                    return false;
                EntityHelper.DeepCopyObject<T>(data, lst[0]);
            }
            else
            {
                var get = lst.Where(p => p.Key == index).FirstOrDefault();
                if (get == null)
                    return false;

                var a = lst.IndexOf(get);
                if (old.Key != lst[a + 1].Key)
                    return false;
                EntityHelper.DeepCopyObject<T>(data, lst[a + 1]);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RedoReplace(UnReData arg, object old, object data, ulong index)
        {
            // Dispatches on arg.Lx just as RedoInsert does, overwriting the row that follows the
            // anchor keyed index. Most branches run CalQtxmSwitch only when the replace succeeded
            // and return its result.
            switch (arg.Lx)
            {
                case ObjType.Jrg:
                    var jrgs = arg.CurrentGc.dwgc_data.gQtxm.gDicQtxm;
                    var djrg = ReplaceAfterQuote<ZaoJia_GC_Qtxm>(jrgs, old as ZaoJia_GC_Qtxm, data as ZaoJia_GC_Qtxm, index);
                    // Jrg recalculates even when ReplaceAfterQuote returned false, and it returns
                    // the replace result rather than the recalculation result.
                    GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 0);

                    return djrg;
                case ObjType.Zlje:
                    var zljes = arg.CurrentGc.dwgc_data.gQtxm.gDicZlje;
                    var dzlje = ReplaceAfterQuote<ZaoJia_GC_Zlje>(zljes, old as ZaoJia_GC_Zlje, data as ZaoJia_GC_Zlje, index);
                    if (dzlje)
                        dzlje = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 1);
                    return dzlje;
                case ObjType.Zygczg:
                    var zygczgs = arg.CurrentGc.dwgc_data.gQtxm.gDicZygczg;
                    var dzygczg = ReplaceAfterQuote<ZaoJia_GC_Zygczg>(zygczgs, old as ZaoJia_GC_Zygczg, data as ZaoJia_GC_Zygczg, index);
                    if (dzygczg)
                        dzygczg = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 4);
                    return dzygczg;
                case ObjType.Jbrg:
                    var jbrgs = arg.CurrentGc.dwgc_data.gQtxm.gDicJrg;
                    var djbrg = ReplaceAfterQuote<ZaoJia_GC_Jrg>(jbrgs, old as ZaoJia_GC_Jrg, data as ZaoJia_GC_Jrg, index);
                    if (djbrg)
                        djbrg = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 7);
                    return djbrg;
                // Lock entries are not replaced by redo; false is returned without touching any
                // list.
                case ObjType.Lock:
                    return false;
                case ObjType.Zcbfwf:
                    var zcbfwfs = arg.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf;
                    var dzcbfwf = ReplaceAfterQuote<ServiceFeeItem>(zcbfwfs, old as ServiceFeeItem, data as ServiceFeeItem, index);
                    if (dzcbfwf)
                        dzcbfwf = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 8);
                    return dzcbfwf;
                case ObjType.Spxcqz:
                    var spxcqzs = arg.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz;
                    var dspxcqz = ReplaceAfterQuote<ZaoJia_GC_Spxcqz>(spxcqzs, old as ZaoJia_GC_Spxcqz, data as ZaoJia_GC_Spxcqz, index);
                    if (dspxcqz)
                        dspxcqz = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(arg.CurrentGc.GcGuid, 9);
                    return dspxcqz;

                case ObjType.Tsxmzg:
                    var tsxmzgs = arg.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg;
                    // Tsxmzg rows are overwritten without a follow-up recalculation, so only the
                    // replace result comes back.
                    var dtsxmzg = ReplaceAfterQuote<ZaoJia_GC_Tsxmzg>(tsxmzgs, old as ZaoJia_GC_Tsxmzg, data as ZaoJia_GC_Tsxmzg, index);
                    return dtsxmzg;
                default:
                    return false;
            }
        }
        #endregion
    }
}
