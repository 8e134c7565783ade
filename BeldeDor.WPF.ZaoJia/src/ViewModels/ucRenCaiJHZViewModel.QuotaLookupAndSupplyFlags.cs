/*
 * Handles two jobs for the labour, material and machine summary view model. SelectDingE turns a
 * picked quota record into a new entry on the selected ClYzfSel item, using the quota's cost items
 * and rates from the unit project's fee table (through GetJjcxFl and LxFromRcjLb), then
 * recalculates ClysjSel. SetZgjOrJgcl handles the provisional-price (暂估) and owner-supplied (甲供)
 * checkboxes on summary rows. It records each accepted change on the unit project's undo stack and
 * marks the project for recalculation. A few lookup helpers resolve quota IDs and fee data by
 * code, fee id or name.
 */
using System;
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.Collections.Generic;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System.Data;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {

        /// <summary>
        /// Does nothing when ClYzfSel is null. It builds an entry only when the zczbTa or zbysdeTa
        /// tab is selected, but CalClYsj(ClysjSel) runs in every other case.
        /// </summary>
        public void SelectDingE(DwgjRecord dataitem)
        {
            if (ClYzfSel == null)
                return;
            // Fetches the quota's cost items for a quantity of 1, then lets
            // GcDataArrange.SetYgzDej adjust them against the current project and unit-project
            // properties before they are copied.
            List<CostItem> ListZc = DbEntrance.getInstance().GetDezc(dataitem.DekID, HardwareInfo.MingChengChuLi(dataitem.Debh), 1m, 1);
            Models.GcDatas.GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, ListZc);
            // Only items whose RcjLb is 1, 10, 11, 13, 201 or 211 are carried into the new entry.
            // Through LxFromRcjLb, 1 becomes 人 and each of the other kept values falls to the
            // default 管.
            var reZcclSel = ListZc.Where(p => p.RcjLb == 1 || p.RcjLb == 10 || p.RcjLb == 11 || p.RcjLb == 13 || p.RcjLb == 201 || p.RcjLb == 211);
            if (view.zczbTa.IsSelected)
            {
                // A new quota entry starts with quantity 0.01 and Qfid 1. Its Fzsc and Gysg rates
                // come from the fee table under codes "00000" and "010101", looked up with the
                // quota's own QfID; a missing row gives 0.
                ZaoJia_GC_ClZcde reZcBjm = new ZaoJia_GC_ClZcde()
                {
                    DekID = dataitem.DekID,
                    Debh = dataitem.Debh,
                    Demc = dataitem.Demc,
                    Dw = dataitem.Dw,
                    Sl = 0.01m,
                    Qfid = 1,
                    Qz = 1,
                    Fzsc = GetJjcxFl("00000", dataitem.QfID),
                    Gysg = GetJjcxFl("010101", dataitem.QfID)
                };
                foreach (var item in reZcclSel)
                {
                    // Each kept cost item becomes a consumption row whose quota consumption (Dexh)
                    // and adjusted consumption (Tzxh) both start at the item's Sl.
                    ZaoJia_GC_DeRcjXs tmpXs = new ZaoJia_GC_DeRcjXs()
                    {
                        Bh = item.Bh,
                        Mc = item.Mc,
                        Lx = LxFromRcjLb(item.RcjLb),
                        Dw = item.Dw,
                        Dej = item.Dej,
                        Csj = item.Csdj,
                        Dexh = item.Sl,
                        Tzxh = item.Sl
                    };
                    reZcBjm.ListZcrcj.Add(tmpXs);
                }
                ClYzfSel.ListZcde.Add(reZcBjm);
                // Moves the grid selection to the last row, so the new entry is shown as selected.
                if (ClZcde.Count > 0)
                    view.zcde.SelectedIndex = ClZcde.Count - 1;
            }
            else if (view.zbysdeTa.IsSelected)
            {
                // Same construction as the zczbTa branch, except this entry type has no Qz and
                // sets Sjyj to 0.
                ZaoJia_GC_ClZbysde reZcBjm = new ZaoJia_GC_ClZbysde()
                {
                    DekID = dataitem.DekID,
                    Debh = dataitem.Debh,
                    Demc = dataitem.Demc,
                    Dw = dataitem.Dw,
                    Sl = 0.01m,
                    Qfid = 1,
                    Fzsc = GetJjcxFl("00000", dataitem.QfID),
                    Gysg = GetJjcxFl("010101", dataitem.QfID),
                    Sjyj = 0M
                };
                foreach (var item in reZcclSel)
                {
                    ZaoJia_GC_DeRcjXs tmpXs = new ZaoJia_GC_DeRcjXs()
                    {
                        Bh = item.Bh,
                        Mc = item.Mc,
                        Lx = LxFromRcjLb(item.RcjLb),
                        Dw = item.Dw,
                        Dej = item.Dej,
                        Csj = item.Csdj,
                        Dexh = item.Sl,
                        Tzxh = item.Sl
                    };
                    reZcBjm.ListZcrcj.Add(tmpXs);
                }
                ClYzfSel.ListZbysde.Add(reZcBjm);
                if (ClZbysde.Count > 0)
                    view.zbys.SelectedIndex = ClZbysde.Count - 1;
            }
            CalClYsj(ClysjSel);
        }

        /// <summary>
        /// Returns Fl from the first gJjcx entry that matches both the fee code and Qfid. If none
        /// matches it returns 0, so a missing rate reads as zero rather than failing.
        /// </summary>
        private decimal GetJjcxFl(string flbh, int Qfid)
        {
            CostItem2 _reFl = GetDwgcProperty().dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => p.Flbh == flbh && p.Qfid == Qfid);
            if (_reFl != null)
                return _reFl.Fl;
            else return 0M;
        }

        /// <summary>
        /// Returns the Gclb of the first gJjcxList entry with the given Qfid, or an empty string
        /// when there is none.
        /// </summary>
        private string GetGclbByQfid(int Qfid)
        {
            CheckedList _reFl = GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.FirstOrDefault(p => p.Qfid == Qfid);
            if (_reFl != null)
                return _reFl.Gclb;
            else return "";
        }
        /// <summary>
        /// Maps 1 to 人, 2 to 材 and 3 to 机. Every other value, including 10, 11, 13, 201 and 211,
        /// gives 管.
        /// </summary>
        private string LxFromRcjLb(int rcjlb)
        {
            string strLx = "";
            switch (rcjlb)
            {
                case 1:
                    strLx = "人";
                    break;
                case 2:
                    strLx = "材";
                    break;
                case 3:
                    strLx = "机";
                    break;

                default:
                    strLx = "管";
                    break;
            }
            return strLx;
        }

        /// <summary>
        /// 根据定额编号返回DekID
        /// </summary>
        /// <param name="StrZyBJ">定额编号</param>
        /// <returns>DekID</returns>
        public string GetDekID(string StrZyBJ)
        {
            string _retStr = GcDataArrange.GetDekIDByZybj(StrZyBJ);
            return _retStr;
        }

        /// <summary>
        /// Does a substring match of StrZyMC against both Debh and Demc across the global quota
        /// list. It returns the DekId of the first match in list order, or an empty string when
        /// nothing matches.
        /// </summary>
        private string FindDekIdByMc(string StrZyMC)
        {
            var _allDeData = GlobalZaoJia.gSet.DeData.DeList.Where(p => p.Debh.Contains(StrZyMC) || p.Demc.Contains(StrZyMC));
            if (_allDeData.Count() > 0)
            {
                return _allDeData.ElementAt(0).DekId;

            }

            else return "";
        }
        /// <summary>
        /// 人材机汇总表，设置人材机暂估和甲供
        /// </summary>
        /// <param name="bolXz">选中状态,是为ture;否为false</param>
        /// <param name="sender">调用事件的checkbox</param>
        /// <param name="intLx">1:暂估，2:甲供</param>
        public void SetZgjOrJgcl(bool bolXz, object sender,int intLx)
        {
            // If the checkbox is not bound to an RcjRecord, the click is undone by restoring the
            // box to the opposite of bolXz.
            RcjRecord tmpModel = (sender as CheckBox).DataContext as RcjRecord;
            if (tmpModel == null)
            {
                (sender as CheckBox).IsChecked = !bolXz;
                return;
            }
            // The total row, whose ClID is 合计, cannot be flagged.
            if (tmpModel.ClID == "合计")
                return;
            // The flag is first set back to its state before the click, and EditFlag marks the
            // row, so that the undo snapshot built below holds the old value. For example, when 暂估
            // is ticked, bolXz is true, IsZg is set to false for the snapshot and set to true
            // further down.
            if (intLx == 1)
            {
                tmpModel.IsZg = !bolXz;
            }
            else
            {
                tmpModel.IsJg = !bolXz;
            }
            tmpModel.EditFlag = 1;
            QtxmFunctions tmpCon = new QtxmFunctions();
            var columns = GetSelectedVisibleRcj(FlexGridCurrent);
            List<string> _proList = new List<string>();
            _proList.Add("IsZg");
            _proList.Add("IsJg");
            _proList.Add("GlIsZg");
            _proList.Add("Zgbjsdms");
            _proList.Add("Zhdj");
            _proList.Add("Zylsf");
            _proList.Add("Gczxdj");
            _proList.Add("Gzdj");
            _proList.Add("Zbjdj");
            _proList.Add("Zgljdj");
            _proList.Add("Jdjdj");
            // The snapshot covers only selected visible rows whose EditFlag is 1, and only the
            // listed properties, which include unit-price fields that a flag change can affect.
            undoRedo = new BeldeDor.WPF.ZaoJia.Models.UndoRedos.UndoRedoRcjHz(ObjType.RcjHz, columns.Where(p => p.EditFlag == 1).ToArray(), true, _proList, Operate.Edit, RcjTreeSel);
            bool bolCol = true;
            bolUpdateZgJgcl = true;
            if (intLx == 1)
            {

                if (bolXz)
                {
                    // GenerateUniqueCode gives the code the row should use. An empty result
                    // rejects the flag: the box is unticked, IsZg is cleared and no undo record is
                    // saved.
                    string _referrBh = GenerateUniqueCode(tmpModel.Bh, ref bolCol);
                    if (_referrBh == "")
                    {
                        CheckBox tmpBox = sender as CheckBox;
                        if (tmpBox != null)
                            tmpBox.IsChecked = false;
                        tmpModel.IsZg = false;
                    }
                    else
                    {
                        // 暂估 and 甲供 are kept mutually exclusive on a row.
                        tmpModel.IsZg = true;
                        tmpModel.IsJg = false;
                        // When a new code is issued, a copy of the row under its old code (with
                        // RcjLb set to 2) is passed with the renamed row to TrySyncDezc, and the
                        // summary is then rebuilt from the row with the same undo object.
                        if (_referrBh != tmpModel.Bh)
                        {
                            RcjRecord rejNewModel = new RcjRecord();
                            rejNewModel.Bh = tmpModel.Bh;
                            rejNewModel.Mc = tmpModel.Mc;
                            rejNewModel.Dw = tmpModel.Dw;
                            rejNewModel.Dej = tmpModel.Dej;
                            rejNewModel.Xxj = tmpModel.Xxj;
                            rejNewModel.Sl = tmpModel.Sl;
                            rejNewModel.XHj = tmpModel.XHj;
                            rejNewModel.RcjLb = 2;

                            tmpModel.Bh = _referrBh;
                            TrySyncDezc(rejNewModel, tmpModel);
                            GcDataArrange.TZRcjHzFromRcj(GetXmProjectData(), GetDwgcProperty(), tmpModel, true, undoRedo);
                        }
                        undoRedo.SaveNewState();                   //生成撤消记录
                        // An accepted change is pushed onto the unit project's undo stack under
                        // ZgChanged, and gDicIsCal asks for recalculation. Unticking only clears
                        // the flag and pushes no undo record.
                        GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "ZgChanged");
                        GetDwgcProperty().dwgc_data.gDicIsCal = true;
                    }
                }
                else
                {
                    tmpModel.IsZg = false;
                }
            }
            else
            {
                if (bolXz)
                {
                    // Mirrors the 暂估 branch for 甲供, but returns at once when no code is available.
                    // Accepted changes are recorded under JgChanged.
                    string _referrBh = GenerateUniqueCode(tmpModel.Bh, ref bolCol);
                    if (_referrBh == "")
                    {
                        CheckBox tmpBox = sender as CheckBox;
                        if (tmpBox != null)
                            tmpBox.IsChecked = false;
                        tmpModel.IsJg = false;
                        return;
                    }
                    else
                    {
                        tmpModel.IsJg = true;
                        tmpModel.IsZg = false;
                        if (_referrBh != tmpModel.Bh)
                        {
                            RcjRecord rejNewModel = new RcjRecord();
                            rejNewModel.Bh = tmpModel.Bh;
                            rejNewModel.Mc = tmpModel.Mc;
                            rejNewModel.Dw = tmpModel.Dw;
                            rejNewModel.Dej = tmpModel.Dej;
                            rejNewModel.Xxj = tmpModel.Xxj;
                            rejNewModel.Sl = tmpModel.Sl;
                            rejNewModel.XHj = tmpModel.XHj;
                            rejNewModel.RcjLb = 2;

                            tmpModel.Bh = _referrBh;
                            TrySyncDezc(rejNewModel, tmpModel);
                            GcDataArrange.TZRcjHzFromRcj(GetXmProjectData(), GetDwgcProperty(), tmpModel, true, undoRedo);
                        }
                        undoRedo.SaveNewState();                   //生成撤消记录
                        GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "JgChanged");
                        GetDwgcProperty().dwgc_data.gDicIsCal = true;
                    }
                }
                else
                {
                    tmpModel.IsJg = false;
                }
            }
        }
    }
}
