/*
 * Wraps a check window around frmCheckJssViewModel and keeps the calling project view for it to
 * use. The constructor prepares the grid with cell-range selection and a number-showing cell
 * factory. Loading the window then fills it through the view model.
 */
using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// View interaction logic for the frmCheckJss class.
    /// </summary>
    public partial class frmCheckJss : RibbonWindow
    {
        public frmCheckJssViewModel vm =null;
        public ucGongChengView gongChengView = null;
        public List<int> listYsid = null;
        public frmCheckJss(ucGongChengView _gongChengView)
        {
            InitializeComponent();
            this.gongChengView = _gongChengView;
             vm = new frmCheckJssViewModel(this);
            this.DataContext =vm;
            dg_qd.SetFgDefaultShowNum(C1.WPF.FlexGrid.SelectionMode.CellRange);
            dg_qd.CellFactory = new ShowNumCellFactory();
        }

        /// <summary>
        /// Runs after the constructor, so vm is already set when XianShiDyQd is called.
        /// </summary>
        private void frmCheckJss_Loaded(object sender, RoutedEventArgs e)
        {
            this.vm.XianShiDyQd();
        }
    }
}
