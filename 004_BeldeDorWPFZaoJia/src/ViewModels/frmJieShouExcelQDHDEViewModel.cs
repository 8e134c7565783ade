using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the bill/quota Excel import (接收Excel清单、定额).
    /// Its view builds it and hands it what it keeps here; it holds none of the dialog's steps.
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
