using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


using C1.WPF.FlexGrid;
using C1.WPF.Excel;
using ActiproSoftware.Windows.Controls.Ribbon;
using Caliburn.Micro;



namespace BeldeDor.WPF.ZaoJia.Views.Sptcl
{
    /// <summary>
    /// Cell factory that numbers row headers from 1; the column name and intLx are stored but not
    /// read by the code shown.
    /// </summary>
    public class SptclCellFactory : CellFactory
    {
        public SptclCellFactory(object BoundPropertyName, int Config)
        {
            // Callers hand in a column name, a colour or the grid's previous factory; none is read here.
            this.ColumnName = BoundPropertyName as string;
            this.intLx = Config;
        }
        string ColumnName = "";
        int intLx = 1;

        #region 行头序号
        /// <summary>
        /// 行头序号
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="bdr"></param>
        /// <param name="range"></param>
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            // Only the first row-header column gets a number, so extra header columns stay blank.
            if (range.Column == 0)
            {
                TextBlock txb = new TextBlock();
                txb.HorizontalAlignment = HorizontalAlignment.Center;
                txb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // Rows are zero-based, so row 0 shows as 1.
                txb.Text = string.Format("{0}", range.Row + 1);

                // Zero padding keeps the number centred in narrow header cells.
                bdr.Padding = new Thickness(0);

                bdr.Child = txb;
            }

        }
        #endregion
    }

}
