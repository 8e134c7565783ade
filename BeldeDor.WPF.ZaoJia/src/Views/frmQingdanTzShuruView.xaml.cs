using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmQingdanTzShuruView.xaml 的交互逻辑
    /// </summary>
    public partial class frmQingdanTzShuruView
    {
        /// <summary>
        /// 清单调整数据输入vm
        /// </summary>
        public frmQingdanTzShuruViewModel vm;
        /// <summary>
        /// 工程Vm
        /// </summary>
        public ucGongChengViewModel gcvm;
        /// <summary>
        /// 辅助Vm
        /// </summary>
        public ucFuZhuViewModel ucfuzhuvm;
        /// <summary>
        /// 窗体类型，1联动，2非联动
        /// </summary>
        public int intLx;

        /// <summary>
        /// 清单调整数据输入构造函数
        /// </summary>
        /// <param name="_gcvm">工程Vm</param>
        /// <param name="_ucfuzhuvm">辅助Vm</param>
        public frmQingdanTzShuruView(ucGongChengViewModel _gcvm, ucFuZhuViewModel _ucfuzhuvm)
        {
            InitializeComponent();
            this.gcvm = _gcvm;
            this.ucfuzhuvm = _ucfuzhuvm;
            // intLx is copied from the auxiliary view before the view model is built, so the view
            // model sees it; ucfuzhuvm must be non-null here.
            this.intLx = ucfuzhuvm.AuxiliaryView.intLx;
            // The view model receives this window and reads vm, gcvm, ucfuzhuvm and intLx from it,
            // so those fields are assigned first.
            this.vm = new frmQingdanTzShuruViewModel(this);
            this.DataContext = vm;
        }
    }
}
