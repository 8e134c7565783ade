/*
 * Opens a ribbon window for a ucGongChengView: it keeps that view in a public field, then builds a
 * ZhysSelectViewModel from the window itself and makes it the data context.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Controls.Ribbon;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// CostTypeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostTypeWindow : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public ZhysSelectViewModel vm;
        public CostTypeWindow(ucGongChengView _gongchengView)
        {
            // Assigned before the view model is constructed, so the field is already set when the
            // view model receives this window.
            gongchengView = _gongchengView;
            InitializeComponent();
            vm = new ZhysSelectViewModel(this);
            DataContext = vm;
        }
    }
}
