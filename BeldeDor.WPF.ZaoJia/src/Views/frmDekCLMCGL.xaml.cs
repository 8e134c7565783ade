/*
 * Hosts a window that passes itself to its view model, which then serves as the data context;
 * disposing the window disposes that view model.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmDekCLMCGL.xaml 的交互逻辑
    /// </summary>
    public partial class frmDekCLMCGL:RibbonWindow, IDisposable
    {
        public frmDekCLMCGLViewModel vm;
        public ZaoJia_Property dwgc;
        //0为listview，2为fg
        public int intLx;

        public frmDekCLMCGL(ZaoJia_Property _dwgc)
        {
            InitializeComponent();
            dwgc = _dwgc;
            // dwgc is assigned first, so it is already set if the view model reads it from the
            // window while being constructed.
            vm = new frmDekCLMCGLViewModel(this);
            this.DataContext = vm;
        }
        #region IDisposable Members

        public void Dispose()
        {
            vm.Dispose();
        }
        #endregion
    }
}
