/*
 * Renders the checked report sections with their checked reports, collects the pages, and hands
 * them to FinishContext to be shown, exported or printed. It can also write pages to Excel, Word
 * or PDF files in a folder per project. BtnSelectXm_Click checks the selection and calls
 * ExportToFileHasGCNeed. That method numbers the sections, queues progress messages, opens the
 * progress dialog and turns off App.g_IsDoBackUp. It then runs RenderSection for each section, on
 * the calling thread or on worker threads. RenderSection appends pages and bookmarks to the
 * section's ReportHasShow and sets IsHasCreatReport, and once every section has that flag,
 * FinishExportOnUiThread runs ExportFuncSave on the UI dispatcher.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ReportViewModel : ModelBase, IDisposable
    {
        #region 导出到指定文件夹=》创建文件显示导出进度

        /// <summary>
        /// Puts the view's toggle buttons into this mode with all pages selected, then checks that
        /// at least one section and one report are checked before starting the export.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BtnSelectXm_Click()
        {
            reportView.BtnSelectRp.IsChecked = false;
            reportView.BtnSelectGc.IsChecked = false;
            reportView.BtnSelectXm.IsChecked = true;
            reportView.BtnAllPages.IsChecked = true;
            reportView.BtnOddPages.IsChecked = false;
            reportView.BtnEvenPages.IsChecked = false;
            try
            {
                // This document is only shown when a selection is empty: NoReport.mdc is reloaded
                // and given to the viewer so it shows no report. When both selections have items,
                // it is not used.
                StiReport rpt = new StiReport();
                rpt.LoadDocument(System.IO.Path.Combine(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir, @"NoReport.mdc"));
                rpt.RenderedPages.Clear();

                // Both selections are read from the IsChecked flags at click time and copied with
                // ToList, so the export works on fixed lists.
                List<ReportSectionModel> SelectGCs = reportSectionList.Where(ff => ff.IsChecked == true).ToList();
                List<ReportModel> SelectReports = _reportlist.Where(ff => ff.IsChecked == true).ToList();
                //未选中工程
                if (!SelectGCs.Any())
                {
                    MessageBox.Show("未选中工程！", "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    rpt.LoadDocument(System.IO.Path.Combine(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir, @"NoReport.mdc"));
                    reportView.sti.Report = rpt;
                    return;
                }
                //未选择报表
                if (!SelectReports.Any())
                {
                    MessageBox.Show("未选择报表！", "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    rpt.LoadDocument(System.IO.Path.Combine(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir, @"NoReport.mdc"));
                    reportView.sti.Report = rpt;
                    return;
                }

                // Passes intlx 1 and leaves file type, export type and path at their defaults of
                // 0, 0 and an empty string.
                ExportToFileHasGCNeed(SelectGCs, SelectReports, 1);
            }
            catch (Exception upEx)
            {
                // ExportToFileHasGCNeed catches its own errors, so this mainly catches failures in
                // loading the placeholder document or reading the selections.
                MessageBox.Show("导出报表出错" + upEx.Message, "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog("导出报表出错" + upEx.Message);
            }
            finally
            {
                // Runs on every exit, including the two early returns. Worker threads started by
                // the export may still be rendering at this point.
                GcFuctionHelper.ReleaseMemory(false);
            }
        }

        /// <summary>
        /// 导出到文件夹(资源管理器下链接)，按需开线程，全部单项导出后再导出合并项 
        /// </summary>
        /// <param name="exportlistGC_NeedAll">需要导出的工程</param>
        /// <param name="exportlistBB">需要导出的报表</param>
        /// <param name="intlx">内召还是导出</param>
        /// <param name="intfileType">文件类型</param>
        /// <param name="intExportlx">内召导出类型</param>
        /// <param name="strFilePath">文件保存路径</param> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportToFileHasGCNeed(List<ReportSectionModel> exportlistGC_NeedAll, List<ReportModel> exportlistBB, int intlx, int intfileType = 0, int intExportlx = 0, string strFilePath = "")
        {
            try
            {
                // The threading mode is also written to ReportHelper.m_TreadCreatReport so report
                // building sees the same mode. The outer catch sets it back to false.
                bool IsHasThreadCreate = this.ReadPrintConfigFlag();//是否创建线程
                ReportHelper.m_TreadCreatReport.IsThreadCreate = IsHasThreadCreate;

                // SelectReportsToExport may narrow the report list. An empty result ends the
                // export before the dialog opens or the backup flag changes.
                exportlistBB = SelectReportsToExport(exportlistBB, true);
                if (exportlistBB.Count == 0) return;
                // A fresh list for each run keeps an earlier export's progress entries out of the
                // dialog. CountReports fills it.
                this.processMessages = new List<string>();

                // A copy, so removing the first section in the threaded branch leaves
                // exportlistGC_NeedAll complete. Every finish check runs over that full list.
                List<ReportSectionModel> exportlistGC = exportlistGC_NeedAll.ToList<ReportSectionModel>();

                int inGCxh = 1;
                // Gives the sections numbers 1..n in selection order and each an empty report,
                // not yet created, that RenderSection fills; it puts the number first in each
                // bookmark key.
                exportlistGC.ForEach(new ExportState { SectionIndex = inGCxh }.AssignSectionIndex);

                // Must run before ShowProcess, because counting is what queues the messages the
                // dialog is given.
                int intTotal = CountReports(exportlistGC, exportlistBB);


                ShowProcess(processMessages);

                // Automatic backup stays off while sections render. ResetExportState turns it back
                // on after a failure.
                App.g_IsDoBackUp = false;

                #region 线程创建

                // With threading on, the first Lb == 2 section renders first on the calling thread,
                // Lb == 3 sections render one by one on the calling thread, and every other section
                // gets its own worker thread. The section that finishes last starts the save.
                if (IsHasThreadCreate)
                {
                    // Only the first matching section is handled here. Any other section with the
                    // same Lb also has Lb != 3, so it gets a worker thread below.
                    ReportSectionModel gcItemXM = exportlistGC.FirstOrDefault(f => f.Dwgc.Lb == (int)CL_GcType.ZJ_DXGC);
                    if (gcItemXM != null)
                    {
                        RenderSection(gcItemXM, exportlistBB);
                        // Removing it keeps the thread loop from rendering it twice. If it was the
                        // only section, the save starts right away.
                        exportlistGC.Remove(gcItemXM);
                        if (exportlistGC.Count == 0)
                        {
                            FinishExportOnUiThread(exportlistGC_NeedAll, intlx, intfileType, intExportlx, strFilePath);
                        }
                    }
                    // A failing section shows its message, resets the state, and the loop goes on.
                    // Its IsHasCreatReport stays false, so the all-done check never passes and no
                    // save starts.
                    foreach (ReportSectionModel mxItemGC in exportlistGC.ToList().Where(ff => ff.Dwgc.Lb == PropertyLbs.Item_dwgc))
                    {
                        try
                        {
                            RenderSection(mxItemGC, exportlistBB);
                            if (exportlistGC_NeedAll.All(aa => aa.IsHasCreatReport == true))
                            {
                                FinishExportOnUiThread(exportlistGC_NeedAll, intlx, intfileType, intExportlx, strFilePath);
                            }

                        }
                        catch (Exception msgEx)
                        {
                            MessageBox.Show("加载工程量出错" + msgEx.Message, "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            ResetExportState();
                        }
                    }
                    // This one counter is shared by the closures of all the worker threads started
                    // below.
                    int savesQueued = 0;
                    foreach (ReportSectionModel dwgc in exportlistGC.ToList().Where(ff => ff.Dwgc.Lb != 3))
                    {
                        // Each iteration captures its own dwgc. The threads are not joined, so
                        // this method returns while they run, and each one reports its own errors.
                        Thread theCell = new Thread(delegate ()
                        {
                            try
                            {
                                RenderSection(dwgc, exportlistBB);
                                // Several workers can pass this check at nearly the same time;
                                // only the first of them to count itself queues the save.
                                if (exportlistGC_NeedAll.All(aa => aa.IsHasCreatReport == true) && Interlocked.Increment(ref savesQueued) == 1)
                                {
                                    FinishExportOnUiThread(exportlistGC_NeedAll, intlx, intfileType, intExportlx, strFilePath);
                                }

                            }
                            catch (Exception msgEx)
                            {
                                MessageBox.Show("加载工程量出错" + msgEx.Message, "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                ResetExportState();
                            }
                        });
                        theCell.Start();
                    }
                }
                else
                {
                    // Without threading, sections render in selection order and the check passes
                    // only after the last one. For example, with 3 sections the check fails after
                    // the first and second and passes after the third.
                    foreach (ReportSectionModel qqItemGC in exportlistGC)
                    {
                        try
                        {
                            RenderSection(qqItemGC, exportlistBB);
                            if (exportlistGC_NeedAll.All(aa => aa.IsHasCreatReport == true))
                            {
                                FinishExportOnUiThread(exportlistGC_NeedAll, intlx, intfileType, intExportlx, strFilePath);
                            }

                        }
                        catch (Exception msgEx)
                        {
                            MessageBox.Show("加载工程量出错" + msgEx.Message, "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            GlobalZaoJia.WriteLog("加载工程量出错" + msgEx.Message + "s" + msgEx.StackTrace);
                            ResetExportState();
                        }
                    }
                }
                #endregion
            }
            catch (Exception msgEx)
            {
                // A failure before or while sections are started also turns threading off for
                // report building, closes the dialog and restores the backup flag.
                ReportHelper.m_TreadCreatReport.IsThreadCreate = false;
                MessageBox.Show("加载工程量出错" + msgEx.Message, "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog("加载工程量出错" + msgEx.Message + "s" + msgEx.StackTrace);
                ResetExportState();
            }
        }
        /// <summary>
        /// Builds the one document of the finished sections and shows, exports or prints it (FinishContext).
        /// </summary>
        private void ExportFuncSave(List<ReportSectionModel> exportlistGC_NeedAll, int intlx, int intfileType, int intExportlx, string strFilePath)
        {
            // Packs the finish arguments into a FinishContext and composes the report from it. It
            // is reached only through FinishExportOnUiThread, so it runs on the UI thread.
            new FinishContext { exportlistGC_NeedAll = exportlistGC_NeedAll, Owner = this, intlx = intlx, intfileType = intfileType, intExportlx = intExportlx, strFilePath = strFilePath }.ComposeReport();
        }

        /// <summary>
        /// 全部单项生成报表后，在界面线程上完成导出
        /// </summary>
        /// <param name="exportlistGC_NeedAll"></param>
        /// <param name="intlx"></param>
        /// <param name="intfileType"></param>
        /// <param name="intExportlx"></param>
        /// <param name="strFilePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishExportOnUiThread(List<ReportSectionModel> exportlistGC_NeedAll, int intlx, int intfileType = 0, int intExportlx = 0, string strFilePath = "")
        {
            // Checks again before invoking. Dispatcher.Invoke blocks a worker thread until
            // ExportFuncSave returns on the UI thread; called from the UI thread, it runs inline.
            if (exportlistGC_NeedAll.All(aa => aa.IsHasCreatReport == true))
            {
                reportView.Dispatcher.Invoke(new Action(() => ExportFuncSave(exportlistGC_NeedAll, intlx, intfileType, intExportlx, strFilePath)), new object[] { });
            }
        }


        /// <summary>
        /// 导出到文件夹,页文件存到对应的文件夹不存在就创建
        /// </summary>
        /// <param name="report">报表</param>
        /// <param name="exportlistGC_NeedAll">导出的工程列表</param>
        /// <param name="intlx">内召还是导出</param>
        /// <param name="fileType">文件格式</param>
        /// <param name="exportType">导出类型</param>
        /// <param name="path">文件保存路径</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportDocuments(StiReport report, List<ReportSectionModel> exportlistGC_NeedAll, int intlx, int fileType = 0, int exportType = 0, string path = "")
        {
            StiExportFormat stiExportFormat;
            string fileNameExtension = string.Empty;
            // 0 gives Excel .xls, 1 gives Word .docx, and 2 or any other value gives PDF.
            switch (fileType)
            {
                case 0:
                    stiExportFormat = StiExportFormat.Excel;
                    fileNameExtension = ".xls";
                    break;
                case 1:
                    stiExportFormat = StiExportFormat.Word2007;
                    fileNameExtension = ".docx";
                    break;
                case 2:
                    stiExportFormat = StiExportFormat.Pdf;
                    fileNameExtension = ".pdf";
                    break;
                default:
                    stiExportFormat = StiExportFormat.Pdf;
                    fileNameExtension = ".pdf";
                    break;
            }

            // Types 1 and 2 write the whole report to path. Types 3 and 4 write one file per
            // report bookmark, type 5 writes one file per section, and any other value writes
            // nothing.
            switch (exportType)
            {
                case 1:
                case 2:
                    ConvertreportTopath(report, stiExportFormat, path);
                    break;
                case 3:
                case 4:
                    // CreateExportFolder may ask the user whether to overwrite an existing project
                    // folder, so this can show a dialog.
                    string exportFilePath = CreateExportFolder(path);
                    foreach (ReportSectionModel nItem in exportlistGC_NeedAll)
                    {
                        int intHasSheetNames = 0;
                        // The outer bookmarks are the section headings that RenderSection adds,
                        // and their children are the per-report keys. Each key becomes its own
                        // file.
                        foreach (StiBookmark item in nItem.ReportHasShow.Bookmark.Bookmarks)
                        {
                            foreach (StiBookmark nItem1 in item.Bookmarks)
                            {
                                // The template is loaded and its pages cleared to give an empty
                                // document, into which the pages for one key are gathered.
                                StiReport needPdfSave = new StiReport();
                                needPdfSave.LoadDocument(System.IO.Path.Combine(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir, @"NoReport.mdc"));
                                needPdfSave.RenderedPages.Clear();

                                foreach (StiPage s1Page in nItem.ReportHasShow.RenderedPages)
                                {
                                    // A page belongs to a key when its ExcelSheetValue equals the
                                    // key's bookmark text.
                                    if (s1Page.ExcelSheetValue == nItem1.Text)
                                    {
                                        needPdfSave.RenderedPages.Add(s1Page);
                                    }
                                }

                                // Adds up the matched pages of the section so the total can be
                                // compared with its full page count after the loops.
                                intHasSheetNames += needPdfSave.RenderedPages.Count;
                                if (needPdfSave.RenderedPages.Count > 0)//工程名或者报表名里有 * ? ： " < > | 等非法字符时使用GetInvalidPath
                                {
                                    // Each key gets its own subfolder, named by the key text with
                                    // characters not allowed in paths removed.
                                    string savPath = exportFilePath + "\\" + nItem1.Text.GetInvalidPath();
                                    if (!Directory.Exists(savPath))
                                    {
                                        Directory.CreateDirectory(savPath);
                                    }
                                    string fileName = savPath + "\\" + nItem1.Text.GetInvalidPath() + fileNameExtension;
                                    if (File.Exists(fileName))
                                    {
                                        // An existing file is kept and the new one gets the
                                        // current time as a suffix, formatted by the current
                                        // culture less the characters a file name can't hold.
                                        fileName = savPath + "\\" + nItem1.Text.GetInvalidPath() + string.Format("_{0}", DateTime.Now).GetInvalidPath() + fileNameExtension;
                                    }
                                    ConvertreportTopath(needPdfSave, stiExportFormat, fileName);
                                }
                            }
                        }
                        // The totals differ when some pages match no key, or one page matches more
                        // than one. For example, 12 pages with 10 matched gives this warning.
                        if (intHasSheetNames != nItem.ReportHasShow.RenderedPages.Count)
                        {
                            MessageBox.Show(nItem.Dwgc.Mc + "报表工作簿超长可能报错！", "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                    break;
                case 5://资源管理器下 每个报表到文件夹
                    // Type 5 puts every section's full page list into one file directly in the
                    // project folder.
                    string exportBibliography = CreateExportFolder(path);
                    foreach (ReportSectionModel nItem in exportlistGC_NeedAll)
                    {
                        StiReport exportResourceExt = new StiReport();
                        exportResourceExt.LoadDocument(System.IO.Path.Combine(BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir, @"NoReport.mdc"));
                        exportResourceExt.RenderedPages.Clear();
                        exportResourceExt.RenderedPages.AddRange(nItem.ReportHasShow.RenderedPages);

                        if (exportResourceExt.RenderedPages.Count > 0)
                        {
                            //工作簿名称 页码
                            string sheetName = nItem.Dwgc.Mc;
                            // The file is named after the first heading bookmark, and falls back
                            // to the section name Mc when the section has no bookmarks.
                            if (nItem.ReportHasShow.Bookmark.Bookmarks.Count > 0)
                            {
                                sheetName = nItem.ReportHasShow.Bookmark.Bookmarks[0].Text;
                            }
                            string newFilePathExzyglExt = exportBibliography;
                            if (!Directory.Exists(newFilePathExzyglExt))
                            {//如果不存在文件夹 就创建
                                Directory.CreateDirectory(newFilePathExzyglExt);
                            }
                            // Here the extension is cleaned along with the name; the timestamped
                            // name below cleans only the name part.
                            string fileName = newFilePathExzyglExt + "\\" + (sheetName + fileNameExtension).GetInvalidPath();
                            if (File.Exists(fileName))
                            {
                                fileName = newFilePathExzyglExt + "\\" + sheetName.GetInvalidPath() + string.Format("_{0}", DateTime.Now).GetInvalidPath() + fileNameExtension;
                            }
                            ConvertreportTopath(exportResourceExt, stiExportFormat, fileName);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateExportFolder(string rootFolder)
        {
            //创建工作簿根目录
            if (!Directory.Exists(rootFolder))
            {
                Directory.CreateDirectory(rootFolder);
            }

            // Replace removes every occurrence of the extension text. For example, "Plan.zj"
            // becomes "Plan", and the characters a path can't hold are then removed.
            string xmMC = ProjectData.m_name.Replace(System.IO.Path.GetExtension(ProjectData.m_name), "").GetInvalidPath();//工程名或者报表名里有 * ? ： " < > | 时在GetInvalidPath去了这些字符
            // A name that is empty after cleaning falls back to a fixed default folder name.
            if (xmMC == "")
            {
                xmMC = "新建项目";
            }
            string exportFilePath = string.Empty;

            exportFilePath = rootFolder + "\\" + xmMC;
            //判断子文件夹是否存在
            if (!Directory.Exists(exportFilePath))
            {
                Directory.CreateDirectory(exportFilePath);
            }
            else
            {
                // The default answer is No. Yes replaces the folder; No keeps it and uses a new
                // timestamped folder.
                MessageBoxResult messageBoxResult = MessageBox.Show("已经存在文件夹:" + exportFilePath + ",是否覆盖（如有文件打开覆盖出错）？", "工程量汇总", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    try
                    {
                        // The folder and its contents are deleted recursively. A failure here is
                        // swallowed, and the same path is returned whether or not it was
                        // recreated.
                        Directory.Delete(exportFilePath, true);
                        Directory.CreateDirectory(exportFilePath);
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // The suffix is the current time in the culture's format, less the characters
                    // a file name can't hold, so each run gets a separate folder.
                    exportFilePath += string.Format("_{0}", DateTime.Now).GetInvalidPath();
                    Directory.CreateDirectory(exportFilePath);
                }
            }
            return exportFilePath;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetExportState()
        {
            // Closes the progress dialog if one is open and turns automatic backup back on. Every
            // failure path in this file calls it.
            if (ExportDialog != null)
            {
                ExportDialog.CloseMe();
            }
            App.g_IsDoBackUp = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CountReports(List<ReportSectionModel> ListGc, List<ReportModel> ListReport)
        {
            // Sum over the sections of the reports each can show. For example, 3 sections showing
            // 4, 4 and 2 reports give 10. Each counted report also queues its key in
            // processMessages for the progress dialog.
            ReportCounter counter = new ReportCounter { ListReport = ListReport, Owner = this };
            ListGc.ForEach(counter.AddSection);
            return counter.intNum;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildReportKey(ReportSectionModel itemGC, ReportModel itemBB)
        {
            // Joins five fields with commas. For example, GcGuid g1, Mc "Sec", ReportGuid r1,
            // ParentName "P" and ReportName "R" give "g1,Sec,r1,P,R".
            return itemGC.Dwgc.GcGuid + "," + itemGC.Dwgc.Mc + "," + itemBB.ReportGuid + "," + itemBB.ParentName + "," + itemBB.ReportName;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="itemGC">单项</param>
        /// <param name="exportlistBB">已经选中的序时报表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderSection(ReportSectionModel itemGC, List<ReportModel> exportlistBB)
        {
            string messageHv = "";
            // Level 0 is labelled a chapter, 1 a part and 2 a single project. Any other level
            // leaves the heading text empty.
            if (itemGC.ReportLevel == 0)
                messageHv = "★导出章节(" + itemGC.SectionName + ")";

            if (itemGC.ReportLevel == 1)
                messageHv = "★导出部位(" + itemGC.SectionName + ")";
            if (itemGC.ReportLevel == 2)
                messageHv = "★导出单项工程(" + itemGC.SectionName + ")";

            // The heading becomes a top bookmark of the section's document, and each rendered
            // report is added under it below.
            itemGC.ReportHasShow.Bookmark.Add(messageHv);
            // Counts only the reports IsDirectChildReport accepts, including those that render no
            // pages. The numbers in the keys can therefore skip.
            int intBookMarkSet = 0;//章节下单项对用的第几个报表
            string bookmarkKey = "";
            foreach (ReportModel item in exportlistBB)
            {
                if (IsDirectChildReport(itemGC, item))
                {
                    intBookMarkSet++;
                    try
                    {
                        //保存监控需要从单项加载 -单位只改内存单位工程件，然后再工程章节内存报表刷新显示工程件内的量
                        if (itemGC.Dwgc.dwgc_data == null && itemGC.Dwgc.Lb == PropertyLbs.Item_dwgc)
                        {
                            GcOpenSave.DeserializeDWGC(itemGC.Dwgc, false, false, true);
                        }
                        StiReport rpt = null;
                        rpt = CreateReport(itemGC.Dwgc, item);
                        // An empty report adds no pages, bookmark or progress step, but it still
                        // used up its number.
                        if (rpt.RenderedPages.Count > 0)
                        {
                            // The key is the section number, then the report number, then "(" and
                            // the report name. For example, section 2's third report "Summary"
                            // gives "2,3,(Summary".
                            bookmarkKey = itemGC.IntShowGcxh + "," + intBookMarkSet + ",(" + item.ReportName;
                            SetRenderedPagesSheetName(rpt, bookmarkKey, item.ReportGuid);
                            rpt.RenderedPages[0].BookmarkValue = bookmarkKey;
                            itemGC.ReportHasShow.Bookmark[messageHv].Add(bookmarkKey);
                            itemGC.ReportHasShow.RenderedPages.AddRange(rpt.RenderedPages);
                            // The progress counter lives on UI objects, so it is incremented
                            // through the dispatcher. Invoke blocks this thread until that is
                            // done.
                            reportView.Dispatcher.Invoke(new Action(() => App.g_Canvas.m_DrawRect.m_iProcess++), new object[] { });
                        }
                        // The pages have already been appended to ReportHasShow, so the data
                        // stores are cleared and the report disposed to free memory before the
                        // next report.
                        rpt.Dictionary.DataStore.Clear();
                        if (rpt.CompiledReport != null)
                        {
                            rpt.CompiledReport.DataStore.Clear();
                        }
                        rpt.Dispose();
                        rpt = null;
                    }
                    catch (NotImplementedException)
                    {
                        // Only NotImplementedException is handled here. Any other exception leaves
                        // this method before the section is marked done, and the caller's catch
                        // handles it.
                        MessageBox.Show("报表(" + item.ReportName + ")暂不支持导出！", "工程量汇总", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    // The progress dialog moves on to the next queued report.
                    reportView.Dispatcher.Invoke(new Action(DelegateCache.Instance.UpdateExportDialog));
                }
            }
            //占用内存，需要时再导出
            if (itemGC.Dwgc.Lb == PropertyLbs.Item_dwgc && !itemGC.Dwgc.IsDwgcOpen)
            {
                if (itemGC.Dwgc.dwgc_data != null)
                {
                    itemGC.Dwgc.dwgc_data.Dispose();
                    itemGC.Dwgc.dwgc_data = null;
                }
            }
            // This flag is what the finish checks wait on. It is set only when the whole section
            // finishes without an exception escaping.
            itemGC.IsHasCreatReport = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StiReport CreateReport(ZaoJia_Property dwgcsave, ReportModel selreport, bool ispdfpage = false)
        {
            StiReport rpt = null;
            //内召时监控自动保存 需要再次加载工程量，保持数据一致… 工程量汇总项目没关单工程监控能自动保存，关闭时候再加载
            if (dwgcsave.dwgc_data == null && dwgcsave.Lb == PropertyLbs.Item_dwgc)
            {
                GcOpenSave.DeserializeDWGC(dwgcsave, false, false, true);
            }

            //需要复合表头的报表 暂时特殊处理//单价汇总表//取费表适用//公共部分//报表和工程量项目分开//工料机报表
            if (selreport.IsComplex)
            {
                rpt = reportHelper.GetData_Complex(dwgcsave, selreport);
            }
            else
            {
                rpt = reportHelper.GetData(dwgcsave, selreport);
            }

            //报表显示
            SetPagesSheetName(rpt, selreport.ReportName, selreport.ReportGuid);
            RenderReportDocument(rpt, ispdfpage);

            // The report's name and its guid in Tag identify the built report after it is
            // returned.
            rpt.ReportName = selreport.ReportName;
            rpt.Tag = selreport.ReportGuid;
            rpt.ReportCacheMode = StiReportCacheMode.On;

            return rpt;
        }
        #endregion
    }
}
