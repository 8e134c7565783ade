/*
 * Writes code, name, unit and price data from a selection of RCJ summary rows back into one
 * project's stored data, rebuilds its lock list, recalculates it, and saves it again if it was
 * loaded only for this job. SetPriceValueBySelXm loads the data if needed and updates the matching
 * saved sub-items. It then passes each affected parent to ReplaceZhysDezcs, which regroups those
 * sub-items next to the parent before GcDataArrange reprocesses it. CollectGcRcjHz gathers the
 * summary records of every project with GcLx 2. ResetRcjPrices copies Dej back into the price
 * fields of unlocked records in the tree's current category after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
public partial class ucXMGLViewModel : ModelBase, IDisposable
{
        /// <summary>
        /// 根据选择不同的RCJ项目修改gengye中的值
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="allrcj"></param>
        public void SetPriceValueBySelXm(ZaoJia_Property gc, IEnumerable<StrcutRcjHz> allrcj)
        {
            // Data not yet in memory is deserialized first. If that load fails the method returns
            // with nothing changed. IsDwgcOpen later decides whether the data is saved and
            // released again.
            if (gc.dwgc_data == null)
                if (!GcOpenSave.DeserializeDWGC(gc, false, false, true)) return;
            // Rows with c3 set update saved sub-items and unlocked summary records. Every other
            // row goes through the needSelBhs join further down.
            var bhs = allrcj.Where(x => x.c3).ToList();
            List<RcjRecord> rcjLockAll = new List<RcjRecord>();
            if (bhs.Any())
            {
                //所保存的定額子項
                var newr = (from r in bhs
                            join h in gc.dwgc_data.gZhys.gDicDezc on r.Bh equals h.Dezbh
                            where h.IsSave
                            select new
                            {
                                // The join matches on code alone. If allrcj holds two rows with
                                // the same Bh, both match a record and the later one's values
                                // stay. For example, rows X(Mc "a") and X(Mc "b") against record X
                                // leave Mc as "b".
                                NewBh = r.Bh,
                                NewMc = r.Mc,
                                NewDw = r.Dw,
                                NewDej = r.Dej,
                                NewRcjLbMx=r.LbMx,
                                NewIsChaiFen=r.IsChaiFen,
                                c2 = h,
                                h.Hsdj,
                                h.Csdj,
                                h.Sjfl,
                                h.Xxj
                            }).ToList();
                if (newr.Any())
                {
                    // Bh, Mc, Dw, Dej, RcjLbMx and IsChaiFen come from the selected row. Hsdj,
                    // Csdj, Sjfl and Xxj are read from the matched record itself in the projection
                    // above.
                    foreach (var item in newr)
                    {
                        item.c2.Bh = item.NewBh;
                        item.c2.Mc = item.NewMc;
                        item.c2.Dw = item.NewDw;
                        item.c2.Dej = item.NewDej;
                        item.c2.RcjLbMx = item.NewRcjLbMx;
                        item.c2.IsChaiFen = item.NewIsChaiFen;
                        item.c2.Hsdj = item.Hsdj;
                        item.c2.Csdj = item.Csdj;
                        item.c2.Sjfl = item.Sjfl;
                        item.c2.Xxj = item.Xxj;
                    }
                    // This runs only after every field is written, so each parent is regrouped
                    // with its updated children. Distinct keeps a parent with several matched
                    // children from being processed twice.
                    foreach (var v in newr.Select(x => x.c2.DeParent).Distinct().ToList())
                    {
                        ReplaceZhysDezcs(GetCurrentProject(), gc, v);
                    }
                }
                // The IsLock filter keeps locked summary records out of this path, so their values
                // are not overwritten by the selection.
                var newq = (from r in bhs
                            join h in gc.dwgc_data.gGchz.gDicRcjHz on r.Bh equals h.Bh
                            where h.IsLock == false
                            select new
                            {
                                NewBh = r.Bh,
                                NewMc = r.Mc,
                                NewDw = r.Dw,
                                NewDej = r.Dej,
                                NewRcjLbMx = r.LbMx,
                                NewIsChaiFen = r.IsChaiFen,
                                c2 = h,
                                h.Hsdj,
                                h.Csdj,
                                h.Sjfl,
                                h.Xxj,
                                h.IsLock
                            }
                          ).ToList();
                if (newq.Any())
                {
                    foreach (var item in newq)
                    {
                        item.c2.Bh = item.NewBh;
                        item.c2.Mc = item.NewMc;
                        item.c2.Dw = item.NewDw;
                        item.c2.Dej = item.NewDej;
                        item.c2.RcjLbMx = item.NewRcjLbMx;
                        item.c2.IsChaiFen = item.NewIsChaiFen;
                        item.c2.Hsdj = item.Hsdj;
                        item.c2.Csdj = item.Csdj;
                        item.c2.Sjfl = item.Sjfl;
                        item.c2.Xxj = item.Xxj;
                        item.c2.IsLock = item.IsLock;
                        if (isDirty)
                        {
                            if (item.c2.IsLock)
                            {
                                rcjLockAll.Add(item.c2.DeepCopyObjectWithSerializable<RcjRecord>());
                            }
                        }
                    }
                }
            }
            //去掉选择的材料人工，更新独立的
            var needSelBhs = (from r in allrcj
                              join h in gc.dwgc_data.gGchz.gDicRcjHz on r.Bh equals h.Bh
                              where !r.c3
                              select new
                              {
                                  // Unlike the c3 path, this join has no lock filter, so locked
                                  // records are updated too. RcjLbMx and IsChaiFen are left as
                                  // they were.
                                  NewBh = r.Bh,
                                  NewMc = r.Mc,
                                  NewDw = r.Dw,
                                  NewDej = r.Dej,
                                  c2 = h,
                                  h.Hsdj,
                                  h.Csdj,
                                  h.Sjfl,
                                  h.Xxj,
                                  h.IsLock
                              }).ToList();
            if (needSelBhs.Any())
            {
                foreach (var bh in needSelBhs)
                {
                    bh.c2.Bh = bh.NewBh;
                    bh.c2.Mc = bh.NewMc;
                    bh.c2.Dw = bh.NewDw;
                    bh.c2.Dej = bh.NewDej;
                    bh.c2.Hsdj = bh.Hsdj;
                    bh.c2.Csdj = bh.Csdj;
                    bh.c2.Sjfl = bh.Sjfl;
                    bh.c2.Xxj = bh.Xxj;
                    bh.c2.IsLock = bh.IsLock;
                }
            }
            // When isDirty, gDicRcjLock is rebuilt from scratch: it is cleared, then filled with
            // deep copies of the locked records matched by either path. The copies are taken after
            // the updates above, so they carry the new code, name and unit. Because they are
            // copies, later edits to the live records do not reach the lock list.
            if (isDirty)
            {
                gc.dwgc_data.gGchz.gDicRcjLock.Clear();
                rcjLockAll.AddRange((from r in bhs
                                     join h in gc.dwgc_data.gGchz.gDicRcjHz on r.Bh equals h.Bh
                                     where h.IsLock
                                     select h).Distinct().ToList().DeepCopyObjectWithSerializable<List<RcjRecord>>());
                if (needSelBhs.Any())
                {
                    rcjLockAll.AddRange(needSelBhs.Where(x => x.IsLock).Select(x => x.c2).ToList().DeepCopyObjectWithSerializable<List<RcjRecord>>());
                }
                gc.dwgc_data.gGchz.gDicRcjLock.AddRange(rcjLockAll);
            }
            // Recalculation follows all writes so the totals reflect the new values. An open view
            // of this project is then refreshed from the recalculated data.
            projectView.Xmpage.xmProject_Data.cal.CalAll(gc.GcGuid);
            var vw_1 = OperateView.GetGongChengView(projectView.Xmpage.xmProject_Data, gc);
            if (vw_1 != null)
            {
                vw_1.vm.ShuaXinGcData(gc);
            }
            // A project not open in the UI was loaded only for this call, so it is serialized back
            // and its data disposed and cleared. Open projects keep their in-memory data.
            if (!gc.IsDwgcOpen)
            {
                GcOpenSave.SerializeDWGC(projectView.Xmpage.xmProject_Data, gc, false, false, true);
                if (gc.dwgc_data != null) gc.dwgc_data.Dispose();
                gc.dwgc_data = null;
            }
        }

        /// <summary>
        /// Takes the sub-items listed under getdezc, skipping those whose Dezno equals the marker
        /// string, out of gDicDezc. It reinserts them as one block just before the first entry
        /// whose Dezbh equals the parent's, or at the end if there is none, then lets
        /// GcDataArrange.ChuliDezc reprocess the parent. Example: [A, P, B, C], with B and C listed
        /// and P matching, becomes [A, B, C, P]. An empty filtered list returns with nothing
        /// changed.
        /// </summary>
        void ReplaceZhysDezcs(XmProject_Data xmdata, ZaoJia_Property gc,  CostItem3 getdezc)
        {

            var alldezc = (from g in getdezc.ListRcj where g.Dezno != "无作用单元" select g).ToList();
            if (alldezc.Count == 0)
                return;
            gc.dwgc_data.gZhys.gDicDezc.RemoveAll(x => alldezc.Contains(x));
            var fenpaidezc = alldezc;
            // The lookup runs after the removal, so the insert position is an index in the
            // shortened list.
            var indexdezc = gc.dwgc_data.gZhys.gDicDezc.FirstOrDefault(x => x.Dezbh == getdezc.Dezbh);
            if (indexdezc != null)
            {
                gc.dwgc_data.gZhys.gDicDezc.InsertRange(gc.dwgc_data.gZhys.gDicDezc.IndexOf(indexdezc), fenpaidezc);
            }
            else
                gc.dwgc_data.gZhys.gDicDezc.AddRange(fenpaidezc);
            GcDataArrange.ChuliDezc(xmdata, gc, getdezc);
        }
        //获取所有的工程量
        List<RcjRecord> CollectGcRcjHz(XmProject_Data xmdata)
        {
            // Returns the live summary records, not copies, of every GcLx 2 project in list order.
            // On the first load or recalculation failure a message is shown and only the records
            // gathered so far are returned, so callers get a partial list with no other signal.
            List<RcjRecord> gongchengs = new List<RcjRecord>();
            foreach (ZaoJia_Property gc in xmdata.gGcList.Where(x => x.GcLx == 2))
            {
                if (gc.dwgc_data == null)
                    if (!GcOpenSave.DeserializeDWGC(gc, false, false, true)) {
                        System.Windows.MessageBox.Show("打开单位工程文件失败", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return gongchengs;
                    }
                // Only projects flagged gDicIsCal are recalculated before their records are taken.
                if (gc.dwgc_data.gDicIsCal)
                    if (!xmdata.cal.CalAll(gc.GcGuid))
                    {
                        System.Windows.MessageBox.Show("单位工程:"+gc.Mc+"重新计算失败", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return gongchengs;
                    }
                gongchengs.AddRange(gc.dwgc_data.gGchz.gDicRcjHz);
                // Data loaded only for this collection is disposed without being serialized, so
                // nothing is written back here.
                if (!gc.IsDwgcOpen)
                {
                  
                    gc.dwgc_data.Dispose();
                    gc.dwgc_data = null;
                }
            }
                
            return gongchengs;
        }

        /// <summary>
        /// 将未锁定的人材机价格恢复为定额价
        /// </summary>
        void ResetRcjPrices(bool isqueren = true)
        {
            // RcjLb selects the list: 1 is ListRg, 2 is ListCl, 3 is ListJx and 4 is ListJxCl. Any
            // other value changes nothing. Answering No returns before SetApplyEnabled is reached.
            switch (RcjTreeSel.RcjLb)
            {
                case 1:
                    if (System.Windows.MessageBox.Show("连接原除人工货品，系数", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                    foreach (var rg in ListRg)
                    {
                        if (rg.RcjHz.IsLock)
                            continue;
                        // Cases 1 and 3 copy Dej into Xxj and call UpdateRcjXxj without the extra
                        // argument. Locked records are skipped in every case.
                        rg.RcjHz.Xxj = rg.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, rg.RcjHz);
                    }
                    break;
                case 2:
                    if (System.Windows.MessageBox.Show("连接原除材料价格，系数", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                    foreach (var cl in ListCl)
                    {
                        if (cl.RcjHz.IsLock)
                            continue;
                        // In cases 2 and 4, Hsdj rather than Xxj receives Dej, and UpdateRcjXxj
                        // gets the extra argument 1.
                        cl.RcjHz.Hsdj = cl.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, cl.RcjHz, 1);
                    }
                    break;
                case 3:
                    if (System.Windows.MessageBox.Show("连接原除机械费，系数", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                    foreach (var jx in ListJx)
                    {
                        if (jx.RcjHz.IsLock)
                            continue;
                        jx.RcjHz.Xxj = jx.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, jx.RcjHz);
                    }
                    break;
                case 4:
                    if (System.Windows.MessageBox.Show("连接原除机械费材料，系数", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                    foreach (var jxcl in ListJxCl)
                    {
                        if (jxcl.RcjHz.IsLock)
                            continue;
                        jxcl.RcjHz.Hsdj = jxcl.RcjHz.Dej;
                        GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, jxcl.RcjHz, 1);
                    }
                    break;
                default:
                    break;
            }
            // This is reached after every category, including the default one where nothing
            // changed, but not after a No answer.
            SetApplyEnabled(true);
        }
}
}
