/*
 * FlexGrid cell factory that first builds the default cell content. For rows bound to a
 * ZaoJia_Qd_Qdxm, it then attaches a tooltip showing its Qdbh, Xmmc and Dw.
 */
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class QdToolTipCellFactory : CellFactory
    {
        public override void CreateCellContent(C1FlexGrid grid, Border bdr, CellRange rng)
        {
            try
            {
                base.CreateCellContent(grid, bdr, rng);
                // Rows whose DataItem is another type or null get no tooltip.
                var qdxm = grid.Rows[rng.Row].DataItem as ZaoJia_Qd_Qdxm;
                if (qdxm != null)
                {
                    string tips = $@"编号：{qdxm.Qdbh} 名称：{qdxm.Xmmc} 单位：{qdxm.Dw}";
                     ToolTipService.SetToolTip(bdr, tips);
                    // ShowDuration is in milliseconds: 10,000,000 ms is about 2.8 hours, so the
                    // tooltip stays up for as long as the pointer rests there.
                    ToolTipService.SetShowDuration(bdr, 10000000);
                }
            }
            catch
            {
                //nothing to do;
            }
        }
    }
}
