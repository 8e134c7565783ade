/*
 * Code-behind for a ribbon window that stores the project view model, the division analysis view
 * model taken from it, and the auxiliary view model, then builds its own view model from this
 * window and binds to it. Apart from that setup, it only handles key-up events from the grids.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using C1.WPF.PropertyGrid;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Galleries;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmMenChuangView : RibbonWindow
    {
        public frmMenChuangViewModel vm;
        public ucGongChengViewModel gcvm;
        public ucFenBuFxViewModel fbfxvm;
        /// <summary>
        /// 辅助功能ViewModel
        /// </summary>
        public ucFuZhuViewModel ucfuzhuvm;
        /// <summary>
        /// 门窗表
        /// </summary>
        public ZaoJia_GC_McTable SelMcb = null;

        public frmMenChuangView(ucGongChengViewModel _gcvm, ucFuZhuViewModel _ucfuzhuvm)
        {
            InitializeComponent();
            gcvm = _gcvm;
            // Requires _gcvm and its DivisionAnalysisView to be non-null. The reference is read
            // once here, so fbfxvm does not follow a later reassignment of that view's vm.
            fbfxvm = _gcvm.DivisionAnalysisView.vm;
            this.ucfuzhuvm = _ucfuzhuvm;
            
                // Every stored view model is assigned before this point, so all of them are
                // available through the window passed in.
                this.vm = new frmMenChuangViewModel(this);
            this.DataContext = this.vm;
        }
        /// <summary>
        /// Shared by both grids; it reads the column name from the current selection and does
        /// nothing when no column is selected.
        /// </summary>
        private void dg_Jss_KeyUp(object sender, KeyEventArgs e)
        {
            C1FlexGrid sdr = sender as C1FlexGrid;
            if (sdr.Selection.Column < 0)
            {
                return;
            }
            // Matching is done on ColumnName, not on header text, so renaming a grid column
            // changes which case applies.
            string sColName = sdr.Columns[sdr.Selection.Column].ColumnName;
            switch (sColName)
            {
                case "单位":
                    break;
            }
        }

    }

}
