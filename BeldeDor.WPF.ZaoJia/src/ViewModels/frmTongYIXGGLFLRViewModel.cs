/*
 * Lets a user change the Gclb and the two rates tied to each Qfid across the unit projects of one
 * or more project files, and then write those rates back and save. The window's own project is
 * loaded on Loaded, and AddFile appends more files. Each unit project becomes a ZaoJia_PropertyXz
 * that holds a cloned snapshot in CurrentProperty. LoadList rebuilds ListFl from the selected unit
 * projects' gJjcxList and gJjcx entries, one row per Qfid. Editing a row's Gclb pulls default
 * rates from JjcxFlItems, which InitJjcxFl builds. btnHuansuan applies ListFl to every selected
 * unit project, and btnHuifu copies the snapshots back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF.FlexGrid;
using System.ComponentModel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Inquiry;
using BeldeDor.WPF.ZaoJia.Views.FeeRates;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System.Globalization;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmTongYIXGGLFLRViewModel : ModelBase
    {

        /// <summary>
        /// The window this model drives; every control and the source project xmpro are reached
        /// through it. The constructor parameter of the same name shadows it, which is why the
        /// constructor writes this._tigllr.
        /// </summary>
        private frmTongYIXGGLFLR _tigllr
        {
            get;
            set;
        }
        /// <summary>
        /// One entry per unit project from every added file. IsSelected decides which entries
        /// LoadList, btnHuansuan and btnHuifu act on.
        /// </summary>
        private ObservableCollection<ZaoJia_PropertyXz> _ListXmtree;
        /// <summary>
        /// Rows shown in dg_csfl, at most one per Qfid, rebuilt by LoadList.
        /// </summary>
        private ObservableCollection<FlRowItem> _ListFl;
        /// <summary>
        /// Set when an edit begins on an in-range cell and cleared when that edit ends. An edit end
        /// that finds it unset is cancelled.
        /// </summary>
        private bool _IsChangeCSFL;
        /// <summary>
        /// Cell text captured when the edit began, compared afterward to tell whether the Gclb
        /// changed.
        /// </summary>
        private string _strbegin;
        private int _jsffType;
        /// <summary>
        /// Set at the start of btnHuansuan_Click and btnHuifu_Click, even when they return early.
        /// While it is true, closing asks for confirmation.
        /// </summary>
        private bool _ChangeData;
        /// <summary>
        /// Set when a Gclb edit changed a row's rates in ListFl. Closing checks it only when
        /// _ChangeData is false.
        /// </summary>
        private bool _IsChangeJjcx;

        public frmTongYIXGGLFLRViewModel(frmTongYIXGGLFLR _tigllr)
        {
            // Starts as 1. InitJjcxFl below runs in the constructor, so the standard rate table is
            // built for this value. IniXm reads the file's own fee type on Loaded and builds the
            // table again for it.
            _jsffType = 1;
            _ChangeData = false;

            _IsChangeJjcx = false;
            this._tigllr = _tigllr;
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            ListFl = new ObservableCollection<FlRowItem>();
            // The file grid allows row ranges so PlSelectGc and DeleteFile can act on several rows
            // at once; the rate grid uses cell ranges.
            FlexGridExtension.SetFgDefault(this._tigllr.fgXMTree, C1.WPF.FlexGrid.SelectionMode.RowRange);
            FlexGridExtension.SetFgDefault(this._tigllr.dg_csfl, C1.WPF.FlexGrid.SelectionMode.CellRange);
            // No data is read here. Loading the window's project waits for the Loaded event.
            this._tigllr.Loaded += new RoutedEventHandler(frmXmTreeViewModel_Loaded);
            this._tigllr.Closing += new System.ComponentModel.CancelEventHandler(_tigllr_Closing);
            this._tigllr.btnExit.Click += new RoutedEventHandler(btnExit_Click);
            this._tigllr.btnHuansuan.Click += new RoutedEventHandler(btnHuansuan_Click);
            this._tigllr.btnHuifu.Click += new RoutedEventHandler(btnHuifu_Click);
            this._tigllr.PopAddGc.Click += (s, e) => AddFile();
            this._tigllr.PopDelGc.Click += (s, e) => DeleteFile();
            this._tigllr.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            this._tigllr.CmdUpCancel.Click += (s, e) => PlSelectGc(0);

            // Selecting a rate row fills ListChangeGclb. BeginningEdit and CellEditEnded work
            // together to detect a changed Gclb.
            this._tigllr.dg_csfl.SelectionChanged += new EventHandler<CellRangeEventArgs>(_cfgFixDate_SelectionChanged);
            this._tigllr.dg_csfl.BeginningEdit += new EventHandler<CellEditEventArgs>(_cflb_BeginningEdit);
            this._tigllr.dg_csfl.CellEditEnded += new EventHandler<CellEditEventArgs>(_cflb_CellEditEnded);
            ListChangeGclb = new List<string>();
            JjcxFlItems = new ObservableCollection<JjcxFlItem>();
            this.InitJjcxFl();
        }
        /// <summary>
        /// 关闭时检查数据有没有修改过
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void _tigllr_Closing(object a, System.ComponentModel.CancelEventArgs b)
        {
            // At most one prompt is shown, and the replace/restore prompt takes precedence over
            // the unsaved-edit prompt. Answering No cancels the close.
            if (_ChangeData)
            {
                MessageBoxResult mbr = MessageBox.Show("数据已被修改,确定退出吗?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mbr == MessageBoxResult.No)
                {
                    b.Cancel = true;
                }
            }
            else
            {
                if (_IsChangeJjcx)
                {
                    MessageBoxResult mbr = MessageBox.Show("经济文件已被修改但还未保存,确定退出吗?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mbr == MessageBoxResult.No)
                    {
                        b.Cancel = true;
                    }
                }
            }
        }
        /// <summary>
        /// 子，行选中状态
        /// </summary>
        /// <param name="sender"></param>
        public void ChangeIsShow_Click(object sender)
        {
            // Requires the CheckBox to sit directly in a Grid whose DataContext is the row's
            // ZaoJia_PropertyXz. IsChecked.Value throws when the box is indeterminate.
            ZaoJia_PropertyXz proXz = (((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz);
            proXz.IsSelected = (sender as CheckBox).IsChecked.Value;
            // Reloads ListFl so its rows reflect only the unit projects that are now selected.
            LoadList();
        }

        private void _cflb_BeginningEdit(object a, CellEditEventArgs b)
        {
            C1FlexGrid item = (a as C1FlexGrid);

            // Ends any edit still open in another grid before this grid becomes
            // GlobalZaoJia.ActiveFlexGrid.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = item;
            // For an in-range cell the flag is set first, so CellEditEnded will handle the edit.
            // Columns other than Gclb return at once without recording a start value.
            if (b.Row < item.Rows.Count && b.Row >= 0)
            {
                if (b.Column < item.Columns.Count && b.Column >= 0)
                {
                    _IsChangeCSFL = true;
                    FlRowItem _mm = item.Rows[b.Row].DataItem as FlRowItem;
                    string _nn = item.Columns[b.Column].BoundPropertyName;
                    switch (_nn)
                    {
                        case "Gclb":
                            _strbegin = _mm.Gclx.Gclb;
                            break;
                        default:
                            return;
                    }
                }
            }
            // Only a Gclb cell reaches this line, and it replaces the value stored above with the
            // cell's text.
            _strbegin = item.Rows[b.Row][b.Column] == null ? null : item.Rows[b.Row][b.Column].ToString();

        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="a"></param>
        void _cflb_CellEditEnded(object a, CellEditEventArgs b)
        {
            // An edit that did not pass the range check in BeginningEdit is cancelled here.
            if (!_IsChangeCSFL)
            {
                ((System.ComponentModel.CancelEventArgs)b).Cancel = true;
                return;
            }
            _IsChangeCSFL = false;
            C1FlexGrid item = (a as C1FlexGrid);
            if (b.Row < item.Rows.Count && b.Row >= 0)
            {
                if (b.Column < item.Columns.Count && b.Column >= 0)
                {
                    FlRowItem _mm = item.Rows[b.Row].DataItem as FlRowItem;
                    string _nn = item.Columns[b.Column].BoundPropertyName;
                    switch (_nn)
                    {
                        case "Gclb":
                            // An unchanged Gclb leaves the rates alone. Otherwise CsFlLr copies
                            // the default rates for the new Gclb under the same Qfid, and the edit
                            // is flagged as unsaved.
                            if (_mm.Gclx.Gclb == _strbegin)
                            {
                                return;
                            }
                            CsFlLr(_mm.Qfid, _mm.Gclx.Gclb, _mm);
                            _IsChangeJjcx = true;
                            break;
                        default:
                            return;
                    }
                }
            }
            else
            {
                ((System.ComponentModel.CancelEventArgs)b).Cancel = true;
            }
            if (item != null &&
                item.Rows[b.Row][b.Column].ToString() != _strbegin)
            {
                _IsChangeJjcx = true;
            }

        }

        /// <summary>
        /// 查找取费默认费率和利润
        /// </summary>
        /// <param name="qfids"></param>
        /// <param name="str"></param>
        /// <param name="fl"></param>
        void CsFlLr(int qfids, string str, FlRowItem fl)
        {
            // Matches the row's Qfid, and the new Gclb against Label. With no match, Glfl and Lrfl
            // keep their current values. Example: Qfid 3 with Gclb "B" finds the item InitJjcxFl
            // built from the rows with Qfid 3 and Lb "B".
            JjcxFlItem DATA = JjcxFlItems.FirstOrDefault(c => c.Qfid == qfids && c.Label == str);
            if (DATA != null)
            {
                fl.Glfl = DATA.GlAmount;
                fl.Lrfl = DATA.LrAmount;
            }
        }

        void _cfgFixDate_SelectionChanged(object a, CellRangeEventArgs b)
        {
            C1FlexGrid item = (a as C1FlexGrid);
            // Uses the row at the selection anchor. ListChangeGclb becomes the distinct Labels of
            // the standard items with that Qfid, which are the Gclb values CsFlLr can match.
            if (item.Selection.Row >= 0)
            {
                FlRowItem qw = item.Rows[item.Selection.Row].DataItem as FlRowItem;
                ChangeGclbByQfid(qw.Qfid);
            }
        }

        #region 文件保存相关

        /// <summary>
        /// Standard rate items, one per Qfid and Lb pair. Change notification is raised only when a
        /// different collection is assigned.
        /// </summary>
        public ObservableCollection<JjcxFlItem> JjcxFlItems
        {
            get { return _ckfl; }
            set
            {
                if (_ckfl != value)
                {
                    _ckfl = value;
                    base.OnPropertyChanged("JjcxFlItems");
                }

            }
        }


        private ObservableCollection<JjcxFlItem> _ckfl;


        #endregion

        #region  名称修改
        /// <summary>
        /// 新的手工添加分类名称
        /// </summary>
        public List<string> ListChangeGclb
        {
            // The setter only stores the list and raises no change notification.
            get { return _MyList; }
            set
            {
                _MyList = value;
            }
        }
        private List<string> _MyList;

        #endregion
        /// <summary>
        /// 从经济成果文件里读取费用
        /// </summary>
        public void InitJjcxFl()
        {
            // Assigning a new collection instead of clearing the old one raises the JjcxFlItems
            // notification.
            JjcxFlItems = new ObservableCollection<JjcxFlItem>();
            //取费20,设置在语句里
            var fffs = GlobalZaoJia.gSet.DeData.GetJjff("取费20").JsffList.First(c => (int)c.eJsff == _jsffType);
            var jjcxfls = fffs.JjcxFlList;
            // Rows are grouped by Qfid and then by Lb, and each pair yields one item. Example:
            // Qfid 2 with rows of Lb "A" and "B" gives two items, labelled "A" and "B".
            var zqqfids = jjcxfls.GroupBy(c => c.Qfid);
            foreach (var item in zqqfids)
            {
                var strs = jjcxfls.Where(o => o.Qfid == item.Key).ToList().GroupBy(c => c.Lb);
                foreach (var strss in strs)
                {
                    var s1 = jjcxfls.Where(o => o.Qfid == item.Key && o.Lb == strss.Key).ToList();
                    // Caption and GroupName come from the first row of the pair. Each amount below
                    // comes from the first row whose Mc matches, and stays at its default when no
                    // row matches.
                    JjcxFlItem myjjcxfl = new JjcxFlItem()
                    {
                        Qfid = item.Key,
                        Label = strss.Key,
                        Caption = s1[0].Gclx,
                        GroupName = s1[0].Qfsm
                    };
                    var flItem = s1.Where(c => c.Mc == "费率")
                      .FirstOrDefault();
                    if (flItem != null)
                    {
                        myjjcxfl.GlAmount = flItem.Fl;
                    }
                    flItem = s1.Where(c => c.Mc == "利润费率")
                        .FirstOrDefault();
                    if (flItem != null)
                    {
                        myjjcxfl.LrAmount = flItem.Fl;
                    }
                    flItem = s1.Where(c => c.Mc == "规费")
                        .FirstOrDefault();
                    if (flItem != null)
                    {
                        myjjcxfl.FxAmount = flItem.Fl;
                    }
                    flItem = s1.Where(c => c.Mc == "差旅交通费")
                        .FirstOrDefault();
                    if (flItem != null)
                    {
                        myjjcxfl.ClAmount = flItem.Fl;
                    }
                    flItem = s1.Where(c => c.Mc == "劳动保险费")
                        .FirstOrDefault();
                    if (flItem != null)
                    {
                        myjjcxfl.JxAmount = flItem.Fl;
                    }
                    flItem = s1.Where(c => c.Mc == "职工劳动保险费")
                        .FirstOrDefault();
                    if (flItem != null)
                    {
                        myjjcxfl.ZhAmount = flItem.Fl;
                    }
                    JjcxFlItems.Add(myjjcxfl);
                }
            }
        }

        private void ChangeGclbByQfid(int qfids)
        {
            ListChangeGclb = JjcxFlItems.Where(c => c.Qfid == qfids).Select(c => c.Label).Distinct().ToList();
        }
        /// <summary>
        /// 还原修改过的分类
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnHuifu_Click(object a, RoutedEventArgs b)
        {
            // Copies each selected unit project's CurrentProperty snapshot, cloned in Add, back
            // over it. Each restored project is then reloaded, recalculated and stored.
            _ChangeData = true;
            try
            {
                _tigllr.IsEnabled = false;
                _tigllr.Cursor = Cursors.Wait;
                // Items whose snapshot holds no bytes are skipped.
                foreach (var item in ListXmtree.Where(c => c.IsSelected && c.CurrentProperty.serbyte_dwgc_data != null))
                {
                    // The snapshot goes in first. The in-memory data is then disposed so that
                    // DeserializeDWGC rebuilds it from the restored content.
                    GcDataInitial.GcByteDataCopy(item.CurrentProperty, item.UnitProject);
                    if (item.UnitProject.dwgc_data != null)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject))
                        {
                            // Returns with the window enabled again and the normal cursor.
                            _tigllr.IsEnabled = true;
                            _tigllr.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                    // Recalculates the unit project and refreshes its view when that view is open.
                    GcDataInitial.GcDtInitial(item.UnitProject);
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid);
                    ucGongChengView _GC = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (_GC != null)
                    {
                        _GC.vm.ShuaXinGcData(item.UnitProject);
                    }
                    // A closed unit project is written back and its data released. An open one
                    // keeps its data in memory and gets its zjbf bytes copied back when they
                    // exist, as Add does.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject);
                        if (item.UnitProject.dwgc_data != null)
                            item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        if (item.UnitProject.zjbf != null && item.UnitProject.zjbf.serbyte_dwgc_data != null)
                        {
                            GcDataInitial.GcByteDataCopy(item.UnitProject.zjbf, item.UnitProject);
                        }
                    }
                }
                // After the loop, each project file other than the window's own, and not in
                // GlobalZaoJia.LstXm, is saved once. A failed save stops at that file, leaves
                // earlier files written and leaves the restore button enabled.
                GcFuctionHelper.ReleaseMemory();
                if (ListXmtree.Any(item => item.IsSelected && item.Xmpro.m_path != _tigllr.xmpro.m_path))
                {
                    foreach (var item in ListXmtree.Where(item => item.IsSelected && GlobalZaoJia.LstXm.IndexOf(item.Xmpro) < 0 && item.Xmpro.m_path != _tigllr.xmpro.m_path)
                        .Select(c => c.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item))
                        {
                            MessageBox.Show(item.m_path + "修改后保存失败请检查,请不要关闭该文件窗口,修改该内容后重新保存", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            _tigllr.IsEnabled = true;
                            _tigllr.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                LoadList();
                _tigllr.IsEnabled = true;
                _tigllr.Cursor = Cursors.Arrow;
                // After a full restore the button stays disabled until the next replace enables
                // it.
                _tigllr.btnHuifu.IsEnabled = false;
                MessageBox.Show("单位工程文件已经全部还原", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
            catch (Exception ex)
            {
                // An exception also disables the button, and the window is enabled again whatever
                // failed.
                _tigllr.IsEnabled = true;
                _tigllr.Cursor = Cursors.Arrow;
                _tigllr.btnHuifu.IsEnabled = false;
                MessageBox.Show("还原失败:" + ex.Message + ",请手动还原并保存文件", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

        }
        /// <summary>
        /// 所选取费分类替换
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnHuansuan_Click(object a, RoutedEventArgs b)
        {
            // _ChangeData is set before the empty-list check, so even a click with no rows makes
            // closing ask for confirmation.
            _ChangeData = true;
            try
            {
                if (ListFl.Count < 1) return;
                _tigllr.IsEnabled = false;
                _tigllr.Cursor = Cursors.Wait;

                //遍历所有传入的文件
                foreach (var item in ListXmtree.Where(c => c.IsSelected))
                {                    
                    // Returns with the window enabled again and the normal cursor.
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject))
                        {
                            _tigllr.IsEnabled = true;
                            _tigllr.Cursor = Cursors.Arrow;
                            return;
                        }
                    }

                    ///找到修改后的数据
                    foreach (var rcj in ListFl)
                    {
                        // With chkTB checked, the gJjcx entries are changed as well. FyBh "F1"
                        // receives Glfl and "F2" receives Lrfl, the first gJjcxList entry for the
                        // Qfid takes the row's Gclb, and composite items at every Fbcch level get
                        // the rates.
                        if (_tigllr.chkTB.IsChecked == true)
                        {
                            foreach (var itemJjcx in item.UnitProject.dwgc_data.gJjcx.gJjcx.Where(c=>c.Qfid ==rcj.Qfid && (c.FyBh.ToUpper()== "F1" || c.FyBh.ToUpper() == "F2")))
                            {                                                                                              
                                if (itemJjcx.FyBh == "F1")
                                {
                                    itemJjcx.Fl = rcj.Glfl;
                                }
                                else
                                {
                                    itemJjcx.Fl = rcj.Lrfl;
                                }

                            }
                            //设置类别
                            var item1 = item.UnitProject.dwgc_data.gJjcx.gJjcxList
                                .FirstOrDefault(c=>c.Qfid == rcj.Qfid);
                            if (item1!=null)
                            {
                                item1.Gclb = rcj.Gclx.Gclb;
                            }
                                                        

                            // Union merges the items of the two dictionaries without duplicates.
                            // Each stored value is the row's rate divided by 100.
                            var hghy = item.UnitProject.dwgc_data.gZhys.gDicFbfx
                               .Union(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm)
                                .Where(c => c.Qfid == rcj.Qfid);
                            
                            foreach (var zhys in hghy)
                            {
                                zhys.Glffl = rcj.Glfl / 100;
                                zhys.Lrfl = rcj.Lrfl / 100;
                            }

                        }
                        else
                        {
                            // With chkTB unchecked, only composite items with Fbcch 0 change, and
                            // the gJjcx rates and Gclb stay as they were.
                            var hghy = item.UnitProject.dwgc_data.gZhys.gDicFbfx
                               .Union(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm)
                                .Where(c => c.Qfid == rcj.Qfid && c.Fbcch == 0);
                            foreach (var zhys in hghy)
                            {
                                zhys.Glffl = rcj.Glfl / 100;
                                zhys.Lrfl = rcj.Lrfl / 100;
                            }
                        }

                    }
                    // Recalculates, refreshes any open view, and writes and releases closed unit
                    // projects. Open unit projects keep their changes in memory only.
                    item.Xmpro.cal.CalAll(item.UnitProject.GcGuid);
                    ucGongChengView _GC = OperateView.GetGongChengView(item.Xmpro, item.UnitProject);
                    if (_GC != null)
                    {
                        _GC.vm.ShuaXinGcData(item.UnitProject);
                    }
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(item.Xmpro, item.UnitProject);
                        if (item.UnitProject.dwgc_data != null) item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }

                }
                // Saves the other project files in the same way as btnHuifu_Click, with the same
                // stop on the first failure.
                GcFuctionHelper.ReleaseMemory();
                if (ListXmtree.Any(item => item.IsSelected && item.Xmpro.m_path != _tigllr.xmpro.m_path))
                {
                    foreach (var item in ListXmtree.Where(item => item.IsSelected && GlobalZaoJia.LstXm.IndexOf(item.Xmpro) < 0 && item.Xmpro.m_path != _tigllr.xmpro.m_path)
                        .Select(c => c.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(item.m_path, item))
                        {
                            MessageBox.Show(item.m_path + "修改后保存失败请检查,请不要关闭该文件窗口,修改该内容后重新保存", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            _tigllr.IsEnabled = true;
                            _tigllr.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }
                // Reloads ListFl from the changed data and enables the restore button.
                LoadList();
                _tigllr.btnHuifu.IsEnabled = true;
                _tigllr.IsEnabled = true;
                _tigllr.Cursor = Cursors.Arrow;
                MessageBox.Show("数据已替换,保存完成", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                _tigllr.IsEnabled = true;
                _tigllr.Cursor = Cursors.Arrow;
                MessageBox.Show("保存出错:" + ex.Message + ",出错后的结果请检查文件", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 关闭当前窗口
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnExit_Click(object a, RoutedEventArgs b)
        {
            _tigllr.Close();
        }
        /// <summary>
        /// 从列表中移除所选文件
        /// </summary>
        public void DeleteFile()
        {
            try
            {
                // Needs at least one item and a selected row. Every highlighted row is removed,
                // not only the anchor row.
                if (ListXmtree.Count < 1) return;
                if (_tigllr.fgXMTree.Selection.Row < 0) return;
                if (MessageBox.Show("删除后不能恢复请确认哦？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                var lst = _tigllr.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(c => c).ToList();
                foreach (var item in lst)
                {
                    // Removing an item only drops it from this list; no file is touched.
                    ListXmtree.Remove(item);
                }
                LoadList();
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// 添加文件
        /// </summary>
        public void AddFile()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialogMain = new Microsoft.Win32.OpenFileDialog();
                openFileDialogMain.FileName = "";
                // The filter accepts files matching the GcFileExt or XmFileExt pattern taken from
                // the settings.
                openFileDialogMain.Filter = "waha(*."+ GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt +"*;*."+GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt+")|*."+ GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "*;*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt ?? "";
                openFileDialogMain.RestoreDirectory = true;
                if (openFileDialogMain.ShowDialog() == true)
                {
                    if (openFileDialogMain.FileName == "") return;
                    string strpath = openFileDialogMain.FileName;//文件全名
                    // A path already in the list is refused. This includes the window's own
                    // project, which IniXm adds.
                    foreach (var item in ListXmtree)
                    {
                        //判断是否相等
                        if (item.Xmpro.m_path == strpath)
                        {
                            MessageBox.Show(item.Xmpro.m_path + "文件已经打开,请勿重复添加", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    XmProject_Data xmprData = null;
                    // A project already open in GlobalZaoJia.LstXm is reused rather than read from
                    // disk. Such a project is also skipped by the saves in the replace and restore
                    // handlers.
                    var openXm = GlobalZaoJia.LstXm.FirstOrDefault(c => c.m_path == strpath);
                    if (openXm != null) xmprData = openXm;
                    else
                    {
                        if (!GcOpenSave.DeserializeXmProject(strpath, ref  xmprData, false, true, false))
                        {
                            MessageBox.Show("打开文件失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                    // Every file after the first must pass CheckFileSameInfo against the first
                    // item's project. When the check fails, nothing is added.
                    if (ListXmtree.Count > 0)
                    {
                        //判断两个文件是否相等或者兼容
                        if (!GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, xmprData))
                        {
                            return;
                        }
                    }
                    //添加改过分类属性
                    Add(xmprData);
                    _tigllr.fgXMTree.Invalidate();
                    LoadList();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("错误:" + ex.Message + ",添加文件失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void Add(XmProject_Data a)
        {
            // Only gGcList entries whose Lb is 3 become items, and each one starts selected.
            if (a == null) return;
            
                foreach (var item in a.gGcList.Where(c => c.Lb == 3))
                {
                    //关闭就保存释放内存,节约内存资源
                    if (item.IsDwgcOpen && item.dwgc_data != null)
                    {
                        // For an open unit project with loaded data, a zjbf backup is made when
                        // none holds bytes, and ur is cleared when present. SerializeDWGC then
                        // runs before Clone below, so the snapshot is taken after it.
                        if (item.zjbf == null || item.zjbf.serbyte_dwgc_data == null)
                        {
                            GcDataInitial.GcPropertyBf(item);
                        }
                        if (item.ur != null)
                        {
                            item.ur.Clear();
                        }
                        GcOpenSave.SerializeDWGC(a, item);
                    }
                    ZaoJia_PropertyXz pr = new ZaoJia_PropertyXz();
                    pr.UnitProject = item;
                    pr.IsSelected = true;
                    pr.Xmpro = a;
                    // CurrentProperty is the snapshot that btnHuifu_Click later copies back.
                    pr.CurrentProperty = pr.UnitProject.Clone(false);
                    ListXmtree.Add(pr);
                    //打开还原打开的文件
                    if (item.IsDwgcOpen && item.dwgc_data != null)
                    {
                        // After the snapshot is taken, the zjbf bytes are copied back into the
                        // open unit project.
                        if (item.zjbf != null && item.zjbf.serbyte_dwgc_data != null)
                        {
                            GcDataInitial.GcByteDataCopy(item.zjbf, item);
                        }
                    }
                }
        }
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void frmXmTreeViewModel_Loaded(object a, RoutedEventArgs b)
        {
            // Nothing is loaded when the window has no xmpro.
            if (_tigllr.xmpro==null)return;

            IniXm();
            LoadList();
        }

        void IniXm()
        {
            ListXmtree.Clear();
            Add(_tigllr.xmpro);
            var dwgcNode = ListXmtree.FirstOrDefault(c => c.UnitProject.Lb == 3);
            if (dwgcNode!=null)
            {
                // Reads the fee type from the first gGcList entry and rebuilds the standard items
                // for it. int.Parse throws when the stored value is not an integer, and nothing
                // here catches that.
                _jsffType = int.Parse(_tigllr.xmpro.gGcList[0].GetValue("ZaojiaTy", "取费类型"));
                InitJjcxFl();
            }
        }
        /// <summary>
        /// 从内存中读取经济文件里的取费分类
        /// </summary>
        void LoadList()
        {
            try
            {
                // Rebuilds ListFl from the selected unit projects. A failed load or calculation
                // shows a message and returns, leaving ListFl empty and skipping XmTotal.
                ListFl.Clear();
                List<FlRowItem> _llr = new List<FlRowItem>();

                List<int> qfids = null;
                foreach (var item in ListXmtree.Where(c => c.IsSelected))
                {
                    if (item.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(item.UnitProject))
                        {
                            MessageBox.Show("打开工程文件失败,继续操作请关闭此文件并不要保存", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }                    
                    // The unit project is recalculated only when gDicIsCal is set.
                    if (item.UnitProject.dwgc_data.gDicIsCal && !item.Xmpro.cal.CalAll(item.UnitProject.GcGuid))
                    {
                        MessageBox.Show(item.UnitProject.Mc + "计算失败,继续操作需要打开文件修改一下数据后保存", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // qfids holds the Qfids above 0 used by this unit project's composite items
                    // with Fbcch 0. A row is marked IsSel when its Qfid is in that list.
                    qfids = item.UnitProject.dwgc_data.gZhys.gDicFbfx.Union(item.UnitProject.dwgc_data.gZhys.gDicDjCsxm).Where(c=>c.Qfid > 0 && c.Fbcch==0).Select(c=>c.Qfid).Distinct().ToList();
                    foreach (var item1 in item.UnitProject.dwgc_data.gJjcx.gJjcxList.Where(c=>c.Qfid !=0))
                    {
                        FlRowItem _mm = new FlRowItem();
                        _mm.Gclx = item1;
                        _mm.Qfid = item1.Qfid;
                        _mm.IsSel = qfids.Contains(_mm.Qfid);
                        // Entries are read in sjxh order, so when several share a FyBh, the Fl of
                        // the last one is kept.
                        foreach (var qfitem in item.UnitProject.dwgc_data.gJjcx.gJjcx.Where(c => c.Qfid == item1.Qfid && (c.FyBh == "F1" || c.FyBh == "F2")).OrderBy(c=>c.sjxh))
                        {
                            if (qfitem.FyBh == "F1")
                            {
                                _mm.Glfl = qfitem.Fl;
                            }
                            else
                            {
                                _mm.Lrfl = qfitem.Fl;
                            }
                            
                        }
                        _llr.Add(_mm);
                    }
                    // Data loaded only for this pass is released afterward; open unit projects
                    // keep theirs.
                    if (!item.UnitProject.IsDwgcOpen)
                    {
                        item.UnitProject.dwgc_data.Dispose();
                        item.UnitProject.dwgc_data = null;
                    }
                }
                GcFuctionHelper.ReleaseMemory();
                // Rows are grouped on all six fields and ordered with IsSel true first, and only
                // the first group for each Qfid is added. Example: Qfid 5 used in one file with
                // Glfl 20 and unused in another with Glfl 18 gives a single row, the used one with
                // 20.
                var groupjs = _llr.Select(c => c).ToList().
                GroupBy(c => new { c.Gclx.Gclb, c.Gclx.Mc, c.Qfid, c.Glfl, c.Lrfl, c.IsSel }).Select(g => new { g.Key }).
                OrderByDescending(h => h.Key.IsSel);
                foreach (var item in groupjs)
                {
                    if (!ListFl.Select(c=>c.Qfid).Contains(item.Key.Qfid))
                    {
                        FlRowItem flRow = new FlRowItem();
                        flRow.Gclx.Mc = item.Key.Mc;
                        flRow.Gclx.Gclb = item.Key.Gclb;
                        flRow.Qfid = item.Key.Qfid;
                        flRow.IsSel = item.Key.IsSel;
                        flRow.Glfl = item.Key.Glfl;
                        flRow.Lrfl = item.Key.Lrfl;
                        ListFl.Add(flRow);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载数据错误" + ex.Message + "的请关闭文件,不要保存", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            XmTotal();

        }
        /// <summary>
        /// 工程图纸证总价
        /// </summary>
        void XmTotal()
        {
            // The first sum covers only the selected unit projects, the second covers all of them.
            // Both totals are formatted with the invariant culture.
            decimal _intC1 = ListXmtree.Where(c => c.UnitProject.Lb == 3 && c.IsSelected).Sum(c => c.UnitProject.Zzj);
            decimal _intC2 = ListXmtree.Where(c => c.UnitProject.Lb == 3).Sum(c => c.UnitProject.Zzj);
            this._tigllr.txtSelZzj.Text = "已选中文件总价:" + _intC1.ToString(CultureInfo.InvariantCulture);
            this._tigllr.txtAllZzj.Text = "全部文件总价:" + _intC2.ToString(CultureInfo.InvariantCulture);

        }

        public ObservableCollection<FlRowItem> ListFl
        {
            // Change notification is raised only when a different collection is assigned; LoadList
            // clears and refills the same collection.
            get { return _ListFl; }
            set
            {
                if (_ListFl != value)
                {
                    _ListFl = value;
                    base.OnPropertyChanged("ListFl");
                }
            }
        }

        #endregion

        #region 属性设置
        /// <summary>
        /// 经济文件树
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            // Change notification is raised only when a different collection is assigned; the
            // handlers add to and remove from the same collection.
            get { return _ListXmtree; }
            set
            {
                if (_ListXmtree != value)
                {
                    _ListXmtree = value;
                    base.OnPropertyChanged("ListXmtree");
                }
            }
        }

        /// <summary>
        /// 批量选择
        /// </summary>
        /// <param name="intlx">选择类型</param>
        public void PlSelectGc(int intlx)
        {
            // Acts on every highlighted row of fgXMTree. A value of 1 selects them, any other
            // value clears them, and ListFl is then reloaded.
            List<ZaoJia_PropertyXz> _PlLst = _tigllr.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(c => c).ToList();
            if (!_PlLst.Any()) return;
            foreach (var item in _PlLst)
            {
                item.IsSelected = intlx == 1;
            }
            LoadList();
        }
        #endregion
    }
}
