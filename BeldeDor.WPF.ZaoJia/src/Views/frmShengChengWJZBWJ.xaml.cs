/*
 * Window that stores a project and a region, builds its view model from itself and the region, and
 * uses it as the binding source; btnClose_Click only closes it.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmShengChengWJZBWJ.xaml 的交互逻辑
    /// </summary>
    public partial class frmShengChengWJZBWJ : RibbonWindow
    {
        public BeldeDor.WPF.ZaoJia.Models.XmProject_Data XmProject;                 //项目
        string m_strDiqu=string.Empty;                                              //地区信息
        public frmShengChengWJZBWJViewModel ViewModel;
        /// <summary>
        /// 构造函数
        /// </summary>
        public frmShengChengWJZBWJ(BeldeDor.WPF.ZaoJia.Models.XmProject_Data _XmProject,string _strDiQu)
        {
            InitializeComponent();
            this.XmProject = _XmProject;
            // Set before the view model is created because its value is passed into the view
            // model's constructor.
            this.m_strDiqu = _strDiQu;
            ViewModel = new frmShengChengWJZBWJViewModel(this,m_strDiqu);
            // Assigned last, so bindings resolve against a view model whose window fields are
            // already set.
            this.DataContext = ViewModel;           
        }

        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
