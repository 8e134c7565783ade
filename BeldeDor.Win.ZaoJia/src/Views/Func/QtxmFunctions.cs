/*
 * Keeps Parent and Items links in step with several flat ObservableCollections that each back a
 * tree, and renumbers the rows' Xh labels. For most lists, the insert and delete methods attach a
 * row to, or detach it from, the first row whose Xmlb (or Cch for Qtxm) marks it as the group
 * head. The Zcbfwf pair instead works out the parent from the row's neighbours in the flat list
 * and their Xmlb levels, using GetBrother to climb Parent links. Because those two methods read
 * the row's index, the row must be in ZcbfwfList when they are called. The PaiXu methods rewrite
 * Xh in list order after edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.Func
{
    public class QtxmFunctions
    {
        #region 取兄弟节点
        /// <summary>
        /// Walks up fZcbfwf's Parent chain until it reaches a node whose Xmlb is not greater than
        /// selZcbfwf's, which is the nearest ancestor-or-self at the same or a shallower level. For
        /// example, with sel at level 2 and the chain at levels 4, 3, 2, it returns the level-2
        /// node. If the chain runs out first, the next Parent is null and reading its Xmlb throws.
        /// </summary>
        public ZaoJia_GC_Zcbfwf GetBrother(ZaoJia_GC_Zcbfwf  selZcbfwf,ZaoJia_GC_Zcbfwf  fZcbfwf)
        {
            if (!(selZcbfwf.Xmlb < fZcbfwf.Xmlb)) return fZcbfwf;
            else return GetBrother(selZcbfwf, fZcbfwf.Parent);
        }
        #endregion

        #region 删除节点后关系树用1级归并
        /// <summary>
        /// Each detail level maps to its own head row: Xmlb 1 to head 4, 2 to 5 and 3 to 6. Rows of
        /// any other level are left alone.
        /// </summary>
        public void SetRelationShipDelete_Jrg(ObservableCollection<ZaoJia_GC_Jrg> JrgList, ZaoJia_GC_Jrg jrg)
        {
            if (jrg.Xmlb == 1)
            {
                ZaoJia_GC_Jrg temp = JrgList.Where(jrgg => jrgg.Xmlb == 4).FirstOrDefault();
                if (temp != null) temp.Items.Remove(jrg);
            }

            if (jrg.Xmlb == 2)
            {
                ZaoJia_GC_Jrg temp = JrgList.Where(jrgg => jrgg.Xmlb == 5).FirstOrDefault();
                if (temp != null) temp.Items.Remove(jrg);
            }

            if (jrg.Xmlb == 3)
            {
                ZaoJia_GC_Jrg temp = JrgList.Where(jrgg => jrgg.Xmlb == 6).FirstOrDefault();
                if (temp != null) temp.Items.Remove(jrg);
            }
        }

        /// <summary>
        /// The Qtxm head is found by Cch == 1, not by Xmlb.
        /// </summary>
        public void SetRelationShipDelete_Qtxm(ObservableCollection<ZaoJia_GC_Qtxm> QtxmList, ZaoJia_GC_Qtxm qtxm)
        {
            ZaoJia_GC_Qtxm temp = QtxmList.Where(qtxmhj => qtxmhj.Cch == 1).FirstOrDefault();
            if (temp != null) temp.Items.Remove(qtxm);
        }

        public void SetRelationShipDelete_Spxcqz(ObservableCollection<ZaoJia_GC_Spxcqz> SpxcqzList, ZaoJia_GC_Spxcqz sp)
        {
            ZaoJia_GC_Spxcqz temp = SpxcqzList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Remove(sp);
        }

        public void SetRelationShipDelete_Tsxmzg(ObservableCollection<ZaoJia_GC_Tsxmzg> TsxmzgList, ZaoJia_GC_Tsxmzg tsxm)
        {
            ZaoJia_GC_Tsxmzg temp = TsxmzgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Remove(tsxm);

        }

        /// <summary>
        /// Before detaching the row, moves its children to a new parent so they stay in the tree.
        /// Level-1 rows are never detached here. upitem is the row directly above in the flat list,
        /// so index must be at least 1.
        /// </summary>
        public void SetRelationShipDelete_Zcbfwf(ObservableCollection<ZaoJia_GC_Zcbfwf> ZcbfwfList, ZaoJia_GC_Zcbfwf zcbfwf)
        {
            if (zcbfwf.Xmlb == 1) return;
            int index = ZcbfwfList.IndexOf(zcbfwf);
            ZaoJia_GC_Zcbfwf upitem = ZcbfwfList[index - 1];

            // If the row is at the same level as upitem or deeper, upitem is its previous sibling
            // or its parent, and the children are appended to upitem.
            if (zcbfwf.Xmlb >= upitem.Xmlb)
            {
                if (zcbfwf.Items.Count != 0)
                {
                    upitem.Items.AddRange(zcbfwf.Items);
                    zcbfwf.Items.ForEach(o => o.Parent = upitem);
                }
            }
            else
            {
                // Otherwise upitem lies deeper, inside an earlier subtree. The target level is
                // taken from the first child only. For example, with upitem at 4, the row at 2 and
                // its children at 3, GetBrother returns the level-3 ancestor of upitem. Because
                // that node is at the same level as the children, they join its parent.
                if (zcbfwf.Items.Count != 0)
                {
                    ZaoJia_GC_Zcbfwf brother = GetBrother(zcbfwf.Items[0], upitem);
                    if (brother.Xmlb >= zcbfwf.Items[0].Xmlb)
                    {
                        brother.Parent.Items.AddRange(zcbfwf.Items);
                        zcbfwf.Items.ForEach(o => o.Parent = brother.Parent);
                    }
                    else
                    {
                        // brother is shallower than the children, so they become its children.
                        brother.Items.AddRange(zcbfwf.Items);
                        zcbfwf.Items.ForEach(o => o.Parent = brother);
                    }
                }
            }

            // Runs in every non-root case, after any re-homing, so the children are moved before
            // the row leaves its parent's Items.
            zcbfwf.Parent.Items.Remove(zcbfwf);
        }

        public void SetRelationShipDelete_Zlje(ObservableCollection<ZaoJia_GC_Zlje> ZljeList, ZaoJia_GC_Zlje zlje)
        {
            ZaoJia_GC_Zlje temp = ZljeList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Remove(zlje);
        }

        public void SetRelationShipDelete_Zygczgj(ObservableCollection<ZaoJia_GC_Zygczg> ZygczgList, ZaoJia_GC_Zygczg zygc)
        {
            ZaoJia_GC_Zygczg temp = ZygczgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Remove(zygc);
        }
        #endregion

        #region 插入节点后建立关系树
        /// <summary>
        /// Parent is assigned even when no head exists, which leaves it null. The row is then not
        /// added anywhere.
        /// </summary>
        public void SetRelationShipInsert_Jrg(ObservableCollection<ZaoJia_GC_Jrg> JrgList, ZaoJia_GC_Jrg jrg)
        {
            if (jrg.Xmlb == 1)
            {
                jrg.Parent = JrgList.Where(c => c.Xmlb == 4).FirstOrDefault();
                ZaoJia_GC_Jrg temp = JrgList.Where(c => c.Xmlb == 4).FirstOrDefault();
                if (temp != null) temp.Items.Add(jrg);
            }


            if (jrg.Xmlb == 2)
            {
                jrg.Parent = JrgList.Where(c => c.Xmlb == 5).FirstOrDefault();
                ZaoJia_GC_Jrg temp = JrgList.Where(c => c.Xmlb == 5).FirstOrDefault();
                if (temp != null) temp.Items.Add(jrg);
            }


            if (jrg.Xmlb == 3)
            {
                jrg.Parent = JrgList.Where( c => c.Xmlb == 6).FirstOrDefault();
                ZaoJia_GC_Jrg temp = JrgList.Where(c => c.Xmlb == 6).FirstOrDefault();
                if (temp != null) temp.Items.Add(jrg);
            }
        }

        /// <summary>
        /// Uses the same Cch == 1 head that SetRelationShipDelete_Qtxm removes from.
        /// </summary>
        public void SetRelationShipInsert_Qtxm(ObservableCollection<ZaoJia_GC_Qtxm> QtxmList, ZaoJia_GC_Qtxm qtxm)
        {
            qtxm.Parent = QtxmList.Where(qtxmitem => qtxmitem.Cch == 1).FirstOrDefault();
            ZaoJia_GC_Qtxm temp = QtxmList.Where(qtxmitem => qtxmitem.Cch == 1).FirstOrDefault();
            if (temp != null) temp.Items.Add(qtxm);
        }

        public void SetRelationShipInsert_Spxcqz(ObservableCollection<ZaoJia_GC_Spxcqz> SpxcqzList, ZaoJia_GC_Spxcqz sp)
        {
            sp.Parent = SpxcqzList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Spxcqz temp = SpxcqzList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Add(sp);
        }

        public void SetRelationShipInsert_Tsxmzg(ObservableCollection<ZaoJia_GC_Tsxmzg> TsxmzgList, ZaoJia_GC_Tsxmzg tsxm)
        {
            tsxm.Parent = TsxmzgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Tsxmzg temp = TsxmzgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Add(tsxm);
        }

        /// <summary>
        /// nextitem stays null when the row is last in the list. Rows are appended to the end of
        /// the chosen parent's Items, not placed at their flat-list position.
        /// </summary>
        public void SetRelationShipInsert_Zcbfwf(ObservableCollection<ZaoJia_GC_Zcbfwf> ZcbfwfList, ZaoJia_GC_Zcbfwf zcbfwf)
        {
            if (zcbfwf.Xmlb == 1) return;
            int index = ZcbfwfList.IndexOf(zcbfwf);
            ZaoJia_GC_Zcbfwf upitem = ZcbfwfList[index - 1];
            ZaoJia_GC_Zcbfwf nextitem = null;
            if (index < ZcbfwfList.Count-1)
            {
                nextitem = ZcbfwfList[index + 1];
            }

            if (zcbfwf.Xmlb <= upitem.Xmlb)
            {
                // At the same level as the row above, the row becomes upitem's sibling.
                if (zcbfwf.Xmlb == upitem.Xmlb)
                {
                    zcbfwf.Parent = upitem.Parent;
                    upitem.Parent.Items.Add(zcbfwf);
                }
                else
                {
                    // The row is shallower than upitem. GetBrother climbs to upitem's ancestor at
                    // the row's level, and the row becomes that ancestor's sibling. For example,
                    // with upitem at 3 and the row at 2, the row joins the parent of upitem's
                    // level-2 ancestor.
                    ZaoJia_GC_Zcbfwf brother = GetBrother(zcbfwf, upitem);
                    zcbfwf.Parent = brother.Parent;
                    brother.Parent.Items.Add(zcbfwf);
                }
            }
            else
            {
                // A deeper row becomes a child of upitem.
                zcbfwf.Parent = upitem;
                // When the next row is deeper still, the new row takes over all of upitem's
                // current children, so it sits between upitem and them.
                if (nextitem!=null && nextitem.Xmlb > zcbfwf.Xmlb)
                {
                    // Hands over the same list object rather than copying it. upitem gets a fresh
                    // list only after the children's Parent links have been repointed. Doing that
                    // first would drop the children.
                    zcbfwf.Items = upitem.Items;
                    upitem.Items.ForEach(o => o.Parent = zcbfwf);
                    upitem.Items = new List<ZaoJia_GC_Zcbfwf>();
                }

                // After a takeover, this makes the new row upitem's only child.
                upitem.Items.Add(zcbfwf);
            }
        }

        public void SetRelationShipInsert_Zlje(ObservableCollection<ZaoJia_GC_Zlje> ZljeList, ZaoJia_GC_Zlje zlje)
        {
            zlje.Parent = ZljeList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Zlje temp = ZljeList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Add(zlje);
        }

        public void SetRelationShipInsert_Zygczgj(ObservableCollection<ZaoJia_GC_Zygczg> ZygczgList, ZaoJia_GC_Zygczg zygc)
        {
            zygc.Parent = ZygczgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Zygczg temp = ZygczgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (temp != null) temp.Items.Add(zygc);
        }
        #endregion

        #region 重新排序

        /// <summary>
        /// Sjxh receives the 1-based list position. An empty Xh is given a label with no dot, so
        /// the second pass treats that row as top-level.
        /// </summary>
        public void PaiXu_Qtxm(ObservableCollection<ZaoJia_GC_Qtxm> QtxmList)
        {
            int xh = 1;
            foreach (ZaoJia_GC_Qtxm item in QtxmList)
            {
                if (string.IsNullOrEmpty(item.Xh))
                    item.Xh = "墙体大类";

                item.Sjxh = xh++;
            }

            // Rows whose Xh has no dot get the next top number and restart the sub-counter. Dotted
            // rows get top.sub. For example, "", "1.1", "1.1", "5" become "1", "1.2"? No: they
            // become "1", "1.1", "1.2", "2". A dotted row before any top row gets "0.1".
            int BigNum = 0;
            int lastLevelNum = 0;
            List<string> xhlist;

            for (int i = 0; i < QtxmList.Count; i++)
            {
                ZaoJia_GC_Qtxm item = QtxmList[i];
                xhlist = item.Xh.Split('.').ToList<string>();
                if (xhlist.Count <= 1)
                {
                    BigNum++;
                    QtxmList[i].Xh = BigNum.ToString();
                    lastLevelNum = 0;
                }
                else
                {
                    lastLevelNum++;
                    QtxmList[i].Xh = BigNum.ToString() + "." + lastLevelNum;
                }
            }
        }

        /// <summary>
        /// The Xmlb 1 head row keeps its Xh, and the remaining rows are numbered from 1 in list
        /// order. PaiXu_Zygczg, PaiXu_Zcbfwf and PaiXu_Spyqz follow the same rule.
        /// </summary>
        public void PaiXu_Zlje(ObservableCollection<ZaoJia_GC_Zlje> ZljeList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Zlje item in ZljeList.Where(h => h.Xmlb != 1))
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        public void PaiXu_Zygczg(ObservableCollection<ZaoJia_GC_Zygczg> ZygczgList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Zygczg item in ZygczgList.Where(h => h.Xmlb != 1))
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        public void PaiXu_Zcbfwf(ObservableCollection<ZaoJia_GC_Zcbfwf> ZcbfwfList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Zcbfwf item in ZcbfwfList.Where(h => h.Xmlb != 1))
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        public void PaiXu_Spyqz(ObservableCollection<ZaoJia_GC_Spxcqz> SpyqzList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Spxcqz item in SpyqzList.Where(h => h.Xmlb != 1))
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        /// <summary>
        /// Levels 1, 2 and 3 each get their own sequence starting at 1, and rows with cch 1 are
        /// skipped. Rows at other levels, such as the heads at 4 to 6, are not renumbered.
        /// </summary>
        public void PaiXu_Jrg(ObservableCollection<ZaoJia_GC_Jrg> JrgList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Jrg item in JrgList.Where(h => h.cch!=1 && h.Xmlb == 1))
            {
                xh++;
                item.Xh = xh.ToString();
            }

            xh = 0;
            foreach (ZaoJia_GC_Jrg item in JrgList.Where(h => h.cch != 1 && h.Xmlb == 2))
            {
                xh++;
                item.Xh = xh.ToString();
            }

            xh = 0;
            foreach (ZaoJia_GC_Jrg item in JrgList.Where(h => h.cch != 1 && h.Xmlb == 3))
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        /// <summary>
        /// There is no head row here, so every row is numbered from 1 in list order. The same holds
        /// for PaiXu_Jgcl and PaiXu_Cbrzycl.
        /// </summary>
        public void PaiXu_Zgjcl(ObservableCollection<ZaoJia_GC_Zgjclb> ZgjclList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Zgjclb item in ZgjclList )
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        public void PaiXu_Jgcl(ObservableCollection<ZaoJia_GC_Jgclb> JgclList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Jgclb item in JgclList)
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }

        public void PaiXu_Cbrzycl(ObservableCollection<ZaoJia_GC_Cetzb> CbrzyclList)
        {
            int xh = 0;
            foreach (ZaoJia_GC_Cetzb item in CbrzyclList)
            {
                xh++;
                item.Xh = xh.ToString();
            }
        }
        #endregion
    }
}
