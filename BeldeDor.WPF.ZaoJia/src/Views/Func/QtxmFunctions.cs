/*
 * Keeps Parent/Items links consistent among rows kept in flat ObservableCollection lists, and
 * rewrites their Xh sequence strings after edits. The insert and delete methods come in pairs per
 * list type. For most lists, one header row, picked by Xmlb or Cch, is the only parent. For
 * ServiceFeeItem, the parent comes from the row's position in the flat list and its Xmlb level,
 * with GetBrother climbing the Parent chain. The insert and delete methods for ServiceFeeItem find
 * the row with IndexOf, so the row must already be, or still be, in the list when they are called.
 * The Sort methods renumber Xh and skip header rows where the list has them.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Views.Func
{
    public class QtxmFunctions
    {


        /// <summary>
        /// Climbs the Parent chain from fZcbfwf, fZcbfwf included, and returns the first node whose
        /// Xmlb is not greater than selZcbfwf's. For example, if sel is at level 2 and f is level 4
        /// under a level 3 row under a level 2 row, it returns that level 2 row.
        /// </summary>
        public ServiceFeeItem GetBrother(ServiceFeeItem selZcbfwf, ServiceFeeItem fZcbfwf)
        {
            if (selZcbfwf.Xmlb >= fZcbfwf.Xmlb)
                return fZcbfwf;
            else
                return GetBrother(selZcbfwf, fZcbfwf.Parent);

        }

        #region 删除 关联操作
        public void SetRelationShipDelete_Jrg(ObservableCollection<ZaoJia_GC_Jrg> JrgList, ZaoJia_GC_Jrg jrg)
        {
            // Each of levels 1, 2 and 3 hangs under the first row of level 4, 5 or 6 respectively,
            // so the same mapping picks which header to detach from. Rows of any other level are
            // left alone. The row is only removed from the header's Items, not from JrgList.
            if (jrg.Xmlb == 1)
            {
                ZaoJia_GC_Jrg jrg2 = JrgList.Where(c => c.Xmlb == 4).FirstOrDefault();
                if (jrg2 != null) jrg2.Items.Remove(jrg);
            }
            if (jrg.Xmlb == 2)
            {
                ZaoJia_GC_Jrg jrg2 = JrgList.Where(c => c.Xmlb == 5).FirstOrDefault();
                if (jrg2 != null) jrg2.Items.Remove(jrg);
            }
            if (jrg.Xmlb == 3)
            {
                ZaoJia_GC_Jrg jrg2 = JrgList.Where(c => c.Xmlb == 6).FirstOrDefault();
                if (jrg2 != null) jrg2.Items.Remove(jrg);
            }
        }
        public void SetRelationShipDelete_Qtxm(ObservableCollection<ZaoJia_GC_Qtxm> QtxmList, ZaoJia_GC_Qtxm qtxm)
        {
            // In this list the header is the first row with Cch 1, not one chosen by Xmlb.
            ZaoJia_GC_Qtxm item = QtxmList.Where(qtxmhj => qtxmhj.Cch == 1).FirstOrDefault();
            if (item != null) item.Items.Remove(qtxm);
        }
        public void SetRelationShipDelete_Spxcqz(ObservableCollection<ZaoJia_GC_Spxcqz> SpxcqzList, ZaoJia_GC_Spxcqz sp)
        {
            ZaoJia_GC_Spxcqz spxcqz = SpxcqzList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (spxcqz != null) spxcqz.Items.Remove(sp);
        }
        public void SetRelationShipDelete_Tsxmzg(ObservableCollection<ZaoJia_GC_Tsxmzg> TsxmzgList, ZaoJia_GC_Tsxmzg tsxm)
        {
            ZaoJia_GC_Tsxmzg item = TsxmzgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (item != null) item.Items.Remove(tsxm);
        }
        /// <summary>
        /// Top-level rows (Xmlb 1) are left untouched. For other rows, any children are handed to a
        /// neighbouring node before the row is detached from its parent.
        /// </summary>
        public void SetRelationShipDelete_Zcbfwf(ObservableCollection<ServiceFeeItem> ZcbfwfList, ServiceFeeItem zcbfwf)
        {
            //寻找上一个同等级的，添加进去
            if (zcbfwf.Xmlb == 1)
            {
                return;
            }
            else
            {
                int index = ZcbfwfList.IndexOf(zcbfwf);
                // The row just above in the flat list decides where the orphaned children go, so
                // the deleted row must not be at index 0.
                ServiceFeeItem item = ZcbfwfList[index - 1];
                // The row above is at the same or a shallower level, so it adopts the children.
                // For example, when a level 3 row under a level 2 row is deleted, its level 4
                // children move into that level 2 row's Items.
                if (zcbfwf.Xmlb >= item.Xmlb)
                {
                    if (zcbfwf.Items.Count != 0)
                    {
                        item.Items.AddRange(zcbfwf.Items);
                        zcbfwf.Items.ForEach(o => o.Parent = item);
                    }
                }
                else
                {
                    if (zcbfwf.Items.Count != 0)
                    {
                        // The row above is deeper, so the method climbs from it to the first
                        // ancestor not deeper than the first child. The first child's level stands
                        // for all the children.
                        ServiceFeeItem brother = GetBrother(zcbfwf.Items[0], item);
                        // GetBrother guarantees brother.Xmlb is not greater than the child's, so
                        // this branch means the levels are equal and the children become brother's
                        // siblings. For example, deleting a level 2 row with level 3 children
                        // below a level 4 row under a level 3 row moves the children into that
                        // level 3 row's parent.
                        if (brother.Xmlb >= zcbfwf.Items[0].Xmlb)
                        {
                            brother.Parent.Items.AddRange(zcbfwf.Items);
                            zcbfwf.Items.ForEach(o => o.Parent = brother.Parent);
                        }
                        else
                        {
                            brother.Items.AddRange(zcbfwf.Items);
                            zcbfwf.Items.ForEach(o => o.Parent = brother);

                        }
                    }
                }
                // Detaching comes last, after the children have been moved, so their new Parent
                // links are already set.
                zcbfwf.Parent.Items.Remove(zcbfwf);
            }
        }
        public void SetRelationShipDelete_Zlje(ObservableCollection<ZaoJia_GC_Zlje> ZljeList, ZaoJia_GC_Zlje zlje)
        {
            ZaoJia_GC_Zlje item = ZljeList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (item != null) item.Items.Remove(zlje);
        }
        public void SetRelationShipDelete_Zygczgj(ObservableCollection<ZaoJia_GC_Zygczg> ZygczgList, ZaoJia_GC_Zygczg zygc)
        {
            ZaoJia_GC_Zygczg item = ZygczgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (item != null) item.Items.Remove(zygc);
        }
        #endregion

        #region 插入 关联操作
        public void SetRelationShipInsert_Jrg(ObservableCollection<ZaoJia_GC_Jrg> JrgList, ZaoJia_GC_Jrg jrg)
        {
            if (jrg.Xmlb == 1)
            {
                // Parent is assigned even when no header exists, in which case it becomes null and
                // the row is added to no Items.
                jrg.Parent = JrgList.Where(c => c.Xmlb == 4).FirstOrDefault();
                ZaoJia_GC_Jrg jrg2 = JrgList.Where(c => c.Xmlb == 4).FirstOrDefault();
                if (jrg2 != null) jrg2.Items.Add(jrg);
            }
            if (jrg.Xmlb == 2)
            {
                jrg.Parent = JrgList.Where(c => c.Xmlb == 5).FirstOrDefault();
                ZaoJia_GC_Jrg jrg2 = JrgList.Where(c => c.Xmlb == 5).FirstOrDefault();
                if (jrg2 != null) jrg2.Items.Add(jrg);
            }
            if (jrg.Xmlb == 3)
            {
                jrg.Parent = JrgList.Where(c => c.Xmlb == 6).FirstOrDefault();
                ZaoJia_GC_Jrg jrg2 = JrgList.Where(c => c.Xmlb == 6).FirstOrDefault();
                if (jrg2 != null) jrg2.Items.Add(jrg);
            }
        }
        public void SetRelationShipInsert_Qtxm(ObservableCollection<ZaoJia_GC_Qtxm> QtxmList, ZaoJia_GC_Qtxm qtxm)
        {
            // The header here is the first row with Cch 1, mirroring SetRelationShipDelete_Qtxm.
            qtxm.Parent = QtxmList.Where(qtxmitem => qtxmitem.Cch == 1).FirstOrDefault();
            ZaoJia_GC_Qtxm item = QtxmList.Where(qtxmitem => qtxmitem.Cch == 1).FirstOrDefault();
            if (item != null) item.Items.Add(qtxm);
        }
        public void SetRelationShipInsert_Spxcqz(ObservableCollection<ZaoJia_GC_Spxcqz> SpxcqzList, ZaoJia_GC_Spxcqz sp)
        {
            sp.Parent = SpxcqzList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Spxcqz spyq = SpxcqzList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (spyq != null) spyq.Items.Add(sp);
        }
        public void SetRelationShipInsert_Tsxmzg(ObservableCollection<ZaoJia_GC_Tsxmzg> TsxmzgList, ZaoJia_GC_Tsxmzg tsxm)
        {
            tsxm.Parent = TsxmzgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Tsxmzg zygcz = TsxmzgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (zygcz != null) zygcz.Items.Add(tsxm);
        }
        /// <summary>
        /// Places a newly inserted row under the right parent by comparing its level with the rows
        /// directly above and below it. Level 1 rows get no parent.
        /// </summary>
        public void SetRelationShipInsert_Zcbfwf(ObservableCollection<ServiceFeeItem> ZcbfwfList, ServiceFeeItem zcbfwf)
        {
            //寻找上一个同等级的，添加进去
            if (zcbfwf.Xmlb == 1)
            {
                return;
            }
            else
            {
                int index = ZcbfwfList.IndexOf(zcbfwf);
                ServiceFeeItem item = ZcbfwfList[index - 1];
                // RightItem stays null when the new row is last in the list.
                ServiceFeeItem RightItem = null;
                if (index < ZcbfwfList.Count - 1)
                {
                    RightItem = ZcbfwfList[index + 1];
                }
                // A row deeper than the one above becomes its child.
                if (zcbfwf.Xmlb > item.Xmlb)
                {
                    zcbfwf.Parent = item;
                    // If the next row is deeper still, the new row takes over every existing child
                    // of the row above, not just the following rows. The row above then keeps only
                    // the new row. For example, inserting level 3 after a level 2 row that is
                    // followed by a level 4 row moves all of the level 2 row's children under the
                    // new row.
                    if (RightItem != null && RightItem.Xmlb > zcbfwf.Xmlb)
                    {
                        zcbfwf.Items = item.Items;
                        item.Items.ForEach(o => o.Parent = zcbfwf);
                        item.Items = new List<ServiceFeeItem>();
                    }
                    item.Items.Add(zcbfwf);
                }
                else if (zcbfwf.Xmlb == item.Xmlb)
                {
                    zcbfwf.Parent = item.Parent;
                    item.Parent.Items.Add(zcbfwf);
                }
                else
                {
                    // The new row is shallower than the row above, so it is attached beside the
                    // nearest ancestor that is not deeper than itself.
                    ServiceFeeItem brother = GetBrother(zcbfwf, item);
                    zcbfwf.Parent = brother.Parent;
                    brother.Parent.Items.Add(zcbfwf);
                }
            }
        }
        public void SetRelationShipInsert_Zlje(ObservableCollection<ZaoJia_GC_Zlje> ZljeList, ZaoJia_GC_Zlje zlje)
        {
            zlje.Parent = ZljeList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Zlje spyq = ZljeList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (spyq != null) spyq.Items.Add(zlje);
        }
        public void SetRelationShipInsert_Zygczgj(ObservableCollection<ZaoJia_GC_Zygczg> ZygczgList, ZaoJia_GC_Zygczg zygc)
        {
            zygc.Parent = ZygczgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            ZaoJia_GC_Zygczg spyq = ZygczgList.Where(c => c.Xmlb == 1).FirstOrDefault();
            if (spyq != null) spyq.Items.Add(zygc);
        }
        #endregion

        #region 排序问题
        /// <summary>
        /// The first pass fills any empty Xh with a value that has no dot, so that row counts as
        /// top level, and stores each row's 1-based order in Sjxh. Header rows (Cch 1) are skipped
        /// in both passes.
        /// </summary>
        public void SortQtxm(ObservableCollection<ZaoJia_GC_Qtxm> QtxmList)
        {
            int xh = 1;
            foreach (var item in QtxmList.Where(h => !(h.Cch == 1)))
            {
                if (string.IsNullOrEmpty(item.Xh))
                {
                    item.Xh = "1901";
                }
                item.Sjxh = xh;
                xh++;
            }
            int oldxh = 0;
            int newxh = 0;
            List<string> Xhlist;
            // An Xh with no dot starts a new top-level number. A dotted Xh becomes a sub-number of
            // the latest top-level one. For example, "1", "1.1", "1.2", "5" becomes "1", "1.1",
            // "1.2", "2". A dotted row before any top-level row gets "0.1".
            foreach (var item in QtxmList.Where(h => !(h.Cch == 1)))
            {
                Xhlist = item.Xh.Split('.').ToList();
                if (Xhlist.Count <= 1)
                {
                    oldxh = oldxh + 1;
                    item.Xh = oldxh.ToString();
                    newxh = 0;
                }
                else
                {
                    newxh = newxh + 1;
                    item.Xh = oldxh + "." + newxh;
                }
            }
        }
        /// <summary>
        /// Numbers every row except the Xmlb 1 header from 1 upward, in list order.
        /// </summary>
        public void SortZlje(ObservableCollection<ZaoJia_GC_Zlje> ZljeList)
        {
            int xh = 0;
            foreach (var item in ZljeList.Where(h => !(h.Xmlb == 1)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        public void SortZygczg(ObservableCollection<ZaoJia_GC_Zygczg> ZygczgList)
        {
            int xh = 0;
            foreach (var item in ZygczgList.Where(h => !(h.Xmlb == 1)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        /// <summary>
        /// Numbering is flat across all depths below level 1, so nesting does not show in Xh.
        /// </summary>
        public void SortZcbfwf(ObservableCollection<ServiceFeeItem> ZcbfwfList)
        {
            int xh = 0;
            foreach (var item in ZcbfwfList.Where(h => !(h.Xmlb == 1)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        public void SortSpxcqz(ObservableCollection<ZaoJia_GC_Spxcqz> SpyqzList)
        {
            int xh = 0;
            foreach (var item in SpyqzList.Where(h => !(h.Xmlb == 1)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        /// <summary>
        /// Each level 1, 2 and 3 group is numbered separately from 1, and rows with cch 1 are
        /// skipped. Rows of other levels keep their Xh.
        /// </summary>
        public void SortJrg(ObservableCollection<ZaoJia_GC_Jrg> JrgList)
        {
            int xh = 0;
            foreach (var item in JrgList.Where(h => (h.cch != 1 && h.Xmlb == 1)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
            xh = 0;
            foreach (var item in JrgList.Where(h => (h.cch != 1 && h.Xmlb == 2)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
            xh = 0;
            foreach (var item in JrgList.Where(h => (h.cch != 1 && h.Xmlb == 3)))
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        /// <summary>
        /// These material lists have no header row, so every row is numbered 1 to n in list order.
        /// </summary>
        public void SortZgjclb(ObservableCollection<GcZgjclRecord> ZgjclList)
        {
            int xh = 0;
            foreach (var item in ZgjclList)
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        public void SortJgclb(ObservableCollection<EmployerMaterialItem> JgclList)
        {
            int xh = 0;
            foreach (var item in JgclList)
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        public void SortJpclb(ObservableCollection<CostJpclbItem> JgclList)
        {
            int xh = 0;
            foreach (var item in JgclList)
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        public void SortCbrzyclb(ObservableCollection<ContractorMaterialItem> CbrzyclList)
        {
            int xh = 0;
            foreach (var item in CbrzyclList)
            {
                xh = xh + 1;
                item.Xh = xh.ToString();
            }
        }
        #endregion
    }
}
