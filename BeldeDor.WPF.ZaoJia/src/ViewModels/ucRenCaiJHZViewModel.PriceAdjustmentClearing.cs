/*
 * Resets and scales the adjustment value Xxj of resource summary rows, and opens windows that show
 * which quota items use a resource. Each editing command first checks the left tree selection and
 * may refuse or ask for confirmation. It then snapshots the affected rows into an UndoRedoRcjHz
 * over the same seven column keys, changes Xxj, and passes each row through UpdateRcjXxj.
 * Afterwards it records the undo entry, sets gDicIsCal so the project data is recalculated, and
 * repaints the grid. The details window is shared state: ShowDetails creates it and ShowDyde
 * refills it from the current grid row.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        #region 清除人材机调整费比

        /// <summary>
        /// 清除人材机系数
        /// </summary>
        /// <param name="a">是否记录撤销还原</param>
        private void ResetXxjValues(bool a = true)
        {
            //判断左侧树中是否选中人材机分类,记录人材机分类则跳出询问
            if (view.LeftTree.Selection.Row > 0)
            {
                // The > 0 test leaves out row 0, so only rows below it whose category equals key
                // "16" or "17" are refused outright, before any prompt.
                string leftTreeValue = ((Row)(view.LeftTree.Rows[view.LeftTree.Selection.Row]))[DResources.字符["7"]].ToString();
                if (leftTreeValue == DResources.字符["16"] || leftTreeValue == DResources.字符["17"])
                {
                    MessageBox.Show(DResources.字符["384"], DResources.字符["nPrompt"], MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            // A negative row means nothing is selected in the tree, so the user confirms the reset
            // before it proceeds.
            if (view.LeftTree.Selection.Row < 0)
            {
                if (MessageBox.Show(DResources.字符["169"], DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }
            else
            {
                // The category text picks the confirmation message; a category that matches none
                // of the branches proceeds with no prompt at all.
                string selLeibie = ((Row)(view.LeftTree.Rows[view.LeftTree.Selection.Row]))[DResources.字符["7"]].ToString();
                // Keys "16" and "17" appear here too, but they can only reach this test when row 0
                // is selected, since other rows with them were refused above.
                string[] groupLeibie = new string[]
                {
                    StringTable.StringLookup.GetString(77162),
                    StringTable.StringLookup.GetString(138090),
                    StringTable.StringLookup.GetString(138112),
                    StringTable.StringLookup.GetString(138134),
                    StringTable.StringLookup.GetString(138144),
                    StringTable.StringLookup.GetString(73276),
                    DResources.字符["16"],
                    DResources.字符["17"],
                    StringTable.StringLookup.GetString(138152),
                    StringTable.StringLookup.GetString(138182),
                    StringTable.StringLookup.GetString(138162)
                };
                if (selLeibie == DResources.字符["213"])
                {
                    if (MessageBox.Show(DResources.字符["169"], DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return;
                }
                else if (groupLeibie.Contains(selLeibie))
                {
                    if (MessageBox.Show(StringTable.StringLookup.GetString(72252), DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return;
                }
                else if (selLeibie == StringTable.StringLookup.GetString(139412))
                {
                    if (MessageBox.Show(StringTable.StringLookup.GetString(72276), DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return;
                }
                else if (selLeibie == StringTable.StringLookup.GetString(71338))
                {
                    if (MessageBox.Show(StringTable.StringLookup.GetString(72300), DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return;
                }
            }

            //将修改前数据保存
            List<string> jArray = new List<string>();

            // These seven column keys name the fields the undo record covers; the other two
            // editing commands build the identical list, so keep all three in step.
            jArray.Add(DResources.字符["2"]);
            jArray.Add(DResources.字符["11"]);
            jArray.Add(DResources.字符["19"]);
            jArray.Add(DResources.字符["27"]);
            jArray.Add(DResources.字符["35"]);
            jArray.Add(DResources.字符["40"]);
            jArray.Add(DResources.字符["48"]);

            //人材机清除后撤销
            undoRedo = new UndoRedoRcjHz(ObjType.ZaoJia_GC_Rcj, ListRcj.ToArray<ZaoJia_GC_RcjHz>(), true, jArray, Operate.修改, RcjTreeSel, NeedCal.自动);
            // The undo object is built before the loop so that it is handed the rows while they
            // still hold their values from before the change.
            foreach (ZaoJia_GC_RcjHz rcjitem in ListRcj)
            {
                // Rows flagged IsJg or IsZg keep their Xxj, though they are still part of the undo
                // snapshot.
                if (!(rcjitem.IsJg || rcjitem.IsZg))
                {
                    // Clearing copies Dej into Xxj; for example, a row with Dej 12.50 and Xxj
                    // 15.00 goes back to 12.50.
                    rcjitem.Xxj = rcjitem.Dej;
                    // Each row is updated on its own, so CalSumRcj and the row colouring run once
                    // for every changed row.
                    UpdateRcjXxj(rcjitem);
                }
            }
            //保存撤销
            if (a == true)
            {
                // When a is false, no undo entry is recorded for this reset, although the undoRedo
                // field has still been replaced.
                undoRedo.SaveNewState();
                GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, DResources.字符["rb"] + RcjTreeSel.Leibie + DResources.字符["mMax"]);
            }

            // The flag marks the project data for recalculation, and Invalidate repaints the grid
            // with the new values.
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
        }
        #endregion

        #region 清除选中人材机调整费比

        /// <summary>
        /// 清除选中人材机系数
        /// </summary>
        public void ClearXxjSel_Click()
        {
            //判断左侧树中是否选中人材机分类,记录人材机分类则跳出询问
            if (view.LeftTree.Selection.Row > 0)
            {
                // Same refusal as the full reset: a row other than row 0 whose category is key
                // "16" or "17" stops before any prompt.
                string leftTreeValue = ((Row)(view.LeftTree.Rows[view.LeftTree.Selection.Row]))[DResources.字符["7"]].ToString();
                if (leftTreeValue == DResources.字符["16"] || leftTreeValue == DResources.字符["17"])
                {
                    MessageBox.Show(DResources.字符["384"], DResources.字符["nPrompt"], MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            // The no-selection case and the key "213" category share this prompt text.
            string askAll = StringTable.StringLookup.GetString(139484);
            if (view.LeftTree.Selection.Row < 0)
            {
                if (MessageBox.Show(askAll, DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }
            else
            {
                string selLeibie = ((Row)(view.LeftTree.Rows[view.LeftTree.Selection.Row]))[DResources.字符["7"]].ToString();
                string[] groupLeibie = new string[]
                {
                    StringTable.StringLookup.GetString(77162),
                    StringTable.StringLookup.GetString(138090),
                    StringTable.StringLookup.GetString(138112),
                    StringTable.StringLookup.GetString(138134),
                    StringTable.StringLookup.GetString(138144),
                    StringTable.StringLookup.GetString(73276),
                    DResources.字符["16"],
                    DResources.字符["17"],
                    StringTable.StringLookup.GetString(138152),
                    StringTable.StringLookup.GetString(138182),
                    StringTable.StringLookup.GetString(138162)
                };
                // askText stays null for categories outside the branches, and the null check then
                // skips the prompt, so those categories proceed directly.
                string askText = null;
                if (selLeibie == DResources.字符["213"])
                    askText = askAll;
                else if (groupLeibie.Contains(selLeibie))
                    askText = StringTable.StringLookup.GetString(139512);
                else if (selLeibie == StringTable.StringLookup.GetString(139412))
                    askText = StringTable.StringLookup.GetString(139540);
                else if (selLeibie == StringTable.StringLookup.GetString(71338))
                    askText = StringTable.StringLookup.GetString(139568);

                if (askText != null && MessageBox.Show(askText, DResources.字符["nPrompt"], MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }

            // Only the selected visible rows are touched, whereas ResetXxjValues walks every row
            // in ListRcj.
            List<ZaoJia_GC_RcjHz> selRcj = GetSelectedVisibleRcj(FlexGridCurrent);

            //将修改前数据保存
            List<string> jArray = new List<string>();

            jArray.Add(DResources.字符["2"]);
            jArray.Add(DResources.字符["11"]);
            jArray.Add(DResources.字符["19"]);
            jArray.Add(DResources.字符["27"]);
            jArray.Add(DResources.字符["35"]);
            jArray.Add(DResources.字符["40"]);
            jArray.Add(DResources.字符["48"]);

            //人材机清除后撤销
            undoRedo = new UndoRedoRcjHz(ObjType.ZaoJia_GC_Rcj, selRcj.ToArray(), true, jArray, Operate.修改, RcjTreeSel, NeedCal.自动);
            foreach (ZaoJia_GC_RcjHz rcjitem in selRcj)
            {
                if (!(rcjitem.IsJg || rcjitem.IsZg))
                {
                    rcjitem.Xxj = rcjitem.Dej;
                    UpdateRcjXxj(rcjitem);
                }
            }
            //保存撤销
            undoRedo.SaveNewState();
            // Unlike ResetXxjValues, this command always records its undo entry.
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, StringTable.StringLookup.GetString(139602) + RcjTreeSel.Leibie + DResources.字符["mMax"]);

            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
        }
        #endregion

        #region 设置选中人材机造价系数
        /// <summary>
        /// 局部调价，调整选中人材机系数
        /// </summary>
        public void ScaleSelectedXxj()
        {
            string StrSelValue = InputBox.ShowInputBox("局部调价", "请输入人材机调整系数", "");
            // An empty entry cancels the command.
            if (StrSelValue.Length == 0) return;

            decimal Precision = 1;
            // Input that matches pattern "371" is converted directly; any other text is passed to
            // Calcengine.Evaluate.
            if (new Regex(DResources.字符["371"]).IsMatch(StrSelValue))
            {
                Precision = StrSelValue.StringToDecimal();
            }
            else
            {
                Calcengine c = new Calcengine();
                Precision = c.Evaluate(StrSelValue);
            }

            // A factor of zero aborts the command, so Xxj is never scaled to 0 here; a negative
            // factor is not rejected.
            if (Precision == decimal.Zero) return;

            List<ZaoJia_GC_RcjHz> selRcj = GetSelectedVisibleRcj(FlexGridCurrent);

            List<string> jArray = new List<string>();
            //将修改前数据保存

            jArray.Add(DResources.字符["2"]);
            jArray.Add(DResources.字符["11"]);
            jArray.Add(DResources.字符["19"]);
            jArray.Add(DResources.字符["27"]);
            jArray.Add(DResources.字符["35"]);
            jArray.Add(DResources.字符["40"]);
            jArray.Add(DResources.字符["48"]);
            //人材机调价后撤销
            undoRedo = new UndoRedoRcjHz(ObjType.ZaoJia_GC_Rcj, selRcj.Where(DelegateCache.Singleton.RcjHzClassOrNameDiffers).ToArray(), true, jArray, Operate.修改, RcjTreeSel, NeedCal.自动);
            // The snapshot and the loop use predicates with the same ClID test, so a row excluded
            // by them is neither changed nor recorded.
            foreach (ZaoJia_GC_RcjHz rcjitem in selRcj.Where(DelegateCache.Singleton.RcjHzClassOrNameDiffersAlt))
            {
                if (!(rcjitem.IsJg || rcjitem.IsZg))
                {
                    // The factor multiplies the current Xxj, so repeated runs compound: Xxj 10
                    // scaled by 1.1 twice becomes 11, then 12.1, each result rounded with the
                    // PreGLJXxj precision setting.
                    rcjitem.Xxj = (rcjitem.Xxj * Precision).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
                    UpdateRcjXxj(rcjitem);
                }
            }
            //保存撤销
            undoRedo.SaveNewState();
            // Unlike the clearing commands, the undo entry uses a fixed description that does not
            // include the tree category.
            GetDwgcProperty().ur.InsertInUnDoRedo(undoRedo, "局部调价");

            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
        }
        #endregion

        #region 更新选中人材机造价系数相关数据

        /// <summary>
        /// 更新选中人材机造价系数相关数据
        /// </summary>
        /// <param name="rcjhzitem">选中人材机对象</param>
        /// <param name="intLx">锁定方式</param>
        public void UpdateRcjXxj(ZaoJia_GC_RcjHz rcjhzitem,int intLx = 0)
        {
            // GcDataArrange applies the change to the project data first; the summary totals and
            // row colour are refreshed after it so they reflect the new Xxj.
            GcDataArrange.UpdateRcjXxj(GetXmProjectData(), GetDwgcProperty(), rcjhzitem, intLx);
            CalSumRcj();
            SetRowColor(rcjhzitem);

        }
        #endregion

        #region 查看定额子目使用人材机
        public void ShowDetails()
        {
            // With no grid row selected there is nothing to look up.
            if (FlexGridCurrent.Selection.Row < 0) return;
            // Only one details window is kept; while the existing one reports m_IsShow, the
            // command does nothing.
            if (chaKanForm != null && chaKanForm.m_IsShow)
                return;
            chaKanForm = new frmChaKanRCJFB(view.gongchengView);
            // Owning the window by the main window keeps it tied to the main window.
            chaKanForm.Owner = view.gongchengView.vm.main;
            // ShowDyde only fills the form when its m_IsShow flag is already set.
            ShowDyde();
            chaKanForm.Show();
        }
        #endregion

        #region 显示人材机对应定额子目
        public void ShowDyde()
        {
            // Does nothing unless the details window exists and reports that it is shown.
            if (chaKanForm == null || !chaKanForm.m_IsShow)
                return;
            if (FlexGridCurrent.Selection.Row < 0) return;
            // The cast yields null if the row's item is not a ZaoJia_GC_RcjHz.
            var rcjhz = FlexGridCurrent.Rows[FlexGridCurrent.Selection.Row].DataItem as ZaoJia_GC_RcjHz;
            // Collects distinct YsID values of entries whose Xmmc is Constant.JIANZHU, whose Bh is
            // not the "dz" value, and whose Bh contains this row's Bh with equal trimmed length;
            // for Bh "A01", both "A01" and " A01 " match, while "A012" is dropped because its
            // length is 4.
            List<int> listYsid = GetDwgcProperty().dwgc_data.gZhys.gDicDezc.Where(t => (t.Xmmc == Constant.JIANZHU && t.Bh != DResources.字符["dz"] && t.Bh.Contains(rcjhz.Bh) && t.Bh.Trim().Length == rcjhz.Bh.Trim().Length)).Select(t => t.YsID).Distinct().ToList();
            chaKanForm.m_strbh = rcjhz.Bh;
            chaKanForm.m_strmc = rcjhz.Mc;
            chaKanForm.m_strdw = rcjhz.Dw;
            chaKanForm.m_decdj = rcjhz.Dej;
            chaKanForm.m_Rcjlb = rcjhz.RcjLb;
            chaKanForm.m_rcjlbmx = rcjhz.RcjLbMx;
            chaKanForm.listYsid = listYsid;
            // XianshiData runs last, after every field above has been set.
            chaKanForm.XianshiData();
        }
        #endregion

        #region 获取材料xxj系数
        public void ShowClxxjDialog()
        {
            // ShowDialog keeps the command waiting until the user closes the window.
            frmGetClxxj f = new frmGetClxxj(view.gongchengView, 1,null,null,null);
            f.Owner = view.gongchengView.vm.main;
            f.ShowDialog();
        }
        #endregion

        /// <summary>
        /// One shared instance supplies the instance methods that ScaleSelectedXxj passes to Where
        /// as row filters.
        /// </summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Singleton = new DelegateCache();
            // 局部调价 leaves out the rows that price editing refuses (the ClID guard of EditSelectedRcj and SetClYsj).
            internal bool RcjHzClassOrNameDiffers(ZaoJia_GC_RcjHz h) { return h.ClID != EncodeHelper.Decode("c8935st0"); }
            /// <summary>
            /// Same ClID test as the method above; this one filters the rows that are edited, the
            /// other the rows handed to the undo snapshot.
            /// </summary>
            internal bool RcjHzClassOrNameDiffersAlt(ZaoJia_GC_RcjHz h) { return h.ClID != EncodeHelper.Decode("c8935st0"); }
        }
    }
}
