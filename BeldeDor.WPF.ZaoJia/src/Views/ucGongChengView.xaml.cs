/*
 * Root project control: it creates a ucGongChengViewModel from the main window and itself and
 * binds to it.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucGongChengView.xaml 的交互逻辑
    /// </summary>
    public partial class ucGongChengView : UserControl, IDisposable
    {
        public ucGongChengViewModel vm;
        public ucGongChengView(MainWindowView m)
        {
            InitializeComponent();
            vm = new ucGongChengViewModel(m, this);
            this.DataContext = vm;
        }

        public void Dispose()
        {
            if (vm != null)
                vm.Dispose();
            // Clearing vm makes a second Dispose skip the view model, and ReleaseMem.DestoryMem is
            // then called on the control.
            vm = null;
            ReleaseMem.DestoryMem(this, 0);
        }
    }
}
