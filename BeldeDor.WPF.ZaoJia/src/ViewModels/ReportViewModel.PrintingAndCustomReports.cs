/*
 * Printing, preview, save/load, custom-template management and list refresh for the report window,
 * as one part of ReportViewModel. The methods share the window held in reportView, whose sti
 * viewer holds the current report and whose dg_section and dg_report grids show projects and
 * reports, plus the fields _reportlist, selreport, SelectedSection, isReady and the
 * renderedReports cache. Single-report printing, preview, save and two-sided printing all work on
 * the report in the viewer, and printing goes through PrintReportDocument. Whole-project and
 * checked-project printing hand the section list and non-disabled reports to
 * ExportToFileHasGCNeed. Copying or deleting a custom template edits 工程信息.xml on disk, then calls
 * RebuildReportTree to reload the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;

using Stimulsoft.Report;
using System.Data;
using System.Runtime.CompilerServices;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;



namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /*
     * 注意事项: 
     *   a. 窗体关闭时需要 Dispose();
     */
    public partial class ReportViewModel : ModelBase, IDisposable
    {
        #region 构造函数 =========================================

        /// <summary>
        /// 读取报表打印配置
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadPrintConfigFlag()
        {
            StringBuilder temp = new StringBuilder(255);
            // Reads one INI key into a 255-character buffer; the empty default means a missing key
            // and an empty value are both seen as an empty string.
            DllAPIHelp.GetPrivateProfileString("报表配置", "打印报表详细", "", temp, 255, AppDomain.CurrentDomain.BaseDirectory + @"\bin32\配置文件.ini");
            if (!string.IsNullOrEmpty(temp.ToString()))
            {
                // Any non-empty value is turned into a flag by StringToBool, so how text such as
                // "0" or "否" maps is decided there.
                return MathExtension.StringToBool(temp.ToString());
            }
            else
            {
                // A missing or empty setting counts as on.
                return true;
            }
        }


        /// <summary>
        /// 单项报表打印
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintSelectRp_Click()
        {
            // isReady is set by PrintSelectGc_Click, PrintSelectXm_Click and PrintTwoFace. The
            // first call made after any of them only clears the flag and prints nothing; the next
            // call prints.
            if (isReady)
            {
                isReady = false;
                return;
            }

            // Prints whatever report the viewer holds at the moment.
            PrintReportDocument(reportView.sti.Report, "");
        }

        /// <summary>
        /// 单个工程所有报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintSelectGc_Click()
        {
            // The flag is set before the check below, so it stays set even when the check fails
            // and the method returns.
            isReady = true;

            if (!HasReportsForSection(SelectedSection))
            {
                System.Windows.MessageBox.Show("请选择工程进行操作！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Reports whose Note is "停用" are treated as disabled and left out of every batch
            // print.
            List<ReportModel> reports = _reportlist.Where(it => it.Note != "停用").ToList();
            // Wraps the single selected section in a list so it goes through the same batch path
            // as the checked-project print.
            List<ReportSectionModel> RsList = new List<ReportSectionModel>() { SelectedSection };

            ExportToFileHasGCNeed(RsList, reports, 3, 0, 0, "");
        }


        /// <summary>
        /// 选定工程报表打印
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintSelectXm_Click()
        {
            // Sets the flag that makes the next PrintSelectRp_Click call return without printing.
            isReady = true;
            try
            {


                StiReport sti = new StiReport();
                sti.LoadDocument(Path.Combine(DirHelper.DataDir, "报表模板.mrt"));
                sti.RenderedPages.Clear();

                // Sections are chosen by their IsChecked state, not by the grid selection.
                List<ReportSectionModel> selectSList = reportSectionList.Where(it => it.IsChecked).ToList();
                List<ReportModel> reports = _reportlist.Where(it => it.Note != "停用").ToList();

                if (!selectSList.Any())
                {
                    System.Windows.MessageBox.Show("请选择要打印的工程！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // This message also appears when reports exist but every one is marked "停用",
                // because the list is counted after filtering.
                if (!reports.Any())
                {
                    System.Windows.MessageBox.Show("请选择要打印的表格！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                ExportToFileHasGCNeed(selectSList, reports, 3, 0, 0, "");
            }
            catch (Exception msg)
            {
                // Any exception from loading or batch export is shown to the user and written to
                // the log, not thrown to the caller.
                System.Windows.MessageBox.Show("错误:--" + msg.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog("错误:--" + msg.Message);
            }
            finally
            {
                // Runs on every exit, including the early returns after the two messages.
                BeldeDor.WPF.ZaoJia.GcDatas.GcFuctionHelper.ReleaseMemory(false);
            }

        }


        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="exportlistBB"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ReportModel> SelectReportsToExport(List<ReportModel> exportlistBB, bool flag = true)
        {
            // The shared Excel-info list is cleared on every call, even when the method returns
            // early and shows no dialog.
            Reports.ReportData.G_ListReportExcelInfo.Clear();
            // With zero or one report there is nothing to choose, so the input list comes back as
            // it is, without a dialog.
            if (exportlistBB.Count <= 1)
                return exportlistBB;
            ZaoJia.Views.ReportXmSelView dpreport = new ZaoJia.Views.ReportXmSelView(reportView, exportlistBB);
            dpreport.Owner = reportView;
            dpreport.ShowDialog();

            // A cancelled dialog gives an empty list, which callers can tell from a real selection
            // by its count.
            if (!dpreport.m_bolOk)
                return new List<ReportModel>();

            return dpreport.vm.Reportlist.ToList();

        }

        /// <summary>
        /// 打印方法
        /// </summary>
        /// <param name="report"> 报表 </param>
        /// <param name="extra"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrintReportDocument(StiReport report, string extra = "")
        {
            // A null report prints nothing and raises no error.
            if (report == null) return;

            // Above 500 rendered pages the viewer is shown first. Answering Yes (cancel) returns
            // without printing. Answering No goes on to print below.
            if (report.RenderedPages.Count > 500)
            {
                // Sets the viewer title only when a compiled report exists, because CompiledReport
                // can be null.
                if (report.CompiledReport != null)
                {
                    report.CompiledReport.ReportName = " 单项报表打印";
                }
                report.Show();
                if (System.Windows.MessageBox.Show("报表内容过多，不能打印！请显示窗口查看。\n是否取消？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    return;
                }
            }
            else
            {
                // A report that is not compiled is saved to a byte array and loaded back into the
                // same object before printing, with the wait cursor shown during the round trip.
                if (!report.IsCompiled)
                {
                    reportView.Cursor = System.Windows.Input.Cursors.Wait;
                    report.LoadDocument(report.SaveDocumentToByteArray());
                    reportView.Cursor = null;
                }
            }


            // The per-user setting picks the WPF print path or the standard one;
            // PrintReportDocument, Printpreview and RenderReportDocument all use the same switch.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsPrintWithWPF)
            {
                report.PrintWithWpf(true);
            }
            else
            {
                report.Print(true);
            }


        }

        /// <summary>
        /// 预览
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Printpreview()
        {
            // Preview is skipped when the viewer holds no report.
            if (reportView.sti.Report == null) return;

            if (reportView.sti.Report.CompiledReport != null)
            {
                reportView.sti.Report.CompiledReport.ReportName = " 单项报表打印";

            }

            if (GlobalZaoJia.gSet.UserDef.Basic.IsPrintWithWPF)
            {
                reportView.sti.Report.ShowWithWpf();
            }
            else
            {
                reportView.sti.Report.Show();
            }

        }
        #endregion

        /// 注： 方法超过 30 行时请添加方法间隔 ////
        #region 数据保存／(数据读取)
        /// <summary>
        /// 保存报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveReport_Click()
        {

            // Uses the WPF SaveFileDialog, whose ShowDialog returns bool?; only an explicit true
            // with a file name saves, and OverwritePrompt asks before replacing an existing file.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Title = "选择文件";
            dlg.Filter = "数据库文件|*.mrt";
            dlg.RestoreDirectory = true;
            dlg.OverwritePrompt = true;

            bool? result = dlg.ShowDialog();

            if (result == true && !string.IsNullOrEmpty(dlg.FileName))
            {

                // Saves the viewer's current report as it is, whether or not it was refreshed.
                reportView.sti.Report.SaveDocument(dlg.FileName);

                System.Windows.MessageBox.Show("报表保存完成！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);


            }


        }

        /// <summary>
        /// 加载报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadReport_Click()
        {
            // Uses the Windows Forms OpenFileDialog, so the result is checked against
            // DialogResult.OK, unlike the bool? check in SaveReport_Click.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "选择文件";
            dlg.Filter = "数据库文件|*.mrt";
            dlg.RestoreDirectory = true;
            dlg.Multiselect = false;

            DialogResult result = dlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dlg.FileName))
            {
                // A new StiReport is built for the file and then put into the viewer, so the
                // report shown before is replaced.
                StiReport rep = new StiReport();
                rep.LoadDocument(dlg.FileName);
                reportView.sti.Report = rep;
                System.Windows.MessageBox.Show("报表加载完成！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }



        }


        #endregion

        /// 注： 方法超过 30 行时请添加方法间隔 ////
        #region  数据刷新
        /// <summary>
        /// 刷新报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshReport()
        {
            // Nothing is refreshed while no report is selected.
            if (selreport == null)
                return;
            // The cache key is the project GcGuid joined to the report's ReportGuid. Removing it
            // makes the load below skip any cached render for this project and report pair.
            // Without PropertyInfo no entry is removed, but the load still runs.
            if (SelectedSection.PropertyInfo != null)
                renderedReports.Remove(SelectedSection.PropertyInfo.GcGuid + selreport.ReportGuid);


            // Type 1 loads at any level; any other type loads only when it equals ReportLevel + 1.
            // For example, at level 1 a type 2 report loads, and a type 3 report is refused with
            // the second message. A mismatched type other than 2 or 3 hits default and still
            // loads.
            if (selreport.Type != 1 && selreport.Type != SelectedSection.ReportLevel + 1)
            {
                switch (selreport.Type.ToString())
                {
                    case "2":
                        ExpMessageBox.Show(reportView, "不可编辑以检查实体的报表。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                        return;

                    case "3":
                        ExpMessageBox.Show(reportView, "不可编辑以计算实体的报表。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                        return;

                    default:
                        break;
                }
            }



            // The freshly loaded report replaces the viewer's report; the meaning of the third
            // argument is left to LoadReport.
            reportView.sti.Report = LoadReport(SelectedSection.PropertyInfo, selreport, true);

        }


        /// <summary>
        /// 设置导出窗口的父窗口
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetParentWnd()
        {
            // Makes the report window the export dialog's owner, so the dialog stays in front of
            // it and closes with it.
            exportDialog.Owner = reportView;
        }
        #endregion

        /// 注： 方法超过 30 行时请添加方法间隔 ////
        #region 界面按钮
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BtnTiShiSet()
        {
            // Opens the prompt-settings dialog as a modal child of the report window.
            BeldeDor.WPF.ZaoJia.Views.ReportTiShiSZ tishiset = new BeldeDor.WPF.ZaoJia.Views.ReportTiShiSZ();
            tishiset.Owner = reportView;
            tishiset.ShowDialog();
        }

        /// <summary>
        /// 关闭按钮触发
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BtnClose()
        {
            reportView.Close();
        }


        /// <summary>
        /// 双击的触发
        /// 1为工程列表
        /// 其它为报表列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DoubleClick(int intLx)
        {
            // 1 means the project grid; any other value means the report grid.
            if (intLx == 1)
            {
                // A negative selection row means nothing is selected, so no row is read.
                if (reportView.dg_section.Selection.Row < 0)
                {
                    return;
                }
                var row1 = reportView.dg_section.Rows[reportView.dg_section.Selection.Row] as C1.WPF.FlexGrid.GroupRow;
                // Only group rows with children toggle; plain rows, and group rows whose cast
                // gives null, are ignored.
                if (row1 != null && row1.HasChildren == true)
                {
                    row1.IsCollapsed = !(row1.IsCollapsed);
                }
            }
            else
            {
                if (reportView.dg_report.Selection.Row < 0)
                {
                    return;
                }
                var row0 = reportView.dg_report.Rows[reportView.dg_report.Selection.Row] as C1.WPF.FlexGrid.GroupRow;

                if (row0 != null && row0.HasChildren == true)
                {
                    row0.IsCollapsed = !(row0.IsCollapsed);
                }

            }

        }

        /// <summary>
        ///保存报表~自定义文件
        /// </summary>
        /// <param name="intlx"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveZdyFile(int intlx)
        {
            // Nothing is copied while no report is selected, or while the selected report is
            // disabled.
            if (selreport == null)
                return;
            if (selreport.Note == "停用")
                return;

            // The user's input becomes the copy's display name; the current report name is offered
            // as the default.
            string strMubanName = InputBox.ShowInputBox("修改报表名称：", "", selreport.ReportName);
            string strLx1 = "";
            // 1, 2 and 3 pick the 模板, 过程 or 修订 group as the copy's destination; any other value
            // leaves the group name empty.
            if (intlx == 1)
            {
                strLx1 = "模板";
            }
            if (intlx == 2)
            {
                strLx1 = "过程";
            }
            if (intlx == 3)
            {
                strLx1 = "修订";
            }

            string path = System.IO.Path.Combine(ZaoJia.Common.Helpers.DirHelper.DataDir, @"工程信息.xml");
            XmlHelper Xml = new XmlHelper(path, false);

            string path1 = System.IO.Path.Combine(ZaoJia.Common.Helpers.DirHelper.DataDir, @"工程信息.xml");
            XmlHelper Xml1 = new XmlHelper(path1, false);

            // nodeLb1 is the destination group in the first instance; nodeLb3, the source report
            // node, is found in a second instance loaded from the same file.
            XmlElement nodeLb1 = Xml.GetNode(@"/root/templates/" + strLx1) as XmlElement;
            XmlElement nodeLb3 = Xml1.GetNode(@"/root/templates/" + selreport.ParentName + @"/child[@_id='" + selreport.ReportGuid + @"']") as XmlElement;

            if (nodeLb1 != null && nodeLb3 != null)
            {
                // Template files live under the wjkp folder in DataDir; ReportPath is relative to
                // that folder.
                string strFileOld = DirHelper.DataDir + @"\wjkp\" + selreport.ReportPath;

                string strGuid = Guid.NewGuid().ToString();
                string strPath = Path.GetDirectoryName(selreport.ReportPath);//取得原模板文件路径

                // The copy keeps the source's folder and extension but gets a new GUID file name.
                // For example, a/b.mrt becomes a/<new-guid>.mrt.
                string strFileNew = strPath + @"\" + strGuid + Path.GetExtension(strFileOld);
                string strNewFile = DirHelper.DataDir + @"\wjkp\" + strFileNew;

                // Passing true lets File.Copy overwrite a file already at the new path.
                File.Copy(strFileOld, strNewFile, true);

                nodeLb3.SetAttribute("name", strMubanName);
                nodeLb3.SetAttribute("czzt", selreport.Note);
                nodeLb3.SetAttribute("path", strFileNew);
                // The new _id is a fresh GUID, then "||", then the source ReportGuid, which ties
                // the copy back to its source.
                nodeLb3.SetAttribute("_id", System.Guid.NewGuid().ToString() + "||" + selreport.ReportGuid);


                // ImportNode makes a deep copy that belongs to the destination document. The
                // edited source node stays in the second instance, and only the first instance is
                // saved below.
                XmlNode nodeNew = nodeLb1.OwnerDocument.ImportNode(nodeLb3, true);
                nodeLb1.AppendChild(nodeNew);


            }
            // Saves even when either node was not found and nothing changed.
            Xml.save(false);
            Xml = null;

            // Reloads the list and expands the group the copy went into.
            RebuildReportTree(false, strLx1);

        }


        /// <summary>
        /// 删除自定义文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteZdy()
        {
            if (selreport == null)
                return;
            // Only reports marked "停用" can be deleted; any other report returns without asking.
            if (selreport.Note != "停用")
                return;

            MessageBoxResult result = System.Windows.MessageBox.Show("确定删除选中报表？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
            }
            else
            {
                return;
            }


            string path = System.IO.Path.Combine(ZaoJia.Common.Helpers.DirHelper.DataDir, @"工程信息.xml");
            XmlHelper Xml = new XmlHelper(path, false);

            string strExpand = selreport.ParentName;
            // The parent group must carry name='停用' in the XML, in addition to matching
            // ParentName; otherwise nothing is deleted.
            XmlElement nodeLb = Xml.GetNode(@"/root/templates/" + strExpand + @"[@name='停用']") as XmlElement;
            XmlElement nodeLb3 = Xml.GetNode(@"/root/templates/" + selreport.ParentName + @"/child[@_id='" + selreport.ReportGuid + @"']") as XmlElement;
            if (nodeLb != null && nodeLb3 != null)
            {
                // The template file is removed from disk before its XML node, so the node stays if
                // File.Delete throws.
                string strFileOld = DirHelper.DataDir + @"\wjkp\" + selreport.ReportPath;
                File.Delete(strFileOld);

                nodeLb.RemoveChild(nodeLb3);
            }
            Xml.save(false);
            Xml = null;

            //刷新整个treeview
            RebuildReportTree(false, strExpand);
        }

        /// <summary>
        ///刷新整个数据列表
        /// </summary>
        /// <param name="clearCache">是否清除渲染缓存</param>
        /// <param name="strExpand">需要展开的分组名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebuildReportTree(bool clearCache = false, string strExpand = "")
        {
            // Clears and refills the backing list in place, so anything holding this list instance
            // sees the new contents.
            _reportlist.Clear();
            _reportlist.AddRange(GetReportTree());

            // Collapses every group row first, so at most the named group stays open.
            foreach (var item in reportView.dg_report.Rows.Where(it => it is C1.WPF.FlexGrid.GroupRow).Cast<C1.WPF.FlexGrid.GroupRow>())
            {
                item.IsCollapsed = true;
            }

            if (strExpand != "")
            {
                // Groups are matched by comparing the grouped item's ToString() with strExpand; an
                // empty name leaves them all collapsed.
                foreach (var item in reportView.dg_report.Rows.Where(it => it is C1.WPF.FlexGrid.GroupRow).Cast<C1.WPF.FlexGrid.GroupRow>().Where(it => it.Item.ToString() == strExpand).Cast<C1.WPF.FlexGrid.GroupRow>())
                {
                    item.IsCollapsed = false;
                }
            }

            // The render cache is kept unless asked otherwise, so reports rendered earlier can be
            // reused.
            if (clearCache)
                this.renderedReports.Clear();
        }
        #endregion

        /// 注： 方法超过 30 行时请添加方法间隔 ////
        #region 打印方法2

        /// <summary>
        /// 渲染
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderReportDocument(StiReport report, bool showProgress)
        {

            // A null report is skipped; showProgress is passed to the render call unchanged.
            if (report == null) return;

            if (GlobalZaoJia.gSet.UserDef.Basic.IsPrintWithWPF)
            {
                report.RenderWithWpf(showProgress);
            }
            else
            {
                report.Render(showProgress);
            }

        }


        /// <summary>
        /// 打印二合一
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrintTwoFace()
        {
            // Sets the flag that makes the next PrintSelectRp_Click call return without printing,
            // even if the user declines below.
            isReady = true;
            MessageBoxResult m = System.Windows.MessageBox.Show("确定开始打印？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (m == MessageBoxResult.Yes)
            {

            }
            else
            {
                return;
            }

            StiReport sti = new StiReport();
            // The template is loaded only to get a report object; its own rendered pages are
            // cleared so only copied pages print.
            sti.LoadDocument(Path.Combine(DirHelper.DataDir, "报表模板.mrt"));

            sti.RenderedPages.Clear();
            // The first pass takes even indexes, which are pages 1, 3, 5 and so on. With 5 pages
            // it prints indexes 0, 2 and 4.
            for (int i = 0; i < reportView.sti.Report.RenderedPages.Count; i += 2)
            {
                sti.RenderedPages.Add(reportView.sti.Report.RenderedPages[i]);
            }
            PrintReportDocument(sti, "");

            // This message blocks until the user closes it, which leaves time to turn the paper
            // over before the second pass.
            System.Windows.MessageBox.Show("第一面渲染完成，响应成功后请翻转报表纸准备渲染第二面。\n如果报表页数较多，请耐心等候。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            //渲染第二面
            sti.RenderedPages.Clear();
            // The second pass takes odd indexes; with 5 pages that is indexes 1 and 3, or pages 2
            // and 4.
            for (int i = 1; i < reportView.sti.Report.RenderedPages.Count; i += 2)
            {
                sti.RenderedPages.Add(reportView.sti.Report.RenderedPages[i]);
            }
            PrintReportDocument(sti, "");

        }

        /// <summary>
        /// 默认打印时间
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPrintDate()
        {
            // Only shows instructions for setting the footer date in the report designer; no
            // setting is changed here.
            ExpMessageBox.Show(reportView, "为了方便默认页脚要打印的时间，从下拉列表中选择报表模板\n\n即可打开“表格报表界面”\n\n在“表格报表界面”菜单中依次点击“报表”\n\n●设置页脚的日期设置和文字设置。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);

        }

        #endregion


    }
}
