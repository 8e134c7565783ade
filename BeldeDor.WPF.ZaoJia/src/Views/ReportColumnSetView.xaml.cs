/*
 * Lets the user edit a report's column settings (alignment, decimals, remark, display name,
 * visibility, width and order) and header column widths through ReportColumnSetViewModel, and
 * saves them into the report's XML definition. On OK, WriteXml writes the view model's collections
 * back to the file. RefreshReport then drops the section's cached rendering and reloads the report
 * into the owning ReportView, and the window closes. The up and down buttons reorder the view
 * model collection, and InOrder renumbers SerialNumber after each move and once at construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    ///     ReportColumnSetView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportColumnSetView : RibbonWindow
    {
        /// <summary>
        /// Created in the constructor and set as DataContext, so its collection and collectionBt
        /// are what the grids show and what WriteXml saves.
        /// </summary>
        private readonly ReportColumnSetViewModel vm;
        /// <summary>
        /// The report being edited; its ReportPath locates the XML file under DirHelper.DataDir.
        /// </summary>
        private readonly ReportModel _report;
        /// <summary>
        /// The owning report view, whose view model cache and viewer RefreshReport updates after
        /// saving.
        /// </summary>
        private readonly ReportView _reportview;

        public ReportColumnSetView(ReportView view, ReportModel sel)
        {
            _reportview = view;
            _report = sel;
            InitializeComponent();
            // Runs after InitializeComponent because fg and fgBt exist only once the XAML is
            // loaded.
            fg.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.Row);
            fgBt.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.Row);
            vm = new ReportColumnSetViewModel(this, sel);
            DataContext = vm;
            InOrder();
        }

        private void Combobox1_OnDropDownClosed(object sender, EventArgs e)
        {
            // Commits the combo box choice as soon as the dropdown closes, so the bound item gets
            // the value without the user leaving the cell.
            fg.FinishEditing();
        }

        private void FgDblClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var flex = sender as C1FlexGrid;
            // A negative row means nothing is selected, so there is no cell to edit.
            if (flex.Selection.Row < 0) return;
            if (flex.Selection.Column == flex.Columns["Alignment"].Index
                || flex.Selection.Column == flex.Columns["Accuracy"].Index)
            {
                // Double-click opens an editor only on the Alignment and Accuracy columns.
                flex.StartEditing(false);
            }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // The file is written before the refresh so that the reload reads the new settings.
            WriteXml();
            RefreshReport(_report);
            Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WriteXml()
        {
            string path = DirHelper.DataDir + @"\dwgc" + _report.ReportPath;
            var xmlDoc = new XmlDocument();
            // Setting XmlResolver to null keeps the load from resolving external resources.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            XmlNode titleNode = xmlDoc.SelectSingleNode("Entities/Title");
            if (titleNode != null && titleNode.Attributes != null)
            {
                titleNode.Attributes["titlestr"].Value = vm.Reporttitle;
            }
            XmlNode xn = xmlDoc.SelectSingleNode("Entities/Properties");
            // Without a Properties node the method returns here, so header widths and the
            // all-projects pass are skipped too.
            if (xn == null) return;
            XmlNodeList xn1 = xn.ChildNodes;
            var xl = new List<XmlNode>();
            foreach (XmlNode i in xn1)
            {
                XmlNode oCurrentNode = i;
                // Every child, column or not, is kept in xl before editing, because all children
                // are detached below and some are added back from this list.
                xl.Add(oCurrentNode);
                if (!oCurrentNode.Name.ToLower().Equals("column") || oCurrentNode.Attributes == null) continue;
                // Each column node is matched to its view model item by comparing the ID attribute
                // with the item's ID as a string.
                var l = vm.collection.First(f => f.ID.ToString() == oCurrentNode.Attributes["ID"].Value);
                if (l == null)
                {
                    continue;
                }
                oCurrentNode.Attributes["Alignment"].Value = l.Alignment.ToString();
                oCurrentNode.Attributes["bz"].Value = l.Remark;
                oCurrentNode.Attributes["dis_name"].Value = l.DisName;
                // isdis is written in lowercase, as "true" or "false", and width uses the
                // invariant culture so the decimal separator is always a dot.
                oCurrentNode.Attributes["isdis"].Value = l.IsDis.ToString().ToLower();
                oCurrentNode.Attributes["width"].Value = l.Width.ToString(CultureInfo.InvariantCulture);
                var t = oCurrentNode.Attributes["pattern"].Value;
                if (!t.Contains("decimals"))
                {
                    continue;
                }
                // The splice keeps everything up to 11 characters from the start of "decimals",
                // puts Accuracy in its place, and resumes at "decimalMode". For example, if
                // "decimals" starts at index 10, t1 is the first 21 characters. It relies on
                // "decimalMode" appearing after "decimals".
                var index1 = t.IndexOf("decimals", StringComparison.Ordinal);
                var index2 = t.IndexOf("decimalMode", StringComparison.Ordinal);
                var t1 = t.Substring(0, index1 + 11);
                var t2 = t.Substring(index2, t.Length - index2);
                oCurrentNode.Attributes["pattern"].Value = t1 + l.Accuracy + t2;
            }
            foreach (XmlNode c in xn1)
            {
                xn.RemoveChild(c);
            }
            // Nodes are appended back in view model order, one per item whose ID matches, which is
            // how the up and down moves reach the file.
            for (var index = 0; index < vm.collection.Count; index++)
            {
                var columnSetItem = vm.collection[index];
                foreach (var c in xl)
                {
                    if (c.Attributes["ID"].Value != columnSetItem.ID.ToString()) continue;
                    xn.AppendChild(c);
                    break;
                }
            }
            // Saved before header handling so the column changes persist even if a later branch
            // returns early.
            xmlDoc.Save(path);
            if (chk_All.IsChecked == false)
            {
                // Unchecked: header widths are written only to this report, matching each node's
                // lowercased bz against an item's Remark.
                XmlNode cbxml = xmlDoc.SelectSingleNode("Entities/ColumnBt");
                if (cbxml == null) return;
                XmlNodeList xnbt = cbxml.ChildNodes;
                foreach (XmlNode i in xnbt)
                {
                    XmlNode oCurrentNode = i;
                    var l = vm.collectionBt.First(f => f.Remark.ToString() == oCurrentNode.Attributes["bz"].Value.ToLower());
                    oCurrentNode.Attributes["width"].Value = l.Width.ToString(CultureInfo.InvariantCulture);
                }
                xmlDoc.Save(path);
            }
            else if (chk_All.IsChecked == true)
            {
                // Checked: header widths are copied into every file listed in dwgc.dat whose entry
                // has bz "p3". This report's own ColumnBt is changed here only if it is among
                // those files.
                try
                {
                    Cursor = System.Windows.Input.Cursors.Wait;
                    var dwgcrpath = DirHelper.DataDir + @"\dwgc.dat";
                    var xmlHelper = new ReportXmlHelper(dwgcrpath, false);
                    var nodeList1 = xmlHelper.doc.SelectNodes("entities/dwgc");
                    if (nodeList1 == null) return;

                    var path1 = string.Empty;
                    bool widthSet;
                    foreach (var nodeb in nodeList1.Cast<XmlNode>().Where(nodeb => nodeb != null))
                    {
                        if (nodeb.Attributes["bz"].Value.ToLower() == "p3")
                        {
                            path1 = DirHelper.DataDir + @"\dwgc" + nodeb.Attributes["path"].Value;
                            var doc = new XmlDocument();
                            doc.XmlResolver = null;
                            doc.Load(path1);
                            var xnodebt = doc.SelectSingleNode("Entities/ColumnBt");
                            // A listed file without a ColumnBt node ends the whole pass, so later
                            // files stay unchanged and no message is shown.
                            if (xnodebt == null) return;
                            var xmlNodeList = xnodebt.ChildNodes;
                            widthSet = false;
                            foreach (XmlNode nodebg in xmlNodeList)
                            {
                                XmlNode oCurrentNodebg = nodebg;
                                if (oCurrentNodebg.Attributes == null) continue;
                                var l = vm.collectionBt.FirstOrDefault(f => f.Remark.ToString() == oCurrentNodebg.Attributes["bz"].Value.ToLower());
                                if (l == null)
                                {
                                    // When no Remark matches bz and the pattern contains "n1",
                                    // "mc" is retried as "xmmc" and any other bz as "mc".
                                    if (oCurrentNodebg.Attributes["pattern"].Value.Contains("n1"))
                                    {
                                        var strmcbh = oCurrentNodebg.Attributes["bz"].Value.ToLower() == "mc"
                                            ? "xmmc"
                                            : "mc";
                                        l = vm.collectionBt.FirstOrDefault(f => f.Remark.ToString() == strmcbh);
                                    }
                                }
                                if (l == null)
                                {
                                    // As a last resort the final header item's width is used, and
                                    // the mismatch is written to the log with the file path.
                                    l = vm.collectionBt.LastOrDefault();

                                    GlobalZaoJia.WriteLog(path1 + "\r\ndwgcrjg fail at 上传、量价汇总：" +
                                                          oCurrentNodebg.Attributes["bz"].Value);
                                }
                                if (oCurrentNodebg.Attributes != null && l != null)
                                {
                                    oCurrentNodebg.Attributes["width"].Value = l.Width.ToString(CultureInfo.InvariantCulture);
                                    widthSet = true;
                                }
                            }
                            // A file is saved only if at least one width was set in it.
                            if (widthSet) doc.Save(path1);
                        }
                    }
                    MessageBox.Show("所有项目的上传、量价汇总报表已经更新！", Constants.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    Cursor = System.Windows.Input.Cursors.Arrow;
                }
                catch (Exception ex)
                {
                    // Files saved before the exception keep their new widths; the message tells
                    // the user that some reports were not updated.
                    MessageBox.Show("发生一个异常：\r\n" + ex.Message + "\r\n部分项目报表未能及时更新！", Constants.AppName, MessageBoxButton.OK,
                        MessageBoxImage.Information);
                    Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }

        private void RefreshReport(ReportModel sel)
        {
            // Removes the rendering cached under the section's GcGuid joined with this report's
            // ReportGuid, then loads the report found by ParentName and ReportGuid and assigns it
            // to the viewer.
            if (_reportview.vm.SelectedSection.Dwgc != null)
                _reportview.vm.renderedReports.Remove(_reportview.vm.SelectedSection.Dwgc.GcGuid + sel.ReportGuid);
            ReportModel rp = _reportview.vm._reportlist.First(f => f.ParentName == _report.ParentName && f.ReportGuid == _report.ReportGuid);
            _reportview.sti.Report = _reportview.vm.LoadReport(_reportview.vm.SelectedSection.Dwgc, rp, true);
        }

        private void fg_CellEditEnding(object sender, CellEditEventArgs e)
        {
            C1FlexGrid griddata = sender as C1FlexGrid;
            // Finishes any edit open in the previously active grid before recording this grid as
            // the globally active one.
            if (GlobalZaoJia.ActiveFlexGrid != null) GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            GlobalZaoJia.ActiveFlexGrid = griddata;
            if (e.Row >= griddata.Rows.Count || e.Row < 0) return;
            if (e.Column >= griddata.Columns.Count || e.Column < 0) return;
            var cs = griddata.Rows[e.Row].DataItem as ColumnSet;

            var fieldName = griddata.Columns[e.Column].BoundPropertyName;
            if (cs == null)
            {
                // Rows without a ColumnSet data item cannot be edited.
                e.Cancel = true;
                return;
            }
            // An item with an empty Accuracy has no decimal setting, so edits to that cell are
            // cancelled.
            if (fieldName == "Accuracy" && cs.Accuracy == "")
            {
                e.Cancel = true;
            }
        }

        private void BtnUp_OnClick(object sender, RoutedEventArgs e)
        {
            MoveUp();
            InOrder();
        }

        public void MoveUp()
        {
            // Row 0 cannot move up, and a negative row means no selection.
            if (fg.Selection.Row <= 0) return;
            var cs = fg.Rows[fg.Selection.Row].DataItem as ColumnSet;
            int i = fg.Selection.Row;
            vm.collection.Remove(cs);
            // Assumes the grid row index equals the collection index. For example, the item at row
            // 3 is removed and reinserted at 2, and the selection follows it to row 2.
            vm.collection.Insert(i - 1, cs);
            fg.Select(vm.collection.IndexOf(cs), 0);
        }

        private void BtnDown_OnClick(object sender, RoutedEventArgs e)
        {
            MoveDown();
            InOrder();
        }

        public void MoveDown()
        {
            if (fg.Selection.Row < 0) return;
            // The last row cannot move further down.
            if (fg.Selection.Row == fg.Rows.Count - 1) return;
            var cs = fg.Rows[fg.Selection.Row].DataItem as ColumnSet;
            int i = fg.Selection.Row;
            vm.collection.Remove(cs);
            vm.collection.Insert(i + 1, cs);
            fg.Select(vm.collection.IndexOf(cs), 0);
        }

        public void InOrder()
        {
            // Numbers start at 1, so the item at index 0 gets SerialNumber 1.
            for (int i = 0; i < vm.collection.Count; i++)
            {
                vm.collection[i].SerialNumber = i + 1;
            }
        }
    }
}
