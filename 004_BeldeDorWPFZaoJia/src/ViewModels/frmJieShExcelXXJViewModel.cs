using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the information price Excel import (接收Excel信息价).
    /// The first commit lacks this view model; it is written from its view, which builds it and hands it what
    /// it keeps here. The dialog's steps are not in the first commit.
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
