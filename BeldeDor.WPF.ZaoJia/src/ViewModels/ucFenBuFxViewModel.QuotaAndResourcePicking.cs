/*
 * Fills the selected row of the dg_zhys grid from a chosen item, one kind per method, and
 * registers each change as a single undo step. SelectDingE, SelectCL, SelectJX and SelectPB share
 * one path: check the selection, create the shared cmd, insert a row with XinZengJL_YSS unless the
 * current one is empty, fill it with a ShuaXinYSS variant, then call SaveNewState and
 * InsertInUnDoRedo. SelectDingE also asks for or derives a quantity, and EvaluateAmount turns it
 * into a number and may rewrite ListGclJss. GenZongDingWei moves the bill and quota grids to match
 * SelectedItem. It reads lastTabIndex, which TabQdde_SelectionChanged sets first.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using C1.WPF.FlexGrid;
using System.Xml.Serialization;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.GcDatas;
using Caliburn.Micro;
using C1.WPF;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows.Threading;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 单位工程 分部分项 ViewModel
    /// </summary>
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 增加撤销操作
        /// <summary>
        /// 使用窗口选择定额
        /// </summary>
        /// <param name="strdebh">定额编号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectDingE(string strdebh, decimal decgcl = 0m, string strdekid = "")
        {
            // A missing selection or a row that ValidateRowPosition rejects ends the call before
            // cmd is created, so no undo entry is made.
            if (SelectedItem == null) return;
            // Position 0 is passed with the current grid row. The inline comment marks rows under
            // a part heading as not editable.
            if (!ValidateRowPosition(DistributionView.dg_zhys.Selection.Row, 0)) return;//部位下面不能编辑

            //增加撤销操作
            cmd = new UndoRedoData();
            // A negative Selection.Row means no grid row is selected, so XinZengJL_YSS is called
            // with 1. Otherwise the new row goes directly after the selection, unless
            // IsEmptyRowOfYss reports that the selected row can be reused.
            if (DistributionView.dg_zhys.Selection.Row >= 0) //新增数据
            {
                if (!IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                    XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1);
            }
            else
                XinZengJL_YSS(1);//新增数据

            // If ShuaXinYSS fails, the method returns after cmd was created but before
            // SaveNewState and InsertInUnDoRedo, so no "选择定额" undo step is recorded.
            if (!ShuaXinYSS(strdebh, DistributionView.dg_zhys.Selection.Row, true, strdekid))
                return;
            StrHasShow = "";
            RefreshActiveTab();
            if (SelectedItem == null) return;
            // strJSSJSB holds the quantity text that is finally evaluated. strJSSYZFX keeps the
            // parent's own Cysl text, used later to tell whether the entry just repeats the
            // parent's amount.
            string strJSSJSB = string.Empty;//解释算式表达式原始的
            string strJSSYZFX = string.Empty;//解释算式用作判断是否按比例的
            if (SelectedItem.Parent != null)
            {
                // The default quantity comes from the parent only for a row with Fbcch 0 that has
                // a Parent. Other rows start with an empty default.
                if (SelectedItem.Fbcch == 0)
                {
                    // The parent's amount is converted into this row's unit. For example, parent
                    // Cysl 250 with a factor of 100 gives the default "2.5". A factor of 0 leaves
                    // strJSSJSB empty, but strJSSYZFX is still set.
                    decimal decdwzhxs = GcFuctionHelper.GetUnitConversionFactor(SelectedItem.Cgdw, SelectedItem.Parent.Cgdw);
                    if (decdwzhxs != 0)
                    {
                        strJSSJSB = (SelectedItem.Parent.Cysl / decdwzhxs).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    strJSSYZFX = SelectedItem.Parent.Cysl.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            //工程量
            if (GlobalZaoJia.gSet.UserDef.Basic.IsGongChengLiang && decgcl == 0)
            {
                // When the IsGongChengLiang setting is on and the caller passed no quantity, the
                // user is prompted with the derived default. The returned text replaces strJSSJSB,
                // so a blank answer produces an empty quantity.
                strJSSJSB = InputBox.ShowInputBox("工料", "数量（" + SelectedItem.Cgdw, strJSSJSB);
            }
            else if (decgcl != 0)
            {
                // A non-zero decgcl from the caller is used without a prompt and overrides the
                // derived default.
                strJSSJSB = decgcl.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            // With the Gcljss column visible, the calculation text is stored on the row and
            // evaluated here. Otherwise EvaluateAmount handles both parsing and the ListGclJss
            // prompts.
            if (DistributionView.dg_zhys.Columns["Gcljss"].IsVisible)//计算式显示
            {
                strJSSJSB = strJSSJSB.Replace("*-", "1");
                // For a plain number, only the parent's exact amount is recorded as the marker
                // "1". For example, "250" with parent Cysl 250 gives "1", while "0" or "12.5" give
                // an empty Gcljss. Any non-numeric text is kept verbatim as the formula.
                if (new Regex(@"^(-?\d+)(\.\d+)?$").IsMatch(strJSSJSB))
                {//纯数字
                    if (strJSSJSB == strJSSYZFX && strJSSJSB != "0")
                    {
                        SelectedItem.Gcljss = "1";
                    }
                    else
                    {
                        SelectedItem.Gcljss = "";
                    }
                }
                else
                    SelectedItem.Gcljss = strJSSJSB;
                // The text is passed to ReplaceCalcString with "1" and the parent's amount text
                // only when the row has a parent-derived amount, before Calcengine evaluates it.
                if (strJSSYZFX != "")
                    strJSSJSB = ReplaceCalcString(strJSSJSB, "1", strJSSYZFX);
                Common.CalExpression.Calcengine calJS = new Common.CalExpression.Calcengine();
                //解释公式
                decgcl = GcFuctionHelper.GetGCLFormat(calJS.Evaluate(strJSSJSB), SelectedItem.Cgdw);
                // The return value of EvaluateAmount is ignored here. It is called with b = true
                // so the already-evaluated number can trigger the breakdown-consistency prompt.
                EvaluateAmount(decgcl.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
                if (SelectedItem.Parent != null)
                {
                    //定额子目按比例未计算不得按工程量计算
                    if (SelectedItem.Fbcch == 0)
                    {
                        // The warning appears only when the units differ and the row keeps the "1"
                        // marker, meaning the parent's amount was taken without a unit conversion.
                        if (!GcFuctionHelper.IsSameCgdw(SelectedItem.Cgdw, SelectedItem.Parent.Cgdw) && SelectedItem.Gcljss == "1")
                        {
                            MessageBox.Show("请注意如果超高、大超高等项目未按比例增事实工程量对费用影响很大，不推荐这样使用", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
            else
            {
                // On this path EvaluateAmount both evaluates the text and may replace ListGclJss.
                // Its result is then formatted for the row's unit.
                decgcl = EvaluateAmount(strJSSJSB, true);
                decgcl = GcFuctionHelper.GetGCLFormat(decgcl, SelectedItem.Cgdw);
            }

            // A zero quantity leaves Cysl and Yssl unchanged. The recalculation and
            // UpdateGclByYsid below still run.
            if (decgcl != 0)
            {
                SelectedItem.Cysl = decgcl;//工程量
                // Yssl is derived by dividing by Zhxs. For example, Cysl 30 with Zhxs 10 gives
                // Yssl 3.
                SelectedItem.Yssl = decgcl / SelectedItem.Zhxs;

                CheckConversionFactor();
            }
            // gDicIsCal is set before CalDingEValue recalculates the row. UpdateGclByYsid then
            // passes the new Yssl on to related records for the same Ysid.
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            //修改相关增减材料
            UpdateGclByYsid(SelectedItem.Ysid, SelectedItem.Yssl, SelectedItem.Bh, false);

            // SaveNewState runs only after every change above, so the insert, fill and quantity
            // changes all fall inside one undo command.
            cmd.SaveNewState();

            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "选择定额", "");
        }

        /// <summary>
        /// 解释算数
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal EvaluateAmount(string a, bool b)
        {
            // Numeric text is parsed directly. Any other text goes to Calcengine, and only that
            // branch may offer to store the expression as a calculation-breakdown line.
            decimal ret = 0;
            if (new Regex(@"^(-?\d+)(\.\d+)?$").IsMatch(a))
            {
                ret = a.StringToDecimal();

                // When b is false, the parsed number is multiplied by Zhxs before comparing it
                // with the breakdown total. For example, "3" with Zhxs 10 is checked as 30. The
                // method still returns the unscaled 3 on this branch.
                decimal xs = b ? ret : ret * SelectedItem.Zhxs;
                // When the entered total differs from the breakdown, only the Yes answer keeps the
                // breakdown. Any other result clears ListGclJss.
                if (!IsTotalMatching(SelectedItem, xs))
                {
                    MessageBoxResult rs = MessageBox.Show("修改工程量导致工料计算式与工程量不一致，是否需保留原计算式？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    switch (rs)
                    {
                        case MessageBoxResult.Yes:
                            break;
                        default:
                            SelectedItem.ListGclJss.Clear();
                            StrHasShow = StrHasShow.Replace("工料", "");
                            RefreshActiveTab();
                            break;
                    }
                }
            }
            else
            {
                // For an expression, ret is the evaluated value. strJS keeps the original text so
                // the stored breakdown line shows the formula rather than the result.
                BeldeDor.WPF.ZaoJia.Common.CalExpression.Calcengine cal = new Common.CalExpression.Calcengine();
                ret = cal.Evaluate(a);
                string strJS = a;
                bool IsBaoLiu = true;
                // The question is asked only when HasPriceEntries is true for the row. Otherwise
                // the expression is always kept, and only an explicit No discards it.
                if (HasPriceEntries(SelectedItem))
                {
                    MessageBoxResult rs = MessageBox.Show("是否将此工程量计算式保存到工料计算式中？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    switch (rs)
                    {
                        case MessageBoxResult.No:
                            IsBaoLiu = false;
                            break;
                        default:
                            IsBaoLiu = true;
                            break;
                    }
                }
                if (IsBaoLiu)
                {
                    // Keeping the expression replaces the whole ListGclJss with a single line
                    // whose Sl is the evaluated value. A blank expression just empties the list.
                    SelectedItem.ListGclJss.Clear();
                    if (a.Trim() != "")
                    {
                        ProjectQuantityItem itemJS = new ProjectQuantityItem();
                        itemJS.IsJiSuan = false;
                        itemJS.Cch = 2;
                        itemJS.Jss = strJS;
                        itemJS.Wz = "";
                        itemJS.Mc = "";
                        itemJS.Xtsl = 1m;
                        itemJS.Sl = ret;
                        itemJS.IsCaogao = false;
                        itemJS.IsBt = false;
                        itemJS.Isxj = false;
                        SelectedItem.ListGclJss.Add(itemJS);
                    }
                }
                //这里是按工程量计算
                if (!b)//默认输入的是分布分项工程量
                {
                    // When b is false, the value is divided by Zhxs, and a Zhxs of 0 is treated as
                    // 1. For example, 12 with Zhxs 100 returns 0.12, and 12 with Zhxs 0 returns
                    // 12.
                    ret = ret / (SelectedItem.Zhxs == 0 ? 1 : SelectedItem.Zhxs);
                }

                // "工料" is removed from StrHasShow and the active tab is refreshed on the
                // expression branch whatever the user answered.
                StrHasShow = StrHasShow.Replace("工料", "");
                RefreshActiveTab();

            }
            return ret;
        }
        /// <summary>
        /// 选材料
        /// </summary>
        /// <param name="strRCJBH">材料编号</param>
        /// <param name="strDEKID">材料库ID</param>
        /// <param name="intlx">单选还是多选：1-单选；2-多选</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SelectCL(string strclbh, string strdekid, DeRcjDetail dercjmx = null, int intlx = 1)
        {
            if (SelectedItem == null) return false;
            if (!ValidateRowPosition(DistributionView.dg_zhys.Selection.Row, 0)) return false;//部位下面不能编辑

            //增加撤销操作
            cmd = new UndoRedoData();
            if (DistributionView.dg_zhys.Selection.Row >= 0) //新增数据
            {
                if (!IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                    XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1);
            }
            else
                XinZengJL_YSS(1);//新增数据

            // A failed ShuaXinYSS_CL returns false without saving or registering cmd.
            if (!ShuaXinYSS_CL(strclbh, DistributionView.dg_zhys.Selection.Row, strdekid, dercjmx))
                return false;

            // With multi-select (intlx 2), a row that is a "单个子目" holding exactly one ListRcj
            // entry of RcjLb 2 is turned into a "单个材料" row, and RcjLbMx is set to 2. This happens
            // before SaveNewState, so the change is part of the same undo step.
            if (intlx == 2)
            {
                if (SelectedItem.Zmlb == "单个子目" && SelectedItem.ListRcj.Count == 1 && SelectedItem.ListRcj[0].RcjLb == 2)
                {
                    SelectedItem.ListRcj[0].RcjLbMx = 2;
                    SelectedItem.Zmlb = "单个材料";
                }
            }

            cmd.SaveNewState();

            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "选择材料", "");

            return true;
        }

        /// <summary>
        /// 选机械
        /// </summary>
        /// <param name="strRCJBH">机械编号</param>
        /// <param name="strDEKID">机械库ID</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SelectJX(string strclbh, string strdekid)
        {
            if (SelectedItem == null) return false;
            if (!ValidateRowPosition(DistributionView.dg_zhys.Selection.Row, 0)) return false;//部位下面不能编辑

            //增加撤销操作
            cmd = new UndoRedoData();
            if (DistributionView.dg_zhys.Selection.Row >= 0) //新增数据
            {
                if (!IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                    XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1);
            }
            else
                XinZengJL_YSS(1);//新增数据

            // Same sequence as SelectCL, filled through ShuaXinYSS_JX. A false result skips the
            // undo registration and returns false.
            if (!ShuaXinYSS_JX(strclbh, DistributionView.dg_zhys.Selection.Row, strdekid))
                return false;
            cmd.SaveNewState();

            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "选择机械", "");

            return true;
        }
        /// <summary>
        /// Same sequence as SelectJX, filled through ShuaXinYSS_PB and recorded under the label
        /// "选择配比".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SelectPB(string strclbh, string strdekid)
        {
            if (SelectedItem == null) return false;
            if (!ValidateRowPosition(DistributionView.dg_zhys.Selection.Row, 0)) return false;//部位下面不能编辑

            //增加撤销操作
            cmd = new UndoRedoData();
            if (DistributionView.dg_zhys.Selection.Row >= 0) //新增数据
            {
                if (!IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                    XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1);
            }
            else
                XinZengJL_YSS(1);//新增数据

            if (!ShuaXinYSS_PB(strclbh, DistributionView.dg_zhys.Selection.Row, strdekid))
                return false;
            cmd.SaveNewState();

            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "选择配比", "");

            return true;
        }
        /// <summary>
        /// 点击修改工料库
        /// </summary>
        /// <param name="StrBianHao"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DingEChaXun_WenHao(string StrBianHao)
        {
            try
            {
                // The markers "换" and "补" are removed anywhere in the code before the library
                // lookup.
                StrBianHao = StrBianHao.Replace("换", "");
                StrBianHao = StrBianHao.Replace("补", "");

                string StrDekID = string.Empty;
                if (StrDekID == "")
                {
                    // DingEBHChuLi takes the code by ref, so the filter text later set on the
                    // window is the code after that call has processed it.
                    StrDekID = DingEBHChuLi(ref StrBianHao);
                }
                if (StrDekID == "")
                {
                    // When the code alone does not identify a library, the name currently selected
                    // in CmbDEK is resolved to an id instead. If neither works, the window is not
                    // opened.
                    if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null)
                        StrDekID = FindDekIdByName(gongChengViewModel.QuotaView.CmbDEK.SelectedItem.ToString());
                }
                if (StrDekID == "")
                    return false;

                if (!GcDataArrange.IsDeFileExist(StrDekID))
                    return false;
                // Editing is committed before the query window opens, so a cell still in edit mode
                // is not left pending.
                DistributionView.dg_zhys.FinishEditing(true);//如果cell是编辑状态
                StandardQueryWindow fb = new StandardQueryWindow(DistributionView.gongchengView);
                fb.Owner = gongChengViewModel.main;
                fb.m_IntQdLX = 1;
                fb.m_IntYSS = 1;
                fb.m_StrMCFilter = StrBianHao;
                fb.m_StrDEKID = StrDekID;
                fb.m_ChaXunLX = 2;//替换定额
                // Show opens the window without blocking, so control returns here at once and the
                // replacement happens inside the window.
                fb.Show();
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is logged with its message and reported as false.
                GlobalZaoJia.WriteLog("替换工料库失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 切换定额选项卡【工程量计算式】
        /// </summary>
        /// <param name="sender"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TabQdde_SelectionChanged(object sender)
        {
            var tabcontrol = sender as C1TabControl;
            // lastTabIndex is stored for every tab change. GenZongDingWei requires it to be 1
            // before it moves the bill grid.
            lastTabIndex = tabcontrol.SelectedIndex;
            if (tabcontrol.SelectedIndex == 1)//切换定额页面显示清单
            {
                if (gongChengViewModel.BillOfQuantitiesView != null)
                {
                    // QdTreeCollapseGroups runs only if BillOfQuantitiesView exists.
                    // GenZongDingWei then locates the current row.
                    gongChengViewModel.BillOfQuantitiesView.vm.QdTreeCollapseGroups();//只折叠清单
                }
                GenZongDingWei();//定额子目联动
            }
        }

        /// <summary>
        /// 定额子目或已编辑区域联动至清单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GenZongDingWei()
        {
            if (SelectedItem == null) return;
            if (GlobalZaoJia.gSet.UserDef.Basic.IsQingDanTrace)//清单定位是否开启
            {
                bool IsTrace = false;
                // Bill tracking applies only to rows with Fbcch above 0, a non-empty Bh, and tab
                // index 1 last selected.
                if (SelectedItem.Fbcch > 0 && SelectedItem.Bh != "" && lastTabIndex == 1)
                {
                    IsTrace = true;
                }
                if (IsTrace)
                {
                    int npos = -1;
                    ZaoJia_Qd_Qdxm QdObj = null;
                    // The bill item is matched first by MatchesQdxmKey and then by
                    // MatchesQdxmByNameAndBh. Its group row is expanded before selecting, so the
                    // target row is visible when the grid scrolls to it.
                    QdObj = gongChengViewModel.BillOfQuantitiesView.vm.LstQdxm.FirstOrDefault(MatchesQdxmKey);
                    if (QdObj == null) QdObj = gongChengViewModel.BillOfQuantitiesView.vm.LstQdxm.FirstOrDefault(MatchesQdxmByNameAndBh);
                    if (QdObj != null)
                    {
                        npos = gongChengViewModel.BillOfQuantitiesView.vm.LstQdxm.IndexOf(QdObj);
                        gongChengViewModel.BillOfQuantitiesView.fgQingDan.GroupRowCollapsed(npos, false);
                        gongChengViewModel.BillOfQuantitiesView.fgQingDan.Select(npos, gongChengViewModel.BillOfQuantitiesView.fgQingDan.Columns["LstIndex"].Index);//选中并滚动
                    }
                }
                // Rows with Fbcch 0 and a code are located in the quota view. The branch taken
                // depends on whether fgDingETree is shown.
                if (SelectedItem.Fbcch == 0 && SelectedItem.Bh != "")
                {
                    string StrDekID = string.Empty;
                    if (gongChengViewModel.QuotaView.fgDingETree.Visibility == Visibility.Collapsed)
                    {
                        //仅做定位 可不用折叠
                        if (gongChengViewModel.QuotaView.vm.LstDeTree != null && gongChengViewModel.QuotaView.vm.LstDeTree.Count > 0)
                        {
                            // The library currently shown is taken from the first LstDeTree entry.
                            // An empty or null list leaves it empty.
                            StrDekID = gongChengViewModel.QuotaView.vm.LstDeTree[0].DekID;//当前定额显示库
                        }
                        if (string.IsNullOrEmpty(SelectedItem.DekID))//为定额已经编辑的区域 需要与当前显示定额库进行比较
                        {
                            // An empty DekID is filled from Zybj and written back onto the row, so
                            // later calls reuse it.
                            SelectedItem.DekID = GetDekID(SelectedItem.Zybj);//如果未保存当前窗口的库ID字段
                        }
                        if (StrDekID == SelectedItem.DekID)
                        {
                            //清单联动定额
                            if (!GcDataArrange.IsDeFileExist(StrDekID)) return;
                            string strdebh = HardwareInfo.MingChengChuLi(SelectedItem.Bh);
                            // The row code is passed through MingChengChuLi and looked up in the
                            // library. An empty result skips all grid moves.
                            string strzjh = DbEntrance.getInstance().GetDeZyhFromDek(StrDekID, strdebh);//清单联动定额

                            if (strzjh != "")
                            {
                                int npos = -1;
                                try
                                {
                                    // Exceptions during each lookup are swallowed, which leaves
                                    // npos at -1, and then the matching grid is not moved.
                                    ZaoJia_De_Detree DeTreeObj = gongChengViewModel.QuotaView.vm.LstDeTree.FirstOrDefault(t => t.Zyh.Equals(strzjh));
                                    if (DeTreeObj != null)
                                    {
                                        npos = gongChengViewModel.QuotaView.vm.LstDeTree.IndexOf(DeTreeObj);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                if (npos >= 0)
                                {
                                    // All groups are collapsed to level 0 and only the target's
                                    // group is expanded, so the selected row ends up visible.
                                    gongChengViewModel.QuotaView.fgDingE.CollapseGroupsToLevel(0);
                                    gongChengViewModel.QuotaView.fgDingE.GroupRowCollapsed(npos, false);

                                    gongChengViewModel.QuotaView.fgDingE.Select(npos, gongChengViewModel.QuotaView.fgDingE.Columns["DeTreeIndex"].Index);//选中并滚动
                                }

                                npos = -1;
                                try
                                {
                                    // LstDeDwgj is searched for the same Zyh, and the match is
                                    // selected in fgDingEMX.
                                    DwgjRecord dwgj = gongChengViewModel.QuotaView.vm.LstDeDwgj.FirstOrDefault(t => t.Zyh.Equals(strzjh));
                                    if (dwgj != null)
                                    {
                                        npos = gongChengViewModel.QuotaView.vm.LstDeDwgj.IndexOf(dwgj);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                if (npos >= 0)
                                    gongChengViewModel.QuotaView.fgDingEMX.Select(npos, gongChengViewModel.QuotaView.fgDingEMX.Columns["DeIndex"].Index);//选中并滚动

                            }
                        }
                    }
                    else if (gongChengViewModel.QuotaView.fgDingETree.Visibility == Visibility.Visible)
                    {
                        //仅做定位 可不用折叠
                        if (gongChengViewModel.QuotaView.vm.LstDeTree != null && gongChengViewModel.QuotaView.vm.LstDeTree.Count > 0)
                        {
                            StrDekID = gongChengViewModel.QuotaView.vm.LstDeTree[0].DekID;//当前定额显示库
                        }
                        // In tree mode the library id is compared against GetDekID(Zybj) directly,
                        // without storing it on the row.
                        if (StrDekID == GetDekID(SelectedItem.Zybj))
                        {

                            //清单联动定额
                            if (!GcDataArrange.IsDeFileExist(StrDekID)) return;
                            string strdebh = HardwareInfo.MingChengChuLi(SelectedItem.Bh);
                            string strzjh = DbEntrance.getInstance().GetDeZyhFromDek(StrDekID, strdebh);//清单联动定额

                            if (strzjh != "")
                            {
                                int npos = -1;
                                DwgjRecord gc = null;
                                try
                                {
                                    // The first lookup in LstDeTreeOld matches on Zyh. The name
                                    // and code searches below run only if it finds nothing.
                                    gc = gongChengViewModel.QuotaView.vm.LstDeTreeOld.FirstOrDefault(t => t.Zyh.Equals(strzjh));
                                    if (gc != null)
                                    {
                                        npos = gongChengViewModel.QuotaView.vm.LstDeTreeOld.IndexOf(gc);
                                        if (npos >= 0)
                                        {
                                            gongChengViewModel.QuotaView.fgDingETree.Select(npos, gongChengViewModel.QuotaView.fgDingEMX.Columns["DeIndex"].Index);
                                            gongChengViewModel.QuotaView.vm.ZheDieZj();
                                            gongChengViewModel.QuotaView.vm.ScrollToView(gc);
                                            gongChengViewModel.QuotaView.fgDingETree.ScrollIntoView(npos, gongChengViewModel.QuotaView.fgDingEMX.Columns["DeIndex"].Index, false);//选中并滚动
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                                if (gc == null)
                                {
                                    npos = -1;
                                    try
                                    {
                                        // Fallback by name: the first entry whose Name contains
                                        // the row's MingCheng. Row 0 is selected first, then the
                                        // match, so the grid scrolls to it.
                                        gc = gongChengViewModel.QuotaView.vm.LstDeTreeOld.FirstOrDefault(t => t.Name.Contains(SelectedItem.MingCheng));
                                        if (gc != null)
                                        {
                                            npos = gongChengViewModel.QuotaView.vm.LstDeTreeOld.IndexOf(gc);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    if (npos >= 0)
                                    {
                                        gongChengViewModel.QuotaView.fgDingETree.Select(0, gongChengViewModel.QuotaView.fgDingETree.Columns["Bh"].Index);//为了定位先回到顶部
                                        gongChengViewModel.QuotaView.fgDingETree.Select(npos, gongChengViewModel.QuotaView.fgDingETree.Columns["Bh"].Index);//为了定位再到定位行
                                    }
                                    npos = -1;
                                    try
                                    {
                                        // The last fallback runs even after a name match and
                                        // overrides that selection. It compares codes with spaces
                                        // removed, or codes carrying the "换" or "补" prefix.
                                        gc = gongChengViewModel.QuotaView.vm.LstDeTreeOld.FirstOrDefault(t => t.Bh.Replace(" ", "").Contains(strdebh.Replace(" ", "")) || t.Bh.Contains("换" + strdebh) || t.Bh.Contains("补" + strdebh));
                                        if (gc != null)
                                        {
                                            npos = gongChengViewModel.QuotaView.vm.LstDeTreeOld.IndexOf(gc);
                                            if (npos >= 0)
                                            {
                                                gongChengViewModel.QuotaView.fgDingETree.Select(npos, gongChengViewModel.QuotaView.fgDingEMX.Columns["DeIndex"].Index);
                                                gongChengViewModel.QuotaView.vm.ZheDieZj();
                                                gongChengViewModel.QuotaView.vm.ScrollToView(gc);
                                                gongChengViewModel.QuotaView.fgDingETree.ScrollIntoView(npos, gongChengViewModel.QuotaView.fgDingEMX.Columns["DeIndex"].Index, false);//选中并滚动
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }


                                }

                            }




                        }

                    }


                }

            }


        }

        /// <summary>
        /// 右键菜单预判
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePasteState()
        {
            // With no selected row, the menu state is left unchanged.
            if (SelectedItem == null) return;
            // Paste is enabled exactly when ListZhysCopy holds at least one entry.
            if (CopyDataYss.ListZhysCopy.Count == 0)
            {
                DistributionView.Paste.IsEnabled = false;
            }
            else
            {
                DistributionView.Paste.IsEnabled = true;
            }

            // The check state is set from the row's Fbcch after the Paste state is updated.
            SetSheweiChecked(SelectedItem.Fbcch);


        }


        #endregion

    }
}
