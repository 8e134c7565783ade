/*
 * Window code-behind that stores the project view and binds a private frmShangPingTKBCFViewModel,
 * built from this window, as the data context.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 窗口：商品砼抬款比较
    /// </summary>
    public partial class frmShangPingTKBCF
    {
        /// <summary>
        /// 工程窗体
        /// </summary>
        public ucGongChengView gongchengView;
        private frmShangPingTKBCFViewModel vm;

        /// <summary>
        /// 窗口：商品砼抬款比较
        /// </summary>
        /// <param name="_gongchengView">当前工程窗口</param>
        public frmShangPingTKBCF(ucGongChengView _gongchengView)
        {
            // Assigned before InitializeComponent and before the view model is built, so the field
            // is already set if either step reads it.
            gongchengView = _gongchengView;
            InitializeComponent();

            vm = new frmShangPingTKBCFViewModel(this);
            this.DataContext = vm;
        }
    }
}
