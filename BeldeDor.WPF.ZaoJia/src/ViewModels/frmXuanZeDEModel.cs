/*
 * Builds the rows for a selection dialog from the cost rows in `gZhys.gDicFbfx` and lets the user
 * tick rows and hand them back. The constructor picks the source rows from the `Jjff` setting and
 * the `intlx` argument, fills `ZhysItems` and then wires the view's events. The ticks live in each
 * row's `IsSel` flag, which is cleared when the window loads. OK writes the ticked rows to
 * `view.listSelected` and closes the window.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Extensions;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeDEModel : ModelBase
    {
        private frmXuanZeDE view = null;


        private ObservableCollection<CostItem3> zhysItems = null;
        public ObservableCollection<CostItem3> ZhysItems
        {
            get { return zhysItems; }
            set
            {
                if (zhysItems != value)
                {
                    zhysItems = value;
                    OnPropertyChanged("ZhysItems");
                }
            }
        }

        public frmXuanZeDEModel(frmXuanZeDE _view, ZaoJia_Property _gc, int intlx)
        {
            view = _view;

            ZhysItems = new ObservableCollection<CostItem3>();


            // Keeps rows whose `Fbcch` is 0 and that `IsEmptyRowOfYss` does not report as empty.
            // Only the non-mixed branch below reads this list.
            List<CostItem3> listYs = _gc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1 && h.Fbcch == 0 && !GcFuctionHelper.IsEmptyRowOfYss(h)).ToList();

            List<CostItem3> listRet = new List<CostItem3>();

            // Compares the stored text with the enum member's integer value written as text.
            // `Int32.GetHashCode` returns the number itself.
            if (_gc.GetValue("Dwgcgs", "Jjff") == ((int)EnumJJFF.混合计量).GetHashCode().ToString())
            {
                // An `intlx` of 1 passes flag 1 to `GetJzOrAzZhys`. Any other value passes flag 2.
                if (intlx == 1)//计量
                {
                    //获取计量项
                    listYs = GcDataInitial.GetJzOrAzZhys(_gc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1 && h.Fbcch == 5).ToList(), 1);//带入标志

                    // In mixed mode the dialog lists the `Children` of each returned row, not the
                    // returned rows themselves.
                    foreach (var item in listYs)
                    {
                        listRet.AddRange(item.Children);
                    }

                }
                else//安装
                {
                    //获取安装项

                    listYs = GcDataInitial.GetJzOrAzZhys(_gc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1 && h.Fbcch == 5).ToList(), 2);
                    foreach (var item in listYs)
                    {
                        listRet.AddRange(item.Children);
                    }
                }
            }
            else
            {
                if (intlx == 1)//计量
                {
                    // Outside mixed mode the returned rows are listed directly.
                    listRet = GcDataInitial.GetJzOrAzZhys(listYs, 1);//带入标志
                }
                else
                {
                    listRet = GcDataInitial.GetJzOrAzZhys(listYs, 2);
                }
            }
          




            foreach (var item in listRet)
            {

                ZhysItems.Add(item);
            }



            // Row-range selection lets the user highlight a block of rows, which `btnOk_Click1`
            // then ticks.
            _view.fg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);


            
            // Handlers are attached after `ZhysItems` is filled, so `Loaded` always sees the
            // complete list.
            LoadedEvent();

        }

        private void _view_Loaded(object sender, RoutedEventArgs e)
        {


            if (!string.IsNullOrEmpty(view.m_strReportName))
            {
                view.ApplicationName += "--"  + view.m_strReportName + "";
            }

            // Clears every tick on load, so any `IsSel` already set on these rows does not show as
            // pre-selected.
            ZhysItems.ForEach(h => { h.IsSel = false; });

            view.fg_zhys.AutoSizeRows();
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            ZhysItems.ForEach(h => { h.IsSel = true; });
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Only OK sets `listSelected`. Exit closes the window and leaves it untouched.
            view.listSelected = ZhysItems.Where(h => h.IsSel).ToList();
            view.Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            view.Close();
        }








        #region 事件
        //加载事件
        private void LoadedEvent()
        {
            view.Loaded += _view_Loaded;

            view.btnSelectAll.Click += btnSelectAll_Click;

            view.btnOk.Click += btnOk_Click;

            view.btnExit.Click += btnExit_Click;

            // `btnSelectQy` ticks the highlighted rows, and `btnSelectNo` clears all ticks.
            view.btnSelectQy.Click += btnOk_Click1;
            view.btnSelectNo.Click += btnSelectAll_Click1;
        }

        private void btnSelectAll_Click1(object sender, RoutedEventArgs e)
        {
            ZhysItems.ForEach(h => { h.IsSel = false; });
        }

        private void btnOk_Click1(object sender, RoutedEventArgs e)
        {
            // Ticks the highlighted grid rows and adds them to the existing ticks; rows ticked
            // earlier stay ticked.
            var list = view.fg_zhys.SelectedItems.Cast<CostItem3>().Select(item => item).ToList();




            list.ForEach(h => { h.IsSel = true; });
        }

     


        #endregion







    }
}
