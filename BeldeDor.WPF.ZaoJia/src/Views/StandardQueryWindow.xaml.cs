/*
 * Code-behind for a ribbon window that creates a frmBiaoZhunKCXViewModel with itself as owner and
 * binds it as the data context. The window's load, tab-change and content-rendered events are
 * passed on to that view model. Its public fields can be read and set by any code that holds the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// StandardQueryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StandardQueryWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public frmBiaoZhunKCXViewModel vm;
        public ucGongChengView ucgc;

        public string m_StrDEKID = string.Empty;
        public int m_IntQdLX;
        public int m_IntYSS;
        public int m_ChaXunLX = 0;
        public string m_StrMCFilter = string.Empty;
        public bool m_BolOK;
        //读取回来的确认返回数据
        public string m_StrReturn = string.Empty;
        public DeRcjDetail m_RcjMxReturn = null;
        public string StrHasShow = string.Empty;
        public bool bolXianShi = false;

        /// <summary>
        /// m_BolOK and bolXianShi start false for every new window, and the view model receives
        /// this window instance.
        /// </summary>
        public StandardQueryWindow(ucGongChengView _ucgc)
        {
            InitializeComponent();
            StrHasShow = "";
            ucgc = _ucgc;
            vm = new frmBiaoZhunKCXViewModel (this);
            this.DataContext = vm;
            m_BolOK = false;
            bolXianShi = false;
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            vm.LoadForm();
            // Set only after LoadForm has run, so TabControl_SelectionChanged ignores tab changes
            // raised while the form is still loading.
            bolXianShi = true;
            TextMC.Focus();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm == null) return;
            if (bolXianShi == false) return;
            vm.TabChaned(TabBzk.SelectedIndex);
        }

        private void RibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            // ContentRendered fires after Loaded, once the content is first drawn, so
            // DingWeiRecord runs on a form that is already shown.
            vm.DingWeiRecord();
        }
    }
}
