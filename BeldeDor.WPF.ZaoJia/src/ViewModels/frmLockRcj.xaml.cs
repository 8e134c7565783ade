/*
 * A view model drives a dialog that lists RcjRecord items in a grid in one of two modes, chosen by
 * a flag passed to the constructor. The flag decides which checkbox column, IsJg or IsZg, is
 * visible, which property the two batch buttons set on selected rows, and whether some records are
 * left out of the list. A search box hides rows by their Mc text. Four radio buttons filter rows
 * by RcjLb. The search and the category filter each make every row visible before hiding any, so
 * the later action replaces the earlier one's filtering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmLockRcjViewModel : Models.ModelBase
    {
        private Views.frmLockRcj _lockrcj;

        private System.Collections.ObjectModel.ObservableCollection<RcjRecord> _ListRcj;

        /// <summary>
        /// The flag is fixed at construction, and every batch handler reads it to choose between
        /// IsJg and IsZg.
        /// </summary>
        private bool _boolHl;//是否互斥

        public System.Collections.ObjectModel.ObservableCollection<RcjRecord> ListRcj
        {
            get { return _ListRcj; }
            set
            {
                if (_ListRcj != value)
                {
                    _ListRcj = value;
                    OnPropertyChanged("ListRcj");
                }
            }
        }

        public frmLockRcjViewModel(Views.frmLockRcj _lockrcj, List<RcjRecord> _ListRcj,bool _boolHl)
        {
            this._lockrcj = _lockrcj;
            this._boolHl = _boolHl;

            _lockrcj.dg_cl.SetFgDefault(SelectionMode.RowRange);
            _lockrcj.dg_cl.KeyActionEnter = KeyAction.Cycle;

            _lockrcj.Loaded += ChuShiHua;

            _lockrcj.btn_Ok.Click += btn_Ok_Click;

            _lockrcj.RcjChaXun.BtnChaXun.Click += BtnChaXun_Click;
            _lockrcj.RcjChaXun.TxtSearch.KeyDown += TxtSearch_KeyDown;

            // All four radio buttons share one handler, which works out the filter from whichever
            // button is checked.
            _lockrcj.radall.Click += JsRadButton_Click;
            _lockrcj.radrg.Click += JsRadButton_Click;
            _lockrcj.radcl.Click += JsRadButton_Click;
            _lockrcj.radjx.Click += JsRadButton_Click;

            _lockrcj.SelectAdd.Click += SelectAdd_Click;
            _lockrcj.BatchCancle.Click += BatchCancle_Click;

            // Both flag columns are hidden first, so exactly one of them is visible after the
            // branch below.
            _lockrcj.dg_cl.Columns["IsJg"].Visible = false;
            _lockrcj.dg_cl.Columns["IsZg"].Visible = false;
            if (_boolHl)
            {
                _lockrcj.dg_cl.Columns["IsJg"].Visible = true;
                // Records with RcjLb 3 and a nonzero RcjLbMx are left out: RcjLb 3 with RcjLbMx 2
                // is dropped, while RcjLb 3 with RcjLbMx 0 and RcjLb 1 with any RcjLbMx are kept.
                ListRcj = _ListRcj.Where(h => !(h.RcjLb == 3 && h.RcjLbMx != 0)).ToObservableCollection();
            }
            else
            {
                _lockrcj.dg_cl.Columns["IsZg"].Visible = true;
                ListRcj = _ListRcj.ToObservableCollection();
            }
        }

        private void BatchCancle_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The selected items are copied into a list first, then each gets IsJg or IsZg
            // cleared, depending on the mode flag.
            var d = _lockrcj.dg_cl.SelectedItems.Cast<RcjRecord>()
                .Select(item => item).ToList();

            foreach (var item in d)
            {
                if (_boolHl) item.IsJg = false;
                else item.IsZg = false;
            }
        }

        private void SelectAdd_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // This mirrors the batch cancel, setting the mode's flag property to true on every
            // selected item.
            var d = _lockrcj.dg_cl.SelectedItems.Cast<RcjRecord>()
                .Select(item => item).ToList();

            foreach (var item in d)
            {
                if (_boolHl) item.IsJg = true;
                else item.IsZg = true;
            }
        }

        private void TxtSearch_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Pressing Enter reuses the search handler, which ignores its sender and args.
                BtnChaXun_Click(null,null);
            }
        }

        private void BtnChaXun_Click(object sender, RoutedEventArgs e)
        {
            foreach (Row row in _lockrcj.dg_cl.Rows)
            {
                // Resetting visibility first means a search also undoes any radio-button category
                // filter.
                row.Visible = true;
                if (_lockrcj.RcjChaXun.SearchText != _lockrcj.RcjChaXun.BlankText && _lockrcj.RcjChaXun.SearchText.Length != 0)
                {
                    var dataItem = row.DataItem as RcjRecord;
                    // The search is an ordinal, case-sensitive substring test on Mc; rows without
                    // a match are hidden.
                    if (dataItem.Mc.IndexOf(_lockrcj.RcjChaXun.SearchText, System.StringComparison.Ordinal) < 0)
                    {
                        row.Visible = false;
                    }
                }
            }
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            _lockrcj.Close();
        }

        private void ChuShiHua(object sender, RoutedEventArgs e)
        {
            JiSuanGuDing();
        }

        private void JiSuanGuDing()
        {
            try
            {
            }
            catch (System.Exception)
            {
            }
        }

        private void JsRadButton_Click(object sender, RoutedEventArgs e)
        {
            Bind_SearchMx();
        }

        /// <summary>
        /// 绑定明细
        /// </summary>
        private void Bind_SearchMx()
        {
            // Each checked option rebuilds visibility from scratch. radall shows every row; radrg,
            // radcl and radjx keep only rows whose RcjLb is 1, 2 or 3. This replaces any search
            // filtering that was applied before.
            if (_lockrcj.radall.IsChecked == true)
            {
                foreach (Row row in _lockrcj.dg_cl.Rows)
                {
                    row.Visible = true;
                }
            }
            if (_lockrcj.radrg.IsChecked == true)
            {
                foreach (Row row in _lockrcj.dg_cl.Rows)
                {
                    row.Visible = true;
                    var dataItem = row.DataItem as RcjRecord;
                    // A row whose DataItem is not an RcjRecord is skipped after being made
                    // visible, so it stays shown under every category.
                    if (dataItem == null)
                    {
                        continue;
                    }
                    if (dataItem.RcjLb != 1)
                    {
                        row.Visible = false;
                    }
                }
            }
            if (_lockrcj.radcl.IsChecked == true)
            {
                foreach (Row row in _lockrcj.dg_cl.Rows)
                {
                    row.Visible = true;
                    var dataItem = row.DataItem as RcjRecord;
                    if (dataItem == null)
                    {
                        continue;
                    }
                    if (dataItem. RcjLb != 2)
                    {
                        row.Visible = false;
                    }
                }
            }
            if (_lockrcj.radjx.IsChecked == true)
            {
                foreach (Row row in _lockrcj.dg_cl.Rows)
                {
                    row.Visible = true;
                    var dataItem = row.DataItem as RcjRecord;
                    if (dataItem == null)
                    {
                        continue;
                    }
                    if (dataItem. RcjLb != 3)
                    {
                        row.Visible = false;
                    }
                }
            }
        }
    }
}
