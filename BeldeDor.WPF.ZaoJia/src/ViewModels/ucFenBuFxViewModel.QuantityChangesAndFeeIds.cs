/*
 * Propagates a bill item's quantity or unit-price change onto its child cost items, handles the
 * begin and end of edits in the quantity-expression grid with undo recording, and sets category
 * and supply-type values across a cost-item tree. The shared field cmd links the parts:
 * dg_Jss_BeginningEdit creates it and records the row, the other methods add each object they are
 * about to change when cmd is not null, and dg_Jss_CellEditEnded saves the new state and inserts
 * it into the undo list. blankText holds the value from before the edit for comparison, and
 * IsNeedCallEdit must be set by the begin handler for the end handler to do anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// ucFenBuFxViewModel 的功能实现
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 修改清单及下级工程量

        #region 修改清单及子目工程量

        /// <summary>
        /// 修改清单工程量后，更新其下级子目的工程量
        /// </summary>
        /// <param name="LngRowQD"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyQuantityChange(Int32 LngRowQD, Decimal dblOldGCL, Decimal DblNewGCL, Boolean BolIsDanJia = false)
        {
            // Stays 0 when the old quantity is zero; that case is handled by its own branch below,
            // so the zero ratio is never applied.
            Decimal decBiLi = 0;
            Boolean BolHasZero = false;
            //合辑定额子目工程量 是否有想加公式的子目
            Boolean bolIsAddGS = false;

            if (dblOldGCL != 0)
            {
                // Ratio of new to old bill quantity, e.g. old 10 and new 15 give 1.5, which scales
                // each child's quantity.
                decBiLi = DblNewGCL / dblOldGCL;
            }

            // If the row's item is not a CostItem3, nothing is changed and no prompt is shown.
            CostItem3 ZaoJia_gczj_Zhys = DistributionView.dg_zhys.Rows[LngRowQD].DataItem as CostItem3;
            if (ZaoJia_gczj_Zhys != null)
            {
                // Only direct children are visited; deeper descendants keep their quantities.
                foreach (CostItem3 item in ZaoJia_gczj_Zhys.Children)
                {
                    if (cmd != null)
                    {
                        // The child is recorded before the skip checks below, so skipped children
                        // are also captured in the undo state.
                        cmd.AddData(item, Operate.EditData);
                    }

                    // Children whose Zmlb is "机械" keep their quantities.
                    if (item.Zmlb == "机械")
                    {
                        continue;
                    }

                    // Children marked "编辑" with unit "kg" or "块" also keep their quantities.
                    if (item.Zybj == "编辑" && (item.Dw == "kg" || item.Dw == "块"))
                    {
                        continue;
                    }
                    //增加单价工程量也可以录入工程量
                    if (DistributionView.dg_zhys.Columns["GCLJSS"].Visible && !BolIsDanJia)
                    {
                        //判断工程量计算式是否是缺省表达式,如果是那么就按消耗量计算,重新加载该定额消耗量
                        if (item.Gcljss.ToUpper().IndexOf("QS", StringComparison.Ordinal) >= 0)
                        {
                            // When the expression contains "QS" in any letter case, the child's
                            // quantity is recomputed from it, Yssl is derived by dividing by the
                            // conversion factor Zhxs, and UpdateGclByYsid applies the new value;
                            // bolIsAddGS then suppresses the prompt below.
                            item.Cysl = EvaluateQuantityExpression(item, item.Gcljss);
                            item.Yssl = (item.Cysl / item.Zhxs);
                            UpdateGclByYsid(item.Ysid, item.Yssl, "", false, true);
                            bolIsAddGS = true;
                        }

                        // Set for every child that takes this branch, whether or not its
                        // expression contained "QS".
                        BolHasZero = true;
                    }
                    else
                    {
                        // With an old quantity of zero the ratio cannot be used, so the stored
                        // per-unit factor Fl is used instead, e.g. Fl 0.5 and new quantity 20 give
                        // Yssl 10; if Fl is 0, Yssl is left unchanged.
                        if (dblOldGCL == 0)
                        {
                            if (item.Fl != 0)
                            {
                                item.Yssl = (item.Fl * DblNewGCL).Round(6);
                            }
                        }
                        else if (DblNewGCL == 0)
                        {
                            // Fl keeps the per-unit amount so a later change back from zero can
                            // restore it, e.g. Yssl 8 at old quantity 4 gives Fl 2, and a later
                            // change from 0 to 5 gives Yssl 10.
                            if (dblOldGCL != 0)
                            {
                                item.Fl = (item.Yssl / dblOldGCL).Round(4);
                            }
                            item.Yssl = 0;
                        }
                        else
                        {
                            // Ordinary case, e.g. Yssl 3 with ratio 1.5 becomes 4.5.
                            item.Yssl = (item.Yssl * decBiLi).Round(6);
                        }

                        // The converted quantity follows the new Yssl, and the expression is
                        // cleared so the child now holds a plain number.
                        item.Cysl = (item.Yssl * item.Zhxs).Round(6);
                        item.Gcljss = "";
                    }
                }

                //如果工程量为零要提示
                if (BolHasZero && bolIsAddGS == false)
                {
                    // The flag is cleared before the message, so the prompt appears only once
                    // while the flag stays false.
                    if (GlobalZaoJia.g_BolQdgclXg)
                    {
                        if (GlobalZaoJia.gSet.UserDef.Basic.IsQdDeGclRelate)
                        {
                            GlobalZaoJia.g_BolQdgclXg = false;
                            MessageBox.Show("请先修改相应定额下级工程量", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }
        }


        #endregion


        /// <summary>
        /// 修改单价后 对应清单下面的所有修改 
        /// </summary>
        /// <param name="LngRowQD"></param>
        /// <param name="dblOldDj"></param>
        /// <param name="DblNewDj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyCoefficientChange(Int32 LngRowQD, Decimal dblOldDj, Decimal DblNewDj, Boolean BolHasZhC)
        {
            Decimal bili; //新旧比例
            // Any exception, including DivideByZeroException when the denominator is zero, ends
            // the method silently, and resources already scaled keep their new coefficients.
            try
            {
                CostItem3 ZaoJia_gczj_Zhys = DistributionView.dg_zhys.Rows[LngRowQD].DataItem as CostItem3;

                if (BolHasZhC)
                {
                    Decimal decZcf_And_Sbf;
                    decZcf_And_Sbf = ZaoJia_gczj_Zhys.Zcf + ZaoJia_gczj_Zhys.Sbf;
                    // Zcf plus Sbf is taken out of both prices so that only the remaining part
                    // scales, e.g. old 120, new 150 and Zcf+Sbf 20 give (150-20)/(120-20) = 1.3.
                    bili = ((DblNewDj - decZcf_And_Sbf) / (dblOldDj - decZcf_And_Sbf)).Round(6);
                    foreach (CostItem3 itemCHILD in ZaoJia_gczj_Zhys.Children)
                    {
                        // Only resources whose coefficient is not exactly 1 are scaled; those at 1
                        // stay at 1.
                        foreach (var item in from a in itemCHILD.ListRcj
                                             where a.XiShu != 1
                                             select a)
                        {
                            if (cmd != null)
                            {
                                cmd.AddData(item, Operate.EditData);
                            }

                            // E.g. coefficient 1.2 times ratio 1.3 gives 1.56, rounded to 4
                            // places.
                            item.XiShu = (item.XiShu * bili).Round(4);
                        }
                    }
                }
                else
                {
                    // Without the Zcf/Sbf part the full prices are compared, e.g. 100 to 110 gives
                    // 1.1.
                    bili = (DblNewDj / dblOldDj).Round(6);
                    foreach (CostItem3 itemCHILD in ZaoJia_gczj_Zhys.Children)
                    {
                        foreach (var item in from a in itemCHILD.ListRcj
                                             where a.XiShu != 1
                                             select a)
                        {
                            if (cmd != null)
                            {
                                cmd.AddData(item, Operate.EditData);
                            }

                            item.XiShu = (item.XiShu * bili).Round(4);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Returns DekMc of the first DeList entry whose Zybj contains the given text as a
        /// substring, or "" when no entry matches or every Zybj is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDeNameByCode(string StrZyBJ)
        {
            var dlDekMc = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(a => (a.Zybj != null && a.Zybj.Contains(StrZyBJ)));
            if (dlDekMc != null)
            {
                return dlDekMc.DekMc;
            }

            return "";
        }

        /// <summary>
        /// 1.设置当前单元格正在编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dg_Jss_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid flex = sender as C1FlexGrid;
            // Events for out-of-range rows or columns are ignored before any edit state is set.
            if (e.Row >= flex.Rows.Count || e.Row < 0)
                return;

            if (e.Column >= flex.Columns.Count || e.Column < 0)
                return;

            if (e.Row == -1) return;

            ProjectQuantityItem gcljss = flex.Rows[e.Row].DataItem as ProjectQuantityItem;
            if (gcljss == null)
            {
                return;
            }

            // A cell with a null value starts no edit, so no undo command is created for it.
            if (flex[e.Row, e.Column] == null)
            {
                return;
            }

            //以防万一完成上一次编辑
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                // A pending edit in the previously active grid is completed before this grid
                // becomes the active one.
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = flex;

            //以后代码需要使用该值
            blankText = flex[e.Row, e.Column].ToString();

            //对可编辑单元格创建命令
            string columname = flex.Columns[e.Column].BoundPropertyName;
            // Cl, Jss, Bl, Cysl, Wz and Mc open a new undo command that records the row; XHSL and
            // Sl are cancelled, and any other column returns without setting IsNeedCallEdit, so
            // its end event is cancelled.
            switch (columname)
            {
                case "Cl":
                    if (gcljss.IsBt)
                    {
                        e.Cancel = true;
                        return;
                    }

                    cmd = new UndoRedoData(SelectedItem, Operate.EditData, gongChengViewModel.Dwgc_property);
                    cmd.AddData(gcljss, Operate.EditData);
                    // For Cl the baseline is the IsCaogao flag rather than the cell text, and the
                    // end handler compares against it.
                    blankText = gcljss.IsCaogao.ToString();
                    break;
                case "XHSL":
                    e.Cancel = true;
                    return;
                case "Jss":
                    cmd = new UndoRedoData(SelectedItem, Operate.EditData, gongChengViewModel.Dwgc_property);
                    cmd.AddData(gcljss, Operate.EditData);
                    break;
                case "Bl":
                    cmd = new UndoRedoData(SelectedItem, Operate.EditData, gongChengViewModel.Dwgc_property);
                    cmd.AddData(gcljss, Operate.EditData);
                    break;
                case "Cysl":
                    cmd = new UndoRedoData(SelectedItem, Operate.EditData, gongChengViewModel.Dwgc_property);
                    cmd.AddData(gcljss, Operate.EditData);
                    // For Cysl the baseline is Xtsl, which the end handler compares with the row's
                    // Xtsl.
                    blankText = gcljss.Xtsl.ToString();
                    break;

                case "Sl":
                    e.Cancel = true;
                    return;
                case "Wz":
                    cmd = new UndoRedoData(SelectedItem, Operate.EditData, gongChengViewModel.Dwgc_property);
                    cmd.AddData(gcljss, Operate.EditData);
                    break;

                case "Mc":
                    cmd = new UndoRedoData(SelectedItem, Operate.EditData, gongChengViewModel.Dwgc_property);
                    cmd.AddData(gcljss, Operate.EditData);
                    break;

                default:
                    return;
            }
            // Set on this view model and on the auxiliary one; the end handler resets both and
            // does nothing unless this flag was set.
            IsNeedCallEdit = true;
            gongChengViewModel.DivisionAuxView.vm.IsNeedCallEdit = true;
        }

        /// <summary>
        /// 2.结束编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dg_Jss_CellEditEnded(object sender, CellEditEventArgs e)
        {
            string strtip = string.Empty;
            //表示没有执行修改前的状态
            if (!IsNeedCallEdit)
            {
                // An end event without a matching begin is cancelled and records nothing.
                e.Cancel = true;
                return;
            }
            // Cleared before the checks below, so an early return here still leaves the next end
            // event needing a new begin.
            IsNeedCallEdit = false;
            gongChengViewModel.DivisionAuxView.vm.IsNeedCallEdit = false;

            C1FlexGrid flex = sender as C1FlexGrid;
            if (e.Row >= flex.Rows.Count || e.Row < 0)
                return;

            if (e.Column >= flex.Columns.Count || e.Column < 0)
                return;

            // If the cell text did not change, nothing is recorded in the undo list.
            if (flex[e.Row, e.Column].ToString() == blankText)
                return;

            ProjectQuantityItem gcljss = flex.Rows[e.Row].DataItem as ProjectQuantityItem;
            string columname = flex.Columns[e.Column].BoundPropertyName;
            switch (columname)
            {
                case "Cl":
                    if (gcljss.IsCaogao.ToString() == blankText)
                    {
                        return;
                    }
                    JiSuanDQH_GCL(true);
                    strtip = "修改计算/暂估";
                    break;
                case "Sl":
                    if (gcljss.IsJiSuan.ToString() == blankText)
                    {
                        return;
                    }
                    JiSuanDQH_GCL(true);
                    strtip = "修改计算/纳入";
                    break;
                case "Jss":
                    if (gcljss.Jss == blankText)
                    {
                        return;
                    }
                    //修复清单计算式中(A)未替换的问题
                    gcljss.Jss = gcljss.Jss.Replace("（", "(");
                    // Only the full-width opening parenthesis is replaced before the current
                    // expression is recalculated.
                    JiSuanDQH_GCL(true);
                    strtip = "修改计算式";
                    break;
                case "XHSL":
                    if (gcljss.Sl.ToString() == blankText)
                    {
                        return;
                    }
                    strtip = "修改消耗量";
                    break;
                case "Bl":
                    if (gcljss.Bl == blankText)
                    {
                        return;
                    }
                    // The number is trimmed; an empty value skips validation and recalculation but
                    // is still recorded as an edit.
                    gcljss.Bl = gcljss.Bl.Trim();
                    if (gcljss.Bl != "")
                    {
                        /*输入的编号只能为0-9，英文字母用数字或者英文代换*/
                        if (!IsCalcExpressionValid(gcljss.Bl))
                        {
                            MessageBox.Show("请输入正确的编号,如还未清单表中已存在等错误", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            // An invalid number restores the old text and returns, so nothing is
                            // added to the undo list.
                            gcljss.Bl = blankText;
                            return;
                        }

                        //修改编号与以前重复则取消编辑
                        if (gongChengViewModel.DivisionAuxView.vm.HasRepeatBL(gcljss.Bl, gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Selection.Row))
                        {
                            MessageBox.Show("编号已经存在！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            gcljss.Bl = blankText;
                            return;
                        }

                        // References to the old number in other expressions are renamed to the new
                        // one before all quantities are recalculated.
                        gongChengViewModel.DivisionAuxView.vm.ReplaceJiSuanBL(blankText, gcljss.Bl);

                        JiSuanGCL();
                    }

                    strtip = "修改编号";
                    break;
                case "Cysl":
                    if (gcljss.Xtsl.ToString() == blankText)
                    {
                        return;
                    }
                    JiSuanDQH_GCL(true);
                    strtip = "修改计算/消耗量";
                    break;

                case "Wz":
                    if (gcljss.Wz == blankText)
                    {
                        return;
                    }
                    strtip = "修改物资";
                    break;

                case "Mc":
                    if (gcljss.Mc == blankText)
                    {
                        return;
                    }
                    strtip = "修改名称";
                    break;
                default:
                    return;
            }
            // The state after the edit is captured and the command is inserted with strtip as its
            // label.
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, strtip);
        }

        #region 工料机属性相关


        /// <summary>
        /// 暂定子目关联单位，
        /// </summary>
        /// <value>The list qfid.</value>
        public List<string> ListQfid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return qfidList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Listeners are notified only when a different list reference is assigned.
                if (qfidList != value)
                {
                    qfidList = value;
                    OnPropertyChanged("ListQfid");
                }
            }
        }

        /// <summary>
        /// 从基本参数列表获取暂定分类信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitialQfid()
        {
            // Collects the Nr text of every basic-parameter entry whose JjlxId is "分类标记".
            ListQfid = (from jj in gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList
                        where jj.JjlxId == "分类标记"
                        select jj.Nr).ToList<string>();
        }

        /// <summary>
        /// 更新CostItem3对象工料机属性分部分项关联单位值
        /// </summary>
        /// <param name="zhys">The zhys.</param>
        /// <param name="Qfid">The qfid.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateQfid(CostItem3 zhys, int Qfid)
        {
            //获取整个树的子节点，包括自己。这样就可以不用递归设置
            List<int> listyanid = new List<int>();

            //添加自己
            zhys.Qfid = Qfid;
            // The root item is always updated and listed, but it is not added to cmd, so only
            // descendants are recorded for undo.
            listyanid.Add(zhys.Ysid);

            //调用GetAllDescendants获取所有子节点，进行属性设定……
            foreach (CostItem3 son_zhys in GetAllDescendants(zhys))
            {
                // Descendants with Zmlb "定额子目" are skipped, but their own children are still
                // updated because the descendant list is already flattened.
                if (son_zhys.Zmlb == "定额子目")
                {
                    continue;
                }

                if (cmd != null)
                {
                    cmd.AddData(son_zhys, Operate.EditData);
                }
                son_zhys.Qfid = Qfid;
                listyanid.Add(son_zhys.Ysid);
            }

            //指定朝某行修改数据，而不是刷新整个
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            // Recalculates only the items whose Ysid was collected above.
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, listyanid);
        }

        /// <summary>
        /// 获取children里的所有节点，包括深子节点
        /// </summary>
        /// <param name="zhys">The zhys.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CostItem3> GetAllDescendants(CostItem3 zhys)
        {
            // Depth-first, parent before children, e.g. A with children B (which has child C) and
            // D yields B, C, D.
            List<CostItem3> listZhys = new List<CostItem3>();
            foreach (CostItem3 item in zhys.Children)
            {
                listZhys.Add(item);

                listZhys.AddRange(GetAllDescendants(item));
            }

            return listZhys;
        }

        /// <summary>
        /// 更新CostItem3对象工料机的供料类型
        /// </summary>
        /// <param name="zhys">The zhys.</param>
        /// <param name="strGzlx">The STR gzlx.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateGzlx(CostItem3 zhys, string strGzlx)
        {
            // With Fbcch 0 only the item itself changes; otherwise SetChildrenGzlx also applies
            // the value to its children.
            if (zhys.Fbcch == 0)
            {

                zhys.Gzlx = strGzlx;
            }
            else
            {
                zhys.Gzlx = strGzlx;
                SetChildrenGzlx(zhys, strGzlx);
            }
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        #endregion
    }
}
