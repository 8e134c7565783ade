/*
 * Drives a window that pairs a tree of list items (fgQingDan) with a grid of feature and
 * description rows (fgXmtzms) for the selected item, all read from and written to the "Qd" table
 * through DbEntrance. Selecting a tree item whose Fbcch is 5 loads its rows. Cell edits are saved
 * by a matched BeginningEdit/CellEditEnded pair that share a flag and the pre-edit text. Adding
 * inserts a placeholder row; one delete removes a row by ID, the other marks every row of the item
 * with b1 = '删除', and those marked rows are deleted when the window unloads. The tree is loaded in
 * the constructor and again after rendering, expanding the branch picked by the window's current
 * work type.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Keeps a reference to the window and wires every grid and button event itself in the
    /// constructor, so the handlers below read controls directly instead of going through bindings.
    /// </summary>
    public class frmQingDanTZGLViewModel : ModelBase, IDisposable 
    {

        #region 变量

        /// <summary>
        /// The window whose grids and buttons every handler reads; set once in the constructor.
        /// </summary>
        frmQingDanTZhGL _frmqingdantzhgl = null;
     

        /// <summary>
        /// 防止页面加载事件重复触发
        /// </summary>
        bool _loaded = false;

        /// <summary>
        /// Replaced with a new collection each time XianShiQdTree runs, never changed in place.
        /// </summary>
        ObservableCollection<ZaoJia_Qd_Qdxm> _LstQdxm;
        UserDef_FontStyle _YssFont;
        /// <summary>
        /// After every load, add or delete this gets a new collection from the database instead of
        /// having rows added or removed.
        /// </summary>
        ObservableCollection<ZaoJia_Qd_Xmtzms> _ListXmtzms;

        ZaoJia_Qd_Xmtzms _ListXmtzmsRow;

        /// <summary>
        /// 是否已开始编辑
        /// </summary>
        bool _beginEdit = false;

        /// <summary>
        /// 编辑前单元格的内容
        /// </summary>
        string _selectChangeQdContent = null;
        #endregion

        #region Model

        public ObservableCollection<ZaoJia_Qd_Xmtzms> ListXmtzms
        {
            get { return _ListXmtzms; }
            // Notifies only when a different collection instance is assigned; assigning the same
            // instance again raises nothing.
            set
            {
                if (_ListXmtzms != value)
                {
                    _ListXmtzms = value;
                    OnPropertyChanged("ListXmtzms");
                }
            }
        }

        /// <summary>
        /// 清单项目集合
        /// </summary>
        public ObservableCollection<ZaoJia_Qd_Qdxm> LstQdxm
        {
            get { return _LstQdxm; }
            // Unlike ListXmtzms, this setter notifies on every assignment, even of the same
            // instance.
            set
            {
                _LstQdxm = value;
                OnPropertyChanged("LstQdxm");
            }
        }

        #endregion

        #region 构造方法
        /// <summary>
        /// Event handlers are attached before XianShiQdTree runs, so the tree is already filled
        /// when the window first shows; ContentRendered fills it again once the grid is rendered.
        /// </summary>
        public frmQingDanTZGLViewModel(frmQingDanTZhGL _frmqingdantzhgl)
        {
            _loaded = false;

            this._frmqingdantzhgl = _frmqingdantzhgl;

            this._frmqingdantzhgl.Loaded += EntryWindow_Loaded;
            this._frmqingdantzhgl.Unloaded += EntryWindow_Unloaded;
            this._frmqingdantzhgl.ContentRendered += _frmqingdantzhgl_ContentRendered;

            // The tree grid uses cell-range selection, shows no headers and indents each tree
            // level by 14.
            this._frmqingdantzhgl.fgQingDan.SetFgDefault(SelectionMode.CellRange);
            this._frmqingdantzhgl.fgQingDan.HeadersVisibility = HeadersVisibility.None;
            this._frmqingdantzhgl.fgQingDan.SelectionChanged += new EventHandler<CellRangeEventArgs>(FgQingDan_SelectionChanged);
            this._frmqingdantzhgl.fgQingDan.TreeIndent = 14;
            this._frmqingdantzhgl.fgQingDan.CellFactory = new QdToolTipCellFactory();//自定义工厂

            // Starts empty so the rows grid has a collection before any tree item is selected.
            ListXmtzms = new ObservableCollection<ZaoJia_Qd_Xmtzms>();
            this._frmqingdantzhgl.fgXmtzms.HeadersVisibility = HeadersVisibility.None;
            this._frmqingdantzhgl.fgXmtzms.SetFgDefault(SelectionMode.CellRange);
            this._frmqingdantzhgl.fgXmtzms.CellFactory = new CellFactory();

            this._frmqingdantzhgl.btnxz.Click += New_Click;
            this._frmqingdantzhgl.btnsc.Click += Delete_Click;
            this._frmqingdantzhgl.btnsczdy.Click += DeleteList_Click;
            this._frmqingdantzhgl.btntc.Click += ExitBtn_Click;

            // These two handlers work as a pair through _beginEdit and _selectChangeQdContent;
            // CellEditEnded only saves when BeginningEdit ran first.
            this._frmqingdantzhgl.fgXmtzms.CellEditEnded += new EventHandler<CellEditEventArgs>(FgXmtzms_CellEditEnded);
            this._frmqingdantzhgl.fgXmtzms.BeginningEdit += new EventHandler<CellEditEventArgs>(fgXmtzms_BeginningEdit);
            // Taken once from the global user settings; it is not re-read when those settings
            // change later.
            this.YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;
            XianShiQdTree();

           
        }

        #endregion

        #region Events
  
        private void _frmqingdantzhgl_ContentRendered(object sender, EventArgs e)
        {
            // This runs after rendering, once the grid is bound, so the tree is loaded again,
            // collapsed to level 0 and the work-type branch opened.
            XianShiQdTree();

        }

        /// <summary>
        /// Saves the cell's current text before editing, taken from the row object for the column's
        /// bound property, so CellEditEnded can tell whether it changed; other columns return
        /// without saving a value.
        /// </summary>
        void fgXmtzms_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var grid = sender as C1FlexGrid;

            // Negative row or column indexes mean the edit is not on a data cell.
            if (e.Row < 0 || e.Column < 0) return;
            var BasicType = grid.Rows[e.Row].DataItem as ZaoJia_Qd_Xmtzms;
            var ProName =grid.Columns[e.Column].BoundPropertyName;
            _beginEdit = true;
            switch (ProName)
            {
                case "Xmtz":
                    {
                        _selectChangeQdContent = BasicType.Xmtz;
                        break;
                    }
                case "XmtzMs":
                    {
                        _selectChangeQdContent = BasicType.XmtzMs;
                        break;
                    }
                default:
                    return;
            }

            

            _beginEdit = true;

        }

        /// <summary>
        /// 清单flexgrid选择单元格事件
        /// </summary>
        private void FgQingDan_SelectionChanged(object sender, CellRangeEventArgs e)
         {
            
            // A row of -1 means nothing is selected in the tree.
            if (_frmqingdantzhgl.fgQingDan.Selection.Row < 0) return;
            var itemQdXm = _frmqingdantzhgl.fgQingDan.Rows[_frmqingdantzhgl.fgQingDan.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
            if (itemQdXm == null) return;
            // The header shows the item's Xmmc followed by "_: ", e.g. "Earthwork" becomes
            // "Earthwork_: ".
            _frmqingdantzhgl.hname.Header = itemQdXm.Xmmc + "_: ";
            // Only items with Fbcch 5 have feature rows; selecting any other item leaves the
            // previous rows in the grid.
            if (itemQdXm.Fbcch == 5)
            {
                ListXmtzms = DbEntrance.getInstance()
                    .GetXmtzms<ZaoJia_Qd_Xmtzms>("Qd", itemQdXm.Qdbh, "").ToObservableCollection();
            
            }
         }

        /// <summary>
        /// Without a matching BeginningEdit the edit is cancelled; the flag is reset right away so
        /// each begin allows only one save.
        /// </summary>
        private void FgXmtzms_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (!_beginEdit)
            {
                e.Cancel = true;
                return;
            }
            _beginEdit = false;

            var grid = sender as C1FlexGrid;
            // The owning item is read again from the tree's current selection, and the same Fbcch
            // 5 rule as in selection applies.
            var itemQdXm = _frmqingdantzhgl.fgQingDan.Rows[_frmqingdantzhgl.fgQingDan.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
            if (itemQdXm == null) return;
            if (itemQdXm.Fbcch != 5) return;
            var iSelectRow = _frmqingdantzhgl.fgXmtzms.Selection.Row;
            if (iSelectRow < 0) return;
            var itemXmtzms = _frmqingdantzhgl.fgXmtzms.Rows[iSelectRow].DataItem as ZaoJia_Qd_Xmtzms;
            if (itemXmtzms == null) return;

            var ProName = grid.Columns[e.Column].BoundPropertyName;
            // Compares the edited property with the text saved at BeginningEdit: "A" left as "A"
            // returns without writing, while "A" changed to "B" goes on to the update.
            switch (ProName)
            {
                case "Xmtz":
                    {
                        if (itemXmtzms.Xmtz == _selectChangeQdContent)
                        {
                            return;
                        }

                        break;
                    }
                case "XmtzMs":
                    {
                        if (itemXmtzms.XmtzMs == _selectChangeQdContent)
                        {
                            return;
                        }
                        break;
                    }
                default:
                    return;
            }
          
            // Both Xmtz and XmtzMs are written from the row object, whichever one was edited,
            // keyed by the row's Tzmsid; single quotes in the text are doubled by EscapeSql.
            string strExcuteSql = "update  Qd Set XmTz ='" +
                                        EscapeSql(itemXmtzms.Xmtz) + "', XmtzMS ='" +
                                        EscapeSql(itemXmtzms.XmtzMs) + "' where ID = " +
                                        itemXmtzms.Tzmsid + "";
            DbEntrance.getInstance().SetQdSqlExcute("Qd", strExcuteSql);
        }


        /// <summary>
        /// 增加
        /// </summary>
        private void New_Click(object sender, RoutedEventArgs e)
        {
            // Adds a row for the selected Fbcch 5 item, filled with fixed placeholder text and b1
            // set to '修改', then reloads the list.
            if (_frmqingdantzhgl.fgXmtzms == null) return;
            if (_frmqingdantzhgl.fgQingDan.Selection.Row < 0) return;
            var itemQdXm = _frmqingdantzhgl.fgQingDan.Rows[_frmqingdantzhgl.fgQingDan.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
            if (itemQdXm == null) return;
            if (itemQdXm.Fbcch != 5) return;
            // The column is read before the reload so the same column can be selected on the new
            // last row.
            int select_columns = _frmqingdantzhgl.fgXmtzms.Selection.Column;
            var strExcuteSql = "insert into Qd(Qdbh,XmTz,XmtzMS,b1) values ('" + EscapeSql(itemQdXm.Qdbh) + "','特征','内容','修改')";
            DbEntrance.getInstance().SetQdSqlExcute("Qd", strExcuteSql);
            ListXmtzms = DbEntrance.getInstance().GetXmtzms<ZaoJia_Qd_Xmtzms>("Qd", itemQdXm.Qdbh, "").ToObservableCollection();
            _frmqingdantzhgl.fgXmtzms.Select(_frmqingdantzhgl.fgXmtzms.Rows.Count - 1, select_columns);
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the one selected row by its Tzmsid after the user confirms; rows whose b1
            // holds the recycle-bin marker are refused.
            if (_frmqingdantzhgl.fgXmtzms == null) return;
            if (_frmqingdantzhgl.fgQingDan.Selection.Row < 0) return;
            var itemQdXm = _frmqingdantzhgl.fgQingDan.Rows[_frmqingdantzhgl.fgQingDan.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
            if (itemQdXm == null) return;
            if (itemQdXm.Fbcch != 5) return;
            var iSelectRow = _frmqingdantzhgl.fgXmtzms.Selection.Row;
            // Row and column are saved before the reload so the selection can be put back at the
            // same position afterwards.
            var iSelectDjcol = _frmqingdantzhgl.fgXmtzms.Selection.Column;
            if (iSelectRow < 0) return;
            var itemXmtzms = _frmqingdantzhgl.fgXmtzms.Rows[iSelectRow].DataItem as ZaoJia_Qd_Xmtzms;
            if (itemXmtzms == null) return;
 
            // Rows whose b1 holds the recycle-bin marker show the message and stop here. Any
            // other row goes on to the delete prompt.
            if (itemXmtzms.b1 == "回收站编辑数据不删除")
            {
                MessageBox.Show("备注为回收站编辑数据，不删除!","信息",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                return;
            }

            var result = MessageBox.Show("确定是否删除选中数据", "信息", MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                //删除
                string strExcuteSql = "delete from Qd" +
                                        " where ID ="+
                                        itemXmtzms.Tzmsid +"";
                DbEntrance.getInstance().SetQdSqlExcute("Qd", strExcuteSql);
                ListXmtzms = DbEntrance.getInstance().GetXmtzms<ZaoJia_Qd_Xmtzms>("Qd", itemQdXm.Qdbh, "").ToObservableCollection();
            }
            // Runs whether or not the user confirmed, selecting the same row and column index in
            // the grid as it now stands.
            _frmqingdantzhgl.fgXmtzms.Select(iSelectRow, iSelectDjcol);
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteList_Click(object sender, RoutedEventArgs e)
        {
            // Marks every row of the selected item with b1 = '删除' instead of deleting them;
            // EntryWindow_Unloaded deletes the marked rows later.
            if (_frmqingdantzhgl.fgQingDan.Selection.Row < 0) return;
            var itemQdXm = _frmqingdantzhgl.fgQingDan.Rows[_frmqingdantzhgl.fgQingDan.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
            if (itemQdXm == null) return;
            if (itemQdXm.Fbcch != 5) return;
            if (_frmqingdantzhgl.fgQingDan == null) return;
            var result = MessageBox.Show("确定是否删除选中数据", "信息", MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                //删除
                string strExcuteSql = "update Qd set b1='删除' where Qdbh = @Qdbh";
                // The item number goes in as a SQLite parameter rather than being joined into the
                // SQL text.
                DbEntrance.getInstance().SetQdSqlExcute("Qd", strExcuteSql, new System.Data.SQLite.SQLiteParameter("@Qdbh", itemQdXm.Qdbh));
                ListXmtzms = DbEntrance.getInstance().GetXmtzms<ZaoJia_Qd_Xmtzms>("Qd", itemQdXm.Qdbh, "").ToObservableCollection(); 
            }
        }

        /// <summary>
        /// Only sets the guard flag the first time Loaded fires; later Loaded events return at
        /// once.
        /// </summary>
        private void EntryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;

            _loaded = true;
         
        }


        private void EntryWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Deletes every marked row in the table, including rows marked in earlier sessions,
            // not only those of the current item.
            if (_frmqingdantzhgl.fgXmtzms == null) return;

            // On unload, every row marked as deleted is removed, whichever item it belongs to.
            string strExcuteSql = "delete from Qd where b1 ='删除'";
            DbEntrance.getInstance().SetQdSqlExcute("Qd", strExcuteSql);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Reloads the whole tree, collapses it to the top level and then opens one group row found
        /// by its label, which depends on the window's DQZY work type.
        /// </summary>
        public void XianShiQdTree()
        {
            var quantity = new ObservableCollection<ZaoJia_Qd_Qdxm>(DbEntrance.getInstance().GetAllQdTree<ZaoJia_Qd_Qdxm>("Qd"));
            LstQdxm = quantity;
            // Collapsing first means that, at most, the group found below is left open.
            _frmqingdantzhgl.fgQingDan.CollapseGroupsToLevel(0);
            var gridRowProject = -1;
            // An unknown DQZY value returns here, leaving the tree loaded and fully collapsed.
            switch (_frmqingdantzhgl.dwgc.DQZY)
            {

                case "spgth":
                    {
                        gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("8. 基础数据", 0, "强制登杆标识", false, true);
                        break;
                    }
                case "qxth":
                    {
                        gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("8. 基础数据", 0, "强制登杆标识", false, true);
                        break;
                    }
                case "platform":
                    {
                        gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("10. 线路基础", 0, "强制登杆标识", false, true);
                        break;
                    }
                case "pcs":
                    {
                        gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("15. 基础作业点量", 0, "强制登杆标识", false, true);
                        break;
                    }
                case "normal":
                    {
                        // For "normal", the entry flagged Mrqf is found, then the entry with the
                        // same Qfid and FyMc "宽基础大开挖"; if its Jsgs contains "明挖人工基坑" one label is
                        // searched for, otherwise the other. With no Mrqf entry the row stays -1.
                        var jjcxQfid = _frmqingdantzhgl.dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf);
                        if (jjcxQfid != null)
                        {
                            var jjcx = _frmqingdantzhgl.dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(
                                h => h.Qfid == jjcxQfid.Qfid && h.FyMc == "宽基础大开挖");
                            if (jjcx != null && jjcx.Jsgs.IndexOf("明挖人工基坑", StringComparison.Ordinal) >= 0)
                            {
                                gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("基础大开挖", 0, "强制登杆标识", false, true);
                            }
                            else
                            {
                                gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("标准基础土石方开挖挡土墙砌体）", 0, "强制登杆标识", false, true);
                            }
                        }
                        break;
                    }
                case "climb":
                    {
                        gridRowProject = _frmqingdantzhgl.fgQingDan.FindRow("15. 爬坡段梯形加宽参数", 0, "强制登杆标识", false, true);
                        break;
                    }
                default:
                    return;
            }

            // -1 means the label was not found, or the "normal" case had no Mrqf entry.
            if (gridRowProject < 0) return;

            // Only a GroupRow can be expanded; a plain data row that matches is left as it is.
            if (_frmqingdantzhgl.fgQingDan.Rows[gridRowProject] as GroupRow != null)
            {
                (_frmqingdantzhgl.fgQingDan.Rows[gridRowProject] as GroupRow).IsCollapsed = false;
            }
   
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the text stays inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 用户取消时发生
        /// </summary>
        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window is what lets its Unloaded handler run the purge of marked rows.
            _frmqingdantzhgl.Close();
        }

        /// <summary>
        /// Releases nothing; the event handlers attached in the constructor stay attached.
        /// </summary>
        public void Dispose()
        {
     
        }
        #endregion

        /// <summary>
        /// 单元格、行、列字体设置
        /// </summary>
        public UserDef_FontStyle YssFont
        {
            get { return _YssFont; }
            // Notifies on every assignment; it is assigned once in the constructor from the user's
            // font settings.
            set
            {
                _YssFont = value;
                OnPropertyChanged("YssFont");
            }
        }
    }
}
