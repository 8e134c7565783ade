/*
 * Hosts a control whose data context is a ucFenBuJGViewModel built with a reference back to this
 * control, and keeps the owning ucGongChengView in a public field; disposing the control disposes
 * that view model.
 */
using C1.WPF.FlexGrid;
using System;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class ucFenBuJGView : UserControl, IDisposable
    {
        public ucGongChengView gongchengView;
        public ucFenBuJGViewModel vm;

        public ucFenBuJGView(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            // gongchengView is set before the view model is built, so it is already assigned when
            // the view model receives this control.
            gongchengView = _gongchengView;
            vm = new ucFenBuJGViewModel(this);
            this.DataContext = vm;
        }
        public void Dispose()
        {
            vm.Dispose();
        }
    }
}
