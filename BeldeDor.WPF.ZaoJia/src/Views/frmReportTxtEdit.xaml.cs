/*
 * Shows a dialog for editing a text template, where tokens are inserted by double-clicking rows of
 * a grid. The constructor fills the grid with header rows (Fbcch 1) and insertable rows (Fbcch 2),
 * whose FlBh holds the text to insert. It then seeds the editor with the given text.
 * Double-clicking an Fbcch 2 row places its FlBh into the editor. Confirming stores the edited
 * text in m_strReturn and sets Confirmed before closing, so callers read both after the window
 * closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmReportTxtEdit
    /// </summary>
    public partial class frmReportTxtEdit : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Stays false when the window closes through the exit button or in any other way without
        /// confirming, so callers can tell whether m_strReturn holds edited text.
        /// </summary>
        public bool Confirmed = false;

        /// <summary>
        /// Remains empty unless the confirm button was clicked.
        /// </summary>
        public string m_strReturn = string.Empty;

        public frmReportTxtEdit(string strTxtMr, List<ReportSysColInfo> listsys, int intlx)
        {
            InitializeComponent();
            FlexGridExtension.SetFgDefault(dg_TxtBl, SelectionMode.CellRange);
            dg_TxtBl.HeadersVisibility = HeadersVisibility.None;
            dg_TxtBl.GridLinesVisibility = GridLinesVisibility.None;

            List<ZaoJia_De_RcjTree> listMc = new List<ZaoJia_De_RcjTree>();
            // When intlx is 1, the first group lists each listsys entry with a non-empty ShowName
            // and inserts its SourceName; any other value uses three fixed rows instead.
            if (intlx == 1)
            {
                listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 1, Mc = StringTable.StringLookup.GetString(24498) });
                listsys.ForEach(h =>
                {
                    if (!string.IsNullOrEmpty(h.ShowName))
                        listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = h.ShowName, FlBh = h.SourceName });
                });
            }
            else
            {
                listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 1, Mc = StringTable.StringLookup.GetString(24508) });
                listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = StringTable.StringLookup.GetString(24520), FlBh = StringTable.StringLookup.GetString(24532) });
                listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = StringTable.StringLookup.GetString(24546), FlBh = StringTable.StringLookup.GetString(24562) });
                listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = StringTable.StringLookup.GetString(24580), FlBh = StringTable.StringLookup.GetString(24596) });
            }
            // This second group is added whatever intlx is.
            listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 1, Mc = StringTable.StringLookup.GetString(24614) });
            listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = StringTable.StringLookup.GetString(24626), FlBh = StringTable.StringLookup.GetString(24686) });
            listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = StringTable.StringLookup.GetString(24716), FlBh = StringTable.StringLookup.GetString(24806) });
            listMc.Add(new ZaoJia_De_RcjTree { Fbcch = 2, Mc = StringTable.StringLookup.GetString(24852), FlBh = StringTable.StringLookup.GetString(24896) });

            dg_TxtBl.ItemsSource = listMc;
            TextEdit.Text = strTxtMr;
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            Confirmed = true;
            m_strReturn = TextEdit.Text;
            Close();
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Dg_TxtBl_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A negative row means no cell is selected, so there is nothing to insert.
            if (dg_TxtBl.Selection.Row < 0) return;
            ZaoJia_De_RcjTree item = dg_TxtBl.Rows[dg_TxtBl.Selection.Row].DataItem as ZaoJia_De_RcjTree;
            // Header rows (Fbcch 1) carry no FlBh and insert nothing.
            if (item != null && item.Fbcch == 2)
            {
                System.Windows.Controls.TextBox textBox = TextEdit;
                if (textBox == null) return;
                string insertText = item.FlBh;
                int selectionStart = textBox.SelectionStart;
                // The new text goes after the current selection, which is kept. For example, with
                // Text "abcd", SelectionStart 1 and "bc" selected, left is "a" and right takes the
                // last 4 - 1 - 2 = 1 character, "d", giving "abc" + insertText + "d".
                string left = StringExtension.Left(textBox.Text, selectionStart);
                string selected = textBox.SelectedText;
                string right = StringExtension.Right(textBox.Text, textBox.Text.Length - left.Length - selected.Length);
                textBox.Text = left + selected + insertText + right;
                // The caret moves to just past the inserted text, which is 1 + 2 +
                // insertText.Length in that example.
                selectionStart = selectionStart + selected.Length + insertText.Length;
                textBox.SelectionStart = selectionStart;
                textBox.Focus();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Collapses the group whose name matches the first header built when intlx is 1; if no
            // row matches, nothing changes.
            Row row = dg_TxtBl.Rows.FirstOrDefault(r => (r.DataItem as ZaoJia_De_RcjTree).Mc == StringTable.StringLookup.GetString(24498));
            if (row != null)
            {
                (row as GroupRow).IsCollapsed = true;
            }
        }
    }
}
