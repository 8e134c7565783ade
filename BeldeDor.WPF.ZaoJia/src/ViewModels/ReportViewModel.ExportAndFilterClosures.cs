/*
 * Small holder classes carry the values that ReportViewModel's filters and callbacks need, and
 * expose them as instance methods that LINQ queries, List.ForEach and dispatched actions call. An
 * export run goes through three of them. ExportState.AssignSectionIndex numbers the sections and
 * resets each one. Each ExportRunner renders one section and starts finishing once every section
 * in the shared list reports IsHasCreatReport. FinishContext.ComposeReport then joins the rendered
 * pages into one StiReport and shows, exports or prints it. The runners share one ExportContext
 * through ExportState, and the static SectionFilterG delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using C1.WPF.FlexGrid;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using MessageBox = System.Windows.MessageBox;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ReportViewModel : ModelBase, IDisposable
    {
        private sealed partial class DelegateCache
        {
            // The one instance whose methods the callers pass as delegates, and the delegates cached on first use.
            public static readonly DelegateCache Instance = new DelegateCache();
            /// <summary>
            /// Filled lazily by RunExport the first time it is null, then reused by every later run
            /// instead of building a new delegate.
            /// </summary>
            public static Func<ReportSectionModel, bool> SectionFilterG;
            /// <summary>
            /// True once the section's report has been built; RunExport tests the second copy
            /// below, through SectionFilterG, to decide when every section is done.
            /// </summary>
            internal bool SectionHasCreated(ReportSectionModel h)
            {
                return h.IsHasCreatReport;
            }

            internal bool SectionHasCreatedAgain(ReportSectionModel h)
            {
                return h.IsHasCreatReport;
            }

            internal void UpdateExportDialog()
            {
                // ExportDialog is only assigned by ProcessRunner.ShowExportDialog, so before that
                // dialog exists this call does nothing.
                if (ExportDialog != null)
                {
                    ExportDialog.Update();
                }
            }

            internal bool IsCheckedTopReport(ReportModel h)
            {
                return h.IsChecked && h.ReportLevel == 1;
            }

            internal bool IsSectionChecked2(ReportSectionModel h)
            {
                return h.IsChecked;
            }

            internal bool IsCheckedTopReportAgain(ReportModel h)
            {
                return h.IsChecked && h.ReportLevel == 1;
            }

            internal bool HasXmlNode(XmlNode nodeb)
            {
                return nodeb != null;
            }

            /// <summary>
            /// Matches only level-0 reports whose Note equals the looked-up string.
            /// </summary>
            internal bool IsRootLevelFlagged(ReportModel h)
            {
                return h.ReportLevel == 0 && h.Note == StringTable.StringLookup.GetString(24488);
            }

            internal string GetReportName(ReportModel h)
            {
                return h.ReportName;
            }
        }

        private sealed class GuidFilter
        {
            public string ReportGuid;

            /// <summary>
            /// String equality, so a null ReportGuid matches only entries whose GUID is also null.
            /// </summary>
            internal bool MatchesExcelInfoGuid(ReportExcelInfo h)
            {
                return h.ReportGuid == ReportGuid;
            }
        }

        private sealed class PageSumMatcher
        {
            public string strPagesum;
            public Func<StiPage, bool> FirstPageFilter;
            public Func<StiPage, bool> SecondPageFilter;

            /// <summary>
            /// The sheet value is wrapped in the same lookup string on both sides, so it matches
            /// only a whole delimited entry: with delimiter d, sheet "1" is searched as d1d, and an
            /// entry d12d does not match it.
            /// </summary>
            internal bool ContainsSheetValue(StiPage h)
            {
                return strPagesum.Contains(StringTable.StringLookup.GetString(117690) + h.ExcelSheetValue + StringTable.StringLookup.GetString(117690));
            }

            internal bool ContainsSheetValueAgain(StiPage h)
            {
                return strPagesum.Contains(StringTable.StringLookup.GetString(117690) + h.ExcelSheetValue + StringTable.StringLookup.GetString(117690));
            }
        }

        private sealed class PageState
        {
            public string strpage;

            internal bool MatchesSheetValue(StiPage h)
            {
                return h.ExcelSheetValue == strpage;
            }
        }

        private sealed class LevelMatcher
        {
            public ReportSectionModel gcsel;

            /// <summary>
            /// Picks reports exactly one level below the section: a section with ReportLevel 1
            /// matches reports whose Type is 2.
            /// </summary>
            internal bool MatchesNextLevel(ReportModel h)
            {
                return h.Type == gcsel.ReportLevel + 1;
            }
        }

        private sealed class XmlNodeHolder
        {
            /// <summary>
            /// One holder is shared by both updater kinds, so each reads the same node list that
            /// its Index2 points into.
            /// </summary>
            public XmlNodeList nodes;
        }

        private sealed class ReportNodeUpdater
        {
            public int Index2;
            public XmlNodeHolder Holder;

            internal bool MatchesReportByAttributes(ReportModel h)
            {
                // Index2 counts from 1, so Index2 = 1 reads nodes[0]; the node must carry both
                // attributes, because a missing one gives null and .Value then throws.
                XmlNode node = Holder.nodes[Index2 - 1];
                return h.ReportGuid == node.Attributes[StringTable.StringLookup.GetString(27294)].Value
                    && h.ReportName == node.Attributes[StringTable.StringLookup.GetString(15784)].Value;
            }
        }

        private sealed class SectionNodeUpdater
        {
            public int Index2;
            public XmlNodeHolder Holder;

            internal bool MatchesReportName(ReportModel h)
            {
                // Matches on the name attribute alone, unlike ReportNodeUpdater, which also
                // requires the GUID to match.
                return h.ReportName == Holder.nodes[Index2 - 1].Attributes[StringTable.StringLookup.GetString(15784)].Value;
            }
        }

        private sealed class ProcessRunner
        {
            public List<string> _ListReportAll;

            /// <summary>
            /// Creates the dialog that UpdateExportDialog refreshes, with its maximum set to the
            /// number of reports. Topmost keeps it above other windows, and ShowDialog blocks until
            /// it closes.
            /// </summary>
            internal void ShowExportDialog()
            {
                ExportDialog = new ReportExportDialog("", _ListReportAll);
                ExportDialog.Topmost = true;
                ExportDialog.SetMaxValue(_ListReportAll.Count);
                ExportDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Parameters of one export run, passed unchanged to FinishExportOnUiThread; ComposeReport
        /// later switches on the field of the same name, intlx.
        /// </summary>
        private sealed class ExportContext
        {
            public ReportViewModel ViewModel;
            public List<ReportModel> exportlistBB;
            public List<ReportSectionModel> exportlistGC_NeedAll;
            public int intlx;
            public int intfileType;
            public int intExportlx;
            public string strFilePath;
        }

        private sealed class ExportState
        {
            public int SectionIndex;
            public ExportContext ExportStateHolder;

            /// <summary>
            /// Used in a ForEach over the sections and numbers them in list order: with
            /// SectionIndex starting at 0, three sections get 0, 1 and 2, and SectionIndex ends at
            /// 3. Clearing IsHasCreatReport makes the All check in RunExport wait for this run's
            /// renders, and each section gets a fresh StiReport to collect them.
            /// </summary>
            internal void AssignSectionIndex(ReportSectionModel h)
            {
                h.IntShowGcxh = SectionIndex++;
                h.IsHasCreatReport = false;
                h.ReportHasShow = new StiReport();
                h.ReportHasShow.RenderedPages.Clear();
            }
        }

        private sealed class ExportRunner
        {
            public ReportSectionModel itemGC;
            public ExportState IndexerHolder;

            /// <summary>
            /// Renders one section, then checks whether every section of the run is now built; the
            /// call that finds all built starts the finish. Any exception is shown in a message box
            /// and the view model's export state is reset.
            /// </summary>
            internal void RunExport()
            {
                ExportContext context = IndexerHolder.ExportStateHolder;
                try
                {
                    context.ViewModel.RenderSection(itemGC, context.exportlistBB);
                    if (DelegateCache.SectionFilterG == null)
                    {
                        DelegateCache.SectionFilterG = new Func<ReportSectionModel, bool>(DelegateCache.Instance.SectionHasCreatedAgain);
                    }
                    // All returns true for an empty list, so with no sections listed the finish
                    // starts right after the render.
                    if (context.exportlistGC_NeedAll.All(DelegateCache.SectionFilterG))
                    {
                        context.ViewModel.FinishExportOnUiThread(context.exportlistGC_NeedAll, context.intlx, context.intfileType, context.intExportlx, context.strFilePath);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("打印出错：" + e.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    context.ViewModel.ResetExportState();
                }
            }
        }

        private sealed class FinishContext
        {
            public List<ReportSectionModel> exportlistGC_NeedAll;
            public ReportViewModel Owner;
            public int intlx;
            public int intfileType;
            public int intExportlx;
            public string strFilePath;

            /// <summary>
            /// 多报表合成一个报表
            /// </summary>
            internal void ComposeReport()
            {
                // Loads the template report from DataDir and clears its rendered pages, so the
                // result holds only the sections' own pages, appended in list order.
                ComposeContext compose = new ComposeContext();
                compose.Composer = this;
                compose.finalreport = new StiReport();
                string strreportpath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(116636));
                compose.finalreport.LoadDocument(strreportpath);
                compose.finalreport.RenderedPages.Clear();

                exportlistGC_NeedAll.ForEach(compose.AppendSection);
                // intlx 1 shows the report in the view, 2 exports it and then tells the user, and
                // 3 resets before printing; any other value composes the report but uses it for
                // nothing.
                switch (intlx)
                {
                    case 1:
                        Owner.reportView.sti.Report = compose.finalreport;
                        Owner.ResetExportState();
                        break;
                    case 2:
                        Owner.ExportDocuments(compose.finalreport, exportlistGC_NeedAll, intlx, intfileType, intExportlx, strFilePath);
                        Owner.ResetExportState();
                        MessageBox.Show("页已经生成完成", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        break;
                    case 3:
                        Owner.ResetExportState();
                        Owner.PrintReportDocument(compose.finalreport, "");
                        break;
                }
                // Cleared after every branch, including an intlx that matches no case.
                ReportHelper.m_TreadCreatReport.IsThreadCreate = false;
            }
        }

        private sealed class ComposeContext
        {
            public StiReport finalreport;
            public FinishContext Composer;

            internal void AppendSection(ReportSectionModel h)
            {
                // Set on every call to the same value, the name of the first entry in
                // reportSectionList, so that list must not be empty.
                finalreport.Bookmark.Text = Composer.Owner.reportSectionList[0].SectionName;
                finalreport.Bookmark.Bookmarks.AddRange(h.ReportHasShow.Bookmark.Bookmarks);
                // Bookmarks and pages are appended in call order, so the section order of the list
                // decides the page order.
                finalreport.RenderedPages.AddRange(h.ReportHasShow.RenderedPages);
            }
        }

        private sealed class ReportCounter
        {
            public List<ReportModel> ListReport;
            public ReportViewModel Owner;
            public int intNum;

            /// <summary>
            /// Uses a fresh ReportAddContext per section, so each one carries its own s while all
            /// of them add to the same intNum. For each direct child report of s, one key is added
            /// to processMessages and intNum grows by one.
            /// </summary>
            internal void AddSection(ReportSectionModel s)
            {
                ReportAddContext context = new ReportAddContext();
                context.Parent = this;
                context.s = s;
                ListReport.ForEach(context.TryAddReport);
            }
        }

        private sealed class ReportAddContext
        {
            public ReportSectionModel s;
            public ReportCounter Parent;

            internal void TryAddReport(ReportModel h)
            {
                if (Parent.Owner.IsDirectChildReport(s, h))
                {
                    Parent.Owner.processMessages.Add(Parent.Owner.BuildReportKey(s, h));
                    Parent.intNum++;
                }
            }
        }

        private sealed class ExpandState
        {
            public ReportViewModel Owner;
            public string strExpand;
            public Func<Row, bool> RowFilterA;
            public Func<Row, bool> RowFilterB;

            /// <summary>
            /// Only level-0 group rows bound to a ReportModel can match; detail rows and other data
            /// give false. The Note is compared with a value read from the first gGcList entry, so
            /// that list must not be empty.
            /// </summary>
            internal bool IsTopLevelNonDefault(Row h)
            {
                GroupRow groupRow = h as GroupRow;
                ReportModel report = h.DataItem as ReportModel;
                return report != null && groupRow != null && groupRow.Level == 0
                    && report.Note != Owner.ProjectData.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(14620));
            }

            internal bool IsExpandedRow(Row h)
            {
                GroupRow groupRow = h as GroupRow;
                ReportModel report = h.DataItem as ReportModel;
                // Same row test as above, but it matches the top-level row whose ReportName equals
                // strExpand.
                return report != null && groupRow != null && groupRow.Level == 0 && report.ReportName == strExpand;
            }
        }

        private sealed class NodeRemover
        {
            public XmlNode nodeb;

            internal void RemoveNode(XmlNode h)
            {
                // h must be a child of nodeb, since XmlNode.RemoveChild throws ArgumentException
                // otherwise.
                nodeb.RemoveChild(h);
            }
        }

        private sealed class ReportSelectionContext
        {
            public ReportModel sel;
            public string _strReportGuid_Return;

            internal bool MatchesSelectedRow(Row h)
            {
                // Both ParentName and ReportGuid must match. Every row must be bound to a
                // ReportModel, because the as cast gives null otherwise and the property read then
                // throws.
                return (h.DataItem as ReportModel).ParentName == sel.ParentName && (h.DataItem as ReportModel).ReportGuid == sel.ReportGuid;
            }

            internal bool MatchesSelectedModel(ReportModel h)
            {
                return h.ParentName == sel.ParentName && h.ReportGuid == sel.ReportGuid;
            }

            internal bool MatchesReturnGuidRow(Row h)
            {
                return (h.DataItem as ReportModel).ReportGuid == _strReportGuid_Return;
            }
        }

        private sealed class FirstRowContext
        {
            public Row firstrow;

            internal bool MatchesParentName(Row h)
            {
                // Finds the row whose ReportName equals firstrow's ParentName, which is the row of
                // its parent report.
                return (h.DataItem as ReportModel).ReportName == (firstrow.DataItem as ReportModel).ParentName;
            }
        }

        private sealed class CustomReportContext
        {
            public string strZdyReportGuid;

            internal bool MatchesGuid(ReportModel h)
            {
                return h.ReportGuid == strZdyReportGuid;
            }
        }
    }
}
