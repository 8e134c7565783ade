/*
 * Code-behind for a ribbon window bound to a frmQingDanTZGLViewModel, which is built from this
 * window after the given ZaoJia_Property is stored. Disposing the window disposes that view model.
 */
using System;



using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using C1.WPF.PropertyGrid;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Galleries;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmQingDanTZhGL : RibbonWindow,IDisposable
    {

        public frmQingDanTZGLViewModel vm;
        public ZaoJia_Property dwgc;

        public frmQingDanTZhGL(ZaoJia_Property _dwgc)
        {
            InitializeComponent();
            // Stored before the view model is created, so it is available through the window.
            dwgc =_dwgc;
             this.vm = new frmQingDanTZGLViewModel(this);            
            this.DataContext = this.vm;
        }

        public void Dispose()
        {
            // Closing the window does not call Dispose, so the owner must call it. Each call goes
            // straight to vm.Dispose.
            vm.Dispose();
        }
    }
}
