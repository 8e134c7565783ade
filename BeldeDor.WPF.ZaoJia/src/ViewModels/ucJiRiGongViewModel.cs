/*
 * View model for a control that lists ZaoJia_GC_Jrg rate records and sets a rate-basis combo and
 * rate text box. The constructor sets the grid's selection mode, subscribes to the view's Loaded
 * event and seeds the drop-down names. On the first Loaded, ListJrg is pointed at the gDicJrg
 * collection held by the project view's data. setMrFl, called through LoadForm, fills the combo
 * and text box from the gQtxm collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels 
{
    public class ucJiRiGongViewModel : ModelBase, IDisposable
    {
        #region 成员变量
        private ucJiRiGongView _ucJrg;
        /// <summary>
        /// Guards the Loaded handler so the list is assigned once, because WPF can raise Loaded
        /// again when the control re-enters the visual tree.
        /// </summary>
        private bool IsLoaded = false;
        #endregion

        #region 属性

        private ObservableCollection<ZaoJia_GC_Jrg> _ListJrg;
        /// <summary>
        /// 费率列表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Jrg> ListJrg
        {
            get { return _ListJrg; }
            set
            {
                // Reference comparison, so assigning the same collection raises no change
                // notification.
                if (_ListJrg == value)
                    return;

                _ListJrg = value;
                this.OnPropertyChanged("ListJrg");
            }
        }

        private ZaoJia_GC_Jrg _SelJrg;
        /// <summary>
        /// 当前选中的费率
        /// </summary>
        public ZaoJia_GC_Jrg SelJrg
        {
            get { return _SelJrg; }
            set
            {
                if (_SelJrg == value)
                    return;

                _SelJrg = value;
                this.OnPropertyChanged("SelJrg");
            }
        }

        /// <summary>
        /// 民建工程-组织弹窗费率名称下拉框
        /// </summary>
        public List<string> ListQfjs { get; set; }

        #endregion

        #region 构造函数
        public ucJiRiGongViewModel(ucJiRiGongView _ucJrg)
        {
            this._ucJrg = _ucJrg;
            // XianShiJrg runs from this handler when the view loads, not during construction.
            this._ucJrg.Loaded += _ucJrg_Loaded;
            this._ucJrg.JrgGrid.SetFgDefault(SelectionMode.RowRange);
            ListJrg = new ObservableCollection<ZaoJia_GC_Jrg>();

            ListQfjs = new List<string>();
            // Fixed names offered in the rate-name drop-down.
            ListQfjs.Add("综合费费率");
            ListQfjs.Add("利润费率");

        }
        #endregion

        #region 私有方法
        void _ucJrg_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsLoaded)
                return;
            //刷新日工资费率列表
            XianShiJrg();
            IsLoaded = true;
        }

        #endregion

        #region 公共方法


        /// <summary>
        /// Entry point that only delegates to setMrFl.
        /// </summary>
        public void LoadForm()
        {
            setMrFl();
        }


        /// <summary>
        /// 根据当前选中费率项目默认选择互动单位管理中对应的项目名称的费率
        /// </summary>
        public void setMrFl()
        {
            // Takes the first record whose Xmlb equals 10, then matches its Mc against Name in
            // gDicJrgFl to get the basis and rate shown.
            var mdData = this._ucJrg.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.FirstOrDefault(s => s.Xmlb == 10);
            if (mdData != null)
            {
                var FlData = this._ucJrg.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.FirstOrDefault(h => h.Name == mdData.Mc);
                if (FlData != null)
                {
                    this._ucJrg.CmbLx.SelectedItem = FlData.Jsjc;
                    this._ucJrg.TxtSz.Text = FlData.Fl.ToString();
                }
                else
                {
                    // No matching rate: reset to the first combo item and a rate of "0", the same
                    // as when no record matches.
                    this._ucJrg.CmbLx.SelectedIndex = 0;
                    this._ucJrg.TxtSz.Text = "0";
                }
            }
            else
            {
                this._ucJrg.CmbLx.SelectedIndex = 0;
                this._ucJrg.TxtSz.Text = "0";
            }
        }


        /// <summary>
        /// 显示当前工程的费率
        /// </summary>
        public void XianShiJrg()
        {
            // Assigns the project's own collection instance, so row edits through ListJrg change
            // gQtxm.gDicJrg directly.
            ListJrg = this._ucJrg.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg;
        }




        #endregion


        #region 释放资源

        public void Dispose()
        {
            // Clears the backing field directly, so no ListJrg change notification is raised.
            this._ListJrg = null;
        }

        #endregion
    }
}
