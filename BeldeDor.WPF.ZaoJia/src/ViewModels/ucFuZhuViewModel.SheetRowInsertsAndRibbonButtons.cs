/*
 * Handles ribbon buttons and grid events for the quantity-formula grid dg_Jss and the template and
 * rebar grids. Both row-insert handlers follow the same order: build a fresh UndoRedoData on
 * DistributionViewModel.cmd, change SelectedItem.ListGclJss, rebuild the Parent/Children tree with
 * ResetChildAndParent, reselect the grid, recompute with JiSuanGCL, then SaveNewState and push cmd
 * through InsertInUnDoRedo. The insert, recalculation and template handlers act only when
 * AuxiliaryView.viewKind equals Dwgc, and the insert and cut handlers refuse to edit while btnLock
 * is checked. The template and rebar checkbox handlers clear every row's IsHasXz, then apply or
 * record a gDicMbGjExt entry, record undo and refresh the active tab.
 */
using C1.WPF.Excel;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {



        #region 工艺做法明细表 Add * Edit*  Delete*  Import_XML

        /// <summary>
        /// Inserts a blank level-1 row at the selected position and renumbers formulas that refer
        /// to the row being pushed down; a negative Selection.Row means nothing is selected, so
        /// nothing happens.
        /// </summary>
        public void btncrbt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            int _select_row = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
            if (_select_row < 0) return;
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                System.Windows.MessageBox.Show(ZaoJiaLanguage.GetText(ECode.TextEditLocked), ZaoJiaLanguage.GetText(ECode.TextPrompt), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                bool isHas = false;
                int _select_col = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
                // With no selected column the Jss column is used, so the later Select call always
                // gets a valid column index.
                if (_select_col == -1) _select_col = AuxiliaryView.GongchengliangView.dg_Jss.Columns["Jss"].Index;
                if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
                {
                    // A dg_zhys selection of 0 also returns here, so the first row there cannot
                    // take an insert.
                    if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0) return;

                    // Scans before inserting for formulas that reference the row about to move;
                    // with row index 2 selected this looks for "S3.", the 1-based reference to
                    // that row. The search stops at the first match.
                    for (int i = _select_row; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; ++i)
                    {
                        //当前插入位置下一个的计算式
                        ProjectQuantityItem row = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                        if (row.Jss.IndexOf("S" + (_select_row + 1).ToString() + ".") >= 0)
                        {
                            isHas = true;
                            break;
                        }
                    }


                    // The undo snapshot is taken before the list changes so undo can restore the
                    // pre-insert state.
                    DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.InsertJss);
                    ProjectQuantityItem zjgj = new ProjectQuantityItem();
                    zjgj.IsJiSuan = false;
                    zjgj.Cch = 1;
                    zjgj.Jss = "";
                    zjgj.Wz = "";
                    zjgj.Mc = "单构件工程量";
                    zjgj.Xtsl = 1;
                    zjgj.IsCaogao = false;
                    zjgj.IsBt = true;
                    zjgj.Isxj = false;
                    // Insert at _select_row gives the new row that index and pushes the old row
                    // and all rows below it down by one.
                    DistributionViewModel.SelectedItem.ListGclJss.Insert(_select_row, zjgj);

                    // The new row has Cch 1, so the rebuild makes any following Cch 2 or Cch 3
                    // rows, up to the next Cch 1 row, its children.
                    ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                    //插入行后，将鼠标选中至插入的行
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(_select_row, _select_col);
                    if (isHas == true)
                    {
                        // Starts one past the new row because the rows scanned earlier now sit one
                        // index lower in the grid; each matching formula is rewritten by
                        // RegReplaceJSS with the insert flag set.
                        for (int i = _select_row + 1; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count; ++i)
                        {
                            //对当前插入位置下的计算式进行右移
                            ProjectQuantityItem row = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                            if (row.Jss.IndexOf("S" + (_select_row + 1).ToString() + ".") >= 0)
                            {
                                row.Jss = RegReplaceJSS(row.Jss, _select_row + 1, true);
                            }
                        }
                    }
                    // Recalculation runs before SaveNewState so the saved redo state includes the
                    // recomputed quantities.
                    DistributionViewModel.JiSuanGCL();
                    DistributionViewModel.cmd.SaveNewState();
                    ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "插入补行Jss", "", HuanSuan.None);
                }
            }
        }

        /// <summary>
        /// 插入不带计算式补行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnxzbt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Unlike btncrbt_Click there is no selected-row check, because the new row is appended
            // at the end rather than inserted at the selection.
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                System.Windows.MessageBox.Show(ZaoJiaLanguage.GetText(ECode.TextEditLocked), ZaoJiaLanguage.GetText(ECode.TextPrompt), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                int _select_col = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
                if (_select_col == -1) _select_col = AuxiliaryView.GongchengliangView.dg_Jss.Columns["Jss"].Index;
                if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
                {
                    if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0) return;

                    DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.InsertJss);

                    // This row also sets Bl to an empty string and leaves IsJiSuan at its default,
                    // unlike the row built in btncrbt_Click.
                    ProjectQuantityItem zjgj = new ProjectQuantityItem();
                    zjgj.Cch = 1;
                    zjgj.Bl = "";
                    zjgj.Jss = "";
                    zjgj.Wz = "";
                    zjgj.Mc = "单构件工程量";
                    zjgj.Xtsl = 1;
                    zjgj.IsCaogao = false;
                    zjgj.IsBt = true;
                    zjgj.Isxj = false;
                    // Appending to the end moves no existing row, so no formula references need
                    // renumbering here.
                    DistributionViewModel.SelectedItem.ListGclJss.Add(zjgj);
                    ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                    // Rows.Count - 1 is the appended row, provided the grid rows follow the list
                    // order.
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count - 1, _select_col);//插入行后，将鼠标选中至插入的行
                    DistributionViewModel.JiSuanGCL();
                    DistributionViewModel.cmd.SaveNewState();
                    ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "插入补行Jss", "", HuanSuan.None);
                }
            }
        }

        #region  结构优化

        /// <summary>
        /// Rebuilds the tree from the flat list using each item's Cch level: a Cch 1 item starts a
        /// group, a Cch 2 item goes under the latest Cch 1, and a Cch 3 item goes under the latest
        /// Cch 2 of the current group, or under the Cch 1 if there is none. For example, levels
        /// [1,3,2,3,1,3] give row 1 and row 2 under row 0, row 3 under row 2, and row 5 under row
        /// 4. Items before any Cch 1, and items with other levels, keep no parent.
        /// </summary>
        public void ResetChildAndParent(ObservableCollection<ProjectQuantityItem> _ListGcljss)
        {
            ProjectQuantityItem newLvParent = null, newLv2Parent = null, newLv3Parent = null;
            // All links are cleared first so that no stale parent or child from the previous order
            // survives the rebuild.
            foreach (ProjectQuantityItem d in _ListGcljss)
            {
                d.Parent = null;
                d.Children.Clear();
            }

            foreach (ProjectQuantityItem d in _ListGcljss)
            {
                if (d.Cch == 1)
                {
                    newLvParent = d;
                    // Resetting the lower parents stops a Cch 3 row after a new Cch 1 from
                    // attaching to a Cch 2 row of the previous group.
                    newLv2Parent = null;
                    newLv3Parent = null;
                }
                if (d.Cch == 2)
                {
                    newLv2Parent = d;
                    // A new Cch 2 row ends the previous Cch 2 subgroup, so later Cch 3 rows attach
                    // to this row.
                    newLv3Parent = null;
                    if (newLvParent != null)
                    {
                        d.Parent = newLvParent;
                        newLvParent.Children.Add(d);
                    }

                }
                if (d.Cch == 3)
                {
                    newLv3Parent = d;
                    if (newLv2Parent != null)
                    {
                        d.Parent = newLv2Parent;
                        newLv2Parent.Children.Add(d);
                    }
                    else if (newLvParent != null)
                    {
                        d.Parent = newLvParent;
                        newLvParent.Children.Add(d);
                    }
                }
            }
        }
        #endregion


        #region   修改通过选中行进行右移
        /// <summary>
        /// 通过选中行进行右移
        /// </summary>
        /// <param name="StrJSS"></param>
        /// <param name="lngStartRow"></param>
        /// <param name="BolInsertOrDel"></param>
        /// <returns></returns>
        public string RegReplaceJSS(string StrJSS, int lngStartRow, bool BolInsertOrDel)
        {
            // Passes the call straight to GcFuctionHelper; btncrbt_Click calls it with the 1-based
            // row number and true for an insert.
            return GcFuctionHelper.RegReplaceJSS(StrJSS,  lngStartRow,  BolInsertOrDel);
        }
        #endregion









        /// <summary>
        /// 量体放大
        /// </summary>
        public void btnfdbg_Click()
        {
            // The window gets both ConstructionViewModel and this view model, and ShowDialog
            // blocks this handler until the window is closed.
            frmGongchengliangBigView frmGongchengliangBigView = new frmGongchengliangBigView(ConstructionViewModel, this);
            frmGongchengliangBigView.ShowDialog();
        }

        /// <summary>
        /// 小计插入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnsum_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Thin ribbon wrapper; the subtotal row logic lives in ChaRuXiaoJiGCL.
            ChaRuXiaoJiGCL();
        }


        public void movedown_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Thin ribbon wrappers; MoveDown_Jss and MoveUp_Jss do the work.
            MoveDown_Jss();
        }

        public void moveup_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            MoveUp_Jss();
        }

        /// <summary>
        /// 粘贴清单工程量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnpaste_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Unlike btncut_Click, this handler does not check btnLock before calling
            // MenuPaste_GCL.
            MenuPaste_GCL();
        }

        /// <summary>
        /// 复制清单工程量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btncopy_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            CopyItemsToClipboard();
        }

        /// <summary>
        /// 剪切单位构件清单下的所有工程量计算式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btncut_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Cutting changes the list, so it is refused while the grid is locked; copying is not.
            if (AuxiliaryView.GongchengliangView.btnLock.IsChecked == true)
            {
                System.Windows.MessageBox.Show(ZaoJiaLanguage.GetText(ECode.TextEditLocked), ZaoJiaLanguage.GetText(ECode.TextPrompt), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            CutItems();
        }



        /// <summary>
        /// 重算计算式Jss后左侧树的Gcl工程量
        /// 得到所有当前Zys的清单和子目的计算式
        /// 如果不需corecal，不需要清空Dqh对象，减少后续遍历对象数
        /// </summary>
        /// <param name="bolUndoRedo"></param>
        public void RepeatCalJss(bool bolUndoRedo = true)
        {
            // Recomputes every level-1 and level-2 formula by moving the grid selection to each
            // one in turn, because JiSuanDQH_GCL works on the selected row. When bolUndoRedo is
            // false, no undo entry is created or recorded.
            if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
            {
                if (bolUndoRedo == true)
                {
                    DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.InsertJss);
                }
                // The original selection is saved so it can be restored after the loop has moved
                // it.
                int pRow = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
                // ToList takes a snapshot so the loop is unaffected if the recalculation changes
                // ListGclJss.
                foreach (ProjectQuantityItem jss in DistributionViewModel.SelectedItem.ListGclJss.Where(item => item.Cch == 1 || item.Cch == 2).ToList<ProjectQuantityItem>())
                {
                    // The list index is used as the grid row index, which relies on the grid rows
                    // being in the same order as ListGclJss.
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(DistributionViewModel.SelectedItem.ListGclJss.IndexOf(jss), AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column);
                    DistributionViewModel.JiSuanDQH_GCL(false);
                }
                // After the per-row passes with false, one final call with true finishes the
                // recalculation.
                DistributionViewModel.JiSuanDQH_GCL(true);
                AuxiliaryView.GongchengliangView.dg_Jss.Select(pRow, AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column);
                if (bolUndoRedo == true)
                {
                    DistributionViewModel.cmd.SaveNewState();
                    ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "结束计算Jss", "", HuanSuan.None);
                }
            }
        }
        #endregion

        /// <summary>
        /// 双击添加定额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeGridMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //工程量定额行选择插入
            if (AuxiliaryView.XiangmuZyView.dg_dyde.Rows.Count < 1) return;
            // Double-clicking the norm grid sends the selected row's norm number to SelectDingE,
            // provided a row is selected and its DataItem is a DwgjQdzy.
            if (AuxiliaryView.XiangmuZyView.dg_dyde.Selection.Row < 0) return;
            int pRow = AuxiliaryView.XiangmuZyView.dg_dyde.Selection.Row;
            var zaoJiadwgj = AuxiliaryView.XiangmuZyView.dg_dyde.Rows[pRow].DataItem as DwgjQdzy;
            if (zaoJiadwgj != null)
            {
                string deid = zaoJiadwgj.DwgjItem.DekID;
                // If any entry in DeList has Fh equal to this id and Jb equal to "哈希", the id is
                // cleared, so SelectDingE receives an empty id.
                if (GlobalZaoJia.gSet.DeData.DeList.Any(de => de.Fh == deid && de.Jb == "哈希"))
                {
                    deid = "";
                }
                if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
                {
                    DistributionViewModel.SelectDingE(zaoJiadwgj.DwgjItem.Debh, 0, deid);
                }
            }
        }

        /// <summary>
        /// 根据工作内容查询XMzY DW叶夹层分类设置表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGznrSelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            if (AuxiliaryView.XiangmuZyView.dg_qdgznrfl.Selection.Row < 0) return;
            string StrGznr = string.Empty;
            // The old collection is emptied before GetDwgj is given a new instance below.
            GetDwgj.Clear();
            StrGznr = AuxiliaryView.XiangmuZyView.dg_qdgznrfl.Rows[AuxiliaryView.XiangmuZyView.dg_qdgznrfl.Selection.Row]["JCGZ_GznrmcVal"].ToString();
            // The "全部" row shows every item and copies GetAllDwgj into a new collection; any other
            // value keeps only items whose Content exactly equals the selected work content.
            if (StrGznr == "全部")
            {
                GetDwgj = new ObservableCollection<DwgjQdzy>(GetAllDwgj);
            }
            else
            {
                GetDwgj = GetAllDwgj.Where(Gznr => Gznr.Content.Equals(StrGznr)).ToObservableCollection();
            }
        }
        #region  用户自定义单位工程字体
        /// <summary>
        /// 工程标题、表头、数据  字体大小、颜色、是否颜色、字体排序等。
        /// </summary>
        public UserDef_FontStyle YssFont
        {
            get
            {
                return defaultFont;
            }
            // The setter raises the "YssFont" change notification on every assignment, even when
            // the value is unchanged.
            set
            {
                defaultFont = value;
                OnPropertyChanged("YssFont");
            }
        }
        #endregion

        /// <summary>
        /// 双击编辑计算式List Elements
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGridMouseDownIgnored(object sender, MouseButtonEventArgs e)
        {
            if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
            {

            }
            else
            {
            }
        }

        /// <summary>
        /// 选中模板改变价格
        /// </summary>
        /// <param name="sender"></param>
        public void MoBan_Click(object sender)
        {
            // Runs when a template checkbox is toggled. It requires a dg_zhys row, a SelectedItem
            // and a dg_mb row to be selected.
            if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
            {
                if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row < 0) return;
                if (DistributionViewModel.SelectedItem == null) return;
                if (AuxiliaryView.MobanGjView.dg_mb.Selection.Row < 0) return;
                // The grid is disabled during the update and re-enabled at the end after the
                // selection is restored.
                AuxiliaryView.MobanGjView.dg_mb.IsEnabled = false;
                // The checkbox state is read before the loop below clears IsHasXz on every row.
                bool value = (sender as CheckBox).IsChecked.Value;
                // Clearing every row leaves at most the clicked row selected.
                foreach (var item in AuxiliaryView.MobanGjView.dg_mb.Rows)
                {
                    ZaoJia_De_Mbgj row = item.DataItem as ZaoJia_De_Mbgj;
                    row.IsHasXz = false;
                }
                DistributionViewModel.cmd = new UndoRedoData();
                // The clicked row's data is taken from the DataContext of the checkbox's parent
                // Grid.
                ZaoJia_De_Mbgj mb = ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_De_Mbgj;
                mb.IsHasXz = value;
                // When checked, the template is applied by DblClickMoBan(true).
                if (mb.IsHasXz)
                {
                    DistributionViewModel.DblClickMoBan(true);
                }
                else
                {
                    // When unchecked, the entries matched by IsSelectedZhysMatch are removed and a
                    // new entry with the selected SelZhys.Ysid and the row's Debh and Sl is added.
                    List<ZaoJia_GC_MbgjSl> list_gj = ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Where(IsSelectedZhysMatch).ToList<ZaoJia_GC_MbgjSl>();//找到其他起作用的但是选中的则是最后一个
                    list_gj.ForEach(RemoveMbGjExtFromZhys);
                    ZaoJia_GC_MbgjSl gc_gj = new ZaoJia_GC_MbgjSl()
                    {
                        Ysid = ConstructionViewModel.DivisionAnalysisView.vm.SelZhys.Ysid,
                        Mbbh = mb.Debh,
                        Sl = mb.Sl
                    };

                    ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Add(gc_gj);
                }
                // SaveNewState runs after the change so one undo step covers both the checked and
                // the unchecked path.
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "两次选择模板gj进行价格替换", "", HuanSuan.None);
                DistributionViewModel.StrHasShow = "";
                // The row is captured before RefreshActiveTab so the same row can be reselected in
                // the HasInvoke column afterwards.
                int cbRow = AuxiliaryView.MobanGjView.dg_mb.Selection.Row;
                DistributionViewModel.RefreshActiveTab();
                AuxiliaryView.MobanGjView.dg_mb.Select(cbRow, AuxiliaryView.MobanGjView.dg_mb.Columns["HasInvoke"].Index);
                AuxiliaryView.MobanGjView.dg_mb.IsEnabled = true;
            }
        }

        /// <summary>
        /// 选中杠金改变价格
        /// </summary>
        /// <param name="sender"></param>
        public void GjBan_Click(object sender)
        {
            // Mirrors MoBan_Click for the rebar grid dg_gj, with the same guards and the same undo
            // label.
            if (AuxiliaryView.viewKind == (int)EnumLoginStatus.Dwgc)
            {
                if (ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row < 0) return;
                if (DistributionViewModel.SelectedItem == null) return;
                if (AuxiliaryView.MobanGjView.dg_gj.Selection.Row < 0) return;
                AuxiliaryView.MobanGjView.dg_gj.IsEnabled = false;
                // The checkbox state is read before IsHasXz is cleared on every dg_gj row.
                bool value = (sender as CheckBox).IsChecked.Value;
                foreach (var item in AuxiliaryView.MobanGjView.dg_gj.Rows)
                {
                    ZaoJia_De_Mbgj row = item.DataItem as ZaoJia_De_Mbgj;
                    row.IsHasXz = false;
                }
                DistributionViewModel.cmd = new UndoRedoData();
                ZaoJia_De_Mbgj gj = ((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_De_Mbgj;
                gj.IsHasXz = value;
                // When checked, the rebar row is applied by DblClickGangJin(false, true).
                if (gj.IsHasXz)
                {
                    DistributionViewModel.DblClickGangJin(false, true);
                }
                else
                {
                    // When unchecked, entries matched by IsSelectedZhysMatchAlt are removed with
                    // RemoveMbGjExtOrphan before the new entry is added.
                    List<ZaoJia_GC_MbgjSl> list_gj = ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Where(IsSelectedZhysMatchAlt).ToList<ZaoJia_GC_MbgjSl>();//找到其他起作用的但是选中的则是最后一个

                    list_gj.ForEach(RemoveMbGjExtOrphan);

                    ZaoJia_GC_MbgjSl gc_gj = new ZaoJia_GC_MbgjSl()
                    {
                        Ysid = ConstructionViewModel.DivisionAnalysisView.vm.SelZhys.Ysid,
                        Mbbh = gj.Debh,
                        Sl = gj.Sl
                    };

                    ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGjExt.Add(gc_gj);
                }
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "两次选择模板gj进行价格替换", "", HuanSuan.None);
                DistributionViewModel.StrHasShow = "";
                // The row is captured before RefreshActiveTab and reselected in the HasInvoke
                // column before the grid is re-enabled.
                int cbRow = AuxiliaryView.MobanGjView.dg_gj.Selection.Row;
                DistributionViewModel.RefreshActiveTab();
                AuxiliaryView.MobanGjView.dg_gj.Select(cbRow, AuxiliaryView.MobanGjView.dg_gj.Columns["HasInvoke"].Index);
                AuxiliaryView.MobanGjView.dg_gj.IsEnabled = true;
            }
        }
    }
}
