/*
 * Decides, for each edit event of a C1FlexGrid, whether the cell may be edited, judging by the
 * row's CostItem3 and the column's bound property name, and cancels the event when it may not.
 * When the edit is allowed, it stores the cell's current text in blankText and builds an
 * UndoRedoData command in cmd for the changed row. The outcome is copied into IsNeedCallEdit.
 * Several fields carry state from one call to the next: GlobalZaoJia.ActiveFlexGrid,
 * editWarningShown, blankText, filterText, cmd and IsNeedCallEdit. The rejection rules run first,
 * in a fixed order; only then does the per-column switch run.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System;
using System.Linq;
using System.Windows;
using C1.WPF.FlexGrid;
using System.Globalization;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 单元格编辑开始，判断各列是否可编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCellEditEnding(object sender, CellEditEventArgs e)
        {
            // The handler expects its sender to be a C1FlexGrid, because every later step reads
            // this grid's rows and columns.
            var gridSender = sender as C1FlexGrid;

            // Any edit still open in the previously active grid, which may be a different grid, is
            // committed first, so only one grid keeps an open editor across the application.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            // The grid raising the event becomes the active one, so the next event, from any grid,
            // will finish its edit.
            GlobalZaoJia.ActiveFlexGrid = gridSender;
            // Row index 0 is never editable because the test is strictly greater than 0. A row
            // index out of range is cancelled by the outer else.
            if (e.Row < gridSender.Rows.Count && e.Row > 0)
            {
                if (e.Column < gridSender.Columns.Count && e.Column >= 0)
                {
                    // A row whose DataItem is not a CostItem3 gives null here and is cancelled
                    // just below.
                    var dataItem = gridSender.Rows[e.Row].DataItem as CostItem3;  //rowdata中存放的是当前数据行
                    var prop = gridSender.Columns[e.Column].BoundPropertyName;        
                      
                    if(dataItem == null)
                    {
                        e.Cancel = true;
                    }
                    else if(dataItem.Zybj == "05" && prop != "Zhdj" && prop != "Zhmc" && prop != StringTable.StringLookup.GetString(122014) && prop != "Qfid" && prop != "Jsgs" && prop != "fbfx_Wjmc" && prop != "KzjDj" && prop != "Code")//暂估项目，仅部分列可编辑
                    {
                        // On rows whose Zybj is "05", only a short list of columns passes this
                        // test: Zhdj, Zhmc, Qfid, Jsgs, fbfx_Wjmc, KzjDj, Code and one name from
                        // the string table. For example, editing Mc on such a row is cancelled
                        // here.
                        e.Cancel = true;
                    }
                    else if (dataItem.Fbcch == -1 && prop == "Qfid")
                    {
                        // Rows with Fbcch equal to -1 cannot change Qfid. Their other columns go
                        // on to the later checks.
                        e.Cancel = true;
                    }
                    else if (e.Column == gridSender.Columns["IndexNo"].Index && !GcDataInitial.IsLittleQd(dataItem, false))
                    {
                        // The IndexNo column may be edited only when
                        // GcDataInitial.IsLittleQd(dataItem, false) returns true for this row.
                        e.Cancel = true;
                    }
                    else
                    {
                        // Eight columns whose names come from the string table are read-only for
                        // every row that reaches this point. Returning right after setting Cancel
                        // skips the switch, so blankText, cmd and IsNeedCallEdit keep their
                        // previous values.
                        if (prop == StringTable.StringLookup.GetString(122050) || prop == StringTable.StringLookup.GetString(57388)
                            || prop == StringTable.StringLookup.GetString(122064) || prop == StringTable.StringLookup.GetString(59468)
                            || prop == StringTable.StringLookup.GetString(122076) || prop == StringTable.StringLookup.GetString(122100)
                            || prop == StringTable.StringLookup.GetString(60540) || prop == StringTable.StringLookup.GetString(122114))
                        {
                            e.Cancel = true;
                            return;
                        }
                        // While the Isptsl column is visible, Yssl cannot be edited directly.
                        if (prop == "Yssl" && gridSender.Columns["Isptsl"].IsVisible)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Rows with Fbcch above zero block Ysdj, Fbdj and two looked-up columns.
                        // Code is blocked when it holds the fixed value "000-000-000". Zhdj is
                        // blocked when the row has children and none of them has Fbcch 0. Example:
                        // children with Fbcch 1 and 2 cancel a Zhdj edit, while a single child
                        // with Fbcch 0 allows it.
                        if (dataItem.Fbcch>0)//分包
                        {
                            if(prop == StringTable.StringLookup.GetString(122128) || prop == StringTable.StringLookup.GetString(122138) || prop == "Ysdj" || prop == "Fbdj")
                            {
                                e.Cancel = true;
                                return;
                            }
                            else if (prop == "Code"&&dataItem.Code == "000-000-000")
                            {
                                e.Cancel = true;
                                return;
                            }
                            else if (dataItem.Children.Count != 0 && !dataItem.Children.Any(d => d.Fbcch == 0) && prop == "Zhdj")
                            {
                                e.Cancel = true;
                                return;
                            }

                        }
                        else //非分包项
                        {
                            // This branch covers rows with Fbcch of zero or below; rows at -1 also
                            // reach it for columns other than Qfid.
                            if (prop == "Zhdj")
                            {
                                // The unit price here depends on Zmlb, not on the Zybj value
                                // tested earlier.
                                if (dataItem.Zmlb != "05")//非暂估项目清单不允许编辑单价
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }

                        // Only a Yes answer to the warning dialog clears this flag. Its value
                        // becomes IsNeedCallEdit at the end of the method.
                        bool IsOkcellEdit = true;

                        // Each editable column records its pre-edit value as text in blankText and
                        // builds the undo command before the edit goes ahead. A column not listed
                        // reaches default, which returns without cancelling and leaves
                        // IsNeedCallEdit, blankText and cmd unchanged.
                        switch (prop)
                        {
                            case "Xh":
                                blankText = dataItem.Xh.ToString();
                                // Most cases pass the row, Operate.ValueChaneg and the unit's
                                // Dwgc_property, so undo can restore this row within that data
                                // set.
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Bh":
                                blankText = dataItem.Bh.ToString();
                                // Bh is the only case that runs XianShiDingEonBh before its
                                // command is built. Its command uses
                                // Operate.ValueChaneg_CodenoOrName and is not given Dwgc_property.
                                XianShiDingEonBh();
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg_CodenoOrName);
                                break;
                            case "Zhmc":
                                blankText = dataItem.Zhmc;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Mc":
                                blankText = dataItem.Mc;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Qdtz":
                                blankText = dataItem.Qdtz;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Dw":
                                blankText = dataItem.Dw;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Cgdw":
                                blankText = dataItem.Cgdw;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Isptsl":
                                bool isPt = false;

                                // This query finds gDicFbfx entries of this row's Ysid that are
                                // linked from gDicMbGj. Math.Abs lets a negative Ysid_Gl still
                                // match; for example, a Ysid_Gl of -12 links to a Ysid of 12.
                                var isptIqd = from a in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(d => d.Ysid == dataItem.Ysid)
                                              join b in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj
                                              on a.Ysid equals Math.Abs(b.Ysid_Gl)
                                              select new { a, b };

                                // Only whether any match exists matters; the joined pairs are
                                // never read.
                                if (isptIqd.Any())
                                {
                                    isPt = true; //有分析费，则设置为true
                                }

                                // editWarningShown works as a one-time skip. Answering No sets it
                                // and restarts editing on the grid. The next event that reaches
                                // this case then skips the prompt and clears the flag, so a later
                                // edit is warned again.
                                if (!editWarningShown)
                                {
                                    // The prompt appears only when the row has a non-zero Ysid_Gl
                                    // of its own or a linked entry was found. Otherwise the edit
                                    // goes ahead without a question.
                                    if (dataItem.Ysid_Gl != 0 || isPt)//如果存在预算费或分部分项费
                                    {

                                        var answer = MessageBox.Show("存在几天不参与拼凑的表达式取费或分部分项取费", "提示信息", MessageBoxButton.YesNo, MessageBoxImage.Question);

                                        switch (answer)
                                        {
                                            case MessageBoxResult.Yes:
                                                // Yes runs munMBGJDYZM_Click and cancels the edit.
                                                // Clearing IsOkcellEdit then makes IsNeedCallEdit
                                                // false for this event.
                                                munMBGJDYZM_Click();
                                                IsOkcellEdit = false;
                                                e.Cancel = true;
                                                break;
                                            case MessageBoxResult.No:
                                                editWarningShown = true;
                                                // No leaves the edit allowed and reopens the editor
                                                // on the current cell through StartEditing(false).
                                                gridSender.StartEditing(false);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    editWarningShown = false;
                                }
                                // filterText is reset here and in the Yssl case, but not in the
                                // Gcljz case.
                                filterText = "";
                                // The Isptsl column records the Cysl value as its text.
                                // InvariantCulture keeps the decimal point, so 1.5 is stored as
                                // "1.5" on every system locale.
                                blankText = dataItem.Cysl.ToString(CultureInfo.InvariantCulture);
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Yssl":
                                // When this looked-up column in dg_zhys is visible, Cancel is set
                                // but the case does not return. The lookup, the prompt, blankText
                                // and cmd below still run for this event.
                                if (DistributionView.dg_zhys.Columns[StringTable.StringLookup.GetString(50978)].IsVisible)
                                    e.Cancel = true;
                                bool isYs = false;//是否存在预算

                                // This is the same linked-entry test as in the Isptsl case. Its
                                // outcome decides whether Yssl edits are warned about.
                                var isyIqd = from a in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(d => d.Ysid == dataItem.Ysid)
                                             join b in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj
                                             on a.Ysid equals Math.Abs(b.Ysid_Gl)
                                             select new { a, b };

                                if (isyIqd.Any())
                                {
                                    isYs = true; //有分析费，则设置为true
                                }

                                if (!editWarningShown)
                                {
                                    if (dataItem.Ysid_Gl != 0 || isYs)//有分析费或预算
                                    {
                                        // The Yes and No outcomes match the Isptsl case: Yes opens
                                        // munMBGJDYZM_Click and cancels, No sets the skip flag and
                                        // reopens the editor.
                                        var answer = MessageBox.Show("存在几天不参与拼凑的表达式取费或分部分项取费", "提示信息", MessageBoxButton.YesNo, MessageBoxImage.Question);

                                        switch (answer)
                                        {
                                            case MessageBoxResult.Yes:
                                                munMBGJDYZM_Click();
                                                e.Cancel = true;
                                                IsOkcellEdit = false;
                                                break;
                                            case MessageBoxResult.No:
                                                editWarningShown = true;
                                                gridSender.StartEditing(false);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    editWarningShown = false;
                                }
                                filterText = "";
                                // The recorded text is the row's Yssl value, formatted with
                                // InvariantCulture.
                                blankText = dataItem.Yssl.ToString(CultureInfo.InvariantCulture);
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Gcljz":

                                bool isGc = false;//是否存在工程量

                                // This is the same linked-entry test again, guarding edits to
                                // Gcljz.
                                var isgIqd = from a in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(d => d.Ysid == dataItem.Ysid)
                                             join b in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj
                                             on a.Ysid equals Math.Abs(b.Ysid_Gl)
                                             select new { a, b };

                                if (isgIqd.Any())
                                {
                                    isGc = true; //有分析费，则设置为true
                                }

                                if (!editWarningShown)
                                {
                                    if (dataItem.Ysid_Gl != 0 || isGc)//有分析费或预算
                                    {
                                        var answer = MessageBox.Show("存在几天不参与拼凑的表达式取费或分部分项取费", "提示信息", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                        switch (answer)
                                        {
                                            case MessageBoxResult.Yes:
                                                munMBGJDYZM_Click();

                                                e.Cancel = true;
                                                IsOkcellEdit = false;
                                                break;
                                            case MessageBoxResult.No:
                                                editWarningShown = true;
                                                gridSender.StartEditing(false);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    editWarningShown = false;
                                }

                                // For Gcljz the recorded text is the Gcljss string, not a
                                // formatted number.
                                blankText = dataItem.Gcljss;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Zhdj":

                                // Numeric columns are all turned into text with InvariantCulture,
                                // so the saved text does not depend on the user's locale.
                                blankText = dataItem.Zhdj.ToString(CultureInfo.InvariantCulture);
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "KzjDj":
                                blankText = dataItem.KzjDj.ToString(CultureInfo.InvariantCulture);
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "DeZcDj":
                                blankText = dataItem.DeZcDj.ToString(CultureInfo.InvariantCulture);
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "DeZcHj":
                                blankText = dataItem.DeZcHj.ToString(CultureInfo.InvariantCulture);
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "Qfid":
                                blankText = dataItem.Qfid.ToString();
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property);
                                break;
                            case "fbfx_Wjmc":
                                blankText = dataItem.Bz;
                                // fbfx_Wjmc records the Bz text. Its command, like those for Jsgs,
                                // Code and Xmlb, passes false and NeedCal.NotCalJsgs.
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property, false, NeedCal.NotCalJsgs);
                                break;
                            case "Jsgs":
                                blankText = dataItem.Jsgs;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property, false, NeedCal.NotCalJsgs);
                                break;
                            case "Code":
                                blankText = dataItem.Code;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property, false, NeedCal.NotCalJsgs);
                                break;
                            case "Xmlb":
                                blankText = dataItem.Xmlb;
                                cmd = new UndoRedoData(dataItem, Operate.ValueChaneg, gongChengViewModel.Dwgc_property, false, NeedCal.NotCalJsgs);
                                break;
                            default:
                                // Columns outside this list are neither cancelled nor recorded
                                // here.
                                return;
                        }

                        // This is reached only through a listed column. It is true unless the
                        // warning dialog was answered Yes, even when Cancel was set in the Yssl
                        // case.
                        IsNeedCallEdit = IsOkcellEdit;

                    }
                }
                else
                {
                    // A column index outside the grid's column range cancels the edit.
                    e.Cancel = true;
                }
            }
            else
            {
                // This covers the header row 0 and any row index beyond the grid's last row.
                e.Cancel = true;
            }

        }
    }
}
