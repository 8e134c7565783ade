/*
 * Handles user edits on the grid of RcjRecord rows: toggling their split state, setting or
 * clearing their text colour, labelling the clear buttons by category, recalculating cost items
 * and assigning labour prices. Most edits follow one sequence: build an UndoRedoRcjHz snapshot of
 * the affected records for a list of field names, change the records, call SaveNewState, register
 * the entry with GetDwgcProperty().ur.InsertInUnDoRedo, then Invalidate FlexGridCurrent so it
 * redraws. Each of these methods replaces the shared undoRedo field, so one edit's snapshot must
 * be saved and inserted before the next edit begins. Edits that change values also set
 * dwgc_data.gDicIsCal to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 認材計算表視圖模型
    /// </summary>
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 切換所選行的拆分狀態
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SplitSelectedRows()
        {
            // With no selected row there is nothing to toggle, so the method exits before any undo
            // snapshot is created.
            if (FlexGridCurrent.Selection.Row < 0)
                return;
            // The same field names are used for the snapshot of the selected rows and for every
            // AddData call below, so records and their linked cost items are captured by the same
            // fields.
            List<string> fieldNames = new List<string>()
			{
                StringTable.StringLookup.GetString(108272),
                StringTable.StringLookup.GetString(13506),
                StringTable.StringLookup.GetString(13552),
                StringTable.StringLookup.GetString(13562),
                StringTable.StringLookup.GetString(13574),
            };

            // Collects the Ysid of every cost item whose split state changes, so they can all be
            // recalculated in one call after the loop.
            List<int> ysidList = new List<int>();


            List<RcjRecord> selectList = GetSelectedVisibleRcj(FlexGridCurrent);
            // The snapshot starts with the selected subtotal rows (IsSubHj true), while the loop
            // below edits only the non-subtotal rows and adds their cost items to this same
            // snapshot.
            undoRedo = new UndoRedoRcjHz(ObjType.ZZZ_SelectRow_ucRenCaiJHZ, selectList.Where(p => p.IsSubHj == true).ToArray(), true, fieldNames, Operate.StartChange, RcjTreeSel, NeedCal.HanZiAndAll);

            foreach (RcjRecord rcjhz in selectList.Where(p => p.IsSubHj == false))
            {
                // Records whose Dw equals either of two looked-up strings are skipped and keep
                // their split state.
                if (rcjhz.Dw == StringTable.StringLookup.GetString(44336))
                    continue;

                if (rcjhz.Dw == StringTable.StringLookup.GetString(60182))
                    continue;

                rcjhz.EditFlag = 1;
                // Each call flips the state, so running it twice on the same selection restores
                // it; e.g. a record with IsChaiFen false becomes true, and so do its linked cost
                // items.
                rcjhz.IsChaiFen = !rcjhz.IsChaiFen;

                // Cost items belong to the record when their Prgc equals the record's Id; the
                // query is deferred and is evaluated again by ToArray and by the foreach.
                IEnumerable<CostItem> dezcList = GetDwgcProperty().dwgc_data.gZhys.gDicDezc.Where(p => p.Prgc == rcjhz.Id);

                // The cost items are added to the snapshot before they are changed, so undo can
                // restore their earlier split state.
                undoRedo.AddData(ObjType.Dwgc_data_Zhys_DEZC_Cx_gDicDezc, dezcList.ToArray(), true, fieldNames, Operate.StartChange, NeedCal.No);

                foreach (CostItem dezc in dezcList)
                {
                    dezc.IsChaiFen = rcjhz.IsChaiFen;
                    ysidList.Add(dezc.Ysid);
                }
            }
            // Removes repeated ids when several cost items share a Ysid; e.g. 5, 5, 7 becomes 5,
            // 7, so each is recalculated once.
            ysidList = ysidList.Distinct().ToList();
            // Recalculation runs before the form is reloaded, so the reloaded grid shows the new
            // values.
            GetXmProjectData().cal.CalDingEValue(GetDwgcProperty().GcGuid, ysidList);
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            // The project view unloads form 3, then LoadForm rebuilds this grid from the updated
            // data.
            view.gongchengView.vm.UnLoadForm(3);
            LoadForm();
            // Captures the state after the changes; it must come before InsertInUnDoRedo so the
            // entry holds both states.
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(140418), "", HuanSuan.No);
            FlexGridCurrent.Invalidate();
        }

        /// <summary>
        /// 設置字顏色
        /// </summary>
        /// <param name="lx"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetZmColor(int lx = 0)
        {
            // Both checks exit before a snapshot is created or any record is changed.
            if (FlexGridCurrent == null)
                return;
            if (FlexGridCurrent.Selection.Row < 0)
                return;
            // The row index is kept so selection and scroll position can be restored after
            // LoadForm rebuilds the rows.
            int RowView = FlexGridCurrent.Selection.Row;
            // The current row's record supplies the starting colour for the picker in case 0.
            RcjRecord sel = FlexGridCurrent.Rows[FlexGridCurrent.Selection.Row].DataItem as RcjRecord;
            List<string> fieldNames = new List<string>() { StringTable.StringLookup.GetString(136578) };
            List<RcjRecord> selectList = GetSelectedVisibleRcj(FlexGridCurrent);
            // The snapshot is built before a colour is chosen; if no colour results, the method
            // returns and it is never inserted.
            undoRedo = new UndoRedoRcjHz(ObjType.ZZZ_SelectRow_ucRenCaiJHZ, selectList.Where(p => p.IsSubHj == true).ToArray(), true, fieldNames, Operate.StartChange, RcjTreeSel, NeedCal.HanZiAndAll);

            string gxColor = "";
            // lx picks the colour source: 0 opens the picker, 1 to 3 use fixed looked-up strings,
            // and any other value leaves gxColor empty.
            switch (lx)
            {
                case 0:
                    gxColor = frmColorPicker.ShowColorPicker(sel.Color);
                    break;
                case 1:
                    gxColor = StringTable.StringLookup.GetString(129684);
                    break;
                case 2:
                    gxColor = StringTable.StringLookup.GetString(129706);
                    break;
                case 3:
                    gxColor = StringTable.StringLookup.GetString(129728);
                    break;
            }
            // An empty colour, from the picker or from an unknown lx, ends the method with all
            // records unchanged.
            if (string.IsNullOrEmpty(gxColor))
                return;
            RcjRecord re = FlexGridCurrent.Rows[FlexGridCurrent.Selection.Row].DataItem as RcjRecord;
            if (re != null)
            {
                if (string.IsNullOrEmpty(gxColor))
                    return;
                // Every selected visible record gets the colour, subtotal rows included, not only
                // the current row.
                foreach (RcjRecord gs in selectList)
                {
                    gs.Color = gxColor;
                }
            }
            LoadForm();
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(140434), "", HuanSuan.No);
            FlexGridCurrent.Invalidate();
            // Re-selects the remembered row and scrolls to it, because reloading rebuilt the grid
            // rows.
            FlexGridCurrent.Select(RowView, FlexGridCurrent.Selection.Column);
            FlexGridCurrent.ScrollIntoView(RowView, FlexGridCurrent.Selection.Column,false);
        }

        /// <summary>
        /// 清除字顏色
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearZmColor()
        {
            if (FlexGridCurrent == null)
                return;
            if (FlexGridCurrent.Selection.Row < 0)
                return;
            // Kept to restore selection and scroll position after the reload below.
            int RowView = FlexGridCurrent.Selection.Row;

            List<string> fieldNames = new List<string>() { StringTable.StringLookup.GetString(136578) };
            List<RcjRecord> selectList = GetSelectedVisibleRcj(FlexGridCurrent);
            undoRedo = new UndoRedoRcjHz(ObjType.ZZZ_SelectRow_ucRenCaiJHZ, selectList.Where(p => p.IsSubHj == true).ToArray(), true, fieldNames, Operate.StartChange, RcjTreeSel, NeedCal.HanZiAndAll);

            // Each selected visible record, subtotal rows included, has its Color reset to an
            // empty string.
            foreach (RcjRecord gs in selectList)
            {
                gs.Color = "";
            }

            // Same reload, undo and restore sequence as SetZmColor, under a different undo
            // description.
            LoadForm();
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(140452), "", HuanSuan.No);
            FlexGridCurrent.Invalidate();
            FlexGridCurrent.Select(RowView, FlexGridCurrent.Selection.Column);
            FlexGridCurrent.ScrollIntoView(RowView, FlexGridCurrent.Selection.Column,false);
        }

        /// <summary>
        /// 設置一行的顏色
        /// </summary>
        /// <param name="rcjhz"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRowColor(RcjRecord rcjhz)
        {
            // Records that are not in ListRcj are ignored.
            if (ListRcj.IndexOf(rcjhz) < 0)
                return;
            // Finds the grid row bound to this exact record instance; rw is null when no row
            // matches and is passed on as is.
            Row rw = FlexGridCurrent.Rows.FirstOrDefault(p => p.DataItem == rcjhz);
            OperateView.SetOneRowColor(rcjhz, rw);
        }
        #region 清空按鈕

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetClearXxjButtonContent()
        {
            // RcjLb picks the label pair for the two clear buttons; categories 1 to 4 each have
            // their own pair, and any other value uses the pair for category 1.
            switch (RcjTreeSel.RcjLb)
            {
                case 1:
                    view.CmdClearSe.Content = StringTable.StringLookup.GetString(140470);
                    view.CmdClearAll.Content = StringTable.StringLookup.GetString(140492);
                    break;
                case 2:
                    view.CmdClearSe.Content = StringTable.StringLookup.GetString(140518);
                    view.CmdClearAll.Content = StringTable.StringLookup.GetString(140540);
                    break;
                case 3:
                    view.CmdClearSe.Content = StringTable.StringLookup.GetString(140566);
                    view.CmdClearAll.Content = StringTable.StringLookup.GetString(140588);
                    break;
                case 4:
                    view.CmdClearSe.Content = StringTable.StringLookup.GetString(140614);
                    view.CmdClearAll.Content = StringTable.StringLookup.GetString(140640);
                    break;
                default:
                    view.CmdClearSe.Content = StringTable.StringLookup.GetString(140470);
                    view.CmdClearAll.Content = StringTable.StringLookup.GetString(140492);
                    break;
            }
        }

        #endregion 清空按鈕

        /// <summary>
        /// 單耗重新計算
        /// </summary>
        /// <param name="ListYsid">要計算的定額Ysid</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReCal(List<int> ListYsid, bool NeedCalSl, bool NeedCalSum, bool ReZg, bool ReGetCzzt = false, List<RcjRecord> ListRefsh = null)
        {
            // A null or empty list skips recalculation, and the data is not marked.
            if (ListYsid != null && ListYsid.Count > 0)
            {
                // Picks the active project's cost items whose Id is in the list and recalculates
                // them for the active GcGuid, working through GlobalZaoJia rather than
                // GetDwgcProperty.
                GlobalZaoJia.gActiveXm.cal.CalRCJDezc(GlobalZaoJia.gActiveXm.gActiveDwgc.GcGuid, GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc.Where(p => ListYsid.Contains(p.Id)).ToList());

                GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gDicIsCal = true;
            }
        }

        /// <summary>
        /// 選擇人工單價
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BtnQuRgzdjClick()
        {
            // The selected value of qrgjg is the key used in both branches below.
            string rgjjName = view.qrgjg.SelectedValue.ToString();

            // If any RgjjKzList entry has Zzguid equal to the active dwgc guid, a dialog supplies
            // the rate; otherwise Rg1 of the RgjjList group whose Guid equals the selected value
            // is used.
            var Listz = GlobalZaoJia.gSet.DeData.RgjjKzList.Where(p => p.Zzguid == GlobalZaoJia.gActiveXm.gActiveDwgcGuid);
            if (Listz.Count() != 0)
            {
                DailyLaborWindow dialog = new DailyLaborWindow(rgjjName);
                dialog.Owner = view.gongchengView.vm.main;
                dialog.ShowDialog();
                // When the dialog leaves mRgf null, no rate is applied.
                if (dialog.ViewModel.mRgf != null)
                {
                    SetRgZdj(dialog.ViewModel.mRgf.Rgf);
                }
            }
            else
            {
                GroupInfo save = GlobalZaoJia.gSet.DeData.RgjjList.FirstOrDefault(p => p.Guid == rgjjName);
                // A missing group or an Rg1 of zero applies nothing.
                if (save != null && save.Rg1 != 0)
                {
                    SetRgZdj(save.Rg1);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRgZdj(decimal Rgf)
        {
            // Answering No leaves every record untouched; the prompt wraps the selected qrgjg
            // value between two looked-up strings.
            if (MessageBoxResult.No == MessageBox.Show(StringTable.StringLookup.GetString(140670) + view.qrgjg.SelectedValue.ToString() + StringTable.StringLookup.GetString(140682),
                StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question))
                return;
            // Only summary records with Lb equal to 1 get the price; e.g. Rgf 120 sets Xxj to 120
            // on each of them, and ToList fixes the set before editing.
            var Listw = GetDwgcProperty().dwgc_data.gGchz.gDicRcjHz.Where(p => p.Lb == 1).ToList();

            List<string> fieldNames = new List<string>() {
                StringTable.StringLookup.GetString(13506),
                StringTable.StringLookup.GetString(13516),
                StringTable.StringLookup.GetString(13528),
                StringTable.StringLookup.GetString(13540),
                StringTable.StringLookup.GetString(13552),
                StringTable.StringLookup.GetString(13562),
                StringTable.StringLookup.GetString(13574)
            };
            // The snapshot is taken before the loop so the earlier prices can be restored.
            undoRedo = new UndoRedoRcjHz(ObjType.ZZZ_SelectRow_ucRenCaiJHZ, Listw.ToArray(), true, fieldNames, Operate.StartChange, RcjTreeSel, NeedCal.HanZiAndAll);

            foreach (RcjRecord rw in Listw)
            {
                rw.Xxj = Rgf;
                // Each record is passed to UpdateRcjXxj with 0 right after its Xxj is set.
                UpdateRcjXxj(rw, 0);
            }
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(140740), "", HuanSuan.No);
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
            // The confirmation message is shown only after the undo entry is recorded and the grid
            // invalidated.
            MessageBox.Show(StringTable.StringLookup.GetString(72708), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyRateByCategory(string s)
        {
            // Answering No returns before ResetXxjValues runs, so nothing is changed.
            if (MessageBoxResult.No == MessageBox.Show(StringTable.StringLookup.GetString(140756) + LaborRateInfo.CurrentRgXx + StringTable.StringLookup.GetString(140766), StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question))
                return;
            // ResetXxjValues(true) runs before the snapshot is built, so the snapshot's starting
            // state already reflects it.
            ResetXxjValues(true);
            List<string> fieldNames = new List<string>() {
                StringTable.StringLookup.GetString(13506),
                StringTable.StringLookup.GetString(13516),
                StringTable.StringLookup.GetString(13528),
                StringTable.StringLookup.GetString(13540),
                StringTable.StringLookup.GetString(13552),
                StringTable.StringLookup.GetString(13562),
                StringTable.StringLookup.GetString(13574)
            };
            // Unlike the selection-based edits, this snapshot covers every record in ListRcj.
            undoRedo = new UndoRedoRcjHz(ObjType.ZZZ_SelectRow_ucRenCaiJHZ, ListRcj.ToArray(), true, fieldNames, Operate.StartChange, RcjTreeSel, NeedCal.HanZiAndAll);
            string ss = s;
            // s is compared with three looked-up strings, each choosing one fixed price: 61.8,
            // 80.3 or 8.9. If none match, no price is set and UpdateRcjXxj is not called, but the
            // undo entry is still inserted.
            if (ss == StringTable.StringLookup.GetString(140790))
            {
                foreach (RcjRecord re in ListRcj)
                {
                    string s1 = re.Bh;
                    // Only records whose Bh and Dw both match the looked-up strings get the price,
                    // yet every record in the list goes through UpdateRcjXxj.
                    if (s1 == StringTable.StringLookup.GetString(140850))
                    {
                        if (re.Dw == StringTable.StringLookup.GetString(140866))
                            re.Xxj = 61.8m;
                    }
                    UpdateRcjXxj(re, 0);
                }
            }
            else if (ss == StringTable.StringLookup.GetString(140812))
            {
                foreach (RcjRecord re in ListRcj)
                {
                    string s1 = re.Bh;
                    if (s1 == StringTable.StringLookup.GetString(140850))
                    {
                        if (re.Dw == StringTable.StringLookup.GetString(140866))
                            re.Xxj = 80.3m;
                    }
                    UpdateRcjXxj(re, 0);
                }
            }
            else if (ss == StringTable.StringLookup.GetString(140834))
            {
                foreach (RcjRecord re in ListRcj)
                {
                    string s1 = re.Bh;
                    if (s1 == StringTable.StringLookup.GetString(140850))
                    {
                        if (re.Dw == StringTable.StringLookup.GetString(140866))
                            re.Xxj = 8.9m;
                    }
                    UpdateRcjXxj(re, 0);
                }
            }

            // The new state is saved and recorded once, after all three branches, so the whole
            // change undoes as one step.
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(140874), "", HuanSuan.No);
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
            MessageBox.Show(StringTable.StringLookup.GetString(140894), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
