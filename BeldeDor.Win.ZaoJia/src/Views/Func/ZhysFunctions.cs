/*
 * Rewires the Parent, Children and PYsid links of CostRecord nodes after a node is added to, or
 * removed from, a flat ObservableCollection that lists them in tree order. The collection itself
 * is only read. Placement is decided by comparing the Fbcch level of the node with that of the
 * entry just before it. A smaller nonzero level sits higher, and level 0 ranks below every nonzero
 * level. Both rewiring methods use GetBrother to climb to the node where a deeper predecessor's
 * branch meets the node's level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.Func
{
    /// <summary>
    /// 专业预算里面的功能类
    /// </summary>
    public class ZhysFunctions
    {
        //表示当前工程
        private ZaoJia_Property CurrentGC;

        /// <summary>
        /// 构造专业预算的功能实例
        /// </summary>
        /// <param name="CurrentGC">当前工程</param>
        public ZhysFunctions(ZaoJia_Property CurrentGC)
        {
            this.CurrentGC = CurrentGC;
        }


        /// <summary>
        /// 获取这个专业预算里面的下一个兄弟节点
        /// </summary>
        /// <param name="selZhys"></param>
        /// <param name="fZhys"></param>
        /// <returns></returns>
        public CostRecord GetBrother(CostRecord selZhys, CostRecord fZhys)
        {
            // Climbs through Parent until it reaches a nonzero-level node that is no deeper than
            // selZhys, and returns it. When both are level 0, it returns fZhys's parent instead.
            // Example: selZhys is level 2 and fZhys is level 3 under a level-2 node; 2 < 3, so it
            // climbs, and 2 is not below 2, so the level-2 node is returned.
            if (fZhys.Fbcch == 0)
            {
                if (selZhys.Fbcch == 0)
                {
                    //取得兄弟
                    return fZhys.Parent;
                }
                else
                {
                    return GetBrother(selZhys, fZhys.Parent);
                }
            }
            else
            {
                if (!(selZhys.Fbcch < fZhys.Fbcch))
                {
                    //父亲
                    return fZhys;
                }
                else
                {
                    return GetBrother(selZhys, fZhys.Parent);
                }
            }
        }

        /// <summary>
        /// 取得专业预算下面的所有节点
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="lstChildren"></param>
        public void GetZhysChildren(CostRecord zhys, List<CostRecord> lstChildren)
        {
            // Each node is added before its descendants, giving pre-order: A with children B
            // (which has child D) and C yields A, B, D, C. A null Children ends that branch.
            lstChildren.Add(zhys);
            if (zhys.Children != null)
            {
                zhys.Children.ForEach(o => GetZhysChildren(o, lstChildren));
            }
        }


        /// <summary>
        /// 修改数据结构 删除节点
        /// </summary>
        /// <param name="listZhys"></param>
        /// <param name="selZhys"></param>
        public void SetRelationShipDelete(ObservableCollection<CostRecord> listZhys, CostRecord selZhys)
        {
            // An index below 1 (absent or first) changes nothing. Otherwise the children of
            // selZhys go to a neighbour chosen by level, and selZhys then leaves its parent's
            // Children while keeping its own Children list.
            int bh = listZhys.IndexOf(selZhys);
            if (bh < 1)
            {
                return;
            }

            //上一个
            var item = listZhys[bh - 1];

            // The predecessor is higher, so the children are put in front of its existing
            // children, in their own order, and repointed through Parent and PYsid.
            if ((item.Fbcch < selZhys.Fbcch || selZhys.Fbcch == 0) && item.Fbcch != 0)
            {
                //如果他前一个 比当前层次小，那么那么要做的事情
                //1 把当前节点的所有子节点放到 前一个节点的 children开头
                //2 释放当前节点所有的children属性和parent属性

                if (selZhys.Children != null)
                {
                    item.Children.InsertRange(0, selZhys.Children);
                    selZhys.Children.ForEach(o =>
                    {
                        o.Parent = item;
                        o.PYsid = item.Ysid;
                    });
                }

            }
            else if (item.Fbcch == selZhys.Fbcch)
            {
                //比如说 他前面一个 层次等于当前 
                if (selZhys.Children != null)
                {
                    // This does the same prepend and repoint as the branch above.
                    item.Children.InsertRange(0, selZhys.Children);
                    selZhys.Children.ForEach(o =>
                    {
                        o.Parent = item;
                        o.PYsid = item.Ysid;
                    });
                }
            }
            else
            {
                //如果 比如说 前一个节点 比当前层次大，那么 ，我们要找到前一个节点 对应的 兄弟节点
                if (selZhys.Children != null && selZhys.Children.Count > 0)
                {
                    // The predecessor is deeper. The first child's level alone picks the node that
                    // the whole group joins.
                    CostRecord brother = GetBrother(selZhys.Children[0], item);

                    // If that node sits above the first child, the children are appended to it;
                    // otherwise they become its siblings.
                    if ((brother.Fbcch < selZhys.Children[0].Fbcch || selZhys.Children[0].Fbcch == 0) && brother.Fbcch != 0)
                    {
                        brother.Children.AddRange(selZhys.Children);
                        selZhys.Children.ForEach(o =>
                        {
                            o.Parent = brother;
                            o.PYsid = brother.Ysid;
                        });
                    }
                    else
                    {
                        brother.Parent.Children.AddRange(selZhys.Children);
                        selZhys.Children.ForEach(o =>
                        {
                            o.Parent = brother.Parent;
                            o.PYsid = brother.Parent.Ysid;
                        });
                    }
                }
            }
            //删除掉这个专业预算的节点
            selZhys.Parent.Children.Remove(selZhys);
        }

        /// <summary>
        /// 修改数据结构，插入 节点
        /// </summary>
        /// <param name="listZhys"></param>
        /// <param name="selZhys"></param>
        public void SetRelationShipInsert(ObservableCollection<CostRecord> listZhys, CostRecord selZhys)
        {
            //将这个专业预算的节点的子节点全部设置为空
            selZhys.Children.Clear();

            // Children was already emptied, so even the early return leaves selZhys childless.
            // selZhys must already be in listZhys at its new position.
            int bh = listZhys.IndexOf(selZhys);

            //如果 是第一个 或者是小于0的情况，没有意义
            if (bh < 1)
            {
                return;
            }

            //先找到 上一个 专业预算节点
            CostRecord item = listZhys[bh - 1];
            CostRecord item2 = null;
            // item2 is the following entry, or null when selZhys is last.
            if (bh < listZhys.Count - 1)
            {
                item2 = listZhys[bh + 1];
            }
            if ((item.Fbcch < selZhys.Fbcch || selZhys.Fbcch == 0) && item.Fbcch != 0)
            {
                //如果上一个比当前节点的层次小 比方 上一个是大项 自己是分项
                selZhys.Parent = item;
                selZhys.PYsid = item.Ysid;


                // selZhys adopts all of item's children only if selZhys is nonzero and the next
                // entry is deeper. Example: item is level 1, selZhys level 2 and the next entry
                // level 3, so item ends up holding just selZhys.
                if (item2 != null && selZhys.Fbcch != 0 && (item2.Fbcch == 0 || item2.Fbcch > selZhys.Fbcch))
                {
                    //如果 当前要插入的节点 不是单位工程才走，单位工程比较特殊
                    //1 该节点 有children属性，那么将 前一节点的children 给他自己
                    //2 并且让 他自己所有的children属性里面的parent 设置为自己
                    selZhys.Children.AddRange(item.Children);
                    selZhys.Children.ForEach(o => { o.Parent = selZhys; o.PYsid = selZhys.Ysid; });
                    item.Children.Clear();
                }
                item.Children.Insert(0, selZhys);
            }
            else if (item.Fbcch == selZhys.Fbcch)
            {
                //比如说 他前面一个 层次等于当前 
                selZhys.Parent = item.Parent;
                // Without a parent, selZhys stays unattached and PYsid is unchanged, but it still
                // takes item's children below.
                if (selZhys.Parent != null)
                {
                    selZhys.PYsid = item.Parent.Ysid;
                    var i = item.Parent.Children.IndexOf(item);
                    item.Parent.Children.Insert(i + 1, selZhys);
                }

                if (item.Children != null && item.Children.Count > 0)
                {
                    item.Children.ForEach(o => { o.Parent = selZhys; o.PYsid = selZhys.Ysid; });
                    selZhys.Children.AddRange(item.Children);
                    item.Children.Clear();
                }
            }
            else
            {
                //如果 比如说 前一个节点 比当前层次大，那么 ，我们要找到前一个节点 对应的 兄弟节点
                CostRecord brother = GetBrother(selZhys, item);
                // Normally selZhys becomes the next sibling of the node GetBrother found. If that
                // node has no parent, selZhys becomes its child right after item, or at the front,
                // since IndexOf gives -1 when item is not a direct child.
                selZhys.Parent = brother.Parent;
                if (selZhys.Parent == null)
                {
                    selZhys.Parent = brother;
                    selZhys.PYsid = brother.Ysid;
                    int fdw = brother.Children.IndexOf(item);
                    brother.Children.Insert(fdw + 1, selZhys);

                }
                else
                {
                    selZhys.PYsid = brother.Parent.Ysid;
                    int fdw = selZhys.Parent.Children.IndexOf(brother);
                    selZhys.Parent.Children.Insert(fdw + 1, selZhys);
                }


                // For other levels, the sweep starts at item when item is level 5 or 6, or at
                // item's level-5 parent when item is level 0. Otherwise nothing moves.
                if (selZhys.Fbcch != 5 && selZhys.Fbcch != 6)
                {
                    int bh1 = -1;
                    int len = 0;
                    CostRecord target = null;
                    if (item.Fbcch == 0)
                    {
                        if (item.Parent.Fbcch == 5 && item.Parent.Parent != null)
                        {
                            bh1 = item.Parent.Parent.Children.IndexOf(item.Parent);
                            len = item.Parent.Parent.Children.Count;
                            target = item.Parent;
                        }
                    }
                    else
                    {
                        if (item.Fbcch == 5 || item.Fbcch == 6)
                        {
                            bh1 = item.Parent.Children.IndexOf(item);
                            len = item.Parent.Children.Count;
                            target = item;
                        }
                    }
                    if (target != null)
                    {
                        //那么这种情况下面的 内容 就要 全部 移动到 该专业预算下面
                        for (int i = bh1 + 1; i < len; i++)
                        {
                            // Each removal shifts the next sibling into position bh1 + 1, and
                            // meeting selZhys bumps bh1 past it. The pass count stays len - bh1 -
                            // 1. Example: [T, selZhys, X, Y] with bh1 = 0 skips selZhys, then
                            // moves X and Y under it.
                            var node = target.Parent.Children[bh1 + 1];
                            if (node != selZhys)
                            {
                                selZhys.Children.Add(node);
                                node.Parent = selZhys;
                                node.PYsid = selZhys.Ysid;
                                target.Parent.Children.RemoveAt(bh1 + 1);
                            }
                            else
                            {
                                bh1++;
                            }
                        }
                    }
                }
                else
                {
                    //如果是 当前节点是 专业预算
                    int bh1 = item.Parent.Children.IndexOf(item);
                    // A level 5 or 6 selZhys takes over every sibling after item with the same
                    // sweep, so item must have a parent.
                    int len = item.Parent.Children.Count;
                    for (int i = bh1 + 1; i < len; i++)
                    {
                        var node = item.Parent.Children[bh1 + 1];
                        if (node != selZhys)
                        {
                            selZhys.Children.Add(node);
                            node.Parent = selZhys;
                            node.PYsid = selZhys.Ysid;
                            item.Parent.Children.RemoveAt(bh1 + 1);
                        }
                        else
                        {
                            bh1++;
                        }
                    }
                }
            }
        }

    }
}
