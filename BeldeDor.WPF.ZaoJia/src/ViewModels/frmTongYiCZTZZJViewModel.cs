/*
 * Drives a dialog that scales resource quantities in a project's unit projects by user-entered
 * coefficients, and can undo that scaling. When the window loads, it lists every unit with Lb 3
 * from the dialog's xmpro in ListXmtree, each with a cloned snapshot taken at load time. It also
 * builds the four summary rows of GczjItems from the selected units. Preview multiplies the
 * matching Sl values, recalculates, refreshes any open view and saves units that are not open,
 * then writes the new totals into AdjustedPrice. Restore rebuilds each selected unit from its
 * snapshot bytes. _bolIsTz records that either action ran, and the close prompt depends on it.
 */
using ActiproSoftware.Windows.Controls.Editors.Primitives;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Dgctzzj;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 用于统一重新调整手工换算系数的材料用量的处理单元
    /// </summary>
    public class frmTongYiCZTZZJViewModel : ModelBase
    {
        /// <summary>
        /// 同一批量调整材料系数的数据界面
        /// </summary>
        private CostRateWindow _tytzczzj;

        /// <summary>
        /// 当前选中单位工程的总综合人工
        /// </summary>
        private decimal _dAllRgzj;

        /// <summary>
        /// 当前选中单位工程的总综合材料
        /// </summary>
        private decimal _dAllClzj;

        /// <summary>
        /// 界面上输入的人材机的值
        /// </summary>
        private decimal _dUsrRgxs;
        /// <summary>
        /// Coefficient from TxtCLXS, applied to the RcjLb 2 rows joined with gDicFbfx.
        /// </summary>
        private decimal _dUsrClxs;
        /// <summary>
        /// Coefficient from MachineRatioBox, applied to the RcjLb 3 rows joined with gDicFbfx.
        /// </summary>
        private decimal _dUsrJxxs;

        /// <summary>
        /// 界面上输入的措施项目人材机系数
        /// </summary>
        private decimal _dUsrRgxs_cs;
        /// <summary>
        /// Coefficient from TxtCLXS_CS, applied to the RcjLb 2 rows joined with gDicDjCsxm.
        /// </summary>
        private decimal _dUsrClxs_cs;
        /// <summary>
        /// Coefficient from TxtJXXS_CS, applied to the RcjLb 3 rows joined with gDicDjCsxm.
        /// </summary>
        private decimal _dUsrJxxs_cs;

        /// <summary>
        /// 调整是否已经操作过
        /// </summary>
        private bool _bolIsTz = false;

        /// <summary>
        /// 左侧选择工程树
        /// </summary>
        private ObservableCollection<ZaoJia_PropertyXz> _ListXmtree;

        /// <summary>
        /// 界面调整后的工程造价显示数据
        /// </summary>
        private ObservableCollection<CostItemSummary> _ListGczj;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_tytzczzj"></param>
        public frmTongYiCZTZZJViewModel(CostRateWindow _tytzczzj)
        {
            // A new dialog starts with no pending adjustment, so closing it straight away shows no
            // prompt.
            _bolIsTz = false;
            this._tytzczzj = _tytzczzj;
            // Row-range selection lets PlSelectGc act on several highlighted rows through
            // SelectedItems.
            this._tytzczzj.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            // Cell-range selection on the summary grid lets several price cells be highlighted at
            // once.
            this._tytzczzj.CostGrid.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            // Both collections are created here because Initial clears and refills them, and
            // SetGcZjhj adds to GczjItems.
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            GczjItems = new ObservableCollection<CostItemSummary>();
            // The unit list and totals are built only once the window has loaded, not in the
            // constructor.
            this._tytzczzj.Loaded += Initial;//加载界面
            this._tytzczzj.CmdYuLan.Click += CmdYuLan_Click;//预览按钮事件
            this._tytzczzj.RestoreButton.Click += CmdHuifu_Click;//恢复按钮事件
            this._tytzczzj.CmdOk.Click += vCmdOk_Click;//退出按钮事件
            // PlSelectGc treats 1 as select and any other value as clear, so these two buttons
            // tick or untick the highlighted rows.
            this._tytzczzj.PopUpSel.Click += (s, e) => PlSelectGc(1);//选择
            this._tytzczzj.PopUpCancel.Click += (s, e) => PlSelectGc(0);//取消选择
            // The doubled semicolon is an empty statement and has no effect.
            this._tytzczzj.Closing += _tytzczzj_Closing; ;
        }

        /// <summary>
        /// 界面关闭前提示
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void _tytzczzj_Closing(object a, System.ComponentModel.CancelEventArgs b)
        {
            // _bolIsTz is set by both preview and restore, so closing asks for confirmation after
            // either one.
            if (_bolIsTz)
            {
                // Answering Yes lets the close go ahead. Answering No cancels it and keeps the
                // dialog open.
                if (MessageBox.Show("预览操作未生效，确定是否关闭？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question)== MessageBoxResult.No)
                {
                    b.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 关闭界面事件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void vCmdOk_Click(object a, RoutedEventArgs b)
        {
            // Close raises Closing, so this button is also subject to the confirmation prompt.
            this._tytzczzj.Close();
        }

        /// <summary>
        /// 用户选择改变
        /// </summary>
        /// <param name="sender"></param>
        public void ChangeIsShow_Click(object sender)
        {
            //1.更改选中状态
            ZaoJia_PropertyXz proXz = ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz;
            // The sender must be a CheckBox whose parent Grid carries a ZaoJia_PropertyXz.
            // IsChecked.Value throws for an indeterminate box.
            proXz.IsSelected = (sender as CheckBox).IsChecked.Value;
            //2.重新计算工程造价信息
            SetGcZjhj();
        }
        /// <summary>
        /// 恢复
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdHuifu_Click(object a, RoutedEventArgs b)
        {
            ///项目数据是否已经修改过的标志
            _bolIsTz = true;
            // Every exit path below resets the cursor and the enabled state: both early returns
            // and the catch do so.
            try
            {
                // The window stays disabled for the whole loop, so no other button can start a
                // second run partway through.
                this._tytzczzj.Cursor = Cursors.Wait;
                this._tytzczzj.IsEnabled = false;
                //循环取出有选中且有备份的工程行
                foreach (var item in ListXmtree.Where(a1 => a1.IsSelected && a1.CurrentProperty.serbyte_dwgc_data != null))
                {
                    //1.将造价备份赋值给实时计算对象
                    GcDataInitial.GcByteDataCopy(item.CurrentProperty, item.UnitProject, false);
                    //2.清空原有的数据，重新加载原有内存中的数据
                    if (item.UnitProject.dwgc_data != null)
                    {
                        // The live data is disposed and cleared so the deserialize below always
                        // reloads from the file, not from the scaled objects.
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    // dwgc_data is always null at this point, so the unit is always deserialized
                    // again.
                    if(item.UnitProject.dwgc_data == null)
                    {
                        // A false result aborts the whole restore. Units handled earlier in the
                        // loop stay restored, and those that were not open have already been
                        // saved.
                        bool rs = GcOpenSave.DeserializeDWGC(item.UnitProject, false,false,true);
                        if(rs == false)
                        {
                            MessageBox.Show("该单位工程对应数据文件被移动或者有误", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this._tytzczzj.Cursor = Cursors.Arrow;
                            this._tytzczzj.IsEnabled = true;
                            return;
                        }
                    }

                    ///每次打开工程先设置初始化
                    GcDataInitial.GcDtInitial(item.UnitProject,true);

                    //3.1、重新计算
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid,false,false);

                    //4.重新计算工程
                    ucGongChengView pGcView = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    // A null view means the unit isn't shown on screen, so there is nothing to
                    // refresh.
                    if (pGcView != null)
                    {
                        pGcView.vm.ShuaXinGcData(item.UnitProject);
                    }

                    //5.更新项目文件
                    if (!item.UnitProject.IsDwgcOpen)
                    {                      
                        // A unit not open in the editor is written back to its data file, and its
                        // live data is released. Its next use therefore reads it from disk again.
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false,true);
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        //1.1、还原备份
                        if(item.UnitProject.zjbf != null && item.UnitProject.zjbf.serbyte_dwgc_data!= null )
                        {
                            // A unit open in the editor keeps its live data, and its zjbf backup
                            // bytes, when present, are copied into it again after the
                            // recalculation.
                            GcDataInitial.GcByteDataCopy(item.UnitProject.zjbf, item.UnitProject, false);
                        }
                    }
                }
                //清理内存
                GcFuctionHelper.ReleaseMemory(false);
                //存储其他项目文件信息
                if (ListXmtree.Any(a1 => a1.IsSelected && a1.Xmpro.m_path != this._tytzczzj.xmpro.m_path))
                {
                    // Each project is saved once, thanks to Distinct. The dialog's own project and
                    // projects listed in GlobalZaoJia.LstXm are not written here.
                    foreach (var item in ListXmtree.Where(a1 => a1.IsSelected && GlobalZaoJia.LstXm.IndexOf(a1.Xmpro) < 0 && a1.Xmpro.m_path != this._tytzczzj.xmpro.m_path).Select(a2 => a2.Xmpro).Distinct())
                    {
                        // A failed project save cancels the rest of the operation, but the units
                        // already processed keep their restored data.
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item, false, false, false))
                        {
                            MessageBox.Show("项目文件" + item.m_path + "可能被移动，操作被取消", "",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this._tytzczzj.Cursor = Cursors.Arrow;
                            this._tytzczzj.IsEnabled = true;
                            return;
                        }
                    }
                }
                //重新载入数据
                this._tytzczzj.fgXMTree.ItemsSource = null;
                // ItemsSource is set to null first so the grid rebuilds its rows. Assigning the
                // same collection again would not be a change.
                this._tytzczzj.fgXMTree.ItemsSource = ListXmtree;
                //设置界面造价
                SetGcZjhj();
                //6、更新终止状态信息
                this._tytzczzj.Cursor = Cursors.Arrow;
                // The window is re-enabled only after the totals have been rebuilt from the
                // restored figures.
                this._tytzczzj.IsEnabled = true;
                // Restore can only be pressed again after a new preview re-enables it.
                this._tytzczzj.RestoreButton.IsEnabled = false;
                MessageBox.Show("单个工程调整全部恢复成功！", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);              
            }
            catch (Exception ex)
            {
                // After an exception the window is usable again but Restore stays disabled. Units
                // changed before the exception are not rolled back.
                this._tytzczzj.RestoreButton.IsEnabled = false;
                this._tytzczzj.Cursor = Cursors.Arrow;
                this._tytzczzj.IsEnabled = true;
                MessageBox.Show("设置过程出错原因：" + ex.Message + "操作被取消", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 预览调整结果
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdYuLan_Click(object a, RoutedEventArgs b)
        {
            // The flag is set before the try, so even a preview that fails or stops early makes
            // closing ask for confirmation.
            _bolIsTz = true;
            try
            {
                this._tytzczzj.IsEnabled = false;
                this._tytzczzj.Cursor = Cursors.Wait;
                // Restore is disabled while scaling runs. It is re-enabled on success and on the
                // early returns, but stays disabled after an exception.
                this._tytzczzj.RestoreButton.IsEnabled = false;
                foreach (CostItemSummary item in GczjItems)
                {
                    // Adjusted prices are zeroed first, so a run that stops early shows zeros
                    // rather than stale totals.
                    item.AdjustedPrice = 0;
                }
                //取出界面上用户的输入值
                _dUsrRgxs = ( _tytzczzj.TxtRGXS).Value.ToString().StringToDecimal();
                // Each coefficient comes from the editor's Value turned into text and parsed. A
                // coefficient of 1 leaves Sl unchanged apart from rounding, and 0 sets every
                // matched Sl to zero.
                _dUsrClxs = ( _tytzczzj.TxtCLXS).Value.ToString().StringToDecimal();
                _dUsrJxxs = ( _tytzczzj.MachineRatioBox).Value.ToString().StringToDecimal();
                //措施项目人材机系数
                _dUsrRgxs_cs = ( _tytzczzj.TxtRGXS_CS).Value.ToString().StringToDecimal();
                // The measure-item coefficients work like the three above, but apply to rows
                // joined with gDicDjCsxm instead of gDicFbfx.
                _dUsrClxs_cs = ( _tytzczzj.TxtCLXS_CS).Value.ToString().StringToDecimal();
                _dUsrJxxs_cs = ( _tytzczzj.TxtJXXS_CS).Value.ToString().StringToDecimal();

                //勾选后不调整暂估材料、甲供材料
                bool bGCl = true;//暂估材料
                bool bjCl = true;//甲供材
                // The comparison with true treats an indeterminate checkbox the same as an
                // unchecked one.
                if (_tytzczzj.MainMaterialCheck.IsChecked == true)
                {
                    // With bGCl false, the material queries keep only rows whose IsZg is false, so
                    // those with IsZg true keep their quantities.
                    bGCl = false;
                }
                if ( _tytzczzj.AdjustedMaterialCheck.IsChecked == true)
                {
                    // With bjCl false, the material queries keep only rows whose IsJg is false.
                    bjCl = false;
                }
                //循环取出有选中的工程行
                foreach (var item in ListXmtree.Where(a1 => a1.IsSelected==true))
                {
                    //1.材料用量调整系数进行重新计算数据
                    //1.1、若构建未打开的打开要调整的工程文件
                    if (item.UnitProject.dwgc_data == null)
                    {
                        // A unit without loaded data is read from its file first. A failed read
                        // stops the preview, and units scaled before it stay scaled and saved.
                        bool rs = GcOpenSave.DeserializeDWGC(item.UnitProject, false, false, true);
                        if (rs == false)
                        {
                            MessageBox.Show("该单位工程对应数据文件被移动或者有误", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this._tytzczzj.IsEnabled = true;
                            this._tytzczzj.Cursor = Cursors.Arrow;
                            this._tytzczzj.RestoreButton.IsEnabled = true;
                            return;
                        }
                    }

                    // This is reset to zero before scaling and set to the recalculated Zzj in
                    // RetSetGcZjhj.
                    item.MaterialCost = 0;
                    //1.2、分部分项人工
                    var dwgcdatafbcl = item.UnitProject.dwgc_data.gZhys.gDicDezc.Join(item.UnitProject.dwgc_data.gZhys.gDicFbfx, c => c.Ysid, c=> c.Ysid,(c,c2) => new { c,c2 })
                        .Where(a2 => a2.c.RcjLb == 1 && a2.c.Dw != "个日月时" && a2.c2.Fbcch == 0).Select( a2 => a2.c);

                    // The kept rows have RcjLb 1, a Dw different from the literal unit string, and
                    // a joined item with Fbcch 0. The query is deferred, so the join runs as this
                    // loop enumerates it.
                    foreach (var item1 in dwgcdatafbcl)
                    {
                        // Sl is changed in place and rounded to PreZCSl, so a second preview
                        // compounds on the first. For example, 2.5 × 1.1 = 2.75, and another 1.1
                        // gives 3.025 before rounding.
                        item1.Sl = (item1.Sl * _dUsrRgxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                 
                    //1.3、分部分项机械
                    var dwgcdatacpcl = item.UnitProject.dwgc_data.gZhys.gDicDezc.Join(item.UnitProject.dwgc_data.gZhys.gDicFbfx, c => c.Ysid, c => c.Ysid, (c, c2) => new { c, c2 })
                        .Where(a2 => a2.c.RcjLb == 3 && a2.c.Dw != "个日月时" && a2.c2.Fbcch == 0&& a2.c.IsChaiFen==false).Select(a2 => a2.c);

                    // Machine rows also need IsChaiFen false, so rows marked as split keep their
                    // quantities.
                    foreach (var item1 in dwgcdatacpcl)
                    {
                        item1.Sl = (item1.Sl * _dUsrJxxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    //1.4、措施项目人工
                    var dwgcdatacsfxm = item.UnitProject.dwgc_data.gZhys.gDicDezc.Join(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm, c => c.Ysid, c => c.Ysid, (c, c2) => new { c, c2 })
                   .Where(a2 => a2.c.RcjLb == 1 && a2.c.Dw != "个日月时" && a2.c2.Fbcch == 0).Select(a2 => a2.c);
                    // Same filter as the first labour query, but matched against gDicDjCsxm and
                    // scaled by the measure-item labour coefficient.
                    foreach (var item1 in dwgcdatacsfxm)
                    {
                        item1.Sl = (item1.Sl * _dUsrRgxs_cs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    //1.5、措施项目机械
                    var dwgcdatacssb = item.UnitProject.dwgc_data.gZhys.gDicDezc.Join(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm, c => c.Ysid, c => c.Ysid, (c, c2) => new { c, c2 })
                       .Where(a2 => a2.c.RcjLb == 3 && a2.c.Dw != "个日月时" && a2.c2.Fbcch == 0 && a2.c.IsChaiFen == false).Select(a2 => a2.c);
                    // Same filter as the first machine query, but matched against gDicDjCsxm and
                    // scaled by the measure-item machine coefficient.
                    foreach (var item1 in dwgcdatacssb)
                    {
                        item1.Sl = (item1.Sl * _dUsrJxxs_cs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    //1.6、分部分项材料
                    var dwgcdatacscl = item.UnitProject.dwgc_data.gZhys.gDicDezc.Join(item.UnitProject.dwgc_data.gZhys.gDicFbfx, c => c.Ysid, c => c.Ysid, (c, c2) => new { c, c2 })
                      .Where(a2 => a2.c.RcjLb == 2 && a2.c.Dw != "个日月时" && a2.c2.Fbcch == 0 && a2.c.IsChaiFen == false &&
                      (bjCl || a2.c.IsJg == bjCl) && (bGCl || a2.c.IsZg == bGCl)).Select(a2 => a2.c);
                    // Worked case: with AdjustedMaterialCheck ticked, bjCl is false, so a row with
                    // IsJg true fails (true == false) and keeps its Sl. With the box clear, bjCl
                    // is true and every row passes that test.
                    foreach (var item1 in dwgcdatacscl)
                    {
                        item1.Sl = (item1.Sl * _dUsrClxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    //1.7、措施项目材料
                    var dwgcdatacscsfxm = item.UnitProject.dwgc_data.gZhys.gDicDezc.Join(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm, c => c.Ysid, c => c.Ysid, (c, c2) => new { c, c2 })
                         .Where(a2 => a2.c.RcjLb == 2 && a2.c.Dw != "个日月时" && a2.c2.Fbcch == 0 && a2.c.IsChaiFen == false &&
                         (bjCl || a2.c.IsJg == bjCl) && (bGCl || a2.c.IsZg == bGCl)).Select(a2 => a2.c);
                    // Measure-item materials apply the same IsJg and IsZg filter as the first
                    // material query, scaled by _dUsrClxs_cs.
                    foreach (var item1 in dwgcdatacscsfxm)
                    {
                        item1.Sl = (item1.Sl * _dUsrClxs_cs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                    }
                    //2.5、重新计算
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid, false ,false);
                    //2.6、重新设置调整后的单位工程
                    ucGongChengView pGcView = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    // An open view is refreshed so it shows the scaled figures right away.
                    if (pGcView != null)
                    {
                        pGcView.vm.ShuaXinGcData(item.UnitProject);
                    }
                    //2.7、更新数据库
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        // A unit that is not open is saved with its scaled quantities and then
                        // released, so the change persists even if the dialog is closed without
                        // restoring.
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject, false, false, true);
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                }
                //清理内存
                GcFuctionHelper.ReleaseMemory(false);
                //存储其他项目文件信息
                if (ListXmtree.Any(a1 => a1.IsSelected && a1.Xmpro.m_path != this._tytzczzj.xmpro.m_path))
                {
                    // Each project is saved once, thanks to Distinct. The dialog's own project and
                    // projects in GlobalZaoJia.LstXm are skipped.
                    foreach (var item in ListXmtree.Where(a1 => a1.IsSelected && GlobalZaoJia.LstXm.IndexOf(a1.Xmpro) < 0 && a1.Xmpro.m_path != this._tytzczzj.xmpro.m_path).Select(a2 => a2.Xmpro).Distinct())
                    {
                        // A save failure here re-enables Restore, because units processed earlier
                        // are already scaled and saved.
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item, false, false, false))
                        {
                            MessageBox.Show("项目文件" + item.m_path + "可能被移动，操作被取消", "",
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this._tytzczzj.IsEnabled = true;
                            this._tytzczzj.Cursor = Cursors.Arrow;
                            this._tytzczzj.RestoreButton.IsEnabled = true;
                            return;
                        }
                    }
                }
                //设置界面造价
                RetSetGcZjhj();
                // The success message is shown while the window is still disabled, and the
                // controls come back only after it is dismissed.
                MessageBox.Show("调整成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this._tytzczzj.IsEnabled = true;
                this._tytzczzj.Cursor = Cursors.Arrow;
                this._tytzczzj.RestoreButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // After an exception Restore stays disabled, even though some units may already
                // have been scaled.
                MessageBox.Show("设置过程出错原因：" + ex.Message + "操作被取消", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this._tytzczzj.IsEnabled = true;
                this._tytzczzj.Cursor = Cursors.Arrow;
                this._tytzczzj.RestoreButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// 里面的值重新计算
        /// </summary>
        private void RetSetGcZjhj()
        {

            // Only AdjustedPrice is overwritten. ReferencePrice keeps the totals from the last
            // SetGcZjhj, so the summary grid sets pre-adjustment figures beside the recalculated
            // ones.
            try
            {
                decimal dYlClzj = 0;
                decimal dYlcs = 0;
                decimal dYlczj = 0;
                decimal dZzj = 0;
                // MaterialCost on each selected row is set to the unit's recalculated Zzj. Preview
                // zeroed it beforehand.
                foreach (var item in ListXmtree.Where(a1 => a1.IsSelected==true))
                {
                    // No Lb filter is needed here, because GetQqrq only adds units with Lb 3 to
                    // ListXmtree.
                    item.MaterialCost = item.UnitProject.Zzj;
                    // The sums go to the summary rows in the order SetGcZjhj added them: FbfxHj to
                    // row 0, CsxmHj to row 1, QtxmHj to row 2 and Zzj to row 3.
                    dYlClzj += item.UnitProject.FbfxHj;
                    dYlcs += item.UnitProject.CsxmHj;
                    dYlczj += item.UnitProject.QtxmHj;
                    dZzj += item.UnitProject.Zzj;
                }
                //工程总价设置
                GczjItems[0].AdjustedPrice = dYlClzj;
                // The indexes assume SetGcZjhj has built all four rows. An exception here, as with
                // any other in this block, is swallowed.
                GczjItems[1].AdjustedPrice = dYlcs;
                GczjItems[2].AdjustedPrice = dYlczj;
                GczjItems[3].AdjustedPrice = dZzj;
            }
            catch (Exception)
            {

            }
            // txtChanges runs even if the summation above failed, because the catch does nothing.
            txtChanges();
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Initial(object a, RoutedEventArgs b)
        {
            // The unit list must be filled before SetGcZjhj runs, since the totals are summed from
            // ListXmtree.
            GetClxarList();
            // With every unit selected at load time, the first totals cover all units with Lb 3.
            SetGcZjhj();
        }

        /// <summary>
        /// 设置工程造价汇总
        /// </summary>
        private void SetGcZjhj()
        {
            // The four rows are rebuilt from scratch, so any selection change or a restore
            // replaces the adjusted prices shown after a preview with the current totals.
            try
            {
                decimal dYlClzj = 0;
                decimal dYlcs = 0;
                decimal dYlczj = 0;
                decimal dZzj = 0;
                // Only units with Lb 3 that are selected are summed. Reference and adjusted prices
                // start equal, with coefficient 1.
                foreach (var item in ListXmtree.Where(a1=> a1.IsSelected && a1.UnitProject.Lb == 3))
                {
                    // Example: two selected units with FbfxHj 100 and 50 give row 0 a reference
                    // and adjusted price of 150 each, with coefficient 1.
                    dYlClzj += item.UnitProject.FbfxHj;
                    dYlcs += item.UnitProject.CsxmHj;
                    dYlczj += item.UnitProject.QtxmHj;
                    dZzj += item.UnitProject.Zzj;
                }
                //工程总价清空
                GczjItems.Clear();
                //发包分析
                var fbfx = new CostItemSummary { Name = "发包分析", AdjustedPrice = dYlClzj, ReferencePrice = dYlClzj, Coefficient = 1M };
                // The order of these four Add calls fixes the indexes used by RetSetGcZjhj.
                GczjItems.Add(fbfx);
                //措施项目
                var cs = new CostItemSummary { Name = "措施项目", AdjustedPrice = dYlcs, ReferencePrice = dYlcs, Coefficient = 1M };
                GczjItems.Add(cs);
                //其他项目
                var qt = new CostItemSummary { Name = "其他项目", AdjustedPrice = dYlczj, ReferencePrice = dYlczj, Coefficient = 1M };
                GczjItems.Add(qt);
                //总造价
                var gczj = new CostItemSummary { Name = "工程造价", AdjustedPrice = dZzj, ReferencePrice = dZzj, Coefficient = 1M };
                GczjItems.Add(gczj);
            }
            catch (Exception ex)
            {
                // After an error the grid may hold fewer than four rows, but the text summary
                // below is still refreshed.
                MessageBox.Show("设置过程出错原因：" + ex.Message + "操作被取消", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            txtChanges();
        }
        /// <summary>
        /// 获取左侧选择工程列表
        /// </summary>
        private void GetClxarList()
        {
            // The list is cleared first, so a repeated Loaded event does not list the units twice.
            ListXmtree.Clear();
            // Only the dialog's own xmpro is loaded. If it is null, GetQqrq returns at once and
            // the list stays empty.
            GetQqrq(this._tytzczzj.xmpro);
        }
        /// <summary>
        /// 重新设置数值
        /// </summary>
        private void txtChanges()
        {
            //选中单位工程的造价合计
            decimal dngczjrg = ListXmtree.Where(a1 => a1.UnitProject.Lb == 3 && a1.IsSelected).Sum(a => a.UnitProject.Zzj);
            //全部单位工程的造价合计
            decimal dngczjcl = ListXmtree.Where(a1 => a1.UnitProject.Lb == 3).Sum(a1 => a1.UnitProject.Zzj);
            //设置值
            this._tytzczzj.txtSelZzj.Text = "选择工程造价:" + dngczjrg.ToString(CultureInfo.InvariantCulture);
            // Example: units with Zzj 100 (selected) and 250 (not selected) show 100 as the
            // selected total and 350 as the overall total.
            this._tytzczzj.txtAllZzj.Text = "调整后工程造价：" + dngczjcl.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// 加载项目中的单位工程
        /// </summary>
        /// <param name="a"></param>
        private void GetQqrq(XmProject_Data a)
        {  
            // With no project there is nothing to list, and the grid stays empty.
            if (a == null)
                return;
            //循环取出是否该工程未打开
            foreach (var item in a.gGcList.Where(a1 => a1.Lb == 3))
            {
                //重新计算单位工程
                if (item.IsDwgcOpen && item.dwgc_data != null)
                {
                    // Open units flagged by gDicIsCal are recalculated before being saved. If a
                    // calculation fails, loading stops and later units are not listed.
                    if (item.dwgc_data.gDicIsCal)
                    {
                        // A failed recalculation shows a message and stops. The current unit and
                        // all later units stay out of the list.
                        if (!a.cal.CalAll(item.GcGuid,false,false))
                        {
                            MessageBox.Show("项目文件" + item.Mc + "单位工程文件无法重新计算！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    // A backup is made only when none exists yet, so reopening the dialog keeps
                    // the first backup.
                    if(item.zjbf==null || item.zjbf.serbyte_dwgc_data==null)
                    {
                        GcDataInitial.GcPropertyBf(item);
                    }
                    //清除回收池
                    if (item.ur != null)
                    {
                        // The ur collection is cleared when present, before the unit is saved.
                        item.ur.Clear();
                    }
                  
                    //保存单位工程数据
                    GcOpenSave.SerializeDWGC(a, item, false, false, true);
                }
                //创建封装类
                var proxz = new ZaoJia_PropertyXz();
                // Each wrapper links the unit with its owning project. Preview and restore use
                // that project's cal and path.
                proxz.UnitProject = item;
                // Every unit starts selected, so the initial totals cover the whole project.
                proxz.IsSelected = true;
                proxz.Xmpro = a;
                // TotalCost and MaterialCost both start at the unit's Zzj. Only MaterialCost is
                // later changed by preview.
                proxz.TotalCost = item.Zzj;
                proxz.MaterialCost = item.Zzj;
                // CurrentProperty is cloned before zjbf is copied back, so the snapshot used by
                // restore holds the state at load time.
                proxz.CurrentProperty= proxz.UnitProject.Clone(false);
                // The row is added before the zjbf copy below, so the snapshot taken above is not
                // affected by it.
                ListXmtree.Add(proxz);
                //还原备份工程
                if(item.IsDwgcOpen && item.dwgc_data!=null)
                {
                    if (item.zjbf != null && item.zjbf.serbyte_dwgc_data!= null)
                    {
                        // An open, loaded unit with zjbf backup bytes gets them copied back into
                        // its live data after the snapshot has been taken.
                        GcDataInitial.GcByteDataCopy(item.zjbf, item, false);
                    }
                }                
            }
        }
        /// <summary>
        /// 左侧树选择工程与项目树
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                // The comparison is by reference, so PropertyChanged is raised only when a
                // different collection is assigned. Changes inside the collection raise the
                // collection's own notifications.
                if (this._ListXmtree != value)
                {
                    this._ListXmtree = value;
                    OnPropertyChanged(nameof(ListXmtree));
                }
            }
        }
        /// <summary>
        ///  工程总价树
        /// </summary>
        public ObservableCollection<CostItemSummary> GczjItems
        {
            get { return _ListGczj; }
            set
            {
                // The comparison is by reference, as for ListXmtree, so replacing the rows with
                // Clear and Add raises no PropertyChanged for this property.
                if (this._ListGczj != value)
                {
                    this._ListGczj = value;
                    OnPropertyChanged(nameof(GczjItems));
                }
            }
        }

        /// <summary>
        /// 全选、全不选、反选
        /// </summary>
        /// <param name="intlx"></param>
        public void PlSelectGc(int intlx)
        {
            //循环选中的行进行全选、全不选、反选
            List<ZaoJia_PropertyXz> lstRow = _tytzczzj.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            //没有选择直接返回
            if (!lstRow.Any())
                return;
            //循环选择
            foreach (var item in lstRow)
            {
                // An intlx of 1 selects the highlighted rows. Any other value clears them.
                if (intlx == 1)
                {
                    // The rows used are the ones highlighted in fgXMTree, not the ones already
                    // ticked. An empty highlight returns before any totals are rebuilt.
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
            // The totals are rebuilt for the new selection, which also resets the adjusted prices
            // to match the reference prices.
            SetGcZjhj();
        }
    }
}
