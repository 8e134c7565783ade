/*
 * Sets, clears and locks the Xxj value of StrcutRcjHz items shown in the project's four resource
 * grids, and merges selected items through a dialog. GetActiveGrid picks the grid by checking
 * RgVisibility, ClVisibility, JxVisibility and JxClVisibility in that order, so the clear, lock
 * and merge actions always act on the first visible one. Price changes are pushed into
 * projectView.Xmpage.xmProject_Data through GcDataArrange.UpdateRcjXxj, while locking only sets
 * isDirty. Every action that changes data then calls SetApplyEnabled(true).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using C1.WPF;
using C1.WPF.Excel;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using Stimulsoft.Report.Components;
using System.Windows.Shell;
using Stimulsoft.Report;
using Application = System.Windows.Application;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 人材机调整
    /// </summary>
    public partial class ucXMGLViewModel : ModelBase , IDisposable
    {
        #region 人工价格调整

        /// <summary>
        /// Fills the combo with the Rgmc of each RgjjList entry in list order, makes it
        /// non-editable and selects the first entry, so QuRgzdjClick has a selection to read.
        /// </summary>
        public void LoadRgzdjItems()
        {
          
            projectView.ComboRgzdj.Items.Clear();
            foreach (var item in GlobalZaoJia.gSet.DeData.RgjjList.Select(x => x.Rgmc).ToList())
            {
                projectView.ComboRgzdj.Items.Add(item);
            }
            projectView.ComboRgzdj.IsEditable = false;
            projectView.ComboRgzdj.SelectedIndex = 0;
        }

        /// <summary>
        ///     人工定价
        /// </summary>
        public void QuRgzdjClick()
        {
            // Expects a selected combo entry; the name picked here selects the price source below.
            var rgmc = projectView.ComboRgzdj.SelectedValue.ToString();
            var list = GlobalZaoJia.gSet.DeData.RgjjKzList.Where(x => x.Rgmc == rgmc);
            // If RgjjKzList has entries for this name, the price comes from the DailyLaborWindow
            // dialog; otherwise it comes from Rg1 of the first matching RgjjList entry.
            if (list.Count() != 0)
            {
                var frmxuanze = new DailyLaborWindow(projectView.ComboRgzdj.Text);
                frmxuanze.Owner = projectView.Xmpage.mainWindowView;
                frmxuanze.ShowDialog();
                // Only applies a price when the dialog's view model holds an mRgf after it closes.
                if (frmxuanze.ViewModel.mRgf != null)
                {
                    ApplyRgUnitPrice(frmxuanze.ViewModel.mRgf.Rgf);
                }
            }
            else
            {
                var p = GlobalZaoJia.gSet.DeData.RgjjList.FirstOrDefault(x => x.Rgmc == rgmc);
                // A missing entry or an Rg1 of zero leaves all prices unchanged, with no
                // confirmation asked.
                if (p != null && p.Rg1 != 0)
                {
                    ApplyRgUnitPrice(p.Rg1);
                }
            }
                       
        }

        /// <summary>
        /// Asks for confirmation, then writes xxj into every unlocked item of ListRg plus the
        /// ListJxCl items whose Rclx is jrcl.
        /// </summary>
        private void ApplyRgUnitPrice(decimal xxj)
        {
            var result =MessageBoxResult.Yes ==MessageBox.Show("你确定将[所有]人工" + projectView.ComboRgzdj.Text + "价格调整为所设置的单价吗？", "sylevia"
               , MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result)
            {
                // A new list is built so the jrcl items can be added without changing ListRg
                // itself.
                var newlist = new List<StrcutRcjHz>();
                newlist.AddRange(ListRg);

                if (result)
                {
                    var temp = ListJxCl.Where(x => x.RcjHz.Rclx == RcjLx.jrcl).ToList(); //可调整中的加价材料（铝合金门材料）
                    if (temp.Any())
                    {
                        newlist.AddRange(temp);
                    }
                }

                foreach (var xmRcj in newlist)
                {
                    // Locked items keep their current Xxj; each other item is updated in memory
                    // and then in the project data.
                    if (xmRcj.RcjHz.IsLock) continue;
                    xmRcj.RcjHz.Xxj = xxj;                    
                    GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, xmRcj.RcjHz);
                }
                SetApplyEnabled(true);
                MessageBox.Show("成功调整人工价格！", "sylevia"
                   , MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }

            
        }
        #endregion

        #region 清除调整价

        /// <summary>
        /// Relabels the two clear buttons for the visible grid, using the same priority order as
        /// GetActiveGrid; if no grid is visible, the labels stay as they were.
        /// </summary>
        public void SetClearTxt()
        {
            if (RgVisibility == Visibility.Visible)
            {
                projectView.btnClearAllXxj.Label = "清除人工调整价";
                projectView.btnClearSelXxj.Label = "清除所选人工调整价";
            }
            else if (ClVisibility == Visibility.Visible)
            {
                projectView.btnClearAllXxj.Label = "清除材料调整价";
                projectView.btnClearSelXxj.Label = "清除所选材料调整价";
            }
            else if (JxVisibility == Visibility.Visible)
            {
                projectView.btnClearAllXxj.Label = "清除机械调整价";
                projectView.btnClearSelXxj.Label = "清除所选机械调整价";
            }
            else if (JxClVisibility == Visibility.Visible)
            {
                projectView.btnClearAllXxj.Label = "清除加价材料调整价";
                projectView.btnClearSelXxj.Label = "清除所选加价材料调整价";
            }
        }

        /// <summary>
        ///     清除指定人材机的调整价
        /// </summary>
        public void ClearAllXxj()
        {
            if (
                 MessageBoxResult.No == MessageBox.Show("你确定将[所有(含暂估材料)]人材机的调整价清除吗？", "sylevia", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                return;
            }

            C1FlexGrid c1FlexGrid = GetActiveGrid();
            if (c1FlexGrid == null) return;
            // Rows are copied to a list before the loop, so the pass works on a fixed snapshot of
            // the grid rows.
            foreach (Row row in c1FlexGrid.Rows.ToList())
            {
                var rcj = row.DataItem as StrcutRcjHz;
                // The first row whose DataItem is not a StrcutRcjHz ends the whole pass, and
                // SetApplyEnabled is then not called.
                if (rcj == null) return;
                if (rcj.RcjHz.IsJg || rcj.RcjHz.IsZg || rcj.RcjHz.IsLock)
                    //如果材料是（甲供，暂估，锁定的则不清除调整价
                {
                    continue;
                }
                // Clearing means setting Xxj back to Dej; for example an item with Dej 80 and Xxj
                // 95 returns to 80.
                rcj.RcjHz.Xxj = rcj.RcjHz.Dej;
                GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, rcj.RcjHz);
            }
            SetApplyEnabled(true);

        }

        /// <summary>
        /// Returns null when none of the four visibilities is Visible; callers check this before
        /// using the grid.
        /// </summary>
        private C1FlexGrid GetActiveGrid()
        {
            C1FlexGrid objFlexGrid = null;
            if (RgVisibility == Visibility.Visible)
            {
                objFlexGrid = projectView.dg_rg;
            }
            else if (ClVisibility == Visibility.Visible)
            {
                objFlexGrid = projectView.dg_cl;
            }
            else if (JxVisibility == Visibility.Visible)
            {
                objFlexGrid = projectView.dg_jx;
            }
            else if (JxClVisibility == Visibility.Visible)
            {
                objFlexGrid = projectView.dg_jxcl;
            }
            return objFlexGrid;
        }

        public void ClearXxjSel_Click()
        {
            C1FlexGrid objFlexGrid = GetActiveGrid();
            if (objFlexGrid == null) return;
            // The selection is read before the confirmation prompt, so it is fixed even if the
            // user waits at the dialog.
            List<StrcutRcjHz> selRcj = GetSelectedVisibleItems(objFlexGrid);
            if (MessageBoxResult.No == MessageBox.Show("你确定将指定人材机的调整价清除吗？", "sylevia"
                   , MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                return;
            }
            foreach (StrcutRcjHz t in selRcj)
            {
                // Uses the same skip rule as ClearAllXxj: IsJg, IsZg or IsLock items keep their
                // Xxj.
                if (t.RcjHz.IsJg || t.RcjHz.IsZg || t.RcjHz.IsLock) continue;
                t.RcjHz.Xxj = t.RcjHz.Dej;
                GcDataArrange.UpdateRcjXxj(projectView.Xmpage.xmProject_Data, null, t.RcjHz);
            }
            SetApplyEnabled(true);
        }

        #endregion
        #region 锁定与解锁
        /// <summary>
        ///     锁定所选人材机
        /// </summary>
        /// <param name="intlx">1-锁定所选         其他-解锁所选</param>
        public void LockSelRcjs(int intlx)
        {
            C1FlexGrid objFlexGrid = GetActiveGrid();
            if (objFlexGrid == null) return;
            List<StrcutRcjHz> selRcj = GetSelectedVisibleItems(objFlexGrid);
            foreach (var t in selRcj)
            {
                // intlx 1 locks; any other value unlocks.
                t.RcjHz.IsLock = intlx == 1;
                //如果是暂估材料需要取拆分材料的锁定状态需要同时处理
                if (t.RcjHz.RcjLb == 3 && t.RcjHz.RcjLbMx == 0 && t.RcjHz.IsChaiFen)
                {
                    t.RcjHz.IsLock = false;
                }
            }
            // Locking only changes flags in memory and marks the view model dirty; no project data
            // update is made here.
            isDirty = true;
            SetApplyEnabled(true);
        }
        #endregion
        #region 汇总人材机
        /// <summary>
        ///     汇总人材机
        /// </summary>
        public void MergeRcj()
        {
            C1FlexGrid c1FlexGrid = GetActiveGrid(); //定义表格
            List<StrcutRcjHz> listSelRcj = GetSelectedVisibleItems(c1FlexGrid);
            if (listSelRcj.Count == 0) return;
            List<RcjRecord> listTemp = new List<RcjRecord>();
            EntityHelper.DeepCopyObjectWithSerializable(
                listSelRcj.Select(x => x.RcjHz).ToList());
            // Each selected item is deep-copied, and its New* values are written into Bh, Mc, Dw,
            // Dej and RcjLbMx, so the dialog edits copies and the originals stay unchanged until
            // it is confirmed.
            foreach (StrcutRcjHz t in listSelRcj)
            {
                RcjRecord copyRcj = EntityHelper.DeepCopyObjectWithSerializable(t.RcjHz);
                copyRcj.Bh = t.NewBh;
                copyRcj.Mc = t.NewMc;
                copyRcj.Dw = t.NewDw;
                copyRcj.Dej = t.NewDej;
                copyRcj.RcjLbMx = t.NewRcjLbMx;
                listTemp.Add(copyRcj);
            }
            var frm = new frmHbRcj(listTemp);
            frm.Owner = projectView.Xmpage.mainWindowView;
            frm.ShowDialog();
            // Nothing is written back if the dialog is not confirmed or if no copy came back with
            // a SeBh.
            if (!frm.m_BolOk) return;
            if (listTemp.All(x => x.SeBh == null)) return;
            // The current row is kept so the selection can be restored after the grid redraws.
            int currentRow = c1FlexGrid.Selection.Row;
            foreach (var item in listTemp.Where(x => x.SeBh != null))
            {
                // Each copy is matched back to the selected item with the same SeBh; its Bh, Mc,
                // Dw and Dej go into the New* fields, and its price fields go into RcjHz.
                var rcj = listSelRcj.FirstOrDefault(x => x.SeBh == item.SeBh);
                var copyrcj = listTemp.FirstOrDefault(x => x.Id == item.Id);
                if (copyrcj != null && rcj != null)
                {
                    rcj.NewBh = copyrcj.Bh;
                    rcj.NewMc = copyrcj.Mc;
                    rcj.NewDw = copyrcj.Dw;
                    rcj.NewDej = copyrcj.Dej;
                    rcj.RcjHz.Xxj = copyrcj.Xxj;
                    rcj.RcjHz.Csdj = copyrcj.Csdj;
                    rcj.RcjHz.Hsdj = copyrcj.Hsdj;
                    rcj.RcjHz.Sjfl = copyrcj.Sjfl;
                }
            }
            c1FlexGrid.Invalidate();
            // The selection is restored only when the saved row index still exists in the grid.
            if (currentRow < c1FlexGrid.Rows.Count)
            {
                c1FlexGrid.Select(currentRow, c1FlexGrid.Selection.Column);
                FlexGridExtension.ScrollIntoView(c1FlexGrid, currentRow, c1FlexGrid.Selection.Column, false);
            }
            SetApplyEnabled(true);
        }

      

        #endregion

        #region 调整人材机

        /// <summary>
        /// True only when ToolBarRcj is Visible.
        /// </summary>
        private bool IsToolBarVisible ()
        {
            return projectView.ToolBarRcj.Visibility == Visibility.Visible;
        }

        #region 刷新单价

        /// <summary>
        /// 刷新单价
        /// </summary>
        public void RefreshRcjData()
        {
            // LoadRcjData runs only after the user answers Yes.
            var result = MessageBoxResult.Yes;
            result = MessageBox.Show("你确定重置人材机单价吗？", "sylevia", MessageBoxButton.YesNo,
                MessageBoxImage.Question);

            if (result == MessageBoxResult.No)
            {
                return;
            }
            else
                LoadRcjData();
        }

        #endregion

        #endregion

        private bool IsRemovableItem(ZaoJia_Property item)
        {
            // Returns false for items whose Lb is qjbj and for the item at index 1 of ListXmtree;
            // an item not in the list has index -1, so it passes the second test.
            return item.Lb != (int) XmLbs.qjbj && ListXmtree.IndexOf(item) != 1;
        }

        /// <summary>
        /// Selecting a tree item hands it straight to DePartBySelXm.
        /// </summary>
        private void SelectTreeItem(ZaoJia_Property obj)
        {
            DePartBySelXm(obj);

        }
    }

}
