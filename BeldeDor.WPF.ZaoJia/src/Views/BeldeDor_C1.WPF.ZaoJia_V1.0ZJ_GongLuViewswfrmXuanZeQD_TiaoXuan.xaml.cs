/*
 * Ribbon window that stores the calling project view and an empty selection list, then builds
 * frmXuanZeQDViewModel_TiaoXuan from the window, the project property, the integer type value and
 * the id list, and binds it as data context. The model reaches the project view and selection list
 * through the window it receives.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Stimulsoft.Report;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeQD_TiaoXuan.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeQD_TiaoXuan : RibbonWindow
    {

        private frmXuanZeQDViewModel_TiaoXuan Vm;
        public List<CostItem3> listSelected;
        public string m_strReportName = string.Empty;
        public ucGongChengView gongchengView;
        public frmXuanZeQD_TiaoXuan(ucGongChengView _gongchengView, ZaoJia_Property _gc, int intLX, List<int> YsidList)
        {
            InitializeComponent();

            // Set before the view model is built, so the model can reach the project view through
            // the window.
            gongchengView = _gongchengView;
            listSelected = new List<CostItem3>();
            Vm = new frmXuanZeQDViewModel_TiaoXuan(this, _gc, intLX, YsidList);
            this.DataContext = Vm;
       }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            bool f = (sender as CheckBox).IsChecked.Value;
        }
        
       
    }
}
