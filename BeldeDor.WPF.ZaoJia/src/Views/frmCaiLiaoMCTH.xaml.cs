/*
 * A window that keeps the caller's ucFuZhuViewModel and ZaoJia_Property, then creates
 * frmCaiLiaoMCTHViewModel with the window as its argument and binds it as DataContext. Disposing
 * the window disposes that view model.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using C1.WPF.FlexGrid;
    using Caliburn.Micro;
    using System;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using BeldeDor.WPF.ZaoJia.ViewModels;
    using BeldeDor.WPF.ZaoJia.Models;

    /// <summary>
    /// 材料弹窗
    /// frmCaiLiaoMCTH.xaml 的交互逻辑
    /// </summary>
    public partial class frmCaiLiaoMCTH : RibbonWindow, IDisposable
    {
        public frmCaiLiaoMCTHViewModel vm;
        public ucFuZhuViewModel ucfuzhuvm;
        public ZaoJia_Property dwgc;

        public frmCaiLiaoMCTH(ucFuZhuViewModel _ucfuzhuvm, ZaoJia_Property _dwgc)
        {
            InitializeComponent();
            // Both fields are assigned before the view model is created, so they are already set
            // when it receives this window.
            this.ucfuzhuvm = _ucfuzhuvm;
            this.dwgc = _dwgc;
            vm = new frmCaiLiaoMCTHViewModel(this);
            this.DataContext = vm;
        }

        public void Dispose()
        {
            // WPF does not call IDisposable.Dispose when a window closes, so the code that owns
            // the window must call this to release the view model.
            vm.Dispose();
        }
    }
}
