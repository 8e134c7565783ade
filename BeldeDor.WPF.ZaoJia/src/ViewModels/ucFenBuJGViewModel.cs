using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// The view model of the section structure view (分部结构) in the BOQ tab: zhysGrid lists the rows of the unit
    /// project's 分部分项 (gZhys.gDicFbfx) that combSearchLx picks, sections, sections and bills, or all rows, and is
    /// filled again each time the panel shows.
    /// </summary>
    public class ucFenBuJGViewModel : IDisposable
    {
        private readonly ucFenBuJGView view;

        public ucFenBuJGViewModel(ucFenBuJGView view)
        {
            this.view = view;
            view.combSearchLx.ItemsSource = new[] { "分部", "分部和清单", "全部" };
            view.combSearchLx.SelectionChanged += (s, e) => ShowZhys();
            view.IsVisibleChanged += (s, e) => { if (view.IsVisible) ShowZhys(); };
            view.combSearchLx.SelectedIndex = 0;
        }

        private void ShowZhys()
        {
            int lx = view.combSearchLx.SelectedIndex;
            view.zhysGrid.ItemsSource = view.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                .Where(h => lx == 2 || h.Fbcch != 0 && (lx == 1 || !GcDataInitial.IsLittleQd(h))).ToList();
        }

        public void Dispose()
        {
            view.zhysGrid.ItemsSource = null;
            view.zhysGrid.Dispose();
        }
    }
}
