/*
 * Reportlist mirrors the rows of the view's grid: level-0 items are category headers, and every
 * other item is a report that belongs to the nearest header above it. MoveUp, MoveDown and Delete
 * read the grid selection directly and edit the list. They then reassign a fresh collection so the
 * grid rebinds, and select the affected row again. SaveZdySet copies BBList.xml to a temp file and
 * empties each BG category in the original. It then re-adds report nodes from the copy in list
 * order, saves, and deletes the copy.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using C1.WPF.FlexGrid;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public class ReportZdyEditViewModel : ModelBase
    {
        public ObservableCollection<ReportModel> _reportlist;
        public ReportZdyEditView reportselview;
        public ReportZdyEditViewModel(ReportZdyEditView _reportselview, List<ReportModel> reportlist)
        {
            reportselview = _reportselview;
            this.Reportlist = reportlist.ToObservableCollection();
        }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged, which is how the grid picks up
        /// reordering.
        /// </summary>
        public ObservableCollection<ReportModel> Reportlist
        {
            get { return _reportlist; }
            set
            {
                _reportlist = value;
                OnPropertyChanged("Reportlist");
            }
        }


        public void MoveUp()
        {
            // The grid row index is used directly as the list index, so rows are assumed to map
            // one-to-one onto Reportlist.
            if (reportselview.fg.Selection.Row <= 0) return;
            ReportModel m = reportselview.fg.Rows[reportselview.fg.Selection.Row].DataItem as ReportModel;
            if (m.ReportLevel == 0) return;
            int nIdex = reportselview.fg.Selection.Row;
            // Rows 0 and 1 cannot move up. For example, selecting row 3 removes the item and
            // reinserts it at 2. If row 2 was a header, the report then falls under the previous
            // category on save.
            if (nIdex <= 1) return;
            Reportlist.Remove(m);
            Reportlist.Insert(nIdex - 1, m);
            Reportlist = Reportlist.ToObservableCollection();
            reportselview.fg.Select(Reportlist.IndexOf(m), reportselview.fg.Selection.Column);
        }
        public void MoveDown()
        {
            if (reportselview.fg.Selection.Row < 0) return;
            // The last row cannot move down.
            if (reportselview.fg.Selection.Row == reportselview.fg.Rows.Count - 1) return;

            ReportModel m = reportselview.fg.Rows[reportselview.fg.Selection.Row].DataItem as ReportModel;
            if (m.ReportLevel == 0) return;
            int nIdex = reportselview.fg.Selection.Row;
            Reportlist.Remove(m);
            // After the removal the list is one shorter, so inserting at nIdex + 1 places the item
            // after the row that was below it. For example, row 2 of 5 lands at index 3.
            Reportlist.Insert(nIdex + 1, m);
            Reportlist = Reportlist.ToObservableCollection();
            reportselview.fg.Select(Reportlist.IndexOf(m), reportselview.fg.Selection.Column);

        }
        public void Delete()
        {
            if (reportselview.fg.Selection.Row < 0) return;
            // Headers are filtered out of the selection, so only reports are ever deleted.
            List<ReportModel> delitems = reportselview.fg.SelectedItems.Cast<ReportModel>().Where(c => c.ReportLevel != 0).ToList();
            if (delitems.Count == 0) return;
            bool res = MessageBox.Show("您正在删除当前报表，确定要继续操作吗？", "工路", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            if (!res) return;
            var rowIndex = reportselview.fg.Selection.Row;
            Reportlist = Reportlist.Except(delitems).ToObservableCollection();
            // The same row index is selected again only if it still exists after the deletion.
            if (Reportlist.Count > rowIndex)
            {
                reportselview.fg.Select(rowIndex, reportselview.fg.Selection.Column);
            }

        }
        public void SaveZdySet()
        {
            // With an empty grid nothing is written.
            if (reportselview.fg.Rows.Count == 0) return;
            string strBbfile = System.IO.Path.Combine(DirHelper.DataDir, "BBList.xml");
            // The copy keeps the original report nodes so they can be read back after the
            // originals are cleared.
            string strsavefile = System.IO.Path.Combine(DirHelper.DataDir, "temp", Guid.NewGuid().ToString());
            File.Copy(strBbfile, strsavefile);


            // The current row's Remark (the first row's when none is selected) picks the
            // "/BGList{Remark}" section, so every row is assumed to share that one section.
            ReportModel m = reportselview.fg.Rows[Math.Max(reportselview.fg.Selection.Row, 0)].DataItem as ReportModel;
            XmlHelper xh = new XmlHelper(strBbfile, false);
            XmlNodeList xnlBbList = xh.doc.SelectNodes("/BGList" + m.Remark + "/BG");
            if (xnlBbList == null) return;
            XmlHelper xhnew = new XmlHelper(strsavefile, false);
            XmlNodeList xnlBbListsave = xhnew.doc.SelectNodes("/BGList" + m.Remark + "/BG");
            if (xnlBbListsave == null) return;
            foreach (XmlNode xnBbfl in xnlBbList)
            {
                // Children are gathered into a list first, because removing them while iterating
                // ChildNodes would skip nodes.
                List<XmlNode> loopnodelist = new List<XmlNode>();
                foreach (XmlNode xnBbqd in xnBbfl.ChildNodes)
                {
                    loopnodelist.Add(xnBbqd);
                }
                foreach (XmlNode xnBbqd in loopnodelist)
                {
                    xnBbfl.RemoveChild(xnBbqd);
                }
            }
            // This holds the name of the latest header seen. Reports listed before any header look
            // for a category with an empty name.
            string strFlmcOld = string.Empty;
            foreach (ReportModel item in Reportlist)
            {
                if (item.ReportLevel == 0)
                {
                    strFlmcOld = item.ReportName;
                }
                else
                {
                    XmlNode xnbg = null;
                    foreach (XmlNode xnBbfl in xnlBbListsave)
                    {
                        foreach (XmlNode xnBbqd in xnBbfl.ChildNodes)
                        {
                            // Every child of a BG in the copy is expected to have a guid
                            // attribute. If guids repeat, the last match wins.
                            if (xnBbqd.Attributes["guid"].Value == item.ReportGuid)
                            {
                                xnbg = xnBbqd;
                            }
                        }
                    }
                    XmlNode xnbbflselect = null;
                    foreach (XmlNode xnBbfl in xnlBbList)
                    {
                        // The category is matched by its bbflmc attribute against the header name.
                        // A report whose node or category is not found is left out of the saved
                        // file.
                        if (xnBbfl.Attributes["bbflmc"].Value == strFlmcOld)
                        {
                            xnbbflselect = xnBbfl;
                        }
                    }
                    if (xnbg != null && xnbbflselect != null)
                    {
                        // The node belongs to the copy's document, so it has to be imported before
                        // it can be appended to the original.
                        XmlNode newnode = xnbbflselect.OwnerDocument.ImportNode(xnbg, true);
                        xnbbflselect.AppendChild(newnode);
                    }
                }
            }

            //存储
            xh.save(false);
            xh = null;
            xhnew = null;
            // The temp copy is removed only after the original has been saved.
            File.Delete(strsavefile);
            MessageBox.Show("操作成功！", "工路", MessageBoxButton.OK, MessageBoxImage.Information);


        }
    }
}
