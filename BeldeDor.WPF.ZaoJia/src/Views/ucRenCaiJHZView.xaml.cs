/*
 * Code-behind for a user control that places four sub-views, each built from the same
 * gongchengView, into four panels, and hands itself to a view model that becomes its DataContext.
 * Grid selections are copied into view model properties, followed by a call to the matching view
 * model change method. Selections cascade: choosing a dg_ysjs row reloads YJYunfei and selects its
 * first row, which reloads zcde and zbys and selects their first rows. Dispose passes on to the
 * view model.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    ///     ucRenCaiJHZView.xaml 的交互逻辑
    /// </summary>
    public partial class ucRenCaiJHZView : UserControl, IDisposable
    {
        public ucGongChengView gongchengView;
        public ucRCJRGView rg;
        public ucRCJCLView cl;
        public ucRCJJXView jx;
        public ucRCJJXCLView jxcl;
        public ucRenCaiJHZViewModel vm;

        public ucRenCaiJHZView(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            vm = new ucRenCaiJHZViewModel(this);
           
            DataContext = vm;
            rg = new ucRCJRGView(gongchengView);
            cl = new ucRCJCLView(gongchengView);
            jx = new ucRCJJXView(gongchengView);
            jxcl = new ucRCJJXCLView(gongchengView);
            LeftTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            rcjrg.Children.Add(rg);
            rcjcl.Children.Add(cl);
            rcjjx.Children.Add(jx);
            rcjjxcl.Children.Add(jxcl);
            // Attached once the four sub-views exist, since a category switch shows one of them.
            LeftTree.SelectionChanged += LeftTree_SelectionChanged;
            // SelectedItem is cast with as, so JxysjSel becomes null when the selected item is not
            // a ZaoJia_GC_Jxysj.
            dg_jxjs.SelectionChanged += (s, e) => vm.JxysjSel = dg_jxjs.SelectedItem as ZaoJia_GC_Jxysj;
            vm.XianshiZzssl();
            SetFGDefault_jxjs();
        }

        /// <summary>
        /// Builds a two-row column header from each column's Header text, split on the first '|'.
        /// For example, "A|B" puts A in row 0 and B in row 1, while a plain "C" fills both rows, so
        /// that cell merges vertically.
        /// </summary>
        private void SetFGDefault_jxjs()
        {
            var gp = dg_jxjs;
            gp.AllowMerging = AllowMerging.ColumnHeaders;//允许合并列标题

            //表头

            var ch = gp.ColumnHeaders;

            // Adds the second header row that the loops below fill in and enable for merging (rows
            // 0 and 1).
            ch.Rows.Add(new Row());
            for (int i = 0; i < ch.Columns.Count; i++)
            {
                if (ch.Columns[i].Header.Contains("|"))
                {
                    var arr = ch.Columns[i].Header.Split('|');
                    ch[0, i] = arr[0];
                    ch[1, i] = arr[1];
                }
                else
                {
                    ch[0, i] = ch.Columns[i].Header;
                    ch[1, i] = ch.Columns[i].Header;
                }
            }

            // Columns and both header rows allow merging, so equal neighbouring header cells join
            // both across and down.
            for (int i = 0; i < ch.Columns.Count; i++)
            {
                ch.Columns[i].AllowMerging = true;

            }

            for (int i = 0; i < 2; i++)
            {
                ch.Rows[i].AllowMerging = true;
            }

        }

        private void LeftTree_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Keeps the previous category when SelectedItem is not an RcjLeibie, so
            // RcjTreeSelChanged still has a value.
            vm.RcjTreeSel = LeftTree.SelectedItem as RcjLeibie ?? vm.RcjTreeSel;
            vm.RcjTreeSelChanged();
        }


        public void Dispose()
        {
            vm.Dispose();
        }

        private void dg_ysjs_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Selecting row -1 clears YJYunfei before the view model reloads it. Selecting row 0
            // afterwards fires YJYunfei_SelectionChanged and continues the cascade.
            YJYunfei.Select(-1, YJYunfei.Selection.Column);
            vm.ClysjSel = dg_ysjs.SelectedItem as ZaoJia_GC_Clysj;
            vm.ClysjSelChange();
            if (YJYunfei.Rows.Count > 0)
            {
                YJYunfei.Select(0, YJYunfei.Selection.Column);
            }
        }

        private void DropDownBox_DropDownClosed(object sender, EventArgs e)
        {
        }

        private void YJYunfei_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            // Same clear, reload, then select-first order, applied to both dependent grids.
            zcde.Select(-1, zcde.Selection.Column);
            zbys.Select(-1, zbys.Selection.Column);
            vm.ClYzfSel = YJYunfei.SelectedItem as ZaoJia_GC_ClYzf;
            vm.ClYzfSelChange();
            if (zcde.Rows.Count > 0)
            {
                zcde.Select(0, zcde.Selection.Column);
            }
            if (zbys.Rows.Count > 0)
            {
                zbys.Select(0, zbys.Selection.Column);
            }

        }

        private void zcde_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            vm.ClZcdeSel = zcde.SelectedItem as ZaoJia_GC_ClZcde;
            vm.ClZcdeSelChange();
        }

        private void zbys_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            vm.ClZbysdeSel = zbys.SelectedItem as ZaoJia_GC_ClZbysde;
            vm.ClZcdeSelChange();
        }
    }
}
