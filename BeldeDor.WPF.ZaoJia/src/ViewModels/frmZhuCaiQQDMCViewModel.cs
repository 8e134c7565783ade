/*
 * Backs a dialog that renames one cost item from the feature descriptions of the item two levels
 * above it. On load it lists those descriptions, all unchecked, and fills the name box with the
 * grandparent's Mc and Qdtz. Each checkbox click rebuilds the name from the checked entries. OK
 * writes the name to the item, and to its parent when asked, recording both in one undo step.
 * Cancel only closes.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmZhuCaiQQDMCViewModel : ModelBase
    {

        // ===================================================================================================

        frmZhuCaiQQDMCView view;
        /// <summary>
        /// The cost item being renamed. Its DeParent may also be renamed, and DeParent.Parent
        /// supplies the feature list and the starting name.
        /// </summary>
        CostItem _selDezc;
        /// <summary>
        /// Stays null until the view's Loaded handler builds it, so CkbIsShow_Click relies on the
        /// window having loaded first.
        /// </summary>
        ObservableCollection<ListItemEntry> _ListSelQdTz;
        /// <summary>
        /// 定额子目对应的分部集合
        /// </summary>
        public ObservableCollection<ListItemEntry> ListSelQdTz
        {
            get { return _ListSelQdTz; }
            set
            {
                _ListSelQdTz = value; OnPropertyChanged("ListSelQdTz");
            }
        }

        // ===================================================================================================

        #region 修改记录

        UndoRedoData ur;

        #endregion

        #region view model

        /// <summary>
        /// Supplies the project data that the features are read from, and owns the project-wide
        /// undo list that each confirmed rename is inserted into.
        /// </summary>
        ucGongChengViewModel gc_viewModel;

        #endregion


        // ===================================================================================================

        public frmZhuCaiQQDMCViewModel(frmZhuCaiQQDMCView _frmZhuCaiQQDMCView, CostItem _selDezc, ucGongChengViewModel _gcvm)
        {
            // 初始化操作
            // ===================================================================================================
            view = _frmZhuCaiQQDMCView;
            this._selDezc = _selDezc;
            this.gc_viewModel = _gcvm;

            // 修改记录
            ur = new UndoRedoData();

            // 绑定事件
            // ===================================================================================================
            bindingEvent();
        }

        /// <summary>
        /// 绑定界面事件
        /// </summary>
        private void bindingEvent()
        {
            // ===================================================================================================
            // 事件处理
            view.Loaded += view_Loaded;
            view.btnOk.Click += btnOk_Click;
            view.btnCancel.Click += btnCancel_Click;
        }

        void view_Loaded(object sender, RoutedEventArgs e)
        {

            // A fresh collection is assigned through the property so the bound list is notified on
            // every load.
            ListSelQdTz = new ObservableCollection<ListItemEntry>();

            var selQd = _selDezc.DeParent.Parent;

            // Keeps only entries whose Ysid equals the grandparent's and whose description is not
            // blank, preserving their source order.
            var listQd = gc_viewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == selQd.Ysid && !string.IsNullOrWhiteSpace(h.XmtzMs)).Select(h => h.XmtzMs).ToList();

            foreach (var item in listQd)
            {
                ListItemEntry q = new ListItemEntry();
                q.XmtzMs = item;
                // Every entry starts unchecked, so the prefilled name does not match any ticked
                // set, and the first click replaces it.
                q.IsShow = false;
                ListSelQdTz.Add(q);
            }

            // For example, Mc "Door" and Qdtz "Steel" prefill "Door - Steel".
            view.txbZCMC.Text = selQd.Mc + " - " + selQd.Qdtz;
        }

        /// <summary>
        /// 复选框点击获取主材名称变化
        /// </summary>
        /// <param name="obj"></param>
        public void CkbIsShow_Click(object obj)
        {
            // Checked features are joined with " - ", so two checked features "A"
            // and "B" give "A - B"; none checked gives an empty name.
            StringBuilder sb = new StringBuilder(10);
            foreach (var item in ListSelQdTz)
            {
                if (item.IsShow)
                {
                    if (sb.Length > 0)
                        sb.Append(" - ");
                    sb.Append(item.XmtzMs);
                }
            }
            // Overwrites the box completely, discarding the prefill or any typed text.
            view.txbZCMC.Text = sb.ToString();
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            view.Close();
        }

        void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The item is recorded before it changes so that undo can restore its earlier name.
            ur.AddData(_selDezc, Operate.Change);
            _selDezc.Mc = view.txbZCMC.Text;
            // IsChecked is nullable, and comparing with true treats an indeterminate box as
            // unchecked.
            if (view.ckbIsChangeZMMC.IsChecked == true)
            {
                ur.AddData(_selDezc.DeParent, Operate.Change);
                _selDezc.DeParent.Zhmc = view.txbZCMC.Text;
                _selDezc.DeParent.Mc = view.txbZCMC.Text;
            }
            // Both recorded changes are closed into one state, so a single undo reverts the item
            // and its parent together.
            ur.SaveNewState();
            gc_viewModel.Dwgc_property.ur.InsertInUnDoRedo(ur, "主材名称");
            view.Close();
        }
    }
}
