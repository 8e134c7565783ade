/*
 * Lets a separate window edit the work-content list held by the view's ucfuzhuvm view model. The
 * constructor takes that view model's list and selected entry, sends this grid's edit events to
 * ucfuzhuvm's handlers, and copies each selection change to the QingdanTzView grid. The two click
 * handlers hand the work to ucfuzhuvm, then copy that grid's selection back here, so both grids
 * point at the same cell. The view's ucfuzhuvm and dg_gznr must already exist when the constructor
 * runs.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmGongzuoNrShuruViewModel:ModelBase
    {      
        private frmGongzuoNrShuruView _frmgongzuonrshuruview;

        /// <summary>
        /// These backing fields are public, so assigning them directly raises no PropertyChanged.
        /// </summary>
        public WorkContentEntry _SelQdGznr;
        public ObservableCollection<WorkContentEntry> _ListGznr;
        #region 公有属性

        public WorkContentEntry SelQdGznr
        {
            get { return _SelQdGznr; }
            set
            {
                // Checks by reference, so assigning the same object again raises no change notice.
                if (_SelQdGznr != value)
                {
                    _SelQdGznr = value;
                    OnPropertyChanged("SelQdGznr");
                }                
            }
        }
        public ObservableCollection<WorkContentEntry> ListGznr
        {
            get
            {
                return _ListGznr;
            }
            set
            {
                if (_ListGznr != value)
                {
                    _ListGznr = value;
                    OnPropertyChanged("ListGznr");
                }
            }
        }
        #endregion

        public frmGongzuoNrShuruViewModel(frmGongzuoNrShuruView _frmgongzuonrshuruview)
        {
            this._frmgongzuonrshuruview = _frmgongzuonrshuruview;

            // Copied once, when the object is built; if ucfuzhuvm later swaps in a new collection,
            // this property keeps the old one.
            ListGznr = _frmgongzuonrshuruview.ucfuzhuvm.ListGznr;
            SelQdGznr = _frmgongzuonrshuruview.ucfuzhuvm.SelQdGznr;

            _frmgongzuonrshuruview.dg_gznr.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            _frmgongzuonrshuruview.dg_gznr.CellFactory = new ShowNumCellFactory();

            // Edit rules stay in ucfuzhuvm's handlers, so this grid and the QingdanTzView grid
            // edit the same way.
            _frmgongzuonrshuruview.dg_gznr.BeginningEdit += (a, b) => { _frmgongzuonrshuruview.ucfuzhuvm.dg_gznr_BeginningEdit(a, b); };
            _frmgongzuonrshuruview.dg_gznr.CellEditEnded += (a, b) => { _frmgongzuonrshuruview.ucfuzhuvm.dg_gznr_CellEditEnded(a, b); };
            // Uses the event's row and column to keep the QingdanTzView grid on the cell chosen
            // here.
            _frmgongzuonrshuruview.dg_gznr.SelectionChanged += (a, b) =>
            {
                _frmgongzuonrshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_gznr.Select(b.Row, b.Column);
            };
            _frmgongzuonrshuruview.btnClose.Click += (a, b) =>
            {
                this._frmgongzuonrshuruview.Close();
            };
        }

        #region 工作名称
        public void GznrIsShow_Click(object sender)
        {
            _frmgongzuonrshuruview.ucfuzhuvm.GznrIsShow_Click(sender);

            // Reads the QingdanTzView grid's selection after the handler runs and applies it here,
            // so both grids show the same cell.
            int rw = _frmgongzuonrshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_gznr.Selection.Row;
            int cs = _frmgongzuonrshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_gznr.Selection.Column;
            _frmgongzuonrshuruview.dg_gznr.Select(rw, cs);
        }
        public void GznrIsHuan_Click(object sender)
        {
            this._frmgongzuonrshuruview.ucfuzhuvm.GznrIsHuan_Click(sender);

            // Same sync as in GznrIsShow_Click: the QingdanTzView grid's selection is copied back
            // to this grid.
            int rw = _frmgongzuonrshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_gznr.Selection.Row;
            int cs = _frmgongzuonrshuruview.ucfuzhuvm.ucfuzhuview.QingdanTzView.dg_gznr.Selection.Column;
            _frmgongzuonrshuruview.dg_gznr.Select(rw, cs);
        }

        #endregion
    }
}
