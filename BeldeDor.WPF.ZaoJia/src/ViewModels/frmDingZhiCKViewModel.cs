/*
 * Runs a find-and-replace dialog over the cost items held in the owning project view's gDicFbfx
 * collection. A search fills DzchZhys by code, name or unit text, or picks items whose Zhhj is
 * zero. Filtering then hides every non-matching item in the main list through IsVisible, and
 * closing the dialog makes them all visible again. Replacing first syncs the main grid to the
 * dialog's selected row, then rewrites the code or the name text. It records an undo entry,
 * recalculates where needed and moves the dialog to the next row. The window's position and size
 * are read from the registry on load and written back on unload.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// All work goes through event handlers on the dialog's controls, subscribed once in the
    /// constructor; the view model keeps no command bindings.
    /// </summary>
    public class frmDingZhiCKViewModel : ModelBase
    {
        public frmDingZhiCKViewModel(frmDingZhiCK _FrmDzck)
        {
            _frmDzck = _FrmDzck;
            // Starts with an empty result set, so the bound grid and the null check in
            // MnuToJiQDXX_Click have a collection before any search has run.
            DzchZhys = new ObservableCollection<CostItem3>();
            _frmDzck.Loaded += frm_dzck_Loaded;
            _frmDzck.Unloaded += frm_dzck_Unloaded;
            // A second Unloaded handler from the shared helper is added after this view model's
            // own one.
            _frmDzck.Unloaded += GcFuctionHelper.Window_Unloaded;
            _frmDzck.Command1.Click += cmdCommand1_Click;
            _frmDzck.CmdYSSFilter.Click += cmdyssfilter_Click;
            _frmDzck.CmdTiHuan.Click += cmdTihuan_Click;
            // The same handler also runs on a grid double click and at the start of every replace.
            _frmDzck.CmdGoTo.Click += Comand2_Click;
            _frmDzck.cmdOK.Click += cmdok_Click;
            _frmDzck.dg_zhys.DoubleClick += dg_zhys_DoubleClick;
            _frmDzck.dg_zhys.Click += dg_zhys_Click;
            _frmDzck.dg_zhys.MouseRightButtonDown += dg_zhys_MouseRightButtonDown;
            _frmDzck.OptBH.Click += OptBH_Click;
            _frmDzck.OptDanJia.Click += OptDanJia_Click;
            _frmDzck.OptDW.Click += OptDW_Click;
            _frmDzck.OptMC.Click += OptMC_Click;
            _frmDzck.Text1.KeyUp += Text1_KeyUp;
            // Row-range selection lets several rows be selected at once, which the click,
            // right-click and totals handlers below check for.
            _frmDzck.dg_zhys.SetFgDefault(SelectionMode.RowRange);
            _frmDzck.dg_zhys.CellFactory = new ZhysCellFactory("备注", 1);
            _frmDzck.dg_zhys.AllowDragging = AllowDragging.Columns;
        }

        private frmDingZhiCK _frmDzck;

        public ObservableCollection<CostItem3> DzchZhys
        {
            get { return _DzchZhys; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (_DzchZhys == value)
                {
                    return;
                }
                _DzchZhys = value;
                OnPropertyChanged("DzchZhys");
            }
        }
        
        private ObservableCollection<CostItem3> _DzchZhys;

        /// <summary>
        /// With more than one row selected, the grid is redrawn so that every selected row is
        /// painted.
        /// </summary>
        void dg_zhys_Click(object sender, MouseButtonEventArgs e)
        {
            var dg = _frmDzck.dg_zhys;
            if (dg.SelectedItems.Count > 1)
            {
                dg.Invalidate();
            }
        }

        void frm_dzck_Loaded(object sender, RoutedEventArgs e)
        {
            //选中“用工种名称”
            _frmDzck.Text1.Focus();

            //设置窗体位置大小
            try
            {
                // Values come from registry entries named after the version title and are written
                // by frm_dzck_Unloaded; any exception here is only logged, and the window keeps
                // its default placement.
                RegEditHelper r = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                string reg = r.GetRegistData("WinDzckLeft");
                double left = reg.StringToDouble();
                GcFuctionHelper.SetWindowPos(_frmDzck, left, r.GetRegistData("WinDzckTop").StringToDouble(),
                    r.GetRegistData("WinDzckWidth").StringToDouble(),
                    r.GetRegistData("WinDzckHeight").StringToDouble());
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog("win.frm_dzck_load");
            }
        }

        void Text1_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter only runs the search; unlike the filter button, it doesn't hide non-matching
            // items in the main list.
            if (e.Key == Key.Return)
            {
                SearchZhys();
            }
        }

        void cmdok_Click(object sender, RoutedEventArgs e)
        {
            _frmDzck.Close();
        }

        //双击
        void dg_zhys_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Nulls are passed because Comand2_Click does not read its arguments.
            Comand2_Click(null, null);


        }

        //限制范围
        void OptMC_Click(object sender, RoutedEventArgs e)
        {
            _frmDzck.Text1.IsEnabled = true;
            _frmDzck.label1.IsEnabled = true;
        }

        void OptDW_Click(object sender, RoutedEventArgs e)
        {
            _frmDzck.Text1.IsEnabled = true;
            _frmDzck.label1.IsEnabled = true;
        }

        /// <summary>
        /// The zero-Zhhj search ignores the text box, so it is disabled in this mode; the other
        /// three modes enable it.
        /// </summary>
        void OptDanJia_Click(object sender, RoutedEventArgs e)
        {
            _frmDzck.Text1.IsEnabled = false;
            _frmDzck.label1.IsEnabled = false;
        }

        void OptBH_Click(object sender, RoutedEventArgs e)
        {
            _frmDzck.Text1.IsEnabled = true;
            _frmDzck.label1.IsEnabled = true;
        }

        void dg_zhys_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as C1FlexGrid).FinishEditing();
            // Without a current row there is nothing to act on.
            if (_frmDzck.dg_zhys.Selection.Row < 0)
            {
                return;
            }
            // When several rows are already selected, that selection is left as it is, so an
            // action from the right-click applies to all of them; otherwise the row under the
            // pointer becomes the selection.
            if ((_frmDzck.dg_zhys.SelectedItems.Count > 1))
            {
            }
            else
            {
                e.MouseRightSelectRow(_frmDzck.dg_zhys);
            }
        }

        /// <summary>
        /// Syncs the main grid: the selected item's position in gDicFbfx is used as the row to
        /// select in the main grid. Any exception is swallowed, so a failed sync shows nothing to
        /// the user.
        /// </summary>
        void Comand2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_frmDzck.dg_zhys.Selection.Row < 0)
                {
                    return;
                }
                var zhys = _frmDzck.dg_zhys.SelectedItem as CostItem3;
                // IndexOf gives -1 when the item is not in gDicFbfx.
                int nzhys = _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(zhys);
                _frmDzck.gongchengView.vm.fbfx.dg_zhys.Select(nzhys, 0, true);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Replaces text on the main grid's current item and then steps to the next dialog row, so
        /// repeated clicks walk through the search results one by one. The checks run in order:
        /// unit mode is refused, a selected row is needed, and the replacement text may not be
        /// blank.
        /// </summary>
        void cmdTihuan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string c;
                CostItem3 zhys;
                if (_frmDzck.OptDW.IsChecked == true)
                {
                    MessageBox.Show("单位库 是代码替换不能使用", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (_frmDzck.dg_zhys.Selection.Row < 0)
                {
                    MessageBox.Show("先查找资源", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (_frmDzck.TxtTiHuan.Text.Trim() == "")
                {
                    MessageBox.Show("替换字符串不能为空", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // The replace acts on the main view's SelZhys, so that view must first be moved to
                // the dialog's selected item.
                Comand2_Click(null, null);
                zhys = _frmDzck.dg_zhys.SelectedItem as CostItem3;
                // Work goes on only when the sync reached the same item, checked by Ysid;
                // otherwise the click does nothing.
                if (zhys.Ysid == _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Ysid)
                {
                    if (_frmDzck.OptBH.IsChecked == true)
                    {
                        if (zhys.Bh != _frmDzck.TxtTiHuan.Text.Trim())
                        {
                            // The undo record is created before ShuaXinYSS changes the item, so it
                            // holds the old state, and SaveNewState after the change adds the new
                            // one.
                            _frmDzck.gongchengView.vm.fbfx.vm.cmd = new Models.UndoRedos.UndoRedoData(_frmDzck.gongchengView.vm.fbfx.vm.SelZhys, Models.UndoRedos.Operate.DM);
                            if (_frmDzck.gongchengView.vm.fbfx.vm.ShuaXinYSS(_frmDzck.TxtTiHuan.Text.Trim(),
                                _frmDzck.gongchengView.vm.fbfx.dg_zhys.Selection.Row, true))
                            {
                                // After the code replacement, the dialog selection is pointed at
                                // the main view's current SelZhys.
                                _frmDzck.dg_zhys.SelectedItem = _frmDzck.gongchengView.vm.fbfx.vm.SelZhys;
                                // The recalculation depends on the item: Fbcch of zero takes
                                // CalDingEValue, an item that IsLittleQd accepts takes
                                // CalQingDanValue, and any other item takes CalFenBuValue.
                                if (zhys.Fbcch == 0)
                                {
                                    _frmDzck.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_frmDzck.gongchengView.vm.Dwgc_property.GcGuid,
                                                                                   _frmDzck.gongchengView.vm.fbfx.vm.SelZhys);
                                }
                                else if (GcDataInitial.IsLittleQd(zhys, false))
                                {
                                    _frmDzck.gongchengView.vm.xmProject_Data.cal.CalQingDanValue(_frmDzck.gongchengView.vm.Dwgc_property.GcGuid,
                                                                                       _frmDzck.gongchengView.vm.fbfx.vm.SelZhys);
                                }
                                else
                                {
                                    _frmDzck.gongchengView.vm.xmProject_Data.cal.CalFenBuValue(_frmDzck.gongchengView.vm.Dwgc_property.GcGuid,
                                                                                     _frmDzck.gongchengView.vm.fbfx.vm.SelZhys);
                                }
                                // Sets gDicIsCal on the project data after the recalculation.
                                _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                                _frmDzck.gongchengView.vm.fbfx.vm.cmd.SaveNewState();
                                _frmDzck.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_frmDzck.gongchengView.vm.fbfx.vm.cmd, "资源代码替换");
                            }
                        }

                        // With five result rows, selection row 4 is the last one and only brings
                        // the message; row 2 moves on to row 3.
                        if (_frmDzck.dg_zhys.Selection.Row == _frmDzck.dg_zhys.Rows.Count - 1)
                        {
                            MessageBox.Show("已经是最后一条资源，不能继续替换", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            _frmDzck.dg_zhys.Select(_frmDzck.dg_zhys.Selection.Row + 1, 0, true);
                        }
                    }
                    // The text to find is the search box text, and every occurrence of it is
                    // replaced; an empty search text makes string.Replace throw, and the catch
                    // below then shows that error.
                    c = _frmDzck.Text1.Text.Trim();
                    if (_frmDzck.OptMC.IsChecked == true)
                    {
                        _frmDzck.gongchengView.vm.fbfx.vm.cmd = new Models.UndoRedos.UndoRedoData(_frmDzck.gongchengView.vm.fbfx.vm.SelZhys, Models.UndoRedos.Operate.MC);
                        // Items that IsLittleQd accepts change Mc, Qdtz and QdGznr; other items
                        // change Mc and Zhmc.
                        if (GcDataInitial.IsLittleQd(_frmDzck.gongchengView.vm.fbfx.vm.SelZhys, false))
                        {
                            // An item whose Zybj is "小节内容" is not changed; only a message is
                            // shown.
                            if (_frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Zybj == "小节内容")
                            {
                                MessageBox.Show("选中的是小节内容不是替换内容的合适的位置", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                            else
                            {
                                _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Mc = _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Mc.Replace(c, _frmDzck.TxtTiHuan.Text.Trim());
                                _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Qdtz = _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Qdtz.Replace(c, _frmDzck.TxtTiHuan.Text.Trim());
                                _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.QdGznr = _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.QdGznr.Replace(c, _frmDzck.TxtTiHuan.Text.Trim());
                            }
                        }
                        else
                        {
                            _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Mc = _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Mc.Replace(c, _frmDzck.TxtTiHuan.Text.Trim());
                            _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Zhmc = _frmDzck.gongchengView.vm.fbfx.vm.SelZhys.Zhmc.Replace(c, _frmDzck.TxtTiHuan.Text.Trim());
                        }
                        _frmDzck.gongchengView.vm.fbfx.vm.cmd.SaveNewState();
                        _frmDzck.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_frmDzck.gongchengView.vm.fbfx.vm.cmd, "资源名称代码替换");
                        if (_frmDzck.dg_zhys.Selection.Row == _frmDzck.dg_zhys.Rows.Count - 1)
                        {
                            MessageBox.Show("已经是最后一条资源，不能继续替换", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            _frmDzck.dg_zhys.Select(_frmDzck.dg_zhys.Selection.Row + 1, 0, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the replace is logged and its message is shown to the user.
                GlobalZaoJia.WriteLog("win.frm_dzck_tihuan");
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //关闭触发事件
        void frm_dzck_Unloaded(object sender, RoutedEventArgs e)
        {
            // Every item is made visible and expanded again, which undoes the hiding done by
            // SelectYss while the dialog was open.
            foreach (var zhys in _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
            {
                zhys.IsExpand = true;
                zhys.IsVisible = true;
            }
            try
            {
                // When the window is minimized, its position and size are not saved.
                if (_frmDzck.WindowState != WindowState.Minimized)
                {
                    RegEditHelper r = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                    // The invariant culture fixes the decimal separator, whatever the user's
                    // locale is.
                    r.WTRegedit("WinDzckLeft", _frmDzck.Left.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    r.WTRegedit("WinDzckTop", _frmDzck.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    r.WTRegedit("WinDzckWidth", _frmDzck.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    r.WTRegedit("WinDzckHeight", _frmDzck.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("win.frm_dzck_unload");
            }
        }

        /// <summary>
        /// 资源查询
        /// </summary>
        void cmdyssfilter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the text mode has an empty search text, SearchZhys returns before replacing
                // DzchZhys, so the check below stops the hiding from using the old results.
                SearchZhys();
                if (_frmDzck.OptDanJia.IsChecked == false && _frmDzck.Text1.Text.Trim() == "")
                {
                    return;
                }
                SelectYss();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        ///全选
        /// </summary>
        public void YssSelAll()
        {
            // Does the same as the filter button and also marks the main grid's rows as selected
            // exactly when their item is in DzchZhys.
            try
            {
                SearchZhys();
                if (_frmDzck.OptDanJia.IsChecked == false && _frmDzck.Text1.Text.Trim() == "")
                {
                    return;
                }
                SelectYss();
                foreach (Row t in _frmDzck.gongchengView.vm.fbfx.dg_zhys.Rows)
                {
                    var zhys = t.DataItem as CostItem3;
                    // Contains scans DzchZhys once for each row, so the cost grows with rows times
                    // results.
                    if (DzchZhys.Contains(zhys))
                    {
                        t.Selected = true;
                    }
                    else
                    {
                        t.Selected = false;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 设置可见性
        /// </summary>
        private void SelectYss()
        {
            // Sets IsVisible on every item of gDicFbfx: true when the item is in the current
            // results, false otherwise.
            foreach (var zhys in _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
            {
                if (DzchZhys.Contains(zhys))
                {
                    zhys.IsVisible = true;
                }
                else
                {
                    zhys.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// 资源查询
        /// </summary>
        void cmdCommand1_Click(object sender, RoutedEventArgs e)
        {
            SearchZhys();
        }

        /// <summary>
        /// 查找资源
        /// </summary>
        private void SearchZhys()
        {
            // Builds a new DzchZhys from gDicFbfx: a case-insensitive substring match on Bh, Zhmc
            // or Dw in text mode, or items whose Zhhj is zero in the other mode.
            try
            {
                string strFilter;
                if (_frmDzck.OptDanJia.IsChecked == false)
                {
                    // The filter is lowercased and each field is lowercased before an ordinal
                    // IndexOf, so "AB" finds the code "XAb1" at index 1.
                    strFilter = _frmDzck.Text1.Text.ToLower().Trim();
                    if (strFilter == "")
                    {
                        MessageBox.Show("请输入要搜索的内容", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // If neither the code nor the name option is checked, the search falls through
                    // to the unit field.
                    if (_frmDzck.OptBH.IsChecked == true)
                    {
                        DzchZhys =
                            _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.
                                Where(h => h.Bh.ToLower().IndexOf(strFilter, StringComparison.Ordinal) >= 0).
                                ToObservableCollection();
                    }
                    else if (_frmDzck.OptMC.IsChecked == true)
                    {
                        DzchZhys =
                            _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.
                                Where(h => h.Zhmc.ToLower().IndexOf(strFilter, StringComparison.Ordinal) >= 0).
                                ToObservableCollection();
                    }
                    else
                    {
                        DzchZhys =
                            _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.
                                Where(h => h.Dw.ToLower().IndexOf(strFilter, StringComparison.Ordinal) >= 0).
                                ToObservableCollection();
                    }
                }
                else
                {
                    DzchZhys =
                        _frmDzck.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Zhhj == 0).ToObservableCollection();
                }
                //删除无效节点
                DzchZhys.RemoveAll(IsEmptyRowOfYss);
                if (DzchZhys.Count == 0)
                {
                    MessageBox.Show("没有找到相应的内容", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                _frmDzck.dg_zhys.AutoSizeRows();
            }
            catch (Exception ex)
            {

            }
        }

        public bool IsEmptyRowOfYss(CostItem3 zhys)
        {
            return GcFuctionHelper.IsEmptyRowOfYss(zhys);
        }

        /// <summary>
        /// Adds up Yssl and Zhhj over the dialog grid's selected rows and shows both totals, Yssl
        /// rounded to three decimal places and Zhhj to two.
        /// </summary>
        public void MnuToJiQDXX_Click()
        {
            decimal yssl = 0;
            decimal zhhj = 0;
            // Returns at once when there is no result collection; an empty selection shows totals
            // of zero.
            if (DzchZhys == null)
                return;
            foreach (CostItem3 zhys in _frmDzck.dg_zhys.SelectedItems)
            {
                yssl += zhys.Yssl;
                zhhj += zhys.Zhhj;
            }
            // Rounding happens only after all rows are summed: Yssl 1.2004 plus 0.5 gives 1.7004
            // and is shown as 1.700, and Zhhj 10.001 plus 5 is shown as 15.00.
            yssl = yssl.Round(3);
            zhhj = zhhj.Round(2);
            MessageBox.Show("选中资源对于单个清单量合计：" + yssl + ";\n选中资源对于劳机费合计：" + zhhj, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}
