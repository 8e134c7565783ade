/*
 * Excel import window that keeps the caller's project view and hands itself to a new view model
 * bound as DataContext. dwgc and intLX keep their defaults here.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Excel解析
    /// </summary>
    public partial class frmJieShouExcelTSCL : RibbonWindow
    {
		private frmJieShouExcelTSCLViewModel vm;
		public ZaoJia_Property dwgc;
		public int intLX;
		public ucGongChengView gongchengView;
        public frmJieShouExcelTSCL(ucGongChengView _gongchengView)
        {
            InitializeComponent();
			this.gongchengView = _gongchengView;
            vm = new frmJieShouExcelTSCLViewModel(this);
            this.DataContext = vm;
        }
    }
}
