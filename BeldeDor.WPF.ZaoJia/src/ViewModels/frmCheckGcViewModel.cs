/*
 * Runs a set of data checks over one unit project or over every unit project of a whole project,
 * collects each failure as an InspectionItem, and shows the results grouped in the check window's
 * grids. The constructor builds a fixed check tree, wires the window's events and runs the check
 * at once. btnReCheck clears the shared lists and calls CheckGcData or CheckXmdata, which run
 * UpdateGcByType per unit project and then MergeErrors, UpdateError and TreeSelectedItemChanged in
 * that order. ListAllJcxm holds every item found, while ListJcxm and ListJcxmView hold only the
 * items for the selected tree node. Double-clicking an item calls DbDingWei, which opens the unit
 * project and selects the row the item came from.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model of the check window; it owns the window's event wiring and clears its own state
    /// in Dispose when the window closes.
    /// </summary>
    public class frmCheckGcViewModel : ModelBase, IDisposable
    {
        #region 全局变量
        /// <summary>
        /// The window this model drives; its intLx, m_dwgc and m_xmpro choose what gets checked,
        /// and its m_bolAllOk receives the overall result on close.
        /// </summary>
        public frmCheckGcView frmcheck;//checkgcview

        /// <summary>
        /// Flat list of every check-tree node, root first and each child after its parent, which
        /// UpdateError's reverse walk depends on.
        /// </summary>
        private ObservableCollection<CheckTree> _listchecktree;//数据树

        private CheckTree _seltreeitem;//选中行
        private ObservableCollection<InspectionItem> _listAllJcxm;
        private InspectionItem _seljcxm;
        /// <summary>
        /// Master list of every inspection item from the last run; ListJcxm is filtered from it on
        /// each tree selection.
        /// </summary>
        private List<InspectionItem> _listAllJcxm_all;//所有的检查项
        /// <summary>
        /// Operation state passed in by the caller; the value "查看" makes MergeErrors skip its
        /// price-consistency checks.
        /// </summary>
        private string _strczzt;
        /// <summary>
        /// Backs PanelVisibility; Hidden also turns off double-click navigation in
        /// fgJcxm_DoubleClick.
        /// </summary>
        private Visibility _btns = Visibility.Visible;
        private ListCollectionView _fgJcxmView;
        /// <summary>
        /// Input lists for MergeErrors, cleared at the start of every recheck and nulled by
        /// Dispose.
        /// </summary>
        public List<CostItem3> listqdall;
        public List<RcjRecord> listRcjhzall;

        /// <summary>
        /// Visible when the window is not in ztb mode; fgJcxm_DoubleClick reads it to decide
        /// whether jumping to a row is allowed.
        /// </summary>
        public Visibility PanelVisibility
        {
            get
            {
                return _btns;
            }

            set
            {
                _btns = value;
                OnPropertyChanged("PanelVisibility");
            }
        }


        /// <summary>
        /// Exposes the master item list without raising PropertyChanged, so the grid follows
        /// ListJcxm and ListJcxmView instead; UpdateError replaces the whole list with a filtered
        /// copy.
        /// </summary>
        public List<InspectionItem> ListAllJcxm
        {
            get
            {
                return _listAllJcxm_all;
            }

            set
            {

                _listAllJcxm_all = value;

            }
        }

        public ObservableCollection<CheckTree> ListCheckTree
        {
            get
            {
                return _listchecktree;
            }

            set
            {
                _listchecktree = value;
                OnPropertyChanged("ListCheckTree");
            }
        }

        /// <summary>
        /// Items for the selected tree node; TreeSelectedItemChanged refills it and wraps it in a
        /// new grouped view each time.
        /// </summary>
        public ObservableCollection<InspectionItem> ListJcxm
        {
            get
            {
                return _listAllJcxm;
            }

            set
            {
                _listAllJcxm = value;
                OnPropertyChanged("ListJcxm");

            }
        }

        public InspectionItem SelJcxm
        {
            get
            {
                return _seljcxm;
            }

            set
            {
                _seljcxm = value;
                OnPropertyChanged("SelJcxm");
            }
        }

        public CheckTree SelTreeItem
        {
            get
            {
                return _seltreeitem;
            }
            set
            {
                _seltreeitem = value;
                OnPropertyChanged("SelTreeItem");
            }
        }
        /// <summary>
        /// 默认的视图
        /// </summary>
        public ListCollectionView ListJcxmView
        {
            get
            {
                return _fgJcxmView;
            }
            set
            {
                // Notifies only when a different view object is assigned, so each new view built
                // by TreeSelectedItemChanged reaches the grid.
                if (_fgJcxmView != value)
                {
                    _fgJcxmView = value;
                    OnPropertyChanged("ListJcxmView");
                }
            }
        }
        #endregion
        /// <summary>
        /// 检查窗口的视图模型
        /// </summary>
        /// <param name="_frmcheck"></param>
        /// <param name="ztb"></param>
        /// <param name="_strczzt"></param>
        public frmCheckGcViewModel(frmCheckGcView _frmcheck, bool ztb, string _strczzt)
        {
            // Keeps the window so later handlers and checks can read its inputs and grids.
            frmcheck = _frmcheck;
            // ztb false shows the action panel; ztb true hides it, which also blocks double-click
            // jumps to source rows.
            if (ztb == false)
            {
                PanelVisibility = Visibility.Visible;
            }
            else
            {
                PanelVisibility = Visibility.Hidden;
            }
            this._strczzt = _strczzt;
            // The tree must exist before btnReCheck runs, because UpdateError and
            // TreeSelectedItemChanged read it.
            AddTree();//添加数据树
            // These lists are created after the tree and before the first btnReCheck, which clears
            // them and would fail on null.
            this.ListAllJcxm = new List<InspectionItem>();
            ListJcxm = new ObservableCollection<InspectionItem>();
            listqdall = new List<CostItem3>();
            listRcjhzall = new List<RcjRecord>();
            frmcheck.Closed += (a, b) =>
            {
                // On close, the window is told whether every tree node passed, and the model is
                // then disposed, so nothing here may be used after the window closes.
                frmcheck.m_bolAllOk = ListCheckTree.All(h => h.IsOK);
                this.Dispose();
            };

            frmcheck.Unloaded += GcFuctionHelper.Window_Unloaded;
            frmcheck.btnReCheck.Click += (s, e) => btnReCheck();
            frmcheck.btnexit.Click += (s, e) => CloseView();
            // Selecting a tree node refilters the item grid through TreeSelectedItemChanged.
            frmcheck.fgTree.SelectionChanged += (s, e) => { SelTreeItem = frmcheck.fgTree.SelectedItem as CheckTree; TreeSelectedItemChanged(); };
            frmcheck.fgJcxm.SelectionChanged += (s, e) => SelJcxm = frmcheck.fgJcxm.SelectedItem as InspectionItem;
            frmcheck.fgJcxm.MouseDoubleClick += (s, e) => fgJcxm_DoubleClick();

            Common.Extensions.FlexGridExtension.SetFgDefault(frmcheck.fgTree, C1.WPF.FlexGrid.SelectionMode.CellRange);
            Common.Extensions.FlexGridExtension.SetFgDefault(frmcheck.fgJcxm, C1.WPF.FlexGrid.SelectionMode.CellRange);
            frmcheck.fgJcxm.HeadersVisibility = C1.WPF.FlexGrid.HeadersVisibility.All;
            frmcheck.fgJcxm.CellFactory = new ShowNumCellFactory();
            frmcheck.fgJcxm.GroupHeaderConverter = new Common.Converters.GroupHeaderConverter();
            // Runs the first check while the window is being built, so results are ready when it
            // opens.
            btnReCheck();
        }

        /// <summary>
        /// 重新检查
        /// </summary>
        public void btnReCheck()
        {

            // All four lists are cleared first, because the checks only append to them and a
            // second run would otherwise repeat the earlier items.
            ListAllJcxm.Clear();
            ListJcxm.Clear();
            listqdall.Clear();
            listRcjhzall.Clear();
            // intLx equal to 1 checks the single unit project m_dwgc; any other value checks every
            // unit project in m_xmpro.
            if (frmcheck.intLx == 1)
            {
                CheckGcData(frmcheck.m_dwgc);
            }
            else
            {
                CheckXmdata(frmcheck.m_xmpro);
            }
        }

        #region 检查工程方法区域

        /// <summary>
        /// add checktree
        /// </summary>
        private void AddTree()
        {
            // Builds a three-level tree: a root labelled "全部", two level-1 nodes labelled "qdxm"
            // and "gcl", and level-2 leaves whose Name must equal an InspectionItem's errLb for
            // that item to survive UpdateError and be listed under the leaf.
            string strxmlb = GlobalZaoJia.gActiveXm.gGcList[0].GetValue("BZLX", "");
            ListCheckTree = new ObservableCollection<CheckTree>();
            ListCheckTree.Add(new CheckTree("检查", null, 0, "全部"));

            CheckTree tree1 = new CheckTree("单位工程", ListCheckTree[0], 1, "qdxm");
            ListCheckTree.Add(tree1);

            ListCheckTree.Add(new CheckTree("其它清单项/子目检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("分部分项工程量检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("措施项目工程量检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("通用措施项目检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("安全措施项目检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("材价分析", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("机械台班材费调整检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("暂估价-定价材料消耗量检查", tree1, 2, ""));
            ListCheckTree.Add(new CheckTree("复和检查", tree1, 2, ""));

            // Level-1 nodes carry the Label that TreeSelectedItemChanged compares with
            // InspectionItem.Label, so items created with "gcl" appear under this node.
            CheckTree tree2 = new CheckTree("人材机检查", ListCheckTree[0], 1, "gcl");
            ListCheckTree.Add(tree2);

            ListCheckTree.Add(new CheckTree("人材机汇总表检查", tree2, 2, ""));
            ListCheckTree.Add(new CheckTree("单价检查", tree2, 2, ""));
        }


        public void CloseView()
        {
            (frmcheck).Close();
        }

        /// <summary>
        /// Drops every list and selection so the closed window's model holds no data;
        /// TreeSelectedItemChanged returns early once ListCheckTree is null.
        /// </summary>
        public void Dispose()
        {
            this.ListAllJcxm = null;
            this.ListCheckTree = null;
            this.ListJcxm = null;
            this.SelJcxm = null;
            this.SelTreeItem = null;
            listqdall = null;
            listRcjhzall = null;
            this.ListJcxmView = null;
        }

        /// <summary>
        /// Jumps to the row an item came from; it does nothing when the panel is hidden, nothing is
        /// selected, there is no active project, or no unit project in m_xmpro has a GcGuid equal
        /// to the item's Guid.
        /// </summary>
        public void fgJcxm_DoubleClick()
        {
            if (this.PanelVisibility == Visibility.Hidden)
            {
                return;
            }
            if (SelJcxm == null
                || GlobalZaoJia.gActiveXm == null)
            {
                return;
            }

            // UpdateGcByType stamps items with their unit project's GcGuid, which is what makes
            // this lookup find the owning unit project.
            ZaoJia_Property zaoJiaProperty = frmcheck.m_xmpro.gGcList.FirstOrDefault(a => a.GcGuid == SelJcxm.Guid);
            if (zaoJiaProperty == null)
            {
                return;
            }
            DbDingWei(frmcheck.m_xmpro, zaoJiaProperty, SelJcxm.Source, SelJcxm.Label);
        }

        /// <summary>
        /// 定位到清单，从属性窗口
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="zaoJiaProperty"></param>
        /// <param name="zhysSrc"></param>
        /// <param name="strLb"></param>
        public static void DbDingWei(XmProject_Data xmpro, ZaoJia_Property zaoJiaProperty, object zhysSrc, string strLb = "qdxm")
        {
            // Opens the unit project's editor and selects the clearance row or
            // labour-material-machine row that zhysSrc refers to; strLb picks which, and any other
            // value opens the editor without selecting a row.
            if (zaoJiaProperty == null)
            {
                return;
            }
            try
            {
                ucGongChengView frmgv = null;
                // In a whole project the unit project is first selected and opened in the project
                // manager, and only then is its editor view fetched; a standalone unit project
                // already has its editor in m_dwgcpage.
                if (xmpro.IsXm)
                {
                    ucXMGLView frmxmgl = OperateView.GetUcXmglView(xmpro);
                    if (frmxmgl == null)
                    {
                        return;
                    }
                    frmxmgl.vm.SelectedProject = zaoJiaProperty;
                    frmxmgl.vm.OpenOneDwgc();

                    frmgv = OperateView.GetGongChengView(xmpro, zaoJiaProperty);
                }
                else
                {
                    frmgv = xmpro.m_dwgcpage as ucGongChengView;
                }

                if (frmgv == null)
                    return;

                ucGongChengView frmgc = frmgv;

                // Without a source object there is no row to find, so the editor stays open with
                // its current selection.
                if (zhysSrc == null) return;
                string srcType = zhysSrc.GetType().Name;

                switch (strLb)
                {
                    case "qdxm":
                    case "qdxmdj":
                        {
                            CostItem3 zhys = zhysSrc as CostItem3;
                            C1FlexGrid fg = null;
                            // Only items with Qdlb 0 are located, by switching to the third tab
                            // and selecting the item with the same Ysid in that tab's view model.
                            if (zhys.Qdlb == 0)
                            {

                                //显示其它清单子目
                                frmgc.Tab_GC.SelectedIndex = 2;
                                fg = frmgc.vm.fbfx.dg_zhys;
                                var newZhys = frmgc.vm.fbfx.vm.ListZhys.FirstOrDefault(h => h.Ysid == zhys.Ysid);
                                frmgc.vm.fbfx.vm.SelZhys = newZhys;
                                // The selection is set through the view model, so the grid is
                                // redrawn, scrolled to its selected cell and that row resized to
                                // fit its content.
                                if (fg != null)
                                {
                                    fg.Invalidate();
                                    Common.Extensions.FlexGridExtension.ScrollIntoView(fg, fg.Selection.Row, fg.Selection.Column, false);
                                    Common.Extensions.FlexGridExtension.AutoSizeRow(fg, fg.Selection.Row);
                                }
                            }
                        }

                        break;

                    case "gcl":
                    case "fbfx":
                        {
                            var frcj = frmgc.vm.rcjhz;
                            RcjRecord rcjtemp = zhysSrc as RcjRecord;

                            // Items under these labels must carry an RcjRecord; any other source
                            // shows a message and stops here.
                            if (rcjtemp == null)
                            {
                                MessageBox.Show("类型错误，未跳转到具体数据行！", "造价通", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }

                            C1FlexGrid fg = null;
                            //显示人材机子目
                            frmgc.Tab_GC.SelectedIndex = 3;
                            // The category node with the same RcjLb is selected first so that
                            // FlexGridCurrent shows the list that should contain the record.
                            var rclCategory = frcj.vm.RcjTree.FirstOrDefault(h => h.RcjLb == rcjtemp.RcjLb);
                            if (rclCategory != null)
                            {
                                frcj.vm.RcjTreeSel = rclCategory;
                            }

                            fg = frcj.vm.FlexGridCurrent;

                            // Rows are matched on number, name, unit, price Dej and both category
                            // fields; the first match is selected in column 2 and scrolled into
                            // view, and with no match the selection is left as it was.
                            for (int i = 0; i < fg.Rows.Count; i++)
                            {
                                RcjRecord selrcj = fg.Rows[i].DataItem as RcjRecord;

                                if (selrcj.Bh == rcjtemp.Bh
                                    && selrcj.Mc == rcjtemp.Mc
                                    && selrcj.Dw == rcjtemp.Dw
                                    && selrcj.Dej == rcjtemp.Dej
                                    && selrcj.RcjLb == rcjtemp.RcjLb
                                    && selrcj.RcjLbMx == rcjtemp.RcjLbMx)
                                {
                                    fg.Select(i, 2);
                                    Common.Extensions.FlexGridExtension.ScrollIntoView(fg, fg.Selection.Row, fg.Selection.Column, false);
                                    break;
                                }
                            }
                            if (fg != null)
                            {
                                fg.Invalidate();
                            }
                        }

                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any error closes the waiting splash and reports the message instead of leaving
                // the editor half-positioned.
                WaitingDlg.ExitSplasher();
                MessageBox.Show("跳转出错！" + ex.Message + "未跳转到具体数据行！", "造价通", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            finally
            {
                // Closes the waiting splash whether the jump succeeded, returned early or failed.
                WaitingDlg.ExitSplasher();
            }
        }
        #endregion

        #region 检查过程

        #region 检查单位工程
        /// <summary>
        /// 根据检查战略进行检查，发现错误更新ListJcxm集合
        /// </summary>
        /// <param name="dwgc"></param>

        public bool CheckGcData(ZaoJia_Property dwgc)
        {
            UpdateGcByType(dwgc);
            MergeErrors();//合并

            UpdateError();//检查完毕后更新错误信息
            //更新查询的节点
            TreeSelectedItemChanged();
            if (this.ListAllJcxm.Count > 0)
            {
                return true;
            }
            return false;
        }

        public void CheckXmdata(XmProject_Data xm)
        {
            // Runs the per-unit checks on every entry whose Lb is 3, all adding to the same
            // ListAllJcxm, then merges, filters and redisplays once for the whole project.
            foreach (ZaoJia_Property a in xm.gGcList.Where(h => h.Lb == 3))
            {
                UpdateGcByType(a);
            }
            MergeErrors();//合并

            this.UpdateError();//检查完毕后更新错误信息
            // Called after the loop because each unit project may have been deserialized and then
            // released during its check.
            GcFuctionHelper.ReleaseMemory(false);
            TreeSelectedItemChanged();
        }

        /// <summary>
        /// Loads and, when flagged, recalculates one unit project, appends an InspectionItem for
        /// each row that fails a check, and then releases the data if the project is not open in an
        /// editor.
        /// </summary>
        private void UpdateGcByType(ZaoJia_Property dwgc)
        {
            if (dwgc.dwgc_data == null)
            {
                // On a load or calculation failure a message is shown and this unit project adds
                // no items, while the rest of the run continues.
                if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                {
                    MessageBox.Show("反序列化错误请检查文件", "造价通", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            var cal = dwgc.dwgc_data;

            if (cal.gDicIsCal)
            {
                if (!frmcheck.m_xmpro.cal.CalAll(dwgc.GcGuid, false, false))
                {
                    MessageBox.Show("计算错误请检查文件" + dwgc.Mc + "！", "造价通", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            var listzhys = new List<CostItem3>();
            // For the BENDISHUJUBAO compilation type only the children of the first row with Xmlb
            // "分部" are checked; otherwise every row of gDicFbfx is. The checks that read
            // cal.gZhys.gDicFbfx directly below always cover every row.
            string strBzlx = frmcheck.m_xmpro.gGcList[0].GetValue("BZLX", "");
            if (strBzlx == EnumBZLX.BENDISHUJUBAO.ToString())//本地数据报的特殊情况
            {
                CostItem3 fbcch = cal.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "分部");
                if (fbcch != null)
                {
                    GcFuctionHelper.GetFbcchAllChild(fbcch, listzhys);
                }
            }
            else
            {
                listzhys.AddRange(cal.gZhys.gDicFbfx);
            }
            //清单
            foreach (CostItem3 item in listzhys.Where(h => GcDataInitial.IsLittleQd(h, false) && string.IsNullOrEmpty(h.Bh)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "分部分项工程量检查",
                    item, decimal.Zero, decimal.Zero, item.Dw));
            }

            foreach (CostItem3 item in cal.gZhys.gDicFbfx.Where(h => GcDataInitial.IsLittleQd(h, false) && string.IsNullOrEmpty(h.Mc)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc,
                    "qdxm", "机械台班材费调整检查", item,
                    decimal.Zero, decimal.Zero, item.Dw));
            }

            foreach (CostItem3 item in listzhys.Where(h => GcDataInitial.IsLittleQd(h, false) && string.IsNullOrEmpty(h.Mc)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "暂估价-定价材料消耗量检查",
                    item, decimal.Zero, decimal.Zero, item.Dw));
            }

            foreach (CostItem3 item in cal.gZhys.gDicFbfx.Where(h => h.Fbcch == 0
                && h.Ysid != -1
                && !GcFuctionHelper.IsEmptyRowOfYss(h)
                && (string.IsNullOrEmpty(h.Bh)
                    || string.IsNullOrEmpty(h.Zhmc)
                    || string.IsNullOrEmpty(h.Dw))))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Zhmc, "qdxm", "复和检查",
                    item, decimal.Zero, decimal.Zero, item.Dw));
            }
            // Rows are grouped by the code from GetZhysLastBh, and each group with more than one
            // row adds a single item for its first row; for example, three rows sharing one code
            // give one item.
            foreach (CostItem3 item in from g in listzhys.Where(h => GcDataInitial.IsLittleQd(h, false))
                                       group g by GcFuctionHelper.GetZhysLastBh(g)
                                           into p
                                       where p.Count() > 1
                                       select p.ElementAt(0))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "其它清单项/子目检查",
                    item, decimal.Zero, decimal.Zero, ""));
            }
            // Zero values for Yssl, Zhhj or Zhdj each flag the row under the tree node named in
            // the item.
            foreach (CostItem3 item in listzhys.Where(h => (GcDataInitial.IsLittleQd(h, false) && h.Yssl == 0)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "措施项目工程量检查",
                    item, decimal.Zero, decimal.Zero, ""));
            }
            foreach (CostItem3 item in cal.gZhys.gDicFbfx.Where(h => (h.Fbcch == 0
            && h.Ysid != -1
            && !GcFuctionHelper.IsEmptyRowOfYss(h)
            && h.Yssl == 0)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "通用措施项目检查",
                    item, decimal.Zero, decimal.Zero, ""));
            }
            foreach (CostItem3 item in listzhys.Where(h => (GcDataInitial.IsLittleQd(h, false) && h.Zhhj == 0)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "材价分析",
                    item, decimal.Zero, decimal.Zero, ""));
            }
            foreach (CostItem3 item in listzhys.Where(h => (GcDataInitial.IsLittleQd(h, false) && h.Zhdj == 0)))
            {
                ListAllJcxm.Add(new InspectionItem(item.Xh, item.Bh, item.Mc, "qdxm", "安全措施项目检查",
                    item, decimal.Zero, decimal.Zero, ""));
            }
            // Labour-material-machine records come from RcjhzListBySl and are listed under the
            // "gcl" node.
            foreach (RcjRecord item in from a in GcDataInitial.RcjhzListBySl(dwgc)
                                       where (string.IsNullOrEmpty(a.Bh) || string.IsNullOrEmpty(a.Mc) || string.IsNullOrEmpty(a.Dw))
                                       select a)
            {
                ListAllJcxm.Add(new InspectionItem("", item.Bh, item.Mc, "gcl", "单价检查", item,
                    decimal.Zero, decimal.Zero, item.Dw));
            }
            // Duplicates among gDicJgcl are found by grouping on Bh; only the first record of each
            // duplicated number is added.
            foreach (EmployerMaterialItem item in from a in dwgc.dwgc_data.gGchz.gDicJgcl
                                                  group a by a.Bh
                                                     into o
                                                  where o.Count() > 1
                                                  select o.ElementAt(0))
            {
                ListAllJcxm.Add(new InspectionItem("", item.Bh, item.Mc, "gcl", "含价材料编号重复检查",
                    item, decimal.Zero, decimal.Zero, ""));
            }
            // Records with a zero Xxj are flagged unless their unit is "工日".
            foreach (RcjRecord item in from a in GcDataInitial.RcjhzListBySl(dwgc)
                                       where a.Xxj == decimal.Zero
                                       && (a.Dw != "工日")
                                       select a)
            {
                ListAllJcxm.Add(new InspectionItem("", item.Bh, item.Mc, "gcl", "人材机汇总表检查", item,
                    decimal.Zero, decimal.Zero, ""));
            }

            // Only items without a Guid are stamped, so items from an earlier unit project in the
            // same run keep that project's Guid and name, which the grid groups by and
            // double-click uses.
            foreach (InspectionItem item in ListAllJcxm.Where(h => string.IsNullOrEmpty(h.Guid)))
            {
                item.Guid = dwgc.GcGuid;
                item.ItemName = dwgc.Mc;
            }

            // Data loaded only for this check is disposed, while data of an open unit project
            // stays in use by its editor.
            if (!dwgc.IsDwgcOpen)
            {
                dwgc.dwgc_data.Dispose();
                dwgc.dwgc_data = null;
            }
        }

        /// <summary>
        /// 更新显示的节点
        /// </summary>
        public void TreeSelectedItemChanged()
        {
            if (this.ListCheckTree == null)
            {
                return;
            }

            if (SelTreeItem == null)
            {
                SelTreeItem = ListCheckTree[0];
            }
            this.ListJcxm.Clear();

            // Level 0 filters on whether Label contains "检查"; none of the labels given in this
            // class do, so the root node labelled "全部" lists every item.
            switch (this.SelTreeItem.Level)
            {
                case 0:
                    {
                        //整体 先加载全部
                        if (SelTreeItem.Label == "全部")
                        {
                            ListJcxm.AddRange(from item in ListAllJcxm
                                              where !(item.Label.Contains("检查"))
                                              select item);

                        }
                        else
                        {
                            ListJcxm.AddRange(from item in ListAllJcxm
                                              where item.Label.Contains("检查")
                                              select item);
                        }

                    }
                    break;
                // Level 1 lists items whose Label equals the node's Label, such as "qdxm" or
                // "gcl".
                case 1:
                    foreach (InspectionItem item in from item in ListAllJcxm
                                                    where item.Label == SelTreeItem.Label
                                                    select item)
                    {
                        ListJcxm.Add(item);
                    }
                    break;
                // Level 2 lists items whose errLb equals the node's Name.
                case 2:
                    foreach (InspectionItem item in from item in ListAllJcxm
                                                    where item.errLb == SelTreeItem.Name
                                                    select item)
                    {
                        ListJcxm.Add(item);
                    }
                    break;
                default:
                    break;

            }

            //分组标题显示数量
            foreach (string str in ListJcxm.Select(h => h.ItemName).Distinct())
            {
                List<InspectionItem> listgc = ListJcxm.Where(h => h.ItemName == str).ToList();
                int gcCount = listgc.Count;
                foreach (InspectionItem item in listgc)
                {
                    item.GcmcShow = string.Concat(item.ItemName, "(", gcCount, ")");
                }
                foreach (string str2 in listgc.Select(h => h.errLb).Distinct())
                {
                    List<InspectionItem> listerr = listgc.Where(h => h.errLb == str2).ToList();
                    int errCount = listerr.Count;
                    foreach (InspectionItem item in listerr)
                    {
                        item.errLbShow = string.Concat(item.errLb, "(", errCount, ")");
                    }
                }
            }

            ((RowCol)frmcheck.fgJcxm.Columns["Source"]).Visible = false;
            ((RowCol)frmcheck.fgJcxm.Columns["errLb"]).Visible = false;
            ((RowCol)frmcheck.fgJcxm.Columns["Lb"]).Visible = false;

            // The three extra columns start hidden and the hint is cleared, so each selection sets
            // them again.
            frmcheck.txtTsInfo.Text = "";
            if (ListJcxm.Any())
            {
                string strDjSlInfo = "TE-HD-JDE-0031";
                // The extra columns are shown only when every listed item has the same errLb that
                // meets the condition; a mixed list hides them and shows the hint text when any
                // item meets it.
                if (ListJcxm.All(a => a.errLb == ListJcxm[0].errLb))
                {
                    if (strDjSlInfo.Contains(this.ListJcxm[0].errLb))
                    {
                        ((RowCol)frmcheck.fgJcxm.Columns["Source"]).Visible = true;
                        ((RowCol)frmcheck.fgJcxm.Columns["errLb"]).Visible = true;

                    }
                    if (this.ListJcxm[0].errLb.Contains("组价文件"))
                    {
                        ((RowCol)frmcheck.fgJcxm.Columns["Lb"]).Visible = true;
                    }
                }
                else
                {
                    if (ListJcxm.Any(h => h.errLb.Contains("组价文件") || strDjSlInfo.Contains(h.errLb)))
                    {
                        frmcheck.txtTsInfo.Text = "【双击跳转到定位，须显示构件文件】";
                    }
                }
            }

            // A new view is built on each call so grouping by GcmcShow and then errLbShow picks up
            // the counts written above; DeferRefresh makes the group changes cause one refresh.
            ListCollectionView view = new ListCollectionView(ListJcxm);
            using (view.DeferRefresh())
            {
                if (view.GroupDescriptions != null)
                {
                    view.GroupDescriptions.Clear();
                    view.GroupDescriptions.Add(new PropertyGroupDescription("GcmcShow"));
                    view.GroupDescriptions.Add(new PropertyGroupDescription("errLbShow"));
                }
            }
            ListJcxmView = view;
        }
        #endregion

        #region 合并错误
        /// <summary>
        /// 同名同单位但单价不一致的清单与人材机
        /// </summary>
        private void MergeErrors()
        {
            if (_strczzt == "查看")
            {
                return;
            }

            // Clearance items are grouped by name, feature text and unit, and a group differs when
            // any Zhdj is not equal to its first item's; for example, prices 100, 100 and 120 make
            // the group differ, and all three items are added.
            var listqdgroup = listqdall.GroupBy(h => new { h.Mc, h.Qdtz, h.Dw })
                .Select(g => new { g.Key, HasDiff = g.Any(h => h.Zhdj != g.First().Zhdj) })
                .ToList();
            foreach (var item in listqdgroup)
            {
                if (!item.HasDiff)
                {
                    continue;
                }
                List<CostItem3> listqd = listqdall.Where(h => h.Mc == item.Key.Mc && h.Qdtz == item.Key.Qdtz && h.Dw == item.Key.Dw).ToList();
                foreach (CostItem3 zhys in listqd)
                {
                    InspectionItem jcxm = new InspectionItem(zhys.Xh, zhys.Bh, zhys.Zhmc, "qdxmdj", "同名清单综合单价不一致",
                        zhys, zhys.Yssl, zhys.Zhdj, "");
                    // These items take their name from Bz and their Guid from Jsjc rather than
                    // from a unit project, so UpdateGcByType's stamping leaves them as they are.
                    jcxm.ItemName = zhys.Bz;
                    jcxm.Guid = zhys.Jsjc;
                    ListAllJcxm.Add(jcxm);
                }
            }

            // Materials with RcjLb 2 and RcjLbMx 1 or 2 are grouped by name and unit and compared
            // on Xxj in the same way.
            List<RcjRecord> listrcj = listRcjhzall.Where(h => h.RcjLb == 2 && (h.RcjLbMx == 1 || h.RcjLbMx == 2)).ToList();
            if (listrcj.Any())
            {
                var listrcjgroup = listrcj.GroupBy(h => new { h.Mc, h.Dw })
                    .Select(g => new { g.Key, HasDiff = g.Any(h => h.Xxj != g.First().Xxj) })
                    .ToList();
                foreach (var item in listrcjgroup)
                {
                    if (!item.HasDiff)
                    {
                        continue;
                    }
                    List<RcjRecord> listsame = listrcj.Where(h => h.Mc == item.Key.Mc && h.Dw == item.Key.Dw).ToList();
                    foreach (RcjRecord rcj in listsame)
                    {
                        InspectionItem jcxm = new InspectionItem("", rcj.Bh, rcj.Mc, "fbfx", "同名材料单价不一致",
                            rcj, rcj.Sl, rcj.Xxj, "");
                        jcxm.ItemName = rcj.Bz;
                        jcxm.Guid = rcj.ClID;
                        ListAllJcxm.Add(jcxm);
                    }
                }
            }

            // A second, separate comparison covers RcjLb 2 with RcjLbMx 0 together with RcjLb 3
            // with RcjLbMx 11, so records in this set are never compared with those of the
            // previous set.
            listrcj = listRcjhzall.Where(h => (h.RcjLb == 2 && h.RcjLbMx == 0) || (h.RcjLb == 3 && h.RcjLbMx == 11)).ToList();
            if (listrcj.Any())
            {
                var listrcjgroup = listrcj.GroupBy(h => new { h.Mc, h.Dw })
                    .Select(g => new { g.Key, HasDiff = g.Any(h => h.Xxj != g.First().Xxj) })
                    .ToList();
                foreach (var item in listrcjgroup)
                {
                    if (!item.HasDiff)
                    {
                        continue;
                    }
                    List<RcjRecord> listsame = listrcj.Where(h => h.Mc == item.Key.Mc && h.Dw == item.Key.Dw).ToList();
                    foreach (RcjRecord rcj in listsame)
                    {
                        InspectionItem jcxm = new InspectionItem("", rcj.Bh, rcj.Mc, "fbfx", "同名人材机单价不一致",
                            rcj, rcj.Sl, rcj.Xxj, "");
                        jcxm.ItemName = rcj.Bz;
                        jcxm.Guid = rcj.ClID;
                        ListAllJcxm.Add(jcxm);
                    }
                }
            }
        }

        /// <summary>
        /// Drops items whose errLb matches no tree node Name, so a new check needs a matching node
        /// in AddTree to be shown or counted; a leaf passes when no remaining item carries its
        /// Name.
        /// </summary>
        private void UpdateError()
        {
            this.ListAllJcxm = this.ListAllJcxm.Where(a => this.ListCheckTree.Any(h => h.Name == a.errLb)).ToList();
            List<CheckTree> listct = this.ListCheckTree.Where(h => h.Level == 2).ToList();
            foreach (CheckTree item in listct)
            {
                item.IsOK = this.ListAllJcxm.All(h => h.errLb != item.Name);
            }

            // The walk runs from the end because each node comes after its parent, so children are
            // settled before their parent; one failing leaf makes its level-1 node and the root
            // fail, and every node is expanded and shown.
            for (int i = this.ListCheckTree.Count - 1; i >= 0; i--)
            {
                if (this.ListCheckTree[i].Children.Any())
                {
                    this.ListCheckTree[i].IsOK = this.ListCheckTree[i].Children.All(h => h.IsOK);
                }
                this.ListCheckTree[i].IsExpand = true;
                this.ListCheckTree[i].IsVisible = true;
            }
        }
        #endregion

        #endregion

    }
}
