/*
 * Handles two jobs: importing new prices from another project file, and switching the resource
 * summary between its category grids. SetRcjVisble reads the left tree selection and sets
 * FlexGridCurrent and ListRcj. The import, coefficient and machinery-calculation commands then act
 * on those shared fields, so the switch must happen before they run. The import and coefficient
 * commands first snapshot the affected records into an UndoRedoRcjHz and then change values.
 * Afterwards they set gDicIsCal on the unit project and call SaveNewState before inserting the
 * record into its undo stack.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 获取其他，工程类型载入的人材机汇总
        /// </summary>
        public void ImportXxjFromProject()
        {
            // With no row selected in the left tree there is no category to check, so the import
            // stops before any dialog opens.
            if (view.LeftTree.Selection.Row < 0)
                return;

            string strLb = view.LeftTree.Rows[view.LeftTree.Selection.Row]["rcjhzlb"].ToString();
            // The category text of the selected tree row is compared with two strings from the
            // string table; on a match the user is told and nothing is imported.
            if (strLb == StringTable.StringLookup.GetString(66816) || strLb == StringTable.StringLookup.GetString(66676))
            {
                MessageBox.Show("只有材料和机械工程量文件才可以获取新相价！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "文件|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|工程文件|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt ?? "";
            // FilterIndex is one-based in this dialog, so 2 preselects the second filter entry.
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();

            // A cancelled dialog leaves FileName as the empty string set above.
            if (openFileDialog.FileName == "")
                return;

            XmProject_Data oxmpro = null;
            ZaoJia_Property open_pro = null;

            //是否为在打开的工程中
            XmProject_Data find = GlobalZaoJia.LstXm.FirstOrDefault(s => s.Xmmc == openFileDialog.FileName);
            if (find != null)
            {
                oxmpro = find;
            }
            else
            {
                if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref oxmpro, false, true, false))
                {
                    MessageBox.Show("打开文件错误！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
             
            // CheckFileSameInfo compares the current project with the source project; on a false
            // result the import stops quietly.
            if (!GcFuctionHelper.CheckFileSameInfo(GetXmProjectData(), oxmpro))
                return;
            
            // A project file holds several unit projects, so the user picks one in frmXuanZeXMDWGC
            // and it is found by CpGuid; an empty guid means the dialog was left without a choice.
            if (oxmpro.IsXm)
            {
                frmXuanZeXMDWGC frmxzdwgc = new frmXuanZeXMDWGC(oxmpro, 1);
                frmxzdwgc.Owner = view.gongchengView.vm.main;
                frmxzdwgc.ShowDialog();

                if (string.IsNullOrEmpty(frmxzdwgc.strGcGuid))
                    return;

                open_pro = oxmpro.gGcList.FirstOrDefault(s => s.CpGuid == frmxzdwgc.strGcGuid);

                if (open_pro == null)
                    return;
            }
            else
            {
                // For a file that is not a project, the entry at index 2 of gGcList is taken as
                // the unit project.
                open_pro = oxmpro.gGcList[2];
            }

            // The unit project's detail data is read from disk only when it is not yet loaded; a
            // failed read stops before the undo snapshot is taken.
            if (open_pro.dwgc_data == null)
                if (!GcOpenSave.DeserializeDWGC(open_pro, false, false, true))
                {
                    ExpMessageBox.Show(view.gongchengView.vm.main, "工程文件错误或无法读取！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


            List<string> lstName = new List<string>();
            lstName.Add("GC_JJZB-Jjzb");
            lstName.Add("GC_QDXM-Qdxm");
            lstName.Add("GC_GLFYXM-Glfyxm");
            lstName.Add("GC_JJCS-Jjcs");
            lstName.Add("GC_JC_JISUANFEI-JisuanFei");
            lstName.Add("GC_YHLBJS-YHLBJS");
            lstName.Add("GC_MBLBJS-MBLBJS");
  
            // The snapshot must be taken before any price changes, because SaveNewState later
            // records the after-state against it; records flagged IsJg or IsZg are left out, as in
            // the loop below.
            undoRedo = new UndoRedoRcjHz(
                    ObjType.OBJ_RCJHZ,
                    ListRcj.Where(s => s.IsJg == false && s.IsZg == false).ToArray(),
                    true,
                    lstName,
                    Operate.INSERT,
                    RcjTreeSel);

            if (open_pro != null)
            {
                // Existing new prices are reset first, so rows with no match in the source keep
                // the reset value rather than a stale one.
                ResetXxjValues(false);

                foreach (Row row in FlexGridCurrent.Rows)
                {
                    RcjRecord oRcj = row.DataItem as RcjRecord;

                    // Records flagged IsJg or IsZg keep their prices.
                    if (oRcj.IsJg || oRcj.IsZg)
                        continue;

                    // Records are matched by Ysid; a row whose Ysid is absent from the source
                    // summary is skipped.
                    RcjRecord open_rcj = open_pro.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(s => s.Ysid == oRcj.Ysid);
                    if (open_rcj == null)
                        continue;
                     
                    if (oRcj != null)
                    {
                        // Five price and rate fields are copied from the source, and UpdateRcjXxj
                        // is then called for the record.
                        oRcj.Xxj = open_rcj.Xxj;
                        oRcj.Hsdj = open_rcj.Hsdj;
                        oRcj.Csdj = open_rcj.Csdj;
                        oRcj.Sjfl = open_rcj.Sjfl;
                        oRcj.Cbffl = open_rcj.Cbffl;
                        this.UpdateRcjXxj(oRcj);
                    }
                }

                // Totals are recomputed once after all rows are updated, and gDicIsCal marks the
                // unit project as needing recalculation.
                CalSumRcj();

                this.GetDwgcProperty().dwgc_data.gDicIsCal = true;

                if (undoRedo != null)
                {
                    undoRedo.SaveNewState();
                    this.GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "相价更新：工程人材机表");
                }
            }

            // The grid is redrawn even when no row matched, so the reset values are shown.
            FlexGridCurrent.Invalidate();
        }

        /// <summary>
        /// 材料和机械表中改变选择的人材机类别，进行切换前执行
        /// </summary>
        public void RcjTreeSelChanged()
        {
            // SetRcjVisble switches the grid and list first, so RcjTreeSel and the views below
            // refer to the newly selected category.
            SetRcjVisble();

            // For categories other than the three named constants, the material view is switched
            // to the selected category.
            if (RcjTreeSel.Leibie != Constant.E_RCJ_LEIBIE_RENGONG &&
                RcjTreeSel.Leibie != Constant.E_RCJ_LEIBIE_JIXIE &&
                RcjTreeSel.Leibie != Constant.E_RCJ_LEIBIE_JXYCL )
                view.cl.vm.QieHuanCLLx(RcjTreeSel.Leibie);

            CalSumRcj();
        }

        /// <summary>
        /// 设置材料和机械界面
        /// </summary>
        public void SetRcjVisble()
        {
            // All four panels are collapsed first, so each branch below only has to make its own
            // panel visible.
            RgVisibility = Visibility.Collapsed;
            ClVisibility = Visibility.Collapsed;
            JxVisibility = Visibility.Collapsed;
            JxyclVisibility = Visibility.Collapsed;

            // The price-file button is enabled here and disabled again by the three named cases,
            // so it stays enabled only for the default branch and when no tree row is selected.
            view.BtnGetXxjFile.IsEnabled = true;
             
            //切换人材机选择
            if (view.LeftTree.Selection.Row < 0)
            {
                // With no tree row selected, the first grid and its list become the current ones
                // and the method ends early.
                RgVisibility = Visibility.Visible;
                FlexGridCurrent = view.rg.dg_rg;
                ListRcj = view.rg.vm.ListRg;
                CalSumRcj();
                UpdateButtonsForSelection();
                return;
            }

            // The category text of the selected tree row decides which grid, list, docked panel
            // and tab are active.
            string leixing = view.LeftTree.Rows[view.LeftTree.Selection.Row]["rcjhzlb"].ToString();
            switch (leixing)
            {
                case Constant.E_RCJ_LEIBIE_RENGONG:
                    RgVisibility = Visibility.Visible;
                    view.BtnGetXxjFile.IsEnabled = false;
                    FlexGridCurrent = view.rg.dg_rg;
                    ListRcj = view.rg.vm.ListRg;

                    #region 人工指定单价

                    // SetBinding replaces any earlier binding on the combo's Text, so this case
                    // and the JXYCL case can each bind it to a different LaborRateInfo property.
                    Binding bin1 = new Binding("CurrentRgXx");//绑定数据源的属性，将此属性和Text属性相关联。 
                    bin1.Source = this.LaborRateInfo; //定义绑定的实体，这就是数据源。
                    bin1.Mode = BindingMode.TwoWay;//定义绑定的模式为双向绑定。  
                    BindingOperations.SetBinding(view.ComboRgzdj, ComboBox.TextProperty, bin1);

                    // This category needs no calculation panel, so JsDockWork is taken out of the
                    // dock; the other branches add it back and call ResizeSlots.
                    if (view.MainDockWork.Children.Contains(view.JsDockWork))
                    { 
                        view.MainDockWork.Children.Remove(view.JsDockWork);
                    }

                    #endregion

                    break;
                case Constant.E_RCJ_LEIBIE_JIXIE:
                    JxVisibility = Visibility.Visible;
                    view.BtnGetXxjFile.IsEnabled = false;
                    FlexGridCurrent = view.jx.dg_jx;
                    ListRcj = view.jx.vm.ListJx;

                    if (!view.MainDockWork.Children.Contains(view.JsDockWork))
                    { 
                        view.MainDockWork.Children.Add(view.JsDockWork);
                        view.MainDockWork.ResizeSlots();
                    }
                    view.jxjs.IsEnabled = true;
                    view.jxjs.IsSelected = true;
                    view.clysj.IsEnabled = false;

                    // The collection is created when missing, so JxYsjs is never null for the grid
                    // it feeds.
                    if(GetDwgcProperty().dwgc_data.gGchz.gDicJxysj == null)
                        GetDwgcProperty().dwgc_data.gGchz.gDicJxysj = new ObservableCollection<ZaoJia_GC_Jxysj>();

                    JxYsjs = GetDwgcProperty().dwgc_data.gGchz.gDicJxysj;

                    // The first calculation row is selected only when the list has entries.
                    if (JxYsjs.Count > 0)
                        view.dg_jxjs.SelectedIndex = 0;

                    break;
                case Constant.E_RCJ_LEIBIE_JXYCL:
                    JxyclVisibility = Visibility.Visible;
                    view.BtnGetXxjFile.IsEnabled = false;
                    FlexGridCurrent = view.jxcl.dg_jxcl;
                    ListRcj = view.jxcl.vm.ListJxycl;

                    #region 机械人工指定单价

                    Binding bin2 = new Binding("CurrentJxrgXx");//绑定数据源的属性，将此属性和Text属性相关联。 
                    bin2.Source = this.LaborRateInfo; //定义绑定的实体，这就是数据源。
                    bin2.Mode = BindingMode.TwoWay;//定义绑定的模式为双向绑定。  
                    // Same combo as the first case, now bound two-way to CurrentJxrgXx.
                    BindingOperations.SetBinding(view.ComboRgzdj, ComboBox.TextProperty, bin2);

                    #endregion

                    if (!view.MainDockWork.Children.Contains(view.JsDockWork))
                    {
                        view.MainDockWork.Children.Add(view.JsDockWork);
                        view.MainDockWork.ResizeSlots();
                    }

                    view.clysj.IsEnabled = true;
                    view.clysj.IsSelected = true;
                    view.jxjs.IsEnabled = false;

                    break;
                default:
                    ClVisibility = Visibility.Visible;
                    FlexGridCurrent = view.cl.dg_cl;
                    ListRcj = view.cl.vm.ListCl;

                    // The default branch covers every remaining category and uses the material
                    // grid and list.
                    if (!view.MainDockWork.Children.Contains(view.JsDockWork))
                    {
                        view.MainDockWork.Children.Add(view.JsDockWork);
                        view.MainDockWork.ResizeSlots();
                    }
                    view.clysj.IsEnabled = true;
                    view.clysj.IsSelected = true;
                    view.jxjs.IsEnabled = false;

                    if (GetDwgcProperty().dwgc_data.gGchz.gDicClysj==null)
                        GetDwgcProperty().dwgc_data.gGchz.gDicClysj = new ObservableCollection<ZaoJia_GC_Clysj>();

                    ClYsjs = GetDwgcProperty().dwgc_data.gGchz.gDicClysj;

                    // The collection was just ensured above, so this condition always holds and
                    // the first row is selected.
                    if (ClYsjs != null) 
                        view.dg_ysjs.SelectedIndex = 0;
                    break;
            }

            // Totals and button states are refreshed for the newly chosen grid.
            CalSumRcj();
            this.UpdateButtonsForSelection();
        }
         
        /// <summary>
        /// 批量修改系数
        /// </summary>
        public void ApplyRcjCoefficient()
        {
            // An empty answer cancels the whole operation.
            string strVal = InputBox.ShowInputBox("输入", "请输入整个工程的系统修正系数！", "1");

            if (strVal.Length == 0)
                return;

            decimal decXZ = 0;

            // A plain unsigned decimal such as "1.05" is parsed directly; anything else, such as
            // "1/2", goes to the expression engine.
            if (new System.Text.RegularExpressions.Regex(@"^[0-9]+(\.[0-9]+)?$").IsMatch(strVal))
            {
                decXZ = MathExtension.StringToDecimal(strVal);
            }
            else
            {
                Common.CalExpression.Calcengine calEngine = new Common.CalExpression.Calcengine();
                decXZ = calEngine.Evaluate(strVal);
            }

            // A zero coefficient would set every matched quantity to zero, so the user must
            // confirm it.
            if (decXZ == 0)
            {
                if (MessageBox.Show("系数为0，确认输入正确？", "提示",
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }

            // The selected row is kept so the selection can be restored after the form reloads.
            int CurRow = this.FlexGridCurrent.Selection.Row;

            List<int> hsYsid = new List<int>();
            List<RcjRecord> lstHz = GetSelectedVisibleRcj(FlexGridCurrent);
            List<string> lstName = new List<string>();
            lstName.Add("GC_GLF-Glf");
            lstName.Add("GC_JC_JISUANFEI-JisuanFei");
            lstName.Add("GC_YHLBJS-YHLBJS");
            lstName.Add("GC_MBLBJS-MBLBJS");

            // The snapshot includes every selected visible record, and AddData adds each record's
            // cost items before they are scaled.
            undoRedo = new UndoRedoRcjHz(
                    ObjType.OBJ_RCJHZ,
                    lstHz.ToArray(),
                    true,
                    lstName,
                    Operate.INSERT,
                    RcjTreeSel);

            // Only records not flagged IsJg or IsZg are scaled; their cost items are those in
            // gDicDezc with the same Ysid.
            foreach (RcjRecord rcjhz in lstHz.Where(s => s.IsJg == false && s.IsZg == false))
            {
                IEnumerable<CostItem> lstps = GetDwgcProperty().dwgc_data.gZhys.gDicDezc.Where(s => s.Ysid == rcjhz.Ysid);

                undoRedo.AddData(ObjType.OBJ_DEZC, lstps.ToArray(), true, lstName, Operate.INSERT);

                foreach (CostItem zc in lstps)
                {
                    // Each quantity is multiplied and then rounded to PreZCSl decimals; for
                    // example, 10 × 1.05 gives 10.5.
                    zc.Sl = MathExtension.Round(zc.Sl * decXZ, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);

                    hsYsid.Add(zc.Ysid);
                }
            }

            // One Ysid can come from several cost items, so duplicates are removed before
            // CalDingEValue recalculates those items for this unit project.
            hsYsid = hsYsid.Distinct().ToList();

            GetXmProjectData().cal.CalDingEValue(this.GetDwgcProperty().GcGuid, hsYsid);

            this.GetDwgcProperty().dwgc_data.gDicIsCal = true;

            // Form 3 is unloaded and LoadForm runs again so the grids reflect the recalculated
            // values.
            view.gongchengView.vm.UnLoadForm(3);
            LoadForm();

            FlexGridCurrent.Invalidate();

            // The saved row is selected again and scrolled into view, keeping the current column.
            FlexGridCurrent.Select(CurRow, FlexGridCurrent.Selection.Column);
            FlexGridCurrent.ScrollIntoView(CurRow, FlexGridCurrent.Selection.Column, false);

            // The after-state is captured only after recalculation, so undo restores both
            // quantities and dependent values.
            undoRedo.SaveNewState();
            this.GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "修正系数");
        }

        /// <summary>
        /// 机械自动计算机械台班，当前选择的
        /// </summary>
        public void JiSuanJx()
        {
            // Nothing happens when the current grid has no selected row.
            if (FlexGridCurrent.Selection.Row < 0)
                return;

            List<RcjRecord> lstHz = GetSelectedVisibleRcj(FlexGridCurrent);

            foreach (RcjRecord rcjhz in lstHz)
            {
                // IsNeedJxjs limits marking to records it accepts, and the IsJs check keeps
                // addJxYsj from being called twice for the same record.
                if (GcFuctionHelper.IsNeedJxjs(rcjhz))
                { 
                    if (!rcjhz.IsJs)
                    {
                        rcjhz.IsJs = true;
                        this.addJxYsj(rcjhz);
                    }
                }
            }
        }
        
        /// <summary>
        /// 取消机械计算机械台班，当前选择的
        /// </summary>
        public void UnmarkSelectedAsJs()
        {
            // Same selection guard as JiSuanJx.
            if (FlexGridCurrent.Selection.Row < 0)
                return;

            List<RcjRecord> lstHz = GetSelectedVisibleRcj(FlexGridCurrent);

            foreach (RcjRecord rcjhz in lstHz)
            {
                // Only records currently marked IsJs are unmarked, and for each one delJxYsj is
                // called.
                if (rcjhz.IsJs)
                {
                    rcjhz.IsJs = false;
                    delJxYsj(rcjhz);
                }
            }
        }
    }
}
