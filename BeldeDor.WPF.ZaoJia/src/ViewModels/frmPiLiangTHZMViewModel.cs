/*
 * Drives a batch-replace window: on load it lists every entry of the project's gDicFbfx in
 * dg_zhys, wrapped as unselected DropdownItem rows in Items. Leaving TxtDes, pressing Enter in it
 * or clicking ChkFuHe runs a search that marks matching rows as selected and, with ChkFuHe
 * checked, hides the rest. CmdApply then swaps each marked row for a deep copy of the entry whose
 * Ysid is m_LngYSIDSrc, with its gDicDezc rows, records the change as one undo step and
 * recalculates. Grid row i is read as Items[i] throughout, so the grid order must match Items.
 */
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using C1.WPF.FlexGrid;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmPiLiangTHZMViewModel : ModelBase
    {
        private frmPiLiangTHZM _plth;
        /// <summary>
        /// Ysid of the replacement entry; rows with this Ysid never match the search, and CmdApply
        /// copies this entry and its gDicDezc rows into each selected position.
        /// </summary>
        public int m_LngYSIDSrc = 0;
        /// <summary>
        /// Shown in TxtSource on load and quoted as the replacement in the confirm prompt.
        /// </summary>
        public string m_StrSource = "";
        /// <summary>
        /// The search only matches rows whose Zybj equals this value.
        /// </summary>
        public string m_StrDYZY = "";

        private ObservableCollection<DropdownItem> _Items;

        /// <summary>
        /// Items starts empty here; it is filled in the Loaded handler, after the caller has had
        /// the chance to set the public fields.
        /// </summary>
        public frmPiLiangTHZMViewModel(frmPiLiangTHZM _plth)
        {
            this._plth = _plth;
            this._plth.Loaded += frmPiLiangTHZM_Loaded;
            this._plth.dg_zhys.BeginningEdit += new System.EventHandler<C1.WPF.FlexGrid.CellEditEventArgs>(dgEvent_BeginningEdit);
            _plth.dg_zhys.DoubleClick += new MouseButtonEventHandler(dg_zhys_DoubleClick);
            _plth.btnexit.Click += new RoutedEventHandler(btnexit_Click);
            this._plth.TxtDes.LostKeyboardFocus += _Des_LostKeyboardFocus;
            this._plth.TxtDes.KeyUp += _Des_KeyDown;
            _plth.ChkFuHe.Click += ChkFuHe_Click;
            _plth.CmdApply.Click += CmdApply_Click;
            _plth.dg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            Items = new ObservableCollection<DropdownItem>();
            // Users may reorder columns by dragging, but not rows.
            _plth.dg_zhys.AllowDragging = AllowDragging.Columns;
            _plth.dg_zhys.CellFactory = new SptclCellFactory(BoundPropertyName: _StrConstant.Dz_Jcgg, Config: 2);
        }

        private void ChkFuHe_Click(object sender, RoutedEventArgs e)
        {
            TxtDes_TextChanged();
        }

        /// <summary>
        /// Enter moves focus to CmdApply, which makes TxtDes lose focus and so runs the search
        /// before Apply can be clicked.
        /// </summary>
        private void _Des_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    _plth.CmdApply.Focus();
                    break;
            }
        }

        private void _Des_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TxtDes_TextChanged();
        }

        /// <summary>
        /// 在修正中搜索查看
        /// </summary>
        private void TxtDes_TextChanged()
        {
            // Runs on focus loss and ChkFuHe clicks, not on every keystroke. A row matches when it
            // is not the source entry, has Fbcch 0, its processed Bh equals the trimmed text and
            // its Zybj equals m_StrDYZY; matches become selected and visible.
            try
            {
                bool blFind = false;
                _plth.Cursor = Cursors.Wait;
                // The text is only searched when it holds a '*' that is neither first nor last:
                // "a*b" is searched, while "*ab" or "ab" clears every selection instead.
                if (_plth.TxtDes.Text.Contains("*") && !_plth.TxtDes.Text.StartsWith("*") &&
                    !_plth.TxtDes.Text.EndsWith("*"))
                {
                    // Checked ChkFuHe filters, hiding non-matching rows; unchecked, the same test
                    // marks rows but leaves every row visible.
                    if (_plth.ChkFuHe.IsChecked == true)
                    {
                        foreach (var item in this.Items)
                        {
                            // Row i of dg_zhys is taken to show Items[i], since the grid is bound
                            // to Items.
                            int i = Items.IndexOf(item);
                            if (item.Data.Ysid != m_LngYSIDSrc && item.Data.Fbcch == 0 &&
                                HardwareInfo.MingChengChuLi(item.Data.Bh) == _plth.TxtDes.Text.Trim() &&
                                item.Data.Zybj == m_StrDYZY)
                            {
                                item.IsSelected = true;
                                _plth.dg_zhys.Rows[i].Visible = true;
                                // blFind limits the grid selection and scrolling to the first
                                // match; later matches are only marked.
                                if (!blFind)
                                {
                                    _plth.dg_zhys.Select(i, 0);
                                    _plth.dg_zhys.BringIntoView();
                                    blFind = true;

                                }
                            }
                            else
                            {
                                item.IsSelected = false;
                                _plth.dg_zhys.Rows[i].Visible = false;
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in this.Items)
                        {
                            int i = Items.IndexOf(item);
                            if (item.Data.Ysid != m_LngYSIDSrc && item.Data.Fbcch == 0 &&
                                HardwareInfo.MingChengChuLi(item.Data.Bh) == _plth.TxtDes.Text.Trim() &&
                                item.Data.Zybj == m_StrDYZY)
                            {
                                item.IsSelected = true;
                                _plth.dg_zhys.Rows[i].Visible = true;
                                if (!blFind)
                                {
                                    _plth.dg_zhys.Select(i, 0);
                                    _plth.dg_zhys.BringIntoView();
                                    blFind = true;
                                }
                            }
                            else
                            {
                                item.IsSelected = false;
                                _plth.dg_zhys.Rows[i].Visible = true;
                            }
                        }
                    }
                }
                else
                {
                    // Without a valid pattern nothing is selected, so Apply replaces nothing; rows
                    // stay hidden while ChkFuHe is checked.
                    if (_plth.ChkFuHe.IsChecked == true)
                    {
                        foreach (var item in this.Items)
                        {
                            int i = Items.IndexOf(item);
                            item.IsSelected = false;
                            _plth.dg_zhys.Rows[i].Visible = false;
                        }
                    }
                    else
                    {
                        foreach (var item in this.Items)
                        {
                            int i = Items.IndexOf(item);
                            item.IsSelected = false;
                            _plth.dg_zhys.Rows[i].Visible = true;

                        }
                    }
                }
                // Any non-empty text that found no match, including text without a valid '*'
                // pattern, shows the not-found message; an empty box stays silent.
                if (!blFind && _plth.TxtDes.Text != "")
                {
                    MessageBox.Show("没有找到匹配项目!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                _plth.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                // The error is dropped and only the cursor is restored, so selection and
                // visibility may be left partly updated.
                _plth.Cursor = Cursors.Arrow;
            }
        }

        private void CmdApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty list has nothing to replace, and returning here also keeps the division
                // by Items.Count below from hitting zero.
                if (Items.Count <= 0) return;
                MessageBoxResult t = MessageBox.Show("将修正中所有\"" + _plth.TxtDes.Text.Trim() + "\"项目\r\n替换为\"" + m_StrSource + "\"\r\n请先在修正中保存修改内容再进行替换\r\n\r\n您确定要继续?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (t == MessageBoxResult.No)
                {
                    return;
                }
                // The window is disabled for the run and re-enabled on both the success and the
                // error path.
                _plth.IsEnabled = false;
                _plth.Cursor = Cursors.Wait;
                int iprodress = 100 / Items.Count;
                UndoRedoData URD = new UndoRedoData();
                for (int i = 0; i < Items.Count; i++)
                {
                    var temp = Items[i];
                    // Only rows marked by the search and with Fbcch 0 are replaced; all others are
                    // left as they are.
                    if (temp.IsSelected && temp.Data.Fbcch == 0)
                    {
                        // The target's position is taken before it is removed, so the replacement
                        // can be inserted at the same place.
                        int ind = _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(temp.Data);
                        //原来的转换转反名
                        CostItem3 ZhysZHZFM = new CostItem3();

                        // A fresh deep copy of the source entry and of its gDicDezc rows is made
                        // on each pass, so every replaced row gets its own objects instead of
                        // sharing one set.
                        ZhysZHZFM = _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(a => a.Ysid == m_LngYSIDSrc)
                                .DeepCopyObjectWithSerializable();

                        //原来的得元材
                        var listyszy = _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc
                            .Where(a => a.Ysid == m_LngYSIDSrc).ToList()
                            .DeepCopyObjectWithSerializable();
                        // The delete is added to URD before the entry is removed, and the add
                        // after the copy is inserted, so one undo step holds both halves of every
                        // replacement.
                        URD.AddData(temp.Data, Operate.Delete, false, NeedCal.All);
                        _plth.gongchengView.vm.gcdataoperrate.ShanChuDYJL(_plth.gongchengView.vm.Dwgc_property, temp.Data, URD);

                        // Removes every gDicFbfx entry carrying the target's Ysid.
                        _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.RemoveAll(a => a.Ysid == temp.Data.Ysid);

                        if (ZhysZHZFM != null)
                        {
                            // The copy takes over the target's Ysid and its quantity data (Gcljss,
                            // Cysl, ListGclJss), so the item definition changes while the target's
                            // quantities are kept.
                            ZhysZHZFM.Ysid = temp.Data.Ysid;
                            ZhysZHZFM.Gcljss = temp.Data.Gcljss;
                            ZhysZHZFM.Cysl = temp.Data.Cysl;
                            // The quantity is recomputed from the kept Cysl: Cysl 12 with Zhxs 4
                            // gives Yssl 3. A Zhxs of 0 counts as 1.
                            ZhysZHZFM.Yssl = ZhysZHZFM.Cysl / (ZhysZHZFM.Zhxs == 0 ? 1 : ZhysZHZFM.Zhxs);
                            ZhysZHZFM.ListGclJss.Clear();
                            ZhysZHZFM.ListGclJss.AddRange(temp.Data.ListGclJss);
                            //修改得元材ID
                            foreach (CostItem dzc in listyszy)
                            {
                                // The copied gDicDezc rows are re-keyed to the target's Ysid so
                                // they belong to the new entry and not to the source.
                                dzc.Ysid = temp.Data.Ysid;
                            }
                            _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Insert(ind, ZhysZHZFM);
                            _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.AddRange(listyszy);
                            GcDataArrange.ChuliDezc(_plth.gongchengView.vm.xmProject_Data,
                                _plth.gongchengView.vm.Dwgc_property, ZhysZHZFM);
                        }
                        URD.AddData(ZhysZHZFM, Operate.Add, false, NeedCal.All);
                    }
                }
                //重新排序
                GcDataArrange.ChuliParentAndChildrenZhys(_plth.gongchengView.vm.Dwgc_property);
                // After all replacements the collected changes are saved and pushed as a single
                // undo step.
                URD.SaveNewState();
                _plth.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(URD, Title: "批量替换为", Description: "",
                    hs: HuanSuan.DiChuFHCLHuanSuan);
                // Marks the data for calculation, then CalFenBu recalculates for this GcGuid
                // before the success message.
                _plth.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _plth.gongchengView.vm.xmProject_Data.cal.CalFenBu(_plth.gongchengView.vm.Dwgc_property.GcGuid);
                MessageBox.Show("费用计算完成!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                _plth.IsEnabled = true;
                _plth.Cursor = Cursors.Arrow;
                // The window closes only on success; on error it stays open and is re-enabled.
                _plth.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("费用计算遇到问题:" + ex.Message + "\r\n替换未成功!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                _plth.IsEnabled = true;
                _plth.Cursor = Cursors.Arrow;
            }

        }





        private void btnexit_Click(object sender, RoutedEventArgs e)
        {
            _plth.Close();
        }


        /// <summary>
        /// 不允许编辑
        /// </summary>
        private void dgEvent_BeginningEdit(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            // Edits are cancelled in every column except the one bound to Dz_Gzbm, which makes
            // that column the only editable one; cells outside the grid's range are not cancelled.
            var gridView = sender as C1.WPF.FlexGrid.C1FlexGrid;
            if (e.Row >= 0 && e.Row < gridView.Rows.Count &&
                e.Column >= 0 && e.Column < gridView.Columns.Count)
            {
                string boundName = gridView.Columns[e.Column].BoundPropertyName;
                if (boundName != _StrConstant.Dz_Gzbm)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void frmPiLiangTHZM_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // m_StrSource is read on load rather than in the constructor, so a value set after
                // construction is still shown.
                this._plth.TxtSource.Text = m_StrSource;

                // Fills the grid only once the window has loaded; any error in the fill is
                // dropped.
                zhysdata();
            }
            catch (Exception ex)
            {

            }
        }

        public ObservableCollection<DropdownItem> Items
        {
            get { return this._Items; }
            set
            {
                // PropertyChanged is raised only when a different collection instance is assigned.
                if (this._Items != value)
                {
                    this._Items = value;
                    base.OnPropertyChanged("Items");
                }
            }
        }






        /// <summary>
        /// 赋值
        /// </summary>
        private void zhysdata()
        {
            try
            {
                // Rebuilds Items from gDicFbfx in its current order, so Items[i] and gDicFbfx[i]
                // refer to the same entry at load time.
                Items?.Clear();
                foreach (var item in _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    var temp = new DropdownItem();
                    temp.IsSelected = false;
                    temp.Data = item;
                    Items.Add(temp);
                }
                _plth.dg_zhys.ItemsSource = Items;
                if (_plth.dg_zhys.Rows.Count > 0)
                {
                    // Starts on column 2 of the first row, and only when there are rows.
                    _plth.dg_zhys.Select(0, 2);
                }

                //自定义自动高度
                _plth.dg_zhys.AutoSizeRows();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 套价工程双击事件
        /// </summary>
        private void dg_zhys_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            TGcDoubleClick();
        }


        /// <summary>
        /// 套价工程双击事件
        /// </summary>
        private void TGcDoubleClick()
        {
            try
            {
                // Maps the selected row to its CostItem3 and selects the same object in the main
                // fbfx grid by its index in gDicFbfx; nothing happens when no row is selected or
                // the object is no longer in that list.
                if (_plth.dg_zhys.Selection.Row < 0) return;
                CostItem3 zhys = Items[_plth.dg_zhys.Selection.Row].Data;
                int index =
                    _plth.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(zhys);
                if (index >= 0)
                {
                    _plth.gongchengView.vm.fbfx.dg_zhys.Select(index, 0);
                    _plth.gongchengView.vm.fbfx.dg_zhys.BringIntoView();
                }
            }
            catch (Exception ex)
            {

            }
        }












    }
}
