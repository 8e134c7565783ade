/*
 * Dialog that turns a fee coefficient and labor, material and machine percentages into split cost
 * rows for the checked engineering items. On apply, the inputs are validated and the checked grid
 * rows of type 355 are collected. Every CostItem under the target Ysid is then removed from the
 * shared gDicDezc collection, and one row per positive category is added for each collected item.
 * The owning ucGongChengView supplies that collection and the selected item. After the window
 * closes, the caller can read Confirmed, StrFYBH and StrFYMC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// FeeSplitView.xaml 的交互逻辑
    /// </summary>
    public partial class FeeSplitView : RibbonWindow
    {
        /// <summary>
        /// Owning view whose vm holds both the selected item (vm.fbfx.vm.SelZhys) and the cost
        /// collection gDicDezc that btnApply_Click rewrites.
        /// </summary>
        public ucGongChengView gongchengView;
        private ItemSelectionViewModel viewModel;

        /// <summary>
        /// 0== 新增费用 -1 编辑费用
        /// </summary>
        public int EditMode;
        /// <summary>
        /// 选中隶属专业节点的编号
        /// </summary>
        public string StrBH;
        /// <summary>
        /// 用户是否已经确定 否 则不提交
        /// </summary>
        public bool Confirmed = false;
        /// <summary>
        /// 返回修改后的编号
        /// </summary>
        public string StrFYBH;
        /// <summary>
        /// 返回修改后的名称
        /// </summary>
        public string StrFYMC;

        /// <summary>
        /// The view model receives this window, so it is built after InitializeComponent and then
        /// becomes the DataContext for the bindings.
        /// </summary>
        public FeeSplitView(ucGongChengView _gongchengView)
        {
            gongchengView = _gongchengView;
            this.InitializeComponent();
            viewModel = new ItemSelectionViewModel(this);
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Closes without touching the cost collection, so Confirmed stays false.
        /// </summary>
        private void btnOffline_Click(object sender, RoutedEventArgs e)
        {

            this.Close();
        }

        /// <summary>
        /// Validates the inputs, then replaces the split rows of one Ysid with fresh ones; only a
        /// full pass sets Confirmed. For example, coefficient 1.5 with ratios 40, 30 and 0 gives
        /// labor quantity 1.5 × 40 / 100 = 0.6, material 0.45 and no machine row, added once per
        /// collected item.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            int LngYSID_New = 0;
            List<int> ZyMlIDGroup = new List<int>();
            // Blank or unparsable text converts to 0, so this check rejects an empty coefficient
            // as well as a literal zero.
            if (StrToDecimal(FeeCoefficientBox.Text) == 0)
            {
                MessageBox.Show("取费系数不能为空！请确认。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Only the sum is tested: one nonzero ratio is enough, and categories left at 0
            // produce no rows below.
            if (StrToDecimal(LaborRatioBox.Text) + StrToDecimal(MaterialRatioBox.Text) + StrToDecimal(MachineRatioBox.Text) == 0)
            {
                MessageBox.Show("分摊占比不能为空！请确认。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (FeeCoefficientBox.Text == "" || combfymc.Text == "")
            {
                MessageBox.Show("请填入完整的分摊参数", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Index 0 is a placeholder; the row loop below starts at 1, so only the IDs added
            // after it become split targets.
            ZyMlIDGroup.Add(0);
            // Grid row 0 is skipped; a row counts only when its Whether cell reads True and its
            // type cell reads 355, and its CID becomes the Ysid_Gl of the new rows.
            for (int i = 1; i < ItemsGrid.Rows.Count; i++)
            {
                if (ItemsGrid[i, "Whether"].ToString().Equals("True") && ItemsGrid[i, "type"].ToString().Equals("355"))
                {

                    ZyMlIDGroup.Add(StrToInt(ItemsGrid[i, "CID"].ToString()));

                }
            }
            // The target Ysid comes from the selected item only in mode 1, which also sets that
            // item's Zmlb to 550; in any other mode LngYSID_New stays 0 and that value keys both
            // the removal and the new rows.
            if (EditMode == 1)
            {//安装工程的
                gongchengView.vm.fbfx.vm.SelZhys.Zmlb = "550";
                LngYSID_New = gongchengView.vm.fbfx.vm.SelZhys.Ysid;
            }
            StrFYBH = FeeCodeBox.Text;
            // Display name joined from the inputs, e.g. name X, method 分摊, coefficient 1.5 and
            // ratios 40, 30, 30 give "X - 分摊 - 1.5 - 40 - 30 - 30%".
            StrFYMC = combfymc.Text + " - " + CombQFJS.Text + " - " + FeeCoefficientBox.Text + " - " + LaborRatioBox.Text + " - " + MaterialRatioBox.Text + " - " + MachineRatioBox.Text + "%";
            // Each category quantity is the coefficient scaled by its percentage; a result of zero
            // or less skips that category.
            decimal dblRGQHGCL = StrToDecimal(FeeCoefficientBox.Text) * StrToDecimal(LaborRatioBox.Text) / 100;
            decimal dblFCQHGCL = StrToDecimal(FeeCoefficientBox.Text) * StrToDecimal(MaterialRatioBox.Text) / 100;
            decimal dblJXQHGCL = StrToDecimal(FeeCoefficientBox.Text) * StrToDecimal(MachineRatioBox.Text) / 100;
            // The matches are copied into a list first so gDicDezc is not modified while it is
            // being enumerated; clearing them before adding keeps a repeated apply from
            // duplicating rows.
            List<CostItem> gZhyss = gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == LngYSID_New).ToList();
            gZhyss.ForEach(s => gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Remove(s));
            for (int i = 1; i < ZyMlIDGroup.Count; i++)
            {
                if (dblRGQHGCL > 0)
                {
                    CostItem dezcDR = new CostItem();
                    // The split method picks the code family: 分摊 writes 01001/01002/01003 with
                    // SpecLB 1/11/21, anything else writes 04001/04002/04003 with SpecLB 2/12/22.
                    if (CombQFJS.Text == "分摊")
                    {
                        dezcDR.Ysid = LngYSID_New;
                        dezcDR.Bh = "01001";
                        dezcDR.Mc = "分摊";
                        dezcDR.Dw = "%";
                        dezcDR.Xxj = 0;
                        dezcDR.Dej = 0;
                        dezcDR.Sl = dblRGQHGCL;//直接从百分比过来的
                        dezcDR.Ysid_Gl = ZyMlIDGroup[i];
                        dezcDR.RcjLb = (int)EXP_ZY_RcjType.Person;
                        dezcDR.SpecLB = 1; //不调整
                        gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcDR);
                    }
                    else
                    {
                        dezcDR.Ysid = LngYSID_New;
                        dezcDR.Bh = "04001";
                        dezcDR.Mc = "分摊";
                        dezcDR.Dw = "%";
                        dezcDR.Xxj = 0;
                        dezcDR.Dej = 0;
                        dezcDR.Sl = dblRGQHGCL;
                        dezcDR.Ysid_Gl = ZyMlIDGroup[i];
                        dezcDR.RcjLb = (int)EXP_ZY_RcjType.Person;
                        dezcDR.SpecLB = 2; //不调整
                        gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcDR);
                    }
                }
                if (dblFCQHGCL > 0)
                {
                    CostItem dezcDC = new CostItem();
                    if (CombQFJS.Text == "分摊")
                    {
                        dezcDC.Ysid = LngYSID_New;
                        dezcDC.Bh = "01002";
                        dezcDC.Mc = "分摊";
                        dezcDC.Dw = "%";
                        dezcDC.Xxj = 0;
                        dezcDC.Dej = 0;
                        dezcDC.Sl = dblFCQHGCL;//直接从百分比过来的
                        dezcDC.Ysid_Gl = ZyMlIDGroup[i];
                        dezcDC.RcjLb = (int)EXP_ZY_RcjType.Material;
                        dezcDC.SpecLB = 11; //不调整材料
                        gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcDC);
                    }
                    else
                    {
                        dezcDC.Ysid = LngYSID_New;
                        dezcDC.Bh = "04002";
                        dezcDC.Mc = "分摊";
                        dezcDC.Dw = "%";
                        dezcDC.Xxj = 0;
                        dezcDC.Dej = 0;
                        dezcDC.Sl = dblFCQHGCL;//直接从百分比过来的
                        dezcDC.Ysid_Gl = ZyMlIDGroup[i];
                        dezcDC.RcjLb = (int)EXP_ZY_RcjType.Material;
                        dezcDC.SpecLB = 12; //不调整材料
                        gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcDC);
                    }

                }
                if (dblJXQHGCL > 0)
                {
                    CostItem dezcJX = new CostItem();
                    if (CombQFJS.Text == "分摊")
                    {
                        dezcJX.Ysid = LngYSID_New;
                        dezcJX.Bh = "01003";
                        dezcJX.Mc = "分摊";
                        dezcJX.Dw = "%";
                        dezcJX.Xxj = 0;
                        dezcJX.Dej = 0;
                        dezcJX.Sl = dblJXQHGCL;//直接从百分比过来的
                        dezcJX.Ysid_Gl = ZyMlIDGroup[i];
                        dezcJX.RcjLb = (int)EXP_ZY_RcjType.Machine;
                        dezcJX.SpecLB = 21; //不调整机械
                        gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcJX);
                    }
                    else
                    {
                        dezcJX.Ysid = LngYSID_New;
                        dezcJX.Bh = "04003";
                        dezcJX.Mc = "分摊";
                        dezcJX.Dw = "%";
                        dezcJX.Xxj = 0;
                        dezcJX.Dej = 0;
                        dezcJX.Sl = dblJXQHGCL;//直接从百分比过来的
                        dezcJX.Ysid_Gl = ZyMlIDGroup[i];
                        dezcJX.RcjLb = (int)EXP_ZY_RcjType.Machine;
                        dezcJX.SpecLB = 22; //不调整机械
                        gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcJX);
                    }

                }
            }
            // Set only after the collection has been rewritten, so true means the rows were
            // applied.
            Confirmed = true;
            this.Close();
        }

        /// <summary>
        /// TryParse leaves 0 on failure, so empty or non-numeric text yields 0, which the
        /// validation above relies on.
        /// </summary>
        private decimal StrToDecimal(string a)
        {
            try
            {
                decimal _b = 0;
                decimal.TryParse(a, out _b);
                return _b;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Same fallback for grid CIDs: a non-numeric CID becomes 0.
        /// </summary>
        private int StrToInt(string a)
        {
            try
            {
                int b = 0;
                int.TryParse(a, out b);
                return b;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private void RibbonWindow_ContentRendered(object sender, EventArgs e)
        {
        }
    }
}
