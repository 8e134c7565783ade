/*
 * Code-behind for a project page that hosts a C1 tab control: the first tab holds the
 * project-management view (ucXMGLView) and the other tabs hold unit-project views
 * (ucGongChengView). When a unit tab closes, pending grid or property edits are committed. The
 * user is then asked whether to save. On Yes the unit is calculated and saved; on No the edited
 * copy in gGcList is swapped back for its backup. In both cases the view is disposed later at
 * Background priority. Changing tabs keeps the project's m_dwgcpage and gActiveDwgc pointing at
 * the selected unit view, and Dispose tears down every tab's content.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// XMPageView.xaml 的交互逻辑
    /// </summary>
    public partial class XMPageView : UserControl, IDisposable
    {
        public XmProject_Data GetXm()
        {
            // Returns the field as is; the selection handler uses this on the management view's
            // Xmpage to find the project.
            return xmProject_Data;
        }
        /// <summary>
        /// Project whose gGcList holds the unit projects shown in tabs; stays null with the
        /// parameterless constructor, yet every handler below dereferences it.
        /// </summary>
        public XmProject_Data xmProject_Data;

        public XMPageView()
        {
            InitializeComponent();

        }

        public XMPageView(XmProject_Data _xmProject_Data)
        {
            InitializeComponent();

            xmProject_Data = _xmProject_Data;
        }

        /// <summary>
        /// Supplies CalGc, SaveFile, SaveBackupCopy, ClearMemory and the dispatcher used when
        /// closing; only the two-argument constructor sets it.
        /// </summary>
        public MainWindowView mainWindowView;

        public XMPageView(MainWindowView main, XmProject_Data _xmProject_Data)
        {
            InitializeComponent();
            mainWindowView = main;
            xmProject_Data = _xmProject_Data;
        }

        private void tabControl_TabItemClosed(object sender, C1.WPF.SourcedEventArgs e)
        {
            
        }

      

        private void tabControl_TabItemClosing(object sender, C1.WPF.CancelSourceEventArgs e)
        {
            // Commits in-progress grid and property-grid edits first, so the values saved or
            // discarded below include what the user was still typing.
            if (GlobalZaoJia.ActiveFlexGrid != null)
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();

            if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
            {
                GlobalZaoJia.ActivePropertyGrid.Focus();
                GlobalZaoJia.PropertyGridEditing = false;
            }
            C1.WPF.C1TabControl tb = (C1.WPF.C1TabControl)sender;
            // Everything below assumes tab 0 holds the management view; if it does not, the close
            // proceeds with no prompt, save or cleanup.
            C1.WPF.C1TabItem tbItemMain = (C1.WPF.C1TabItem)tb.Items[0];
            if (tbItemMain.Content is ucXMGLView)
            {
                var xmgl = tbItemMain.Content as ucXMGLView;
                C1.WPF.C1TabItem tbItem = (C1.WPF.C1TabItem)e.Source;
                ZaoJia_Property project = tbItem.DataContext as ZaoJia_Property;
                if (project != null)
                    GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, project);
                // Defaults to Yes, so with IsSaveOnExit off there is no prompt and the tab is
                // saved.
                MessageBoxResult result = MessageBoxResult.Yes;
                if (GlobalZaoJia.gSet.UserDef.Basic.IsSaveOnExit)
                    result = MessageBox.Show(project?.GetValue("specialname", "1") + "是否保存?", "造价专家提醒您", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                // Cancel leaves the tab open and changes nothing else.
                if (result == MessageBoxResult.Cancel) //操作 取消
                {
                    e.Cancel = true;

                }
                else
                {
                    if (result == MessageBoxResult.No)
                    {
                        if (tbItem.Content is ucGongChengView)
                        {
                            ZaoJia_Property p_tabitem = tbItem.DataContext as ZaoJia_Property;
                            if (p_tabitem != null)
                            {
                                // A negative index means the open copy is no longer in the project
                                // list, so the swap below cannot be done and the close is
                                // cancelled.
                                int index = xmProject_Data.gGcList.IndexOf(p_tabitem);
                                if (index < 0)
                                {
                                    MessageBox.Show("此时工程文件不在项目中！.", "造价专家提醒您", MessageBoxButton.OK, MessageBoxImage.Information);
                                    e.Cancel = true;
                                    return;
                                }
                                // zjbf holds the copy that goes back into the list in place of the
                                // edited one; without it the edits cannot be dropped.
                                ZaoJia_Property dwgcneedrepadd = p_tabitem.zjbf;
                                if (dwgcneedrepadd == null)
                                {
                                    MessageBox.Show("联动工程文件为NULL.", "造价专家提醒您", MessageBoxButton.OK, MessageBoxImage.Information);
                                    e.Cancel = true;
                                    return;
                                }
                                //不保存时先写时间戳备份，再恢复dwgcneedrepadd
                                mainWindowView.vm.SaveBackupCopy(xmProject_Data);
                                // The selected entry's position is taken before the swap, because
                                // the selected object may be the one being replaced; reusing the
                                // index selects whatever now sits there.
                                int xmselindex = -1;
                                if (xmgl.vm.SelectedProject != null)
                                {
                                    xmselindex = xmProject_Data.gGcList.IndexOf(xmgl.vm.SelectedProject);
                                }
                                if (p_tabitem.dwgc_data != null)
                                {
                                    p_tabitem.dwgc_data.Dispose();
                                    p_tabitem.dwgc_data = null;
                                }
                                // Insert comes before Remove so the index stays valid. Example:
                                // [A, B', C] with B' at 1; Insert(1, B) gives [A, B, B', C], and
                                // Remove(B') gives [A, B, C]. The backup takes the old position,
                                // and an xmselindex of 1 now selects B.
                                xmProject_Data.gGcList.Insert(index, dwgcneedrepadd);
                                xmProject_Data.gGcList.Remove(p_tabitem);

                                // The restored entry is re-initialised and marked closed, then the
                                // project's cal.UpdateDWGCZJ runs on the updated list.
                                GcDataInitial.GcDtInitial(dwgcneedrepadd, true);
                                dwgcneedrepadd.IsDwgcOpen = false;
                                xmProject_Data.cal.UpdateDWGCZJ();
                                if (!(xmselindex < 0))
                                    xmgl.vm.SelectedProject = xmProject_Data.gGcList[xmselindex]; // 重新选择下标 
                                xmgl.vm.TabChange();
                            }
                        }
                    }
                    // The tab is removed for both Yes and No, before any save is attempted.
                    xmgl.vm.AllTabItems.Remove(tbItem);
                    if (result == MessageBoxResult.Yes)      //保存
                    {
                        bool result1 = false;
                        if (tbItem != null)
                        {
                            ZaoJia_Property p_tabitem = tbItem.DataContext as ZaoJia_Property;
                            if (p_tabitem != null)
                            {
                                mainWindowView.vm.CalGc(false, xmProject_Data, p_tabitem);
                                // SaveFile's result is negated, so result1 is true when the save
                                // reports failure; that case shows a message and cancels the
                                // close.
                                result1 = !mainWindowView.vm.SaveFile(xmProject_Data.m_path, xmProject_Data, false, false, false, false, false, false, false, p_tabitem);
                                if (result1)
                                {
                                    MessageBox.Show("内存中工程文件不在项目中.", "造价专家提醒您", MessageBoxButton.OK, MessageBoxImage.Information);
                                    e.Cancel = true;
                                    return;
                                }
                                else
                                {
                                    p_tabitem.IsDwgcOpen = false;
                                }
                            }
                        }
                        // Here result1 is always false, because the failure case has already
                        // returned, so the close goes ahead.
                        e.Cancel = result1;
                    }
                    // Disposal is queued at Background priority so it runs after this closing
                    // event has finished. If the closing view is the project's current page,
                    // m_dwgcpage is cleared first, so nothing keeps a reference to the disposed
                    // view.
                    mainWindowView.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        C1.WPF.C1TabItem tbItemNow = (C1.WPF.C1TabItem)e.Source;
                        if (tbItemNow.Content is ucGongChengView)
                        {
                            if (xmProject_Data.m_dwgcpage != null)
                            {
                                ucGongChengView dpPages = xmProject_Data.m_dwgcpage as ucGongChengView;
                                ucGongChengView dtPages = tbItemNow.Content as ucGongChengView;
                                if (object.Equals(dpPages, dtPages))
                                {
                                    xmProject_Data.m_dwgcpage = null;
                                }
                            }
                            (tbItemNow.Content as IDisposable).Dispose();
                            tbItemNow.Content = null;
                        }
                        // Runs for every close that was not cancelled, including tabs that are not
                        // unit views.
                        mainWindowView.vm.ClearMemory();
                    }), System.Windows.Threading.DispatcherPriority.Background, null);
                }
            }
        }

        private void tabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The inner try keeps a failure while unloading embedded controls from stopping the
            // active-page update below; the outer try logs any other exception instead of letting
            // it escape the event.
            try
            {
                if (GlobalZaoJia.ActiveFlexGrid != null)
                    GlobalZaoJia.ActiveFlexGrid.FinishEditing();

                if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                {
                    GlobalZaoJia.ActivePropertyGrid.Focus();
                    GlobalZaoJia.PropertyGridEditing = false;
                }
                C1.WPF.C1TabControl tb = (C1.WPF.C1TabControl)sender;
                XmProject_Data xmData1 = null;
                try
                {
                    // The project is taken from the selected tab if it is the management view,
                    // otherwise from tab 0.
                    if (((C1.WPF.C1TabItem)tb.SelectedItem).Content is ucXMGLView)
                    {
                        C1.WPF.C1TabItem tbItem = (C1.WPF.C1TabItem)tb.SelectedItem;
                        var urlview = tbItem.Content as ucXMGLView;
                        if (urlview != null)
                            xmData1 = urlview.Xmpage.GetXm();
                    }
                    else
                    {
                        C1.WPF.C1TabItem tbItemMain = (C1.WPF.C1TabItem)tb.Items[0];
                        if (tbItemMain.Content is ucXMGLView)
                        {
                            var xmgl = tbItemMain.Content as ucXMGLView;
                            xmData1 = xmgl.Xmpage.GetXm();
                        }
                    }
                   
                       
                    XmProject_Data xmData = xmData1;
                    var xmpage = xmData?.m_dwgcpage;
                    ucGongChengView xmpage_gc = xmpage as ucGongChengView;

                    // Unloads the controls of the previously active unit page, but only when that
                    // page has loaded data; the page's current inner tab index is passed.
                    if (xmpage_gc?.vm?.Dwgc_property?.dwgc_data != null)
                    {
                        //清空子窗体 嵌入的各个控件
                        xmpage_gc.vm.UnLoadForm(xmpage_gc.Tab_GC.SelectedIndex);
                    }
                }
                catch (System.Exception excep)
                {
                    GlobalZaoJia.WriteLog("清空子窗体 嵌入的各个控件" + excep.Message);
                }

                // Selecting the management tab clears the active unit. Selecting a unit tab
                // records its view and property as the active one. If xmData1 is still null here,
                // the exception goes to the outer catch.
                if ((((C1.WPF.C1TabItem)tb.SelectedItem).Content is ucXMGLView))
                {
                    C1.WPF.C1TabItem tbItem = (C1.WPF.C1TabItem)tb.SelectedItem;
                    var urlview = tbItem.Content as ucXMGLView;
                    if (urlview != null)
                    {
                        xmData1.gActiveDwgc = null;
                        xmData1.m_dwgcpage = null;
                        urlview.vm.TabChange();
                    }
                        
                }
                else
                {
                    //变成主的时候
                    C1.WPF.C1TabItem tbItem = (C1.WPF.C1TabItem)tb.Items[0];
                    if (tbItem.Content is ucXMGLView)
                    {
                        C1.WPF.C1TabItem tbItem2 = (C1.WPF.C1TabItem)tb.SelectedItem;
                        var urlview = tbItem2.Content as ucGongChengView;
                        if (urlview != null)
                        {
                            xmData1.m_dwgcpage = urlview;
                            xmData1.gActiveDwgc = urlview.vm.Dwgc_property;
                        }
                    }
                }
            }
            catch (System.Exception ee)
            {
                GlobalZaoJia.WriteLog("xmpage.xaml.cs tabControl_SelectionChanged()==" + ee.Message);
            }
        }

        /// <summary>
        /// Disposes each tab's content in AllTabItems, then any remaining m_dwgcpage. It detaches
        /// tab 0's content and finally calls ReleaseMem.DestoryMem. With no tabs, nothing is done.
        /// </summary>
        public  void Dispose()
        {
            C1.WPF.C1TabControl tb = tabControl;
            C1.WPF.C1TabItem tbItemMain = null;
            if (tb.Items.Count > 0)
            {
                tbItemMain = (C1.WPF.C1TabItem)tb.Items[0];
            }
            if (tbItemMain == null) return;
            if (tbItemMain.Content is ucXMGLView)
            {
                var xmgl = tbItemMain.Content as ucXMGLView;
                var vm = xmgl.DataContext as ucXMGLViewModel;
                if (vm != null)
                {
                    for (int i = vm.AllTabItems.Count - 1; i >= 0; i--)
                    {
                        // Clearing m_dwgcpage when it is one of the tab views means the check
                        // after the loop does not dispose that view a second time.
                        if (Object.Equals(vm.AllTabItems[i].Content, xmProject_Data.m_dwgcpage))
                        {
                            xmProject_Data.m_dwgcpage = null;
                        }
                        if (vm.AllTabItems[i].Content is IDisposable)
                        {
                            (vm.AllTabItems[i].Content as IDisposable).Dispose();
                        }
                        vm.AllTabItems[i].Content = null;
                    }

                    // Covers an active page that was not in the tab list.
                    if (xmProject_Data.m_dwgcpage != null)
                    {
                        var ds = xmProject_Data.m_dwgcpage as IDisposable;
                        if (ds != null) ds.Dispose();
                        xmProject_Data.m_dwgcpage = null;
                    }
                    vm = null;
                    this.DataContext = null;
                }
            }
            else
            {
                // Without a management view there is no tab list, so only the active page is
                // disposed.
                if (xmProject_Data.m_dwgcpage != null)
                {
                    (xmProject_Data.m_dwgcpage as IDisposable).Dispose();
                    xmProject_Data.m_dwgcpage = null;
                }
                this.DataContext = null;
            }

            tbItemMain.Content = null;
            ReleaseMem.DestoryMem(this, 0);
        }

        /// <summary>
        /// Does the same swap as the No branch of closing, without its checks or reselection.
        /// zaojiapropertyNew must be in gGcList, otherwise Insert(-1) throws
        /// ArgumentOutOfRangeException. The backup is inserted before the edited copy is removed so
        /// it keeps the same position.
        /// </summary>
        public void CloseOneDwgc_NoSave(ZaoJia_Property zaojiapropertyNew, ZaoJia_Property dwgcneedrepadd)
        {
            int index = xmProject_Data.gGcList.IndexOf(zaojiapropertyNew);
            if (zaojiapropertyNew.dwgc_data != null)
            {
                zaojiapropertyNew.dwgc_data.Dispose();
                zaojiapropertyNew.dwgc_data = null;
            }
            xmProject_Data.gGcList.Insert(index, dwgcneedrepadd);
            xmProject_Data.gGcList.Remove(zaojiapropertyNew);
            GcDataInitial.GcDtInitial(dwgcneedrepadd, true);
            dwgcneedrepadd.IsDwgcOpen = false;
            xmProject_Data.cal.UpdateDWGCZJ();
        }
    }
}
