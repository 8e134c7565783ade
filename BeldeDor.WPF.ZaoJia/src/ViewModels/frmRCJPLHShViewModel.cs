/*
 * Drives a batch material-replacement dialog. It lists material summary rows from the active unit
 * project in the bound collection ListCl, and the user fills in a replacement code, name, unit and
 * price for each row, either by copying the row's current values or by picking from a standard
 * query window. On OK it rewrites every matching cost item, rebuilds the summaries, recalculates
 * the project and records all the edits as one undo step. The view's intLx chooses the mode: 1
 * lists every material, and 2 aggregates materials from the items whose Ysid is in the view's
 * listYsid. ShowInfo replaces ListCl, so any replacement values already typed are lost whenever
 * the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.ProjectViews;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmRCJPLHShViewModel : ModelBase
    {
        /// <summary>
        /// The dialog this view model serves; every control, the target unit project and the scope
        /// settings are reached through it.
        /// </summary>
        RcjReplaceView _frmRCJPLHSh;

        /// <summary>
        /// Collects the pre-edit state of every item changed during one OK click; it is saved and
        /// pushed onto the unit project's undo stack only when at least one item was changed.
        /// </summary>
        UndoRedoData _undoRedoData;

        /// <summary>
        /// Grid rows, one per distinct material; each pairs a summary (CostSummary.RcjHz) with the
        /// replacement values NewBh/NewMc/NewDw/NewDj and a coefficient factor Subtotal.
        /// </summary>
        private ObservableCollection<NewItem> _listCl;
        public ObservableCollection<NewItem> ListCl
        {
            get
            {
                return _listCl;
            }
            set
            {
                // Notification is raised only when a different collection is assigned, which
                // ShowInfo does when it swaps in the sorted copy.
                if (_listCl != value)
                {
                    _listCl = value;
                    this.OnPropertyChanged("ListCl");
                }
            }
        }

        /// <summary>
        /// Captured once from GlobalZaoJia.gActiveXm when the dialog is built; its cal object runs
        /// the recalculation after a replacement.
        /// </summary>
        private XmProject_Data _xmCrjData;

        /// <summary>
        /// Event wiring must happen here, before the view loads, because the Loaded handler is what
        /// fills the list for the first time.
        /// </summary>
        public frmRCJPLHShViewModel(RcjReplaceView _plhs)
        {
            _frmRCJPLHSh = _plhs;
            _xmCrjData = GlobalZaoJia.gActiveXm;
            ListCl = new ObservableCollection<NewItem>();
            _undoRedoData = new UndoRedoData();
            // Row-range selection lets the Add button and SyncSelectedRows act on several rows at
            // once.
            _frmRCJPLHSh.dg_xmrcj.SetFgDefault(SelectionMode.RowRange);
            _frmRCJPLHSh.dg_xmrcj.AllowSorting = true;
            _frmRCJPLHSh.Loaded += _frmRCJPLHSh_Loaded;
            _frmRCJPLHSh.dg_xmrcj.MouseRightButtonDown += dg_xmrcj_MouseRightButtonDown;
            _frmRCJPLHSh.btn_ChaCL.Click += btn_ChaCL_Click;
            _frmRCJPLHSh.btn_Exit.Click += btn_Exit_Click;
            _frmRCJPLHSh.btn_Ok.Click += btn_Ok_Click;
            _frmRCJPLHSh.chk_XShFW.Click += chk_XShFW_Click;
            // Add copies each selected row's current values into its replacement fields.
            _frmRCJPLHSh.Add.Click += (s, e) => SyncSelectedRows();
        }

        /// <summary>
        /// Switches between the full material list (mode 1) and the list aggregated from the chosen
        /// items (mode 2); both rebuild ListCl from scratch.
        /// </summary>
        private void chk_XShFW_Click(object sender, RoutedEventArgs e)
        {
            if (_frmRCJPLHSh.chk_XShFW.IsChecked == true)
            {
                ShowInfo(2);
            }
            else
            {
                ShowInfo(1);
            }
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing to do on an empty list, or when no row has a replacement code yet.
                if (ListCl.Count < 1) return;

                if (ListCl.All(h => h.NewBh == ""))
                {
                    return;
                }
                // Set as soon as any item is edited; it gates the rebuild, the recalculation, the
                // undo entry, the message and closing the window.
                Boolean _boloinov = false;

                // The window is disabled with a wait cursor while the loops and recalculation run;
                // both paths below restore it.
                _frmRCJPLHSh.IsEnabled = false;
                _frmRCJPLHSh.Cursor = Cursors.Wait;
                switch (_frmRCJPLHSh.intLx)
                {
                    // Mode 1 searches the whole unit project's gDicDezc. Only rows with a
                    // non-empty NewBh and NewMc whose original has a code or a name take part.
                    case 1:
                        //替换定额或工料机
                        foreach (NewItem rcj in
                            ListCl.Where(
                                h => h.NewBh != "" && h.NewMc != "" && (h.CostSummary.RcjHz.Bh != "" || h.CostSummary.RcjHz.Mc != "")))
                        {
                            // An item matches on identical Bh, Mc and Dw and a Dej within ±0.01 of
                            // the summary's Dej; for example, a summary Dej of 12.50 matches items
                            // from 12.49 to 12.51.
                            foreach (
                                CostItem dezc in
                                    _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                                        h =>
                                            h.Bh == rcj.CostSummary.RcjHz.Bh && h.Mc == rcj.CostSummary.RcjHz.Mc &&
                                            h.Dw == rcj.CostSummary.RcjHz.Dw && h.Dej <= rcj.CostSummary.RcjHz.Dej + 0.01M && h.Dej >= rcj.CostSummary.RcjHz.Dej - 0.01M))
                            {
                                // The item is snapshotted into _undoRedoData before any field
                                // changes, so undo can restore the original values.
                                _boloinov = true;
                                //记录撤销
                                this._undoRedoData.AddData(dezc, Operate.Edit);
                                //修改信息
                                dezc.Bh = rcj.NewBh;
                                dezc.Mc = rcj.NewMc;
                                dezc.Dw = rcj.NewDw;
                                // Dej and Xxj both receive the same new price.
                                dezc.Dej = rcj.NewDj;
                                dezc.Xxj = rcj.NewDj;
                                // The existing coefficient is scaled by Subtotal and rounded to 4
                                // decimals. Subtotal defaults to 1, which leaves it unchanged;
                                // with Subtotal 1.05 and XiShu 2 the result is 2.1.
                                dezc.XiShu = (rcj.Subtotal*dezc.XiShu).Round(4);
                                // Each edited item is refreshed individually right after its
                                // fields change, before the project-wide rebuild below.
                                GcDataArrange.UpdateOneDezcYgzdj(_frmRCJPLHSh.gongchengView.vm.xmProject_Data, _frmRCJPLHSh.gongchengView.vm.Dwgc_property, dezc, 0);
                            }
                        }
                        if (_boloinov)
                        {
                            // The material summaries are rebuilt from the full gDicDezc list
                            // first. gDicIsCal is then flagged and CalAll recalculates this unit
                            // project by its GcGuid, so the calculation sees the rebuilt
                            // summaries.
                            GcDataArrange.TZRcjHzFromDezc(_frmRCJPLHSh.gongchengView.vm.xmProject_Data,
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property,
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.ToList(), true);
                            _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                            _xmCrjData.cal.CalAll(_frmRCJPLHSh.gongchengView.vm.Dwgc_property.GcGuid);

                            //修改材料
                            _frmRCJPLHSh.gongchengView.vm.LoadFormGc();

                            // The new state is saved only after every edit is done, so the single
                            // undo entry labelled here covers the whole batch.
                            _undoRedoData.SaveNewState();
                            _frmRCJPLHSh.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRedoData, "替换材料");

                            MessageBox.Show("材料替换完成！", "造价系统提示：", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            // The window closes only when something was replaced; when nothing
                            // matched, it stays open and is re-enabled below.
                            _frmRCJPLHSh.Close();
                        }
                        break;
                    // Mode 2: with Chk_All checked, the same project-wide replacement as mode 1
                    // runs; otherwise only the items selected through listYsid are touched.
                    case 2:
                        //处理循环
                        if (_frmRCJPLHSh.Chk_All.IsChecked == true)
                        {
                            //替换设置的处理循环
                            foreach (NewItem rcj in
                                ListCl.Where(
                                h => h.NewBh != "" && h.NewMc != "" && (h.CostSummary.RcjHz.Bh != "" || h.CostSummary.RcjHz.Mc != "")))
                            {
                                // Same match rule as mode 1: equal Bh, Mc and Dw, and Dej within
                                // ±0.01.
                                foreach (
                                    CostItem dezc in
                                        _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                                            h =>
                                                h.Bh == rcj.CostSummary.RcjHz.Bh && h.Mc == rcj.CostSummary.RcjHz.Mc &&
                                                h.Dw == rcj.CostSummary.RcjHz.Dw && h.Dej <= rcj.CostSummary.RcjHz.Dej + 0.01M &&
                                                h.Dej >= rcj.CostSummary.RcjHz.Dej - 0.01M))
                                {
                                    // At least one item has been edited, so the recalculation and
                                    // undo entry below will run.
                                    _boloinov = true;
                                    //记录撤销
                                    this._undoRedoData.AddData(dezc, Operate.Edit);
                                    //修改信息
                                    dezc.Bh = rcj.NewBh;
                                    dezc.Mc = rcj.NewMc;
                                    dezc.Dw = rcj.NewDw;
                                    dezc.Dej = rcj.NewDj;
                                    dezc.Xxj = rcj.NewDj;
                                    // The coefficient is scaled by Subtotal and rounded to 4
                                    // decimals, exactly as in mode 1.
                                    dezc.XiShu = (rcj.Subtotal*dezc.XiShu).Round(4);
                                    GcDataArrange.UpdateOneDezcYgzdj(_frmRCJPLHSh.gongchengView.vm.xmProject_Data, _frmRCJPLHSh.gongchengView.vm.Dwgc_property, dezc, 0);
                                }
                            }
                            if (_boloinov)
                            {
                                GcDataArrange.TZRcjHzFromDezc(_frmRCJPLHSh.gongchengView.vm.xmProject_Data,
                                   _frmRCJPLHSh.gongchengView.vm.Dwgc_property,
                                   _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.ToList(), true);
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                                _xmCrjData.cal.CalAll(_frmRCJPLHSh.gongchengView.vm.Dwgc_property.GcGuid);

                                _undoRedoData.SaveNewState();
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRedoData, "替换材料");

                                MessageBox.Show("材料替换完成！", "造价系统提示：", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                _frmRCJPLHSh.Close();
                            }
                        }
                        else
                        {
                            //替换发包方下面的
                            foreach (NewItem rcj in
                                ListCl.Where(
                                h => h.NewBh != "" && h.NewMc != "" && (h.CostSummary.RcjHz.Bh != "" || h.CostSummary.RcjHz.Mc != "")))
                            {
                                // Candidate items come from gDicFbfx united with gDicDjCsxm and
                                // are filtered to the Ysid values in listYsid. ToList fixes the
                                // set before any nested material is edited.
                                foreach (
                                    CostItem3 zhys in
                                    _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(
                                        _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(
                                            h => _frmRCJPLHSh.listYsid.Contains(h.Ysid)).ToList())
                                {
                                    // Only items with Fbcch equal to 0 and at least one nested
                                    // material are searched, and the edits land on their own
                                    // ListRcj entries rather than on gDicDezc.
                                    if (zhys.Fbcch == 0 && zhys.ListRcj.Count > 0)
                                    {
                                        foreach (
                                            CostItem dj in
                                                zhys.ListRcj.Where(
                                                    h =>
                                                        h.Bh == rcj.CostSummary.RcjHz.Bh && h.Mc == rcj.CostSummary.RcjHz.Mc &&
                                                        h.Dw == rcj.CostSummary.RcjHz.Dw && h.Dej <= rcj.CostSummary.RcjHz.Dej + 0.01M &&
                                                        h.Dej >= rcj.CostSummary.RcjHz.Dej - 0.01M))
                                        {
                                            // Flagging here enables the summary rebuild,
                                            // recalculation and undo entry further down.
                                            _boloinov = true;
                                            //撤销
                                            //记录撤销
                                            this._undoRedoData.AddData(dj, Operate.Edit);
                                            //修改信息
                                            dj.Bh = rcj.NewBh;
                                            dj.Mc = rcj.NewMc;
                                            dj.Dw = rcj.NewDw;
                                            dj.Dej = rcj.NewDj;
                                            dj.Xxj = rcj.NewDj;
                                            // Same Subtotal scaling of the nested material's
                                            // coefficient, rounded to 4 decimals.
                                            dj.XiShu = (rcj.Subtotal*dj.XiShu).Round(4);
                                            GcDataArrange.UpdateOneDezcYgzdj(_frmRCJPLHSh.gongchengView.vm.xmProject_Data, _frmRCJPLHSh.gongchengView.vm.Dwgc_property, dj, 0);
                                        }
                                    }
                                }

                            }
                            // The summaries are still rebuilt from the whole gDicDezc list,
                            // followed by the same recalculation sequence as the other branches.
                            if (_boloinov)
                            {
                                GcDataArrange.TZRcjHzFromDezc(_frmRCJPLHSh.gongchengView.vm.xmProject_Data,
                                    _frmRCJPLHSh.gongchengView.vm.Dwgc_property,
                                    _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.ToList(), true);
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                                _xmCrjData.cal.CalAll(_frmRCJPLHSh.gongchengView.vm.Dwgc_property.GcGuid);

                                //修改材料
                                _frmRCJPLHSh.gongchengView.vm.LoadFormGc();
                                //撤销
                                _undoRedoData.SaveNewState();
                                // This undo entry carries its own label, distinct from the one
                                // used for project-wide replacement.
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRedoData, "替换发包方处理循环");

                                MessageBox.Show("材料替换完成！", "造价系统提示：", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                _frmRCJPLHSh.Close();
                            }
                        }
                        break;
                }

                // Reached both after a successful run and when no item matched, so the window is
                // always usable again.
                _frmRCJPLHSh.IsEnabled = true;
                _frmRCJPLHSh.Cursor = Cursors.Arrow;
            }
            catch (Exception _e)
            {
                // The catch restores the window state and shows the exception message in a warning
                // box.
                _frmRCJPLHSh.IsEnabled = true;
                _frmRCJPLHSh.Cursor = Cursors.Arrow;
                string strEx = "部分替换操作失败，失败原因：" + _e.Message + "回退替换操作";
                MessageBox.Show(strEx, "造价系统提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without applying anything.
            _frmRCJPLHSh.Close();
        }

        /// <summary>
        /// Any pending cell edit is committed first so a typed value is not lost when the selection
        /// changes.
        /// </summary>
        private void dg_xmrcj_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as C1FlexGrid).FinishEditing();
            if (_frmRCJPLHSh.dg_xmrcj.Selection.Row < 0) return;
            // With several rows selected, the right click leaves the multi-row selection
            // untouched; otherwise MouseRightSelectRow handles the click.
            if (_frmRCJPLHSh.dg_xmrcj.SelectedItems.Count > 1)
            {
                return;
            }
            e.MouseRightSelectRow(this._frmRCJPLHSh.dg_xmrcj);
        }

        /// <summary>
        /// Copies each selected row's own Bh, Mc and Dw into its replacement fields, and its Xxj,
        /// not its Dej, into NewDj; Subtotal is left as it is. On OK the matching items then keep
        /// their code, name and unit but take the Xxj value as both Dej and Xxj.
        /// </summary>
        public void SyncSelectedRows()
        {
            if (ListCl.Count < 1) return;
            if (_frmRCJPLHSh.dg_xmrcj.Selection.Row < 0) return;
            foreach (NewItem rcjplhs in _frmRCJPLHSh.dg_xmrcj.SelectedItems)
            {
                rcjplhs.NewBh = rcjplhs.CostSummary.RcjHz.Bh;
                rcjplhs.NewMc = rcjplhs.CostSummary.RcjHz.Mc;
                rcjplhs.NewDw = rcjplhs.CostSummary.RcjHz.Dw;
                rcjplhs.NewDj = rcjplhs.CostSummary.RcjHz.Xxj;
            }
        }

        private void _frmRCJPLHSh_Loaded(object sender, RoutedEventArgs e)
        {
            //默认全部材料
            switch (_frmRCJPLHSh.intLx)
            {
                // Mode 1 locks the scope checkboxes and forces Chk_All on before listing every
                // material.
                case 1:
                    _frmRCJPLHSh.chk_Xd.IsEnabled = false;
                    _frmRCJPLHSh.chk_XShFW.IsEnabled = false;

                    _frmRCJPLHSh.chk_XShFW.IsChecked = false;
                    _frmRCJPLHSh.chk_Xd.IsChecked = false;
                    _frmRCJPLHSh.Chk_All.IsChecked = true;
                    ShowInfo(1);
                    break;

                // Mode 2 enables the scope checkboxes, starts with the aggregated view and Chk_All
                // off, so OK touches only the selected items unless the user checks Chk_All.
                case 2:
                    _frmRCJPLHSh.chk_Xd.IsEnabled = true;
                    _frmRCJPLHSh.chk_XShFW.IsEnabled = true;

                    _frmRCJPLHSh.chk_XShFW.IsChecked = true;
                    _frmRCJPLHSh.chk_Xd.IsChecked = true;
                    _frmRCJPLHSh.Chk_All.IsChecked = false;
                    ShowInfo(2);
                    break;
            }

        }

        /// <summary>
        /// 界面查询
        /// </summary>
        /// <param name="type">查询类型 1材料 2-处理循环</param>
        private void ShowInfo(int type)
        {
            // Any exception while building the list is swallowed, leaving ListCl as far as it got.
            try
            {
                switch (type)
                {
                    // Materials whose unit is 台班 or 空调台班 are left out of both lists.
                    case 1:
                        //查找材料
                        ListCl.Clear();
                        foreach (
                            RcjRecord rcjHz in
                            GcDataInitial.RcjhzListBySl(_frmRCJPLHSh.gongchengView.vm.Dwgc_property)
                                .Where(h => h.Dw != "台班" && h.Dw != "空调台班"))
                        {
                            // Each source record is copied into a new StrcutRcjHz, so the grid
                            // rows hold separate objects from the records returned by
                            // RcjhzListBySl.
                            StrcutRcjHz _rcjHz = new StrcutRcjHz();
                            _rcjHz.RcjHz.Bh = rcjHz.Bh;
                            _rcjHz.RcjHz.Mc = rcjHz.Mc;
                            _rcjHz.RcjHz.Dw = rcjHz.Dw;
                            _rcjHz.RcjHz.Dej = rcjHz.Dej;
                            _rcjHz.RcjHz.Xxj = rcjHz.Xxj;
                            _rcjHz.RcjHz.Hsdj = rcjHz.Hsdj;
                            _rcjHz.RcjHz.Csdj = rcjHz.Csdj;
                            _rcjHz.RcjHz.Sjfl = rcjHz.Sjfl;
                            _rcjHz.RcjHz.Cbffl = rcjHz.Cbffl;
                            _rcjHz.RcjHz.IsChaiFen = rcjHz.IsChaiFen;
                            _rcjHz.RcjHz.RcjLb = rcjHz.RcjLb;
                            _rcjHz.RcjHz.RcjLbMx = rcjHz.RcjLbMx;
                            _rcjHz.RcjHz.IsZg = rcjHz.IsZg;
                            _rcjHz.RcjHz.IsJg = rcjHz.IsJg;
                            _rcjHz.RcjHz.Sl = rcjHz.Sl;

                            // The replacement fields start blank, so OK skips the row until it is
                            // filled, and Subtotal 1 leaves coefficients unchanged.
                            NewItem _rcjplhs = new NewItem();
                            _rcjplhs.NewBh = "";
                            _rcjplhs.NewDw = "";
                            _rcjplhs.NewMc = "";
                            _rcjplhs.Subtotal = 1M;
                            _rcjplhs.CostSummary = _rcjHz;

                            ListCl.Add(_rcjplhs);
                        }
                        break;

                    // Gathers the nested materials of the selected items, using the same Ysid and
                    // Fbcch filter that OK uses in the listYsid branch.
                    case 2:
                        //查找统计过的dezc
                        //查找处理循环

                        ListCl.Clear();
                        List<CostItem> _list = new List<CostItem>();
                        foreach (
                            CostItem3 zhys in
                                _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(
                                    _frmRCJPLHSh.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Where(
                                        h => _frmRCJPLHSh.listYsid.Contains(h.Ysid)).ToList())
                        {
                            if (zhys.Fbcch == 0 && zhys.ListRcj.Count > 0)
                            {
                                _list.AddRange(zhys.ListRcj.ToList());
                            }
                        }

                        // Items are grouped on all 14 listed fields, so materials that differ in
                        // any of them, even only in Xxj, become separate rows. The quantity of
                        // each group is the sum of SummaryFtRcjSl(h, 1) over its members.
                        var _data =
                            _list.Where(h => h.Dw != "台班" && h.Dw != "空调台班")
                                .GroupBy(
                                    dezc =>
                                        new
                                        {
                                            dezc.Bh,
                                            dezc.Mc,
                                            dezc.Dw,

                                            dezc.Dej,
                                            dezc.Xxj,

                                            dezc.Hsdj,
                                            dezc.Csdj,
                                            dezc.Sjfl,

                                            dezc.Cbffl,
                                            dezc.IsChaiFen,
                                            dezc.RcjLb,

                                            dezc.RcjLbMx,
                                            dezc.IsZg,
                                            dezc.IsJg
                                        })
                                .Select(
                                    g =>
                                        new
                                        {
                                            Key = g.Key,
                                            sl = g.Sum(h => GcFuctionHelper.SummaryFtRcjSl(h, 1))
                                        });

                        // Each group becomes one row with its key fields and summed quantity,
                        // prepared the same way as in mode 1.
                        foreach (var group in _data)
                        {
                            StrcutRcjHz _rcjHz = new StrcutRcjHz();
                            _rcjHz.RcjHz.Bh = group.Key.Bh;
                            _rcjHz.RcjHz.Mc = group.Key.Mc;
                            _rcjHz.RcjHz.Dw = group.Key.Dw;
                            _rcjHz.RcjHz.Dej = group.Key.Dej;
                            _rcjHz.RcjHz.Xxj = group.Key.Xxj;
                            _rcjHz.RcjHz.Hsdj = group.Key.Hsdj;
                            _rcjHz.RcjHz.Csdj = group.Key.Csdj;
                            _rcjHz.RcjHz.Sjfl = group.Key.Sjfl;
                            _rcjHz.RcjHz.Cbffl = group.Key.Cbffl;
                            _rcjHz.RcjHz.IsChaiFen = group.Key.IsChaiFen;
                            _rcjHz.RcjHz.RcjLb = group.Key.RcjLb;
                            _rcjHz.RcjHz.RcjLbMx = group.Key.RcjLbMx;
                            _rcjHz.RcjHz.IsZg = group.Key.IsZg;
                            _rcjHz.RcjHz.IsJg = group.Key.IsJg;
                            _rcjHz.RcjHz.Sl = group.sl;

                            NewItem _rcjplhs = new NewItem();
                            _rcjplhs.NewBh = "";
                            _rcjplhs.NewDw = "";
                            _rcjplhs.NewMc = "";
                            _rcjplhs.Subtotal = 1M;
                            _rcjplhs.CostSummary = _rcjHz;

                            ListCl.Add(_rcjplhs);
                        }
                        //用统计的计算
                        break;
                }

                // Sorting by RcjLb, then RcjLbMx, then code length, then code places a code such
                // as A9 before A10. The sorted copy is assigned through the setter, after which
                // the first cell is selected and brought into view.
                if (ListCl.Count > 0)
                {
                    ListCl =
                        ListCl.OrderBy(fz => fz.CostSummary.RcjHz.RcjLb)
                            .ThenBy(fz => fz.CostSummary.RcjHz.RcjLbMx)
                            .ThenBy(fz => fz.CostSummary.RcjHz.Bh.Length)
                            .ThenBy(fz => fz.CostSummary.RcjHz.Bh)
                            .ToObservableCollection();
                    _frmRCJPLHSh.dg_xmrcj.Select(0, 0);
                    _frmRCJPLHSh.dg_xmrcj.BringIntoView();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the material query for the currently selected row; nothing happens without a
        /// selection.
        /// </summary>
        private void btn_ChaCL_Click(object sender, RoutedEventArgs e)
        {
            //查询材料界面
            if (_frmRCJPLHSh.dg_xmrcj.Selection.Row < 0) return;
            // A row whose data item is not a NewItem yields null, which QueryMaterial ignores.
            NewItem _plhs = _frmRCJPLHSh.dg_xmrcj.Rows[_frmRCJPLHSh.dg_xmrcj.Selection.Row].DataItem as NewItem;
            QueryMaterial(_plhs);
        }

        /// <summary>
        /// 查询材料
        /// </summary>
        private void QueryMaterial(NewItem item)
        {
            // Any exception while querying is swallowed, leaving the row's replacement fields as
            // they were.
            try
            {
                if (item == null) return;
                StandardQueryWindow _myfrm = new StandardQueryWindow(_frmRCJPLHSh.gongchengView);
                _myfrm.Owner = _frmRCJPLHSh.gongchengView.vm.main;
                // The query type follows RcjLb: 1 gives 3, 2 gives 5 when PbLb is 1 and 3
                // otherwise, and 3 gives 4. Any other RcjLb leaves m_ChaXunLX at whatever value
                // the window was created with.
                switch (item.CostSummary.RcjHz.RcjLb)
                {
                    case 1://工料机材料 
                        _myfrm.m_ChaXunLX = 3;
                        break;
                    case 2: //配比材料 非全部为配比材料
                        if (item.CostSummary.RcjHz.PbLb == 1)
                        {
                            _myfrm.m_ChaXunLX = 5;
                            //配比材料
                        }
                        else
                        { //非配比材料
                            _myfrm.m_ChaXunLX = 3;
                            //人材机
                        }
                        break;
                    case 3: //甲供
                        _myfrm.m_ChaXunLX = 4;
                        break;
                }

                // The quota library id comes from the unit project's DQDE; if it is empty or its
                // file does not exist, the method returns without showing the window.
                string strdekid = GcDataArrange.GetDekIDbyMc(_frmRCJPLHSh.gongchengView.vm.Dwgc_property.DQDE);
                if (strdekid == "") return;
                if (!GcDataArrange.IsDeFileExist(strdekid)) return;
                // The search is pre-filtered with the row's current code and run before
                // ShowDialog, so the window opens showing matching results.
                _myfrm.m_StrMCFilter = item.CostSummary.RcjHz.Bh;
                _myfrm.m_StrDEKID = strdekid;
                _myfrm.m_IntQdLX = 1;
                _myfrm.m_IntYSS = 2;
                _myfrm.TextMC.Text = "";
                _myfrm.vm.BtnSearch();
                _myfrm.ShowDialog();
                // Only a confirmed selection changes the row. m_RcjMxReturn is preferred, and when
                // it is null the first record that DbEntrance returns for m_StrReturn in the same
                // library is used instead.
                if (_myfrm.m_BolOK)
                {
                    DeRcjDetail c = _myfrm.m_RcjMxReturn;
                    if (c == null ) c = DbEntrance.getInstance().GetRcjZm(strdekid, _myfrm.m_StrReturn).FirstOrDefault();
                    // SetYgzDej receives the chosen record before its values are copied into the
                    // row.
                    GcDataArrange.SetYgzDej(_frmRCJPLHSh.gongchengView.vm.xmProject_Data, _frmRCJPLHSh.gongchengView.vm.Dwgc_property, c);
                    if (c != null )
                    {
                        // The chosen record's Bm, Mc, Dw and Dj become the replacement values, and
                        // Subtotal is reset to 1 so coefficients stay unscaled.
                        item.NewBh = c.Bm;
                        item.NewMc = c.Mc;
                        item.NewDw = c.Dw;
                        item.NewDj = c.Dj;
                        item.Subtotal = 1M;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
