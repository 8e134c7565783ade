/*
 * Runs the tabbed editor of one unit project. It builds the tab views, puts each one into the tab
 * control when the user selects it, and runs the save or recalculate step of the tab being left
 * before loading the tab being entered. LoadingProject must run first: it stores Dwgc_property and
 * fills Forms, and tab switching, the data event handlers and Dispose all read both. Undo/redo
 * refresh events from the project data move the UI to the restored object. Labor-material summary
 * events switch to that tab and recalculate it. The class also checks quantity formula remainders,
 * rebuilds pricing programs for a specialty while recording undo data, and validates a chosen
 * tender file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.ComponentModel.Composition;
using System.Reflection;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Windows.Controls;
using System.Windows;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.GcZtb;
using System.Xml;
using System.Windows.Threading;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using ActiproSoftware.Windows.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Holds the views and the Dwgc_property of one open unit project. One instance serves one
    /// ucGongChengView, and the constructor subscribes to that view's tab control.
    /// </summary>
    public class ucGongChengViewModel : ModelBase, IDisposable
    {
        /// <summary>打开工程检查有无绑定数据类型错误: this version holds no list of data types to compare, so it finds none.</summary>
        public void FindCompareSjxzList()
        {
        }


        #region "导出成员"
        /// <summary>
        /// BindAndLoadViews creates ProjectInfoView, RateSettingsView, DivisionAnalysisView,
        /// LaborMaterialSummaryView, fenTan and tiaoJia, in that order, and stores them in Forms.
        /// </summary>
        public ucGongChengXXView ProjectInfoView;
        public ucFeiLvSZView RateSettingsView;
        public ucFenBuFxView DivisionAnalysisView;
        public ucTiaoJia tiaoJia;
        public ucFenTan fenTan;
        public ucRenCaiJHZView LaborMaterialSummaryView;
        public ucFuZhuView DivisionAuxView;
        public ucQingDanView BillOfQuantitiesView;
        public ucDingEView QuotaView;
        public ucFenBuJGView DivisionSummaryView;
        public XmProject_Data xmProject_Data;
        public ZaoJia_Property Dwgc_property;
        public UndoRedo FrmDUndoRedo;
        public MainWindowView main;
        public ucGongChengView ProjectForm;
        public GcDataOperate gcdataoperrate;
        // The short names the dialogs and sub-views use for the same views.
        public ucFenBuFxView fbfx => DivisionAnalysisView;
        public ucRenCaiJHZView rcjhz => LaborMaterialSummaryView;
        public ucFuZhuView ucfbfxfz => DivisionAuxView;
        public ucQingDanView fbfxqdview => BillOfQuantitiesView;
        public ucDingEView fbfxdeview => QuotaView;
        public ucGongChengView frm2013gc => ProjectForm;
        #endregion

        /// <summary>
        /// Holds the views by tab position: slot i is the content shown when Tab_GC selects index
        /// i. Every slot stays null if any view constructor failed in BindAndLoadViews.
        /// </summary>
        private object[] Forms;
        /// <summary>
        /// Index of the tab that was showing before the current switch. ChuliWindowItem unloads
        /// this tab, and Tab_Gc_Changed updates the index only afterwards.
        /// </summary>
        public int IntPreTabindex;
        public bool m_IsJsgsColTishi = false;
        /// <summary>
        /// 初始化单位工程ViewModel,Views.ucGongChengView调用
        /// </summary>
        /// <param name="mwin">主窗体</param>
        /// <param name="_frm13gc">主窗体GC窗口</param>
        public ucGongChengViewModel(MainWindowView mwin, ucGongChengView _frm13gc)
        {
            IntPreTabindex = 0;
            this.main = mwin;
            this.ProjectForm = _frm13gc;
            // Because of this subscription, every change of Tab_GC.SelectedIndex runs the
            // unload/load cycle, including the changes made in code by HideSummaryTabs,
            // SelectTabForm and the undo handler. The cycle reads Forms and Dwgc_property, which
            // LoadingProject fills.
            this.ProjectForm.Tab_GC.SelectionChanged += this.Tab_GC_SelectionChanged;
            Forms = new object[6];
            gcdataoperrate = new GcDataOperate();
        }
        /// <summary>
        /// 工程打开的逻辑,ucGongChengView调用
        /// </summary>
        /// <param name="dwgc">单位工程数据类</param>
        public void LoadingProject(ZaoJia_Property dwgc)
        {
            // Dwgc_property is set before BindAndLoadViews so that the views being built and later
            // UnLoadForm/LoadFormGc calls can read it.
            this.Dwgc_property = dwgc;
            this.BindAndLoadViews();
            // When the Txzb field of the first project entry is anything other than "0", the split
            // tab is hidden.
            if (ProjectForm.vm.xmProject_Data.gGcList[0].GetValue(ZaoJia_GcXX.TableName, ZaoJia_GcXX.Fields.Txzb) != "0")
            {
                ProjectForm.splitTab.Visibility = Visibility.Hidden;
            }
        }
        public void HideSummaryTabs()
        {

            // This applies only to a non-Xm project. When GetZjFile finds a linked file for its
            // path, the category and split tabs are hidden and tab 2 is selected. Through
            // SelectionChanged, that unloads the previous tab and loads DivisionAnalysisView.
            if (!this.xmProject_Data.IsXm)
            {
                var linkfile = this.main.vm.GetZjFile(this.xmProject_Data.m_path);
                if (linkfile != null)
                {
                    ProjectForm.categoryTab.Visibility = Visibility.Hidden;
                    ProjectForm.splitTab.Visibility = Visibility.Hidden;
                    ProjectForm.Tab_GC.SelectedIndex = 2;
                }
            }
        }
        /// <summary>
        /// 绑定界面的内容
        /// </summary>
        /// <remarks></remarks>
        private void BindAndLoadViews()
        {
            // The views are built in a fixed order, and the progress bar advances after each one.
            // The Forms assignments come after all the constructors, so if any constructor throws,
            // no slot is filled; the catch logs the error and shows it.
            try
            {
                this.ProjectInfoView = new ucGongChengXXView(this.ProjectForm);
                WaitingDlg.SetProgress(72);
                this.RateSettingsView = new ucFeiLvSZView(this.ProjectForm);
                WaitingDlg.SetProgress(73);
                this.DivisionAnalysisView = new ucFenBuFxView(this.ProjectForm);
                WaitingDlg.SetProgress(84);
                this.LaborMaterialSummaryView = new ucRenCaiJHZView(this.ProjectForm);
                WaitingDlg.SetProgress(87);
                this.fenTan = new ucFenTan(this.ProjectForm);
                WaitingDlg.SetProgress(93);
                this.tiaoJia = new ucTiaoJia(this.ProjectForm);
                WaitingDlg.SetProgress(96);
                // IsSynchFileOpen picks between two calls at Render priority. Invoke blocks until
                // the basic-info tab content is set. BeginInvoke only queues the update and
                // returns at once, so the content may appear after this method has ended.
                if (GlobalZaoJia.gSet.UserDef.Basic.IsSynchFileOpen)
                {
                    this.ProjectForm.Dispatcher.Invoke(new Action(() => { this.ProjectForm.basicInfoTab.Content = ProjectInfoView; WaitingDlg.SetProgress(99); }), System.Windows.Threading.DispatcherPriority.Render);
                }
                else
                {
                    this.ProjectForm.Dispatcher.BeginInvoke(new Action(() => { this.ProjectForm.basicInfoTab.Content = ProjectInfoView; WaitingDlg.SetProgress(99); }), System.Windows.Threading.DispatcherPriority.Render);
                }

                // Slot order must match Tab_GC order (0 info, 1 rates, 2 division analysis, 3
                // labor-material summary, 4 fenTan, 5 tiaoJia). ChuliWindowItem, UnLoadForm and
                // LoadFormGc index by tab position.
                Forms[0] = ProjectInfoView;
                Forms[1] = RateSettingsView;
                Forms[2] = DivisionAnalysisView;
                Forms[3] = LaborMaterialSummaryView;
                Forms[4] = fenTan;
                Forms[5] = tiaoJia;
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("UserControl录入单位工程窗体初始化出错，" + e.Message);
                MessageBox.Show("UserControl录入单位工程窗体初始化出错，" + e.Message, "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }


        private void Tab_GC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Tab_Gc_Changed();
        }
        /// <summary>
        /// 单位工程Tab页切换
        /// </summary>
        /// <remarks></remarks>
        public void Tab_Gc_Changed()
        {
            // Order matters here: ChuliWindowItem still needs IntPreTabindex to hold the tab being
            // left, so the index is updated only after the switch completes.
            this.ChuliWindowItem(this.ProjectForm.Tab_GC.SelectedIndex);
            this.IntPreTabindex = this.ProjectForm.Tab_GC.SelectedIndex;
        }
        /// <summary>
        /// 处理窗口子项
        /// </summary>
        /// <param name="index"></param>
        private void ChuliWindowItem(int index)
        {
            // The new view becomes the tab's content before the old tab is unloaded and the new
            // one is loaded, so it is already attached when its own load step runs.
            C1TabItem tab = this.ProjectForm.Tab_GC.Items[index] as C1TabItem;
            tab.Content=this.Forms[index];
            this.UnLoadForm(IntPreTabindex);
            this.LoadFormGc();
        }

        /// <summary>
        /// 卸载窗口
        /// </summary>
        /// <param name="PreviousTab"></param>
        /// <remarks></remarks>
        public void UnLoadForm(int PreviousTab)
        {
            // Commits any pending cell edit in the active grid, so the value reaches the data
            // before the tab's save and recalculation run.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            //属性窗口的换行操作
            if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
            {
                // Moving focus to the property grid ends its in-place edit. The flag is cleared so
                // this step runs once per edit.
                GlobalZaoJia.ActivePropertyGrid.Focus();
                GlobalZaoJia.PropertyGridEditing = false;
            }
            // Passing -1 lets a caller unload whichever tab is currently selected.
            if (PreviousTab == -1) PreviousTab = ProjectForm.Tab_GC.SelectedIndex;
            GcOpenSave.WaitLoadData(xmProject_Data, Dwgc_property);
            // gDicIsCal marks a pending recalculation, and it also marks the whole project as
            // changed.
            if (Dwgc_property.dwgc_data.gDicIsCal)
            {
                xmProject_Data.g_IsChange = true;
            }
            bool b = false;

            // Each case hands the leaving tab's state back to the data: tab 0 saves the project
            // info fields, and tabs 1 to 4 call their view model's UnLoadForm. Tab 5 and any other
            // index have no step. b records that the division-analysis tab was left while a
            // recalculation was pending, checked after that view's UnLoadForm has run.
            switch (PreviousTab)
            {
                case 0:
                    ProjectInfoView.vm.SaveGcxxValues();
                    break;
                case 1:
                    RateSettingsView.vm.UnLoadForm();
                    break;
                case 2:
                    DivisionAnalysisView.vm.UnLoadForm();
                    if (Dwgc_property.dwgc_data.gDicIsCal)
                    {
                        b = true;
                    }
                    break;
                case 3:
                    LaborMaterialSummaryView.vm.UnLoadForm();
                    break;
                case 4:
                    fenTan.vm.UnLoadForm();
                    break;
                default:
                    break;
            }
            // An EditFlag of 1 on the root division item triggers CalAll over the whole unit
            // project and skips the formula prompt. Otherwise the tab-specific CalTabSwitch runs,
            // and only when gDicIsCal is set.
            if (this.GetFbfxEditFlag(PreviousTab) == 1)
            {
                xmProject_Data.cal.CalAll(Dwgc_property.GcGuid, false, true);
            }
            else
            {
                if (Dwgc_property.dwgc_data.gDicIsCal)
                {
                    xmProject_Data.cal.CalTabSwitch(PreviousTab, Dwgc_property.GcGuid, null);
                }
                if (b)
                {
                    this.PromptCheckGclJss();
                }
            }
        }
        /// <summary>
        /// Runs the check silently first and asks the user only when some item fails. Answering Yes
        /// runs it again with BolTiShi true, which opens the result window.
        /// </summary>
        private void PromptCheckGclJss()
        {
            if (!JianChaGCLJSS(false))
            {
                if (MessageBox.Show("是否检查当前工程量计算式剩余", "广联达钢筋算量", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    JianChaGCLJSS(true);
                }
            }
        }
        /// <summary>
        /// 检查工程量计算式剩余
        /// </summary>
        /// <param name="BolTiShi">是否弹出提示界面</param>
        /// <returns></returns>
        /// <EditTime>2010-12-14 bool返回值</EditTime>
        public bool JianChaGCLJSS(bool BolTiShi)
        {
            bool bol = true;
            try
            {
                ZaoJia_Property tempProperty = this.Dwgc_property;

                //工程量计算MAP
                List<CostItem3> ListZhys = tempProperty.dwgc_data.gZhys.gDicFbfx.Union(tempProperty.dwgc_data.gZhys.gDicDjCsxm).Union(tempProperty.dwgc_data.gZhys.gDicZjCsxm).ToList();

                // The three collections are combined with Union, so an item present in more than
                // one appears once. The root entry (Fbcch == -1) is dropped, and so is any item
                // whose calculation lines all have empty Wz, Mc and Jss.
                ListZhys = ListZhys.Where(h => h.Fbcch != -1 && h.ListGclJss.Any(h2 => !string.IsNullOrEmpty(h2.Wz) || !string.IsNullOrEmpty(h2.Mc) || !string.IsNullOrEmpty(h2.Jss))).ToList();
                //工程量计算式结果


                tempProperty.dwgc_data.gZhys.gDicGcljss.Clear();

                // gDicGcljss is rebuilt from scratch on each call. Every line is stamped with its
                // owner's Ysid so that the grouping below can tie each sum back to its item.
                foreach (CostItem3 h in ListZhys.Where(h => h.ListGclJss.Count > 0))
                {
                    foreach (var gcljss in h.ListGclJss)
                    {
                        gcljss.Ysid = h.Ysid;
                    }
                    tempProperty.dwgc_data.gZhys.gDicGcljss.AddRange(h.ListGclJss);
                }
                // Sums Sl per Ysid over the lines that are not IsJiSuan, not IsCaogao and have Cch
                // == 2.
                var secode = tempProperty.dwgc_data.gZhys.gDicGcljss.Where(c => !c.IsJiSuan && !c.IsCaogao && c.Cch == 2).GroupBy(group => new { group.Ysid, }).Select(g => new { Zsl = g.Sum(h => h.Sl), g.Key.Ysid }).ToList();

                List<CostItem3> Needzhys = ListZhys.Join(secode, c => c.Ysid, c1 => c1.Ysid, (c, c1) => new { c, c1 }).Where(a => Math.Abs(a.c.Cysl - a.c1.Zsl) > 0.01m).Select(a => a.c).ToList();
                if (Needzhys.Any())
                {
                    bol = false;
                    if (BolTiShi)
                    {
                        // The splash is closed before the non-modal check window opens over the
                        // main window. The method then returns false without waiting for that
                        // window.
                        WaitingDlg.ExitSplasher();
                        frmCheckJss checkjss = new frmCheckJss(this.ProjectForm);
                        checkjss.Owner = main;
                        checkjss.Show();
                    }
                }
                else
                {
                    if (BolTiShi) MessageBox.Show("经检查计算式无需要剩余项,可放心使用。", "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                return bol;
            }
            catch (Exception e)
            {
                // Any exception shows a message and returns bol as it stood: true if the exception
                // came before any mismatch was found.
                MessageBox.Show("处理计算式异常," + e.Message + "程序将直接退出，请反馈异常信息。", "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Information);
                return bol;
            }
        }
        /// <summary>
        /// 载入窗口事件
        /// </summary>
        /// <remarks></remarks>
        public void LoadFormGc()
        {


            // WaitLoadData runs before any tab loads. Tabs 0 to 4 have a load step here, while tab
            // 5 only gets its content set by ChuliWindowItem.
            GcOpenSave.WaitLoadData(xmProject_Data, Dwgc_property);
            switch (ProjectForm.Tab_GC.SelectedIndex)
            {
                case 0:
                    ProjectInfoView.vm.LoadSelection();
                    break;
                case 1:
                    RateSettingsView.vm.LoadForm();
                    break;
                case 2:
                    GcOpenSave.WaitLoadData(xmProject_Data, Dwgc_property);
                    DivisionAnalysisView.vm.LoadForm();
                    break;
                case 3:
                    LaborMaterialSummaryView.vm.LoadForm();
                    break;
                case 4:
                    fenTan.vm.LoadForm();
                    break;

                default:
                    break;

            }
        }
        public void Dispose()
        {
            // Dispose expects LoadingProject to have set Dwgc_property. Each call lowers the
            // application's open unit-project count by one. Afterwards Dwgc_property is null, so a
            // second call throws at the dwgc_data check.
            ApplicationVar ApplicationVar1 = GlobalZaoJia.g_AppVar;
            ApplicationVar1.DwgcCount = ApplicationVar1.DwgcCount - 1;

            foreach (var item in this.Forms)
            {
                if (item != null)
                {
                    // Each view is disposed by looking up a public method named Dispose through
                    // reflection, so a view without one is skipped. Null slots left by a failed
                    // BindAndLoadViews are skipped as well.
                    MethodInfo method = item.GetType().GetMethod("Dispose");
                    if (method != null)
                    {
                        method.Invoke(item, null);
                        method = null;
                    }
                }
            }
            if (Dwgc_property.dwgc_data != null)
            {
                // Removes the two handlers that SetDwgcEvent adds, so the data no longer calls
                // into this view model.
                Dwgc_property.dwgc_data.UnReFlush -= this.ZaoJia_Dwgc_GcData_UnReFlush;
                Dwgc_property.dwgc_data.RcjHzEvent -= this.DwgcDaata_RcjHzEvent;
            }
            try
            {
                // Clear is guarded because it can throw, for example when ur is null. A failure is
                // only logged, and disposal continues.
                Dwgc_property.ur.Clear();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("ucGongChengViewModel.Dispose()" + ex.Message);
            }
            if (Dwgc_property.ur != null)
            {
                // Detaches the undo/redo stack from this project before dropping the reference.
                Dwgc_property.ur.CurrentGc = null;
                Dwgc_property.ur = null;
            }

            // Project data is released through GcDataInitial before the field is cleared, and then
            // the global active-grid reference is reset.
            GcDataInitial.DeleteDwgcData(Dwgc_property);
            Dwgc_property = null;
            GlobalZaoJia.ActiveFlexGrid = null;

        }
        /// <summary>
        /// 重绑定单位工程的事件
        /// </summary>
        /// <param name="dwgc"></param> 
        public void SetDwgcEvent(ZaoJia_Property dwgc)
        {
            // Attaches handlers to the data of the current Dwgc_property. Each call adds them once
            // more, and Dispose removes one of each.
            Dwgc_property.dwgc_data.UnReFlush += this.ZaoJia_Dwgc_GcData_UnReFlush;
            Dwgc_property.dwgc_data.RcjHzEvent += this.DwgcDaata_RcjHzEvent;
        }

        private void ZaoJia_Dwgc_GcData_UnReFlush(UnReData unredata, bool bol)
        {
            UnReData unReData = unredata;
            // While the labor-material tab is showing, an undo/redo of any other object type
            // clears bolUpdateZgJgcl before the type-specific navigation runs.
            if (this.ProjectForm.Tab_GC.SelectedIndex == 3 && unReData.Lx != ObjType.RcjHz)
            {
                this.LaborMaterialSummaryView.vm.bolUpdateZgJgcl = false;
            }
            // Each case moves the UI to where the restored object lives. Setting
            // Tab_GC.SelectedIndex goes through Tab_GC_SelectionChanged, so the previous tab is
            // unloaded and the target tab loaded.
            switch (unReData.Lx)
            {
                case ObjType.JjcxList:
                    CheckedList jjcxlist = unReData.Proto as CheckedList;
                    this.ProjectForm.Tab_GC.SelectedIndex = 1;
                    // Finds the rate program entry with the same Qfid. A Proto that is not a
                    // CheckedList yields no match and no selection.
                    CheckedList jjcxListOne = Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h=>jjcxlist!=null&&h.Qfid==jjcxlist.Qfid);
                    if (jjcxListOne != null)
                    {
                        // If the target row was already selected, DingWeiFlMx is called directly
                        // to locate its rate detail.
                        int row = RateSettingsView.dg_fllb.Selection.Row;
                        RateSettingsView.dg_fllb.Select(Dwgc_property.dwgc_data.gJjcx.gJjcxList.IndexOf(jjcxListOne), RateSettingsView.dg_fllb.Selection.Column);
                        if (row == this.RateSettingsView.dg_fllb.Selection.Row)
                        {
                            RateSettingsView.vm.DingWeiFlMx();
                        }
                    }
                    break;
                case ObjType.Jjcx:
                  CostItem2 jjcx = unReData.Proto as CostItem2;
                    this.ProjectForm.Tab_GC.SelectedIndex = 1;
                    CheckedList jjcxListtwo = Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h=>jjcx!=null&&h.Qfid==jjcx.Qfid);
                    if (jjcxListtwo != null)
                    {
                        int rowtwo = this.RateSettingsView.dg_fllb.Selection.Row;
                        RateSettingsView.dg_fllb.Select(Dwgc_property.dwgc_data.gJjcx.gJjcxList.IndexOf(jjcxListtwo), RateSettingsView.dg_fllb.Selection.Column);
                        if (rowtwo == RateSettingsView.dg_fllb.Selection.Row)
                        {
                            RateSettingsView.vm.DingWeiFlMx();
                        }
                    }
                    // After the program row is selected, the detail grid moves to jjcx's position
                    // in JjcxItems. IndexOf gives -1 when jjcx is not there.
                    RateSettingsView.dg_flmx.Select(RateSettingsView.vm.JjcxItems.IndexOf(jjcx),RateSettingsView.dg_flmx.Selection.Column);
                    break;
                case ObjType.Zhys:
                    CostItem3 zhysTemp = unReData.Proto as CostItem3;
                    C1FlexGrid c1FlexGrid = null;
                    // Only items with Qdlb 0 are located on the division-analysis tab; for other
                    // items the tab and grid are left as they are.
                    if (zhysTemp.Qdlb == 0)
                    {
                        this.ProjectForm.Tab_GC.SelectedIndex = 2;
                        c1FlexGrid = this.ProjectForm.vm.DivisionAnalysisView.dg_zhys;
                        // Looks up ListZhys by Key first. If the restored object's Key is no
                        // longer present, the Quote key stored in the undo record is tried, and
                        // SelZhys may end up null.
                        CostItem3 sek1 = this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s =>s.Key==zhysTemp.Key).FirstOrDefault() ?? this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s =>s.Key==unReData.Quote).FirstOrDefault();
                        this.ProjectForm.vm.DivisionAnalysisView.vm.SelZhys = sek1;
                        if (c1FlexGrid != null)
                        {
                            // Parent/child links of the division items are rebuilt before the grid
                            // redraws, scrolls to the selected row and resizes it.
                            BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.ChuliParentAndChildrenFbFx(Dwgc_property);
                            c1FlexGrid.Invalidate();
                            c1FlexGrid.ScrollIntoView(c1FlexGrid.Selection.Row, c1FlexGrid.Selection.Column, true);
                            c1FlexGrid.AutoSizeRow(c1FlexGrid.Selection.Row);
                        }
                        // StrHasShow is emptied and the active auxiliary tab is refreshed for the
                        // new selection.
                        this.ProjectForm.vm.DivisionAnalysisView.vm.StrHasShow = "";
                        this.ProjectForm.vm.DivisionAnalysisView.vm.RefreshActiveTab();
                    }
                    break;
                case ObjType.Dezc:
                    CostItem dezc = unReData.Proto as CostItem;
                    C1FlexGrid c1FlexGrid1 = null;
                    // A quota sub-item is located through its DeParent; without one, nothing
                    // happens. Auxiliary tab 2 is selected, and gDicIsCal is set so that leaving
                    // the tab recalculates.
                    CostItem3 zhys1 = dezc.DeParent;
                    if (zhys1 != null)
                    {
                        if (zhys1.Qdlb == 0)
                        {
                            this.ProjectForm.Tab_GC.SelectedIndex = 2;
                            DivisionAuxView.tabFZ.SelectedIndex = 2;
                            c1FlexGrid1 = this.ProjectForm.vm.DivisionAnalysisView.dg_zhys;
                            CostItem3 sek2 = this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s =>s.Key==zhys1.Key).FirstOrDefault() ?? this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s =>s.Key ==unReData.Quote).FirstOrDefault();
                            this.ProjectForm.vm.DivisionAnalysisView.vm.SelZhys = sek2;
                            if (c1FlexGrid1 != null)
                            {
                                c1FlexGrid1.ScrollIntoView(c1FlexGrid1.Selection.Row, c1FlexGrid1.Selection.Column, true);
                                c1FlexGrid1.AutoSizeRow(c1FlexGrid1.Selection.Row);
                            }
                            Dwgc_property.dwgc_data.gDicIsCal = true;
                            this.ProjectForm.vm.DivisionAnalysisView.vm.StrHasShow = "";
                            this.ProjectForm.vm.DivisionAnalysisView.vm.RefreshActiveTab();
                            // If the restored item is not in GetDezc, its Next item is selected
                            // when Next is listed there. Otherwise the selection is left
                            // unchanged.
                            if (this.ProjectForm.vm.DivisionAuxView.vm.GetDezc.IndexOf(dezc) >= 0)
                            {
                                this.ProjectForm.vm.DivisionAuxView.vm.SelDjzc = dezc;
                            }
                            else
                            {
                                if (dezc.Next != null && this.ProjectForm.vm.DivisionAuxView.vm.GetDezc.IndexOf(dezc.Next) >= 0)
                                {
                                    this.ProjectForm.vm.DivisionAuxView.vm.SelDjzc = dezc.Next;
                                }
                            }
                        }
                    }
                    break;
                case ObjType.QdTz:
                  ListItemEntry qdtz = unReData.Proto as ListItemEntry;
                    C1FlexGrid c1FlexGrid12 = null;
                    // The owner is found by Ysid across Fbfx, ZjCsxm and DjCsxm. qdtz must be
                    // non-null here, because its Ysid is read without a check.
                    CostItem3 zhys2 = Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(h => h.Ysid == qdtz.Ysid).FirstOrDefault();
                    if (zhys2 != null)
                    {
                        if (zhys2.Qdlb == 0)
                        {
                            this.ProjectForm.Tab_GC.SelectedIndex = 2;
                            // QdTz entries use auxiliary tab 5 with inner tab 0; the QdGznr case
                            // below uses inner tab 1.
                            DivisionAuxView.tabFZ.SelectedIndex = 5;
                            DivisionAuxView.QingdanTzView.tabQdtz.SelectedIndex = 0;
                            c1FlexGrid12 = this.ProjectForm.vm.DivisionAnalysisView.dg_zhys;
                            CostItem3 sek3 = this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s => s.Key == zhys2.Key).FirstOrDefault() ?? this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s => s.Key == unReData.Quote).FirstOrDefault();
                            this.ProjectForm.vm.DivisionAnalysisView.vm.SelZhys = sek3;
                            if (c1FlexGrid12 != null)
                            {
                                c1FlexGrid12.ScrollIntoView(c1FlexGrid12.Selection.Row, c1FlexGrid12.Selection.Column, true);
                                c1FlexGrid12.AutoSizeRow(c1FlexGrid12.Selection.Row);
                            }
                            Dwgc_property.dwgc_data.gDicIsCal = true;
                            this.ProjectForm.vm.DivisionAnalysisView.vm.StrHasShow = "";
                            this.ProjectForm.vm.DivisionAnalysisView.vm.RefreshActiveTab();                    
                            // Selects the restored entry if it is listed, otherwise the first
                            // entry, or nothing when the list is empty.
                            if (this.ProjectForm.vm.DivisionAuxView.vm.ListQdtz.IndexOf(qdtz) >= 0)
                            {
                                this.ProjectForm.vm.DivisionAuxView.vm.SelQdtz = qdtz;
                            }
                            else
                            {
                                if (this.ProjectForm.vm.DivisionAuxView.vm.ListQdtz.Any())
                                {
                                    this.ProjectForm.vm.DivisionAuxView.vm.SelQdtz = this.ProjectForm.vm.DivisionAuxView.vm.ListQdtz[0];
                                }
                            }
                        }
                    }
                    break;
                case ObjType.QdGznr:
                   WorkContentEntry gznr = unReData.Proto as WorkContentEntry;
                    C1FlexGrid c1FlexGrid2 = null;
                    CostItem3 zhys = Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(h => h.Ysid == gznr.Ysid).FirstOrDefault();
                    if (zhys != null)
                    {
                        if (zhys.Qdlb == 0)
                        {
                            this.ProjectForm.Tab_GC.SelectedIndex = 2;
                            DivisionAuxView.tabFZ.SelectedIndex = 5;
                            DivisionAuxView.QingdanTzView.tabQdtz.SelectedIndex = 1;
                            c1FlexGrid2 = this.ProjectForm.vm.DivisionAnalysisView.dg_zhys;
                            CostItem3 sek4 = this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s => s.Key == zhys.Key).FirstOrDefault() ?? this.ProjectForm.vm.DivisionAnalysisView.vm.ListZhys.Where(s =>s.Key ==unReData.Quote).FirstOrDefault();
                            this.ProjectForm.vm.DivisionAnalysisView.vm.SelZhys = sek4;
                            // Unlike the other cases, the row here is only scrolled into view and
                            // not resized.
                            if (c1FlexGrid2 != null)
                            {
                                c1FlexGrid2.ScrollIntoView(c1FlexGrid2.Selection.Row, c1FlexGrid2.Selection.Column, true);
                            }
                            Dwgc_property.dwgc_data.gDicIsCal = true;
                            this.ProjectForm.vm.DivisionAnalysisView.vm.StrHasShow = "";
                            this.ProjectForm.vm.DivisionAnalysisView.vm.RefreshActiveTab();                 
                            if (this.ProjectForm.vm.DivisionAuxView.vm.ListGznr.IndexOf(gznr) >= 0)
                            {
                                this.ProjectForm.vm.DivisionAuxView.vm.SelQdGznr = gznr;
                            }
                            else
                            {
                                if (this.ProjectForm.vm.DivisionAuxView.vm.ListGznr.Any())
                                {
                                    this.ProjectForm.vm.DivisionAuxView.vm.SelQdGznr = this.ProjectForm.vm.DivisionAuxView.vm.ListGznr[0];
                                }
                            }
                        }                           
                    }
                    break;
                case ObjType.Flsz:
                    // Flsz switches to tab 2; fbfxfz needs no navigation.
                    this.ProjectForm.Tab_GC.SelectedIndex = 2;
                    break;
                case ObjType.fbfxfz:
                    break;
                case ObjType.RcjHz:
                    RcjLeibie rcjLeibietemp = unReData.Proto as RcjLeibie;
                    C1FlexGrid rcjhzflex = null;
                    this.ProjectForm.Tab_GC.SelectedIndex = 3;
                    // The tree node is matched by RcjLb and Leibie. If nothing matches, the
                    // current node stays selected.
                    RcjLeibie rcjLeibie =this.LaborMaterialSummaryView.vm.RcjTree.FirstOrDefault(h=>h.RcjLb==rcjLeibietemp.RcjLb&&h.Leibie==rcjLeibietemp.Leibie);
                    if (rcjLeibie != null)
                    {
                        this.LaborMaterialSummaryView.vm.RcjTreeSel = rcjLeibie;
                    }
                    // A full LoadForm reload happens only when BoundName contains one of the three
                    // listed field names. Sums are always recomputed and the current grid redrawn.
                    if (unReData.BoundName.Contains("清单综合单价") || unReData.BoundName.Contains("输入单价") || unReData.BoundName.Contains("单位工程"))
                    {
                        this.LaborMaterialSummaryView.vm.LoadForm();
                    }
                    this.LaborMaterialSummaryView.vm.CalSumRcj();
                    rcjhzflex = this.LaborMaterialSummaryView.vm.FlexGridCurrent;
                    if (rcjhzflex != null)
                    {
                        rcjhzflex.Invalidate();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the EditFlag of the first Fbfx item with Fbcch == -1, or 0 when there is no such
        /// item. UnLoadForm treats 1 as the signal for a full recalculation.
        /// </summary>
        private int GetFbfxEditFlag(int tabIndex, bool flag = false)
        {
         CostItem3 sek = this.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch == -1).FirstOrDefault();
           
            if (sek != null)
            {
                return sek.EditFlag;
            }
            return 0;
        }

        /// <summary>
        /// 人材机汇总重新计算 
        /// </summary>
        /// <param name="ListYsid"></param>
        /// <remarks></remarks>
        private void DwgcDaata_RcjHzEvent(List<int> ListYsid, bool flag, bool HasFlush, bool IsFbfx, bool ReCalYs = false, List<RcjRecord> ListRefsh=null)
        {
            try
            {
                // SelectTabForm switches Tab_GC to index 3, which runs the normal unload/load
                // cycle, and returns the labor-material view. ReCal runs only when that slot holds
                // a ucRenCaiJHZView. Any exception is logged and not rethrown.
                UserControl Uc = SelectTabForm("ucRenCaiJHZView");
                ucRenCaiJHZView rcjhz=Uc as ucRenCaiJHZView;
                if (rcjhz != null)
                {
                    var ucrenCaiJHZViewModel=rcjhz.vm;
                    ucrenCaiJHZViewModel.ReCal(ListYsid, flag, HasFlush, IsFbfx, ReCalYs, ListRefsh);

                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("单位工程人材机汇总计算处理出错：" + e.Message);
            }
        }
        private UserControl SelectTabForm(string viewName)
        {
            // Names not listed map to index 0. The returned Forms entry is null when the slot is
            // empty or does not hold a UserControl.
            int index = 0;
            switch (viewName)
            {
                case "ucFenBuFxView":
                    index = 1;
                    break;
                case "ucTiaoJia":
                    index = 2;
                    break;
                case "ucRenCaiJHZView":
                    index = 3;
                    break;
            }
            ProjectForm.Tab_GC.SelectedIndex = index;
            return this.Forms[index] as UserControl;
        }

        public void ShuaXinGcData(ZaoJia_Property dwgc)
        {
            // The field is replaced before the null check, so a null argument leaves this view
            // model without project data.
            this.Dwgc_property = dwgc;
            if (Dwgc_property == null)
            {
                MessageBox.Show("当前单位工程为空.", "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // Clears the undo/redo history, has each view show its data again, and then runs
                // Tab_Gc_Changed, which unloads the tab in IntPreTabindex and reloads the current
                // one.
                if (this.Dwgc_property.ur != null)
                {
                    this.Dwgc_property.ur.Clear();
                }
                this.ProjectInfoView.vm.FormLoadInitGrid();
                this.RateSettingsView.vm.XianshiAllData();
                if (this.DivisionAuxView != null)
                {
                    this.DivisionAnalysisView.vm.XianShiYSS();
                }
                this.LaborMaterialSummaryView.vm.LoadForm();
                this.Tab_Gc_Changed();
            }
        }
        /// <summary>
        /// 按专业重新生成计价程序
        /// </summary>
        public void ChangeZyToJjcx(string strZy)
        {
            ObservableCollection<CheckedList> _listJjcxLb = new ObservableCollection<CheckedList>();
            ObservableCollection<CostItem2> _listJjcx = new ObservableCollection<CostItem2>();
            String StrLb = String.Empty;
            // StrLb is the category used to pick rates. It starts from the first program with Qfid
            // > 0, or a fixed fallback when there is none.
            CheckedList jjcxfirst = Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Qfid > 0);
            if (jjcxfirst != null)
            {
                StrLb = jjcxfirst.Gclb;
            }
            else
            {
                StrLb = "中药费";
            }
            // Programs come from the pricing method named in the project info, filtered to the
            // specialty id returned by GetZYLBID.
            JjffSetting jjff = GlobalZaoJia.gSet.DeData.GetJjff(Dwgc_property.GetValue(ZaoJia_GcXX.TableName, ZaoJia_GcXX.Fields.Jjff));
            int intZylb = GcDataInitial.GetZYLBID(strZy);

            var selresults = jjff.JjcxList.Where(h => h.Zyid == intZylb);
            foreach (Jjcx result in selresults)
            {
                int s = 0;

                // The rate rows come from the JsffList entry whose eJsff equals XMJSFF_PLJG of the
                // first project entry. int.Parse throws on a non-numeric value, and First throws
                // when no entry matches. Both throws happen outside the try below, before any
                // project data has changed.
                List<ItemFilterEntry> collections = jjff.JsffList.First(h => (int)h.eJsff == int.Parse(xmProject_Data.gGcList[0].GetValue(ZaoJia_GcXX_Fmx.TableName, ZaoJia_GcXX_Fmx.Fields.XMJSFF_PLJG))).JjcxFlList.Where(h => h.Qfid == result.Qfid).ToList();
                if (collections.Any())
                {
                    // When no rate row has the current category, StrLb switches to the first row's
                    // Lb, and that change carries into the later programs in the loop.
                    ItemFilterEntry jjcxFl = collections.FirstOrDefault(h => h.Lb == StrLb);
                    if (jjcxFl == null)
                    {
                        StrLb = collections[0].Lb;
                    }
                }

                CheckedList zaoJia_GC_JjcxList = new CheckedList()
                {
                    Mc = result.Gclx,
                    Qfid = result.Qfid,
                    Gclb = StrLb,
                    Mrqf = false,
                    IsSelected = false
                };
                _listJjcxLb.Add(zaoJia_GC_JjcxList);

                foreach (var result2 in result.LstJjcxMx)
                {
                    // sjxh numbers the detail rows from 1 within each program; for example, a
                    // program with three rows gets 1, 2 and 3.
                    s++;
                    CostItem2 zaoJia_GC_Jjcx = new CostItem2()
                    {
                        FyBh = result2.Fybh,
                        FyMc = result2.Fymc,
                        Jsgs = result2.Jsgs,
                        Fl = result2.Fl,
                        jsxh = result2.Jsxh,
                        Jsyj = result2.Jsyj,
                        Qfid = result.Qfid,
                        Sjgs = result2.Sjgs,
                        sjxh = s
                    };
                    // The template's Fl is replaced by the rate of a row with the same fee name
                    // and the current category, when such a row exists.
                    ItemFilterEntry jjcxFl = collections.FirstOrDefault(h => h.Mc == result2.Fymc && h.Lb == StrLb);
                    if (jjcxFl != null)
                    {
                        zaoJia_GC_Jjcx.Fl = jjcxFl.Fl;
                    }


                    zaoJia_GC_Jjcx.Jsyj = result2.Jsyj;
                    _listJjcx.Add(zaoJia_GC_Jjcx);
                }
            }
            // ysids is a lazy Union of the Fbfx and DjCsxm items. It is enumerated here to collect
            // Qfids and again at the end for recalculation.
            var ysids = Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);

            var ysidlist = ysids.Select(c => c.Qfid).Distinct().ToList();
            foreach (CheckedList item in Dwgc_property.dwgc_data.gJjcx.gJjcxList)
            {
                // Keeps an existing program when an item still uses its Qfid and no program with
                // that Qfid was generated above. A kept program brings its existing detail rows;
                // one without detail rows is dropped.
                if (ysidlist.Contains(item.Qfid) && item.Qfid > 0 && !_listJjcxLb.Select(c => c.Qfid).Contains(item.Qfid))
                {
                    List<CostItem2> listjjcxOne = Dwgc_property.dwgc_data.gJjcx.gJjcx.Where(h => h.Qfid == item.Qfid).ToList();
                    if (listjjcxOne.Any())
                    {
                        _listJjcxLb.Add(item);
                        _listJjcx.AddRange(listjjcxOne);
                    }
                }
            }

            // urData records the old program lists and details as deletes and the new ones as
            // adds, around the in-place replacement.
            UndoRedoData urData = new UndoRedoData();
            try
            {
                urData.AddData(Dwgc_property.dwgc_data.gJjcx.gJjcxList.Where(h => h.Qfid > 0).ToArray(), Operate.Delete, true, NeedCal.None);
                // The entry with Qfid <= 0 is kept at the head of the list. If there is none, a
                // new one with Qfid 0 is created.
                CheckedList primitivejjcxlist = Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Qfid <= 0);
                if (primitivejjcxlist == null)
                {
                    primitivejjcxlist = new CheckedList()
                    {
                        Mc = "造价系数",
                        Qfid = 0,
                        Mrqf = false,
                    };

                }

                // The resulting order is the kept Qfid <= 0 entry, then the generated programs,
                // then the retained ones. Example: old list [0, 5 default, 7], with only 7 still
                // used and templates 10 and 11, becomes [0, 10, 11, 7] with Mrqf on 10; 5 is gone.
                Dwgc_property.dwgc_data.gJjcx.gJjcxList.Clear();
                Dwgc_property.dwgc_data.gJjcx.gJjcxList.Add(primitivejjcxlist);
                Dwgc_property.dwgc_data.gJjcx.gJjcxList.AddRange(_listJjcxLb);
                foreach (CheckedList zaoJia_GC_Jjcxlist in Dwgc_property.dwgc_data.gJjcx.gJjcxList)
                {
                    zaoJia_GC_Jjcxlist.Mrqf = false;
                }
                // One entry, the first with Qfid > 0, ends up as the default. If there is no such
                // entry, no entry is the default.
                CheckedList jjcxlistMr = Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Qfid > 0);
                if (jjcxlistMr != null)
                {
                    jjcxlistMr.Mrqf = true;
                }
                urData.AddData(_listJjcxLb.ToArray(), Operate.Add, true, NeedCal.None);
                urData.AddData(Dwgc_property.dwgc_data.gJjcx.gJjcx.ToArray(), Operate.Delete, true, NeedCal.None);
                Dwgc_property.dwgc_data.gJjcx.gJjcx.Clear();
                Dwgc_property.dwgc_data.gJjcx.gJjcx.AddRange(_listJjcx);
                urData.AddData(_listJjcx.ToArray(), Operate.Add, true, NeedCal.None);
            }
            catch (Exception e)
            {
                // A failure inside the block is logged, the user is told, and the method returns
                // before recalculating. The lists stay in whatever state they had reached.
                GlobalZaoJia.WriteLog("添加中药配比出错，" + e.Message);
                MessageBox.Show("添加中药配比出错，更改前则丢失改动(修改造价系数中输入的药品资源名称正确)", "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            //重新计算
            var listzhys = ysids.Where(c =>c.Fbcch == 0);
            // Items at Fbcch == 0 take their rates again from their Qfid before the full
            // recalculation and the refresh of the rate view.
            foreach (CostItem3 zhys in listzhys)
            {
                DivisionAnalysisView.vm.SetFL_FromQfid(zhys);
            }
            xmProject_Data.cal.CalAll(Dwgc_property.GcGuid, false, true);
            RateSettingsView.vm.XianshiAllData();
        }
        /// <summary>
        /// 投标,获取选中的招标文件的数据
        /// </summary>
        public bool SelZbFileGetData()
        {
            string out_path;
            string out_xsdpath;
            //检查临时文件的合法性
            if (frmXuanZeZhBWJ.m_ZbPath != "")
            {
                // A remembered tender path is reused only if its temp XML still loads and the root
                // GcBH attribute equals the project's Bdbm. Any mismatch or error, such as a
                // missing file or a missing attribute, clears the path.
                try
                {
                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the file are not
                    // fetched.
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(frmXuanZeZhBWJ.m_ZbTempPath);
                    XmlNode XMLrootNode = null;
                    string gcguid = "";
                    //检查guid是否相等;
                    XMLrootNode = xmldoc.SelectSingleNode("root");
                    gcguid = XMLrootNode.Attributes.GetNamedItem("GcBH").Value;
                    if (gcguid != xmProject_Data.gGcList[0].GetValue(ZaoJia_GcXX.TableName, ZaoJia_GcXX.Fields.Bdbm))
                    {
                        frmXuanZeZhBWJ.m_ZbPath = "";
                    }
                }

                catch
                {
                    frmXuanZeZhBWJ.m_ZbPath = "";
                }
            }
            if (frmXuanZeZhBWJ.m_ZbPath == "")
            {
                // With no usable path, the user picks a file. Cancelling leaves FileName empty and
                // returns false.
                Microsoft.Win32.OpenFileDialog OPFileDialog1 = new Microsoft.Win32.OpenFileDialog();
                OPFileDialog1.FileName = "";
                OPFileDialog1.Filter = "招投标文件(*.ztb)|*.ztb;*.GTB;*.ztb;*.gtb;*.GTB;*.ztb;*.GTB;*.ZTB;*.GTB";
                OPFileDialog1.FilterIndex = 2;
                OPFileDialog1.Multiselect = false;
                OPFileDialog1.RestoreDirectory = true;
                OPFileDialog1.ShowDialog();
                if (OPFileDialog1.FileName == "") return false;
                frmXuanZeZhBWJ.m_ZbPath = OPFileDialog1.FileName;
            }
            out_path = frmXuanZeZhBWJ.m_ZbPath;

            // The result is stored as the temp path that the next call checks first. An empty
            // result means processing failed.
            out_path = ClsZhaoTouBiaoXML.ChuLiZtbXmlFilePath(out_path, 1);
            frmXuanZeZhBWJ.m_ZbTempPath = out_path;

            if (out_path == "")
            {
                MessageBox.Show("解压文件失败!请检查招标文件!", "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Information);

                return false;
            }
            // The schema path is derived from the processed XML itself; an empty result means none
            // could be found.
            out_xsdpath = ClsZhaoTouBiaoXML.GetXsdFilePath(out_path, out_path);//获取xsd文件的路径
            if (out_xsdpath == "")
            {
                MessageBox.Show("请检查文件 " + out_path + " ,\n文件中无获取xsd文件所需的数据体!", "广联达钢筋算量", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            string currmessage = string.Empty;
            // A failed schema validation is only a warning: the user may choose to continue, and
            // the method then returns true.
            if (!HardwareInfo.JiaoYanXML(out_path, out_xsdpath, ref currmessage))
            {
                if (MessageBox.Show("建议您不要使用此招标文件:\n" + currmessage + "是否继续?", "广联达钢筋算量", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
