/*
 * Supplies a FlexGrid cell factory that, after the base class builds each cell's content, puts a
 * tooltip on the cell border showing the Bz remark of a matching DjYjdq entry from global
 * settings. The entry is matched on the row item's Mc plus an area. For one fixed Mc the area is a
 * fixed string. Otherwise the area is the SelectStr of the first QfList item with a fixed Mc. The
 * partial ucFeiLvSZViewModel declaration here adds no members.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {

    }

    public class FlszToolTipCellFactory : CellFactory
    {
        public FlszToolTipCellFactory()
            : base()
        {
           
        }

        /// <summary>
        /// Runs for each cell the grid builds; rows whose DataItem is not a ZaoJia_GC_QfflList get
        /// no tooltip.
        /// </summary>
        public override void CreateCellContent(C1FlexGrid grid, System.Windows.Controls.Border bdr, CellRange rng)
        {
            try
            {
                // Base content is created first so the tooltip is added to the border after
                // default rendering.
                base.CreateCellContent(grid, bdr, rng);
                ZaoJia_GC_QfflList qfflitem = grid.Rows[rng.Row].DataItem as ZaoJia_GC_QfflList;
                ZaoJia_GC_QfflList firstdq = GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gJjcx.QfList.FirstOrDefault(h => h.Mc == "差旅费");
                // firstdq must exist even for the fixed-area branch, which does not read it.
                if (qfflitem != null && firstdq != null)
                {
                    if (qfflitem.Mc == "船舶航行费("+"市电价格水平）")
                    {
                        DjYjdq desText = GlobalZaoJia.gSet.DeData.DjYjdqList.FirstOrDefault(h => h.Mc == qfflitem.Mc && h.Area == "小港地区");
                        if (desText != null)
                        {
                            // Carriage returns are stripped so tooltip line breaks come only from
                            // newline characters.
                            ToolTipService.SetToolTip(bdr, desText.Bz.Replace("\r", ""));
                            //系统自动隐藏时间修改
                            ToolTipService.SetShowDuration(bdr, 10000000);
                        }
                    }
                    else
                    {
                        DjYjdq desText = GlobalZaoJia.gSet.DeData.DjYjdqList.FirstOrDefault(h => h.Mc == qfflitem.Mc && h.Area == firstdq.SelectStr);
                        if (desText != null)
                        {
                            ToolTipService.SetToolTip(bdr, desText.Bz.Replace("\r", ""));
                            //系统自动隐藏时间修改
                            ToolTipService.SetShowDuration(bdr, 10000000);
                        }
                    }
                   
                }
                 
               
            }
            catch
            { }
        }
    }
}
