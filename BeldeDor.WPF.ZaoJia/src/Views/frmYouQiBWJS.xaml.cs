using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>The pipeline insulation and painting calculation (油漆保温计算).</summary>
    public partial class frmYouQiBWJS : RibbonWindow
    {
        public ucGongChengView gongchengView;

        /// <summary>The insulation entry (from the rate book) that the calculation is for.</summary>
        public ZaoJia_De_YouQiBaoWen zaojia_yqbw;

        public bool m_bolOk;

        public frmYouQiBWJSViewModel vm;

        /// <summary>strDekId names the rate book; strBaoWenDylm is the code of the insulation entry.</summary>
        public frmYouQiBWJS(ucGongChengView _gongchengView, string strDekId, string strBaoWenDylm)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            vm = new frmYouQiBWJSViewModel(this, strDekId);
            DataContext = vm;
        }
    }
}
