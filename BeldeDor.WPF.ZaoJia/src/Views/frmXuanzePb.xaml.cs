/*
 * Ribbon window that stores the passed id and default number in public fields, then builds its
 * view model from itself and binds it. The view model's LoadForm runs on Loaded and again on
 * ContentRendered. bolXianShi becomes true only after the Loaded call, and the OK button just
 * closes the window.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using ActiproSoftware.Windows.Controls.Ribbon;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.ViewModels;

    /// <summary>
    /// frmXuanzePb.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanzePb : RibbonWindow
    {
        public frmXuanzePbViewModel vm;
        public string m_StrDEKID = string.Empty;
        public bool m_BolOK;
        public string m_StrReturn = string.Empty;
        public string StrHasShow = string.Empty;
        public bool bolXianShi;
        public DeRcjDetail m_De_RcjMx = new DeRcjDetail();
        public string m_StrMRBH = string.Empty;
        /// <summary>
        /// m_IntLX starts at 1, and nothing in this class changes it.
        /// </summary>
        public int m_IntLX = 1;

        /// <summary>
        /// 工料弹出选中配比
        /// </summary>
        /// <param name="strdekid">工料ddex</param>
        /// <param name="strMrbh">定额选择的默认配比编号</param>
        public frmXuanzePb(string strdekid, string strMrbh)
        {
            this.InitializeComponent();
            this.StrHasShow = "";
            this.m_StrDEKID = strdekid;
            // Both strings are stored before the view model is built, so they already hold the
            // passed values when it receives this window.
            this.m_StrMRBH = strMrbh;
            this.vm = new frmXuanzePbViewModel(this);
            this.DataContext = this.vm;
            this.m_BolOK = false;
            this.bolXianShi = false;
        }

        private void frmXuanzePb1_Loaded(object sender, RoutedEventArgs e)
        {
            this.vm.LoadForm();
            // Set only after LoadForm returns, so it is still false while that first load runs.
            this.bolXianShi = true;
        }

        private void frmXuanzePb1_ContentRendered(object sender, EventArgs e)
        {
            // LoadForm runs again here, after the Loaded handler has already called it once.
            this.vm.LoadForm();     
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            // Closing changes none of the result fields. In this class m_BolOK is only ever set to
            // false.
            base.Close();
        }
    }
}
