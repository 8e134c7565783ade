/*
 * Rebuilds the resource summary collections ListRg, ListCl, ListJx and ListJxCl from the unit
 * projects ticked in ListXmtree, then selects the first row of each grid and refreshes the price
 * totals. RebuildRcjLists loads and recalculates each selected project, merges entries that agree
 * on every price and flag field, and routes the merged rows by RcjLb. It also fills dekIds, which
 * RestoreSjflForSelected later resolves to quota ids. PlSelectGc changes the tick state of the
 * highlighted tree rows and triggers a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 下机械小结
    /// </summary>
    public partial class CostTreeViewModel : ModelBase
    {
        /// <summary>
        /// 获取人材机汇总数据
        /// </summary>
        void RebuildRcjLists()
        {
            try
            {
                #region 汇总数据源
                // Holds one wrapper per summary entry per project, tagged with that project's guid
                // and name so the merged rows can keep their per-project details.
                List<StrcutRcjHz> list = new List<StrcutRcjHz>();
                // All target lists are emptied first, so an early return below leaves them empty
                // rather than mixed with the previous selection.
                ListRg.Clear();
                ListCl.Clear();
                ListJx.Clear();
                ListJxCl.Clear();
                dekIds.Clear();
                ListXmDeRcj.Clear();
                foreach (var dwgcradio in ListXmtree.Where(h => h.IsSelected))
                {
                    // Project data is deserialized on demand. On failure the rebuild returns from
                    // inside the try, so UpdateTotals is not reached.
                    if (dwgcradio.UnitProject.dwgc_data == null)
                    {
                        if (!BeldeDor.WPF.ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(dwgcradio.UnitProject, false, false, true))
                        {
                            MessageBox.Show("读取工程数据出错", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    // Recalculation runs only when gDicIsCal is set. A failed calculation abandons
                    // the rebuild in the same way as a failed load.
                    if (dwgcradio.UnitProject.dwgc_data.gDicIsCal && !dwgcradio.Xmpro.cal.CalAll(dwgcradio.UnitProject.GcGuid, false, false))
                    {
                        MessageBox.Show("计算" + dwgcradio.UnitProject.Mc + "工程数据出错", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    foreach (var item in dwgcradio.UnitProject.dwgc_data.gGchz.gDicRcjHz)
                    {
                        StrcutRcjHz rcj = new StrcutRcjHz();
                        rcj.RcjHz = item;
                        rcj.GcGuid = dwgcradio.UnitProject.GcGuid;
                        rcj.strXm = dwgcradio.UnitProject.Mc;
                        list.Add(rcj);
                    }
                    // Ids are made distinct within each project only. The same id from two
                    // projects stays duplicated until RestoreSjflForSelected filters the list.
                    this.dekIds.AddRange(dwgcradio.UnitProject.dwgc_data.gZhys.gDicFbfx.Select(item => item.XssFbfxxh).ToList().Distinct().ToList());
                    //界面不释放，继续编辑，如果展示的是已经打开的工程结构则不释放
                    if (!dwgcradio.UnitProject.IsDwgcOpen)
                    {
                        // Only projects not currently open are disposed and nulled; the next
                        // rebuild deserializes them again at the check above.
                        dwgcradio.UnitProject.dwgc_data.Dispose();
                        dwgcradio.UnitProject.dwgc_data = null;
                    }
                }
                // Entries with RcjLb 4 are excluded. Entries merge only when every key field
                // matches, so the same Bh with a different Hsdj in two projects gives two rows.
                // Sorting by RcjLbMx descending first sets the order of the groups and of each
                // detail list.
                var qurylist = from item1 in list.Where(l => l.RcjHz.RcjLb!=4).OrderByDescending(l => l.RcjHz.RcjLbMx)
                               group item1 by new
                {//根据这些字段进行汇总该字段
                    item1.RcjHz.Bh,
                    item1.RcjHz.Mc,
                    item1.RcjHz.Dw,
                    item1.RcjHz.Dej,
                    item1.RcjHz.Xxj,
                    item1.RcjHz.Hsdj,
                    item1.RcjHz.Csdj,
                    item1.RcjHz.Sjfl,
                    item1.RcjHz.Cbffl,
                    item1.RcjHz.IsChaiFen,
                    item1.RcjHz.IsLock,
                    item1.RcjHz.RcjLb,
                    item1.RcjHz.RcjLbMx,
                    item1.RcjHz.IsZg,
                    item1.RcjHz.IsJg,
                } into g
                               select new
                               {
                                   g.Key,
                                   sl = g.Sum(mx => mx.RcjHz.Sl),
                                   listmx = g.ToObservableCollection(),
                               };
                foreach (var item in qurylist.Where(g => g.listmx.Any()).ToList())
                {
                    // A new wrapper carries the merged values. Xxj is copied into both ClXxj and
                    // RcjHz.Xxj, and Sl is the group sum, e.g. 2.5 and 1.5 give 4.
                    StrcutRcjHz rcj = new StrcutRcjHz();
                    rcj.RcjHz.Bh = item.Key.Bh;
                    rcj.RcjHz.Mc = item.Key.Mc;
                    rcj.RcjHz.Dw = item.Key.Dw;
                    rcj.RcjHz.Dej = item.Key.Dej;
                    rcj.ClXxj = item.Key.Xxj;
                    rcj.RcjHz.Xxj = item.Key.Xxj;
                    rcj.RcjHz.Hsdj = item.Key.Hsdj;
                    rcj.RcjHz.Csdj = item.Key.Csdj;
                    rcj.RcjHz.Sjfl = item.Key.Sjfl;
                    rcj.RcjHz.Cbffl = item.Key.Cbffl;
                    rcj.RcjHz.IsChaiFen = item.Key.IsChaiFen;
                    rcj.RcjHz.IsLock = item.Key.IsLock;
                    rcj.RcjHz.RcjLb = item.Key.RcjLb;
                    rcj.RcjHz.RcjLbMx = item.Key.RcjLbMx;
                    rcj.RcjHz.IsZg = item.Key.IsZg;
                    rcj.RcjHz.IsJg = item.Key.IsJg;
                    rcj.ListRcjDetail = item.listmx;
                    rcj.RcjHz.Sl = item.sl;
                    // RcjLb 3 rows with a nonzero RcjLbMx go to ListJxCl and the rest to ListJx.
                    // RcjLb values other than 1 to 3 are dropped.
                    switch (item.Key.RcjLb)
                    {
                        case 1:
                            ListRg.Add(rcj);
                            break;
                        case 2:
                            ListCl.Add(rcj);
                            break;
                        case 3:
                            if (item.Key.RcjLbMx != 0)
                            {
                                ListJxCl.Add(rcj);
                            }
                            else
                            {
                                ListJx.Add(rcj);
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Zero-quantity rows are removed. OrderBy on !IsLock puts locked rows first,
                // because false sorts before true. Shorter codes come before longer ones, so "A9"
                // precedes "A10", and equal lengths fall back to Bh itself.
                ListRg = ListRg.Where(c => c.RcjHz.Sl != 0).OrderBy(c => !c.RcjHz.IsLock).ThenBy(c => c.RcjHz.Bh.Length).ThenBy(c => c.RcjHz.Bh).ToObservableCollection();
                // After the lock order, this list places IsJg rows, then IsZg rows, then higher
                // RcjLbMx values before the code ordering.
                ListCl = ListCl.Where(c => c.RcjHz.Sl != 0).OrderBy(c => !c.RcjHz.IsLock).ThenByDescending(c => c.RcjHz.IsJg).ThenByDescending(c => c.RcjHz.IsZg).ThenByDescending(c => c.RcjHz.RcjLbMx).ThenBy(c => c.RcjHz.Bh.Length).ThenBy(c => c.RcjHz.Bh).ToObservableCollection();//类别01综合人工02材料03机械
                ListJx = ListJx.Where(c => c.RcjHz.Sl != 0).OrderBy(c => !c.RcjHz.IsLock).ThenBy(c => c.RcjHz.Bh.Length).ThenBy(c => c.RcjHz.Bh).ToObservableCollection();
                ListJxCl = ListJxCl.Where(c => c.RcjHz.Sl != 0).OrderBy(c => !c.RcjHz.IsLock).ThenBy(c => c.RcjHz.Bh.Length).ThenBy(c => c.RcjHz.Bh).ToObservableCollection();
                #endregion
                #region 选中第一条
                // Only the dg_cl grid has each row coloured from its bound item before its first
                // cell is selected.
                if (view.dg_cl.Rows.Count > 0)
                {
                    foreach (var row in view.dg_cl.Rows)
                    {
                        StrcutRcjHz data = row.DataItem as StrcutRcjHz;
                        OperateView.SetOneRowColor(data, row);
                    }
                    view.dg_cl.Select(0, 0);
                }
                if (view.dg_rg.Rows.Count > 0)
                {
                    view.dg_rg.Select(0, 0);
                }
                if (view.dg_jx.Rows.Count > 0)
                {
                    view.dg_jx.Select(0, 0);
                }
                if (view.dg_jxcl.Rows.Count > 0)
                {
                    view.dg_jxcl.Select(0, 0);
                    // HideRowsOfLevel12 runs only when dg_jxcl has at least one row.
                    HideRowsOfLevel12();
                }
                clearLocks = false;
                #endregion
            }
            catch (Exception ex)
            {
                // An exception is reported but not rethrown, so UpdateTotals below still runs.
                MessageBox.Show("加载人材机汇总数据发生异常，异常原因：" + ex.Message + "。", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            UpdateTotals();
        }

        /// <summary>
        /// 综合单价计算总和
        /// </summary>
        void UpdateTotals()
        {
            // Only projects with Lb 3 count. The first sum takes the ticked ones and the second
            // takes all of them. Invariant culture keeps '.' as the decimal separator.
            decimal dblzzj = ListXmtree.Where(c => c.IsSelected && c.UnitProject.Lb == 3).Select(c => c.UnitProject.Zzj).Sum();
            decimal dblallzzj = ListXmtree.Where(c => c.UnitProject.Lb == 3).Select(c => c.UnitProject.Zzj).Sum();
            this.view.txtSelZzj.Text = "\r\n已选汇总：" + dblzzj.ToString(CultureInfo.InvariantCulture);
            this.view.txtAllZzj.Text = "\r\n全工程汇总：" + dblallzzj.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 批量选择或取消选择行
        /// </summary>
        /// <param name="intlx">1 选择，其它 取消选择</param>
        public void PlSelectGc(int intlx)
        {
            // The highlighted rows in fgXMTree are the targets, which is separate from their
            // IsSelected tick state.
            var lisradiogc = view.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(c => c).ToList();
            //如果未选中行集合为空
            if (!lisradiogc.Any()) return;
            //如果选中行已经全部是目标状态则无需继续操作
            var blyw1 = lisradiogc.All(c => c.IsSelected == (intlx == 1));
            // Nothing is changed and no rebuild runs when every target already has the requested
            // state.
            if (blyw1)
            {
                return;
            }
            //设置选择
            foreach (var item in lisradiogc)
            {
                item.IsSelected = intlx == 1;
            }
            // The summary lists depend on which projects are ticked, so they are rebuilt after
            // every change.
            RebuildRcjLists();
        }
        /// <summary>
        /// 将选中的项目人材机还原为定额原始值
        /// </summary>
        public void RestoreSjflForSelected()
        {
            List<StrcutRcjHz> danjiacl = view.dg_cl.SelectedItems.Cast<StrcutRcjHz>().ToList();
            if (danjiacl.Count == 0 ) return;
            // No is the default button, so confirming needs an explicit Yes.
            if ( MessageBox.Show("是否确定将选中项目的价格和费用分离系数还原为定额原始值吗？\r\n" + "该操作会产生以下结果：\r\n" + "（1）还原当前工程下所有选中分部分项（如空白行）的价格；\r\n" + "（2）还原当前工程下，同一项目中，同人材机代号的分项对应的价格。", "消息提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) ==        MessageBoxResult.No ) return;
            // Empty ids and duplicates collected across projects are removed before the lookups.
            this.dekIds = this.dekIds.Where( c => c != string.Empty ).Distinct().ToList( );
            //人材机指定值
            Dictionary<StrcutRcjHz, decimal> oldSjfl = new Dictionary<StrcutRcjHz, decimal>();
            // Each eligible row's Sjfl is saved and then zeroed. A zero marks the row as not yet
            // matched. IsJg and IsZg rows are skipped here and in every later loop.
            foreach (var item in danjiacl)
            {
                if (item.RcjHz.IsJg || item.RcjHz.IsZg) continue;
                oldSjfl[item] = item.RcjHz.Sjfl;
                item.RcjHz.Sjfl = decimal.Zero;
            }
            foreach (var item in this.dekIds)
            {
                string dekid = "";
                // Ids that resolve to an empty quota id are skipped.
                dekid = GcDataArrange.GetDekIDByZybj(item);
                if (dekid != "")
                {
                    foreach (var rcj in danjiacl)
                    {
                        if (rcj.RcjHz.IsJg || rcj.RcjHz.IsZg) continue;
                        // A row that is unmatched after every id has been tried gets its previous factor back.
                        if (rcj.RcjHz.Sjfl != decimal.Zero) continue;
                        // Only the first quota row for this id and code is used. A match whose
                        // Sjfl is itself zero leaves the row open to later ids.
                        var model = DbEntrance.getInstance().GetRcjZm(dekid, rcj.RcjHz.Bh).FirstOrDefault();
                        if (model == null) continue;
                        // The first tree entry's project and unit are used for every lookup,
                        // whichever project the row came from.
                        GcDataArrange.SetYgzDej(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, model);
                        rcj.RcjHz.Sjfl = model.Sjfl;
                        rcj.RcjHz.Cbffl = model.Cbffl;
                        // A matched row is dropped from the snapshot so that its new value
                        // survives the restore loop below.
                        oldSjfl.Remove(rcj);
                    }
                }
            }
            // Rows left unmatched after every id has been tried get their saved Sjfl back.
            foreach (var pair in oldSjfl)
            {
                pair.Key.RcjHz.Sjfl = pair.Value;
            }
            foreach (var item in danjiacl)
            {
                if (item.RcjHz.IsJg || item.RcjHz.IsZg) continue;
                // Every eligible selected row is recalculated with mode 3, including rows that
                // were restored unchanged.
                GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, item.RcjHz, 3);
            }
            // The edit is flagged as unsaved before the success message is shown.
            hasChanges = true;
            MessageBox.Show("恢复原始价格成功", "消息提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}
