/*
 * Drives a view that browses a library of items arranged as a tree and shows a leaf's detail
 * records, either in a separate detail grid beside a grouped grid or inline inside a second tree
 * grid. The constructor wires the view's events and picks one of the two layouts from a user
 * setting. The Loaded handler fills the library combo box once and loads the library stored on the
 * current project through SetLstDeTree, which rebuilds the bound collections. Selection handlers
 * then fetch a leaf's records from DbEntrance when needed. When _IntLX is 1, double-clicking a
 * leaf record forwards it to the project's fbfx view model.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.DingE;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NotifyPropertiesChanged = BeldeDor.WPF.ZaoJia.Models.ModelBase;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ucDingEViewModel :  NotifyPropertiesChanged,IDisposable
    {
        /// <summary>
        /// Set at the end of the first Loaded handling; until then combo selection changes are
        /// ignored, and afterwards Loaded does nothing.
        /// </summary>
        private bool _Loaded;
        /// <summary>
        /// The hosted view; every handler reads its grids, combo box and settings through this
        /// reference.
        /// </summary>
        private ucDingEView _frm2013DE;
        /// <summary>
        /// Tree nodes of the current library, bound to the grouped grid used when the tree grid is
        /// hidden.
        /// </summary>
        private ObservableCollection<ZaoJia_De_Detree> _LstDeTree;
        /// <summary>
        /// Detail records of the leaf selected in the grouped grid.
        /// </summary>
        private ObservableCollection<DwgjRecord> _LstDeDwgj;
        /// <summary>
        /// Flat rows for the tree grid: one per tree node, plus detail records inserted under a
        /// node when it is first selected.
        /// </summary>
        private ObservableCollection<DwgjRecord> _LstDeTreeOld;
        /// <summary>
        /// Mode flag: only the value 1 enables the library combo, sends double-clicked records to
        /// SelectDEofDES and sets m_IntQdLX on the query window.
        /// </summary>
        private int _IntLX;
        /// <summary>
        /// ID of the library last loaded by SetLstDeTree; both selection handlers pass it to
        /// GetDwgjs.
        /// </summary>
        private string _StrDekID;
        private UserDef_FontStyle _YssFont;

        #region 事件
        /// <summary>
        /// Subscribes to the view's events before any data is loaded. The handlers rely on the
        /// empty collections created below and on the layout chosen at the end.
        /// </summary>
        public ucDingEViewModel(ucDingEView _frm2013de, int _IntLX)
        {
            //获取当前窗口
            this._frm2013DE = _frm2013de;
            this._IntLX = _IntLX;
            this._frm2013DE.Loaded += _frm2013DE_Loaded;
            this._frm2013DE.fgDingE.SelectionChanged += fgDingE_SelectionChanged;
            this._frm2013DE.fgDingE.DoubleClick += fgDingE_DoubleClick;
            this._frm2013DE.fgDingETree.SelectionChanged += fgDingETree_SelectionChanged;
            this._frm2013DE.fgDingETree.DoubleClick += fgDingETree_DoubleClick;
            this._frm2013DE.CmbDEK.SelectionChanged += CmbDEK_SelectionChanged;
            //初始化数据网格
            this._frm2013DE.fgDingE.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            this._frm2013DE.fgDingETree.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            //树形层次结构的行缩进，默认14
            this._frm2013DE.fgDingE.HeadersVisibility = HeadersVisibility.None;
            this._frm2013DE.fgDingE.TreeIndent = 14;
            this._frm2013DE.fgDingEMX.DoubleClick += fgDingEMX_DoubleClick;
            this._frm2013DE.DeChaXun.BtnChaXun.Click += BtnChaXun_Click;
            this._frm2013DE.DeChaXun.TxtSearch.KeyUp += TxtSearch_KeyUp;
            //鼠标停留时提示信息
            this._frm2013DE.fgDingE.CellFactory = new DeTreeToolTipCellFactory();
            this._frm2013DE.fgDingEMX.CellFactory = new DeMxToolTipCellFactory();
            this._frm2013DE.fgDingETree.CellFactory = new DeMxToolTipCellFactory();

            // Created up front so that Clear in fgDingE_SelectionChanged and Insert in
            // fgDingETree_SelectionChanged never act on null lists.
            this.LstDeDwgj = new ObservableCollection<DwgjRecord>();
            this.LstDeTree = new ObservableCollection<ZaoJia_De_Detree>();
            this.LstDeTreeOld = new ObservableCollection<DwgjRecord>();
            //加载页面配置信息
            if (GlobalZaoJia.gSet.UserDef.Basic.IsDemczdhh)
            {
                this._frm2013DE.chkHh.IsChecked = true;
            }
            else
            {
                this._frm2013DE.chkHh.IsChecked = false;
            }
            this.YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
            // The layout is decided only here. Every handler tests fgDingETree.Visibility to learn
            // which mode is active: Collapsed means the zdock grids are in use, and Visible means
            // the single tree grid is.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsDesUpAndDown)
            {
                this._frm2013DE.fgDingETree.Visibility = Visibility.Collapsed;
                this._frm2013DE.zdock.Visibility = Visibility.Visible;
            }
            else
            {
                this._frm2013DE.fgDingETree.Visibility = Visibility.Visible;
                this._frm2013DE.zdock.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// On a row with children, double-click toggles expansion. On any other row, when _IntLX is
        /// 1, it sends the row's library ID, code and unit with a quantity of one and a fixed
        /// argument of 1.
        /// </summary>
        private void fgDingETree_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            int intSelectRow = _frm2013DE.fgDingETree.Selection.Row;
            if (intSelectRow < 0) return;
            DwgjRecord old = _frm2013DE.fgDingETree.Rows[intSelectRow].DataItem as DwgjRecord;
            if (old == null) return;
            if (old.Children.Any())
            {
                old.IsExpand = !old.IsExpand;
            }
            else
            {
                if (_IntLX == 1)
                {
                    _frm2013DE.gongchengView.vm.fbfx.vm.SelectDEofDES(old.DekID, old.Debh, decimal.One, 1, old.Dw);
                }
            }
        }

        /// <summary>
        /// Loads detail records lazily in tree mode. The grid's row index is used directly as a
        /// position in LstDeTreeOld, so the grid's rows must stay in the same order as that
        /// collection.
        /// </summary>
        private void fgDingETree_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            C1FlexGrid flex = sender as C1FlexGrid;
            int intSelectRow = flex.Selection.Row;
            if (intSelectRow < 0) return;
            if (this._frm2013DE.fgDingETree.Visibility == Visibility.Visible)
            {
                DwgjRecord old = (DwgjRecord)this._frm2013DE.fgDingETree.Rows[intSelectRow].DataItem;
                //只有子级为0的时候为数据节点
                if (!old.Children.Any() && string.IsNullOrEmpty(old.Dw))
                {
                    ObservableCollection<DwgjRecord> children = new ObservableCollection<DwgjRecord>(DbEntrance.getInstance().GetDwgjs(_StrDekID, old.Zjh));
                    // If the node has no records, it is left as it is and not marked expanded.
                    if (!children.Any()) return;
                    LstDeTreeOld[intSelectRow].IsExpand = true;
                    //将定额的明细加到树形结构里
                    int intCch0Index = -1;
                    foreach (DwgjRecord item in children)
                    {
                        // Places each record one level below the selected node, so the parent
                        // links rebuilt below attach it to that node.
                        item.Cch = old.Cch + 1;
                        // The index advances after each insert, which keeps the records in query
                        // order. Example: selecting row 3 with records A and B puts A at 4 and B
                        // at 5.
                        LstDeTreeOld.Insert(intSelectRow + 1, item);
                        intSelectRow++;
                    }
                    // Index of the first inserted record, where the row range to auto-size starts.
                    intCch0Index = LstDeTreeOld.IndexOf(children[0]);
                    //重新设置树形结构line
                    GcDataArrange.ResetChildAndParentOldDe(LstDeTreeOld);
                    _frm2013DE.fgDingETree.Invalidate();
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsDemczdhh)
                    {
                        // Resizes only the new rows. In the example above that is rows 4 to 5,
                        // from intCch0Index to intCch0Index + 2 - 1.
                        _frm2013DE.fgDingETree.AutoSizeRows(intCch0Index, intCch0Index + children.Count - 1, 5, true);
                    }
                }
            }
        }

        /// <summary>
        /// Works only in the grouped layout. Selecting a leaf group row loads its records;
        /// selecting a row that has children empties the detail list.
        /// </summary>
        private void fgDingE_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            C1FlexGrid flex = sender as C1FlexGrid;
            int intSelectRow = flex.Selection.Row;
            if (intSelectRow < 0) return;
            if (this._frm2013DE.fgDingETree.Visibility == Visibility.Collapsed)
            {
                // Assumes every row of fgDingE is a GroupRow that holds a ZaoJia_De_Detree.
                GroupRow gRow = this._frm2013DE.fgDingE.Rows[intSelectRow] as GroupRow;
                ZaoJia_De_Detree de = (ZaoJia_De_Detree)gRow.DataItem;
                if (!gRow.HasChildren)
                {
                    // A new collection is assigned rather than the old one refilled, so the setter
                    // raises LstDeDwgj and the detail grid rebinds.
                    LstDeDwgj = new ObservableCollection<DwgjRecord>(DbEntrance.getInstance().GetDwgjs(this._StrDekID, de.Zjh));
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsDemczdhh)
                    {
                        // Fits every detail row to its contents after the reload, when the auto
                        // row height setting is on.
                        _frm2013DE.fgDingEMX.AutoSizeRows(0, _frm2013DE.fgDingEMX.Rows.Count - 1, 5, true);
                    }
                }
                else
                {
                    LstDeDwgj.Clear();
                }
            }
        }

        /// <summary>
        /// Double-clicking a grouped row toggles its collapsed state, whether or not it has
        /// children.
        /// </summary>
        private void fgDingE_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            int intSelectRow = _frm2013DE.fgDingE.Selection.Row;
            if (intSelectRow < 0) return;
            GroupRow gRow = _frm2013DE.fgDingE.Rows[intSelectRow] as GroupRow;
            gRow.IsCollapsed = !gRow.IsCollapsed;
        }

        /// <summary>
        /// Rows whose item is not a DwgjRecord are ignored; records are sent with a quantity of one
        /// only when _IntLX is 1.
        /// </summary>
        private void fgDingEMX_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            int intSelectRow = _frm2013DE.fgDingEMX.Selection.Row;
            if (intSelectRow < 0) return;
            DwgjRecord de = _frm2013DE.fgDingEMX.Rows[intSelectRow].DataItem as DwgjRecord;
            if (de != null)
            {
                if (_IntLX == 1)
                {
                    _frm2013DE.gongchengView.vm.fbfx.vm.SelectDEofDES(de.DekID, de.Debh, decimal.One, 1, de.Dw);
                }
            }
        }

        /// <summary>
        /// WPF can raise Loaded more than once, so _Loaded limits this work to the first time. Only
        /// libraries flagged Isxz are added, and they are added by name, so every later lookup from
        /// the combo matches on DekMc.
        /// </summary>
        private void _frm2013DE_Loaded(object sender, RoutedEventArgs e)
        {
            if (_Loaded) return;
            foreach (DeList de in GlobalZaoJia.gSet.DeData.DeList.Where(h => h.Isxz))
            {
                this._frm2013DE.CmbDEK.Items.Add(de.DekMc);
            }
            // Runs while _Loaded is still false, so any SelectionChanged raised by setting the
            // combo text returns early and does not write the library back to the project.
            ChaZhaoDuiYingDingE();
            if (_IntLX == 1)
            {
                this._frm2013DE.CmbDEK.IsEnabled = true;
            }
            else
            {
                this._frm2013DE.CmbDEK.IsEnabled = false;
            }
            this._Loaded = true;
        }

        /// <summary>
        /// 查找当前单位下当前定额
        /// </summary>
        public void ChaZhaoDuiYingDingE()
        {
            // Reads the library name stored on the project's properties. An empty value means none
            // is set, and nothing is loaded.
            string StrDQDE = this._frm2013DE.gongchengView.vm.Dwgc_property.GetValue("bzdjid", "BZDJID");
            if (string.IsNullOrEmpty(StrDQDE)) return;
            DeList curDeKc = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == StrDQDE);
            if (curDeKc != null)
            {
                // Loads the tree without collapsing it, then empties the detail grid so no records
                // from an earlier library remain.
                SetLstDeTree(curDeKc.DekId, curDeKc.DekMc, false);
                _frm2013DE.fgDingEMX.Rows.Clear();
            }
        }

        /// <summary>
        /// Stores the library ID first, because both selection handlers fetch records with it. In
        /// tree mode the flat rows are rebuilt from the new nodes; Debh and Demc both take the node
        /// name, and the depth comes from Fbcch.
        /// </summary>
        private void SetLstDeTree(string _DekId, string _DekMc, bool _IsShowView = false)
        {
            this._StrDekID = _DekId;
            //显示树形图
            this.LstDeTree = new ObservableCollection<ZaoJia_De_Detree>(DbEntrance.getInstance().GetDeTree(_DekId));
            if (this._frm2013DE.fgDingETree.Visibility == Visibility.Visible)
            {
                // Clearing also drops any detail records that were inserted under nodes of the
                // previous library.
                this.LstDeTreeOld.Clear();
                foreach (ZaoJia_De_Detree de in this.LstDeTree)
                {
                    DwgjRecord di = new DwgjRecord();
                    di.Debh = de.ZjMc;
                    di.Demc = de.ZjMc;
                    di.Cch = de.Fbcch;
                    di.Zjh = de.Zjh;
                    di.DekID = de.DekID;
                    LstDeTreeOld.Add(di);
                }
                //因为父级和子级的凹凸效果，需要重建父子关系，以便树形节点展开和缩起
                this._frm2013DE.fgDingETree.AllowMerging = AllowMerging.Cells;
                this._frm2013DE.fgDingETree.MergeManager = new DeOldMerge();
                GcDataArrange.ResetChildAndParentOldDe(this.LstDeTreeOld);
            }

            // Only a change made through the combo passes true, which collapses the grouped grid
            // to its first level.
            if (_IsShowView)
                this._frm2013DE.fgDingE.CollapseGroupsToLevel(1);
            // Keeps the combo showing the loaded library's name, which BtnChaXun later turns back
            // into an ID.
            this._frm2013DE.CmbDEK.Text = _DekMc;
        }
        #endregion

        /// <summary>
        /// 定额展开
        /// </summary>
        public ObservableCollection<ZaoJia_De_Detree> LstDeTree
        {
            get { return this._LstDeTree; }
            set
            {
                // Compares references only, so assigning the same instance raises no notification.
                if (this._LstDeTree == value) return;
                this._LstDeTree = value;
                OnPropertyChanged("LstDeTree");
            }
        }

        /// <summary>
        /// 定额的单位工料机显示
        /// </summary>
        public ObservableCollection<DwgjRecord> LstDeDwgj
        {
            get { return this._LstDeDwgj; }
            set
            {
                if (this._LstDeDwgj == value) return;
                this._LstDeDwgj = value;
                OnPropertyChanged("LstDeDwgj");
            }
        }

        /// <summary>
        /// 定额的单位工料机树形显示
        /// </summary>
        public ObservableCollection<DwgjRecord> LstDeTreeOld
        {
            get { return this._LstDeTreeOld; }
            set
            {
                if (this._LstDeTreeOld == value) return;
                this._LstDeTreeOld = value;
                OnPropertyChanged("LstDeTreeOld");
            }
        }

        /// <summary>
        /// 绑定搜索的方法
        /// </summary>
        private void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {
            BtnChaXun();
        }

        /// <summary>
        /// 绑定到按钮click事件
        /// 定额查询
        /// </summary>
        public void BtnChaXun()
        {
            StandardQueryWindow _frmBZKCX = new StandardQueryWindow(_frm2013DE.gongchengView);
            if (_IntLX == 1)
            {
                _frmBZKCX.m_IntQdLX = 1;
            }
            _frmBZKCX.m_ChaXunLX = 2;
            _frmBZKCX.m_StrDEKID = GetCurDeKId(_frm2013DE.CmbDEK.Text);
            _frmBZKCX.m_IntYSS = 1;
            // When the search box shows its placeholder text, the filter is emptied so the
            // placeholder itself is not searched for.
            if (_frm2013DE.DeChaXun.SearchText == _frm2013DE.DeChaXun.BlankText)
            {
                _frmBZKCX.m_StrMCFilter = "";
                _frmBZKCX.TextMC.Text = "";
            }
            else
            {
                _frmBZKCX.m_StrMCFilter = _frm2013DE.DeChaXun.SearchText;
                _frmBZKCX.TextMC.Text = _frm2013DE.DeChaXun.SearchText;
            }
            _frmBZKCX.Owner = _frm2013DE.gongchengView.vm.main;
            _frmBZKCX.Show();
        }

        /// <summary>
        /// Pressing Enter in the search box runs the same query as the button.
        /// </summary>
        private void TxtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                BtnChaXun();
            }
        }

        /// <summary>
        /// Switches the library, empties the detail grid and stores the new name on the project, so
        /// ChaZhaoDuiYingDingE loads it again next time.
        /// </summary>
        private void CmbDEK_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_Loaded == false) return;//避免在后台换装项目的时候调用
            DeList selectDe = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == _frm2013DE.CmbDEK.SelectedItem.ToString());
            if (selectDe != null)
            {
                SetLstDeTree(selectDe.DekId, selectDe.DekMc, true);
                _frm2013DE.fgDingEMX.Rows.Clear();
                //设置当前工程的定额库
                _frm2013DE.gongchengView.vm.Dwgc_property.SetValue("bzdjid", "BZDJID", selectDe.DekMc);
                // An ordinal substring test for a fixed marker in the library name. The message
                // only informs; the switch has already been made.
                if (selectDe.DekMc.IndexOf("国标", StringComparison.Ordinal) >= 0)
                {
                    MessageBox.Show("当前工程使用定额库为国标工程量清单计价，无法组价，无法匹配清单与定额单位工程成本文件进行展示;" +
                        "可选择当前库，选择补充项目->由清单生成定额，来对清单进行套价", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// 根据汉字获取得到定额ID
        /// </summary>
        /// <param name="_ZyMC"></param>
        /// <returns></returns>
        private string GetCurDeKId(string _ZyMC)
        {
            var result = GlobalZaoJia.gSet.DeData.DeList.Where(h => h.DekMc == _ZyMC);
            if (result.Count() > 0)
            {
                return result.ElementAt(0).DekId;
            }
            else
                return "";
        }

        /// <summary>
        /// 收缩定额
        /// </summary>
        public void btnCollapse_Click()
        {
            if (this._frm2013DE.fgDingETree.Visibility == Visibility.Collapsed)
            {
                _frm2013DE.fgDingE.CollapseGroupsToLevel(1);
            }
            else if (this._frm2013DE.fgDingETree.Visibility == Visibility.Visible)
            {
                ZheDieZj();
            }
        }

        /// <summary>
        /// Checking the box stores the setting and resizes every row in both the tree grid and the
        /// detail grid. Unchecking only stores it, so existing row heights stay as they are. Either
        /// way, just this one key is saved.
        /// </summary>
        public void chkHh_Click()
        {
            if (this._frm2013DE.chkHh.IsChecked == true)
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsDemczdhh = true;
                _frm2013DE.fgDingETree.AutoSizeRows(0, this._frm2013DE.fgDingETree.Rows.Count - 1, 5, true);
                this._frm2013DE.fgDingEMX.AutoSizeRows(0, _frm2013DE.fgDingEMX.Rows.Count - 1, 5, true);
            }
            else
            {
                GlobalZaoJia.gSet.UserDef.Basic.IsDemczdhh = false;
            }
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsDemczdhh");
        }

        /// <summary>
        /// Unlike the collection properties, the setter always raises a notification, even when the
        /// value is the same.
        /// </summary>
        public UserDef_FontStyle YssFont
        {
            get { return _YssFont; }
            set
            {
                _YssFont = value;
                OnPropertyChanged("YssFont");
            }
        }

        /// <summary>
        /// 定额折叠，当前表格中所有级别大于1的都折叠
        /// </summary>
        public void ZheDieZj()
        {
            foreach (DwgjRecord de in this.LstDeTreeOld)
            {
                if (de.Cch > 1)
                {
                    de.IsExpand = false;
                }
                else
                {
                    de.IsExpand = true;
                }
            }
        }

        /// <summary>
        /// 递归展开，当前表格中的级别大于1的要递归往上都需要展开才能显示当前数据
        /// </summary>
        /// <param name="de">当前双击数据实体<see cref="DwgjRecord"/></param>
        public void ScrollToView(DwgjRecord de)
        {
            try
            {
                if (de == null) return;
                if (de.Parent != null)
                {
                    de.Parent.IsExpand = true;
                    ScrollToView(de.Parent);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears only the three collection fields and raises no property change notifications.
        /// </summary>
        public void Dispose()
        {
            this._LstDeTree = null;
            this._LstDeDwgj = null;
            this._LstDeTreeOld = null;
        }
    }
}
