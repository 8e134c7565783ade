/*
 * Supplies a grid view with its rows and a fixed category list. The constructor hooks the view's
 * Loaded event, sets the grid's selection mode and cell factory, and starts with an empty
 * collection. On the first Loaded event, ListQtxm is pointed at the collection held in the owning
 * project view's data, and BolXianShi stops any later Loaded event from doing this again.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using C1.WPF.FlexGrid;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels {
    public class ucQiTaXMShuViewModel : ModelBase, IDisposable {

        public ucQiTaXMShuViewModel(ucQiTaXMShuView _ucQTXM1) {
            BolXianShi = false;
            ucQTView = _ucQTXM1;
            ucQTView.Loaded += new RoutedEventHandler(ucQTXM1_Loaded);
            ucQTView.dg_qtxm1.SetFgDefaultShowNum(SelectionMode.CellRange);
            ucQTView.dg_qtxm1.CellFactory = new ZhysCellFactory("QtZhys", 2);//独立的费率值格式化
            ListQtxm = new ObservableCollection<ZaoJia_GC_Qtxm>();

            // A plain List raises no collection-change notifications, so items added after binding
            // are not reported to the view.
            ListQtxmlb = new List<string>();
            ListQtxmlb.Add("规费");
            ListQtxmlb.Add("企业管理费");
            ListQtxmlb.Add("利润");
        }


        void ucQTXM1_Loaded(object sender, RoutedEventArgs e) {
            // WPF can raise Loaded again when the control is re-attached to the visual tree; the
            // flag limits loading to the first time.
            if (BolXianShi) return;
            XianShiQTXM();
            BolXianShi = true;
        }
        /// <summary>
        /// 显示其他项目数据
        /// </summary>
        public void XianShiQTXM() {
            // This replaces the empty collection from the constructor; the setter raises a
            // notification only when the reference differs.
            ListQtxm = ucQTView.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm;
        }


        public void Dispose() {
            // This only clears the backing field, without a change notification and without
            // unhooking the Loaded handler.
            _ListQtxm = null;
        }

        private ObservableCollection<ZaoJia_GC_Qtxm> _ListQtxm;
        public ObservableCollection<ZaoJia_GC_Qtxm> ListQtxm {
            get {
                return _ListQtxm;
            }
            set {
                if (_ListQtxm == value) return;
                _ListQtxm = value;
                OnPropertyChanged("ListQtxm");
            }
        }
        public List<string> ListQtxmlb { get; set; }
        private ZaoJia_GC_Qtxm _SelQtxm;
        public ZaoJia_GC_Qtxm SelQtxm {
            get {
                return _SelQtxm;
            }
            set {
                if (_SelQtxm == value) return;
                _SelQtxm = value;
                OnPropertyChanged("SelQtxm");
            }
        }

        ucQiTaXMShuView ucQTView;
        public bool BolXianShi;
    }
}
