/*
 * Assigns unique codes to resource rows, shows or hides three price columns in the two material
 * grids, and resets the classification of selected resource rows to system defaults. The code
 * generator scans ListRcj for codes that share a prefix and returns the prefix plus one more than
 * the largest numeric suffix, asking the user before it reuses a prefix. The column toggle writes
 * a user setting, saves it, then reapplies it, and the tax method can force one column visible.
 * The reset collects the selected visible rows, snapshots them for undo, looks their
 * classification up again, recalculates each row and then records the undo step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucRenCaiJHZViewModel:ModelBase,IDisposable
    {
        #region 函数
        //生成新编码
        private string GenerateUniqueCode(string strCLBH, ref bool bIsTs)
        {
            try
            {
                // bIsTsTemp records whether any existing code with this prefix also begins with
                // one of the three ModelRcjBhValue prefixes; only then is a numbered code
                // produced.
                bool bIsTsTemp = false;
                if (strCLBH == "")
                    strCLBH = "RC-";

                // Every row in tmp starts with this trimmed prefix, so the Substring calls below
                // always have room to cut it off.
                strCLBH = strCLBH.Trim();

                int nMax = -1;

                var tmp = ListRcj.Where(p => p.Bh.Trim().StartsWith(strCLBH)).ToList();

                if (tmp.Any())
                {
                    //计算该是哪种编码
                    if (tmp.Any(p => p.Bh.Trim().StartsWith(ModelRcjBhValue.CQRC)))
                    {
                        bIsTsTemp = true;
                        // Starting nMax at 0 instead of -1 makes the first generated number at
                        // least 1.
                        if (nMax == -1)
                            nMax = 0;

                        // bIsTs is passed by reference: after the user answers Yes it is cleared,
                        // so the two later checks in this call, and later calls by the same
                        // caller, do not ask again. Answering No returns an empty string.
                        if (bIsTs == true)
                        {
                            var dr = System.Windows.MessageBox.Show($"找到编码{strCLBH}已存在工程中，是否继续自动分配？", "提示",
                                MessageBoxButton.YesNo, MessageBoxImage.Question);

                            if (dr == MessageBoxResult.No)
                            {
                                return "";
                            }
                            bIsTs = false;
                        }

                    }

                    if (tmp.Any(p => p.Bh.Trim().StartsWith(ModelRcjBhValue.GCRC)))
                    {
                        bIsTsTemp = true;
                        if (nMax == -1)
                            nMax = 0;
                        if (bIsTs == true)
                        {
                            var dr = System.Windows.MessageBox.Show($"找到编码{strCLBH}已存在工程中，是否继续自动分配？", "提示",
                                MessageBoxButton.YesNo, MessageBoxImage.Question);

                            if (dr == MessageBoxResult.No)
                            {
                                return "";
                            }
                            bIsTs = false;
                        }
                    }
                    if (tmp.Any(p => p.Bh.Trim().StartsWith(ModelRcjBhValue.BDRC)))
                    {
                        bIsTsTemp = true;
                        if (nMax == -1)
                            nMax = 0;
                        if (bIsTs == true)
                        {
                            var dr = System.Windows.MessageBox.Show($"找到编码{strCLBH}已存在工程中，是否继续自动分配？", "提示",
                                MessageBoxButton.YesNo, MessageBoxImage.Question);

                            if (dr == MessageBoxResult.No)
                            {
                                return "";
                            }
                            bIsTs = false;
                        }
                    }

                    if (bIsTsTemp)
                    {
                        tmp = ListRcj.Where(p => p.Bh.Trim().StartsWith(strCLBH)).ToList();
                        //找出编码中最大的编号
                        var tmpCq = tmp.Where(p => p.Bh.Trim().StartsWith(ModelRcjBhValue.CQRC));
                        foreach (var t in tmpCq) //Rc-1,Rc-2
                        {
                            string strBh = t.Bh.Trim();
                            // Cuts off the prefix and keeps only the suffix. For example, with
                            // suffixes "1" and "3" among the matches, nMax ends at 3 and the
                            // result is the prefix, a dash and 4.
                            strBh = strBh.Substring(strCLBH.Length, strBh.Length - strCLBH.Length);

                            strBh = strBh.Replace("-", "");
                            int numone = 0;
                            // A suffix that does not parse leaves numone at 0, so it never raises
                            // nMax.
                            int.TryParse(strBh, out numone);
                            if (nMax < numone)
                            {
                                nMax = numone;
                            }
                        }
                        var tmpGc = tmp.Where(p => p.Bh.Trim().StartsWith(ModelRcjBhValue.GCRC));
                        foreach (var t in tmpGc) //Rc-g-1,Rc-g-2
                        {
                            string strBh = t.Bh.Trim();
                            strBh = strBh.Substring(strCLBH.Length, strBh.Length - strCLBH.Length);
                            strBh = strBh.Replace("-", "");
                            int numone = 0;
                            int.TryParse(strBh, out numone);
                            if (nMax < numone)
                            {
                                nMax = numone;
                            }

                        }
                        var tmpBd = tmp.Where(p => p.Bh.Trim().StartsWith(ModelRcjBhValue.BDRC));
                        foreach (var t in tmpBd) //Rc-b-1,Rc-b-2
                        {
                            string strBh = t.Bh.Trim();
                            strBh = strBh.Substring(strCLBH.Length, strBh.Length - strCLBH.Length);
                            strBh = strBh.Replace("-", "");
                            int numone = 0;
                            int.TryParse(strBh, out numone);
                            if (nMax < numone)
                            {
                                nMax = numone;
                            }

                        }
                    }
                }

                // When no existing code belongs to one of the three families, the trimmed prefix
                // is returned unchanged and no number is added.
                if (bIsTsTemp)
                {
                    return strCLBH + "-" + (nMax + 1).ToString();
                }
                return strCLBH;
            }
            catch (Exception)
            {
                // Rethrows the original exception with its stack trace intact.
                throw;
            }
        }
        //显示或隐藏子子树量
        public void ShowZzssl()
        {
            // Copies the checkbox state into the user settings and saves only that one key before
            // the grids are updated.
            GlobalZaoJia.gSet.UserDef.Basic.IsShowZzssl = view.chkygzshow.IsChecked == true;
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsShowZzssl");
            XianshiZzssl();
        }

        public void XianshiZzssl()
        {
            // Writes the setting back to the checkbox, so the same method also serves to restore
            // the saved state into the view.
            view.chkygzshow.IsChecked = GlobalZaoJia.gSet.UserDef.Basic.IsShowZzssl;
            if (GlobalZaoJia.gSet.UserDef.Basic.IsShowZzssl)
            {
                view.cl.dg_cl.Columns["psqzmpsdje"].Visible = true;
                view.cl.dg_cl.Columns["gyjps"].Visible = true;
                view.cl.dg_cl.Columns["psbhsdj"].Visible = true;
                view.jxcl.dg_jxcl.Columns["psqzmpsdje"].Visible = true;
                view.jxcl.dg_jxcl.Columns["gyjps"].Visible = true;
                view.jxcl.dg_jxcl.Columns["psbhsdj"].Visible = true;
            }
            else
            {
                view.cl.dg_cl.Columns["psqzmpsdje"].Visible = false;
                view.cl.dg_cl.Columns["gyjps"].Visible = false;
                view.cl.dg_cl.Columns["psbhsdj"].Visible = false;
                view.jxcl.dg_jxcl.Columns["psqzmpsdje"].Visible = false;
                view.jxcl.dg_jxcl.Columns["gyjps"].Visible = false;
                view.jxcl.dg_jxcl.Columns["psbhsdj"].Visible = false;
            }
            // This check runs after the toggle, so one column stays visible whatever the setting
            // is. TaxMethod is compared with the enum's numeric value as text, taken from the
            // first project in gGcList. When it matches, gyjps is shown; otherwise psqzmpsdje is
            // shown.
            if (GetXmProjectData().gGcList[0].TaxMethod == EnumJSFF.Jyjsf.GetHashCode().ToString())
            {
                view.cl.dg_cl.Columns["gyjps"].Visible = true;
                view.jxcl.dg_jxcl.Columns["gyjps"].Visible = true;
            }
            else
            {
                view.cl.dg_cl.Columns["psqzmpsdje"].Visible = true;
                view.jxcl.dg_jxcl.Columns["psqzmpsdje"].Visible = true;
            }
        }

        //获取人材机列选中
        private List<RcjRecord> GetSelectedVisibleRcj(C1FlexGrid myDgIn)
        {
            // A row is taken only when it is both visible and selected. The `as` cast puts null in
            // the list for rows whose DataItem is not an RcjRecord.
            List<RcjRecord> lst = new List<RcjRecord>();
            foreach (Row item in myDgIn.Rows)
            {
                if (item.Visible && item.Selected == true)
                {
                    lst.Add(item.DataItem as RcjRecord);
                }
            }
            return lst;
        }
        //恢复设置几类
        public void RestoreSystemClassification()
        {
            // The default button is No, so pressing Enter leaves the data untouched.
            var dr = System.Windows.MessageBox.Show("是否要恢复设置为系统默认设置？", "提示",
                                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

            if (dr == MessageBoxResult.No)
            {
                return;
            }
            var lstRcj = GetSelectedVisibleRcj(FlexGridCurrent);

            var vLstNewstring = new List<string>();
            vLstNewstring.Add("Sjfl");
            vLstNewstring.Add("Cbffl");
            vLstNewstring.Add("Grjqtcdlbl");
            vLstNewstring.Add("Xqdslbl");
            vLstNewstring.Add("Xqflbnsslul");
            vLstNewstring.Add("IsJg");
            vLstNewstring.Add("CalMethod");

            // The undo snapshot is taken before any change. It covers only rows with IsJg and IsZg
            // both false and the seven listed properties, so later edits to other fields are not
            // undone.
            this.undoRedo =
                new UndoRedoRcjHz(ObjType.Ygz,
                    lstRcj.Where(p => p.IsJg == false && p.IsZg == false).ToArray(),
                    true, vLstNewstring, Operate.Update,
                    RcjTreeSel, NeedCal.G);

            // Pairs the selected rows with dezc entries by Dm = Rcdm1 and keeps the rows whose
            // entry has Sjlx "1". Their Zlb values give the candidate tags to search.
            var tmpPh = lstRcj.Join(GetDwgcProperty().dwgc_data.gZhys.gDicDezc,
                item => item.Dm, item1 => item1.Rcdm1,
                (item, item1) => new { Rcj = item, Dezc = item1 }).
                Where(t => t.Dezc.Sjlx.Trim() == "1").
                Select(t => t.Rcj).ToList();


            var tmpPhLb = tmpPh.Select(p => p.Zlb).Distinct().ToList();

            // Adds the tag derived from the project's "IsJg" entry in 项目信息, so the project's own
            // tag is searched even when no row matched.
            tmpPhLb.Add(GcDataArrange.GetZyBjByDekID(
                GcDataArrange.GetDekIDbyMc(GetDwgcProperty().GetValue("项目信息", "IsJg"))));
            // Removes duplicates and empty tags, so no lookup runs for an empty tag.
            tmpPhLb = tmpPhLb.Distinct().Where(p => p != "").ToList();

            foreach (var t in lstRcj.Where(p => p.IsJg == false && p.IsZg == false))
            {
                if (!t.IsJg && !t.IsZg)
                {
                    // Sjfl 0 marks a row as not yet resolved. The lookup loop below fills only
                    // rows still at 0, so the first tag in tmpPhLb that yields a record wins. Rows
                    // that are never found stay at 0.
                    t.Sjfl = 0;
                }
            }

            foreach (var yh in tmpPhLb)
            {
                string dekID = "";
                dekID = GcDataArrange.GetDekIDByZybj(yh);

                var dekyhmc = GcDataArrange.GetZyBjByDekID(dekID);
                if (dekID != "")
                {
                    foreach (var t in
                        lstRcj.Where(p => p.IsJg == false && p.IsZg == false))
                    {
                        if (!t.IsJg && !t.IsZg)
                        {
                            if (t.Sjfl == 0)
                            {
                                //输入材料编码得到材料数据
                                var rcjOne = DbEntrance.getInstance().GetRcjZm(dekID, t.Bh).FirstOrDefault();
                                // When a match is found, SetYgzDej is called with the record
                                // before Sjfl and Cbffl are copied. Only these two of the seven
                                // snapshotted properties are written here.
                                if (rcjOne != null)
                                {
                                    GcDataArrange.SetYgzDej(GetXmProjectData(), GetDwgcProperty(), rcjOne);
                                    t.Sjfl = rcjOne.Sjfl;
                                    t.Cbffl = rcjOne.Cbffl;
                                }
                            }
                        }
                    }
                }
            }

            foreach (var t in lstRcj.Where(p => p.IsJg == false && p.IsZg == false))
            {
                if (!t.IsJg && !t.IsZg)
                {
                    //计算行数据,保留小数
                    UpdateRcjXxj(t, 3);
                }
            }

            // The new state is captured only after all rows are recalculated, so one undo step
            // reverses the whole reset.
            undoRedo.SaveNewState();
            GetDwgcProperty().ur.InsertInUnDoRedo(
                undoRedo, "恢复设置价格信息");
            // Setting gDicIsCal flags the data for recalculation, and Invalidate redraws the grid
            // with the new values.
            GetDwgcProperty().dwgc_data.gDicIsCal = true;
            FlexGridCurrent.Invalidate();
            System.Windows.MessageBox.Show("系统默认设置完毕！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        #endregion
    }
}
