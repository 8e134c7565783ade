/*
 * Holds filter settings for a ZTB region selection and supplies a FlexGrid cell factory that adds
 * file-path tooltips to data cells and row numbers to row headers. Tooltips appear only on rows
 * bound to a ZaoJia_Property_Xz.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Action = System.Action;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ZtbFilter
    {
        public string Keyword { get; set; }

        public string ZbFilter { get; set; }
        public string TbFilter { get; set; }

        public string KzjFilter { get; set; }

        public string Remark { get; set; }
        public string Name { get; set; }

        public int Level { get; set; }

        // Set on the region chosen in frmZTBXzDq (OK), read by the generators' callers.
        public bool IsCheck { get; set; }

    }




    public class ZtbToolTipCellFactory : CellFactory
    {
  
        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            // Any exception while building the cell is caught and ignored, so the cell keeps
            // whatever content was already set.
            try
            {
             
                base.CreateCellContent(grid, bdr, rng);

                ZaoJia_Property_Xz dataItem = grid.Rows[rng.Row].DataItem as ZaoJia_Property_Xz;
                // Unbound rows or rows bound to another type get no tooltip.
                if (dataItem != null)
                {
                    var tipinfo = $"文件路径：{dataItem.FilePath}";

                    ToolTipService.SetToolTip(bdr, tipinfo);
                }
            }
            catch
            {
            }
          
    
          
            
        }
        /// <summary>
        /// The header shows the zero-based row index plus one, so row 0 displays 1.
        /// </summary>
        public override void CreateRowHeaderContent(C1FlexGrid grid, Border bdr, CellRange range)
        {
            // make sure this is the first column
            if (range.Column == 0)
            {
                // show row number in header
                var txt = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Text = $"{(range.Row + 1)}" };
                // Padding is cleared so the centered number fills the header cell.
                bdr.Padding = new Thickness(0);
                bdr.Child = txt;
            }
        }
    }
}
