using System;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the section structure view (分部结构).
    /// The first commit lacks this view model; it is written from its view, which builds it and hands it what
    /// it keeps here. The dialog's steps are not in the first commit.
    /// </summary>
    public class ucFenBuJGViewModel : IDisposable
    {
        private readonly ucFenBuJGView view;

        public ucFenBuJGViewModel(ucFenBuJGView view)
        {
            this.view = view;
        }

        public void Dispose()
        {
        }
    }
}
