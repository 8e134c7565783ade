/*
 * Runs a page-setup dialog for reports. It fills the paper, orientation and margin controls from
 * one ReportModel and, on confirm, writes the choice back to a parameter XML file under the data
 * directory. With the apply-to-all box unchecked, only the selected report's node and its
 * in-memory ReportSet are updated, its cached render is dropped, and it is reloaded into the
 * viewer. With the box checked and confirmed, every report node in the file is rewritten, the
 * report list is rebuilt, some top-level groups are collapsed and the whole render cache is
 * cleared. Both paths address XML attributes by position, so attribute order in each node is part
 * of the file format.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Reports;
using Stimulsoft.Report;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.IO;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using C1.WPF.FlexGrid;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportPageSetView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportPageSetView : RibbonWindow
    {
        /// <summary>
        /// The report being edited. It supplies the initial control values and the
        /// ParentName/ReportGuid pair used to find its XML node and its list entry.
        /// </summary>
        readonly ReportModel report;
        readonly ReportView reportView;
        /// <summary>
        /// Taken from the ReportView's DataContext after the controls are filled; it is null if
        /// that context is not a ReportViewModel.
        /// </summary>
        readonly ReportViewModel reportVM;
        public ReportPageSetView(ReportView view,ReportModel sel)
        {
            this.reportView = view;
            this.report = sel;
            InitializeComponent();
            // txt_init reads only the report, so it can run before reportVM is assigned; the click
            // handlers need reportVM to be set.
            txt_init();
            reportVM=this.reportView.DataContext as ReportViewModel;

        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            if (ckAll.IsChecked == true)
            {
                if (System.Windows.MessageBox.Show("确定要将所有表格都改为此纸张大小？", "提示", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
                {
                    change_param_xml();
                    mdy_paramset_xml();
                    // The list was just rebuilt, so the entry is looked up again by ParentName and
                    // ReportGuid; First throws if no entry matches.
                    var q = reportVM._reportlist.First(a => a.ParentName == report.ParentName && a.ReportGuid == report.ReportGuid);
                    this.reportView.dg_report.Select(reportVM._reportlist.IndexOf(q), 1);
                }
                else
                {
                    // Cancel returns before Close, so the dialog stays open and nothing is
                    // written.
                    return;
                }
            }
            else
            {
                // Single-report path: the file and the model are saved first so the rerender below
                // picks up the new values.
                Save_Param_Xml();
                RerenderCurrentRpt(this.report);
            }
            this.Close();
        }



        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        void txt_init()
        {
            left.Value = report.ReportSet.MarginLeft;
            right.Value = report.ReportSet.MarginRight;
            top.Value = report.ReportSet.MarginTop;
            bottom.Value = report.ReportSet.MarginBottom;
            // Orientation 1 checks rdVer, which is saved as 纵向; any other value, including the 2
            // written for 横向, checks rdHor.
            if (report.ReportSet.Orientation == 1)
                rdVer.IsChecked = true;
            else
                rdHor.IsChecked = true;
            cbPaper.SelectedValue = report.ReportSet.PageSize;

        }

        private void Save_Param_Xml()
        {
            // Both save paths open the same parameter file, built from DataDir and the TBX_Param
            // resource, and save it back to the same path.
            string dir = System.IO.Path.Combine(DirHelper.DataDir, Properties.Resources.TBX_Param);
            ReportXmlHelper xh = new ReportXmlHelper(dir,false);

            // The node is found by a path built from ParentName and ReportGuid; if it is missing,
            // nothing is changed but the file is still saved.
            XmlNode node = xh.doc.SelectSingleNode("/Params/" + report.ParentName + "/" + report.ReportGuid + "");
            var q = reportVM._reportlist.First(a => a.ParentName == report.ParentName && a.ReportGuid == report.ReportGuid);
            if (node != null && node.Attributes != null)
            {
                // Attributes are addressed by index: 2 paper name, 3 orientation text, 4 width, 5
                // height, and 6 to 9 the top, bottom, left and right margins. Each change is
                // mirrored into the list entry q so the in-memory model matches the file.
                node.Attributes[2].Value = cbPaper.SelectedValue.ToString();
                q.ReportSet.PageSize = cbPaper.SelectedValue.ToString();
                node.Attributes[3].Value = (rdVer.IsChecked == true) ? "纵向" : "横向";
                q.ReportSet.Orientation = (rdVer.IsChecked == true) ? 1 : 2;
                // Maps the paper name to fixed centimetre sizes. For example, A4 gives the
                // attributes "21.0cm" and "29.7cm" and the model values 21 and 29.7, whatever the
                // orientation. An unlisted name leaves width and height as they were.
                switch (cbPaper.SelectedValue.ToString())
                {
                    case "A3":
                        node.Attributes[4].Value = "29.7cm";
                        node.Attributes[5].Value = "42.0cm";
                        q.ReportSet.PageWidth = 29.7;
                        q.ReportSet.PageHeight = 42;
                        break;
                    case "A4":
                        node.Attributes[4].Value = "21.0cm";
                        node.Attributes[5].Value = "29.7cm";
                        q.ReportSet.PageWidth = 21;
                        q.ReportSet.PageHeight = 29.7;
                        break;
                    case "管线预算书":
                        node.Attributes[4].Value = "25.7cm";
                        node.Attributes[5].Value = "36.4cm";
                        q.ReportSet.PageWidth = 25.7;
                        q.ReportSet.PageHeight = 36.4;
                        break;
                    case "管径预算书":
                        node.Attributes[4].Value = "17.6cm";
                        node.Attributes[5].Value = "25.0cm";
                        q.ReportSet.PageWidth = 17.6;
                        q.ReportSet.PageHeight = 25;
                        break;
                    case "竖井预算书":
                        node.Attributes[4].Value = "27.0cm";
                        node.Attributes[5].Value = "39.0cm";
                        q.ReportSet.PageWidth = 27;
                        q.ReportSet.PageHeight = 39;
                        break;
                    case "小建安费预算书":
                        node.Attributes[4].Value = "19.5cm";
                        node.Attributes[5].Value = "27.0cm";
                        q.ReportSet.PageWidth = 19.5;
                        q.ReportSet.PageHeight = 27;
                        break;
                    case "批量管线设计":
                        node.Attributes[4].Value = "13.5cm";
                        node.Attributes[5].Value = "19.5cm";
                        q.ReportSet.PageWidth = 13.5;
                        q.ReportSet.PageHeight = 19.5;
                        break;

                    default:
                        //暂时没有分类
                        break;
                }
                node.Attributes[6].Value = top.Value.ToString();
                node.Attributes[7].Value = bottom.Value.ToString();
                node.Attributes[8].Value = left.Value.ToString();
                node.Attributes[9].Value = right.Value.ToString();

                // The model takes 0 for a margin box with no value, while the XML gets the string
                // form of the control value.
                q.ReportSet.MarginTop = top.Value??0;
                q.ReportSet.MarginBottom = bottom.Value??0;
                q.ReportSet.MarginLeft = left.Value??0;
                q.ReportSet.MarginRight = right.Value??0;
            }
            xh.doc.Save(dir);
        }

        // 根据选择的纸张改变所有表格的纸张大小和页面边距的值，并保存到配置文件中
        private void change_param_xml()
        {
            string dir = System.IO.Path.Combine(DirHelper.DataDir, Properties.Resources.TBX_Param);
            ReportXmlHelper xh = new ReportXmlHelper(dir,false);
            XmlNodeList nodes = xh.doc.SelectNodes("/Params/*/*");
            if (nodes == null) return;
            var q = from XmlNode node in nodes
                    where node != null
                    select node;
            foreach (XmlNode node in q)
            {
                if (node.Attributes != null)
                {
                    node.Attributes[2].Value = cbPaper.SelectedValue.ToString();
                    node.Attributes[3].Value = (rdVer.IsChecked == true) ? "纵向" : "横向";
                    switch (cbPaper.SelectedValue.ToString())
                    {
                        case "A3":
                            node.Attributes[4].Value = "29.7cm";
                            node.Attributes[5].Value = "42.0cm";
                            break;
                        case "A4":
                            node.Attributes[4].Value = "21.0cm";
                            node.Attributes[5].Value = "29.7cm";
                            break;
                        case "管线预算书":
                            node.Attributes[4].Value = "25.7cm";
                            node.Attributes[5].Value = "36.4cm";
                            break;
                        case "管径预算书":
                            node.Attributes[4].Value = "17.6cm";
                            node.Attributes[5].Value = "25.0cm";
                            break;
                        case "竖井预算书":
                            node.Attributes[4].Value = "27.0cm";
                            node.Attributes[5].Value = "39.0cm";
                            break;
                        case "小建安费预算书":
                            node.Attributes[4].Value = "19.5cm";
                            node.Attributes[5].Value = "27.0cm";
                            break;
                        case "批量管线设计":
                            node.Attributes[4].Value = "13.5cm";
                            node.Attributes[5].Value = "19.5cm";
                            break;

                        default:
                            //暂时没有分类
                            break;
                    }
                    node.Attributes[6].Value = top.Value.ToString();
                    node.Attributes[7].Value = bottom.Value.ToString();
                    node.Attributes[8].Value = left.Value.ToString();
                    node.Attributes[9].Value = right.Value.ToString();
                }
            }
            xh.doc.Save(dir);

        }

        private void mdy_paramset_xml()

        {
            // The list is cleared and refilled from GetReportTree rather than patched entry by
            // entry, because change_param_xml altered every report.
            reportView.vm._reportlist.Clear();
            reportView.vm._reportlist.AddRange(reportView.vm.GetReportTree());

            // Picks top-level group rows whose ReportModel Note differs from the active project's
            // first gGcList value for DB_GC_BGtype/txt_czzt; only these groups are collapsed.
            var groups = reportView.dg_report.Rows.
                        Where(h => h.DataItem is ReportModel && h is GroupRow && (h as GroupRow).Level == 0 && (h.DataItem as ReportModel).Note != Models.GlobalZaoJia.gActiveXm.gGcList[0].GetValue("DB_GC_BGtype", "txt_czzt"));
            foreach (GroupRow group in
                groups.OfType<GroupRow>())
                group.IsCollapsed = true;
            //全部折叠 
            reportVM.renderedReports.Clear();
            //全部改为未经渲染状态
        }
        /// <summary>
        /// 重新渲染当前选中的报告
        /// </summary>
        private void RerenderCurrentRpt(ReportModel report)
        {
            //清除已渲染的报告
            if (reportView.vm.SelectedSection.Dwgc != null)
                this.reportVM.renderedReports.Remove(reportView.vm.SelectedSection.Dwgc.GcGuid + report.ReportGuid);
            // Re-fetches the list entry that Save_Param_Xml updated, so the reload uses the new
            // ReportSet. The cache key removed above is Dwgc.GcGuid concatenated with ReportGuid.
            var q = this.reportVM._reportlist.First(a => a.ParentName == report.ParentName && a.ReportGuid == report.ReportGuid);
            // LoadReport receives the selected section's Dwgc even when it is null, and its result
            // replaces the viewer's current report.
            this.reportView.sti.Report = this.reportVM.LoadReport(this.reportView.vm.SelectedSection.Dwgc, q,true);//直接动用vm中方法
        }
    }
}
