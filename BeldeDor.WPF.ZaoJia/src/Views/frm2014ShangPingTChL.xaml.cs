using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>The commercial concrete adjustment of the 2014 rate book (商品砼调整).</summary>
    public partial class frm2014ShangPingTChL : RibbonWindow
    {
        public ucGongChengView gongchengView;

        public int intLx;

        private frm2014ShangPingTChLViewModel vm;

        public frm2014ShangPingTChL(ucGongChengView _gongchengView, int _intLx)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            // intLx is set before the view model is created, so the view model sees it from the
            // start.
            intLx = _intLx;
            vm = new frm2014ShangPingTChLViewModel(this);
            DataContext = vm;
        }
    }
}
