/*
 * Sets up the bid list comparison window. The constructor stores the project view, the project and
 * the check mode before it creates the view model with this window and the given cost file.
 * Because of that order, those fields are already set when the view model receives this window.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using BeldeDor.WPF.ZaoJia.ViewModels;
using C1.WPF.FlexGrid;
using Newtonsoft.Json;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// View interaction logic for the frmCompareQDKZJ class.
    /// </summary>
    public partial class frmCompareQDKZJ : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
           private frmCompareQDKZJViewModel vm =null;
           #region 公共变量
        public BeldeDor.WPF.ZaoJia.Views.ucGongChengView m_ucgc = null;
        public int intlx = 1;     //   1.报价清单单个工程检查，2.报价单个工登部检查
        public XmProject_Data m_xmpro = null;
        #endregion

        /// <summary>
        /// 参数设置
        /// </summary>
        public frmCompareQDKZJ(BeldeDor.WPF.ZaoJia.Views.ucGongChengView ucgc
            , BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property gc, XmProject_Data _xmpro, int _intlx)
        {
            // This default is replaced by _intlx below; mode 1 checks a single project's bid list.
            intlx = 1;
            InitializeComponent();
            m_ucgc = ucgc;
            m_xmpro = _xmpro;
            intlx = _intlx;
            vm = new frmCompareQDKZJViewModel(this, gc);
            this.DataContext = vm;
         }
    }
}
