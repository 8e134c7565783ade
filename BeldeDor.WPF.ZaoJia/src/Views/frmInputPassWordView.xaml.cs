/*
 * Password-entry window: the constructor passes the initial password to a new view model bound as
 * DataContext, and GetResult returns that view model's m_BolIsOk flag to the caller.
 */
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 设置密码界面
    /// </summary>
    public partial class frmInputPassWordView : RibbonWindow
    {
        private frmInputPassWordViewModel vm;
        public frmInputPassWordView(string _strInitialPassWord)
        {
            InitializeComponent();
            vm = new frmInputPassWordViewModel(this, _strInitialPassWord);
            this.DataContext = vm;
        }
		public bool GetResult()
		{
			return vm.m_BolIsOk;
		}
	}
}
