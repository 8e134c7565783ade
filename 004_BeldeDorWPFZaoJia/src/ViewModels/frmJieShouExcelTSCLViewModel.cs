using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the special material Excel import (接收Excel特殊材料).
    /// Its view builds it and hands it what it keeps here; it holds none of the dialog's steps.
    /// </summary>
    public class frmJieShouExcelTSCLViewModel
    {
        private readonly frmJieShouExcelTSCL view;

        public frmJieShouExcelTSCLViewModel(frmJieShouExcelTSCL view)
        {
            this.view = view;
        }
    }
}
