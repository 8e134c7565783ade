/*
 * A view model drives a dialog that shows a list of CostItem3 items in a grid, copied into an
 * observable collection. The constructor sets up the grid and attaches handlers to the view's
 * events. When the window loads, the rows are auto-sized. Two batch buttons set IsSel to true or
 * false on every selected row's item. The search hides rows whose Mc does not contain the search
 * text, and OK closes the window. All handlers reach the controls through the stored view
 * reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmLockQdViewModel : Models.ModelBase
    {
        private Views.frmLockQd _lockqd;

        private System.Collections.ObjectModel.ObservableCollection<CostItem3> _ListQd;

        public System.Collections.ObjectModel.ObservableCollection<CostItem3> ListQd
        {
            get { return _ListQd; }
            set
            {
                if (_ListQd != value)
                {
                    _ListQd = value;
                    OnPropertyChanged("ListQd");
                }
            }
        }

        public frmLockQdViewModel(Views.frmLockQd _lockqd, List<CostItem3> _ListQd)
        {
            this._lockqd = _lockqd;
            // Assigning through the property, not the field, raises the ListQd change
            // notification.
            ListQd = _ListQd.ToObservableCollection();
            _lockqd.dg_zhys.SetFgDefault(SelectionMode.RowRange);
            _lockqd.dg_zhys.KeyActionEnter = KeyAction.Cycle;
            _lockqd.dg_zhys.CellFactory = new SptclCellFactory("OK", 1);

            _lockqd.Loaded += ChuShiHua;

            _lockqd.btn_Ok.Click += btn_Ok_Click;

            _lockqd.SelectAdd.Click += SelectAdd_Click;
            _lockqd.BatchCancle.Click += BatchCancle_Click;

            _lockqd.RcjChaXun.BtnChaXun.Click += BtnChaXun_Click;
            _lockqd.RcjChaXun.TxtSearch.KeyDown += TxtSearch_KeyDown;
        }

        private void BatchCancle_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Select(item => item) is an identity projection, so ToList only takes a snapshot of
            // the selected items before the loop changes them.
            var d = _lockqd.dg_zhys.SelectedItems.Cast<CostItem3>()
                .Select(item => item).ToList();

            foreach (var item in d)
            {
                item.IsSel = false;
            }
        }

        private void SelectAdd_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var d = _lockqd.dg_zhys.SelectedItems.Cast<CostItem3>()
                .Select(item => item).ToList();

            foreach (var item in d)
            {
                item.IsSel = true;
            }
        }

        private void TxtSearch_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Pressing Enter runs the same filter as the search button; null sender and args
                // are passed because the handler reads neither.
                BtnChaXun_Click(null,null);
            }
        }

        private void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {
            foreach (Row row in _lockqd.dg_zhys.Rows)
            {
                // Each row is made visible before it is tested, so a cleared or blank search
                // restores every row.
                row.Visible = true;
                if (_lockqd.RcjChaXun.SearchText != _lockqd.RcjChaXun.BlankText && _lockqd.RcjChaXun.SearchText.Length != 0)
                {
                    var dataItem = row.DataItem as CostItem3;
                    // The match is ordinal and case-sensitive: searching "Pipe" keeps "Steel Pipe"
                    // but hides "steel pipe".
                    if (dataItem.Mc.IndexOf(_lockqd.RcjChaXun.SearchText, System.StringComparison.Ordinal) < 0)
                    {
                        row.Visible = false;
                    }
                }
            }
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            _lockqd.Close();
        }

        private void ChuShiHua(object sender, RoutedEventArgs e)
        {
            JiSuanGuDing();
        }

        private void JiSuanGuDing()
        {
            try
            {
                // Rows 0 through Count-1 are auto-sized; with an empty list the range is 0 to -1.
                // Any exception is swallowed so that loading still goes on.
                _lockqd.dg_zhys.AutoSizeRows(0, ListQd.Count-1);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
