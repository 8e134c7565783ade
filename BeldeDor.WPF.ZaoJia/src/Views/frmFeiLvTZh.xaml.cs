/*
 * Ribbon window that stores the project view and the selected CostItem3 in public fields. It
 * builds its view model from the window and binds it. listReturn is a string list created empty in
 * the constructor.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmFeiLvTZh.xaml 的交互逻辑
    /// </summary>
    public partial class frmFeiLvTZh : RibbonWindow
    {
        public ucGongChengView gongChengView;
        public CostItem3 SelZhys = null;
        public frmFeiLvTZhViewModel vm;
        public List<string> listReturn;
        public frmFeiLvTZh(ucGongChengView _gongChengView, CostItem3 _SelZhys)
        {
            InitializeComponent();
            listReturn = new List<string>();
            this.gongChengView = _gongChengView;
            this.SelZhys = _SelZhys;
            vm = new frmFeiLvTZhViewModel(this);
            this.DataContext = vm;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Emptying listReturn before closing leaves the caller with no strings when the window
            // is closed through this button.
            listReturn.Clear();
            this.Close();
        }
    }
}
