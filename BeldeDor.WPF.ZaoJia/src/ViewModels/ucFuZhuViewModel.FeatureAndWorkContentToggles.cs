/*
 * Handles the checkbox, combo box and restore actions of the investment and work-content grids in
 * the auxiliary panel, and records each change on the shared undo/redo stack. Each handler finds
 * its row from the sender's parent Grid DataContext and stores it in SelQdtz or SelQdGznr. When
 * AuxiliaryView.viewKind is 1, it builds DistributionViewModel.cmd from the row's state before the
 * edit, applies the edit, and rebuilds the distribution text. It then calls SaveNewState and
 * pushes cmd onto ConstructionViewModel.Dwgc_property.ur. The combo box depends on call order:
 * DropDownOpened creates cmd and DropDownClosed saves and pushes it.
 */
using System;
using System.Collections.ObjectModel;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        #region 全局变量设定

        /// <summary>
        /// Investment row most recently touched by a checkbox or combo box handler; the handlers
        /// read the row back through this property after assigning it, and the setter raises a
        /// change notification only when the reference changes.
        /// </summary>
        public ListItemEntry SelQdtz
        {
            get
            {
                return qdtzItem;
            }
            set
            {
                if (qdtzItem != value)
                {
                    qdtzItem = value;
                    OnPropertyChanged("SelQdtz");
                }
            }
        }
        /// <summary>
        /// Work-content row most recently touched by a checkbox handler; as with SelQdtz, the
        /// change notification fires only for a different reference.
        /// </summary>
        public WorkContentEntry SelQdGznr
        {
            get
            {
                return gznrItem;
            }
            set
            {
                if (gznrItem != value)
                {
                    gznrItem = value;
                    OnPropertyChanged("SelQdGznr");
                }
            }
        }
        #endregion

        /// <summary>
        /// Rows bound to the investment grid; HuiFuQdtz reads it to decide which entries to drop
        /// from gDicQdtz, and the change notification name comes from the string table.
        /// </summary>
        public ObservableCollection<ListItemEntry> ListQdtz
        {
            get
            {
                return qdtzList;
            }
            set
            {
                if (qdtzList != value)
                {
                    qdtzList = value;
                    OnPropertyChanged(StringTable.StringLookup.GetString(94100));
                }
            }
        }
        /// <summary>
        /// Rows bound to the work-content grid; HuiFuGznr reads it to decide which entries to drop
        /// from gDicQdGznr.
        /// </summary>
        public ObservableCollection<WorkContentEntry> ListGznr
        {
            get
            {
                return gznrList;
            }
            set
            {
                if (gznrList != value)
                {
                    gznrList = value;
                    OnPropertyChanged(StringTable.StringLookup.GetString(76974));
                }
            }
        }

        /// <summary>
        /// 设置选中的投资一行是否显示 
        /// </summary>
        public void XmtzIsShow_Click(object sender)
        {
            // The row is found through the checkbox's parent Grid, whose DataContext is the bound
            // entry.
            ListItemEntry qdtz = ((sender as System.Windows.Controls.CheckBox).Parent as Grid).DataContext as ListItemEntry;
            qdtz.IsShow = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
            SelQdtz = qdtz;

            if (SelQdtz == null)
                return;
            ListItemEntry tb = SelQdtz;
            // Flips IsShow back to its value before the click, so the UndoRedoData built next
            // records the old state. For example, ticking a box sets IsShow true, this line makes
            // it false for the snapshot, and the flip after AddData restores true before
            // SaveNewState.
            if (AuxiliaryView.viewKind == 1) tb.IsShow = !tb.IsShow;
            // Outside view kind 1 no flip is made, so the row keeps the checkbox state and no
            // undo entry is recorded.
            if (AuxiliaryView.viewKind == 1)
            {
                //实例化undo×redo
                DistributionViewModel.cmd = new UndoRedoData(tb, Operate.Edit);
                // The selected cost item is added to the same command, so undo restores it
                // together with the row.
                DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.Edit);
                tb.IsShow = !tb.IsShow;
                //重新获取数据
                DistributionViewModel.BuildXmtzText();
                //保存新状态
                DistributionViewModel.cmd.SaveNewState();
                //压入Undo/Redo栈
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.XmtzIsShow_Click", "", HuanSuan.否);
            }
        }

        /// <summary>
        /// 设置选中的投资一行是否换算
        /// </summary>
        public void XmtzIsHuan_Click(object sender)
        {
            // Same row lookup as XmtzIsShow_Click, applied to the conversion flag IsHuan.
            ListItemEntry qdtz = ((sender as System.Windows.Controls.CheckBox).Parent as Grid).DataContext as ListItemEntry;
            qdtz.IsHuan = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
            SelQdtz = qdtz;

            if (SelQdtz == null)
                return;

            ListItemEntry tb = SelQdtz;
            // Restores the pre-click IsHuan so the undo snapshot holds the old value; the second
            // flip inside the block reapplies the checkbox state.
            if (AuxiliaryView.viewKind == 1) tb.IsHuan = !tb.IsHuan;
            if (AuxiliaryView.viewKind == 1)
            {
                //实例化undo×redo
                DistributionViewModel.cmd = new UndoRedoData(SelQdtz, Operate.Edit);
                DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.Edit);
                tb.IsHuan = !tb.IsHuan;
                //重新获取数据
                DistributionViewModel.BuildXmtzText();
                //保存新状态
                DistributionViewModel.cmd.SaveNewState();
                //压入Undo/Redo栈
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.XmtzIsHuan_Click", "", HuanSuan.否);
            }
        }

        //选中某个项目投资项目
        public void combTzMs_DropDownClosed(object sender)
        {
            //投资一
            SelQdtz = ((sender as System.Windows.Controls.ComboBox).Parent as Grid).DataContext as ListItemEntry;
            // A null Text leaves the row unchanged, and the cmd prepared in DropDownOpened is not
            // pushed.
            if ((sender as System.Windows.Controls.ComboBox).Text == null)
            { }
            else
            {
                if (SelQdtz == null)
                    return;
                // The chosen text is written to the row before the comparison, so the row always
                // shows the closed value.
                SelQdtz.XmtzMs = (sender as System.Windows.Controls.ComboBox).Text;
                // StrValueChange was captured in DropDownOpened; if the text is unchanged, nothing
                // is pushed onto the undo stack.
                if (StrValueChange == (sender as System.Windows.Controls.ComboBox).Text)
                    return;

                // Adds each new, non-empty description once to the drop-down's choice list, so
                // later rows can pick it.
                if (!ListXmtzms.Contains(SelQdtz.XmtzMs) && !string.IsNullOrEmpty(SelQdtz.XmtzMs))
                {
                    ListXmtzms.Add(SelQdtz.XmtzMs);
                }

                // Uses the cmd created in DropDownOpened; this branch needs that handler to have
                // run first for the same row.
                if (AuxiliaryView.viewKind == 1)
                {
                    //修改时重新获取数据
                    DistributionViewModel.BuildXmtzText();
                    //保存新状态
                    DistributionViewModel.cmd.SaveNewState();
                    //压入Undo/Redo栈
                    ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.combTzMs_DropDownClosed", "", HuanSuan.否);
                    // isedit is set true here and reset to false in DropDownOpened, marking
                    // whether the latest drop-down committed an edit.
                    isedit = true;
                    this.AuxiliaryView.QingdanTzView.dg_qdtz.FinishEditing();
                }
            }
        }

        /// <summary>
        /// 记录下拉前的投资描述并准备撤销数据
        /// </summary>
        public void combTzMs_DropDownOpened(object sender)
        {
            // Clears the edit flag before a new selection cycle.
            isedit = false;
            SelQdtz = ((sender as System.Windows.Controls.ComboBox).Parent as Grid).DataContext as ListItemEntry;
            if (SelQdtz == null)
                return;
            // Keeps the description from before the drop-down, which DropDownClosed compares
            // against to skip unchanged selections.
            StrValueChange = SelQdtz.XmtzMs;
            if (AuxiliaryView.viewKind == 1)
            {
                //实例化undo×redo
                DistributionViewModel.cmd = new UndoRedoData(SelQdtz, Operate.Edit);
                // The undo command is created here, before any change, so DropDownClosed only has
                // to save the new state and push it.
                DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.Edit);
            }
        }

        /// <summary>
        /// 选中投资一的单元格执行事件
        /// </summary>
        public void QdtzClick(C1FlexGrid fg)
        {
        }


        /// <summary>
        /// 设置选中的工作内容一行是否显示
        /// </summary>
        public void GznrIsShow_Click(object sender)
        {
            // Work-content counterpart of XmtzIsShow_Click; it rebuilds the work-content text
            // instead of the investment text.
            WorkContentEntry qdgz = ((sender as System.Windows.Controls.CheckBox).Parent as Grid).DataContext as WorkContentEntry;
            qdgz.IsShow = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
            SelQdGznr = qdgz;

            if (SelQdGznr == null)
                return;

            WorkContentEntry tb = SelQdGznr;
            // Restores the old IsShow for the snapshot; the flip after AddData reapplies the new
            // state.
            if (AuxiliaryView.viewKind == 1) tb.IsShow = !tb.IsShow;
            if (AuxiliaryView.viewKind == 1)
            {
                //实例化undo×redo
                DistributionViewModel.cmd = new UndoRedoData(tb, Operate.Edit);
                DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.Edit);
                tb.IsShow = !tb.IsShow;
                //重新获取数据
                DistributionViewModel.BuildGznrText();
                //保存新状态
                DistributionViewModel.cmd.SaveNewState();
                //压入Undo/Redo栈
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.GznrIsShow_Click", "", HuanSuan.否);
            }
        }

        /// <summary>
        /// 设置选中的工作内容一行是否换算
        /// </summary>
        public void GznrIsHuan_Click(object sender)
        {
            // Work-content counterpart of XmtzIsHuan_Click, toggling IsHuan and rebuilding with
            // BuildGznrText.
            WorkContentEntry qdgz = ((sender as System.Windows.Controls.CheckBox).Parent as Grid).DataContext as WorkContentEntry;
            qdgz.IsHuan = (sender as System.Windows.Controls.CheckBox).IsChecked.Value;
            SelQdGznr = qdgz;

            if (SelQdGznr == null)
                return;

            WorkContentEntry tb = SelQdGznr;
            // Restores the old IsHuan so the UndoRedoData records the state before the click.
            if (AuxiliaryView.viewKind == 1) tb.IsHuan = !tb.IsHuan;
            if (AuxiliaryView.viewKind == 1)
            {
                //实例化undo×redo
                DistributionViewModel.cmd = new UndoRedoData(tb, Operate.Edit);
                DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.Edit);
                tb.IsHuan = !tb.IsHuan;
                //重新获取数据
                DistributionViewModel.BuildGznrText();
                //保存新状态
                DistributionViewModel.cmd.SaveNewState();
                //压入Undo/Redo栈
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.GznrIsHuan_Click", "", HuanSuan.否);
            }
        }

        /// <summary>
        ///  工作内容变化，调整行高
        /// </summary>
        private void AutoSizeZhysRow(object a, TextChangedEventArgs b)
        {
            try
            {
                // Resizes the currently selected row of dg_zhys to fit its changed text; any
                // exception thrown here is discarded.
                if (AuxiliaryView.viewKind == 1)
                    DistributionViewModel.DistributionView.dg_zhys.AutoSizeRow(DistributionViewModel.DistributionView.dg_zhys.Selection.Row);
            }
            catch { }
        }

        /// <summary>
        /// 恢复投资项目
        /// </summary>
        public void HuiFuQdtz()
        {
            // Yes and No both restore and differ only in the last argument passed to GetQdXmtz;
            // the dialog is shown even when viewKind is not 1, in which case the answer has no
            // effect.
            var msgRes = MessageBox.Show("工程项目的投资项目将恢复为缺省值，是否继续？", "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (msgRes == MessageBoxResult.Cancel)
            {
                return;
            }
            if (AuxiliaryView.viewKind == 1)
            {
                //存储撤销前的投资项目变化
                DistributionViewModel.cmd = new UndoRedoData();
                CostItem3 zhys = DistributionViewModel.SelectedItem;
                DistributionViewModel.cmd.AddData(zhys, Operate.Edit);
                // The current rows are recorded as deletions in reverse order, so the undo command
                // captures the removal of every row.
                List<ListItemEntry> listup = ListQdtz.ToList<ListItemEntry>();
                if (DistributionViewModel.cmd != null)
                {
                    listup.Reverse();
                    DistributionViewModel.cmd.AddData(listup.ToArray(), Operate.Delete, true);
                }
                //先将本综合合页下的所有清单投资移除
                foreach (ListItemEntry tb in ListQdtz)
                {
                    // Each displayed row is removed from the shared gDicQdtz store before the
                    // restored rows are added.
                    ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Remove(tb);
                }
                //在根据需要恢复类型进行查询，并将返回结果添加到Model中
                List<ListItemEntry> ListHf = new List<ListItemEntry>();
                // Yes passes false and No passes true as the last query argument.
                if (msgRes == MessageBoxResult.Yes)
                {
                    ListHf = DbEntrance.getInstance().GetQdXmtz<ListItemEntry>(StringTable.StringLookup.GetString(93128), zhys.Bh.Left(9), 2, false);
                }
                else
                {
                    ListHf = DbEntrance.getInstance().GetQdXmtz<ListItemEntry>(StringTable.StringLookup.GetString(93128), zhys.Bh.Left(9), 2, true);
                }
                // An empty query result leaves the item with no investment rows, but the deletions
                // are still saved and pushed.
                if (ListHf.Any())
                {
                    foreach (ListItemEntry tb in ListHf)
                    {
                        // Restored rows are tied to the selected cost item through its Ysid before
                        // they are added to the store.
                        tb.Ysid = zhys.Ysid;
                    }
                    ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.AddRange(ListHf);
                    if (DistributionViewModel.cmd != null)
                    {
                        DistributionViewModel.cmd.AddData(ListHf.ToArray(), Operate.Add, true);
                    }
                }
                #region 清空是否附加综合合页的数据
                // Removes every "/0/" segment from StrHasShow, e.g. "a/0/b" becomes "ab".
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace("/0/", "");
                #endregion
                DistributionViewModel.RefreshActiveTab();
                // The new state is saved only after RefreshActiveTab, so the snapshot includes the
                // refreshed view.
                DistributionViewModel.cmd.SaveNewState();
                //压入Undo/Redo栈
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.HuiFuQdtz", "", HuanSuan.否);
            }
        }

        /// <summary>
        /// 恢复工作内容
        /// </summary>
        public void HuiFuGznr()
        {
            // Same flow as HuiFuQdtz for work content, but with no confirmation prompt and the
            // last query argument always true.
            if (AuxiliaryView.viewKind == 1)
            {
                CostItem3 zhys = DistributionViewModel.SelectedItem;//当前工作项目
                //实例化undo×redo
                DistributionViewModel.cmd = new UndoRedoData();
                DistributionViewModel.cmd.AddData(zhys, Operate.Edit);

                List<WorkContentEntry> listup = ListGznr.ToList<WorkContentEntry>();
                if (DistributionViewModel.cmd != null)
                {
                    listup.Reverse();
                    DistributionViewModel.cmd.AddData(listup.ToArray(), Operate.Delete, true);

                }

                //先将工作内容一中的内容移除
                foreach (WorkContentEntry qt in ListGznr)
                {
                    ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.Remove(qt);
                }

                //重新查询缺省的工作内容
                List<WorkContentEntry> ListHf = DbEntrance.getInstance().GetQdGznr<WorkContentEntry>(StringTable.StringLookup.GetString(93128), zhys.Bh.Left(9), 2, true);
                // If no default rows are returned, the existing rows stay removed and only the
                // deletion is pushed.
                if (ListHf.Any())
                {
                    foreach (WorkContentEntry tb in ListHf)
                    {
                        tb.Ysid = zhys.Ysid;
                    }
                    ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.AddRange(ListHf);
                    if (DistributionViewModel.cmd != null)
                    {
                        DistributionViewModel.cmd.AddData(ListHf.ToArray(), Operate.Add, true);
                    }
                }

                #region 清空是否附加综合合页的数据
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace("/0/", "");
                #endregion
                DistributionViewModel.RefreshActiveTab();
                DistributionViewModel.cmd.SaveNewState();
                //压入Undo/Redo栈
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "ucFuZhuViewModel.HuiFuGznr", "", HuanSuan.否);
            }
        }

        public void qdtzFangda()
        {
            // Opens a modal editor for the investment rows, passing this view model; its Owner is
            // the window that hosts AuxiliaryView.
            frmQingdanTzShuruView fs = new frmQingdanTzShuruView(ConstructionViewModel, this);//添加编辑界面
            fs.Owner = Window.GetWindow(AuxiliaryView);
            fs.ShowDialog();
        }

        public void gznrFangda()
        {
            // Work-content counterpart of qdtzFangda, opening a modal editor owned by the same
            // window.
            frmGongzuoNrShuruView fs = new frmGongzuoNrShuruView(ConstructionViewModel, this);//添加编辑界面
            fs.Owner = Window.GetWindow(AuxiliaryView);
            fs.ShowDialog();
        }
    }
}
