/*
 * Code-behind that creates its own ucQingDanViewModel from itself and a type flag, binds it as
 * DataContext and keeps the parent ucGongChengView; the check-box click and Dispose both forward
 * to that view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common.Controls;
using Microsoft.Win32;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucQingDanView.xaml 的交互逻辑
    /// </summary>
    public partial class ucQingDanView : UserControl, IDisposable
    {
        public ucGongChengView gongchengview;

        /// <summary>
        /// 清单查询
        /// </summary>
        public ucQingDanViewModel vm;
        public ucQingDanView(ucGongChengView _gongchengview,int IntLX)
        {
            this.InitializeComponent();
            this.gongchengview = _gongchengview;
            vm = new ucQingDanViewModel(this, IntLX);
           
            this.DataContext = vm;
        }

        /// <summary>
        /// This constructor leaves vm null, so Dispose and CheckBox_Click work only after the
        /// two-argument constructor.
        /// </summary>
        public ucQingDanView()
        {
            this.InitializeComponent();
        }

        public void Dispose()
        {
            vm.Dispose();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var b = ((sender as CheckBox).IsChecked.Value);
            vm.SelChildren(b);
        }
    }
}
