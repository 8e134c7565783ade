/*
 * Handles undo and redo for deleted entries in a project's "other items" lists. The value of
 * current.Lx selects which collection under current.CurrentGc.dwgc_data.gQtxm is involved, and
 * data is cast to that collection's element type. RemoveEntryAfterQuote then applies the stored
 * entry at the given index. Most branches re-sort the list and recalculate through
 * GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch, which takes the project GcGuid and a per-list code.
 * The returned bool reports whether the list changed and, where recalculation runs, its result.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    /// <summary>
    /// 撤回操作
    /// </summary>
    public partial class UnReFunctions : Functions
    {

        #region 清单操作
        /// <summary>
        /// 删除操作UnDo
        /// </summary>
        /// <param name="current"></param>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UndoRedoItem(UnReData current, object data, ulong index)
        {
            // One QtxmFunctions instance serves every branch, both for relationship cleanup and
            // for re-sorting the affected list.
            QtxmFunctions qFunc = new QtxmFunctions();
            switch (current.Lx)
            {
                // This is the only branch that clears relationships before applying the entry.
                case ObjType.Qtxm_Qtxm:
                    System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Qtxm> Dic1 = current.CurrentGc.dwgc_data.gQtxm.gDicQtxm;
                    ZaoJia_GC_Qtxm n1 = data as ZaoJia_GC_Qtxm;
                    // SetRelationShipDelete_Qtxm runs before RemoveEntryAfterQuote, so
                    // relationships are cleared even if the helper later reports no change.
                    qFunc.SetRelationShipDelete_Qtxm(Dic1, n1);
                    bool isChg1 = this.RemoveEntryAfterQuote<ZaoJia_GC_Qtxm>(Dic1, n1, index);
                    // Unlike the other branches, this sort runs whether or not the helper reported
                    // a change.
                    qFunc.SortQtxm(Dic1);
                    if (isChg1)
                    {
                        // A successful change is overwritten by the recalculation result, so the
                        // branch returns true only when both steps succeed. Each branch passes its
                        // own code as the second argument: 0 here, then 1, 4, 7, 8 and 9 in the
                        // branches below.
                        isChg1 = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(current.CurrentGc.GcGuid, 0);
                    }
                    return isChg1;
                case ObjType.Qtxm_Zlje:
                    System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zlje> Dic2 = current.CurrentGc.dwgc_data.gQtxm.gDicZlje;
                    ZaoJia_GC_Zlje n2 = data as ZaoJia_GC_Zlje;
                    // When the helper reports no change, this and the following branches skip both
                    // sorting and recalculation and return false at once.
                    bool isChg2 = this.RemoveEntryAfterQuote<ZaoJia_GC_Zlje>(Dic2, n2, index);
                    if (isChg2)
                    {
                        qFunc.SortZlje(Dic2);
                        isChg2 = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(current.CurrentGc.GcGuid, 1);
                    }
                    return isChg2;
                case ObjType.Qtxm_Zygczg:
                    System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zygczg> Dic4 = current.CurrentGc.dwgc_data.gQtxm.gDicZygczg;
                    ZaoJia_GC_Zygczg n4 = data as ZaoJia_GC_Zygczg;
                    bool isChg4 = this.RemoveEntryAfterQuote<ZaoJia_GC_Zygczg>(Dic4, n4, index);
                    if (isChg4)
                    {
                        qFunc.SortZygczg(Dic4);
                        isChg4 = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(current.CurrentGc.GcGuid, 4);
                    }
                    return isChg4;
                case ObjType.Qtxm_Jrg:
                    System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Jrg> Dic5 = current.CurrentGc.dwgc_data.gQtxm.gDicJrg;
                    ZaoJia_GC_Jrg n5 = data as ZaoJia_GC_Jrg;
                    bool isChg5 = this.RemoveEntryAfterQuote<ZaoJia_GC_Jrg>(Dic5, n5, index);
                    if (isChg5)
                    {
                        qFunc.SortJrg(Dic5);
                        isChg5 = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(current.CurrentGc.GcGuid, 7);
                    }
                    return isChg5;
                // This list type has no handling here, so it returns false without touching
                // project data.
                case ObjType.Qtxm_Xchg:
                    return false;
                case ObjType.Qtxm_Zcbfwf:
                    System.Collections.ObjectModel.ObservableCollection<ServiceFeeItem> Dic6 = current.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf;
                    ServiceFeeItem n6 = data as ServiceFeeItem;
                    bool isChg6 = this.RemoveEntryAfterQuote<ServiceFeeItem>(Dic6, n6, index);
                    if (isChg6)
                    {
                        qFunc.SortZcbfwf(Dic6);
                        isChg6 = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(current.CurrentGc.GcGuid, 8);
                    }
                    return isChg6;
                case ObjType.Qtxm_Spyqz:
                    System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Spxcqz> Dic7 = current.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz;
                    ZaoJia_GC_Spxcqz n7 = data as ZaoJia_GC_Spxcqz;
                    bool isChg7 = this.RemoveEntryAfterQuote<ZaoJia_GC_Spxcqz>(Dic7, n7, index);
                    if (isChg7)
                    {
                        qFunc.SortSpxcqz(Dic7);
                        isChg7 = GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(current.CurrentGc.GcGuid, 9);
                    }
                    return isChg7;
                // This branch neither sorts nor recalculates, so its result comes from
                // RemoveEntryAfterQuote alone.
                case ObjType.Qtxm_Tsxmzg:
                    System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Tsxmzg> dic9 = current.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg;
                    ZaoJia_GC_Tsxmzg n9 = data as ZaoJia_GC_Tsxmzg;
                    bool isChg9 = this.RemoveEntryAfterQuote<ZaoJia_GC_Tsxmzg>(dic9, n9, index);
                    return isChg9;
                // Any other ObjType is treated as "nothing changed".
                default:
                    return false;

            }
        }
        #endregion


    }
}
