/*
 * Ribbon window that keeps the caller's ucFuZhuViewModel and ZaoJia_Property in public fields,
 * builds its view model from itself and binds it as data context. Disposing the window disposes
 * that view model.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmCaiLiaoMCGL.xaml 的交互逻辑
    /// </summary>
    public partial class frmCaiLiaoMCGL : RibbonWindow, IDisposable
    {
        public frmCaiLiaoMCGLViewModel vm;
        public ucFuZhuViewModel ucfuzhuvm;
        public ZaoJia_Property dwgc;

        public frmCaiLiaoMCGL(ucFuZhuViewModel _ucfuzhuvm, ZaoJia_Property _dwgc)
        {
            this.InitializeComponent();
            this.ucfuzhuvm = _ucfuzhuvm;
            // Both fields are set before the view model is built, so they already hold the passed
            // values when it receives this window.
            this.dwgc = _dwgc;
            this.vm = new frmCaiLiaoMCGLViewModel(this);
            this.DataContext = this.vm;
        }

        public void Dispose()
        {
            this.vm.Dispose();
        }
    }
}
