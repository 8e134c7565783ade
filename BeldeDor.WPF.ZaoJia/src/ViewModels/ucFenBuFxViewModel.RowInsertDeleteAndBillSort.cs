/*
 * Edits a grid of cost rows: it inserts blank rows, deletes selected rows and places bill entries
 * from a chosen list into matching spots in the grid. ListZhys is indexed in step with the dg_zhys
 * grid rows, and Fbcch acts as a depth. Positive values are heading levels that open and close
 * blocks; rows at 0 sit inside a block and never end one. Each public edit puts a new UndoRedoData
 * in cmd, lets XinZengJL_YSS and other calls record changes into it, then calls SaveNewState and
 * pushes it as one undo step. After rows are added or removed,
 * GcDataArrange.ChuliParentAndChildrenFbFx runs before Parent or Children are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Adds a blank heading one level below the selected heading, at the end of that heading's
        /// block so it becomes its last row. Nothing happens without a selection, on a row whose
        /// Fbcch is 0, or when the new level would pass 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddOneEmpty()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.SelectedItem.Fbcch == 0)
            {
                return;
            }
            int childLevel = this.SelectedItem.Fbcch + 1;
            if (childLevel > 10)
            {
                return;
            }
            this.cmd = new UndoRedoData();
            int row = this.DistributionView.dg_zhys.Selection.Row;
            int insertRow = -1;
            // Finds where the selected heading's block ends: the first later row whose Fbcch is
            // nonzero and not deeper than the selected row's. Example: selected row 3 at level 1,
            // row 4 at 0, row 5 at 2, row 6 at 1 gives insertRow 6. ListZhys is read with grid
            // indexes, so the two must stay aligned.
            for (int i = row + 1; i < this.DistributionView.dg_zhys.Rows.Count; i++)
            {
                if (this.ListZhys[i].Fbcch != 0 && this.ListZhys[i].Fbcch <= this.ListZhys[row].Fbcch)
                {
                    insertRow = i;
                    break;
                }
            }
            // If no row ends the block, insertRow stays -1 and the new row is appended after the
            // last grid row.
            if (insertRow > 0)
            {
                this.XinZengJL_YSS(insertRow, childLevel);
            }
            else
            {
                this.XinZengJL_YSS(this.DistributionView.dg_zhys.Rows.Count, childLevel);
            }
            // The insert that XinZengJL_YSS recorded into cmd is sealed and pushed as one undo
            // step.
            this.cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, LabelCatalog.Lookup.GetString(125332), "", HuanSuan.All);
        }

        /// <summary>
        /// Inserts a blank row at the selection's top row, at the selected row's level (negative
        /// levels become 0), so it lands above the selection. Nothing happens when grid row 0 is
        /// selected or nothing is selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertForwardEmpty()
        {
            if (this.DistributionView.dg_zhys.Selection.Row == 0)
            {
                return;
            }
            if (this.SelectedItem == null)
            {
                return;
            }
            int level = this.SelectedItem.Fbcch;
            if (level < 0)
            {
                level = 0;
            }
            this.cmd = new UndoRedoData();
            this.XinZengJL_YSS(this.DistributionView.dg_zhys.Selection.TopRow, level);
            this.cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, LabelCatalog.Lookup.GetString(125354), "", HuanSuan.All);
        }

        /// <summary>
        /// Inserts a blank row after the selection, at the selected item's level. A level-0 row
        /// goes directly under the bottom selected row; a heading goes after the whole block of the
        /// bottom selected row, so it does not split that block's rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertBackwardEmpty()
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            int level = this.SelectedItem.Fbcch;
            if (level < 0)
            {
                level = 0;
            }
            this.cmd = new UndoRedoData();
            int bottomRow = this.DistributionView.dg_zhys.Selection.BottomRow;
            int insertRow = -1;
            if (level == 0)
            {
                insertRow = bottomRow + 1;
            }
            else
            {
                // This is the same block-end scan as in AddOneEmpty, but it is measured against
                // the bottom selected row, not SelectedItem.
                for (int i = bottomRow + 1; i < this.DistributionView.dg_zhys.Rows.Count; i++)
                {
                    if (this.ListZhys[i].Fbcch != 0 && this.ListZhys[i].Fbcch <= this.ListZhys[bottomRow].Fbcch)
                    {
                        insertRow = i;
                        break;
                    }
                }
            }
            if (insertRow > 0)
            {
                this.XinZengJL_YSS(insertRow, level);
            }
            else
            {
                this.XinZengJL_YSS(this.DistributionView.dg_zhys.Rows.Count, level);
            }
            this.cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, LabelCatalog.Lookup.GetString(125380), "", HuanSuan.All);
        }

        /// <summary>
        /// Creates a blank row at level intFbcch and gives it the next Ysid from the project
        /// counter, which is incremented first. It inserts the row into ListZhys at intRow and
        /// makes it the selected, scrolled-to row. The insert is recorded only when the caller has
        /// set cmd, and the new item is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CostItem3 XinZengJL_YSS(int intRow, int intFbcch = 0)
        {
            this.gongChengViewModel.Dwgc_property.dwgc_data.Ysid++;
            CostItem3 newItem = new CostItem3();
            this.InitZhysItem(newItem, intFbcch, 0, 0);
            newItem.Ysid = this.gongChengViewModel.Dwgc_property.dwgc_data.Ysid;
            newItem.QdtzEnable = false;
            // QdtzEnable stays false for level-0 rows; for headings it is on unless Zybj equals
            // the looked-up label.
            if (newItem.Fbcch > 0)
            {
                newItem.QdtzEnable = newItem.Zybj != LabelCatalog.Lookup.GetString(68782);
            }
            newItem.Zmlb = "";
            this.ListZhys.Insert(intRow, newItem);
            // ChuliParentAndChildrenFbFx runs on the list that already holds the new item, before
            // newItem.Parent is read below.
            GcDataArrange.ChuliParentAndChildrenFbFx(this.gongChengViewModel.Dwgc_property);
            if (this.cmd != null)
            {
                this.cmd.AddData(newItem, Operate.Insert, false, NeedCal.None);
            }
            // A collapsed parent is expanded before the new row is selected and scrolled to.
            if (!newItem.Parent.IsExpand)
            {
                newItem.Parent.IsExpand = true;
            }
            this.DistributionView.dg_zhys.SelectedIndex = intRow;
            FlexGridExtension.ScrollIntoView(this.DistributionView.dg_zhys, this.DistributionView.dg_zhys.Selection.Row, 0, true);
            return newItem;
        }

        /// <summary>
        /// Deletes the selected grid rows after confirmation, as one undo step. For collapsed
        /// headings the user decides once whether their hidden rows go too. Each removed row has
        /// its dependent data cleared and its related quota ids collected for recalculation, and it
        /// may be kept in gDicDelHuiFu.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteYss()
        {
            List<int> dingE = new List<int>();
            bool asked;
            // When any selected row satisfies IsCodeOrXmlbItem, a stronger warning that defaults
            // to No is shown. Answering No to either prompt returns without changes.
            if (this.DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Any(DelegateCache.Instance.IsCodeOrXmlbItem))
            {
                if (MessageBox.Show("是否删除选中的分部、分项及与之相关的子分部分项数据？", "删除提示", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.No)
                {
                    return;
                }
            }
            else if (MessageBox.Show("是否删除选中的分部分项行？\r\n提示：按住\"Ctrl\"键的同时用鼠标选择不连续的行，可以同时删除多行。", "删除提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            List<CostItem3> selectedList = this.DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(DelegateCache.Instance.IsValidItemFbcch).ToList<CostItem3>();
            this.cmd = new UndoRedoData();
            int index = 0;
            asked = false;
            bool deleteChildren = false;
            foreach (CostItem3 selected in selectedList)
            {
                index = this.ListZhys.IndexOf(selected);
                if (selected.Fbcch > 0 && !selected.IsExpand)
                {
                    // The question is asked only at the first collapsed heading met, and its
                    // answer then applies to every other collapsed heading in the selection.
                    if (!asked)
                    {
                        asked = true;
                        deleteChildren = (MessageBox.Show("是否删除选中分部下属的所有分项数据？", "删除提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
                    }
                    // Walks the heading's block until a nonzero level not deeper than it, setting
                    // each following row's grid selection. The re-read of SelectedItems below then
                    // picks up or leaves out those rows. Grid row i is taken to be ListZhys[i].
                    if (deleteChildren)
                    {
                        for (int i = index + 1; i < this.ListZhys.Count; i++)
                        {
                            CostItem3 child = this.ListZhys[i];
                            if (child.Fbcch > 0 && selected.Fbcch >= child.Fbcch)
                            {
                                break;
                            }
                            this.DistributionView.dg_zhys.Rows[i].Selected = true;
                        }
                    }
                    else
                    {
                        for (int j = index + 1; j < this.ListZhys.Count; j++)
                        {
                            CostItem3 child = this.ListZhys[j];
                            if (child.Fbcch > 0 && selected.Fbcch >= child.Fbcch)
                            {
                                break;
                            }
                            this.DistributionView.dg_zhys.Rows[j].Selected = false;
                        }
                    }
                    selected.IsExpand = true;
                }
            }
            // The list is rebuilt from the grid so that it reflects the selection changes above,
            // now filtered by IsValidItem rather than IsValidItemFbcch.
            selectedList = this.DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(DelegateCache.Instance.IsValidItem).ToList<CostItem3>();
            if (this.gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu == null)
            {
                this.gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu = new List<CostItem3>();
            }
            // The delete of all rows is recorded before any of them is removed from ListZhys.
            this.cmd.AddData(selectedList.ToArray(), Operate.Delet, true, NeedCal.None);
            using (List<CostItem3>.Enumerator enumerator = selectedList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DeleteContext deleteContext = new DeleteContext();
                    deleteContext.item = enumerator.Current;
                    CostItem3 item = deleteContext.item;
                    // Only level-0 rows are passed by Ysid to ShanChuGLDE.
                    if (item.Fbcch == 0)
                    {
                        this.ShanChuGLDE(item.Ysid);
                    }
                    this.gongChengViewModel.gcdataoperrate.ShanChuDYJL(this.gongChengViewModel.Dwgc_property, item, this.cmd);
                    // Quota ids are gathered while the item is still in the list, and their values
                    // are recalculated once, after the undo step is stored.
                    dingE.AddRange(this.gongChengViewModel.xmProject_Data.cal.CalDingE(this.gongChengViewModel.Dwgc_property.GcGuid, item));
                    this.ListZhys.Remove(item);
                    // The item is kept only when IsOtherZhys holds for every entry already kept.
                    // On an empty list All returns true, so the first deleted item is always kept.
                    if (this.gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu.All(deleteContext.IsOtherZhys))
                    {
                        this.gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu.Add(item);
                    }
                }
            }
            // ChuliParentAndChildrenFbFx runs once after all removals, not once per item.
            GcDataArrange.ChuliParentAndChildrenFbFx(this.gongChengViewModel.Dwgc_property);
            this.SortQd();
            this.cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, "删除多行", "", HuanSuan.All);
            this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(this.gongChengViewModel.Dwgc_property.GcGuid, dingE);
            this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// Returns the grid row for bill entry m. A direct match by MatchQdxmZhys wins. Otherwise
        /// each candidate matching MatchQdxmBhMcFbcch is tested: its Bh, joined after its enclosing
        /// row's Bh, must equal m's Qdbh joined after its enclosing entry's Qdbh. Returns null if
        /// nothing fits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CostItem3 FindMatchingItem(List<ZaoJia_Qd_Qdxm> Listqdxm, ZaoJia_Qd_Qdxm m)
        {
            ParentSearchContext searchContext = new ParentSearchContext();
            searchContext.qdxm = m;
            CostItem3 found = null;
            found = this.ListZhys.FirstOrDefault(searchContext.MatchQdxmZhys);
            if (found == null)
            {
                List<CostItem3> candidates = this.ListZhys.Where(searchContext.MatchQdxmBhMcFbcch).ToList<CostItem3>();
                foreach (CostItem3 candidate in candidates)
                {
                    CostItem3 previousItem = this.FindPreviousItem(candidate);
                    ZaoJia_Qd_Qdxm previousQd = this.FindPreviousQd(Listqdxm, searchContext.qdxm);
                    // With a missing parent, ?. yields null, and string concatenation treats that
                    // as empty, so only the candidate's own code is compared. Example: parent Bh
                    // "01" and candidate Bh "0102" give "010102", which matches entry "0102" under
                    // entry "01".
                    if (previousItem?.Bh + candidate.Bh == previousQd?.Qdbh + searchContext.qdxm.Qdbh)
                    {
                        return candidate;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Walks back from m to the nearest earlier entry with a smaller Fbcch, its enclosing
        /// entry. If m is absent, IndexOf gives -1, the walk starts at -2 and null is returned;
        /// null is also returned when no earlier entry is shallower.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ZaoJia_Qd_Qdxm FindPreviousQd(List<ZaoJia_Qd_Qdxm> Listqdxm, ZaoJia_Qd_Qdxm m)
        {
            int index = Listqdxm.IndexOf(m) - 1;
            while (index >= 0)
            {
                if (Listqdxm[index].Fbcch < m.Fbcch)
                {
                    return Listqdxm[index];
                }
                index--;
            }
            return null;
        }

        /// <summary>
        /// Does the same backward walk over ListZhys and returns the nearest earlier row with a
        /// lower Fbcch, or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CostItem3 FindPreviousItem(CostItem3 m)
        {
            int index = this.ListZhys.IndexOf(m) - 1;
            while (index >= 0)
            {
                if (this.ListZhys[index].Fbcch < m.Fbcch)
                {
                    return this.ListZhys[index];
                }
                index--;
            }
            return null;
        }

        /// <summary>
        /// Places each entry of Listqdxm that has no grid row yet, either filling the selected
        /// empty row or inserting a row after it. It then recalculates the placed rows and stores
        /// one undo step. Returns false only when nothing is selected or the list is empty. On a
        /// double click, with the quantity setting on and IsHasChildren false, it also sets the
        /// quantity of one placed row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SelectFBQD_SelAll(List<ZaoJia_Qd_Qdxm> Listqdxm, ObservableCollection<ZaoJia_Qd_Qdxm> ListAllqdxm, bool IsDbCLick, bool IsHasChildren = true, bool IsZdSelWz = true)
        {
            MaxFbcchClosure closure = new MaxFbcchClosure();
            if (this.SelectedItem == null)
            {
                return false;
            }
            if (Listqdxm.Count == 0)
            {
                return false;
            }
            closure.zhyscalList = new List<CostItem3>();
            this.cmd = new UndoRedoData();
            foreach (ZaoJia_Qd_Qdxm qd in Listqdxm)
            {
                CostItem3 existing = this.FindMatchingItem(Listqdxm, qd);
                // Entries already in the grid are skipped. When IsZdSelWz is set, the selection
                // first moves to the computed row after which the entry belongs.
                if (existing == null)
                {
                    if (IsZdSelWz)
                    {
                        this.DistributionView.dg_zhys.Select(this.ComputeInsertIndex(Listqdxm, ListAllqdxm, qd), this.DistributionView.dg_zhys.Selection.Column);
                    }
                    // When ValidateRowPosition rejects the row, the loop stops and later entries
                    // are not placed. The rows already placed are still rearranged, calculated and
                    // stored in the undo step.
                    if (this.ValidateRowPosition(this.DistributionView.dg_zhys.Selection.Row, Listqdxm[0].Fbcch))
                    {
                        // A non-empty selected row gets a new level-0 row below it, which
                        // XinZengJL_YSS selects. An empty selected row is reused and recorded as
                        // an update. With no selection (row below 0), the new row goes at index 1.
                        if (this.DistributionView.dg_zhys.Selection.Row >= 0)
                        {
                            if (!this.IsEmptyRowOfYss(this.DistributionView.dg_zhys.Selection.Row))
                            {
                                this.XinZengJL_YSS(this.DistributionView.dg_zhys.Selection.Row + 1, 0);
                            }
                            else
                            {
                                this.cmd.AddData(this.SelectedItem, Operate.Update, false, NeedCal.This);
                            }
                        }
                        else
                        {
                            this.XinZengJL_YSS(1, 0);
                        }
                        // AddOneQd fills whatever row is now selected, so SelectedItem here is the
                        // row just filled.
                        this.AddOneQd(qd, this.DistributionView.dg_zhys.Selection.Row, qd.QdGf, 0);
                        closure.zhyscalList.Add(this.SelectedItem);
                        continue;
                    }
                    break;
                }
            }
            GcDataArrange.ChuliParentAndChildrenFbFx(this.gongChengViewModel.Dwgc_property);
            if (IsDbCLick && closure.zhyscalList.Any())
            {
                // The target is the placed row picked by MatchMaxFbcch.
                CostItem3 targetItem = closure.zhyscalList.FirstOrDefault(closure.MatchMaxFbcch);
                if (IsDbCLick && targetItem != null && GlobalZaoJia.gSet.UserDef.Basic.IsGongChengLiang && !IsHasChildren)
                {
                    string input = "";
                    decimal amount = default(decimal);
                    // When the unit equals the looked-up label, no prompt is shown and a fixed
                    // looked-up text is used as the input.
                    if (targetItem.Dw == LabelCatalog.Lookup.GetString(79278))
                    {
                        input = LabelCatalog.Lookup.GetString(21838);
                    }
                    else
                    {
                        input = InputBox.ShowInputBox(LabelCatalog.Lookup.GetString(125556) + targetItem.Cgdw, LabelCatalog.Lookup.GetString(77928), LabelCatalog.Lookup.GetString(15304));
                        // The typed text is kept in Gcljss only when that column is visible and
                        // the text does not match the looked-up pattern.
                        if (this.DistributionView.dg_zhys.Columns[LabelCatalog.Lookup.GetString(50962)].Visible)
                        {
                            if (!new Regex(LabelCatalog.Lookup.GetString(31324)).IsMatch(input))
                            {
                                targetItem.Gcljss = input;
                            }
                        }
                    }
                    amount = GcFuctionHelper.GetGCLFormat(this.EvaluateAmount(input, true), targetItem.Cgdw, true);
                    // A zero result leaves the quantities as they were. Otherwise Yssl is derived
                    // from Cysl through Zhxs, which must be nonzero because decimal division by
                    // zero throws. Example: Cysl 100 and Zhxs 10 give Yssl 10.
                    if (amount != decimal.Zero)
                    {
                        targetItem.Cysl = amount;
                        targetItem.Yssl = targetItem.Cysl / targetItem.Zhxs;
                    }
                }
            }
            // This runs even when no entry was placed, and the undo step is stored before true is
            // returned.
            this.gongChengViewModel.xmProject_Data.cal.CalQingDanValue(this.gongChengViewModel.Dwgc_property.GcGuid, closure.zhyscalList);
            this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            this.cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(this.cmd, "选择清单子目", "", HuanSuan.All);
            return true;
        }

        /// <summary>
        /// Returns the grid row after which entry m should go; the default is the current
        /// selection. When m's enclosing entry in Listqdxm has a grid row, the result becomes a row
        /// within or at the end of that parent's block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ComputeInsertIndex(List<ZaoJia_Qd_Qdxm> Listqdxm, ObservableCollection<ZaoJia_Qd_Qdxm> ListAllqdxm, ZaoJia_Qd_Qdxm m)
        {
            QdxmListClosure closure = new QdxmListClosure();
            closure.Listqdxm = Listqdxm;
            int row = this.DistributionView.dg_zhys.Selection.Row;
            ZaoJia_Qd_Qdxm parentQd = null;
            int index = closure.Listqdxm.IndexOf(m);
            if (index >= 0)
            {
                for (int i = index - 1; i >= 0; i--)
                {
                    if (closure.Listqdxm[i].Fbcch < m.Fbcch)
                    {
                        parentQd = closure.Listqdxm[i];
                        break;
                    }
                }
                if (parentQd != null)
                {
                    CostItem3 parentItem = this.FindMatchingItem(closure.Listqdxm, parentQd);
                    if (parentItem != null)
                    {
                        // When every child of the parent row passes HasQdxmOfSameQdId, the result
                        // is the last row of the parent's block, or the parent row itself if the
                        // block is empty.
                        if (parentItem.Children.All(closure.HasQdxmOfSameQdId))
                        {
                            row = this.ListZhys.IndexOf(parentItem);
                            for (int j = this.ListZhys.IndexOf(parentItem) + 1; j < this.ListZhys.Count; j++)
                            {
                                if (this.ListZhys[j].Fbcch <= parentItem.Fbcch && this.ListZhys[j].Fbcch != 0)
                                {
                                    break;
                                }
                                row = j;
                            }
                        }
                        else
                        {
                            row = this.ListZhys.IndexOf(parentItem);
                            List<int> siblingIds = new List<int>();
                            index = ListAllqdxm.IndexOf(m);
                            int bestPosition = 0;
                            int bestRow = 0;
                            // Walking back from m in ListAllqdxm, siblingIds collects the ids at
                            // m's level, nearest first, and ends with the enclosing entry's id.
                            // Example: A(1), B(2), C(2), m(2) gives [C, B, A]. If m is first or
                            // absent, row stays at the parent row.
                            if (index > 0)
                            {
                                for (int k = index - 1; k >= 0; k--)
                                {
                                    if (ListAllqdxm[k].Fbcch < m.Fbcch)
                                    {
                                        siblingIds.Add(ListAllqdxm[k].QdID);
                                        break;
                                    }
                                    if (ListAllqdxm[k].Fbcch == m.Fbcch)
                                    {
                                        siblingIds.Add(ListAllqdxm[k].QdID);
                                    }
                                }
                                // While row follows the block to its last row, the heading whose
                                // id comes earliest in siblingIds is chosen, which is the closest
                                // preceding sibling. On equal positions the first one in the grid
                                // is kept.
                                for (int n = this.ListZhys.IndexOf(parentItem) + 1; n < this.ListZhys.Count; n++)
                                {
                                    if (this.ListZhys[n].Fbcch <= parentItem.Fbcch && this.ListZhys[n].Fbcch != 0)
                                    {
                                        break;
                                    }
                                    row = n;
                                    if (this.ListZhys[n].Fbcch > 0 && siblingIds.Contains(this.ListZhys[n].QdID))
                                    {
                                        // bestRow 0 means nothing found yet, since block rows
                                        // always lie below the parent.
                                        if (bestRow == 0 || siblingIds.IndexOf(this.ListZhys[n].QdID) < bestPosition)
                                        {
                                            bestPosition = siblingIds.IndexOf(this.ListZhys[n].QdID);
                                            bestRow = n;
                                        }
                                    }
                                }
                                if (bestRow != 0)
                                {
                                    // A match shallower than m, such as the enclosing entry, puts
                                    // m directly beneath it; a sibling puts m after that sibling's
                                    // whole block. In the example C is chosen, and row becomes the
                                    // end of C's block.
                                    if (this.ListZhys[bestRow].Fbcch < m.Fbcch)
                                    {
                                        row = bestRow;
                                    }
                                    else
                                    {
                                        for (int p = bestRow + 1; p < this.ListZhys.Count; p++)
                                        {
                                            if (this.ListZhys[p].Fbcch <= this.ListZhys[bestRow].Fbcch && this.ListZhys[p].Fbcch != 0)
                                            {
                                                break;
                                            }
                                            row = p;
                                        }
                                    }
                                }
                                else
                                {
                                    // When no listed id occurs in the block, m goes directly under
                                    // the parent row.
                                    row = this.ListZhys.IndexOf(parentItem);
                                }
                            }
                        }
                    }
                }
            }
            return row;
        }

        /// <summary>
        /// Gathers rows for m through CollectWithChildren2 into a fresh list and returns whether
        /// every item of ListChildren is in it. An empty ListChildren gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AllChildrenMatch(CostItem3 m, List<CostItem3> ListChildren)
        {
            ChildrenContext childrenContext = new ChildrenContext();
            childrenContext.ListFbChildren = new List<CostItem3>();
            this.CollectWithChildren2(m, childrenContext.ListFbChildren);
            return ListChildren.All(childrenContext.ContainsFbChild);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SortQd()
        {
        }
    }
}
