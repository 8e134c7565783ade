using System;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the section structure view (分部结构).
    /// Its view builds it and hands it what it keeps here; it holds none of the view's steps.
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
