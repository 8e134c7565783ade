/*
 * Keeps a tree of CostItem3 rows in step with the flat, ordered list that shows them, and relinks
 * the cost lines that hang under a row. Each inserted or deleted row is placed by comparing its
 * Fbcch with the row just above it in the list. A smaller nonzero Fbcch holds a larger one, equal
 * values are siblings, and 0 is handled apart. SetRelationShipInsert and SetRelationShipDelete
 * only act when the row is found past the first list position, and both call GetBrother to climb
 * from the row above to the node at the right level. CalculateZhysLine uses the stored project
 * object only to find the row that owns a cost line list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Func
{
    /// <summary>
    /// 描述：操作层次预算的公共函数方法
    /// </summary>
    public class ZhysFunctions
    {
        // A~Z 为方法声明
        ZaoJia_Property CurrentGC;

        // Y、构造函数
        /// <summary>
        /// 根据当前工程造价信息对象 构造控制层次预算的 操作方法
        /// </summary>
        /// <param name="CurrentGC">当前工程造价信息对象</param>
        public ZhysFunctions(ZaoJia_Property CurrentGC)
        {
            // Kept for CalculateZhysLine, which searches the dwgc_data.gZhys collections; the
            // other methods work only on their arguments.
            this.CurrentGC = CurrentGC;
        }

        // W、获取层次预算兄弟关系 元素
        /// <summary>
        /// 根据选取出的层次预算的序号 “selZhys” 与被选出的层次预算的 父亲“fZhys” 查询被选中层次预算的兄弟关系元素
        /// </summary>
        /// <param name="selZhys">选取出的层次预算的 序号</param>
        /// <param name="fZhys">选取出的层次预算的 父亲元素</param>
        /// <returns></returns>
        public CostItem3 GetBrother(CostItem3 selZhys,CostItem3 fZhys)
        {
            //如果父亲元素的 类别 为 0
            if (fZhys.Fbcch == 0)
            {
                // A 0-category row looking up from a 0-category row gets that row's parent; a
                // nonzero row climbs past every 0-category row.
                if (selZhys.Fbcch == 0)
                {
                    return fZhys.Parent;
                }
                else
                {
                    return GetBrother(selZhys, fZhys.Parent);
                }
            }
            else
            {
                // Stops at the first row whose Fbcch is not greater than selZhys.Fbcch, and a
                // 0-category selZhys never stops here. Example: selZhys 2 with fZhys 4 whose
                // parent is 2 returns that parent.
                if (!(selZhys.Fbcch < fZhys.Fbcch))
                {
                    return fZhys;
                }
                else
                {
                    return GetBrother(selZhys, fZhys.Parent);
                }
            }
        }

        // X、获取指定层次预算 自己及其下属集合
        /// <summary>
        /// 根据选中的层次预算 获取层次预算 自己及其下属的集合
        /// </summary>
        /// <param name="zhys">选中的层次预算</param>
        /// <param name="lstChildren">选中的层次预算 自己及其下属的集合 ！！（返回值） (输出)</param>
        public void GetZhysChildren(CostItem3 zhys, List<CostItem3> lstChildren)
        {
            // Preorder walk: a row is appended before its subtrees, so A with children B (child C)
            // and D gives A, B, C, D. The list is appended to, never cleared, and a null Children
            // ends a branch.
            lstChildren.Add(zhys);

            if (zhys.Children != null)
            {
                zhys.Children.ForEach(o => GetZhysChildren(o,lstChildren));
            }
        }

        // V、建立 删除层次预算行 时 层次预算中 各个元素间的 兄弟关系
        /// <summary>
        /// 构建删除选中的层次预算行时，层次预算元素间的兄弟关系，并将选中的层次预算行从其父结点中移除
        /// </summary>
        /// <param name="listZhys">当前层次预算操作界面中 绑定对应界面的所有层次预算行</param>
        /// <param name="selZhys">当前层次预算操作界面中 选中的层次预算行</param>
        public void SetRelationShipDelete(ObservableCollection<CostItem3> listZhys, CostItem3 selZhys)
        {
            //1 获取删除结点的上一个层次预算结点
            int selIndex = listZhys.IndexOf(selZhys);
            // Not found (-1) or the first row (0): nothing is relinked, and the row is not removed
            // from its parent either.
            if(selIndex < 1)
            {

            }
            else
            {
                // The row just above the deleted one decides where its children go, because in the
                // list they follow the deleted row.
                CostItem3 lastZhys = listZhys[selIndex - 1];
                //删除的结点比上一个结点大！或 删除的结点本身是0类别的节点
                if ((lastZhys.Fbcch < selZhys.Fbcch || selZhys.Fbcch == 0) && lastZhys.Fbcch != 0)
                {
                    if (selZhys.Children != null)
                    {
                        // By the insertion rule the deleted row hangs under lastZhys, so its
                        // children take its place at the front of lastZhys's children before it is
                        // removed below.
                        lastZhys.Children.InsertRange(0, selZhys.Children);

                        //决定子结点 的父结点为 lastZhys
                        selZhys.Children.ForEach(o => { o.Parent = lastZhys; o.PYsid = lastZhys.Ysid; });
                    }
                }
                else
                {
                    if (lastZhys.Fbcch == selZhys.Fbcch)
                    {
                        //删除的子结点放到前一个兄弟结点的下面一层
                        if (selZhys.Children != null)
                        {
                            // Equal Fbcch: lastZhys is the sibling before, and the orphaned
                            // children become that sibling's first children.
                            lastZhys.Children.InsertRange(0, selZhys.Children);
                            selZhys.Children.ForEach(o => { o.Parent = lastZhys; o.PYsid = lastZhys.Ysid; });//决定子结点 的父结点为 lastZhys
                        }
                    }
                    else
                    {//删除的结点的下一个节点比上一个结点小
                        if (selZhys.Children != null && selZhys.Children.Count > 0)
                        {
                            // lastZhys is deeper or 0-category, so GetBrother climbs from it to
                            // the node at the first child's level. The children join that node or
                            // its parent, chosen by the same parent test as above.
                            CostItem3 brother = GetBrother(selZhys.Children[0], lastZhys);

                            if ((brother.Fbcch < selZhys.Children[0].Fbcch || selZhys.Children[0].Fbcch == 0) && brother.Fbcch != 0)
                            {
                                brother.Children.AddRange(selZhys.Children);
                                selZhys.Children.ForEach(o => { o.Parent = brother; o.PYsid = brother.Ysid; });//决定子结点 的父结点为 brother
                            }
                            else
                            {
                                brother.Parent.Children.AddRange(selZhys.Children);
                                selZhys.Children.ForEach(o => { o.Parent = brother.Parent; o.PYsid = brother.Parent.Ysid; });//决定子结点 的父结点为 brother 的父结点
                            }
                        }
                    }
                }

                // Removal comes last, after every branch has rehoused the children, so they never
                // leave the tree with the deleted row.
                selZhys.Parent.Children.Remove(selZhys);
            }
            
        }

        // U、建立 插入层次预算行 时 层次预算中 各个元素间的 兄弟关系
        /// <summary>
        /// 构建插入选中的层次预算行时，层次预算元素间的兄弟关系
        /// </summary>
        /// <param name="listZhys">当前层次预算操作界面中 绑定对应界面的所有层次预算行</param>
        /// <param name="selZhys">当前层次预算操作界面中 选中的层次预算行</param>
        public void SetRelationShipInsert(ObservableCollection<CostItem3> listZhys, CostItem3 selZhys)
        {
            // The inserted row starts as a leaf, and any children it gets come from the moves
            // below; Children must not be null.
            selZhys.Children.Clear();
            //兄弟
            int selIndex = listZhys.IndexOf(selZhys);

            // As with deletion, the first row or a row not in the list gets no links.
            if (selIndex < 1)
            {

            }
            else
            {
                CostItem3 lastZhys = listZhys[selIndex - 1];
                CostItem3 nextZhys = null;
                // nextZhys stays null when the new row is the last row in the list.
                if (selIndex < listZhys.Count - 1)
                {
                    nextZhys = listZhys[selIndex + 1];
                }

                // lastZhys can hold the new row: it is nonzero and either has a smaller Fbcch or
                // the new row is 0-category.
                if ((lastZhys.Fbcch < selZhys.Fbcch || selZhys.Fbcch == 0) && lastZhys.Fbcch != 0)
                {
                    selZhys.Parent = lastZhys;
                    selZhys.PYsid = lastZhys.Ysid;
                    if (nextZhys != null)
                    {
                        if (selZhys.Fbcch != 0)
                        {
                            // The next row used to be lastZhys's first child, and if it is deeper
                            // than the new row or 0-category, every child of lastZhys moves under
                            // the new row. Example: lastZhys 1 with children [X 3], new row 2, and
                            // X moves under it.
                            if (nextZhys.Fbcch == 0 || nextZhys.Fbcch > selZhys.Fbcch)
                            {
                                // This runs before the new row is put into lastZhys.Children, so
                                // the new row is not copied into its own children and then dropped
                                // by the Clear.
                                selZhys.Children.AddRange(lastZhys.Children);
                                selZhys.Children.ForEach(o => { o.Parent = selZhys; o.PYsid = selZhys.Ysid; });
                                lastZhys.Children.Clear();
                            }
                        }
                    }
                    

                    //向前插入
                    lastZhys.Children.Insert(0, selZhys);
                    
                }
                else if (lastZhys.Fbcch != selZhys.Fbcch)
                {
                    // Here lastZhys is deeper than the new row or 0-category. GetBrother finds the
                    // earlier row at the new row's level, and the new row goes right after it
                    // under the same parent.
                    CostItem3 blankBrohter = GetBrother(selZhys, lastZhys);

                    selZhys.Parent = blankBrohter.Parent;

                    // A brother with no parent is a top row, so the new row goes under it, right
                    // after lastZhys's position in its children.
                    if (selZhys.Parent == null)
                    {
                        selZhys.Parent = blankBrohter;
                        selZhys.PYsid = blankBrohter.Ysid;

                        int index = blankBrohter.Children.IndexOf(lastZhys);
                        blankBrohter.Children.Insert(index + 1, selZhys);
                    }
                    else
                    {
                        selZhys.PYsid = blankBrohter.Parent.Ysid;

                        int index = selZhys.Parent.Children.IndexOf(blankBrohter);
                        selZhys.Parent.Children.Insert(index + 1, selZhys);
                    }

                    //向后插入
                    #region 插入后连带动过来
                    if (!GcDataInitial.IsLittleQd(selZhys, false))
                    {
                        // Rows that followed at lastZhys's level are moved under the new row. For
                        // a non-6 row this needs a category 5 or 6 lastZhys, or a 0-category
                        // lastZhys whose category-5 parent has a parent; otherwise parent stays
                        // null and nothing moves.
                        if (selZhys.Fbcch != 6)
                        {
                            int my_index = -1;
                            int my_count = 0;
                            CostItem3 parent = null;
                            if (lastZhys.Fbcch == 0)
                            {
                                if (lastZhys.Parent.Fbcch == 5 && lastZhys.Parent.Parent != null)
                                {
                                    my_index = lastZhys.Parent.Parent.Children.IndexOf(lastZhys.Parent);
                                    my_count = lastZhys.Parent.Parent.Children.Count;
                                    parent = lastZhys.Parent;
                                }
                            }
                            else
                            {
                                if (lastZhys.Fbcch == 5 || lastZhys.Fbcch == 6)
                                {
                                    my_index = lastZhys.Parent.Children.IndexOf(lastZhys);
                                    my_count = lastZhys.Parent.Children.Count;
                                    parent = lastZhys;
                                }
                            }
                            if (parent != null)
                            {
                                // Count is fixed up front: each pass removes the item at my_index
                                // + 1, shifting the next one into that slot, or steps over the new
                                // row. Example: [P, A, B] with P at 0 and count 3 moves A and then
                                // B.
                                for (int i = my_index + 1; i < my_count; i++)
                                {
                                    var item = parent.Parent.Children[my_index + 1];
                                    if (item != selZhys)
                                    {
                                        selZhys.Children.Add(item);
                                        item.Parent = selZhys;
                                        item.PYsid = selZhys.Ysid;
                                        parent.Parent.Children.RemoveAt(my_index + 1);
                                    }
                                    else
                                    {
                                        my_index = my_index + 1;
                                    }
                                }
                            }

                            return;
                        }
                        else
                        {
                            // For a category-6 row the sweep takes every sibling after lastZhys
                            // under lastZhys's own parent, with no category test.
                            int index = lastZhys.Parent.Children.IndexOf(lastZhys);
                            int count = lastZhys.Parent.Children.Count;
                            for (int i = index + 1; i < count; i++)
                            {
                                var item = lastZhys.Parent.Children[index + 1];
                                if (item != selZhys)
                                {
                                    selZhys.Children.Add(item);
                                    item.Parent = selZhys;
                                    item.PYsid = selZhys.Ysid;
                                    lastZhys.Parent.Children.RemoveAt(index + 1);
                                }
                                else
                                {
                                    index = index + 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The same sweep over lastZhys's following siblings, used when
                        // GcDataInitial.IsLittleQd(selZhys, false) returns true.
                        int index = lastZhys.Parent.Children.IndexOf(lastZhys);
                        int count = lastZhys.Parent.Children.Count;
                        for (int i = index + 1; i < count; i++)
                        {
                            var item = lastZhys.Parent.Children[index + 1];
                            if (item != selZhys)
                            {
                                selZhys.Children.Add(item);
                                item.Parent = selZhys;
                                item.PYsid = selZhys.Ysid;
                                lastZhys.Parent.Children.RemoveAt(index + 1);
                            }
                            else
                            {
                                index = index + 1;
                            }
                        }
                    }
                    #endregion

                }
                else
                {
                    // Equal Fbcch: the new row becomes the sibling right after lastZhys. If
                    // lastZhys has no parent, the new row gets a null Parent, joins no list and
                    // keeps its old PYsid.
                    selZhys.Parent = lastZhys.Parent;

                    if (lastZhys.Parent != null)
                    {
                        selZhys.PYsid = lastZhys.Parent.Ysid;

                        int index = lastZhys.Parent.Children.IndexOf(lastZhys);
                        lastZhys.Parent.Children.Insert(index + 1, selZhys);
                    }
                    // The rows that followed lastZhys now follow the new row, so lastZhys's
                    // children pass to it in their order.
                    if (lastZhys.Children != null && lastZhys.Children.Count > 0)
                    {
                        // The children are re-parented before being moved, and PYsid is
                        // updated with them.
                        lastZhys.Children.ForEach(o => { o.Parent = selZhys; o.PYsid = selZhys.Ysid; });
                        selZhys.Children.AddRange(lastZhys.Children);
                        lastZhys.Children.Clear();
                    }
                    else
                    {
                        //句尾插入
                    }
                    

                }

            }
        }

        // T、计算层次预算行的 工料机行关系
        /// <summary>
        /// 重建层次预算行下工料机行的关系：复制或反序列化来的工料机行不带 DeParent、Forward、Next、PbParent、Children
        /// From index on, the lines whose RcjID_pb is pid get the row that owns the list as DeParent,
        /// the line with RcjID pid as PbParent (none at the top), their siblings in list order as
        /// Forward/Next (the first one is its parent's Children), and then their own lines one level
        /// down. Lines that still know their row keep their live links.
        /// </summary>
        /// <param name="index">从第几行开始</param>
        /// <param name="pid">上级工料机行的 RcjID，顶层为 0</param>
        /// <param name="level">层次，顶层为 0</param>
        /// <param name="isChild">是否为某一工料机行的下属行</param>
        /// <param name="ListRcj">层次预算行的工料机行</param>
        public void CalculateZhysLine(int index, int pid, int level, bool isChild, List<CostItem> ListRcj)
        {
            // Does nothing for a null list, for a level past the row count, or at top level when
            // every line already has a DeParent.
            if (ListRcj == null || level > ListRcj.Count || (level == 0 && ListRcj.All(o => o.DeParent != null))) return;
            // Child calls take the first line whose RcjID matches as owner; the top call has no
            // owning line.
            CostItem parent = isChild ? ListRcj.FirstOrDefault(o => o.RcjID == pid) : null;
            // A child line takes its row from the owning line. At top level the row is the one
            // whose ListRcj is this same list object, or null if none matches.
            CostItem3 zhys = parent != null ? parent.DeParent : CurrentGC.dwgc_data.gZhys.gDicFbfx.Union(CurrentGC.dwgc_data.gZhys.gDicZjCsxm).Union(CurrentGC.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(o => o.ListRcj == ListRcj);
            CostItem forward = null;
            // Example: A(RcjID 1, pb 0), B(2, pb 1), C(3, pb 1), D(0, pb 0). The top call chains A
            // and D, and A's call from index 1 sets A.Children = B and B.Next = C.
            for (int i = index; i < ListRcj.Count; i++)
            {
                CostItem rcj = ListRcj[i];
                if (rcj.RcjID_pb != pid) continue;
                rcj.DeParent = zhys;
                rcj.PbParent = parent;
                rcj.Forward = forward;
                // Stale links are cleared here; Next is set when the following sibling is found,
                // and Children by the child call.
                rcj.Next = null;
                rcj.Children = null;
                if (forward != null) forward.Next = rcj;
                else if (parent != null) parent.Children = rcj;
                forward = rcj;
                // The child scan starts after this line, so lines placed before their owner are
                // not linked to it; a RcjID of 0, or one equal to pid, gets no child pass.
                if (rcj.RcjID != 0 && rcj.RcjID != pid) CalculateZhysLine(i + 1, rcj.RcjID, level + 1, true, ListRcj);
            }
        }
    }
}
