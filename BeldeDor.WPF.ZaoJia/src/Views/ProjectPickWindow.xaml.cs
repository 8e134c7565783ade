/*
 * Opens a ribbon window that receives a ucGongChengView and an integer, keeps both in public
 * fields, and then hands the window to a new ImportProjectViewModel that becomes its data context.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ProjectPickWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectPickWindow : RibbonWindow
    {
        private ImportProjectViewModel vm;
        public ucGongChengView gongchengView;
        /// <summary>
        /// Holds the intLx constructor argument unchanged; nothing in this class reads it.
        /// </summary>
        public int m_intLx;
        public ProjectPickWindow(ucGongChengView _gongchengView, int intLx)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            m_intLx = intLx;
            // Both fields are filled before this point, so the view model sees the caller's view
            // and the integer when it gets this window.
            vm = new ImportProjectViewModel(this);
            DataContext = vm;
        }
    }
}
