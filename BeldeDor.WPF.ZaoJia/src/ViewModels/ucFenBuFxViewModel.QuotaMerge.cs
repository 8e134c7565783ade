/*
 * Merges cost items of the current unit project that share a group key, after two yes/no prompts,
 * then moves qualifying items under a generated header in gDicDjCsxm. When merging is chosen,
 * items from gDicFbfx, gDicZjCsxm and gDicDjCsxm are grouped. In each group with several members,
 * every member but the last is deleted, and link records marked with Ysid -1 are later repointed
 * to the last member. The items matched to that last member then take the group's quantities. A
 * second pass does the same for groups whose name appears in the comma-joined list built from the
 * quota template rows. Every edit goes into the single UndoRedoData held in cmd, which is saved
 * and pushed onto the undo stack only after all steps, followed by a full recalculation and a grid
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Beldedor.Lock;

using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Shell;
using ActiproSoftware.Windows.Themes;

using C1.WPF.FlexGrid;
using Caliburn.Micro;

 using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using Stimulsoft.Base.Localization;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ConvertData;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 工程管理的ViewModel
    /// </summary>
     public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
     
/// <summary>
/// Handler for the merge command; the NoInlining attribute stops the JIT from inlining it into
/// callers.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]        public void munMergeMB_Click()
        {
            try
            {
                // shjm is only used near the end, where StrXMMC is set and MatchXmmcLittleQd finds
                // the header row in gDicDjCsxm.
                var shjm = new MergeContext();
                MessageBoxResult result = MessageBox.Show("自动分项时，是否覆盖绑定的定额子目以及综合单价？", "合并", MessageBoxButton.YesNo,
                      MessageBoxImage.Question);
                // Answering No leaves the data untouched and creates no undo entry, because cmd is
                // only created further down.
                if (result == MessageBoxResult.No)
                {
                    return;
                }
                //材料名称，判断材料名称中是否包含；如包含走具体的方法
                string mingcLog = "";

                // The answer only decides whether the two grouping passes run; the regrouping step
                // after them runs either way.
                MessageBoxResult result1 = MessageBox.Show("合并外业数据吗？", "合并", MessageBoxButton.YesNo,
                      MessageBoxImage.Question);
                bool mergeWydt = (result1 == MessageBoxResult.Yes);

                // Each run starts a fresh undo entry. Every AddData and EndMove below goes into
                // this one object, so the whole merge is undone as a single step.
                cmd = new UndoRedoData();
                // dwgc is the first DeList entry matching IsZybj126638. When it is null or its
                // quota file is missing, mingcLog stays empty and the second pass is skipped.
                var dwgc = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(DelegateCache.Instance.IsZybj126638);
                if (dwgc != null)
                {
                    bool blcz = GcDataArrange.IsDeFileExist(dwgc.DekId);
                    if (blcz)
                    {
                        var midlst = new ObservableCollection<ZaoJia_De_Mbgj>(DbEntrance.getInstance().GetMbGjbyLx(dwgc.DekId, 2));
                        if (midlst.Count > 0)
                        {
                            // Aggregate folds each template row into mingcLog through AppendDebh,
                            // starting from the empty string. With no rows, mingcLog stays "", so
                            // every later lookup for ",name," fails, and both the special-material
                            // pass and the first half of the regrouping condition match nothing.
                            mingcLog = midlst.Aggregate(mingcLog, DelegateCache.Instance.AppendDebh);
                            // The closing comma is added once, after the fold; the lookups below
                            // search for a name wrapped in commas on both sides.
                            mingcLog += ',';
                        }
                    }
                }

                // Union is deferred, so each later Where or FirstOrDefault on ysall re-reads the
                // three collections as they stand at that moment and sees earlier removals and
                // moves. Union also drops items that appear in more than one collection.
                var ysall = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);

                if (mergeWydt)
                {
                    // itemsystemgrou is enumerated by both Any and foreach. GroupBy buffers its
                    // whole source when the foreach begins, so deletions made while handling one
                    // group don't change the set of groups being walked.
                    var itemsystemgrou = ysall.Where(DelegateCache.Instance.IsZybj60974Match)
                                              .GroupBy(DelegateCache.Instance.MakeGroupKey)
                                              .Select(DelegateCache.Instance.MakeGroupTotals);

                    if (itemsystemgrou.Any())
                    {
                        foreach (var itemgroup in itemsystemgrou)
                        {
                            // groupState and sameCode hold the current group and its members so
                            // that their predicate methods can be passed to Where.
                            var groupState = new GroupItemState();
                            groupState.itemmb = itemgroup;
                            var sameCode = new SameCodeGroup();
                            // samezm is queried afresh for each group and copied with ToList,
                            // because the loop below removes items from the collections that ysall
                            // reads.
                            sameCode.samezm = ysall.Where(groupState.MatchZybjZmlbKey).ToList();
                            // A group with no matching members is skipped entirely, with no
                            // records added and nothing changed.
                            if (sameCode.samezm.Count > 1)
                            {
                                for (int i = 0; i < sameCode.samezm.Count; i++)
                                {
                                    var fzmClosure = new FzmClosure();
                                    fzmClosure.FzmItem = sameCode.samezm[i];
                                    // A linked item (Ysid_Gl not 0) always gets a new link record
                                    // carrying its own Ysid, Glxs and Yssl. Ysid -1 marks the
                                    // record as pending until the group's last member is reached.
                                    if (fzmClosure.FzmItem.Ysid_Gl != 0)
                                    {
                                        var newgj = new ZaoJia_GC_Mbgj();
                                        newgj.Ysid = -1;
                                        newgj.Ysid_gl = fzmClosure.FzmItem.Ysid;
                                        newgj.Xs = fzmClosure.FzmItem.Glxs;
                                        newgj.Gcl = fzmClosure.FzmItem.Yssl;
                                        newgj.Lx = 4;
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Add(newgj);
                                    }
                                    else
                                    {
                                        // An unlinked item gets a placeholder record with Xs 1
                                        // only when no existing record matches MatchFzmYsidMbgj.
                                        var newgj = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(fzmClosure.MatchFzmYsidMbgj);
                                        if (!newgj.Any())
                                        {
                                            var ndgj = new ZaoJia_GC_Mbgj();
                                            ndgj.Ysid = -1;
                                            ndgj.Ysid_gl = 0;
                                            ndgj.Xs = 1;
                                            ndgj.Lx = 4;
                                            ndgj.Gcl = fzmClosure.FzmItem.Yssl;
                                            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Add(ndgj);
                                        }
                                    }
                                    // All members except the last are removed. For example, with
                                    // members A, B and C, A and B are deleted at i = 0 and 1, and
                                    // C is kept at i = 2.
                                    if (i < sameCode.samezm.Count - 1)
                                    {
                                        // The item is looked up again in the live union and
                                        // recorded as a delete before ShanChuDYJL and the Remove
                                        // calls, so the undo entry captures it before removal.
                                        // Remove is called on all three collections because the
                                        // item may sit in any of them.
                                        var ysmodel = ysall.FirstOrDefault(fzmClosure.MatchFzmYsidZhysA);
                                        //监控修改工程量，修改人工
                                        cmd.AddData(ysmodel, Operate.delete, false, NeedCal.zc);
                                        gongChengViewModel.gcdataoperrate.ShanChuDYJL(gongChengViewModel.Dwgc_property, ysmodel, null);
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(ysmodel);
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.Remove(ysmodel);
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(ysmodel);
                                    }
                                    else
                                    {
                                        // Every record still marked -1 now points to the last
                                        // member. In the A, B, C example, the records added while
                                        // at A, B and C all get C's Ysid.
                                        foreach (var mbgj in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(DelegateCache.Instance.IsYsidMinusOne))
                                        {
                                            mbgj.Ysid = fzmClosure.FzmItem.Ysid;
                                        }

                                        //把对应的子目的工程量修改为当前的
                                        foreach (var ysmodelmb in ysall.Where(fzmClosure.MatchFzmYsidZhysB).ToList())
                                        {
                                            // A surviving item in a measures collection (Qdlb !=
                                            // 0) is moved into gDicFbfx with Qdlb reset to 0. In
                                            // both branches the pooled totals replace its
                                            // quantities and its link is cleared. Each change is
                                            // recorded in the undo entry.
                                            if (ysmodelmb.Qdlb != 0)
                                            {
                                                cmd.AddData(ysmodelmb, Operate.move, false, NeedCal.cycailiao);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.Remove(ysmodelmb);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(ysmodelmb);
                                                ysmodelmb.Qdlb = 0;
                                                ysmodelmb.Ysid_Gl = 0;
                                                // Sjgcl takes the group's yssl rather than cysl. The
                                                // regrouping step later rebuilds Yssl and Cysl from
                                                // Sjgcl.
                                                ysmodelmb.Yssl = groupState.itemmb.yssl;
                                                ysmodelmb.Cysl = groupState.itemmb.cysl;
                                                ysmodelmb.Sjgcl = groupState.itemmb.yssl;
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Add(ysmodelmb);
                                                // EndMove closes the move opened by AddData only
                                                // after the item has been re-added to gDicFbfx.
                                                cmd.EndMove();
                                            }
                                            else
                                            {
                                                // An item already in gDicFbfx (Qdlb 0) keeps its
                                                // place and is recorded as an update.
                                                cmd.AddData(ysmodelmb, Operate.update, false, NeedCal.cycailiao);
                                                ysmodelmb.Ysid_Gl = 0;
                                                ysmodelmb.Yssl = groupState.itemmb.yssl;
                                                ysmodelmb.Cysl = groupState.itemmb.cysl;
                                                ysmodelmb.Sjgcl = groupState.itemmb.yssl;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (sameCode.samezm.Count == 1)
                            {
                                //修改
                                foreach (var ysmodel in ysall.Where(sameCode.MatchSameYsidAsFirst).ToList())
                                {
                                    // With a single member, nothing is deleted and no link records
                                    // are made; the matched items only take the group's
                                    // quantities, moving into gDicFbfx when Qdlb is not 0.
                                    if (ysmodel.Qdlb != 0)
                                    {
                                        //监控修改工程量，修改人工
                                        cmd.AddData(ysmodel, Operate.move, false, NeedCal.cycailiao);
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.Remove(ysmodel);
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(ysmodel);
                                        ysmodel.Qdlb = 0;
                                        ysmodel.Ysid_Gl = 0;
                                        ysmodel.Yssl = groupState.itemmb.yssl;
                                        ysmodel.Cysl = groupState.itemmb.cysl;
                                        ysmodel.Sjgcl = groupState.itemmb.yssl;
                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Add(ysmodel);
                                        cmd.EndMove();
                                    }
                                    else
                                    {
                                        cmd.AddData(ysmodel, Operate.update, false, NeedCal.cycailiao);
                                        ysmodel.Ysid_Gl = 0;
                                        ysmodel.Yssl = groupState.itemmb.yssl;
                                        ysmodel.Cysl = groupState.itemmb.cysl;
                                        ysmodel.Sjgcl = groupState.itemmb.yssl;
                                    }
                                }
                            }
                        }
                    }

                    // The second pass only runs when merging was chosen. It checks the quota file
                    // again and reloads the template rows of type 2 instead of reusing the first
                    // list.
                    if ((dwgc != null) && GcDataArrange.IsDeFileExist(dwgc.DekId))
                    {
                        var mbListState = new MbListState();
                        var midlst = new ObservableCollection<ZaoJia_De_Mbgj>(DbEntrance.getInstance().GetMbGjbyLx(dwgc.DekId, 2));
                        // listmb is the distinct LeftDebh4 values of those rows.
                        // MatchZybjZmlbLeft4 compares items against it to choose which items are
                        // grouped.
                        mbListState.listmb = midlst.Select(DelegateCache.Instance.LeftDebh4).Distinct();
                        var itemsystemsamebh = ysall.Where(mbListState.MatchZybjZmlbLeft4)
                                                    .GroupBy(DelegateCache.Instance.MakeGroupKeyAlt)
                                                    .Select(DelegateCache.Instance.MakeGroupTotalsAlt);
                        if (itemsystemsamebh.Any())
                        {
                            foreach (var itemgroup in itemsystemsamebh)
                            {
                                var checkState = new GroupCheckState();
                                checkState.itemmb2 = itemgroup;
                                // Only groups whose MingChengChuLi name appears between commas in
                                // mingcLog are merged; all other groups are left unchanged.
                                // Because of the surrounding commas, a name matches a whole entry
                                // but not part of a longer one.
                                if (mingcLog.Contains("," + HardwareInfo.MingChengChuLi(checkState.itemmb2.Key.Bh) + ","))//模板中含有这个编码的特殊材料调用特殊方法
                                {
                                    //特殊材料
                                    var pairGroup = new PairGroup();
                                    // The steps below mirror the first pass. The difference is
                                    // that in-place updates are recorded with NeedCal.zc instead
                                    // of NeedCal.cycailiao, while moves still use cycailiao.
                                    pairGroup.SameSysidItems = ysall.Where(checkState.IsKeyMatch).ToList();
                                    if (pairGroup.SameSysidItems.Count > 1)
                                    {
                                        for (int i = 0; i < pairGroup.SameSysidItems.Count; i++)
                                        {
                                            var childState = new ChildMatchState();
                                            childState.ContextZhys = pairGroup.SameSysidItems[i];
                                            if (childState.ContextZhys.Ysid_Gl != 0)
                                            {
                                                var newgj = new ZaoJia_GC_Mbgj();
                                                newgj.Ysid = -1;
                                                newgj.Ysid_gl = childState.ContextZhys.Ysid;
                                                newgj.Xs = childState.ContextZhys.Glxs;
                                                newgj.Gcl = childState.ContextZhys.Yssl;
                                                newgj.Lx = 4;
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Add(newgj);
                                            }
                                            else
                                            {
                                                var newgj = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(childState.IsMbgjSysidMatch);
                                                if (!newgj.Any())
                                                {
                                                    var ndgj = new ZaoJia_GC_Mbgj();
                                                    ndgj.Ysid = -1;
                                                    ndgj.Ysid_gl = 0;
                                                    ndgj.Xs = 1;
                                                    ndgj.Lx = 4;
                                                    ndgj.Gcl = childState.ContextZhys.Yssl;
                                                    gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Add(ndgj);
                                                }
                                            }
                                            if (i < pairGroup.SameSysidItems.Count - 1)
                                            {
                                                // As in the first pass, every member before the last
                                                // is found again in the live union, recorded as a
                                                // delete, and removed from all three collections.
                                                var ysmodel = ysall.FirstOrDefault(childState.IsZhysSysidMatch);

                                                //监控修改工程量，修改人工
                                                cmd.AddData(ysmodel, Operate.delete, false, NeedCal.zc);
                                                gongChengViewModel.gcdataoperrate.ShanChuDYJL(gongChengViewModel.Dwgc_property, ysmodel, null);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Remove(ysmodel);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.Remove(ysmodel);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(ysmodel);
                                            }
                                            else
                                            {
                                                // Pending records from the deleted members are
                                                // repointed to this last member's Ysid.
                                                foreach (var mbgj in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(DelegateCache.Instance.IsYsidMinusOneAlt))
                                                {
                                                    mbgj.Ysid = childState.ContextZhys.Ysid;
                                                }

                                                //把对应的子目的工程量修改为当前的
                                                foreach (var ysmodel in ysall.Where(childState.IsZhysSysidMatchAlt).ToList())
                                                {
                                                    if (ysmodel.Qdlb != 0)
                                                    {
                                                        //监控修改工程量，修改人工
                                                        cmd.AddData(ysmodel, Operate.move, false, NeedCal.cycailiao);
                                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.Remove(ysmodel);
                                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(ysmodel);
                                                        ysmodel.Qdlb = 0;
                                                        ysmodel.Ysid_Gl = 0;
                                                        ysmodel.Yssl = checkState.itemmb2.yssl;
                                                        ysmodel.Cysl = checkState.itemmb2.cysl;
                                                        ysmodel.Sjgcl = checkState.itemmb2.yssl;
                                                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Add(ysmodel);
                                                        cmd.EndMove();
                                                    }
                                                    else
                                                    {
                                                        // Quantities here come from the alternative totals
                                                        // in itemmb2 rather than itemmb.
                                                        cmd.AddData(ysmodel, Operate.update, false, NeedCal.zc);
                                                        ysmodel.Ysid_Gl = 0;
                                                        ysmodel.Yssl = checkState.itemmb2.yssl;
                                                        ysmodel.Cysl = checkState.itemmb2.cysl;
                                                        ysmodel.Sjgcl = checkState.itemmb2.yssl;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (pairGroup.SameSysidItems.Count == 1)
                                    {
                                        //修改
                                        foreach (var ysmodel in ysall.Where(pairGroup.IsSameSysid).ToList())
                                        {
                                            // A single match is only retargeted to the group's
                                            // quantities; no records are added and nothing is
                                            // deleted.
                                            if (ysmodel.Qdlb != 0)
                                            {
                                                //监控修改工程量，修改人工
                                                cmd.AddData(ysmodel, Operate.move, false, NeedCal.cycailiao);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.Remove(ysmodel);
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Remove(ysmodel);
                                                ysmodel.Qdlb = 0;
                                                ysmodel.Ysid_Gl = 0;
                                                ysmodel.Yssl = checkState.itemmb2.yssl;
                                                ysmodel.Cysl = checkState.itemmb2.cysl;
                                                ysmodel.Sjgcl = checkState.itemmb2.yssl;
                                                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Add(ysmodel);
                                                cmd.EndMove();
                                            }
                                            else
                                            {
                                                cmd.AddData(ysmodel, Operate.update, false, NeedCal.zc);
                                                ysmodel.Ysid_Gl = 0;
                                                ysmodel.Yssl = checkState.itemmb2.yssl;
                                                ysmodel.Cysl = checkState.itemmb2.cysl;
                                                ysmodel.Sjgcl = checkState.itemmb2.yssl;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The parent and child arrangement is rebuilt here, again after a new header is
                // inserted, and once more at the end.
                GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);

                // With fewer than two items the regrouping loop is skipped, while the undo entry
                // is still stored and the totals are still recalculated.
                if (ListZhys.Count >= 2)
                foreach (var ysmodel in ListZhys.ToList())
                {
                    // Because && binds tighter than ||, two cases qualify, and both need Zmlb
                    // equal to label 78880. The first needs Zybj equal to label 126638 and a name
                    // found in mingcLog. The second needs Zybj equal to label 60974 and a Bh
                    // starting with "ZM". The first case can match even when merging was declined,
                    // since mingcLog is filled before that choice matters.
                    if (ysmodel.Zybj == LabelCatalog.Lookup.GetString(126638) && ysmodel.Zmlb == LabelCatalog.Lookup.GetString(78880) && mingcLog.Contains("," + HardwareInfo.MingChengChuLi(ysmodel.Bh) + ",") || ysmodel.Zybj == LabelCatalog.Lookup.GetString(60974) && ysmodel.Zmlb == LabelCatalog.Lookup.GetString(78880) && ysmodel.Bh.StartsWith("ZM"))
                    {
                        shjm.StrXMMC = "自动分项项目名称";
                        // The header is looked up in gDicDjCsxm for every qualifying item; a new
                        // one is built only when the lookup returns null.
                        var xmzj = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(shjm.MatchXmmcLittleQd);
                        if (xmzj == null)
                        {
                            // The project-wide counter is incremented before use, so the new
                            // header takes the next free id. For example, a counter of 120 gives
                            // the header Ysid 121.
                            gongChengViewModel.Dwgc_property.dwgc_data.Ysid += 1;
                            var bh = gongChengViewModel.Dwgc_property.dwgc_data.Ysid;
                            string strbh;
                            // DQZY selects the header code: SYS and ZY1 to ZY4 map to ZM00002
                            // through ZM00006, and any other value falls back to ZM00002, the same
                            // as SYS.
                            switch (gongChengViewModel.Dwgc_property.DQZY)
                            {
                                case "SYS":
                                      strbh = "ZM00002";
                                    break;
                                case "ZY1":
                                      strbh = "ZM00003";
                                    break;
                                case "ZY2":
                                      strbh = "ZM00004";
                                    break;
                                case "ZY3":
                                      strbh = "ZM00005";
                                    break;
                                case "ZY4":
                                      strbh = "ZM00006";
                                    break;
                                default:
                                      strbh = "ZM00002";
                                    break;
                            }

                            // The header is a list-level row with Qdlb 1, quantity and factor 1,
                            // and Fbcch 5, named with StrXMMC.
                            var lst = new CostItem3
                            {
                                Ysid = bh, Zybj = "", Bh = strbh,Tzbz="",
                                Zhmc = shjm.StrXMMC, Cgdw = "分部分项",Dw="分部分项" ,Yssl =1, Cysl = 1, Zhxs = 1, Bzbh = "", Mc = shjm.StrXMMC,Qdtz="",QdGznr="",Fbcch=5,QdtzEnable=true, Qdlb = 1
                            };
                            // The header is appended to gDicDjCsxm first and recorded as an insert
                            // afterwards, the reverse of moves, which are recorded before the
                            // change.
                            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Add(lst);
                            cmd.AddData(lst, Operate.insert, false, NeedCal.zc);
                            xmzj = lst;
                            // The arrangement is rebuilt right after the header is added, before
                            // any item is placed after it.
                            GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);
                        }

                        //监控修改工程量，修改人工
                        cmd.AddData(ysmodel, Operate.move, false, NeedCal.cycailiao);
                        // Removing from ListZhys is safe inside this loop because the loop walks a
                        // ToList copy.
                        ListZhys.Remove(ysmodel);
                        ysmodel.Qdlb = 1;
                        // Quantities are rebuilt from Sjgcl. For example, Sjgcl 12.5 with Zhxs 2
                        // gives Yssl 12.5 and Cysl 25.
                        ysmodel.Yssl = ysmodel.Sjgcl;
                        ysmodel.Cysl = ysmodel.Sjgcl * ysmodel.Zhxs;
                        // Each item is inserted right after the header, ahead of those already
                        // placed. When the same header is found for items P and then Q, the result
                        // reads header, Q, P.
                        gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Insert(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.IndexOf(xmzj) + 1, ysmodel);
                        cmd.EndMove();
                    }
                }
                // This final rebuild runs whether or not any item was regrouped.
                GcDataArrange.ChuliParentAndChildrenZhys(gongChengViewModel.Dwgc_property);
                //最后执行命令
                cmd.SaveNewState();

                // SaveNewState must run before the entry is pushed, so that it carries the state
                // after all the edits.
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "单位工程分部分项自动分项", "");
                // The full recalculation and the grid redraw happen only after the undo entry is
                // stored.
                gongChengViewModel.xmProject_Data.cal.CalAll(gongChengViewModel.Dwgc_property.GcGuid, false, true);
                DistributionView.dg_zhys.Invalidate();

                MessageBox.Show("合并定额以后，刷新表格查看", "合并", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is reported with its message and isn't
                // rethrown.
                MessageBox.Show("错误信息:" + ex.Message + @" fbcc ok.", "合并", MessageBoxButton.OK,
                          MessageBoxImage.Asterisk);
            }
        }
    }
}
