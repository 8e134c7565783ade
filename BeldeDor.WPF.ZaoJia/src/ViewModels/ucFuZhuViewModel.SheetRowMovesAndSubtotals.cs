/*
 * Edits the quantity-formula rows shown in grid dg_Jss, which are the ListGclJss list of the
 * selected cost item. It covers moving single rows or whole chapter blocks up and down, expanding
 * or collapsing chapters, inserting blank or subtotal rows, and deleting the selected rows. Rows
 * are ProjectQuantityItem objects: Cch 1 marks a top-level chapter and Cch 2 a row beneath one,
 * and a grid row index is used directly as a list index. Most edits take an UndoRedoData snapshot
 * first, change the list, rebuild links with ResetChildAndParent, then recalculate, save and push
 * the snapshot onto the undo manager. Inserts and deletes also renumber "@L" row references in
 * later formulas through RegReplaceJSS.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 加数式下移
        /// </summary>
        public void MoveDown_Jss()
        {
            // Stops when nothing is selected or the last row is selected, so the row at i + 1 used
            // below always exists.
            if (AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count - 1 == AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row || AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row < 0) return;
            if (SelectedCostItem == null) return;
            var i = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row; //要移动的数据行
            var gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem; //获取选中的工程量加数
            // Only the quantity calculation sheet (viewKind 1) supports moving; any other view
            // leaves the list untouched.
            if (AuxiliaryView.viewKind == 1)
            {
                // The snapshot is taken before any change so undo can restore the old order; if
                // the chapter branch returns early, this snapshot is never recorded.
                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.Zhys_ShanChuJss);
                if (gcljss.Cch == 1) //如果是大章节
                {
                    //大章节相关量移动
                    var listGcljss = new List<ProjectQuantityItem>();
                    // Gathers the chapter followed by all its descendants so the whole block moves
                    // together.
                    AddWithChildren(gcljss, listGcljss);
                    if (!MoveGcljssBlock(false, listGcljss, gcljss, DistributionViewModel.SelectedItem.ListGclJss )) return;
                    // The block may jump past an entire chapter, so the row to reselect is looked
                    // up from the list rather than computed from i.
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(DistributionViewModel.SelectedItem.ListGclJss.IndexOf(gcljss), AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column); //为选中行设置焦点
                }
                else if (gcljss.Cch == 2) //小章节
                {
                    var parrent = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i + 1].DataItem as ProjectQuantityItem; //获取下一行的工程量加数
                    if (parrent.Cch == 1) //如果下一行是大章节
                    {
                        // Since the next row sits at i + 1, its list index is normally at least 1,
                        // so in practice this check only returns if the grid and the list
                        // disagree.
                        if (DistributionViewModel.SelectedItem.ListGclJss.IndexOf(parrent) == 0) return;
                        // Inserting two places down and then removing the original swaps the row
                        // with its neighbour: [A,B,C] with i 0 becomes [A,B,A,C], then [B,A,C].
                        DistributionViewModel.SelectedItem.ListGclJss.Insert(i + 2, gcljss); //小章节插入下一位置
                        DistributionViewModel.SelectedItem.ListGclJss.RemoveAt(i); //移除小章节自身数据
                        AuxiliaryView.GongchengliangView.dg_Jss.Select(i + 1, AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column); //为选中行设置焦点    
                    }
                    else
                    {
                        // Same swap as the chapter case above: a sub row simply trades places with
                        // the row below it.
                        DistributionViewModel.SelectedItem.ListGclJss.Insert(i + 2, gcljss); //小章节插入下一位置
                        DistributionViewModel.SelectedItem.ListGclJss.RemoveAt(i); //移除小章节自身数据
                        AuxiliaryView.GongchengliangView.dg_Jss.Select(i + 1, AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column); //为选中行设置焦点  
                    }
                }
                // Parent and Children links are rebuilt from the new order, because
                // MoveGcljssBlock and AddWithChildren rely on them.
                ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);

                DistributionViewModel.JiSuanGCL(); //重新计算
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, Operate.Zhys_ShanChuJss.ZhuShi()); //添加进撤销器 
            }
        }
        /// <summary>
        /// 加数式上移
        /// </summary>
        public void MoveUp_Jss()
        {
            // Row 0 has nothing above it, so it cannot move up.
            if (AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count < 1 || AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row <= 0) return;
            if (SelectedCostItem == null) return;
            var i = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row; //要移动的数据行
            var gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem; //获取选中的工程量加数
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.Zhys_ShanChuJss);
                if (gcljss.Cch == 1) //如果是大章节
                {
                    //大章节相关量移动
                    var listGcljss = new List<ProjectQuantityItem>();
                    AddWithChildren(gcljss, listGcljss);
                    if (!MoveGcljssBlock(true, listGcljss, gcljss, DistributionViewModel.SelectedItem.ListGclJss)) return;
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(DistributionViewModel.SelectedItem.ListGclJss.IndexOf(gcljss), AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column); //为选中行设置焦点
                }
                else if (gcljss.Cch == 2) //小章节
                {
                    // Row i - 1 exists because the guard above rules out row 0.
                    var parrent = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i - 1].DataItem as ProjectQuantityItem; //获取上一行的工程量加数
                    if (parrent.Cch == 1)
                    {
                        // A sub row cannot move above a chapter that heads the list.
                        if (DistributionViewModel.SelectedItem.ListGclJss.IndexOf(parrent) == 0) return; //大章节位于列表首段则退出

                        // Inserting one place up shifts the original to i + 1, which is then
                        // removed: [A,B,C] with i 2 becomes [A,C,B,C], then [A,C,B].
                        DistributionViewModel.SelectedItem.ListGclJss.Insert(i - 1, gcljss); //小章节插入上一位置
                        DistributionViewModel.SelectedItem.ListGclJss.RemoveAt(i + 1); //移除小章节自身数据
                        AuxiliaryView.GongchengliangView.dg_Jss.Select(i - 1, AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column); //为选中行设置焦点   
                    }
                    else //如果上一行不是大章节
                    {
                        DistributionViewModel.SelectedItem.ListGclJss.Insert(i - 1, gcljss); //小章节插入上一位置
                        DistributionViewModel.SelectedItem.ListGclJss.RemoveAt(i + 1); //移除小章节自身数据
                        AuxiliaryView.GongchengliangView.dg_Jss.Select(i - 1, AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column); //为选中行设置焦点  
                    }
                }
                ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);

                DistributionViewModel.JiSuanGCL(); //重新计算
                // Commits and records the cmd held by the division analysis view's view model, not
                // the DistributionViewModel.cmd assigned at the top of this branch.
                ConstructionViewModel.DivisionAnalysisView.vm.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(ConstructionViewModel.DivisionAnalysisView.vm.cmd, Operate.Zhys_ShanChuJss.ZhuShi()); //添加进撤销器                      
            }
        }


        /// <summary>
        /// 收起所有大章节
        /// </summary>
        private void CollapseAll()
        {
            // Only chapter rows (Cch 1) have their IsExpand flag changed; sub rows are left alone.
            if (AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count < 1) return;
            for (int i = 0; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
            {
                var gcljss =
                    AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (gcljss.Cch == 1)
                {
                    gcljss.IsExpand = false;
                }
            }
        }

        /// <summary>
        /// 展开所有大章节
        /// </summary>
        private void ExpandAll()
        {
            // Mirrors CollapseAll, setting IsExpand to true on each chapter row found in the grid.
            if (AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count < 1) return;
            for (int i = 0; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
            {
                var gcljss =
                    AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (gcljss.Cch == 1)
                {
                    gcljss.IsExpand = true;
                }
            }
        }


        /// <summary>
        /// 插入小计
        /// </summary>
        public void ChaRuXiaoJiGCL()
        {
            int rowIndex = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;

            if (rowIndex < 0) //没有选中行
            {
                return;
            }

            // A locked sheet refuses the insert before anything is changed.
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                MessageBox.Show("工程量表已锁定，不能添加加数公式！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            int columnIndex = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
            // When no cell is selected, focus falls back to the "index" column.
            if (columnIndex == -1) columnIndex = AuxiliaryView.GongchengliangView.dg_Jss.Columns["index"].Index;

            if (AuxiliaryView.viewKind == 1) //工程量计算表
            {
                // Requires a cost item to be selected in the division grid at a row greater than
                // 0.
                if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0) return;

                // The subtotal row is a Cch 2 row named "合计" with Isxj set; XinZengJL_GCL later
                // checks that flag to mark rows inserted above it for pre-calculation.
                var gcljss = new ProjectQuantityItem();
                gcljss.IsJiSuan = false;

                gcljss.Cch = 2;
                gcljss.Jss = "";
                gcljss.Wz = "";
                gcljss.Mc = "合计";
                gcljss.Xtsl = 1;
                gcljss.IsCaogao = false;
                gcljss.IsBt = false;
                gcljss.Isxj = true;

                // Placed directly below the selected row.
                DistributionViewModel.SelectedItem.ListGclJss.Insert(rowIndex + 1, gcljss);

                ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                AuxiliaryView.GongchengliangView.dg_Jss.Select(rowIndex,columnIndex);
                // Rows after the new subtotal that contain "@L" references are renumbered, passing
                // the new row's 1-based position (rowIndex + 2) with true, the same pairing
                // XinZengJL_GCL uses for inserts.
                for (int i = rowIndex + 2; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
                {
                    var gcljssl = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    if (gcljssl.Jss.IndexOf("@L") >= 0)
                    {
                        gcljssl.Jss = RegReplaceJSS(gcljssl.Jss, rowIndex + 2, true);
                    }
                }
                DistributionViewModel.JiSuanDQH_GCL(true);
            }
        }

        /// <summary>
        /// 新增加数式
        /// </summary>
        public void btnxz2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                MessageBox.Show("工程量表已锁定，不能添加加数公式！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (AuxiliaryView.viewKind == 1) //工程量表
            {
                // A cost item must be selected in the division grid at a row greater than 0.
                if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0) return;
                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.Zhys_ShanChuJss); //添加进撤销器
                // Passing the list count appends the new row at the end.
                XinZengJL_GCL(DistributionViewModel.SelectedItem, DistributionViewModel.SelectedItem.ListGclJss.Count); //工程量
                // Focus moves to the appended last row.
                AuxiliaryView.GongchengliangView.dg_Jss.Select((AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count - 1), AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column);
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, Operate.Zhys_XinZengJss.ZhuShi()); //添加进撤销器 
            }
        }




        /// <summary>
        /// 加数式新增
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="IntRow">插入位置</param>
        public void XinZengJL_GCL(CostItem3 zhys, int IntRow)
        {
            bool BolJiSuan = false; //预计算状态
            bool BolXJ = false; //有累计计算行初始为false
            int columnIndex = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
            // Same column fallback as ChaRuXiaoJiGCL, used to refocus the inserted row.
            if (columnIndex == -1) columnIndex = AuxiliaryView.GongchengliangView.dg_Jss.Columns["index"].Index;

            //有预计算行
            for (int i = IntRow; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
            {
                var gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (gcljss.Cch == 1)
                {
                    break;
                }

                if (gcljss.Isxj == true)
                {
                    BolJiSuan = true;
                    break;
                }
            }

            //有累计计算行
            for (int i = IntRow; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
            {
                var gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                if (gcljss.Jss.IndexOf("@L") >= 0)
                {
                    BolXJ = true;
                    break;
                }
            }

            // The new row is a blank Cch 2 row; it is not a subtotal.
            var gcljssxz = new ProjectQuantityItem();
            gcljssxz.IsJiSuan = BolJiSuan;
            gcljssxz.Cch = 2;
            gcljssxz.Jss = "";
            gcljssxz.Wz = "";
            gcljssxz.Mc = "";
            gcljssxz.Xtsl = 1;
            gcljssxz.IsCaogao = false;
            gcljssxz.IsBt = false;
            gcljssxz.Isxj = false;
            // Inserting at IntRow pushes the row that was there, and all rows after it, down by
            // one.
            zhys.ListGclJss.Insert(IntRow, gcljssxz);

            ResetChildAndParent(zhys.ListGclJss);
            AuxiliaryView.GongchengliangView.dg_Jss.Select(IntRow, columnIndex);

            //更新下方所有索引标识
            if (BolXJ)
            {
                // Starts after the new row. IntRow + 1 is the new row's 1-based position:
                // inserting at index 3 passes 4 for the rows that were formerly at index 3 and
                // onward.
                for (int i = IntRow + 1; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
                {
                    var gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    if (gcljss.Jss.IndexOf("@L") >= 0)
                    {
                        gcljss.Jss = RegReplaceJSS(gcljss.Jss, IntRow + 1,true);
                    }
                }
            }
        }


        /// <summary>
        /// 新增工程量行
        /// </summary>
        public void btncr2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                MessageBox.Show("工程量表已锁定，不能添加加数公式！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (AuxiliaryView.viewKind == 1)
            {
                // Requires a selected cost item in the division grid and a selected formula row.
                // The new blank row goes above the selected row, which moves down.
                if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0) return;
                int rowIndex = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
                if (rowIndex < 0) //没有选中行
                {
                    return;
                }

                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.Zhys_ShanChuJss); //添加进撤销器
                XinZengJL_GCL(DistributionViewModel.SelectedItem, rowIndex);
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, Operate.Zhys_XinZengJss.ZhuShi()); //添加进撤销器 
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void btnsc2_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                MessageBox.Show("工程量表已锁定，不能添加加数公式！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Always asks for confirmation before deleting.
            ShanChuJss(true);
        }

        /// <summary>
        /// 删除所选定的加数式
        /// </summary>
        /// <param name="BolTishi">是否提示确认</param>
        public void ShanChuJss(bool BolTishi)
        {
            int rowIndex = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
            if (rowIndex < 0) //没有选中行
            {
                return;
            }

            int columnIndex = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
            if (columnIndex == -1) columnIndex = AuxiliaryView.GongchengliangView.dg_Jss.Columns["index"].Index;

            if (AuxiliaryView.viewKind == 1)
            {
                // Deletion only applies on the quantity sheet with a cost item selected in the
                // division grid at a row greater than 0.
                if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0) return;
                if (BolTishi)
                {
                    // Answering No leaves the list unchanged and records nothing.
                    var result = MessageBox.Show("确定要删除选定的加数式？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.No)
                    {
                        return;
                    }
                }

                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.Zhys_ShanChuJss); //添加进撤销器


                // Renumbering is only done when some row at or below the selection contains an
                // "@L" reference.
                bool BolXJ = false; //有累计计算行初始为false
                //有累计计算行
                for (int i = rowIndex; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; i++)
                {
                    var gcljssl = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    if (gcljssl.Jss.IndexOf("@L") >= 0)
                    {
                        BolXJ = true;
                        break;
                    }
                }

                // All selected grid rows are deleted, not only the focused one.
                var listJss = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(r => r).ToList();
                for (var i = listJss.Count - 1; i >= 0; i--)
                {
                    var gcljss1 = listJss[i];
                    // Each item's position is looked up just before its own removal, so indices
                    // stay correct after earlier items have been removed.
                    rowIndex = DistributionViewModel.SelectedItem.ListGclJss.IndexOf(gcljss1);
                    //更新下方所有索引标识
                    if (BolXJ)
                    {
                        for (int j = rowIndex + 1; j < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; j++)
                        {
                            var gcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[j].DataItem as ProjectQuantityItem;
                            // References to the deleted row's 1-based number, such as "@L5J" when
                            // deleting index 4, become "@LX". The remaining "@L" references are
                            // then renumbered with false, which is the deletion counterpart of the
                            // true used for inserts.
                            gcljss.Jss = gcljss.Jss.Replace("@L" + (rowIndex + 1).ToString() + "J", "@LX");
                            if (gcljss.Jss.IndexOf("@L") >= 0)
                            {
                                gcljss.Jss = RegReplaceJSS(gcljss.Jss, rowIndex + 1,false);
                            }
                        }
                    }

                    DistributionViewModel.SelectedItem.ListGclJss.Remove(gcljss1); //移除加数式对象
                }

                ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);


                //被删除的行不是最后一行，则移动位置到删除的下一行
                if (AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count - 1 > rowIndex)
                {
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(rowIndex, columnIndex);
                }

                //重新计算
                DistributionViewModel.JiSuanGCL();
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo((DistributionViewModel.cmd), Operate.Zhys_ShanChuJss.ZhuShi()); //添加进撤销器
            }
        }

        /// <summary>
        /// 将大章节及其子章节添加到同一列表
        /// </summary>
        /// <param name="gcljss">当前大章节工程量加数</param>
        /// <param name="listGcljss">存储大项和子项的列表</param>
        private void AddWithChildren(ProjectQuantityItem gcljss, List<ProjectQuantityItem> listGcljss)
        {
            // Pre-order walk: the item comes first, then each child's subtree in turn; a null
            // Children list simply ends the recursion.
            listGcljss.Add(gcljss);
            if (gcljss.Children != null)
                gcljss.Children.ForEach(j => AddWithChildren(j, listGcljss));
        }

        /// <summary>
        /// 章节上下移动
        /// </summary>
        /// <param name="DownOrUp">向上还是向下移动 false 向下 true 向上</param>
        /// <param name="listMoveGcljss">所选中的移动工程量加数+大章节</param>
        /// <param name="ljss">选中工程量加数的第一项</param>
        /// <param name="ucfuzhuviewsummaryView_SelZhys_ListGclJss">工程量加数列表</param>
        private bool MoveGcljssBlock(bool DownOrUp,List<ProjectQuantityItem> listMoveGcljss,
            ProjectQuantityItem ljss, ObservableCollection<ProjectQuantityItem> ucfuzhuviewsummaryView_SelZhys_ListGclJss)
        {
            // index locates the anchor row, and num is where the block is reinserted after the
            // block's own rows have been removed.
            int index = -1;

            //需要将listMoveGcljss里的对象先移除，再重新插入
            int num = -1;
            if (DownOrUp == false)
            {
                // The head's position plus the block size gives the first row after the block.
                index = ucfuzhuviewsummaryView_SelZhys_ListGclJss.IndexOf(ljss);
                //数据条数
                index += listMoveGcljss.Count;
                // At the end of the list there is nothing to move past, so the list is left
                // unchanged.
                if (index >= ucfuzhuviewsummaryView_SelZhys_ListGclJss.Count) return true;
                if (ucfuzhuviewsummaryView_SelZhys_ListGclJss[index].Cch == 1)
                {
                    // When the next row is a chapter, the anchor becomes its last descendant, so
                    // the block jumps the whole chapter. For [A,a1,B,b1,b2,C] with block A,a1,
                    // index 2 becomes 4 (b2).
                    index += CountChildren(ucfuzhuviewsummaryView_SelZhys_ListGclJss[index]);
                }
                var gcljssl = ucfuzhuviewsummaryView_SelZhys_ListGclJss[index];
                listMoveGcljss.ForEach(j => ucfuzhuviewsummaryView_SelZhys_ListGclJss.Remove(j));
                // The anchor's index is re-read after removal. Continuing the example, [B,b1,b2,C]
                // gives num 3, and the result is [B,b1,b2,A,a1,C].
                num = ucfuzhuviewsummaryView_SelZhys_ListGclJss.IndexOf(gcljssl) + 1;
            }
            else
            {
                index = ucfuzhuviewsummaryView_SelZhys_ListGclJss.IndexOf(ljss);
                // A block already at the top stays put.
                if (index == 0) return true;
                index--;

                // When the previous row is a sub row, the block goes before that row's parent
                // chapter. For [A,a1,B,b1] moving B, index 1 (a1) maps to A at 0, giving
                // [B,b1,A,a1].
                if (ucfuzhuviewsummaryView_SelZhys_ListGclJss[index].Cch == 2)
                {
                    //上一行是小章节时，移动到其所属大章节之前
                    if (ucfuzhuviewsummaryView_SelZhys_ListGclJss[index].Parent == null)
                    {
                        return true;
                    }

                    index = ucfuzhuviewsummaryView_SelZhys_ListGclJss.IndexOf(ucfuzhuviewsummaryView_SelZhys_ListGclJss[index].Parent);
                }

                num = index;
                // Every row of the block lies after num, so removing them does not shift num.
                listMoveGcljss.ForEach(j => ucfuzhuviewsummaryView_SelZhys_ListGclJss.Remove(j));
            }
            // Items go back in order at consecutive positions, keeping the block contiguous.
            listMoveGcljss.ForEach(j => ucfuzhuviewsummaryView_SelZhys_ListGclJss.Insert(num++, j));
            // Every path returns true, so callers continue to reselect and record undo even when
            // nothing moved.
            return true;
        }

        /// <summary>
        /// Counts all descendants: the direct children plus, recursively, theirs. A chapter with b1
        /// (which has one child) and b2 gives 2 + 1 + 0 = 3. MoveGcljssBlock uses this to skip a
        /// chapter, assuming the descendants lie contiguously after it.
        /// </summary>
        public int CountChildren(ProjectQuantityItem selZhys)
        {
            int index = selZhys.Children.Count;
            foreach (var Children in selZhys.Children)
            {
                index += CountChildren(Children);
            }
            return index;
        }


    }
}
