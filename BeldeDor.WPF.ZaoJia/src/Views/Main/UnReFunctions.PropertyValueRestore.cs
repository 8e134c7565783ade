/*
 * Reverts or reapplies a recorded property edit by copying named property values, through
 * reflection, from a stored snapshot onto the live records that share the snapshot's Id. The one
 * method reads an UnReData entry. Undo copies from OldClone and redo copies from NewClone; in list
 * mode the two snapshot arrays are paired index by index. List mode covers RcjRecord rows in
 * gDicRcjHz, GcZgjclRecord rows in gDicZgjcl, ContractorMaterialItem rows in gCetzb and CostItem
 * rows in gDicDezc, while single mode restores only an RcjRecord. RcjRecord edits can spread to
 * matching CostItem rows and to zhysList, set gDicIsCal, and end in a call to OnRcjhzChange on the
 * project data.
 */
using System;
using ActiproSoftware.Windows;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO.Ports;

namespace BeldeDor.WPF.ZaoJia.Views.Main
{
    public partial class UnReFunctions : Functions
    {
        /// <summary>
        /// Applies one undo step (fromUndo true, the default) or one redo step. For each name in
        /// unreData.BoundName, it reads the value from the snapshot and writes it to the live
        /// record with the same Id. ReCal decides whether linked cost items and six pricing fields
        /// of the gDicRcjHz row are also rewritten. The only return statement returns true, so a
        /// failure can show up only as an exception.
        /// </summary>
        bool ApplyUndoRedo(UnReData unreData, bool fromUndo = true)
        {
            // Collects the Ysid of every CostItem touched by the cascade. It is never cleared, so
            // it grows across every bound name and every row, and it is finally passed to
            // OnRcjhzChange.
            List<int> nums = new List<int>();
            // Only membership is tested. A bound RcjRecord name found here (Dwmc, Company, Dwdm,
            // Cshj or Dwdz) marks the row for OnRcjhzChange. Listing Dwmc twice makes no
            // difference to Contains.
            string[] UpdateLogSblb = { "Dwmc", "Dwmc", "Company", "Dwdm", "Cshj", "Dwdz" };
            // Only element 1, Xmmc, is read below. It is kept out of the cost item cascade, it
            // triggers CalRCJSl on CostItem rows, and it is tested in the final AllCal call.
            string[] UpdateLogXmmc = { "Xmmc", "Xmmc", "XMNAME", "Xmbh", "Col6", "Xmdz" };
            // Set when any bound name on an RcjRecord is in UpdateLogSblb. changeHz then lists the
            // affected live rows once per matching name, so one row can appear several times.
            bool changeHzJe = false;
            List<RcjRecord> changeHz = new List<RcjRecord>();
            ZaoJia_Property currentGC = unreData.CurrentGc;
            // Union is deferred, so the two collections are read again and de-duplicated each time
            // a Where over revData is turned into a list. Each result reflects the collections as
            // they are at that moment.
            var revData = currentGC.dwgc_data.gZhys.gDicFbfx.Union(currentGC.dwgc_data.gZhys.gDicDjCsxm);
            // Undo takes values from OldClone and finds live rows by the Id in NewClone; redo
            // takes values from NewClone and finds rows by the Id in OldClone.
            if (fromUndo)
            {
                // In list mode NewClone and OldClone hold parallel object arrays, and element i of
                // one describes the same row as element i of the other.
                if (unreData.IsList)
                {
                    object[] newClone = unreData.NewClone as object[];
                    object[] oldClone = unreData.OldClone as object[];
                    // The loop runs over the length of the new array and indexes the old array
                    // with the same i, so the old array must be at least as long.
                    for (int i = 0; i < newClone.Count(); i++)
                    {
                        if (newClone[i] is RcjRecord)
                        {
                            // The live row is found by the Id of the new snapshot. If no row has
                            // that Id, the element is skipped without notice.
                            RcjRecord zaoJiaGCRcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == (newClone[i] as RcjRecord).Id).FirstOrDefault();
                            if (zaoJiaGCRcjHz != null)
                            {
                                RcjRecord zaoJiaGCRcjHz1 = oldClone[i] as RcjRecord;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCRcjHz.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = zaoJiaGCRcjHz1.GetType().GetProperty(name);
                                    // Any mode other than NoNeed pushes the old value, under the
                                    // same property name, into each CostItem in gDicDezc whose Id
                                    // equals this row's Id.
                                    if (unreData.ReCal != NeedCal.NoNeed)
                                    {
                                        // Where is lazy, so this query runs again for every bound
                                        // name.
                                        var dezcs = unreData.CurrentGc.dwgc_data.gZhys.gDicDezc.Where(d => d.Id == zaoJiaGCRcjHz.Id);
                                        foreach (var de in dezcs)
                                        {
                                            // Xmmc is never copied into cost items. The continue
                                            // also skips setting gDicIsCal and recording the Ysid
                                            // for that name.
                                            if (name == UpdateLogXmmc[1]) continue;
                                            PropertyInfo myDe = de.GetType().GetProperty(name);
                                            // A cost item without the property is left unchanged,
                                            // but it is still flagged and its Ysid is still
                                            // recorded.
                                            if (myDe != null)
                                            {
                                                myDe.SetValue(de, myPI1.GetValue(zaoJiaGCRcjHz1, null), null);
                                            }
                                            unreData.CurrentGc.dwgc_data.gDicIsCal = true;
                                            nums.Add(de.Ysid);
                                        }
                                        // Because nums is cumulative, each pass adds revData rows
                                        // for every Ysid gathered so far. For example, two bound
                                        // names on one row whose cost items have Ysid 7 add the
                                        // Ysid 7 rows to zhysList twice.
                                        zhysList.AddRange(revData.Where(r => nums.Contains(r.Ysid)).ToList());
                                    }
                                    // A full recalculation also restores six pricing fields on the
                                    // gDicRcjHz row whose Id equals the old snapshot's Id. When
                                    // both snapshots share an Id, this is the same live row found
                                    // above.
                                    if (unreData.ReCal == NeedCal.AllCal)
                                    {
                                        RcjRecord rcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == zaoJiaGCRcjHz1.Id).FirstOrDefault();
                                        if (rcjHz != null)
                                        {
                                            // These six fields are copied whichever names are
                                            // bound; the bound property itself is written
                                            // separately below.
                                            rcjHz.Xxj = zaoJiaGCRcjHz1.Xxj;
                                            rcjHz.Gys = zaoJiaGCRcjHz1.Gys;
                                            rcjHz.Cd = zaoJiaGCRcjHz1.Cd;
                                            rcjHz.Zldj = zaoJiaGCRcjHz1.Zldj;
                                            rcjHz.DeliveryMode = zaoJiaGCRcjHz1.DeliveryMode;
                                            rcjHz.DeliveryPlace = zaoJiaGCRcjHz1.DeliveryPlace;
                                        }
                                        else
                                        {
                                            // No row has the old Id, so the old snapshot object
                                            // itself is added. For later bound names of the same
                                            // element it is found and updated instead.
                                            unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Add(zaoJiaGCRcjHz1);
                                        }

                                    }
                                    // The bound property is written after the cascade and the
                                    // pricing fields. SetValue runs the property's setter on the
                                    // live row.
                                    myPI.SetValue(zaoJiaGCRcjHz, myPI1.GetValue(zaoJiaGCRcjHz1, null), null);

                                    // Names outside UpdateLogSblb stop here. The others set
                                    // changeHzJe, so OnRcjhzChange runs at the end even without a
                                    // full recalculation.
                                    if (!UpdateLogSblb.Contains(name)) continue;
                                    changeHzJe = true;
                                    changeHz.Add(zaoJiaGCRcjHz);
                                }
                            }
                        }
                        // Each element is tested against every handled type in turn. GcZgjclRecord
                        // rows get a plain copy of each bound property, with no cascade, flag or
                        // recalculation.
                        if (newClone[i] is GcZgjclRecord)
                        {
                            GcZgjclRecord zaoJiaGCZgjclb = newClone[i] as GcZgjclRecord;
                            // Matched by Id in gDicZgjcl; a snapshot whose Id is no longer present
                            // is skipped.
                            GcZgjclRecord zaoJiaGCZgjclb0 = unreData.CurrentGc.dwgc_data.gGchz.gDicZgjcl.Where(r => r.Id == zaoJiaGCZgjclb.Id).FirstOrDefault();
                            if (zaoJiaGCZgjclb0 != null)
                            {
                                GcZgjclRecord zaoJiaGCZgjclb1 = oldClone[i] as GcZgjclRecord;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCZgjclb0.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = zaoJiaGCZgjclb1.GetType().GetProperty(name);
                                    myPI.SetValue(zaoJiaGCZgjclb0, myPI1.GetValue(zaoJiaGCZgjclb1, null), null);
                                }
                            }
                        }
                        // ContractorMaterialItem rows are matched by Id in gCetzb and restored the
                        // same plain way.
                        if (newClone[i] is ContractorMaterialItem)
                        {
                            ContractorMaterialItem zaoJiaGCCetzb = newClone[i] as ContractorMaterialItem;
                            ContractorMaterialItem zaoJiaGCCetzb0 = unreData.CurrentGc.dwgc_data.gGchz.gCetzb.Where(r => r.Id == zaoJiaGCCetzb.Id).FirstOrDefault();
                            if (zaoJiaGCCetzb0 != null)
                            {
                                ContractorMaterialItem zaoJiaGCCetzb1 = oldClone[i] as ContractorMaterialItem;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCCetzb0.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = zaoJiaGCCetzb1.GetType().GetProperty(name);
                                    myPI.SetValue(zaoJiaGCCetzb0, myPI1.GetValue(zaoJiaGCCetzb1, null), null);
                                }
                            }
                        }
                        // CostItem rows are matched by Id in gDicDezc. A name missing on either
                        // object is skipped instead of being copied.
                        if (newClone[i] is CostItem)
                        {
                            CostItem zaoJiaGCDezc = newClone[i] as CostItem;
                            CostItem zaoJiaGCDezc0 = unreData.CurrentGc.dwgc_data.gZhys.gDicDezc.Where(r => r.Id == zaoJiaGCDezc.Id).FirstOrDefault();
                            if (zaoJiaGCDezc0 != null)
                            {
                                CostItem zaoJiaGCDezc1 = oldClone[i] as CostItem;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCDezc0.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = zaoJiaGCDezc1.GetType().GetProperty(name);
                                    if (myPI != null && myPI1 != null)
                                    {
                                        myPI.SetValue(zaoJiaGCDezc0, myPI1.GetValue(zaoJiaGCDezc1, null), null);
                                        // Restoring Xmmc on a cost item recalculates at once
                                        // through GlobalZaoJia.gActiveXm.cal.CalRCJSl, passing the
                                        // Yssl of the item's DeParent. Here the call runs only
                                        // when both properties exist.
                                        if (name == UpdateLogXmmc[1])
                                            GlobalZaoJia.gActiveXm.cal.CalRCJSl(zaoJiaGCDezc0, zaoJiaGCDezc0.DeParent.Yssl);
                                    }
                                    // gDicIsCal is set once per bound name, even when nothing was
                                    // copied.
                                    unreData.CurrentGc.dwgc_data.gDicIsCal = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Outside list mode only an RcjRecord snapshot is handled. Any other snapshot
                    // type restores nothing, and the closing OnRcjhzChange then runs only when
                    // ReCal is AllCal.
                    if (unreData.NewClone is RcjRecord)
                    {
                        RcjRecord zaoJiaGCRcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.
                            Where(r => r.Id == (unreData.NewClone as RcjRecord).Id).FirstOrDefault();
                        // A missing live row means nothing is restored, and no names are
                        // processed.
                        if (zaoJiaGCRcjHz != null)
                        {
                            RcjRecord oldClone = unreData.OldClone as RcjRecord;
                            foreach (string name in unreData.BoundName)
                            {
                                PropertyInfo myPI = zaoJiaGCRcjHz.GetType().GetProperty(name);
                                PropertyInfo myPI1 = oldClone.GetType().GetProperty(name);
                                // Same cascade as in list mode, with values read from the single
                                // old snapshot.
                                if (unreData.ReCal != NeedCal.NoNeed)
                                {
                                    var dezcs = unreData.CurrentGc.dwgc_data.gZhys.gDicDezc.Where(d => d.Id == zaoJiaGCRcjHz.Id);
                                    foreach (var de in dezcs)
                                    {
                                        // Xmmc is kept out of cost items here as well, and the
                                        // flag and Ysid recording are skipped with it.
                                        if (name == UpdateLogXmmc[1]) continue;
                                        PropertyInfo myDe = de.GetType().GetProperty(name);
                                        if (myDe != null)
                                        {
                                            myDe.SetValue(de, myPI1.GetValue(oldClone, null), null);
                                        }
                                        unreData.CurrentGc.dwgc_data.gDicIsCal = true;
                                        nums.Add(de.Ysid);
                                    }
                                    zhysList.AddRange(revData.Where(r => nums.Contains(r.Ysid)).ToList());
                                }
                                if (unreData.ReCal == NeedCal.AllCal)
                                {
                                    // Looked up by the old snapshot's Id. If it is absent, the
                                    // snapshot object itself is added to gDicRcjHz.
                                    RcjRecord rcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == oldClone.Id).FirstOrDefault();
                                    if (rcjHz != null)
                                    {
                                        rcjHz.Xxj = oldClone.Xxj;
                                        rcjHz.Gys = oldClone.Gys;
                                        rcjHz.Cd = oldClone.Cd;
                                        rcjHz.Zldj = oldClone.Zldj;
                                        rcjHz.DeliveryMode = oldClone.DeliveryMode;
                                        rcjHz.DeliveryPlace = oldClone.DeliveryPlace;
                                    }
                                    else
                                    {
                                        unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Add(oldClone);
                                    }
                                }
                                // The live row gets the old value after the cascade steps.
                                myPI.SetValue(zaoJiaGCRcjHz, myPI1.GetValue(oldClone, null), null);
                                // Only UpdateLogSblb names add the row to changeHz.
                                if (!UpdateLogSblb.Contains(name)) continue;
                                changeHzJe = true;
                                changeHz.Add(zaoJiaGCRcjHz);
                            }
                        }
                    }
                }
            }
            else
            {
                // Redo in list mode handles RcjRecord, provisional material, contractor material
                // and CostItem rows, mirroring undo.
                if (unreData.IsList)
                {
                    // The same parallel arrays as in undo, read in the other direction.
                    object[] newClone = unreData.NewClone as object[];
                    object[] oldClone = unreData.OldClone as object[];
                    // Redo runs over the old array's length and reads values from newClone at the
                    // same index, so the new array must be at least as long. Rows are matched by
                    // the old snapshot's Id.
                    for (int i = 0; i < oldClone.Count(); i++)
                    {
                        if (oldClone[i] is RcjRecord)
                        {
                            RcjRecord zaoJiaGCRcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == (oldClone[i] as RcjRecord).Id).FirstOrDefault();
                            if (zaoJiaGCRcjHz != null)
                            {
                                // Values now come from the new snapshot, which is the state being
                                // reapplied.
                                RcjRecord newClone1 = newClone[i] as RcjRecord;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCRcjHz.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = newClone1.GetType().GetProperty(name);
                                    if (unreData.ReCal != NeedCal.NoNeed)
                                    {
                                        // The cascade targets cost items with the live row's Id
                                        // and copies the new value into them.
                                        var dezcs = unreData.CurrentGc.dwgc_data.gZhys.gDicDezc.Where(d => d.Id == zaoJiaGCRcjHz.Id);
                                        foreach (var de in dezcs)
                                        {
                                            if (name == UpdateLogXmmc[1]) continue;
                                            PropertyInfo myDe = de.GetType().GetProperty(name);
                                            if (myDe != null)
                                            {
                                                myDe.SetValue(de, myPI1.GetValue(newClone1, null), null);
                                            }
                                            unreData.CurrentGc.dwgc_data.gDicIsCal = true;
                                            nums.Add(de.Ysid);
                                        }
                                        // The cumulative nums list applies here too, so earlier
                                        // Ysids are added again on each pass.
                                        zhysList.AddRange(revData.Where(r => nums.Contains(r.Ysid)).ToList());
                                    }
                                    if (unreData.ReCal == NeedCal.AllCal)
                                    {
                                        // The pricing-field lookup uses the new snapshot's Id,
                                        // where undo uses the old snapshot's Id.
                                        RcjRecord rcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == newClone1.Id).FirstOrDefault();
                                        if (rcjHz != null)
                                        {
                                            rcjHz.Xxj = newClone1.Xxj;
                                            rcjHz.Gys = newClone1.Gys;
                                            rcjHz.Cd = newClone1.Cd;
                                            rcjHz.Zldj = newClone1.Zldj;
                                            rcjHz.DeliveryMode = newClone1.DeliveryMode;
                                            rcjHz.DeliveryPlace = newClone1.DeliveryPlace;
                                        }
                                        else
                                        {
                                            // With no match, the new snapshot object itself is
                                            // added to gDicRcjHz.
                                            unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Add(newClone1);
                                        }
                                    }
                                    // The bound property is written last, as in undo.
                                    myPI.SetValue(zaoJiaGCRcjHz, myPI1.GetValue(newClone1, null), null);

                                    if (!UpdateLogSblb.Contains(name)) continue;
                                    changeHzJe = true;
                                    changeHz.Add(zaoJiaGCRcjHz);
                                }
                            }
                        }
                        // Matched by the old snapshot's Id and filled from the new snapshot, with
                        // no cascade.
                        if (oldClone[i] is GcZgjclRecord)
                        {
                            GcZgjclRecord zaoJiaGCZgjclb0 = unreData.CurrentGc.dwgc_data.gGchz.gDicZgjcl.Where(r => r.Id == (oldClone[i] as GcZgjclRecord).Id).FirstOrDefault();
                            if (zaoJiaGCZgjclb0 != null)
                            {
                                GcZgjclRecord newClone1 = newClone[i] as GcZgjclRecord;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCZgjclb0.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = newClone1.GetType().GetProperty(name);
                                    myPI.SetValue(zaoJiaGCZgjclb0, myPI1.GetValue(newClone1, null), null);
                                }
                            }
                        }
                        // The same plain copy for ContractorMaterialItem rows in gCetzb.
                        if (oldClone[i] is ContractorMaterialItem)
                        {
                            ContractorMaterialItem zaoJiaGCCetzb0 = unreData.CurrentGc.dwgc_data.gGchz.gCetzb.Where(r => r.Id == (oldClone[i] as ContractorMaterialItem).Id).FirstOrDefault();
                            if (zaoJiaGCCetzb0 != null)
                            {
                                ContractorMaterialItem newClone1 = newClone[i] as ContractorMaterialItem;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCCetzb0.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = newClone1.GetType().GetProperty(name);
                                    myPI.SetValue(zaoJiaGCCetzb0, myPI1.GetValue(newClone1, null), null);
                                }
                            }
                        }
                        // CostItem rows get the new values where both properties exist.
                        if (oldClone[i] is CostItem)
                        {
                            CostItem zaoJiaGCDezc = unreData.CurrentGc.dwgc_data.gZhys.gDicDezc.
                                Where(r => r.Id == (oldClone[i] as CostItem).Id).FirstOrDefault();
                            if (zaoJiaGCDezc != null)
                            {
                                CostItem newClone1 = newClone[i] as CostItem;
                                foreach (string name in unreData.BoundName)
                                {
                                    PropertyInfo myPI = zaoJiaGCDezc.GetType().GetProperty(name);
                                    PropertyInfo myPI1 = newClone1.GetType().GetProperty(name);
                                    if (myPI != null && myPI1 != null)
                                    {
                                        myPI.SetValue(zaoJiaGCDezc, myPI1.GetValue(newClone1, null), null);
                                    }
                                    // Unlike undo, the Xmmc recalculation here sits outside the
                                    // property check, so it runs even when nothing was copied.
                                    if (name == UpdateLogXmmc[1])
                                        GlobalZaoJia.gActiveXm.cal.CalRCJSl(zaoJiaGCDezc, zaoJiaGCDezc.DeParent.Yssl);
                                    unreData.CurrentGc.dwgc_data.gDicIsCal = true;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Single-mode redo also handles only an RcjRecord, which is matched by
                    // OldClone's Id.
                    if (unreData.OldClone is RcjRecord)
                    {
                        RcjRecord zaoJiaGCRcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == (unreData.OldClone as RcjRecord).Id).FirstOrDefault();
                        if (zaoJiaGCRcjHz != null)
                        {
                            RcjRecord newClone = unreData.NewClone as RcjRecord;
                            foreach (string name in unreData.BoundName)
                            {
                                PropertyInfo myPI = zaoJiaGCRcjHz.GetType().GetProperty(name);
                                PropertyInfo myPI1 = newClone.GetType().GetProperty(name);
                                if (unreData.ReCal != NeedCal.NoNeed)
                                {
                                    // This cascade pushes the new value into matching cost items.
                                    var dezcs = unreData.CurrentGc.dwgc_data.gZhys.gDicDezc.Where(d => d.Id == zaoJiaGCRcjHz.Id);
                                    foreach (var de in dezcs)
                                    {
                                        if (name == UpdateLogXmmc[1]) continue;
                                        PropertyInfo myDe = de.GetType().GetProperty(name);
                                        if (myDe != null)
                                        {
                                            myDe.SetValue(de, myPI1.GetValue(newClone, null), null);
                                        }
                                        unreData.CurrentGc.dwgc_data.gDicIsCal = true;
                                        nums.Add(de.Ysid);
                                    }
                                    zhysList.AddRange(revData.Where(r => nums.Contains(r.Ysid)).ToList());
                                }
                                if (unreData.ReCal == NeedCal.AllCal)
                                {
                                    // Looked up by NewClone's Id, which is the Id of the newClone
                                    // object used for the field values.
                                    RcjRecord rcjHz = unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Where(r => r.Id == (unreData.NewClone as RcjRecord).Id).FirstOrDefault();
                                    if (rcjHz != null)
                                    {
                                        rcjHz.Xxj = newClone.Xxj;
                                        rcjHz.Gys = newClone.Gys;
                                        rcjHz.Cd = newClone.Cd;
                                        rcjHz.Zldj = newClone.Zldj;
                                        rcjHz.DeliveryMode = newClone.DeliveryMode;
                                        rcjHz.DeliveryPlace = newClone.DeliveryPlace;
                                    }
                                    else
                                    {
                                        unreData.CurrentGc.dwgc_data.gGchz.gDicRcjHz.Add(newClone);
                                    }
                                }
                                // The live row receives the new value.
                                myPI.SetValue(zaoJiaGCRcjHz, myPI1.GetValue(newClone, null), null);
                                if (!UpdateLogSblb.Contains(name)) continue;
                                changeHzJe = true;
                                changeHz.Add(zaoJiaGCRcjHz);
                            }
                        }
                    }
                }
            }

            // With a full recalculation, OnRcjhzChange receives every recorded Ysid, true when
            // Xmmc was among the bound names, and true in the third position. gDicIsCal is set
            // after the call returns.
            if (unreData.ReCal == NeedCal.AllCal)
            {
                unreData.CurrentGc.dwgc_data.OnRcjhzChange(nums, unreData.BoundName.Contains(UpdateLogXmmc[1]), true, false, false);
                unreData.CurrentGc.dwgc_data.gDicIsCal = true;
            }
            else if (changeHzJe)
            {
                // Otherwise the call runs only when an UpdateLogSblb name changed an RcjRecord,
                // and it also receives changeHz. With NoNeed, nums is empty here; with other modes
                // that are not AllCal, it holds the cascaded Ysids.
                unreData.CurrentGc.dwgc_data.OnRcjhzChange(nums, false, false, false, false, changeHz);
            }
            // Always true, so callers cannot use the result to tell whether any row matched.
            return true;
        }

    }
}
