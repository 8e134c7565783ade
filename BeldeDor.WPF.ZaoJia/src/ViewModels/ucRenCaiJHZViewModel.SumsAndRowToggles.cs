/*
 * Runs the toolbar commands of the labour, material and machine summary grid: it shows totals for
 * the selected rows, refills the summary record from the visible grid rows, and flips flags or
 * category marks on records. Every command that changes data follows the same order. It snapshots
 * the records into a new UndoRedoRcjHz kept in the undoRedo field, changes them, calls
 * SaveNewState, and inserts the entry into the project's undo history. It then sets gDicIsCal to
 * true and repaints the grids. SetRowMark appends quota items to whatever undoRedo holds, so the
 * toggle commands assign undoRedo before the loop that calls it.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Docking;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 人材机汇总表
    /// </summary>
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        ///  统计人材机选中得数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowSumTotals()
        {
            // A Selection.Row below 0 means there is no current row, so no totals are shown.
            if (this.FlexGridCurrent.Selection.Row < 0) return;
            List<RcjRecord> list = GetSelectedVisibleRcj(FlexGridCurrent);
            // All three totals count only rows with the same RcjLb as the first selected row.
            decimal sumItem= list.Where(q => q.RcjLb == list[0].RcjLb).Select(q => q.GcHj).Sum();
            decimal sumItemZg = list.Where(q => q.RcjLb == list[0].RcjLb).Select(q => q.ZgHj).Sum();
            decimal sumItemZc = list.Where(q => q.RcjLb == list[0].RcjLb).Select(q => q.Jchj).Sum();
            // The first record's category picks the label, and any value outside 1 to 3 takes the
            // last branch. Example: the first row has RcjLb 2, and the rows have GcHj 100 and 50
            // in category 2 and 30 in category 1; the message shows 150.
            var q1 = list[0];
            if (q1.RcjLb == 1)//人工
            {
                MessageBox.Show("所选人工" + sumItem + "元；其中暂估" + sumItemZg + "元；暂差" + sumItemZc, "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (q1.RcjLb == 2)//材料
            {
                MessageBox.Show("所选材料" + sumItem + "元；其中暂估" + sumItemZg + "元；暂差" + sumItemZc, "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (q1.RcjLb == 3)//机械
            {
                MessageBox.Show("所选机械" + sumItem + "元；其中暂估" + sumItemZg + "元；暂差" + sumItemZc, "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            else//其他
            {
                MessageBox.Show("所选材料" + sumItem + "元；其中暂估" + sumItemZg + "元；暂差" + sumItemZc, "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);
            }

        } 
       /// <summary>
      /// 计算人材机汇总
      /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CalSumRcj()
        {
            // With no records, or no record whose C2 is "C3", nothing is recomputed.
            if (ListRcj.Count == 0) return;
            var rcj_hj = this.ListRcj.FirstOrDefault(q => q.C2 == "C3");
            if (rcj_hj == null) return;
            decimal sum_jc_zg = 0;
            decimal sum_jc_zc = 0;
            // This walks the grid's rows rather than ListRcj, so rows hidden by the grid are left
            // out of the totals, as are records with ClID "A099".
            foreach (Row r in FlexGridCurrent.Rows)
            {
                RcjRecord item = r.DataItem as RcjRecord;
                if (!r.Visible) continue;
                if (item.ClID == "A099") continue;
                
                    sum_jc_zg += item.DeHj;
                    sum_jc_zc += item.XHj;
             
            } 
            rcj_hj.DeHj = sum_jc_zg;
            rcj_hj.XHj = sum_jc_zc;
            // Example: visible DeHj totals 1000 and XHj totals 1200, so the summary record gets
            // Jchj 200.
            rcj_hj.Jchj = sum_jc_zc - sum_jc_zg;
           
        }

        /// <summary>
        /// 切换主要材料
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void QieHuanZycl()
        {
            if (this.FlexGridCurrent.Selection.Row < 0) return;
            List<string> argslist = new List<string>();
            argslist.Add("第二次刷新 " + this.GetType().Name);
            List<RcjRecord> rcjList = GetSelectedVisibleRcj(FlexGridCurrent);
            // The snapshot holds only rows with IsZg and IsJg false and RcjLbMx not 1, 2 or 3, so
            // it covers every row the loop can change. It can also hold non-material rows, which
            // stay unchanged.
            this.undoRedo = new UndoRedoRcjHz(ObjType.RcjHz, rcjList.Where(q => q.IsZg == false && q.IsJg == false && q.RcjLbMx != 1 && q.RcjLbMx != 2 && q.RcjLbMx != 3).ToArray(), true, argslist, Operate.Update, RcjTreeSel, NeedCal.L1);
            foreach (var item in rcjList.Where(q => q.RcjLb == 2))//只有材料才能变更主要
            {
                if (item.IsZg == true || item.IsJg == true || item.RcjLbMx == 1 || item.RcjLbMx == 2|| item.RcjLbMx == 3) continue;
                // Each row is inverted on its own, so a mixed selection stays mixed: rows that
                // were on go off and rows that were off go on.
                item.IsZycl = !item.IsZycl;
            }
           
            // SaveNewState follows the changes so that the entry holds both the before and the
            // after values; inserting it first would record no change.
            this.undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "切换主要材料", "");
            
                 
            // The flag is raised after every change in these commands; the repaint below does not
            // recalculate anything itself.
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
            // The second grid on the view shows the same records, so it is repainted as well.
            view.cl.dg_cl.Invalidate();
        }
        /// <summary>
        /// 切换暂差
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToggleCategoryOne()
        {
            if (this.FlexGridCurrent.Selection.Row < 0) return;
            List<string> argslist = new List<string>();
            argslist.Add("切换暂差 " + this.GetType().Name);
            bool needRefresh = false;
            List<RcjRecord> rcjList = GetSelectedVisibleRcj(FlexGridCurrent);
            // The snapshot holds every selected row, so a row the loop below clears back to 0 is
            // recorded too; the quota items it touches are recorded through SetRowMark.
            this.undoRedo = new UndoRedoRcjHz(ObjType.RcjHz, rcjList.ToArray(), true, argslist, Operate.Update, RcjTreeSel, NeedCal.L1);
            foreach (var item in rcjList)
            {
                // Records measured in 工日 or 台班 are never marked. They only cause the warning shown
                // after the loop.
                if (item.Dw == "工日" || item.Dw == "台班")
                {
                    needRefresh = true;
                    continue;
                }
                // If ExistsMatchingDezc returns true, the row keeps its mark and the warning is
                // raised. The current RcjLbMx is passed along with the matching fields.
                if (GcFuctionHelper.ExistsMatchingDezc(GetDwgcProperty(), item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx) == true)
                {
                    needRefresh = true;
                    continue;
                }
                // Any mark other than 1 becomes 1, so a row marked 2 or 4 is switched to 1 instead
                // of being cleared. SetRowMark runs first so the quota items are recorded in the
                // entry before they change.
                if (item.RcjLbMx == 1) { SetRowMark(item, 0); item.RcjLbMx = 0; }
                else {  SetRowMark(item, 1); item.RcjLbMx = 1; }
                // The color is set again here because SetRowMark colored the row while it still
                // had its old RcjLbMx.
                SetRowColor(item);
            }
            this.undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "切换暂差", "");
            if (needRefresh == true)
            {
                // The warning is shown once, however many rows were skipped.
                MessageBox.Show("所选的项目是工日或台班或暂估材料，请检查。", "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
              GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
            view.cl.dg_cl.Invalidate();
        }

        /// <summary>
        /// 更新关联子目的类别标记
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetRowMark(RcjRecord rcjhz, int lx)
        {
            // A quota item matches when its Bh is equal and either InMc is 1 and Mc is equal, or
            // InMc is 0 and Dw, Dej and RcjLb are equal. The query is deferred and runs twice, for
            // ToArray and for foreach. It does not read RcjLbMx, so both runs see the same items.
            var dezcs = GetDwgcProperty().dwgc_data.gZhys.gDicDezc.Where(q => q.Bh == rcjhz.Bh && ((q.InMc == 1 && q.Mc == rcjhz.Mc) || (q.InMc == 0 && q.Dw == rcjhz.Dw && q.Dej == rcjhz.Dej && q.RcjLb == rcjhz.RcjLb)));
            var urs = new List<string>();
            urs.Add("切换暂差 " + this.GetType().Name);//增加必要撤销参数
            // When undoRedo is null, the quota items are still changed but are not recorded for
            // undo.
            if (this.undoRedo != null)
            {
                undoRedo.AddData(ObjType.Dezc, dezcs.ToArray(), true, urs, Operate.Update, NeedCal.L1);  
            }
            foreach (var item in dezcs)
            {

                item.RcjLbMx = lx;

            }

            // EditFlag is set on the summary record whether or not any quota item matched.
            rcjhz.EditFlag = 1;
            SetRowColor(rcjhz);
        }
        /// <summary>
        /// 切换市报
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void QieHuanSb()
        {
            if (this.FlexGridCurrent.Selection.Row < 0) return;
            List<string> argslist = new List<string>();
            argslist.Add("切换暂差 " + this.GetType().Name);
            bool needRefresh = false;
            List<RcjRecord> rcjList = GetSelectedVisibleRcj(FlexGridCurrent);
            this.undoRedo = new UndoRedoRcjHz(ObjType.RcjHz, rcjList.ToArray(), true, argslist, Operate.Update, RcjTreeSel, NeedCal.L1);
            foreach (var item in rcjList)
            {
                // Unlike the 暂差 toggle, 工日 and 台班 rows are skipped here without raising the
                // warning.
                if (item.Dw == "工日" || item.Dw == "台班")
                {
                    continue;
                }
                if (GcFuctionHelper.ExistsMatchingDezc(GetDwgcProperty(), item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx) == true)
                {
                    needRefresh = true;
                    continue;
                }
                // Example: a row with mark 1 becomes 2, and a row already at 2 goes back to 0
                // along with its quota items.
                if (item.RcjLbMx == 2) { SetRowMark(item, 0); item.RcjLbMx = 0; }
                else {SetRowMark(item, 2); item.RcjLbMx = 2;}
                SetRowColor(item);
            }
            
            this.undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "切换市报", "");
            if (needRefresh == true)
            {
                MessageBox.Show("所选的项目是暂估材料已经在下层材料预算明细表里面切换市报，请检查。", "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);
            }
           
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
            view.cl.dg_cl.Invalidate();
        }
        /// <summary>
        /// 切换审价
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void QieHuanHnt()
        {
            if (this.FlexGridCurrent.Selection.Row < 0) return;
            List<string> argslist = new List<string>();
            argslist.Add("切换暂差 " + this.GetType().Name);
            bool needRefresh = false;
            List<RcjRecord> rcjList = GetSelectedVisibleRcj(FlexGridCurrent);
            this.undoRedo = new UndoRedoRcjHz(ObjType.RcjHz, rcjList.ToArray(), true, argslist, Operate.Update, RcjTreeSel, NeedCal.L1);
            foreach (var item in rcjList)
            {
                if (item.Dw == "工日" || item.Dw == "台班")
                {
                    continue;
                }
                if (GcFuctionHelper.ExistsMatchingDezc(GetDwgcProperty(), item.Bh, item.Mc, item.Dw, item.Dej, item.RcjLb, item.RcjLbMx) == true)
                {
                    needRefresh = true;
                    continue;
                }
                // 4 marks 审价, toggled the same way as 市报; the snapshot holds every selected row,
                // so marked rows are still recorded in the undo entry.
                if (item.RcjLbMx == 4) { SetRowMark(item, 0); item.RcjLbMx = 0; }
                else { SetRowMark(item, 4); item.RcjLbMx = 4; }
                // This repaints the row with its new mark, for the same reason as in the other
                // toggles.
                SetRowColor(item);
            }
            
            // The snapshot was taken before the loop, so skipped rows appear in the entry with
            // unchanged values.
            this.undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "切换审价", "");
            if (needRefresh == true)
            {
                MessageBox.Show("所选的项目是暂估材料已经在下层材料预算明细表里面切换审价，请检查。", "人材机汇总表", MessageBoxButton.OK, MessageBoxImage.Information);
            }
          
             GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
             view.cl.dg_cl.Invalidate();
        }

        /// <summary>
        /// 只打印汇款
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnlyPrintHjFw()
        {
            // The input box opens with "0" already filled in, and an empty answer cancels the
            // command.
            string fw = InputBox.ShowInputBox("只打印汇款", "请录入汇款的人材机范围:", "0");
            if (fw.Length == 0) return;
            decimal d;
            // Plain numbers such as "-12.5" are converted directly. Any other text, such as
            // "1000*2", goes to Calcengine, which would give 2000 for that example.
            if (new Regex(@"^[+-]?\d*[.]?\d*$").IsMatch(fw))
            {//数字
                d = fw.StringToDecimal();
            }
            else
            {
                Calcengine calc = new Calcengine();
                d = calc.Evaluate(fw);
                
            }
            List<string> argslist = new List<string>();
            argslist.Add("第二次刷新 " + this.GetType().Name);
            // This applies to every record in ListRcj that is neither IsZg nor IsJg, not only to
            // the selection, so the current row does not matter.
            this.undoRedo = new UndoRedoRcjHz(ObjType.RcjHz, ListRcj.Where(q => q.IsZg == false && q.IsJg == false).ToArray(), true, argslist, Operate.Update, RcjTreeSel, NeedCal.L1);
            foreach (var item in ListRcj.Where(q => q.IsZg == false && q.IsJg == false))
            {
                // The comparison is strict. With a threshold of 500, an XHj of 500 is cleared and
                // an XHj of 500.01 is set.
                if (item.XHj > d)
                {
                    item.IsZycl = true;
                }
                else
                {
                    item.IsZycl = false;
                }
            }
            
            this.undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "只显示、打印汇款", "");
                  
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            // Only the current grid is repainted here.
            FlexGridCurrent.Invalidate();
        }


    }
}
