/*
 * Drives a report-template designer window: a grid whose rows are kinds of report settings and
 * whose columns are report columns, loaded from a report XML file and a system configuration file,
 * edited in place or through dialogs, and written back. Each row is a ReportSetInfo whose ListCols
 * holds one ReportColInfo per column, and each grid column binds to ListCols[i].ColInfo, so
 * GetColumnInfo maps a grid column back to the entry it shows. On load the view's Loaded handler
 * binds the labels, then LoadReportSet reads the report info, the source field list and the
 * template, builds the rows and columns and appends the detail and summary rows, after which row
 * heights and visibility are set. Saving runs SaveAsNew, which may register a time-stamped copy in
 * the configuration file, and then SaveXml, which rewrites the column nodes from the rows. The
 * report guid, the system guid, the source table name and the field list are shared by these steps
 * and are reset when the data source changes.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using System;
using System.Collections;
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
using StringLookup = StringTable.StringLookup;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 页面对象信息
    /// </summary>
    public class ReportDesignViewModel : ModelBase
    {
        #region  公共成员
        
        /// <summary>
        /// The view whose grid, check boxes and Excel settings this model reads and writes
        /// directly; every method below assumes the constructor has set it.
        /// </summary>
        public ReportDesignView m_View;

        /// <summary>
        /// 当前项目对象
        /// </summary>
        XmProject_Data xmpro;
        /// <summary>
        /// 当前选择的树节点
        /// </summary>
        public ReportModel m_selReport;

        /// <summary>
        /// 原选择的树节点
        /// </summary>
        ReportModel m_selReport_Src;

        /// <summary>
        /// 系统报表数据
        /// </summary>
        private ReportData _rptData = new ReportData();

        /// <summary>
        /// 防止插入列和合并行重复执行
        /// </summary>
        private bool isNoEorFirst = false;

        /// <summary>
        /// 已有报表名称(指纹号@上级名称@报表名称)
        /// </summary>
        private List<string> _listRepNames = new List<string>();

        /// <summary>
        /// 明细行
        /// </summary>
        private ReportSetInfo _detailSetInfo = null;

        /// <summary>
        /// 合计行
        /// </summary>
        private ReportSetInfo _summarySetInfo = null;

        /// <summary>
        /// 数据源表名
        /// </summary>
        private string _strSysTableName = string.Empty;

        /// <summary>
        /// 数据源字段列表
        /// </summary>
        private List<ReportSysColInfo> _listSysCols = new List<ReportSysColInfo>();

        /// <summary>
        /// 报表节点
        /// </summary>
        public ObservableCollection<ReportSetInfo> listsetinfo
        {
            get { return _listsetinfo; }
            set
            {
                // Notifies only when a different collection is assigned; in this class it is
                // assigned only in the constructor, and LoadReportSet clears and refills that same
                // instance, which the grid receives directly as ItemsSource.
                if(_listsetinfo != value)
                {
                    _listsetinfo = value;
                    OnPropertyChanged("listsetinfo");
                }
            }
        }
        /// <summary>
        /// LoadReportSet adds the template rows in a fixed order and AddStatictexts appends the
        /// detail and summary rows after them; listsetinfo[0] serves as the reference for the
        /// current number of column entries.
        /// </summary>
        ObservableCollection<ReportSetInfo> _listsetinfo;

        /// <summary>
        /// 窗口调用的调用上级窗口名称必填,不然无法保存克隆报表类型
        /// </summary>
        public string m_strReportParentName { get; set; }

        /// <summary>
        /// 指纹号
        /// </summary>
        public string m_strReportGuid { get; set; }

        /// <summary>
        /// 系统报表指纹号
        /// </summary>
        private string m_strReportSysGuid { get; set; }

        /// <summary>
        /// 目标路径
        /// </summary>
        public string m_strReportPath { get; set; }

        /// <summary>
        /// 报表名称
        /// </summary>
        public string m_strReportMc
        {
            get { return _strReportMc; }
            set
            {
                // Same-value assignments are skipped, so the labels bound in BindingReport are
                // notified only on a real change; the two properties below follow the same rule.
                if (_strReportMc != value)
                {
                    _strReportMc = value;
                    OnPropertyChanged("m_strReportMc");
                }
            }
        }
        string _strReportMc;

        /// <summary>
        /// 类型名称
        /// </summary>
        public string m_strReportLx
        {
            get { return _strReportLx; }
            set
            {
                if (_strReportLx != value)
                {
                    _strReportLx = value;
                    OnPropertyChanged("m_strReportLx");
                }
            }
        }
        string _strReportLx;

        /// <summary>
        /// 数据名称
        /// </summary>
        public string m_strReportDataSource
        {
            get { return _strReportDataSource; }
            set
            {
                if (_strReportDataSource != value)
                {
                    _strReportDataSource = value;
                    OnPropertyChanged("m_strReportDataSource");
                }
            }
        }
        string _strReportDataSource;

        #endregion

        #region  初始化
        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="reportView"></param>
        /// <param name="_selReport"></param>
        /// <param name="xmpro"></param>
        public ReportDesignViewModel(ReportDesignView reportView, ReportModel _selReport, XmProject_Data xmpro)
        {

            #region 参数设置

            m_View = reportView;
            m_selReport = _selReport; //节点传值
            m_selReport_Src = _selReport;  //用来维护查看数据来源时候的
            this.xmpro = xmpro;
            //加载报表基本信息
            _listRepNames.AddRange(reportView.listReport.Where(h => h.ReportLevel != 0 && h.Note == "rep").Select(h => JoinRepName(h.ReportGuid, h.ParentName, h.ReportName)).ToList());
            #endregion
            #region 设置报表和初始化  
            //设置报表导航
            m_View.dgReportSet.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.Cell);
            // Header cells are shown on both axes, and cell-level merging is enabled with
            // MyMergeManager deciding which cells join; ReportDesignCellFactory, set further down,
            // supplies the cells.
            m_View.dgReportSet.HeadersVisibility = HeadersVisibility.All;
            m_View.dgReportSet.AllowMerging = AllowMerging.Cells;
            m_View.dgReportSet.MergeManager = new MyMergeManager();

            //控制编辑状态
            m_View.dgReportSet.BeginningEdit += OnBeginningEdit;
            // BeginningEdit blocks in-place editing of rows that are fixed or edited through a
            // dialog, and a double click on one of the dialog rows opens the text editor instead.
            m_View.dgReportSet.DoubleClick += OnDoubleClick;

            m_View.Loaded += M_View_Loaded;
            m_View.Closing += M_View_Closing;
            // The name button and the three check boxes act at once: the two total check boxes
            // only toggle row visibility, and chkKfz toggles the group of rows handled by
            // KfzModel.
            m_View.UpdateMc.Click += (s, e) => ChangeReportName();
            m_View.chkbyxj.Click += (s, e) => RefreshHjRow();
            m_View.chkhj.Click += (s, e) => RefreshHjRow();
            m_View.chkKfz.Click += (s, e) => KfzModel();

            #endregion
            // Starts empty so the view can exist before Loaded; the rows and grid columns are
            // built by LoadReportSet once the window has loaded.
            listsetinfo = new ObservableCollection<ReportSetInfo>();
            var colItem = m_View.dgReportSet.RowHeaders.Columns[0];
            colItem.MinWidth = 100;
            //初始化BorderControl
            m_View.dgReportSet.CellFactory = new ReportDesignCellFactory(m_View.dgReportSet);

            // Runs last because it writes the saved chkKfz state, read from Config.ini, into the
            // view assigned above.
            InitByconfig();

        }
        #endregion

        #region 方法处理
        /// <summary>
        /// 程序加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void M_View_Loaded(object sender, RoutedEventArgs e)
        {

            // The labels are bound before loading so the values set by LoadReportInfo appear; the
            // Excel setup runs last because it clears and rebuilds the columns that ReloadReport
            // has just made.
            BindingReport();
            ReloadReport();

            //如果是办公检验,防止重复加载
            if (m_View.m_IsExcel) InitExcelReport();
        }
        /// <summary>
        /// 重新加载报表
        /// </summary>
        void ReloadReport()
        {
            // Order matters: LoadReportSet sets m_strReportSysGuid through LoadReportInfo, which
            // LoadSysDataSourceName tests, and assigns the grid ItemsSource, so InitDefaultRow has
            // rows to size and hide.
            LoadReportSet();
            LoadSysDataSourceName();
            InitDefaultRow();
        }
        /// <summary>
        /// 更新上级的报表的字段方案和名称和数据
        /// </summary>
        public void UpdateReport_SrcSet()
        {
            // Asks first because the reload discards every unsaved edit to rows and columns; the
            // default answer is No.
            MessageBoxResult msgResult = MessageBox.Show("此操作将会还原用户修改成上级报表字段方案和名称，并且还原数据,确定操作吗?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (msgResult == MessageBoxResult.No) return;

            // Returns to the node the window was opened with, undoing any node switch made through
            // UpdataDataSource, before everything is reloaded from that node's file.
            m_selReport = m_selReport_Src;
            ReloadReport();
            if (m_View.m_IsExcel) InitExcelReport();
        }
        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void M_View_Closing(object sender, CancelEventArgs e)
        {
            // The chkKfz state is written to Config.ini whatever the answer; only Yes saves the
            // report, and mode 2 suppresses the success message.
            SaveConfig();
            var msgResult = MessageBox.Show("退出并保存窗口位置和大小?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

            if (msgResult == MessageBoxResult.Yes)
            {
                SaveReport(2);
            }
        }
        /// <summary>
        /// 鼠标左键双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts only when a real cell is selected and its row is one of the five dialog-edited
            // rows tested below.
            var grid = sender as C1FlexGrid;
            if (grid.Selection.Row < 0) return;
            if (grid.Selection.Column < 0) return;

            var setInfo = grid.Rows[grid.Selection.Row].DataItem as ReportSetInfo;
            if (setInfo == null) return;
            string bname = grid.Columns[grid.Selection.Column].BoundPropertyName;
            //只有这几种情况才会运行这个事件
            string proname = setInfo.ProName;
            if (proname != StringLookup.GetString(59220) && proname != StringLookup.GetString(114474) && proname != StringLookup.GetString(114486) && proname != StringLookup.GetString(114498) && proname != StringLookup.GetString(114512)) return;
            UpdateTxt_ShowWin();
        }
        
        /// <summary>
        /// 可编辑时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBeginningEdit(object sender, CellEditEventArgs e)
        {
            // An out-of-range row cancels the edit, while an out-of-range column ends the check
            // without cancelling.
            C1FlexGrid flexGrid1 = sender as C1FlexGrid;
            if (e.Row >= flexGrid1.Rows.Count || e.Row < 0)
            {
                e.Cancel = true;
                return;
            }
            if (e.Column >= flexGrid1.Columns.Count || e.Column < 0) return;

            var setInfo = flexGrid1.Rows[e.Row].DataItem as ReportSetInfo;
            if (setInfo == null) return;
            string bname = flexGrid1.Columns[e.Column].BoundPropertyName;
            //判断是需要禁止编辑的
            string proname = setInfo.ProName;
            // Rows named here cannot be edited inside the cell; the last five of them are edited
            // through UpdateTxt_ShowWin on a double click instead.
            if (proname == StringLookup.GetString(59114)
                || proname == StringLookup.GetString(59124)
                || proname == StringLookup.GetString(59136)
                || proname == StringLookup.GetString(59160)
                || proname == StringLookup.GetString(59146)
                || proname == StringLookup.GetString(59172)
                || proname == StringLookup.GetString(114524)
                || proname == StringLookup.GetString(59220)
                || proname == StringLookup.GetString(114474)
                || proname == StringLookup.GetString(114486)
                || proname == StringLookup.GetString(114498)
                || proname == StringLookup.GetString(114512))
            {
                e.Cancel = true;
                return;
            }
            // A column without a bound property has no ReportColInfo behind it, so editing is
            // refused there too.
            if (string.IsNullOrEmpty(bname)) e.Cancel = true;
           
        }
        /// <summary>
        /// 显示对话框
        /// </summary>
        public void UpdateTxt_ShowWin()
        {
            // inttype chooses how the dialog result is applied: 1 writes straight into the
            // ReportColInfo, while 2 (the two title rows) pushes the text through the grid's own
            // cell editor so it is committed like a typed edit.
            int inttype = 1;

            C1FlexGrid fg = m_View.dgReportSet;
            var setInfo = fg.Rows[fg.Selection.Row].DataItem as ReportSetInfo;
            if (setInfo == null) return;
            string bname = fg.Columns[fg.Selection.Column].BoundPropertyName;
            string proname = setInfo.ProName;
            if (proname == StringLookup.GetString(59220)
                || proname == StringLookup.GetString(114474)
                || proname == StringLookup.GetString(114486)
                || proname == StringLookup.GetString(114498)
                || proname == StringLookup.GetString(114512))
            {
                inttype = 1;
            }
            else if (proname == StringLookup.GetString(59194) || proname == StringLookup.GetString(59202))
            {
                inttype = 2;
            }
            else
            {
                return;
            }
            var columnInfo = GetColumnInfo(setInfo, bname);
            if (columnInfo != null)
            {
                // The field list of the 59184 row is handed to the editor, so it offers the data
                // source fields loaded by LoadSysCols.
                var sethj = GetSetInfo(StringLookup.GetString(59184));
                var win = new BeldeDor.WPF.ZaoJia.Views.frmReportTxtEdit(columnInfo.ColInfo.ToString(), sethj.ListColNames, inttype);
                win.Owner = m_View; 
                win.ShowDialog();
                if (win.Confirmed)
                {
                    if (inttype == 1)
                    {
                        columnInfo.ColInfo = win.m_strReturn;
                    }
                    else
                    {
                        //如果文本编辑器不为空，并且是文本层类型的
                        fg.StartEditing(true);
                        // StartEditing opens the cell editor, which is expected to be a Border
                        // wrapping a C1FlexComboBox; if either cast fails, the dialog result is
                        // not applied.
                        Border cell = fg.ActiveEditor as Border;
                        if (cell != null)
                        {
                            //取得编辑器对象
                            C1FlexComboBox combo = cell.Child as C1FlexComboBox;
                            if (combo == null) return;
                            combo.Text = win.m_strReturn;
                            fg.FinishEditing(false);

                        }
                    }

                    #region  修改精度
                    // Only a new 59220 value changes precision: ReportData.GetAccuracy derives it
                    // from the edited text, and the result is copied into the 59172 row of the
                    // same column, the same pairing AdjustRightSrc makes from a field's Accuracy.
                    string proname1 = setInfo.ProName;
                    if (proname1 != StringLookup.GetString(59220)) return;
                    string strAccuracy = ReportData.GetAccuracy(GetColumnInfo(setInfo, bname).ColInfo.ToString());
                    ReportSetInfo setHeadInfo = GetSetInfo(StringLookup.GetString(59172));
                    if(setHeadInfo != null)
                    {
                        var headFindInfo = GetColumnInfo(setHeadInfo, bname);
                        if(headFindInfo != null)
                        {
                            headFindInfo.ColInfo = strAccuracy;
                        }
                    }
                    #endregion
                }
            }
            
        }


        #endregion

        #region  绑定和初始化数据
        /// <summary>
        /// 绑定报表信息
        /// </summary>
        void BindingReport()
        {
            //加载备注信息
            Binding lablezt = new Binding("m_strReportMc");
            Binding lablelx = new Binding("m_strReportLx");
            Binding labeldatasource = new Binding("m_strReportDataSource");
            // One-way because the labels only display the name, type and data source; changes come
            // through the properties, whose setters raise the notifications these bindings listen
            // to.
            lablezt.Mode = BindingMode.OneWay;
            lablelx.Mode = BindingMode.OneWay;
            labeldatasource.Mode = BindingMode.OneWay;
            lablezt.Source = this;
            lablelx.Source = this;
            labeldatasource.Source = this;

            m_View.txtEditReport.SetBinding(ContentControl.ContentProperty, lablezt);
            m_View.txtReportLx.SetBinding(ContentControl.ContentProperty, lablelx);
            m_View.txtDataSource.SetBinding(ContentControl.ContentProperty, labeldatasource);

        }

        /// <summary>
        /// 根据系统报表获取数据源名称
        /// </summary>
        void LoadSysDataSourceName()
        {
            // Only system guids that start with the 114532 prefix are looked up; for those, the
            // data source label becomes the Name of the system entry whose ClsName equals the
            // guid, otherwise the report name set by LoadReportInfo remains.
            if (m_strReportSysGuid.StartsWith(StringLookup.GetString(114532)))
            {
                ReportHelper helper = new ReportHelper(xmpro, null);
                List<ReportSys> listSys = helper.rptData1.GetSysDataALl(m_selReport.Type);
                ReportSys sys = listSys.FirstOrDefault(h => h.ClsName == m_strReportSysGuid);
                if (sys != null)
                {
                    m_strReportDataSource = sys.Name;
                }
            }
        }

        /// <summary>
        /// 新建报表模板
        /// </summary>
        public void NewReportMb()
        {
            // Starts a blank template in place: grid columns are removed while their ListCols
            // entries stay in the rows unbound, both total rows are hidden, and the guid is reset
            // to the system guid so a save takes the copy branch of SaveAsNew when that guid lacks
            // the 23694 separator.
            m_View.dgReportSet.Columns.Clear();
            m_View.chkbyxj.IsChecked = false;
            m_View.chkhj.IsChecked = false;
            m_strReportGuid = m_strReportSysGuid;
            RefreshHjRow();
            for (int i = 0; i < 3; i++)
            {
                // inum is read before AddReportCols appends, so it is the index of the entry about
                // to be added; with five entries per row the new column binds ListCols[5].
                // Inserting at i puts the three new columns first, in order.
                int inum = listsetinfo[0].ListCols.Count;
                AddReportCols(i + 1, true, "", "");
                Binding bindingRecord = new Binding("ListCols[" + inum + "].ColInfo");
                m_View.dgReportSet.Columns.Insert(i, new C1.WPF.FlexGrid.Column() { MinWidth = 20, Binding = bindingRecord, Width = new GridLength(200) });
            }
        }

        /// <summary>
        /// 报表另存为
        /// </summary>
        public void ReportSaveAs()
        {
            // SaveSet always succeeds here; a blank or cancelled name aborts before anything
            // changes, but an accepted name stays in m_strReportMc even if the path dialog is then
            // cancelled.
            if (!SaveSet()) return;
            string strName = InputBox.ShowInputBox(StringLookup.GetString(114594), StringLookup.GetString(114608), m_strReportMc);
            if (string.IsNullOrEmpty(strName)) return;
            m_strReportMc = strName;
            var win = new BeldeDor.WPF.ZaoJia.Views.frmSelZdyPath()
            {
                PathCombo =
                {
                    ItemsSource = m_View.listReport.Where(h => h.ReportLevel == 0 && h.Note == "rep").Select(h => h.ReportName),
                    SelectedIndex = 0
                }
            };
            win.Owner = m_View;
            if (win.ShowDialog() == false) return;
            // The parent is picked from the top-level "rep" nodes of the view's report list;
            // passing it to SaveAsNew skips that method's own parent prompt.
            string strParentName = win.PathCombo.SelectedItem.ToString();
            // Resetting to the system guid makes SaveAsNew treat the save as a new copy whenever
            // that guid lacks the 23694 separator, so the result gets its own file path and guid.
            m_strReportGuid = m_strReportSysGuid;
            if (!SaveAsNew(strParentName)) return;
            if (!SaveXml()) return;
            MessageBox.Show(StringLookup.GetString(114624), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// 修改报表名称
        /// </summary>
        public void ChangeReportName()
        {
            // A blank or cancelled input keeps the old name; the new one reaches the files only on
            // the next save, where CheckReportName tests it for duplicates.
            string strName = InputBox.ShowInputBox(StringLookup.GetString(114646), StringLookup.GetString(114608), m_strReportMc);
            if (string.IsNullOrEmpty(strName)) return;
            m_strReportMc = strName;
        }

        /// <summary>
        /// 读取报表基本信息
        /// </summary>
        void LoadReportInfo()
        {
            // The path is built from the data directory and the node's relative path; SaveAsNew
            // may later point it at a copy, and SaveXml always writes to whatever it holds.
            m_strReportGuid = m_selReport.ReportGuid;
            m_strReportPath = DirHelper.DataDir + @"\Report\" + m_selReport.ReportPath;
            m_strReportSysGuid = m_selReport.ReportGuid;
            if (m_selReport.Note == "rep")
            {
                m_strReportParentName = m_selReport.ParentName;
            }
            //如果是_内容的类型，需要特殊处理
            string reportGuid = m_selReport.ReportGuid; //GUID + 三级时间戳
            // A guid holding '@' carries the system guid in its second part, so "X@Y" gives system
            // guid "Y"; a guid without '@' serves as its own system guid.
            string[] ss = reportGuid.Split('@');
            if (ss.Count() > 1)
            {
                m_strReportSysGuid = ss[1];
            }
            //从阿窗口指定来获取数据
            m_strReportMc = m_selReport.ReportName;
            m_strReportDataSource = m_selReport.ReportName;
            // Types other than 1 to 3 leave the previous type label unchanged.
            switch (m_selReport.Type)
            {
                case 1:
                    m_strReportLx = "物性";
                    break;
                case 2:
                    m_strReportLx = "录井";
                    break;
                case 3:
                    m_strReportLx = "试油试气";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 加载报表数据
        /// </summary>
        public void LoadReportSet()
        {
            // LoadReportInfo and LoadSysCols run first because the title rows below call
            // RetLithology, which needs _strSysTableName, and the 59184 row copies _listSysCols.
            LoadReportInfo();
            LoadSysCols();
            string strPath = DirHelper.DataDir + @"\Report\" + m_selReport.ReportPath;

            //先读取页面文件,
            _rptData._templateHashtable.Clear();
            // The ReportData collections are emptied before GetXmlData fills them, so a reload
            // starts from empty template data.
            _rptData._columnHashtable.Clear();
            _rptData._columnList.Clear();
            _rptData._titleList.Clear();
            _rptData.GetXmlData(strPath);
            // The two total flags come from the column settings of the template; SaveXml writes
            // them back from the same check boxes.
            m_View.chkbyxj.IsChecked = _rptData._columnHashtable["byxjtotal"].ToString().ToLower() == "true";
            m_View.chkhj.IsChecked = _rptData._columnHashtable["htotal"].ToString().ToLower() == "true";

            //读取数据
            List<string> listrow_rowname = new List<string>() {
                StringLookup.GetString(114912), StringLookup.GetString(114922), StringLookup.GetString(114934),
                StringLookup.GetString(114958), StringLookup.GetString(114984), StringLookup.GetString(115014),
                StringLookup.GetString(115044), StringLookup.GetString(115068), StringLookup.GetString(115090),
                StringLookup.GetString(115122), StringLookup.GetString(115142), StringLookup.GetString(115176),
                StringLookup.GetString(115214), StringLookup.GetString(115246), StringLookup.GetString(115284),
                StringLookup.GetString(115334), StringLookup.GetString(115348)
            };
            // Each looked-up entry holds a row name before the first '-' and a column attribute
            // key after it; an empty key makes the row show one shared text, the title strings
            // built below, instead of a per-column attribute.
            List<string> listrow_rowname_en = listrow_rowname.Select(h => h.Split('-')[0]).ToList();
            List<string> listrow_proname = listrow_rowname.Select(h => h.Split('-')[1]).ToList();

            // Rows and grid columns are rebuilt from scratch, so any unsaved edit is lost on
            // reload.
            listsetinfo.Clear();
            m_View.dgReportSet.Columns.Clear();

            //添加对数据行的创建和添加
            for (int i = 0; i < listrow_rowname_en.Count; i++)
            {
                // Fonts follow the row: the two title rows and the header row get their own fonts
                // from the report node, and every other row gets the body font.
                ReportSetInfo setinfo = new ReportSetInfo();
                #region     标题设置
                setinfo.ProName = listrow_rowname_en[i];
                if (setinfo.ProName == StringLookup.GetString(59194))
                {
                    setinfo.MyFont = m_selReport.Fonts.BigTitleFont;
                }
                else if (setinfo.ProName == StringLookup.GetString(59202))
                {
                    setinfo.MyFont = m_selReport.Fonts.SmallTitleFont;
                }
                else if (setinfo.ProName == StringLookup.GetString(59212))
                {
                    setinfo.MyFont = m_selReport.Fonts.HeaderFont;
                }
                else
                {
                    setinfo.MyFont = m_selReport.Fonts.BodyFont;
                }
                #endregion
                // The big title takes the template's rockName and the small title the DataStr of
                // the first title entry whose name contains 层段名称, both with placeholders turned
                // into readable labels by RetLithology; SaveXml reverses this with
                // RetLithologyDmOrName.
                string strInfo = string.Empty;
                if (setinfo.ProName == StringLookup.GetString(59194))
                {
                    strInfo = RetLithology(_rptData._templateHashtable["rockName"].ToString());
                }
                if (setinfo.ProName == StringLookup.GetString(59202))
                {
                    Hashtable layer = _rptData._titleList.FirstOrDefault(h => h[StringLookup.GetString(44058)].ToString().ToLower().Contains("层段名称"));
                    if (layer != null) strInfo = RetLithology(layer["DataStr"].ToString());
                }
                // Only the 59184 row carries the source field list; AdjustReportSrc replaces it
                // when the data source changes.
                if(setinfo.ProName == StringLookup.GetString(59184))
                {
                    setinfo.ListColNames.AddRange(_listSysCols);
                }
                // One entry per template column in template order, so ListCols index i lines up
                // with the grid column bound to ListCols[i] below.
                foreach (var col in _rptData._columnList)
                {
                    setinfo.ListCols.Add(new ReportColInfo() { ColName = col[StringLookup.GetString(44058)].ToString(), ColInfo = string.IsNullOrEmpty(listrow_proname[i]) ? strInfo : col[listrow_proname[i]] });
                }

                // Rows 59114 and 59124 hold flags: "true" or "false" text in any case becomes a
                // bool and other text is left as is; SaveXml writes them back lower-cased.
                if (setinfo.ProName == StringLookup.GetString(59114) || setinfo.ProName == StringLookup.GetString(59124)) setinfo.ListCols.ForEach( h =>
                {
                    if(!string.IsNullOrEmpty(h.ColInfo as string) && (h.ColInfo.ToString().ToLower() == "true" || h.ColInfo.ToString().ToLower() == "false"))
                    h.ColInfo = h.ColInfo.ToString().StringToBool();
                });
                listsetinfo.Add(setinfo);
            }

            #region 展示其他的报表名
            // Every row gets the full row list so AdjustRightSrc can reach sibling rows from the
            // 59184 row; the detail and summary rows appended later by AddStatictexts are not in
            // these lists.
            foreach (var item in listsetinfo)
            {
                //再添加签栏数据源
                item.ListReportSetInfo_Gl.AddRange(listsetinfo);
            }
            #endregion

            #region 添加报表显示列（预览）
            // Columns are bound by position, one per template column, with no fixed width until
            // SetColWidth scales them.
            for (int i = 0; i < _rptData._columnList.Count; i++)
            {
                Binding bindingRecord = new Binding("ListCols[" + i + "].ColInfo");
                m_View.dgReportSet.Columns.Add(new C1.WPF.FlexGrid.Column() { MinWidth = 20, Binding = bindingRecord });
            }
            #endregion


            // Widths are read from the 59228 row, so they can be computed only after all rows
            // exist.
            SetColWidth();

            m_View.dgReportSet.ItemsSource = listsetinfo;

            #region 扫描来源
            // The detail and summary rows are appended last, so they sit below every template row.
            AddStatictexts();
            #endregion
        }
        /// <summary>
        /// 读取数据源字段列表
        /// </summary>
        void LoadSysCols()
        {
            // Index 0 of the field list is always an empty entry, followed by one entry per child
            // of the matching columns node.
            _strSysTableName = "";
            _listSysCols.Clear();
            _listSysCols.Add(new ReportSysColInfo());
            string strSysPath = DirHelper.DataDir + StringLookup.GetString(24150);
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources referenced by the file.
            doc.XmlResolver = null;
            doc.Load(strSysPath);
            // The system config node for the system guid is tried first; when it is absent, the
            // report file's own columns node supplies the table name and fields.
            XmlNode node = doc.SelectSingleNode(StringLookup.GetString(115390) + m_strReportSysGuid + StringLookup.GetString(24306));
            if (node == null)
            {
                string strReportPath = DirHelper.DataDir + @"\Report\" + m_selReport.ReportPath;
                if (File.Exists(strReportPath))
                {
                    doc.Load(strReportPath);
                    node = doc.SelectSingleNode(StringLookup.GetString(43724));
                }
            }
            if (node != null)
            {
                // Each child node must carry every attribute read below, since none of them is
                // checked for null.
                _strSysTableName = node.Attributes["DataStr"].Value;
                foreach (XmlNode child in node.ChildNodes)
                {
                    // ShowName is the display name followed by Bz wrapped in the 24414 and 24420
                    // strings when Bz is not empty; Accuracy is derived from the DataStr
                    // expression by ReportData.GetAccuracy.
                    string strBz = child.Attributes[StringLookup.GetString(43792)].Value;
                    _listSysCols.Add(new ReportSysColInfo()
                    {
                        ColName = child.Attributes[StringLookup.GetString(44058)].Value,
                        SourceName = child.Attributes["DataStr"].Value,
                        DisName = child.Attributes[StringLookup.GetString(24314)].Value,
                        Width = child.Attributes[StringLookup.GetString(24332)].Value,
                        RowMergeCols = child.Attributes[StringLookup.GetString(115438)].Value,
                        TotalColSource = child.Attributes[StringLookup.GetString(115466)].Value,
                        Conditions = child.Attributes[StringLookup.GetString(115498)].Value,
                        BeforePrintScript = child.Attributes[StringLookup.GetString(115522)].Value,
                        Bz = strBz,
                        ShowName = child.Attributes[StringLookup.GetString(24314)].Value + (string.IsNullOrEmpty(strBz) ? "" : StringLookup.GetString(24414) + strBz + StringLookup.GetString(24420)),
                        Accuracy = ReportData.GetAccuracy(child.Attributes["DataStr"].Value)
                    });
                }
            }
            // These two suffixes are removed from every display name; InitExcelReport strips the
            // same suffixes from a header caption before matching it against DisName.
            foreach (var col in _listSysCols)
            {
                col.ShowName = col.ShowName.Replace(",原始编号", "");
                col.ShowName = col.ShowName.Replace(",检验编号", "");
            }
        }
        /// <summary>
        /// 根据标题对图头设置宽度，预览窗口情况而定
        /// </summary>
        public void SetColWidth()
        {
            #region   导航设置列宽
            //设置预览列的行宽
            if (m_View.dgReportSet.Columns.Count == 0) return;
            // The 59228 row holds the stored column widths as text, and these drive the preview
            // widths.
            var setHeadInfo = GetSetInfo(StringLookup.GetString(59228));
            List<double> listallwidth = new List<double>();
            foreach (var col in m_View.dgReportSet.Columns)
            {
                var colInfo = GetColumnInfo(setHeadInfo, col.BoundPropertyName);
                if (colInfo != null)
                {
                    listallwidth.Add(colInfo.ColInfo.ToString().StringToDouble());
                }
            }
            // Each width ends up as its stored value times 80 divided by the smallest stored
            // value, so the narrowest column is 80 wide; stored 100, 200 and 300 give per 16.67,
            // kfz 4.8 and widths 80, 160 and 240.
            var allsum = listallwidth.Sum();
            var min1 = listallwidth.Min();
            double per = min1 / allsum * 100; //占比最少的列的值
            double kfz = 80 / per; //系数
            foreach (var col in m_View.dgReportSet.Columns)
            {
                var colInfo = GetColumnInfo(setHeadInfo, col.BoundPropertyName);
                if (colInfo != null)
                {
                    col.Width = new System.Windows.GridLength(colInfo.ColInfo.ToString().StringToDouble() / allsum * 100 * kfz);
                }
            }
            #endregion
            //最小值不应该是100,应该是获取横向布局的总和,所以应该再加
            var decallActual = m_View.dgReportSet.Columns.Sum(h => h.Width.Value);
            // If the total is under 600, every width is scaled up by the same factor: the 80, 160,
            // 240 example sums to 480 and is multiplied by 1.25, giving 100, 200 and 300.
            var decPageMinWidth = 600;//页面的最小大小
            if (decallActual < decPageMinWidth)
            {
                m_View.dgReportSet.Columns.ForEach(h => h.Width = new GridLength(h.Width.Value * decPageMinWidth / decallActual));
            }



        }
        /// <summary>
        /// 在编辑的单元格中插入字段名称
        /// </summary>
        /// <param name="intlx"></param>
        public void GetMcData(int intlx)
        {
            // Insertion is allowed only in the two title rows, whose labels are turned back into
            // placeholders by RetLithologyDmOrName on save.
            if (m_View.dgReportSet.Selection.Row < 0) return;
            C1FlexGrid fg = m_View.dgReportSet;
            var setInfo = fg.Rows[fg.Selection.Row].DataItem as ReportSetInfo;
            if (setInfo.ProName != StringLookup.GetString(59194) && setInfo.ProName != StringLookup.GetString(59202))
            {
                MessageBox.Show(StringLookup.GetString(114790), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Opens the editor when none is active, so the label lands in the combo box text of
            // the selected cell.
            if (fg.ActiveEditor == null)
            {
                fg.StartEditing(true);
            }
            string strName = string.Empty;
            if (intlx == 1) strName = "样品标签名称";
            if (intlx == 2) strName = "层(岩石)列号";
            if (intlx == 3) strName = "层(分析)列号";
            if (intlx == 4) strName = "层(岩石)名称";
            Border cell = fg.ActiveEditor as Border;
            if (cell != null)
            {
                C1FlexComboBox combo = cell.Child as C1FlexComboBox;
                if (combo == null) return;
                // The label goes after the selected text without replacing it, and the caret moves
                // to its end; "ABCD" with "C" selected from position 2 becomes "ABC" + label +
                // "D", with the caret at 3 plus the label length.
                int start = combo.SelectionStart;
                string strLeft = combo.Text.Left(start);
                string strSelected = combo.SelectedText;
                string strRight = combo.Text.Right(combo.Text.Length - strLeft.Length - strSelected.Length);
                combo.Text = strLeft + strSelected + strName + strRight;
                start = start + strSelected.Length + strName.Length;
                combo.SelectionStart = start;
                combo.Focus();
            }
        }
        /// <summary>
        /// 根据类型获取字段名称
        /// </summary>
        /// <param name="intlx"></param>
        /// <returns></returns>
        string RetLithologyDmOrName(int intlx)
        {
            // Same labels for 1 to 4 as GetMcData; any other value gives an empty string.
            string str = string.Empty;
            if (intlx == 1) str = "样品标签名称";
            if (intlx == 2) str = "层(岩石)列号";
            if (intlx == 3) str = "层(分析)列号";
            if (intlx == 4) str = "层(岩石)名称";
            return str;
        }
        /// <summary>
        /// 更换数据源
        /// </summary>
        public void UpdataDataSource()
        {
            // The dialog decides between switching to another report (radnowSrc) and keeping the
            // current columns while drawing their fields from another source.
            var win = new BeldeDor.WPF.ZaoJia.Views.frmReportDataSrc(m_View.listReport, xmpro, m_selReport, false);
            win.Owner = m_View;
            win.ShowDialog();
            if (win.m_bolOk)
            {
                // Table name and guids are cleared before either path; the first path refills them
                // through ReloadReport, the second through AdjustReportSrc.
                _strSysTableName = "";
                m_strReportGuid = "";
                m_strReportSysGuid = "";
                if (win.radnowSrc.IsChecked == true)
                {
                    m_selReport = win.vm.m_ReportReturn;
                    ReloadReport();
                }
                else
                {
                    // The existing columns are kept, but their source-specific settings are
                    // blanked and renumbered by ResetColumns.
                    AdjustReportSrc(win.vm.m_ReportReturn.ReportGuid, win.vm.m_ReportReturn.ReportName);
                    ResetColumns();
                }
            }
        }
        /// <summary>
        /// 根据注释替换字符串,页面定义用{{样品标签列号}}  = 样品标签名称名称
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        string RetLithology(string str)
        {
            // The prefix is the source table name up to its first '.', so for table "T.x" the text
            // "{{T" plus each suffix becomes a readable label; placeholders with other prefixes
            // stay as they are.
            str = str.Replace("{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115560), "样品标签名称");
            str = str.Replace("{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115594), "层(岩石)列号");
            str = str.Replace("{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115628), "层(分析)列号");
            str = str.Replace("{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115658), "层(岩石)名称");
            return str;
        }
        /// <summary>
        /// 根据名称替换字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        string RetLithologyDmOrName(string str)
        {
            // Inverse of RetLithology for the current _strSysTableName; if the source table
            // changed since loading, the saved placeholders carry the new prefix.
            str = str.Replace("样品标签名称", "{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115560));
            str = str.Replace("层(岩石)列号", "{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115594));
            str = str.Replace("层(分析)列号", "{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115628));
            str = str.Replace("层(岩石)名称", "{{" + _strSysTableName.Split('.')[0] + StringLookup.GetString(115658));
            return str;
        }
        /// <summary>
        /// 刷新纵坐标
        /// </summary>
        void InitDefaultRow()
        {
            // Rows are found by row name; each lambda casts DataItem, so every grid row must hold
            // a ReportSetInfo.
            Row row = m_View.dgReportSet.Rows.FirstOrDefault(h => (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(59194));
            if (row != null) row.Height = 50;
            row = m_View.dgReportSet.Rows.FirstOrDefault(h => (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(59202));
            if (row != null) row.Height = 50;
            row = m_View.dgReportSet.Rows.FirstOrDefault(h => (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(59212));
            if (row != null) row.Height = 35;
            RefreshHjRow();
            KfzModel();
        }
        /// <summary>
        /// 合计分组，比较繁琐
        /// </summary>
        public void KfzModel()
        {
            // The seven rows listed are shown only while chkKfz is checked, a state kept across
            // sessions through Config.ini; other rows keep their visibility.
            for (int i = 0; i < m_View.dgReportSet.Rows.Count; i++)
            {
                var dataItem = m_View.dgReportSet.Rows[i].DataItem as ReportSetInfo;
                string proname = dataItem.ProName;
                if (proname == StringLookup.GetString(59220)
                    || proname == StringLookup.GetString(114474)
                    || proname == StringLookup.GetString(114486)
                    || proname == StringLookup.GetString(114498)
                    || proname == StringLookup.GetString(34374)
                    || proname == StringLookup.GetString(114512)
                    || proname == StringLookup.GetString(114524))
                {
                    m_View.dgReportSet.Rows[i].Visible = m_View.chkKfz.IsChecked == true;
                }
                else if (proname == StringLookup.GetString(59146))
                {
                    // The 59146 row is never shown; SaveXml fills it from the detail or summary
                    // row and writes it out.
                    m_View.dgReportSet.Rows[i].Visible = false;
                }

            }
        }
        /// <summary>
        /// 添加明细行和合计行
        /// </summary>
        void AddStatictexts()
        {
            // Both rows show one text in each column whose 115968 value is "true" and stay empty
            // elsewhere; the text comes from the template's title and titleTime settings.
            _detailSetInfo = new ReportSetInfo();
            _detailSetInfo.ProName = StringLookup.GetString(45134);
            _detailSetInfo.MyFont = m_selReport.Fonts.BodyFont;
            string strInfo = _rptData._columnHashtable["title"].ToString();
            _rptData._columnList.ForEach(h => _detailSetInfo.ListCols.Add(new ReportColInfo() { ColName = h[StringLookup.GetString(44058)].ToString(), ColInfo = h[StringLookup.GetString(115968)].ToString().ToLower() == "true" ? strInfo : "" }));
            listsetinfo.Add(_detailSetInfo);

            _summarySetInfo = new ReportSetInfo();
            _summarySetInfo.ProName = StringLookup.GetString(60188);
            _summarySetInfo.MyFont = m_selReport.Fonts.BodyFont;
            // The summary row mirrors the detail row but uses titleTime; RefreshHjRow controls the
            // visibility of both.
            strInfo = _rptData._columnHashtable["titleTime"].ToString();
            _rptData._columnList.ForEach(h => _summarySetInfo.ListCols.Add(new ReportColInfo() { ColName = h[StringLookup.GetString(44058)].ToString(), ColInfo = h[StringLookup.GetString(115968)].ToString().ToLower() == "true" ? strInfo : "" }));
            listsetinfo.Add(_summarySetInfo);
        }
        #endregion

        #region  保存配置文件
        /// <summary>
        /// 初始化配置
        /// </summary>
        void InitByconfig()
        {
            // An empty or missing value leaves chkKfz as the view set it.
            string strconfvalue = string.Empty;
            StringBuilder sb1 = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("配置", "隐藏签栏", "", sb1, 255, AppDomain.CurrentDomain.BaseDirectory + "\\Config.ini");
            strconfvalue = sb1.ToString();

            if (!string.IsNullOrEmpty(strconfvalue))
            {
                m_View.chkKfz.IsChecked  = strconfvalue.StringToBool();
            }
        }
        /// <summary>
        /// 保存临时配置
        /// </summary>
        void SaveConfig()
        {
            // Stores the check box as text under the same section and key that InitByconfig reads.
            DllAPIHelp.WritePrivateProfileString("配置", "隐藏签栏", m_View.chkKfz.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "\\Config.ini");
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns></returns>
        bool SaveSet()
        {
            // Always succeeds, so no caller stops at this step.
            return true;

        }
        /// <summary>
        /// 自定义列表高度宽度
        /// </summary>
        public void CutColWidth()
        {
            // Shrinks every column to 80% of its current width, so 200 becomes 160.
            m_View.dgReportSet.Columns.ForEach(h => h.Width = new System.Windows.GridLength(h.Width.Value * 0.8));
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void BtnClose()
        {
            // Closing raises M_View_Closing, so the configuration is saved and the save prompt
            // appears.
            m_View.Close();
        }
        #endregion

        #region  保存报表
        /// <summary>
        /// 保存报表
        /// </summary>
        /// <param name="intlx">1:保存后提示</param>
        public void SaveReport(int intlx)
        {
            // An empty guid stops the save with a message before any file is touched.
            if (string.IsNullOrEmpty(m_strReportGuid))
            {
                MessageBox.Show(StringLookup.GetString(24470), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (!SaveSet()) return;
            // The steps stop at the first failure, so a cancelled name or parent prompt leaves
            // both files unchanged.
            if (!SaveAsNew("")) return;
            if (!SaveXml()) return;
            if (intlx == 1) MessageBox.Show(StringLookup.GetString(115688), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        /// <summary>
        /// 系统报表另存为用户报表
        /// </summary>
        /// <param name="strParentName">上级名称</param>
        /// <returns></returns>
        bool SaveAsNew(string strParentName = "")
        {
            // A guid without the 23694 separator is treated as a system report and gets a copy; a
            // guid with it is already a copy and is only checked for a duplicate name.
            if (!m_strReportGuid.Contains(StringLookup.GetString(23694)))
            {
                string strDir = StringLookup.GetString(115710);
                string strFullDir = Path.Combine(DirHelper.DataDir, StringLookup.GetString(46300), strDir);
                if (!Directory.Exists(strFullDir))
                {
                    Directory.CreateDirectory(strFullDir);
                }
                // Only an empty parent, as SaveReport passes, triggers this prompt; ReportSaveAs
                // passes the parent it already chose.
                if (string.IsNullOrEmpty(strParentName))
                {
                    var win = new BeldeDor.WPF.ZaoJia.Views.frmSelZdyPath()
                    {
                        PathCombo =
                        {
                            ItemsSource = new List<string>() { StringLookup.GetString(115724), StringLookup.GetString(115740), StringLookup.GetString(115756) },
                            SelectedIndex = 0
                        }
                    };
                    win.Owner = m_View;
                    if (win.ShowDialog() == false) return false;
                    strParentName = win.PathCombo.SelectedItem.ToString();
                }
                if (string.IsNullOrEmpty(strParentName)) return false;
                m_strReportParentName = strParentName;
                // File names cannot contain ':', so the time uses a full-width colon. The stamp
                // has millisecond resolution, so clones made in the same minute get distinct file
                // names and guids.
                string strTime = string.Format("{0:yyyy-MM-dd_HH：mm：ss：fff}", DateTime.Now);
                // The copy keeps the template's file extension, and its guid is the stamp, the
                // 23694 separator and the system guid.
                string strFileName = strTime + Path.GetExtension(m_selReport.ReportPath);
                m_strReportGuid = strTime + StringLookup.GetString(23694) + m_strReportSysGuid;
                m_strReportPath = strFullDir + StringLookup.GetString(23752) + strFileName;
                // Runs after the new guid and parent are set, because the duplicate test skips
                // names owned by the current guid and matches on the new parent.
                if (!CheckReportName())
                {
                    return false;
                }
                string strConfigPath = Path.Combine(DirHelper.DataDir, StringLookup.GetString(26994));
                XmlHelper xmlTarget = new XmlHelper(strConfigPath, false);
                // The same file is loaded twice: the report node is changed in the source
                // instance, which is never saved, and only an imported clone goes into the target,
                // so the original entry keeps its attributes.
                XmlHelper xmlSource = new XmlHelper(strConfigPath, false);
                // The parent is looked up by name; the report node first under its old parent and,
                // when that fails, anywhere by guid.
                XmlElement parentNode = xmlTarget.GetNode(StringLookup.GetString(27136) + strParentName + StringLookup.GetString(115772)) as XmlElement;
                XmlElement reportNode = xmlSource.GetNode(StringLookup.GetString(27136) + m_selReport.ParentName + StringLookup.GetString(27244) + m_selReport.ReportGuid + StringLookup.GetString(24306)) as XmlElement;
                if (reportNode == null)
                {
                    reportNode = xmlSource.GetNode(StringLookup.GetString(115390) + m_selReport.ReportGuid + StringLookup.GetString(24306)) as XmlElement;
                }
                if (parentNode != null && reportNode != null)
                {
                    string strRelPath = StringLookup.GetString(23752) + strDir + StringLookup.GetString(23752) + strFileName;
                    // Copies opened from a "rep" node take their form name from FormName, others
                    // from Note.
                    string strFormName = m_selReport.Note;
                    if (strFormName == "rep") strFormName = m_selReport.FormName;
                    reportNode.SetAttribute("rockName", m_strReportMc);
                    reportNode.SetAttribute(StringLookup.GetString(115824), strFormName);
                    reportNode.SetAttribute(StringLookup.GetString(27318), strRelPath);
                    reportNode.SetAttribute(StringLookup.GetString(27294), m_strReportGuid);
                    // ImportNode is needed because the node belongs to the other document; the
                    // deep clone carries the changed attributes and all children.
                    XmlNode newNode = parentNode.OwnerDocument.ImportNode(reportNode, true);
                    parentNode.AppendChild(newNode);
                }
                // The target is saved even when either node was missing, in which case no entry is
                // added and SaveAsNew still returns true.
                xmlTarget.save(false);
            }
            else
            {
                if (!CheckReportName())
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 检查报表名称是否重复,重复则重新输入
        /// </summary>
        /// <returns></returns>
        bool CheckReportName()
        {
            // Loops until the name is free or the input is abandoned; a blank or cancelled input
            // returns false and leaves the last tried name in m_strReportMc.
            while (true)
            {
                // Entries are guid@parent@name, and a clash is any entry from another guid ending
                // with parent@name; with entry "g1@P@A", saving guid "g2" as "A" under "P" asks
                // for a new name, while guid "g1" passes.
                bool bolExists = _listRepNames.Any(h => !h.StartsWith(m_strReportGuid) && h.EndsWith(JoinRepName(m_strReportParentName, m_strReportMc)));
                if (!bolExists)
                {
                    return true;
                }
                string strName = InputBox.ShowInputBox(StringLookup.GetString(115844), StringLookup.GetString(115856), m_strReportMc);
                if (string.IsNullOrEmpty(strName))
                {
                    break;
                }
                m_strReportMc = strName;
            }
            return false;
        }
        /// <summary>
        /// 拼接报表名称
        /// </summary>
        string JoinRepName(string strGuid, string strParentName, string strName)
        {
            // The three-part key stored in _listRepNames; the two-part form below is matched
            // against its end.
            return strGuid + "@" + strParentName + "@" + strName;
        }
        /// <summary>
        /// 拼接报表名称
        /// </summary>
        string JoinRepName(string strParentName, string strName)
        {
            return strParentName + "@" + strName;
        }
        /// <summary>
        /// 保存报表文件
        /// </summary>
        /// <returns></returns>
        bool SaveXml()
        {
            // The template is always read from the opened node's file, while the result is written
            // to m_strReportPath, which SaveAsNew may have pointed at a new copy.
            string strPath = DirHelper.DataDir + @"\Report\" + m_selReport.ReportPath;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strPath);
            XmlNode node = doc.SelectSingleNode(StringLookup.GetString(43694));
            // The big title is written back with readable labels turned into placeholders, taken
            // from the title row's entry for the first grid column.
            if (node != null && node.Attributes != null) node.Attributes["rockName"].Value = RetLithologyDmOrName(GetColumnInfo(GetSetInfo(StringLookup.GetString(59194))).ColInfo.ToString());
            node = doc.SelectSingleNode(StringLookup.GetString(43724));
            if (node == null) return false;

            // oldCols is a live list; firstOldCol is captured before the old column nodes are
            // removed, so its children can later be checked against the new first child.
            XmlNodeList oldCols = node.ChildNodes;
            XmlNode firstOldCol = oldCols.Count > 0 ? oldCols[0] : null;
            XmlNode columnsNode = doc.SelectSingleNode(StringLookup.GetString(43724));
            if (columnsNode != null && columnsNode.Attributes != null)
            {
                // Flags and table name go on the columns node; the table name only when a source
                // has been set.
                columnsNode.Attributes["byxjtotal"].Value = m_View.chkbyxj.IsChecked == true ? "true" : "false";
                columnsNode.Attributes["htotal"].Value = m_View.chkhj.IsChecked == true ? "true" : "false";
                if (!string.IsNullOrEmpty(_strSysTableName)) columnsNode.Attributes["DataStr"].Value = _strSysTableName;
                // titleTime and title are saved only from visible rows and from the first column
                // holding text; a hidden row leaves the stored value unchanged.
                Row row = m_View.dgReportSet.Rows.FirstOrDefault(h => h.Visible && (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(60188));
                if (row != null)
                {
                    var setInfo = row.DataItem as ReportSetInfo;
                    if (setInfo != null)
                    {
                        var colInfo = setInfo.ListCols.FirstOrDefault(h => !string.IsNullOrEmpty(h.ColInfo.ToString()));
                        if (colInfo != null) columnsNode.Attributes["titleTime"].Value = colInfo.ColInfo.ToString();
                    }
                }
                row = m_View.dgReportSet.Rows.FirstOrDefault(h => h.Visible && (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(45134));
                if (row != null)
                {
                    var setInfo = row.DataItem as ReportSetInfo;
                    if (setInfo != null)
                    {
                        var colInfo = setInfo.ListCols.FirstOrDefault(h => !string.IsNullOrEmpty(h.ColInfo.ToString()));
                        if (colInfo != null) columnsNode.Attributes["title"].Value = colInfo.ColInfo.ToString();
                    }
                }
            }
            // Only title entries ending in 层段名称 take the small title's text, again with labels
            // turned back into placeholders.
            columnsNode = doc.SelectSingleNode(StringLookup.GetString(43872));
            XmlNodeList titleNodes = columnsNode.ChildNodes;
            foreach (XmlElement titleNode in titleNodes)
            {
                if (titleNode.Attributes[StringLookup.GetString(44058)].Value.ToLower().EndsWith("层段名称"))
                {
                    titleNode.SetAttribute("DataStr", RetLithologyDmOrName(GetColumnInfo(GetSetInfo(StringLookup.GetString(59202))).ColInfo.ToString()));
                }
            }
            // Matching children are collected first and removed afterwards, because removing from
            // the live child list while enumerating it would skip nodes.
            List<XmlNode> removeNodes = new List<XmlNode>();
            foreach (XmlNode child in oldCols)
            {
                if (child.Name.ToLower().Equals(StringLookup.GetString(43770)) && child.Attributes != null) removeNodes.Add(child);
            }
            foreach (XmlNode child in removeNodes)
            {
                node.RemoveChild(child);
            }

            // Marks which columns show the total text: each 59146 entry becomes true when the
            // visible summary row, or failing that the visible detail row, has text in that
            // column. It is written below as attribute 115968, the same key AddStatictexts tests.
            ReportSetInfo totalSetInfo = null;
            Row totalRow = m_View.dgReportSet.Rows.FirstOrDefault(h => h.Visible && (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(60188));
            if (totalRow == null) totalRow = m_View.dgReportSet.Rows.FirstOrDefault(h => h.Visible && (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(45134));
            if (totalRow != null) totalSetInfo = totalRow.DataItem as ReportSetInfo;
            ReportSetInfo cacheSetInfo = GetSetInfo(StringLookup.GetString(59146));
            if (totalSetInfo != null && cacheSetInfo != null)
            {
                for (int i = 0; i < m_View.dgReportSet.Columns.Count; i++)
                {
                    var srcInfo = GetColumnInfo(totalSetInfo, m_View.dgReportSet.Columns[i].BoundPropertyName);
                    var cacheInfo = GetColumnInfo(cacheSetInfo, m_View.dgReportSet.Columns[i].BoundPropertyName);
                    cacheInfo.ColInfo = !string.IsNullOrEmpty(srcInfo.ColInfo.ToString());
                }
            }
            // One new column node per grid column in display order, so moving columns reorders the
            // file; attribute 43864 is the 1-based position, and every other attribute comes from
            // the matching row's entry for that column.
            for (int i = 0; i < m_View.dgReportSet.Columns.Count; i++)
            {
                string bname = m_View.dgReportSet.Columns[i].BoundPropertyName;
                XmlElement colNode = doc.CreateElement(StringLookup.GetString(115900));
                node.AppendChild(colNode);
                colNode.SetAttribute(StringLookup.GetString(43864), (i + 1).ToString());
                colNode.SetAttribute(StringLookup.GetString(43800), GetColumnInfo(GetSetInfo(StringLookup.GetString(59114)), bname).ColInfo.ToString().ToLower());
                colNode.SetAttribute(StringLookup.GetString(24314), GetColumnInfo(GetSetInfo(StringLookup.GetString(59212)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(44058), GetColumnInfo(GetSetInfo(StringLookup.GetString(114524)), bname).ColInfo.ToString());
                colNode.SetAttribute("DataStr", GetColumnInfo(GetSetInfo(StringLookup.GetString(59220)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(24332), GetColumnInfo(GetSetInfo(StringLookup.GetString(59228)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(43652), GetColumnInfo(GetSetInfo(StringLookup.GetString(59160)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(115922), "false");
                colNode.SetAttribute(StringLookup.GetString(115438), GetColumnInfo(GetSetInfo(StringLookup.GetString(114486)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(115946), GetColumnInfo(GetSetInfo(StringLookup.GetString(59124)), bname).ColInfo.ToString().ToLower());
                colNode.SetAttribute(StringLookup.GetString(115466), GetColumnInfo(GetSetInfo(StringLookup.GetString(114512)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(115968), GetColumnInfo(GetSetInfo(StringLookup.GetString(59146)), bname).ColInfo.ToString().ToLower());
                colNode.SetAttribute(StringLookup.GetString(115498), GetColumnInfo(GetSetInfo(StringLookup.GetString(114474)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(115522), GetColumnInfo(GetSetInfo(StringLookup.GetString(114498)), bname).ColInfo.ToString());
                colNode.SetAttribute(StringLookup.GetString(43792), GetColumnInfo(GetSetInfo(StringLookup.GetString(34374)), bname).ColInfo.ToString());
            }
            // Every child element name of the old first column must exist as an attribute on the
            // node's first child; otherwise the message is shown and neither file is written.
            if (firstOldCol != null) foreach (XmlElement attrNode in firstOldCol.ChildNodes)
            {
                if (node.ChildNodes.Count == 0 || node.ChildNodes[0].Attributes[attrNode.Name] == null)
                {
                    MessageBox.Show(StringLookup.GetString(115994), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            // The report file is written before the configuration entry is updated.
            doc.Save(m_strReportPath);

            string strConfigPath = Path.Combine(DirHelper.DataDir, StringLookup.GetString(26994));
            XmlHelper xml = new XmlHelper(strConfigPath, false);
            XmlNode reportNode = xml.GetNode(StringLookup.GetString(115390) + m_strReportGuid + StringLookup.GetString(24306));
            if (reportNode != null)
            {
                (reportNode as XmlElement).SetAttribute("rockName", m_strReportMc);
                // The entry gets the current name, and the guid@parent@name key, with the parent
                // taken from the rockName of the entry's parent node, joins _listRepNames so later
                // name checks in this window see it.
                _listRepNames.Add(JoinRepName(m_strReportGuid, reportNode.ParentNode.Attributes["rockName"].Value, m_strReportMc));
            }
            xml.save(false);
            m_View.m_strReportGuid_Return = m_strReportGuid;
            return true;
        }
        #endregion

        #region  办公
        /// <summary>
        /// 办公检验
        /// </summary>
        void InitExcelReport()
        {
            if (!m_View.m_IsExcel) return;
            // Like NewReportMb, but builds one column per Excel column name, titled with
            // m_strBtName_Excel and headed with that name.
            m_View.dgReportSet.Columns.Clear();
            m_View.chkbyxj.IsChecked = false;
            m_View.chkhj.IsChecked = false;
            m_strReportGuid = m_strReportSysGuid;
            RefreshHjRow();
            for (int i = 0; i < (m_View.m_ListColNames_Excel.Count); i++)
            {
                // As in NewReportMb, the index is read before appending, so each new column binds
                // the entry just added; inserting at i keeps the Excel order.
                int inum = listsetinfo[0].ListCols.Count;
                AddReportCols(i + 1, true, m_View.m_strBtName_Excel, m_View.m_ListColNames_Excel[i]);
                Binding bindingRecord = new Binding("ListCols[" + inum + "].ColInfo");
                m_View.dgReportSet.Columns.Insert(i, new C1.WPF.FlexGrid.Column() { MinWidth = 20, Binding = bindingRecord, Width = new GridLength(200) });

            }
            //交汇公式和完井办公的编辑小行.
            var setinfo = GetSetInfo(StringLookup.GetString(59202));
            if (setinfo != null)
            {
                string smallbt = string.Empty;
                // The small title is built from two markers: 工域 gives "%d" plus the layer rock
                // name label, and 单位 gives "%s" plus the sample label, or a line break plus the
                // sample label after the first; with neither it stays empty.
                if (m_View.m_strSmallBtName_Excel.Contains("工域"))
                {
                    smallbt = "%d" + RetLithologyDmOrName(4);
                }
                if (m_View.m_strSmallBtName_Excel.Contains("单位"))
                {
                    if(string.IsNullOrEmpty(smallbt))
                    {
                        smallbt = "%s" + RetLithologyDmOrName(1);
                    }
                    else
                    {
                        smallbt = smallbt+"\r\n" + RetLithologyDmOrName(1);
                    }
                }
                foreach (var col in m_View.dgReportSet.Columns)
                {
                    var find = GetColumnInfo(setinfo, col.BoundPropertyName);
                    if (find != null)
                    {
                        find.ColInfo = smallbt;
                    }
                }
            }
            //数据源确认
            if (!string.IsNullOrEmpty(m_View.m_strReportGuid_Sys_Excel))
            {
                 // When the Excel setup names a system report, the columns take their field list
                 // from it before the settings are reset.
                 AdjustReportSrc(m_View.m_strReportGuid_Sys_Excel, m_View.m_strReportDataSource_Sys_Excel);
            }            
            // Blanks the source settings and numbers the new columns before they are matched to
            // source fields below.
            ResetColumns();
            var setInfoRepHead = GetSetInfo(StringLookup.GetString(59184));
            var setInfoBzqlRight = GetSetInfo(StringLookup.GetString(59212));
            var setInfoKubu = GetSetInfo(StringLookup.GetString(59228));
            if (setInfoRepHead != null)
            {
                string strBz = "";
                // The first source field with a width supplies one width for every column, applied
                // only when such a field exists.
                var colRep = setInfoRepHead.ListColNames.FirstOrDefault(h => !string.IsNullOrEmpty(h.Width));
                if (colRep != null)
                {
                    strBz = colRep.Width;
                }
                foreach (var col in m_View.dgReportSet.Columns)
                {
                    if (!string.IsNullOrEmpty(strBz))
                    {
                        var kubu = GetColumnInfo(setInfoKubu, col.BoundPropertyName);
                        if(kubu!=null) kubu.ColInfo = strBz;
                    }

                    // Each column's header text, without the two suffixes, is matched against
                    // DisName; a match copies that field's settings into the column through
                    // AdjustRightSrc, and a column without a match keeps its reset values.
                    string strCaption = GetColumnInfo(setInfoBzqlRight, col.BoundPropertyName).ColInfo.ToString();
                    strCaption = strCaption.Replace(",原始编号", "");
                    strCaption = strCaption.Replace(",检验编号", "");
                    var rightBzql = setInfoRepHead.ListColNames.FirstOrDefault(h => h.DisName == strCaption);
                    if (rightBzql != null)
                    {
                        AdjustRightSrc(rightBzql, col.BoundPropertyName);
                    }
                }
            }
            // Widths are recomputed last because the width row was just rewritten.
            SetColWidth();
        }
        /// <summary>
        /// 根据窗口报表重新绑定来源
        /// </summary>
        /// <param name="strReportGuid"></param>
        /// <param name="strReportDataSource"></param>
        void AdjustReportSrc(string strReportGuid, string strReportDataSource)
        {
            // Both guids become the chosen report guid, so a later save copies it as a system
            // report unless it already contains the 23694 separator.
            m_strReportGuid = strReportGuid;
            m_strReportSysGuid = strReportGuid;
            m_strReportDataSource = strReportDataSource;
            // Reloads the field list and table name for the new guid, then replaces the 59184
            // row's list so dialogs and matching use the new fields.
            LoadSysCols();
            var setInfoTxt = GetSetInfo(StringLookup.GetString(59184));
            if (setInfoTxt != null)
            {
                setInfoTxt.ListColNames.Clear();
                setInfoTxt.ListColNames.AddRange(_listSysCols);
            }
        }
        /// <summary>
        /// 重置所有列的设置
        /// </summary>
        void ResetColumns()
        {
            // Every entry of every row passes through SetReportSetInfo with an empty name, which
            // blanks the source-specific rows and also clears the 114524 names.
            foreach (ReportSetInfo item in listsetinfo)
            {
                item.ListCols.ForEach(h => SetReportSetInfo(item, h, ""));
            }
            var setInfo = GetSetInfo(StringLookup.GetString(114524));
            if (setInfo != null)
            {
                // Names are then restored for the grid columns in display order as the 116110
                // prefix plus 1, 2, 3 and so on, so three columns get suffixes 1 to 3 whatever
                // their ListCols index.
                int num = 1;
                foreach (var col in m_View.dgReportSet.Columns)
                {
                    var colInfo = GetColumnInfo(setInfo, col.BoundPropertyName);
                    if (colInfo != null)
                    {
                        colInfo.ColInfo = StringLookup.GetString(116110) + (num++).ToString();
                    }
                }
            }
        }
        /// <summary>
        /// 处理包括类增加型的
        /// </summary>
        void AdjustRightSrc(ReportSysColInfo zd1, string strColBidingName)
        {
            // Copies one source field's settings into a column: each row is found through the
            // 59184 row's ListReportSetInfo_Gl, and only that column's entry is written. The
            // mapping matches the attributes LoadSysCols reads and SaveXml writes; SourceName, for
            // instance, goes to the 59220 row that is saved as DataStr.
            var firstinfo = GetSetInfo(StringLookup.GetString(59184));
            //为源字段赋值
            var fieldsrclist = firstinfo.ListColNames;
            // The field is found by reference, so zd1 must come from the current 59184 list; a
            // field from an older list changes nothing.
            var fieldsrc = fieldsrclist.FirstOrDefault(h => h == zd1);
            if(fieldsrc != null)
            {

                var fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(59220));
                if(fieldsetsrcinfo != null)
                {
                    var colinfo = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if(colinfo != null)
                    {
                        colinfo.ColInfo = fieldsrc.SourceName;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(59184));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo != null)
                    {
                        colinfo.ColInfo = zd1.ShowName;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(59228));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo != null)
                    {
                        colinfo.ColInfo = zd1.Width;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(59124));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo != null)
                    {
                        // The 59124 flag is true exactly when the field has a precision, while the
                        // precision itself goes into the 59172 row below.
                        colinfo.ColInfo = !string.IsNullOrEmpty(fieldsrc.Accuracy);
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(114524));
                if (fieldsetsrcinfo != null)
                {
                    var colinfotemp = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfotemp != null)
                    {
                        // The name gets a date suffix when another entry in this row already holds
                        // the same field name and a grid column is bound to that entry; an empty
                        // result is replaced by the 59416 prefix plus the date.
                        string strShowDate = string.Format("{0:yyyy-MM-dd}", DateTime.Now);
                        if (fieldsetsrcinfo.ListCols.Any(h => h != colinfotemp && h.ColInfo.ToString().Equals(fieldsrc.ColName) && m_View.dgReportSet.Columns.Any(h1=> h1.BoundPropertyName != null && h1.BoundPropertyName.StartsWith(strColBidingName.Split('[')[0] + "(" + fieldsetsrcinfo.ListCols.IndexOf(h) + ")")))) //去重检验
                        {
                            colinfotemp.ColInfo = fieldsrc.ColName + ",显示日期" + strShowDate;
                        }
                        else
                        {
                            colinfotemp.ColInfo = fieldsrc.ColName;
                        }
                        if (string.IsNullOrEmpty(colinfotemp.ColInfo.ToString()))
                            colinfotemp.ColInfo = StringLookup.GetString(59416) + strShowDate;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(59172));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo1 = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo1 != null)
                    {
                        colinfo1.ColInfo = fieldsrc.Accuracy;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(114486));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo2 = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo2 != null)
                    {
                        colinfo2.ColInfo = fieldsrc.RowMergeCols;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(114512));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo3 = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo3 != null)
                    {
                        colinfo3.ColInfo = fieldsrc.TotalColSource;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(114474));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo4 = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo4 != null)
                    {
                        colinfo4.ColInfo = fieldsrc.Conditions;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(114498));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo5 = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo5 != null)
                    {
                        colinfo5.ColInfo = fieldsrc.BeforePrintScript;
                    }
                }
                fieldsetsrcinfo = firstinfo.ListReportSetInfo_Gl.FirstOrDefault(h => h.ProName == StringLookup.GetString(34374));
                if (fieldsetsrcinfo != null)
                {
                    var colinfo6 = GetColumnInfo(fieldsetsrcinfo, strColBidingName);
                    if (colinfo6 != null)
                    {
                        colinfo6.ColInfo = fieldsrc.Bz;
                    }
                }
            }

        }

        #endregion

        #region 增加删除行列
        /// <summary>
        /// 新增列控制行
        /// </summary>
        public void RefreshHjRow()
        {
            // Visibility only: both rows stay in listsetinfo, and SaveXml reads titles only from
            // whichever is visible.
            Row rowhj = m_View.dgReportSet.Rows.FirstOrDefault(h => (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(60188));
            if (rowhj != null)
                rowhj.Visible = m_View.chkhj.IsChecked == true;
            Row rowqlbl = m_View.dgReportSet.Rows.FirstOrDefault(h => (h.DataItem as ReportSetInfo).ProName == StringLookup.GetString(45134));
            if (rowqlbl != null)
                rowqlbl.Visible = m_View.chkbyxj.IsChecked == true;


        }
        /// <summary>
        /// 合并行
        /// </summary>
        /// <param name="intlx"></param>
        public void HbRows(int intlx)
        {
            // isNoEorFirst is a one-shot skip: once set by case 2 here or by InsertColumn, the
            // next call to this method or to InsertColumn only clears it and returns.
            if(isNoEorFirst)
            {//事件运行成功后会将此值置反
                isNoEorFirst = false;
                return;
            }
            if (m_View.dgReportSet.Selection.Row < 0) return;
            CellRange cr = m_View.dgReportSet.Selection;
            // Works on a single row; a multi-row selection only shows a message.
            if (cr.TopRow != cr.BottomRow)
            {
                MessageBox.Show("合并行操作时只支持编辑单行", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                var readSetRow = m_View.dgReportSet.Rows[cr.TopRow].DataItem as ReportSetInfo; //选中行的属性
                switch (intlx)
                {
                    case 1:
                        // Case 1 fills the selected cells: the detail and summary rows always get
                        // their stored title text, and any other cell that is still empty gets the
                        // row name, so blank cells in the range all carry the same text.
                        for (int i = cr.LeftColumn; i <= cr.RightColumn; i++)
                        {
                            var readInfo = GetColumnInfo(readSetRow, m_View.dgReportSet.Columns[i].BoundPropertyName);
                            //行首都会特殊处理
                            if (readSetRow.ProName == StringLookup.GetString(45134)) readInfo.ColInfo = _rptData._columnHashtable["title"].ToString();
                            if (readSetRow.ProName == StringLookup.GetString(60188)) readInfo.ColInfo = _rptData._columnHashtable["titleTime"].ToString();
                            if (string.IsNullOrEmpty(readInfo.ColInfo.ToString()))
                            {
                                readInfo.ColInfo = readSetRow.ProName; //给行赋值
                            }
                        }
                        break;
                    case 2:
                        // Case 2 empties the selected cells and sets the skip flag.
                        isNoEorFirst = true;
                        for (int i = 0; i < m_View.dgReportSet.Columns.Count; i++)
                        {
                            if (cr.ContainsColumn(i))
                            {
                                var readInfo = GetColumnInfo(readSetRow, m_View.dgReportSet.Columns[i].BoundPropertyName);
                                readInfo.ColInfo = "";
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Redraws the grid so the changed cell values appear.
                m_View.dgReportSet.Invalidate();
            }
        }
        /// <summary>
        /// 插入列
        /// </summary>
        public void InsertColumn(int intlx)
        {
            // The skip check comes after the selection check, so with no selected column the flag
            // stays set.
            if (m_View.dgReportSet.Selection.Column < 0) return;

            if (isNoEorFirst)
            {//事件运行成功后会将此值置反
                isNoEorFirst = false;
                return;
            }
            // The new entry's index is the current count, read before AddReportCols appends it;
            // the grid column binds to it by that index.
            int colIndex = listsetinfo[0].ListCols.Count;
            AddReportCols(colIndex, false);
            Binding bindingRecord1 = new Binding("ListCols[" + colIndex  + "].ColInfo");
            // Modes 1 and 2 insert left of the selection and any other value right of it; every
            // mode except 1 sets the one-shot skip flag.
            if (intlx == 1 || intlx == 2)
            {
                if (intlx == 2)
                {
                    isNoEorFirst = true;
                }
                m_View.dgReportSet.Columns.Insert(m_View.dgReportSet.Selection.Column
                   , new C1.WPF.FlexGrid.Column() { MinWidth = 20, Binding = bindingRecord1, Width = new GridLength(200) });
            }
            else
            {
                isNoEorFirst = true;
                m_View.dgReportSet.Columns.Insert(m_View.dgReportSet.Selection.Column + 1
                  , new C1.WPF.FlexGrid.Column() { MinWidth = 20, Binding = bindingRecord1, Width = new GridLength(200) });
            }
        }
        /// <summary>
        /// 插入列
        /// </summary>
        void AddReportCols(int a, bool bolAdd = false, string smallBtName = "", string colsrc = "")
        {
            string colName = string.Empty;
            if (bolAdd)
            {
                // New names get the 59416 prefix and today's date; added columns then get their
                // number, inserted ones the hour and minute instead.
                colName = StringLookup.GetString(59416) + string.Format("{0:yyyy-MM-dd}", DateTime.Now) + a;
            }
            else
            {
                colName = StringLookup.GetString(59416) + string.Format("{0:yyyy-MM-dd_HH：mm}", DateTime.Now);
            }
            if (string.IsNullOrEmpty(smallBtName))
            {
                smallBtName = StringLookup.GetString(59194);
            }
            // Empty header text defaults to the 114754 string, followed by the column number for
            // added columns.
            if (string.IsNullOrEmpty(colsrc))
            {
                colsrc = StringLookup.GetString(114754) + (bolAdd ? a.ToString() : "");
            }
            //然后在指定的位置给每一行赋值
            foreach (ReportSetInfo setInfo in listsetinfo)
            {
                // Each new entry starts as a deep copy of the row's entry for the first grid
                // column, or of ListCols[0], so it inherits that row's settings before the
                // specific ones below.
                ReportColInfo newreportcol = new ReportColInfo();
                //列赋值初始化,直接从第一个取
                BeldeDor.WPF.ZaoJia.Common.Helpers.EntityHelper.DeepCopyObject<ReportColInfo>(GetColumnInfo(setInfo), newreportcol);
                // Appended at the end of every row, so all rows keep the same entry count and one
                // index addresses the same column in each.
                setInfo.ListCols.Add(newreportcol);
                newreportcol.ColName = colName;
                if (bolAdd)
                {
                    if (setInfo.ProName == StringLookup.GetString(59194))
                    {
                        newreportcol.ColInfo = smallBtName;
                    }
                }
                if (setInfo.ProName == StringLookup.GetString(59212))
                {
                    newreportcol.ColInfo = colsrc;
                }

                // Finally the source-specific rows are blanked and the 114524 row gets the new
                // name.
                SetReportSetInfo(setInfo, newreportcol, colName);
            }
        }
        /// <summary>
        /// 根据行，获取默认的ReportcolInfo
        /// </summary>
        /// <param name="setInfo"></param>
        ReportColInfo GetColumnInfo(ReportSetInfo setInfo)
        {
            // Prefers the entry the first grid column shows, since the grid order can differ from
            // ListCols order after moves and deletions; without a match it falls back to index 0,
            // which needs a non-empty list.
            if (m_View.dgReportSet.Columns.Count > 0)
            {
                var info = GetColumnInfo(setInfo, m_View.dgReportSet.Columns[0].BoundPropertyName);
                if (info != null)
                {
                    return info;
                }
            }
            return setInfo.ListCols[0];
        }
        /// <summary>
        /// 修改指定列中每行的类型
        /// </summary>
        private void SetReportSetInfo(ReportSetInfo setInfo, ReportColInfo col, string strBt)//新增列
        {
            // Blanks the field-derived settings in rows 59184, 59220, 114486 and 114512 and sets
            // the 114524 name to strBt; other rows are left as they are.
            if (setInfo.ProName == StringLookup.GetString(59184))
            {
                col.ColInfo = "";
            }
            if (setInfo.ProName == StringLookup.GetString(59220))
            {
                col.ColInfo = "";
            }
            if (setInfo.ProName == StringLookup.GetString(114524))
            {
                col.ColInfo = strBt;
            }
            if (setInfo.ProName == StringLookup.GetString(114486))
            {
                col.ColInfo = "";
            }
            if (setInfo.ProName == StringLookup.GetString(114512))
            {
                col.ColInfo = "";
            }
        }
        /// <summary>
        /// 移动列
        /// </summary>
        /// <param name="intlx"></param>
        public void MoveColumn(int intlx)
        {
            // Mode 1 moves the selected column left and any other value right; the first and last
            // columns cannot move past the edge.
            if (intlx == 1)
            {
                if (m_View.dgReportSet.Selection.Column < 1) return;
                m_View.dgReportSet.Columns.Move(m_View.dgReportSet.Selection.Column, m_View.dgReportSet.Selection.Column - 1);
                // Selection still points at the old index after Move, so the offset of one lands
                // on the moved column.
                m_View.dgReportSet.Select(m_View.dgReportSet.Selection.Row, m_View.dgReportSet.Selection.Column - 1);

            }
            else
            {
                if (m_View.dgReportSet.Selection.Column < 0) return;
                if (m_View.dgReportSet.Selection.Column >= m_View.dgReportSet.Columns.Count - 1) return;
                m_View.dgReportSet.Columns.Move(m_View.dgReportSet.Selection.Column, m_View.dgReportSet.Selection.Column + 1);
                m_View.dgReportSet.Select(m_View.dgReportSet.Selection.Row, m_View.dgReportSet.Selection.Column + 1);

            }
        }
        /// <summary>
        /// 删除列
        /// </summary>
        public void DeleteColumn()
        {
            // Removes only grid columns: the rows keep their ListCols entries, so the remaining
            // columns stay bound to the same indices, and SaveXml, which walks grid columns, no
            // longer writes the removed ones.
            if (m_View.dgReportSet.Selection.Column < 0) return;
            if (m_View.dgReportSet.Columns.Count == 0) return;
            var msgResult = MessageBox.Show("是否删除选择的列？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (msgResult == MessageBoxResult.No) return;

            // Removes from right to left so the lower indices still point at the intended columns.
            for (int i = m_View.dgReportSet.Selection.RightColumn; i >= m_View.dgReportSet.Selection.LeftColumn; i--)
            {
                m_View.dgReportSet.Columns.Remove(m_View.dgReportSet.Columns[i]);
            }
        }

        #endregion

        #region 录入数据获取
        /// <summary>
        /// 封装一个列获取的函数
        /// </summary>
        /// <param name="proname"></param>
        /// <returns></returns>
        private ReportSetInfo GetSetInfo(string proname)
        {
            // Returns the first row with exactly this name, or null.
            return listsetinfo.FirstOrDefault(h => h.ProName == proname);
        }
        /// <summary>
        /// 动态获取字段变量
        /// </summary>
        /// <param name="setInfo"></param>
        /// <param name="ReportColInfoName"></param>
        /// <returns></returns>
        private ReportColInfo GetColumnInfo(ReportSetInfo setInfo, string ReportColInfoName)
        {
            // The name up to any '[' must start with a ReportSetInfo property name; the entry
            // returned is the one at index i for which the name begins with that property name
            // followed by "(i)", so "ListCols(2)..." yields ListCols[2], and with no match the
            // result is null.
            var props = typeof(ReportSetInfo).GetProperties();
            var firstpro = props.FirstOrDefault(h => ReportColInfoName.Split('[')[0].StartsWith(h.Name));
            if (firstpro == null) return null;
            return setInfo.ListCols.FirstOrDefault(h => ReportColInfoName.StartsWith(firstpro.Name + "(" + setInfo.ListCols.IndexOf(h) + ")"));
        }
        #endregion
    }
}
