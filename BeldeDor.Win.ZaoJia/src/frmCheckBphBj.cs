/*
 * Builds and shows a check report for the units of the current project, with a tree grid of check
 * items and a detail grid of results. RefreshReport drives the main path: it validates the amount
 * boxes, rebuilds SummaryRows from either a fixed list or the ticked check boxes, draws them into
 * LeftGrid, then clears the result lists and reruns CheckBph for every checked unit through
 * ProcessProject. The result lists and SummaryRows are form fields shared by these steps, so
 * BuildCheckItems must run before FillTreeGrid, and the lists must be cleared before
 * ProcessProject refills them.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.ImportExport;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.Properties;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia
{
    public partial class frmCheckBphBj : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Appends, for each checked unit, the rows from its three cost collections whose
        /// fb_strQdhy is non-empty, each stamped with that unit's code. A unit whose data is not
        /// yet in memory is loaded first; if loading fails, a message is shown and the method
        /// returns, so ListJizhun keeps only the rows of units already handled.
        /// </summary>
        private void CollectZhysFromProperties(XmProject_Data project, List<CostRecord> ListJizhun)
        {
            // Reused for every unit and cleared before each fill, so rows from one unit are never
            // stamped with another unit's code.
            List<CostRecord> ListTemp = new List<CostRecord>();
            foreach (ZaoJia_Property item in project.gGcList.Where(b => b.IsCheckValue == true).ToList())
            {
                PropertyRowState temp = new PropertyRowState();
                if (item.dwgc_data == null)
                {
                    var result = GcOpenSave.DeserializeDWGC(item, false, false, true);
                    if (!result)
                    {
                        System.Windows.Forms.MessageBox.Show("数据错误，单位工程加载出错", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // The unit code is read after loading, because it comes from the unit's
                // deserialized data.
                temp.UnitCode = Document.GetDwgcPpData(item);
                ListTemp.Clear();
                ListTemp.AddRange(item.dwgc_data.gZhys.gDicFbfx.Where(c => c.fb_strQdhy.Length > 0));
                ListTemp.AddRange(item.dwgc_data.gZhys.gDicZjCsxm.Where(c => c.fb_strQdhy.Length > 0));
                ListTemp.AddRange(item.dwgc_data.gZhys.gDicDjCsxm.Where(c => c.fb_strQdhy.Length > 0));
                ListTemp.ForEach(temp.ApplyUnitCode);
                ListJizhun.AddRange(ListTemp);
                // Data loaded only for this check is disposed and dropped, so memory stays bounded
                // across many units; units the user has open keep their data.
                if (!item.IsDwgcOpen)
                {
                    item.dwgc_data.Dispose();
                    item.dwgc_data = null;
                }
            }
        }

        private void RefreshReport()
        {
            // Input boxes are validated before anything is built, since their text is placed into
            // the check item names.
            ApplyToTextBoxes(this, ValidateAmountBox);
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The project combo text picks the fixed item list when it contains "粉色";
                // otherwise the items come from the ticked check boxes.
                BuildCheckItems(ProjectComboBox.Text.Contains("粉色"));
                FillTreeGrid();
                // This also reruns the whole project check, so the results match the items just
                // built.
                ClearResults();
            }
            catch (Exception ex)
            {
                MessageBox.Show("检查数据出错，请修改数据后再进行检查，错误原因：" + ex.Message, "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // Restored in finally, so the wait cursor also ends when an exception is shown.
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        /// <summary>
        /// Export needs both an existing file at the path held in LastSelectionKey and at least one
        /// item.
        /// </summary>
        private bool CanExport()
        {
            if (!File.Exists(LastSelectionKey))
                return false;
            if (Items.Count == 0)
                return false;
            return true;
        }

        private void OnProjectComboChanged(object sender, EventArgs e)
        {
            // The handler fires while the form is still loading or without a project, so both
            // cases are ignored.
            if (CurrentProject == null)
                return;
            if (!IsLoaded)
                return;
            var text = ProjectComboBox.Text;
            ShowProjectDetails(text);
        }

        private void HandleDroppedFile(string fileName)
        {
            // Any extension containing ".xml" is ignored; every other dropped file is processed
            // and the summary label is updated.
            var suffix = Path.GetExtension(fileName).ToLower();
            if (suffix.Contains(".xml"))
            {
                return;
            }
            ProcessSelectedFile(fileName);
            UpdateSummaryLabel();
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings are saved before the lists are released.
            SaveSettings();
            if (ZhysRows != null)
                ZhysRows = null;
            if (RcjHzRows != null)
                RcjHzRows = null;
            if (AllItems != null)
                AllItems = null;
            if (FilteredItems != null)
                FilteredItems = null;
            if (DisplayRows != null)
                DisplayRows = null;
            if (SummaryRows != null)
                SummaryRows = null;
        }

        #region 设置复选框是否可见
        
        /// <summary>
        /// Replaces SummaryRows with a new list, whose first row is level 0 and the rest level 1.
        /// In the other branch, each ticked check box adds formula text to one of two strings,
        /// chosen by whether its name contains a given marker; the two strings end up in the last
        /// two item names. Every built item starts disabled.
        /// </summary>
        private void BuildCheckItems(bool small)
        {
            SummaryRows.Clear();
            if(small)
            {
                SummaryRows = new List<CheckRowItem>
                {
                    new CheckRowItem("可用工日", 0, StringTable.StringLookup.GetString(12186)),
                    new CheckRowItem("人工费指标", 1, StringTable.StringLookup.GetString(12258)),
                    new CheckRowItem("每工日人工费 ≥ " + ExtraValueBox.Text + " 元", 1, StringTable.StringLookup.GetString(12336)),
                    new CheckRowItem("每工日人工费 ≤ " + LowerLimitBox.Text + " 元", 1, StringTable.StringLookup.GetString(12336)),
                    new CheckRowItem("每工日材料费 ≥ " + TargetBox.Text + " 元", 1, StringTable.StringLookup.GetString(12336)),
                    new CheckRowItem("每工日材料费 ≤ " + RateBox.Text + " 元", 1, StringTable.StringLookup.GetString(12336)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12500), 1, StringTable.StringLookup.GetString(12258))
                };
            }
            else
            {
                DisplayText = "";
                StatusText = "";
                foreach (KeyValuePair<string, bool> state in GetAllCheckBoxStates())
                {
                    if (state.Value)
                    {
                        if (state.Key.Contains(StringTable.StringLookup.GetString(12542)))
                            DisplayText += BuildFormulaText(state.Key);
                        else
                            StatusText += BuildFormulaText(state.Key);
                    }
                }
                SummaryRows = new List<CheckRowItem>
                {
                    new CheckRowItem(StringTable.StringLookup.GetString(12550), 0, StringTable.StringLookup.GetString(12186)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12576), 1, StringTable.StringLookup.GetString(12646)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12656), 1, StringTable.StringLookup.GetString(12698)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12708), 1, StringTable.StringLookup.GetString(12698)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12750), 1, StringTable.StringLookup.GetString(12792)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12802), 1, StringTable.StringLookup.GetString(12792)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12844) + StatusText.Replace(StringTable.StringLookup.GetString(12872), ""), 1, StringTable.StringLookup.GetString(12880)),
                    new CheckRowItem(StringTable.StringLookup.GetString(12894) + DisplayText.Replace(StringTable.StringLookup.GetString(12542), ""), 1, StringTable.StringLookup.GetString(12922))
                };
            }
            foreach (CheckRowItem item in SummaryRows)
            {
                item.SetEnabled(false);
            }
        }

        private void FillTreeGrid()
        {
            var ListTemp = SummaryRows.Count;
            // Row 0 is the header, so n items need n + 1 rows; for 7 items the grid gets 8 rows
            // and the loop fills rows 1 to 7.
            LeftGrid.Rows.Count = ListTemp + 1;
            for (int i = 1; i <= ListTemp; i++)
            {
                var item = SummaryRows[i - 1];
                LeftGrid.Rows[i].IsNode = false;
                LeftGrid.SetData(i, "检查内容", item.Name);
                // The check image mirrors the item's enabled flag; after BuildCheckItems every row
                // therefore shows the unticked image.
                LeftGrid.SetCellImage(i, LeftGrid.Cols["选中"].Index, item.GetEnabled() ? Resources.选中 : Resources.未选中);
                LeftGrid.Rows[i].IsNode = true;
                // The item level sets the tree depth, so the level 0 row becomes the parent of the
                // level 1 rows below it.
                LeftGrid.Rows[i].Node.Level = item.GetLevel();
                LeftGrid.Rows[i].Node.Expanded = true;
                LeftGrid.Rows[i].Visible = true;
            }
            LeftGrid.AutoSizeRows(1, 1, ListTemp, 1, AutoSizeFlags.SameSize, 5);//自动调整行高
        }

        /// <summary>
        /// Same layout as FillTreeGrid, with DisplayRows and one header row.
        /// </summary>
        private void FillDetailGrid()
        {
            var ListTemp = DisplayRows.Count;
            DetailGrid.Rows.Count = ListTemp + 1;
            for (int i = 1; i <= ListTemp; i++)
            {
                GcFuctionHelper.XianshiOneRow(DetailGrid, DetailGrid.Rows[i], DisplayRows[i - 1]);

                // Rows of a rank other than 2 put the same Brand value into six columns and allow
                // merging, so those cells can merge into one wide cell; rank 2 rows keep their own
                // column values.
                if (DisplayRows[i - 1].GetRank() != 2)
                {
                    DetailGrid.Rows[i].AllowMerging = true;
                    DetailGrid.SetData(i, StringTable.StringLookup.GetString(2144), DisplayRows[i - 1].Brand);
                    DetailGrid.SetData(i, StringTable.StringLookup.GetString(12950), DisplayRows[i - 1].Brand);
                    DetailGrid.SetData(i, StringTable.StringLookup.GetString(12964), DisplayRows[i - 1].Brand);
                    DetailGrid.SetData(i, StringTable.StringLookup.GetString(12980), DisplayRows[i - 1].Brand);
                    DetailGrid.SetData(i, StringTable.StringLookup.GetString(12996), DisplayRows[i - 1].Brand);
                    DetailGrid.SetData(i, StringTable.StringLookup.GetString(13010), DisplayRows[i - 1].Brand);
                }
                DetailGrid.Rows[i].IsNode = true;
                DetailGrid.Rows[i].Node.Level = DisplayRows[i - 1].GetRank();
                DetailGrid.Rows[i].Node.Expanded = true;
                DetailGrid.Rows[i].Visible = true;
            }
            GcFuctionHelper.CollapeByFbcch(DetailGrid, 2, 1);
            // Heights are sized on column 2, for the data rows only.
            DetailGrid.AutoSizeRows(1, 2, ListTemp, 2, AutoSizeFlags.SameSize, 5);//自动调整行高
        }

        /// <summary>
        /// All four result lists are emptied first, so ProcessProject starts from nothing and rows
        /// from an earlier run are not duplicated.
        /// </summary>
        private void ClearResults()
        {
            AllItems.Clear();
            FilteredItems.Clear();
            ZhysRows.Clear();
            RcjHzRows.Clear();
            ProcessProject(CurrentProject);
        }

        /// <summary>
        /// Clears the log, checks each checked unit, applies the check state, releases memory, then
        /// rebuilds the detail grid from the new results.
        /// </summary>
        private void ProcessProject(XmProject_Data main)
        {
            LogBuilder.Clear();
            foreach (ZaoJia_Property gc in main.gGcList.Where(item => item.IsCheckValue))
            {
                CheckBph(gc);
            }
            ApplyCheckState();
            GcFuctionHelper.ReleaseMemory(false);
            RebuildDetailGrid();
        }

        /// <summary>
        /// Each entry is preceded by a line break, so after a clear, appending "A" then "B" gives
        /// an empty first line, then "A", then "B".
        /// </summary>
        private void AppendReportLine(string text)
        {
            LogBuilder.AppendLine();
            LogBuilder.Append(text);
        }

        #endregion
    }
}
