/*
 * Backs the material-name mapping window. It wires the window's buttons, holds the grid rows in
 * ListAllCl and moves them between the grid and the ZaoJia_De_CLMCDYB table. Import loads the
 * table rows for the unit's current rate book and records its id in MyDekBh. Export then passes a
 * delete-all statement, followed by one insert per filled row, to SetSqlExecute_Trans with that
 * id. Add, insert and delete change only the in-memory collection until an export.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmDekCLMCGLViewModel : ModelBase, IDisposable
    {
        #region 私有变量
        private frmDekCLMCGL _frmrencaijkgl;
        /// <summary>
        /// Rate-book id written only by Import_Click and passed by Export_Click to the database
        /// call.
        /// </summary>
        private string MyDekBh;
        #endregion

        #region 构造函数
        /// <summary>
        /// Sets up the grid for row-range selection and sorting, and subscribes to the six buttons.
        /// The list starts empty until Import replaces it.
        /// </summary>
        public frmDekCLMCGLViewModel(frmDekCLMCGL _frmrencaijkgl)
        {
            this._frmrencaijkgl = _frmrencaijkgl;
            ListAllCl = new ObservableCollection<DeRcjDetail>();
            this._frmrencaijkgl.fg_rcjkgl.SetFgDefaultShowNum(SelectionMode.RowRange);
            this._frmrencaijkgl.fg_rcjkgl.CellFactory = new ShowNumCellFactory();
            this._frmrencaijkgl.fg_rcjkgl.AllowSorting = true;

            this._frmrencaijkgl.btnfq.Click += _btnQuit_Click;
            this._frmrencaijkgl.btnxz.Click += _btnAdd_Click;
            this._frmrencaijkgl.btnimport.Click += _btnImport_Click;
            this._frmrencaijkgl.btnexport.Click += _btnExport_Click;
            this._frmrencaijkgl.btnsc.Click += _btnDelete_Click;
            this._frmrencaijkgl.btncr.Click += _btnInsert_Click;

        }

        #endregion


        #region 私有方法

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _btnInsert_Click(object sender, RoutedEventArgs e)
        {
            // Inserts above the selected row; with no selection, where Row is negative, nothing
            // happens.
            if (_frmrencaijkgl.fg_rcjkgl.Selection.Row < 0) return;
            Insert(_frmrencaijkgl.fg_rcjkgl.Selection.Row);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Delete();
        }
        /// <summary>
        /// 导出
        /// </summary>
        private void _btnExport_Click(object sender, RoutedEventArgs e)
        {

            Export_Click();
        }
        /// <summary>
        /// 导入
        /// </summary>
        private void _btnImport_Click(object sender, RoutedEventArgs e)
        {
            Import_Click();
        }

        private void Export_Click()
        {
            // An empty list still lets the user go on with Yes, which then runs only the delete
            // statement and empties the table.
            if (ListAllCl.Count == 0)
            {
                MessageBoxResult result = MessageBox.Show("当前措施项目明细列表暂无记录,\r请直接保存!", "计价工具",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                {
                    return;
                }

            }
            List<string> list = new List<string>();

            // The table is emptied first so that it ends up holding exactly the rows inserted
            // below.
            string sql = "delete from ZaoJia_De_CLMCDYB";
            list.Add(sql);
            foreach (var item in ListAllCl)
            {
                // Rows with an empty Bm, Mc or Dw are skipped, so blank rows added by Insert are
                // never written.
                if (string.IsNullOrEmpty(item.Bm) || string.IsNullOrEmpty(item.Mc) || string.IsNullOrEmpty(item.Dw))
                {
                    continue;
                }
                // Single quotes in the text fields are doubled to stay inside the SQL literals, so
                // a'b is written as 'a''b'. Dj goes in unquoted as a number.
                sql = "insert into ZaoJia_De_CLMCDYB(bm,mc,dw,dj) values('" + item.Bm.Replace("'", "''") + "','" + item.Mc.Replace("'", "''") + "','" + item.Dw.Replace("'", "''") + "'," + item.Dj + ")";
                list.Add(sql);
            }

            // Whether this succeeds or fails, ListAllCl itself is left unchanged.
            if (!DbEntrance.getInstance().SetSqlExecute_Trans(MyDekBh, list))
            {
                MessageBox.Show("从工程文件获取当前措施项目明细数据至数据库文件失败,请重试!", "计价工具",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            MessageBox.Show("从工程文件获取当前措施项目明细数据至数据库文件成功!", "计价工具",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Removes every selected row object from the bound collection rather than from the grid.
        /// </summary>
        private void Delete()
        {
            if (_frmrencaijkgl.fg_rcjkgl.Selection.Row < 0) return;
            //主材删除
            var selectedItems = _frmrencaijkgl.fg_rcjkgl.SelectedItems.Cast<DeRcjDetail>().Select(item => item).ToList();
            ListAllCl.RemoveAll((h) => selectedItems.Contains(h));
        }

        /// <summary>
        /// Adds a blank row at index i and selects it, keeping the current column; when i equals
        /// Count the row is appended.
        /// </summary>
        private void Insert(int i)
        {
            if (i < 0) return;
            DeRcjDetail _zaoJia_Hm_Rcj = new DeRcjDetail();
            _zaoJia_Hm_Rcj.RcjID = 0;
            // DjBh, Sjfl and the zero prices are fixed defaults given to every new row.
            _zaoJia_Hm_Rcj.DjBh = (-99999).ToString();
            _zaoJia_Hm_Rcj.Dj = 0;
            _zaoJia_Hm_Rcj.Mc = "";
            _zaoJia_Hm_Rcj.Bm = "";
            _zaoJia_Hm_Rcj.Dw = "";
            _zaoJia_Hm_Rcj.Hsdj = 0;
            _zaoJia_Hm_Rcj.Csdj = 0;
            _zaoJia_Hm_Rcj.Sjfl = 16;
            ListAllCl.Insert(i, _zaoJia_Hm_Rcj);
            _frmrencaijkgl.fg_rcjkgl.Select(i, _frmrencaijkgl.fg_rcjkgl.Selection.Column);
        }

        /// <summary>
        /// Leaves the current list untouched if the unit has no rate book name or no id is found
        /// for it.
        /// </summary>
        private void Import_Click()
        {

            string myproject = _frmrencaijkgl.dwgc.DQDE ?? "";//the unit's rate-book name (DekMc)
            if (string.IsNullOrEmpty(myproject)) return;
            MyDekBh = GcDataArrange.GetDekIDbyMc(myproject);
            if (MyDekBh == "") return;

            // Assigning through the setter raises PropertyChanged, so bindings pick up the new
            // list; any unsaved edits in the old list are dropped.
            ListAllCl = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().GetMyCl_MemoryClMc("ZaoJia_De_CLMCDYB", MyDekBh));

        }
        #endregion

        #region 属性定义
        private ObservableCollection<DeRcjDetail> listAllCl;
        /// <summary>
        /// 从工程数据文件获取的材料数据
        /// </summary>
        public ObservableCollection<DeRcjDetail> ListAllCl
        {
            get
            {
                return listAllCl;
            }
            set
            {
                // Notifies only when a different instance is assigned; changes inside the same
                // collection rely on the collection's own notifications.
                if (listAllCl != value)
                {
                    listAllCl = value;
                    OnPropertyChanged("ListAllCl");
                }
            }
        }

        private bool isCheckFgRcjkgl = false;


        #endregion

        private void _btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Appends at the end by inserting at index Count.
            Insert(ListAllCl.Count);
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _btnQuit_Click(object sender, RoutedEventArgs e)
        {
            ((Window)_frmrencaijkgl).Close();
        }

        public void Dispose()
        {
        }

    }
}
