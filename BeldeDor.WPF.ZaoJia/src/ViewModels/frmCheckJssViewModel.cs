/*
 * Backs a check window that lists bill items whose stated quantity differs from the total of their
 * quantity calculation rows, and lets the user jump to those items or update them. XianShiDyQd
 * rebuilds the project view's shared calculation-row collection from the bill items and sums
 * qualifying rows per Ysid. It then fills ListQd with display copies whose Parent points back to
 * the real item. DbClickDe and UpdateGcl both reach the project view's analysis grid through that
 * Parent. UpdateGcl records its changes as one undo step, recalculates the project and calls
 * XianShiDyQd again, so items that now agree drop out of the list.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 检查计算式VM
    /// </summary>
    public class frmCheckJssViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Owning window; every method reaches the project view and its grids through it.
        /// </summary>
        private frmCheckJss frmckrcjfb;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frmckrcjfb"></param>
        public frmCheckJssViewModel(frmCheckJss _frmckrcjfb)
        {
            frmckrcjfb = _frmckrcjfb;
            frmckrcjfb.Unloaded += GcFuctionHelper.Window_Unloaded;
            // ListQd starts empty here, so XianShiDyQd and UpdateGcl can call Clear and Count on
            // it without a null check.
            ListQd = new System.Collections.ObjectModel.ObservableCollection<CostItem3>();
            frmckrcjfb.listYsid = new List<int>();
        }
        /// <summary>
        /// 清单数据
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CostItem3> ListQd
        {
            get { return _listQd; }
            set
            {
                // Notification is raised only when a different collection instance is assigned;
                // changes inside the collection are reported by ObservableCollection itself.
                if (_listQd != value)
                {
                    _listQd = value;
                    OnPropertyChanged("ListQd");
                }
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CostItem3> _listQd;

        /// <summary>
        /// 刷新清单
        /// </summary>
        public void XianShiDyQd()
        {
            ListQd.Clear();
            var gc = frmckrcjfb.gongChengView;
            var dwgc = gc.vm;
            // Union drops items that appear in more than one of the three collections, using the
            // items' own equality.
            List<CostItem3> listbfq = dwgc.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(dwgc.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Union(dwgc.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).ToList();
            // Keeps only items whose Fbcch is not -1 and that have at least one calculation row
            // with Wz, Mc or Jss filled in.
            listbfq = listbfq.Where(h => h.Fbcch != -1 && h.ListGclJss.Any(h2 => !string.IsNullOrEmpty(h2.Wz) || !string.IsNullOrEmpty(h2.Mc) || !string.IsNullOrEmpty(h2.Jss))).ToList();

            // The shared row collection is emptied and refilled from the kept items, each row
            // stamped with its owner's Ysid so the grouping below can tie rows back to items.
            dwgc.Dwgc_property.dwgc_data.gZhys.gDicGcljss.Clear();
            foreach (var item in listbfq.Where(h => h.ListGclJss.Count > 0))
            {
                foreach (var item1 in item.ListGclJss)
                {
                    item1.Ysid = item.Ysid;
                }
                dwgc.Dwgc_property.dwgc_data.gZhys.gDicGcljss.AddRange(item.ListGclJss);
            }

            // Sums Sl per Ysid over rows with Cch 2 that are flagged neither IsJiSuan nor
            // IsCaogao; an item without any such row gets no group.
            var listbfq1 = dwgc.Dwgc_property.dwgc_data.gZhys.gDicGcljss.Where(h => !h.IsJiSuan && !h.IsCaogao && h.Cch == 2).GroupBy(c => new { c.Ysid }).Select(g => new { Zsl = g.Sum(h => h.Sl), Ysid = g.Key.Ysid }).ToList();//对行的判断

            // The inner join drops items without a group, then keeps those whose Cysl differs from
            // the sum by more than 0.01: Cysl 10.00 against a sum of 10.005 passes, while against
            // 10.5 it is listed.
            var result = listbfq
                .Join(listbfq1, c => c.Ysid, c1 => c1.Ysid, (c, c1) => new { c, c1 })
                .Where(a => Math.Abs(a.c.Cysl - a.c1.Zsl) > 0.01M).Select(a => a.c).ToList();

            if (result.Any())
            {
                foreach (var item in result)
                {
                    CostItem3 item1 = new CostItem3();
                    item1.Ysid = item.Ysid;
                    item1.Bh = item.Bh;
                    item1.Zhmc = item.Zhmc;
                    item1.Cgdw = item.Cgdw;
                    item1.Zhdj = item.Zhdj;
                    item1.Zhhj = item.Zhhj;
                    // Yssl shows the item's current quantity and Cysl the computed sum; because of
                    // the join, the lookup below always finds a group.
                    item1.Yssl = item.Cysl;
                    item1.Cysl = listbfq1.FirstOrDefault(h => h.Ysid == item.Ysid).Zsl;
                    item1.Qdlb = item.Qdlb;
                    // Links the display copy to the real item, which double-click and update act
                    // on.
                    item1.Parent = item;
                    ListQd.Add(item1);
                }
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public void BtnCancel()
        {
            frmckrcjfb.Close();
        }

        /// <summary>
        /// dg的双击定位
        /// </summary>
        public void DbClickDe()
        {
            int index = frmckrcjfb.dg_qd.Selection.Row;
            // A negative row means nothing is selected.
            if (index < 0)
                return;
            var item = frmckrcjfb.dg_qd.Rows[index].DataItem as CostItem3;
            CostItem3 item1 = item.Parent;
            // Only 清单-category items are located; rows of other categories do nothing on
            // double-click.
            if (item1.Qdlb == (int)QuanDingGcDataInitial.quanDingQingDanLeiBie.清单)
            {
                frmckrcjfb.gongChengView.Tab_GC.SelectedIndex = 2;
                int row = frmckrcjfb.gongChengView.vm.DivisionAnalysisView.vm.ListZhys.IndexOf(item1);
                // Items missing from ListZhys are skipped without notice.
                if (row >= 0)
                {
                    frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.Select(row, frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.Columns["Zhmc"].Index);
                    frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.ScrollIntoView(row, frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.Columns["Zhmc"].Index);
                    frmckrcjfb.gongChengView.vm.DivisionAuxView.tabFZ.SelectedIndex = 4;
                }
            }
        }

        /// <summary>
        /// 更新工程量
        /// </summary>
        public void UpdateGcl()
        {
            // Nothing to update when the check found no mismatches.
            if (ListQd.Count == 0) return;
            // This notice stops the update until the small item is unbound or its parent removed.
            if (ListQd.Any(h => GcDataInitial.IsLittleQd(h.Parent, false) && h.Parent.Zybj == "A"))
            {
                MessageBox.Show("小清单依附于其他子目，请先解绑或者删除父级子目", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            MessageBoxResult result1 = MessageBox.Show("批量将计算结果更新为工程量, 是否继续?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result1 == MessageBoxResult.No)
            {
                return;
            }
            // Only 清单-category rows are written back, but the recalculation and refresh at the end
            // run either way.
            if (ListQd.Any(h => h.Qdlb == (int)QuanDingGcDataInitial.quanDingQingDanLeiBie.清单))
            {
                var list = ListQd.Where(h => h.Qdlb == (int)QuanDingGcDataInitial.quanDingQingDanLeiBie.清单).ToList();
                frmckrcjfb.gongChengView.Tab_GC.SelectedIndex = 2;
                frmckrcjfb.gongChengView.vm.DivisionAuxView.tabFZ.SelectedIndex = 4;
                //刷新撤销重做
                frmckrcjfb.gongChengView.vm.DivisionAnalysisView.vm.cmd = new UndoRedoData(list[0].Parent, Operate.修改, frmckrcjfb.gongChengView.vm.Dwgc_property);
                var cmd = frmckrcjfb.gongChengView.vm.DivisionAnalysisView.vm.cmd;
                foreach (var item in list)
                {
                    CostItem3 item1 = item.Parent;
                    int row = frmckrcjfb.gongChengView.vm.DivisionAnalysisView.vm.ListZhys.IndexOf(item1);
                    if (row >= 0)
                    {
                        cmd.AddData(item1, Operate.修改);
                        // JiSuanGCL receives no item as argument; each parent is selected and
                        // scrolled into view just before it is called.
                        frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.Select(row, frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.Columns["Zhmc"].Index);
                        frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.ScrollIntoView(row, frmckrcjfb.gongChengView.vm.DivisionAnalysisView.dg_zhys.Columns["Zhmc"].Index);
                        frmckrcjfb.gongChengView.vm.DivisionAnalysisView.vm.JiSuanGCL();
                    }
                }
                // Called once after the loop, then the finished entry is stored in the undo
                // history.
                cmd.SaveNewState();
                frmckrcjfb.gongChengView.vm.Dwgc_property.ur.InsertInUnDoRedo(cmd,"子目格式刷");
            }
            // Recalculates the whole project, then rebuilds the list so items whose quantity now
            // matches drop out.
            frmckrcjfb.gongChengView.vm.xmProject_Data.cal.CalAll(frmckrcjfb.gongChengView.vm.Dwgc_property.GcGuid, false, true);
            XianShiDyQd();
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {

        }
    }
}
