/*
 * Adjusts, pastes and renames the resource (labour, material, machine) rows that belong to the
 * selected cost item (`SelectedItem`) and to the grid row in
 * `gongChengViewModel.DivisionAuxView.vm.SelDjzc`. Most of the work acts on these two objects.
 * Edits that change data follow one sequence: build `cmd` for undo/redo, apply the change, call
 * `ChuliDezc`, set `gDicIsCal` and call `CalDingEValue`, then save the state and push it to the
 * undo list. After that, `StrHasShow` is cleared and `XianShiGJCL` redraws the grid. A dimension
 * helper rescales a quantity by comparing the numbers in two "a×b" names. Separate routines load
 * or store remembered supplementary material names, looked up through the project GUID.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using C1.WPF.Excel;
using Caliburn.Micro;
using ConstsVar = BeldeDor.WPF.ZaoJia.Models.ConstVars;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 私有方法
        /// <summary>
        /// Returns a new quantity for `dezc` when its name changes to `strBq`. It returns 0 when
        /// the old quantity is zero, either name is blank, the names are equal, or the two names do
        /// not split into the same number of segments (at least two). Example: old name "钢板 2×3"
        /// and new name "钢板 4×3" trim to "2×3" and "4×3". The products are 6 and 12, so a quantity
        /// of 10 becomes 20. When `RcjLbMx` is 0, a dialog supplies the new quantity instead of the
        /// ratio.
        /// </summary>
        private decimal ComputeDimensionScale(string strBq, CostItem dezc)
        {
            decimal newSl;
            string ymc = dezc.Mc; 
            decimal oldsl = dezc.Sl; 
            string oldDw = dezc.Dw;
            int bqLx = dezc.RcjLbMx;
            string strYmc;
            string oldBq = ""; string newBq = "";
            decimal ydSl = 1; decimal ydSl2 = 1;

            if (oldsl == 0 || string.IsNullOrWhiteSpace(ymc) || string.IsNullOrWhiteSpace(strBq))
            {
                return 0;
            }

            if (ymc == strBq)
            {
                return 0;
            }
            strYmc = SelectedItem.Mc;
            // The three bracketed factors are turned into the × separator so that they split like
            // ordinary dimensions. The same swap is made on all three names so the later `Replace`
            // can match.
            strYmc = strYmc.Replace("（0.7）", "×");
            strYmc = strYmc.Replace("（1.2）", "×");
            strYmc = strYmc.Replace("（2.0）", "×");
            string[] oldBqSplit = new string[100];
            string[] newBqSplit = new string[100];
            ymc = ymc.Replace("（0.7）", "×");
            ymc = ymc.Replace("（1.2）", "×");
            ymc = ymc.Replace("（2.0）", "×");
            strBq = strBq.Replace("（0.7）", "×");
            strBq = strBq.Replace("（1.2）", "×");
            strBq = strBq.Replace("（2.0）", "×");
            oldBqSplit = ymc.Split('×');
            newBqSplit = strBq.Split('×');

            // `c` is the index of the last segment, so a name with one × gives `c` = 1. Different
            // counts mean the shapes do not match.
            int c = oldBqSplit.GetUpperBound(0);
            if (c != newBqSplit.GetUpperBound(0) || newBqSplit.GetUpperBound(0) == 0)
                return 0;

            // Only the outer segments can carry text. The first segment keeps its trailing number
            // and segment `c` keeps its leading number; middle segments are used as they are.
            TrimLeadingNonNumeric(oldBqSplit);
            TrimLeadingNonNumeric(newBqSplit);

            TrimToNumericPrefix(oldBqSplit, c);
            TrimToNumericPrefix(newBqSplit, c);

            // Each segment's number is multiplied into a running product for the old and the new
            // name. An exception while converting is swallowed by the empty catch, and the loop
            // continues. A segment left empty after trimming counts as zero.
            for (int i = 0; i <= c; i++)
            {
                try
                {
                    ydSl *= oldBqSplit[i] == "" ? 0 : oldBqSplit[i].StringToDecimal();
                    ydSl2 *= oldBqSplit[i] == "" ? 0 : newBqSplit[i].StringToDecimal();
                }
                catch { }

                // Rebuilds the trimmed dimension text, such as "2×3". The leading × is removed
                // after the loop.
                oldBq += "×" + oldBqSplit[i];
                newBq += "×" + newBqSplit[i];
            }

            oldBq = oldBq.Substring(1);
            newBq = newBq.Substring(1);
            // A `RcjLbMx` of 0 hands both names and the item to the conversion dialog, which is
            // owned by the main window. The returned quantity is read from its view model after
            // the dialog closes.
            if (bqLx == 0)
            {
                frmCaiLiaoGGHSView frm = new frmCaiLiaoGGHSView(ymc, strBq, dezc);
                frm.Owner = gongChengViewModel.main;
                frm.ShowDialog();
                newSl = frm.m_CLGuiGeHSvm.HanLiang_New;
            }
            else
            {
                // A zero old product would divide by zero, so the quantity falls to 0 instead.
                if (ydSl == 0)
                {
                    newSl = 0;
                }
                else
                    newSl = ((ydSl2 / ydSl).ToString()).StringToDecimal() * oldsl;
            }

            // In the selected item's name (with the factor markers already replaced), the new
            // dimension text is replaced by the old one. `Zhmc` is then kept equal to `Mc`.
            SelectedItem.Mc = strYmc.Replace(newBq, oldBq);
            SelectedItem.Zhmc = SelectedItem.Mc;
            return newSl;
        }

        //保留首段末尾的数字部分
        private void TrimLeadingNonNumeric(string[] jx)
        {
            // Scans the first segment from its end, skipping whitespace. At the first character
            // that is neither a digit nor '.', it keeps only what follows, trimmed. Example: "长度
            // 12.5" becomes "12.5". A segment made only of digits stays unchanged.
            for (int i = jx[0].Length - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(jx[0][i].ToString())) continue;

                int vin;
                if (!int.TryParse(jx[0][i].ToString(), out vin))
                    if (jx[0][i] != '.')
                    {
                        jx[0] = jx[0].Substring(i + 1, jx[0].Length - i - 1);
                        jx[0] = jx[0].Trim();
                        break;
                    }
            }
        }

        //保留指定段开头的数字部分
        private void TrimToNumericPrefix(string[] jx, int b)
        {
            // Scans segment `b` from its start, skipping whitespace, and cuts at the first
            // character that is neither a digit nor '.'. Example: "3mm" becomes "3". A segment
            // that starts with a letter becomes "", which the caller counts as zero.
            for (int i = 0; i < jx[b].Length; i++)
            {
                if (string.IsNullOrWhiteSpace(jx[b][i].ToString())) continue;

                int vin;
                if (!int.TryParse(jx[b][i].ToString(), out vin))
                    if (jx[b][i] != '.')
                    {
                        jx[b] = jx[b].Substring(0, i);
                        jx[b] = jx[b].Trim();
                        break;
                    }
            }
        }

        /// <summary>
        /// Sends the row to the refresh routine for its category: 1 labour, 2 material (no extra
        /// argument), 3 machine. Any other category returns true and nothing is done.
        /// </summary>
        private bool RefreshByType(CostItem m_dezc, string m)
        {
            switch (m_dezc.RcjLb)
            {
                case 1:
                    return ShuaXinRG(m_dezc, m);
                case 2:
                    return ShuaXinCL(m_dezc, m, null);
                case 3:
                    return ShuaXinJX(m_dezc, m);
                default:
                    return true;
            }
        }

        #endregion

        #region 刷新载入显示材料
        /// <summary>
        /// Each change of grid selection reloads the remembered material names for the newly
        /// selected row.
        /// </summary>
        public void dg_djzc_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            LoadMaterialNames(gongChengViewModel.DivisionAuxView.vm.SelDjzc);
        }
        
        /// <summary>
        /// The list is cleared before any check. A placeholder row, an unknown project or a missing
        /// file therefore leaves it empty, not holding names from the previous row.
        /// </summary>
        private void LoadMaterialNames(CostItem selDjzc)
        {
            //清除所有选中的补充材料数据
            gongChengViewModel.DivisionAuxView.vm.ListClmc.Clear();

            // Rows with `RcjID` -10 are placeholders, such as category headers, and have no names.
            if (selDjzc == null || selDjzc.RcjID == -10)//如果是占位符直接将返回
                return;
            //取得补充材料信息的文件路径（获取计价的路径）
            string path = GetDekIdByName(gongChengViewModel.Dwgc_property.GetValue("prjInfo", "xmGUID"));
            // An empty path means no entry in `DeList` matched the project GUID.
            if (path == "") return;
            if (!GcDataArrange.IsDeFileExist(path)) return;//判断文件是否存在
            //获取对应的材料列表
            gongChengViewModel.DivisionAuxView.vm.ListClmc =
                DbEntrance.getInstance().GetMyCl_MemoryClMc(selDjzc.Bh, path).Select(u => u.Mc).ToObservableCollection();
        }
        #endregion

        #region 刷新单价
        //计算选中补充材料的预算
        private void InsertMaterialMemory()
        {
            // Stores the selected row's code, name, unit and price under the project's file. A
            // returned record supplies the unit price that the row then takes.
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null)
                return;
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10)//如果是占位符直接将返回
                return;
            //取得补充材料信息的文件路径（获取计价的路径）
            string path = GetDekIdByName(gongChengViewModel.Dwgc_property.GetValue("prjInfo", "xmGUID"));
            if (path == "") return;
            if (!GcDataArrange.IsDeFileExist(path)) return;//判断文件是否存在

            DeRcjDetail dJ = DbEntrance.getInstance().InsertMyCl_MemoryClMc(gongChengViewModel.DivisionAuxView.vm.SelDjzc.Bh,
                gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc, "", gongChengViewModel.DivisionAuxView.vm.SelDjzc.Dw, 
                gongChengViewModel.DivisionAuxView.vm.SelDjzc.Dej, path,"");
            // A null result leaves the row price and totals untouched. Otherwise the new price is
            // written, the recalculation flag is set, the cost item is recalculated and the grid
            // is redrawn.
            if (dJ != null)
            {
                gongChengViewModel.DivisionAuxView.vm.SelDjzc.Dej = dJ.Dj;
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                StrHasShow = "";
                XianShiGJCL();
            }
        }

        //获取文件对象
        private string GetDekIdByName(string xmguid)
        {
            // Looks up the first `DeList` entry for the project GUID and returns its `DekId`. ""
            // signals no match to callers.
            DeList deinfo = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(u => u.XmGuid == xmguid);
            if (deinfo != null)
            {
                return deinfo.DekId;
            }
            return "";
        }
        #endregion

        #region 复制份
        /// <summary>
        /// Pastes the rows in `g_CopyDataDezc` below the selected grid row. First it derives a
        /// target code from the rows above: 1 labour, 2 material, 3 machine, or 4 for an expanded
        /// sub-group. The first copied row's category must fit that code, or a message is shown and
        /// nothing is pasted.
        /// </summary>
        public void PaistGLJ()
        {
            int method = 0;
            int index = -1;
            index = this.gongChengViewModel.DivisionAuxView.vm.GetDezc.IndexOf(this.gongChengViewModel.DivisionAuxView.vm.SelDjzc);
            // `IndexOf` gives -1 when the row is not found, and 0 for the first row. Both leave no
            // row above to inspect.
            if (index < 1) return;
            cmd = new UndoRedoData();

            CostItem dRow = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[index - 1].DataItem as CostItem;
            // Code 4 is chosen when the row above has `PbLb` 1 and its group is expanded. It is
            // also chosen when the row above is a visible level-2 group row holding a material.
            if (dRow.PbLb == 1 &&
                !(gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[index - 1] as GroupRow).IsCollapsed)
            {
                method = 4;
            }
            if ((gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[index - 1] as GroupRow).Level == 2 &&
                (gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[index - 1] as GroupRow).IsVisible)
            {
                if (dRow.RcjLb == 2)
                {
                    method = 4;
                }
            }
            if (method == 0)
            {
                // Otherwise walks upward to the nearest placeholder row, whose category gives code
                // 1, 2 or 3. A machine row flagged `IsFu` also stops the walk with code 3.
                for (int i = index - 1; i >= 0; i--)
                {
                    dRow = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                    if (dRow != null && dRow.RcjID == -10)
                    {
                        if (dRow.RcjLb == 1)
                        {
                            method = 1;
                            break;
                        }
                        if (dRow.RcjLb == 2)
                        {
                            method = 2;
                            break;
                        }
                        if (dRow.RcjLb == 3)
                        {
                            method = 3;
                            break;
                        }
                    }
                    if (dRow != null && dRow.RcjLb == 3 && dRow.IsFu)
                    {
                        method = 3;
                        break;
                    }
                }
            }
            if (method == 0) return;
            // Only the first copied row of the first entry is checked. A material flagged `IsFu`
            // needs code 4, while other materials need code 2. Categories outside 1–3 pass without
            // a check.
            var firstOrDefault = GlobalZaoJia.g_CopyDataDezc.CopyDezc.FirstOrDefault();
            if (firstOrDefault.Value == null) return;
            var dezc = firstOrDefault.Value.FirstOrDefault();
            if (dezc == null) return;
            switch (dezc.RcjLb)
            {
                case 1:
                    if (method != 1)
                    {
                        MessageBox.Show("人材机类别不同，不能粘贴！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    break;
                case 2:
                    if (!dezc.IsFu)
                    {    
                        if (method != 2)
                        {
                            MessageBox.Show("人材机类别不同，不能粘贴！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }  
                    }
                    else
                    {
                        if (method != 4)
                        {
                            MessageBox.Show("人材机类别不同，不能粘贴！", "提示", MessageBoxButton.OK,
                                MessageBoxImage.Information);
                            return;
                        }    
                    }
                    break;
                case 3:
                    if (method != 3)
                    {
                        MessageBox.Show("人材机类别不同，不能粘贴！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    break;
            }
            CostItem topdezc = null;
            foreach (var pair in GlobalZaoJia.g_CopyDataDezc.CopyDezc)
            {
                foreach (var copydezc in pair.Value)
                {
                    // Each copied row gets a freshly inserted row. Its ids are read before the
                    // copy and written back after it, so the new row keeps its own identity.
                    CostItem PastDezc = XinZengJL_GJCL(this.gongChengViewModel.DivisionAuxView.vm.SelDjzc);
                    if (PastDezc == null) return;
                    int YSID = PastDezc.Ysid, RCJID = PastDezc.RcjID, RCJID_PB = PastDezc.RcjID_pb;
                    // After a parent row (one with `Children` in an entry of several rows) is
                    // pasted, each later row takes that parent's `RcjID` as its `RcjID_pb`. This
                    // holds across entries too. If inserting fails, the method returns at once, so
                    // rows already inserted stay, without recalculation or an undo entry.
                    if (topdezc != null)
                        RCJID_PB = topdezc.RcjID;
                    copydezc.DeepCopyObject(PastDezc);
                    PastArrange(PastDezc, YSID, RCJID, RCJID_PB);

                    #region 如果是父级属性
                    if (copydezc.Children != null && pair.Value.Count > 1)
                    {
                        topdezc = PastDezc;
                    } 
                    #endregion
                }
            }
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
            if (cmd != null)
            {
                cmd.AddData(SelectedItem, Operate.Insert_pb, false, NeedCal.Gc);
            }
            // `ZT_rcjxg` is removed and then appended, so `Bh` ends with exactly one trailing
            // marker. A single `Bh` "A" becomes "A" plus the marker, and a second paste leaves the
            // same value.
            SelectedItem.Tzbz = ConstsVar.ZT_rcjxg;
            SelectedItem.Bh = SelectedItem.Bh.Replace(ConstsVar.ZT_rcjxg, "") + ConstsVar.ZT_rcjxg;
            this.gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            this.gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            cmd.SaveNewState();
            this.gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "粘贴工料机");
            StrHasShow = "";
            XianShiGJCL();
        }

        /// <summary>
        /// Restores the ids saved before the copy. The link field `Ysid_Gl` and the quantity `Desl`
        /// are reset to 0.
        /// </summary>
        private void PastArrange(CostItem pastDezc, int YSID, int RCJID, int RCJID_PB)
        {
            pastDezc.Ysid = YSID;
            pastDezc.RcjID = RCJID;
            pastDezc.RcjID_pb = RCJID_PB;
            pastDezc.Ysid_Gl = 0;
            pastDezc.Desl = 0;
        }

        #endregion

        #region 主材入取消主材
        /// <summary>
        /// Copies the cost item's `Zhmc` into the selected material row's name. Only category 2,
        /// non-placeholder rows qualify. The undo record is built from the row before its name is
        /// changed.
        /// </summary>
        public void MenuSetNameFromZhmc()
        {
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null)
                return;
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10)
            //如果是占位符直接将返回
            {
                return;
            }
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLb != 2)//只能对材料进行操作
            {
                return;
            }
            cmd = new UndoRedoData(gongChengViewModel.DivisionAuxView.vm.SelDjzc, Operate.Insert_pb);
            // The row index is taken before the redraw, so the same row can be reselected and
            // scrolled into view afterwards, in the `djzc_bc_clbh` column.
            int sel_row = this.gongChengViewModel.DivisionAuxView.vm.GetDezc.IndexOf(this.gongChengViewModel.DivisionAuxView.vm.SelDjzc);
            gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc = SelectedItem.Zhmc;
            #region 撤销重做
            if (cmd != null)
            {
                cmd.AddData(SelectedItem, Operate.Insert_pb, false, NeedCal.None);
            }
            SelectedItem.Tzbz = ConstsVar.ZT_rcjxg;
            SelectedItem.Bh = SelectedItem.Bh.Replace(ConstsVar.ZT_rcjxg, "") + ConstsVar.ZT_rcjxg;
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "取消主材");
            #endregion
            StrHasShow = "";
            XianShiGJCL();
            this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(sel_row,
                this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["djzc_bc_clbh"].Index);
            this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.ScrollIntoView(
                this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row,
                this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Column, true);
        } 
        #endregion

        #region 主材取入主材名称
        /// <summary>
        /// Copies the selected material row's name into both `Mc` and `Zhmc` of the cost item. This
        /// is the reverse of the method above. The cost item is added to the undo record before it
        /// is changed.
        /// </summary>
        public void MenuSetZhmcFromSelected()
        {
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null)
                return;
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjID == -10)
            //如果是占位符直接将返回
            {
                return;
            }
            if (gongChengViewModel.DivisionAuxView.vm.SelDjzc.RcjLb != 2)//只能对材料进行操作
            {
                return;
            }
            cmd = new UndoRedoData(gongChengViewModel.DivisionAuxView.vm.SelDjzc, Operate.Insert_pb);
            // The index is saved so that the row can be reselected after `XianShiGJCL` redraws the
            // grid.
            int sel_row = this.gongChengViewModel.DivisionAuxView.vm.GetDezc.IndexOf(this.gongChengViewModel.DivisionAuxView.vm.SelDjzc);

            #region 撤销重做
            if (cmd != null)
            {
                cmd.AddData(SelectedItem, Operate.Insert_pb, false, NeedCal.None);
            }
            SelectedItem.Mc = gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc;
            SelectedItem.Zhmc = gongChengViewModel.DivisionAuxView.vm.SelDjzc.Mc;
            SelectedItem.Tzbz = ConstsVar.ZT_rcjxg;
            SelectedItem.Bh = SelectedItem.Bh.Replace(ConstsVar.ZT_rcjxg, "") + ConstsVar.ZT_rcjxg;
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "取主材名称");
            #endregion
            StrHasShow = "";
            XianShiGJCL();
            this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(sel_row,
                this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["djzc_bc_clbh"].Index);
            this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.ScrollIntoView(
                this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row,
                this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Column, true);
        }  
        #endregion
    }
}
