/*
 * Hosts a ribbon window that keeps the ucGongChengView it was opened from and binds to an
 * frmXuanzeJpclViewModel built around the window itself. One handler reloads the view model's form
 * with a true flag. The other commits the pending cell edit in ProcessGrid when the user moves
 * between rows with the arrow keys.
 */
using System.Windows;
using System.Windows.Input;

using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows.Controls;

using System;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Common.Controls;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class ProcessItemSelectWindow : RibbonWindow
    {
        #region 参数声明
        public ucGongChengView gongchengView;
        public frmXuanzeJpclViewModel ViewModel;
        private UndoRedoData olddat;
        #endregion

        Func.QtxmFunctions qtxmCom = new Func.QtxmFunctions();
        private string currentXmmc;

        public ProcessItemSelectWindow(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            // Stored before the view model is built, so the view model's constructor, which
            // receives this window, can already reach the view through it.
            gongchengView = _gongchengView;
            
            ViewModel = new frmXuanzeJpclViewModel(this);
            this.DataContext = ViewModel;
        }

        //是否存材
        private void CunCai(object sender, RoutedEventArgs e)
        {
            // The true argument is the only difference from a plain reload; the handler adds
            // nothing beyond it.
            ViewModel.LoadForm(true);
        }

        private void dg_jgcl_KeyUp(object sender, KeyEventArgs e)
        {
            // Up and Down move the grid to another row, so the cell being edited is committed here
            // rather than left open in the row just left.
            if (e.Key == Key.Down || e.Key == Key.Up)
                ProcessGrid.FinishEditing();
        }
    }
}
