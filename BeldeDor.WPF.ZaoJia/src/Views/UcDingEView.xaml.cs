/*
 * Code-behind that creates its view model with itself and a type value, makes that model the data
 * context, and forwards disposal to it. The parent view is kept in a public field next to the
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.DingE;
using Point = System.Windows.Point;
using C1.WPF;
using System.Windows.Threading;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucDingEView.xaml 的交互逻辑
    /// </summary>
    public partial class ucDingEView : UserControl, IDisposable
    {
        public ucGongChengView gongchengView;

        public ucDingEViewModel vm;

        /// <summary>
        /// The parent view is stored before the view model is built, so the field is already set
        /// when the model receives this control.
        /// </summary>
        public ucDingEView(ucGongChengView _gongchengView,int IntLX)
        {
            InitializeComponent();
            gongchengView = _gongchengView;

            vm = new ucDingEViewModel(this,IntLX);

            this.DataContext = vm;
        }

        /// <summary>
        /// This constructor creates no view model and sets no data context, so vm stays null.
        /// </summary>
        public ucDingEView()
        {
            InitializeComponent();
        }

        private void chkHh_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Only the view model is disposed; the data context is left in place.
        /// </summary>
        public void Dispose()
        {
            vm.Dispose();
        }
    }
}
