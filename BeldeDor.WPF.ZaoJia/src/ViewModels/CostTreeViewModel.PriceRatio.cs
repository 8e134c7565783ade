/*
 * Scales cost data for the resource rows selected on the current tab of the resource summary by a
 * factor the user enters, and undoes that scaling. ApplyRatioToSelection zips each unit project's
 * data into CurrentProperty.serbyte_dwgc_data before multiplying matching quantities. It then
 * recalculates, saves every project and enables btnHuifu. OnRestoreClick copies that snapshot
 * back, reloads and recalculates each unit project, saves, and disables btnHuifu again.
 * OnScaleItemsClick multiplies the price of the selected rows instead, takes no snapshot, and only
 * sets hasChanges.
 */
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class CostTreeViewModel:ModelBase
    {
        /// <summary>
        /// 恢复前设置
        /// </summary>
        public void ApplyRatioToSelection() 
        {
            isBusy = true;
            // The whole body sits in one try, so any failure re-enables the view and shows the
            // message. This includes a missing tab item or a failed evaluation.
            try
            {
                // curRow keeps the selected row index so the same row can be selected again after
                // RebuildRcjLists reloads the grids.
                int curRow = 0;
                ObservableCollection<StrcutRcjHz> listrcj = new ObservableCollection<StrcutRcjHz>();
                C1TabItem tabItem = view.tabrcj.SelectedItem as C1TabItem;
                // The tab header chooses the grid whose selection is scaled: labor, material,
                // machinery or machinery material. Any other header leaves listrcj empty, so no
                // quantity changes, but projects are still recalculated and saved.
                switch (tabItem.Header.ToString())
                {
                    case "人工":
                        if(ListRg.Count<0)return;
                        curRow = view.dg_rg.Selection.Row;
                        foreach (StrcutRcjHz strrcj in  view.dg_rg.SelectedItems)
                        {
                            listrcj.Add(strrcj);
                        }
                        break;
                    case "材料":
                        if (ListCl.Count < 0) return;
                        curRow = view.dg_cl.Selection.Row;
                        foreach (StrcutRcjHz strrcj in view.dg_cl.SelectedItems)
                        {
                            listrcj.Add(strrcj);
                        }
                        break;
                    case "机械":
                        if (ListJx.Count < 0) return;
                        curRow = view.dg_jx.Selection.Row;
                        foreach (StrcutRcjHz strrcj in view.dg_jx.SelectedItems)
                        {
                            listrcj.Add(strrcj);
                        }
                        break;
                    case "机械材料":
                        if(ListJxCl.Count<0)return;
                        curRow=view.dg_jxcl.Selection.Row;
                        foreach (StrcutRcjHz strrcj in view.dg_jxcl.SelectedItems)
                        {
                            listrcj.Add(strrcj);
                        }
                        break;
                }
                // From here on the view is disabled with a wait cursor, so each later return path
                // has to restore IsEnabled and the cursor itself.
                view.IsEnabled = false;
                view.Cursor = Cursors.Wait;
                // An empty answer cancels. The offered default of 1.0 leaves quantities unchanged.
                string valuestr = InputBox.ShowInputBox("请输入预算用人工单价/要计算的材料/机械系数价？", "确定", "1.0");
                if (valuestr.Length == 0)
                {
                    view.IsEnabled = true;
                    view.Cursor = Cursors.Arrow;
                    return;
                }
                decimal  m_fd_value = 0;
                // Input matching this pattern is converted by StringToDecimal; any other text is
                // handed to Calcengine.Evaluate as an expression.
                Regex r = new Regex("^[0-9]+(.[0-9]+)?$");
                if (r.IsMatch(valuestr))
                {
                    m_fd_value = valuestr.StringToDecimal();
                }
                else
                {
                    Calcengine ss = new Calcengine();
                    m_fd_value = ss.Evaluate(valuestr);
                }

                // A zero factor would zero every matching quantity, so it needs confirmation.
                // Answering No restores the view and leaves the data untouched.
                if (m_fd_value == 0)
                {
                    MessageBoxResult mrr = MessageBox.Show("你确定求得的系数<<0>>吗？了解你的操作可能要物料表材料进行同步更新？", "系统提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mrr == MessageBoxResult.No)
                    {
                        view.IsEnabled = true;
                        view.Cursor = Cursors.Arrow;
                        return;
                    }
                }
               
                // For each unit project, the snapshot is taken first. This is the data
                // OnRestoreClick copies back, so it must be stored before the quantities change.
                foreach (var c1s in ListXmtree.Where(c => c.UnitProject != null))
                {
                    c1s.CurrentProperty.serbyte_dwgc_data=BeldeDor.WPF.ZaoJia.Common.Helpers.SaveOpenManager.SaveObj2byteZip(c1s.UnitProject.dwgc_data);
                    foreach (var strrcj in listrcj)
                    {
                        // An entry in gDicDezc matches a selected row when intType, strBigType and
                        // strSmallType all equal the row's RcjHz. Each match has its Sl
                        // multiplied: Sl 2.5 with a factor of 1.2 becomes 3.0.
                        foreach (var rcj in c1s.UnitProject.dwgc_data.gZhys.gDicDezc.Where(c => c.intType == strrcj.RcjHz.intType
                                 && c.strBigType == strrcj.RcjHz.strBigType && c.strSmallType == strrcj.RcjHz.strSmallType))
                        {
                            rcj.Sl = rcj.Sl * m_fd_value;
                        }
                    }
                    //计算工程量
                    c1s.Xmpro.cal.CalAll(c1s.UnitProject.GcGuid, false, true);
                    // If the unit project is shown in a view, that view reloads its data to show
                    // the new quantities.
                    ucGongChengView ucView = OperateView.GetGongChengView(c1s.Xmpro, c1s.UnitProject);
                    if (ucView != null)
                    {
                        ucView.vm.ShuaXinGcData(c1s.UnitProject);
                    }

                    // Unit projects not open for editing are written back and their in-memory data
                    // disposed and cleared. Only open ones keep dwgc_data loaded.
                    if (!c1s.UnitProject.IsDwgcOpen)
                    {
                          GcOpenSave.SerializeDWGC(c1s.Xmpro, c1s.UnitProject, false, false, true);
                          if(c1s.UnitProject.dwgc_data!=null)  c1s.UnitProject.dwgc_data.Dispose();
                          c1s.UnitProject.dwgc_data = null;
                     }
                }
                   this.hasChanges = true;   

                // Several tree nodes can share one Xmpro, so Distinct saves each project once. The
                // first failed save stops with a message, which skips the rebuild and leaves
                // btnHuifu unchanged.
                if (ListXmtree.Any(c => c.Xmpro != null))
                {
                    foreach (XmProject_Data xm in ListXmtree.Where(c => c.Xmpro != null).Select(c => c.Xmpro).Distinct())
                    {
                        //保存工程
                        if (!GcOpenSave.SerializeXmProject(xm.m_path, xm, false, false, false))
                        {
                            MessageBox.Show("保存工程项目：" + xm.m_path + "失败!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            view.IsEnabled = true;
                            view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                 }

                // The grids are rebuilt from the changed data, so the earlier selection is
                // restored by row index rather than by item.
                this.RebuildRcjLists();
                //恢复选择项
                switch (tabItem.Header.ToString())
                {
                    case "人工":
                        view.dg_rg.Select(curRow, 0);
                        break;
                    case "材料":
                        view.dg_cl.Select(curRow, 0);
                        break;
                    case "机械":
                        view.dg_jx.Select(curRow, 0);
                        break;
                    case "机械材料":
                        view.dg_jxcl.Select(curRow, 0);
                        break;
                  }

                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                // With a snapshot now stored, the restore button is enabled.
                view.btnHuifu.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // On error the view is re-enabled, but btnHuifu keeps whatever state it had.
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                MessageBox.Show("耗用材料调差系数错误！:" + ex.Message, "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
           
        }

        private void OnScaleItemsClick(object sender, RoutedEventArgs e)
        {
            C1FlexGrid dg = null;
            C1TabItem tabItem = view.tabrcj.SelectedItem as C1TabItem;
            switch (tabItem.Header.ToString())
            {
                case "人工":
                    dg = view.dg_rg;
                    break;
                case "材料":
                    dg = view.dg_cl;
                    break;
                case "机械":
                    // The machinery tab stops with a message before any input is asked.
                    MessageBox.Show("机械费用不支持直接修改!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                case "机械材料":
                    dg = view.dg_jxcl;
                    break;
            }

            if (dg == null) return;
            // With no selected row there is nothing to scale, so no input box appears.
            if (dg.Selection.Row < 0) return;
            string  valuestr = InputBox.ShowInputBox("请输入预算用人工单价/要计算的材料/机械系数价？", "确定", "1.0");
            if (valuestr.Length == 0)
            {
                return;
            }
            decimal m_fd_value = 0;
            Regex r = new Regex("^[0-9]+(.[0-9]+)?$");
            if (r.IsMatch(valuestr))
            {
                m_fd_value = valuestr.StringToDecimal();
            }
            else
            {
                Calcengine ss = new Calcengine();
                m_fd_value = ss.Evaluate(valuestr);
            }
            // Here a zero factor is ignored without asking, unlike in ApplyRatioToSelection, so
            // this path never sets a price to zero.
            if (m_fd_value == 0) return;

            foreach (StrcutRcjHz rcj in dg.SelectedItems)
            {
                // Each selected row's Xxj is multiplied and rounded to the PreGLJXxj precision
                // setting: 12.34 × 1.1 = 13.574 becomes 13.57 at two places. The result is then
                // passed to UpdateRcjXxj with the project and unit project of the first tree node
                // only.
                rcj.RcjHz.Xxj = MathExtension.Round(rcj.RcjHz.Xxj * m_fd_value, GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, rcj.RcjHz, 0);
            }
            // Nothing is saved here; the change is only marked through hasChanges.
            this.hasChanges = true;
        }

        
        /// <summary>
        /// 清除系数价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRestoreClick(object sender, RoutedEventArgs e)
        {
            isBusy = true;
            try
            {
                view.IsEnabled = false;
                view.Cursor = Cursors.Wait;
                // Each unit project is rebuilt from the snapshot in CurrentProperty. Its loaded
                // dwgc_data is disposed and cleared so that DeserializeDWGC loads it again.
                foreach (ZaoJia_PropertyXz c1s in ListXmtree.Where(c => c.UnitProject != null))
                {
                    GcDataInitial.GcByteDataCopy(c1s.CurrentProperty, c1s.UnitProject, false);
                    if (c1s.UnitProject.dwgc_data != null) { c1s.UnitProject.dwgc_data.Dispose(); c1s.UnitProject.dwgc_data = null; }
                    if (c1s.UnitProject.dwgc_data == null)
                    {
                        // A failed reload stops the restore part-way. Earlier unit projects are
                        // already restored, later ones are not, and nothing is saved.
                        if (!GcOpenSave.DeserializeDWGC(c1s.UnitProject, false, false, true))
                        {
                            view.IsEnabled = true;
                            view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                    // The reloaded data is initialised and recalculated before any open view is
                    // refreshed.
                    GcDataInitial.GcDtInitial(c1s.UnitProject, true);
                    c1s.Xmpro.cal.CalAll(c1s.UnitProject.GcGuid, false, false);
                    ucGongChengView ucView = OperateView.GetGongChengView(c1s.Xmpro, c1s.UnitProject);
                    if (ucView != null)
                    {
                        ucView.vm.ShuaXinGcData(c1s.UnitProject);
                    }

                    // Closed unit projects are written back and unloaded as in
                    // ApplyRatioToSelection. For open ones, zjbf is copied onto the unit project
                    // again when it holds byte data.
                    if (!c1s.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(c1s.Xmpro, c1s.UnitProject, false, false, true);
                        if (c1s.UnitProject.dwgc_data != null) c1s.UnitProject.dwgc_data.Dispose();
                        c1s.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        if (c1s.UnitProject.zjbf != null && c1s.UnitProject.zjbf.serbyte_dwgc_data!=null)
                        {
                             GcDataInitial.GcByteDataCopy(c1s.UnitProject.zjbf, c1s.UnitProject, false);//再次打开已经打开的工程目录
                        }
                    }
                }
                //释放内存
               GcFuctionHelper.ReleaseMemory(false);

               // Each distinct project is saved once. A failed save stops before the rebuild and
               // leaves btnHuifu enabled.
               if (ListXmtree.Any(c => c.Xmpro != null))
                {
                    foreach (XmProject_Data xm in ListXmtree.Where(c => c.Xmpro != null).Select(c => c.Xmpro).Distinct())
                    {
                        //保存工程
                        if (!GcOpenSave.SerializeXmProject(xm.m_path, xm, false, false, false))
                        {
                            MessageBox.Show("保存工程项目：" + xm.m_path + "失败!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            view.IsEnabled = true;
                            view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }

               this.RebuildRcjLists();
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                // After a successful restore the restore button is disabled.
                view.btnHuifu.IsEnabled = false;
                MessageBox.Show("恢复系数价成功!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                view.Cursor = Cursors.Arrow;
                // A failure also disables the restore button, even though some unit projects may
                // already be restored.
                view.btnHuifu.IsEnabled = false;
                view.IsEnabled = true;
                MessageBox.Show("耗用材料调差系数错误！:" + ex.Message + "恢复系数价失败!", "系统提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }


}
