using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the tender file generation for the XC region (生成招标文件).
    /// The first commit lacks this view model; it is written from its view, which builds it and hands it what
    /// it keeps here. The dialog's steps are not in the first commit.
    /// </summary>
    public class frmShengChengXCZhBWJWShViewModel
    {
        private readonly frmShengChengXCZhBWJWSh view;
        private readonly string strDiQu;

        public frmShengChengXCZhBWJWShViewModel(frmShengChengXCZhBWJWSh view, string strDiQu)
        {
            this.view = view;
            this.strDiQu = strDiQu;
        }
    }
}
