/*
 * Code behind the commands of a report preview window: checkbox cascades in the report and section
 * grids, saving checked state into the XML template, odd/even page filtering, viewer panel and
 * zoom toggles, and starting report generation. The handlers share reportView, the _reportlist
 * tree, and the renderedReports dictionary, which keeps the full rendered report under the key
 * "report". OddPages and EvenPages refresh that entry only while BtnAllPages is checked, so
 * AllPages can restore the unfiltered report. The page filter therefore depends on the order in
 * which these commands are called.
 */
using System;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Reports;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Viewer;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ReportViewModel : ModelBase, IDisposable
    {
        // [指令]打开页面设置对话框
        public void ReportSettings()
        {
            // The dialog is owned by the report window and shown modally, so this call does not
            // return until it is closed.
            var dialog = new ReportSetView(reportView, _SelItem);
            dialog.Owner = reportView;
            dialog.ShowDialog();
        }

        public void Dispose()
        {
            // This only drops the references held in these fields; nothing is closed or disposed,
            // and reportView stays set.
            exportDialog = null;
            _reportlist = null;
            renderedReports = null;
            _SelItem = null;
        }

        // [指令]清单层级选中
        public void ReportChooseClick(object sender)
        {
            var _sender = sender as CheckBox;
            // A negative row means no row is selected; the method then returns without running
            // RefreshGroupChecks.
            var index = reportView.dg_report.Selection.Row;
            if (index < 0) return;
            var reportmodel = reportView.dg_report.Rows[index].DataItem as ReportModel;
            // Only top-level rows cascade. The loop walks the following rows and stops at the
            // first one that is not deeper. Example: with levels [0,1,1,0], ticking row 0 sets
            // rows 1 and 2 and stops at row 3.
            if (reportmodel.ReportLevel == 0)
            {
                var ischecked = _sender.IsChecked.Value;

                // 交叉勾选的操作
                for (int i = index + 1; i < reportView.dg_report.Rows.Count; i++)
                {
                    var _model = reportView.dg_report.Rows[i].DataItem as ReportModel;
                    if (_model.ReportLevel > reportmodel.ReportLevel)
                    {
                        _model.IsChecked = ischecked;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // This runs for rows of any level, so ticking a child row also recomputes its parent's
            // box.
            RefreshGroupChecks();
        }

        // [指令]报告部位层级选中
        public void XMChooseClick(object sender)
        {
            var _sender = sender as CheckBox;
            var index = reportView.dg_section.Selection.Row;
            if (index < 0) return;
            var xmmodel = reportView.dg_section.Rows[index].DataItem as ReportSectionModel;
            // Level 0 and level 1 sections cascade, and level 2 rows are leaves. Example: with
            // levels [0,1,2,2,1], ticking row 1 sets rows 2 and 3 and stops at row 4, because
            // level 1 is not greater than 1.
            if (xmmodel.ReportLevel < 2)
            {
                var ischecked = _sender.IsChecked.Value;

                // 交叉勾选的操作
                for (int i = index + 1; i < reportView.dg_section.Rows.Count; i++)
                {
                    var _model = reportView.dg_section.Rows[i].DataItem as ReportSectionModel;
                    if (_model.ReportLevel > xmmodel.ReportLevel)
                    {
                        _model.IsChecked = ischecked;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // 清单树型选中
        private void RefreshGroupChecks(ObservableCollection<ReportModel> reportlist = null)
        {
            // 定义两个开关
            bool third = false;
            // third stays true while no child of the current parent is checked, and flag stays
            // true while every child is checked. A parent ends up unchecked only when none of its
            // children is checked, which includes a parent with no children. Otherwise it ends up
            // checked, whether all or some of its children are checked.
            bool flag = false;
            int fatherid = 0;
            // preFather holds the 1-based position of the current parent, and 0 means no level-0
            // row has been seen yet.
            int preFather = 0;
            if (reportlist == null) reportlist = _reportlist;
            // The loop is 1-based, so every access subtracts one.
            for (int i = 1; i <= reportlist.Count; i++)
            {
                var node = reportlist[i - 1];
                // Example: P(0), c1 checked, c2 unchecked, Q(0), d1 unchecked. When Q is reached,
                // P has third false and flag false, which gives case 2, so P is checked. After the
                // loop, Q still has third true, so Q is unchecked.
                if (node.ReportLevel == 0)
                {
                    // A new level-0 row means all children of the previous parent have been seen,
                    // so its state can be settled now. Child rows that come before the first
                    // parent only change the switches, and those are reset here.
                    if (preFather > 0)
                    {
                        var replyNode = reportlist[preFather - 1];
                        if (third) fatherid = 1;
                        else if (flag) fatherid = 3;
                        else fatherid = 2;
                        switch (fatherid.ToString())
                        {
                            case "1":
                                replyNode.IsChecked = false;
                                break;
                            case "2":
                                replyNode.IsChecked = true;
                                break;
                            case "3":
                                replyNode.IsChecked = true;
                                break;
                        }
                    }
                    preFather = i;
                    flag = true;
                    third = true;
                    fatherid = 1;
                }
                else
                {
                    if (node.IsChecked) third = false;
                    else flag = false;
                }

            }
            // The last parent has no following level-0 row to trigger its update, so it is settled
            // after the loop.
            if (preFather > 0)
            {
                var replyNode = reportlist[preFather - 1];
                if (third) fatherid = 1;
                else if (flag) fatherid = 3;
                else fatherid = 2;
                switch (fatherid.ToString())
                {
                    case "1":
                        replyNode.IsChecked = false;
                        break;
                    case "2":
                        replyNode.IsChecked = true;
                        break;
                    case "3":
                        replyNode.IsChecked = true;
                        break;
                }
            }
        }

        public void SaveRptTreeSelect()
        {
            // 生成清单报告
            var path = System.IO.Path.Combine(DirHelper.DataDir, "Report.xml");
            // Report.xml in the data directory holds the template whose bands are switched on or
            // off here.
            var xml = new ReportXmlHelper(path, false);

            // 清单报告部份
            var nodes = xml.doc.SelectNodes(@"/ReportTemplate/ExportSchema/StiPage//DataBand[./@Name='ReportCode_Stand1']");
            var lastlist = _reportlist.Where(a => a.ReportLevel == 1).ToList();
            // The i-th matching band, in document order, takes its state from the first level-1
            // model whose FileName is the text of i. For example, the third band uses FileName
            // "3". Bands with no matching model keep their current Enabled value.
            for (int i = 1; i <= nodes.Count; i++)
            {
                var modelnode = lastlist.FirstOrDefault(a => a.FileName == i.ToString());
                // bool.ToString gives "True" or "False", so the value is lowered to "true" or
                // "false" for the XML attribute.
                if (modelnode != null) nodes[i - 1].Attributes["Enabled"].Value = modelnode.IsChecked.ToString().ToLower();
            }

            // 报告部分
            nodes = xml.doc.SelectNodes(@"/ReportTemplate/ExportSchema/StiPage//DataBand[./@Name='PageXmCode_Stand1']");
            // Level-0 models drive the PageXmCode bands, while level-1 models above drive the
            // ReportCode bands.
            lastlist = _reportlist.Where(a => a.ReportLevel == 0).ToList();
            for (int i = 1; i <= nodes.Count; i++)
            {
                var modelnode = lastlist.FirstOrDefault(a => a.FileName == i.ToString());
                if (modelnode != null) nodes[i - 1].Attributes["Enabled"].Value = modelnode.IsChecked.ToString().ToLower();
            }

            // 保存修改
            xml.doc.Save(path);
        }

        // [指令]全部页
        public void AllPages()
        {
            // 如果有保存过渲染报告
            if (renderedReports.ContainsKey("report"))
            {
                // If no odd or even view has ever been shown, nothing is cached, so this does
                // nothing and the toggle buttons stay as they are.
                reportView.sti.Report = renderedReports["report"];
                reportView.BtnAllPages.IsChecked = true;
                reportView.BtnOddPages.IsChecked = false;
                reportView.BtnEvenPages.IsChecked = false;
            }

        }

        // [指令]奇数页
        public void OddPages()
        {
            // 先保存渲染报告
            if (reportView.BtnAllPages.IsChecked.Value)
            {
                // In all-pages mode the viewer shows the full report, so it replaces the cache.
                // Remove comes before Add because Add throws on an existing key. In odd or even
                // mode the viewer holds a filtered copy, so the cache is kept, and switching from
                // odd to even still filters the full report.
                renderedReports.Remove("report");
                renderedReports.Add("report", reportView.sti.Report);
            }

            // 如果有保存过渲染报告
            if (renderedReports.ContainsKey("report"))
            {
                var report = renderedReports["report"];
                var isOdd = false;
                // A fresh report is loaded from Report.mrt and emptied so that it serves only as a
                // container for the selected pages.
                var newReport = new StiReport();
                newReport.LoadDocument(System.IO.Path.Combine(DirHelper.DataDir, "Report.mrt"));
                newReport.RenderedPages.Clear();
                // 奇数页赋值
                foreach (StiPage page in report.RenderedPages)
                {
                    // isOdd starts false, so the first page is taken. Five pages give pages 1, 3
                    // and 5.
                    if (!isOdd) newReport.RenderedPages.Add(page);
                    isOdd = !isOdd;
                }
                reportView.sti.Report = newReport;
                reportView.BtnAllPages.IsChecked = false;
                reportView.BtnOddPages.IsChecked = true;
                reportView.BtnEvenPages.IsChecked = false;
            }
        }

        // [指令]偶数页
        public void EvenPages()
        {
            // 先保存渲染报告
            if (reportView.BtnAllPages.IsChecked.Value)
            {
                renderedReports.Remove("report");
                renderedReports.Add("report", reportView.sti.Report);
            }

            // 如果有保存过渲染报告
            if (renderedReports.ContainsKey("report"))
            {
                var report = renderedReports["report"];
                // isEven starts true, so the first page is skipped. Five pages give pages 2 and 4.
                var isEven = true;
                var newReport = new StiReport();
                newReport.LoadDocument(System.IO.Path.Combine(DirHelper.DataDir, "Report.mrt"));
                newReport.RenderedPages.Clear();
                // 偶数页赋值
                foreach (StiPage page in report.RenderedPages)
                {
                    if (!isEven) newReport.RenderedPages.Add(page);
                    isEven = !isEven;
                }
                reportView.sti.Report = newReport;
                reportView.BtnAllPages.IsChecked = false;
                reportView.BtnOddPages.IsChecked = false;
                reportView.BtnEvenPages.IsChecked = true;
            }
        }

        // [指令]查看书签公共
        public void Bookmark()
        {
            // IsChecked is a nullable bool, and negating null stays null. The == true test then
            // fails, so the bookmarks are disabled.
            reportView.Bookmark.IsChecked = !reportView.Bookmark.IsChecked;
            if (reportView.Bookmark.IsChecked == true)
            {
                reportView.sti.InvokeBookmarksEnable();
            }
            else
            {
                reportView.sti.InvokeBookmarksDisable();
            }
        }

        // [指令]查看缩略图
        public void Thumb()
        {
            reportView.Thumb.IsChecked = !reportView.Thumb.IsChecked;
            if (reportView.Thumb.IsChecked == true)
            {
                reportView.sti.InvokeThumbnailsEnable();
            }
            else
            {
                reportView.sti.InvokeThumbnailsDisable();
            }
        }

        // [指令]全屏显示
        public void Fullscreen()
        {
            // ShowFullScreen is set before the full-screen call is made.
            reportView.sti.ShowFullScreen = true;
            reportView.sti.InvokeFullScreen();
        }

        // [指令]1页视图
        public void OnePage()
        {
            // The one-page, page-width and 100% zoom commands use continuous mode, and only the
            // two-page command switches to multiple pages.
            reportView.sti.PageViewMode = StiPageViewMode.Continuous;
            reportView.sti.InvokeZoomOnePage();
        }

        // [指令]2页视图
        public void TwoPages()
        {
            reportView.sti.PageViewMode = StiPageViewMode.MultiplePages;
            reportView.sti.InvokeZoomTwoPages();
        }

        // [指令]页宽视图
        public void PageWidth()
        {
            reportView.sti.PageViewMode = StiPageViewMode.Continuous;
            reportView.sti.InvokeZoomPageWidth();
        }

        // [指令]标准页视图
        public void StanardPage()
        {
            reportView.sti.PageViewMode = StiPageViewMode.Continuous;
            // The zoom of 100 is passed boxed as an object.
            reportView.sti.InvokeSetZoom((object)100);
        }

        // [指令]查找公共
        public void Find()
        {
            reportView.sti.InvokeToolFindEnable();
        }

        // [指令]编辑模式
        public void Editor()
        {
            reportView.Editor.IsChecked = !reportView.Editor.IsChecked;
            if (reportView.Editor.IsChecked == true)
            {
                try
                {
                    // If enabling the editor throws, the exception is swallowed and the toggle is
                    // cleared so the button does not show edit mode as active.
                    reportView.sti.InvokeToolEditorEnable();
                }
                catch (Exception)
                {
                    reportView.Editor.IsChecked = false;
                }
            }
            else
            {
                reportView.sti.InvokeToolEditorDisable();
            }
        }

        // [指令]选择多份清单
        public void BtnSelectRp_Click()
        {
            // Every generation command needs a selected section before doing anything.
            if (SelectedSection == null)
            {
                MessageBox.Show("请先选择报告部位!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // A new report replaces any odd or even view, so the page filter is reset to all
            // pages. The cache is not refreshed here; the next odd or even command refreshes it
            // because BtnAllPages is now checked.
            reportView.BtnSelectRp.IsChecked = true;
            reportView.BtnSelectGc.IsChecked = false;
            reportView.BtnSelectXm.IsChecked = false;
            reportView.BtnAllPages.IsChecked = true;
            reportView.BtnOddPages.IsChecked = false;
            reportView.BtnEvenPages.IsChecked = false;

            // The model is null when no grid row is selected, and it is passed to LoadReport as it
            // is.
            var model = reportView.dg_report.SelectedItem as ReportModel;
            // 采用自定义报告
            reportView.sti.Report = LoadReport(SelectedSection.PropertyInfo, model, true);
        }

        // [指令]选择多份报告
        public void BtnSelectGc_Click()
        {
            if (SelectedSection == null)
            {
                MessageBox.Show("请先选择报告部位!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // A selected section alone is not enough; HasReportsForSection must also confirm there
            // is something to generate.
            if (!HasReportsForSection(SelectedSection))
            {
                MessageBox.Show("请至少选择一个报告部位！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // The mode and page buttons are set before generation starts, the same way as in list
            // mode.
            reportView.BtnSelectRp.IsChecked = false;
            reportView.BtnSelectGc.IsChecked = true;
            reportView.BtnSelectXm.IsChecked = false;
            reportView.BtnAllPages.IsChecked = true;
            reportView.BtnOddPages.IsChecked = false;
            reportView.BtnEvenPages.IsChecked = false;

            // This report is loaded and cleared but not passed on below. ExportToFileHasGCNeed works from
            // the section and report lists.
            var mrt = new StiReport();
            mrt.LoadDocument(System.IO.Path.Combine(DirHelper.DataDir, "Report.mrt"));
            mrt.RenderedPages.Clear();

            // 清单列表
            var cldlist = _reportlist.Where(a => a.IsChecked && a.ReportLevel == 1).ToList();

            // 模型列表
            List<ReportSectionModel> xmlist = new List<ReportSectionModel>() { SelectedSection };

            // 递归生成报告
            ExportToFileHasGCNeed(xmlist, cldlist, 1, 0, 0, "");
        }

        // 展示进度条
        public static void ShowProcess(List<string> _ListReportAll = null)
        {
            // The runner is created with the list and started on its own thread. WPF requires the
            // STA apartment on any thread that creates windows. The method returns right after
            // Start without waiting for the dialog.
            Thread thread = new Thread(new ProcessRunner { _ListReportAll = _ListReportAll }.ShowExportDialog);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Priority = ThreadPriority.Highest; // 并指定优先级
            thread.Start(); // 线程开始工作		
        }
    }
}
