using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.Views.GcJss
{
    /// <summary>
    /// Grid that wraps every bound row in a CustomGroupRow so row visibility follows the item, and
    /// colours the row as it is created.
    /// </summary>
    public class JssFlexGrid: C1FlexGrid ,IDisposable
    {
        private List<CustomGroupRow> m_LstCustomRow;

        public JssFlexGrid()
            : base()
        {
            m_LstCustomRow = new List<CustomGroupRow>();
            LoadingRows += (s, e) =>
            {
                if (m_LstCustomRow != null)
                {
                    foreach (var item in m_LstCustomRow)
                    {
                        item.Dispose();
                    }
                    m_LstCustomRow.Clear();
                }
            };
        }

        protected override C1.WPF.FlexGrid.Row CreateBoundRow(object dataItem)
        {
            BoundRow row = new BoundRow(dataItem);
            // Every wrapper is kept here so that Dispose can detach its handler; the list is
            // emptied when the grid reloads its rows.
            m_LstCustomRow.Add(new CustomGroupRow(row));
            ProjectQuantityItem gcljss = (row as Row).DataItem as ProjectQuantityItem;
            // The call is made only for the colouring it applies.
            BeldeDor.WPF.ZaoJia.OperateViews.OperateView.SetOneJssRowColor(gcljss, row);
            return row;
        }

        public void Dispose()
        {
            if (m_LstCustomRow != null)
            {
                foreach (var item in m_LstCustomRow)
                {
                    item.Dispose();
                }
                // Setting the list to null makes a second Dispose a no-op.
                m_LstCustomRow = null;
            }
        }
    }
}
