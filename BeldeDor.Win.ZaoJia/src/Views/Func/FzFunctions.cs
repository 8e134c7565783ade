/*
 * Maintains a tree of ZaoJia_GC_Dezc records that is kept two ways at once: as flat lists (a cost
 * record's ListRcj and the shared gDicDezc) and as links (Forward/Next between siblings, a
 * Children head, and PbParent/DeParent owners). SetRelation_Insert checks the position, links each
 * new record through SetValue or SetValue2, then inserts the batch into both lists at matching
 * places. DeleteDezcNodeWithChild walks the child chains depth-first, removes each record from
 * both lists and unlinks it with DeleteStruct. The IsFu and IsPbfz flags set the nesting depth:
 * plain records sit at the top, IsFu-only records one level below them, and IsFu with IsPbfz
 * records one level lower still.
 */
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.Win.ZaoJia.Views.Func
{
    public class FzFunctions : IDisposable
    {
        /// <summary>
        /// Supplies gDicDezc to SetRelation_Insert. It is null after Dispose or when the
        /// parameterless constructor is used, and SetRelation_Insert then throws when it reads it.
        /// </summary>
        private ZaoJia_Property CurrentGcxx;

        public FzFunctions(ZaoJia_Property CurrentGcxx)
        {
            this.CurrentGcxx = CurrentGcxx;
        }

        public FzFunctions()
        {
        }
        public void Dispose()
        {
            CurrentGcxx = null;
        }

        /// <summary>
        /// Deletes rcjSel and its whole subtree depth-first. It goes ahead only when rcjSel is in
        /// its owner's ListRcj or in gDicDezc. Any exception is logged instead of propagating.
        /// </summary>
        public void DeleteDezcNodeWithChild(List<ZaoJia_GC_Dezc> gDicDezc, ZaoJia_GC_Dezc rcjSel)
        {
            try
            {
                if (rcjSel.DeParent.ListRcj.Contains(rcjSel) || gDicDezc.Contains(rcjSel))
                {
                    if (rcjSel.DeParent.RcjID == 0)
                    {
                        // A zero RcjID on the owner is replaced by the largest RcjID still in its
                        // list, or by 1 if the list is empty. For example, IDs 3 and 7 give 7.
                        rcjSel.DeParent.RcjID = rcjSel.DeParent.ListRcj.Count == 0 ?
                        1 : rcjSel.DeParent.ListRcj.Max(h => h.RcjID);
                    }

                    if (rcjSel.Children != null)
                    {
                        var rcj1 = rcjSel.Children;
                        DeleteDezcNodeWithChild(gDicDezc, rcj1);
                        // The loop can keep following rcj1.Next after rcj1 is deleted because
                        // DeleteStruct relinks the neighbours but leaves the removed node's own
                        // Next intact. A child rejected by the else branch gets Next set to null,
                        // which ends the loop.
                        while (rcj1.Next != null)
                        {
                            rcj1 = rcj1.Next;
                            DeleteDezcNodeWithChild(gDicDezc, rcj1);
                        }
                    }
                    if (rcjSel.DeParent != null)
                    {
                        // The node is removed from both lists before it is unlinked, so the list
                        // and link views stay in step.
                        rcjSel.DeParent.ListRcj.Remove(rcjSel);
                        gDicDezc.Remove(rcjSel);
                        DeleteStruct(rcjSel);
                    }
                }
                else
                {
                    // Clearing Next here also stops a caller's sibling loop at this node.
                    rcjSel.Next = null;
                    GlobalZaoJia.WriteLog("接口错误-无效的方案类型！");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("删除早教楼施设备院内工程错误：" + ex.Message);
            }
        }

        /// <summary>
        /// Unlinks a node from its doubly linked sibling chain. If the node was the first child,
        /// its PbParent's Children head moves to the next sibling.
        /// </summary>
        private void DeleteStruct(ZaoJia_GC_Dezc gDezcTemp)
        {
            ZaoJia_GC_Dezc forward = gDezcTemp.Forward;
            ZaoJia_GC_Dezc gDezcTemp2 = gDezcTemp.Next;
            if (forward != null)
            {
                forward.Next = gDezcTemp2;
            }
            else if (gDezcTemp.PbParent != null)
            {
                gDezcTemp.PbParent.Children = gDezcTemp2;
            }
            if (gDezcTemp2 != null)
            {
                gDezcTemp2.Forward = forward;
            }
        }
        /// <summary>
        /// 给节点赋值
        /// </summary>
        private void SetValue(ZaoJia_GC_Dezc nodeCopy, ZaoJia_GC_Dezc nodePaste)
        {
            // Links nodeCopy directly in front of nodePaste and takes nodePaste's owner. The
            // previous node's Next is not updated here.
            if (nodePaste == null)
            {
                return;
            }
            nodeCopy.DeParent = nodePaste.DeParent;
            nodeCopy.Forward = nodePaste.Forward;
            nodeCopy.Next = nodePaste;

            nodePaste.Forward = nodeCopy;
            // PbParent is shared only when both nodes are plain, both are IsFu without IsPbfz, or
            // both are IsPbfz. If nodeCopy becomes the first in its chain, it also becomes its
            // PbParent's Children head.
            if ((nodePaste.IsFu || nodePaste.IsPbfz || nodeCopy.IsFu || nodeCopy.IsPbfz) && !(nodePaste.IsFu && !nodePaste.IsPbfz && nodeCopy.IsFu && !nodeCopy.IsPbfz))
            {
                if (nodePaste.IsPbfz && nodeCopy.IsPbfz)
                {
                    nodeCopy.PbParent = nodePaste.PbParent;
                    if (nodeCopy.Forward == null && nodeCopy.PbParent != null)
                    {
                        nodePaste.PbParent.Children = nodeCopy;
                    }
                }
            }
            else
            {
                nodeCopy.PbParent = nodePaste.PbParent;
                if (nodeCopy.Forward == null && nodeCopy.PbParent != null)
                {
                    nodePaste.PbParent.Children = nodeCopy;
                }
            }
        }

        /// <summary>
        /// 给节点赋值
        /// </summary>
        private void SetValue2(ZaoJia_GC_Dezc nodeCopy, ZaoJia_GC_Dezc nodePaste)
        {
            // Places nodePaste after nodeCopy, at a depth set by comparing their flags.
            // Combinations not matched below only copy DeParent.
            nodePaste.DeParent = nodeCopy.DeParent;
            if (nodeCopy.IsFu == nodePaste.IsFu && nodeCopy.IsPbfz == nodePaste.IsPbfz)
            {
                // Same kind: nodePaste becomes nodeCopy's next sibling under the same PbParent.
                nodePaste.Forward = nodeCopy;
                nodePaste.Next = nodeCopy.Next;

                if (nodeCopy.Next != null)
                {
                    nodeCopy.Next.Forward = nodePaste;
                }

                nodeCopy.Next = nodePaste;
                nodePaste.PbParent = nodeCopy.PbParent;
            }
            else if ((!nodeCopy.IsFu && !nodeCopy.IsPbfz && nodePaste.IsFu && !nodePaste.IsPbfz)
                || nodeCopy.IsFu && !nodeCopy.IsPbfz && nodePaste.IsFu && nodePaste.IsPbfz)
            {
                // One level deeper (plain to IsFu-only, or IsFu-only to IsFu with IsPbfz):
                // nodePaste is pushed to the front of nodeCopy's Children.
                nodePaste.PbParent = nodeCopy;
                nodePaste.Next = nodeCopy.Children;
                if (nodeCopy.Children != null)
                {
                    nodeCopy.Children.Forward = nodePaste;
                }

                nodeCopy.Children = nodePaste;
            }
            else if (nodeCopy.IsPbfz && !nodePaste.IsFu && !nodePaste.IsPbfz)
            {
                // An IsPbfz node followed by a plain one steps back two levels, so nodePaste
                // follows nodeCopy's grandparent.
                nodePaste.Forward = nodeCopy.PbParent.PbParent;
                nodePaste.Next = nodeCopy.PbParent.PbParent.Next;
                if (nodeCopy.PbParent.PbParent.Next != null)
                {
                    nodeCopy.PbParent.PbParent.Next.Forward = nodePaste;
                }

                nodeCopy.PbParent.PbParent.Next = nodePaste;

            }
            else if ((nodeCopy.IsFu && !nodeCopy.IsPbfz && !nodePaste.IsFu && !nodePaste.IsPbfz)
                || (nodeCopy.IsFu && nodeCopy.IsPbfz && nodePaste.IsFu && !nodePaste.IsPbfz))
            {
                // One level up: nodePaste follows nodeCopy's PbParent and takes that parent's own
                // PbParent.
                nodePaste.Forward = nodeCopy.PbParent;
                if (nodeCopy.PbParent.Next != null)
                {
                    nodeCopy.PbParent.Next.Forward = nodePaste;
                }

                nodePaste.Next = nodeCopy.PbParent.Next;
                nodeCopy.PbParent.Next = nodePaste;
                nodePaste.PbParent = nodeCopy.PbParent.PbParent;
            }
        }

        /// <summary>
        /// Inserts the batch ListRcjMx into zhys at position index, links each item after the one
        /// before it, and returns the first item. It returns null when the list is empty, the index
        /// is out of range, or the flags forbid the placement.
        /// </summary>
        public ZaoJia_GC_Dezc SetRelation_Insert(int index, List<ZaoJia_GC_Dezc> ListRcjMx,
                    CostRecord zhys, int RcjLb, bool IsFu, bool IsPbfz)
        {
            if (ListRcjMx.Count == 0)
            {
                return null;
            }
            if (index > zhys.ListRcj.Count)
            {
                return null;
            }
            if (ListRcjMx.Count == 0)
            {
                return null;
            }
            var gDicDezc = CurrentGcxx.dwgc_data.gZhys.gDicDezc;

            ZaoJia_GC_Dezc nodeL = new ZaoJia_GC_Dezc();
            ZaoJia_GC_Dezc nodeR = new ZaoJia_GC_Dezc();
            //插入在开头
            if (index == 0 && zhys.ListRcj.Count == 0)
            {
                // The first item at position 0 must be plain, because nothing exists above it to
                // nest under.
                if (ListRcjMx[0].IsFu || ListRcjMx[0].IsPbfz)
                {
                    return null;
                }
                nodeL = null;
                nodeR = null;
                ListRcjMx[0].DeParent = zhys;
                nodeL = ListRcjMx[0];
                for (int i = 1; i < ListRcjMx.Count; i++)
                {
                    // Only the first item gets zhys directly; SetValue2 passes DeParent down the
                    // chain.
                    SetValue2(nodeL, ListRcjMx[i]);
                    nodeL = ListRcjMx[i];
                }
                zhys.ListRcj.InsertRange(index, ListRcjMx);
                gDicDezc.InsertRange(index, ListRcjMx);
            }
            else if (index == 0 && zhys.ListRcj.Count > 0)
            {
                if (ListRcjMx[0].IsFu || ListRcjMx[0].IsPbfz)
                {
                    return null;
                }
                nodeL = null;
                nodeR = zhys.ListRcj[index];
                // A category greater than that of the current first record cannot be placed in
                // front of it.
                if (RcjLb > nodeR.RcjLb)
                {
                    return null;
                }
                SetValue(ListRcjMx[0], nodeR);
                nodeL = ListRcjMx[0];
                for (int i = 1; i < ListRcjMx.Count; i++)
                {
                    SetValue2(nodeL, ListRcjMx[i]);
                    nodeL = ListRcjMx[i];
                }

                // The index is looked up in each list separately, because nodeR may sit at
                // different positions in zhys.ListRcj and gDicDezc.
                zhys.ListRcj.InsertRange(zhys.ListRcj.IndexOf(nodeR), ListRcjMx);
                gDicDezc.InsertRange(gDicDezc.IndexOf(nodeR), ListRcjMx);

            }
            else if (index > 0 && index <= zhys.ListRcj.Count)
            {
                nodeL = zhys.ListRcj[index - 1];
                // This reduces to rejecting an IsFu with IsPbfz first item placed after a plain
                // record, a two-level jump that SetValue2 has no branch for.
                if (!(!ListRcjMx[0].IsFu && !ListRcjMx[0].IsPbfz) && !(ListRcjMx[0].IsFu && !ListRcjMx[0].IsPbfz)
                    && (ListRcjMx[0].IsFu && ListRcjMx[0].IsPbfz && !nodeL.IsFu && !nodeL.IsPbfz))
                {
                    return null;
                }
                for (int i = 0; i < ListRcjMx.Count; i++)
                {
                    SetValue2(nodeL, ListRcjMx[i]); 
                    nodeL = ListRcjMx[i];
                }
                zhys.ListRcj.InsertRange(zhys.ListRcj.IndexOf(zhys.ListRcj[index - 1]) + 1, ListRcjMx);
                // ListRcj[index - 1] is still the same record after the insert above, because the
                // batch went in after it.
                gDicDezc.InsertRange(gDicDezc.IndexOf(zhys.ListRcj[index - 1]) + 1, ListRcjMx);
            }
            return ListRcjMx.FirstOrDefault();
        }
    }
}
