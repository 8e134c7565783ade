/*
 * Edits the page settings of one report in a ribbon dialog, either for that report alone or for
 * every report at once. The constructor binds a ReportSetViewModel built from the selected report
 * and decides which controls stay enabled. On OK, the single path writes the edited fonts and
 * layout to that report's entries in reportstyle.xml and mirrors them onto the matching in-memory
 * ReportModel, then reloads the report into the owning ReportView's viewer. The unified path
 * rewrites every report entry in the file, optionally rewrites year flags in each template, and
 * then rebuilds the owning view's report list. In both paths, chkCurrentPeriod.IsEnabled decides
 * whether any template file is touched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Windows.Input;
using System.IO;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ReportSetView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportSetView : RibbonWindow
    {
        /// <summary>
        /// Report selected when the dialog opened; its ParentName and ReportGuid together are the
        /// key used to find its element in reportstyle.xml and its entry in the owning view's
        /// report list.
        /// </summary>
        private readonly ReportModel _report; //报表信息
        /// <summary>
        /// Owning report view whose report list, grid (dg_report), viewer (sti) and rendered-report
        /// record are updated after a save.
        /// </summary>
        private readonly ReportView _view;
        /// <summary>
        /// View model set as DataContext; the XAML edits its font and layout properties, and the
        /// save methods read them back from here.
        /// </summary>
        private readonly ReportSetViewModel vms;

        public ReportSetView(ReportView _view, ReportModel selReport)
        {
            InitializeComponent();
            this._view = _view;
            _report = selReport;
            vms = new ReportSetViewModel(selReport);
            this.DataContext = vms;
            // Template file for the selected report: data directory, then the Templet folder, then
            // the report's own relative ReportPath; it is read only when the report is not
            // complex.
            var reportPath = DirHelper.DataDir + @"\Templet\" + selReport.ReportPath;
            // When the version's IntSoft value is 2, the six hint labels all get the same fixed
            // text instead of what the XAML defines.
            if (GlobalZaoJia.gSet.Version.IntSoft == 2)
            {
                hintText1.Text = "国贸";
                hintText2.Text = "国贸";
                hintText3.Text = "国贸";
                hintText4.Text = "国贸";
                hintText5.Text = "国贸";
                hintText6.Text = "国贸";
            }
            // Complex reports get every option group disabled, including chkCurrentPeriod; because
            // both save methods return early when that checkbox is disabled, no template file is
            // rewritten for them.
            if (selReport.IsComplex)
            {
                groupOptions.IsEnabled = false;
                stack1.IsEnabled = false;
                stack2.IsEnabled = false;
                stack3.IsEnabled = false;
                stack4.IsEnabled = false;
                stack5.IsEnabled = false;
                stack6.IsEnabled = false;
                stack7.IsEnabled = false;
                chkCurrentPeriod.IsEnabled = false;
                chkym.IsEnabled = false;
                ckAll.IsEnabled = false;
                chkMaker.IsEnabled = false;
            }
            else
            {
                // ReportData loads the template so its header flags can be read from
                // _columnHashtable; each flag counts as set only when its text, lower-cased,
                // equals "true".
                var rd = new ReportData();
                rd.GetXmlData(reportPath);
                if (rd._columnHashtable["isyearreport"].ToString().ToLower() == "true")
                {
                    // For year reports, the "own page" option starts from the template's benyear
                    // flag, so reopening the dialog shows the last saved choice.
                    vms.IsOwnPage = rd._columnHashtable["benyear"].ToString().ToLower() == "true";
                }
                else
                {
                    // A report that is not a year report has no benyear flag to edit, so the
                    // checkbox is disabled; this also makes the save methods skip their
                    // template-file step.
                    chkCurrentPeriod.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 保存页面设置
        /// </summary>
        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            //统一设置
            if (ckAll.IsChecked == true)
            {
                // Unified settings overwrite every report, so the user must confirm; choosing
                // Cancel returns without closing, which leaves the dialog open with its edits
                // intact.
                if (MessageBox.Show("你确定把所有报表的页面设置统一吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                {
                    // The order matters: the file is rewritten first, then SetApplyReportSet
                    // clears and refills the list, and only after that can the current report be
                    // found again in the new list and selected.
                    wZaoJiaReport();
                    SetApplyReportSet();
                    // The list holds new objects after the rebuild, so the current report is found
                    // again by ParentName plus ReportGuid, and its index in the list is used as
                    // the row to select in dg_report (column argument 1).
                    ReportModel t = _view.vm._reportlist.First(a => a.ParentName == _report.ParentName && a.ReportGuid == _report.ReportGuid);
                    _view.dg_report.Select(_view.vm._reportlist.IndexOf(t), 1);
                }
                else
                {
                    return;
                }
            }
            else
            {
                // The file and the in-memory model are updated first, so the reload that follows
                // renders the report with the new fonts and layout.
                SetZaoJiaReport();
                SetZaoJiaReport(_report);
            }
            // Reached after a confirmed unified save or after a single save; the cancelled unified
            // case has already returned.
            this.Close();
        }

        //取消界面设置
        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything, so edits held only in vms are discarded.
            this.Close();
        }

        /************************************单一设置***********************************************/
        private void SetZaoJiaReport()
        {
            // Style file shared by all reports, holding one report element per report, each with
            // font children and a reportset child.
            string reportStylePath = Path.Combine(DirHelper.DataDir, "reportstyle.xml");
            var doc = new ReportXmlHelper(reportStylePath, false);
            // Finds this report's element by matching both the parent and guid attributes; the two
            // key values are joined straight into the XPath text.
            XmlNode node = doc.doc.SelectSingleNode(@"//root/report[@parent='" + _report.ParentName + "' and @guid='" + _report.ReportGuid + "']");
            // The matching in-memory model is updated along with the XML, so the reload that
            // follows shows the new style without reading the file again.
            ReportModel t = _view.vm._reportlist.First(a => a.ParentName == _report.ParentName && a.ReportGuid == _report.ReportGuid);


            // If no element matches, the font step is skipped, but the reportset query below still
            // runs and the file is still saved.
            if (node != null)
            {
                // Each child element is matched by its name and unknown names are ignored; for
                // each font, name and size are written as text and the flags as lower-case
                // booleans (Bold true becomes "true"), then the same font object is assigned onto
                // the model.
                foreach (XmlNode node1 in node.ChildNodes)
                {
                    if (node1.Attributes != null)
                        switch (node1.Name)
                        {
                            case "bigtitlefont":
                                node1.Attributes["name"].Value = vms.BigTitleFont.Name;
                                node1.Attributes["size"].Value = vms.BigTitleFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.BigTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.BigTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BigTitleFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.BigTitleFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.BigTitleFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BigTitleFont.Underline.ToString().ToLower();
                                t.Fonts.BigTitleFont = vms.BigTitleFont;
                                break;
                            case "smalltitlefont":
                                node1.Attributes["name"].Value = vms.SmallTitleFont.Name;
                                node1.Attributes["size"].Value = vms.SmallTitleFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.SmallTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.SmallTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SmallTitleFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.SmallTitleFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.SmallTitleFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SmallTitleFont.Underline.ToString().ToLower();
                                t.Fonts.SmallTitleFont = vms.SmallTitleFont;
                                break;
                            case "headerfont":
                                node1.Attributes["name"].Value = vms.HeaderFont.Name;
                                node1.Attributes["size"].Value = vms.HeaderFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.HeaderFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.HeaderFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.HeaderFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.HeaderFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.HeaderFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.HeaderFont.Underline.ToString().ToLower();
                                t.Fonts.HeaderFont = vms.HeaderFont;
                                break;
                            case "bodyfont":
                                node1.Attributes["name"].Value = vms.BodyFont.Name;
                                node1.Attributes["size"].Value = vms.BodyFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.BodyFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.BodyFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BodyFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.BodyFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.BodyFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BodyFont.Underline.ToString().ToLower();
                                t.Fonts.BodyFont = vms.BodyFont;
                                break;
                            // The element name is matched literally as "sofhnamefont", so it must
                            // stay spelled the same way in reportstyle.xml.
                            case "sofhnamefont":
                                node1.Attributes["name"].Value = vms.SoftNameFont.Name;
                                node1.Attributes["size"].Value = vms.SoftNameFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.SoftNameFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.SoftNameFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SoftNameFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.SoftNameFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.SoftNameFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SoftNameFont.Underline.ToString().ToLower();
                                t.Fonts.SoftNameFont = vms.SoftNameFont;
                                break;
                            case "pagefooterfont":
                                node1.Attributes["name"].Value = vms.PageFooterFont.Name;
                                node1.Attributes["size"].Value = vms.PageFooterFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.PageFooterFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.PageFooterFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.PageFooterFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.PageFooterFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.PageFooterFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.PageFooterFont.Underline.ToString().ToLower();
                                t.Fonts.PageFooterFont = vms.PageFooterFont;
                                break;
                        }
                }
            }
            // Layout values live on the report's reportset child. Three attribute names differ
            // from the view model names: IsSignature is stored as IsQianzi, IsNote as IsBzr and
            // IsReviewer as IsFhr.
            XmlNode nodereport = doc.doc.SelectSingleNode(@"//root/report[@parent='" + _report.ParentName + "' and @guid='" + _report.ReportGuid + "']/reportset");
            if (nodereport != null)
            {
                if (nodereport.Attributes != null)
                {
                    nodereport.Attributes["RGBHeadbackground"].Value = vms.RGBHeadbackground;
                    nodereport.Attributes["HeadHeight"].Value = vms.HeadHeight.ToString();
                    nodereport.Attributes["RowHeight"].Value = vms.RowHeight.ToString();
                    nodereport.Attributes["BigTitleRowHeight"].Value = vms.BigTitleRowHeight.ToString();
                    nodereport.Attributes["SmallTitleRowHeight"].Value = vms.SmallTitleRowHeight.ToString();
                    nodereport.Attributes["IsFullPage"].Value = vms.IsFullPage.ToString().ToLower();
                    nodereport.Attributes["IsSoftInfo"].Value = vms.IsSoftInfo.ToString().ToLower();
                    nodereport.Attributes["IsDate"].Value = vms.IsDate.ToString().ToLower();
                    nodereport.Attributes["IsQianzi"].Value = vms.IsSignature.ToString().ToLower();
                    nodereport.Attributes["IsBzr"].Value = vms.IsNote.ToString().ToLower();
                    nodereport.Attributes["IsFhr"].Value = vms.IsReviewer.ToString().ToLower();
                    nodereport.Attributes["BorderInnerSize"].Value = vms.BorderInnerSize.ToString();
                    nodereport.Attributes["BorderOuterSize"].Value = vms.BorderOuterSize.ToString();
                    // The same values are copied onto the model's ReportSet so it agrees with what
                    // was just written to the file.
                    t.ReportSet.RGBHeadbackground = vms.RGBHeadbackground;
                    t.ReportSet.HeadHeight = vms.HeadHeight;
                    t.ReportSet.RowHeight = vms.RowHeight;
                    t.ReportSet.BigTitleRowHeight = vms.BigTitleRowHeight;
                    t.ReportSet.SmallTitleRowHeight = vms.SmallTitleRowHeight;
                    t.ReportSet.IsFullPage = vms.IsFullPage;
                    t.ReportSet.IsSoftInfo = vms.IsSoftInfo;
                    t.ReportSet.IsDate = vms.IsDate;
                    t.ReportSet.IsQianzi = vms.IsSignature;
                    t.ReportSet.IsBzr = vms.IsNote;
                    t.ReportSet.IsFhr = vms.IsReviewer;
                    t.ReportSet.BorderInnerSize = vms.BorderInnerSize;
                    t.ReportSet.BorderOuterSize = vms.BorderOuterSize;
                }
            }
            // The style file is saved before the template step, so style changes persist even if
            // loading the template below throws.
            doc.doc.Save(reportStylePath);

            // Disabled for complex reports and for reports that are not year reports, so those
            // never reach the template rewrite.
            if (!chkCurrentPeriod.IsEnabled) return;
            // The variable is reused to point at this report's template file rather than the style
            // file.
            reportStylePath = DirHelper.DataDir + @"\Templet\" + _report.ReportPath;
            var docxml = new XmlDocument();
            // A null resolver stops the load from fetching any external resources the template
            // refers to.
            docxml.XmlResolver = null;
            docxml.Load(reportStylePath);

            // Selects the report element whose guid attribute is the literal text "@guid@"; the
            // benyear flag is rewritten and the file saved only when isyearreport is "true".
            var yearNode = docxml.SelectSingleNode(@"//report[@guid='@guid@']");
            if (yearNode != null && yearNode.Attributes != null)
                if (yearNode.Attributes["isyearreport"].Value == "true")
                {
                    yearNode.Attributes["benyear"].Value = vms.IsOwnPage ? "true" : "false";
                    docxml.Save(reportStylePath);
                }
            docxml = null;
        }

        /***************************************两个方法实现统一设置功能*************************************/

        private void wZaoJiaReport()
        {
            // Applies the dialog's values to every report element in reportstyle.xml; no in-memory
            // model is updated here, because the caller rebuilds the whole list afterwards through
            // SetApplyReportSet.
            string reportStylePath = Path.Combine(DirHelper.DataDir, "reportstyle.xml");
            var doc = new ReportXmlHelper(reportStylePath, false);
            // Every report element under root is rewritten, whatever its parent or guid.
            XmlNodeList nodes = doc.doc.SelectNodes("//root/report");
            if (nodes == null) return;
            // Uses the same element-name-to-font mapping as the single-report path, repeated for
            // each report.
            foreach (XmlNode node in nodes.Cast<XmlNode>().Where(node => node != null))
            {
                foreach (XmlNode node1 in node.ChildNodes)
                {
                    if (node1.Attributes != null)
                        switch (node1.Name)
                        {
                            case "bigtitlefont":
                                node1.Attributes["name"].Value = vms.BigTitleFont.Name;
                                node1.Attributes["size"].Value = vms.BigTitleFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.BigTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.BigTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BigTitleFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.BigTitleFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.BigTitleFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BigTitleFont.Underline.ToString().ToLower();
                                break;
                            case "smalltitlefont":
                                node1.Attributes["name"].Value = vms.SmallTitleFont.Name;
                                node1.Attributes["size"].Value = vms.SmallTitleFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.SmallTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.SmallTitleFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SmallTitleFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.SmallTitleFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.SmallTitleFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SmallTitleFont.Underline.ToString().ToLower();
                                break;
                            case "headerfont":
                                node1.Attributes["name"].Value = vms.HeaderFont.Name;
                                node1.Attributes["size"].Value = vms.HeaderFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.HeaderFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.HeaderFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.HeaderFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.HeaderFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.HeaderFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.HeaderFont.Underline.ToString().ToLower();
                                break;
                            case "bodyfont":
                                node1.Attributes["name"].Value = vms.BodyFont.Name;
                                node1.Attributes["size"].Value = vms.BodyFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.BodyFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.BodyFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BodyFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.BodyFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.BodyFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.BodyFont.Underline.ToString().ToLower();
                                break;
                            case "sofhnamefont":
                                node1.Attributes["name"].Value = vms.SoftNameFont.Name;
                                node1.Attributes["size"].Value = vms.SoftNameFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.SoftNameFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.SoftNameFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SoftNameFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.SoftNameFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.SoftNameFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.SoftNameFont.Underline.ToString().ToLower();
                                break;
                            case "pagefooterfont":
                                node1.Attributes["name"].Value = vms.PageFooterFont.Name;
                                node1.Attributes["size"].Value = vms.PageFooterFont.Size.ToString();
                                node1.Attributes["bold"].Value = vms.PageFooterFont.Bold.ToString().ToLower();
                                node1.Attributes["bold"].Value = vms.PageFooterFont.Bold.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.PageFooterFont.Underline.ToString().ToLower();
                                node1.Attributes["italic"].Value = vms.PageFooterFont.Italic.ToString().ToLower();
                                node1.Attributes["strikeout"].Value = vms.PageFooterFont.Strikeout.ToString().ToLower();
                                node1.Attributes["underline"].Value = vms.PageFooterFont.Underline.ToString().ToLower();
                                break;
                        }
                }
            }
            // Every reportset element is given the dialog's layout values, with the same renamed
            // attributes (IsQianzi, IsBzr, IsFhr) as in the single path.
            XmlNodeList nodereports = doc.doc.SelectNodes("//root/report/reportset");
            if (nodereports == null) return;
            foreach (XmlNode node in nodereports.Cast<XmlNode>().Where(node => node != null))
            {
                if (node != null)
                {
                    if (node.Attributes != null)
                    {
                        node.Attributes["RGBHeadbackground"].Value = vms.RGBHeadbackground;
                        node.Attributes["RowHeight"].Value = vms.RowHeight.ToString();
                        node.Attributes["BigTitleRowHeight"].Value = vms.BigTitleRowHeight.ToString();
                        node.Attributes["SmallTitleRowHeight"].Value = vms.SmallTitleRowHeight.ToString();
                        node.Attributes["IsFullPage"].Value = vms.IsFullPage.ToString().ToLower();
                        node.Attributes["IsSoftInfo"].Value = vms.IsSoftInfo.ToString().ToLower();
                        node.Attributes["IsDate"].Value = vms.IsDate.ToString().ToLower();
                        node.Attributes["IsQianzi"].Value = vms.IsSignature.ToString().ToLower();
                        node.Attributes["IsBzr"].Value = vms.IsNote.ToString().ToLower();
                        node.Attributes["IsFhr"].Value = vms.IsReviewer.ToString().ToLower();
                        node.Attributes["BorderInnerSize"].Value = vms.BorderInnerSize.ToString();
                        node.Attributes["BorderOuterSize"].Value = vms.BorderOuterSize.ToString();
                    }
                }
            }
            // All style changes are saved before the template pass, so a failure among the
            // templates does not undo them.
            doc.doc.Save(reportStylePath);
            // The gate uses the current report's checkbox, yet when it is enabled the year flag is
            // pushed into every template listed below.
            if (!chkCurrentPeriod.IsEnabled) return;
            try
            {
                // Shows a wait cursor while each template file is loaded and possibly saved in
                // turn.
                Cursor = Cursors.Wait;
                // reportview.xml lists the report tools under view/control/reportgl/tools; each
                // tool whose type, lower-cased, is "report" names a template by its path
                // attribute.
                var reportPath = DirHelper.DataDir + @"\reportview.xml";
                doc = new ReportXmlHelper(reportPath, false);
                XmlNodeList lst = doc.doc.SelectNodes("//view/control/reportgl/tools/tool");
                if (lst == null) return;
                string path = string.Empty;
                foreach (XmlNode nodeb in lst.Cast<XmlNode>().Where(nodeb => nodeb != null))
                {
                    if (nodeb.Attributes != null && nodeb.Attributes["type"].Value.ToLower() == "report")
                    {
                        // Template path is built the same way as in the constructor: data
                        // directory, then Templet, then the tool's relative path.
                        path = DirHelper.DataDir + @"\Templet\" + nodeb.Attributes["path"].Value;
                        var docxml = new XmlDocument();
                        docxml.XmlResolver = null;
                        docxml.Load(path);
                        // Same rule as the single path: only templates whose "@guid@" report
                        // element has isyearreport "true" get benyear set from IsOwnPage and are
                        // saved.
                        XmlNode nodexml = docxml.SelectSingleNode("//report[@guid='@guid@']");
                        if (nodexml != null && nodexml.Attributes != null)
                            if (nodexml.Attributes["isyearreport"].Value == "true")
                            {
                                nodexml.Attributes["benyear"].Value = vms.IsOwnPage ? "true" : "false";
                                docxml.Save(path);
                            }
                    }
                }
                Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                // Any exception stops the loop at the failing template and shows its message;
                // templates saved before it keep their change, and the cursor is set back to the
                // arrow.
                MessageBox.Show("程序执行出错：" + ex.Message + ",请联系行星公司！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Cursor = Cursors.Arrow;
            }
            // Sets the cursor back to the arrow after the try block ends without an exception.
            Cursor = Cursors.Arrow;
        }



        /// <summary>
        /// 重置主界面
        /// </summary>
        private void SetApplyReportSet()
        {
            //重置所有报表
            _view.vm._reportlist.Clear();
            // The list is emptied and refilled from GetReportTree so that it holds fresh models;
            // the unified path then looks the current report up again in this new list. The
            // rendered-report record is cleared at the end of this method so no earlier entries
            // remain.
            _view.vm._reportlist.AddRange(_view.vm.GetReportTree());
            // Collapses each level-0 group row of the grid that carries a ReportModel whose Note
            // differs from a value taken from the first project entry in gGcList, looked up with
            // two string-table ids; group rows whose Note matches that value stay expanded.
            foreach (var h in _view.dg_report.Rows.Where(h => h is C1.WPF.FlexGrid.GroupRow).Cast<C1.WPF.FlexGrid.GroupRow>().Where(h => (h.DataItem as ReportModel) != null).Where(h => h.Level == 0).Where(h => (h.DataItem as ReportModel).Note != GlobalZaoJia.gActiveXm.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(14620))))
            {
                h.IsCollapsed = true;
            }
            //清空记录
            _view.vm.renderedReports.Clear();


        }
        /// <summary>
        /// 重置报表
        /// </summary>
        private void SetZaoJiaReport(ReportModel a)
        {
            // The record key joins the selected section's GcGuid with the report guid, so only
            // this report's entry for the current section is removed; when that section (Dwgc) is
            // null nothing is removed.
            if (_view.vm.SelectedSection.Dwgc != null)
                _view.vm.renderedReports.Remove(_view.vm.SelectedSection.Dwgc.GcGuid + a.ReportGuid);
            // The model is looked up through _report's key rather than through the parameter,
            // whose only use is its guid in the removal key above.
            ReportModel t = _view.vm._reportlist.First(c => (c.ParentName == _report.ParentName && c.ReportGuid == _report.ReportGuid));
            // LoadReport receives the section, the model just updated by SetZaoJiaReport and true,
            // and its result replaces the viewer's report so the new style is shown.
            _view.sti.Report = _view.vm.LoadReport(_view.vm.SelectedSection.Dwgc, t, true);
        }
    }
}
