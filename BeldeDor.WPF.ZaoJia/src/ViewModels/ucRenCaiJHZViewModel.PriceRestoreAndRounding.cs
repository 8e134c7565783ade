/*
 * Two commands for the resource summary view. The first, after confirmation, restores the quota
 * prices of the quota sub-items. It joins summary rows to sub-items, keeps a filtered set of
 * category names, looks each summary row up by code in the database, and writes back either Csdj
 * or Hsdj depending on the project's method. It then clears undo history, recalculates and reloads
 * the form. The second rounds the prices of the selected rows to a digit count the user types, and
 * records an undo snapshot around its edits.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel : ModelBase, IDisposable
    {
        #region 人材机汇总 联动需要的属性及方法

        //恢复原始定额价
        public void RestoreUnitPrices()
        {
            // The default button is No, so pressing Enter cancels and nothing changes.
            if (MessageBox.Show(Resources.ResMsg.HuiFuYsDejMsg, Resources.ResMsg.Hint, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No) return;

            // Undo history is cleared once the user confirms, and the restore itself is not
            // recorded, so it cannot be undone.
            this.GetDwgcProperty().ur.Clear();

            //从定额子项读取具有定额系数的人材机
            var lsAll = this.GetDwgcProperty().dwgc_data.gGchz.gDicRcjHz.Join(this.GetDwgcProperty().dwgc_data.gZhys.gDicDezc, (s) => new { s.Mc, s.Ggxh, s.Dw, s.BzjgHz, s.HzysId, s.Dj }, (t) => new { t.Mc, t.Ggxh, t.Dw, BzjgHz = t.Dej, HzysId = t.Ysid, t.Dj }, (v1, v2) => new { V = v1, V1 = v2 }).Where((v) => v.V.Sysszj == 0).Select(v => new Tuple<string, string>(v.V.ClID, v.V.Mc)).ToList();

            // The class ID of a name, from the pairs above.
            Func<string, string> GetClIdByZyName = name => lsAll.FirstOrDefault(t => t.Item2 == name)?.Item1;

            //找到类别 所有明细项名称
            var zyList = lsAll.Select(h => h.Item2).Distinct().ToList();
            //增加工料机汇总

            zyList.Add(GcDataArrange.GetZyBjByDekID(GcDataArrange.GetDekIDbyMc(this.GetDwgcProperty().GetValue("WenJianMing"))));

            //去掉为工料机汇总的类别，超高费的类别
            zyList = zyList.Where(h =>
                //qdhzb.ClId 不为1040超高费的类别
                (GetClIdByZyName(h) != "1040"
                 && (GetClIdByZyName(h) != "1030")) && (GetClIdByZyName(h) != "2000") &&
                 (GetClIdByZyName(h) != Resources.ResGcRes.buxinji) &&
                (h != "工料机汇总" &&
                 h != Resources.ResRcj.Rgf + "汇总" &&
                 h != Resources.ResRcj.Clf + "汇总" &&
                 h != Resources.ResRcj.Jsj + "汇总" &&
                 h != Resources.ResRcj.Glf + "汇总" &&
                 h != ("安文费") &&
                 h != Resources.ResRcj.Sbf + "汇总" &&
                 h != ("绿色施工") &&
                 h != ("工程排污费")) &&
                    List_nmf.List_NotMatch.Select(w => w.Value).Contains(h) == false
                && h != "材料费外运").ToList();

            //符合条件的qdzyb的人材机汇总行，并删去其中重复的用量
            zyList = zyList.Distinct().ToList();

            //查列表里所有不为空的类别代号的汇总行
            foreach (var zyListItem in zyList)
            {
                // GetClIdByZyName returns null for a name absent from the joined pairs, so the
                // name derived from the file name passes the class ID tests and is only dropped by
                // the name tests.
                var tbl = "";
                tbl = GcDataArrange.GetDekIDByZybj(zyListItem);

                //获得对应专业册
                var zyce = GcDataArrange.GetZyBjByDekID(tbl);
                // If the name has no quota table ID, the name is skipped.
                if (tbl != "")
                {
                    // Every name scans all summary rows, not just rows of that name; the name only
                    // selects the table ID used in the lookup. Categories 2 and 3 and names in the
                    // not-match list are excluded.
                    foreach (var rowc in this.GetDwgcProperty().dwgc_data.gGchz.gDicRcjHz.Where(h => ((h.Cllb != 2 && h.Cllb != 3) && !List_nmf.List_NotMatch.Select(w => w.Value).Contains(h.Mc))))
                    {
                        // Rows with IsJg or IsZg keep their current prices.
                        if (rowc.IsJg || rowc.IsZg)
                            continue;
                        // Only the first record for this table and code is used; if there is none,
                        // the row is left unchanged.
                        var ysListok = DbEntrance.getInstance().GetRcjZm(tbl, rowc.Bh).FirstOrDefault();
                        if (ysListok == null)
                            continue;
                        GcDataArrange.SetYgzDej(this.GetXmProjectData(), this.GetDwgcProperty(), ysListok);
                        // Sub-items must match on both code and unit, so the same code with
                        // another unit is not touched.
                        var lsZhys = this.GetDwgcProperty().dwgc_data.gZhys.gDicDezc.Where((h) => h.Bh == rowc.Bh && h.Dw == rowc.Dw);
                        foreach (var item in lsZhys)
                        {
                            // The stored method is compared as text with the enum's number, since
                            // an int's hash code is its own value. Csdj is written under that
                            // method and Hsdj under any other.
                            if (this.GetXmProjectData().gGcList[0].GetValue("JSFF") == ((int)EnumJSFF.JSFFSHUIFU).GetHashCode().ToString())
                            {
                                item.Dej = ysListok.Csdj;
                            }
                            else
                            {
                                item.Dej = ysListok.Hsdj;
                            }
                        }
                    }
                }
            }


            // The flag is set before the grid refresh and the full recalculation of this unit
            // project by its GcGuid.
            this.GetDwgcProperty().dwgc_data.gDicIsCal = true;
            this.FlexGridCurrent.Invalidate();
            //重新计算
            this.GetXmProjectData().cal.CalAll(this.GetDwgcProperty().GcGuid);

            MessageBox.Show(Resources.ResMsg.HuiFuYsDejFinish, Resources.ResMsg.Hint, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            // The form reload comes after recalculation, so it shows the updated totals.
            LoadForm();
        }

        #region RoundSelectedPrices 人材机计价文说
        #region MyRegion 说明
        //人材机文说，选定指定的工料机及其后续行，统一修改其小数位。
        //要保存撤销重做。
        #endregion


        //人材机单价 文说
        public void RoundSelectedPrices()
        {
            // The default answer is 2, and an empty answer ends the command.
            var tag = InputBox.ShowInputBox("选择材料单价文说", "请输入单价文说(格式为数字的小数位0~5)：", "2");
            if (tag.Length == 0)
                return;

            var ws = -1;
            // Only a single digit passes. For example, "3" gives 3, while "12", "-1" or "2.5"
            // leave ws at -1, and the next check ends the command.
            var regex = new Regex(@"^[0-9]$");
            if (regex.IsMatch(tag))
            {
                ws = tag.StringToInt();
            }

            if (ws < 0) return;

            List<RcjRecord> s = GetSelectedVisibleRcj(FlexGridCurrent);
            List<string> Values = new List<string> { "Xxj", "Csdj", "Csjbgs", "Hsdj", "Hsjbgs", "Zdj", "Glfbl" };
            // The undo object is built from the rows and the listed field names before any edit,
            // and SaveNewState after the loop records the edited values. These two calls must
            // bracket the edits.
            this.undoRedo = new UndoRedoRcjHz(ObjType.编辑材价类型, s.Where(h => !h.IsJg && !h.IsZg).ToArray(), true, Values, Operate.EDIT, RcjTreeSel, NeedCal.NONEED);// 实例化
            foreach (var item in s.Where(h => !h.IsJg && !h.IsZg))
            {
                if (item.IsJg || item.IsZg)
                    continue;
                // With ws 2, Xxj, Csdj and Hsdj each keep two decimal places.
                item.Xxj = item.Xxj.Round(ws);
                // UpdateRcjXxj runs after Xxj is rounded, so it receives the rounded value.
                UpdateRcjXxj(item);
                item.Csdj = item.Csdj.Round(ws);
                item.Hsdj = item.Hsdj.Round(ws);
            }

            this.undoRedo.SaveNewState();  //保存调整后的状态到UndoRedo中


            //构造保存状态的其他参数
            this.GetDwgcProperty().ur.InsertInUnDoRedo(this.undoRedo, "修改人材机选中项的" + "，" + "选定指定的工料机及其后续行，统一修改其小数位。");//把撤销重做对象添加到容器中

            // Only the flag is set here; unlike RestoreUnitPrices, no recalculation or reload
            // runs.
            this.GetDwgcProperty().dwgc_data.gDicIsCal = true;
        }
        #endregion

        /// <summary>
        /// Each call reads gongChengViewModel anew, so it returns the current unit project's
        /// property object.
        /// </summary>
        ZaoJia_Property GetDwgcProperty()
        {
            return this.gongChengViewModel.Dwgc_property;
        }

        XmProject_Data GetXmProjectData()
        {
            return this.gongChengViewModel.xmProject_Data;
        }

        #endregion
    }
}
