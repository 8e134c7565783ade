/*
 * Maintains a tree of cost items. Each CostItem sits in its owner's (DeParent) ListRcj and in the
 * shared flat list gDicDezc, and is linked to its siblings by Forward/Next and to a PbParent whose
 * Children points at its first child. SetRelation_Insert splices a run of new items into both
 * lists and wires their links with InitNodeRelation, which places an item in front of another, and
 * InitFirstNodeRelation, which places it after one according to the pair's IsFu/IsPbfz flags.
 * DeleteDezcNodeWithChild removes an item and, recursively, its whole child chain, then unlinks it
 * with ChgRel_NodeDelete. SetRelation_Insert reads gDicDezc from the state given to the
 * constructor, so it needs that constructor.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1;
namespace BeldeDor.WPF.ZaoJia.Views.Func
{
    public class FzFunctions : IDisposable
    {
        /// <summary>
        /// Project state whose dwgc_data.gZhys.gDicDezc is the flat list that SetRelation_Insert
        /// updates; Dispose clears it.
        /// </summary>
        private ZaoJia_Property m_GCXX;

        public FzFunctions(ZaoJia_Property CurrentGcxx)
        {
            this.m_GCXX = CurrentGcxx;
        }

        public FzFunctions()
        {
            
        }

        public void Dispose()
        {
            m_GCXX = null;            
        }

        /// <summary>
        /// Removes rcjSel only while it is still in its owner's ListRcj or in gDicDezc. Otherwise
        /// it clears rcjSel.Next and logs that the delete was incomplete. Children are removed
        /// before their parent, depth first, and any exception is logged rather than rethrown.
        /// </summary>
        public void DeleteDezcNodeWithChild(List<CostItem> gDicDezc, CostItem rcjSel)
        {
            try
            {
                if (rcjSel.DeParent.ListRcj.Contains(rcjSel) || gDicDezc.Contains(rcjSel))
                {
                    // An owner RcjID of 0 is replaced before anything is removed: by 1 when the
                    // owner list is empty, otherwise by the highest RcjID still in it.
                    if (rcjSel.DeParent.RcjID == 0)
                    {
                        rcjSel.DeParent.RcjID = rcjSel.DeParent.ListRcj.Count == 0 ? 1 : rcjSel.DeParent.ListRcj.Max(h => h.RcjID);
                    }
                    if (rcjSel.Children != null)
                    {
                        CostItem fc = rcjSel.Children;
                        DeleteDezcNodeWithChild(gDicDezc, fc);
                        // Next is read after each recursive call. ChgRel_NodeDelete rewires only
                        // the neighbours and leaves fc.Next in place, so the walk goes on along
                        // the sibling chain. An item found in neither list has its Next cleared,
                        // which ends the walk at that item.
                        while (fc.Next != null)
                        {
                            fc = fc.Next;
                            DeleteDezcNodeWithChild(gDicDezc, fc);
                        }
                    }
                    if (rcjSel.DeParent != null)
                    {
                        rcjSel.DeParent.ListRcj.Remove(rcjSel);
                        gDicDezc.Remove(rcjSel);
                        // Unlinking comes after the list removals, so the neighbours close the gap
                        // in the chain as well.
                        ChgRel_NodeDelete(rcjSel);
                    }
                }
                else
                {
                    rcjSel.Next = null;
                    GlobalZaoJia.WriteLog("改动的部位分：未完全删除，请重新选中再删除。");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("非造价全局-部位分-表结构重新处理：" + ex.Message);
            }
        }        

        /// <summary>
        /// Closes the gap that CurrentRcj leaves in its sibling chain: Forward's Next skips ahead
        /// to Next, and Next's Forward points back. With no Forward the node was the first child,
        /// so PbParent.Children moves on to Next. CurrentRcj's own links are not changed.
        /// </summary>
        private void ChgRel_NodeDelete(CostItem CurrentRcj)
        {
            CostItem curForward = CurrentRcj.Forward;
            CostItem curNext = CurrentRcj.Next;
            if (curForward != null)
            {
                curForward.Next = curNext;
            }
            else
            {
                if (CurrentRcj.PbParent != null)
                {
                    CurrentRcj.PbParent.Children = curNext;
                }
            }
            if (curNext != null)
            {
                curNext.Forward = curForward;
            }
        }
        
        /// <summary>
        /// Links newrcj in front of rcj: newrcj takes rcj's owner and Forward, points Next at rcj,
        /// and becomes rcj's Forward. PbParent is copied, and Children is moved to newrcj when
        /// newrcj is now first, only in the branches below.
        /// </summary>
        private void InitNodeRelation(CostItem newrcj, CostItem rcj)
        {
            if (rcj == null)
            {
                return;
            }
            newrcj.DeParent = rcj.DeParent;
            newrcj.Forward = rcj.Forward;
            newrcj.Next = rcj;
            rcj.Forward = newrcj;
            // Worked cases: rcj Fu-only with newrcj Fu-only makes the second clause false, so the
            // else branch copies PbParent. When both are Pbfz, the outer test and the inner test
            // both hold. A plain rcj with a Fu-only newrcj passes the outer test but fails the
            // inner one, so PbParent stays unset.
            if ((rcj.IsFu || rcj.IsPbfz || newrcj.IsFu || newrcj.IsPbfz) && (!(rcj.IsFu && !rcj.IsPbfz && newrcj.IsFu) || newrcj.IsPbfz))
            {
                if (rcj.IsPbfz && newrcj.IsPbfz)
                {
                    newrcj.PbParent = rcj.PbParent;
                    if (newrcj.Forward == null) // Parent节点的最前一个子节点
                    {
                        if (newrcj.PbParent != null)
                        {
                            rcj.PbParent.Children = newrcj;
                        }
                    }
                }
            }
            else
            {
                newrcj.PbParent = rcj.PbParent;
                if (newrcj.Forward == null) // Parent节点的最前一个子节点
                {
                    if (newrcj.PbParent != null)
                    {
                        rcj.PbParent.Children = newrcj;
                    }
                }
            }
        }

        /// <summary>
        /// Places newrcj after rcj, always copying the owner. With the same flags, newrcj becomes
        /// the next sibling. Plain rcj with Fu-only newrcj, or Fu-only rcj with Fu+Pbfz newrcj,
        /// makes newrcj rcj's first child. A Pbfz rcj with a plain newrcj puts it after rcj's
        /// grandparent. Fu-only rcj with plain newrcj, or Fu+Pbfz rcj with Fu-only newrcj, puts it
        /// after rcj's PbParent. Any other pair sets only the owner. The last two cases need the
        /// PbParent chain to be set.
        /// </summary>
        private void InitFirstNodeRelation(CostItem newrcj, CostItem rcj)
        {
            newrcj.DeParent = rcj.DeParent;
            if ((newrcj.IsFu == rcj.IsFu) && (newrcj.IsPbfz == rcj.IsPbfz))
            {
                newrcj.Forward = rcj;
                newrcj.Next = rcj.Next;
                if (rcj.Next != null)
                {
                    rcj.Next.Forward = newrcj;
                }
                rcj.Next = newrcj;
                newrcj.PbParent = rcj.PbParent;
            }
            else if (((!rcj.IsFu) && (!rcj.IsPbfz)) && ((newrcj.IsFu) && (!newrcj.IsPbfz)) || (((rcj.IsFu) && (!rcj.IsPbfz)) && ((newrcj.IsFu) && (newrcj.IsPbfz))))
            {
                //如果当前节点是一个部位则直接变为部位的子节点（Child为部位或非部位代码均已处理）
                //如果当前节点不是一部位则需要找到该代码的Parent部位，直接处理
                {
                    newrcj.PbParent = rcj;
                    //排到所有非部位的最前列(当前部位为第一个子结点部位时则更新当前部位为父部位 下同)
                    newrcj.Next = rcj.Children;
                    if (rcj.Children != null)
                    {
                        rcj.Children.Forward = newrcj;
                    }
                    rcj.Children = newrcj;
                }
            }
            else if (((rcj.IsPbfz) && (!newrcj.IsFu)) && ((!newrcj.IsPbfz)))
            {
                //如果当前节点是一个辅助部位或工料机说明需要插入辅助部位的前一节点却代码的后面
                newrcj.Forward = rcj.PbParent.PbParent;
                newrcj.Next = rcj.PbParent.PbParent.Next;
                if (rcj.PbParent.PbParent.Next != null)
                {
                    rcj.PbParent.PbParent.Next.Forward = newrcj;
                }
                rcj.PbParent.PbParent.Next = newrcj;
            }
            else if (((rcj.IsFu) && (!rcj.IsPbfz)) && ((!newrcj.IsFu) && (!newrcj.IsPbfz)) || (((rcj.IsFu) && (rcj.IsPbfz)) && ((newrcj.IsFu) && (!newrcj.IsPbfz))))
            {
                //如果是辅助部位则需要插入自己的下一节点放入自己的前面，处理辅助部位本身的双链表关系，辅助部位的父部位节点的子节点关系为相对于辅助部位本身的前一节点
                //不需要考虑辅助部位前一个节点是不是辅助部位本身，因为增加一个辅助部位时总会在后面增加一个代码
                newrcj.Forward = rcj.PbParent;
                if (rcj.PbParent.Next != null)
                {
                    rcj.PbParent.Next.Forward = newrcj;
                }
                newrcj.Next = rcj.PbParent.Next;
                rcj.PbParent.Next = newrcj;

                newrcj.PbParent = rcj.PbParent.PbParent;
            }
        }

        /// <summary>
        /// Inserts the run ListRcjMx into zhys.ListRcj at index and into gDicDezc at the matching
        /// place, and returns the first inserted item. It returns null when the run is empty, when
        /// index is past the end of the list, or when a check rejects the run. Each item after the
        /// first is placed relative to the item before it.
        /// </summary>
        public CostItem SetRelation_Insert(int index, List<CostItem> ListRcjMx, CostItem3 zhys, int RcjLb, bool IsFu, bool IsPbfz)
        {
            if (ListRcjMx.Count == 0)
            {
                return null;
            }
            if (index > zhys.ListRcj.Count)
            {
                return null;
            }
            List<CostItem> gDicDezc = m_GCXX.dwgc_data.gZhys.gDicDezc;
            CostItem curRcj = new CostItem();
            CostItem fcrcj = new CostItem();
            // With an empty list, the first item must be plain. It takes zhys as owner with no
            // links, the rest chain after it, and both lists receive the run at position 0.
            if ((index == 0) && (zhys.ListRcj.Count == 0))
            {
                if (ListRcjMx[0].IsFu || ListRcjMx[0].IsPbfz)
                {
                    return null;
                }
                curRcj = null;
                fcrcj = null;
                ListRcjMx[0].DeParent = zhys;
                curRcj = ListRcjMx[0];
                for (int i = 1; i < ListRcjMx.Count; i++)
                {
                    InitFirstNodeRelation(ListRcjMx[i], curRcj);
                    curRcj = ListRcjMx[i];
                }
                zhys.ListRcj.InsertRange(0, ListRcjMx);
                gDicDezc.InsertRange(0, ListRcjMx);
            }
            else if (index == 0 && (zhys.ListRcj.Count > 0))
            {
                if (ListRcjMx[0].IsFu || ListRcjMx[0].IsPbfz)
                {
                    return null;
                }
                curRcj = null;
                fcrcj = zhys.ListRcj[index];
                // Inserting before the current first item is refused when the requested RcjLb is
                // greater than that item's, for example RcjLb 3 against an item of 2. Otherwise
                // the first new item goes in front of it and both lists insert at its position.
                if (RcjLb > fcrcj.RcjLb)
                {
                    return null;
                }
                InitNodeRelation(ListRcjMx[0], fcrcj);
                curRcj = ListRcjMx[0];
                for (int i = 1; i < ListRcjMx.Count; i++)
                {
                    InitFirstNodeRelation(ListRcjMx[i], curRcj);
                    curRcj = ListRcjMx[i];
                }
                zhys.ListRcj.InsertRange(zhys.ListRcj.IndexOf(fcrcj), ListRcjMx);
                gDicDezc.InsertRange(gDicDezc.IndexOf(fcrcj), ListRcjMx);
            }
            else if (index > 0 && (zhys.ListRcj.Count >= index))
            {
                curRcj = zhys.ListRcj[index - 1];
                // The condition reduces to a single rejected case: the first new item is both Fu
                // and Pbfz while the item before index is plain.
                if (((ListRcjMx[0].IsFu || ListRcjMx[0].IsPbfz)&&(!ListRcjMx[0].IsFu || ListRcjMx[0].IsPbfz)) &&
                    (ListRcjMx[0].IsFu&&ListRcjMx[0].IsPbfz&&!curRcj.IsFu&&!curRcj.IsPbfz))
                {
                    return null;
                }
                for (int i = 0; i < ListRcjMx.Count; i++)
                {
                    InitFirstNodeRelation(ListRcjMx[i], curRcj);
                    curRcj = ListRcjMx[i];
                }
                zhys.ListRcj.InsertRange(zhys.ListRcj.IndexOf(zhys.ListRcj[index - 1]) + 1, ListRcjMx);
                // The item before index is read again after the ListRcj insert. Because the run
                // went in after it, that item still sits at index - 1.
                gDicDezc.InsertRange(gDicDezc.IndexOf(zhys.ListRcj[index - 1]) + 1, ListRcjMx);
            }
            return ListRcjMx.FirstOrDefault();
        }
    }
}
