/*
 * Event handlers and helpers for the fee-rate settings view. They react to selection and edit
 * events on the FeeRateView grids, read rate tables from GlobalZaoJia.gSet.DeData and the active
 * unit project, and write chosen rates or formulas back to CostItem2 objects. Editing a rate cell
 * works as a pair: OnCellEditStarting3 sets IsEditPending, saves PreviousCellText and creates the
 * shared cmd undo record, and OnCellEditEnding reads those three to decide whether to commit. A
 * committed change calls cmd.SaveNewState, is inserted into the unit project's ur undo list with
 * the "cs_fl" tag, and sets gDicIsCal. OnAppendJsgsClick appends a base name to a formula and
 * keeps it only if every check passes; otherwise it restores the old text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Inquiry;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 管理费率视图模型
    /// </summary>
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {
        #region 更改几个属性

        /// <summary>
        /// 变化的项目
        /// </summary>
        /// <param name="StrFLBZ">变化的Fydm</param>
        /// <param name="everyfl">选择的费率</param>
        /// <param name="dataItem">取费列表所有行</param>
        void UpdateFlRate(string StrFLBZ, CostItem2 everyfl, ZaoJia_GC_QfflList dataItem)
        {


            // Finds the fee standard whose code is StrFLBZ, then the rate row matching this list
            // row's trimmed name and coefficient. First() throws when no fee standard has that code;
            // a missing rate row leaves everyfl unchanged.
            var rateRow = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620))).JsffList
                .Where(v => v.FyDm == StrFLBZ).First().JjcxFlList.
                Where(v => v.FyName == dataItem.Mc.Trim() && v.XsName == dataItem.Khxishu).FirstOrDefault();

            if (rateRow != null)
            {
                // For the 施工取费 row the rate is not taken from its own Fvz. The code finds the 施工取费
                // rate row with the same coefficient and the position of the 施工取费 list row's Fvz
                // among that row's Fdz options. It then takes the value at that position from
                // rateRow's comma-separated CkFl. Example: if ffsg.Fdz is [A,B,C], the list row's
                // Fvz is B and CkFl is "1.2,1.5,1.8", then everyfl.Fl becomes 1.5.
                if (dataItem.SelectStr == "施工取费")
                {
                    var ffsg = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(63620))).JsffList
                        .Where(v => v.FyDm == StrFLBZ).First().JjcxFlList.
                       Where(v => v.FyName == "施工取费" && v.XsName == dataItem.Khxishu).FirstOrDefault();
                    if (ffsg != null)
                    {
                        var fdz = QfflListItems.FirstOrDefault(q => q.Mc == "施工取费");
                        if (fdz != null)
                        {
                            List<string> ckfl = rateRow.CkFl.Split(',').ToList();
                            // An Fvz that is not among the Fdz options gives index -1, and the
                            // list indexer throws on that index.
                            decimal f = ckfl[ffsg.Fdz.FindIndex(v => v == fdz.Fvz)].StringToDecimal();
                            everyfl.Fl = f;
                        };
                    }
                }
                else
                {
                    // Fdz holds the option labels and FlList holds the rates in the same order, so
                    // the match is by position. An Fvz equal to Fdz[2] gives FlList[2], parsed to
                    // decimal.
                    var fl = rateRow.FlList[rateRow.Fdz.FindIndex(v => v == dataItem.Fvz)].StringToDecimal();
                    everyfl.Fl = fl;
                }
            }


        }


        #endregion

        #region dg_flcs 选择状态发生变化


        /*选择状态发生变化后，如果一个状态，显示费率列表，如果两个状态，显示状态列表*/

        void OnQfflSelectionChanged(object sender, CellRangeEventArgs e)
        {
            // A selection row of -1 means no row is selected, so nothing is shown or changed.
            if (FeeRateView.dg_flcs.Selection.Row < 0) { return; }
            // The remark box is cleared first, so a row with no matching remark entry leaves it
            // empty.
            FeeRateView.TextBz.Text = "";
            ZaoJia_GC_QfflList qfflitem = FeeRateView.dg_flcs.Rows[FeeRateView.dg_flcs.Selection.Row].DataItem as ZaoJia_GC_QfflList;
            var firstdq = GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.QfList.FirstOrDefault(v => v.Xid == 1);

            // Remark text is looked up only when the unit project's fee list has an entry with Xid
            // 1.
            if (qfflitem != null && firstdq != null)
            {
                if (qfflitem.Mc == "企业管理费")
                {
                    // The remark comes from the DjYjdqList entry whose JjCxId equals the
                    // Xmxx/Searchffs value of the project's first engineering in gGcList.
                    var qyglfblist = GlobalZaoJia.gSet.DeData.DjYjdqList.FirstOrDefault(v => v.JjCxId == GetXmProjectData().gGcList[0].GetValue("Xmxx", "Searchffs"));
                    if (qyglfblist != null)
                    {
                        // Environment.NewLine is replaced with a single line feed, so a CRLF pair
                        // becomes "\x0A" in the text box.
                        FeeRateView.TextBz.Text = qyglfblist.Bz.Replace(Environment.NewLine, "\x0A");
                    }
                }
                else
                {
                    // This branch uses the same lookup key as the 企业管理费 branch and shows that
                    // entry's Bz.
                    var xmfl = GlobalZaoJia.gSet.DeData.DjYjdqList.FirstOrDefault(v => v.JjCxId == GetXmProjectData().gGcList[0].GetValue("Xmxx", "Searchffs"));
                    if (xmfl != null)
                    {
                        FeeRateView.TextBz.Text = xmfl.Bz.Replace(Environment.NewLine, "\x0A");
                    }
                }
            }
            if (qfflitem != null)
            {
                // ListChangeGcfl supplies the choices for the selected row. SelectMode false means
                // the value is picked from that list; true means the rate is typed in directly.
                if (qfflitem.Mc == "基价项目")
                {
                    var jjyj = GetDwgcProperty().GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(49240));
                    var jjyjitem = GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault(v => v.Jjyj == jjyj);
                    ListChangeGcfl = new ObservableCollection<string>();
                    // For a pricing basis whose region is 北京, every region in JjcxDqList is
                    // offered. For other regions, entries with NotShow set are left out.
                    if (jjyjitem.Dq == "北京")
                    {
                        foreach (var item in GlobalZaoJia.gSet.DeData.JjcxDqList)
                        {
                            ListChangeGcfl.Add(item.Name);
                        }
                    }
                    else
                    {
                        foreach (var item in GlobalZaoJia.gSet.DeData.JjcxDqList.Where(v => v.NotShow == false))
                        {
                            ListChangeGcfl.Add(item.Name);
                        }
                    }
                    SelectMode = false;
                }
                else if (qfflitem.Mc == "措施费")
                {
                    // 措施费 choices are the Mc values of the JjcxFlbzList entry whose Fy is "cs".
                    ListChangeGcfl = GlobalZaoJia.gSet.DeData.JjcxFlbzList.FirstOrDefault(v => v.Fy == "cs").Mc.ToObservableCollection();
                    SelectMode = false;
                }
                else
                {
                    // The list row's Fvz is used as the FyDm key into the unit project's Listcsfl
                    // rate rows.
                    var rateRow = GetDwgcProperty().dwgc_data.gJjcx.Listcsfl.FirstOrDefault(v => v.FyDm == qfflitem.Fvz);
                    // With two or more choices a pick list is shown; with fewer the list is
                    // emptied and SelectMode switches to direct rate entry. rateRow is null when no
                    // rate row has code Fvz.
                    if (rateRow.Fdz.Count >= 2)
                    {
                        ListChangeGcfl = rateRow.Fdz.ToObservableCollection();
                        SelectMode = false;
                    }
                    else
                    {
                        ListChangeGcfl = new ObservableCollection<string>();
                        SelectMode = true;
                    }
                }
            }
        }
        #endregion

        #region 显示全部数据
        /// <summary>
        /// BolChangeJjcx is reset before the rate view is rebuilt and the rates are shown. After
        /// that, dg_fllb is focused on its first cell and the Bl items are loaded.
        /// </summary>
        public void XianshiAllData()
        {
            BolChangeJjcx = false;
            BuildJjcxFlView();

            XianShiFl();
            // 重置焦点
            FeeRateView.dg_fllb.Select(0, 0);

            LoadBlItems();
        }
        #endregion


        #region 选择相应的清单时，显示取费条件
        /// <summary>
        /// 选择相应的清单时，显示取费条件
        /// </summary>
        void OnAllFlSelectionChanged(object sender, CellRangeEventArgs e)
        {
            // With no selected row there is no fee condition to show.
            if (FeeRateView.dg_flAll.Selection.Row < 0) { return; }

            CostInquiryViewModel jjcxtemp = FeeRateView.dg_flAll.Rows[FeeRateView.dg_flAll.Selection.Row].DataItem as CostInquiryViewModel;
            if (jjcxtemp != null)
            {
                //设置对应的取费条件，然后用绑定来显示取费条件
                {
                    // The grid row's Qfid is mapped to the JjcxListItems entry, and that entry's
                    // Qfid and Gclb are passed on.
                    var xmjj = JjcxListItems.FirstOrDefault(v => v.Qfid == jjcxtemp.Qfid);
                    if (xmjj != null)
                    {
                        SelectFlCategory(xmjj.Qfid, xmjj.Gclb);
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// cell开始编辑
        /// </summary>
        void OnCellEditStarting3(object sender, CellEditEventArgs e)
        {
            // sender is expected to be a C1FlexGrid; row and column indexes outside the grid stop
            // the handler before any state changes.
            var grid = sender as C1.WPF.FlexGrid.C1FlexGrid;

            if (e.Row >= grid.Rows.Count || e.Row < 0) return;
            if (e.Column >= grid.Columns.Count || e.Column < 0) return;

            // IsEditPending tells OnCellEditEnding that this start handler got past the bounds
            // checks.
            IsEditPending = true;
            var item = grid.Rows[e.Row].DataItem as CostInquiryViewModel;
            // The column's bound property name chooses which CostItem2 property of the row is
            // edited. GetJjcx resolves that name by reflection.
            var fyDm = grid.Columns[e.Column].BoundPropertyName;
            if (item != null)
            {
                var gcJjcxfl = GetJjcx(item, fyDm) as CostItem2;
                // 如果为空则立即退出，并且取消编辑费率状态
                if (gcJjcxfl == null)
                {
                    e.Cancel = true;
                    return;
                }
                // The invariant culture keeps the text independent of the locale's decimal
                // separator, so OnCellEditEnding can compare it exactly. For example, the value
                // always prints as "1.5", never as "1,5".
                PreviousCellText = gcJjcxfl.Fl.ToString(CultureInfo.InvariantCulture);  // 记录当前改变的那个费率的原始值
                //创建撤销模块
                cmd = new UndoRedoData(gcJjcxfl, Operate.Modify, GetDwgcProperty(), false);
            }
            else
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// 根据列绑定的属性名取得对应的费率项
        /// </summary>
        private object GetJjcx(CostInquiryViewModel alljjcx, string strFydm)
        {
            // The name must exactly match a public property of CostInquiryViewModel that has a
            // setter. A read-only or unknown name returns null, and OnCellEditStarting3 then
            // cancels the edit.
            PropertyInfo[] properties = typeof(CostInquiryViewModel).GetProperties();
            PropertyInfo property = properties.FirstOrDefault(p => p.Name == strFydm);
            if (property != null && property.CanWrite)
            {
                return property.GetValue(alljjcx, null);
            }
            return null;
        }


        /* cell编辑状态结束后触发  */

        void OnCellEditEnding(object sender, CellEditEventArgs e)
        {
            string strfeiLv = string.Empty;
            // 如果是不是Cell被编辑过，直接退出
            if (!IsEditPending)
            {
                // With no pending edit from OnCellEditStarting3, the end event is cancelled and
                // nothing is recorded.
                e.Cancel = true;
                return;
            }
            // The flag is cleared at once, so a second end event for the same edit stops at the
            // check above.
            IsEditPending = false;

            var grid = sender as C1.WPF.FlexGrid.C1FlexGrid;

            if (e.Row >= grid.Rows.Count || e.Row < 0)
            {
                e.Cancel = true;
                return;
            }
            if (e.Column >= grid.Columns.Count || e.Column < 0) return;
            var item = grid.Rows[e.Row].DataItem as CostInquiryViewModel;

            if (item != null)
            {
                var fyDm = grid.Columns[e.Column].BoundPropertyName;

                var glf = GetJjcx(item, fyDm) as CostItem2;
                if (glf == null)
                {
                    return;
                }
                // If the rate's text equals the value saved at edit start, the edit is treated as
                // no change. No undo entry is written and no recalculation flag is set.
                if (glf.Fl.ToString(CultureInfo.InvariantCulture) == PreviousCellText)
                {
                    return;
                }
                // Both flags are set before the undo entry is stored. SaveNewState captures the
                // edited state into the cmd created when editing started.
                GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                GetDwgcProperty().dwgc_data.gDicIsCal = true;
                grid.Invalidate();
                cmd.SaveNewState();
                strfeiLv = "cs_fl";
                GetDwgcProperty().ur.InsertInUnDoRedo(cmd, strfeiLv, "", HuanSuan.不换算);

            }
            else
            {
                // A row that is not a CostInquiryViewModel cancels the edit without touching cmd.
                e.Cancel = true;
            }

        }
        #region 改变选择条件
        /// <summary>
        /// 查找取费条件对应的费类
        /// </summary>
        void SelectFlCategory(int intQfid, string strGclb)
        {

            var flItem = FlCategoryItems.FirstOrDefault(v => v.Qfid == intQfid && v.Label == strGclb);
        }
        #endregion

        #region dg_flmx 鼠标双击
        /// <summary>
        /// 鼠标双击
        /// </summary>

        void OnFlmxMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion

        #region dg_flmx 鼠标双击
        /*将选中的计算基数添加到计算式中*/

        void OnAppendJsgsClick(object sender, MouseButtonEventArgs e)
        {

            #region 提问
            // The user confirms first; answering No returns before any formula or undo state is
            // touched.
            MessageBoxResult result = MessageBox.Show("是否确定计算基数？",
                                                      "提问",
                                                      MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                return;
            }
            #endregion

            // sender is the base list grid. Its selected BindingEntry supplies the name Mc that is
            // appended as "+Mc".
            var grid = sender as C1.WPF.FlexGrid.C1FlexGrid;

            // 首先取得当前选中的工程计算式费类行
            var item = ((C1.WPF.FlexGrid.Row)FeeRateView.dg_flmx.Rows[FeeRateView.dg_flmx.Selection.Row]).DataItem as CostItem2;
            // 如果没有发现此项，那么不能修改, 没有选中也不能修改
            if (item != null && item.Qfid > 0 && item.IsZhdj == false)
            {
                if (grid != null)
                {
                    // 获得计算基数列表选中行的费类行
                    var dg = ((Row)grid.Rows[grid.Selection.Row]).DataItem as BindingEntry;
                    // 如果行不为空，说明选择了计算基数，可以添加到计算式中
                    if (dg != null)
                    {
                        string jsgs = string.Empty;
                        // oldGs is kept so every rejected path below can put the formula back.
                        string oldGs = item.Jsgs;
                        // 创市撤销对象
                        //修改费率之前保存以前的信息
                        cmd = new UndoRedoData(item, Operate.Modify, GetDwgcProperty(), false);
                        // 如果计算式已经存在需要移除的名称，那么需要特殊处理
                        if (item.Jsgs.IndexOf(dg.Mc, StringComparison.Ordinal) >= 0)
                        {
                            // The duplicate test is an ordinal substring search. A name contained
                            // in a longer name already in the formula also counts; for example,
                            // "A" is found inside "AB".
                            MessageBox.Show("已经在计算式中存在这一项,请重新选择!", "提问",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Asterisk);
                            return;
                        }
                        // 光标指向当前行，加入一项
                        ((C1.WPF.FlexGrid.Row)FeeRateView.dg_flmx.Rows[FeeRateView.dg_flmx.Selection.Row])[StringTable.StringLookup.GetString(91648)] = item.Jsgs + "+" + dg.Mc;
                        // Rows with FyBh "cs_dj" need a second confirmation; answering No restores
                        // the previous formula.
                        if (item.FyBh == "cs_dj" && MessageBox.Show("您是否确定修改了此项？", "提问", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            item.Jsgs = oldGs;
                            return;
                        }
                        else
                        {
                            // 判断如果用户不是遍历输入括号之间的计算式，那么不能修改
                            if (new Regex(@"（？(?<=[^（\d])\)").Matches(item.Jsgs).Count > 0)
                            {
                                // A rejected bracket pattern restores the formula before the
                                // message is shown, so the row keeps its old text.
                                item.Jsgs = oldGs;
                                MessageBox.Show("括号不匹配，不能单独输入右括号){操作错误，请重新操作!", "提问", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                                return;
                            }
                            // 如果用户单独增加左括号是,不会处理
                            if (new Regex(@"（(?!.*?\))").Matches(item.Jsgs).Count > 0)
                            {
                                // The second pattern matches an opening bracket with no ")" after
                                // it; such a formula is also restored and rejected.
                                item.Jsgs = oldGs;
                                MessageBox.Show("右括号中不能出现左括号(，如套定额不完整调整请采用参考因素操作请重新操作!", "提问", MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                                return;
                            }
                            // CheckJjcxJsgs decides whether the appended formula is within the
                            // allowed items. On failure, only Jsgs is restored, because Sjgs has
                            // not yet been rewritten.
                            if (this.CheckJjcxJsgs(item))
                            {
                                ChangeJsxh(item);

                                // szGs keeps the previous Sjgs. ResolveFormulaFromExpression
                                // rewrites Sjgs, and a rejected result must restore both Jsgs and
                                // Sjgs.
                                string szGs = item.Sjgs;

                                this.ResolveFormulaFromExpression(item);

                                // The result is rejected when Sjgs is "错误", contains "#遗失的变量#",
                                // starts with "+/" or ends with "/+". The two prefix and suffix
                                // tests apply only when Sjgs is longer than two characters.
                                if (item.Sjgs == "错误" || item.Sjgs.Contains("#遗失的变量#") || item.Sjgs.Length > 2 && item.Sjgs.Substring(0, 2) == "+/" || item.Sjgs.Length > 2 && item.Sjgs.Substring(item.Sjgs.Length - 2, 2) == "/+")
                                {
                                    item.Jsgs = oldGs;
                                    item.Sjgs = szGs;
                                    MessageBox.Show("计算式错误取值后为0", "提问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    return;
                                }
                                else if (!ValidateFormulas(item))
                                {
                                    // ValidateFormulas failing rolls back both fields, just like
                                    // the resolution errors above.
                                    item.Jsgs = oldGs;
                                    item.Sjgs = szGs;
                                    MessageBox.Show("计算式调整不正确，定额录入不能调减！！", "提问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                    return;
                                }
                                else
                                {
                                    // The same "cs_fl" tag is used as for rate-cell edits.
                                    jsgs = "cs_fl";                                 // 保存操作命令串

                                    grid.Invalidate();


                                    // 结束保存命令
                                    cmd.SaveNewState();
                                    // The undo entry is stored before gDicIsCal is set, so undo
                                    // holds the new formula state.
                                    GetDwgcProperty().ur.InsertInUnDoRedo(cmd, jsgs, "", HuanSuan.不换算);


                                    // 指示需要重算
                                    GetDwgcProperty().dwgc_data.gDicIsCal = true;
                                }
                            }
                            else
                            {
                                item.Jsgs = oldGs;
                                MessageBox.Show("计算项已超出设置的范围!", "提问", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                    }
                }
            }
        }
        #endregion

    }
}
