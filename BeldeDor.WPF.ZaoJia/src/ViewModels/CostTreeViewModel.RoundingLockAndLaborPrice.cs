/*
 * Rounds the prices of resource rows, applies a chosen daily labor rate, toggles lock flags and
 * keeps one checkbox in an ini file for the cost tree view. The price edits change each row's
 * RcjHz, push the new Xxj through GcDataArrange.UpdateRcjXxj against the first project tree node,
 * and set hasChanges. The four resource grids are told apart by the text of their tab headers. The
 * short predicates at the end filter selected projects by comparing paths with the current view's
 * project.
 */
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class CostTreeViewModel : ModelBase
    {
        /// <summary>
        /// Rounds every row of the labor, material, machine and machine-material lists to the typed
        /// number of decimals, not just the selected ones. The material grid only has to have some
        /// row selected for it to proceed.
        /// </summary>
        public void SelRcjJgAllWs()
        {
            if (MessageBox.Show(Strings.Msg_Sel_Jgsz, "消息", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
            {
                return;
            }
            // The default of "2" decimals is offered. An empty answer cancels the whole step.
            string bhz = InputBox.ShowInputBox(Strings.Msg_WSSET, Strings.Ts, "2");
            if (bhz.Length == 0)
            {
                return;
            }
            int numb = -1;
            // IsMatch finds one or two digits anywhere in the text, so it does not require the
            // whole input to be numeric. The count itself comes from StringToInt.
            if (new System.Text.RegularExpressions.Regex(@"\d{1,2}").IsMatch(bhz))
            {
                numb = MathExtension.StringToInt(bhz);
            }
            if (numb < 0) return;
            System.Collections.IList lstModes = view.dg_cl.SelectedItems;
            if (lstModes.Count == 0) return;
            // Union drops duplicate rows, so a row that appears in two lists is rounded once.
            foreach (StrcutRcjHz rcj in ListRg.Union(ListCl).Union(ListJx).Union(ListJxCl))
            {
                // Rows flagged IsJg or IsZg keep their prices unchanged.
                if (rcj.RcjHz.IsJg || rcj.RcjHz.IsZg) continue;
                rcj.RcjHz.Xxj = rcj.RcjHz.Xxj.Round(numb);
                // The rounded Xxj is passed on before Csdj and Hsdj are rounded, so only Xxj
                // reaches UpdateRcjXxj here.
                GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, rcj.RcjHz, 0);
                rcj.RcjHz.Csdj = rcj.RcjHz.Csdj.Round(numb);
                rcj.RcjHz.Hsdj = rcj.RcjHz.Hsdj.Round(numb);
            }
            hasChanges = true;
        }
        /// <summary>
        /// Does the same rounding as SelRcjJgAllWs but only for the rows selected in the material
        /// grid, and it asks for no confirmation first.
        /// </summary>
        public void ApplyPriceToSelected()
        {
            string bhz = InputBox.ShowInputBox(Strings.Msg_WSSET, Strings.Ts, "2");
            if (bhz.Length == 0)
            {
                return;
            }
            int numb = -1;
            if (new System.Text.RegularExpressions.Regex(@"\d{1,2}").IsMatch(bhz))
            {
                numb = MathExtension.StringToInt(bhz);
            }
            if (numb < 0) return;
            System.Collections.IList lstModes = view.dg_cl.SelectedItems;
            if (lstModes.Count == 0) return;
            foreach (StrcutRcjHz rcj in lstModes)
            {
                if (rcj.RcjHz.IsJg || rcj.RcjHz.IsZg) continue;
                rcj.RcjHz.Xxj = rcj.RcjHz.Xxj.Round(numb);
                GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, rcj.RcjHz, 0);
                rcj.RcjHz.Csdj = rcj.RcjHz.Csdj.Round(numb);
                rcj.RcjHz.Hsdj = rcj.RcjHz.Hsdj.Round(numb);
            }
            hasChanges = true;
        }
        /// <summary>
        /// Does not change IsLock itself. It only sets clearLocks and hasChanges, except in the one
        /// split case below.
        /// </summary>
        public void ToggleRcjLock()
        {
            C1.WPF.FlexGrid.C1FlexGrid rcjGrid = GetActiveGrid();
            // A negative row means nothing is selected in the active grid.
            if (rcjGrid.Selection.Row < 0) return;

            StrcutRcjHz rcj = rcjGrid.SelectedItem as StrcutRcjHz;
            // A category 3 row with detail 0 that is split is forced unlocked. The method shows a
            // notice and leaves the flags untouched.
            if (rcj.RcjHz.RcjLb == 3 && rcj.RcjHz.RcjLbMx == 0 && rcj.RcjHz.IsChaiFen)
            {
                rcj.RcjHz.IsLock = false;
                MessageBox.Show(Strings.lockQDLclfwnxg, "消息", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            clearLocks = true;
            hasChanges = true;
        }
        /// <summary>
        /// Picks the grid by the exact header text of the selected tab. Any other header returns
        /// null.
        /// </summary>
        private C1.WPF.FlexGrid.C1FlexGrid GetActiveGrid()
        {
            C1.WPF.C1TabItem item = view.tabrcj.SelectedItem as C1.WPF.C1TabItem;
            string mc = item.Header.ToString();
            switch (mc)
            {
                case "人工":
                    return view.dg_rg;
                case "材料":
                    return view.dg_cl;
                case "机械":
                    return view.dg_jx;
                case "机械材料":
                    return view.dg_jxcl;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Fills the labor-rate combo with the Dj value of each RgjjList entry. The combo is made
        /// read-only and the first entry is selected.
        /// </summary>
        private void LoadLaborCombo()
        {
            view.ComboRgzdj.Items.Clear();
            foreach (string rgj in GlobalZaoJia.gSet.DeData.RgjjList.Select(n => n.Dj).ToList())
            {
                view.ComboRgzdj.Items.Add(rgj);
            }
            view.ComboRgzdj.IsEditable = false;
            view.ComboRgzdj.SelectedIndex = 0;
        }
        /// <summary>
        /// Reads the checkbox state from section "other" of ZaoJiaSet.ini in the app folder, into a
        /// buffer of at most 255 characters. When the key is missing or empty, the checkbox keeps
        /// its current state.
        /// </summary>
        private void LoadDifferSetting()
        {
            StringBuilder value = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("other", "wssetq20191014", "", value, 255, AppDomain.CurrentDomain.BaseDirectory + "ini\\ZaoJiaSet.ini");
            string info = value.ToString();
            if (!string.IsNullOrEmpty(info))
            {
                view.chkCheckDifferJg.IsChecked = MathExtension.StringToBool(info);
            }
            value = null;
        }
        private void SaveDifferSetting()
        {
            // A nullable bool's ToString gives "True" or "False", or "" when it is null. The
            // loader ignores an empty value.
            DllAPIHelp.WritePrivateProfileString("other", "wssetq20191014", view.chkCheckDifferJg.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "ini\\ZaoJiaSet.ini");
        }
        /// <summary>
        /// When the selected rate has entries in RgjjKzList, the price is picked in a modal dialog.
        /// Otherwise the Rg1 of the first matching RgjjList entry is used, and a zero Rg1 applies
        /// nothing.
        /// </summary>
        public void BtnQuRgzdjClick()
        {
            string text = view.ComboRgzdj.SelectedValue.ToString();
            var rgjgKzinfos = from item in GlobalZaoJia.gSet.DeData.RgjjKzList            //如果有其他价格的人工费
                              where item.dj == text
                              select item;
            if (rgjgKzinfos.Count() != 0)
            {
                DailyLaborWindow frmXuanZeRgjj = new DailyLaborWindow(view.ComboRgzdj.Text);
                frmXuanZeRgjj.Owner = view;
                frmXuanZeRgjj.ShowDialog();
                // A null mRgf leaves every price untouched.
                if (frmXuanZeRgjj.ViewModel.mRgf != null)
                {
                    this.ApplyLaborPrice(frmXuanZeRgjj.ViewModel.mRgf.Rgf);                     //更新人工费
                }
            }
            else
            {
                GroupInfo first = GlobalZaoJia.gSet.DeData.RgjjList.FirstOrDefault(n => n.Dj == text);
                if (first != null && first.Rg1 != 0)
                {
                    ApplyLaborPrice(first.Rg1);
                }        //更新人工费
            }
        }
        /// <summary>
        /// After confirmation, sets Xxj to the given rate on every labor row and on each
        /// machine-material row whose Mjmc is "机械台班". Locked rows keep their price.
        /// </summary>
        private void ApplyLaborPrice(decimal rgfv)
        {
            bool isOK = MessageBoxResult.Yes == MessageBox.Show("工程综合单价将改变，以新价格计算的工程造价调整为:[" + view.ComboRgzdj.Text + "]!\r\n\r\n是否继续!", "消息", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (isOK)
            {
                List<StrcutRcjHz> lstAdds = new List<StrcutRcjHz>();
                lstAdds.AddRange(ListRg);
                if (isOK)
                {
                    var jxclrcj = ListJxCl.Where(n => n.RcjHz.Mjmc == "机械台班").ToList();
                    if (jxclrcj.Any())
                    {
                        lstAdds.AddRange(jxclrcj);
                    }
                }
                foreach (StrcutRcjHz rcj in lstAdds)
                {
                    if (!rcj.RcjHz.IsLock)
                    {
                        rcj.RcjHz.Xxj = rgfv;
                        GcDataArrange.UpdateRcjXxj(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, rcj.RcjHz, 0);
                    }
                }
                hasChanges = true;
                MessageBox.Show("人工费修改完成！", "消息", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// True for a selected project whose m_path differs from the open project. The same test is
        /// also used in IsSelectedDifferentProject and IsSelectedForeignProject.
        /// </summary>
        private bool IsSelectedOtherProject(ZaoJia_PropertyXz xzm) { return xzm.IsSelected && xzm.Xmpro.m_path != view.xmpro.m_path; }
        /// <summary>
        /// Also requires that the project is not found in GlobalZaoJia.LstXm.
        /// IsSelectedNotListedProject and IsSelectedUnregisteredProject apply the same test.
        /// </summary>
        private bool IsSelectedUnlistedProject(ZaoJia_PropertyXz xzm) { return xzm.IsSelected && (GlobalZaoJia.LstXm.IndexOf(xzm.Xmpro) < 0 && xzm.Xmpro.m_path != view.xmpro.m_path); }
        private bool IsSelectedDifferentProject(ZaoJia_PropertyXz xzm) { return xzm.IsSelected && xzm.Xmpro.m_path != view.xmpro.m_path; }
        private bool IsSelectedNotListedProject(ZaoJia_PropertyXz xzm) { return xzm.IsSelected && (GlobalZaoJia.LstXm.IndexOf(xzm.Xmpro) < 0 && xzm.Xmpro.m_path != view.xmpro.m_path); }
        private bool IsSelectedForeignProject(ZaoJia_PropertyXz xzm) { return xzm.IsSelected && xzm.Xmpro.m_path != view.xmpro.m_path; }
        private bool IsSelectedUnregisteredProject(ZaoJia_PropertyXz xzm) { return xzm.IsSelected && (GlobalZaoJia.LstXm.IndexOf(xzm.Xmpro) < 0 && xzm.Xmpro.m_path != view.xmpro.m_path); }
    }
}
