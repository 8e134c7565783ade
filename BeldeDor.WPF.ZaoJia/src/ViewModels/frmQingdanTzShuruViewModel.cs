/*
 * This view model runs a standalone window whose grid mirrors the dg_qdtz grid of the
 * QingdanTzView held by ucfuzhuvm. At construction it takes over ucfuzhuvm's ListQdtz and SelQdtz,
 * sets up its own grid and hooks grid, button and window events. Edits, clicks and dropdown
 * actions are forwarded to ucfuzhuvm, and afterwards this grid selects whatever cell the other
 * grid now has selected. Selection also flows the other way: a change here is pushed to the other
 * grid and may refresh ListXmtzms. Window bounds are written to the registry on unload and read
 * back on load.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using C1.WPF.FlexGrid;
using System.Data;
using BeldeDor.WPF.ZaoJia.Common.Helpers;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmQingdanTzShuruViewModel : ModelBase
    {
        /// <summary>
        /// Every handler reaches ucfuzhuvm through this window, so it is set in the constructor
        /// before any event is attached.
        /// </summary>
        private frmQingdanTzShuruView _frmqingdantzshuruview;
        public ObservableCollection<string> _ListXmtzms;
        public ListItemEntry _SelQdtz;
        public ObservableCollection<ListItemEntry> _ListQdtz;

        /// <summary>
        /// Only Qdtz_SelectionChanged assigns this, by copying ucfuzhuvm's list when the sheet type
        /// is Gczj.
        /// </summary>
        public ObservableCollection<string> ListXmtzms
        {
            get { return _ListXmtzms; }
            set
            {
                if (_ListXmtzms != value)
                {
                    _ListXmtzms = value;
                    OnPropertyChanged(nameof(ListXmtzms));
                }
            }
        }

        public ListItemEntry SelQdtz
        {
            get { return _SelQdtz; }
            set
            {
                if (_SelQdtz != value)
                {
                    _SelQdtz = value;
                    OnPropertyChanged(nameof(SelQdtz));
                }
            }
        }
        public ObservableCollection<ListItemEntry> ListQdtz
        {
            get { return _ListQdtz; }
            set
            {
                if (_ListQdtz != value)
                {
                    _ListQdtz = value;
                    OnPropertyChanged(nameof(ListQdtz));
                }
            }
        }

        /// <summary>
        /// ListQdtz and SelQdtz are copied once from ucfuzhuvm, so both view models hold the same
        /// collection object. If ucfuzhuvm later swaps in a new collection, this window does not
        /// pick it up.
        /// </summary>
        public frmQingdanTzShuruViewModel(frmQingdanTzShuruView _frmqingdantzshuruview)
        {
            this._frmqingdantzshuruview = _frmqingdantzshuruview;
            ListQdtz = _frmqingdantzshuruview.ucfuzhuvm.ListQdtz;
            SelQdtz = _frmqingdantzshuruview.ucfuzhuvm.SelQdtz;
            // The grid is given cell-range selection and its cell factory before the edit and
            // selection handlers are attached.
            _frmqingdantzshuruview.dg_qdtz.SetFgDefaultShowNum(SelectionMode.CellRange);
            _frmqingdantzshuruview.dg_qdtz.CellFactory = new Views.Fzxs.ShowNumCellFactory();
            _frmqingdantzshuruview.dg_qdtz.BeginningEdit += dg_qdtz_BeginningEdit;
            _frmqingdantzshuruview.dg_qdtz.CellEditEnded += dg_qdtz_CellEditEnded;
            _frmqingdantzshuruview.dg_qdtz.SelectionChanged += Dg_qdtz_SelectionChanged;
            _frmqingdantzshuruview.btnClose.Click += BtnClose_Click;
            _frmqingdantzshuruview.Loaded += _frmqingdantzshuruview_Loaded;
            _frmqingdantzshuruview.Unloaded += _frmqingdantzshuruview_Unloaded;
        }

        private void _frmqingdantzshuruview_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
          
                // Bounds are saved only when the window is not minimized.
                if (_frmqingdantzshuruview.WindowState != WindowState.Minimized)
                {
                    //设置该软件的自动设置键值
                    RegEditHelper regedit = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                    // The invariant culture keeps the stored text locale-independent, for example
                    // 1024.5 rather than 1024,5.
                    regedit.WTRegedit("frmQingdanTzShuruView_Left", _frmqingdantzshuruview.Left.ToString(CultureInfo.InvariantCulture));
                    regedit.WTRegedit("frmQingdanTzShuruView_top", _frmqingdantzshuruview.Top.ToString(CultureInfo.InvariantCulture));
                    regedit.WTRegedit("frmQingdanTzShuruView_Width", _frmqingdantzshuruview.Width.ToString(CultureInfo.InvariantCulture));
                    regedit.WTRegedit("frmQingdanTzShuruView_Height", _frmqingdantzshuruview.Height.ToString(CultureInfo.InvariantCulture));

                }
            }
            catch (Exception)
            {
                // Any failure, including a registry error, is only logged, so closing the window
                // still completes.
                GlobalZaoJia.WriteLog("frmQingdanTzShuruView--Unloaded报错");
            }
        }

        private void _frmqingdantzshuruview_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //读取该软件的自动设置键值
                RegEditHelper regedit = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                // The key names must match the ones written in Unloaded exactly, including the
                // lowercase "top".
                GcFuctionHelper.SetWindowPos(_frmqingdantzshuruview,
             regedit.GetRegistData("frmQingdanTzShuruView_Left").StringToDouble(),
             regedit.GetRegistData("frmQingdanTzShuruView_top").StringToDouble(),
             regedit.GetRegistData("frmQingdanTzShuruView_Width").StringToDouble(),
             regedit.GetRegistData("frmQingdanTzShuruView_Height").StringToDouble());
            }        
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("frmQingdanTzShuruView--loaded报错");
            }
        }

        /// <summary>
        /// 选中框
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void dg_qdtz_BeginningEdit(object a, CellEditEventArgs b)
        {
            // The edit is handled entirely by ucfuzhuvm, so this window and the embedded grid
            // follow the same rules.
            _frmqingdantzshuruview.ucfuzhuvm.dg_qdtz_BeginningEdit(a, b);
        }

        /// <summary>
        /// 输入清单行项目名称回车事件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void dg_qdtz_CellEditEnded(object a, CellEditEventArgs b)
        {
            _frmqingdantzshuruview.ucfuzhuvm.dg_qdtz_CellEditEnded(a, b);
        }
        /// <summary>
        /// 清单特征按钮
        /// </summary>
        /// <param name="fg"></param>
        public void QdtzClick(C1FlexGrid fg)
        {
            //清单特征和计算说明双击事件
            _frmqingdantzshuruview.ucfuzhuvm.QdtzClick(fg);
            
          //清单没有选中行时，会丢失滚轮滚动导致行数与之前的行数不一致，故在此处加上再次选中的功能
            var selRow = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Row;
            // The row and column indexes are reused directly, which requires both grids to list
            // the rows in the same order.
            var selColumn = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Column;
            _frmqingdantzshuruview.dg_qdtz.Select(selRow,selColumn);
        }

        /// <summary>
        /// 清单表格选择事件
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Dg_qdtz_SelectionChanged(object a, CellRangeEventArgs b)
        {
            // The embedded grid is selected first, so the row read back below refers to the same
            // item in both grids. For example, clicking row 3, column 1 here selects (3, 1) there
            // and then calls Qdtz_SelectionChanged(3).
            _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Select(b.Row,b.Column);
            C1.WPF.FlexGrid.C1FlexGrid fg = a as C1.WPF.FlexGrid.C1FlexGrid;
            Qdtz_SelectionChanged(fg.Selection.Row);
        }

        /// <summary>
        /// 清单选择事件
        /// </summary>
        /// <param name="selRow"></param>
        private void Qdtz_SelectionChanged(int selRow)
        {
            // Selection.Row is negative when nothing is selected, and indexing Rows with it would
            // throw.
            if (selRow < 0) return;
            // The item is read from the embedded grid's rows, not from this window's grid, which
            // relies on the rows being in the same order.
            ListItemEntry qd = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Rows[selRow].DataItem as ListItemEntry;
            if (qd == null) return;
            // ListXmtzms is refreshed only for the Gczj sheet type. Other types change nothing
            // here.
            if (_frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.intLx == (int)EunmSheetType.Gczj)
            {
                // When fbfx has no SelZhys, the method returns early and ListXmtzms keeps its
                // previous contents.
                if (_frmqingdantzshuruview.gcvm.fbfx.vm.SelZhys == null) return;
                ListXmtzms = _frmqingdantzshuruview.ucfuzhuvm.ListXmtzms;
            }
        }

        #region 工程总价视图、单位工程费汇总
        /// <summary>
        /// 是否显示//是否替换//显示名称
        /// </summary>
        /// <param name="sender"></param>
        public void XmtzIsShow_Click(object sender)
        {
            // Like the other three handlers in this region, this forwards to ucfuzhuvm first and
            // only then copies back the selection, because the forwarded call can move rows.
            _frmqingdantzshuruview.ucfuzhuvm.XmtzIsShow_Click(sender);

            //工程总价视图项目特征显示值修改后行会变化，应重新选中并占据焦点
            var selRow = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Row;
            var selColumn = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Column;
            _frmqingdantzshuruview.dg_qdtz.Select(selRow, selColumn);
        }
        /// <summary>
        /// 是否替换
        /// </summary>
        /// <param name="sender"></param>
        public void XmtzIsHuan_Click(object sender)
        {
            // The selection is read after the forwarded call, so it reflects any rows that moved.
            _frmqingdantzshuruview.ucfuzhuvm.XmtzIsHuan_Click(sender);
            //工程总价视图项目特征是否替换修改后行会变化，应重新选中并占据焦点
            var selRow = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Row;
            var selColumn = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Column;
            _frmqingdantzshuruview.dg_qdtz.Select(selRow, selColumn);
        }
        /// <summary>
        /// 工程总价视图项目特征显示值组合下拉关闭
        /// </summary>
        /// <param name="sender"></param>
        public void combTzMs_DropDownClosed(object sender)
        {
            // Reselecting here returns focus and selection to the cell that the closed dropdown
            // belonged to.
            _frmqingdantzshuruview.ucfuzhuvm.combTzMs_DropDownClosed(sender);
            //工程总价视图项目特征显示值选择后行会变化，应重新选中并占据焦点
            var selRow = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Row;
            var selColumn = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Column;
            _frmqingdantzshuruview.dg_qdtz.Select(selRow, selColumn);
        }
        /// <summary>
        /// 工程总价视图项目特征显示值组合下拉打开
        /// </summary>
        /// <param name="sender"></param>
        public void combTzMs_DropDownOpened(object sender)
        {
            // The same resync also runs when the dropdown opens, because ucfuzhuvm's handler may
            // already have changed the rows.
            _frmqingdantzshuruview.ucfuzhuvm.combTzMs_DropDownOpened(sender);
            //工程总价视图项目特征显示值选择后行会变化，应重新选中并占据焦点
            var selRow = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Row;
            var selColumn = _frmqingdantzshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_qdtz.Selection.Column;
            _frmqingdantzshuruview.dg_qdtz.Select(selRow, selColumn);
        }
        #endregion
        private void BtnClose_Click(object a, EventArgs b)
        {
            // Closing the window leads to Unloaded, where its bounds are written to the registry.
            _frmqingdantzshuruview.Close();
        }
    }
}
