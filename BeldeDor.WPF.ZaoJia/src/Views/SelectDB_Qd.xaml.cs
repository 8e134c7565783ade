/*
 * Picker that fills a combo box with the given names and records the chosen one in SelectedDbName
 * when Confirm is pressed; the caller reads that field after the window closes.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// SelectDBQD.xaml 的交互逻辑
    /// </summary>
    public partial class SelectDBQD : RibbonWindow
    {
        /// <summary>
        /// Stays empty after Cancel, after closing the window directly, or when Confirm is pressed
        /// with no selection.
        /// </summary>
        public string SelectedDbName;
        public   SelectDBQD(List<string> DwgcMc)
        {
            InitializeComponent();

            #region 初始化项目名称信息
            DbNameCombo.Items.Clear();
            foreach (string item in DwgcMc)
            {
                DbNameCombo.Items.Add(item);
            }
            #endregion

           SelectedDbName = "";
        }
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The null check keeps Confirm without a selection from throwing.
            if (DbNameCombo.SelectedValue!=null) SelectedDbName = this.DbNameCombo.SelectedValue.ToString();
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
