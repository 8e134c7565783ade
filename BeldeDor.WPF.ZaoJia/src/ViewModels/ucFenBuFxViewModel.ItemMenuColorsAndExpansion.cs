/*
 * Routes ribbon button clicks to the view model's command methods. It also sets or clears a
 * highlight colour on the selected grid rows through the undo/redo history, and changes the
 * expanded and visible flags of the rows in ListZhys. The colour methods keep a fixed order:
 * snapshot the selected rows with Fbcch above zero into a new UndoRedoData, change ZmColor, save
 * the new state, then insert the command into the project's undo history. ExpandToLevel shows a
 * row only if its parent is already visible and expanded when the loop reaches it, so its result
 * depends on the order of ListZhys.
 */
using ActiproSoftware.Windows.Themes;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Caliburn.Micro;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Excel;
using System.Data.SQLite;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 单位工程分部分项
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region Menu
        /// <summary>
        /// Dispatches a ribbon button by its control name, lower-cased first, so every case label
        /// is written in lower case.
        /// </summary>
        public void YssMenuClick(object sender)
        {
            // The sender is cast to the Actipro ribbon Button, so a sender of any other type
            // throws an InvalidCastException before any case runs.
            switch (((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)sender).Name.ToLower())
            {
                case "mnu_addone":
                    AddOneEmpty();
                    break;
                case "mnu_insertup":
                    InsertForwardEmpty();
                    break;
                case "mnu_insertdown":
                    InsertBackwardEmpty();
                    break;
                case "mnu_del":
                    DeleteYss();
                    break;
                case "mnu_cut":
                    CutYss();
                    break;
                case "mnu_copy":
                    CopyYss();
                    break;
                case "mnu_paste":
                    PasteCopiedItems();
                    break;
                case "mnu_bwm":
                    ViewStandard();
                    break;
                case "mnu_fyfl":
                    break;
                case "mnu_bzset":
                    EditRates();
                    break;
                // This name and "mnu_bz_zmfc2" both lead to ZiMuFanChaQingDan.
                case "mnu_bz_zmfc":
                    ZiMuFanChaQingDan();
                    break;
                case "btn_jisuan":
                    DingEHuiFu();
                    break;
                // The digit at the end of each of these five names is passed on as the level, 1 to
                // 5.
                case "mnu_fbdbjs1":
                    SetFenBuLevel(1);
                    break;
                case "mnu_fbdbjs2":
                    SetFenBuLevel(2);
                    break;
                case "mnu_fbdbjs3":
                    SetFenBuLevel(3);
                    break;
                case "mnu_fbdbjs4":
                    SetFenBuLevel(4);
                    break;
                case "mnu_fbdbjs5":
                    SetFenBuLevel(5);
                    break;
                case "mnu_fbdbjs6":
                    break;
                case "mnu_jssj":
                    ToggleBzj();
                    break;
                case "mnu_qdsuodingtitle":
                    QingDanSuoDing(true);
                    break;
                case "mnu_qdqd":
                    QingDanSuoDing(false);
                    break;
                case "mnu_qdjs":
                    QingDanJieSuo(true);
                    break;
                case "mnu_pxbtn":
                    QingDanJieSuo(false);
                    break;
                case "mnu_qzpx":
                    QiangZhiPaiXu();
                    break;
                case "mnu_zxcl":
                    break;
                case "mnu_repeat_shouqdtzcf_btn":
                    RepeatJieShouQdtz();
                    break;
                case "mnu_sptcl":
                    ShowProductTreatmentDialog();
                    break;
                case "mnu_sptkbcf":
                    ShowProductTreatmentBcf();
                    break;
                case "mnu_sjsgf":
                    ShowShaJiShGf();
                    break;
                case "mnu_dxjxcl":
                    ShowCalcDetail();
                    break;
                case "mnu_azfyzdjs":
                    HandleReserved();
                    break;
                case "mnu_jisuanyqbw":
                    CalcYieldQuota();
                    break;
                case "mnu_szxjh":
                    ShowMarketPriceQuote();
                    break;
                case "mnu_ylczys":
                    ShowResourceSummary();
                    break;
                case "mnu_gddnsgbt":
                    ShowDemolitionTable();
                    break;
                case "mnu_bz_zmfc2":
                    ZiMuFanChaQingDan();
                    break;
                case "mnu_mergegj":
                    munMergeGj_Click();
                    break;
                case "mnu_mergemb":
                    munMergeMB_Click();
                    break;
                case "munmergeyqbw":
                    munMergeYQBW_Click();
                    break;
                case "munjlglmb":
                    JianLiGuanLianMB();
                    break;
                case "munmbgjdyzm":
                    munMBGJDYZM_Click();
                    break;
                case "mnudemcgl":
                    MnuDEMCGL_Click();
                    break;
                // The number passed to SetZmColor is not the digit in the name: "mnusetcolor"
                // gives 1 (red), "mnusetcolor1" gives 2 (green), "mnusetcolor2" gives 3 (blue),
                // and "mnusetcolor3" gives 0, which opens the colour picker.
                case "mnusetcolor":
                    SetZmColor(1);
                    break;
                case "mnusetcolor1":
                    SetZmColor(2);
                    break;
                case "mnusetcolor2":
                    SetZmColor(3);
                    break;
                case "mnusetcolor3":
                    SetZmColor(0);
                    break;
                case "mnudelcolor":
                    ClearZmColor();
                    break;
                case "mnu_jsss":
                    ShanChuJSS();
                    break;
                case "mnu_etpx":
                    DingEPaiXu();
                    break;
                case "mnu_pl_zmcz":
                    PiLiangTiHuanZM();
                    break;
                case "mnu_dellk":
                    DeleteEmpty();
                    break;
                case "btn_sumgcl":
                    SumGCL();
                    break;
                // These four names map to RunMenuAction codes 1 to 4, in the order listed.
                case "mnu_dwbg1":
                    RunMenuAction(1);
                    break;
                case "mnu_clb":
                    RunMenuAction(2);
                    break;
                case "mnu_rgsytj":
                    RunMenuAction(3);
                    break;
                case "mnu_dbqd":
                    RunMenuAction(4);
                    break;
                case "mnu_zmgl_qdgcl":
                    ShowBatchApplyDialog();
                    break;
                // Any name not matched above falls through to this message box.
                default:
                    // The sender is the same ribbon Button cast by the switch above; its label is
                    // used as the message caption.
                    System.Windows.MessageBox.Show("功能点未编写！", Convert.ToString(((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)sender).Label));
                    break;
            }
        }
        /// <summary>
        /// 清楚选中文档的指名底色
        /// </summary>
        public void ClearZmColor()
        {
            // Both the grid and a current SelectedItem must exist. Otherwise the method returns
            // before the shared cmd member is replaced.
            if (DistributionView.dg_zhys == null || SelectedItem == null)
            {
                return;
            }
            // This replaces the shared cmd member, so any earlier command object held there is
            // dropped.
            cmd = new UndoRedoData();
            // Only selected rows with Fbcch greater than zero are changed; the other selected rows
            // are skipped. ToList fixes the set before any edit. Cast throws if the selection
            // holds anything that is not a CostItem3.
            var parentRows = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(row => row.Fbcch > 0).ToList();
            // The rows are recorded before ZmColor is changed, so the undo entry keeps the old
            // colours. SaveNewState then captures the changed ones.
            cmd.AddData(parentRows.ToArray(), Operate.UPDATE, true, NeedCal.All);
            foreach (var zj in parentRows)
            {
                zj.ZmColor = "";
            }
            cmd.SaveNewState();
            // The command goes into the project's undo history under the current tab's guid, which
            // makes the colour change undoable.
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, gongChengViewModel.Dwgc_property.tabguid, "", HuanSuan.计算命令);
        }
        /// <summary>
        /// 设定选中文档的指定底色
        /// </summary>
        public void SetZmColor(int lx = 0)
        {
            if (DistributionView.dg_zhys == null || SelectedItem == null)
            {
                return;
            }
            cmd = new UndoRedoData();
            // The row set is built from the grid selection, while the picker's starting colour
            // comes from SelectedItem alone.
            var parentRows = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(row => row.Fbcch > 0).ToList();
            string clr = string.Empty;
            switch (lx)
            {
                case 0:
                    // The picker opens with the current item's colour. What it returns decides
                    // whether anything changes.
                    clr = frmColorPicker.ShowColorPicker(SelectedItem.ZmColor);
                    break;
                case 1:
                    clr = "#ff0000";
                    break;
                case 2:
                    clr = "#00ff00";
                    break;
                case 3:
                    clr = "#0000ff";
                    break;
            }
            // An empty colour, from the picker or from an lx outside 0 to 3, ends the method
            // before any row is recorded or changed. By this point cmd has already been replaced.
            if (string.IsNullOrEmpty(clr))
                return;
            cmd.AddData(parentRows.ToArray(), Operate.UPDATE, true, NeedCal.All);
            foreach (var zj in parentRows)
            {
                zj.ZmColor = clr;
            }
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, gongChengViewModel.Dwgc_property.tabguid, "", HuanSuan.计算命令);
        }
        #endregion

        /// <summary>
        /// Expands and shows rows of the item tree down to a given level. Level 0 expands and shows
        /// every row. For other levels, take level 2 as an example: rows with Fbcch 1 are expanded,
        /// rows with Fbcch 2 are collapsed, and deeper rows keep their IsExpand value. This method
        /// only ever sets IsVisible to true, so rows that are already visible stay visible.
        /// </summary>
        public void ExpandToLevel(int level)
        {
            if (level == 0)
            {
                //全部展至分部
                foreach (CostItem3 zhys in ListZhys)
                {
                    zhys.IsExpand = true;
                    zhys.IsVisible = true;
                }
            }
            else
            {
                foreach (CostItem3 zhys in ListZhys)
                {
                    // Root rows, which have no Parent, keep their current visibility. A child
                    // becomes visible only if its parent is visible and expanded when the loop
                    // reaches it, so a parent listed after its child has no effect in this pass.
                    if (zhys.Parent != null && zhys.Parent.IsVisible && zhys.Parent.IsExpand)
                    {
                        zhys.IsVisible = true;
                    }
                    // A row's expand flag is set from its own Fbcch, before any of its children
                    // are visited.
                    if (zhys.Fbcch < level)
                    {
                        zhys.IsExpand = true;
                    }
                    if (zhys.Fbcch == level)
                    {
                        zhys.IsExpand = false;
                    }
                }
            }
        }

        /// <summary>
        /// 设置展开状态
        /// </summary>
        /// <param name="zhys">目录项</param>
        /// <param name="isexpand">是否展开</param>
        private void SetItemExpanded(CostItem3 zhys, bool isexpand)
        {
            // A null item is ignored, so callers may pass a lookup result without checking it.
            if (zhys == null)
            {
                return;
            }
            zhys.IsExpand = isexpand;
        }
    }
}
