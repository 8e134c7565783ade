/*
 * Shows a copy of every cost row whose `Fbcch` is neither -1 nor 0, lets the user tick rows, and
 * passes the ticked copies on. The constructor copies each row into a new `CostItem3`. It flags
 * `IsBzj` on rows that pass `IsLittleQd`, have `Xmlb` 0 and have a `Ysid` absent from the caller's
 * `YsidList`. On OK the ticked copies go, together with the stored type value, to `XuanzeQd` on
 * the `fenTan` view model, and the window then closes.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using C1.WPF.FlexGrid;





namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmXuanZeQDViewModel_TiaoXuan : ModelBase
    {
        private frmXuanZeQD_TiaoXuan view = null;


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



        /// <summary>
        /// Holds the constructor's type value until OK passes it to `XuanzeQd`.
        /// </summary>
        int m_intLx = 0;

        public frmXuanZeQDViewModel_TiaoXuan(frmXuanZeQD_TiaoXuan _view, ZaoJia_Property _gc, int _intLX,
            List<int> YsidList)
        {


            m_intLx = _intLX;
            view = _view;





            ZhysItems = new ObservableCollection<CostItem3>();

            List<CostItem3> process_listPx = _gc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1 && h.Fbcch != 0).ToList();

            List<CostItem3> listRet = process_listPx;
            CostItem3 newZhys;


            // Each row is copied, so ticking in this dialog never changes `IsSel` on the source
            // rows. Fields not listed below keep the new object's defaults.
            foreach (CostItem3 item in listRet)
            {
                newZhys = new CostItem3();
                newZhys.Xh = item.Xh;
                newZhys.Bh = item.Bh;
                newZhys.Mc = item.Mc;
                newZhys.Ysid = item.Ysid;
                newZhys.Zhmc = item.Zhmc;
                newZhys.Qdtz = item.Qdtz;
                newZhys.QdGznr = item.QdGznr;
                newZhys.Dw = item.Dw;
                newZhys.Yssl = item.Yssl;
                newZhys.Zhdj = item.Zhdj;
                newZhys.Zhhj = item.Zhhj;
                newZhys.Zyjstkbm = item.Zyjstkbm;
                newZhys.Bz = item.Bz;
                newZhys.Qfid = item.Qfid;
                newZhys.Fbcch = item.Fbcch;
                newZhys.Sbdj = item.Sbdj;
                newZhys.IsBzj = false;


                // Example: a row that passes `IsLittleQd` with `Xmlb` "0" and `Ysid` 12 gets
                // `IsBzj` true. If `YsidList` contains 12, it stays false.
                if (GcDataInitial.IsLittleQd(item, false))
                {
                    if (item.Xmlb.StringToInt() == 0 && !YsidList.Contains(item.Ysid))
                    {
                        newZhys.IsBzj = true;

                      
                    }
                }


                ZhysItems.Add(newZhys);
            }


            _view.fg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            LoadedEvent();
        }

        private void _view_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(view.m_strReportName))
            {
                view.ApplicationName += "--" + view.m_strReportName + "";
            }

            // Clears every tick on load so the dialog opens with nothing selected.
            ZhysItems.ForEach(h => { h.IsSel = false; });

            view.fg_zhys.AutoSizeRows();
        }



        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // `XuanzeQd` receives the ticked copies before the window closes.
            view.listSelected = ZhysItems.Where(h => h.IsSel).ToList();
            view.gongchengView.vm.fenTan.vm.XuanzeQd(view.listSelected, m_intLx);
            view.Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            view.Close();
        }

        /// <summary>
        /// Walks up the `Parent` chain. Each ancestor whose `Fbcch` is not -1 and that is missing
        /// from `dataList` is inserted just before its child, so ancestors come before descendants.
        /// Example: for `[C]`, where C's parent B has `Fbcch` 1 and B's parent A has -1, the result
        /// is `[B, C]`. It expects `zhys` to be in `dataList` and `Parent` to be non-null.
        /// </summary>
        private void UpSjfy(List<CostItem3> dataList, CostItem3 zhys)
        {
            if (zhys.Parent.Fbcch != -1)
            {

                if (dataList.IndexOf(zhys.Parent) == -1)
                {
                    dataList.Insert(dataList.IndexOf(zhys), zhys.Parent);
                }

                this.UpSjfy(dataList, zhys.Parent);
            }

        }


        #region 事件
        //加载事件
        private void LoadedEvent()
        {
            // Only `Loaded`, OK and Exit are wired here.
            view.Loaded += _view_Loaded;

            view.btnOk.Click += btnOk_Click;

            view.btnExit.Click += btnExit_Click;
        }




        #endregion







    }
}
