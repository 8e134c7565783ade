/*
 * Carries out undo and redo steps on a unit project's chapter rows (CostItem3), their item rows
 * (CostItem in ListRcj and gDicDezc) and its gDicJgcl entries. Most steps find the target by the
 * stored quote key, or by Id for a NumberChange, and check its Key against the clone. They then
 * write the clone's data into the live object, or insert, move or remove it, and return false if
 * it is not found or does not match. Rows that are touched are added to the shared zhysList and
 * dezcList; for some steps pa.nc decides whether and how far this happens.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    //这是撤销重做的具体实现函数
    public partial class UnReFunctions:Functions
    {
        #region 章节相关撤销操作
        /// <summary>
        /// Writes newClone's values into the live chapter row that matches oldClone, and returns
        /// false if no matching row is found. In a normal step the whole object is copied over
        /// except its ListRcj. In a NumberChange step only six display fields are copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RestoreZhysNode(UnReData pa, CostItem3 oldClone,
            CostItem3 newClone, ulong quote)
        {
            var currentGc = pa.CurrentGc;
            // The list depends on Qdlb: 0 selects gDicFbfx, 1 is switched to gDicDjCsxm on the
            // next line, and any other value stays on gDicZjCsxm. For example, Qdlb 2 resolves to
            // gDicZjCsxm.
            var oldChildrens = (oldClone.Qdlb == 0 ? currentGc.dwgc_data.gZhys.gDicFbfx : currentGc.dwgc_data.gZhys.gDicZjCsxm);
            if (oldClone.Qdlb == 1) oldChildrens = currentGc.dwgc_data.gZhys.gDicDjCsxm;
            int num = -1;

            if (pa.Hs != HuanSuan.NumberChange)
            {
                num = FindPositionAfterKey(oldChildrens, quote);
                // If the edit moved the row to another Qdlb category, the quote is not found in
                // the old list, so the list for newClone.Qdlb is searched as well.
                if (num == -1 && newClone.Qdlb != oldClone.Qdlb)
                {
                    oldChildrens = (newClone.Qdlb == 0 ? currentGc.dwgc_data.gZhys.gDicFbfx : currentGc.dwgc_data.gZhys.gDicZjCsxm);
                    if (newClone.Qdlb == 1) oldChildrens = currentGc.dwgc_data.gZhys.gDicDjCsxm;
                    num = FindPositionAfterKey(oldChildrens, quote);
                }
                // The upper bound is checked before indexing, and a Key mismatch means the quote
                // now points at some other row.
                if (num == -1 || num >= oldChildrens.Count)
                {
                    return false;
                }
                if (oldClone.Key != oldChildrens[num].Key)
                {
                    return false;
                }
                // DeepCopyObject would replace the row's item list with the clone's. The live
                // ListRcj is kept and put back so the items keep their links.
                var listRcj = oldChildrens[num].ListRcj;
                EntityHelper.DeepCopyObject(newClone, oldChildrens[num]);
                oldChildrens[num].ListRcj = listRcj;
            }
            else
            {
                // A NumberChange step finds the row by Id rather than by quote, and it does not
                // check the Key.
                num = oldChildrens.IndexOf(oldChildrens.FirstOrDefault(cid=>cid.Id== oldClone.Id));
                if (num == -1)
                {
                    return false;
                }
                oldChildrens[num].Mc = newClone.Mc;
                oldChildrens[num].Bh = newClone.Bh;
                oldChildrens[num].BzXs = newClone.BzXs;
                oldChildrens[num].BzXz = newClone.BzXz;
                oldChildrens[num].Tzbz = newClone.Tzbz;
                oldChildrens[num].EditFlag = newClone.EditFlag;
            }
            // NeedCal.No queues nothing. Any other value queues the row itself. Only
            // NeedCal.Calculate also queues its items when Fbcch is 0, or its Children when Fbcch
            // is 5.
            if (pa.nc != NeedCal.No)
            {
                zhysList.Add(oldChildrens[num]);
                if (pa.nc == NeedCal.Calculate && oldChildrens[num].Fbcch == 0)
                {
                    dezcList.AddRange(oldChildrens[num].ListRcj);
                }
                if (pa.nc == NeedCal.Calculate && oldChildrens[num].Fbcch == 5)
                {
                    zhysList.AddRange(oldChildrens[num].Children);
                }
            }
            return true;
        }

        /// <summary>
        /// Like RestoreZhysNode, but the row's items are swapped in the project-wide gDicDezc, and
        /// children's PYsid is kept in step with the row's Ysid. In the normal case the whole list
        /// is also recalculated and relinked. Apart from the key check, the result depends only on
        /// whether the quote was found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RestoreZhysWithChildren(UnReData pa, CostItem3 oldClone,
            CostItem3 newClone, ulong quote)
        {
            var currentGc = pa.CurrentGc;
            var oldChildrens = (oldClone.Qdlb == 0 ? currentGc.dwgc_data.gZhys.gDicFbfx : currentGc.dwgc_data.gZhys.gDicZjCsxm);
            if (oldClone.Qdlb == 1) oldChildrens = currentGc.dwgc_data.gZhys.gDicDjCsxm;
            int num = -1;

            if (pa.Hs != HuanSuan.NumberChange)
            {
                num = FindPositionAfterKey(oldChildrens, quote);
               
                    if (num != -1)
                    {
                        if (oldClone.Key != oldChildrens[num].Key)
                        {
                            return false;
                        }

                        oldChildrens[num].ListRcj.ToList().ForEach(Rcj => currentGc.dwgc_data.gZhys.gDicDezc.Remove(Rcj));

                        EntityHelper.DeepCopyObject(newClone, oldChildrens[num]);

                        // The children's PYsid is set from the row's new Ysid, which the copy may
                        // have changed.
                        oldChildrens[num].Children.ForEach(child => child.PYsid = oldChildrens[num].Ysid);

                        currentGc.dwgc_data.gZhys.gDicDezc.AddRange(oldChildrens[num].ListRcj);

                        // Every chapter in the list is recalculated, and then ResetChildAndParent
                        // is called. The row is queued only after that.
                        oldChildrens.ForEach(zhys => new ZhysFunctions(currentGc).CalculateZhysLine(0, 0, 0, false, zhys.ListRcj));
                        Dwgc_Data.ResetChildAndParent(0, oldChildrens);

                        zhysList.Add(oldChildrens[num]);
                    }
                    return num != -1;
            }
            else
            {
                num = oldChildrens.IndexOf(oldChildrens.FirstOrDefault(cid => cid.Id == oldClone.Id));
                if (num == -1)
                {
                    return false;
                }
                else
                {
                    oldChildrens[num].Mc = newClone.Mc;
                    oldChildrens[num].Bh = newClone.Bh;
                    oldChildrens[num].BzXs = newClone.BzXs;
                    oldChildrens[num].BzXz = newClone.BzXz;
                    oldChildrens[num].Tzbz = newClone.Tzbz;
                    oldChildrens[num].EditFlag = newClone.EditFlag;
                    // Unlike RestoreZhysNode, a NumberChange here also copies Ysid, and the
                    // children's PYsid follows it.
                    oldChildrens[num].Ysid = newClone.Ysid;
                    oldChildrens[num].Children.ForEach(child => child.PYsid = oldChildrens[num].Ysid);
                    return true;
                }
            }
        }

        /// <summary>
        /// Moves a chapter and the rows GetZhysChildren collects for it from one position to
        /// another, possibly into a different list. With isReverse false, the chapter found at
        /// NewQuote matching NewClone is moved to the position at Quote and takes OldClone's
        /// values; with isReverse true, the roles swap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool MoveZhysNode(UnReData pa,bool isReverse)
        {
            var func = new ZhysFunctions(pa.CurrentGc);
            CostItem3 proto = null;
            CostItem3 current = null;
            ulong protoKey;
            ulong currentKey;
            if (!isReverse)
            {
                proto = pa.NewClone as CostItem3;
                current = pa.OldClone as CostItem3;
                protoKey = pa.NewQuote;
                currentKey = pa.Quote;
            }
            else
            {
                proto = pa.OldClone as CostItem3;
                current = pa.NewClone as CostItem3;
                protoKey = pa.Quote;
                currentKey = pa.NewQuote;
            }
            var childrenChapters = new List<CostItem3>();

            var childrens = (proto.Qdlb == 0 ? pa.CurrentGc.dwgc_data.gZhys.gDicFbfx : pa.CurrentGc.dwgc_data.gZhys.gDicZjCsxm);

            if (proto.Qdlb == 1) childrens = pa.CurrentGc.dwgc_data.gZhys.gDicDjCsxm;

            var num = FindPositionAfterKey(childrens, protoKey);
            if (num != -1&&num<childrens.Count)
            {
                if (childrens[num].Key == proto.Key)
                {
                    var protoChapter = childrens[num];
                    var protoList = childrens;
                    var protoNum = num;

                    func.GetZhysChildren(protoChapter, childrenChapters);

                    foreach (var child in childrenChapters)
                    {
                        // Each row's Parent is queued before the row is removed and the source
                        // list is relinked.
                        zhysList.Add(child.Parent);
                        childrens.Remove(child);
                    }

                    // The source list is recalculated and relinked once the block is gone, before
                    // the target position is looked up.
                    childrens.ForEach(zhys => func.CalculateZhysLine(0, 0, 0, false, zhys.ListRcj));

                    Dwgc_Data.ResetChildAndParent(0, childrens);

                    childrens = (current.Qdlb == 0 ? pa.CurrentGc.dwgc_data.gZhys.gDicFbfx : pa.CurrentGc.dwgc_data.gZhys.gDicZjCsxm);

                    if (current.Qdlb == 1) childrens = pa.CurrentGc.dwgc_data.gZhys.gDicDjCsxm;

                    num = FindPositionAfterKey(childrens, currentKey);
                    if (num == -1)
                    {
                        foreach (var item in childrenChapters)
                        {
                            protoList.Insert(protoNum++, item);
                        }
                        protoList.ForEach(zhys => func.CalculateZhysLine(0, 0, 0, false, zhys.ListRcj));
                        Dwgc_Data.ResetChildAndParent(0, protoList);
                        return false;
                    }

                    foreach (var item in childrenChapters)
                    {
                        // Only the moved chapter itself takes current's values; the rows under it
                        // are inserted unchanged.
                        if (item.Equals(protoChapter))
                        {
                            EntityHelper.DeepCopyObject<CostItem3>(current, item);
                        }
                        // num is increased after each insert, so the block keeps its order. For
                        // example, three rows at target index 4 end up at 4, 5 and 6.
                        childrens.Insert(num++, item);
                        zhysList.Add(item.Parent);
                    }

                    childrens.ForEach(zhys => func.CalculateZhysLine(0, 0, 0, false, zhys.ListRcj));
                    
                    Dwgc_Data.ResetChildAndParent(0, childrens);
                    
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inserts a single cloned item at idx in the chapter found by its RcyKey.
        /// SetRelation_Insert receives the item's RcjLb, IsFu and IsPbfz flags. DeParent is not
        /// cleared here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertDezcNode(ZaoJia_Property gc, CostItem model, int idx)
        {
            model.PbParent = null;//Clone过来的Fzs，要重置这些引用，不然将指向别的情况下的引用
            model.Forward = null;
            model.Next = null;
            model.Children = null;
            var func = new FzFunctions(gc);
            var chapter = FindZhysByDezc(gc, model);
            var fzs = new List<CostItem> { model };
            func.SetRelation_Insert(idx, fzs, chapter, model.RcjLb, model.IsFu, model.IsPbfz);
        }

        /// <summary>
        /// The chapter is found from pa.Proto, and the quote is searched in that chapter's ListRcj.
        /// Any exception, such as a null chapter, ends as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UpdateDezcNode(UnReData pa, CostItem oldClone, CostItem model, ulong quote)
        {
            try
            {
                var zhys = FindZhysByDezc(pa.CurrentGc, pa.Proto as CostItem);
                int num = GetPositionByKey(zhys.ListRcj, quote);
                if (num != -1)
                {
                    if (oldClone.Key == zhys.ListRcj[num].Key)
                    {
                        var dezc = zhys.ListRcj[num];
                        // The tree links are saved and restored around DeepCopyObject. The item
                        // takes model's data but keeps its place, parents and children.
                        var forward = dezc.Forward;
                        var next = dezc.Next;
                        var deParent = dezc.DeParent;
                        var pbParent = dezc.PbParent;
                        var children = dezc.Children;
                        EntityHelper.DeepCopyObject(model, dezc);
                        dezc.Forward = forward;
                        dezc.Next = next;
                        dezc.DeParent = deParent;
                        dezc.PbParent = pbParent;
                        dezc.Children = children;
                        // When pa.nc is not No, the item, every ancestor on its PbParent chain and
                        // its DeParent chapter are queued.
                        if (pa.nc != NeedCal.No)
                        {
                            dezcList.Add(dezc);
                            CostItem pbTemp = dezc.PbParent;
                            while (pbTemp != null)
                            {
                                dezcList.Add(pbTemp);
                                pbTemp = pbTemp.PbParent;
                            }

                            zhysList.Add(dezc.DeParent);
                        }
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CostItem3 FindZhysByDezc(ZaoJia_Property gc, CostItem dezc)
        {
            // Fbfx is searched first, and then both measure lists. The result is null when no
            // chapter has the item's RcyKey. The callers wrapped in try/catch then return false;
            // ReinsertDezcNode has no such guard.
            return 
                gc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(cd => cd.Key == dezc.RcyKey) ??
                gc.dwgc_data.gZhys.gDicZjCsxm.Union(gc.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(cd => cd.Key == dezc.RcyKey);
        }

        #endregion
        #region 分部分项相关撤销操作
        /// <summary>
        /// Removes the item whose Key matches model at the quote position in its chapter, together
        /// with its children, from gDicDezc. Exceptions end as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DeleteDezcNode(ZaoJia_Property gc, CostItem model, ulong quote)
        {
            try
            {
                var func = new FzFunctions(gc);
                var zhys = FindZhysByDezc(gc, model);
                int num = GetPositionByKey(zhys.ListRcj, quote);
                if (num != -1)
                {
                    if (model.Key == zhys.ListRcj[num].Key)
                    {
                        var dezc = zhys.ListRcj[num];
                        // The ancestors and the chapter are collected before
                        // DeleteDezcNodeWithChild runs. The removed item itself is not queued.
                        CostItem pbTemp = dezc.PbParent;
                        while (pbTemp != null)
                        {
                            dezcList.Add(pbTemp);
                            pbTemp = pbTemp.PbParent;
                        }

                        zhysList.Add(dezc.DeParent);

                        func.DeleteDezcNodeWithChild(gc.dwgc_data.gZhys.gDicDezc, dezc);

                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the item back at the quote position and queues it, its
        /// PbParent chain and its chapter for recalculation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReinsertDezcNode(ZaoJia_Property gc, CostItem model, ulong quote)
        {
            CostItem proto = model;
            var zhys = FindZhysByDezc(gc, proto);
            // If the quote is not found, the method returns before any change is made.
            int num = GetPositionByKey(zhys.ListRcj, quote);
            if (num == -1)
            {
                return false;
            }
            InsertDezcNode(gc, proto, num);

            dezcList.Add(proto);

            CostItem pbTemp = proto.PbParent;
            while (pbTemp != null)
            {
                dezcList.Add(pbTemp);
                pbTemp = pbTemp.PbParent;
            }

            zhysList.Add(proto.DeParent);
            return true;
        }
        #endregion
        #region 计算相关
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ValidateSelectedZhys(ObservableCollection<CostItem3> listselzhys)
        {
            if (listselzhys.Count == 0)
            {
                return;
            }
            if (ZaoJia.Models.GlobalZaoJia.gActiveXm.gActiveDwgc == null)
            {
                return;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FilterSelectedZhys(ObservableCollection<CostItem3> listselzhys)
        {
            #region 先拿到选择的分部分项对象集合
            List<CostItem3> selectlistfbfx = listselzhys.Where(zhys => zhys.Qdlb == 0).ToList();
            #endregion
        }
        #endregion

        #region 条目相关撤销操作

        /// <summary>
        /// Replaces the matching gDicJgcl entry with newClone through ReplaceAfterQuote and returns
        /// its result. A clone that is not an EmployerMaterialItem is passed as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RestoreJgclEntry(UnReData pa, object oldClone, object newClone, ulong quote)
        {
            var currentGc = pa.CurrentGc;
            var oldTmes=currentGc.dwgc_data.gGchz.gDicJgcl;
            var modifyResult = ReplaceAfterQuote(oldTmes,
                oldClone as EmployerMaterialItem,
                newClone as EmployerMaterialItem,
                quote);

            return modifyResult;
        }

        /// <summary>
        /// Removes pa.Proto from gDicJgcl with RemoveEntryAfterQuote using tmId, which defaults to
        /// 0. SortJgclb runs only if the removal succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RestoreJgclAndSort(UnReData pa,ulong tmId=0)
        {

            var proto = pa.Proto as EmployerMaterialItem;
            var modifyResult = RemoveEntryAfterQuote(pa.CurrentGc.dwgc_data.gGchz.gDicJgcl, proto,tmId);
            if (!modifyResult) return false;
            BeldeDor.WPF.ZaoJia.Views.Func.QtxmFunctions qtxmFunctions = new BeldeDor.WPF.ZaoJia.Views.Func.QtxmFunctions();
            qtxmFunctions.SortJgclb(pa.CurrentGc.dwgc_data.gGchz.gDicJgcl);
            return true;
        }

        /// <summary>
        /// Inserts pa.Proto into gDicJgcl with InsertAfterQuote using tmId. The list is sorted only
        /// after a successful insert, and a failed insert leaves it as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RemoveJgclAndSort(UnReData pa,ulong tmId=0)
        {
            var proto = pa.Proto as EmployerMaterialItem;

            var modifyResult = InsertAfterQuote(pa.CurrentGc.dwgc_data.gGchz.gDicJgcl, proto, tmId);
            if (!modifyResult) return false;
            BeldeDor.WPF.ZaoJia.Views.Func.QtxmFunctions qtxmFunctions = new BeldeDor.WPF.ZaoJia.Views.Func.QtxmFunctions();
            qtxmFunctions.SortJgclb(pa.CurrentGc.dwgc_data.gGchz.gDicJgcl);
            return true;
        }

        #endregion
    }
}
