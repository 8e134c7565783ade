/*
 * Code-behind for a ribbon window opened from a ucGongChengView, which it keeps for its view
 * model. It builds that view model with the window itself and binds to it. The public m_bolOk flag
 * starts false each time the window is created.
 */
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using xmg = BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmHuiFuDel : RibbonWindow
    {
        public ucGongChengView gongchengView;
        public frmHuiFuDelViewModel vm ;
        public bool m_bolOk;

        public frmHuiFuDel(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            m_bolOk = false;
            gongchengView = _gongchengView;
            // gongchengView is set just before this line, so the view model can reach it through
            // the window.
            vm = new frmHuiFuDelViewModel(this);
            this.DataContext = vm;
        }
    }
}
