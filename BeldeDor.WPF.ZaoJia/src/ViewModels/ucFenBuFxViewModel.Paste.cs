/*
 * Pastes the rows held in the shared CopyDataYss clipboard into ListZhys, the list behind the
 * dg_zhys grid, at or below the selected row, either as a copy or as a cut. It first checks the
 * selection, the first row's Qdlb and the source project, then decides whether a cut can keep its
 * identities. A copy deep-clones the rows and their attached feature, work-content and Dezc lists,
 * gives each row a new Ysid from the unit's counter and remaps links between the pasted rows. A
 * cut inserts the clipboard objects with their Ysids as they are. Both paths then add the attached
 * lists to the unit data, rebuild parent-child links, recalculate, record one undo entry and
 * reselect a grid row.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase
    {
        #region 方法定义 
        private void PasteCopiedItems()
        {
            // Nothing is pasted without a selected grid row, because the selection decides where
            // the rows go.
            if (DistributionView.dg_zhys.Selection.Row < 0)
                return;

            if (CopyDataYss.ListZhysCopy.Count == 0)
                return;

            // Only the first copied row's Qdlb is checked; any value other than 0 or 1 stops the
            // paste with a message before anything changes.
            if (CopyDataYss.ListZhysCopy[0].Qdlb != 0 && CopyDataYss.ListZhysCopy[0].Qdlb != 1)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(129884), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // More than 100 rows counts as a big paste, which shows a waiting dialog and
            // recalculates the whole unit instead of only the pasted rows.
            var isBigpaste = CopyDataYss.ListZhysCopy.Count > 100;
            // True when the clipboard's source path contains this project's path joined to the
            // current unit's GcGuid, that is, the rows were copied from this same unit.
            var isInDziFbfx = CopyDataYss.strPathIndex.Contains(gongChengViewModel.xmProject_Data.m_path + StringTable.StringLookup.GetString(76462) + gongChengViewModel.Dwgc_property.GcGuid);

            // A cut keeps its original Ysids only when it comes from this unit and none of its
            // Ysids still matches a Cch_Ysid in the unit's Fbfx, DjCsxm or ZjCsxm data; otherwise
            // it is turned into a copy, which gives the rows new Ysids.
            if (CopyDataYss.bolCut)
            {
                if (isInDziFbfx)
                {
                    var listysidtemp = CopyDataYss.ListZhysCopy.Select(r => r.Ysid).ToList();

                    var targetList = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm)
                        .Where(r => listysidtemp.Contains(r.Cch_Ysid)).ToList();
                    if (targetList.Any())
                    {
                        CopyDataYss.bolCut = false;
                    }
                }
                else
                {
                    CopyDataYss.bolCut = false;
                }
            }

            var hasCopyFlag = false;      //是否复制了本阶段清单（电子、直接套取复制的），直接用于统一复制了辅助数据
            // strGcIndex is split on '@' after one separator is swapped; with fewer than three
            // parts the source check is skipped and hasCopyFlag stays false.
            var tempSplitArray = CopyDataYss.strGcIndex.Replace(StringTable.StringLookup.GetString(76462), StringTable.StringLookup.GetString(23694)).Split('@');
            if (tempSplitArray.Count() >= 3)
            {
                // The first two parts must equal two values read from the project's first gGcList
                // entry, otherwise the paste is refused with a message.
                if (tempSplitArray[0] != gongChengViewModel.xmProject_Data.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018)) || tempSplitArray[1] != gongChengViewModel.xmProject_Data.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49260)))
                {
                    MessageBox.Show(StringTable.StringLookup.GetString(107366), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // A third part equal to this unit's copy string sets hasCopyFlag, which later
                // keeps pasted Fbcch 0 rows away from SetFL_FromQfid.
                hasCopyFlag = tempSplitArray[2] == GcFuctionHelper.GetDwgcCopyStr(gongChengViewModel.Dwgc_property);
            }


            var rowCount = 0;
            var insertRowIndex = 0;
            // rowCount is the row reselected after pasting, while insertRowIndex is where the
            // first pasted row goes.
            rowCount = DistributionView.dg_zhys.Selection.Row;
            // Under a row with Fbcch -1 the paste starts one row below it; otherwise it starts at
            // the top selected row, which is pushed down.
            if (SelectedItem.Fbcch == -1)
            {
                insertRowIndex = DistributionView.dg_zhys.Selection.TopRow + 1;
            }
            else
            {
                insertRowIndex = DistributionView.dg_zhys.Selection.TopRow;
            }

            // Pasting downwards overrides the choice above: insertion starts after the top row and
            // the reselected row moves down by one.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsPasteToDown)
            {
                rowCount++;
                insertRowIndex = DistributionView.dg_zhys.Selection.TopRow;
            }

            //获取所属清单的模板中 是否有  Gcljss 这个字段。
            var isHasGcljss = true;
            // Gcljss is kept only if the Gcljss column exists in the user's column settings and is
            // visible; otherwise every pasted row gets an empty Gcljss.
            var qdtztemp = GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(r => r.Field == "Gcljss");
            if (qdtztemp == null || !qdtztemp.Visible)
            {
                isHasGcljss = false;
            }

            if (!CopyDataYss.bolCut)
            {
                // Any answer other than Yes sets isMoveNewDj, which is then passed to PrepareNode
                // for each pasted row.
                var isMoveNewDj = MessageBox.Show(StringTable.StringLookup.GetString(129926), StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes;

                var tempcopylist = new List<int>();
                var gdjysid = new List<CostItem3>();
                //遮退框
                if (isBigpaste)
                {
                    WaitingDlg.InitSplasher(StringTable.StringLookup.GetString(107810), 2.0, true);
                }

                var pasteysidlist = new List<CostItem3>();
                // Rows with Fbcch 0 are kept only if their DekID is registered, and all other rows
                // are kept; the Dezc rows are then limited to the kept Ysids.
                foreach (var item in CopyDataYss.ListZhysCopy)
                {
                    if (item.Fbcch == 0)
                    {
                        if (IsDekRegistered(item.DekID, false))
                        {
                            pasteysidlist.Add(item);
                        }
                    }
                    else
                    {
                        pasteysidlist.Add(item);
                    }
                }

                var listysidneed = pasteysidlist.Select(r => r.Ysid).ToList();
                var templistDezc = CopyDataYss.ListDezcCopy.Where(r => listysidneed.Contains(r.Ysid)).ToList();

                // Serialized deep copies leave the clipboard lists untouched, so the same
                // clipboard can be pasted again while the new objects are renumbered.
                var olditem = EntityHelper.DeepCopyObjectWithSerializable<List<CostItem3>>(pasteysidlist);
                var oldDezc = EntityHelper.DeepCopyObjectWithSerializable<List<CostItem>>(templistDezc);
                var oldQdtz = EntityHelper.DeepCopyObjectWithSerializable<List<ListItemEntry>>(CopyDataYss.ListQdtzCopy);
                var oldQdGznr = EntityHelper.DeepCopyObjectWithSerializable<List<WorkContentEntry>>(CopyDataYss.ListQdGznrCopy);
                // The new lists hold the same objects as the old ones; entries are removed once
                // renumbered so a later row whose old Ysid equals an already assigned new Ysid
                // cannot take them. Example: rows 10 and 11 with the counter at 10 give 10 to 11;
                // without removal, row 11 would also take row 10's entries.
                var newDezc = oldDezc.ToList();
                var newQdtz = oldQdtz.ToList();
                var newQdGznr = oldQdGznr.ToList();

                foreach (var item in olditem)
                {
                    var qdysid = item.Ysid;
                    // tempcopylist keeps the old Ysids in olditem order, so an index into it later
                    // finds the same row's new Ysid.
                    tempcopylist.Add(item.Ysid);
                    // The unit's Ysid counter is raised before it is read, so each row gets the
                    // next id after the counter's last value.
                    gongChengViewModel.Dwgc_property.dwgc_data.Ysid += 1;
                    var newYsid = gongChengViewModel.Dwgc_property.dwgc_data.Ysid;
                    gdjysid.Add(item);
                    var qdtztemplist = newQdtz.Where(r => r.Ysid == qdysid).ToList();
                    newQdtz.RemoveAll(qdtztemplist.Contains);
                    foreach (var qd in qdtztemplist)
                    {
                        qd.Ysid = newYsid;
                    }

                    var gznrtemplist = newQdGznr.Where(r => r.Ysid == qdysid).ToList();
                    newQdGznr.RemoveAll(gznrtemplist.Contains);
                    foreach (var qd in gznrtemplist)
                    {
                        qd.Ysid = newYsid;
                    }

                    var dezctemplist = newDezc.Where(r => r.Ysid == qdysid).ToList();
                    newDezc.RemoveAll(dezctemplist.Contains);
                    foreach (var dz in dezctemplist)
                    {
                        dz.Ysid = newYsid;
                    }

                    item.Ysid = newYsid;

                    PrepareNode(item, 0, 0, isMoveNewDj);
                    if (!isHasGcljss)
                        item.Gcljss = "";

                    // Pasting downwards inserts after insertRowIndex and then points at the
                    // inserted row; otherwise it inserts at insertRowIndex and points past it.
                    // Rows keep clipboard order, e.g. from 5, rows A and B land at 6 and 7
                    // downwards, or at 5 and 6 otherwise.
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsPasteToDown)
                    {
                        ListZhys.Insert(insertRowIndex + 1, item);
                        insertRowIndex = ListZhys.IndexOf(item);
                    }
                    else
                    {
                        ListZhys.Insert(insertRowIndex, item);
                        insertRowIndex = ListZhys.IndexOf(item) + 1;
                    }
                    // Fbcch 0 rows from another unit that lack a matching copy string are passed
                    // to SetFL_FromQfid.
                    if (!isInDziFbfx)
                    {
                        if (item.Fbcch == 0 && !hasCopyFlag)
                        {
                            SetFL_FromQfid(item);
                        }
                    }
                }
                // Ysid_Gl links are remapped only after every row is renumbered: a link to a
                // pasted row, say old 10 now 51, becomes 51, while a link to a row outside the
                // paste is cleared together with Glxs.
                var newxmjes = olditem.Where(r => r.Ysid_Gl > 0).ToList();
                if (newxmjes.Any())
                {
                    foreach (var jexm in newxmjes)
                    {
                        if (tempcopylist.IndexOf(jexm.Ysid_Gl) >= 0)
                            jexm.Ysid_Gl = olditem[tempcopylist.IndexOf(jexm.Ysid_Gl)].Ysid;
                        else
                        {
                            jexm.Ysid_Gl = 0;
                            jexm.Glxs = 0;
                        }
                    }
                }
                // The renumbered feature and work-content lists are appended as they are, while
                // the Dezc rows go through ResetYsidGlAndAdd.
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.AddRange(oldQdtz);
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.AddRange(oldQdGznr);
                gongChengViewModel.gcdataoperrate.ResetYsidGlAndAdd(gongChengViewModel.Dwgc_property, oldDezc);
                // Dezc handling covers only Fbcch 0 rows; the Fbfx parent-child links are rebuilt
                // after that and each pasted row's ancestors are expanded.
                GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, olditem.Where(r => r.Fbcch == 0).ToList());
                GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
                olditem.ForEach(ExpandAncestors);
                var tempyssx = olditem.Where(r => r.Fbcch == 0).ToList();
                // When Gcljss contains the marker string, Cysl is re-evaluated from it. Yssl is
                // then Cysl divided by Zhxs; for example, 30 / 1.5 = 20. A Zhxs of 0 counts as 1.
                foreach (var item in tempyssx)
                {
                    if (item.Gcljss.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0)
                    {
                        item.Cysl = EvaluateQuantityExpression(item, item.Gcljss);
                        item.Yssl = item.Cysl / (item.Zhxs == 0 ? 1 : item.Zhxs);
                    }
                }
                // The undo entry is created with the new rows before recalculation, its new state
                // is saved after it, and the whole paste is stored as one undo step.
                cmd = new UndoRedoData();
                cmd.AddData(gdjysid.ToArray(), Operate.New,true);
                // tempcopylist is reused for the Ysids to recalculate: Fbcch 0 rows by their own
                // Ysid, other rows through CalQingDan when IsLittleQd holds and through CalFenBu
                // otherwise; CalDingEValue then runs on that set.
                tempcopylist.Clear();
                if (!isBigpaste)
                {
                    foreach (var item in gdjysid)
                    {
                        if (item.Fbcch == 0)
                        {
                            tempcopylist.Add(item.Ysid);
                        }
                        else if (GcDataInitial.IsLittleQd(item, false))
                        {
                            tempcopylist.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                        }
                        else
                            tempcopylist.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));
                    }
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, tempcopylist);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
                else
                {
                    // A big paste recalculates the whole unit in one call instead.
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, StringTable.StringLookup.GetString(129950));
                // Reselects the original row index, or the one below it when pasting downwards.
                DistributionView.dg_zhys.Select(rowCount, DistributionView.dg_zhys.Selection.Column);
                SortQd();
                if (isBigpaste)
                {
                    WaitingDlg.ExitSplasher();
                }
            }
            else
            {
                var hasysl = false;
                var copyysidlist = new List<int>();
                var gdjysid = new List<CostItem3>();
                //遮退框
                if (isBigpaste)
                {
                    WaitingDlg.InitSplasher(StringTable.StringLookup.GetString(107810), 2.0, true);
                }
                // A cut inserts the clipboard objects themselves, with their Ysids, Ysid_Gl links
                // and attached lists unchanged, and skips the DekID filter.
                var olditem = CopyDataYss.ListZhysCopy;
                var oldDezc = CopyDataYss.ListDezcCopy;
                var oldQdtz = CopyDataYss.ListQdtzCopy;
                var oldQdGznr = CopyDataYss.ListQdGznrCopy;

                foreach (var item in olditem)
                {
                    copyysidlist.Add(item.Ysid);
                    gdjysid.Add(item);
                    // hasysl is false here, so PrepareNode gets false where the copy branch passes
                    // the answer to its question.
                    PrepareNode(item, 0, 0, hasysl);
                    if (!isHasGcljss)
                        item.Gcljss = "";

                    if (GlobalZaoJia.gSet.UserDef.Basic.IsPasteToDown)
                    {
                        ListZhys.Insert(insertRowIndex + 1, item);
                        insertRowIndex = ListZhys.IndexOf(item);
                    }
                    else
                    {
                        ListZhys.Insert(insertRowIndex, item);
                        insertRowIndex = ListZhys.IndexOf(item) + 1;
                    }

                    if (!isInDziFbfx)
                    {
                        if (item.Fbcch == 0)
                        {
                            SetFL_FromQfid(item);
                        }
                    }

                }

                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.AddRange(oldQdtz);
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdGznr.AddRange(oldQdGznr);
                // Dezc rows are appended directly instead of through ResetYsidGlAndAdd, and
                // parent-child links are rebuilt from the whole ListZhys.
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.AddRange(oldDezc);
                GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, olditem.Where(r=>r.Fbcch==0).ToList());
                GcDataArrange.ChuliParentAndChildren(ListZhys);
                olditem.ForEach(ExpandAncestors);
                var tempyssx = olditem.Where(r => r.Fbcch == 0).ToList();
                // The same Gcljss re-evaluation as in the copy branch, applied here to the
                // clipboard objects.
                foreach (var item in tempyssx)
                {
                    if (item.Gcljss.IndexOf(StringTable.StringLookup.GetString(15754), StringComparison.Ordinal) >= 0)
                    {
                        item.Cysl = EvaluateQuantityExpression(item, item.Gcljss);
                        item.Yssl = item.Cysl / (item.Zhxs == 0 ? 1 : item.Zhxs);
                    }
                }
                cmd = new UndoRedoData();
                cmd.AddData(gdjysid.ToArray(), Operate.New,true);
                // copyysidlist is cleared and refilled with the Ysids to recalculate, by the same
                // rules as in the copy branch.
                copyysidlist.Clear();
                if (!isBigpaste)
                {
                    foreach (var item in gdjysid)
                    {
                        if (item.Fbcch == 0)
                        {
                            copyysidlist.Add(item.Ysid);
                        }
                        else if (GcDataInitial.IsLittleQd(item, false))
                        {
                            copyysidlist.AddRange(gongChengViewModel.xmProject_Data.cal.CalQingDan(gongChengViewModel.Dwgc_property.GcGuid, item));
                        }
                        else
                            copyysidlist.AddRange(gongChengViewModel.xmProject_Data.cal.CalFenBu(gongChengViewModel.Dwgc_property.GcGuid, item));
                    }
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, copyysidlist);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
                else
                {
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, StringTable.StringLookup.GetString(129950));
                DistributionView.dg_zhys.Select(rowCount, DistributionView.dg_zhys.Selection.Column);
                SortQd();
                if (isBigpaste)
                {
                    WaitingDlg.ExitSplasher();
                }
            }

            // The cut flag is cleared after either branch, so pasting the same clipboard again
            // goes through the copy branch, which deep-copies and renumbers.
            CopyDataYss.bolCut = false;
            StrHasShow = "";
            RefreshActiveTab();
        }
        #endregion
    }
}
