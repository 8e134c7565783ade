using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the special material Excel import (接收Excel特殊材料).
    /// The first commit lacks this view model; it is written from its view, which builds it and hands it what
    /// it keeps here. The dialog's steps are not in the first commit.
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
