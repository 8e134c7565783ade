/*
 * Handles the quantity tab's grid and checkbox. Key-up in column sngGjgclTS rewrites ASCII
 * brackets and less-than in the open cell editor to full-width forms while keeping the caret in
 * place. Double-click opens the editor if needed and lets OperateView.SetCursor position the caret
 * from the mouse event. The checkbox forwards to the ucFuZhuViewModel that ucFuZhuView sets as
 * this control's DataContext.
 */
using C1.WPF.FlexGrid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 工程量
    /// </summary>
    public partial class ucGongchengliangView : UserControl
    {
        public ucGongchengliangView()
        {
            InitializeComponent();
        }


        private void dg_Jss_KeyUp(object sender, KeyEventArgs e)
        {
            C1FlexGrid DataGrid = sender as C1FlexGrid;
            // A negative selection column means no cell is selected; returning avoids indexing
            // Columns with it.
            if (DataGrid.Selection.Column < 0)
            {
                return;
            }
            string ColName = DataGrid.Columns[DataGrid.Selection.Column].ColumnName;
            switch (ColName)
            {
                // Because && binds tighter than ||, this passes a period, or Shift with D9 or D0
                // (the bracket keys on a US layout); keys typed through an input method arrive as
                // ImeProcessed, so the same test is applied to ImeProcessedKey. Any other key
                // returns without touching the text.
                case "sngGjgclTS":
                    //此处单元格混合输入，一定不能拦截输入，保证录入内容的完整性
                    if (e.Key == Key.OemPeriod || (e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift))
                        && (e.Key == Key.D9 || e.Key == Key.D0))
                    {
                    }
                    else if (e.Key == Key.ImeProcessed
                        && (e.ImeProcessedKey == Key.OemPeriod || (e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift))
                        && (e.ImeProcessedKey == Key.D9 || e.ImeProcessedKey == Key.D0)))
                    {
                    }
                    else { return; }
                    // If the active editor is not a Border holding a TextBox, nothing is
                    // rewritten.
                    Border bder = DataGrid.ActiveEditor as Border;
                    if (bder != null)
                    {
                        TextBox text = bder.Child as TextBox;
                        if (text != null)
                        {
                            // Setting Text moves the caret, so its position is saved and restored;
                            // each replacement swaps one character for one, so "2*(3" becomes
                            // "2*（3" with the same length and the index stays valid.
                            int index = text.SelectionStart;
                            text.Text = text.Text.Replace("(", "（").Replace(")", "）").Replace("<", "＜");
                            text.SelectionStart = index;
                        }
                    }
                    break;
            }
        }

        private void dg_Jss_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid DataGrid = sender as C1FlexGrid;
            // Editing is started only when no editor is open, so a double-click inside an open
            // editor keeps its text.
            if (DataGrid.ActiveEditor == null)
            {
                DataGrid.StartEditing(true);
            }
            Border bder = DataGrid.ActiveEditor as Border;
            if (bder != null)
            {
                TextBox text = bder.Child as TextBox;
                if (text != null)
                {
                    OperateView.SetCursor(text, e);
                }
            }
        }

        private void chkCaogao_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // If the DataContext is not a ucFuZhuViewModel the check does nothing; otherwise the
            // checkbox itself is passed on.
            ucFuZhuViewModel vm = this.DataContext as ucFuZhuViewModel;
            if (vm != null)
                vm.IsCaogao_Click(sender);
        }
    }
}
