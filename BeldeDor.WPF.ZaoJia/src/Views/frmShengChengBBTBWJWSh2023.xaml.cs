/*
 * Window that holds a project, a region string and a flag, and hands itself to a view model that
 * becomes its binding source. The constructor stores all three values before creating the view
 * model, so they are already set on the window it receives. The two static path fields are shared
 * by every instance.
 */
using System.Windows.Controls;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmShengChengBBTBWJWSh2023.xaml 的交互逻辑
    /// </summary>
    public partial class frmShengChengBBTBWJWSh2023 : RibbonWindow
    {
        public frmShengChengBBTBWJWSh2023ViewModel ViewModel;
        /// <summary>
        /// Static, so a value assigned through any instance or through the type is seen by all
        /// later windows.
        /// </summary>
        public static string m_strZbTempPath = string.Empty;                 // 工程造价临时文件目录
        public static string m_strZbPath = string.Empty;                     // 打开费用文件的路径
        // File-name suffixes and category captions of the bid file; hidden texts, each its own name.
        public const string m_strXMMC = "m_strXMMC";
        public const string m_strXMMCKZJ = "m_strXMMCKZJ";
        public const string m_strYiLei = "m_strYiLei";
        public const string m_strErLei = "m_strErLei";
        public const string m_strSanLei = "m_strSanLei";
        public BeldeDor.WPF.ZaoJia.Models.XmProject_Data XmProject;           //项目
        public bool IsKzjMode = false;                                       //是否是扩展级项目
        private string m_strDiqu = string.Empty;                             //地区信息

        #region 构造函数
        /// <summary>
        /// 构造帮助
        /// </summary>
        public frmShengChengBBTBWJWSh2023(XmProject_Data _XmProject,string _strDiQu,bool _bolKzj=false)
        {
            InitializeComponent();
            this.XmProject = _XmProject;
            this.IsKzjMode = _bolKzj;
            this.m_strDiqu = _strDiQu;
            // The window passes itself and the region; the fields assigned just above are
            // reachable by the view model through that reference.
            ViewModel = new frmShengChengBBTBWJWSh2023ViewModel(this,m_strDiqu);
            this.DataContext = ViewModel;
        }
        #endregion
    }
}
