/*
 * A ribbon window that takes the caller's view models and builds its own view model around itself.
 * A static CAD flag is shared by every instance of this window. When the flag is on, the main
 * window is minimized and this window stays on top. The checkbox handler switches between that
 * state and a maximized main window that is no longer covered. In the grid's Jss column, each '@'
 * typed into the editor becomes '%' as keys are released.
 */
namespace BeldeDor.WPF.ZaoJia.Views
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BeldeDor.WPF.ZaoJia.Common.Controls;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.ViewModels;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using C1.WPF.FlexGrid;
    using BeldeDor.WPF.ZaoJia.Views.GcJss;

    public partial class frmGongchengliangBigView :RibbonWindow
    {
        public frmGongchengliangBigViewModel vm;

        /// <summary>
        /// Set only when intLx is 1, from the division-analysis selection; otherwise it stays null.
        /// </summary>
        public CostItem3 SelZhys;
        
        public ucGongChengViewModel gcvm;
        public ucFenBuFxViewModel fbfxvm;
        public ucFuZhuViewModel ucfuzhuvm;
        public int intLx;
        /// <summary>
        /// Static, so a CAD choice made in one window carries over to windows opened later.
        /// </summary>
        public static bool BolCAD;

        public  frmGongchengliangBigView(ucGongChengViewModel _gcvm, ucFuZhuViewModel _ucfuzhuvm)
        {

            this.InitializeComponent();
            this.gcvm = _gcvm;
            this.fbfxvm = _gcvm.DivisionAnalysisView.vm;
            this.ucfuzhuvm = _ucfuzhuvm;
            this.intLx = _ucfuzhuvm.AuxiliaryView.intLx;
            if (intLx == 1)
            {
              this.SelZhys =_gcvm.DivisionAnalysisView.vm.SelectedItem;
            }
            // Built after the fields above are assigned, so they are already in place when it
            // receives this window.
            this.vm = new frmGongchengliangBigViewModel(this);
            this.DataContext = vm;
            this.IsCad.IsChecked = frmGongchengliangBigView.BolCAD;
            if (frmGongchengliangBigView.BolCAD)
            {
                this.gcvm.main.WindowState = System.Windows.WindowState.Minimized;
                this.Topmost = true;
            }
        }

        private void dg_Jss_KeyUp(object sender, KeyEventArgs e)
        {
            C1FlexGrid c1FlexGrid = sender as C1FlexGrid;
            // A negative column means no cell is selected, and that value would be invalid as an
            // index into Columns.
            if (c1FlexGrid.Selection.Column < 0)
            {
                return;
            }
            String cloumnName = c1FlexGrid.Columns[c1FlexGrid.Selection.Column].ColumnName;
            switch (cloumnName)
            {
                case "Jss":
                    Border border = c1FlexGrid.ActiveEditor as Border;
                    if (border != null)
                    {
                        TextBox textBox = border.Child as TextBox;
                        if (textBox != null)
                        {
                            // The caret is saved because setting Text moves it. Each one-character
                            // '@' becomes a one-character '%', so the old index still points to
                            // the same spot.
                            int index = textBox.SelectionStart;
                            textBox.Text = textBox.Text.Replace("@","%");
                            textBox.SelectionStart = index;
                        }

                    }
                  
                    break;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }
        
        private void IsCad_Click(object sender, RoutedEventArgs e)
        {
            bool? isChecked = this.IsCad.IsChecked;
            bool flag = true;
            // A null IsChecked counts as unchecked and falls to the else branch.
            if ((isChecked.GetValueOrDefault() == flag && isChecked.HasValue))
            {
                this.gcvm.main.WindowState = System.Windows.WindowState.Minimized;
                this.Topmost = true;
                frmGongchengliangBigView.BolCAD = true;
            }
            else
            {
                // Unchecking maximizes the main window rather than restoring its earlier size.
                this.gcvm.main.WindowState = System.Windows.WindowState.Maximized;
                this.Topmost = false;
                frmGongchengliangBigView.BolCAD = false;
            }
        }
    }
}
