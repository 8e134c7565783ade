/*
 * Drives a report browsing screen. The constructor sets global Stimulsoft viewer options, builds a
 * flat report list from an XML definition and a section list from the active project's engineering
 * entries, binds both to grids, and hooks every toolbar button. Choosing a report row, or changing
 * the section row, runs OnReportSelectionChanged. It checks that the report's Type fits the
 * section's level, loads the report into the viewer through LoadReport, and then sets which
 * toolbar buttons are enabled. SelectedSection and _reportlist are the state shared between the
 * handlers, the search filter and the custom-report editing.
 */
using C1.WPF.Excel;
using C1FlexGrid = C1.WPF.FlexGrid.C1FlexGrid;
using SelectionMode = C1.WPF.FlexGrid.SelectionMode;
using Column = C1.WPF.FlexGrid.Column;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Stimulsoft.Report;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Wpf;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ReportViewModel:ModelBase, IDisposable
    {

        #region 全局变量

        private readonly ReportView reportView;
        /// <summary>
        /// Taken from the global active project when the field initializer runs, before the
        /// constructor body, which uses it for the helper, the export dialog, the section list and
        /// the report tree.
        /// </summary>
        private XmProject_Data ProjectData = GlobalZaoJia.gActiveXm;

        private ReportSectionModel selectedSection;
        public ReportSectionModel SelectedSection
        {
            get
            {
                return this.selectedSection;
            }
            set
            {
                // Notification is raised only when a different instance is assigned; assigning the
                // same section again does nothing.
                if (this.selectedSection != value)
                {
                    this.selectedSection = value;
                    OnPropertyChanged("SelXm");
                }
            }
        }

        //打印助理服务
        private readonly ReportHelper reportHelper;
        public ObservableCollection<ReportModel> _reportlist;//报表信息

        /// <summary>
        /// One entry per project engineering item, in gGcList order, built in the constructor.
        /// </summary>
        public ObservableCollection<ReportSectionModel> reportSectionList;//单位工程报表节点

        /// <summary>
        /// Keyed by string; the constructor empties it, so a new view model starts with no cached
        /// rendered reports.
        /// </summary>
        public Dictionary<string, StiReport> renderedReports = new Dictionary<string, StiReport>();

        private ReportModel _SelItem;
        // The report last shown, as the refresh, rename and enable commands name it.
        private ReportModel selreport => _SelItem;
        //报表导出界面
        private ReportExportDialog exportDialog;

        private bool isReady = false;

        private List<string> processMessages = null;

        private static ReportExportDialog ExportDialog;

        #endregion

        #region 构造函数
        /// <summary>
        /// The grids are bound before their SelectionChanged handlers are attached, so the initial
        /// binding and SelectedIndex = -1 settings are not handled as a user selection.
        /// </summary>
        public ReportViewModel(ReportView reportView)
        {
            this.reportView = reportView;
            this.reportHelper = new ReportHelper(ProjectData, this.reportView);
            this.exportDialog = new ReportExportDialog(ProjectData.m_name, null);//导出窗口

            renderedReports.Clear();

            // These StiOptions values are static library settings, so they apply to every viewer
            // in the process, not only this view.
            StiOptions.Viewer.Windows.WPFViewer.ScaleActivePage = 1d;
            StiOptions.Configuration.SearchLocalizationFromRegistry = true;
            reportView.sti.PageViewMode = StiPageViewMode.Continuous;
            StiOptions.Export.Excel.DivideBigCells = false;
            reportView.sti.Zoom = 1d;
            // If localization, font or theme setup throws, the exception is ignored and
            // construction continues with the viewer's defaults.
            try
            {
                StiOptions.Configuration.Localization = "localization";
                StiFontHelper.GetSystemFonts();
                StiOptions.Wpf.CurrentTheme = StiOptions.Wpf.Themes.Office2013Theme;
                StiThemesHelper.LoadTheme(reportView);
            }
            catch
            {
            }

            //报表树
            _reportlist = GetReportTree();
            reportView.dg_report.ItemsSource = _reportlist;
            // No report row starts selected, so nothing is loaded until the user picks a row.
            reportView.dg_report.SelectedIndex = -1;
            reportView.dg_report.SetFgDefaultShowNum(SelectionMode.CellRange);//报表列表显示序列
            reportView.dg_report.GridLinesVisibility = C1.WPF.FlexGrid.GridLinesVisibility.None;//设置网格线不可见//
            reportView.dg_report.SelectionChanged += new EventHandler<C1.WPF.FlexGrid.CellRangeEventArgs>(OnReportSelectionChanged); //选中某行事件
            reportView.ReportChaXun.BtnChaXun.Click += new EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(OnSearchClick);
            reportView.ReportChaXun.TxtSearch.KeyDown += new KeyEventHandler(OnSearchKeyDown);


            //节点下拉窗口
            reportSectionList = new ObservableCollection<ReportSectionModel>();
            // Section ReportLevel is Lb minus one: an entry with Lb 3 gets level 2, and
            // OnReportSelectionChanged later accepts report Type 3 (or Type 1) for it.
            foreach (var item in ProjectData.gGcList)
            {
                ReportSectionModel bd = new ReportSectionModel();
                bd.ReportLevel = item.Lb - 1;
                bd.IsChecked = true;
                bd.SelShowInfo = "   （" + item.Zzj + "）  ";
                bd.SectionName = item.Mc;
                bd.PropertyInfo = item;
                // The section whose GcGuid matches the active unit engineering becomes
                // SelectedSection; if several matched, the last one would win.
                if (ProjectData.gActiveDwgc != null)
                    if (item.GcGuid == ProjectData.gActiveDwgc.GcGuid)
                    {
                        bd.IsChecked = true;
                        this.SelectedSection = bd;
                    }
                reportSectionList.Add(bd);
                // Example: an entry with Lb 3, Mc "A" and Zzj "5" gets the tip "单位工程：A   （5）  ".
                // An Lb outside 1–3 leaves Tips unset.
                string bdstr = bd.SectionName + bd.SelShowInfo;
                switch (item.Lb)
                {
                    case 1:
                        bd.Tips = "造价文件：" + bdstr;
                        break;
                    case 2:
                        bd.Tips = "项目工程：" + bdstr;
                        break;
                    case 3:
                        bd.Tips = "单位工程：" + bdstr;
                        break;
                }
            }
            // With no active match the first entry is used; this and GetReportTree both index
            // gGcList[0], so an empty list throws here.
            if (this.SelectedSection == null)
                this.SelectedSection = reportSectionList[0];
            reportView.dg_section.ItemsSource = reportSectionList;
            // The section grid starts with no selected row even though SelectedSection is set, so
            // OnReportSelectionChanged returns early until the user selects a section row.
            reportView.dg_section.SelectedIndex = -1;
            reportView.dg_section.SetFgDefaultShowNum(SelectionMode.CellRange);//报表列表显示序列
            reportView.dg_section.GridLinesVisibility = C1.WPF.FlexGrid.GridLinesVisibility.None;//设置网格线不可见//
            reportView.dg_section.SelectionChanged += new EventHandler<C1.WPF.FlexGrid.CellRangeEventArgs>(OnSectionSelectionChanged);

            // Root rows are cast to GroupRow and collapsed, so at first only category headings are
            // visible.
            foreach (C1.WPF.FlexGrid.GroupRow item in reportView.dg_report.Rows.Where(IsRootReportRow).Cast<C1.WPF.FlexGrid.GroupRow>())
            {
                item.IsCollapsed = true;
            }

            //现在是获取模板路径，然后加载模板
            string stiPath = Path.Combine(DirHelper.DataDir, "LHReport\\Stimulsoft设计空白报表样式.mrt");
            // A blank template is loaded so the viewer holds a report before any list selection; a
            // missing file makes LoadDocument throw from the constructor.
            StiReport r = new StiReport();
            r.LoadDocument(stiPath);

            reportView.sti.Report = r;

            // These three buttons stay disabled until UpdateButtonStates runs after the first
            // report selection.
            reportView.BtnPageSet.IsEnabled = false;
            reportView.BtnColSet.IsEnabled = false;
            reportView.BtnReportSet.IsEnabled = false;
            // Both check boxes start from the saved user settings; their Click handlers are hooked
            // further down.
            reportView.chkDelEmpty.IsChecked = GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader;
            reportView.chkAutoRows.IsChecked = GlobalZaoJia.gSet.UserDef.Basic.IsImproveSizeRow;

            // This list is static on ReportData, so clearing it affects every user of that list,
            // not just this view.
            ReportData.G_ListReportExcelInfo.Clear();

            // The box is checked when ReadPrintConfigFlag returns false.
            this.reportView.ChkSyncCreatReport.IsChecked = !ReadPrintConfigFlag();

            // 工具栏按钮
            reportView.btnZdy1.Click += (s, e) => SaveZdyFile(1);
            reportView.btnZdy2.Click += (s, e) => SaveZdyFile(2);
            reportView.btnZdy3.Click += (s, e) => SaveZdyFile(3);
            reportView.btndeleteZdy.Click += (s, e) => DeleteZdy();
            reportView.btnEditZdy.Click += (s, e) => EditZdy();
            reportView.chkDelEmpty.Click += (s, e) => SetOnlyPageHeader();
            reportView.chkAutoRows.Click += (s, e) => SetAutoRows();
            reportView.ChkSyncCreatReport.Click += (s, e) => SetSyncSet();
            reportView.BtnYmsz.Click += (s, e) => PageSettings();
            reportView.BtnColSet.Click += (s, e) => ColumnSettings();
            reportView.BtnReportSet.Click += (s, e) => ReportSettings();
            reportView.btnReportDesign.Click += (s, e) => BtnReportDesign();
            reportView.btnSaveReport.Click += (s, e) => SaveReport_Click();
            reportView.btnLoadReport.Click += (s, e) => LoadReport_Click();
            reportView.BtnAllPages.Click += (s, e) => AllPages();
            reportView.BtnOddPages.Click += (s, e) => OddPages();
            reportView.BtnEvenPages.Click += (s, e) => EvenPages();
            reportView.BtnSelectXm.Click += (s, e) => BtnSelectXm_Click();
            reportView.BtnSelectGc.Click += (s, e) => BtnSelectGc_Click();
            reportView.BtnSelectRp.Click += (s, e) => BtnSelectRp_Click();
            reportView.Bookmark.Click += (s, e) => Bookmark();
            reportView.Thumb.Click += (s, e) => Thumb();
            reportView.Fullscreen.Click += (s, e) => Fullscreen();
            reportView.OnePage.Click += (s, e) => OnePage();
            reportView.TwoPages.Click += (s, e) => TwoPages();
            reportView.PageWidth.Click += (s, e) => PageWidth();
            reportView.StanardPage.Click += (s, e) => StanardPage();
            reportView.Find.Click += (s, e) => Find();
            reportView.Editor.Click += (s, e) => Editor();
            // The print and export menu items set isReady, so the split button's own Click that
            // follows an item's click is skipped once.
            reportView.btnPrintPreview.Click += (s, e) => Printpreview();
            reportView.btnPrint.Click += (s, e) => PrintSelectRp_Click();
            reportView.btnPrintGc.Click += (s, e) => PrintSelectGc_Click();
            reportView.btnPrintXm.Click += (s, e) => PrintSelectXm_Click();
            reportView.btnPrintTwoFace.Click += (s, e) => PrintTwoFace();
            // The second argument picks the export scope per button; the first is 0 for all five.
            reportView.btnExport.Click += (s, e) => ExportReport(0, 0);
            reportView.btnExportGc.Click += (s, e) => ExportReport(0, 1);
            reportView.btnExportXm.Click += (s, e) => ExportReport(0, 2);
            reportView.btnExportSheets.Click += (s, e) => ExportReport(0, 3);
            reportView.btnExportGcs.Click += (s, e) => ExportReport(0, 5);
            // The section grid passes 1 and the report grid passes 2, so DoubleClick can tell the
            // two grids apart.
            reportView.dg_section.DoubleClick += (s, e) => DoubleClick(1);
            reportView.dg_report.DoubleClick += (s, e) => DoubleClick(2);


        }

        #endregion

        /// <summary>
        /// button的click事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSearchClick(object sender, RoutedEventArgs e)
        {
            ApplySearchFilter();
        }
        /// <summary>
        /// txtsearch的enter事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSearchKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter runs the filter; other keys just edit the text.
            if (e.Key == Key.Enter)
            {
                ApplySearchFilter();
            }
        }

        /// <summary>
        /// Works in two passes over the grid rows and relies on GetReportTree's order, where each
        /// level-0 heading is followed directly by its children.
        /// </summary>
        private void ApplySearchFilter()
        {
            string SearchStr = string.Empty;
            // The box shows BlankText as a placeholder, so that text counts as an empty search.
            if (reportView.ReportChaXun.SearchText == reportView.ReportChaXun.BlankText)
            {
                SearchStr = "";
            }
            else
            {
                SearchStr = reportView.ReportChaXun.SearchText;
            }
            // An empty search makes every row visible again, undoing an earlier filter.
            if (string.IsNullOrEmpty(SearchStr))
            {
                foreach (var ReportRow in reportView.dg_report.Rows)
                {
                    ReportRow.Visible = true;
                }
                return;
            }
            else
            {
                // First pass: headings stay visible and each child is shown only if its name
                // contains the search text; string.Contains is ordinal and case-sensitive. Rows
                // without a ReportModel are left as they are.
                foreach (var ReportRow in reportView.dg_report.Rows)
                {
                    var item = ReportRow.DataItem as ReportModel;
                    if (item == null)
                    { }
                    else if (item.ReportLevel == 0)
                    {
                        ReportRow.Visible = true;
                    }
                    else
                    {
                        if (item.ReportName.Contains(SearchStr))
                        {
                            ReportRow.Visible = true;
                        }
                        else
                        {
                            ReportRow.Visible = false;
                        }

                    }
                }
                // Second pass: each heading scans forward until the next row of its own level. If
                // none of its children is visible, the heading is hidden; otherwise its group is
                // expanded so the matches show. Example: searching "汇总" under a heading with
                // children "工程汇总表" and "明细表" hides the second child, keeps the heading and expands
                // it.
                foreach (var ReportRow in reportView.dg_report.Rows)
                {
                    {
                        var item = ReportRow.DataItem as ReportModel;
                        if (item == null)
                        { }
                        else
                        {
                            if (item.ReportLevel != 0)
                            {
                                continue;
                            }
                            bool hasVisible = false;
                            if (item.ReportLevel == 0)
                            {
                                for (int i = reportView.dg_report.Rows.IndexOf(ReportRow) + 1; i < reportView.dg_report.Rows.Count; i++)
                                {
                                    var tempRep = reportView.dg_report.Rows[i].DataItem as ReportModel;
                                    if (tempRep.ReportLevel > item.ReportLevel)
                                    {
                                        if (reportView.dg_report.Rows[i].Visible)
                                        {
                                            hasVisible = true;
                                        }
                                    }
                                    else
                                        break;
                                }
                            }
                            if (!hasVisible)
                                ReportRow.Visible = false;
                            else
                            {
                                C1.WPF.FlexGrid.GroupRow row = ReportRow as C1.WPF.FlexGrid.GroupRow;
                                if (row != null)
                                {
                                    row.IsCollapsed = false;
                                }
                            }

                        }
                    }
                }
            }
        }
        #region 报表列表选择改变后动态调整报表组件和工具按钮状态

        /// <summary>
        /// 报表列表选择改变后加载相应报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReportSelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            // A selection landing in column 0 does not load a report.
            if (this.reportView.dg_report.Selection.Column == 0)
            { return; }

            var m_SelItem = this.reportView.dg_report.SelectedItem as ReportModel;
            // Heading rows (level 0) only group reports and are never loaded.
            if (m_SelItem == null || m_SelItem.ReportLevel == 0) return;

            var modelSection = this.reportView.dg_section.SelectedItem as ReportSectionModel;
            if (modelSection == null) return;

            // Each new report resets the viewer toggles: panels off, single-report scope, all
            // pages.
            reportView.Bookmark.IsChecked = false;
            reportView.Thumb.IsChecked = false;
            reportView.Editor.IsChecked = false;
            reportView.BtnSelectRp.IsChecked = true;
            reportView.BtnSelectGc.IsChecked = false;
            reportView.BtnSelectXm.IsChecked = false;
            reportView.BtnAllPages.IsChecked = true;
            reportView.BtnOddPages.IsChecked = false;
            reportView.BtnEvenPages.IsChecked = false;

            // Type 1 reports load for any section. Other types load only when Type equals the
            // section level plus one. Example: a level-2 section accepts Type 3 but refuses Type
            // 2.
            if (m_SelItem.Type != 1 && m_SelItem.Type != modelSection.ReportLevel + 1)
            {
                // Notices appear only for selections the user makes; OnSectionSelectionChanged
                // passes a null sender, so its reloads stay silent. Only a Type 2 mismatch
                // produces a message.
                if (sender != null)
                {
                    switch (m_SelItem.Type.ToString())
                    {
                        case "1":
                            ExpMessageBox.Show(reportView, "分项统计表无法派生报表", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            break;
                        case "2":
                            ExpMessageBox.Show(reportView, "单位工程，分布分项统计表无法派生报表", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                try
                {
                    // Loads from the SelectedSection property, which the section grid's selection
                    // handler keeps on the grid's current section.
                    reportView.sti.Report = LoadReport(SelectedSection.PropertyInfo, m_SelItem, true);
                }
                catch (NotImplementedException ex)
                {
                    // After a failed load, the grid selection goes back to the report the viewer
                    // still shows, matched by name through the report's Tag; a null Tag clears the
                    // selection.
                    MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    if (reportView.sti.Report.Tag == null)
                        reportView.dg_report.Select(-1, -1);
                    else
                    {
                        var selectModel = _reportlist.First(m => m.ReportName == reportView.sti.Report.Tag.ToString());
                        if (selectModel == null)
                            reportView.dg_report.Select(-1, -1);
                        else
                            reportView.dg_report.Select(_reportlist.IndexOf(selectModel), 1);
                    }
                }
                finally
                {
                    // Runs whether or not loading threw, so the buttons always match the newly
                    // selected row.
                    UpdateButtonStates(m_SelItem);
                }
            }
        }

        /// <summary>
        /// 工具栏按钮“页面”、“列”和“绘制”在报表列表和工料机汇总表选择改变后的启用状态
        /// </summary>
        private void UpdateButtonStates(ReportModel SelItem)
        {
            // Starts enabled and is turned off only for complex reports below.
            reportView.BtnYmsz.IsEnabled = true;
            // Complex reports get no column settings. Of these, only the three named ones keep
            // report and page settings, with BtnYmsz disabled; all other complex reports have all
            // three off.
            if (SelItem.IsComplex)
            {
                if (SelItem.ReportName.Contains("往来款统计表") ||
                    SelItem.ReportName.Contains("实体性项目费用汇总表") ||
                    SelItem.ReportName.Contains("暂估价汇总表"))
                {
                    reportView.BtnReportSet.IsEnabled = true;
                    reportView.BtnYmsz.IsEnabled = false;
                    reportView.BtnPageSet.IsEnabled = true;
                }
                else
                {
                    reportView.BtnYmsz.IsEnabled = false;
                    reportView.BtnReportSet.IsEnabled = false;
                    reportView.BtnPageSet.IsEnabled = false;
                }
                reportView.BtnColSet.IsEnabled = false;
            }
            else
            {
                // Non-complex reports enable page, column and report settings, and BtnYmsz stays
                // enabled.
                reportView.BtnPageSet.IsEnabled = true;
                reportView.BtnColSet.IsEnabled = true;
                reportView.BtnReportSet.IsEnabled = true;
            }
            // Note "是" is the same mark EditZdy uses to pick custom reports. For those only delete
            // is enabled; for other reports only the three save slots are.
            if (SelItem.Note == "是")
            {
                reportView.btnZdy1.IsEnabled = false;
                reportView.btnZdy2.IsEnabled = false;
                reportView.btnZdy3.IsEnabled = false;
                reportView.btndeleteZdy.IsEnabled = true;
            }
            else
            {
                reportView.btnZdy1.IsEnabled = true;
                reportView.btnZdy2.IsEnabled = true;
                reportView.btnZdy3.IsEnabled = true;
                reportView.btndeleteZdy.IsEnabled = false;
            }
        }

        /// <summary>
        /// 报表范围列表选择改变后加载相应报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSectionSelectionChanged(object sender, C1.WPF.FlexGrid.CellRangeEventArgs e)
        {
            // Uses the same column-0 rule as the report grid.
            if (this.reportView.dg_section.Selection.Column == 0)
            { return; }

            if (reportView.dg_section.Selection.Row < 0)
                return;

            var selectSection = this.reportView.dg_section.SelectedItem as ReportSectionModel;
            if (selectSection == null) return;
            // Kept current before any reload, because OnReportSelectionChanged loads from
            // SelectedSection rather than from the grid row.
            this.SelectedSection = selectSection;
            // Only sections of level 1 or 2 (Lb 2 or 3) reload the selected report, and Type 1
            // reports are not reloaded here.
            if (selectSection.ReportLevel == 1 || selectSection.ReportLevel == 2)
            {
                var m_SelItem = this.reportView.dg_report.SelectedItem as ReportModel;
                if (m_SelItem == null || m_SelItem.ReportLevel == 0) return;
                if (m_SelItem.Type != 1)
                    OnReportSelectionChanged(null, null);
            }
        }
        #endregion

        /// <summary>
        /// 动态加载报表树
        /// 
        /// </summary>
        public ObservableCollection<ReportModel> GetReportTree()
        {
            // Builds a flat list in which each heading is followed by its children.
            // ApplySearchFilter's forward scan depends on this order.
            ObservableCollection<ReportModel> reportList = new ObservableCollection<ReportModel>();
            string RptXmlPath = Path.Combine(DirHelper.DataDir, "LHReport\\Reports.xml");
            ReportXmlHelper xmler = new ReportXmlHelper(RptXmlPath, false);
            // Each ReportType node in Reports.xml becomes one heading with its child reports.
            List<ReportBt> reportBt = xmler.XmlToList<ReportBt>(xmler.doc.SelectSingleNode("//ReportDef/ReportType"));

            int i = 0;
            // The first engineering entry's bclx decides the filtering, with "2003" used when it
            // has no value. Example: bclx equal to the 建筑工程 enum name counts as a main type.
            string dwgcBclx = ProjectData.gGcList[0].GetValue("bclx") ?? "2003";
            bool isMainType = dwgcBclx == ItemState.市政工程.ToString() ||
                              dwgcBclx == ItemState.建筑工程.ToString() ||
                              dwgcBclx == ItemState.市政路桥.ToString();
            foreach (ReportBt item in reportBt)
            {
                ReportModel btModel = new ReportModel();
                btModel.ReportID = i;
                btModel.ReportLevel = 0;

                btModel.IsChecked = item.IsChecked;
                btModel.ReportName = item.Name;
                btModel.Note = item.ReportKind;
                btModel.Remark = item.Category;
                // For other types, headings with Type 1 are dropped together with all of their
                // child reports.
                if (!isMainType)
                {
                    if (item.Type == 1)
                    {
                        continue;
                    }
                }

                reportList.Add(btModel);
                foreach (Report reportmodel in item.Report)
                {
                    // Main types skip 海事工程 children and other types skip 建筑工程 children, so each
                    // project sees only one of these two categories.
                    if (isMainType)
                    {
                        if (reportmodel.Category == "海事工程")
                        {
                            continue;
                        }
                    }
                    if (!isMainType)
                    {
                        if (reportmodel.Category == "建筑工程")
                        {
                            continue;
                        }

                    }
                    i++;
                    ReportModel itemmodel = new ReportModel();
                    btModel.ReportID = i;
                    itemmodel.IsChecked = reportmodel.IsChecked;
                    itemmodel.ReportLevel = 1;
                    itemmodel.ParentName = item.Name;
                    itemmodel.ReportName = reportmodel.Name;
                    itemmodel.FormName = reportmodel.FormName;
                    itemmodel.Type = reportmodel.Type;
                    itemmodel.ReportPath = reportmodel.Path;
                    itemmodel.IsComplex = reportmodel.IsComplex;
                    // Children inherit Note and Remark from their heading, so a heading's custom
                    // mark applies to every child, and ReportBt links the child back to that
                    // heading.
                    itemmodel.Note = item.ReportKind;
                    itemmodel.Remark = item.Category;
                    itemmodel.ReportGuid = reportmodel.ReportGuid;
                    itemmodel.Fonts = reportmodel.Fonts;
                    itemmodel.ReportSet = reportmodel.ReportSet;
                    itemmodel.ReportBt = btModel;
                    reportList.Add(itemmodel);
                }
                i++;
            }
            // Runs once the whole list exists, so it sees every heading and child.
            RefreshGroupChecks(reportList);
            return reportList;
        }



        /// <summary>
        /// 添加和编辑自定义报表
        /// </summary>
        public void EditZdy()
        {
            // Only child rows marked as custom are handed to the editor, together with the
            // project's bclx, or "" when it has none.
            List<ReportModel> ZdyReports = _reportlist.Where(m => m.Note == "是" && m.ReportLevel >= 1).ToList();
            ReportZdyEditView userZdyEditView = new ReportZdyEditView(this.reportView, ZdyReports, ProjectData.gGcList[0].GetValue("bclx") ?? "");
            userZdyEditView.Owner = this.reportView;
            userZdyEditView.ShowDialog();
            // The tree is rebuilt only when the dialog reports OK; a cancelled edit leaves the
            // current list untouched.
            if (userZdyEditView.m_bolOk)
            {
                this.RebuildReportTree(false, "");
            }
            userZdyEditView = null;
        }
    }
}
