/*
 * Lets the user reorder a list of reports in a grid. MoveUp and MoveDown move the selected
 * ReportModel one place in the observable Reportlist, then select it again at its new index.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
     public class ReportXmSelViewModel: ModelBase
    {      

        public ObservableCollection<ReportModel> _reportlist;
        public ObservableCollection<ReportModel> Reportlist
        {
            get { return _reportlist; }
            // Raising the change lets the bound grid pick up a replaced collection.
            set { _reportlist = value; OnPropertyChanged("Reportlist"); }
        }

        public ReportXmSelView reportselview;
        public ReportXmSelViewModel(ReportXmSelView _reportselview, List<ReportModel> reportlist)
        {
            reportselview = _reportselview;
            Reportlist = reportlist.ToObservableCollection();
        }

        /// <summary>
        /// 向上
        /// </summary>
        public void MoveUp()
        {

            // Row 0 cannot move up, and -1, no selection, also returns.
            if (reportselview.reportGrid.Selection.Row <= 0) return;


            ReportModel ht = reportselview.reportGrid.Rows[reportselview.reportGrid.Selection.Row].DataItem as ReportModel;
            var tempRow = reportselview.reportGrid.Selection.Row;


            Reportlist.Remove(ht);
            // Assumes grid rows follow Reportlist order. With [A,B,C] and row 1 (B) selected,
            // removing gives [A,C] and inserting at 0 gives [B,A,C].
            Reportlist.Insert(tempRow - 1, ht);


            // Selects the item again by IndexOf, so the selection follows the moved report.
            reportselview.reportGrid.Select(Reportlist.IndexOf(ht), 0);

        }
        /// <summary>
        /// 向下
        /// </summary>
        public void MoveDown()
        {
            if (reportselview.reportGrid.Selection.Row < 0) return;
            // The last row cannot move down.
            if (reportselview.reportGrid.Selection.Row == reportselview.reportGrid.Rows.Count - 1) return;
            ReportModel ht = reportselview.reportGrid.Rows[reportselview.reportGrid.Selection.Row].DataItem as ReportModel;
            var tempRow = reportselview.reportGrid.Selection.Row;

            Reportlist.Remove(ht);
            // After Remove the list is one shorter, so inserting at tempRow+1 puts the item after
            // its old neighbour: with [A,B,C] and row 1 selected, removing gives [A,C] and
            // inserting at 2 gives [A,C,B].
            Reportlist.Insert(tempRow + 1, ht);


            reportselview.reportGrid.Select(Reportlist.IndexOf(ht), 0);

        }
    } 

}
