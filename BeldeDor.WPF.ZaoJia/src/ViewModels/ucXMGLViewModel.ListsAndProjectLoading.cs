/*
 * Part of the project-management view model: it loads the project tree, holds the bindable lists
 * and selections for the tree, the conversion items and the labour-material-machine summary
 * tables, and refreshes the panel that matches the selected tab. A tree selection change goes
 * through fgXMTree_SelectionChanging, which validates the selection, updates the toolbar buttons
 * and then calls TabChange. TabChange first calls XxjChange, so pending unapplied edits are
 * applied, dropped or kept before anything is reloaded. A right click on the tree goes through
 * OnTreeMouseRightDown to UpdateMenuState, and both menu state and button state depend on the Lb
 * value of SelectedProject. LoadProjectData runs the initial load in a fixed order, reports
 * progress to WaitingDlg, and uses the isBusy flag to block a second full load after one has
 * succeeded.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Refreshes the active tab for the current tree node. XxjChange runs before any guard, so
        /// the unapplied-changes prompt can appear even when no node is selected and nothing is
        /// refreshed afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TabChange()
        {
            // 切换树之前先确认当前数据是否需要应用
            XxjChange();

            // Both guards return before the tab refresh and before the final Invalidate. They
            // cover a null selection and a node that is not in ListXmtree.
            if (SelectedProject == null)
            {
                return;
            }
            if (ListXmtree.IndexOf(SelectedProject) < 0)
            {
                return;
            }
            // 属性编辑框正在编辑时，将焦点重设置在属性编辑框内
            if (GlobalZaoJia.ActivePropertyGrid != null)
            {
                // The editing flag is cleared once focus has been restored, so a later TabChange
                // refocuses the grid only if something sets the flag again.
                if (GlobalZaoJia.PropertyGridEditing == true)
                {
                    GlobalZaoJia.ActivePropertyGrid.Focus();
                    GlobalZaoJia.PropertyGridEditing = false;
                }
            }
            // Index 0 reloads the property grid, the project grid and the selection. Index 1 calls
            // ShowZjxx and index 2 calls LoadRcjData. Any other index refreshes nothing but still
            // reaches Invalidate.
            switch (projectView.tabControl.SelectedIndex)
            {
                case 0:
                    ZaoJia_Property item = SelectedProject;
                    // ShowPropertyGrid is called only for Lb 1, 2 or 3, each time with the tree's
                    // current selection row. A node with any other Lb keeps whatever the grid
                    // showed before, yet CopyProjectToGrid, LoadSelection and UpdateButtonState
                    // still run for it.
                    if (item.Lb == 1)
                    {
                        ShowPropertyGrid(projectView.fgXMTree.Selection.Row);
                    }
                    if (item.Lb == 2)
                    {
                        ShowPropertyGrid(projectView.fgXMTree.Selection.Row);
                    }
                    if (item.Lb == 3)
                    {
                        ShowPropertyGrid(projectView.fgXMTree.Selection.Row);
                    }
                    // These calls follow the same sequence LoadProjectData uses after
                    // ShowPropertyGrid: copy the project to the grid, then load the selection.
                    CopyProjectToGrid();
                    LoadSelection();
                    UpdateButtonState();
                    break;
                case 1:
                    ShowZjxx();
                    break;
                case 2:
                    // Any exception from LoadRcjData is rethrown unchanged. It leaves TabChange
                    // before Invalidate, and when the call came from fgXMTree_SelectionChanging it
                    // is logged and shown there.
                    try
                    {
                        LoadRcjData();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    break;
            }
            // Redraws the project tree grid after whichever tab refresh ran.
            projectView.fgXMTree.Invalidate();
        }

        /// <summary>
        /// 判断是否存在未应用的修改，询问用户是否应用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XxjChange()
        {
            // 判断是否需要应用
            if (GetApplyEnabled())
            {
                // The apply flag is cleared before the dialog appears. Because of this, a nested
                // XxjChange triggered while the prompt is open will not ask a second time. After
                // Cancel, the flag is set again so the pending changes stay pending.
                SetApplyEnabled(false);
                // 询问用户，修改了数据是否要应用
                MessageBoxResult isok = MessageBoxResult.Yes;
                // The dialog result overwrites the Yes default. Closing a YesNoCancel box with the
                // window's close button returns Cancel, which lands in the last branch and keeps
                // the changes pending.
                isok = MessageBox.Show("前存在没有应用的工程，是否应用？", Strings.友情提示, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                // No leaves the flag cleared, so the changes are dropped. Yes applies them through
                // ApplyClick(true). Cancel restores the flag.
                if (isok == MessageBoxResult.No)
                {
                    SetApplyEnabled(false);
                }
                else if (isok == MessageBoxResult.Yes)
                {
                    ApplyClick(true);
                }
                else
                {
                    SetApplyEnabled(true);
                }
            }
        }

        #region 属性定义

        public ObservableCollection<C1.WPF.C1TabItem> AllTabItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return tabItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning the same instance is ignored. A new instance raises AllTabItems.
                if (tabItems == value) return;
                tabItems = value;
                OnPropertyChanged("AllTabItems");
            }
        }

        /// <summary>
        /// 项目树集合
        /// </summary>
        public ObservableCollection<ZaoJia_Property> ListXmtree
        {
            // TabChange uses this collection as the membership test for SelectedProject, so tab
            // content refreshes only for a node contained in the current list.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return properties; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (properties == value) return;
                properties = value;
                OnPropertyChanged("ListXmtree");
            }
        }

        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree_new
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return listXmtreeNew; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (listXmtreeNew == value) return;
                listXmtreeNew = value;
                OnPropertyChanged("ListXmtree_new");
            }
        }


        /// <summary>
        /// 当前点选的树节点
        /// </summary>
        public ZaoJia_Property SelectedProject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return currentProperty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (currentProperty == value) return;
                currentProperty = value;
                // Change notification is raised under the name SelXm, not SelectedProject. A
                // binding must observe SelXm to see this value change.
                OnPropertyChanged("SelXm");
            }
        }

        public ZaoJia_Property SelXm_new
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedTreeProperty; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // This property uses its own field, separate from SelectedProject, so setting one
                // leaves the other unchanged.
                if (selectedTreeProperty == value) return;
                selectedTreeProperty = value;
                OnPropertyChanged("SelXm_new");
            }
        }



        /// <summary>
        /// 换算列表
        /// </summary>
        public ObservableCollection<gHsz> ListHsz
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hszItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (hszItems == value) return;
                hszItems = value;
                OnPropertyChanged("ListHsz");
            }
        }

        /// <summary>
        /// 当前选择的换算类
        /// </summary>
        public gHsz SelectedHsz
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedHsz; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (selectedHsz == value) return;
                selectedHsz = value;
                // Notification for this property is raised under the name SeHsz.
                OnPropertyChanged("SeHsz");
            }
        }

        public ObservableCollection<ZaoJia_Property> Zjxx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return xmTreeItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (xmTreeItems == value) return;
                xmTreeItems = value;
                OnPropertyChanged("Zjxx");
            }
        }

        /// <summary>
        /// 左侧Tree集合
        /// </summary>
        public ObservableCollection<RcjLeibie> RcjTree
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _RcjTree; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_RcjTree == value) return;
                // The value is written through the _RcjTree property, whose setter neither
                // compares nor notifies. Assigning _RcjTree directly therefore replaces the tree
                // without raising RcjTree.
                _RcjTree = value;
                OnPropertyChanged("RcjTree");
            }
        }
        public ObservableCollection<RcjLeibie> _RcjTree
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rcjTree; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _rcjTree = value; }
        }

        /// <summary>
        /// 左侧Tree当前Tree行
        /// </summary>
        public RcjLeibie RcjTreeSel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rcjTreeSel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (rcjTreeSel == value) return;
                rcjTreeSel = value;
                OnPropertyChanged("RcjTreeSel");
            }
        }

        /// <summary>
        /// 单位工程信息
        /// </summary>
        public ObservableCollection<UnitInfo> Dwxx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dwxxItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (dwxxItems == value) return;
                dwxxItems = value;
                OnPropertyChanged("Dwxx");
            }
        }

        #region 左侧各命令对按钮可见性的控制

        /// <summary>
        /// 人工
        /// </summary>
        public Visibility RgVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clPanelVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (clPanelVisibility == value) return;
                clPanelVisibility = value;
                // Some notification names in this region differ from the property names:
                // RgVisibility raises VisRG, ClVisibility raises VisCL, JxVisibility raises VisJX
                // and JxClVisibility raises VisJxycl. VisSB, VisFC and VisZC raise their own
                // names.
                OnPropertyChanged("VisRG");
            }
        }
        /// <summary>
        /// 设备表
        /// </summary>
        public Visibility VisSB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rgPanelVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (rgPanelVisibility == value) return;
                rgPanelVisibility = value;
                OnPropertyChanged("VisSB");
            }
        }
        /// <summary>
        /// 材料表
        /// </summary>
        public Visibility ClVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return jxPanelVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (jxPanelVisibility == value) return;
                jxPanelVisibility = value;
                OnPropertyChanged("VisCL");
            }
        }
        /// <summary>
        /// 辅材
        /// </summary>
        public Visibility VisFC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return jxClPanelVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (jxClPanelVisibility == value) return;
                jxClPanelVisibility = value;
                OnPropertyChanged("VisFC");
            }
        }
        /// <summary>
        /// 周材
        /// </summary>
        public Visibility VisZC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rcjTsVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (rcjTsVisibility == value) return;
                rcjTsVisibility = value;
                OnPropertyChanged("VisZC");
            }
        }
        /// <summary>
        /// 机械
        /// </summary>
        public Visibility JxVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return detailPanelVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (detailPanelVisibility == value) return;
                detailPanelVisibility = value;
                OnPropertyChanged("VisJX");
            }
        }
        /// <summary>
        /// 机械用材料
        /// </summary>
        public Visibility JxClVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hszPanelVisibility; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (hszPanelVisibility == value) return;
                hszPanelVisibility = value;
                OnPropertyChanged("VisJxycl");
            }
        }

        #endregion

        /// <summary>
        /// 工料机汇总中人工表
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rgItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The four category tables and ListRcjDetail are separate collections. Each one is
                // replaced as a whole and notified under its own name.
                if (rgItems == value) return;
                rgItems = value;
                OnPropertyChanged("ListRg");
            }
        }
        /// <summary>
        /// 工料机汇总中材料表
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListCl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return clItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (clItems == value) return;
                clItems = value;
                OnPropertyChanged("ListCl");
            }
        }
        /// <summary>
        /// 工料机汇总中机械表
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListJx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return jxItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (jxItems == value) return;
                jxItems = value;
                OnPropertyChanged("ListJx");
            }
        }
        /// <summary>
        /// 工料机汇总中机械用材料表
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListJxCl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return jxClItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (jxClItems == value) return;
                jxClItems = value;
                OnPropertyChanged("ListJxCl");
            }
        }

        /// <summary>
        /// 工料机汇总中工料机汇总表
        /// </summary>
        public ObservableCollection<StrcutRcjHz> ListRcjDetail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rcjDetailItems; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (rcjDetailItems == value) return;
                rcjDetailItems = value;
                OnPropertyChanged("ListRcjDetail");
            }
        }


        /// <summary>
        /// 工料机汇总中人工表当前行
        /// </summary>
        public StrcutRcjHz SelRg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedCl; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Each of the four current-row properties keeps its own field, but the field names
                // do not match: SelRg is backed by selectedCl, SelCl by selectedJx, SelJx by
                // selectedJxCl and SelJxCl by selectedRg.
                if (selectedCl == value) return;
                selectedCl = value;
                OnPropertyChanged("SelRg");
            }
        }
        /// <summary>
        /// 工料机汇总中材料表当前行
        /// </summary>
        public StrcutRcjHz SelCl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedJx; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (selectedJx == value) return;
                selectedJx = value;
                OnPropertyChanged("SelCl");
            }
        }
        /// <summary>
        /// 工料机汇总中机械表当前行
        /// </summary>
        public StrcutRcjHz SelJx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedJxCl; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (selectedJxCl == value) return;
                selectedJxCl = value;
                OnPropertyChanged("SelJx");
            }
        }
        /// <summary>
        /// 工料机汇总中机械用材料表当前行
        /// </summary>
        public StrcutRcjHz SelJxCl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selectedRg; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (selectedRg == value) return;
                selectedRg = value;
                OnPropertyChanged("SelJxCl");
            }
        }
        #endregion

        #region 初始化项目树 快捷菜单 工具栏 命令行
        /// <summary>
        /// Public entry point for the initial load. All of the work and error handling happen in
        /// LoadProjectData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadingProject()
        {
            LoadProjectData();
        }

        /// <summary>
        /// 加载项目数据并显示进度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadProjectData()
        {
            try
            {
                // isBusy is set only after every stage below succeeds. Once a load has completed,
                // later calls return at once; a failed load leaves the flag false, so the next
                // call tries again. This early return also skips the final progress step of 96.
                if (isBusy) return;
                LoadProjectTree();
                // Progress moves through the fixed steps 56, 58, 67 and 88 after each stage. These
                // are set values, not measured shares of the work.
                WaitingDlg.SetProgress(56);
                ShowPropertyGrid(0);
                WaitingDlg.SetProgress(58);
                CopyProjectToGrid();
                WaitingDlg.SetProgress(67);
                LoadSelection();
                WaitingDlg.SetProgress(88);
                isBusy = true;
                stopwatch.Stop();
                Console.WriteLine(@"项目Tree初始化时间:" + stopwatch.ElapsedMilliseconds + @"/ms");
            }
            catch (Exception ex)
            {
                // An exception in any stage skips the remaining stages and leaves isBusy false. It
                // is logged and shown, and control then continues to the 96 step.
                GlobalZaoJia.WriteLog(Strings.加载项目树异常 + ex.Message);
                ExpMessageBox.Show(null, Strings.加载项目树异常 + ex.Message, Strings.友情提示, MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
            }
            // Reached after success or after a handled exception, but not after the isBusy early
            // return.
            WaitingDlg.SetProgress(96);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTreeMouseRightDown(object sender, MouseButtonEventArgs e)
        {
            var c1Flex = (sender as C1.WPF.FlexGrid.C1FlexGrid);
            var flex = (sender as C1.WPF.FlexGrid.C1FlexGrid);
            // Pending cell edits are committed before the row check, so they finish even when no
            // row is selected.
            flex.FinishEditing();
            if (c1Flex.Selection.Row < 0) return;
            // With more than one item selected, the multi-selection is left as it is. Otherwise
            // MouseRightSelectRow runs first. UpdateMenuState runs in both cases.
            if (c1Flex.SelectedItems.Count > 1)
            {
                UpdateMenuState();
            }
            else
            {
                e.MouseRightSelectRow(c1Flex);
                UpdateMenuState();
            }
        }
        /// <summary>
        /// 更改右键菜单状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateMenuState()
        {
            // A null selection leaves the menu as it was. Otherwise every item is re-enabled first
            // and then disabled by node kind; without the reset, an item disabled for an Lb 1 node
            // would stay disabled after moving to another node.
            if (SelectedProject == null) return;
            projectView.menuNewDw.IsEnabled = true;
            projectView.menuOpen.IsEnabled = true;
            projectView.menuImportDwgc.IsEnabled = true;
            projectView.menuExportDwgc.IsEnabled = true;
            projectView.menuMoveup.IsEnabled = true;
            projectView.menuMovedown.IsEnabled = true;
            projectView.menuDel.IsEnabled = true;
            projectView.menuAddDxgc.IsEnabled = true;
            projectView.menuClearHsz.IsEnabled = true;
            projectView.menuCopy.IsEnabled = true;
            projectView.menuPaste.IsEnabled = true;
            // Lb 1 keeps only menuAddDxgc and menuClearHsz enabled. Lb 2 turns off export, open
            // and copy. Any other Lb value keeps all eleven items enabled.
            if (SelectedProject.Lb == 1)
            {
                projectView.menuNewDw.IsEnabled = false;
                projectView.menuOpen.IsEnabled = false;
                projectView.menuImportDwgc.IsEnabled = false;
                projectView.menuExportDwgc.IsEnabled = false;
                projectView.menuMoveup.IsEnabled = false;
                projectView.menuMovedown.IsEnabled = false;
                projectView.menuDel.IsEnabled = false;
                projectView.menuCopy.IsEnabled = false;
                projectView.menuPaste.IsEnabled = false;
            }
            if (SelectedProject.Lb == 2)
            {
                projectView.menuExportDwgc.IsEnabled = false;
                projectView.menuOpen.IsEnabled = false;
                projectView.menuCopy.IsEnabled = false;
            }
        }
        /// <summary>
        /// 更改功能栏功能状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateButtonState()
        {
            // Same reset-then-restrict pattern as UpdateMenuState. The four buttons are enabled
            // for every node except Lb 1, which disables all of them.
            if (SelectedProject == null) return;
            projectView.btnNewDw.IsEnabled = true;
            projectView.btnMoveDown.IsEnabled = true;
            projectView.btnMoveUp.IsEnabled = true;
            projectView.btnDel.IsEnabled = true;
            if (SelectedProject.Lb == 1)
            {
                projectView.btnNewDw.IsEnabled = false;
                projectView.btnMoveDown.IsEnabled = false;
                projectView.btnMoveUp.IsEnabled = false;
                projectView.btnDel.IsEnabled = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fgXMTree_SelectionChanging(object sender, CellRangeEventArgs e)
        {
            // 监听左侧树列表的选择行改变的命令应用到快捷菜单和工具栏按钮的状态
            try
            {
                // A null SelectedProject returns before lastSelectedProperty is updated, so the
                // next non-null node is compared with the node selected before the null.
                if (SelectedProject == null) return;

                // 如果选中的行没有发生变化则返回
                if (SelectedProject == lastSelectedProperty) return;
                // The node is recorded before validation and TabChange run. If either fails, a
                // later event for the same node returns at the check above and does not retry.
                lastSelectedProperty = SelectedProject;

                try
                {
                    // Failures from selectionsValidate are swallowed, so the button state and the
                    // tab refresh still happen for the new node.
                    selectionsValidate();
                }
                catch
                {
                }

                UpdateButtonState();
                // TabChange may show the unapplied-changes prompt. A LoadRcjData exception it
                // rethrows is caught by the outer handler, logged and reported.
                TabChange();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(Strings.Exception_fgXMTree_SelectionChanging_triggering + ex.Message);
                MessageBox.Show(Strings.结构树选择行改变命令异常 + ex.Message + @"/n" +
                                Strings.Exception_fgXMTree_SelectionChanging_triggering,
                    Strings.友情提示, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        #endregion
    }
}
