/*
 * Lets the user edit and save the detail rows stored under one unit code, in a database whose id
 * is found from an application setting. The constructor resolves that id into the static Dyxh,
 * loads the rows for the currently selected Bh and wires the buttons and the Enter key. If the
 * setting is empty or matches no entry, the constructor returns before any of this. Add, insert
 * and delete change ListRcjmx in memory using the grid's selected row. Confirm deletes the stored
 * rows for LoadedBh and writes back the listed rows whose Bm equals it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmCaiLiaoMCGLViewModel : ModelBase, IDisposable
    {
        frmCaiLiaoMCGL frmMcgl;
        ObservableCollection<DeRcjDetail> _ListRcjmx;
        DeRcjDetail _SelectedRcjmx;
        public DeRcjDetail SelectedRcjmx
        {
            get { return _SelectedRcjmx; }
            set
            {
                _SelectedRcjmx = value;
                base.OnPropertyChanged("SelectedRcjmx");
            }
        }
        public ObservableCollection<DeRcjDetail> ListRcjmx
        {
            get { return this._ListRcjmx; }
            set
            {
                if (this._ListRcjmx != value)
                {
                    this._ListRcjmx = value;
                    base.OnPropertyChanged("ListRcjmx");
                }
            }
        }
        /// <summary>
        /// Static, so all instances share the value set by the last constructor that found a
        /// non-empty setting.
        /// </summary>
        static string Dyxh;
        DeRcjDetail Sigler;
        /// <summary>
        /// The code whose rows are shown; btnqd_Click deletes and rewrites exactly this code's
        /// rows.
        /// </summary>
        string LoadedBh;
        public frmCaiLiaoMCGLViewModel(frmCaiLiaoMCGL _frmcailiaomcgl)
        {
            frmMcgl = _frmcailiaomcgl;
            string _strCLfilename = frmMcgl.dwgc.GetValue(AttrTag.AppSetting, AttrTag.AicMyCl_MemoryUrl);
            if (string.IsNullOrEmpty(_strCLfilename)) return;
            Dyxh = QueryDyTh(_strCLfilename);
            if (Dyxh == "") return;
            this.ListRcjmx=  DbEntrance.getInstance().GetMyCl_MemoryClMc(frmMcgl.ucfuzhuvm.SelDjzc.Bh, Dyxh).ToObservableCollection ();
            LoadedBh = frmMcgl.ucfuzhuvm.SelDjzc.Bh;
            this.frmMcgl.txbDybh.Text += frmMcgl.ucfuzhuvm.SelDjzc.Bh;
            frmMcgl.fgClmcgl.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            frmMcgl.fgClmcgl.CellFactory = new C1.WPF.FlexGrid.CellFactory();
            frmMcgl.btnxz.Click += new RoutedEventHandler(btnxz_Click);
            frmMcgl.btncr.Click += new RoutedEventHandler(btncr_Click);
            frmMcgl.btnsc.Click += new RoutedEventHandler(btnsc_Click);
            frmMcgl.btnqd.Click += new RoutedEventHandler(btnqd_Click);
            frmMcgl.btntc.Click += new RoutedEventHandler(btntc_Click);
            frmMcgl.KeyDown += frmMcgl_KeyDown;
        }

        void frmMcgl_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the code box reloads the list for the typed code and makes it the new
            // LoadedBh, so a later confirm saves under that code; an empty box is ignored.
            if (frmMcgl.txbClbh.IsFocused)
            {
                if (e.Key == System.Windows.Input.Key.Return)//回车键
                {
                    if (string.IsNullOrEmpty(frmMcgl.txbClbh.Text)) return;
                    this.ListRcjmx = DbEntrance.getInstance().GetMyCl_MemoryClMc(frmMcgl.txbClbh.Text, Dyxh).ToObservableCollection();
                    LoadedBh = frmMcgl.txbClbh.Text;
                    if (this.ListRcjmx != null)
                    {
                        frmMcgl.txbDybh.Text = "单元编号：" + frmMcgl.txbClbh.Text;
                    }
                    else
                    { 
                        frmMcgl.txbDybh.Text = "";   
                    }
                }
            }
        }
        //新增行
        void btnxz_Click(object sender, RoutedEventArgs e)
        {

            // New rows start with empty Bm, Mc and Dw and a Dj of 0. btnqd_Click saves only rows
            // whose Bm equals LoadedBh, so a new row is stored only after its Bm is set to that
            // code.
            Sigler = new DeRcjDetail();
            Sigler.Bm = "";
            Sigler.Mc = "";
            Sigler.Dw = "";
            Sigler.Dj = 0m;
            this.ListRcjmx.Add(Sigler);
            //移动光标
            frmMcgl.fgClmcgl.Select((this.frmMcgl.fgClmcgl.Rows.Count - 1), (frmMcgl.fgClmcgl.Selection.Column));
            
        }
        //插入行
        void btncr_Click(object sender, RoutedEventArgs e)
        {
            if (this.frmMcgl.fgClmcgl.Rows.Count > 0)
            {
                int _iSelRow;
                int _iSelcolumn;
                // The grid's selected row index is used directly as the list index, so the two
                // match only while grid rows follow list order; a negative row means no selection
                // and does nothing.
                _iSelRow = this.frmMcgl.fgClmcgl.Selection.Row;
                if (_iSelRow < 0)
                    return;
                _iSelcolumn = this.frmMcgl.fgClmcgl.Selection.Column;
            
                Sigler = new DeRcjDetail();
                Sigler.Bm = "";
                Sigler.Mc = "";
                Sigler.Dw = "";
                Sigler.Dj = 0m;
                // The blank row goes in at the selected position and pushes the selected row down;
                // the selection then stays on the new row.
                this.ListRcjmx.Insert(_iSelRow, Sigler);
//移动光标
                this.frmMcgl.fgClmcgl.Select(_iSelRow, _iSelcolumn);
            }
        }
        //删除行
        void btnsc_Click(object sender, RoutedEventArgs e)
        {
            if (this.frmMcgl.fgClmcgl == null) return;
            if (this.frmMcgl.fgClmcgl.Rows.Count > 0)
            {
                int _iSelRow;
                _iSelRow = this.frmMcgl.fgClmcgl.Selection.Row;
                if (_iSelRow < 0)
                    return;
                // This removes the row from the list only; the table changes on confirm, when
                // every stored row for LoadedBh is deleted and the remaining ones are written
                // again.
                this.ListRcjmx.RemoveAt(_iSelRow);
            }
        }
        
        void btnqd_Click(object sender, RoutedEventArgs e)
        {
            if (ListRcjmx == null) return;
            // Where is lazy, but it reads only the in-memory list, so enumerating it after the
            // delete still yields the edited rows.
            var MyListRcjmx1 = ListRcjmx.Where(Rcjmx => Rcjmx.Bm == LoadedBh);
            // Every stored row for LoadedBh is deleted first and each matching list row is then
            // written with REPLACE INTO, so rows removed in the grid drop out of the table.
            string delStr = "delete from ZaoJia_De_Rcj where bh ='" + SqlText(LoadedBh) + "'";
            DbEntrance.getInstance().SetSqlUpdate(Dyxh, delStr); 
            foreach (DeRcjDetail item in MyListRcjmx1)
            {
                // Text values pass through SqlText, while Dj is appended as the decimal's default
                // text.
                string str = "REPLACE INTO ZaoJia_De_Rcj VALUES("   + "'" + SqlText(item.Bm) + "'," +
                                                                         "'" + SqlText(item.Mc) + "'," +
                                                                         "'" + SqlText(item.Dw) + "'," +
                                                                          item.Dj + ");";

                DbEntrance.getInstance().SetSqlUpdate(Dyxh, str);
            }
            frmMcgl.Close();
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled, so the value forms one
        /// quoted SQL string literal.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        private string QueryDyTh(string _iStr)
        {
            string strZyMC = _iStr;
            // Returns the DekId of the first DeList entry whose DekMc equals the setting, or an
            // empty string when none matches.
            var querySelect = from h in GlobalZaoJia.gSet.DeData.DeList
                              where (h.DekMc == strZyMC)
                              select h;
            if (querySelect.Count() > 0)
            {
                return (querySelect.ElementAt(0).DekId);
            }
            return "";
        }
        //---------------------取消按钮
        void btntc_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything, so edits to ListRcjmx are not saved.
            frmMcgl.Close();
        }

        public void Dispose()
        {
        }
    }
}
