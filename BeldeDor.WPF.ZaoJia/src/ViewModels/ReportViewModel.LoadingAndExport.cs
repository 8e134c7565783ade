/*
 * Loads, caches and exports report output for the report view model. LoadReport returns a blank
 * report loaded from the ReportDesign.mrt template when no section or header is usable. Otherwise
 * it returns a report cached in renderedReports under the joined object and header GUIDs, and
 * records that header in _SelItem for export and for the page and column dialogs. ExportReport
 * picks an export format from type and a scope from lx, then either exports the viewer's current
 * report through ConvertreportTopath or hands the checked sections and headers to
 * ExportToFileHasGCNeed. For ExcelXmlTable, pages can be split by sheet name into temporary .xls
 * files, merged, copied to the target and post-processed with the sheet info that setinfoSheetlist
 * gathers in ReportData.G_ListReportExcelInfo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Export;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Newtonsoft.Json;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ReportViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 读取表格信息
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="sel"></param>
        /// <param name="showprocess"></param>
        /// <returns></returns>
        public StiReport LoadReport(ZaoJia_Property gc, ReportModel sel, bool showprocess = true)
        {
            StiReport report = null;
            // Each guard below returns a new report loaded from the ReportDesign.mrt template
            // rather than null. None of these fallback reports is cached, and _SelItem keeps its
            // previous value.
            if (this.SelectedSection == null)
            {
                MessageBox.Show("请选择表格！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                report = new StiReport();
                report.LoadDocument(Path.Combine(DirHelper.DataDir, "ReportDesign.mrt"));
                return report;
            }
            if (sel == null)
            {
                MessageBox.Show("请选择表格表头！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                report = new StiReport();
                report.LoadDocument(Path.Combine(DirHelper.DataDir, "ReportDesign.mrt"));
                return report;
            }
            // A header that is not in _reportlist is turned away silently, unlike the two guards
            // above, which show a message first.
            if (!this._reportlist.Contains(sel))
            {
                report = new StiReport();
                report.LoadDocument(Path.Combine(DirHelper.DataDir, "ReportDesign.mrt"));
                return report;
            }

            // The cache key is plain string concatenation of the two GUIDs, so GcGuid "g1" and
            // ReportGuid "r1" give "g1r1". A hit hands back the same StiReport instance without
            // rendering it again.
            if (renderedReports.ContainsKey(gc.GcGuid + sel.ReportGuid))
            {
                // _SelItem records the template of the report last returned. Export and the
                // setup dialogs read it.
                _SelItem = sel;
                report = renderedReports[gc.GcGuid + sel.ReportGuid];
                return report;
            }

            // Only this path renders a report, and showprocess is passed on to CreateReport. Add
            // cannot meet a duplicate key here because the lookup above just missed.
            report = CreateReport(gc, sel, showprocess);
            renderedReports.Add(gc.GcGuid + sel.ReportGuid, report);
            _SelItem = sel;
            return report;
        }
        /// <summary>
        /// excel转换，设置每个表格名和原对象的ID
        /// </summary>
        /// <param name="report">excel转换为StiReport</param>
        /// <param name="sheetName">表格名</param>
        /// <param name="objectId">原对象ID</param>
        private void SetPagesSheetName(StiReport report, string sheetName, string objectId = "")
        {
            // Writes the sheet name into each template page's ExcelSheet expression, so it takes
            // effect when the report is rendered later. SetRenderedPagesSheetName below does the
            // same job on pages that are already rendered.
            foreach (StiPage p in report.Pages)
            {
                p.ExcelSheet.Value = sheetName;
            }

            setinfoSheetlist(sheetName, objectId);
        }
        /// <summary>
        /// 设置使用到的有关联表格信息和关联名
        /// </summary>
        /// <param name="sheetName">表格名</param>
        /// <param name="objectId">原对象ID</param>
        private void setinfoSheetlist(string sheetName, string objectId = "")
        {
            // objectId may carry a prefix before '@': "a@b" yields "b", while a value without '@'
            // is used whole. With the default empty string, nothing is recorded.
            string ReportGuid = objectId;
            string[] guid = ReportGuid.Split('@');
            if (guid.Count() > 1)
            {
                ReportGuid = guid[1];
            }
            if (!string.IsNullOrEmpty(ReportGuid))
            {
                try
                {
                    // Only the first ReportExcelInfo whose ReportGuid matches receives the sheet
                    // name. If no entry matches, the call does nothing.
                    List<ReportExcelInfo> infolist = ReportData.G_ListReportExcelInfo.ToList();
                    var info = infolist.FirstOrDefault(t => t.ReportGuid == ReportGuid);
                    if (info != null)
                    {
                        info.ListSheetName.Add(sheetName);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so a failed lookup does not stop the sheet naming or
                    // the export that called this method.
                    GlobalZaoJia.WriteLog("设置使用到的有关联表格信息和关联名错！" + ex.Message);
                }
            }
        }
        /// <summary>
        /// 设置使用到的有关联表格信息和关联名；excel表从渲染表转换
        /// </summary>
        /// <param name="report">渲染后的报表</param>
        /// <param name="sheetName">表格名</param>
        /// <param name="objectId">原对象ID</param>
        private void SetRenderedPagesSheetName(StiReport report, string sheetName, string objectId = "")
        {
            // Rendered pages take the evaluated ExcelSheetValue instead of the ExcelSheet
            // expression. ExportExcelWithPageSplit later groups pages by this value.
            foreach (StiPage p in report.RenderedPages)
            {
                p.ExcelSheetValue = sheetName;
            }
            setinfoSheetlist(sheetName, objectId);
        }

        /// <summary>
        /// 显示表格打印导出窗口
        /// </summary>
        /// <param name="type"></param>
        /// <param name="lx"></param>
        public void ExportReport(int type, int lx)
        {
            // Both lists are read before the isReady check. For lx 1, sections is later replaced
            // with just SelectedSection.
            List<ReportSectionModel> sections = reportSectionList.Where(p => p.IsChecked).ToList();
            var reporttits = _reportlist.Where(t => t.IsChecked).ToList();
            // When isReady is still set from an earlier call, this call only clears it and returns
            // without exporting. Cases 1 to 5 set it, so the call right after any of them ends
            // here.
            if (isReady)
            {
                isReady = false;
                return;
            }
            StiExportFormat format;
            string head = string.Empty;
            string defe = string.Empty;
            string title = "请选择要保存的位置：";
            // type chooses the format. 0 gives Excel as .xls, 1 gives ExcelXmlTable as .xls, which
            // ConvertreportTopath sends through the page-split export, and any other value gives
            // Excel2007 as .xlsx.
            switch (type)
            {
                case 0:
                    head = "Excel文件(*.xls)|*.xls";
                    defe = ".xls";
                    format = StiExportFormat.Excel;
                    title = "自定义表格-表格导出excel：";
                    break;
                case 1:
                    head = "Excel文件(*.xls)|*.xls";
                    defe = ".xls";
                    format = StiExportFormat.ExcelXmlTable;
                    title = "自定义表格-表格导出excel：";
                    break;
                default:
                    head = "Excel文件(*.xlsx)|*.xlsx";
                    defe = ".xlsx";
                    format = StiExportFormat.Excel2007;
                    title = "自定义表格-表格导出excel：";
                    break;
            }

            // lx chooses the scope. 0 exports the report shown in the viewer, 1 the selected
            // section, 2 the checked sections, and 3 to 5 write into a chosen folder. For 1 to 5,
            // ExportToFileHasGCNeed does the work and also receives type and lx.
            switch (lx)
            {
                case 0:
                    try
                    {
                        if (this.reportView.sti.Report == null)
                        {
                            MessageBox.Show("渲染错误，请保存并重新设置格式！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return;
                        }
                        string strReportName = string.Empty;
                        // The header name is added only when the viewer's report name equals
                        // _SelItem's. For example, section "S1" and header "R1" give "S1_R1"
                        // before GetInvalidPath and the extension are applied; otherwise the name
                        // is just the section.
                        if (_SelItem != null && this.reportView.sti.Report.ReportName == _SelItem.ReportName) strReportName = _SelItem.ReportName;
                        SaveFileDialog dlg = new SaveFileDialog
                        {
                            Title = title,
                            FileName = (SelectedSection.SectionName + (strReportName == "" ? "" : ("_" + strReportName))).GetInvalidPath() + defe,
                            Filter = head,
                            DefaultExt = defe,
                            RestoreDirectory = true,
                            OverwritePrompt = true
                        };
                        // An empty FileName is treated the same as cancelling the dialog.
                        if (dlg.ShowDialog() == true && dlg.FileName != "")
                        {
                            ConvertreportTopath(this.reportView.sti.Report, format, dlg.FileName);
                            MessageBox.Show("导出成功！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the lx 0 path has a catch in this method; the other cases have no
                        // handler here.
                        System.Windows.MessageBox.Show("导出失败！" + ex.Message + ",请检查是否已经保存设置!", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    break;
                case 1:
                    isReady = true;
                    if (reporttits.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请选择要打印的构件表格！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    // Needs at least one checked header exactly one level below the selected
                    // section, as HasReportsForSection checks.
                    if (!HasReportsForSection(SelectedSection))
                    {
                        System.Windows.MessageBox.Show("请选中勾选当前表格的表头信息！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    isReady = true;
                    SaveFileDialog dlg2 = new SaveFileDialog
                    {
                        Title = title,
                        FileName = SelectedSection.SectionName.GetInvalidPath() + defe,
                        Filter = head,
                        RestoreDirectory = true,
                        OverwritePrompt = true
                    };
                    if (dlg2.ShowDialog() == true && dlg2.FileName != "")
                    {
                        // Only the selected section is exported, whichever sections are checked.
                        sections = new List<ReportSectionModel> { SelectedSection };
                        ExportToFileHasGCNeed(sections, reporttits, 2, type, lx, dlg2.FileName);
                    }
                    break;
                case 2:
                    isReady = true;
                    if (sections.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请选择要打印的区域！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    if (reporttits.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请选择要打印的构件表格！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    // The suggested file name comes from the first entry of reportSectionList,
                    // which need not be one of the checked sections.
                    SaveFileDialog dlg3 = new SaveFileDialog
                    {
                        Title = title,
                        FileName = reportSectionList[0].SectionName.GetInvalidPath() + defe,
                        Filter = head,
                        RestoreDirectory = true,
                        OverwritePrompt = true
                    };
                    if (dlg3.ShowDialog() == true && dlg3.FileName != "")
                    {
                        ExportToFileHasGCNeed(sections, reporttits, 2, type, lx, dlg3.FileName);
                    }
                    break;
                case 3:
                    isReady = true;
                    if (reporttits.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请选择要打印的构件表格！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    // Cases 3 to 5 differ only in the lx value passed on. None of them checks that
                    // a section is ticked, so the checked list is passed as it stands, even when
                    // empty.
                    var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                    if (folderBrowserDialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK) && folderBrowserDialog.SelectedPath != "")
                    {
                        ExportToFileHasGCNeed(sections, reporttits, 2, type, lx, folderBrowserDialog.SelectedPath);
                    }
                    break;
                case 4:
                    isReady = true;
                    if (reporttits.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请选择要打印的构件表格！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    var folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                    if (folderBrowserDialog1.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK) && folderBrowserDialog1.SelectedPath != "")
                    {
                        ExportToFileHasGCNeed(sections, reporttits, 2, type, lx, folderBrowserDialog1.SelectedPath);
                    }
                    break;
                case 5:
                    isReady = true;
                    if (reporttits.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请选择要打印的构件表格！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        break;
                    }
                    var folderBrowserDialog2 = new System.Windows.Forms.FolderBrowserDialog();
                    if (folderBrowserDialog2.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK) && folderBrowserDialog2.SelectedPath != "")
                    {
                        ExportToFileHasGCNeed(sections, reporttits, 2, type, lx, folderBrowserDialog2.SelectedPath);
                    }
                    break;
            }

        }
        /// <summary>
        /// 报表转换输出
        /// </summary>
        /// <param name="report"></param>
        /// <param name="format"></param>
        /// <param name="filePath"></param>
        private void ConvertreportTopath(StiReport report, StiExportFormat format, string filePath)
        {
            // Only ExcelXmlTable goes through the sheet-split path and the ResetExcelSet
            // post-processing. Other formats are written directly by Stimulsoft.
            if (format == StiExportFormat.ExcelXmlTable)
            {
                ExportExcelWithPageSplit(report, filePath);
            }
            else
            {
                report.ExportDocument(format, filePath);
            }
        }
        /// <summary>
        /// 生成excel格式中间转换为excel
        /// </summary>
        /// <param name="report"></param>
        /// <param name="filePath"></param>
        private void ExportExcelWithPageSplit(StiReport report, string filePath)
        {
            // One plain export is enough unless the one-header option is on and at least one
            // rendered page has ExcelSheetHideGridLines set. Only that combination takes the split
            // path.
            if (!GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader || !report.RenderedPages.Items.Any(t => t.ExcelSheetHideGridLines == true))
            {
                StiExcelExportSettings settings = new StiExcelExportSettings();
                if (GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader)
                    settings.UseOnePageHeaderAndFooter = true;//生成excel使用一个表头

                report.ExportDocument(StiExportFormat.ExcelXmlTable, filePath, settings);
            }
            else
            {
                string strPagesum = string.Empty;
                // The distinct sheet names drive the batching. Consecutive names without "隐藏网格"
                // collect in strPagesum as "_A_B_"; a name containing "隐藏网格" first flushes that
                // batch, then goes to a file of its own.
                var listsheetname = report.RenderedPages.Items.Select(t => t.ExcelSheetValue).Distinct().ToList();
                List<string> listsheet经文件 = new List<string>();
                // start counts the pages written across all batches and is checked against the
                // rendered total after the loop.
                int start = 0;
                for (int i = 0; i < listsheetname.Count; i++)
                {
                    var sheetname = listsheetname[i];
                    if (sheetname.Contains("隐藏网格"))
                    {
                        if (strPagesum != "")
                        {
                            // Each batch starts from a fresh copy of the template whose rendered
                            // pages are swapped for the chosen pages. It is exported to a
                            // temporary .xls under RootDir with a GUID file name.
                            StiReport doc2 = new StiReport();
                            doc2.LoadDocument(Path.Combine(DirHelper.DataDir, "ReportDesign.mrt"));
                            doc2.RenderedPages.Clear();
                            // Wrapping each name in underscores keeps sheet "A" from matching
                            // inside a list such as "_AB_".
                            doc2.RenderedPages.AddRange(report.RenderedPages.Items.Where(t => strPagesum.Contains("_" + t.ExcelSheetValue + "_")).ToArray());
                            start += doc2.RenderedPages.Count;
                            if (doc2.RenderedPages.Count > 0)
                            {
                                string paths2 = DirHelper.RootDir + @"\" + Guid.NewGuid() + ".xls";
                                StiExcelExportSettings settings2 = new StiExcelExportSettings();
                                if (GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader)
                                    settings2.UseOnePageHeaderAndFooter = true;//生成excel使用一个表头
                                doc2.ExportDocument(StiExportFormat.ExcelXmlTable, paths2, settings2);
                                listsheet经文件.Add(paths2);
                            }
                            strPagesum = "";
                        }
                        StiReport doc3 = new StiReport();
                        doc3.LoadDocument(Path.Combine(DirHelper.DataDir, "ReportDesign.mrt"));
                        doc3.RenderedPages.Clear();
                        doc3.RenderedPages.AddRange(report.RenderedPages.Items.Where(t => t.ExcelSheetValue == sheetname).ToArray());
                        start += doc3.RenderedPages.Count;
                        if (doc3.RenderedPages.Count > 0)
                        {
                            string paths3 = DirHelper.RootDir + @"\" + Guid.NewGuid() + ".xls";
                            // Hidden-grid sheets are exported without UseOnePageHeaderAndFooter,
                            // unlike the grouped batches.
                            StiExcelExportSettings settings3 = new StiExcelExportSettings();
                            doc3.ExportDocument(StiExportFormat.ExcelXmlTable, paths3, settings3);
                            listsheet经文件.Add(paths3);
                        }
                        strPagesum = "";
                    }
                    else
                    {
                        strPagesum = strPagesum == "" ? "_" + sheetname + "_" : strPagesum + sheetname + "_";
                        // The last name flushes the pending batch, since no later hidden-grid
                        // sheet is left to do it. For example, names A, B, 隐藏网格X, C give three
                        // files: A and B together, X alone, then C.
                        if (i == listsheetname.Count - 1)
                        {
                            StiReport doc3 = new StiReport();
                            doc3.LoadDocument(Path.Combine(DirHelper.DataDir, "ReportDesign.mrt"));
                            doc3.RenderedPages.Clear();
                            doc3.RenderedPages.AddRange(report.RenderedPages.Items.Where(t => strPagesum.Contains("_" + t.ExcelSheetValue + "_")).ToArray());
                            start += doc3.RenderedPages.Count;
                            if (doc3.RenderedPages.Count > 0)
                            {
                                string paths3 = DirHelper.RootDir + @"\" + Guid.NewGuid() + ".xls";
                                StiExcelExportSettings settings3 = new StiExcelExportSettings();
                                if (GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader)
                                    settings3.UseOnePageHeaderAndFooter = true;//生成excel使用一个表头
                                doc3.ExportDocument(StiExportFormat.ExcelXmlTable, paths3, settings3);
                                listsheet经文件.Add(paths3);
                            }
                            strPagesum = "";
                        }
                    }
                }

                // When the written page count differs from the rendered total, a message is shown,
                // but the merge still goes ahead.
                if (start != report.RenderedPages.Count)
                {
                    MessageBox.Show("csv转换xls异常！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                // ExcelsMerge combines the temporary files and returns a path. That file is copied
                // over filePath, replacing any existing file.
                string csvpath = ImportExcelData.ExcelsMerge(listsheet经文件);
                File.Copy(csvpath, filePath, true);
            }
            // Runs for both branches, so the workbook at filePath gets the sheet settings from
            // G_ListReportExcelInfo and the header/row options either way.
            ImportExcelData.ResetExcelSet(filePath, ReportData.G_ListReportExcelInfo, GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader, GlobalZaoJia.gSet.UserDef.Basic.IsImproveSizeRow);
        }
        /// <summary>
        /// 是否存在选择的表头
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        private bool HasReportsForSection(ReportSectionModel section)
        {
            // Only checked headers are counted; unchecked ones never make this true.
            var reporttits = _reportlist.Where(t => t.IsChecked).ToList();
            if (reporttits.Any(b =>
            {
                return IsDirectChildReport(section, b);
            })
            )
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// 是否存在表头显示
        /// </summary>
        /// <param name="section"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        private bool IsDirectChildReport(ReportSectionModel section, ReportModel report)
        {
            // A header sits directly under a section when its Type is exactly one more than the
            // section's ReportLevel. For example, level 1 needs Type 2; headers two or more levels
            // down do not count.
            if (report.Type == section.ReportLevel + 1) return true;
            else return false;
        }
        /// <summary>
        /// 显示页面设置
        /// </summary>
        public void PageSettings()
        {
            // The dialog works on the header last set by LoadReport. LoadReport's fallback returns
            // leave _SelItem unchanged, so it can still refer to an earlier header.
            ReportPageSetView view = new ReportPageSetView(this.reportView, this._SelItem);
            view.Owner = this.reportView;
            view.ShowDialog();
        }
        /// <summary>
        /// 显示列设置
        /// </summary>
        public void ColumnSettings()
        {
            // Follows the same pattern as PageSettings: a modal dialog owned by the report view,
            // working on _SelItem.
            ReportColumnSetView view = new ReportColumnSetView(this.reportView, this._SelItem);
            view.Owner = this.reportView;
            view.ShowDialog();
        }
    }
}
