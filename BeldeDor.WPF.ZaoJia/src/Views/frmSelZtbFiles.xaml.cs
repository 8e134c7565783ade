/*
 * Lets the user pick a pair of files for import and checks that their extensions belong together
 * before returning the paths. The construction-time list of ZtbFilter entries feeds the filter of
 * each file dialog and the pairing check on OK. The last picked paths are kept in static fields,
 * so a new instance of the window starts with the previous choices filled in. OK copies the two
 * paths into public fields and closes, and Exit closes without copying.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class frmSelZtbFiles : RibbonWindow
	{
        /// <summary>
        /// These are written only by a successful OK, so a caller that finds them empty knows the
        /// window was cancelled.
        /// </summary>
        public string m_strZbPath = string.Empty;
        public string m_strTbPath = string.Empty;
        /// <summary>
        /// Loaded once per window in the constructor and read by both dialogs and by btnOk_Click.
        /// </summary>
        private List<ZtbFilter> m_CurrentZtbFilters = null;
        /// <summary>
        /// Static, so shared by every instance and kept after the window closes. Only a completed
        /// file dialog sets it, not OK.
        /// </summary>
        private static string zbFilePath = null;
        private static string tbFilePath = null;
		
		public frmSelZtbFiles()
		{
			InitializeComponent();
			// Insert code required on object creation below this point.
            m_CurrentZtbFilters = GcFuctionHelper.GetZtbFilters();

            // Restores the previous selection so the user can confirm it without browsing again.
            if (!string.IsNullOrEmpty(zbFilePath))
            {
                this.txtZb.Text = zbFilePath;
            }
            if (!string.IsNullOrEmpty(tbFilePath))
            {
                this.txtTb.Text = tbFilePath;
            }
		}

        private void btnSelExcel_Click(object sender, RoutedEventArgs e)
        {
            var opf = new Microsoft.Win32.OpenFileDialog();
            // The helper is called with 1 here and 2 for the second file, so each dialog gets its
            // own pattern.
            string filter = GcFuctionHelper.GetOpenDialogFilter(m_CurrentZtbFilters, 1);
            // The same pattern is offered under two labels in the filter string.
            opf.Filter = "EXCEL|" + filter + "|ALL|" + (filter ?? "");
            if (opf.ShowDialog().Value)
            {
                this.txtZb.Text = opf.FileName;
                zbFilePath = opf.FileName;
            }
        }

        private void btnSelPdf_Click(object sender, RoutedEventArgs e)
        {
            var opf = new Microsoft.Win32.OpenFileDialog();
            string filter = GcFuctionHelper.GetOpenDialogFilter(m_CurrentZtbFilters, 2);
            opf.Filter = "PDF|" + filter + "|ALL|" + (filter ?? "");
            if (opf.ShowDialog().Value)
            {
                this.txtTb.Text = opf.FileName;
                tbFilePath = opf.FileName;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtZb.Text))
            {
                MessageBox.Show("导入施工预算文件不能为空!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (string.IsNullOrEmpty(this.txtTb.Text))
            {
                MessageBox.Show("导入图形文件不能为空!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Path.GetExtension keeps the leading dot, so "a.XLS" gives ".XLS". The comparison
            // ignores case, and when several entries match, FirstOrDefault takes the first.
            ZtbFilter curZbFilter = m_CurrentZtbFilters.FirstOrDefault(iZbf => iZbf.ZbFilter.ToLower().Equals(Path.GetExtension(this.txtZb.Text).ToLower(), StringComparison.OrdinalIgnoreCase));
            // If the first file's extension matches no entry, the pairing check is skipped and any
            // second file is accepted.
            if (curZbFilter != null)
            {
                // The second file passes when its extension equals either the entry's TbFilter or
                // its KzjFilter, ignoring case. Any other extension shows a message and keeps the
                // window open.
                if (curZbFilter.TbFilter.Equals(Path.GetExtension(this.txtTb.Text), StringComparison.OrdinalIgnoreCase) ||
                    curZbFilter.KzjFilter.ToLower().Equals(Path.GetExtension(this.txtTb.Text).ToLower(), StringComparison.OrdinalIgnoreCase))
                { }
                else
                {
                    MessageBox.Show("图形文件不匹配，请重新选择!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            m_strZbPath = this.txtZb.Text;
            m_strTbPath = this.txtTb.Text;
            this.Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
	}
}
