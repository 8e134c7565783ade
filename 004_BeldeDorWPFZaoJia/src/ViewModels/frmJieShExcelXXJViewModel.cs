using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the information price Excel import (接收Excel信息价).
    /// Its view builds it and hands it what it keeps here; it holds none of the dialog's steps.
    /// </summary>
    public class frmJieShExcelXXJViewModel
    {
        private readonly frmJieShExcelXXJ view;

        public frmJieShExcelXXJViewModel(frmJieShExcelXXJ view)
        {
            this.view = view;
        }
    }
}
