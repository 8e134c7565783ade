using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmQDCZViewModel : ModelBase
    {
        /// <summary>
        /// 当前选中的单位工程
        /// </summary>
        static ZaoJia_Property dwgc = null;

        /// <summary>
        /// Static like dwgc, so a reopened window starts from the last project; UpdateLocalData
        /// swaps it for the in-memory instance with the same m_path when one exists in
        /// GlobalZaoJia.LstXm.
        /// </summary>
        static XmProject_Data xmpro = null;

        /// <summary>
        ///当前选中的单位工程
        /// </summary>
        string dwgcGcGuid = "";

        /// <summary>
        /// 当前待复制的清单的名称
        /// </summary>
        string copiedQdMc;

        /// <summary>
        /// 当前待复制的清单的清单特征
        /// </summary>
        string copiedQdtz;

        /// <summary>
        /// 当前待复制的清单的工作内容
        /// </summary>
        string copiedQdGznr;

        /// <summary>
        /// 当前待复制的清单的清单计算规则
        /// </summary>
        string QdJsgz;

        /// <summary>
        /// 主窗体
        /// </summary>
        frmQDCZView view;

        /// <summary>
        /// Main grid view; it supplies Gcproperty, the selected row used on load, ListZhys for
        /// insert positions, and dg_zhys, which is reselected and repainted after a copy.
        /// </summary>
        ucFenBuFxView ucFenbufx;

        /// <summary>
        /// Supplies xmProject_Data on first load, Dwgc_property.DQZY for the warning in
        /// getHzbldoubleFrmString, and gcdataoperrate, which deletes the records tied to removed
        /// child rows.
        /// </summary>
        ucGongChengViewModel ucGongChengView;

        /// <summary>
        /// 当前属性，工程
        /// </summary>
        ZaoJia_Property Gcproperty;

        /// <summary>
        /// 撤销命令
        /// </summary>
        public UndoRedoData cmd;

        /// <summary>
        /// Rows of Gcproperty that pass GcDataInitial.IsLittleQd, bound to fg_CurrentQd; every copy
        /// is taken from or into the row selected here.
        /// </summary>
        ObservableCollection<ZaoJia_GC_Zhys> m_listCurrenQd;

        /// <summary>
        /// Candidate source rows in dwgc for the tbiCZQTQD tab, bound to fg_CZQD and rebuilt by
        /// UpdateCurenCZ whenever the current row, the dwgc or a matching checkbox changes.
        /// </summary>
        List<ZaoJia_GC_Zhys> m_listCZQD;

        /// <summary>
        /// Children of the row selected in fg_CZQD, bound to fg_SelCZQDDE; all start with IsSel set
        /// to true, and ClickSelectQD refuses to copy when none is still checked.
        /// </summary>
        ObservableCollection<ZaoJia_GC_Zhys> m_listSelectedCZQdDe;

        /// <summary>
        /// Target rows in dwgc for the tbiCopyToqtqdQTQD tab, bound to fg_forSelQD; rows with Fbcch
        /// == -1 are always listed, and their IsSel can be pushed to every row by ClickSelQdTo.
        /// </summary>
        public List<ZaoJia_GC_Zhys> _listCopyedQD;

        /// <summary>
        /// Children of the selected fg_CurrentQd row, bound to fg_CurrentQDDE and used as the copy
        /// source on the tbiCopyToqtqdQTQD tab; they start checked.
        /// </summary>
        ObservableCollection<ZaoJia_GC_Zhys> m_listSelCurrentQDDE;

        /// <summary>
        /// 当前待复制的清单的子目
        /// </summary>
        List<ZaoJia_GC_Zhys> lstAllChildQd;

        /// <summary>
        /// 当前待复制的清单的子目信息
        /// </summary>
        List<ZaoJia_GC_Dezc> listcldetlsec;

        /// <summary>
        /// 当前待复制的清单的清单特征
        /// </summary>
        List<ZaoJia_GC_Qdtz> listqdtz;

        /// <summary>
        /// 当前待复制的清单的清单工作内容
        /// </summary>
        List<ZaoJia_GC_QdGznr> listqdgznr;

        /// <summary>
        /// 当前选中的待复制的施工组织
        /// </summary>
        ZaoJia_GC_Zhys selZhys;

        /// <summary>
        /// Result of GcFuctionHelper.IsDuplicateProject(dwgc, Gcproperty), reset to false before
        /// each dwgc load. When true, a copy passes Qfid from the source parent to the target
        /// through CopyQfid; when false, SetFL_FromQfid sets it on each new Fbcch 0 row.
        /// </summary>
        bool jjcx;

        #region ListCurrentQd
        public ObservableCollection<ZaoJia_GC_Zhys> ListCurrentQd
        {
            get
            {
                return m_listCurrenQd;
            }
            set
            {
                // Setters compare by reference, so assigning the same collection object raises no
                // OnPropertyChanged; a refresh has to hand over a new collection, which every
                // refresh in this class does.
                if (m_listCurrenQd == value)
                    return;
                m_listCurrenQd = value;
                OnPropertyChanged("ListCurrentQd");
            }
        }

        #endregion
        #region ListSelCurrentQDDE
        public ObservableCollection<ZaoJia_GC_Zhys> ListSelCurrentQDDE
        {
            get
            {
                return m_listSelCurrentQDDE;
            }
            set
            {
                if (m_listSelCurrentQDDE == value)
                    return;
                m_listSelCurrentQDDE = value;
                OnPropertyChanged("ListSelCurrentQDDE");
            }
        }

        #endregion
        #region ListCZQD
        public List<ZaoJia_GC_Zhys> ListCZQD
        {
            get
            {
                return m_listCZQD;
            }
            set
            {
                if (m_listCZQD == value)
                    return;
                m_listCZQD = value;
                OnPropertyChanged("ListCZQD");
            }
        }
        #endregion
        #region ListSelectedCZQdDe
        public ObservableCollection<ZaoJia_GC_Zhys> ListSelectedCZQdDe
        {
            get
            {
                return m_listSelectedCZQdDe;
            }
            set
            {
                if (m_listSelectedCZQdDe == value)
                    return;
                m_listSelectedCZQdDe = value;
                OnPropertyChanged("ListSelectedCZQdDe");
            }
        }

        #endregion
        #region ListCopyedQD
        public List<ZaoJia_GC_Zhys> ListCopyedQD
        {
            get
            {
                return _listCopyedQD;
            }
            set
            {
                if (_listCopyedQD == value)
                    return;
                _listCopyedQD = value;
                OnPropertyChanged("ListCopyedQD");
            }
        }

        #endregion
        #region ListSelectedDwgcQd_Data
        public List<ZaoJia_GC_Zhys> ListSelectedDwgcQd_Data { get; set; }

        #endregion

        #region ListShowHasCopyData
        private List<ZaoJia_GC_Zhys> ListShowHasCopyData { get; set; }

        #endregion
        #region ListShowHasCopyDataQDTZ
        private List<ZaoJia_GC_Zhys> ListShowHasCopyDataQDTZ { get; set; }

        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmQDCZViewModel(frmQDCZView _frmQDCZView, ucFenBuFxView _ucFbfxView, ucGongChengViewModel _gcvm)
        {
            cmd = null;
            jjcx = false;

            view = _frmQDCZView;
            ucFenbufx = _ucFbfxView;

            // Taken from the grid's own view model rather than from _gcvm, so the rows listed and
            // edited are the ones ucFenbufx is showing.
            Gcproperty = ucFenbufx.gongchengView.vm.Dwgc_property;

            ucGongChengView = _gcvm;
            ListSelCurrentQDDE = new ObservableCollection<ZaoJia_GC_Zhys>();
            ListSelectedCZQdDe = new ObservableCollection<ZaoJia_GC_Zhys>();
            lstAllChildQd = new List<ZaoJia_GC_Zhys>();
            listcldetlsec = new List<ZaoJia_GC_Dezc>();
            listqdtz = new List<ZaoJia_GC_Qdtz>();
            listqdgznr = new List<ZaoJia_GC_QdGznr>();

            // Handlers are wired before the saved options are applied. Setting IsChecked from code
            // raises no Click, so the three calls at the end apply the restored chkDezm, chkXmtz
            // and chkQdgznr states to the layout by hand.
            AddEvent();
            SetLocalSetForOpen();

            SetFgDefault(view.fg_CurrentQd);
            SetFgDefault(view.fg_CZQD);
            SetFgDefault(view.fg_SelCZQDDE);
            SetFgDefault(view.fg_CurrentQDDE);
            SetFgDefault(view.fg_forSelQD);
            // Overrides the RowRange mode just set by SetFgDefault, leaving fg_CurrentQd as the
            // only grid with cell-range selection.
            view.fg_CurrentQd.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);

            //界面刷新
            ChkDezm_Click();
            ckqdxmtz_Click();
            ckqdgznr_Click();
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 默认设置网格样式
        /// </summary>
        /// <param name="dg"></param>
        void SetFgDefault(C1.WPF.FlexGrid.C1FlexGrid dg)
        {
            // Shared grid setup: row-range selection, user-draggable columns, and a new
            // ZhysCellFactory instance per grid so the grids do not share one factory.
            dg.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            //可拖动
            dg.AllowDragging = C1.WPF.FlexGrid.AllowDragging.Columns;

            dg.CellFactory = new Views.Qdxm.ZhysCellFactory(StringTable.StringLookup.GetString(47592), 1);
        }

        void view_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters: UpdateLocalData selects an entry in cmbSelectGC, which triggers
            // cmbSelectGC_SelectionChanged and then UpdateCurenCZ, and that reads the fg_CurrentQd
            // selection set by UpdateListCurrenQd.
            UpdateListCurrenQd();
            UpdateLocalData();
        }

        /// <summary>
        /// 刷新当前工程的清单列表
        /// </summary>
        void UpdateListCurrenQd()
        {
            // Rebuilt from gDicFbfx each time, so rows inserted by a copy show up after
            // btnRefreshData or the next load.
            ListCurrentQd = Gcproperty.dwgc_data.gZhys.gDicFbfx.Where(m => GcDataInitial.IsLittleQd(m, false)).ToObservableCollection<ZaoJia_GC_Zhys>();

            //重新显示
            NewSetFlexGrideRowsHeght(view.fg_CurrentQd);

            // Preselects the row the main grid has selected; when it is not in the list IndexOf
            // gives -1, and the scroll below runs only if a row ends up selected.
            view.fg_CurrentQd.Select(ListCurrentQd.IndexOf(ucFenbufx.vm.SelZhys), 0);
            if (0 <= view.fg_CurrentQd.Selection.Row)
            {
                view.fg_CurrentQd.ScrollIntoView(view.fg_CurrentQd.Selection.Row, view.fg_CurrentQd.Selection.Column, true);
            }
        }

        bool UpdateLocalData()
        {
            // On first use the project comes from ucGongChengView; after that the static value
            // from an earlier window or from BtnOpenQD_Click is kept.
            if (xmpro == null)
            {
                xmpro = ucGongChengView.xmProject_Data;
            }

            //先查内存
            XmProject_Data xmpRr = GlobalZaoJia.LstXm.FirstOrDefault(m => m.m_path == xmpro.m_path);
            // An instance already open in the application is reused by path, so edits go to the
            // same objects the main window holds instead of to a second copy loaded from disk.
            if (xmpRr != null)
            {
                xmpro = xmpRr;
            }
            else
            {
                // Fills xmpro from the file at its own m_path; on failure the combo keeps its old
                // items and false is returned.
                if (GcDatas.GcOpenSave.DeserializeXmProject(xmpro.m_path, ref xmpro, false, true, false) == false)
                {
                    MessageBox.Show("项目序列化发生错误", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }

            Dictionary<string, string> dwgcdic = new Dictionary<string, string>();
            // Only entries with Lb == 3 are offered. Keys are GcGuid, so two entries with the same
            // GcGuid make Dictionary.Add throw.
            foreach (ZaoJia_Property item in xmpro.gGcList.Where(m => m.Lb == 3))
            {
                dwgcdic.Add(item.GcGuid, item.Mc);
            }

            view.cmbSelectGC.ItemsSource = dwgcdic;

            view.cmbSelectGC.SelectedValuePath = "Key";
            view.cmbSelectGC.DisplayMemberPath = "Value";

            // The static dwgc from an earlier window is reselected when it is still in this
            // project's gGcList, otherwise the first entry is used. Resetting to -1 first makes
            // the following assignment raise SelectionChanged even if the same entry was already
            // selected.
            if (dwgc == null)
            {
                view.cmbSelectGC.SelectedIndex = 0;
            }
            else
            {
                view.cmbSelectGC.SelectedIndex = -1;
                if (xmpro.gGcList.Contains(dwgc))
                    view.cmbSelectGC.SelectedValue = dwgc.GcGuid;
                else
                    view.cmbSelectGC.SelectedIndex = 0;
            }

            // The window title carries the full path of the project being browsed.
            view.ApplicationName = "清单参照【" + xmpro.m_path + "】--BeldeDor.WPF.ZaoJia";

            return true;
        }
        /// <summary>
        /// 选择单位工程
        /// </summary>
        /// <returns></returns>
        private bool GetDwgcSelect()
        {
            // Cleared first, so a failed load leaves jjcx false rather than holding the value from
            // the previous dwgc.
            jjcx = false;

            if (dwgc != null)
            {
                // Data is loaded only when it is not yet in memory; ReleaseSelectedDwgc may later
                // dispose it and set it back to null.
                if (dwgc.dwgc_data == null)
                {
                    if (GcDatas.GcOpenSave.DeserializeDWGC(dwgc, false, false, true) == false)
                    {
                        MessageBox.Show("工程序列化发生错误", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }
            }
            else return false;

            // Worked out after the data is present and before the grids are filled, because every
            // later copy depends on it.
            jjcx = GcFuctionHelper.IsDuplicateProject(dwgc, Gcproperty);

            return UpdateCurenCZ();
        }

        bool UpdateCurenCZ()
        {
            // Rows are resized before the selection is read so the selected row keeps its place on
            // screen.
            view.fg_CurrentQd.AutoSizeRows(0, view.fg_CurrentQd.Rows.Count - 1, 5);

            ZaoJia_GC_Zhys selectedZhys = null;

            if (view.fg_CurrentQd.Selection.Row >= 0)
                selectedZhys = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys;

            if (selectedZhys != null)
            {
                if (dwgc == null)
                    return false;

                if (dwgc.dwgc_data == null)
                    return false;

                // Candidate sources must pass IsHasData against the selected current row, have a
                // non-zero Zhdj, and not be that same object, which happens when dwgc is
                // Gcproperty.
                ListCZQD = dwgc.dwgc_data.gZhys.gDicFbfx.Where(m => IsHasData(selectedZhys, m) && m.Zhdj != 0 &&
                                               !m.Equals(selectedZhys)).ToList();

                NewSetFlexGrideRowsHeght(view.fg_CZQD);

                if (ListCZQD.Count > 0)
                {
                    view.fg_CZQD.Select(0, view.fg_CZQD.Selection.Column);
                }

                // Runs after fg_CZQD has moved to row 0, so the child list follows the first
                // candidate.
                UpdateListSelectedCZQdDe();

                //复制到其他all有效子目列表显示
                ListCopyedQD = dwgc.dwgc_data.gZhys.gDicFbfx.Where(m =>
                               m.Fbcch == -1 ||
                               GcDataInitial.IsLittleQd(m, false) && IsHasData(selectedZhys, m, true) && !m.Equals(selectedZhys)).ToList();

                // In the query above && binds tighter than ||, so rows with Fbcch == -1 are always
                // kept, and the other rows must pass IsLittleQd and the IsHasData filter. All
                // start unchecked so a copy never reaches a target the user did not pick.
                foreach (ZaoJia_GC_Zhys item in ListCopyedQD)
                {
                    item.IsSel = false;
                }

                NewSetFlexGrideRowsHeght(view.fg_forSelQD);

                // Rebuilt from the selected row's Children with each row checked, so by default
                // every child is copied.
                ListSelCurrentQDDE = selectedZhys.Children.ToObservableCollection<ZaoJia_GC_Zhys>();

                foreach (ZaoJia_GC_Zhys item in ListSelCurrentQDDE)
                {
                    item.IsSel = true;
                }

                NewSetFlexGrideRowsHeght(view.fg_CurrentQDDE);
            }
            return true;
        }

        bool IsHasData(ZaoJia_GC_Zhys iQD, ZaoJia_GC_Zhys jSelQD, bool isLittleQd = false)
        {
            // Passes any target row only on the copy-to-other tab when chkShowAllQd is checked;
            // candidate sources on the other tab always go through the rules below.
            if (isLittleQd && view.chkShowAllQd.IsChecked == true)
            {
                return true;
            }

            // CheckBoxClick keeps at most one of the three rules on, so a row is matched by parent
            // code, by Bh, or by Mc; with none on, every row passes. Example: with chkBm12 on, a
            // source with Bh "X1" matches only current rows whose Bh is "X1".
            if (view.chkBm13.IsChecked == true)
            {
                if (GcFuctionHelper.GetZhysParentBh(iQD) != GcFuctionHelper.GetZhysParentBh(jSelQD))
                    return false;
            }
            if (view.chkBm12.IsChecked == true)
            {
                if (iQD.Bh != jSelQD.Bh)
                    return false;
            }
            if (view.chkQdmc.IsChecked == true)
            {
                if (iQD.Mc != jSelQD.Mc)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 显示选中的清单明细子目列表
        /// </summary>
        /// <returns></returns>
        bool UpdateListSelectedCZQdDe()
        {
            // With no row selected in fg_CZQD the child list is emptied, so ClickSelectQD reports
            // that nothing is selected.
            if (view.fg_CZQD.Selection.Row >= 0)
            {
                ZaoJia_GC_Zhys itemCurrent = view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys;

                ListSelectedCZQdDe = itemCurrent.Children.ToObservableCollection<ZaoJia_GC_Zhys>();
                // A row with no child at Fbcch == 0 shows an empty list and the check-all loop is
                // skipped.
                if (!ListSelectedCZQdDe.Any(m => m.Fbcch == 0))
                {
                    ListSelectedCZQdDe.Clear();
                    return true;
                }
                foreach (ZaoJia_GC_Zhys item in ListSelectedCZQdDe)
                {
                    item.IsSel = true;
                }
                NewSetFlexGrideRowsHeght(view.fg_SelCZQDDE);
            }
            else
                ListSelectedCZQdDe.Clear();
            return true;
        }

        /// <summary>
        /// 事件  清单参照--选中工程改变
        /// </summary>
        void cmbSelectGC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReleaseSelectedDwgc(false);

            if (view.cmbSelectGC.SelectedItem != null)
            {
                // Items are KeyValuePair entries, so the GcGuid is found by walking the same
                // dictionary up to SelectedIndex, which keeps the order the combo shows.
                Dictionary<string, string> dwgcdic = view.cmbSelectGC.ItemsSource as Dictionary<string, string>;
                int iS = 0;
                foreach (KeyValuePair<string, string> item in dwgcdic)
                {
                    if (view.cmbSelectGC.SelectedIndex == iS)
                    {
                        dwgcGcGuid = item.Key;
                        break;
                    }
                    iS += 1;
                }

                // The previous dwgc was already released at the top of this handler, before the
                // new one is looked up and loaded.
                dwgc = xmpro.gGcList.Where(m => m.GcGuid == dwgcGcGuid).FirstOrDefault();

                GetDwgcSelect();
            }
        }
        void ChkDezm_Click()
        {
            if (view.chkDezm.IsChecked == true)
            {
                view.GrpBQqqdde.Visibility = System.Windows.Visibility.Visible;
                view.GrpBGlde.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                view.GrpBQqqdde.Visibility = System.Windows.Visibility.Collapsed;
                view.GrpBGlde.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 事件  清单参照--主体清单列表---选择项改变
        /// </summary>
        void fg_ZhtListQd_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            UpdateCurenCZ();
        }

        /// <summary>
        /// 选中窗口中的清单项目
        /// </summary>
        void DouView_SelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            UpdateListSelectedCZQdDe();
        }

        void UnLoaded(object sender, CancelEventArgs e)
        {
            ReleaseSelectedDwgc(true);
            SaveLocalSetForOpen();
        }

        /// <summary>
        /// 释放选中的单位工程，需要时计算并保存
        /// </summary>
        void ReleaseSelectedDwgc(bool saveXm = true)
        {
            if (dwgc != null)
            {
                // When the chosen dwgc is the object being edited in the main window, nothing here
                // is recalculated, saved or disposed, and the project save below is skipped too.
                if (dwgc == this.Gcproperty)
                    return;
                // Only data marked gDicIsCal by a copy is recalculated; if it is not open
                // elsewhere it is written back to disk, disposed and set to null, so GetDwgcSelect
                // reloads it next time.
                if (dwgc.dwgc_data != null && dwgc.dwgc_data.gDicIsCal)
                {
                    xmpro.cal.CalAll(dwgc.GcGuid, false, false);
                    if (!dwgc.IsDwgcOpen)
                    {
                        GcDatas.GcOpenSave.SerializeDWGC(xmpro, dwgc, false, false, true);
                        dwgc.dwgc_data.Dispose();
                        dwgc.dwgc_data = null;
                    }
                }
            }

            // The project file is saved and disposed only when it is not in GlobalZaoJia.LstXm; a
            // project open in the main window is left to that window.
            if (saveXm)
            {
                XmProject_Data xmp = GlobalZaoJia.LstXm.FirstOrDefault(m => m.m_path == xmpro.m_path);
                if (xmp == null)
                {
                    GcDatas.GcOpenSave.SerializeXmProject(xmpro.m_path, xmpro, false, false, false);
                    xmpro.Dispose();
                }
            }
        }

        private void chkBm12_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxClick(view.chkBm12);
        }

        private void chkBm13_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxClick(view.chkBm13);
        }

        private void chkQdmc_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxClick(view.chkQdmc);
        }

        private void chkShowAllQd_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxClick(view.chkShowAllQd);
        }

        private void chkDezm_Click(object sender, RoutedEventArgs e)
        {
            ChkDezm_Click();
        }

        private void chkXmtz_Click(object sender, RoutedEventArgs e)
        {
            ckqdxmtz_Click();
        }

        private void chkQdgznr_Click(object sender, RoutedEventArgs e)
        {
            ckqdgznr_Click();
        }

        private void CheckBoxClick(CheckBox ckb)
        {
            // Makes the three matching rules mutually exclusive: checking one unchecks the other
            // two. chkShowAllQd falls to default and only refreshes.
            switch (ckb.Name.ToLower())
            {
                case "chkbm13": //清单编码专业
                    view.chkQdmc.IsChecked = false;
                    view.chkBm12.IsChecked = false;
                    break;
                case "chkbm12": //清单编码
                    view.chkBm13.IsChecked = false;
                    view.chkQdmc.IsChecked = false;
                    break;
                case "chkqdmc": //清单名称
                    view.chkBm12.IsChecked = false;
                    view.chkBm13.IsChecked = false;
                    break;
                default:
                    break;
            }
            // Every checkbox change rebuilds the candidate lists, so targets checked before the
            // change are lost.
            UpdateCurenCZ();
        }
        /// <summary>
        /// 是否显示   清单项目特征
        /// </summary>
        void ckqdxmtz_Click()
        {
            // Shows or hides the Qdtz column together in the three grids that list parent rows.
            if (view.chkXmtz.IsChecked == true)
            {
                //清单项目特征
                view.fg_CurrentQd.Columns["Qdtz"].Visible = true;
                view.fg_CZQD.Columns["Qdtz"].Visible = true;
                view.fg_forSelQD.Columns["Qdtz"].Visible = true;
            }
            else
            {
                //清单项目特征
                view.fg_CurrentQd.Columns["Qdtz"].Visible = false;
                view.fg_CZQD.Columns["Qdtz"].Visible = false;
                view.fg_forSelQD.Columns["Qdtz"].Visible = false;
            }
        }
        /// <summary>
        ///是否显示  清单工作内容
        /// </summary>
        void ckqdgznr_Click()
        {
            // Shows or hides the QdGznr column in the same three grids as Qdtz.
            if (view.chkQdgznr.IsChecked == true)
            {
                //清单工作内容
                view.fg_CurrentQd.Columns["QdGznr"].Visible = true;
                view.fg_CZQD.Columns["QdGznr"].Visible = true;
                view.fg_forSelQD.Columns["QdGznr"].Visible = true;
            }
            else
            {
                //清单工作内容
                view.fg_CurrentQd.Columns["QdGznr"].Visible = false;
                view.fg_CZQD.Columns["QdGznr"].Visible = false;
                view.fg_forSelQD.Columns["QdGznr"].Visible = false;
            }
        }

        /// <summary>
        ///加载本地保存的界面选项
        /// </summary>
        void SetLocalSetForOpen()
        {
            string strRet = string.Empty;
            StringBuilder str = new StringBuilder(255);

            // Each option is read from section frmQDCZView of Config\Lxb.ini under the application
            // folder, with an empty default; an empty result leaves the checkbox as the view
            // defines it. The same 255-character buffer is reused for every key.
            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "chkBm12", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.chkBm12.IsChecked = MathExtension.StringToBool(strRet);
            }

            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "chkQdmc", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
               view.chkQdmc.IsChecked = MathExtension.StringToBool(strRet);
            }

            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "chkDezm", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.chkDezm.IsChecked = MathExtension.StringToBool(strRet);
            }

            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "chkXmtz", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.chkXmtz.IsChecked = MathExtension.StringToBool(strRet);
            }
            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "chkQdgznr", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.chkQdgznr.IsChecked = MathExtension.StringToBool(strRet);
            }

            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "chkGcl", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.chkGcl.IsChecked = MathExtension.StringToBool(strRet);
            }

            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "ckbIsDelYDE", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.ckbIsDelYDE.IsChecked = MathExtension.StringToBool(strRet);
            }

            DllAPIHelp.GetPrivateProfileString("frmQDCZView", "ckbIsRepYQDTZ", "", str, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            strRet = str.ToString();
            if (!string.IsNullOrEmpty(strRet))
            {
                view.ckbIsRepYQDTZ.IsChecked = MathExtension.StringToBool(strRet);
            }

            str = null;
        }


        /// <summary>
        /// 保存本地界面选项
        /// </summary>
        void SaveLocalSetForOpen()
        {
            // Writes bool?.ToString(), so "True" or "False" (empty for null), which
            // SetLocalSetForOpen turns back through MathExtension.StringToBool. chkBm13 and
            // chkShowAllQd are not among the saved keys.
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "chkBm12", view.chkBm12.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "chkQdmc", view.chkQdmc.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "chkDezm", view.chkDezm.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "chkXmtz", view.chkXmtz.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "chkQdgznr", view.chkQdgznr.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "chkGcl", view.chkGcl.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "ckbIsDelYDE", view.ckbIsDelYDE.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
            DllAPIHelp.WritePrivateProfileString("frmQDCZView", "ckbIsRepYQDTZ", view.ckbIsRepYQDTZ.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Lxb.ini");
        }

        /// <summary>
        /// 点击复制，检查选择后复制
        /// </summary>
        void ClickSelectQD(object sender, RoutedEventArgs e)
        {
            // Checks for the tbiCZQTQD tab: a current row must be selected as the target and at
            // least one source child still checked.
            if (view.tbiCZQTQD.IsSelected)
            {
                if (view.fg_CurrentQd.Selection.Row < 0)
                {
                    MessageBox.Show("请选择将要操作的清单！", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                if (!ListSelectedCZQdDe.Any(m => m.IsSel))
                {
                    MessageBox.Show("未选择需要操作的主体清单！", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            // Checks for the tbiCopyToqtqdQTQD tab: a target row selected, at least one target
            // checked and at least one child of the current row checked.
            if (view.tbiCopyToqtqdQTQD.IsSelected)
            {
                if (view.fg_forSelQD.Selection.Row < 0)
                {
                    MessageBox.Show("请选择需要复制的清单！", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                if (!ListCopyedQD.Any(m => m.IsSel))
                {
                    MessageBox.Show("请选择需要复制的清单！", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                if (!ListSelCurrentQDDE.Any(m => m.IsSel))
                {
                    MessageBox.Show("未选择需要复制的主体清单！", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            DealWithCopyClickSelect();
        }

        public void ClickSelQdTo()
        {
            // Acts only when the selected target row has Fbcch == -1; its IsSel then becomes the
            // IsSel of every row in ListCopyedQD, giving a check-all row.
            if (view.fg_forSelQD.Selection.Row < 0)
                return;

            ZaoJia_GC_Zhys itemi = view.fg_forSelQD.Rows[view.fg_forSelQD.Selection.Row].DataItem as ZaoJia_GC_Zhys;

            if (itemi.Fbcch != -1)
                return;

            foreach (ZaoJia_GC_Zhys item in ListCopyedQD)
            {
                item.IsSel = itemi.IsSel;
            }
        }

        /// <summary>
        /// 浏览打开项目或单位工程文件
        /// </summary>
        private Microsoft.Win32.OpenFileDialog GetOpenFDialogSelect()
        {
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();

            fileDialog.FileName = "";
            // Four entries that alternate the GcFileExt and XmFileExt patterns; FilterIndex is
            // 1-based, so 2 preselects the XmFileExt entry. An empty FileName after ShowDialog
            // means the dialog was cancelled.
            fileDialog.Filter = "项目文件 或者 单位工程文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "|项目文件 或者 单位工程文件 |*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|项目文件 或者 单位工程文件 |*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "|项目文件 或者 单位工程文件 |*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
            fileDialog.FilterIndex = 2;
            fileDialog.RestoreDirectory = true;
            fileDialog.ShowDialog();
            return fileDialog;
        }


        /// <summary>
        /// 获取待复制清单下选中的子目
        /// </summary>
        List<ZaoJia_GC_Zhys> GetTargetQdList()
        {
            List<ZaoJia_GC_Zhys> lstDataQDDX = new List<ZaoJia_GC_Zhys>();

            // The source children come from whichever side the tab makes the source: the fg_CZQD
            // row in dwgc, or the fg_CurrentQd row in Gcproperty. Only children still checked are
            // returned.
            if (view.tbiCZQTQD.IsSelected)
            {
                ZaoJia_GC_Zhys itemca = view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys;
                lstDataQDDX = itemca.Children.Where(m => m.IsSel).ToList();
            }
            else if (view.tbiCopyToqtqdQTQD.IsSelected)
            {
                ZaoJia_GC_Zhys itemca = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys;
                lstDataQDDX = itemca.Children.Where(m => m.IsSel).ToList();
            }

            return lstDataQDDX;
        }

        void DealWithCopyClickSelect()
        {
            GetCopySourceData();
            DealWithCopy();
        }

        /// <summary>
        /// 得到选择的定额清单列表，包括人材机和清单特征
        /// </summary>
        void GetCopySourceData()
        {
            // All four lists are cleared first so nothing from the previous copy remains.
            lstAllChildQd.Clear();
            listcldetlsec.Clear();
            listqdtz.Clear();
            listqdgznr.Clear();

            // Replaces the list object just cleared with the newly filtered one.
            lstAllChildQd = GetTargetQdList();

            foreach (ZaoJia_GC_Zhys item in lstAllChildQd)
            {
                // Collects the ListRcj records of every chosen child; DealWithCopy later moves
                // each record to its child's new Ysid.
                listcldetlsec.AddRange(item.ListRcj);
            }

            // Qdtz and QdGznr rows and the parent's Mc, Qdtz, QdGznr and QdJsgz text are gathered
            // only when ckbIsRepYQDTZ is checked; otherwise those lists stay empty and
            // DealWithCopy does not read the text fields.
            if (view.ckbIsRepYQDTZ.IsChecked == true)
            {
                int intSelQdYsid = -1;//被复制项目
                if (view.tbiCZQTQD.IsSelected)
                {
                    ZaoJia_GC_Zhys selQd = view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys;
                    if (selQd != null)
                        intSelQdYsid = selQd.Ysid;
                }
                else if (view.tbiCopyToqtqdQTQD.IsSelected)
                {
                    ZaoJia_GC_Zhys selQdSrc = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys;
                    if (selQdSrc != null)
                        intSelQdYsid = selQdSrc.Ysid;
                }

                // Rows are picked by the source parent's Ysid from the data that holds that
                // parent, dwgc on the first tab and Gcproperty on the second.
                if (view.tbiCZQTQD.IsSelected)
                {
                    listqdtz.AddRange(dwgc.dwgc_data.gZhys.gDicQdtz.Where(o => o.Ysid == intSelQdYsid));
                    listqdgznr.AddRange(dwgc.dwgc_data.gZhys.gDicQdGznr.Where(o => o.Ysid == intSelQdYsid));

                    copiedQdMc = (view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys).Mc;
                    copiedQdtz = (view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys).Qdtz;
                    copiedQdGznr = (view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys).QdGznr;
                    QdJsgz = (view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys).QdJsgz;
                }
                else if (view.tbiCopyToqtqdQTQD.IsSelected)
                {
                    listqdtz.AddRange(Gcproperty.dwgc_data.gZhys.gDicQdtz.Where(o => o.Ysid == intSelQdYsid));
                    listqdgznr.AddRange(Gcproperty.dwgc_data.gZhys.gDicQdGznr.Where(o => o.Ysid == intSelQdYsid));

                    copiedQdMc = (view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys).Mc;
                    copiedQdtz = (view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys).Qdtz;
                    copiedQdGznr = (view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys).QdGznr;
                    QdJsgz = (view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys).QdJsgz;
                }
            }
        }

        void DealWithCopy()
        {
            try
            {
                #region 复制清单到整体工程

                // Old Ysid of each copied child, in copyZhys order, so a position here finds the
                // copied row that replaced an old id.
                List<int> listintysid = new List<int>();

                // Every inserted row; after all inserts its new Ysid values are passed to
                // CalDingEValue.
                List<ZaoJia_GC_Zhys> lstNewZhys = new List<ZaoJia_GC_Zhys>();

                int intIndexRow = 0;

                int droIndex = 0;

                lstNewZhys.Clear();

                GcDataOperate gcDataOperate = new GcDataOperate();

                List<ZaoJia_GC_Zhys> copyZhys = null;
                List<ZaoJia_GC_Dezc> copyDezc = null;
                List<ZaoJia_GC_Qdtz> copyQdtz = null;
                List<ZaoJia_GC_QdGznr> copyQdGznr = null;

                if (view.tbiCZQTQD.IsSelected)
                {
                    bool isKeepGcljss = true;
                    // Gcljss text is kept only when a matching column is visible in QdxmColSet; a
                    // missing entry counts as hidden.
                    ColSet colSet = GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(m => m.Key == StringTable.StringLookup.GetString(119366));
                    if (colSet == null || !colSet.Visible)
                    {
                        isKeepGcljss = false;
                    }

                    // Serialization deep copies give new objects, so the inserted rows and records
                    // share nothing with the source rows, which stay untouched.
                    copyZhys = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Zhys>>(lstAllChildQd);
                    copyDezc = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Dezc>>(listcldetlsec);
                    copyQdtz = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Qdtz>>(listqdtz);
                    copyQdGznr = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_QdGznr>>(listqdgznr);
                    // Records not yet moved to a new Ysid. Example: child A with old Ysid 5 gets
                    // 12 and its records move to 12; child B with old Ysid 12 then searches only
                    // this list and does not take A's records.
                    List<ZaoJia_GC_Dezc> remainDezc = copyDezc.ToList();

                    // One undo entry collects every change of this copy and is pushed after all of
                    // them.
                    cmd = new UndoRedoData(null, Operate.Modify, this.Gcproperty, false, NeedCal.Auto);

                    // Insert point is just below the target parent in ucFenbufx.vm.ListZhys; the
                    // loop below then keeps it in step with gDicFbfx.
                    droIndex = ucFenbufx.vm.ListZhys.IndexOf(view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys) + 1;
                    ZaoJia_GC_Zhys currentQdSelRow = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys;

                    // Replacement is skipped for a target whose Zybj equals the looked-up string.
                    // Old rows are recorded for undo and removed before the copies are added.
                    if (view.ckbIsRepYQDTZ.IsChecked == true && currentQdSelRow.Zybj != StringTable.StringLookup.GetString(68782))
                    {
                        List<ZaoJia_GC_Qdtz> oldQdtz = Gcproperty.dwgc_data.gZhys.gDicQdtz.Where(m => m.Ysid == currentQdSelRow.Ysid).ToList();
                        List<ZaoJia_GC_QdGznr> oldQdGznr = Gcproperty.dwgc_data.gZhys.gDicQdGznr.Where(m => m.Ysid == currentQdSelRow.Ysid).ToList();

                        cmd.AddData(oldQdtz.ToArray(), Operate.Delete, true, NeedCal.No);
                        foreach (ZaoJia_GC_Qdtz item in oldQdtz)
                        {
                            Gcproperty.dwgc_data.gZhys.gDicQdtz.Remove(item);
                        }
                        cmd.AddData(oldQdGznr.ToArray(), Operate.Delete, true, NeedCal.No);
                        foreach (ZaoJia_GC_QdGznr item in oldQdGznr)
                        {
                            Gcproperty.dwgc_data.gZhys.gDicQdGznr.Remove(item);
                        }

                        // Copied rows that belonged to the source parent are moved to the target
                        // parent's Ysid so they attach to the target.
                        foreach (ZaoJia_GC_Qdtz item in copyQdtz.Where(m => m.Ysid == (view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys).Ysid))
                        {
                            item.Ysid = currentQdSelRow.Ysid;
                        }
                        foreach (ZaoJia_GC_QdGznr item in copyQdGznr.Where(m => m.Ysid == (view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys).Ysid))
                        {
                            item.Ysid = currentQdSelRow.Ysid;
                        }

                        Gcproperty.dwgc_data.gZhys.gDicQdtz.AddRange(copyQdtz);
                        cmd.AddData(copyQdtz.ToArray(), Operate.Insert, true, NeedCal.No);
                        Gcproperty.dwgc_data.gZhys.gDicQdGznr.AddRange(copyQdGznr);
                        cmd.AddData(copyQdGznr.ToArray(), Operate.Insert, true, NeedCal.No);

                        // The target is recorded for undo before its Mc, Qdtz, QdGznr and QdJsgz
                        // are overwritten with the values saved in GetCopySourceData.
                        cmd.AddData(currentQdSelRow, Operate.Modify, false, NeedCal.No);
                        currentQdSelRow.Mc = copiedQdMc;
                        currentQdSelRow.Qdtz = copiedQdtz;
                        currentQdSelRow.QdGznr = copiedQdGznr;
                        currentQdSelRow.QdJsgz = QdJsgz;

                        // Takes one fixed message out of StrHasShow and then asks the main grid to
                        // show the Qdtz notes again.
                        ucFenbufx.vm.StrHasShow = ucFenbufx.vm.StrHasShow.Replace("QdGznr清单项目工作内容不要显示，其他均显示！", "");
                        ucFenbufx.vm.ShowQdtzNotes();
                    }

                    //删除当前清单下原有的子目
                    if (view.ckbIsDelYDE.IsChecked == true)
                    {
                        // The existing children are recorded for undo and then removed from
                        // gDicFbfx, and ShanChuDYJL removes the records tied to each.
                        cmd.AddData(currentQdSelRow.Children.ToArray(), Operate.Delete, true, NeedCal.No);
                        foreach (ZaoJia_GC_Zhys item in currentQdSelRow.Children)
                        {
                            this.Gcproperty.dwgc_data.gZhys.gDicFbfx.Remove(item);
                            ucGongChengView.gcdataoperrate.ShanChuDYJL(Gcproperty, item, null);
                        }
                    }

                    // With jjcx true the target parent takes the source's Qfid; with it false
                    // SetFL_FromQfid handles each new row in the loop below.
                    if (jjcx)
                    {
                        ZaoJia_GC_Zhys srcQd = view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem as ZaoJia_GC_Zhys;
                        CopyQfid(srcQd, currentQdSelRow);
                    }

                    //换算系数
                    decimal dHuanSuanBl = GetRgblBybh();

                    // Each copy gets the next value of the data's Ysid counter, so ids never
                    // repeat across copies or later inserts.
                    foreach (ZaoJia_GC_Zhys item in copyZhys)
                    {
                        listintysid.Add(item.Ysid);
                        Gcproperty.dwgc_data.Ysid++;
                        int newYsid = Gcproperty.dwgc_data.Ysid;
                        lstNewZhys.Add(item);

                        List<ZaoJia_GC_Dezc> dezctemplist = remainDezc.Where(m => m.Ysid == item.Ysid).ToList();
                        remainDezc.RemoveAll(m => dezctemplist.Contains(m));
                        foreach (ZaoJia_GC_Dezc dezc in dezctemplist)
                        {
                            dezc.Ysid = newYsid;
                        }

                        item.Ysid = newYsid;
                        // Quantities are scaled by the ratio from GetRgblBybh. Example: Yssl 3
                        // with ratio 2.5 gives 7.5, and with Zhxs 2 Cysl becomes 15, each rounded
                        // to its own precision setting.
                        item.Yssl = MathExtension.Round(item.Yssl * dHuanSuanBl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                        item.Cysl = MathExtension.Round(item.Yssl * item.Zhxs, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeCySl);
                        // Gcljss survives only when the column is shown and the text contains the
                        // looked-up token, which the loop after ChuliParentAndChildrenFbFx
                        // evaluates again.
                        if (!isKeepGcljss || !item.Gcljss.Contains(StringTable.StringLookup.GetString(15754)))
                        {
                            item.Gcljss = "";
                        }
                        // With chkGcl unchecked, quantities and their expression are dropped and
                        // the copies come in with zero amounts.
                        if (view.chkGcl.IsChecked == false)
                        {
                            item.Gcljss = "";
                            item.Yssl = 0;
                            item.Cysl = 0;
                        }
                        item.ListGclJss.Clear();

                        // Inserted at droIndex and moved just below it, so children keep their
                        // order. Example: parent at 7 puts the first child at 8 and the second at
                        // 9.
                        this.Gcproperty.dwgc_data.gZhys.gDicFbfx.Insert(droIndex, item);
                        cmd.AddData(item, Operate.Insert, false, NeedCal.No);

                        SetFL_FromQfid(ucFenbufx.gongchengView.vm.xmProject_Data, item, Gcproperty, cmd);
                        droIndex = this.Gcproperty.dwgc_data.gZhys.gDicFbfx.IndexOf(item) + 1;
                    }

                    // Links point at old Ysid values. A link to a row inside the copied set is
                    // moved to that row's new Ysid, e.g. old ids [5, 6] with row 6 linked to 5
                    // give index 0, so copyZhys[0].Ysid. A link outside the set is cleared with
                    // its Glxs.
                    List<ZaoJia_GC_Zhys> lstGlZhys = copyZhys.Where(m => m.Ysid_Gl != 0 || m.Glxs != 0).ToList();
                    if (lstGlZhys.Any())
                    {
                        foreach (ZaoJia_GC_Zhys item in lstGlZhys)
                        {
                            if (listintysid.IndexOf(item.Ysid_Gl) >= 0)
                            {
                                item.Ysid_Gl = copyZhys[listintysid.IndexOf(item.Ysid_Gl)].Ysid;
                            }
                            else
                            {
                                item.Ysid_Gl = 0;
                                item.Glxs = 0;
                            }
                        }
                    }

                    // The moved records are added only now, after every child has its new Ysid.
                    gcDataOperate.ResetYsidGlAndAdd(Gcproperty, copyDezc);
                    GcDataArrange.ChuliDezc(ucFenbufx.gongchengView.vm.xmProject_Data, ucFenbufx.gongchengView.vm.Dwgc_property, copyZhys.Where(m => m.Fbcch == 0).ToList());
                    GcDataArrange.ChuliParentAndChildrenFbFx(ucFenbufx.gongchengView.vm.Dwgc_property);

                    //在计算父级清单含量后，重新演算
                    foreach (ZaoJia_GC_Zhys item in copyZhys.Where(m => m.Fbcch == 0).ToList())
                    {
                        // After ChuliParentAndChildrenFbFx sets up the parents, rows whose Gcljss
                        // uses the token and whose parent passes IsLittleQd take Cysl from the
                        // expression, and Yssl is worked back as Cysl / Zhxs. This is decimal
                        // division, so a Zhxs of 0 throws and ends in the catch below.
                        if (item.Gcljss.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0
                            && GcDataInitial.IsLittleQd(item.Parent, false))
                        {
                            item.Cysl = getHzbldoubleFrmString(item, item.Gcljss);
                            item.Yssl = item.Cysl / item.Zhxs;
                        }
                    }

                    // The old-id list is reused to hold the new Ysid values, so only the inserted
                    // rows are calculated.
                    listintysid.Clear();
                    foreach (ZaoJia_GC_Zhys item in lstNewZhys)
                    {
                        listintysid.Add(item.Ysid);
                    }
                    ucFenbufx.gongchengView.vm.xmProject_Data.cal.CalDingEValue(ucFenbufx.gongchengView.vm.Dwgc_property.GcGuid, listintysid);
                    // Marks the data as changed; ReleaseSelectedDwgc recalculates and saves a dwgc
                    // only when this flag is set.
                    ucFenbufx.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                    // The new state is taken after all edits, then the whole copy is pushed as one
                    // undo step on the target's ur.
                    cmd.SaveNewState();
                    this.Gcproperty.ur.InsertInUnDoRedo(cmd, StringTable.StringLookup.GetString(92454), "", HuanSuan.No);

                    intIndexRow = ucFenbufx.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(currentQdSelRow);
                    ucFenbufx.dg_zhys.Select(intIndexRow, ucFenbufx.dg_zhys.Selection.Column);
                    // The parent is selected and the grid scrolls to its index plus its Count.
                    ucFenbufx.dg_zhys.ScrollIntoView(intIndexRow + currentQdSelRow.Count, ucFenbufx.dg_zhys.Selection.Column, true);
                }
                else if (view.tbiCopyToqtqdQTQD.IsSelected)
                {
                    // On this tab dwgc is the side that changes, so the undo entry and later the
                    // recalculation belong to dwgc.
                    cmd = new UndoRedoData(null, Operate.Modify, dwgc, false, NeedCal.Auto);

                    List<ZaoJia_GC_Zhys> lstQdxmcopyed = new List<ZaoJia_GC_Zhys>();
                    // Only checked rows that pass IsLittleQd are targets; rows with Fbcch == -1
                    // are skipped.
                    foreach (ZaoJia_GC_Zhys item in ListCopyedQD)
                    {
                        if (item.IsSel && GcDataInitial.IsLittleQd(item, false)
                                    && item.Fbcch != -1)
                        {
                            lstQdxmcopyed.Add(item);
                        }
                    }

                    foreach (ZaoJia_GC_Zhys itemSelQd in lstQdxmcopyed)
                    {
                        #region 每循环前相关的初始化操作
                        listintysid.Clear();

                        // Fresh deep copies on each pass give every target its own objects.
                        // lstNewZhys is not cleared, so it ends up holding the rows inserted under
                        // all targets.
                        copyZhys = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Zhys>>(lstAllChildQd);
                        copyDezc = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Dezc>>(listcldetlsec);
                        copyQdtz = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Qdtz>>(listqdtz);
                        copyQdGznr = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_QdGznr>>(listqdgznr);
                        List<ZaoJia_GC_Dezc> remainDezc = copyDezc.ToList();

                        // Targets keep their position in dwgc's gDicFbfx, so the index is looked
                        // up again for each one after the earlier inserts.
                        droIndex = dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(itemSelQd) + 1;

                        List<ZaoJia_GC_Qdtz> oldQdtz = dwgc.dwgc_data.gZhys.gDicQdtz.Where(m => m.Ysid == itemSelQd.Ysid).ToList();
                        List<ZaoJia_GC_QdGznr> oldQdGznr = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(m => m.Ysid == itemSelQd.Ysid).ToList();
                        #endregion

                        if (view.ckbIsRepYQDTZ.IsChecked == true && itemSelQd.Zybj != StringTable.StringLookup.GetString(68782))
                        {
                            cmd.AddData(oldQdtz.ToArray(), Operate.Delete, true, NeedCal.No);
                            foreach (ZaoJia_GC_Qdtz item in oldQdtz)
                            {
                                dwgc.dwgc_data.gZhys.gDicQdtz.Remove(item);
                            }
                            cmd.AddData(oldQdGznr.ToArray(), Operate.Delete, true, NeedCal.No);
                            foreach (ZaoJia_GC_QdGznr item in oldQdGznr)
                            {
                                dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(item);
                            }

                            foreach (ZaoJia_GC_Qdtz item in copyQdtz.Where(m => m.Ysid == (view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys).Ysid))
                            {
                                item.Ysid = itemSelQd.Ysid;
                            }
                            foreach (ZaoJia_GC_QdGznr item in copyQdGznr.Where(m => m.Ysid == (view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys).Ysid))
                            {
                                item.Ysid = itemSelQd.Ysid;
                            }

                            dwgc.dwgc_data.gZhys.gDicQdtz.AddRange(copyQdtz);
                            cmd.AddData(copyQdtz.ToArray(), Operate.Insert, true, NeedCal.No);
                            dwgc.dwgc_data.gZhys.gDicQdGznr.AddRange(copyQdGznr);
                            cmd.AddData(copyQdGznr.ToArray(), Operate.Insert, true, NeedCal.No);

                            // The target is looked up again in gDicFbfx by Ysid, and that object
                            // is recorded for undo before its text fields are replaced.
                            ZaoJia_GC_Zhys targetQd = dwgc.dwgc_data.gZhys.gDicFbfx.Where(m => GcDataInitial.IsLittleQd(m, false) && m.Ysid == itemSelQd.Ysid).FirstOrDefault();
                            cmd.AddData(targetQd, Operate.Modify, false, NeedCal.No);
                            targetQd.Mc = copiedQdMc;
                            targetQd.Qdtz = copiedQdtz;
                            targetQd.QdGznr = copiedQdGznr;
                            targetQd.QdJsgz = QdJsgz;

                            ucFenbufx.vm.StrHasShow = ucFenbufx.vm.StrHasShow.Replace("QdGznr清单项目工作内容不要显示，其他均显示！", "");
                            ucFenbufx.vm.ShowQdtzNotes();
                        }

                        //删除被复制清单下原有的子目
                        if (view.ckbIsDelYDE.IsChecked == true)
                        {
                            cmd.AddData(itemSelQd.Children.ToArray(), Operate.Delete, true, NeedCal.No);
                            foreach (ZaoJia_GC_Zhys item in itemSelQd.Children)
                            {
                                dwgc.dwgc_data.gZhys.gDicFbfx.Remove(item);
                                ucGongChengView.gcdataoperrate.ShanChuDYJL(dwgc, item, null);
                            }
                        }

                        if (jjcx)
                        {
                            ZaoJia_GC_Zhys srcQd = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys;
                            CopyQfid(srcQd, itemSelQd);
                        }

                        //换算系数
                        decimal dHuanSuanBl = GetRgblBybh1(itemSelQd);

                        foreach (ZaoJia_GC_Zhys item in copyZhys)
                        {
                            listintysid.Add(item.Ysid);
                            dwgc.dwgc_data.Ysid++;
                            int newYsid = dwgc.dwgc_data.Ysid;
                            lstNewZhys.Add(item);

                            List<ZaoJia_GC_Dezc> dezctemplist = remainDezc.Where(m => m.Ysid == item.Ysid).ToList();
                            remainDezc.RemoveAll(m => dezctemplist.Contains(m));
                            foreach (ZaoJia_GC_Dezc dezc in dezctemplist)
                            {
                                dezc.Ysid = newYsid;
                            }

                            item.Ysid = newYsid;
                            item.ListGclJss.Clear();
                            // A ratio of exactly 1 keeps the quantities and Gcljss as they were;
                            // any other ratio rescales them and clears Gcljss. This tab does not
                            // consult chkGcl or the column setting.
                            if (dHuanSuanBl != 1)
                            {
                                item.Yssl = MathExtension.Round(item.Yssl * dHuanSuanBl, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                item.Cysl = MathExtension.Round(item.Yssl * item.Zhxs, GlobalZaoJia.gSet.SoftInfo.Precision.PreDeCySl);
                                item.Gcljss = "";
                            }

                            dwgc.dwgc_data.gZhys.gDicFbfx.Insert(droIndex, item);
                            cmd.AddData(item, Operate.Insert, false, NeedCal.No);

                            // Uses xmpro and dwgc, the project and target being edited, not the
                            // main window's ones.
                            SetFL_FromQfid(xmpro, item, dwgc, cmd);
                            droIndex = dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(item) + 1;
                        }

                        List<ZaoJia_GC_Zhys> lstGlZhys = copyZhys.Where(m => m.Ysid_Gl != 0 || m.Glxs != 0).ToList();
                        if (lstGlZhys.Any())
                        {
                            foreach (ZaoJia_GC_Zhys item in lstGlZhys)
                            {
                                if (listintysid.IndexOf(item.Ysid_Gl) >= 0)
                                {
                                    item.Ysid_Gl = copyZhys[listintysid.IndexOf(item.Ysid_Gl)].Ysid;
                                }
                                else
                                {
                                    item.Ysid_Gl = 0;
                                    item.Glxs = 0;
                                }
                            }
                        }

                        gcDataOperate.ResetYsidGlAndAdd(dwgc, copyDezc);
                        GcDataArrange.ChuliDezc(xmpro, dwgc, copyZhys.Where(m => m.Fbcch == 0).ToList());
                    }

                    // Run once after all targets, then one CalDingEValue call covers every row
                    // inserted under all of them.
                    GcDataArrange.ChuliParentAndChildrenFbFx(dwgc);

                    listintysid.Clear();
                    foreach (ZaoJia_GC_Zhys item in lstNewZhys)
                    {
                        listintysid.Add(item.Ysid);
                    }
                    xmpro.cal.CalDingEValue(dwgc.GcGuid, listintysid);
                    dwgc.dwgc_data.gDicIsCal = true;

                    cmd.SaveNewState();
                    dwgc.ur.InsertInUnDoRedo(cmd, StringTable.StringLookup.GetString(92454), "", HuanSuan.No);

                    if (lstQdxmcopyed.Any())
                    {
                        // Found only when dwgc is the data the main grid shows; otherwise IndexOf
                        // gives -1 and the main grid stays as it is.
                        intIndexRow = ucFenbufx.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(lstQdxmcopyed[0]);
                        if (intIndexRow >= 0)
                        {
                            ucFenbufx.dg_zhys.ScrollIntoView(intIndexRow + lstQdxmcopyed[0].Count, ucFenbufx.dg_zhys.Selection.Column, true);
                            ucFenbufx.dg_zhys.Select(intIndexRow, ucFenbufx.dg_zhys.Selection.Column);
                        }
                    }
                }
                // The main grid is repainted and the target grid rows resized whether the copy
                // changed Gcproperty or dwgc.
                ucFenbufx.dg_zhys.Invalidate();
                NewSetFlexGrideRowsHeght(view.fg_forSelQD);
                MessageBox.Show(StringTable.StringLookup.GetString(92470), "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                #endregion
            }
            catch (Exception ex)
            {
                // A throw at any point, including the two ratio methods, ends the copy here with
                // the exception text in the message.
                MessageBox.Show("复制发生错误！" + ex.Message + ",相关工程文件可能已经被损坏", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 获取人工转换系数
        /// </summary>
        /// <returns></returns>
        decimal GetRgblBybh()
        {
            // Ratio for the tbiCZQTQD tab, from the target row in fg_CurrentQd (pSelectedQD) and
            // the source row in fg_CZQD (pSelectedQD1); both must be selected or it throws. On the
            // other tab it returns 0.
            decimal dblbl = 0;
            ZaoJia_GC_Zhys pSelectedQD = null;

            if (view.fg_CurrentQd.Selection.Row >= 0)
                pSelectedQD = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem
                    as ZaoJia_GC_Zhys;
            else
            {
                pSelectedQD = null;
            }

            if (pSelectedQD == null)
                throw new Exception("未检测到您选择的清单！");

            ZaoJia_GC_Zhys pSelectedQD1 = null;

            if (view.fg_CZQD.Selection.Row >= 0)
            {
                pSelectedQD1 = view.fg_CZQD.Rows[view.fg_CZQD.Selection.Row].DataItem
                    as ZaoJia_GC_Zhys;
            }
            else
            {
                pSelectedQD1 = null;
            }

            if (pSelectedQD1 == null)
                throw new Exception("未检测到您选择的清单！");

            if (view.tbiCZQTQD.IsSelected)
            {
                // Target with IsBzj: source Yssl 0 gives 0, source IsBzj gives 1, otherwise 1 /
                // source Yssl, e.g. source Yssl 4 gives 0.25.
                if (pSelectedQD.IsBzj)
                {
                    if (pSelectedQD1.Yssl == 0)
                    {
                        dblbl = 0;
                    }
                    else if (pSelectedQD1.IsBzj)
                    {
                        dblbl = 1;
                    }
                    else if (!pSelectedQD1.IsBzj)
                    {
                        dblbl = 1 / pSelectedQD1.Yssl;
                    }
                }
                else//数量清单
                {
                    // Target without IsBzj: source Yssl 0 gives 0, source IsBzj gives the target's
                    // Yssl, otherwise target Yssl / source Yssl, e.g. 10 / 4 = 2.5.
                    if (!pSelectedQD.IsBzj)
                    {
                        if (pSelectedQD1.Yssl == 0)
                        {
                            dblbl = 0;
                        }
                        else if (pSelectedQD1.IsBzj)
                        {
                            dblbl = pSelectedQD.Yssl;
                        }
                        else if (!pSelectedQD1.IsBzj)
                        {
                            dblbl = pSelectedQD.Yssl / pSelectedQD1.Yssl;
                        }
                    }
                }
            }

            return dblbl;
        }


        /// <summary>
        /// 获取人工转换系数
        /// </summary>
        /// <returns></returns>
        decimal GetRgblBybh1(ZaoJia_GC_Zhys item1)
        {
            // Ratio for the tbiCopyToqtqdQTQD tab. The source is the selected fg_CurrentQd row
            // (pSelectedQD) and item1 is the target; a source Yssl of 0 gives 0, and on the other
            // tab it returns 0.
            decimal dblbl = 0;

            ZaoJia_GC_Zhys pSelectedQD = null;
            if (view.fg_CurrentQd.Selection.Row >= 0)
                pSelectedQD = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem
                    as ZaoJia_GC_Zhys;
            else
            {
                pSelectedQD = null;
            }

            if (pSelectedQD == null)
                throw new Exception("未检测到您选择的清单！");

            if (view.tbiCopyToqtqdQTQD.IsSelected)
            {
                // Source with IsBzj: a target with IsBzj gives 1, otherwise the target's Yssl,
                // e.g. 6.
                if (pSelectedQD.IsBzj)
                {
                    if (pSelectedQD.Yssl == 0)
                    {
                        dblbl = 0;
                    }
                    else if (item1 != null && item1.IsBzj)
                    {
                        dblbl = 1;
                    }
                    else if (item1 != null && !item1.IsBzj)
                    {
                        dblbl = item1.Yssl;
                    }
                }
                else//数量清单
                {
                    // Source without IsBzj: a target with IsBzj gives 1 / source Yssl, otherwise
                    // target Yssl / source Yssl, e.g. target 10 over source 4 gives 2.5, and
                    // DealWithCopy then rescales every copied child.
                    if (!pSelectedQD.IsBzj)
                    {
                        if (pSelectedQD.Yssl == 0)
                        {
                            dblbl = 0;
                        }
                        else if (item1 != null && item1.IsBzj)
                        {
                            dblbl = 1 / pSelectedQD.Yssl;
                        }
                        else if (item1 != null && !item1.IsBzj)
                        {
                            dblbl = item1.Yssl / pSelectedQD.Yssl;
                        }
                    }
                }
            }

            return dblbl;
        }

        void AddEvent()
        {
            // Loading fills the grids and closing saves options and releases data; the rest routes
            // grid selection, double-clicks, buttons, check-alls and checkboxes to the methods
            // above.
            view.Loaded += new RoutedEventHandler(view_Loaded);
            view.Closing += new System.ComponentModel.CancelEventHandler(UnLoaded);
            view.cmbSelectGC.SelectionChanged += new SelectionChangedEventHandler(cmbSelectGC_SelectionChanged);
            view.fg_CurrentQd.SelectionChanged += new EventHandler<C1.WPF.FlexGrid.CellRangeEventArgs>(fg_ZhtListQd_SelectionChanged);

            view.fg_CurrentQd.DoubleClick += new System.Windows.Input.MouseButtonEventHandler(DataGrid_DoubleClick);

            view.tbcQdcz.SelectionChanged += new SelectionChangedEventHandler(tbcQdcz_SelectionChanged);
            view.fg_CZQD.SelectionChanged += new EventHandler<C1.WPF.FlexGrid.CellRangeEventArgs>(DouView_SelectionChanged);

            view.ckbIsRepYQDTZ.Checked += new RoutedEventHandler(ckbIsRepYQDTZ_Checked);

            view.btnGetWGC.Click += new RoutedEventHandler(BtnOpenQD_Click);
            view.btnCopy.Click += new RoutedEventHandler(ClickSelectQD);
            // The two popup items check or uncheck every row selected in fg_forSelQD.
            view.PopSel.Click += (s, e) => SetForSelQdIsSel(1);
            view.PopNoSel.Click += (s, e) => SetForSelQdIsSel(0);

            view.btnExit.Click += new RoutedEventHandler(Exit_Click);

            view.btnRefreshData.Click += new RoutedEventHandler(btnRefreshData_Click);

            view.chkBm12.Click += new RoutedEventHandler(chkBm12_Click);

            view.chkBm13.Click += new RoutedEventHandler(chkBm13_Click);

            view.chkQdmc.Click += new RoutedEventHandler(chkQdmc_Click);

            view.chkShowAllQd.Click += new RoutedEventHandler(chkShowAllQd_Click);

            view.chkDezm.Click += new RoutedEventHandler(chkDezm_Click);

            view.chkXmtz.Click += new RoutedEventHandler(chkXmtz_Click);

            view.chkQdgznr.Click += new RoutedEventHandler(chkQdgznr_Click);


            view.QdChaXun.TxtSearch.KeyDown += new System.Windows.Input.KeyEventHandler(QdChaXun_PreviewKeyDown);
            view.QdChaXun.BtnChaXun.Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(BtnChaXun_Click);

            // Extra unload handling comes from GcFuctionHelper.Window_Unloaded.
            this.view.Unloaded += new RoutedEventHandler(GcFuctionHelper.Window_Unloaded);
        }

        private void DataGrid_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (view.fg_CurrentQd.Selection.Row < 0)
                return;

            ZaoJia_GC_Zhys iii = view.fg_CurrentQd.Rows[view.fg_CurrentQd.Selection.Row].DataItem as ZaoJia_GC_Zhys;

            if (iii != null)
            {
                int s = ucFenbufx.vm.ListZhys.IndexOf(iii);

                // Selects and scrolls the main grid to the double-clicked row only when its index
                // there is above 0.
                if (s > 0)
                {
                    ucFenbufx.dg_zhys.Select(s, ucFenbufx.dg_zhys.Selection.Column);
                    ucFenbufx.dg_zhys.ScrollIntoView(s, ucFenbufx.dg_zhys.Selection.Column, true);
                }
            }
        }

        private void btnRefreshData_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the current rows from gDicFbfx and then rebuilds every dependent list.
            UpdateListCurrenQd();
            UpdateCurenCZ();
        }

        private void BtnChaXun_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            BtnChaXun();
        }

        public void BtnChaXun()
        {
            foreach (C1.WPF.FlexGrid.Row item in view.fg_CurrentQd.Rows)
            {
                // Each pass first shows every row, so an earlier search never hides rows for good.
                item.Visible = true;

                // An empty box or the placeholder BlankText shows all rows. Otherwise a row stays
                // visible when Bh or Zhmc contains the text by ordinal, case-sensitive comparison.
                if (view.QdChaXun.SearchText != view.QdChaXun.BlankText && view.QdChaXun.SearchText.Length != 0)
                {
                    ZaoJia_GC_Zhys iQD = item.DataItem as ZaoJia_GC_Zhys;
                    if (iQD.Bh.IndexOf(view.QdChaXun.SearchText, StringComparison.Ordinal) < 0 && iQD.Zhmc.IndexOf(view.QdChaXun.SearchText, StringComparison.Ordinal) < 0)
                    {
                        item.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// 查询框快捷键查询
        /// </summary>
        private void QdChaXun_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                BtnChaXun();
            }
        }

        decimal getHzbldoubleFrmString(ZaoJia_GC_Zhys dif, string str)
        {
            try
            {
                // One looked-up token is first replaced by another, so the next check and the
                // substitution deal with a single form.
                string strcode = str.Replace(StringTable.StringLookup.GetString(23836), StringTable.StringLookup.GetString(15754));
                if (strcode.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0 && dif.Fbcch == 0)
                {
                    if (dif.Parent != null)
                    {
                        if (GcDataInitial.IsLittleQd(dif.Parent, false))
                        {
                            // Only a Gcljss made of the token alone triggers this warning, and
                            // only when DQZY is not "01" and the Cgdw of the row and its parent
                            // differ; the evaluation goes ahead afterwards.
                            if (ucGongChengView.Dwgc_property.DQZY != "01" && str == StringTable.StringLookup.GetString(15754) && !GcFuctionHelper.IsSameCgdw(dif.Cgdw, dif.Parent.Cgdw))
                            {
                                MessageBox.Show("注意：在演算含量转换系数时，当前清单与父清单的采购单位计量单位不相同，这样的情况当前转换系数>1时，则对应的含量将相应的乘以转换系数；否则对应的含量将相应的除以转换系数。" +
                                    "\r\n\r\n另外请注意：在演算子目转换系数时，如果陆陆续续的定额采购单位不一致，均以最近一个清单的采购单位为标准！请您谨慎操作！",
                                                   "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }

                            // The token becomes the parent's Cysl in invariant culture, so the
                            // expression gets a '.' decimal point whatever the system locale.
                            strcode = GcFuctionHelper.ReplaceCalcString(strcode, StringTable.StringLookup.GetString(15754), dif.Parent.Cysl.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }

                Calcengine c = new Calcengine();
                // Any parse or evaluation error gives 0, so the caller's Cysl becomes 0 and Yssl
                // becomes 0 divided by Zhxs.
                return c.EvaluateComplex(strcode);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion

        #region 各种事件

        //--退出当前“清单参照”页面
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.view.Close();
        }

        private void ckbIsRepYQDTZ_Checked(object sender, RoutedEventArgs e)
        {
            // Shows a looked-up message each time ckbIsRepYQDTZ becomes checked.
            MessageBox.Show(StringTable.StringLookup.GetString(92282), "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        public void fg_forSelQD_DoubleClick()
        {
            if (view.fg_forSelQD.Selection.Row < 0)
                return;

            // Double-clicking a target copies to that single row: every other row is unchecked,
            // the row with the same Ysid is checked, and the copy runs without the other checks in
            // ClickSelectQD.
            if (!ListSelCurrentQDDE.Any(m => m.IsSel))
            {
                MessageBox.Show("未选择需要复制的主体清单！", "DrateVo", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            ZaoJia_GC_Zhys selQd = view.fg_forSelQD.Rows[view.fg_forSelQD.Selection.Row].DataItem as ZaoJia_GC_Zhys;
            // Rows that fail IsLittleQd, such as the Fbcch == -1 row, do nothing on double-click.
            if (!GcDataInitial.IsLittleQd(selQd, false))
                return;
            foreach (ZaoJia_GC_Zhys itemi in ListCopyedQD)
            {
                itemi.IsSel = false;
            }
            ZaoJia_GC_Zhys item = ListCopyedQD.FirstOrDefault(m => selQd != null && m.Ysid == selQd.Ysid);
            if (item != null) item.IsSel = true;
            DealWithCopyClickSelect();
        }

        public void CZQD_DoubleClick()
        {
            if (view.fg_CZQD.Selection.Row < 0)
                return;

            // Copies straight away with only this row check; the child checks in ClickSelectQD are
            // skipped.
            DealWithCopyClickSelect();
        }
        #endregion

        #region  新增方法
        /// <summary>
        /// 刷新行高
        /// </summary>
        private void NewSetFlexGrideRowsHeght(C1.WPF.FlexGrid.C1FlexGrid fg_CZQD)
        {
            // Each row is sized to its content, since the Qdtz and QdGznr columns can hold
            // multi-line text.
            foreach (C1.WPF.FlexGrid.Row item in fg_CZQD.Rows)
            {
                fg_CZQD.AutoSizeRow(item);
            }
        }

        /// <summary>
        /// 设置选中的复制目标清单是否选中
        /// </summary>
        public void SetForSelQdIsSel(int bl)
        {
            List<ZaoJia_GC_Zhys> lstSel = new List<ZaoJia_GC_Zhys>();
            foreach (object item in view.fg_forSelQD.SelectedItems)
            {
                lstSel.Add(item as ZaoJia_GC_Zhys);
            }
            if (lstSel != null)
            {
                foreach (ZaoJia_GC_Zhys item in lstSel)
                {
                    // Any bl other than 1 unchecks the rows.
                    item.IsSel = bl == 1;
                }
            }
        }

        #endregion

        /// <summary>
        /// 为插入的子目设置标签
        /// </summary>
        /// <param name="xmpro">项目</param>
        /// <param name="zhys">插入的子目</param>
        /// <param name="dwgc">单位工程</param>
        /// <param name="cmd">撤销的命令对象</param>
        public void SetFL_FromQfid(XmProject_Data xmpro, ZaoJia_GC_Zhys zhys, ZaoJia_Property dwgc, UndoRedoData cmd)
        {
            // Sets Qfid on new Fbcch 0 rows only when jjcx is false; with jjcx true the parent's
            // Qfid comes from CopyQfid.
            if (!jjcx)
            {
                if (zhys.Fbcch != 0) return;
                GcDataInitial.SetFL_FromQfid(xmpro, dwgc, zhys, cmd);
            }
        }

        /// <summary>
        /// 复制清单标签
        /// </summary>
        private void CopyQfid(ZaoJia_GC_Zhys source, ZaoJia_GC_Zhys target)
        {
            // Only the Qfid value is carried over; the target keeps all its other fields.
            target.Qfid = source.Qfid;
        }


        /// <summary>
        /// 切换页签时设置显示全部清单选项
        /// </summary>
        void tbcQdcz_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // chkShowAllQd is only offered on the copy-to-other tab, the only place where
            // IsHasData is called with isLittleQd true.
            if (view.tbiCZQTQD.IsSelected)
                PlwtCkbLhi(false);
            else
                PlwtCkbLhi(true);
        }


        private void PlwtCkbLhi(bool a)
        {
            if (a)
                view.chkShowAllQd.Visibility = Visibility.Visible;
            else
                view.chkShowAllQd.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        ///点击浏览打开对话框后的操作
        ///</summary>
        private void BtnOpenQD_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fileDialog = GetOpenFDialogSelect();

            if (fileDialog.FileName == "")
                return;

            // The project being left is released and saved before xmpro is replaced; the static
            // dwgc stays and is not in the new gGcList, so UpdateLocalData selects the first
            // entry.
            ReleaseSelectedDwgc(true);
            // A new XmProject_Data carrying only the path; UpdateLocalData then takes the instance
            // with that path from GlobalZaoJia.LstXm, or deserializes the file into this object.
            xmpro = new XmProject_Data(true);
            xmpro.m_path = fileDialog.FileName;

            UpdateLocalData();
        }
    }
}
