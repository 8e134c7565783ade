using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>The mortar and water fee adjustment of the 2014 rate book (砂浆、水、规费).</summary>
    public partial class frm2014ShaJShGF : RibbonWindow
    {
        public ucGongChengView gongchengView;

        private frm2014ShaJShGFViewModel vm;

        public frm2014ShaJShGF(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            // Both fields are assigned before the view model is built, so its constructor can read
            // them from the window.
            gongchengView = _gongchengView;
            vm = new frm2014ShaJShGFViewModel(this);
            DataContext = vm;
        }
    }
}
