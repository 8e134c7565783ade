/*
 * Lets the user pick two files, each through its own open-file dialog, and hands the chosen paths
 * back to the caller through two public fields. The first button lists only .xls files and the
 * second only .xlsx files. OK checks both text boxes before copying the paths and closing. Exit
 * closes without copying, so the caller reads the fields after the window closes and finds them
 * empty on cancel.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class frmSelPDFEXCEL : RibbonWindow
	{
		/// <summary>
		/// Both result fields stay empty unless OK passes both checks.
		/// </summary>
		public string m_strExcelPath = string.Empty;
		public string m_strPdfPath = string.Empty;
		
		/// <summary>
		/// intLx 1 (the default) picks the first window title, and any other value picks the
		/// second.
		/// </summary>
		public frmSelPDFEXCEL(int intLx = 1)
		{
			InitializeComponent();
			// Insert code required on object creation below this point.
			
			if (intLx == 1)
				this.ApplicationName = "选择日结表和明细表";
			else
				this.ApplicationName = "选择工日日结表和工日明细表";
		}

        private void btnSelExcel_Click(object sender, RoutedEventArgs e)
        {
            var opf = new Microsoft.Win32.OpenFileDialog();
            opf.Filter = "EXCEL|*.xls";
            // ShowDialog returns a nullable bool that is false when the dialog is cancelled, so
            // the text box keeps its earlier value.
            if (opf.ShowDialog().Value)
            {
                this.txtExcel.Text = opf.FileName;
            }
        }

        private void btnSelPdf_Click(object sender, RoutedEventArgs e)
        {
            var opf = new Microsoft.Win32.OpenFileDialog();
            opf.Filter = "EXCEL|*.xlsx";
            if (opf.ShowDialog().Value)
            {
                this.txtPdf.Text = opf.FileName;
            }
        }

        /// <summary>
        /// The checks run in order and the first empty box ends the handler, so the fields are
        /// written only when both boxes hold text.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtExcel.Text))
            {
                MessageBox.Show("日结表文件不能为空!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (string.IsNullOrEmpty(this.txtPdf.Text))
            {
                MessageBox.Show("明细表文件不能为空!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            m_strExcelPath = this.txtExcel.Text;
            m_strPdfPath = this.txtPdf.Text;
            this.Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
	}
}
