/*
 * Code-behind for a ribbon window that stores the project view, a library type value and an empty
 * id list, then gives itself to a frmRCJPLHShViewModel used as the data context.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;

using BeldeDor.WPF.ZaoJia.ViewModels;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// RcjReplaceView.xaml 的交互逻辑
    /// </summary>
    public partial class RcjReplaceView : RibbonWindow
    {
        #region === 变量申明
        /// <summary>
        /// 工程
        /// </summary>
        public ucGongChengView gongchengView;

        /// <summary>
        /// 标准库（2：定额库，3：工程辅助）
        /// </summary>
        public int intLx;

        /// <summary>
        /// ysid_bgl
        /// </summary>
        public List<int> listYsid;


        public frmRCJPLHShViewModel vm;
        #endregion
        public RcjReplaceView(ucGongChengView _gongchengView, int _intlx)
        {
            InitializeComponent();

            this.intLx = _intlx;

            this.gongchengView = _gongchengView;
            this.listYsid = new List<int>();

            // Built after intLx, gongchengView and listYsid are assigned, so they are already set
            // if the view model reads them through this window.
            vm = new frmRCJPLHShViewModel(this);
            this.DataContext = vm;
        }

    }
}
