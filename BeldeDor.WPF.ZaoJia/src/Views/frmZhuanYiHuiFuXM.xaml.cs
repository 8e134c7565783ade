using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>Moves resource rows between the item list and the measure list (工料机转预算/转签证).</summary>
    public partial class frmZhuanYiHuiFuXM : RibbonWindow
    {
        public ZaoJia_Property dwgc;

        /// <summary>1 moves into the measure list; any other value moves back out.</summary>
        public int intLx;

        private frmZhuanYiHuiFuXMViewModel vm;

        public frmZhuanYiHuiFuXM(ZaoJia_Property _dwgc, int _intLx)
        {
            InitializeComponent();
            dwgc = _dwgc;
            intLx = _intLx;
            vm = new frmZhuanYiHuiFuXMViewModel(this);
            DataContext = vm;
        }

        private void CsqdGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            vm.DoubleClickdgzhys((sender as C1.WPF.FlexGrid.C1FlexGrid).Selection.Row);
        }
    }
}
