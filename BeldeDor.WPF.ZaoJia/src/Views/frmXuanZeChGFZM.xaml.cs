/*
 * A dialog whose behaviour lives in frmXuanZeChGFZMViewModel, which receives this window. The view
 * model and callers share state through the host ucGongChengView and the public fields intRow,
 * intLx and listYsid.
 */
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// frmXuanZeChGFZM.xaml 的交互逻辑
    /// </summary>
    public partial class frmXuanZeChGFZM
    {
        frmXuanZeChGFZMViewModel viewModel;
        public ucGongChengView gongchengView;
        public int intRow;
        public int intLx;
        public List<int> listYsid;
        public frmXuanZeChGFZM(ucGongChengView _gongchengView)
        {
            InitializeComponent();
             
             

            gongchengView = _gongchengView;


            // gongchengView is already assigned when the view model is given this window.
            viewModel = new frmXuanZeChGFZMViewModel(this);
            listYsid = new List<int>();
            this.DataContext = viewModel;
         }

        private void IsSel_Click(object sender, RoutedEventArgs e)
        {
            // Passes the clicked element itself to the view model, which decides what to toggle.
            viewModel.ChangeIsShow_Click(sender);
        }
    }
}
