/*
 * Declares three FlexGrid subclasses that take the "ReportFGStyle" resource as their style. Each
 * builds every bound row as an editable GroupRow whose Level comes from the data item, which nests
 * the rows as an outline. ReportSectionFlexGrid reads ReportSectionModel, and the other two read
 * ReportModel. ReportFlexGridDataSrc also places a row one level below its ReportBt and picks its
 * background from that placement.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Reports;

namespace BeldeDor.WPF.ZaoJia.Views.Report
{
    public class ReportSectionFlexGrid : C1FlexGrid
    {
        public ReportSectionFlexGrid()
        {
           
            // A resource reference is resolved dynamically, so replacing the "ReportFGStyle"
            // resource restyles the grid.
            SetResourceReference(FrameworkElement.StyleProperty, "ReportFGStyle");
            
        }

        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            var r = new GroupRow
            {
                DataItem = dataItem,
            };
            // An item that is not a ReportSectionModel makes the cast yield null, and reading
            // ReportLevel then throws.
            r.Level = (dataItem as ReportSectionModel).ReportLevel;
            r.IsReadOnly = false;
            r.Background = new SolidColorBrush(Colors.White);


            return r;
        }
    }

    public class ReportFlexGrid : C1FlexGrid
    {
        public ReportFlexGrid()
        {

            SetResourceReference(FrameworkElement.StyleProperty, "ReportFGStyle");

        }

        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            var r = new GroupRow
            {
                DataItem = dataItem,
            };
            // The row's outline depth is taken directly from ReportModel.ReportLevel.
            r.Level = (dataItem as ReportModel).ReportLevel;
            r.IsReadOnly = false;
            r.Background = new SolidColorBrush(Colors.White);


            return r;
        }
    }

    public class ReportFlexGridDataSrc : C1FlexGrid
    {
        public ReportFlexGridDataSrc()
        {

            SetResourceReference(FrameworkElement.StyleProperty, "ReportFGStyle");

        }

        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            var r = new GroupRow
            {
                DataItem = dataItem,
            };

            var Model = dataItem as ReportModel;

            r.Level = Model.ReportLevel;
            if (Model.ReportBt != null)
            {
                // A linked ReportBt overrides the item's own level. Example: ReportBt.ReportLevel
                // 1 puts this row at level 2.
                r.Level = Model.ReportBt.ReportLevel + 1;
            }
            r.IsReadOnly = false;
            // Rows under a ReportBt, and rows at level 2, are white. Any other row, for example a
            // level-1 item with no ReportBt, takes ColorXm from the user's colour settings.
            if (Model.ReportBt != null || r.Level == 2)
            {
                r.Background = new SolidColorBrush(Colors.White);
            }
            else
            {
                r.Background = new SolidColorBrush(Models.GlobalZaoJia.gSet.UserDef.Colors.ColorXm);
            }


            return r;
        }
    }
}
