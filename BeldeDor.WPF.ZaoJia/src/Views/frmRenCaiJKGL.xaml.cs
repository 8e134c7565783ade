/*
 * Ribbon window that keeps a ZaoJia_Property and a type number, then builds a
 * frmRenCaiJKGLViewModel from itself as the data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using C1.WPF.FlexGrid;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmRenCaiJKGL.xaml 的交互逻辑
    /// </summary>
    public partial class frmRenCaiJKGL : RibbonWindow, IDisposable
    {
        #region ====变量申明    

        public frmRenCaiJKGLViewModel vm;

        public ZaoJia_Property dwgc;
        public int intLx;
        #endregion
        public frmRenCaiJKGL(ZaoJia_Property _dwgc, int _intLx)
        {
            InitializeComponent();
            this.dwgc = _dwgc;
            this.intLx = _intLx;

            vm = new frmRenCaiJKGLViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// Releases resources by passing disposal on to the view model made in the constructor. The
        /// window does not create another one, so call this only once the window is finished with.
        /// </summary>
        public void Dispose()
        {
            vm.Dispose();
        }

    }


}
