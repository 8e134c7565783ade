/*
 * Handles the report screen's design and setup actions: it saves two checkbox options and an INI
 * flag, opens a report in a designer, and copies a composite report into a user-defined one.
 * BtnReportDesign is the entry point. For composite reports it may first call CreateCustomReport,
 * which copies the report file, registers the copy in AllReport.xml, rebuilds the tree and
 * repoints _SelItem; the report at _SelItem is then opened in the Stimulsoft designer. After a
 * design, the rendered-report cache entry keyed by the section's GcGuid plus the report guid is
 * removed, and the grid selection is cleared and set again. MergeReportFiles separately writes a
 * control list built from default_control.xml and the composite report files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows;
using Newtonsoft.Json.Linq;
using Caliburn.Micro;
using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.Excel;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ReportViewModel : ModelBase, IDisposable
    {
        public void SetOnlyPageHeader()
        {
            // The option is taken from chkDelEmpty. An indeterminate (null) state counts as false.
            // Only this one key is persisted, so other user settings are not rewritten.
            GlobalZaoJia.gSet.UserDef.Basic.IsOnlyPageHeader = reportView.chkDelEmpty.IsChecked ?? false;
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsOnlyPageHeader");
        }

        public void SetAutoRows()
        {
            // The same pattern as above: a null check state is stored as false, and just the
            // IsImproveSizeRow key is saved.
            GlobalZaoJia.gSet.UserDef.Basic.IsImproveSizeRow = reportView.chkAutoRows.IsChecked ?? false;
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsImproveSizeRow");
        }

        private void MergeReportFiles()
        {
            string fileDefaultCtrl = DirHelper.DataDir + @"rpt\default_control.xml";
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fileDefaultCtrl);

            XmlNodeList ctrlNodes = xmlDoc.SelectNodes("Reports/Report");
            if (null == ctrlNodes)
                return;

            string sHTMPath = "";
            // Only Report nodes with no children are taken. The list is copied with ToList first
            // so that nodes can be removed from the document inside the loop.
            foreach (XmlNode tNode in ctrlNodes.Cast<XmlNode>().Where(p => p.ChildNodes.Count == 0).ToList())
            {
                XmlNode theNode = tNode;
                List<XmlNode> ctrlList = new List<XmlNode>();
                foreach (XmlNode cNode in theNode.ChildNodes)
                {
                    ctrlList.Add(cNode);
                }
                ctrlList.ForEach(childNode => theNode.RemoveChild(childNode));

                // The IsComplex attribute must be present. Its value is compared
                // case-insensitively, so "True" and "TRUE" both select the composite branch.
                if (theNode.Attributes["IsComplex"].Value.ToLower() == "true")
                {
                    sHTMPath = DirHelper.DataDir + @"rpt\" + theNode.Attributes["ReportPath"].Value;
                    XmlDocument htmDoc = new XmlDocument();
                    htmDoc.XmlResolver = null;
                    htmDoc.Load(sHTMPath);
                    // The composite report file is expected to have a StiSerializer root. Its
                    // ReportName is copied onto the Report node.
                    XmlNode htmCtrlsNode = htmDoc.SelectSingleNode("StiSerializer");
                    if (htmCtrlsNode != null && htmCtrlsNode.Attributes != null)
                    {
                        (theNode as XmlElement).SetAttribute("ReportName", htmCtrlsNode.Attributes["ReportName"].Value);
                        foreach (XmlNode cNode in htmCtrlsNode.ChildNodes)
                        {
                            // Only Ctrl children are used. Each one must carry all nine attributes
                            // read below, or reading a missing one fails.
                            if (cNode.Name != "Ctrl") continue;

                            // The new element is created by xmlDoc, not htmDoc, because a node can
                            // only be appended to the document that owns it.
                            var ctrl = xmlDoc.CreateElement("Ctrl");
                            theNode.AppendChild(ctrl); //--目前先全部用插入节点方式，效率会底一些，只是加载配置时需要用到

                            ctrl.SetAttribute("Id", cNode.Attributes["Id"].Value);
                            ctrl.SetAttribute("ReportName", cNode.Attributes["ReportName"].Value);
                            ctrl.SetAttribute("ReportText", cNode.Attributes["ReportText"].Value);
                            ctrl.SetAttribute("ExcelSheetValue", cNode.Attributes["ExcelSheetValue"].Value);
                            ctrl.SetAttribute("CellLocationTable", cNode.Attributes["CellLocationTable"].Value);
                            ctrl.SetAttribute("DataValueText", cNode.Attributes["DataValueText"].Value);
                            ctrl.SetAttribute("DataStoreName", cNode.Attributes["DataStoreName"].Value);
                            ctrl.SetAttribute("DataRelationName", cNode.Attributes["DataRelationName"].Value);
                            ctrl.SetAttribute("Expression", cNode.Attributes["Expression"].Value);
                        }
                    }
                }
                else
                {
                    // Non-composite entries are dropped, so the saved list holds only composite
                    // reports with their controls.
                    theNode.ParentNode.RemoveChild(theNode); ///不是复合表的移除
                }
            }
            // The result goes to DataDir directly, not to rpt, so the source default_control.xml
            // is left as it was.
            xmlDoc.Save(DirHelper.DataDir + "default_control.xml");
        }
   
        public void BtnReportDesign()
        {
            ReportModel report = reportView.dg_report.SelectedItem as ReportModel;
            // Nothing happens when no row is selected or when the row is a level-0 entry.
            if (report == null || report.ReportLevel == 0)
                return;

            if (report.IsComplex)
            {
                // Reports whose Note equals Res.CZZT_GCYS skip the copy step and open their
                // existing file directly.
                if (_SelItem.Note != Res.CZZT_GCYS) //如果是用户自定的不更改自定义报表内容
                {
                    MessageBoxResult result = MessageBox.Show("Do you want to change side of the report?", "Tips", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result != MessageBoxResult.Yes)
                        return;

                    //选择要替换的项目报表
                    frmSelZdyPath frm = new frmSelZdyPath()
                    {
                        PathCombo =
                        {
                            ItemsSource = _reportlist.Where(x => x.ReportLevel == 1).Select(p=>p.ReportName),
                            SelectedIndex=0
                        }
                    };
                    frm.Owner = reportView;
                    // Cancelling the picker stops before any file or XML is changed.
                    if (frm.ShowDialog() == false) return;

                    string selName = frm.PathCombo.SelectedItem.ToString();
                    // This may replace _SelItem with the newly created copy, so the designer below
                    // opens the copy and not the original.
                    CreateCustomReport(selName);
                }
                Stimulsoft.Report.StiReport complexReport = new Stimulsoft.Report.StiReport();
                complexReport.Load(DirHelper.DataDir + _SelItem.ReportPath);
                complexReport.Design();

                //将重新生成
                renderedReports.Remove(SelectedSection.PropertyInfo.GcGuid + _SelItem.ReportGuid);
                int SelIndex = _reportlist.IndexOf(_SelItem);
                // Selecting -1 first clears the selection, so selecting the same index again is a
                // real selection change.
                reportView.dg_report.Select(-1, reportView.dg_report.Selection.Column);
                reportView.dg_report.Select(SelIndex, reportView.dg_report.Selection.Column, true);
            }
            else
            {
                var designView = new ReportDesignView(_reportlist, report, ProjectData);
                designView.Owner = reportView;
                designView.ShowDialog();
                // The dialog returns the guid of the report it changed. An empty value means
                // nothing was changed.
                RefreshAfterDesign(report, designView.m_strReportGuid_Return);
            }
        }

        private void RefreshAfterDesign(ReportModel sel, string _strReportGuid_Return, bool forceChg = false)
        {
            // An empty guid means the design dialog changed nothing, so the tree and cache are
            // left alone.
            if (!string.IsNullOrEmpty(_strReportGuid_Return)) //如果有做过更改操作
            {
                RebuildReportTree(false, "");
                if (sel != null)
                {
                    if (SelectedSection.PropertyInfo != null)//先列前的报表单元移除
                        renderedReports.Remove(SelectedSection.PropertyInfo.GcGuid + sel.ReportGuid);

                    // A different guid means the dialog produced or chose another report. The
                    // viewer is then loaded with that report while the grid row of sel stays
                    // selected.
                    if (sel.ReportGuid != _strReportGuid_Return)
                    {
                        //获得选中报表的组
                        var SelRow= reportView.dg_report.Rows.FirstOrDefault(x => x.DataItem ==sel);
                        if (SelRow != null)
                        {
                            //设置选择
                            reportView.dg_report.Select(SelRow.Index, reportView.dg_report.Selection.Column, true);

                            // First throws if no report in the rebuilt list has the returned guid.
                            ReportModel orgRp = _reportlist.First(p => p.ReportGuid == _strReportGuid_Return);
                            if (orgRp != null)
                                reportView.sti.Report = LoadReport(SelectedSection.PropertyInfo, orgRp, true);
                        }

                    }
                }
                // After the rebuild, the first visible row is expanded and reselected. Deselecting
                // first makes the selection register as a change.
                var firstrow = reportView.dg_report.Rows.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);
                if (firstrow != null)
                {
                    var firstRow = reportView.dg_report.Rows.FirstOrDefault(x => x != null && x.Index == firstrow.Index);
                    if (firstRow != null)
                    {
                        (firstRow as GroupRow).IsCollapsed = false;//保证 可见的
                    }
                    reportView.dg_report.Select(-1, reportView.dg_report.Selection.Column);
                    reportView.dg_report.Select(firstrow.Index, reportView.dg_report.Selection.Column, true);

                }
            }
        }

        private void CreateCustomReport(string selName)
        {
            string strZdyReportGuid = string.Empty;
            // The prompt is filled with the current report's name. The answer becomes the
            // ReportName of the copy.
            string strInput = InputBox.ShowInputBox("Report Name:", "Tips", _SelItem.ReportName);

            string sFileAllReport = Path.Combine(DirHelper.DataDir, "AllReport.xml");
            XmlHelper xmlAllReport = new XmlHelper(sFileAllReport, false);

            string sFilePathReport = Path.Combine(DirHelper.DataDir, "AllReport.xml");
            // Both helpers open AllReport.xml. The source node is read through the second helper
            // and its imported copy is written into the first, which is the only one saved.
            XmlHelper xmlPathReport = new XmlHelper(sFilePathReport, false);

            strZdyReportGuid = String.Empty;
            // The names and the guid are matched as quoted text in the XPath.
            XmlElement xmlNodeAllReport = xmlAllReport.GetNode("//Project[@Name='" + selName + "']/ReportNode") as XmlElement;
            // The source is the Report with the selected guid under its parent project. The target
            // is the ReportNode of the project chosen in the picker.
            XmlElement xmlNodePathRepot = xmlPathReport.GetNode("//Project[@Name='" + _SelItem.ParentName + "']/Report[@ReportGuid='" + _SelItem.ReportGuid + "']") as XmlElement;

            if (xmlNodeAllReport != null && xmlNodePathRepot != null)
            {
                //新的“自定义报表模板html文件路径及文件名”(存入XML数据库的路径写法)
                string strReportPath = DirHelper.DataDir+"rpt\\" + _SelItem.ReportPath;

                // This is a 17-digit timestamp down to milliseconds. It names the copied file and
                // prefixes the new guid, so repeated copies get distinct names.
                string sDtPattern = string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now);
                string sSubDir = "CreateCountReport";
                string sNewDir = Path.Combine(DirHelper.DataDir, "rpt", sSubDir);
                if (!Directory.Exists(sNewDir))
                {
                    Directory.CreateDirectory(sNewDir);
                }

                // sAddPath is stored relative to rpt in the form
                // \CreateCountReport\<timestamp><ext>, keeping the original file's extension.
                sNewDir = "\\" + sSubDir;
                string sAddPath = sNewDir + "\\" + sDtPattern + Path.GetExtension(strReportPath);
                string sFullPath = DirHelper.DataDir + "rpt\\" + sAddPath;

                // An existing file with the same name is overwritten.
                File.Copy(strReportPath, sFullPath, true);

                strZdyReportGuid = sDtPattern + "-" + _SelItem.ReportGuid;

                xmlNodePathRepot.SetAttribute("ReportName", strInput);
                xmlNodePathRepot.SetAttribute("Czzt", _SelItem.Note);
                xmlNodePathRepot.SetAttribute("ReportPath", sAddPath);
                // These attributes are set on the source node of the unsaved helper. The deep
                // import below carries them into the saved document.
                xmlNodePathRepot.SetAttribute("ReportGuid", strZdyReportGuid);

                XmlNode nodeNew = xmlNodeAllReport.OwnerDocument.ImportNode(xmlNodePathRepot, true);
                xmlNodeAllReport.AppendChild(nodeNew);
            }

            // The file is saved and the tree rebuilt even when either node was not found. In that
            // case strZdyReportGuid stays empty and _SelItem is not changed.
            xmlAllReport.save(false);
            xmlAllReport = null;

            RebuildReportTree(false, selName);

            if (!string.IsNullOrEmpty(strZdyReportGuid))
            {
                _SelItem = _reportlist.FirstOrDefault(p => p.ReportGuid == strZdyReportGuid);
            }
        }

        public void SetSyncSet()
        {
            string sectionName = "SetIni特殊";
            string section2Name = "创建出量报表";
            // The stored value is the inverse of the checkbox. Checked writes "False", unchecked
            // writes "True", and an indeterminate state writes an empty string, because a null
            // bool? formats as "".
            bool? IniSetBool =!reportView.ChkSyncCreatReport.IsChecked;
            DllAPIHelp.WritePrivateProfileString(sectionName, section2Name, IniSetBool.ToString(), AppDomain.CurrentDomain.BaseDirectory + PubLib.Common.Res.File_SpecialCfg);
        }

        private bool IsRootReportRow(Row row)
        {
            GroupRow groupRow = row as GroupRow;
            ReportModel report = row.DataItem as ReportModel;
            // True only for a level-0 group row bound to a ReportModel whose Note differs from the
            // Section/Key value of the first entry in gGcList.
            return report != null && groupRow != null && groupRow.Level == 0
                && report.Note != ProjectData.gGcList[0].GetValue("Section", "Key");
        }

        private bool IsCurrentReport(ReportModel report)
        {
            // Compares against the Tag of the report in the viewer. A report must be loaded and
            // its Tag set, or this call throws.
            return report.ReportGuid == reportView.sti.Report.Tag.ToString();
        }
    }
}
