/*
 * Keeps the cost-item grid consistent: it removes blank rows, attaches formwork (Lx 3) and rebar
 * (Lx 4) materials to a construction activity, and recomputes the quantities of rows linked to
 * that activity. Rows come from the union of the three lists gDicFbfx, gDicZjCsxm and gDicDjCsxm.
 * Links between rows come from gDicMbGj. TongYiJSMB first calls RecalculateLinkedValues, which
 * derives each linked target's quantity from its Lx 2 source rows and records each change in the
 * shared cmd undo object; only after that does it prompt for or auto-select materials.
 * RecalculateLinkedValues also sets gDicIsCal, and UnLoadForm reads that flag to decide whether
 * SortQd runs after blank-row cleanup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.CellFactories;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using ActiproSoftware.Text.Utility;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// ucFenBuFx窗口 的视图模型
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 操作方法
        /// <summary>
        /// 清空分部分项多余的空白行
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteEmptyRows()
        {
            // Union removes duplicate references. A row is collected only when its Zylx is
            // CLSZYLX_KHH and the shared helper judges it blank.
            var listempty = Enumerable.ToList(Enumerable.Where(Enumerable.Union(
                                             Enumerable.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx, gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm), gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm), (zhys) =>
               {
                   return zhys.Zylx == Statics.CLSZYLX_KHH && IsEmptyRowOfYss(zhys);
               }));
            // With nothing to delete, no undo entry is created.
            if (!Enumerable.Any(listempty))
                return;

            // The rows are recorded in the cmd field before they are removed, so the undo entry
            // can restore them. RecalculateLinkedValues later appends updates to whatever cmd then
            // holds.
            cmd = new UndoRedoData();
            cmd.AddData(listempty.ToArray(), Operate.DELETE, true, NeedCal.Doing);

            // Each list is filtered against the same collected set, so a blank row is removed from
            // whichever of the three lists contains it.
            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.RemoveAll(zhys => listempty.Contains(zhys));
            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(zhys => listempty.Contains(zhys));
            gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(zhys => listempty.Contains(zhys));

            // The new state is saved after all three removals, so the whole cleanup is undone as
            // one step labelled with the given text.
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "清除空白行");
        }
        #endregion

        /// <summary>
        /// 添加模板工料
        /// </summary>
        /// <param name="LngYSID">施工活动ID</param>
        /// <param name="BolNeedGengXin">是否检查已有的模板工料</param>
        /// <param name="IsChkboxzdxzChecked">模板到工料是否自动选择</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TongYiJSMB(int LngYSID, decimal DblNewGCL, string StrDEBHOld, bool BolXianShiXS = true, bool BolNeedGengXin = true, bool IsChkboxzdxzChecked = true)
        {
            int LngYSID2 = LngYSID;
            // An id of 0 means no activity; nothing is recalculated and no prompt is shown.
            if (LngYSID2 == 0)
                return;

            bool exists = false;
            bool exists2 = false;
            var allZhys = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                                                  .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm)
                                                  .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            // This query is lazy and is only used to test whether any row carries the activity id.
            var lsLngYssID = allZhys.Where(zhys => zhys.Ysid == LngYSID2);

            // The existing-material check scans every CLSZYLX_YSX row across all three lists, not
            // only the rows carrying LngYSID.
            if (BolNeedGengXin && (lsLngYssID.Any()))
            {
                var Ysx = allZhys.Where(zhys => zhys.Zylx == Statics.CLSZYLX_YSX);
                foreach (CostItem3 ysxItem in Ysx)
                {
                    string dekId = GetDekID(ysxItem.Zybj);
                    // An empty library id or a missing library file returns from the whole method,
                    // which also skips the recalculation and prompts below.
                    if (dekId == "")
                        return;
                    if (!GcDataArrange.IsDeFileExist(dekId))
                        return;


                    var ysfxid = HardwareInfo.MingChengChuLi(ysxItem.Bh);
                    // The library entries for this row's processed Bh are queried. A type-3 entry
                    // counts as an existing formwork material and a type-4 entry as an existing
                    // rebar material.
                    ObservableCollection<ZaoJia_De_Mbgj> items = new ObservableCollection<ZaoJia_De_Mbgj>(DbEntrance.getInstance().GetMbGj(dekId, ysfxid, 1, true));

                    if (Enumerable.Any(items))
                    {
                        var templateEntry = items.FirstOrDefault(mbgj => mbgj.Lx == 3);
                        if (templateEntry != null)
                        {
                            exists = true;
                        }

                        var blGangJin = items.FirstOrDefault(mbgj => mbgj.Lx == 4);
                        if (blGangJin != null)
                        {
                            exists2 = true;
                        }

                    }

                }
            }

            bool blisrefreshMoban = false, blisrefreshGangjin = false;
            // Linked rows already present in gDicMbGj also count as existing materials, which
            // suppresses the matching selection and prompt below.
            RecalculateLinkedValues(LngYSID2, ref blisrefreshMoban, ref blisrefreshGangjin);
            if (blisrefreshMoban) exists = true;
            if (blisrefreshGangjin) exists2 = true;

            // The selected grid row is used only in the notice text.
            int intActiveRow = DistributionView.dg_zhys.Selection.Row;

            bool chooseMOrGJ = false;  //是否已选择了模板工料
            string needShowMsg = string.Empty;
            //换算到工料（模板）

            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.Basic.IsMoBan && !exists)
            {
                chooseMOrGJ = false;
                // The dg_mb row count below is read after this call, so the branch depends on what
                // it loads.
                XianShiMbgj();
                // With exactly one candidate, it is selected and applied without asking.
                if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Count == 1) //模板就一行数据
                {
                    gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Select(0, 0);
                    DblClickMoBan(false);
                    chooseMOrGJ = true;
                }
                else if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Count > 1)
                {//模板行数大于1  弹出选择模板工料进行换算
                    // In automatic mode, the first candidate flagged IsChoose is applied and the
                    // loop stops.
                    if (IsChkboxzdxzChecked)
                    {
                        //从模板库中选择第一条数据进行換算
                        for (int i = 0; i < gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows.Count; i++)
                        {
                            ZaoJia_De_Mbgj result = this.gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Rows[i].DataItem as ZaoJia_De_Mbgj;
                            if (result.IsChoose)
                            {
                                gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Select(i, gongChengViewModel.DivisionAuxView.MobanGjView.dg_mb.Selection.Column);
                                DblClickMoBan(false);
                                chooseMOrGJ = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // In manual mode, opening the dialog counts as a choice, whatever the user
                        // does in it.
                        chooseMOrGJ = true;
                        TemplateSelectWindow frm = new TemplateSelectWindow(DistributionView);
                        frm.Owner = (Window)gongChengViewModel.main;
                        frm.TabMode = 2;
                        frm.SelectedName = SelectedItem.Zhmc;
                        frm.ShowDialog();
                    }
                }
                // The notice appears when there are no candidate rows, or when automatic mode
                // found no IsChoose row.
                if (!chooseMOrGJ)
                {
                    needShowMsg = "提示！第" + intActiveRow + "行记录，";
                    needShowMsg += "编号:" + SelectedItem.Bh + "组价文件,未建立人材机匹配库!匹配名称:" + SelectedItem.Zhmc + "(系统人工费为0.建议：1.确未建立人材机匹配库。请到‘人材机使用’列选择模板工料添加绑定。2.并建议建立人材机耗量示清单和人工单价，根据人材机绑定系统自动调整人工费或更改为费率组价";
                    needShowMsg += "未找到对应模板工料!";
                    MessageBox.Show(needShowMsg, "合规检查", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }

            //自动追加换算到工料（钢筋）
            if (BeldeDor.WPF.ZaoJia.Models.GlobalZaoJia.gSet.UserDef.Basic.IsGangJin && !exists2)
            {
                XianShiMbgj();

                // The rebar branch mirrors the formwork one on dg_gj, with TabMode 1 instead of 2.
                if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Count == 1)//钢筋行数等于1
                {
                    gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Select(0, 0);
                    // The single-row case passes true as the second argument, while the automatic
                    // loop below passes false.
                    DblClickGangJin(false, true);
                    chooseMOrGJ = true;
                }
                else if (gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Count > 1)
                {//钢筋行数大于1 弹出选择模板工料进行换算
                    if (IsChkboxzdxzChecked)
                    {
                        // This loop has no break, so each rebar row flagged IsChoose is selected
                        // and applied in turn.
                        for (int i1 = 0; i1 < gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows.Count; i1++)
                        {
                            ZaoJia_De_Mbgj result = this.gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Rows[i1].DataItem as ZaoJia_De_Mbgj;

                            if (result.IsChoose)
                            {
                                gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Select(i1, gongChengViewModel.DivisionAuxView.MobanGjView.dg_gj.Selection.Column);
                                DblClickGangJin(false, false);
                                chooseMOrGJ = true;

                            }
                        }
                    }
                    else
                    {
                        chooseMOrGJ = true;
                        TemplateSelectWindow frm = new TemplateSelectWindow(DistributionView);
                        frm.Owner = (Window)gongChengViewModel.main;
                        frm.TabMode = 1;
                        frm.SelectedName = SelectedItem.Zhmc;
                        frm.ShowDialog();
                    }
                }

                if (!chooseMOrGJ)
                {
                    needShowMsg = "提示！第" + intActiveRow + "行记录，";
                    needShowMsg += "编号:" + SelectedItem.Bh + "组价文件,未建立人材机匹配库!匹配名称:" + SelectedItem.Zhmc + "(系统人工费为0.建议：1.确未建立人材机匹配库。请到‘人材机使用’列选择模板工料添加绑定。2.并建议建立人材机耗量示清单和人工单价，根据人材机绑定系统自动调整人工费或更改为费率组价";
                    needShowMsg += "未找到对应钢筋工料!";
                    MessageBox.Show(needShowMsg, "合规检查", MessageBoxButton.OK, MessageBoxImage.Information);

                }
            }
        }

        /// <summary>
        /// 根据模板工料重新计算关联行的工程量
        /// </summary>
        /// <param name="ysid">施工活动ID</param>
        /// <param name="isMoban">是否存在模板工料</param>
        /// <param name="isGangjin">是否存在钢筋工料</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RecalculateLinkedValues(int ysid, ref bool isMoban, ref bool isGangjin)
        {
            // Accumulates the quantity for one target row; it is reset per target.
            decimal dblSumGcl = default(decimal);

            // Divisor or multiplier taken from a parent row; it is 1 unless that parent passes
            // IsLittleQd and IsBzj.
            decimal dblXname = decimal.One;

            var ListZhysAll = gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx
                                    .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm)
                                    .Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            // A cross join of every link with every row in the three lists, filtered to links from
            // activity ysid. This pairs each formwork or rebar link with the row (Ysid 0) whose
            // relevance id matches it.
            var itemList = Enumerable.Select(Enumerable.Where(Enumerable
                            .SelectMany(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj,
                                (mbgj) => ListZhysAll, (Mbgj, Zhys) => new { Mbgj, Zhys }), (s) =>
               {
                   return s.Mbgj.Ysid == ysid && s.Zhys.Ysid == 0 && s.Mbgj.Ysfxid == GcFuctionHelper.GetDwgcRowRelevanceID(s.Zhys) && (s.Mbgj.Lx == 3 || s.Mbgj.Lx == 4);
               }), (pair) =>
               {
                   // key1 is the target row's Hang; Lx tells whether the target came from a
                   // formwork or a rebar link.
                   return new { key1 = pair.Zhys.Hang, pair.Mbgj.Lx };
               });

            // itemList is lazy, so the cross join is evaluated again by the foreach.
            if (Enumerable.Any(itemList))
            {
                foreach (var result in itemList)
                {
                    dblSumGcl = default(decimal);
                    // Type-2 links pointing at the target's Hang are its sources. Each link names
                    // a source row through Ysid_hang and a factor through Xs.
                    var lstMbgjs = Enumerable.Where(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj, mbgj =>
                                    {
                                        return mbgj.Ysid > 0 && mbgj.Ysfxid == result.key1 && mbgj.Lx == 2;
                                    });
                    if (Enumerable.Any(lstMbgjs))
                    {
                        foreach (var resultMbgjs in lstMbgjs)
                        {
                            if (resultMbgjs.Ysid > 0)
                            {
                                // CLSZYLX_YSX rows are excluded, so only item rows can serve as a
                                // source.
                                var Ys_zhys = Enumerable.FirstOrDefault(ListZhysAll,
                                    zhys => zhys.Hang == resultMbgjs.Ysid_hang && zhys.Zylx != Statics.CLSZYLX_YSX);
                                if (Ys_zhys != null)
                                {
                                    var parent = Ys_zhys.Parent;
                                    if (parent != null)
                                    {
                                        // A source under an IsLittleQd parent that is IsBzj is
                                        // scaled by that parent's Yssl; any other source uses 1.
                                        if (GcDataInitial.IsLittleQd(parent, false))
                                        {
                                            //20160420 将签详细组价修改
                                            if (parent.IsBzj)
                                            {
                                                dblXname = parent.Yssl;
                                            }
                                            else
                                            {
                                                dblXname = decimal.One;
                                            }
                                        }
                                        else
                                        {
                                            dblXname = decimal.One;
                                        }
                                    }
                                    else
                                    {
                                        dblXname = decimal.One;
                                    }
                                    // Example: a source with Yssl 10 and Xs 0.5 under a plain
                                    // parent adds 5. A source with Yssl 4 and Xs 2 under a Bzj
                                    // parent with Yssl 3 adds 24. The sum is 29.
                                    dblSumGcl += Ys_zhys.Yssl * dblXname * resultMbgjs.Xs;
                                }
                            }
                            else
                            {
                                dblSumGcl += resultMbgjs.Gcl;
                            }

                            //20150808 修改出负数情况
                            resultMbgjs.Ysid_gl = Math.Abs(resultMbgjs.Ysid_gl);
                        }
                    }

                    // The target row is found by the key1 Hang; if none matches, the sum is
                    // discarded, though the Lx flag below is still set.
                    var Tag_Zhang_Zhys = ListZhysAll.FirstOrDefault(zhys => zhys.Hang == result.key1);
                    if (Tag_Zhang_Zhys != null)
                    {
                        CostItem3 parent = Tag_Zhang_Zhys.Parent;
                        if (parent != null)
                        {
                            // The target's own parent gives the divisor, using the same rule as
                            // for the sources.
                            if (GcDataInitial.IsLittleQd(parent, false))
                            {

                                //20160420 将签详细组价修改
                                if (parent.IsBzj)
                                {
                                    dblXname = parent.Yssl;
                                }
                                else
                                {
                                    dblXname = decimal.One;
                                }
                            }
                            else
                            {
                                dblXname = decimal.One;
                            }
                        }
                        else
                        {
                            dblXname = decimal.One;
                        }
                        // The row is recorded before it is modified, so undo restores its previous
                        // values.
                        if (cmd != null)
                            cmd.AddData(Tag_Zhang_Zhys, Operate.UPDATE);
                        // Continuing the example, under a Bzj parent with Yssl 2 the target gets
                        // 29 / 2 = 14.5, rounded to 6 places. A zero divisor yields 0 instead of a
                        // division error.
                        Tag_Zhang_Zhys.Yssl = (dblXname == decimal.Zero ? decimal.Zero : dblSumGcl / dblXname).Round(6);
                        // Cysl and Zhhj are derived from the new Yssl through Zhxs and Zhdj; with
                        // Zhxs 1.2, Cysl is 17.4.
                        Tag_Zhang_Zhys.Cysl = Tag_Zhang_Zhys.Yssl * Tag_Zhang_Zhys.Zhxs;
                        Tag_Zhang_Zhys.Zhhj = Tag_Zhang_Zhys.Zhdj * Tag_Zhang_Zhys.Yssl;
                        // The quantity breakdown is cleared because the quantity is now derived
                        // from the links rather than from a calculation list.
                        Tag_Zhang_Zhys.ListGclJss.Clear();
                        // Fbcch 0 is recalculated as a norm row; IsLittleQd rows as bill items;
                        // other rows with Fbcch above 0 as divisions.
                        if (Tag_Zhang_Zhys.Fbcch == 0)
                        {
                            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, Tag_Zhang_Zhys);
                        }
                        else if (GcDataInitial.IsLittleQd(Tag_Zhang_Zhys, false))
                        {
                            gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid, Tag_Zhang_Zhys);
                        }
                        else if (Tag_Zhang_Zhys.Fbcch > 0 && !GcDataInitial.IsLittleQd(Tag_Zhang_Zhys, false))
                        {
                            gongChengViewModel.xmProject_Data.cal.CalFenBuValue(gongChengViewModel.Dwgc_property.GcGuid, Tag_Zhang_Zhys);
                        }
                        // This flag makes UnLoadForm run SortQd when the view closes.
                        gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                    }

                    //模板工料
                    if (result.Lx == 3)
                    {
                        // Flags are set per matched link even if no target row was found, so
                        // TongYiJSMB skips the corresponding prompt.
                        isMoban = true;
                    }
                    //钢筋工料
                    else if (result.Lx == 4)
                    {
                        isGangjin = true;
                    }

                }
            }
            // The result is always true; callers learn what was found only through the ref flags.
            return true;
        }

        /// <summary>
        /// 根据分部内容 获取分部编号
        /// </summary>
        /// <param name="StrZyMC"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindDekIdByName(string StrZyMC)
        {
            // The first library entry whose Ztmczwgs equals the name supplies the id; with no
            // match, an empty string is returned.
            IEnumerable<DeList> deid = Enumerable.Where(GlobalZaoJia.gSet.DeData.DeList, (de) => { return de.Ztmczwgs == StrZyMC; });
            if (deid.Count() > 0)
            {
                return deid.ElementAt(0).DekId;
            }
            return "";
        }

        /// <summary>
        /// 获取分部分项行是否空白行
        /// </summary>
        /// <param name="Row">分部分项行号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmptyRowOfYss(int Row)
        {
            // Row numbers below 1 are never treated as blank, so grid row 0 is never judged blank.
            if (Row < 1)
                return false;

            // A row whose DataItem is not a CostItem3 passes null to the helper.
            CostItem3 zhys = DistributionView.dg_zhys.Rows[Row].DataItem as CostItem3;

            return GcFuctionHelper.IsEmptyRowOfYss(zhys);

        }

        /// <summary>
        /// 获取分部分项行是否空白行
        /// </summary>
        /// <param name="zhys">分部分项行</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmptyRowOfYss(CostItem3 zhys)
        {
            return GcFuctionHelper.IsEmptyRowOfYss(zhys);
        }

        /// <summary>
        /// 窗口关闭进行的工作
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnLoadForm()
        {
            //是否删除空白行
            if (GlobalZaoJia.gSet.UserDef.Basic.IsDeleteEmptyRow)
            {
                // Blank rows are removed first, then empty calculation rows, and only then is
                // sorting done, so sorting works on the cleaned lists.
                DeleteEmptyRows();
            }

            //是否删除措施项目空白行
            if (GlobalZaoJia.gSet.UserDef.Basic.IsDeleteEmptyJssRow)
            {
                RemoveEmptyGclJss();
            }

            // The flag is set when linked quantities were recalculated during this session.
            if (gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal)
            {
                SortQd();
            }
        }
    }
}
