/*
 * Code-behind for a rate-settings view. It builds a two-row merged column header on one grid and
 * creates a view model with itself as the data context. It routes grid selections and button and
 * menu clicks to that model, and commits grid edits when combo box drop-downs close. The main
 * constructor sets up the header and selection handlers before the model exists; those handlers
 * only read vm when an event fires. Dispose releases the model, clears the data context, then
 * passes the control to a memory-release helper.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.ViewModels;
using C1.WPF;
using C1.WPF.FlexGrid;
using System.Windows.Forms;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using UserControl = System.Windows.Controls.UserControl;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucFeiLvSZView.xaml 的交互逻辑
    /// </summary>
    public partial class ucFeiLvSZView : UserControl, IDisposable
    {
        public ucGongChengView gongchengView = null;
        public ucFeiLvSZViewModel vm = null;
        public ucFeiLvSZView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits each dg_flAll column header on '|' into a top and a bottom header row. For
        /// example, "A|B" puts A above B, and any text after a second '|' is dropped. A header
        /// without '|' is written into both rows, so merging turns it into one cell spanning both
        /// rows.
        /// </summary>
        private void SetHeader()
        {
            C1FlexGrid header = dg_flAll;
            header.AllowMerging = AllowMerging.ColumnHeaders;
            GridPanel rowHeader = header.ColumnHeaders;
            // Adding a row provides the second header row, index 1, that the loop below writes
            // into.
            rowHeader.Rows.Add(new C1.WPF.FlexGrid.Row());
            for (int i = 0; i < rowHeader.Columns.Count; i++)
            {
                if (rowHeader.Columns[i].Header.Contains("|"))
                {
                    string[] items = rowHeader.Columns[i].Header.Split('|');
                    rowHeader[0, i] = items[0];
                    rowHeader[1, i] = items[1];
                }
                else
                {
                    rowHeader[0, i] = rowHeader.Columns[i].Header;
                    rowHeader[1, i] = rowHeader.Columns[i].Header;
                }
            }
            // Cells merge only where both the column and the row allow it, so both flags are set
            // on every header column and on both header rows.
            for (int i = 0; i < rowHeader.Columns.Count; i++)
            {
                rowHeader.Columns[i].AllowMerging = true;
            }
            for (int j = 0; j < 2; j++)
            {
                rowHeader.Rows[j].AllowMerging = true;
            }
        }
        public ucFeiLvSZView(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            SetHeader();
            // The selections the view model reads are set before its own selection handlers run.
            dg_fllb.SelectionChanged += (s, e) => vm.JjcxList_Sel = dg_fllb.SelectedItem as CheckedList;
            dg_flmx.SelectionChanged += (s, e) => vm.SelectedCalcItem = dg_flmx.SelectedItem as CostItem2;
            // The selection lambdas above read vm only when invoked, so they use this instance
            // once it is assigned.
            vm = new ucFeiLvSZViewModel(this);
            this.DataContext = vm;
            // Buttons and menu items carry no logic here; each click calls one view model method.
            btnRatesSet.Click += (s, e) => vm.RatesSet();
            btnApplyFlTs.Click += (s, e) => vm.ApplyFlTs();
            menuSetMrqf.Click += (s, e) => vm.SetMrqf();
            menuInsertJjcxFy.Click += (s, e) => vm.InsertJjcxFy();
            menuDeleteJjcxFy.Click += (s, e) => vm.DeleteJjcxFy();

 
        }

        private void CellIAOShi_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CellGCL_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CellF_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The row check has an empty body, so a click on this grid does nothing.
        /// </summary>
        private void dg_fllb_Click(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid fgSender = sender as C1FlexGrid;
            if (fgSender.Selection.Row >= 0)
            {

            }
        }
        /// <summary>
        /// A click in the column named 费率 opens its editor at once, instead of waiting for a second
        /// click. The call passes false to StartEditing.
        /// </summary>
        private void dg_flmx_Click(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid fgSender = sender as C1FlexGrid;
            if (fgSender.Selection.Row >= 0)
            {
                if (fgSender.Selection.Column == fgSender.Columns["费率"].Index)
                    fgSender.StartEditing(false);
            }
        }
       


        /// <summary>
        /// Closing the drop-down ends editing on dg_fllb, so the chosen value is committed without
        /// leaving the cell.
        /// </summary>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            dg_fllb.FinishEditing();
        }

        private void ComboBox_DropDownClosed_1(object sender, EventArgs e)
        {
            dg_flmx.FinishEditing();
        }

        /// <summary>
        /// The combo box itself is handed to the view model, which decides how to finish the grid
        /// edit.
        /// </summary>
        private void ComboBox_DropDownClosed_2(object sender, EventArgs e)
        {
            vm.GridFinishEditing(sender);
        }

        /// <summary>
        /// The view model is disposed first, then the data context is cleared, then the control
        /// goes to ReleaseMem.DestoryMem.
        /// </summary>
        public void Dispose()
        {
            vm.Dispose();

            this.DataContext = null;

            ReleaseMem.DestoryMem(this);
        }

    }

}
