/*
 * Inserts a quota under the selected row of the distribution grid, asks for its quantity, turns
 * that quantity into stored amounts, and spreads the change to items linked to it. SelectDEofDES
 * runs ValidateRowPosition first, which ranks level numbers with FindRootFbcch, and then refreshes
 * the row through ShuaXinYSS. It then computes Cysl and Yssl and calls UpdateGclByYsid. The `cmd`
 * field is created at the start of SelectDEofDES and filled by both methods. Only after all
 * changes are made is it saved and pushed onto the undo/redo stack, so one insertion undoes as a
 * single step.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using RowCol = C1.WPF.FlexGrid.RowCol;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region Private Methods

        /// <summary>
        /// 检查选中行的位置是否允许插入
        /// </summary>
        /// <param name="row">行号</param>
        /// <param name="level">层次</param>
        /// <returns></returns>
        private bool ValidateRowPosition(int row, int level)
        {
            // The caller's level is kept because the remapping below overwrites `level`, and the
            // failure message at the end depends on the value passed in.
            int originalLevel = level;
            if (row >= 0)
            {
                // If the selected row is the last entry of ListZhys, nothing follows it and
                // insertion is allowed without comparing levels.
                if (row + 1 > ListZhys.Count - 1) return true;
                CostItem3 item = (CostItem3)DistributionView.dg_zhys.Rows[row].DataItem;
                int rowLevel = item.Fbcch;
                if (item.Children.Any())
                {
                    // Levels are remapped so that larger numbers mean deeper rows: 9 becomes 59, 0
                    // (a quota row) becomes 200, and any other n becomes n+100. For example, Fbcch
                    // 1 becomes 101.
                    rowLevel = rowLevel == 9 ? rowLevel + 50 : rowLevel + 100;
                    level = level == 0 ? level + 200 : level + 100;
                    // The deepest child level is remapped the same way, so a row whose children
                    // are quotas gets 200.
                    int childLevel = item.Children.Max(it => it.Fbcch);
                    childLevel = childLevel == 0 ? childLevel + 200 : childLevel + 100;
                    // Example: the row has Fbcch 1 and quota children, and a quota (level 0) is
                    // inserted. Then rowLevel is 101, level is 200 and childLevel is 200, so both
                    // checks pass and the method returns true.
                    if (childLevel >= level)
                    {
                        if (level >= rowLevel) return true;
                        // As a fallback, the inserted level may be at least as deep as the top
                        // division under the -1 root. The -100 sentinel from FindRootFbcch turns
                        // this check off.
                        int rootLevel = FindRootFbcch(item);
                        if (rootLevel != -100 && level >= rootLevel + 100) return true;
                    }
                }
                else
                {
                    // A quota may always go after a row that has no children.
                    if (level == 0) return true;
                    if (rowLevel == 9)
                    {
                        rowLevel += 50;
                    }
                    else
                    {
                        rowLevel = rowLevel == 0 ? rowLevel + 200 : rowLevel + 100;
                    }
                    level = level == 0 ? level + 200 : level + 100;
                    // Example: the row has Fbcch 2 and level 1 is inserted. Then 101 < 102, so
                    // this check fails, but if the root division has Fbcch 1, the fallback gives
                    // 101 >= 101 and returns true.
                    if (level >= rowLevel) return true;
                    int rootLevel = FindRootFbcch(item);
                    if (rootLevel != -100 && level >= rootLevel + 100) return true;
                }
            }
            // This is also reached when no row is selected (row < 0). The message chosen depends
            // on whether a quota or a division was being inserted.
            if (originalLevel == 0)
            {
                MessageBox.Show(StringTable.StringLookup.GetString(125610), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(StringTable.StringLookup.GetString(125648), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return false;
        }

        /// <summary>
        /// 查找顶层下的分部层次
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private int FindRootFbcch(CostItem3 item)
        {
            // Walks up through parents until it reaches a parent whose Fbcch is -1, then returns
            // the Fbcch of the node just below that parent.
            if (item.Parent != null && item.Parent.Fbcch != -1)
            {
                return FindRootFbcch(item.Parent);
            }
            else if (item.Parent != null && item.Parent.Fbcch == -1)
            {
                return item.Fbcch;
            }
            // Returned when the chain of parents ends without a -1 ancestor, including for an item
            // that has no parent.
            return -100;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 选择定额并输入工程量
        /// </summary>
        /// <returns></returns>
        public bool SelectDEofDES(string strDekID, string strDebh, decimal DblXiShu, int intLX, string StrDW)
        {
            // Nothing is inserted without a selected row item, and no undo command is created in
            // that case.
            if (SelectedItem == null)
            {
                return(false);
            }
            // Level 0 asks whether a quota row may be placed after the current selection. On
            // failure, ValidateRowPosition has already shown the message.
            if (!ValidateRowPosition(DistributionView.dg_zhys.Selection.Row, 0))
            {
                return false;
            }
            else
            {
                string strGcl = string.Empty;
                string strGcjgs = string.Empty;

                // The unit text is stripped of two lookup strings before it is compared with units
                // or passed to the dialog.
                StrDW = StrDW.Replace(StringTable.StringLookup.GetString(21838), "");
                StrDW = StrDW.Replace(StringTable.StringLookup.GetString(15304), "");
                // A fresh undo command is created for each insertion. UpdateGclByYsid later adds
                // its linked items to this same field.
                cmd = new UndoRedoData();
                CostItem3 zhys = null;
                // The parent quantity comes from the selected quota's parent, or from the selected
                // row itself when that row qualifies as IsLittleQd.
                if (SelectedItem.Fbcch == 0)
                {
                    zhys = SelectedItem.Parent;
                }
                else if (GcDataInitial.IsLittleQd(SelectedItem))
                {
                    zhys = SelectedItem;
                }
                if (zhys != null && GcDataInitial.IsLittleQd(zhys))
                {
                    // The default quantity is the parent's Cysl converted into the quota's unit.
                    // For example, Cysl 100 with factor 10 gives "10". A factor of 0 leaves strGcl
                    // empty, while strGcjgs always keeps the unconverted Cysl.
                    decimal tZhxs = GcFuctionHelper.GetUnitConversionFactor(StrDW, zhys.Cgdw);
                    if (tZhxs != 0)
                    {
                        strGcl = (zhys.Cysl / tZhxs).ToString(CultureInfo.InvariantCulture);
                    }
                    strGcjgs = zhys.Cysl.ToString(CultureInfo.InvariantCulture);
                }
                var deList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault((it) => (it.ID == strDekID));


                // intDe is 1 for the special major and unit combination tested here. Otherwise it
                // is 2 when the selected row is empty and 1 when it is not. The dialog is built
                // with this value.
                int intDe = 1;
                if (deList.Zybj == StringTable.StringLookup.GetString(60974) && (StrDW == StringTable.StringLookup.GetString(44336) || StrDW == StringTable.StringLookup.GetString(60182)))
                {
                }
                else
                {
                    intDe = IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row) ? 2 : 1;
                }

                // The dialog is created even when it is not shown, because its ChoiceKind is read
                // further down.
                Views.frmGongChengLSRView frmGongChengLSR1 = new Views.frmGongChengLSRView(intDe);

                if (deList.Zybj == StringTable.StringLookup.GetString(60974) && (StrDW == StringTable.StringLookup.GetString(44336) || StrDW == StringTable.StringLookup.GetString(60182)))
                {
                    strGcl = StringTable.StringLookup.GetString(21838); //工程量
                }
                else
                {
                    // The quantity dialog appears only when the user setting is on; otherwise
                    // strGcl keeps the default computed above.
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsGongChengLiang)
                    {
                        frmGongChengLSR1.StrDw = StrDW;

                        frmGongChengLSR1.StrGCL = strGcl;
                        frmGongChengLSR1.InitialQuantity = SelectedItem.Cysl;
                        frmGongChengLSR1.Owner = gongChengViewModel.main;
                        frmGongChengLSR1.ShowDialog();
                        // ChoiceKind 3 abandons the insertion before any grid row is added or
                        // modified.
                        if (frmGongChengLSR1.ChoiceKind == 3)
                        {
                            return false;
                        }
                        strGcl = frmGongChengLSR1.StrGCL;
                    }
                }

                if (DistributionView.dg_zhys.Selection.Row >= 0) //有选中行的情况下
                {
                    // ChoiceKind 1 adds a new record after the selected row. Any other choice
                    // reuses the selected row in place.
                    if (frmGongChengLSR1.ChoiceKind == 1)
                    {
                        XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1);
                    }
                    else
                    {
                        if (DistributionView.dg_zhys.Selection.Row > 0)
                        {
                            // When the selected row's two cells hold these particular values,
                            // reuse is refused and the method stops.
                            if (DistributionView.dg_zhys[DistributionView.dg_zhys.Selection.Row, StringTable.StringLookup.GetString(47592)].ToString() == StringTable.StringLookup.GetString(19164) &&
                                DistributionView.dg_zhys[DistributionView.dg_zhys.Selection.Row, StringTable.StringLookup.GetString(125696)].ToString() == StringTable.StringLookup.GetString(68782))
                            {
                                MessageBox.Show(StringTable.StringLookup.GetString(125708), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                                return false;
                            }
                        }
                        else
                        {
                            //选中行第一行的情况
                            MessageBox.Show(StringTable.StringLookup.GetString(125742), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }

                        // The selected item is recorded as modified before it is overwritten, so
                        // undo can restore it.
                        cmd.AddData(SelectedItem, Operate.Modify, false);
                    }

                }
                else
                {
                    //无选中行的情况下
                    XinZengJL_YSS(1);
                }
                // SelectedItem is put back after ShuaXinYSS, so the following steps work on the
                // item captured here whatever the call leaves selected.
                var selTemp = SelectedItem;
                string strDeid = strDekID;

                // If the refresh fails, the method returns before cmd is saved or pushed to the
                // undo stack.
                if (!ShuaXinYSS(strDebh, DistributionView.dg_zhys.Selection.Row, true, strDeid)) return false;
                SelectedItem = selTemp;
                var selZhys = SelectedItem;
                decimal gclcys = default(decimal);
                // When this column is visible, the quantity is handled as an expression that may
                // refer to the parent quantity.
                if (DistributionView.dg_zhys.Columns[StringTable.StringLookup.GetString(50962)].IsVisible)
                {
                    strGcl = strGcl.Replace(StringTable.StringLookup.GetString(23836), StringTable.StringLookup.GetString(15754));
                    Regex regex = new Regex(StringTable.StringLookup.GetString(31324));
                    // When the regex matches, Gcljss stores the parent marker only if the text
                    // equals the raw parent quantity (and is not the stripped string), and is
                    // blanked otherwise. Any other text is kept as the expression itself.
                    if (regex.IsMatch(strGcl))
                    {
                        if (strGcl == strGcjgs && strGcl != StringTable.StringLookup.GetString(15304))
                        {
                            SelectedItem.Gcljss = StringTable.StringLookup.GetString(15754);
                        }
                        else
                        {
                            SelectedItem.Gcljss = "";
                        }
                    }
                    else
                    {
                        SelectedItem.Gcljss = strGcl;
                    }
                    // The marker is replaced by the parent quantity only when a parent quantity
                    // was found.
                    if (strGcjgs != "") strGcl = FormatGclExpression(strGcl, StringTable.StringLookup.GetString(15754), strGcjgs);
                    Calcengine pExp = new Calcengine();
                    // The expression is evaluated and formatted for the item's unit, then passed
                    // through EvaluateAmount as an invariant-culture string.
                    gclcys = GcFuctionHelper.GetGCLFormat(pExp.Evaluate(strGcl), SelectedItem.Cgdw);
                    gclcys = EvaluateAmount(gclcys.ToString(CultureInfo.InvariantCulture), true);
                    if (SelectedItem.Parent != null)
                    {
                        if (SelectedItem.Fbcch == 0)
                        {
                            // When a quota tied to its parent's quantity uses a different unit
                            // from that parent, the user is warned, but the value is still
                            // applied.
                            if (!GcFuctionHelper.IsSameCgdw(SelectedItem.Cgdw, SelectedItem.Parent.Cgdw))
                            {
                                if (SelectedItem.Gcljss == StringTable.StringLookup.GetString(15754))
                                {
                                    MessageBox.Show(StringTable.StringLookup.GetString(92498), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without the expression column, the text is evaluated first and formatted
                    // afterwards, the reverse of the order used above.
                    gclcys = EvaluateAmount(strGcl, true);
                    gclcys = GcFuctionHelper.GetGCLFormat(gclcys, SelectedItem.Cgdw);
                    StrHasShow = StrHasShow.Replace(StringTable.StringLookup.GetString(77928), "");
                }
                selZhys.Cysl = gclcys;
                // Yssl is derived from Cysl through the conversion factor. For example, Cysl 50
                // with Zhxs 10 gives Yssl 5.
                selZhys.Yssl = selZhys.Cysl / selZhys.Zhxs;
                CheckConversionFactor();
                // Extra materials are added from the database only for a non-zero quantity, a
                // matching quota-library name, and an item that is not IsBengsong.
                if (selZhys.Yssl != 0 && GetDeNameByCode(selZhys.Zybj) == StringTable.StringLookup.GetString(123890) && !selZhys.IsBengsong)
                {
                    AddQtzcFromDatabase(DistributionView.dg_zhys.Selection.Row, HardwareInfo.MingChengChuLi(selZhys.Bh), GetDekID(selZhys.Zybj));
                }
                //删除关联增加消耗量
                ShanChuGLDE(selZhys.Ysid);
                //修改增加消耗量
                UpdateGclByYsid(selZhys.Ysid, selZhys.Yssl, selZhys.Bh, false);
                // The calculation flag is set before CalDingEValue recomputes the values of the
                // changed quota.
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, selZhys);
                // The new state is saved only after every change, including the updates to linked
                // items, so undo covers the whole insertion.
                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, StringTable.StringLookup.GetString(125774), "");
                // The grid is redrawn, StrHasShow is cleared and the active tab is refreshed so
                // the new values appear.
                DistributionView.dg_zhys.Invalidate();
                StrHasShow = "";
                RefreshActiveTab();
                return true;
            }
        }

        /// <summary>
        /// 检查定额库是否已注册
        /// </summary>
        /// <returns></returns>
        private bool IsDekRegistered(string dekbh, bool addToList)
        {
            // Delegates to GcFuctionHelper.DekHasRegist for the current project, passing addToList
            // through unchanged.
            return GcFuctionHelper.DekHasRegist(gongChengViewModel.Dwgc_property, dekbh, addToList);
        }

        /// <summary>
        /// 更新关联项的工程量
        /// </summary>
        /// <param name="LngYSID">预算ID</param>
        /// <param name="DblNewGCL">新工程量</param>
        /// <param name="StrDEBHOld">编号</param>
        /// <param name="BolXianShiXS">是否显示界面</param>
        /// <param name="BolNeedGengXin">是否需要更新</param>
        public void UpdateGclByYsid(int LngYSID, decimal DblNewGCL, string StrDEBHOld, bool BolXianShiXS = true, bool BolNeedGengXin = true)
        {
            // A Ysid of 0 has no linked items, so nothing is done, not even the template or rebar
            // prompts.
            if (LngYSID == 0) return;
            bool bshow = false;
            bool bshowl = false;
            bool bOut = false;

            int intOldGCLRowSel;
            decimal gclbzl;
            decimal jine = DblNewGCL;

            // Linked items are searched across the three item collections together.
            var items = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            // Linked items are those whose Ysid_Gl points at the changed quota.
            List<CostItem3> ListZXM = items.Where((item) => (item.Ysid_Gl == LngYSID)).ToList();

            if (BolNeedGengXin && ListZXM.Any())
            {
                intOldGCLRowSel = DistributionView.dg_zhys.Selection.Row;
                CostItem3 ZaoJiaZhys = null;
                foreach (CostItem3 zyssvar in ListZXM)
                {
                    // A linked item is recorded in the undo command only when a command is active;
                    // otherwise the change is made without an undo entry.
                    if (cmd != null)
                    {
                        cmd.AddData(zyssvar, Operate.Modify, false);
                    }
                    // The quantity is reset for each linked item because it is scaled in place
                    // below, and without the reset the scaling would compound from item to item.
                    DblNewGCL = jine;
                    zyssvar.Ysid_Gl = LngYSID;
                    bOut = true;
                    if (BolXianShiXS)
                    {

                        Views.frmGuanLianDEXSView XiShu = new Views.frmGuanLianDEXSView();
                        // The dialog shows the current ratio rounded to 4 places. Glxs changes
                        // only if the user confirms.
                        XiShu.DblOldBL = zyssvar.Glxs.Round(4); //用原比例显示
                        XiShu.Title = StringTable.StringLookup.GetString(125790) + StrDEBHOld + StringTable.StringLookup.GetString(125804) + zyssvar.Bh;
                        XiShu.Owner = gongChengViewModel.main;
                        XiShu.ShowDialog();
                        if (XiShu.IsConfirmed)
                        {
                            zyssvar.Glxs = XiShu.NewRatio;
                        }
                    }

                    gclbzl = 0;

                    // If the selected row's parent qualifies as IsLittleQd and IsBzj, the source
                    // quantity is multiplied by that parent's Yssl to get a total amount.
                    ZaoJiaZhys = ((CostItem3)(DistributionView.dg_zhys.Rows[intOldGCLRowSel].DataItem)).Parent;
                    if (ZaoJiaZhys != null)
                    {
                        if (GcDataInitial.IsLittleQd(ZaoJiaZhys) && ZaoJiaZhys.IsBzj)
                        {
                            gclbzl = ZaoJiaZhys.Yssl;
                        }
                        else
                        {
                            gclbzl = 1;
                        }
                    }
                    else
                    {
                        gclbzl = 1;
                    }

                    DblNewGCL *= gclbzl;

                    gclbzl = 0;
                    //查找小清单
                    ZaoJiaZhys = zyssvar.Parent;
                    if (ZaoJiaZhys != null)
                    {
                        if (GcDataInitial.IsLittleQd(ZaoJiaZhys) && ZaoJiaZhys.IsBzj)
                        {
                            gclbzl = ZaoJiaZhys.Yssl;
                        }
                        else
                        {
                            gclbzl = 1;
                        }
                    }
                    else
                    {
                        gclbzl = 1;
                    }
                    //计算工程量
                    DblNewGCL = gclbzl == 0 ? 0 : DblNewGCL / gclbzl;
                    zyssvar.Cysl = (DblNewGCL * zyssvar.Glxs * zyssvar.Zhxs).Round(3);
                    zyssvar.Yssl = zyssvar.Cysl / zyssvar.Zhxs;
                    zyssvar.Ysid_Gl = LngYSID;
                    // The expression is cleared so the linked quantity now holds the propagated
                    // value only.
                    zyssvar.Gcljss = "";
                    gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, zyssvar);
                    gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
                //重新计算该定额表的工程量
                var ienTemp = items.Where(item => (item.Ysid == LngYSID));
                foreach (CostItem3 zyssvar in ienTemp)
                {
                    string strDekid = GetDekID(zyssvar.Zybj);
                    // A missing quota-library id or file returns from the whole method, so the
                    // template, rebar and insulation steps are skipped.
                    if (strDekid == "") return;
                    if (!GcDataArrange.IsDeFileExist(strDekid)) return;
                    string DEBHSTR = HardwareInfo.MingChengChuLi(zyssvar.Bh);
                    ObservableCollection<ZaoJia_De_Mbgj> ListMbgj = new ObservableCollection<ZaoJia_De_Mbgj>(DbEntrance.getInstance().GetMbGj(strDekid, DEBHSTR, 1));
                    if (ListMbgj.Any())
                    {
                        ZaoJia_De_Mbgj tmpMbgj = ListMbgj.FirstOrDefault(it => it.Lx == 4);
                        if (tmpMbgj != null)
                        {
                            bshow = true;
                        }
                        ZaoJia_De_Mbgj tmpMbgl = ListMbgj.FirstOrDefault(it => it.Lx == 3);
                        if (tmpMbgl != null)
                        {
                            bshowl = true;
                        }
                    }
                }
            }

            bool mblbool = false;
            bool gjlbool = false;
            // RecalculateLinkedValues can only turn the flags on; a false result leaves the
            // earlier values unchanged.
            RecalculateLinkedValues(LngYSID, ref mblbool, ref gjlbool);
            if (mblbool) bshowl = mblbool;
            if (gjlbool) bshow = gjlbool;

            //工程量改变确认钢筋
            if (GlobalZaoJia.gSet.UserDef.Basic.IsGangJin && !bshowl)
            {

                XianShiMbgj();
                if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Count == 1) //钢筋信息中只有一行内容
                {
                    gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Select(0, 0);
                    DblClickGangJin(false, true); //工程量只有一条，自动确认关联
                }
                else if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Count > 1) //钢筋信息中有多行内容，需要选择
                {
                    //选择哪个钢筋
                    Views.TemplateSelectWindow frmXuanZeMBGJForm1 = new Views.TemplateSelectWindow(DistributionView);
                    frmXuanZeMBGJForm1.Owner = gongChengViewModel.main;
                    frmXuanZeMBGJForm1.TabMode = 1; //钢筋
                    frmXuanZeMBGJForm1.SelectedName = SelectedItem.Zhmc;
                    frmXuanZeMBGJForm1.ShowDialog();
                }
            }
            //工程量改变确认模板
            if (GlobalZaoJia.gSet.UserDef.Basic.IsMoBan && !bshow)
            {

                XianShiMbgj();
                if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Count == 1) //模板信息中只有一行内容
                {
                    gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Select(0, 0);
                    DblClickMoBan(true); //工程量只有一条，自动确认关联
                }
                else if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Count > 1) //模板信息中有多行内容，需要选择
                {
                    //选择哪个模板
                    Views.TemplateSelectWindow frmXuanZeMBGJForm1 = new Views.TemplateSelectWindow(DistributionView);
                    frmXuanZeMBGJForm1.Owner = gongChengViewModel.main;
                    frmXuanZeMBGJForm1.TabMode = 2; //模板
                    frmXuanZeMBGJForm1.SelectedName = SelectedItem.Zhmc;
                    frmXuanZeMBGJForm1.ShowDialog();
                }
            }

            // Insulation is imported only when no linked items were updated in this call and the
            // selected item's Zybj matches the lookup value.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsYouQiBaoWen && !bOut && SelectedItem.Zybj == StringTable.StringLookup.GetString(103492))
            {
                ImportYouQi(HardwareInfo.MingChengChuLi(SelectedItem.Bh), GetDekID(SelectedItem.Zybj));
            }
        }
        #endregion

        /// <summary>
        /// 计算式中的父项工程量标记替换为父项工程量（加括号参与运算）
        /// </summary>
        private static string FormatGclExpression(string strGcl, string strMark, string strGcjgs)
        {
            // The marker is replaced by the parent quantity in parentheses so that it acts as one
            // operand. For example, with marker M and parent quantity "-3", "M*2" becomes
            // "(-3)*2".
            return strGcl.Replace(strMark, "(" + strGcjgs + ")");
        }
    }
}
