using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the bill/quota Excel import (接收Excel清单、定额).
    /// The first commit lacks this view model; it is written from its view, which builds it and hands it what
    /// it keeps here. The dialog's steps are not in the first commit.
    /// </summary>
    public class frmJieShouExcelQDHDEViewModel
    {
        private readonly frmJieShouExcelQDHDE view;
        private readonly int intLx;
        private readonly string strExcelPath;

        public frmJieShouExcelQDHDEViewModel(frmJieShouExcelQDHDE view, int intLx, string strExcelPath)
        {
            this.view = view;
            this.intLx = intLx;
            this.strExcelPath = strExcelPath;
        }
    }
}
