/*
 * Code-behind for a ribbon window that keeps the given project, creates its view model with a
 * reference back to the window, and makes it the binding source. Checkbox clicks are handed to the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using C1.WPF.FlexGrid;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmTongYIXGGLFLR.xaml 的交互逻辑
    /// </summary>
    public partial class frmTongYIXGGLFLR : RibbonWindow
    {
        public XmProject_Data xmpro;
        public frmTongYIXGGLFLRViewModel vm;
        public frmTongYIXGGLFLR(XmProject_Data _xmpro)
        {
            xmpro = _xmpro;
            InitializeComponent();
            // Built after the project is stored and the controls exist, so the view model can read
            // both from the window.
            vm = new frmTongYIXGGLFLRViewModel(this);
            this.DataContext = vm;
        }

        #region 被动事件
        /// <summary>
        /// Ends the grid's pending edit when the dropdown closes, so the chosen value is committed
        /// without leaving the cell.
        /// </summary>
        private void cmbCsfl_DropDownClosed(object sender, EventArgs e)
        { dg_csfl.FinishEditing(); }

        private void IsSelected_Click(object sender, RoutedEventArgs e)
        {
            vm.ChangeIsShow_Click(sender);
        }
        #endregion
    }
}
