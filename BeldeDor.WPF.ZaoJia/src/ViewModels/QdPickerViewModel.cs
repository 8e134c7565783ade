/*
 * Backs a picker window that lists the items whose Fbcch is 5 from the project's gDicFbfx data and
 * lets the user tick them. The constructor fills QDList, sets up the fgQd grid and attaches every
 * button handler, so the view's controls must already exist when it runs. The buttons set or clear
 * each item's IsSel flag. OK copies the ticked items into SelectedQdList and closes the window,
 * while Exit closes it and leaves SelectedQdList as it was.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System.Collections.ObjectModel;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// frmXuanZeQDDJFXB 的ViewModel
    /// </summary>
    public class QdPickerViewModel : ModelBase
    {
        #region 全局字段

        BeldeDor.WPF.ZaoJia.Views.frmXuanZeQDDJFXB m_FrmXuanZeQd;
        ZaoJia_Property m_property;
        private ObservableCollection<CostItem3> m_qdlist;
        /// <summary>
        /// 已选清单
        /// </summary>
        public List<CostItem3> SelectedQdList;
        /// <summary>
        /// 显示的清单列表
        /// </summary>
        public ObservableCollection<CostItem3> QDList
        {
            get { return m_qdlist; }
            set
            {
                // This is a reference comparison: assigning the same collection raises no change
                // notice, so bindings on QDList refresh only when the collection is really
                // replaced.
                if (m_qdlist != value)
                {
                    m_qdlist = value;
                    OnPropertyChanged("QDList");
                }
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_view"></param>
        /// <param name="_gc"></param>
        public QdPickerViewModel(BeldeDor.WPF.ZaoJia.Views.frmXuanZeQDDJFXB _view, ZaoJia_Property _gc)
        {
            m_FrmXuanZeQd = _view;
            m_property = _gc;

            // QDList is filled once, here, and nothing in this class reloads it.
            QDList = m_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch == 5).ToObservableCollection();
            // Starts empty, so reading SelectedQdList after Exit or a plain close gives an empty
            // list, not null.
            this.SelectedQdList = new List<CostItem3>();


            m_FrmXuanZeQd.btnSelectedAll.Click += new RoutedEventHandler(btnSelectedAll_Click);
            m_FrmXuanZeQd.btnCancelAll.Click += new RoutedEventHandler(btnCancelAll_Click);
            m_FrmXuanZeQd.btnSelectedArea.Click += new RoutedEventHandler(btnSelectedArea_Click);
            m_FrmXuanZeQd.btnOk.Click += new RoutedEventHandler(btnOk_Click);
            m_FrmXuanZeQd.btnExit.Click += new RoutedEventHandler(btnExit_Click);

            m_FrmXuanZeQd.Loaded += new RoutedEventHandler(m_FrmXuanZeQd_Loaded);
            // Grid settings are applied now, while row heights are sized later, in the Loaded
            // handler.
            FlexGrid_Set(m_FrmXuanZeQd.fgQd);
        }
        /// <summary>
        /// 界面加载：自动调整行高
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_FrmXuanZeQd_Loaded(object sender, RoutedEventArgs e)
        {
            BeldeDor.WPF.ZaoJia.Common.Extensions.FlexGridExtension.AutoSizeRows(m_FrmXuanZeQd.fgQd);
        }
        /// <summary>
        /// 设置Grid|Cell
        /// </summary>
        /// <param name="g"></param>
        void FlexGrid_Set(C1.WPF.FlexGrid.C1FlexGrid g)
        {
            g.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            g.AllowDragging = C1.WPF.FlexGrid.AllowDragging.Columns;
            g.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Qdxm.ZhysCellFactory("1", 1);
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnExit_Click(object sender, RoutedEventArgs e)
        {
            m_FrmXuanZeQd.Close();
        }
        
        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Every item's IsSel flag is read, so ticks from any of the buttons count. With
            // nothing ticked, the list is empty and the window still closes.
            SelectedQdList = QDList.Where(h => h.IsSel).ToList();

            m_FrmXuanZeQd.Close();
        }

        /// <summary>
        /// 选中区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSelectedArea_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItems are the rows highlighted in the grid, not the ticked ones. Each is
            // cast to CostItem3, which holds as long as the grid shows QDList items. Rows that are
            // already ticked stay ticked, and nothing is unticked here.
            foreach (var item in this.m_FrmXuanZeQd.fgQd.SelectedItems)
            {
                CostItem3 qd = (CostItem3)item;
                qd.IsSel = true;
            }
        }

        /// <summary>
        /// 取消全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCancelAll_Click(object sender, RoutedEventArgs e)
        {
            // Applies to every item in QDList, not just the highlighted rows.
            QDList.ForEach(h => h.IsSel = false);
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSelectedAll_Click(object sender, RoutedEventArgs e)
        {
            QDList.ForEach(h => h.IsSel = true);
        }

    }
}
