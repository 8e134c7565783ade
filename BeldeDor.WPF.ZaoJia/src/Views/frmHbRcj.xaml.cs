using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmHbRcj.xaml 的交互逻辑
    /// </summary>
    public partial class frmHbRcj : RibbonWindow
    {
        public frmHbRcjViewModel vm;
        /// <summary>
        /// The window starts as not confirmed; the view model is expected to set this to true on
        /// OK.
        /// </summary>
        public bool m_BolOk = false;
        public frmHbRcj(List<RcjRecord> _ListRcj)
        {
            InitializeComponent();
            m_BolOk = false;
            vm = new frmHbRcjViewModel(this,_ListRcj);
            this.DataContext = vm;
        }
        private void CheckBox_Click1(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // Mode 1 handles the select column; the Tag carries the row's ClID.
            vm.ChuliOneRcj(1,chk.Tag.ToString());
        }
        private void Check1_Click1(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // Mode 2 handles the keep column, using the same ClID key from the Tag.
            vm.ChuliOneRcj(2,chk.Tag.ToString());
        }
    }
}
