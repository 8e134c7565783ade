/*
 * A window for one unit project (dwgc) together with a helper view model and a type code. All
 * three are stored before frmXuanZeZGJCLViewModel is built with this window, and Dispose passes
 * disposal on to that view model.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeZGJCL.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeZGJCL : IDisposable
    {
        public frmXuanZeZGJCLViewModel      vm;
        public ucFuZhuViewModel             ucfuzhuvm;
        public ZaoJia_Property              dwgc;

        /// <summary>
        /// Taken from intlx, with a default of 1.
        /// </summary>
        public int m_intLx;
        
        public frmXuanZeZGJCL(ZaoJia_Property _dwgc, ucFuZhuViewModel _ucfuzhuvm, int intlx = 1 )
        {
            InitializeComponent();
            dwgc = _dwgc;
            ucfuzhuvm = _ucfuzhuvm;
            m_intLx = intlx;

            // Created after the fields are filled, so the window it receives already carries them.
            vm = new frmXuanZeZGJCLViewModel(this);
            this.DataContext = vm;
        }
        /// <summary>
        /// Disposes only the view model, not the window.
        /// </summary>
        public void Dispose()
        {
            vm.Dispose();
        }
    }
}
