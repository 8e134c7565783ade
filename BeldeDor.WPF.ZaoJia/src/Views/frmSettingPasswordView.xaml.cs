/*
 * Window code-behind that hands itself and the incoming password string to a
 * frmSettingPasswordViewModel set as the data context.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Interaction logic for frmSettingPasswordView.xaml
    /// </summary>
    public partial class frmSettingPasswordView
    {
        public frmSettingPasswordViewModel vm;

        /// <summary>
        /// 保存后带回数据
        /// </summary>
        /// <param name="_strPw"></param>
        public frmSettingPasswordView(string _strPw)
        {
            InitializeComponent();
            // InitializeComponent runs first, so the view model receives a window whose XAML
            // controls already exist.
            vm = new frmSettingPasswordViewModel(this, _strPw);
            this.DataContext = vm;

        }
    }
}
