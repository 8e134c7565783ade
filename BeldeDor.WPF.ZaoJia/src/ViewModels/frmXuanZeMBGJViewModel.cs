/*
 * Drives a dialog for picking a template or rebar row. It works directly on the item collections
 * bound to the main division view's grids, so the per-item IsHasXz flags are shared by both
 * windows. The constructor wires the buttons, radio options and window events, then setmobanlist
 * seeds IsHasXz from IsChoose and binds those same collections here. The checkbox and double-click
 * handlers leave at most one flagged row in their grid. BtnOK_Click sets IsOk, replays each
 * flagged row into the main view and closes; closing without IsOk clears every flag again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeMBGJViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// The owning window; every handler reaches both this dialog's controls and the main view's
        /// controls through it.
        /// </summary>
        public TemplateSelectWindow mbgjview;
        private ObservableCollection<CostItem3> _listCsqd;

        public ObservableCollection<CostItem3> ListCsqd
        {
            get { return _listCsqd; }
            set
            {
                // Assigning the same instance returns early, so no PropertyChanged is raised for
                // it.
                if (_listCsqd == value) return;
                _listCsqd = value;
                OnPropertyChanged("ListCsqd");
            }
        }

        public frmXuanZeMBGJViewModel(TemplateSelectWindow _mbgjview)
        {
            this.mbgjview = _mbgjview;

            ListCsqd = new ObservableCollection<CostItem3>();
            mbgjview.Loaded += Mbgjview_Loaded;
            // The Closed handler reads mbgjview.IsOk to decide whether the flags survive, and only
            // BtnOK_Click sets that.
            mbgjview.Closed += Mbgjview_Closed;
            mbgjview.PreviewKeyDown += Mbgjview_PreviewKeyDown;
            mbgjview.CmdOK.Click += (s, e) => BtnOK_Click();
            mbgjview.CmdCancel.Click += (s, e) => BtnCanCel_Click();
            // Both query options go to ChkQdqd, which reads only OptCurrentQD to decide which
            // branch applies.
            mbgjview.MobanGjView.OptCurrentQD.Click += (s, e) => ChkQdqd();
            mbgjview.MobanGjView.OptCSXM.Click += (s, e) => ChkQdqd();
            // Each display option filters the dg_mb rows and then records its number in the static
            // TemplateType.
            mbgjview.MobanGjView.OptMBAll.Click += (s, e) => MBShowAll();
            mbgjview.MobanGjView.OptMBMM.Click += (s, e) => MBShowMM();
            mbgjview.MobanGjView.OptMBGM.Click += (s, e) => MBShowGM();
            // Deleting a user template acts on the main view's grid, so this dialog hides that item.
            mbgjview.MobanGjView.menuDeleteZdyMb.Visibility = System.Windows.Visibility.Collapsed;

            mbgjview.MobanGjView.dg_gj.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            mbgjview.MobanGjView.dg_mb.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);

            mbgjview.MobanGjView.dg_gj.CellFactory = new ShowNumCellFactory();
            mbgjview.MobanGjView.dg_mb.CellFactory = new ShowNumCellFactory();

            ((RowCol)mbgjview.MobanGjView.dg_mb.Columns["Madh"]).Visible = false;
            ((RowCol)mbgjview.MobanGjView.dg_gj.Columns["Madh"]).Visible = false;

            // Runs last because it replaces the ItemsSource of both grids configured above.
            setmobanlist();
        }

        private void Mbgjview_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Selects the first row that setmobanlist flagged, using the item's position in the
            // collection as the grid row and keeping the current column, then scrolls it into
            // view. For example, a flagged item at index 4 selects row 4.
            if (listmb.Any())
            {
                var mb= listmb.FirstOrDefault(h => h.IsHasXz);
                if (mb!=null)
                {
                    mbgjview.MobanGjView.dg_mb.Select(listmb.IndexOf(mb), mbgjview.MobanGjView.dg_mb.Selection.Column);
                    FlexGridExtension.ScrollIntoView(mbgjview.MobanGjView.dg_mb, mbgjview.MobanGjView.dg_mb.Selection.Row,
                        mbgjview.MobanGjView.dg_mb.Selection.Column, false);
                }
            }
            // Does the same for the rebar grid, independently of the template grid.
            if (listgj.Any())
            {
                var gj = listgj.FirstOrDefault(h => h.IsHasXz);
                if (gj!=null)
                {
                    mbgjview.MobanGjView.dg_gj.Select(listgj.IndexOf(gj), mbgjview.MobanGjView.dg_gj.Selection.Column);
                    FlexGridExtension.ScrollIntoView(mbgjview.MobanGjView.dg_gj, mbgjview.MobanGjView.dg_gj.Selection.Row,
                        mbgjview.MobanGjView.dg_gj.Selection.Column, false);
                }
            }
        }

        private void Mbgjview_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Escape closes without setting IsOk, so it behaves like Cancel and the flags are
                // cleared in Mbgjview_Closed.
                case Key.Escape:
                    mbgjview.Close();
                    break;
            }
        }

        private void Mbgjview_Closed(object sender, EventArgs e)
        {
            // On cancel every IsHasXz is reset. These are the main view's own items, so the reset
            // is visible there as well.
            if (!mbgjview.IsOk)
            {
                foreach (var mb in listmb)
                {
                    mb.IsHasXz = false;
                }
                foreach (var gj in listgj)
                {
                    gj.IsHasXz = false;
                }
            }
        }

        /// <summary>
        /// Both are the main view grids' ItemsSource objects reached through a cast, so they are
        /// the same instances and not copies.
        /// </summary>
        public ObservableCollection<ZaoJia_De_Mbgj> listgj { get; set; }
        public ObservableCollection<ZaoJia_De_Mbgj> listmb { get; set; }

        /// <summary>
        /// 设置模板钢筋数据
        /// </summary>
        private void setmobanlist()
        {
            try
            {
                // Any exception is swallowed by the empty catch and the remaining steps do not
                // run. This includes an InvalidCastException when the source is another collection
                // type, or a null source reaching the foreach.
                listmb = (ObservableCollection<ZaoJia_De_Mbgj>)mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.dg_mb.ItemsSource;
                listgj = (ObservableCollection<ZaoJia_De_Mbgj>)mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.dg_gj.ItemsSource;

                foreach (var mb in listmb)
                {
                    // IsHasXz starts as a copy of IsChoose, so the dialog opens with the main
                    // view's current choice already flagged.
                    mb.IsHasXz = mb.IsChoose;
                }
                foreach (var gj in listgj)
                {
                    gj.IsHasXz = gj.IsChoose;
                }

                // Binding the very same instances makes flag changes made here appear in both
                // windows.
                mbgjview.MobanGjView.dg_mb.ItemsSource = listmb;
                mbgjview.MobanGjView.dg_gj.ItemsSource = listgj;
            }
            catch
            {
            }
        }

        public void Dispose()
        {
        }

        #region 方法

        #region 模板

        /// <summary>
        /// 设置模板
        /// </summary>
        public void MoBan_Click(object sender)
        {
            // The click needs a selected division row, a non-null SelZhys and a selected template
            // row; otherwise nothing changes.
            if (mbgjview.DivisionView.dg_zhys.Selection.Row < 0)
            {
                return;
            }
            if (mbgjview.DivisionView.vm.SelZhys == null)
            {
                return;
            }
            if (mbgjview.MobanGjView.dg_mb.Selection.Row < 0)
            {
                return;
            }
            // The grid is disabled while the flags are rewritten and enabled again at the end.
            mbgjview.MobanGjView.dg_mb.IsEnabled = false;
            var ischeck = ((CheckBox)sender).IsChecked.Value;
            // All rows are cleared and then one is set, so at most one template stays flagged. For
            // example, if A is flagged, checking B leaves only B, and unchecking B leaves none.
            foreach (var item1 in mbgjview.MobanGjView.dg_mb.Rows)
            {
                var mbgj = item1.DataItem as ZaoJia_De_Mbgj;
                mbgj.IsHasXz = false;
            }

            // The item comes from the DataContext of the checkbox's parent Grid, not from the grid
            // selection, so it is the row whose checkbox was clicked.
            var dem = (((CheckBox)sender).Parent as Grid).DataContext as ZaoJia_De_Mbgj;
            dem.IsHasXz = ischeck;

            mbgjview.MobanGjView.dg_mb.IsEnabled = true;
        }

        /// <summary>
        /// 双击选择模板
        /// </summary>
        public void MbDoubleClick()
        {
            if (mbgjview.DivisionView.dg_zhys.Selection.Row < 0)
            {
                return;
            }
            if (mbgjview.DivisionView.vm.SelZhys == null)
            {
                return;
            }
            if (mbgjview.MobanGjView.dg_mb.Selection.Row < 0)
            {
                return;
            }
            mbgjview.MobanGjView.dg_mb.IsEnabled = false;
            ZaoJia_De_Mbgj mbok = mbgjview.MobanGjView.dg_mb.Rows[mbgjview.MobanGjView.dg_mb.Selection.Row].DataItem as ZaoJia_De_Mbgj;
            // Both branches give true, so a double-clicked row always ends up flagged, whatever
            // its earlier state.
            var isck = mbok.IsHasXz ? mbok.IsHasXz : !mbok.IsHasXz;

            foreach (var item1 in mbgjview.MobanGjView.dg_mb.Rows)
            {
                var mbgj = item1.DataItem as ZaoJia_De_Mbgj;
                mbgj.IsHasXz = false;
            }
            mbok.IsHasXz = isck;

            mbgjview.MobanGjView.dg_mb.IsEnabled = true;
            // A double-click confirms at once through BtnOK_Click.
            BtnOK_Click();
        }

        /// <summary>
        /// 确定后设置模板
        /// </summary>
        private void SetFbfxMb()
        {
            foreach (var item1 in mbgjview.MobanGjView.dg_mb.Rows)
            {
                ZaoJia_De_Mbgj mb = item1.DataItem as ZaoJia_De_Mbgj;
                // For each flagged row, the same row index is selected in the main view's template
                // grid before DblClickMoBan(true) is called, and that call gets no row argument.
                if (mb.IsHasXz)
                {
                    mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.dg_mb.Select(item1.Index, 0);//标记选择
                    mbgjview.DivisionView.vm.DblClickMoBan(true);
                }
            }
        }

        #endregion

        #region 钢筋

        /// <summary>
        /// 设置钢筋
        /// </summary>
        public void GjBan_Click(object sender)
        {
            // These are the same three guards as for templates, with the rebar grid's selection in
            // the last one.
            if (mbgjview.DivisionView.dg_zhys.Selection.Row < 0)
            {
                return;
            }
            if (mbgjview.DivisionView.vm.SelZhys == null)
            {
                return;
            }
            if (mbgjview.MobanGjView.dg_gj.Selection.Row < 0)
            {
                return;
            }
            mbgjview.MobanGjView.dg_gj.IsEnabled = false;
            var ischeck = ((CheckBox)sender).IsChecked.Value;
            // The single-flag rule for templates applies here to the rebar grid.
            foreach (var item1 in mbgjview.MobanGjView.dg_gj.Rows)
            {
                var mbgj = item1.DataItem as ZaoJia_De_Mbgj;
                mbgj.IsHasXz = false;
            }
            // The item is taken from the DataContext of the clicked checkbox's parent Grid.
            var gj = (((CheckBox)sender).Parent as Grid).DataContext as ZaoJia_De_Mbgj;
            gj.IsHasXz = ischeck;
            mbgjview.MobanGjView.dg_gj.IsEnabled = true;
        }

        /// <summary>
        /// 双击选择钢筋
        /// </summary>
        public void GjDoubleClick()
        {
            if (mbgjview.DivisionView.dg_zhys.Selection.Row < 0)
            {
                return;
            }
            if (mbgjview.DivisionView.vm.SelZhys == null)
            {
                return;
            }
            if (mbgjview.MobanGjView.dg_gj.Selection.Row < 0)
            {
                return;
            }
            mbgjview.MobanGjView.dg_gj.IsEnabled = false;
            ZaoJia_De_Mbgj gj = mbgjview.MobanGjView.dg_gj.Rows[mbgjview.MobanGjView.dg_gj.Selection.Row].DataItem as ZaoJia_De_Mbgj;
            // isck comes out true here as well; as with the template list, the other rebar rows
            // are cleared before confirmation.
            var isck = gj.IsHasXz ? gj.IsHasXz : !gj.IsHasXz;
            foreach (var item1 in mbgjview.MobanGjView.dg_gj.Rows)
            {
                var mbgj = item1.DataItem as ZaoJia_De_Mbgj;
                mbgj.IsHasXz = false;
            }
            gj.IsHasXz = isck;

            mbgjview.MobanGjView.dg_gj.IsEnabled = true;
            BtnOK_Click();
        }

        /// <summary>
        /// 确定后设置钢筋
        /// </summary>
        private void SetFbfxGj()
        {
            foreach (var item1 in mbgjview.MobanGjView.dg_gj.Rows)
            {
                ZaoJia_De_Mbgj gj = item1.DataItem as ZaoJia_De_Mbgj;
                if (gj.IsHasXz)
                {
                    // This mirrors SetFbfxMb: the main rebar grid selection is set first, then
                    // DblClickGangJin(false, true) is called.
                    mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.dg_gj.Select(item1.Index, 0);
                    mbgjview.DivisionView.vm.DblClickGangJin(false, true);
                }
            }
        }
        #endregion
        /// <summary>
        /// 显示全部模板类列表类型
        /// </summary>
        public void MBShowAll()
        {
            // The filter reads the radio buttons, not TemplateType. Because TemplateType is
            // static, its value (1 all, 2 GM, 3 MM) outlives this dialog.
            XianShiMBLX();
            TemplateSelectWindow.TemplateType = 1;
        }
        /// <summary>
        /// 显示构码模板类列表类型
        /// </summary>
        public void MBShowGM()
        {
            XianShiMBLX();
            TemplateSelectWindow.TemplateType = 2;
        }
        /// <summary>
        /// 显示mm模板类列表类型
        /// </summary>
        public void MBShowMM()
        {
            XianShiMBLX();
            TemplateSelectWindow.TemplateType = 3;
        }
        /// <summary>
        /// 显示不同模板类列表
        /// </summary>
        public void XianShiMBLX()
        {
            // Each checked option rewrites Visible for every row, and the three checks run one
            // after another.
            if (mbgjview.MobanGjView.OptMBAll.IsChecked == true)
            {
                foreach (var item in mbgjview.MobanGjView.dg_mb.Rows)
                {
                    item.Visible = true;
                }
            }
            if (mbgjview.MobanGjView.OptMBGM.IsChecked == true)
            {
                foreach (var item in mbgjview.MobanGjView.dg_mb.Rows)
                {
                    ZaoJia_De_Mbgj mbgj = item.DataItem as ZaoJia_De_Mbgj;
                    // A row stays visible only when its Demc contains the exact substring; the
                    // others are hidden, not removed from listmb.
                    item.Visible = mbgj.Demc.Contains("构码");
                }
            }
            if (mbgjview.MobanGjView.OptMBMM.IsChecked == true)
            {
                foreach (var item in mbgjview.MobanGjView.dg_mb.Rows)
                {
                    ZaoJia_De_Mbgj mbgj = item.DataItem as ZaoJia_De_Mbgj;
                    item.Visible = mbgj.Demc.Contains("mm");
                }
            }
        }
        /// <summary>
        /// 点击后选择清单设置项目名称
        /// </summary>
        public void Csqd_DbClick(object sender)
        {
            // Reads the item under the selected row. A non-CostItem3 item leaves the text
            // unchanged, but the drop-down still closes.
            var grid = (C1FlexGrid)sender;
            CostItem3 csqd = ((Row)grid.Rows[grid.Selection.Row]).DataItem as CostItem3;
            if (csqd != null)
            {
                // Joins Xh, Bh, Mc and Dw with single spaces; for example, 1, A01, Wall and m give
                // "1 A01 Wall m". Ysid goes into the Tag, and the main view's controls get the
                // same values so the two stay in step.
                mbgjview.MobanGjView.Txt_DeBh.Text = csqd.Xh + " " + csqd.Bh + " " + csqd.Mc + " " + csqd.Dw;
                mbgjview.MobanGjView.TxtCSQD.Tag = csqd.Ysid;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.Txt_DeBh.Text = csqd.Xh + " " + csqd.Bh + " " + csqd.Mc + " " + csqd.Dw;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.TxtCSQD.Tag = csqd.Ysid;
            }
            mbgjview.MobanGjView.TxtCSQD.IsDropDownOpen = false;
        }

        public void ChkQdqd()
        {
            // When OptCurrentQD is checked, TxtCSQD is disabled in both windows and the main
            // view's radio pair is set to match. Otherwise TxtCSQD is enabled and OptCSXM is
            // selected there.
            if (mbgjview.MobanGjView.OptCurrentQD.IsChecked == true)
            {
                mbgjview.MobanGjView.TxtCSQD.IsEnabled = false;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.TxtCSQD.IsEnabled = false;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.OptCurrentQD.IsChecked = true;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.OptCSXM.IsChecked = false;
            }
            else
            {
                mbgjview.MobanGjView.TxtCSQD.IsEnabled = true;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.TxtCSQD.IsEnabled = true;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.OptCurrentQD.IsChecked = false;
                mbgjview.DivisionView.gongchengView.vm.ucfbfxfz.MobanGjView.OptCSXM.IsChecked = true;
            }
        }

        /// <summary>
        /// 确定进行替换
        /// </summary>
        public void BtnOK_Click()
        {
            // IsOk must be set before Close, because Close raises Closed, which clears the flags
            // whenever IsOk is false.
            mbgjview.IsOk = true;
            // Tab index 1 applies the template selection; any other index applies the rebar
            // selection.
            if (mbgjview.MobanGjView.TabMbGj.SelectedIndex == 1)
            {
                SetFbfxMb();
            }
            else
            {
                SetFbfxGj();
            }
            mbgjview.Close();
        }

        /// <summary>
        /// 取消退出
        /// </summary>
        public void BtnCanCel_Click()
        {
            // Closes without IsOk, so Mbgjview_Closed clears every IsHasXz flag.
            mbgjview.Close();
        }
        #endregion
    }
}
