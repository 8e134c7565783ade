/*
 * Handles double-clicks, grid-edit events and toolbar actions from the auxiliary panel's grids and
 * forwards the resulting edits to DistributionViewModel. Most actions run only when
 * AuxiliaryView.viewKind is 1. The edits share one sequence: assign a new UndoRedoData to
 * DistributionViewModel.cmd, perform the change through DistributionViewModel, call SaveNewState,
 * then register the command with Dwgc_property.ur.InsertInUnDoRedo under a Des description. Where
 * a view refresh follows, the grid's selected row is captured first and selected again afterwards.
 * Copy stores the selected resource row, and usually its child rows, in the global
 * g_CopyDataDezc.CopyDezc; paste is delegated to DistributionViewModel.PaistGLJ.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using C1.WPF.FlexGrid;
    using BeldeDor.WPF.ConvertData;
    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;
    using BeldeDor.WPF.ZaoJia.Views.Fzxs;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;

    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 定额模型工料机
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MbDoubleClick()
        {
            // Only viewKind 1 is handled; for any other view kind the double-click does nothing.
            if (this.AuxiliaryView.viewKind == 1)
            {
                // Every guard returns before the grid is disabled, so an early exit never leaves
                // dg_mb disabled.
                if (this.ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row < 0)
                {
                    return;
                }
                if (this.DistributionViewModel.SelectedItem == null)
                {
                    return;
                }
                if (this.AuxiliaryView.MobanGjView.dg_mb.Selection.Row < 0)
                {
                    return;
                }
                // dg_mb is disabled while the marks, the data and the undo stack are updated, and
                // it is enabled again at the end.
                this.AuxiliaryView.MobanGjView.dg_mb.IsEnabled = false;
                ZaoJia_De_Mbgj dataItem = this.AuxiliaryView.MobanGjView.dg_mb.Rows[this.AuxiliaryView.MobanGjView.dg_mb.Selection.Row].DataItem as ZaoJia_De_Mbgj;
                // The toggled state of the clicked row is captured here because the loop below
                // clears the mark on every row, including this one.
                bool flag = !dataItem.IsHasXz;
                // Clearing every row leaves at most one marked row: clicking a marked row leaves
                // none marked, and clicking an unmarked row leaves only that row marked.
                foreach (Row row in this.AuxiliaryView.MobanGjView.dg_mb.Rows)
                {
                    ZaoJia_De_Mbgj item = row.DataItem as ZaoJia_De_Mbgj;
                    item.IsHasXz = false;
                }
                // A fresh command is assigned before the edit, so SaveNewState and
                // InsertInUnDoRedo below act on this action's command.
                this.DistributionViewModel.cmd = new UndoRedoData();
                dataItem.IsHasXz = flag;
                // A newly marked row is applied through DblClickMoBan(true). An unmarked row
                // instead replaces the matching gDicMbGjExt entries with one entry holding the
                // selected Ysid, the row's Debh as Mbbh, and its Sl.
                if (dataItem.IsHasXz)
                {
                    this.DistributionViewModel.DblClickMoBan(true);
                }
                else
                {
                    // ToList takes a snapshot of the matches first, so the ForEach callback can
                    // change gDicMbGjExt without disturbing the enumeration.
                    List<ZaoJia_GC_MbgjSl> list = this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Where<ZaoJia_GC_MbgjSl>(this.IsSelectedZhysMatchThird).ToList<ZaoJia_GC_MbgjSl>();
                    list.ForEach(this.RemoveMbGjExtStale);
                    ZaoJia_GC_MbgjSl item2 = new ZaoJia_GC_MbgjSl();
                    item2.Ysid = this.ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem.Ysid;
                    item2.Mbbh = dataItem.Debh;
                    item2.Sl = dataItem.Sl;
                    this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Add(item2);
                }
                // The state after the edit is saved before the command is pushed onto the undo
                // stack.
                this.DistributionViewModel.cmd.SaveNewState();
                this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.定额模板_双击), "", HuanSuan.无);
                this.DistributionViewModel.StrHasShow = "";
                // The selected row index is saved before RefreshActiveTab and then selected again,
                // in the column whose key YanMao.Base returns.
                int row1 = this.AuxiliaryView.MobanGjView.dg_mb.Selection.Row;
                this.DistributionViewModel.RefreshActiveTab();
                this.AuxiliaryView.MobanGjView.dg_mb.Select(row1, this.AuxiliaryView.MobanGjView.dg_mb.Columns[YanMao.Base(-117606883487120L, 0x10)].Index);
                this.AuxiliaryView.MobanGjView.dg_mb.IsEnabled = true;
            }
        }

        /// <summary>
        /// 工料机双击代入
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GjDoubleClick()
        {
            // Mirrors MbDoubleClick for the dg_gj grid. It differs only in calling
            // DblClickGangJin(false, true), matching with IsSelectedZhysMatchFourth, removing with
            // RemoveMbGjExtDuplicate, and recording Des.工料机代入_双击.
            if (this.AuxiliaryView.viewKind == 1)
            {
                if (this.ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row < 0)
                {
                    return;
                }
                if (this.DistributionViewModel.SelectedItem == null)
                {
                    return;
                }
                if (this.AuxiliaryView.MobanGjView.dg_gj.Selection.Row < 0)
                {
                    return;
                }
                this.AuxiliaryView.MobanGjView.dg_gj.IsEnabled = false;
                ZaoJia_De_Mbgj dataItem = this.AuxiliaryView.MobanGjView.dg_gj.Rows[this.AuxiliaryView.MobanGjView.dg_gj.Selection.Row].DataItem as ZaoJia_De_Mbgj;
                bool flag = !dataItem.IsHasXz;
                // This loop clears the mark on every dg_gj row, so after the click only the
                // clicked row can be marked.
                foreach (Row row in this.AuxiliaryView.MobanGjView.dg_gj.Rows)
                {
                    ZaoJia_De_Mbgj item = row.DataItem as ZaoJia_De_Mbgj;
                    item.IsHasXz = false;
                }
                this.DistributionViewModel.cmd = new UndoRedoData();
                dataItem.IsHasXz = flag;
                if (dataItem.IsHasXz)
                {
                    this.DistributionViewModel.DblClickGangJin(false, true);
                }
                else
                {
                    // The matching entries are materialised with ToList before
                    // RemoveMbGjExtDuplicate runs on each one.
                    List<ZaoJia_GC_MbgjSl> list = this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Where<ZaoJia_GC_MbgjSl>(this.IsSelectedZhysMatchFourth).ToList<ZaoJia_GC_MbgjSl>();
                    list.ForEach(this.RemoveMbGjExtDuplicate);
                    ZaoJia_GC_MbgjSl item = new ZaoJia_GC_MbgjSl();
                    item.Ysid = this.ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem.Ysid;
                    item.Mbbh = dataItem.Debh;
                    item.Sl = dataItem.Sl;
                    this.ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Add(item);
                }
                this.DistributionViewModel.cmd.SaveNewState();
                this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.工料机代入_双击), "", HuanSuan.无);
                this.DistributionViewModel.StrHasShow = "";
                // The row index is read before RefreshActiveTab so that the same dg_gj row can be
                // selected again afterwards.
                int row1 = this.AuxiliaryView.MobanGjView.dg_gj.Selection.Row;
                this.DistributionViewModel.RefreshActiveTab();
                this.AuxiliaryView.MobanGjView.dg_gj.Select(row1, this.AuxiliaryView.MobanGjView.dg_gj.Columns[BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117606883487120L, 0x10)].Index);
                this.AuxiliaryView.MobanGjView.dg_gj.IsEnabled = true;
            }
        }

        /// <summary>
        /// The body is empty, so a mouse-down routed to this handler has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewMouseDown(object a, MouseButtonEventArgs b)
        {
        }

        /// <summary>
        /// 模板全部显示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MBShowAll()
        {
            // Every row is made visible, which cancels the filters set by MBShowGM and MBShowMM.
            foreach (Row row in this.AuxiliaryView.MobanGjView.dg_mb.Rows)
            {
                row.Visible = true;
            }
        }

        /// <summary>
        /// 模板显示整模
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MBShowGM()
        {
            // Rows are hidden, not removed. A row stays visible only if its Demc contains the text
            // returned by YanMao.Base.
            foreach (Row row in this.AuxiliaryView.MobanGjView.dg_mb.Rows)
            {
                ZaoJia_De_Mbgj dataItem = row.DataItem as ZaoJia_De_Mbgj;
                row.Visible = dataItem.Demc.Contains(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(0xa808a30253f20L, 0x10));
            }
        }

        /// <summary>
        /// 模板显示脉冲
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MBShowMM()
        {
            // The filters do not stack: each one sets Visible on every row, so this filter fully
            // replaces the one set by MBShowGM.
            foreach (Row row in this.AuxiliaryView.MobanGjView.dg_mb.Rows)
            {
                ZaoJia_De_Mbgj dataItem = row.DataItem as ZaoJia_De_Mbgj;
                row.Visible = dataItem.Demc.Contains(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(0xa808a3025ea60L, 0x10));
            }
        }

        /// <summary>
        /// 删除自定义模板
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteZdyMb()
        {
            // Unlike the other actions, this call has no viewKind check and creates no undo
            // command here.
            this.DistributionViewModel.DeleteZdyMb();
        }

        /// <summary>
        /// Backed by cldwItems. The notification fires only when a different collection instance is
        /// assigned; changes to the items are reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<string> ListXmtzms
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.cldwItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.cldwItems != value)
                {
                    this.cldwItems = value;
                    base.OnPropertyChanged(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(0xa807fa8749b00L, 0x10));
                }
            }
        }

        /// <summary>
        /// Backed by clmcList. CaiLiaoMCTH reads this list's Count before it opens its dialog.
        /// </summary>
        public ObservableCollection<string> ListClmc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.clmcList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.clmcList != value)
                {
                    this.clmcList = value;
                    base.OnPropertyChanged(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(0xa807ea6822f20L, 0x10));
                }
            }
        }

        /// <summary>
        /// Backed by clmcNames, and it follows the same rule as the setters above: assigning the
        /// same instance raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<string> ListCldw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.clmcNames;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.clmcNames != value)
                {
                    this.clmcNames = value;
                    base.OnPropertyChanged(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(0xa808f93a2c420L, 0x10));
                }
            }
        }
        /// <summary>
        /// 备注双击选择
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeizhuDoubleClick(object a, MouseButtonEventArgs b)
        {
            // Remark selection applies only in viewKind 1, and only when an item is selected and
            // the remark grid has a selected, non-empty row.
            if (this.AuxiliaryView.viewKind == 1)
            {
                if (this.ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row < 0)
                {
                    return;
                }
                if (this.DistributionViewModel.SelectedItem == null)
                {
                    return;
                }
                if (this.AuxiliaryView.BeizhuView.dg_Bzxz.Rows.Count == 0)
                {
                    return;
                }
                if (this.AuxiliaryView.BeizhuView.dg_Bzxz.Selection.Row < 0)
                {
                    return;
                }
                DeBzItem dataItem = this.AuxiliaryView.BeizhuView.dg_Bzxz.Rows[this.AuxiliaryView.BeizhuView.dg_Bzxz.Selection.Row].DataItem as DeBzItem;
                // A row whose DataItem is not a DeBzItem is ignored.
                if (dataItem == null)
                {
                    return;
                }
                // The selected item is recorded in the command as modified with NeedCal.不需要计算,
                // before either branch changes it.
                this.DistributionViewModel.cmd = new UndoRedoData(this.DistributionViewModel.SelectedItem, Operate.修改, false, NeedCal.不需要计算);
                // IsSel toggles the remark. Both branches pass the 1-based row position; for
                // example, grid row 0 is passed as 1.
                if (dataItem.IsSel)
                {
                    this.DistributionViewModel.UndoRemarks(this.AuxiliaryView.BeizhuView.dg_Bzxz.Selection.Row + 1);
                    this.DistributionViewModel.cmd.SaveNewState();
                    this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.备注选择撤销), "", HuanSuan.无);
                }
                else
                {
                    // The number passed is the decimal that MathExtension.StringToDecimal parses
                    // from BZ_TextXS.Text at the time of the click.
                    this.DistributionViewModel.ApplyRemark(dataItem.DeBz.BzBh, MathExtension.StringToDecimal(this.AuxiliaryView.BeizhuView.BZ_TextXS.Text), true, this.AuxiliaryView.BeizhuView.dg_Bzxz.Selection.Row + 1);
                    this.DistributionViewModel.cmd.SaveNewState();
                    this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.备注选择), "", HuanSuan.无);
                }
            }
        }

        /// <summary>
        /// 配合比双击选择
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PeihebiDoubleClick(object a, MouseButtonEventArgs b)
        {
            // An empty grid returns before any view-kind or selection check.
            if (this.AuxiliaryView.PeihebiView.dg_PB.Rows.Count == 0)
            {
                return;
            }
            if (this.AuxiliaryView.viewKind == 1)
            {
                // Nothing is applied unless DistributionViewModel has set m_HasFindPb.
                if (!this.DistributionViewModel.m_HasFindPb)
                {
                    return;
                }
                if (this.DistributionViewModel.SelectedItem == null)
                {
                    return;
                }
                this.DistributionViewModel.cmd = new UndoRedoData();
                // The selected item is added with AddData after construction, so the command holds
                // its state from before DblClickPB runs.
                this.DistributionViewModel.cmd.AddData(this.DistributionViewModel.SelectedItem, Operate.修改, false, NeedCal.不需要计算);
                this.DistributionViewModel.DblClickPB();
                // After DblClickPB, Tzbz becomes "." and Bh is left with exactly one trailing dot,
                // because Replace first removes every dot; for example, "A1." becomes "A1." and
                // "A.1" becomes "A1.".
                this.DistributionViewModel.SelectedItem.Tzbz = ".";
                this.DistributionViewModel.SelectedItem.Bh = this.DistributionViewModel.SelectedItem.Bh.Replace(".", "") + ".";
                // The state is saved after the Tzbz and Bh changes, so undo reverts them together
                // with the DblClickPB edit.
                this.DistributionViewModel.cmd.SaveNewState();
                this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.配合比双击), "", HuanSuan.无);
            }
        }

        /// <summary>
        /// This is a plain List, so only assigning a different list raises PropertyChanged; adding
        /// or removing items raises nothing.
        /// </summary>
        public List<DicRcjLbMx> ListRcjLbMx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.rcjLbMxItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.rcjLbMxItems != value)
                {
                    this.rcjLbMxItems = value;
                    base.OnPropertyChanged(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117607116300944L, 0x10));
                }
            }
        }

        /// <summary>
        /// Begin-edit events on dg_djzc are forwarded only in viewKind 1; in other view kinds the
        /// edit proceeds without this handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DjzcBeginningEdit(object a, CellEditEventArgs b)
        {
            if (this.AuxiliaryView.viewKind == 1)
            {
                this.DistributionViewModel.dg_djzc_BeginningEdit(a, b);
            }
        }

        /// <summary>
        /// End-edit events on dg_djzc are forwarded under the same viewKind 1 condition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DjzcCellEditEnded(object a, CellEditEventArgs b)
        {
            if (this.AuxiliaryView.viewKind == 1)
            {
                this.DistributionViewModel.dg_djzc_CellEditEnded(a, b);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void btndjzcinsert_Click()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.AuxiliaryView.viewKind == 1)
            {
                // The grid row is read before the insertion, so that same row index can be
                // selected again after the refresh.
                int row = this.AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;
                this.DistributionViewModel.cmd = new UndoRedoData();
                // The reference held before the insertion decides whether an undo entry is
                // recorded: the entry is added only when XinZengJL_GJCL and XianShiGJCL leave a
                // different SelectedItem.
                CostItem selDjzc = this.SelectedItem;
                this.DistributionViewModel.XinZengJL_GJCL(this.SelectedItem);
                this.DistributionViewModel.StrHasShow = "";
                this.DistributionViewModel.XianShiGJCL();
                if (selDjzc != this.SelectedItem)
                {
                    this.DistributionViewModel.cmd.SaveNewState();
                    this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.工料机插入), "", HuanSuan.无);

                }
                // The flag is set and CalDingEValue runs on DistributionViewModel.SelectedItem
                // even when the insertion left SelectedItem unchanged.
                this.ConstructionViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;                // 把是否计算调为是
                this.ConstructionViewModel.xmProject_Data.cal.CalDingEValue(this.ConstructionViewModel.Dwgc_property.GcGuid, this.DistributionViewModel.SelectedItem);    // 给 定额计算取费

                this.AuxiliaryView.GongliaojiView.dg_djzc.Select(row, this.AuxiliaryView.GongliaojiView.dg_djzc.Columns[BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117621871587142L, 0x10)].Index);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void btndjzcinsertsb_Click(int intlx)
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.AuxiliaryView.viewKind == 1)
            {
                int row = this.AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;
                this.DistributionViewModel.cmd = new UndoRedoData();
                CostItem selDjzc = this.SelectedItem;
                // intlx 1 passes true to InsertDetailItem; any other value passes false.
                if (intlx == 1)
                {
                    this.DistributionViewModel.InsertDetailItem(this.SelectedItem, true);
                }
                else
                {
                    this.DistributionViewModel.InsertDetailItem(this.SelectedItem, false);
                }
                this.DistributionViewModel.StrHasShow = "";
                this.DistributionViewModel.XianShiGJCL();
                if (selDjzc != this.SelectedItem)
                {
                    this.DistributionViewModel.cmd.SaveNewState();
                    // The undo description comes from the RcjLbMx of the row selected before the
                    // insertion, not from the row that was inserted.
                    if (selDjzc.RcjLbMx == 1)
                    {
                        this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.追加主材设备), "", HuanSuan.无);
                    }
                    else
                    {
                        // 辅材
                        this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.追加辅材), "", HuanSuan.无);
                    }
                }
                // A recalculation for the selected item follows every insertion in viewKind 1,
                // whether or not an undo entry was recorded.
                this.ConstructionViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;                // 把是否计算调为是
                this.ConstructionViewModel.xmProject_Data.cal.CalDingEValue(this.ConstructionViewModel.Dwgc_property.GcGuid, this.DistributionViewModel.SelectedItem);    // 给 定额计算取费

                this.AuxiliaryView.GongliaojiView.dg_djzc.Select(row, this.AuxiliaryView.GongliaojiView.dg_djzc.Columns[BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117621871587142L, 0x10)].Index);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void btndjzcdelete_Click()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.AuxiliaryView.viewKind == 1)
            {
                // Unlike the insert actions, deletion registers its undo entry unconditionally and
                // does no recalculation or reselection here.
                this.DistributionViewModel.cmd = new UndoRedoData();
                this.DistributionViewModel.DeleteGLJ();
                this.DistributionViewModel.cmd.SaveNewState();
                this.ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.DistributionViewModel.cmd, EnumHelper.GetDescription(Des.工料机删除), "", HuanSuan.无);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CopyGLJ()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            // A row with RcjID -10 is never copied.
            if (this.SelectedItem.RcjID == -10)
            {
                return;
            }
            // Rows with RcjLb 3 and a non-zero RcjLbMx only show a message. Because the clear
            // below is skipped, any earlier copy stays available for pasting.
            if ((this.SelectedItem.RcjLb == 3) && (this.SelectedItem.RcjLbMx != 0))
            {
                MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117615583421424L, 0x10), BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117610913301804L, 0x10), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // Clearing first leaves the copy store holding only this copy.
                BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.g_CopyDataDezc.CopyDezc.Clear();
                List<CostItem> list = new List<CostItem>();
                string key = this.ConstructionViewModel.Dwgc_property.GcGuid;
                // The key is GcGuid written twice, then the text returned by YanMao.Base, then the
                // project's m_path.
                key = key + key + BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117624039022923L, 0x10) + this.ConstructionViewModel.xmProject_Data.m_path;
                list.Add(this.SelectedItem);
                // Rows with PbLb 3 are copied alone. Otherwise the selected row comes first in the
                // list, followed by the GetDezc rows that IsChildOfSelDjzc accepts.
                if (this.SelectedItem.PbLb != 3)
                {
                    list.AddRange(this.GetDezc.Where<CostItem>(this.IsChildOfSelDjzc));
                }
                BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.g_CopyDataDezc.CopyDezc.Add(key, list);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PaistGLJ()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            // Paste does nothing until a copy has been stored.
            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.g_CopyDataDezc.CopyDezc.Count == 0)
            {
                return;
            }
            // The row index is read before the viewKind check; it is used only when the paste
            // runs.
            int row = this.AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;
            if (this.AuxiliaryView.viewKind == 1)
            {
                this.DistributionViewModel.PaistGLJ();
                this.AuxiliaryView.GongliaojiView.dg_djzc.Select(row, this.AuxiliaryView.GongliaojiView.dg_djzc.Columns[BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117621871587142L, 0x10)].Index);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XuanZeZgjcl(int intlx)
        {
            // This action checks the grid's selected row rather than SelectedItem.
            if (this.AuxiliaryView.GongliaojiView.dg_djzc == null)
            {
                return;
            }
            int row = this.AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;
            if (row < 0)
            {
                return;
            }
            CostItem dataItem = this.AuxiliaryView.GongliaojiView.dg_djzc.Rows[row].DataItem as CostItem;
            if (dataItem == null)
            {
                return;
            }
            // Only rows with RcjLb 2 are accepted; any other category shows a message. Rows with
            // RcjID -10 are then ignored without a message.
            if (dataItem.RcjLb != 2)
            {
                MessageBox.Show(BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117616858855400L, 0x10), BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117610913301804L, 0x10), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            else if (dataItem.RcjID == -10)
            {
                return;
            }


            // intlx is passed to the dialog unchanged. The dialog is modal and owned by the window
            // that contains AuxiliaryView.
            frmXuanZeZGJCL frmXuanZeZGJCL = new frmXuanZeZGJCL(this.ConstructionViewModel.Dwgc_property, this,intlx);
            frmXuanZeZGJCL.Owner = Window.GetWindow(this.AuxiliaryView);
            frmXuanZeZGJCL.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XiaJZMHS()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row < 0)
            {
                return;
            }
            // Any SelectedItem whose PbLb is not 3 is refused with a message.
            if (this.SelectedItem.PbLb != 3)
            {
                MessageBox.Show("此功能只能用于配合比内附加的型钢！", BeldeDor.WPF.ZaoJia.Common.YanMao.Base(-117610913301804L, 0x10), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // The dialog receives -1 unless viewKind is 1, in which case it receives the Ysid of
            // DistributionViewModel.SelectedItem.
            int xmsid = -1;
            if (this.AuxiliaryView.viewKind == 1)
            {
                xmsid = this.DistributionViewModel.SelectedItem.Ysid;
            }
            frmXiaJZMHS xiaJZMHS = new frmXiaJZMHS(this.AuxiliaryView.gongchengView,xmsid);
            xiaJZMHS.intLx = this.AuxiliaryView.viewKind;
            xiaJZMHS.DezcParent = this.SelectedItem;
            // Unlike the other dialogs in this code, this one is owned by the main window cast
            // from gongchengView.vm.main.
            xiaJZMHS.Owner = (Window)this.AuxiliaryView.gongchengView.vm.main;
            xiaJZMHS.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CaiLiaoMCTH()
        {
            if (this.AuxiliaryView.GongliaojiView.dg_djzc == null)
            {
                return;
            }
            // The row checks match XuanZeZgjcl's, but a row that fails them is skipped without a
            // message.
            int row = this.AuxiliaryView.GongliaojiView.dg_djzc.Selection.Row;
            if (row < 0)
            {
                return;
            }
            CostItem dataItem = this.AuxiliaryView.GongliaojiView.dg_djzc.Rows[row].DataItem as CostItem;
            if (dataItem == null)
            {
                return;
            }
            if (dataItem.RcjLb != 2)
            {
                return;
            }
            if (dataItem.RcjID == -10)
            {
                return;
            }
            // The dialog opens only when ListClmc holds at least two entries; a list with zero or
            // one entries opens nothing.
            if (this.ListClmc.Count <= 1)
            {
                return;
            }
            frmCaiLiaoMCTH frmCaiLiaoMCTH = new frmCaiLiaoMCTH(this, this.ConstructionViewModel.Dwgc_property);
            frmCaiLiaoMCTH.Owner = Window.GetWindow(this.AuxiliaryView);
            frmCaiLiaoMCTH.ShowDialog();
        }
    }
}
