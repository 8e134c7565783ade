/*
 * Compares the Zhdj of bill items in one unit project, or in every Lb 3 project, with prices read
 * from a bid file or an Excel import, and writes chosen prices back. RefreshList copies qualifying
 * items into ListZhys as detached rows. A loaded file fills m_listQdTemp, and RefreshQfzljScZhys
 * matches rows against it to set KzjDj. ChkZhdjTs then derives Zhhj and Fxfl, and FilterList hides
 * rows outside the rate and amount limits. Price edits stay in ListZhys until ApplyZhdjToGc pushes
 * them into project data and reads the recalculated prices back; in single-project mode Isbs
 * pushes each KzjDj edit and multiplier change at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Converters;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.OperateViews;
using Beldedor.CLPrice.Model;
using Microsoft.Win32;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Drives the frmCompareQDKZJ window by reading and setting its controls directly, so it must
    /// be built after those controls exist. m_view.intlx selects the mode: 1 works on the single
    /// project m_dwgc, and any other value works on every Lb 3 entry of m_view.m_xmpro.gGcList.
    /// Export naming, saving, applying and reading all branch on that value.
    /// </summary>
    public class frmCompareQDKZJViewModel : ModelBase, IDisposable
    {
        #region 变量
        /// <summary>
        /// 窗口
        /// </summary>
        private Views.frmCompareQDKZJ m_view;
        /// <summary>
        /// 当前工程
        /// </summary>
        private ZaoJia_Property m_dwgc;
        /// <summary>
        /// 上一版本的清单工程量
        /// </summary>
        private List<CostItem3> m_listQdTemp;
        /// <summary>
        /// 读取的文件地址
        /// </summary>
        private string m_strFilePath;
        /// <summary>
        /// 程序显示
        /// </summary>
        private ObservableCollection<CostItem3> _ListZhys;
        /// <summary>
        /// Rows shown in fg_FbfxQd. Each row is a new CostItem3 copied from a project item. It is
        /// tied back to that item only by Jsjc, which holds the project's GcGuid, and by Ysid.
        /// Changing a row leaves the project untouched until Isbs, ApplyZhdjToGc or SaveKzjDjToGc
        /// writes it.
        /// </summary>
        public ObservableCollection<CostItem3> ListZhys
        {
            get { return _ListZhys; }
            set
            {
                // Reassigning the same instance raises no notification; Dispose assigns null,
                // which does notify.
                if (_ListZhys == value) return;
                _ListZhys = value;
                OnPropertyChanged("ListZhys");
            }
        }

        /// <summary>
        /// Text of Zhdj captured when a KzjDj edit starts; CellEditEnded compares against it when
        /// the finished edit is in any column other than KzjDj.
        /// </summary>
        private string _hisZhdj = string.Empty;

        /// <summary>
        /// Holds KzjDj as text when a comparison price edit starts.
        /// </summary>
        private string _hisKzjDj = string.Empty;

        /// <summary>
        /// Filter list read once in the constructor. It only feeds m_strOpenDialogFilter;
        /// GetZlspFromFile asks GcFuctionHelper for a fresh list instead of using this one.
        /// </summary>
        private List<ZtbFilter> m_ListZtbFiles = null;
        /// <summary>
        /// 打开文档的筛选格式
        /// </summary>
        private string m_strOpenDialogFilter = "";

        /// <summary>
        /// Grouped view over ListZhys; RefreshList builds a new instance each time rather than
        /// resetting this one.
        /// </summary>
        private ListCollectionView _ListZhysView;
        /// <summary>
        /// 是否修改了综合单价
        /// </summary>
        private bool _isChangeZhdj = false;
        /// <summary>
        /// 是否已提示过
        /// </summary>
        private bool _isTSZZHDJ = false;
        /// <summary>
        /// 调整方式
        /// </summary>
        private int _intLx = 0;
        /// <summary>
        /// 调整项目
        /// </summary>
        private List<bool> _ListSet;
        /// <summary>
        /// 工程树数据
        /// </summary>
        private ObservableCollection<ZaoJia_Property> _ListXmtree;
        /// <summary>
        /// 行索引
        /// </summary>
        private int _frozRowIndex = -1;
        /// <summary>
        ///  筛选范围
        /// </summary>
        private List<bool> _ListFilter = new List<bool>();
        #endregion

        #region 属性
        public ListCollectionView ListZhysView
        {
            get { return _ListZhysView; }
            set
            {
                if (_ListZhysView == value) return;
                _ListZhysView = value;
                OnPropertyChanged("ListZhysView");
            }
        }

        /// <summary>
        /// Outside single-project mode RefreshList points this at m_xmpro.gGcList itself, so tree
        /// rows and project entries are the same objects. RefreshQfzljScZhys searches it by Lb and
        /// Mc to pick a target project.
        /// </summary>
        public ObservableCollection<ZaoJia_Property> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                if (_ListXmtree == value) return;
                _ListXmtree = value;
                OnPropertyChanged("ListXmtree");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Setup order matters. loadIni restores the limit boxes and match checkboxes before
        /// baseEvent subscribes their handlers, so restoring text fires no FilterList. baseEvent
        /// ends with ChkFilter, which reads the restored checkboxes into _ListFilter before any
        /// comparison can run.
        /// </summary>
        public frmCompareQDKZJViewModel(Views.frmCompareQDKZJ _view, ZaoJia_Property gc)
        {
            m_view = _view;
            m_dwgc = gc;

            ListZhys = new ObservableCollection<CostItem3>();
            ListXmtree = new ObservableCollection<ZaoJia_Property>();
            m_view.fg_FbfxQd.CellFactory = new QdCellFactory(m_view);
            // Starts empty, so matching has nothing to compare until a file is read.
            m_listQdTemp = new List<CostItem3>();
            m_ListZtbFiles = GcFuctionHelper.GetZtbFilters();
            m_strOpenDialogFilter = GcFuctionHelper.GetOpenDialogFilter(m_ListZtbFiles, 3);
            m_view.fg_FbfxQd.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            m_view.fg_FbfxQd.GroupHeaderConverter = new GroupHeaderConverter();
            m_view.fg_FbfxQd.KeyActionEnter = C1.WPF.FlexGrid.KeyAction.Cycle;
            this.m_view.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            loadIni();
            baseEvent();
            // Single-project mode hides the project tree and the Apply button. In that mode KzjDj
            // edits and the multiplier reach the project at once through Isbs. chkXmtz is checked
            // here so that SetDmmcVisible below shows the Dmmc column.
            if (m_view.intlx == 1)
            {
                this.m_view.fgXMTree.Visibility = Visibility.Collapsed;
                this.m_view.CmdApply.Visibility = Visibility.Collapsed;
                this.m_view.chkXmtz.IsChecked = true;
            }
            else
            {
                this.m_view.chkXmtz.IsChecked = false;
            }
            SetDmmcVisible();
        }
        #endregion

        #region 基本事件
        /// <summary>
        /// Wires the control handlers once per instance. The handlers share the row list, the
        /// filter state and _intLx, so many of them end by calling FilterList to keep row
        /// visibility in step with changed prices.
        /// </summary>
        private void baseEvent()
        {
            m_view.Loaded += new RoutedEventHandler(m_view_Loaded);
            m_view.fg_FbfxQd.BeginningEdit += new EventHandler<CellEditEventArgs>(fg_FbfxQd_BeginningEdit);
            m_view.fg_FbfxQd.CellEditEnded += new EventHandler<CellEditEventArgs>(fg_FbfxQd_CellEditEnded);
            m_view.fg_FbfxQd.SelectionChanged += new EventHandler<CellRangeEventArgs>(fg_FbfxQd_SelectionChanged);
            m_view.fg_FbfxQd.DoubleClick += new MouseButtonEventHandler(fg_FbfxQd_DoubleClick);
            m_view.btnBrowser.Click += new RoutedEventHandler(btnBrowser_Click);//浏览
            m_view.ckbFilter.Click += new RoutedEventHandler(ckbFilter_Click);
            m_view.btnToExcel.Click += new RoutedEventHandler(btnToExcel);
            m_view.btnExist.Click += new RoutedEventHandler(btnExit);

            // Both limit boxes and txtJC refilter on every keystroke, while the LostFocus handler
            // corrects an inverted or non-numeric value only when the box is left.
            m_view.txtFloor.TextChanged += new TextChangedEventHandler(TxtChanged);
            m_view.txtCeil.TextChanged += new TextChangedEventHandler(TxtChanged);
            m_view.txtFloor.LostFocus += new RoutedEventHandler(TxtLostFocus);
            m_view.txtCeil.LostFocus += new RoutedEventHandler(TxtLostFocus);
            m_view.txtJC.TextChanged += new TextChangedEventHandler(TxtChanged);
            m_view.txtJC.LostFocus += new RoutedEventHandler(TxtLostFocus);

            // Closing runs before Closed. Closing offers to save KzjDj and may cancel; Closed
            // saves the settings and releases the lists.
            m_view.Closed += new EventHandler(m_view_Closed);
            m_view.Closing += new CancelEventHandler(m_view_Closing);
            m_view.CmdApply.Click += new RoutedEventHandler(CmdApply_Click);
            m_view.fgXMTree.SelectionChanged += new EventHandler<CellRangeEventArgs>(fgXMTree_SelectionChanged);

            m_view.fg_FbfxQd.PreviewKeyDown += new KeyEventHandler(fg_FbfxQd_PreviewKeyDown);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)m_view.MitemTzZhdj).Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(MitemTzZhdj_Click);
            m_view.btnSelTzfs.Click += new RoutedEventHandler(btnSelTzfs_Click);
            m_view.chkXmtz.Click += new RoutedEventHandler(chkXmtz_Click);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)m_view.MitemLock).Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(MitemLock_Click);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)m_view.MitemUnLock).Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(MitemUnLock_Click);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)m_view.MitemClearKzjdj).Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(MitemClearKzj_Click);
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)m_view.MitemRefreshData).Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(MitemRefresh_Click);
            m_view.fg_FbfxQd.ResizedColumn += new EventHandler<CellRangeEventArgs>(fg_FbfxQd_ResizedColumn);
            m_view.chkBackground.Click += new RoutedEventHandler(chkBackground_Click);
            m_view.btnJzFbfx.Click += new RoutedEventHandler(btnJzFbfx_Click);
            this.m_view.Unloaded += GcFuctionHelper.Window_Unloaded;

            // 筛选条件
            m_view.ChkXh.Click += new RoutedEventHandler(ChkXh_Click);
            m_view.ChkBm.Click += new RoutedEventHandler(ChkBm_Click);
            m_view.ChkMc.Click += new RoutedEventHandler(ChkMc_Click);
            m_view.ChkTz.Click += new RoutedEventHandler(ChkTz_Click);
            m_view.ChkDw.Click += new RoutedEventHandler(ChkDw_Click);
            m_view.ChkSl.Click += new RoutedEventHandler(ChkSl_Click);
            ChkFilter();
        }

        /// <summary>
        /// Sets Zhdj of each visible selected row to KzjDj times a factor the user enters; for
        /// example, KzjDj 200 with factor 0.95 gives Zhdj 190. Rows with a KzjDj of 0 and rows
        /// locked by SetLock are left alone.
        /// </summary>
        private void MitemTzZhdj_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            string hs = InputBox.ShowInputBox("要调整的倍数", "调整综合单价倍数:", "0.95");
            decimal c = hs.StringToDecimal();
            // A resulting factor of 0 stops the command, so no price is set to zero.
            if (c == 0) return;
            foreach (var item1 in GetDataItems(m_view.fg_FbfxQd))
            {
                if (item1 == null) continue;
                if (item1.KzjDj == 0) continue;
                if (item1.Zybj == CHIdentification.TH_TrueText) continue;
                item1.Zhdj = item1.KzjDj * c;
                // In single-project mode Isbs writes each new price into the project and replaces
                // the row's Zhdj with the project's recalculated value, before ChkZhdjTs derives
                // Zhhj and Fxfl from it.
                if (m_view.intlx == 1)
                {
                    Isbs(item1);
                }
                ChkZhdjTs(item1);
            }
            // Outside single-project mode the changes stay in ListZhys, and the reminder is shown
            // at most once per window.
            if (m_view.intlx == 2)
            {
                Yqts_ZybzsReXinBuGuan();
            }
            // Marks unapplied changes, so closing in multi-project mode asks before discarding
            // them.
            _isChangeZhdj = true;
            FilterList();
        }

        private void fg_FbfxQd_ResizedColumn(object sender, CellRangeEventArgs e)
        {
        }

        /// <summary>
        /// AutoSizeRows measures every row when chkXmtz is checked and restores default heights
        /// otherwise, so heights follow the Dmmc column being shown or hidden.
        /// </summary>
        private void chkXmtz_Click(object sender, RoutedEventArgs e)
        {
            SetDmmcVisible();
            AutoSizeRows(m_view.fg_FbfxQd);
        }

        /// <summary>
        /// Enter in the KzjDj column commits the edit and moves down one row, staying put on the
        /// last row. In any other column Enter commits and returns focus to the grid. e.Handled is
        /// not set here, so the grid still receives the key.
        /// </summary>
        private void fg_FbfxQd_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            C1FlexGrid dg = sender as C1FlexGrid;
            switch (e.Key)
            {
                case Key.Enter:
                    {
                        if (dg.Rows.Count != 0)
                        {
                            // A row index of -1 means nothing is selected.
                            if (dg.Selection.Row == -1)
                            {
                                return;
                            }

                            string CurrColName = dg.Columns[dg.Selection.Column].BoundPropertyName;

                            switch (CurrColName)
                            {
                                case "KzjDj":
                                    {
                                        dg.FinishEditing(false);//确保以上编辑完成

                                        if (dg.Selection.Row != dg.Rows.Count - 1)
                                        {
                                            int SelIndex = dg.Selection.Row;
                                            dg.Select(SelIndex + 1, dg.Selection.Column, true);
                                        }
                                    }
                                    break;

                                default:
                                    {
                                        dg.FinishEditing(false);//确保以上编辑完成
                                        dg.Focus();
                                        return;
                                    }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 工程树选择变化，表格自动定位到该工程的清单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fgXMTree_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Row indexes below 1 are ignored, so the tree's first row never moves the list. The
            // first ListZhys row whose Jsjc equals the chosen project's GcGuid is that project's
            // first copied item, because RefreshDwgc adds each project's items in one run. The
            // selection then moves one row up from that item, keeping the column, before
            // scrolling.
            C1FlexGrid dg = sender as C1FlexGrid;
            if (dg.Selection.Row < 1) return;
            ZaoJia_Property dwgc = dg.SelectedItem as ZaoJia_Property;
            if (dwgc == null) return;
            CostItem3 item = ListZhys.FirstOrDefault(h => h.Jsjc == dwgc.GcGuid);
            if (item == null) return;
            m_view.fg_FbfxQd.SelectedItem = item;
            m_view.fg_FbfxQd.Select(m_view.fg_FbfxQd.Selection.Row - 1, m_view.fg_FbfxQd.Selection.Column);
            FlexGridExtension.ScrollIntoView(m_view.fg_FbfxQd, m_view.fg_FbfxQd.Selection.Row, m_view.fg_FbfxQd.Selection.Column, false);
        }

        /// <summary>
        /// 重新加载清单数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnJzFbfx_Click(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 行选中自动调整行高
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fg_FbfxQd_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // _frozRowIndex remembers the row measured last. When the selection moves, both the
            // old row and the new row are measured again; nothing happens while the selection
            // stays in the same row.
            C1FlexGrid dg = sender as C1FlexGrid;
            if (_frozRowIndex == e.Row) return;
            FlexGridExtension.AutoSizeRow(dg, _frozRowIndex);
            FlexGridExtension.AutoSizeRow(dg, e.Row);
            _frozRowIndex = e.Row;
        }

        /// <summary>
        /// Closing has already offered to save KzjDj. The settings are written before Dispose drops
        /// ListZhys.
        /// </summary>
        private void m_view_Closed(object sender, EventArgs e)
        {
            SetSet();
            Dispose();
        }

        private void MitemRefresh_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void RefreshData()
        {
            // RefreshList(true) rebuilds the rows from the projects, which reloads KzjDj from
            // project data. It then matches them against m_listQdTemp again, so matched rows take
            // the price from a file loaded earlier.
            m_view.Cursor = System.Windows.Input.Cursors.Wait;
            RefreshList(true);
            m_view.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 双击表格，定位到工程中的清单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fg_FbfxQd_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on either price column does nothing. Elsewhere the row's project is
            // found by Jsjc in gGcList and passed, with the row and the tag Fbfx, to
            // frmCheckGcViewModel.DbDingWei.
            C1FlexGrid dg = sender as C1FlexGrid;
            if (dg.Selection.Row < 0) return;
            if (dg.Selection.Column < 0) return;
            string CurrColName = dg.Columns[dg.Selection.Column].BoundPropertyName;
            if (CurrColName == "Zhdj" || CurrColName == "KzjDj") return;
            CostItem3 tempObj = dg.SelectedItem as CostItem3;
            if (tempObj == null) return;
            ZaoJia_Property dwgc = m_view.m_xmpro.gGcList.FirstOrDefault(h => h.GcGuid == tempObj.Jsjc);
            if (dwgc == null) return;
            frmCheckGcViewModel.DbDingWei(m_view.m_xmpro, dwgc, tempObj, "Fbfx");
        }

        /// <summary>
        /// Keeps txtFloor below txtCeil by moving the other box one unit away, and resets a
        /// non-numeric txtJC to 0. The sender's Name decides the branch, so these names must match
        /// the view's controls. Each correction changes Text, which fires TxtChanged and refilters.
        /// </summary>
        private void TxtLostFocus(object sender, RoutedEventArgs e)
        {
            if ((sender as TextBox).Name == "txtCeil")
            {
                decimal cheal;
                if (decimal.TryParse(m_view.txtFloor.Text, out cheal))
                {
                    // The box that just lost focus is read with StringToDecimal, so non-numeric
                    // text there counts as 0.
                    if (cheal > m_view.txtCeil.Text.StringToDecimal())
                    {
                        MessageBox.Show("筛选率上限必须大于下限，已自动进行调整。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // Example: leaving txtCeil at 5 while txtFloor holds 10 sets txtFloor to
                        // 4. Non-numeric txtFloor text is also replaced by txtCeil minus 1.
                        m_view.txtFloor.Text = (m_view.txtCeil.Text.StringToDecimal() - 1).ToString();
                    }
                }
                else
                {
                    MessageBox.Show("请输入正确的上限值，已自动进行调整。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    m_view.txtFloor.Text = (m_view.txtCeil.Text.StringToDecimal() - 1).ToString();
                }
            }
            if ((sender as TextBox).Name == "txtFloor")
            {
                decimal preal;
                if (decimal.TryParse(m_view.txtCeil.Text, out preal))
                {
                    if (preal < m_view.txtFloor.Text.StringToDecimal())
                    {
                        MessageBox.Show("筛选率下限必须小于上限，已自动进行调整。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // Example: leaving txtFloor at 10 while txtCeil holds 5 sets txtCeil to
                        // 11. Non-numeric txtCeil text becomes txtFloor plus 1.
                        m_view.txtCeil.Text = (m_view.txtFloor.Text.StringToDecimal() + 1).ToString();
                    }
                }
                else
                {
                    MessageBox.Show("请输入正确的下限值，已自动进行调整。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    m_view.txtCeil.Text = (m_view.txtFloor.Text.StringToDecimal() + 1).ToString();
                }
            }
            if ((sender as TextBox).Name == "txtJC")
            {
                decimal PTest;
                if (!decimal.TryParse(m_view.txtJC.Text, out PTest))
                {
                    MessageBox.Show("请输入金额,已默认为0。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    m_view.txtJC.Text = "0";
                }
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_view_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds the rows without matching, because no file has been read yet. ChkZhdjTs still
            // derives Zhhj and Fxfl from the KzjDj stored in each project item, which
            // SaveKzjDjToGc may have written in an earlier session.
            RefreshList(false);
        }

        /// <summary>
        /// The save offer in SaveKzjDjToGc runs first and is not undone when the close is then
        /// cancelled. Only multi-project mode asks about unapplied Zhdj changes; answering No keeps
        /// the window open.
        /// </summary>
        private void m_view_Closing(object sender, CancelEventArgs e)
        {
            SaveKzjDjToGc();
            if (m_view.intlx == 2)
            {
                if (_isChangeZhdj)
                {
                    MessageBoxResult r = MessageBox.Show("是否要退出，不保存数据？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (r == MessageBoxResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// 文件浏览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowser_Click(object sender, RoutedEventArgs e)
        {
            // The dialog result is ignored; an empty FileName after ShowDialog means nothing was
            // chosen. The path is stored and shown only after reading. txtFilePath then decides
            // IsGclExcel and whether SaveKzjDjToGc runs on close.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.FileName = "";
            fileDialog.Filter = "清单文件(" + m_strOpenDialogFilter + ")|" + m_strOpenDialogFilter + "|所有文件(*.*)|*.*";
            fileDialog.FilterIndex = 1;
            fileDialog.Multiselect = false;
            fileDialog.RestoreDirectory = true;
            fileDialog.ShowDialog();
            if (fileDialog.FileName == "") return;

            // Any extension containing zb, compared in lower case, goes through the Excel import
            // window. Everything else, including a name without an extension, is parsed as bid
            // XML. A cancelled import stops before the path is stored.
            if (Path.GetExtension(fileDialog.FileName).ToLower().Contains("zb"))
            {
                if (!(ReceiveExcelFile(fileDialog.FileName))) return;
            }
            else
            {
                ReadZtbFile(fileDialog.FileName);//读取招投标文件
            }

            m_strFilePath = fileDialog.FileName;
            m_view.txtFilePath.Text = m_strFilePath;
            // When the list read from the file holds nothing, matching is skipped and the existing
            // KzjDj values stay as they are.
            if (m_listQdTemp.Count <= 0)
            {
                MessageBox.Show("当前文件显示没有符合条件的清单记录！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // RefreshQfzljScZhys returns false here only when it finds no target project, and it
            // has then already shown its own message.
            bool isOK = RefreshQfzljScZhys();
            if (isOK)
                MessageBox.Show("数据读取完成。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 文件类型是否是工程量Excel文件
        /// </summary>
        /// <returns></returns>
        private bool IsGclExcel()
        {
            // Contains is ordinal and case-sensitive, so only an upper-case .XLSX in the shown
            // path counts as an Excel import.
            if (m_view.txtFilePath.Text.Contains(".XLSX"))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 接收Excel文件内容
        /// </summary>
        /// <param name="fileName"></param>
        private bool ReceiveExcelFile(string fileName)
        {
            // Runs the import window modally in mode 2 for the active unit project. On OK, parent
            // links of the read items are rebuilt and each qualifying item's Cgdw is set by
            // GetZhysLastBh. That is the same derivation RefreshDwgc uses for rows, so the ChkBm
            // match compares like values. On cancel m_listQdTemp is left as it was.
            Views.frmJieShouExcelQDHDE winJSZtb = new Views.frmJieShouExcelQDHDE(2, fileName);
            winJSZtb.dwgc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            winJSZtb.Owner = this.m_view;
            winJSZtb.ShowDialog();

            if (winJSZtb.m_bolOk)
            {
                m_listQdTemp.Clear();
                Models.GcDatas.GcDataArrange.ChuliParentAndChildren(winJSZtb.m_ListZhysRead.ToObservableCollection());

                foreach (CostItem3 item in winJSZtb.m_ListZhysRead)
                {
                    if (GcDataInitial.IsLittleQd(item, false))
                    {
                        item.Cgdw = GcFuctionHelper.GetZhysLastBh(item);
                    }
                }
                m_listQdTemp.AddRange(winJSZtb.m_ListZhysRead);
            }
            return winJSZtb.m_bolOk;
        }

        /// <summary>
        /// Runs from the Closed handler and only drops the two list references; the event handlers
        /// remain attached. Afterwards ListZhys and m_listQdTemp are null, so no handler that reads
        /// them may run later.
        /// </summary>
        public void Dispose()
        {
            this.m_listQdTemp = null;
            this.ListZhys = null;
        }

        /// <summary>
        /// 准备编辑时，存储原始值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fg_FbfxQd_BeginningEdit(object sender, CellEditEventArgs e)
        {
            // Normally only KzjDj can be edited, and not on rows locked by SetLock. Edits in every
            // other column are cancelled, except Zhdj, which can be edited when chkLockKzjRow is
            // unchecked.
            C1FlexGrid dg = sender as C1FlexGrid;
            string CurrColName = dg.Columns[((CellRangeEventArgs)e).Column].BoundPropertyName;
            CostItem3 xml = dg.SelectedItem as CostItem3;
            // The ! applies to the nullable IsChecked first, so the test holds only when the box
            // is explicitly false. A null IsChecked falls through, and the Zhdj edit is cancelled
            // below.
            if (CurrColName == "Zhdj" && !m_view.chkLockKzjRow.IsChecked == true)
            {
                return;
            }
            if (CurrColName != "KzjDj" || xml.Zybj == CHIdentification.TH_TrueText)
            {
                e.Cancel = true;
                return;
            }
            // Stores both prices. CellEditEnded goes on only when the edited KzjDj differs from
            // its stored text.
            _hisZhdj = xml.Zhdj.ToString();
            _hisKzjDj = xml.KzjDj.ToString();
        }

        /// <summary>
        /// Finishing an edit always re-measures the row, then acts only when the price really
        /// changed. A Zhdj change clears txtFilePath, which makes IsGclExcel false and makes
        /// SaveKzjDjToGc skip on close. A KzjDj change goes to the project through Isbs in
        /// single-project mode; otherwise the one-time Apply reminder is shown.
        /// </summary>
        private void fg_FbfxQd_CellEditEnded(object sender, CellEditEventArgs e)
        {
            C1FlexGrid dg = sender as C1FlexGrid;
            FlexGridExtension.AutoSizeRow(dg, dg.Rows[((CellRangeEventArgs)e).Row]);
            CostItem3 xml = dg.SelectedItem as CostItem3;
            string CurrColName = dg.Columns[((CellRangeEventArgs)e).Column].BoundPropertyName;
            // No change to the edited price means there is nothing to recompute or flag.
            if (CurrColName == "KzjDj" ? _hisKzjDj == xml.KzjDj.ToString() : _hisZhdj == xml.Zhdj.ToString()) return;
            switch (CurrColName)
            {
                case "Zhdj":
                    {
                        m_view.txtFilePath.Text = string.Empty;//进行对比文件的数据与当前工程不符需重新选择文件
                    }
                    break;
                case "KzjDj":
                    {
                        if (m_view.intlx == 1)
                        {
                            Isbs(xml);
                        }
                        else
                        {
                            Yqts_ZybzsReXinBuGuan();//用户提示
                        }
                    }
                    break;
                default:
                    break;
            }
            // Zhhj and Fxfl are recomputed before FilterList, so the edited row is hidden at once
            // if its new values no longer meet the limits.
            _isChangeZhdj = true;
            ChkZhdjTs(xml);
            FilterList();
        }

        /// <summary>
        /// 解锁行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MitemUnLock_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Unlocking sets Zybj to an empty string on the same selected rows that locking marks.
            SetLock(false);
        }

        /// <summary>
        /// 锁定行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MitemLock_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            SetLock(true);
        }

        private void TxtChanged(object sender, TextChangedEventArgs e)
        {
            // Filtering follows every keystroke, before TxtLostFocus has checked the value, so
            // partial text is read through StringToDecimal as it stands.
            FilterList();
        }

        private void ckbFilter_Click(object sender, RoutedEventArgs e)
        {
            FilterList();
        }

        /// <summary>
        /// When ckbFilter is checked, the export holds only the visible rows. ListZhys is briefly
        /// replaced by them and the grid is saved. The full list is then restored from the snapshot
        /// taken first, with heights and filtering reapplied. The restore also runs when Save
        /// fails, because that failure is caught, logged and reported.
        /// </summary>
        private void btnToExcel(object sender, RoutedEventArgs e)
        {
            List<CostItem3> ListZhysTemp = ListZhys.ToList();
            // The as cast drops rows whose data item is not a CostItem3, such as group header
            // rows, so only bill rows are kept.
            List<CostItem3> ListFilter = (from row in m_view.fg_FbfxQd.Rows
                                          where row.Visible
                                          select row.DataItem as CostItem3 into m_xml
                                          where m_xml != null
                                          select m_xml).ToList();
            if (m_view.ckbFilter.IsChecked == true)
            {
                ListZhys.Clear();
                ListZhys.AddRange(ListFilter);
            }
            try
            {
                ExcelHelper Helper = new ExcelHelper();
                // The workbook is named after m_dwgc in single-project mode and after the first
                // gGcList entry otherwise; the name goes through GetInvalidPath.
                if (this.m_view.intlx == 1)
                {
                    Helper.Save(m_view.fg_FbfxQd, (m_dwgc.Mc + "_量变.xlsx").GetInvalidPath(), "量化数据");
                }
                else
                {
                    Helper.Save(m_view.fg_FbfxQd, (m_view.m_xmpro.gGcList[0].Mc + "_量变.xlsx").GetInvalidPath(), "量化数据");
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("导出失败，打不开要保存的路径。", "系统提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                GlobalZaoJia.WriteLog("解析数据出错：" + e1.Message);
            }
            if (m_view.ckbFilter.IsChecked == true)
            {
                ListZhys.Clear();
                ListZhys.AddRange(ListZhysTemp);
                AutoSizeFbfxRows();
                FilterList();
            }
        }

        private void btnExit(object sender, RoutedEventArgs e)
        {
            (m_view as Window).Close();
        }

        /// <summary>
        /// 刷新表格显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBackground_Click(object sender, RoutedEventArgs e)
        {
            m_view.fg_FbfxQd.Invalidate();
        }

        /// <summary>
        /// 按筛选率批量调整综合单价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchAdjustZhdj_Click(object sender, RoutedEventArgs e)
        {
            // Needs limits of equal magnitude, such as -5 and 5, because a single rate both
            // selects the rows and sets the factor.
            if (Math.Abs(m_view.txtCeil.Text.StringToDecimal()) != Math.Abs(m_view.txtFloor.Text.StringToDecimal()))
            {
                MessageBox.Show("筛选率绝对值上限和下限不相等，无法批量处理，请先修改筛选确定。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (
                    MessageBox.Show("确定要将筛选出的综合合价比率为-" + m_view.txtFloor.Text + "%的综合单价调整为测试单价", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                    == MessageBoxResult.No
                )
            {
                return;
            }

            // An adjustment mode is required. If none was chosen, the dialog is shown; cancelling
            // it leaves _intLx at 0 and ends the command. Isbs and ApplyZhdj follow the same rule.
            if (_intLx == 0)
            {
                SelectTzfs();
                if (_intLx == 0)
                {
                    return;
                }
            }

            m_view.IsEnabled = false;
            m_view.Cursor = System.Windows.Input.Cursors.Wait;
            // The factor is 1 minus the absolute txtFloor value divided by 100. A floor of -5
            // gives 0.95, so KzjDj 200 becomes Zhdj 190; a floor of 100 or -100 gives 0, and the
            // method stops.
            decimal dcmbs = System.Math.Abs(m_view.txtFloor.Text.StringToDecimal()) / 100;
            decimal bs = 1 - dcmbs;
            if (bs == 0) return;
            // Both bounds come from txtFloor. Under the equal-magnitude rule, its absolute value
            // equals the upper limit when that limit is positive. With a floor of -5, rows with
            // Fxfl of at least 5 or at most -5 are taken.
            decimal dcmCeil = System.Math.Abs(m_view.txtFloor.Text.StringToDecimal());
            decimal dcmFloor = m_view.txtFloor.Text.StringToDecimal();
            ObservableCollection<CostItem3> listUpdate = ListZhys.Where(h => h.Fxfl >= dcmCeil || h.Fxfl <= dcmFloor).ToObservableCollection();//需要调整的数据

            foreach (CostItem3 item in listUpdate)
            {
                if (item == null) continue;
                if (item.KzjDj == 0) continue;
                if (item.Zybj == CHIdentification.TH_TrueText) continue;
                item.Zhdj = item.KzjDj * bs;
                ChkZhdjTs(item);
            }
            // Only the chosen subset is written to the projects; clearing _isChangeZhdj afterwards
            // stops the close prompt.
            ApplyZhdjToGc(listUpdate);
            _isChangeZhdj = false;
            FilterList();
            m_view.IsEnabled = true;
            m_view.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdApply_Click(object sender, RoutedEventArgs e)
        {
            ApplyZhdj();
        }

        private void btnSelTzfs_Click(object sender, RoutedEventArgs e)
        {
            SelectTzfs();
        }

        /// <summary>
        /// 清空对比的招标单价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MitemClearKzj_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Clears the comparison values on every row, hidden and locked rows included, and only
            // in ListZhys. ChkZhdjTs then recomputes Zhhj as Zhdj times Yssl, since KzjDj is 0:
            // Zhdj 190 with Yssl 10 gives 1900, not 0. Once every KzjDj is 0, SaveKzjDjToGc
            // returns early, so the clearing is not written to the projects.
            if (MessageBox.Show("确定要清空对比的招标单价吗？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            foreach (CostItem3 item in ListZhys)
            {
                item.KzjDj = 0;
                item.Zhhj = 0;
                item.Fxfl = 0;
                ChkZhdjTs(item);
            }
            FilterList();
            m_view.fg_FbfxQd.Invalidate();
        }

        private void ChkXh_Click(object sender, RoutedEventArgs e)
        {
            ChkFilter();
        }

        private void ChkBm_Click(object sender, RoutedEventArgs e)
        {
            ChkFilter();
        }

        private void ChkMc_Click(object sender, RoutedEventArgs e)
        {
            ChkFilter();
        }

        private void ChkTz_Click(object sender, RoutedEventArgs e)
        {
            ChkFilter();
        }

        private void ChkDw_Click(object sender, RoutedEventArgs e)
        {
            ChkFilter();
        }

        private void ChkSl_Click(object sender, RoutedEventArgs e)
        {
            ChkFilter();
        }
        #endregion

        #region 查询相关
        /// <summary>
        /// 相似判断
        /// </summary>
        /// <param name="a">文本</param>
        /// <param name="b">相似的文本</param>
        /// <returns>true:相似</returns>
        private bool Similar(string a, string b)
        {
            // Each Replace removes non-overlapping pairs of the given character, so a run of two
            // or four vanishes while a run of three keeps one. Both strings are then trimmed and
            // compared exactly, with case mattering.
            a = a.Replace((((((char)0x20) + "") + ((char)0x20)) + ""), "");
            a = a.Replace((((((char)0xa0) + "") + ((char)0xa0)) + ""), "");
            b = b.Replace((((((char)0x20) + "") + ((char)0x20)) + ""), "");
            b = b.Replace((((((char)0xa0) + "") + ((char)0xa0)) + ""), "");
            return a.Trim() == b.Trim();
        }

        /// <summary>
        /// The index order is fixed, and IsSame depends on it: ChkXh for Xh, ChkBm for Cgdw, ChkMc
        /// for Mc, ChkTz for Qdtz, ChkDw for Dw, ChkSl for Yssl. A box counts only when it is
        /// visible and checked, so hidden boxes never narrow the match. Every change reruns
        /// matching.
        /// </summary>
        private void ChkFilter()
        {
            _ListFilter.Clear();
            _ListFilter.Add(chkFilter(m_view.ChkXh));
            _ListFilter.Add(chkFilter(m_view.ChkBm));
            _ListFilter.Add(chkFilter(m_view.ChkMc));
            _ListFilter.Add(chkFilter(m_view.ChkTz));
            _ListFilter.Add(chkFilter(m_view.ChkDw));
            _ListFilter.Add(chkFilter(m_view.ChkSl));
            RefreshQfzljScZhys();
        }

        /// <summary>
        /// With any box counted, every counted field must match, and the first mismatch returns
        /// false. With none counted, the Bh text and Yssl must both match. Yssl uses decimal
        /// equality, so 10 and 10.00 count as equal; the text fields go through Similar.
        /// </summary>
        private bool IsSame(CostItem3 left, CostItem3 right)
        {
            bool isSame = true;
            if (_ListFilter.Any(p => p))
            {
                if (_ListFilter[0])
                {
                    isSame = Similar(left.Xh, right.Xh);
                    if (!isSame) return isSame;
                }
                if (_ListFilter[1])
                {
                    isSame = Similar(left.Cgdw, right.Cgdw);
                    if (!isSame) return isSame;
                }
                if (_ListFilter[2])
                {
                    isSame = Similar(left.Mc, right.Mc);
                    if (!isSame) return isSame;
                }
                if (_ListFilter[3])
                {
                    isSame = Similar(left.Qdtz, right.Qdtz);
                    if (!isSame) return isSame;
                }
                if (_ListFilter[4])
                {
                    isSame = Similar(left.Dw, right.Dw);
                    if (!isSame) return isSame;
                }
                if (_ListFilter[5])
                {
                    isSame = left.Yssl == right.Yssl;
                    if (!isSame) return isSame;
                }
            }
            else
            {
                isSame = Similar(left.Bh, right.Bh);
                if (!isSame) return isSame;
                isSame = left.Yssl == right.Yssl;
                if (!isSame) return isSame;
            }
            return true;
        }

        /// <summary>
        /// 检查筛选框的状态
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool chkFilter(CheckBox a)
        {
            return a.Visibility == Visibility.Visible && a.IsChecked == true;
        }
        #endregion

        #region 方法函数
        /// <summary>
        /// 锁定或解锁选中的清单
        /// </summary>
        /// <param name="islock"></param>
        private void SetLock(bool islock)
        {
            // Acts on visible selected rows that pass IsLittleQd. A locked row has Zybj equal to
            // TH_TrueText, which makes the multiplier, the batch adjustment, KzjDj editing and
            // ShuaXinZhdj skip it.
            foreach (CostItem3 item in GetDataItems(m_view.fg_FbfxQd))
            {
                if (GcDataInitial.IsLittleQd(item, false))
                {
                    item.Zybj = islock ? CHIdentification.TH_TrueText : "";
                }
            }
        }

        /// <summary>
        /// 按筛选率和差价合计筛选显示行
        /// </summary>
        private void FilterList()
        {
            // Every row is made visible and repainted first, so unchecking ckbFilter restores all
            // rows. Only an IsChecked of false stops here; a null state still filters.
            foreach (Row row in m_view.fg_FbfxQd.Rows)
            {
                row.Visible = true;
            }
            m_view.fg_FbfxQd.Invalidate();
            if (m_view.ckbFilter.IsChecked == false) return;
            decimal dcmCeil = m_view.txtCeil.Text.StringToDecimal();
            decimal dcmFloor = m_view.txtFloor.Text.StringToDecimal();
            decimal dcmCJHJ = m_view.txtJC.Text.StringToDecimal();
            // A row stays when its Fxfl is at or above txtCeil or at or below txtFloor, and the
            // absolute Zhhj is at least the absolute txtJC. With floor -5, ceiling 5 and txtJC
            // 100: Fxfl 8 with Zhhj -150 shows, Fxfl 3 hides, and Fxfl -10 with Zhhj 50 hides.
            List<CostItem3> listShow = ListZhys.Where(h => (h.Fxfl >= dcmCeil || h.Fxfl <= dcmFloor) && Math.Abs(h.Zhhj) >= Math.Abs(dcmCJHJ)).ToList();
            foreach (Row row in m_view.fg_FbfxQd.Rows)
            {
                // Rows without a CostItem3, such as group headers, keep the visibility set above.
                CostItem3 item = row.DataItem as CostItem3;
                if (item == null) continue;
                if (!listShow.Contains(item))
                {
                    row.Visible = false;
                }
            }
        }

        /// <summary>
        /// 提示修改的综合单价需要应用
        /// </summary>
        private void Yqts_ZybzsReXinBuGuan()
        {
            // _isTSZZHDJ makes the reminder appear once per window instance.
            if (!_isTSZZHDJ)
            {
                _isTSZZHDJ = true;
                MessageBox.Show("修改后的综合单价需点击【应用】后才会更新到工程中。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 修改当前工程中对应清单的综合单价
        /// </summary>
        /// <param name="tempObj"></param>
        private void Isbs(CostItem3 tempObj)
        {
            // Writes one row's Zhdj into the open project, handling only rows with Qdlb 0. The
            // item is found by Ysid in the list reached through m_view.m_ucgc. ModifyUnitPrice
            // moves it from its current price to the row's price using _intLx and _ListSet,
            // recording into a fresh undo object that becomes a single undo entry.
            if (_intLx == 0)
            {
                SelectTzfs();
                if (_intLx == 0)
                {
                    return;
                }
            }
            if (tempObj.Qdlb == 0)
            {
                m_view.m_ucgc.Tab_GC.SelectedIndex = 2;
                m_view.m_ucgc.vm.fbfx.vm.cmd = new UndoRedoData();
                CostItem3 gcItem = m_view.m_ucgc.vm.fbfx.vm.ListZhys.FirstOrDefault(h => h.Ysid == tempObj.Ysid);
                m_view.m_ucgc.vm.fbfx.vm.cmd.AddData(gcItem, Operate.Update, false, NeedCal.None);
                GcFuctionHelper.ModifyUnitPrice(m_view.m_ucgc.vm.Dwgc_property, gcItem, gcItem.Zhdj, tempObj.Zhdj, _intLx, _ListSet, m_view.m_ucgc.vm.fbfx.vm.cmd);
                m_view.m_ucgc.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                // The item is recalculated after gDicIsCal is set and before SaveNewState and the
                // undo insertion.
                m_view.m_ucgc.vm.xmProject_Data.cal.CalQingDanValue(m_view.m_ucgc.vm.Dwgc_property.GcGuid, gcItem);
                m_view.m_ucgc.vm.fbfx.vm.cmd.SaveNewState();
                m_view.m_ucgc.vm.Dwgc_property.ur.InsertInUnDoRedo(m_view.m_ucgc.vm.fbfx.vm.cmd, "调整综合单价", "", HuanSuan.No);
                // The row takes the project's recalculated Zhdj, so it shows what the project
                // holds rather than the typed target.
                tempObj.Zhdj = gcItem.Zhdj;
            }
        }

        /// <summary>
        /// 查询配置
        /// </summary>
        private void loadIni()
        {
            // Reads nine keys from section ComPareMode of Settings\Config\ComPare.ini under the
            // application folder, reusing one 255-character buffer. An empty value keeps the
            // control's existing setting. SetSet writes IsChecked.ToString(), which is empty for a
            // null state, so such a box keeps its default next time.
            string value = string.Empty;
            StringBuilder sb = new StringBuilder(255);

            DllAPIHelp.GetPrivateProfileString("ComPareMode", "txtFloor", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.txtFloor.Text = value;
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "txtCeil", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.txtCeil.Text = value;
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "txtJC", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.txtJC.Text = value;
            }

            DllAPIHelp.GetPrivateProfileString("ComPareMode", "ChkXh", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.ChkXh.IsChecked = value.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "ChkBm", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.ChkBm.IsChecked = value.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "ChkMc", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.ChkMc.IsChecked = value.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "ChkTz", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.ChkTz.IsChecked = value.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "ChkDw", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.ChkDw.IsChecked = value.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("ComPareMode", "ChkSl", "", sb, 255, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            value = sb.ToString();
            if (!string.IsNullOrEmpty(value))
            {
                m_view.ChkSl.IsChecked = value.StringToBool();
            }
            sb = null;
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SetSet()
        {
            // Writes the same nine keys that loadIni reads; a key or section renamed in one method
            // must change in the other.
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "txtFloor", m_view.txtFloor.Text, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "txtCeil", m_view.txtCeil.Text, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "txtJC", m_view.txtJC.Text, AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");

            DllAPIHelp.WritePrivateProfileString("ComPareMode", "ChkXh", m_view.ChkXh.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "ChkBm", m_view.ChkBm.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "ChkMc", m_view.ChkMc.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "ChkTz", m_view.ChkTz.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "ChkDw", m_view.ChkDw.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
            DllAPIHelp.WritePrivateProfileString("ComPareMode", "ChkSl", m_view.ChkSl.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"Settings\Config\" + "ComPare.ini");
        }

        /// <summary>
        /// 关联调整时显示名称列
        /// </summary>
        private void SetDmmcVisible()
        {
            // Relies on the grid having a column named Dmmc.
            if (m_view.chkXmtz.IsChecked == true)
            {
                m_view.fg_FbfxQd.Columns["Dmmc"].Visible = true;
            }
            else
            {
                m_view.fg_FbfxQd.Columns["Dmmc"].Visible = false;
            }
        }

        /// <summary>
        /// Returns the rows that are both visible and selected, in grid order. Rows hidden by
        /// FilterList are left out even inside a selected range, and rows without a CostItem3 are
        /// skipped.
        /// </summary>
        private List<CostItem3> GetDataItems(C1FlexGrid dg)
        {
            List<CostItem3> ListZhyRow = new List<CostItem3>();
            foreach (var row in dg.Rows)
            {
                if (row.Visible == true && row.Selected == true)
                {
                    if ((row.DataItem as CostItem3) == null) continue;//不接受表外项目
                    ListZhyRow.Add(row.DataItem as CostItem3);
                }
            }
            return ListZhyRow;
        }

        /// <summary>
        /// 刷新界面初始数据
        /// </summary>
        private void RefreshList(bool need = true)
        {
            // Rebuilds ListZhys from project data: only m_dwgc in single-project mode, otherwise
            // every Lb 3 entry of gGcList in list order. A new view grouped by Bz replaces the old
            // one, the rows are sized, and Zhhj and Fxfl are derived for each row. When need is
            // true, the rows are then matched against m_listQdTemp again.
            if (m_view.intlx == 1)
            {
                ListZhys.Clear();
                RefreshDwgc(m_dwgc);
            }
            else
            {
                ListXmtree = m_view.m_xmpro.gGcList;
                ListZhys.Clear();
                // ApplyZhdjToGc and SaveKzjDjToGc select projects with the same Lb 3 filter, so
                // the rows listed and the projects written line up.
                foreach (var item in m_view.m_xmpro.gGcList.Where(h => h.Lb == 3))
                {
                    RefreshDwgc(item);
                }
            }
            var vw = new ListCollectionView(ListZhys);
            // DeferRefresh holds the view's refresh until the grouping is set, so the view
            // regroups once when the using block ends.
            using (vw.DeferRefresh())
            {
                if (vw.GroupDescriptions != null)
                {
                    vw.GroupDescriptions.Clear();
                    vw.GroupDescriptions.Add(new PropertyGroupDescription("Bz"));
                }
            }
            ListZhysView = vw;
            AutoSizeFbfxRows();
            foreach (CostItem3 item in ListZhys)
            {
                ChkZhdjTs(item);
            }
            if (need)
                RefreshQfzljScZhys();
        }

        /// <summary>
        /// 打开单位工程
        /// </summary>
        /// <param name="dwgc"></param>
        private void RefreshDwgc(ZaoJia_Property dwgc)
        {
            // Loads the project data when it is not in memory, and recalculates when gDicIsCal is
            // set. Either failure shows a message and adds no rows for that project.
            if (dwgc.dwgc_data == null)
            {
                if (!ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                {
                    MessageBox.Show("解析数据报错。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            if (dwgc.dwgc_data.gDicIsCal)
            {
                if (!m_view.m_xmpro.cal.CalAll(dwgc.GcGuid, false, false))
                {
                    MessageBox.Show("计算[" + dwgc.Mc + "]时出错啦！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            List<CostItem3> itemlist = new List<CostItem3>();
            // Rows come only from the descendants of the first gDicFbfx item whose Xmlb is 主项,
            // keeping those that pass IsLittleQd. SyncZhdjFromGc and SaveKzjDjToGc also look in
            // gDicDjCsxm when writing back.
            CostItem3 qd = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == CH_Qdlb.主项.ToString());
            if (qd != null)
            {
                ZaoJia.GcDatas.GcFuctionHelper.GetFbcchAllChild(qd, itemlist);
                itemlist = itemlist.Where(h => GcDataInitial.IsLittleQd(h, false)).ToList();
                CostItem3 item = null;
                foreach (CostItem3 item1 in itemlist)
                {
                    item = new CostItem3();
                    item.Jsjc = dwgc.GcGuid;
                    // Bzbh, Bz and Zhmc all take the project's Bm value, with Bz forced to an
                    // empty string rather than null. RefreshQfzljScZhys matches read items against
                    // Bz or Bzbh, and GetZlspFromFile reads one file section per distinct Bz.
                    item.Bzbh = dwgc.GetValue("Bm", "");
                    string s = dwgc.GetValue("Bm", "");
                    item.Bz = string.IsNullOrEmpty(s) ? "" : s;
                    item.Zhmc = dwgc.GetValue("Bm", "");
                    item.Ysid = item1.Ysid;
                    item.Xh = item1.Xh;
                    item.Bh = item1.Bh;

                    // Cgdw is derived by GetZhysLastBh, the same way imported items get theirs, so
                    // the ChkBm match compares like values.
                    item.Cgdw = GcFuctionHelper.GetZhysLastBh(item1);
                    item.Mc = item1.Mc;
                    item.Qdtz = item1.Qdtz;
                    item.Dw = item1.Dw;
                    item.Yssl = item1.Yssl;
                    item.Zhdj = item1.Zhdj;
                    item.KzjDj = item1.KzjDj;
                    item.KzjBl = item1.KzjBl;
                    item.Qdlb = item1.Qdlb;
                    item.Fbcch = item1.Fbcch;
                    ListZhys.Add(item);
                }
            }
            else
            {
                MessageBox.Show("单位工程没有清单数据！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // Data loaded only for this pass is released again when the project is not open, so
            // rows must not hold references into it.
            if (!dwgc.IsDwgcOpen)
            {
                dwgc.dwgc_data.Dispose();
                dwgc.dwgc_data = null;
            }
        }

        /// <summary>
        /// Collects descendants depth-first: each child is added before its own children and before
        /// its next sibling. A with children B (which holds C) and D yields B, C, D.
        /// </summary>
        private void GetAllChildren(CostItem3 parent, List<CostItem3> list)
        {
            if (parent.Children.Count == 0) return;
            foreach (CostItem3 item in parent.Children)
            {
                list.Add(item);
                if (item.Children.Count > 0) GetAllChildren(item, list);
            }
        }

        /// <summary>
        /// 刷新清单表格行高
        /// </summary>
        private void AutoSizeFbfxRows()
        {
            AutoSizeRows(m_view.fg_FbfxQd);
        }

        /// <summary>
        /// 行高自动调整
        /// </summary>
        private void AutoSizeRows(C1FlexGrid grid)
        {
            // A Height of -1 hands the row back to the grid's default height.
            foreach (Row item in grid.Rows)
            {
                if (m_view.chkXmtz.IsChecked == true)
                {
                    FlexGridExtension.AutoSizeRow(grid, item);
                }
                else
                {
                    item.Height = -1;
                }
            }
        }

        /// <summary>
        /// 招投标文件读取
        /// </summary>
        /// <param name="path"></param>
        private void ReadZtbFile(string path)
        {
            // The chosen path serves both as the file to validate and as the file to read. If no
            // XSD is registered for it, or the user declines after a failed schema check, the
            // method returns before m_listQdTemp is cleared.
            string strDzbsid = string.Empty;

            string strDesFile = "";
            strDesFile = path;
            strDzbsid = strDesFile;

            string strXSDFile = BidXmlConverter.GetXsdFilePath(strDesFile, strDzbsid);
            if (strXSDFile == "")
            {
                MessageBox.Show("《" + strDesFile + "》招投标规范信息没有设置，请重新设置", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string strErr = string.Empty;
            if (!HardwareInfo.JiaoYanXML(strDzbsid, strXSDFile, ref strErr))
            {
                if (MessageBox.Show("《" + strErr + "\n\r是否要继续？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }
            try
            {
                // The list is cleared before reading, so a read that throws leaves it empty, and
                // the caller then reports that no rows qualified.
                m_listQdTemp.Clear();
                if (File.Exists(strDzbsid))
                    m_listQdTemp = GetZlspFromFile(strDzbsid);
                else
                    MessageBox.Show("指定的文件不存在！", "系统提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
        }

        /// <summary>
        /// 招投标文件的清单
        /// </summary>
        /// <param name="a"></param>
        private List<CostItem3> GetZlspFromFile(string a)
        {
            //目标文档名
            string strDesFile;
            strDesFile = a;
            try
            {
                List<CostItem3> tempList = new List<CostItem3>();
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(strDesFile);
                // The file's extension is compared case-insensitively with each filter's TbFilter
                // and KzjFilter; with no match the list comes back empty. The matched filter's
                // Level picks the parser in ReadZtbQdList.
                ZtbFilter currFilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(h => Path.GetExtension(strDesFile) != null && (h.TbFilter.ToLower() == Path.GetExtension(strDesFile).ToLower() || h.KzjFilter.ToLower() == Path.GetExtension(strDesFile).ToLower()));
                if (currFilter != null)
                {
                    if (m_view.intlx == 1)
                    {
                        string Xh = "";
                        Xh = m_dwgc.GetValue("Bm", "");
                        ReadZtbQdList(tempList, xmlDocument, Xh, currFilter.Level);
                    }
                    else
                    {
                        // Outside single-project mode, one section is read per distinct Bz among
                        // the current rows, so only sections for listed projects are searched. In
                        // single-project mode the section is named by m_dwgc's Bm value.
                        IEnumerable<string> distinct = ListZhys.Select(h => h.Bz).Distinct();
                        foreach (string s in distinct)
                        {
                            ReadZtbQdList(tempList, xmlDocument, s, currFilter.Level);
                        }
                    }
                }
                return tempList;
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Other errors are wrapped with a message, which ReadZtbFile shows to the user.
                throw new Exception(string.Format("读取招标或全费控文件出错啦，{0}", ex.Message));
            }
        }

        /// <summary>
        /// 获取清单列表
        /// </summary>
        /// <param name="tempList"></param>
        private void ReadZtbQdList(List<CostItem3> tempList, XmlDocument xml, string Bz, int zbtype)
        {
            // Levels 1, 5 and 2 run the same steps and differ only in the parser class and method;
            // any other level adds nothing. The section path puts Bz into an element name, so a Bz
            // of 01 looks up ZTE/ZTB01/DocGCLList under the root. For each call, a template
            // project is loaded fresh from the MbList entry whose Jjyj is Excel, and its
            // gGcList[2] receives the import.
            XmlNode currNode = null;
            if (zbtype == 1)
            {
                currNode = xml.DocumentElement.SelectSingleNode("ZTE/ZTB" + Bz + "/DocGCLList");

                if (currNode != null)
                {
                    string strPath = string.Empty;
                    MubanList m = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(p => p.Jjyj == "Excel");
                    if (m != null)
                    {
                        strPath = DirHelper.DataDir + m.File;
                    }

                    XmProject_Data xm = null;
                    //加载工程
                    if (!GcDatas.GcOpenSave.DeserializeXmProject(strPath, ref xm, true, true, false))
                    {
                        return;
                    }
                    if (!GcDatas.GcOpenSave.DeserializeDWGC(xm.gGcList[2], false, false, true)) return;
                    GcZtb.ClsZhaoTouBiaoXML clsZtb = new GcZtb.ClsZhaoTouBiaoXML(false, true);
                    clsZtb.m_BolJieShouDezc = false;

                    if (!clsZtb.ImportDivisionQuantities(ref currNode, 1, xm.gGcList[2]))
                    {
                        MessageBox.Show("解析" + Bz + "清单文件出错啦！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // Every imported item is tagged with this section's Bz before parent links are
                    // rebuilt, so RefreshQfzljScZhys can match rows section by section.
                    foreach (CostItem3 item in xm.gGcList[2].dwgc_data.gZhys.gDicFbfx)
                    {
                        item.Bz = Bz;
                    }
                    Models.GcDatas.GcDataArrange.ChuliParentAndChildren(xm.gGcList[2].dwgc_data.gZhys.gDicFbfx);
                    foreach (CostItem3 item in xm.gGcList[2].dwgc_data.gZhys.gDicFbfx)
                    {
                        if (GcDataInitial.IsLittleQd(item, false))
                        {
                            item.Cgdw = GcFuctionHelper.GetZhysLastBh(item);
                        }
                    }
                    // Items with an Fbcch of -1 are left out. Items that earlier sections added to
                    // tempList stay there when a later section fails.
                    tempList.AddRange(xm.gGcList[2].dwgc_data.gZhys.gDicFbfx.Where(p => p.Fbcch != -1));
                }
                else
                {
                    MessageBox.Show("《" + Bz + "》没有无法读取清单文件的节点，文档可能被修改。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else if (zbtype == 5)
            {
                // Same steps as level 1, with ClsBBZhaoTouBiaoXML.LoadDivisionItems as the parser;
                // keep the three branches in step when changing one.
                currNode = xml.DocumentElement.SelectSingleNode("ZTE/ZTB" + Bz + "/DocGCLList");

                if (currNode != null)
                {
                    string strPath = string.Empty;
                    MubanList m = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(p => p.Jjyj == "Excel");
                    if (m != null)
                    {
                        strPath = DirHelper.DataDir + m.File;
                    }
                    XmProject_Data xm = null;

                    //加载工程
                    if (!GcDatas.GcOpenSave.DeserializeXmProject(strPath, ref xm, true, true, false))
                    {
                        return;
                    }
                    if (!GcDatas.GcOpenSave.DeserializeDWGC(xm.gGcList[2], false, false, true)) return;
                    GcZtb.ClsBBZhaoTouBiaoXML clsZtb = new GcZtb.ClsBBZhaoTouBiaoXML(false, true);
                    clsZtb.m_BolJieShouDezc = false;
                    if (!clsZtb.LoadDivisionItems(ref currNode, 1, xm.gGcList[2]))
                    {
                        MessageBox.Show("解析" + Bz + "清单文件出错啦！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    foreach (CostItem3 item in xm.gGcList[2].dwgc_data.gZhys.gDicFbfx)
                    {
                        item.Bz = Bz;
                    }
                    Models.GcDatas.GcDataArrange.ChuliParentAndChildren(xm.gGcList[2].dwgc_data.gZhys.gDicFbfx);
                    foreach (CostItem3 item in xm.gGcList[2].dwgc_data.gZhys.gDicFbfx)
                    {
                        if (GcDataInitial.IsLittleQd(item, false))
                        {
                            item.Cgdw = GcFuctionHelper.GetZhysLastBh(item);
                        }
                    }
                    tempList.AddRange(xm.gGcList[2].dwgc_data.gZhys.gDicFbfx.Where(p => p.Fbcch != -1));
                }
                else
                {
                    MessageBox.Show("《" + Bz + "》没有无法读取清单文件的节点，文档可能被修改。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else if (zbtype == 2)
            {
                // Same steps again, parsed by BidXmlConverter.LoadDivisionItems.
                currNode = xml.DocumentElement.SelectSingleNode("ZTE/ZTB" + Bz + "/DocGCLList");

                if (currNode != null)
                {
                    string strPath = string.Empty;
                    MubanList m = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(p => p.Jjyj == "Excel");
                    if (m != null)
                    {
                        strPath = DirHelper.DataDir + m.File;
                    }
                    XmProject_Data xm = null;

                    //加载工程
                    if (!GcDatas.GcOpenSave.DeserializeXmProject(strPath, ref xm, true, true, false))
                    {
                        return;
                    }

                    if (!GcDatas.GcOpenSave.DeserializeDWGC(xm.gGcList[2], false, false, true)) return;

                    GcZtb.BidXmlConverter clsZtb = new GcZtb.BidXmlConverter(false, true);
                    clsZtb.m_BolJieShouDezc = false;
                    if (!clsZtb.LoadDivisionItems(ref currNode, 1, xm.gGcList[2]))
                    {
                        MessageBox.Show("解析" + Bz + "清单文件出错啦！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    foreach (CostItem3 item in xm.gGcList[2].dwgc_data.gZhys.gDicFbfx)
                    {
                        item.Bz = Bz;
                    }
                    Models.GcDatas.GcDataArrange.ChuliParentAndChildren(xm.gGcList[2].dwgc_data.gZhys.gDicFbfx);
                    foreach (CostItem3 item in xm.gGcList[2].dwgc_data.gZhys.gDicFbfx)
                    {
                        if (GcDataInitial.IsLittleQd(item, false))
                        {
                            item.Cgdw = GcFuctionHelper.GetZhysLastBh(item);
                        }
                    }
                    tempList.AddRange(xm.gGcList[2].dwgc_data.gZhys.gDicFbfx.Where(p => p.Fbcch != -1));
                }
                else
                {
                    MessageBox.Show("《" + Bz + "》没有无法读取清单文件的节点，文档可能被修改。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// 与读取的清单对比，取得对比单价
        /// </summary>
        private bool RefreshQfzljScZhys()
        {
            // Returns true when m_listQdTemp has items and a comparison ran, and false when it is
            // empty or no target project can be found. FilterList runs in every case except a
            // missing target project.
            bool success = false;
            if (m_listQdTemp.Any())
            {
                bool bol_isGclExcel = IsGclExcel();
                bool bol_selectMore = false;
                string gcguid = string.Empty;
                // Distinct, trimmed Bzbh values of the read items. For an Excel import they decide
                // whether rows are matched across all projects or against a single target.
                List<string> ListGcmc = m_listQdTemp.Where(h => !string.IsNullOrEmpty(h.Bzbh)).Select(h => h.Bzbh.Trim()).Distinct().ToList();

                if (bol_isGclExcel)//Excel文件：多个工程不筛选工程，单个工程对应到当前工程
                {
                    // With more than one value, every row is matched by Qdlb, Bzbh and IsSame.
                    // With one value or none, a single project is chosen: the open one in
                    // single-project mode, or the first Lb 3 entry when m_xmpro is not IsXm.
                    // Otherwise it is the entry whose Mc equals that value, falling back to the
                    // project selected in the tree.
                    if (ListGcmc.Count > 1)
                    {
                        bol_selectMore = true;
                    }
                    else
                    {
                        ZaoJia_Property dwgc = null;

                        if (m_view.intlx == 1)
                        {
                            dwgc = m_view.m_ucgc.vm.Dwgc_property;
                        }
                        else
                        {
                            if (!m_view.m_xmpro.IsXm)
                            {
                                dwgc = ListXmtree.FirstOrDefault(h => h.Lb == 3);
                            }
                            else
                            {
                                if (ListGcmc.Count == 1)
                                {
                                    dwgc = ListXmtree.FirstOrDefault(h => h.Lb == 3 && h.Mc == ListGcmc[0]);
                                }
                                if (dwgc == null)
                                {
                                    if (m_view.fgXMTree.SelectedItem != null)
                                    {
                                        dwgc = m_view.fgXMTree.SelectedItem as ZaoJia_Property;
                                    }
                                }
                            }
                        }
                        if (dwgc != null && dwgc.Lb == 3)
                        {
                            gcguid = dwgc.GcGuid;
                        }
                        // With no target project, the method returns before any KzjDj is cleared.
                        if (string.IsNullOrEmpty(gcguid))
                        {
                            MessageBox.Show("当前打开文档要进见进行工程量调整的工程，可闭线后重试。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                }

                //清除原有的对比数据
                if (bol_isGclExcel)
                {
                    // An Excel import clears comparison values only on rows covered by its Bzbh
                    // values or by the target project, so other projects keep theirs. A bid file
                    // clears every row.
                    foreach (CostItem3 item in ListZhys)
                    {
                        if (ListGcmc.Contains(item.Bzbh) || item.Jsjc == gcguid)
                        {
                            item.KzjDj = 0;
                            item.Zhhj = 0;
                            item.Fxfl = 0;
                        }
                    }
                }
                else
                {
                    foreach (CostItem3 item in ListZhys)
                    {
                        item.KzjDj = 0;
                        item.Zhhj = 0;
                        item.Fxfl = 0;
                    }
                }
                CostItem3 currXml = null;
                //对比，将查询到的综合单价传到相应的地方去
                foreach (CostItem3 item in ListZhys)
                {
                    // Each row takes the Zhdj of the first read item that passes the test;
                    // unmatched rows keep the 0 set above. In single-target Excel mode, rows of
                    // other projects are skipped entirely and keep all their values.
                    currXml = null;
                    if (bol_isGclExcel)
                    {
                        if (bol_selectMore)
                            currXml = this.m_listQdTemp.FirstOrDefault(h => h.Qdlb == item.Qdlb && h.Bzbh == item.Bzbh && IsSame(h, item));
                        else
                        {
                            if (item.Jsjc != gcguid) continue;
                            currXml = this.m_listQdTemp.FirstOrDefault(h => h.Qdlb == item.Qdlb && IsSame(h, item));
                        }
                    }
                    else
                        currXml = this.m_listQdTemp.FirstOrDefault(h => h.Qdlb == item.Qdlb && h.Bz == item.Bz && IsSame(h, item));

                    if (currXml != null)
                    {
                        item.KzjDj = currXml.Zhdj;
                    }
                    ChkZhdjTs(item);
                }
                success = true;
            }
            FilterList();
            m_view.fg_FbfxQd.Invalidate();
            return success;
        }

        /// <summary>
        /// 计算差价合计和偏差率
        /// </summary>
        /// <param name="a"></param>
        private void ChkZhdjTs(CostItem3 a)
        {
            // Zhhj is (Zhdj - KzjDj) times Yssl, rounded to 2 places, and Fxfl is the unrounded
            // percent difference from KzjDj. Zhdj 190, KzjDj 200 and Yssl 10 give Zhhj -100 and
            // Fxfl -5. A KzjDj of 0 or less gives Fxfl 0 and a Zhhj of Zhdj times Yssl.
            a.Zhhj = MathExtension.Round((a.Zhdj - a.KzjDj) * a.Yssl, 2);
            if (a.KzjDj > 0) a.Fxfl = (a.Zhdj - a.KzjDj) / a.KzjDj * 100; else a.Fxfl = 0;
        }

        /// <summary>
        /// 应用调整后的综合单价到工程
        /// </summary>
        private void ApplyZhdj()
        {
            // Applies every row to the projects, hidden rows included. It refuses when every KzjDj
            // is 0, asks for confirmation, and needs an adjustment mode, showing the dialog if
            // none is set. _isChangeZhdj is cleared only when ApplyZhdjToGc returns without
            // throwing.
            if (ListZhys.All(h => h.KzjDj == 0))
            {
                ExpMessageBox.Show(null, "当前数据都是经济标数据，无须调整，以免影响算量数据的正确性！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                return;
            }
            if (MessageBox.Show("确定要清空作标显示用的招标单价和空规费税数据吗？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                == MessageBoxResult.No
                )
            {
                return;
            }
            if (_intLx == 0)
            {
                SelectTzfs();
                if (_intLx == 0)
                {
                    return;
                }
            }
            try
            {
                this.m_view.IsEnabled = false;
                m_view.Cursor = System.Windows.Input.Cursors.Wait;
                //单价调整
                ApplyZhdjToGc(ListZhys);
                FilterList();
                this.m_view.IsEnabled = true;
                m_view.Cursor = System.Windows.Input.Cursors.Arrow;
                _isChangeZhdj = false;
                ExpMessageBox.Show(null, "作标考虑单价和空规费税调整完成。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
            }
            catch (Exception ex)
            {
                this.m_view.IsEnabled = true;
                ExpMessageBox.Show(null, "在调整作业标考虑单价过程出现报错" + ex.Message + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                return;
            }
            finally
            {
                // IsEnabled is restored here as well, so the window is usable again however the
                // try block ends.
                this.m_view.IsEnabled = true;
            }
        }

        /// <summary>
        /// 综合单价调整到工程
        /// </summary>
        /// <param name="ListZhysTemp"></param>
        private void ApplyZhdjToGc(ObservableCollection<CostItem3> ListZhysTemp)
        {
            // Chooses projects the same way as SaveKzjDjToGc. For each project the steps run in
            // order: load data if needed, call ur.Clear(), write changed prices, run CalAll, read
            // the recalculated Zhdj back into the rows, and refresh an open project view. A
            // project that is not open is then saved and its data released. A load failure ends
            // the whole loop.
            List<ZaoJia_Property> ListGc = new List<ZaoJia_Property>();
            if (m_view.intlx == 1)
            {
                ListGc = m_view.m_xmpro.gGcList.Where(p => p.Lb == 3 && p.GcGuid == m_view.m_ucgc.vm.Dwgc_property.GcGuid).ToList();
            }
            else
            {
                ListGc = m_view.m_xmpro.gGcList.Where(p => p.Lb == 3).ToList();
            }
            foreach (ZaoJia_Property itemGc in ListGc)
            {
                if (itemGc.dwgc_data == null)
                {
                    if (!ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(itemGc, false, false, true))
                    {
                        return;
                    }
                }
                //清空undoRecord
                itemGc.ur.Clear();
                ShuaXinZhdj(itemGc, ListZhysTemp);

                // CalAll must come before SyncZhdjFromGc, so the rows receive recalculated prices.
                m_view.m_xmpro.cal.CalAll(itemGc.GcGuid, false, false);
                //使清单的综合单价与工程联动
                SyncZhdjFromGc(itemGc);

                //保存
                Views.ucGongChengView ucgc = OperateView.GetGongChengView(m_view.m_xmpro, itemGc);
                if (ucgc != null)
                {
                    ucgc.vm.ShuaXinGcData(itemGc);
                }
                if (!itemGc.IsDwgcOpen)
                {
                    ZaoJia.GcDatas.GcOpenSave.SerializeDWGC(m_view.m_xmpro, itemGc, false, false, true);
                    if (itemGc.dwgc_data != null)
                        itemGc.dwgc_data.Dispose();
                    itemGc.dwgc_data = null;
                }
            }
        }

        /// <summary>
        /// 选择调整方式
        /// </summary>
        private void SelectTzfs()
        {
            // Cancelling leaves _intLx and _ListSet as they were, so callers check _intLx again
            // afterwards. On OK both are replaced and TxtTzfs describes the choice. Mode 2 reads
            // five flags: with flags 0 and 2 set, the text becomes 按项目调整：人工 机械.
            Views.frmZhHDJFT frm = new Views.frmZhHDJFT();
            frm.Owner = m_view;
            frm.ShowDialog();
            if (!frm.m_bolOk) return;
            _ListSet = new List<bool>();
            _intLx = frm.m_intLx;
            _ListSet.AddRange(frm.m_ListSet);
            frm = null;
            if (_intLx == 1)
            {
                m_view.TxtTzfs.Text = "按系数调整";
            }
            if (_intLx == 2)
            {
                m_view.TxtTzfs.Text = "按项目调整：";
                if (_ListSet[0])
                {
                    m_view.TxtTzfs.Text = m_view.TxtTzfs.Text + "人工 ";
                }
                if (_ListSet[1])
                {
                    m_view.TxtTzfs.Text = m_view.TxtTzfs.Text + "材料 ";
                }
                if (_ListSet[2])
                {
                    m_view.TxtTzfs.Text = m_view.TxtTzfs.Text + "机械 ";
                }
                if (_ListSet[3])
                {
                    m_view.TxtTzfs.Text = m_view.TxtTzfs.Text + "管理费 ";
                }
                if (_ListSet[4])
                {
                    m_view.TxtTzfs.Text = m_view.TxtTzfs.Text + "利润 ";
                }
            }
        }

        /// <summary>
        /// 综合单价调整
        /// </summary>
        /// <param name="a"></param>
        /// <param name="ListZhysTemp"></param>
        private void ShuaXinZhdj(ZaoJia_Property a, ObservableCollection<CostItem3> ListZhysTemp)
        {
            // Handles only this project's unlocked rows whose item is found by Ysid in gDicFbfx
            // and whose Zhdj differs. When chkInsertDlf is checked and the project price is 0, a
            // child item carrying the new price is inserted. Otherwise a zero project price is
            // skipped, and ModifyUnitPrice adjusts by _intLx and _ListSet with no undo object. For
            // example, project price 0 and row price 50 give a new child at 50 only when the box
            // is checked.
            List<CostItem3> listDlfQd = new List<CostItem3>();
            foreach (var item in ListZhysTemp.Where(p => p.Jsjc == a.GcGuid))
            {
                if (item.Zybj == CHIdentification.TH_TrueText) continue;
                CostItem3 currZhys = a.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == item.Ysid);
                if (currZhys == null) continue;
                decimal newZhdj = item.Zhdj;
                decimal Zhdj = currZhys.Zhdj;
                if (newZhdj == Zhdj) continue;
                if (m_view.chkInsertDlf.IsChecked == true && Zhdj == 0)
                {
                    listDlfQd.Add(currZhys);
                    InsertDlfQd(a, currZhys, newZhdj);
                }
                else
                {
                    if (Zhdj == 0) continue;
                    ZaoJia.GcDatas.GcFuctionHelper.ModifyUnitPrice(a, currZhys, Zhdj, newZhdj, _intLx, _ListSet, null);
                }
            }
            //插入独立费
            if (m_view.chkInsertDlf.IsChecked == true)
            {
                // Parent links are rebuilt first, so RenumberDlfQd finds the new items as children
                // of their bill items.
                Models.GcDatas.GcDataArrange.ChuliParentAndChildrenZhys(a);
                RenumberDlfQd(a, listDlfQd);
            }
        }

        /// <summary>
        /// 在清单下插入独立费子目
        /// </summary>
        private void InsertDlfQd(ZaoJia_Property a, CostItem3 qd, decimal zhdj)
        {
            // The project's Ysid counter is advanced to give the new item a unique id. The item is
            // inserted right after its bill item, in gDicFbfx for Qdlb 0 or gDicDjCsxm for Qdlb 1,
            // and only when that bill item's index is above 0; otherwise nothing is inserted.
            CostItem3 newQd = new CostItem3();
            a.dwgc_data.Ysid++;
            newQd.Ysid = a.dwgc_data.Ysid;
            newQd.Qdlb = qd.Qdlb;
            newQd.Zhdj = zhdj;
            if (newQd.Qdlb == 0 && a.dwgc_data.gZhys.gDicFbfx.IndexOf(qd) > 0)
            {
                a.dwgc_data.gZhys.gDicFbfx.Insert(a.dwgc_data.gZhys.gDicFbfx.IndexOf(qd) + 1, newQd);
            }
            else if (newQd.Qdlb == 1 && a.dwgc_data.gZhys.gDicDjCsxm.IndexOf(qd) > 0)
            {
                a.dwgc_data.gZhys.gDicDjCsxm.Insert(a.dwgc_data.gZhys.gDicDjCsxm.IndexOf(qd) + 1, newQd);
            }
            else
            {
                return;
            }
            // The name is cut at the first line break when that break lies within the first 100
            // characters; otherwise it is passed through Left(100). A name whose first line ends
            // at character 12 keeps those 12 characters.
            string mc = qd.Mc;
            if (mc.Contains("\r\n") && mc.IndexOf("\r\n", StringComparison.Ordinal) < 100)
            {
                mc = mc.Left(mc.IndexOf("\r\n", StringComparison.Ordinal));
            }
            else
            {
                mc = mc.Left(100);
            }
            SetDlfQd(a, newQd, mc, qd.Dw, qd.Yssl, zhdj);
        }

        /// <summary>
        /// 设置独立费子目数据
        /// </summary>
        private void SetDlfQd(ZaoJia_Property a, CostItem3 zm, string mc, string dw, decimal sl, decimal dj)
        {
            // Bh is the placeholder DLF until RenumberDlfQd assigns a number. Line breaks become
            // spaces, and each doubled pair of the two characters Similar strips is replaced by
            // one space.
            zm.Zmlb = "独立费";
            zm.Bh = "DLF";
            zm.Mc = mc.Replace("\r\n", " ");
            zm.Mc = zm.Mc.Replace((((((char)0x20) + "") + ((char)0x20)) + ""), " ");
            zm.Mc = zm.Mc.Replace((((((char)0xa0) + "") + ((char)0xa0)) + ""), " ");
            zm.Zhmc = zm.Mc;
            zm.Zhxs = 1;
            zm.Dw = dw;
            zm.Cgdw = dw;
            zm.Cysl = sl;
            zm.Yssl = sl;
            // Unit prefixes are tested in order of increasing length, and each later match
            // overrides the earlier one. Dw 100m2 with Yssl 3 first gives Cgdw 0m2 and Zhxs 10,
            // then Cgdw m2, Zhxs 100 and Cysl 300.
            if (zm.Dw.Length >= 2 && zm.Dw.Substring(0, 2) == "10")
            {
                zm.Cgdw = zm.Dw.Substring(2, zm.Dw.Length - 2);
                zm.Zhxs = 10;
                zm.Cysl = zm.Yssl * zm.Zhxs;
            }
            if (zm.Dw.Length >= 3 && zm.Dw.Substring(0, 3) == "100")
            {
                zm.Cgdw = zm.Dw.Substring(3, zm.Dw.Length - 3);
                zm.Zhxs = 100;
                zm.Cysl = zm.Yssl * zm.Zhxs;
            }
            if (zm.Dw.Length >= 4 && zm.Dw.Substring(0, 4) == "1000")
            {
                zm.Cgdw = zm.Dw.Substring(4, zm.Dw.Length - 4);
                zm.Zhxs = 1000;
                zm.Cysl = zm.Yssl * zm.Zhxs;
            }
            if (zm.Dw.Length >= 5 && zm.Dw.Substring(0, 5) == "10000")
            {
                zm.Cgdw = zm.Dw.Substring(5, zm.Dw.Length - 5);
                zm.Zhxs = 10000;
                zm.Cysl = zm.Yssl * zm.Zhxs;
            }
            // A nonzero price adds one CostItem with the new item's Ysid, a quantity of 1 and that
            // price, which ChuliDezc then processes; a zero price adds none.
            if (dj != 0)
            {
                CostItem dezc = new CostItem();
                dezc.RcjID = 1;
                dezc.Ysid = zm.Ysid;
                dezc.Bh = zm.Bh;
                dezc.Mc = zm.Zhmc;
                dezc.Dw = dw;
                dezc.Dej = dj;
                dezc.Xxj = dj;
                dezc.RcjLbMx = 0;
                dezc.RcjLb = 2;
                dezc.Sl = 1;
                dezc.Desl = 1;
                SetDezcXxj(a, dezc, dezc.Dej);
                a.dwgc_data.gZhys.gDicDezc.Add(dezc);
                Models.GcDatas.GcDataArrange.ChuliDezc(m_view.m_xmpro, a, zm);
            }
            GcDataInitial.SetFL_FromQfid(m_view.m_xmpro, a, zm, null);
        }

        /// <summary>
        /// 设置定额组成的信息价
        /// </summary>
        private void SetDezcXxj(ZaoJia_Property a, CostItem dezc, decimal xxj)
        {
            // Initialisation runs before Xxj is set, so the two update calls below work from the
            // given price, whatever the initialisers put there.
            if (dezc.Sjfl == 0) Models.GcDatas.GcDataArrange.InitialYgzDezcSjfl(m_view.m_xmpro, dezc);
            Models.GcDatas.GcDataArrange.InitialDezcXxjCsjHsj(dezc);
            List<CostItem> listDezc = new List<CostItem>();
            listDezc.Add(dezc);
            dezc.Xxj = xxj;
            Models.GcDatas.GcDataArrange.UpdateOneDezcYgzdj(m_view.m_xmpro, a, dezc, 0);
            Models.GcDatas.GcDataArrange.SetYgzDej(m_view.m_xmpro, a, listDezc, false);
        }

        /// <summary>
        /// 独立费子目重新编号
        /// </summary>
        private void RenumberDlfQd(ZaoJia_Property a, List<CostItem3> listDlfQd)
        {
            // Numbers every child of the bill items that received an insert. Numbering continues
            // from the highest number among the other 独立费 or 补充 items in gDicFbfx, gDicDjCsxm and
            // gDicZjCsxm. Children equal in Zhmc, Dw and Zhdj share one number. If the highest is
            // 6, two identical children both become DLF0007 and a different third one becomes
            // DLF0008.
            int maxBh = 0;
            bool isFound = false;
            List<CostItem3> listBh = new List<CostItem3>();
            IEnumerable<CostItem3> listAll = a.dwgc_data.gZhys.gDicFbfx.Union(a.dwgc_data.gZhys.gDicDjCsxm).Union(a.dwgc_data.gZhys.gDicZjCsxm);
            List<CostItem3> listDlfUpdate = new List<CostItem3>();
            listDlfQd.ForEach(h => listDlfUpdate.AddRange(h.Children));
            List<CostItem3> listOther = listAll.Where(h => h.Zmlb == "独立费" || h.Zmlb == "补充").Except(listDlfUpdate).ToList();
            if (listOther.Any())
            {
                maxBh = listOther.Select(h => ParseBhNumber(h.Bh)).Max();
            }
            foreach (CostItem3 itemzm in listDlfUpdate)
            {
                isFound = false;
                foreach (CostItem3 itemBh in listBh)
                {
                    if (itemzm.Zhmc == itemBh.Zhmc && itemzm.Dw == itemBh.Dw && itemzm.Zhdj == itemBh.Zhdj)
                    {
                        itemzm.Bh = itemBh.Bh;
                        isFound = true;
                        break;
                    }
                }
                if (!isFound)
                {
                    maxBh++;
                    itemzm.Bh = "DLF" + PadBh(maxBh.ToString());
                    CostItem3 newBh = new CostItem3();
                    newBh.Bh = itemzm.Bh;
                    newBh.Zhmc = itemzm.Zhmc;
                    newBh.Dw = itemzm.Dw;
                    newBh.Zhdj = itemzm.Zhdj;
                    listBh.Add(newBh);
                }
                // CostItem records with this Ysid, no PbParent and a Bh starting with DLF get the
                // same Bh.
                foreach (CostItem dezc in a.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == itemzm.Ysid && h.PbParent == null))
                {
                    if (dezc.Bh.StartsWith("DLF"))
                    {
                        dezc.Bh = itemzm.Bh;
                    }
                }
            }
        }

        /// <summary>
        /// 取编号中的序号
        /// </summary>
        private int ParseBhNumber(string bh)
        {
            // Strips DLF and hyphens before MingChengChuLi and StringToInt, so DLF-0012 is reduced
            // to 0012 first.
            bh = bh.Trim();
            bh = bh.Replace("DLF", "");
            bh = bh.Replace("-", "");
            bh = HardwareInfo.MingChengChuLi(bh);
            return bh.StringToInt();
        }

        /// <summary>
        /// 序号补足位数
        /// </summary>
        private string PadBh(string no)
        {
            // Left-pads to four digits: 7 becomes 0007 and 123 becomes 0123. Five or more digits
            // pass through unchanged.
            try
            {
                switch (no.Length)
                {
                    case 1:
                        return "000" + no;
                    case 2:
                        return "00" + no;
                    case 3:
                        return "0" + no;
                    default:
                        return no;
                }
            }
            catch (Exception)
            {
                return no;
            }
        }

        /// <summary>
        /// 从工程取回调整后的综合单价
        /// </summary>
        /// <param name="a"></param>
        private void SyncZhdjFromGc(ZaoJia_Property a)
        {
            // Reads back from gDicFbfx and gDicDjCsxm by Ysid; rows with no matching item keep
            // their values.
            foreach (CostItem3 item in ListZhys.Where(h => h.Jsjc == a.GcGuid))
            {
                CostItem3 gcItem = a.dwgc_data.gZhys.gDicFbfx.Union(a.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(h => h.Ysid == item.Ysid);
                if (gcItem != null)
                {
                    item.Zhdj = gcItem.Zhdj;
                    ChkZhdjTs(item);
                }
            }
        }

        /// <summary>
        /// 关闭时将对比的招标单价写回工程
        /// </summary>
        private void SaveKzjDjToGc()
        {
            // Runs from Closing and does nothing when every KzjDj is 0 or txtFilePath is empty, as
            // a Zhdj edit leaves it. Otherwise it writes each row's KzjDj into the project item
            // with the same Ysid. RefreshDwgc copies that value back into the rows when the window
            // next builds them.
            if (ListZhys.All(h => h.KzjDj == 0)) return;
            if (string.IsNullOrEmpty(m_view.txtFilePath.Text)) return;
            if (MessageBox.Show("是否将对比的招标单价保存到工程中？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }
            try
            {
                this.m_view.IsEnabled = false;
                List<ZaoJia_Property> ListGc = new List<ZaoJia_Property>();
                if (m_view.intlx == 1)
                {
                    ListGc = m_view.m_xmpro.gGcList.Where(p => p.Lb == 3 && p.GcGuid == m_view.m_ucgc.vm.Dwgc_property.GcGuid).ToList();
                }
                else
                {
                    ListGc = m_view.m_xmpro.gGcList.Where(p => p.Lb == 3).ToList();
                }
                foreach (ZaoJia_Property itemGc in ListGc)
                {
                    if (itemGc.dwgc_data == null)
                    {
                        if (!ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(itemGc, false, false, true))
                        {
                            return;
                        }
                    }
                    //清空undoRecord
                    itemGc.ur.Clear();
                    foreach (CostItem3 item in ListZhys.Where(h => h.Jsjc == itemGc.GcGuid))
                    {
                        CostItem3 gcItem = itemGc.dwgc_data.gZhys.gDicFbfx.Union(itemGc.dwgc_data.gZhys.gDicDjCsxm).FirstOrDefault(h => h.Ysid == item.Ysid);
                        if (gcItem == null) return;
                        gcItem.KzjDj = item.KzjDj;
                        if (gcItem.KzjDj != 0)
                        {
                            // KzjBl uses the project item's own Zhdj, not the row's, rounded to
                            // PreDeGLJ places: Zhdj 190 with KzjDj 200 gives -5. A KzjDj of 0
                            // leaves KzjBl unchanged.
                            gcItem.KzjBl = MathExtension.Round((gcItem.Zhdj - gcItem.KzjDj) / gcItem.KzjDj * 100, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                        }
                    }
                    Views.ucGongChengView ucgc = OperateView.GetGongChengView(m_view.m_xmpro, itemGc);
                    if (ucgc != null)
                    {
                        ucgc.vm.ShuaXinGcData(itemGc);
                    }
                    // As in ApplyZhdjToGc, a project that is not open is saved and its data
                    // released, while an open project is only refreshed in its view.
                    if (!itemGc.IsDwgcOpen)
                    {
                        ZaoJia.GcDatas.GcOpenSave.SerializeDWGC(m_view.m_xmpro, itemGc, false, false, true);
                        if (itemGc.dwgc_data != null)
                            itemGc.dwgc_data.Dispose();
                        itemGc.dwgc_data = null;
                    }
                }
                FilterList();
                this.m_view.IsEnabled = true;
                ExpMessageBox.Show(null, "作标考虑单价和空规费税调整完成。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
            }
            catch (Exception ex)
            {
                this.m_view.IsEnabled = true;
                ExpMessageBox.Show(null, "在调整作业标考虑单价过程出现报错" + ex.Message + "！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
            }
            finally
            {
                this.m_view.IsEnabled = true;
            }
        }
        #endregion
    }
}
