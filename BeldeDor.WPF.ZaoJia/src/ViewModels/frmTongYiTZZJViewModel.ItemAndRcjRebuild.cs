/*
 * Builds two lists from the ticked projects in ListXmtree: the main-material rows in filteredZhys
 * and the merged resource rows in rcjList. Each rebuild runs only while its flag,
 * refreshGridPending or rcjNeedsRebuild, is set, and clears that flag once every project has been
 * read. A project's data is loaded on demand and disposed again afterwards unless the project is
 * open. btnLockCL_Click rebuilds rcjList, shows the lock dialog on it, and saves the flagged rows
 * in lockedRcjList. RebuildRcj copies those flags back onto the rows it rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        /// <summary>
        /// 获取主要材料列表
        /// </summary>
        private void RebuildZhys()
        {
            // When the flag is clear, the list from the previous build is kept as it is.
            if (!refreshGridPending)
                return;
            filteredZhys.Clear();
            foreach (var xm in ListXmtree.Where(p => p.IsSelected))
            {
                //每个项目的数据均加载到内存中 //2019-09-24
                if (xm.UnitProject.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(xm.UnitProject, false, false, true))
                    {
                        MessageBox.Show("打开明细信息文件失败！", "询问", MessageBoxButton.OK, MessageBoxImage.Information);
                        // The early return leaves filteredZhys partly filled and the flag still
                        // set, so the next call rebuilds the list from the start.
                        return;
                    }
                }

                // Union drops entries that compare equal under the element type's default
                // equality, so an item found in both collections yields one row.
                var iterms = xm.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(xm.UnitProject.dwgc_data.gZhys.gDicDjCsxm).Where(p => p.Zhys=="1");
               
                CostItem3 zhys=null;
                foreach (var it in iterms)
                {
                    zhys =new CostItem3();
                    // Bz joins the project GUID and path, which ties each row to its source
                    // project.
                    zhys.Bz = xm.UnitProject.GcGuid + xm.Xmpro.m_path;
                    zhys.Zhmc = xm.UnitProject.GetValue("Gcmc", "");
                    zhys.Ysid = it.Ysid;
                    zhys.Xh = it.Xh;
                    zhys.Bh = it.Bh;
                    zhys.Mc = it.Mc;
                    zhys.Dw = it.Dw;
                    zhys.Yssl = it.Yssl;
                    zhys.Zhdj = it.Zhdj;
                    zhys.Zhhj = it.Zhhj;
                    filteredZhys.Add(zhys);
                }
                // Only data that was loaded here is disposed; a project that is open keeps its
                // data in memory.
                if (!xm.UnitProject.IsDwgcOpen)
                {
                    xm.UnitProject.dwgc_data.Dispose();
                    xm.UnitProject.dwgc_data = null;
                }

            }
            refreshGridPending = false;
        }

        //锁定主要材料 2021-07-02
        public void btnLockCL_Click()
        {
            RebuildRcj();
            // If the rebuild stopped on a load failure, the flag is still set and no dialog is
            // shown.
            if (rcjNeedsRebuild)
                return;
            var lslocksb = rcjList;
            frmLockRcj csb = new frmLockRcj(lslocksb,view.OptHanLiang.IsChecked==true);
            csb.Owner = view;
            csb.ShowDialog();
            // The dialog edits the rows of rcjList in place, so the flags set there are read back
            // from rcjList and saved for the next rebuild.
            lockedRcjList = rcjList.Where(p => p.IsZg || p.IsJg).ToList();
            csb = null;
        }
        /// <summary>
        /// 锁定基准工程人材机数据
        /// </summary>
        private void RebuildRcj()
        {
            if (!rcjNeedsRebuild)
                return;
            // lsRcj collects the raw resource rows of every ticked project before they are merged.
            rcjList.Clear();
            List<RcjRecord> lsRcj = new List<RcjRecord>();
            foreach (var xm in ListXmtree.Where(p => p.IsSelected))
            {
                //每个项目的数据均加载到内存中 //2019-09-24
                if (xm.UnitProject.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(xm.UnitProject, false, false, true))
                    {
                        MessageBox.Show("打开明细信息文件失败！", "询问", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                var xmmc = xm.UnitProject.DQZY;
                lsRcj.AddRange(xm.UnitProject.dwgc_data.gGchz.gDicRcjHz);
                if (!xm.UnitProject.IsDwgcOpen)
                {
                    xm.UnitProject.dwgc_data.Dispose();
                    xm.UnitProject.dwgc_data = null;
                }
            }
            //分类计算
            var query = from rcj in lsRcj
                        where !string.IsNullOrEmpty(rcj.Dw) && rcj.Sl != 0
                        orderby rcj.RcjLbMx descending
                        group rcj by new { rcj.Bh, rcj.Mc, rcj.Dw, rcj.Dej, rcj.Xxj, rcj.Hsdj, rcj.Csdj, rcj.Sjfl, rcj.IsChaiFen, rcj.RcjLb, rcj.RcjLbMx } into newGroup
                        select new
                        {
                            newGroup.Key,
                            sl = newGroup.Sum(p => p.Sl),
                        };
            // Rows with an empty unit or zero quantity are dropped. Rows that match on every key
            // field, prices included, become one row with summed quantity: Sl 2 and Sl 3 give Sl
            // 5. The same code with a different price stays a separate row.
            foreach (var item in query)
            {
                RcjRecord rcj = new RcjRecord();
                rcj.Bh = item.Key.Bh;
                rcj.Mc = item.Key.Mc;
                rcj.Dw = item.Key.Dw;
                rcj.Dej = item.Key.Dej;
                rcj.Xxj = item.Key.Xxj;
                rcj.Hsdj = item.Key.Hsdj;
                rcj.Csdj = item.Key.Csdj;
                rcj.Sjfl = item.Key.Sjfl;
                rcj.IsChaiFen = item.Key.IsChaiFen;
                rcj.RcjLb = item.Key.RcjLb;
                rcj.RcjLbMx = item.Key.RcjLbMx;
                rcj.Sl = item.sl;
                // XHj is Xxj times the summed quantity, rounded to the configured precision; Xxj
                // 10 and Sl 5 give 50.
                rcj.XHj = (rcj.Xxj * rcj.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
                rcjList.Add(rcj);
            }

            // This sort replaces the order from the grouping query.
            rcjList = rcjList.OrderBy(p => p.RcjLb).ThenBy(p => p.RcjLbMx).ThenBy(p => p.Bh).ToList();
            // Earlier provisional and owner-supplied marks are carried onto the rebuilt rows by
            // matching name, code, unit, category and detail category. A row whose price or
            // quantity changed still matches.
            var selItems = from e1 in rcjList
                           join e2 in lockedRcjList
                           on new { e1.Mc, e1.Bh, e1.Dw, e1.RcjLb, e1.RcjLbMx } equals new { e2.Mc, e2.Bh, e2.Dw, e2.RcjLb, e2.RcjLbMx }
                           select new
                           {
                               c = e1,
                               c2 = e2
                           };

            // A rebuilt row that matches several saved rows ends up with the flags of the last
            // match. Rows with no match keep the flags of a new RcjRecord.
            foreach (var item in selItems.ToList())
            {
                item.c.IsZg = item.c2.IsZg;
                item.c.IsJg = item.c2.IsJg;
            }
            rcjNeedsRebuild = false;
        }
        /// <summary>
        /// 选项卡单击处理
        /// </summary>
        public void ChkClickInfo()
        {
            // Only shows a notice and changes no state.
            if (IsJzTzChecked)
            {
                MessageBox.Show("当前工程勾选与重新加载的项目不一致，如需重新载入项目主要材料请先[反选]再操作当前页面！", "询问", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// 勾选的非当前项目
        /// </summary>
        private bool IsOtherProjectSelected(ZaoJia_PropertyXz a)
        {
            // True for a ticked project whose path differs from the project shown in the view.
            return a.IsSelected && a.Xmpro.m_path != view.xmpro.m_path;
        }
        /// <summary>
        /// 勾选的非当前项目且不在项目列表中
        /// </summary>
        private bool IsSelectedNotInLst(ZaoJia_PropertyXz a)
        {
            // Adds to the check above that the project is absent from GlobalZaoJia.LstXm.
            return a.IsSelected && GlobalZaoJia.LstXm.IndexOf(a.Xmpro) < 0 && a.Xmpro.m_path != view.xmpro.m_path;
        }
    }
}
