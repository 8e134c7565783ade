/*
 * Converts selected items of the open unit project through a dialog, and can restore them. The
 * constructor wires the dialog's buttons. On Loaded it fills the grid from gDicFbfx, then either
 * locks the factor inputs or fills them through sparkle, and then ticks matching rows. Apply and
 * restore each read the five factor textboxes into the shared x_ fields and walk the ticked grid
 * rows whose item has Fbcch 0. Apply rewrites matching CostItem lines in gDicDezc, scales their
 * quantities, adds up to two new entries per line group and sets IsShaJiang; restore takes
 * quantities back from Desl and the factors, removes entries by code and clears IsShaJiang. Each
 * run gathers its changes in a fresh _undoRedoData, inserts it as one undo step and triggers
 * recalculation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model behind the frm2014ShaJShGF dialog. Its only state is the dialog reference, the
    /// factors read at the last apply or restore, the pending undo record and the grid's item list.
    /// It reaches the project data only through _sjSgf.gongchengView.vm.
    /// </summary>
    public class frm2014ShaJShGFViewModel : ModelBase
    {
        /// <summary>
        /// The dialog this model drives. Every control and the unit project's gDicDezc and gDicFbfx
        /// lists are reached through it, so its gongchengView must be set by the time Loaded fires.
        /// </summary>
        private readonly frm2014ShaJShGF _sjSgf;
        /// <summary>
        /// Replaced at the start of each apply and restore, filled with snapshots as lines change,
        /// then handed to Dwgc_property.ur as a single undo step; a run that throws leaves its
        /// partial record uninserted.
        /// </summary>
        private UndoRedoData _undoRedoData;
        /// <summary>
        /// Copied from Option1 when apply or restore starts. When true, apply only renames the
        /// matched RcjLb 2 lines; when false, it also changes their unit and multiplies their Sl by
        /// x_deg_sja.
        /// </summary>
        private bool x_bln_sj;
        /// <summary>
        /// Multiplier per unit of dsl for RcjLb 1 lines: apply subtracts dsl * x_deg_krg / XiShu
        /// from them, and restore adds the same amount back.
        /// </summary>
        private decimal x_deg_krg;
        /// <summary>
        /// A percentage, not a fraction, by which the named RcjLb 3 lines shrink; restore treats
        /// 100 as a special case.
        /// </summary>
        private decimal x_deg_kjbj;
        /// <summary>
        /// Amount per unit of dsl for the RcjLb 3 entry that apply adds; 0 means no such entry is
        /// added.
        /// </summary>
        private decimal x_deg_zjdf;
        /// <summary>
        /// Multiplier on Sl of the matched RcjLb 2 lines, used only when Option1 is not checked.
        /// </summary>
        private decimal x_deg_sja;
        /// <summary>
        /// Amount per unit of dsl for the RcjLb 2 entry that apply adds; 0 means no such entry is
        /// added.
        /// </summary>
        private decimal x_deg_sz;
        /// <summary>
        /// Backing field for ZhysItems; XianShiYSS refills this same instance rather than replacing
        /// it.
        /// </summary>
        private ObservableCollection<DropdownItem> zhysItems;
        /// <summary>
        /// The constructor reads no project data. The grid fill, the lock check and the auto-tick
        /// all run later in the Loaded handler, in that order.
        /// </summary>
        public frm2014ShaJShGFViewModel(frm2014ShaJShGF _sjSgf)
        {
            this._sjSgf = _sjSgf;
            // Set through the property so OnPropertyChanged fires; later refills clear this
            // collection and add to it.
            ZhysItems = new ObservableCollection<DropdownItem>();
            _sjSgf.Loaded += (a, b) =>
            {
                
                // The grid must be filled before the auto-tick at the end of this handler, because
                // CmdZDTX_Click ticks rows by walking dg_zhys.Rows; on an empty grid it would tick
                // nothing.
                XianShiYSS();
                // When the unit-project property has this value, the inputs are locked and keep
                // the text set here; only unlocked inputs take sparkle(1)'s defaults.
                if(_sjSgf.gongchengView.vm.Dwgc_property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(61370)) == StringTable.StringLookup.GetString(61382))
                {
                    // The message is shown before the inputs are disabled. The option buttons are
                    // not disabled here, so clicking one later calls sparkle, which re-enables
                    // inputs in its branches.
                    MessageBox.Show(StringTable.StringLookup.GetString(61406), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                    _sjSgf.Label5.IsEnabled = false;
                    _sjSgf.Label3.IsEnabled = false;
                    _sjSgf.TextKRG.IsEnabled = false;
                    _sjSgf.TextKJBJ.IsEnabled = false;
                    _sjSgf.TextZJDF.IsEnabled = false;
                    _sjSgf.TextShaJiang.IsEnabled = false;
                    _sjSgf.TextShui.IsEnabled = false;
                    _sjSgf.TextKRG.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.TextKJBJ.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.TextZJDF.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.TextShaJiang.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.TextShui.Text = StringTable.StringLookup.GetString(15304);
                }
                else
                    sparkle(1);
                // Items are ticked automatically as soon as the dialog opens.
                CmdZDTX_Click(null, null);
            };

            // CmdZDTX_Click is also called directly from the Loaded handler with a null sender and
            // null arguments; it reads neither, so both paths behave the same.
            _sjSgf.CmdZDTX.Click += CmdZDTX_Click;
            _sjSgf.CmdApply.Click += CmdApply_Click;
            _sjSgf.CmdHuiFu.Click += CmdHuiFu_Click;
            _sjSgf.CmdQuit.Click += CmdQuit_Click;
            _sjSgf.CmdClear.Click += CmdClear_Click;
            _sjSgf.Option1.Click += Option1_Click;
            _sjSgf.optGanban.Click += OptGanban_Click;
            _sjSgf.optDaiZh.Click += OptDaiZh_Click;

            // Edits are cancelled in every column except one; see Dg_zhys_BeginningEdit.
            _sjSgf.dg_zhys.BeginningEdit += Dg_zhys_BeginningEdit;
            _sjSgf.dg_zhys.SetFgDefault(SelectionMode.RowRange);
            _sjSgf.dg_zhys.CellFactory = new SptclCellFactory(StringTable.StringLookup.GetString(47592), 1);
            _sjSgf.dg_zhys.AllowDragging = AllowDragging.Columns;
        }

        /// <summary>
        /// 取消全选
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdClear_Click(object a, RoutedEventArgs b)
        {
            // An empty collection returns at once. Otherwise every row is unticked, and since
            // apply and restore act only on ticked rows, neither does anything until rows are
            // ticked again.
            if(ZhysItems.Count==0) return;
            foreach (DropdownItem gcZhysXz in ZhysItems)
            {
                gcZhysXz.IsSelected = false;
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdQuit_Click(object a, RoutedEventArgs b)
        {
            // Closing undoes nothing: apply and restore have already written into the project data
            // and pushed their undo steps.
            _sjSgf.Close();
        }
        

        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdHuiFu_Click(object a, RoutedEventArgs b)
        {


            // The restore uses the factors currently in the textboxes, not the ones used when the
            // items were replaced.
            x_bln_sj = _sjSgf.Option1.IsChecked == true;
            // Tf00_100 turns unreadable text into 0. With x_deg_krg 0, for example, restore adds
            // nothing back to the RcjLb 1 lines.
            x_deg_krg = Tf00_100(_sjSgf.TextKRG.Text);
            x_deg_kjbj = Tf00_100(_sjSgf.TextKJBJ.Text);
            x_deg_zjdf =Tf00_100(_sjSgf.TextZJDF.Text);
            x_deg_sja = Tf00_100(_sjSgf.TextShaJiang.Text);
            x_deg_sz = Tf00_100(_sjSgf.TextShui.Text);
            // The buttons are disabled while the work runs, which blocks a second click from
            // running it again.
            _sjSgf.CmdApply.IsEnabled = false;
            _sjSgf.CmdHuiFu.IsEnabled = false;
            // clsShaJShGF asks for confirmation and catches its own exceptions, so the lines below
            // always run and the buttons are re-enabled even when the user declines or the restore
            // fails.
            clsShaJShGF(1);
            // The null check lets the dialog work when the fbfx view is absent. When the view is
            // present, StrHasShow is cleared before RefreshActiveTab redraws it.
            if (_sjSgf.gongchengView.vm.fbfx != null)
            {
                _sjSgf.gongchengView.vm.fbfx.vm.StrHasShow = "";
                _sjSgf.gongchengView.vm.fbfx.vm.RefreshActiveTab();
            }
            MessageBox.Show(StringTable.StringLookup.GetString(60674), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            _sjSgf.CmdApply.IsEnabled = true;
            _sjSgf.CmdHuiFu.IsEnabled = true;
        }

        /// <summary>
        /// 替换
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdApply_Click(object a, RoutedEventArgs b)
        {

            // All six values are read once, before the loop, so every ticked row in this click is
            // converted with the same factors.
            x_bln_sj = _sjSgf.Option1.IsChecked == true;
            x_deg_krg = Tf00_100(_sjSgf.TextKRG.Text);
            x_deg_kjbj = Tf00_100(_sjSgf.TextKJBJ.Text);
            x_deg_zjdf =Tf00_100(_sjSgf.TextZJDF.Text);
            x_deg_sja = Tf00_100(_sjSgf.TextShaJiang.Text);
            x_deg_sz = Tf00_100(_sjSgf.TextShui.Text);
            // The buttons are disabled before the try and re-enabled after the catch, so a failure
            // inside the loop still leaves both of them usable.
            _sjSgf.CmdApply.IsEnabled = false;
            _sjSgf.CmdHuiFu.IsEnabled = false;
            try
            {
                // dsl lives outside the loop. It is reset for each processed row below, and again
                // for each child line in the PbParent pass.
                decimal dsl = 0;
                // A fresh record per click makes one click one undo step, covering every row
                // converted in it.
                _undoRedoData = new UndoRedoData();
                // Rows are read from the grid, and each row's DataItem is cast back to the
                // DropdownItem that XianShiYSS created for it.
                for (int i = 0; i < _sjSgf.dg_zhys.Rows.Count; i++)
                {
                    
                    DropdownItem temp = _sjSgf.dg_zhys.Rows[i].DataItem as DropdownItem;
                    // Only rows that are ticked, not yet converted and have Fbcch of 0 are
                    // processed; the IsShaJiang check stops the factors from being applied twice
                    // to the same item.
                    if (temp.IsSelected && !temp.Data.IsShaJiang && temp.Data.Fbcch == 0) {

                        dsl = 0;
                        // The snapshot is taken before the loop changes anything, so undo returns
                        // to the state before replacement. The same filter is run again for the
                        // loop, so both sets must match.
                        _undoRedoData.AddData(_sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc.IndexOf(StringTable.StringLookup.GetString(174488), StringComparison.Ordinal) >= 0 && h.PbLb == 1 && h.Ysid == temp.Data.Ysid && h.PbParent == null && h.RcjLb == 2).ToArray(), Operate.UPDATE, true); 
                        // The query is materialised with ToList because the loop rewrites Mc,
                        // which the filter itself tests.
                        foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc.IndexOf(StringTable.StringLookup.GetString(174488), StringComparison.Ordinal) >= 0 && h.PbLb == 1 && h.Ysid == temp.Data.Ysid && h.PbParent == null && h.RcjLb == 2).ToList())
                        {
                            // IsChaiFen goes false here; restore sets it back to true.
                            item.IsChaiFen = false;
                            // All four suffixes are removed before one of two is appended below,
                            // so a line does not keep an old suffix next to the new one.
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60692), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60704), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60718), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60734), "");
                            // These three removals go through RegStrReplaceEx, so the looked-up
                            // strings act as regular expressions rather than literal text; an
                            // invalid pattern throws and lands in the catch below.
                            item.Mc = RegStrReplaceEx(item.Mc, StringTable.StringLookup.GetString(60756), "");
                            item.Mc = RegStrReplaceEx(item.Mc, StringTable.StringLookup.GetString(60782), "");
                            item.Mc = RegStrReplaceEx(item.Mc, StringTable.StringLookup.GetString(60808), "");
                            // Desl keeps the quantity from before the change; the restore step
                            // copies it back into Sl, so this line has to run before Sl is scaled
                            // below.
                            item.Desl = item.Sl;
                            // dsl adds up the mortar volume of the top-level lines in this budget
                            // item, weighted by XiShu; the labour, cement and transport amounts
                            // below are all computed from it. It is reset for each selected item.
                            dsl += item.Sl*item.XiShu;
                            if (x_bln_sj)
                            {
                                item.Mc = item.Mc + StringTable.StringLookup.GetString(60718);
                            }
                            else
                            {
                                item.Mc = item.Mc + StringTable.StringLookup.GetString(60734);
                                // The unit is replaced only in this branch. For the scaling below,
                                // Sl 3 with x_deg_sja 2 becomes 6, while Desl, set above, still
                                // holds 3 for restore.
                                item.Dw = StringTable.StringLookup.GetString(60834);
                                // For the branch where Option1 is not checked, the mortar quantity
                                // is converted with the x_deg_sja factor and its unit is changed.
                                // When Option1 is checked, only the name suffix changes.
                                item.Sl = item.Sl*x_deg_sja;
                            }

                            // A name addition is chosen by the item's Zybj and by which prefix its
                            // Bh starts with (IndexOf == 0). The three tests are independent, so a
                            // Bh matching more than one prefix gets more than one addition, and a
                            // Zybj matching neither group gets none.
                            if (temp.Data.Zybj==StringTable.StringLookup.GetString(60840) ||temp.Data.Zybj == StringTable.StringLookup.GetString(60850)) {
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60862)) == 0)
                                {
                                    // GetShaJianBH can return "" or null when it finds nothing.
                                    // String concatenation treats null as empty, so the name then
                                    // gets the surrounding text with nothing between.
                                    string NewBH = GetShaJianBH(StringTable.StringLookup.GetString(60870), item.Bh);
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(60900) +NewBH + StringTable.StringLookup.GetString(24420);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60918)) == 0)
                                {
                                    string NewBH = GetShaJianBH(StringTable.StringLookup.GetString(60870), item.Bh);
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(60928) + NewBH + StringTable.StringLookup.GetString(24420);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60946)) == 0)
                                {
                                    string NewBH = GetShaJianBH(StringTable.StringLookup.GetString(60870), item.Bh);
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(60956) + NewBH + StringTable.StringLookup.GetString(24420);
                                }
                            }


                            // This group passes a different first argument to GetShaJianBH and
                            // shares one of its prefix tests with the group above, appending the
                            // same three kinds of text.
                            if (temp.Data.Zybj== StringTable.StringLookup.GetString(60974))
                            {
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60984)) == 0)
                                {
                                    string NewBH = GetShaJianBH(StringTable.StringLookup.GetString(60992), item.Bh);
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(60900) + NewBH + StringTable.StringLookup.GetString(24420);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60946)) == 0)
                                {
                                    string NewBH = GetShaJianBH(StringTable.StringLookup.GetString(60992), item.Bh);
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(60928) + NewBH + StringTable.StringLookup.GetString(24420);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(61022)) == 0)
                                {
                                    string NewBH = GetShaJianBH(StringTable.StringLookup.GetString(60992), item.Bh);
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(60956) + NewBH + StringTable.StringLookup.GetString(24420);
                                }
                            }





                        }
                        // Labour is adjusted only when mortar was found; otherwise the labour
                        // lines are left untouched.
                        if (dsl != 0)
                        {
                            // Every top-level RcjLb 1 line of this item is included, whatever its
                            // name.
                            var ListDez =
                                _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                                    h =>
                                        h.RcjLb == 1 && h.Ysid == temp.Data.Ysid &&
                                        h.PbParent == null).ToList(); 

                            foreach (var item in ListDez)
                            {
                                _undoRedoData.AddData(item, Operate.UPDATE);
                                // Labour lines drop by the replaced mortar volume times the labour
                                // rate, scaled back through each line's XiShu; a XiShu of 0 is
                                // treated as 1 so the division cannot throw. Example: dsl 2,
                                // x_deg_krg 0.5, XiShu 2 lowers Sl by 0.5.
                                item.Sl = item.Sl - dsl*x_deg_krg/(item.XiShu == 0 ? 1 : item.XiShu);
                            }
                        }
                        // Only top-level RcjLb 3 lines whose name contains either of two looked-up
                        // strings are reduced; other RcjLb 3 lines keep their quantity.
                        foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                            h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && (h.Mc.IndexOf(StringTable.StringLookup.GetString(174496), StringComparison.Ordinal) >= 0 || h.Mc.IndexOf(StringTable.StringLookup.GetString(174510), StringComparison.Ordinal) >= 0)).ToList())
                        {
                            _undoRedoData.AddData(item, Operate.UPDATE);
                            // Machinery quantity drops by x_deg_kjbj percent. Example: 40 gives Sl
                            // * 0.6, and 100 sets it to zero.
                            item.Sl = item.Sl*(1 - x_deg_kjbj/100);
                        }
                        if (x_deg_zjdf != 0)
                        {
                            // CreateDezc picks the next RcjID inside this budget item. The entry
                            // is added to the list before ChuliDezc runs, and it is recorded as
                            // ADD afterwards so undo can remove it.
                            var dezc = CreateDezc(temp.Data);

                            dezc.Bh = StringTable.StringLookup.GetString(61032);
                            dezc.Ysid = temp.Data.Ysid;
                            // Sjxh is set on this kind of addition, here and in the child pass,
                            // but not on the RcjLb 2 additions.
                            dezc.Sjxh = 50000;
                            dezc.RcjLb = 3;
                            dezc.Tzbz = "";
                            dezc.Mc = StringTable.StringLookup.GetString(61048);
                            dezc.Dw = StringTable.StringLookup.GetString(61068);
                            // Dej and Xxj are both fixed at 0.75 whatever the factors are; only Sl
                            // depends on the input.
                            dezc.Dej = (decimal) 0.75;
                            dezc.Xxj = (decimal) 0.75;
                            // The added cement amount is proportional to the mortar volume.
                            // Example: dsl 2 with x_deg_zjdf 0.5 gives 1. It is added only when
                            // the factor is not zero.
                            dezc.Sl = dsl*x_deg_zjdf;
                            // Desl starts at 0; restore removes this entry by its code and does
                            // not read its Desl.
                            dezc.Desl = 0;
                            dezc.Ysid_Gl = 0;
                            _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
                            // ChuliDezc runs once per added entry, each time for the whole item,
                            // after the Add above.
                            GcDataArrange.ChuliDezc(_sjSgf.gongchengView.vm.xmProject_Data,
                                _sjSgf.gongchengView.vm.Dwgc_property,
                                temp.Data);
                            _undoRedoData.AddData(dezc, Operate.ADD);
                        }
                        // The RcjLb 2 addition mirrors the one above, with its own code and name,
                        // a fixed Dej and Xxj of 2.8, IsChaiFen false, PbLb 0 and Sjfl 3. Example:
                        // dsl 2 with x_deg_sz 0.3 gives Sl 0.6.
                        if (x_deg_sz != 0)
                        {
                            var dezc = CreateDezc(temp.Data);

                            dezc.Bh = StringTable.StringLookup.GetString(61074);
                            dezc.Ysid = temp.Data.Ysid;
                            dezc.RcjLb = 2;
                            dezc.Tzbz = "";
                            dezc.Mc = StringTable.StringLookup.GetString(61090);
                            dezc.Dw = StringTable.StringLookup.GetString(60834);
                            dezc.Dej = (decimal) 2.8;
                            dezc.Xxj = (decimal) 2.8;
                            dezc.Sl = dsl*x_deg_sz;
                            dezc.Desl = 0;
                            dezc.IsChaiFen = false;
                            dezc.PbLb = 0;
                            dezc.Ysid_Gl = 0;
                            dezc.Sjfl = 3;
                            _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
                            GcDataArrange.ChuliDezc(_sjSgf.gongchengView.vm.xmProject_Data,
                                _sjSgf.gongchengView.vm.Dwgc_property,
                                temp.Data);
                            _undoRedoData.AddData(dezc, Operate.ADD);
                        }

                        // Mortar lines that sit under a parent item are handled one parent at a
                        // time. dsl is reset for each line, so the labour and machinery changes
                        // apply only to siblings under the same PbParent.
                        foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                            h => h.Mc.IndexOf(StringTable.StringLookup.GetString(174488), StringComparison.Ordinal) >= 0 &&
                                 h.PbLb == 1 && h.Ysid == temp.Data.Ysid && h.PbParent != null && h.RcjLb == 2).ToList())
                        {
                            // Each child line is recorded on its own here, while the top-level
                            // pass recorded its whole set with one array call before changing
                            // anything.
                            _undoRedoData.AddData(item, Operate.UPDATE);
                            dsl = 0;
                            item.IsChaiFen = false;
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60692), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60704), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60718), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60734), "");
                            // Child lines have three more suffixes removed, as literal text with
                            // Replace, in place of the regular-expression removals used at the top
                            // level.
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61096), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61108), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61120), "");
                            item.Desl = item.Sl;
                            // Unlike the top-level pass, XiShu is not applied here; the restore
                            // loop below follows the same rule.
                            dsl += item.Sl;
                            if (x_bln_sj)
                            {
                                item.Mc = item.Mc + StringTable.StringLookup.GetString(60718);
                            }
                            else
                            {
                                item.Mc = item.Mc + StringTable.StringLookup.GetString(60734);
                                item.Dw = StringTable.StringLookup.GetString(60834);
                                item.Sl = item.Sl*x_deg_sja;
                            }
                            // Child lines get one of the three fixed suffixes stripped just above
                            // rather than a GetShaJianBH lookup, so processing the same line again
                            // does not stack them.
                            if (temp.Data.Zybj == StringTable.StringLookup.GetString(60840) ||
                                temp.Data.Zybj == StringTable.StringLookup.GetString(60850))
                            {
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60862)) == 0)
                                {
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(61096);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60918)) == 0)
                                {
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(61108);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60946)) == 0)
                                {
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(61120);
                                }
                            }
                            if (temp.Data.Zybj == StringTable.StringLookup.GetString(60974))
                            {
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60984)) == 0)
                                {
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(61096);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(60946)) == 0)
                                {
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(61108);
                                }
                                if (temp.Data.Bh.IndexOf(StringTable.StringLookup.GetString(61022)) == 0)
                                {
                                    item.Mc = item.Mc + StringTable.StringLookup.GetString(61120);
                                }
                            }

                            // Labour lines are matched by PbParent. If two converted lines share a
                            // parent, each subtracts its own dsl from the same RcjLb 1 lines: Sl 1
                            // and 2 with x_deg_krg 0.5 and XiShu 1 lower them by 0.5 and then by
                            // 1, 1.5 in all.
                            foreach (var dez in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                                h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && h.PbParent == item.PbParent).ToList())
                            {
                                _undoRedoData.AddData(dez, Operate.UPDATE);
                                dez.Sl = dez.Sl - dsl* x_deg_krg/ (dez.XiShu == 0 ? 1 : dez.XiShu);
                            }

                            // These lines are scaled once per converted child line under the same
                            // parent. Two such lines with x_deg_kjbj 40 leave Sl * 0.6 * 0.6 =
                            // 0.36 of the original, and restore divides once per line as well.
                            foreach (var jx in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(
                                h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == item.PbParent &&
                                     (h.Mc.IndexOf(StringTable.StringLookup.GetString(174496), StringComparison.Ordinal) >= 0 || h.Mc.IndexOf(StringTable.StringLookup.GetString(174510), StringComparison.Ordinal) >= 0)).ToList())
                            {
                                _undoRedoData.AddData(jx, Operate.UPDATE);
                                jx.Sl = jx.Sl*(1 - x_deg_kjbj/100);
                            }

                            // Each child line can add its own entries, so a parent with two
                            // converted lines gets two of each addition.
                            if (x_deg_zjdf != 0)
                            {
                                var dezc = CreateDezc(temp.Data);
                                // This ties the new entry to the parent of the mortar line, so it
                                // is placed under that parent and not at the top level.
                                dezc.RcjID_pb = item.PbParent.RcjID;
                                dezc.Bh = StringTable.StringLookup.GetString(61032);
                                dezc.Ysid = temp.Data.Ysid;
                                dezc.Sjxh = 50000;
                                dezc.RcjLb = 3;
                                dezc.Tzbz = "";
                                dezc.Mc = StringTable.StringLookup.GetString(61048);
                                dezc.Dw = StringTable.StringLookup.GetString(61068);
                                dezc.Dej = (decimal) 0.75;
                                dezc.Xxj = (decimal) 0.75;
                                dezc.Sl = dsl*x_deg_zjdf;
                                
                                dezc.Desl = 0;
                                // IsFu is set only on the child-level additions; the top-level
                                // ones keep the default.
                                dezc.IsFu = true;
                                _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
                                GcDataArrange.ChuliDezc(_sjSgf.gongchengView.vm.xmProject_Data,
                                    _sjSgf.gongchengView.vm.Dwgc_property,
                                    temp.Data);
                                _undoRedoData.AddData(dezc, Operate.ADD);

                            }

                            if (x_deg_sz != 0)
                            {
                                var dezc = CreateDezc(temp.Data);

                                dezc.RcjID_pb = item.PbParent.RcjID;
                                dezc.Bh = StringTable.StringLookup.GetString(61074);
                                dezc.Ysid = temp.Data.Ysid;
                                dezc.RcjLb = 2;
                                dezc.Tzbz = "";
                                dezc.Mc = StringTable.StringLookup.GetString(61090);
                                dezc.Dw = StringTable.StringLookup.GetString(60834);
                                dezc.Dej = (decimal) 2.8;
                                dezc.Xxj = (decimal) 2.8;
                                dezc.Sl = dsl*x_deg_sz;
                                dezc.Desl = 0;
                                dezc.IsChaiFen = false;
                                dezc.PbLb = 0;
                                dezc.Sjfl = 3;
                                dezc.IsFu = true;
                                _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
                                GcDataArrange.ChuliDezc(_sjSgf.gongchengView.vm.xmProject_Data,
                                    _sjSgf.gongchengView.vm.Dwgc_property,
                                    temp.Data);
                                _undoRedoData.AddData(dezc, Operate.ADD);
                            }
                        }
                        // This marks the item as converted; restore only acts on items that have
                        // this flag set.
                        temp.Data.IsShaJiang = true;
                    }
                }
                // All changes are recorded as one undo step, and everything is then recalculated.
                // If an exception occurs partway, this is skipped and the changes made so far stay
                // without an undo record.
                _undoRedoData.SaveNewState();
                // The record is stored under a looked-up label that differs from the one restore
                // uses.
                _sjSgf.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRedoData, StringTable.StringLookup.GetString(61132));
                _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _sjSgf.gongchengView.vm.xmProject_Data.cal.CalAll(_sjSgf.gongchengView.vm.Dwgc_property.GcGuid, false, true);
            }
            catch (Exception ex)
            {
                // The exception text is shown between two looked-up strings. Nothing is rethrown,
                // and the dialog stays open.
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(61152), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // The grid refresh and the completion message run even after the error message has
            // been shown.
            if (_sjSgf.gongchengView.vm.fbfx != null)
            {
                _sjSgf.gongchengView.vm.fbfx.vm.StrHasShow = "";
                _sjSgf.gongchengView.vm.fbfx.vm.RefreshActiveTab();
            }
            MessageBox.Show(StringTable.StringLookup.GetString(61206), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            _sjSgf.CmdApply.IsEnabled = true;
            _sjSgf.CmdHuiFu.IsEnabled =true;
        }

        /// <summary>
        /// This creates a cost item for the budget item a. Its RcjID is one more than the largest
        /// RcjID already used inside that budget item, or 1 if there are none. The caller fills in
        /// the other fields and adds it to the list.
        /// </summary>
        private CostItem CreateDezc(CostItem3 a)
        {
            int rcj_id = 1;

            // Only entries with the same Ysid count, so IDs in other items do not affect the
            // result. The query is lazy and is run twice, once by Any and once by Max.
            var llTemp = _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == a.Ysid);
            if (llTemp.Any())
            {
                // Example: RcjIDs 3, 5 and 9 in this item give 10. The new entry is not in the
                // list yet, so a second call made before an Add would return the same ID.
                rcj_id = llTemp.Select(h => h.RcjID).Max() + 1;
            }
            var dezc = new CostItem()
            {
                Ysid = a.Ysid,
                RcjID = rcj_id
            };
           
            return dezc;
        }
        /// <summary>
        /// 执行还原
        /// </summary>
        /// <param name="a"></param>
        private void clsShaJShGF(int a)
        {
            // The whole restore is wrapped here, so any failure shows a message and returns
            // normally to CmdHuiFu_Click, which then shows its completion message.
            try
            {
                // The record is created before the question, so answering No leaves an empty
                // record that is never inserted.
                _undoRedoData = new UndoRedoData();
                decimal dsl = 0;
                // Answering No returns before anything is recorded or changed, and the caller then
                // still shows its completion message.
                MessageBoxResult blnSure = MessageBox.Show(StringTable.StringLookup.GetString(61224), StringTable.StringLookup.GetString(13110), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (blnSure == MessageBoxResult.No) return;
                // Collects each restored item so that only these are passed to CalDingEValue at
                // the end.
                List<CostItem3> lstZhysTemp = new List<CostItem3>(); 
                for (int i = 0; i < _sjSgf.dg_zhys.Rows.Count; i++)
                {
                    DropdownItem temp = _sjSgf.dg_zhys.Rows[i].DataItem as DropdownItem;
                    // Mirrors apply's filter: ticked rows whose item has IsShaJiang set and Fbcch
                    // 0. Rows never converted are skipped.
                    if (temp.IsSelected && temp.Data.IsShaJiang && temp.Data.Fbcch == 0)
                    {
                        lstZhysTemp.Add(temp.Data);
                        dsl = 0;
                        foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc.IndexOf(StringTable.StringLookup.GetString(174488)) >= 0 && h.PbLb == 1 && h.Ysid == temp.Data.Ysid && h.PbParent == null && h.RcjLb == 2))
                        {
                            _undoRedoData.AddData(item, Operate.UPDATE);
                            // IsChaiFen returns to true, reversing apply.
                            item.IsChaiFen = true;
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60692), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60704), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60718), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60734), "");
                            item.Mc = RegStrReplaceEx(item.Mc, StringTable.StringLookup.GetString(60756), "");
                            item.Mc = RegStrReplaceEx(item.Mc, StringTable.StringLookup.GetString(60782), "");
                            item.Mc = RegStrReplaceEx(item.Mc, StringTable.StringLookup.GetString(60808), "");
                            // Sl comes back from the Desl saved at apply. Dw is set to a fixed
                            // looked-up string, because apply keeps no copy of the old unit.
                            item.Sl = item.Desl;
                            item.Dw = StringTable.StringLookup.GetString(61314);
                            // dsl here equals apply's dsl when XiShu is unchanged, because apply
                            // summed the quantity before scaling it: Sl 3 and XiShu 1 give 3 in
                            // both runs.
                            dsl += item.Sl * item.XiShu;
                        }
                        foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && h.PbParent == null))
                        {
                            _undoRedoData.AddData(item, Operate.UPDATE);
                            // This reverses the labour reduction from the apply step, so it only
                            // restores the old quantity when dsl and x_deg_krg here match the
                            // values used then; the textboxes are read again on each click, so
                            // changed inputs give a different result.
                            item.Sl = item.Sl + dsl * x_deg_krg / (item.XiShu == 0 ? 1 : item.XiShu);
                        }
                        // At 100 percent the apply step set machinery to zero and nothing can be
                        // recovered by division, so the quantity is taken back from Desl instead.
                        if (x_deg_kjbj == 100)
                        {
                            foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && (h.Mc.IndexOf(StringTable.StringLookup.GetString(174496)) >= 0 || h.Mc.IndexOf(StringTable.StringLookup.GetString(174510)) >= 0)))
                            {
                                _undoRedoData.AddData(item, Operate.UPDATE);
                                item.Sl = item.Desl;
                            }
                        }
                        else
                        {
                            // Example: apply with x_deg_kjbj 40 turned 1 into 0.6; here 0.6 / 0.6
                            // gives 1 again.
                            foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == null && (h.Mc.IndexOf(StringTable.StringLookup.GetString(174496)) >= 0 || h.Mc.IndexOf(StringTable.StringLookup.GetString(174510)) >= 0)))
                            {
                                _undoRedoData.AddData(item, Operate.UPDATE);
                                // This undoes the machinery reduction by dividing by (1 -
                                // x_deg_kjbj/100). A value of 100 is handled by the branch above,
                                // because the divisor would be zero; a value above 100 gives a
                                // negative divisor.
                                item.Sl = item.Sl / (1 - x_deg_kjbj / 100);
                            }
                        }
                        // Each removal is recorded for undo before RemoveAll runs, because
                        // afterwards the removed items can no longer be found.
                        _undoRedoData.AddData(_sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 3 && h.Bh == StringTable.StringLookup.GetString(61032) && h.Ysid == temp.Data.Ysid && h.Dw == StringTable.StringLookup.GetString(61068)).ToArray(), Operate.UPDATE, true);
                        // Entries are matched only by RcjLb, Bh, Dw and Ysid, without PbParent, so
                        // top-level and child additions are removed together, along with any other
                        // entry that matches.
                        _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.RcjLb == 3 && h.Bh == StringTable.StringLookup.GetString(61032) && h.Ysid == temp.Data.Ysid && h.Dw == StringTable.StringLookup.GetString(61068));
                        // A second kind of entry, matched on exact Mc and Bh with RcjLb 2, is
                        // recorded and removed the same way.
                        _undoRedoData.AddData(_sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.Mc == StringTable.StringLookup.GetString(174524) && h.Bh == StringTable.StringLookup.GetString(174542) && h.Ysid == temp.Data.Ysid).ToArray(), Operate.UPDATE, true);
                        _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.RcjLb == 2 && h.Mc == StringTable.StringLookup.GetString(174524) && h.Bh == StringTable.StringLookup.GetString(174542) && h.Ysid == temp.Data.Ysid);
                        // This pair matches the code and name that apply gives its RcjLb 2
                        // additions.
                        _undoRedoData.AddData(_sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.Mc == StringTable.StringLookup.GetString(61090) && h.Bh == StringTable.StringLookup.GetString(61074) && h.Ysid == temp.Data.Ysid).ToArray(), Operate.UPDATE, true);
                        _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.RcjLb == 2 && h.Mc == StringTable.StringLookup.GetString(61090) && h.Bh == StringTable.StringLookup.GetString(61074) && h.Ysid == temp.Data.Ysid);
                        // This runs once, after the removals, so the remaining items are
                        // reorganised without the deleted entries.
                        GcDataArrange.ChuliDezc(_sjSgf.gongchengView.vm.xmProject_Data, _sjSgf.gongchengView.vm.Dwgc_property, temp.Data);
                        dsl = 0;
                        // The child pass runs after ChuliDezc and mirrors apply's child pass: it
                        // restores Sl from Desl and reverses the labour and machinery changes one
                        // parent at a time.
                        foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc.IndexOf(StringTable.StringLookup.GetString(174488)) >= 0 && h.PbLb == 1 && h.Ysid == temp.Data.Ysid && h.PbParent != null && h.RcjLb == 2))
                        {
                            _undoRedoData.AddData(item, Operate.UPDATE);
                            dsl = 0;
                            item.IsChaiFen = true;
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60692), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60704), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60718), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(60734), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61096), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61108), "");
                            item.Mc = item.Mc.Replace(StringTable.StringLookup.GetString(61120), "");
                            item.Sl = item.Desl;
                            item.Dw = StringTable.StringLookup.GetString(61314);
                            // Example: a child line restored to 2, with x_deg_krg 0.5 and XiShu 1,
                            // adds 1 back to each RcjLb 1 line under the same parent.
                            dsl += item.Sl;
                            foreach (var dez in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 1 && h.PbParent == item.PbParent))
                            {
                                _undoRedoData.AddData(dez, Operate.UPDATE);
                                dez.Sl = dez.Sl + dsl * x_deg_krg / (dez.XiShu == 0 ? 1 : dez.XiShu);
                            }
                            // Uses the same 100-percent split as the top-level pass, limited to
                            // the named RcjLb 3 lines under this line's parent.
                            if (x_deg_kjbj == 100)
                            {
                                foreach (var jx in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == item.PbParent && (h.Mc.IndexOf(StringTable.StringLookup.GetString(174496)) >= 0 || h.Mc.IndexOf(StringTable.StringLookup.GetString(174510)) >= 0)))
                                {
                                    _undoRedoData.AddData(jx, Operate.UPDATE);
                                    jx.Sl = jx.Desl;
                                }
                            }
                            else
                            {
                                foreach (var jx in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == temp.Data.Ysid && h.RcjLb == 3 && h.PbParent == item.PbParent && (h.Mc.IndexOf(StringTable.StringLookup.GetString(174496)) >= 0 || h.Mc.IndexOf(StringTable.StringLookup.GetString(174510)) >= 0)))
                                {
                                    _undoRedoData.AddData(jx, Operate.UPDATE);
                                    jx.Sl = jx.Sl / (1 - x_deg_kjbj / 100);
                                }
                            }
                        }
                        // Clearing the flag lets apply process the item again and keeps restore
                        // from running twice on it.
                        temp.Data.IsShaJiang = false;
                    }
                }
                _undoRedoData.SaveNewState();
                // The record is stored under restore's own label, and gDicIsCal is set before
                // CalDingEValue runs.
                _sjSgf.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoRedoData, StringTable.StringLookup.GetString(61322));
                _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                // Only the restored budget items are recalculated, not the whole project.
                _sjSgf.gongchengView.vm.xmProject_Data.cal.CalDingEValue(_sjSgf.gongchengView.vm.Dwgc_property.GcGuid, lstZhysTemp);
            }
            catch (Exception ex)
            {
                // Uses a different trailing string from apply's error message; nothing is
                // rethrown.
                MessageBox.Show(StringTable.StringLookup.GetString(61144) + ex.Message + StringTable.StringLookup.GetString(61334), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 字符串正则替换
        /// </summary>
        /// <param name="s">字符串</param>
        /// <param name="Pattern">正则表达式</param>
        /// <param name="Replace">替换值</param>
        /// <returns></returns>
        public string RegStrReplaceEx(string s, string Pattern, string Replace)    
        {
            // The pattern is taken as a full regular expression, so its special characters are not
            // treated as plain text.
            Regex reg = new Regex(Pattern);   //初始化Regex对象
            // A new Regex is built on every call. With no match the input is returned as it is,
            // which is also what Replace alone would return.
            if (reg.IsMatch(s))                       //判断是否匹配
            {
                return reg.Replace(s, Replace);  //按指定格式替换       
            }
            return s;
        }

        /// <summary>
        /// 开始编辑修改值
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Dg_zhys_BeginningEdit(object a, CellEditEventArgs b)
        {
            // The sender is cast to C1FlexGrid. A row or column index outside the grid skips the
            // check and leaves the edit allowed.
            C1FlexGrid fg = a as C1FlexGrid;

            if (b.Row < fg.Rows.Count && b.Row >= 0)
            {
                if (b.Column < fg.Columns.Count && b.Column >= 0)
                {

                    var bName = fg.Columns[b.Column].BoundPropertyName;
                    // Only the column whose BoundPropertyName equals this looked-up string can be
                    // edited; every other column has its edit cancelled.
                    if (bName != StringTable.StringLookup.GetString(22884))
                    {
                        b.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// 代砼量
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void OptDaiZh_Click(object a, RoutedEventArgs b)
        {
            // Any value other than 0 takes sparkle's second branch, so this button gives the same
            // defaults as optGanban.
            sparkle(2);
        }
        /// <summary>
        /// 干拌砂浆
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void OptGanban_Click(object a, RoutedEventArgs b)
        {
            // Called with 1, which gives the same defaults the Loaded handler applies when the
            // inputs are not locked.
            sparkle(1);
        }

        /// <summary>
        /// 湿拌砂浆
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Option1_Click(object a, RoutedEventArgs b)
        {
            // Only 0 selects sparkle's first branch, which also disables three inputs; in this
            // mode apply reads Option1 and skips the x_deg_sja scaling.
            sparkle(0);
        }

        /// <summary>
        /// 按砂浆类型设置默认系数
        /// </summary>
        /// <param name="a"></param>
        private void sparkle(int a)
        {
            // Each call overwrites all five textboxes, so values typed earlier are lost when an
            // option button is clicked. Exceptions are swallowed, and whatever was set before the
            // failure stays.
            try
            {
                if (a == 0)
                {
                    // In this branch TextShaJiang, TextShui and TextZJDF get the same text the
                    // Loaded handler uses when it locks the inputs, and they are disabled.
                    _sjSgf.TextKRG.Text = StringTable.StringLookup.GetString(61426);
                    _sjSgf.TextKJBJ.Text = StringTable.StringLookup.GetString(61438);
                    _sjSgf.TextShaJiang.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.TextShui.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.TextZJDF.Text = StringTable.StringLookup.GetString(15304);
                    _sjSgf.Label3.IsEnabled = true;
                    _sjSgf.LblShaJiang.IsEnabled = false;
                    _sjSgf.Label6.IsEnabled = false;
                    _sjSgf.Label2.IsEnabled = false;
                    _sjSgf.TextKJBJ.IsEnabled = true;
                    _sjSgf.TextShaJiang.IsEnabled = false;
                    _sjSgf.TextShui.IsEnabled = false;
                    _sjSgf.TextZJDF.IsEnabled = false;
                }
                else
                {
                    _sjSgf.TextKRG.Text = StringTable.StringLookup.GetString(61448);
                    // TextKJBJ gets the same default in both branches; only the other four
                    // textboxes differ.
                    _sjSgf.TextKJBJ.Text = StringTable.StringLookup.GetString(61438);
                    _sjSgf.TextShaJiang.Text = StringTable.StringLookup.GetString(61458);
                    _sjSgf.TextShui.Text = StringTable.StringLookup.GetString(61470);
                    _sjSgf.TextZJDF.Text = StringTable.StringLookup.GetString(61482);
                    _sjSgf.Label3.IsEnabled = true;
                    _sjSgf.LblShaJiang.IsEnabled = true;
                    _sjSgf.Label6.IsEnabled = true;
                    _sjSgf.Label2.IsEnabled = true;
                    _sjSgf.TextKJBJ.IsEnabled = true;
                    _sjSgf.TextShaJiang.IsEnabled = true;
                    _sjSgf.TextShui.IsEnabled = true;
                    _sjSgf.TextZJDF.IsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 显示预算书
        /// </summary>
        public void XianShiYSS()
        {
            try
            {
                // Every call rebuilds the list from gDicFbfx with no row ticked, so any earlier
                // ticks are dropped.
                ZhysItems?.Clear();
                foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    var obj = new DropdownItem();
                    obj.IsSelected = false;
                    obj.Data = item;
                    ZhysItems.Add(obj);
                }
                
                // The same collection instance is assigned on every call.
                _sjSgf.dg_zhys.ItemsSource = ZhysItems;
                if (_sjSgf.dg_zhys.Rows.Count > 0)
                {
                    // When there is at least one row, the cell at row 0, column 2 is selected; an
                    // empty list skips this.
                    _sjSgf.dg_zhys.Select(0,2);
                }
                _sjSgf.dg_zhys.AutoSizeRows();
            }
            catch (Exception)
            {
                
            }
            
            
        }

        /// <summary>
        /// 自动勾选
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CmdZDTX_Click(object a, RoutedEventArgs b)
        {
            // A failure partway through is swallowed, and the rows ticked up to that point stay
            // ticked.
            try
            {
                // Joins every gDicDezc line that has PbLb 1 and a name containing the looked-up
                // string with every grid row, keeping pairs with equal Ysid. A row with several
                // such lines is ticked several times with the same result. RcjLb and PbParent are
                // not checked, so child lines tick their row too, and nothing is unticked.
                foreach (var item in _sjSgf.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Mc.IndexOf(StringTable.StringLookup.GetString(174488)) >= 0 && h.PbLb == 1).SelectMany(dezc => _sjSgf.dg_zhys.Rows, (dezc, r) => new { dezc, r }).Select(x => new { x, temp = x.r.DataItem as DropdownItem }).Where(x => x.x.dezc.Ysid == x.temp.Data.Ysid).Select(x => x.temp))
                {
                    item.IsSelected = true;
                    // IsBengsong on each ticked row follows CheckBS at the moment of the click.
                    item.IsBengsong = _sjSgf.CheckBS.IsChecked == true; //'泵送确定
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 获取砂浆编号
        /// </summary>
        /// <param name="StrDEMC"></param>
        /// <param name="StrPBBH"></param>
        /// <returns></returns>
        public string GetShaJianBH(string StrDEMC, string StrPBBH)
        {
            try
            {
                // Uses the first DeList entry whose DekMc equals StrDEMC.
                var Deg = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == StrDEMC);
                if (Deg != null)
                {
                    // PbMx is queried for that entry's DekId, and the Gg of the first detail whose
                    // Bm equals StrPBBH is returned.
                    var mxList =
                        new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance()
                                                                            .PbMx(Deg.DekId, ""));
                    if (mxList != null)
                    {
                        foreach (
                            var item in mxList
                                .Where(h => h.Bm == StrPBBH))
                        {
                            return item.Gg;
                        }
                    }
                }
                else
                {
                    // Returns "" when no entry matches or on an exception, and null when the entry
                    // exists but no detail matches; callers append the result to a name in either
                    // case.
                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
            return null;
        }


        /// <summary>
        /// Text that cannot be parsed as a number gives 0, which skips the optional cement and
        /// water additions and leaves the related quantities unchanged.
        /// </summary>
        private decimal Tf00_100(string a)
        {
            try
            {
                decimal dgTemp = 0;
                // decimal.TryParse uses the current culture and sets the out value to 0 on
                // failure. Example: "40" gives 40 and "abc" gives 0. No range is enforced.
                decimal.TryParse(a, out dgTemp);
                return dgTemp;
            }
            catch (Exception)
            {
                return 0;
            }
            
        }
        /// <summary>
        /// Raises OnPropertyChanged, with a looked-up property name, only when a different instance
        /// is assigned.
        /// </summary>
        public ObservableCollection<DropdownItem> ZhysItems
        {
            get { return zhysItems; }
            set
            {
                if (zhysItems != value)
                {
                    zhysItems = value;
                    OnPropertyChanged(StringTable.StringLookup.GetString(61494));
                }
            }
        }
    }
}
