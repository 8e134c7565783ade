/*
 * Reconciles the project's provisional-price and employer-supplied material lists with the
 * material summary, and records a checkbox lock toggle on a summary row, with each change captured
 * for undo and redo. SetZgjOrJgclLast reads the flagged summary rows, marks or creates matching
 * list entries, drops unmarked ones, removes overlapping contractor-material rows and sorts all
 * three lists. SetLockRcj and TrySyncDezc both work through the shared undoRedo field: take a
 * snapshot before the change, then save the new state. Every path that commits a change ends by
 * setting gDicIsCal to true.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.Excel;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System;
using System.Collections.Generic;
using System.Linq;
using C1.WPF.FlexGrid;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        #region       ==== 根据价格管理查询物料变化更改总价数据  ====
        /// <summary>
        /// Builds one UndoRedoData for the whole rebuild, so a single undo reverses every add and
        /// delete made here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetZgjOrJgclLast()
        {
            List<DezcLink<ContractorMaterialItem>> listremove;
            var f = new QtxmFunctions();
            var ur = new UndoRedoData();
            // Only category 2 summary rows flagged as provisional-price or employer-supplied take
            // part.
            var flaggedMaterials = GcDataInitial.RcjhzListBySl(GetDwgcProperty()).Where(c => c.RcjLb == 2 && (c.IsZg || c.IsJg));
            foreach (var rcjhz in flaggedMaterials)
            {
                rcjhz.EditFlag = 1;
                // IsZg is checked first, so a row with both flags goes only to the
                // provisional-price list.
                if (rcjhz.IsZg)
                {
                    var zgjcl = GetDwgcProperty().dwgc_data.gGchz.gDicZgjcl.FirstOrDefault(t => t.Bh == rcjhz.Bh && t.Mc == rcjhz.Mc && t.Dw == rcjhz.Dw);
                    // Entries are matched on Bh, Mc and Dw only. A matched entry just gets the
                    // looked-up marker string in Xh, and that marker decides what survives the
                    // sweep below.
                    if (zgjcl != null)
                    {
                        zgjcl.Xh = StringTable.StringLookup.GetString(141168);
                    }
                    else
                    {
                    // A new entry takes unit price from Xxj and total from XHj, with Gg and Bz
                    // blank, and is recorded as an Add.
                    var zgjcl_entry = new GcZgjclRecord();

                    zgjcl_entry.Xh = StringTable.StringLookup.GetString(141168);
                    zgjcl_entry.Bh = rcjhz.Bh;
                    zgjcl_entry.Mc = rcjhz.Mc;
                    zgjcl_entry.Gg = "";
                    zgjcl_entry.Dw = rcjhz.Dw;
                    zgjcl_entry.Dj = rcjhz.Xxj;
                    zgjcl_entry.Sl = rcjhz.Sl;
                    zgjcl_entry.Hj = rcjhz.XHj;
                    zgjcl_entry.Bz = "";

                    GetDwgcProperty().dwgc_data.gGchz.gDicZgjcl.Add(zgjcl_entry);
                    ur.AddData(zgjcl_entry, Operate.Add);
                    }
                }
                else
                {
                    var jgcl = GetDwgcProperty().dwgc_data.gGchz.gDicJgcl.FirstOrDefault(t => t.Bh == rcjhz.Bh && t.Mc == rcjhz.Mc && t.Dw == rcjhz.Dw);
						if (jgcl != null)
						{
						jgcl.Xh = StringTable.StringLookup.GetString(141168);
                    }
                    else
                    {
                    var jgcl_entry = new EmployerMaterialItem();

                    jgcl_entry.Xh = StringTable.StringLookup.GetString(141168);
                    jgcl_entry.Bh = rcjhz.Bh;
                    jgcl_entry.Mc = rcjhz.Mc;
                    jgcl_entry.Gg = "";
                    jgcl_entry.Dw = rcjhz.Dw;
                    jgcl_entry.Dj = rcjhz.Xxj;
                    jgcl_entry.Sl = rcjhz.Sl;
                    jgcl_entry.Hj = rcjhz.XHj;
                    jgcl_entry.Bz = "";

                    GetDwgcProperty().dwgc_data.gGchz.gDicJgcl.Add(jgcl_entry);
                    ur.AddData(jgcl_entry, Operate.Add);
                    }
                }
            }

            // Keeps only entries whose Xh equals the marker, which includes every entry matched or
            // added above. The doomed entries are snapshotted as Delete before RemoveAll, so undo
            // can restore them.
            var cllist_model = GetDwgcProperty().dwgc_data.gGchz.gDicZgjcl
                .Where(m => m.Xh != StringTable.StringLookup.GetString(141168)).ToArray();
            ur.AddData(cllist_model, Operate.Delete, true);
            GetDwgcProperty().dwgc_data.gGchz.gDicZgjcl.RemoveAll(t => t.Xh != StringTable.StringLookup.GetString(141168));

			var jgcllist_model = GetDwgcProperty().dwgc_data.gGchz.gDicJgcl
				.Where(m => m.Xh != StringTable.StringLookup.GetString(141168)).ToArray();
			ur.AddData(jgcllist_model, Operate.Delete, true);
			GetDwgcProperty().dwgc_data.gGchz.gDicJgcl.RemoveAll(t => t.Xh != StringTable.StringLookup.GetString(141168));

            // Contractor-material rows that share Bh, Mc and Dw with a remaining provisional-price
            // entry are snapshotted, then removed by reference.
            listremove = (from zgjcl in GetDwgcProperty().dwgc_data.gGchz.gDicZgjcl
							  join cetzb in GetDwgcProperty().dwgc_data.gGchz.gCetzb on new { zgjcl.Bh, zgjcl.Mc, zgjcl.Dw } equals new { cetzb.Bh, cetzb.Mc, cetzb.Dw }
							  select new DezcLink<ContractorMaterialItem>
                              {
                                  Obj1 = zgjcl,
                                  Obj2 = cetzb,
                              }).ToList();
            ur.AddData(listremove.Select(t => t.Obj2).ToArray(), Operate.Delete, true);
            GetDwgcProperty().dwgc_data.gGchz.gCetzb.RemoveAll(t => listremove.Any(m => m.Obj2 == t));

            listremove = (from jgcl in GetDwgcProperty().dwgc_data.gGchz.gDicJgcl
                            join cetzb in GetDwgcProperty().dwgc_data.gGchz.gCetzb on new { jgcl.Bh, jgcl.Mc, jgcl.Dw } equals new { cetzb.Bh, cetzb.Mc, cetzb.Dw }
                            select new DezcLink<ContractorMaterialItem>
                            {
                                Obj1 = jgcl,
                                Obj2 = cetzb,
                            }).ToList();
            ur.AddData(listremove.Select(t => t.Obj2).ToArray(), Operate.Delete, true);
            // This removal compares key fields, not references, so every gCetzb row with the same
            // key as a joined row is removed.
            GetDwgcProperty().dwgc_data.gGchz.gCetzb.RemoveAll(t => listremove.Any(m => m.Obj2.Bh == t.Bh && m.Obj2.Mc == t.Mc && m.Obj2.Dw == t.Dw));

            // Sorting happens only after all adds and removals, so each list ends in its sorted
            // order.
            f.SortZgjclb(GetDwgcProperty().dwgc_data.gGchz.gDicZgjcl);
            f.SortJgclb(GetDwgcProperty().dwgc_data.gGchz.gDicJgcl);
            f.SortCbrzyclb(GetDwgcProperty().dwgc_data.gGchz.gCetzb);
            // SaveNewState must follow every AddData call, so that the recorded after-state covers
            // all edits before the step is pushed onto the project's undo stack.
            ur.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(ur, StringTable.StringLookup.GetString(141180), "");
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
        }
        #endregion

        #region 数据锁价
        /// <summary>
        /// The sender must be a CheckBox bound to an RcjRecord, and bolXz is the new lock value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLockRcj(object sender, bool bolXz)
        {
            var ccb = sender as CheckBox;
            RcjRecord rcjhzRow = ccb.DataContext as RcjRecord;
            if (rcjhzRow == null) return;

            // Rows whose ClID equals the looked-up string are left unchanged.
            if (rcjhzRow.ClID == StringTable.StringLookup.GetString(57512)) return;
            // Split category 3 rows with RcjLbMx 0 cannot be locked. The checkbox is reset to
            // false and the user is told why.
            if (rcjhzRow.RcjLb == 3 && rcjhzRow.RcjLbMx == 0 && rcjhzRow.IsChaiFen)
            {
                rcjhzRow.IsLock = false;
                MessageBox.Show(StringTable.StringLookup.GetString(72562), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // IsLock is briefly set back to its old value so the undo snapshot taken next records
            // the state before the toggle.
            rcjhzRow.IsLock = !bolXz;
            rcjhzRow.EditFlag = 1;
            bolUpdateLockRcj = true;
            // The snapshot covers only selected visible rows with EditFlag 1, which includes this
            // row.
            var listupdate = GetSelectedVisibleRcj(FlexGridCurrent);
            undoRedo = new UndoRedoRcjHz(ObjType.Rcj, listupdate.Where(f => f.EditFlag == 1).ToArray(), true, new List<string> { StringTable.StringLookup.GetString(141218) }, Operate.Update, RcjTreeSel, NeedCal.Yes);
            // The new value is applied only after the snapshot and before SaveNewState, so undo
            // and redo see the old and new lock states.
            rcjhzRow.IsLock = bolXz;
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(141234), "");
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
        }
        #endregion

        /// <summary>
        /// Relies on the undoRedo field already created by the caller. It copies Bh, Mc, Dw and Dej
        /// from NewCl onto every gDicDezc entry that matches OldCl on Bh, Mc, Dw, Gg and Dej.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TrySyncDezc(RcjRecord OldCl, RcjRecord NewCl)
        {
			try
			{
				var dezcs = GetDwgcProperty().dwgc_data.gZhys.gDicDezc.Where(t => t.Bh == OldCl.Bh && t.Mc == OldCl.Mc && t.Dw == OldCl.Dw && t.Gg == OldCl.Gg && t.Dej == OldCl.Dej).ToList();
				// The matches are recorded as Update before they are changed, so undo restores
				// their old values.
				undoRedo.AddData(ObjType.Dezc, dezcs.ToArray(), true, null, Operate.Update);
				foreach (var c in dezcs)
				{
					c.Bh = NewCl.Bh;
					c.Mc = NewCl.Mc;
					c.Dw = NewCl.Dw;
					c.Dej = NewCl.Dej;
				}
			}
			catch
			{
                // Any exception yields false, and entries changed before the exception keep their
                // new values.
                return false;
			}
            return true;
        }
    }
}
