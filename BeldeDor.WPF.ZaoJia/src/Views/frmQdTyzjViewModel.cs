/*
 * Lets the user adjust the list items of unit projects in a chosen project file against the
 * current list, or check them and write an adjustment record file instead. The constructor wires
 * the window's events, restores one checkbox from an INI cache file, sets the layout for the
 * current mode and fills ListXmtree with one row per unit project. Apply calls setTextDisplay. In
 * direct mode it runs ZhysListBuilder.TiaoZhengQd on each selected unit project, then recalculates
 * and saves. Otherwise it writes an adjustment file and appends a record to the static
 * G_ListZjFiles. RestoreData copies back the snapshots taken when rows were built. _XmproRight,
 * ListXmtree, DockSlots and _IsUpdateFlag are shared between these steps.
 */
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using Microsoft.Win32;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Text;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Every method reads or writes the window's controls directly, so an instance only works while
    /// its frmQdTyzj window exists. The work runs inside WPF event handlers on the UI thread.
    /// </summary>
    public class frmQdTyzjViewModel : ModelBase
    {
        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        private frmQdTyzj _View = null;
        /// <summary>
        /// Starts as the constructor's project and is replaced when SelectBrowse loads a file. It
        /// is the first argument to TiaoZhengQd, and its path is recorded as FileOld in the
        /// adjustment record.
        /// </summary>
        private XmProject_Data _XmproRight = null; //右项目文件 内容模型
        /// <summary>
        /// Its path is excluded when project files are saved after an adjustment or restore. The
        /// constructor reads gActiveDwgc from it, so it must not be null.
        /// </summary>
        private XmProject_Data _XmproLeft = null; //左项目文件 内容模型
        private MainWindowView _main = null; //主程序 VIEW

        /// <summary>
        /// When not null, ReadOldFile reopens FileOld and restores the saved row selection and the
        /// seven checkbox states.
        /// </summary>
        private ClsZjFile _ZjFile = null; //调整文件记录
        /// <summary>
        /// Static, so it is shared by every instance. It is created lazily when the first file is
        /// generated and is only ever appended to.
        /// </summary>
        public static List<ClsZjFile> G_ListZjFiles = null; //已生成的调整文件记录
        /// <summary>
        /// Set true after a successful direct adjustment and false after a successful restore. The
        /// close prompt depends on it.
        /// </summary>
        private bool _IsUpdateFlag = false; //是否有更新
        /// <summary>
        /// In check mode ChkJss is shown, direct mode is forced, and checking a list row unchecks
        /// the matching rows in its group.
        /// </summary>
        private bool _IsQddjCheck = false;
        /// <summary>
        /// Height ratio for the main and list panes. When the list pane is hidden, its real heights
        /// replace these values, and they are reused on reinsertion. For example, heights of 400
        /// and 200 are stored and later passed to ResizeSlots as {400, 200}.
        /// </summary>
        private double[] DockSlots = new double[] { 2, 1 }; //DOCKPAHEL 缩放比列
        /// <summary>
        /// Set only in the file-generation branch, just before the window closes, so the caller can
        /// read it after the dialog ends.
        /// </summary>
        public bool m_bolNewTyZj = false; //是否生成了新的调整文件

        #region 绑定属性

        /// <summary>
        /// Only assigning a different collection raises the notification. Changes to an item's
        /// IsSel do not go through this setter.
        /// </summary>
        public ObservableCollection<CostItem3> m_ListCurrentQd
        {
            get { return _ListCurrentQd; }
            set
            {
                if (_ListCurrentQd != value)
                {
                    _ListCurrentQd = value;
                    OnPropertyChanged("m_ListCurrentQd");
                }
            }
        }
        private ObservableCollection<CostItem3> _ListCurrentQd = null;

        /// <summary>
        /// Filled with one row per unit project whose Lb is 3. The collection is cleared and
        /// refilled rather than replaced, so the grid binding keeps the same instance.
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return _ListXmtree; }
            set
            {
                if (_ListXmtree != value)
                {
                    _ListXmtree = value;
                    OnPropertyChanged("ListXmtree");
                }
            }
        }
        private ObservableCollection<ZaoJia_PropertyXz> _ListXmtree = null;
        #endregion 绑定属性

        #region 构造函数
        /// <summary>
        ///
        /// </summary>
        /// <param name="_view">窗口 VIEW</param>
        /// <param name="_main">主程序 VIEW</param>
        /// <param name="_xmproLeft">左项目文件 内容模型</param>
        /// <param name="_xmpro">右项目文件 内容模型</param>
        /// <param name="_Listzhys">当前清单列表</param>
        /// <param name="_ZjFile">调整文件记录</param>
        /// <param name="_IsQddjCheck"></param>
        public frmQdTyzjViewModel(frmQdTyzj _view
            , MainWindowView _main
            , XmProject_Data _xmproLeft
            , XmProject_Data _xmpro, List<CostItem3> _Listzhys
            , ClsZjFile _ZjFile = null
            , bool _IsQddjCheck = false)
        {
            this._View = _view;
            this._main = _main;
            // _Listzhys must not be null. Its items are copied into a new observable collection,
            // so the caller's list object is not the one bound.
            this.m_ListCurrentQd = _Listzhys.ToObservableCollection();
            this._XmproRight = _xmpro;
            this._XmproLeft = _xmproLeft;
            this._ZjFile = _ZjFile;
            this._IsQddjCheck = _IsQddjCheck;
            this.ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            // Row-range selection lets ChangeSel, ChangeCkb and SetInZjState act on several
            // highlighted rows at once.
            _View.fg_CurrentQd.SetFgDefault(SelectionMode.RowRange);
            _View.fgXMTree.SetFgDefault(SelectionMode.RowRange);
            _View.chkDqqd.IsChecked = false;
            // With an adjustment record or in check mode, direct mode is forced and the checkbox
            // is hidden, so the user cannot switch to file generation.
            if (this._ZjFile != null || this._IsQddjCheck)
            {
                _View.chkDqqd.IsChecked = true;
                _View.chkDqqd.Visibility = Visibility.Collapsed;
            }
            if (_IsQddjCheck)
            {
                _View.ChkJss.Visibility = Visibility.Visible;
                _View.ChkJss.IsChecked = false;
            }
            else
            {
                _View.ChkJss.Visibility = Visibility.Collapsed;
            }

            // With no active unit project and an empty list there is nothing to adjust against.
            // This runs after the block above and overrides it even in record or check mode.
            if (_xmproLeft.gActiveDwgc == null && m_ListCurrentQd.Count == 0)
            {
                _View.chkDqqd.IsChecked = false;
                _View.chkDqqd.Visibility = Visibility.Collapsed;
            }

            DockSlots = new double[] { 2, 1 };

            // The order matters. Handlers are attached first, ChkXxj is restored, Form_Initial
            // lays out the window from chkDqqd, and ReadOldFile fills ListXmtree last, possibly
            // showing a file dialog or message boxes.
            this.Method_Events();   //委托
            this.ReadConfigIndex(); //读取配置
            this.Form_Initial();    //绑定
            this.ReadOldFile();     //读取项目
        }
        #endregion 构造函数

        #region 窗口界面事件

        /// <summary>
        /// 窗口大小变化 更新行高
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void DockWork_SizeChanged(object a, System.Windows.SizeChangedEventArgs b)
        {
            // This is attached to the window's SizeChanged. Row heights are recomputed so that
            // wrapped text fits the new width.
            _View.fg_CurrentQd.AutoSizeRows();
        }

        /// <summary>
        /// 切换是否取当前清单 更新界面
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void chkDqqd_Click(object a, RoutedEventArgs b)
        {
            Form_Initial();
        }

        /// <summary>
        /// FLEXGRID 修改值后 检查勾选状态
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void fgXMTree_CellEditEnded(object a, CellEditEventArgs b)
        {
            // The sender is assumed to be a C1FlexGrid. The handler keeps the two checkboxes
            // consistent, so a row marked for adjustment is always selected and a deselected row
            // is never marked.
            C1FlexGrid fg = a as C1FlexGrid;
            // Row is negative when the grid has no current row.
            if (fg.Selection.Row < 0) return;
            string sss = fg.Columns[b.Column].BoundPropertyName;
            if (sss == "IsSel")
            {
                //如果取消勾选 取消调整
                ZaoJia_PropertyXz m = fg.Rows[b.Row].DataItem as ZaoJia_PropertyXz;
                if (m != null)
                {
                    if (!m.IsSelected)
                    {
                        // Unchecking IsSel also clears the adjust flag.
                        m.IsInEstimate = false;
                    }
                }
            }

            if (sss == "IsInZj")
            {
                //如果调整 勾选
                ZaoJia_PropertyXz m = fg.Rows[b.Row].DataItem as ZaoJia_PropertyXz;
                if (m != null)
                {
                    if (m.IsInEstimate)
                    {
                        // Checking IsInZj also selects the row.
                        m.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 窗口加载后 更新清单行高
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void _View_Loaded(object a, RoutedEventArgs b)
        {
            _View.fg_CurrentQd.AutoSizeRows();
        }

        /// <summary>
        /// 全部还原
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void btnHuifu_Click(object a, RoutedEventArgs b)
        {
            RestoreData();
        }

        /// <summary>
        /// 选择清单
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void btnSelQd_Click(object a, RoutedEventArgs b)
        {
            // 1 checks and 2 unchecks the highlighted list rows.
            ChangeCkb(1);
        }

        /// <summary>
        /// 不选清单
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void btnNoSelQd_Click(object a, RoutedEventArgs b)
        {
            ChangeCkb(2);
        }

        /// <summary>
        /// 选择项目
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void btnSel_Click(object a, RoutedEventArgs b)
        {
            // 1 selects and 2 deselects the highlighted unit project rows.
            ChangeSel(1);
        }

        /// <summary>
        /// 不选项目
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void btnNoSel_Click(object a, RoutedEventArgs b)
        {
            ChangeSel(2);
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void btnExit_Click(object a, RoutedEventArgs b)
        {
            this._View.Close();
        }
        void btnApply_Click(object a, RoutedEventArgs b)
        {
            // All work and error handling are in SaveData.
            SaveData();
        }

        void fg_CurrentQd_CellEditEnded1(object a, CellEditEventArgs b)
        {
            // Only IsSel edits in check mode are handled. CkbIsSelForZhys also acts only when the
            // row ends up checked, so unchecking a row changes nothing else.
            C1FlexGrid fg = a as C1FlexGrid;
            string sss = fg.Columns[b.Column].BoundPropertyName;
            if (sss == "IsSel")
            {
                CostItem3 m = fg.Rows[b.Row].DataItem as CostItem3;
                if (m != null)
                {
                    if (this._IsQddjCheck)
                    {
                        CkbIsSelForZhys(m);
                    }
                }
            }

        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void _View_Closing(object a, CancelEventArgs b)
        {
            // The prompt appears only in direct mode, where the restore button is visible, and
            // only after an adjustment that has not been restored. Answering No cancels the close
            // and skips saving the config.
            if (this._IsUpdateFlag && this._View.btnHuifu.Visibility == Visibility.Visible)
            {
                MessageBoxResult result = MessageBox.Show("图纸修改未保存，确认退出？", "中联审核系统", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                {
                    b.Cancel = true;
                    return;
                }
            }
            // Runs on every close that goes through, including the Close call at the end of file
            // generation.
            SaveConfigIndex();
        }

        /// <summary>
        /// 读取配置
        /// </summary>
        private void ReadConfigIndex()
        {
            // Reads key CkXxj in section LastOption of BeldeDor.Cache in the application
            // directory, using a 255-character buffer. The empty default means a missing key
            // leaves the checkbox unchanged.
            var str = string.Empty;
            StringBuilder temp = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("LastOption", "CkXxj", "", temp, 255, AppDomain.CurrentDomain.BaseDirectory + "BeldeDor.Cache");//取相应INI文件节、项的的信息
            str = temp.ToString();
            if (!string.IsNullOrEmpty(str))
            {
                this._View.ChkXxj.IsChecked = str.StringToBool();
            }
            temp = null;
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void SaveConfigIndex()
        {
            // Writes the nullable checkbox value as text, which ReadConfigIndex passes to
            // StringToBool on the next open.
            DllAPIHelp.WritePrivateProfileString("LastOption", "CkXxj", this._View.ChkXxj.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "BeldeDor.Cache");
        }

        /// <summary>
        /// 检查是否勾选取当前清单 更新视图布局
        /// </summary>
        private void chkDqqd_Click()
        {
            // This parameterless overload does the layout work that the click handler reaches
            // through Form_Initial. The Contains checks keep repeated calls from inserting or
            // removing the pane twice.
            if (_View.chkDqqd.IsChecked == true)
            {
                _View.Width = 1100;
                if (!_View.DockWork.Children.Contains(_View.DockQd))
                {
                    // Index 0 puts the list pane before the main pane.
                    _View.DockWork.Children.Insert(0, _View.DockQd);
                    _View.DockWork.ResizeSlots(this.DockSlots);
                }
            }

            else
            {
                _View.Width = 600;
                if (_View.DockWork.Children.Contains(_View.DockQd))
                {
                    // Heights are stored only when both panes have been laid out, so a hide before
                    // the first layout keeps the previous ratio.
                    if (_View.DockGc.ActualHeight != 0 && _View.DockQd.ActualHeight != 0)
                    {
                        DockSlots[0] = _View.DockGc.ActualHeight;
                        DockSlots[1] = _View.DockQd.ActualHeight;
                    }
                    _View.DockWork.Children.Remove(_View.DockQd);
                }
            }
        }

        /// <summary>
        /// 委托
        /// </summary>
        private void Method_Events()
        {
            // Called once from the constructor. No handler is detached, so the window's events
            // keep this instance reachable for the window's lifetime.
            _View.Closing += new CancelEventHandler(_View_Closing);
            _View.fg_CurrentQd.CellEditEnded += new EventHandler<CellEditEventArgs>(fg_CurrentQd_CellEditEnded1);
            _View.btnApply.Click += new RoutedEventHandler(btnApply_Click);
            _View.btnExit.Click += new RoutedEventHandler(btnExit_Click);
            _View.btnSel.Click += new RoutedEventHandler(btnSel_Click);
            _View.btnNoSel.Click += new RoutedEventHandler(btnNoSel_Click);
            // The popup items do the same as btnSel and btnNoSel.
            _View.PopSel.Click += (s, e) => ChangeSel(1);
            _View.PopNoSel.Click += (s, e) => ChangeSel(2);
            _View.btnSelQd.Click += new RoutedEventHandler(btnSelQd_Click);
            _View.btnNoSelQd.Click += new RoutedEventHandler(btnNoSelQd_Click);
            _View.btnHuifu.Click += new RoutedEventHandler(btnHuifu_Click);
            _View.Loaded += new RoutedEventHandler(_View_Loaded);
            _View.fgXMTree.CellEditEnded += new EventHandler<CellEditEventArgs>(fgXMTree_CellEditEnded);
            _View.chkDqqd.Click += new RoutedEventHandler(chkDqqd_Click);
            _View.SizeChanged += new System.Windows.SizeChangedEventHandler(DockWork_SizeChanged);
        }

        /// <summary>
        /// 初始化绑定
        /// </summary>
        private void Form_Initial()
        {
            // Direct mode hides the IsInZj column and shows the restore button. The other mode
            // shows the column and hides the restore button, which also disables the
            // unsaved-changes prompt.
            if (this._View.chkDqqd.IsChecked == true)
            {
                this._View.fgXMTree.Columns["IsInZj"].Visible = false;
                this._View.txtOk.Text = "确认保存图纸数据调整";
                this._View.btnHuifu.Visibility = Visibility.Visible;
            }

            else
            {
                this._View.fgXMTree.Columns["IsInZj"].Visible = true;
                this._View.txtOk.Text = "确认检查";
                this._View.btnHuifu.Visibility = Visibility.Collapsed;
            }
            // The pane and width change follows the mode change.
            chkDqqd_Click();
        }
        #endregion  窗口界面事件


        /// <summary>
        /// 勾选清单时 取消同组其它清单的勾选
        /// </summary>
        /// <param name="a"></param>
        private void CkbIsSelForZhys(CostItem3 a)
        {
            // Matching rows share the first intQdnum characters of Bh, as taken by Left, and have
            // equal Mc, Qdtz and Dw. Equals excludes the row itself. For example, with an offset
            // of 3, rows "A01x" and "A01y" with the same name, features and unit form one group,
            // and checking one unchecks the other.
            if (this._IsQddjCheck && a.IsSel)
            {
                int intQdnum = GcFuctionHelper.GetCodeOffset(a.Bh, 9);
                string strNum = a.Bh.Left(intQdnum);
                var ListZhysTmp_QdDj = m_ListCurrentQd.Where(h => !h.Equals(a)
                    && h.Bh.Left(intQdnum) == strNum
                    && h.Mc == a.Mc
                    && h.Qdtz == a.Qdtz
                    && h.Dw == a.Dw
                                ).ToList();
                foreach (CostItem3 q in ListZhysTmp_QdDj)
                {
                    q.IsSel = false;
                }
            }
        }

        /// <summary>
        /// 点击应用
        /// </summary>
        private void SaveData()
        {
            try
            {
                // All returns true on an empty list, so nothing happens when there are no rows or
                // no row is selected.
                if (ListXmtree.All(h => !h.IsSelected))
                {
                    return;
                }
                _View.IsEnabled = false;
                _View.Cursor = Cursors.Wait;
                // Early returns inside setTextDisplay still pass through finally, so the window is
                // always re-enabled.
                this.setTextDisplay();

            }
            catch (Exception ex)
            {
                MessageBox.Show("执行错误：" + ex.Message + "！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally
            {
                _View.IsEnabled = true;
                _View.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// 选择并读取项目文件
        /// </summary>
        private void SelectBrowse(string path)
        {
            try
            {
                string strpath = null;
                XmProject_Data _OldXmpro;
                // An empty path opens a file dialog filtered on the two extensions from the global
                // settings. Cancelling leaves FileName empty and returns.
                if (string.IsNullOrEmpty(path))
                {
                    OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                    dlg.FileName = ""; //Default file name
                    //提供选择条件格式
                    dlg.Filter = "中联工程电子文件 (*." + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                    dlg.RestoreDirectory = true;
                    dlg.ShowDialog();
                    if (dlg.FileName == "") return;
                    strpath = dlg.FileName;
                    dlg = null;
                }
                else
                {
                    strpath = path;
                }

                foreach (var a in ListXmtree)
                {
                    // Paths are compared as exact strings.
                    if (a.Xmpro.m_path == strpath)
                    {
                        MessageBox.Show("系统中已存在文件“" + a.Xmpro.m_path + "”的记录，请确认使用该项目，若未使用，请确认移动该文件至系统外再重试！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                _OldXmpro = null;

                // A project already held in GlobalZaoJia.LstXm is reused instead of read again, so
                // adjustments act on that in-memory instance.
                var _OldXmpro1 = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == strpath);

                if (_OldXmpro1 != null)
                    _OldXmpro = _OldXmpro1;
                else
                {
                    //读文件
                    if (!GcOpenSave.DeserializeXmProject(strpath, ref _OldXmpro, false, true, false))
                    {
                        MessageBox.Show("指定文件读取失败，请确认正确的中联工程电子文件。", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                if (ListXmtree.Count > 0)
                {
                    // A new file must pass CheckFileSameInfo against the project of the first
                    // existing row. On failure the current rows stay as they are.
                    if (!GcFuctionHelper.CheckFileSameInfo(ListXmtree[0].Xmpro, _OldXmpro))
                    {
                        return;
                    }
                }

                // The rows are replaced only after every check has passed, and _XmproRight follows
                // the newly loaded project.
                ListXmtree.Clear();
                this.InitialDwgcList(_OldXmpro);
                this._XmproRight = _OldXmpro;

            }
            catch (Exception ex)
            {
                MessageBox.Show("执行错误：" + ex.Message + "！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
        }

        /// <summary>
        /// 图纸调整 读取修改记录
        /// </summary>
        private void ReadOldFile()
        {
            // Without a right-hand project, ListXmtree stays empty.
            if (this._XmproRight == null) return;
            ListXmtree.Clear();
            if (this._ZjFile == null)
            {
                InitialDwgcList(this._XmproRight);
            }
            else
            {
                // With a path given, no dialog appears. ListXmtree is empty at this point, so the
                // same-file check in SelectBrowse is skipped.
                this.SelectBrowse(this._ZjFile.FileOld);
                foreach (ZaoJia_PropertyXz h in ListXmtree)
                {
                    // Rows are reselected to match the record exactly, so rows whose GcGuid is not
                    // listed end up unselected.
                    h.IsSelected = this._ZjFile.ListGcGuid.Contains(h.UnitProject.GcGuid);
                }
                // MakeCheck runs even if SelectBrowse failed and left the list empty.
                this.MakeCheck(this._ZjFile.ListIsSet);
            }

        }

        /// <summary>
        /// 设定调整设定是否选中
        /// </summary>
        /// <param name="ListBool"></param>
        private void MakeCheck(List<bool> ListBool)
        {
            // The indexes must follow the order of GetListIsSet. A list with fewer than seven
            // entries throws ArgumentOutOfRangeException.
            _View.chkBm.IsChecked = ListBool[0];
            _View.chkMc.IsChecked = ListBool[1];
            _View.chkXmtz.IsChecked = ListBool[2];
            _View.chkDw.IsChecked = ListBool[3];
            _View.chkKzj.IsChecked = ListBool[4];
            _View.chkFBm.IsChecked = ListBool[5];
            _View.chkQdMcOnly.IsChecked = ListBool[6];
        }

        /// <summary>
        /// 调整设定是否选中
        /// </summary>
        /// <returns></returns>
        private List<bool> GetListIsSet()
        {
            // An indeterminate checkbox counts as false. This order is the contract with
            // MakeCheck, ZhysListBuilder and the ListIsSet stored in ClsZjFile.
            List<bool> tempbool = new List<bool>();
            tempbool.Add(_View.chkBm.IsChecked == true);
            tempbool.Add(_View.chkMc.IsChecked == true);
            tempbool.Add(_View.chkXmtz.IsChecked == true);
            tempbool.Add(_View.chkDw.IsChecked == true);
            tempbool.Add(_View.chkKzj.IsChecked == true);
            tempbool.Add(_View.chkFBm.IsChecked == true);
            tempbool.Add(_View.chkQdMcOnly.IsChecked == true);
            return tempbool;
        }

        /// <summary>
        /// 初始化单位工程列表
        /// </summary>
        private void InitialDwgcList(XmProject_Data a)
        {
            if (a == null) return;
            // Only gGcList entries with Lb equal to 3 become rows.
            foreach (ZaoJia_Property b in a.gGcList.Where(h => h.Lb == 3))
            {
                if (b.IsDwgcOpen && b.dwgc_data != null)
                {
                    // Open unit projects get a backup through GcPropertyBf when zjbf or its
                    // serialized data is missing. ur is cleared and the live data is serialized
                    // before the snapshot is taken.
                    if (b.zjbf == null || b.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(b);
                    }
                    if (b.ur != null)
                    {
                        b.ur.Clear();
                    }
                    GcOpenSave.SerializeDWGC(a, b, false, false, true);
                }
                ZaoJia_PropertyXz t = new ZaoJia_PropertyXz();
                t.UnitProject = b;
                t.IsSelected = true;
                t.Xmpro = a;
                // The clone taken after serialization is the snapshot that RestoreData copies
                // back.
                t.CurrentProperty = t.UnitProject.Clone(false);
                ListXmtree.Add(t);
                if (b.IsDwgcOpen && b.dwgc_data != null)
                {
                    // After the snapshot, the backup's serialized data is copied to the open unit
                    // project with GcByteDataCopy, the same call RestoreData uses.
                    if (b.zjbf != null && b.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(b.zjbf, b, false);
                    }
                }
            }
        }

        /// <summary>
        /// 全部还原
        /// </summary>
        private void RestoreData()
        {
            try
            {
                // Only selected rows whose snapshot holds serialized data are restored.
                foreach (ZaoJia_PropertyXz _ViewSel in ListXmtree.Where(h => h.IsSelected && h.CurrentProperty.serbyte_dwgc_data != null))
                {
                    GcDataInitial.GcByteDataCopy(_ViewSel.CurrentProperty, _ViewSel.UnitProject, false);
                    // The live data is disposed so that the unit project is rebuilt from the
                    // restored bytes. That makes the null check below always true here.
                    if (_ViewSel.UnitProject.dwgc_data != null)
                    {
                        _ViewSel.UnitProject.dwgc_data.Dispose();
                        _ViewSel.UnitProject.dwgc_data = null;
                    }

                    //打开图纸
                    if (_ViewSel.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(_ViewSel.UnitProject, false, false, true))
                        {
                            // A failed load stops silently. Rows already restored keep their
                            // state, and no project file is saved or flag reset.
                            return;
                        }
                    }
                    // The restored data is reinitialised and recalculated, and any open editor
                    // view for the unit project is refreshed.
                    GcDataInitial.GcDtInitial(_ViewSel.UnitProject, true);
                    _ViewSel.Xmpro.cal.CalAll(_ViewSel.UnitProject.GcGuid, false, false);
                    ucGongChengView uc = OperateView.GetGongChengView(_ViewSel.Xmpro, _ViewSel.UnitProject);
                    if (uc != null)
                    {
                        uc.vm.ShuaXinGcData(_ViewSel.UnitProject);
                    }
                    // Unit projects that were not open are written back and released. Open ones
                    // keep their data and get the backup copied in again.
                    if (_ViewSel.UnitProject.IsDwgcOpen == false)
                    {
                        //保存文件dwgc
                        GcOpenSave.SerializeDWGC(_ViewSel.Xmpro, _ViewSel.UnitProject, false, false, true);
                        if (_ViewSel.UnitProject.dwgc_data != null) _ViewSel.UnitProject.dwgc_data.Dispose();
                        _ViewSel.UnitProject.dwgc_data = null;
                    }//如果未打开 关闭图纸
                    else
                    {
                        if (_ViewSel.UnitProject.zjbf != null && _ViewSel.UnitProject.zjbf.serbyte_dwgc_data != null)
                        {
                            GcDataInitial.GcByteDataCopy(_ViewSel.UnitProject.zjbf, _ViewSel.UnitProject, false);
                        }
                    }
                }

                // Saves the project files touched here that the main program does not hold. The
                // left-hand project is excluded.
                if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != this._XmproLeft.m_path))
                {
                    // Distinct saves a project once even when several of its rows are selected.
                    foreach (XmProject_Data j in ListXmtree.Where(h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != this._XmproLeft.m_path).Select(h => h.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(j.m_path, j, false, false, false))
                        {
                            MessageBox.Show("工程文件“" + j.m_path + "”保存失败。", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                            // On the first failed save, the remaining projects are not saved and
                            // _IsUpdateFlag stays true.
                            return;
                        }
                    }
                }
                this._IsUpdateFlag = false;
                MessageBox.Show("恢复成功！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("执行错误：" + ex.Message + "！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
        }

        /// <summary>
        /// 更改图纸选择状态
        /// </summary>
        /// <param name="intlx">1选中2不选中</param>
        private void ChangeSel(int intlx)
        {
            // Works on the highlighted grid rows, not on their checkboxes. Deselecting also clears
            // IsInEstimate, but selecting leaves it unchanged.
            List<ZaoJia_PropertyXz> ListIsSelTree = this._View.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            if (!ListIsSelTree.Any()) return;
            foreach (ZaoJia_PropertyXz _Xmpro in ListIsSelTree)
            {
                _Xmpro.IsSelected = (intlx == 1) ? true : false;
                if (!_Xmpro.IsSelected)
                {
                    _Xmpro.IsInEstimate = false;
                }
            }
        }

        /// <summary>
        /// 清单表格选中行
        /// </summary>
        /// <returns></returns>
        private List<CostItem3> SelectRowsQd()
        {
            // Returns the highlighted rows of the list grid in selection order.
            List<CostItem3> ListZhysSel = this._View.fg_CurrentQd.SelectedItems.Cast<CostItem3>().Select(item => item).ToList();
            return ListZhysSel;
        }

        /// <summary>
        /// 更改图纸是否调整状态
        /// </summary>
        /// <param name="intlx">1调整2不调整</param>
        public void SetInZjState(int intlx)
        {
            // Sets only IsInEstimate. IsSelected is left as it is.
            var ListIsSelTree = this._View.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>().Select(item => item).ToList();
            if (!ListIsSelTree.Any()) return;
            foreach (ZaoJia_PropertyXz _Xmpro in ListIsSelTree)
            {
                _Xmpro.IsInEstimate = (intlx == 1) ? true : false;
            }
        }

        /// <summary>
        /// 更改清单选择状态
        /// </summary>
        /// <param name="intlx">1选中2不选中</param>
        private void ChangeCkb(int intlx)
        {
            // Sets IsSel directly without CkbIsSelForZhys, so several rows of one group can end up
            // checked together.
            var ListZhysSel = this._View.fg_CurrentQd.SelectedItems.Cast<CostItem3>().Select(item => item).ToList();
            if (!ListZhysSel.Any()) return;
            foreach (CostItem3 h in ListZhysSel)
            {
                h.IsSel = (intlx == 1) ? true : false;
            }
        }


        /// <summary>
        /// 执行图纸调整或生成调整文件
        /// </summary>
        private void setTextDisplay()
        {
            // Read once, so both branches use the checkbox states as they were when Apply was
            // pressed.
            List<bool> _ListIsSet = GetListIsSet();
            if (_View.chkDqqd.IsChecked == true)
            {
                XmProject_Data xmproLeft = this._XmproLeft;
                List<ZaoJia_PropertyXz> ListXmtree1 = ListXmtree.ToList();
                List<bool> ListIsSet1 = _ListIsSet;
                bool a = false;
                bool b = _View.ChkJss.IsChecked == true;
                bool c = _View.ChkXxj.IsChecked == true;

                // The builder receives every row, selected or not, together with the left project,
                // the settings, false, ChkJss and ChkXxj.
                ZhysListBuilder tz = new ZhysListBuilder(xmproLeft, ListXmtree1, ListIsSet1, a, b, c);
                foreach (ZaoJia_PropertyXz _XmTreeView in ListXmtree.Where(h => h.IsSelected))
                {
                    // Unit projects that are not open are loaded first. A failed load stops at
                    // that row. Earlier rows are already adjusted, but no project is saved and
                    // _IsUpdateFlag is not set.
                    if (_XmTreeView.UnitProject.dwgc_data == null)
                    {
                        if (!GcOpenSave.DeserializeDWGC(_XmTreeView.UnitProject, false, false, true))
                        {
                            return;
                        }
                    }

                    // Each selected unit project is adjusted against the whole current list, not
                    // only the checked list rows.
                    tz.TiaoZhengQd(this._XmproRight, _XmTreeView.UnitProject, m_ListCurrentQd.ToList());//调整清单
                    // Recalculates that unit project and refreshes its editor view if one is open.
                    _XmTreeView.Xmpro.cal.CalAll(_XmTreeView.UnitProject.GcGuid, false, false);//重新全部计算
                    ucGongChengView uc = OperateView.GetGongChengView(_XmTreeView.Xmpro, _XmTreeView.UnitProject);
                    if (uc != null)
                    {
                        uc.vm.ShuaXinGcData(_XmTreeView.UnitProject);
                    }
                    // Unit projects that were not open are written back and their data released,
                    // so memory is held only for open ones.
                    if (!_XmTreeView.UnitProject.IsDwgcOpen)
                    {
                        //保存文件dwgc
                        GcOpenSave.SerializeDWGC(_XmTreeView.Xmpro, _XmTreeView.UnitProject, false, false, true);
                        if (_XmTreeView.UnitProject.dwgc_data != null) _XmTreeView.UnitProject.dwgc_data.Dispose();
                        _XmTreeView.UnitProject.dwgc_data = null;
                    }//如果未打开 关闭图纸
                }

                //保存未打开的项目文件
                if (ListXmtree.Any(h => h.IsSelected && h.Xmpro.m_path != this._XmproLeft.m_path))
                {

                    // Saved under the same rules as in RestoreData: not held in
                    // GlobalZaoJia.LstXm, not the left project's path, and each project once.
                    foreach (var j in ListXmtree.Where(h => h.IsSelected && GlobalZaoJia.LstXm.IndexOf(h.Xmpro) < 0 && h.Xmpro.m_path != this._XmproLeft.m_path).Select(h => h.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(j.m_path, j, false, false, false))
                        {
                            MessageBox.Show("工程文件“" + j.m_path + "”保存失败。", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                }
                // Set only after every save has succeeded. It arms the close prompt and is cleared
                // by a restore.
                this._IsUpdateFlag = true;
                MessageBox.Show("调整成功！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            else
            {
                // File generation needs at least one adjustment setting checked.
                if (_ListIsSet.All(h => h == false))
                {
                    MessageBox.Show("请选择要调整设定！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                // The builder uses the right project with true, false and true. SaveData has
                // already ensured that at least one row is selected, so FirstOrDefault finds a
                // row.
                ZhysListBuilder SaveClsTyZj = new ZhysListBuilder(_XmproRight, ListXmtree.ToList(), _ListIsSet, true, false, true);
                string str = SaveClsTyZj.SaveTyzjFile(ListXmtree.FirstOrDefault(h => h.IsSelected), SaveClsTyZj.GetZhysList_Tyzj(ListXmtree.Where(h => h.IsSelected).ToList()));
                // SaveTyzjFile returns the new file's path. An empty or null result means failure,
                // and the window stays open.
                if (string.IsNullOrEmpty(str))
                {
                    MessageBox.Show("调整文件生成失败！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                this._View.IsEnabled = true;
                // Down-adjusted equals total minus up-adjusted. For example, 120 rows with 45 up
                // gives 75 down.
                MessageBox.Show("图纸检查结束，选中" + ListXmtree.Count(h => h.IsSelected) + "个图纸，总行数" + SaveClsTyZj.m_intQdzjAllCount + "，上调" + SaveClsTyZj.m_intQdzjComBineCount + "，下调" + (SaveClsTyZj.m_intQdzjAllCount - SaveClsTyZj.m_intQdzjComBineCount) + "！生成调整信息文件！", "中联审核系统", MessageBoxButton.OK, MessageBoxImage.Information);
                if (G_ListZjFiles == null) G_ListZjFiles = new List<ClsZjFile>();
                // The record holds the source path, the new file, the selected GcGuid values and
                // the settings list itself. Passed back later as _ZjFile, it lets ReadOldFile
                // restore the same selection.
                G_ListZjFiles.Add(new ClsZjFile() { FileOld = _XmproRight.m_path, FileNew = str, ListGcGuid = ListXmtree.Where(h => h.IsSelected).Select(h => h.UnitProject.GcGuid).ToList(), ListIsSet = _ListIsSet });
                m_bolNewTyZj = true;
                // Close raises _View_Closing. The restore button is hidden in this mode, so there
                // is no prompt, and only the config is saved.
                this._View.Close();
            }
        }
    }
}
