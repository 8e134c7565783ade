/*
 * Hosts a template picker. The constructor puts a new ucMobanGJView inside TemplateGrid and binds
 * a frmXuanZeMBGJViewModel that receives this window. The Loaded handler then sets up that view
 * from fields the caller assigns beforehand: TemplateType picks which of three option buttons
 * starts checked, and TabMode picks which of the two tabs stays visible.
 */
using ActiproSoftware.Windows.Controls.Editors;
using Beldedor.Lock;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Stimulsoft.Report.Export;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// TemplateSelectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TemplateSelectWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {


        public int TabMode;
        public string SelectedName;

        #region 声明变量
        /// <summary>
        /// Static, so the value is shared by every instance and carries over between openings.
        /// Values other than 1, 2 or 3 leave the option buttons unchanged.
        /// </summary>
        public static int TemplateType;
        public bool IsToProjectSelected;
        private bool the_bus_ok;
        #endregion

        public ucFenBuFxView DivisionView = null;

        public ucMobanGJView MobanGjView = null;
        public frmXuanZeMBGJViewModel ViewModel = null;
        public bool IsOk = false;

        /// <summary>
        /// The grid is cleared before the add, so MobanGjView becomes its only child. The view
        /// model is created only after that view exists.
        /// </summary>
        public TemplateSelectWindow(ucFenBuFxView _fbfxview)
        {

            DivisionView = _fbfxview;
            InitializeComponent();
            MobanGjView = new ucMobanGJView();
            TemplateGrid.Children.Clear();
            TemplateGrid.Children.Add(MobanGjView);
            ViewModel = new frmXuanZeMBGJViewModel(this);
            DataContext = ViewModel; 
            IsOk = false;
        }


        #region 写方法

        #region 窗体初始化

        //窗体初始化
        private void TemplateSelectWindow_Init()
        {

            the_bus_ok = false;
            switch (TemplateType)
            {
               
                case 1:
                    MobanGjView.OptMBAll.IsChecked = true;
                    break;
                case 2:
                    MobanGjView.OptMBGM.IsChecked = true;
                    break;
                case 3:
                    MobanGjView.OptMBMM.IsChecked = true;
                    break;
            }
            this.ApplicationName = "鲁班工料机 呼和浩特公路版";
            // TabMode 1 selects the second tab and hides tabitemmb. Any other value selects the
            // first tab, hides tabitemgj and calls XianShiMBLX on the view model.
            if (this.TabMode == 1)
            {
                MobanGjView.TabMbGj.SelectedIndex = 1;
                MobanGjView.tabitemmb.Visibility = Visibility.Collapsed;
            }
            else
            {
                MobanGjView.TabMbGj.SelectedIndex = 0;
                this.MobanGjView.tabitemgj.Visibility = Visibility.Collapsed;
                ViewModel.XianShiMBLX();
            }

            this.ShowCostOptions();
        }


        public void ShowCostOptions()
        {

        }


        #endregion


        #endregion

        #region 页面控件作用

        #region 窗体加载时

        /// <summary>
        /// Initialisation runs on Loaded rather than in the constructor, so TabMode and
        /// TemplateType set after construction still take effect.
        /// </summary>
        private void TemplateSelectWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.TemplateSelectWindow_Init();

        }


        #endregion
        #endregion
    }
}
