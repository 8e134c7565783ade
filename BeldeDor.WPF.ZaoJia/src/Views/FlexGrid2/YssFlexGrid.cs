/// 分组存储
using System.Collections.Generic;
using System;
using C1.WPF.FlexGrid;

namespace BeldeDor.WPF.ZaoJia.Views.FlexGrid2
{
    /// <summary>
    /// Grid that attaches a CustomGroupRow to every bound row it creates, and disposes them all
    /// when rows are reloaded or the grid is disposed.
    /// </summary>
    public class YssFlexGrid : C1FlexGrid, IDisposable
    {
        List<CustomGroupRow> customGroupRows;

        public YssFlexGrid()
        {
            customGroupRows = new List<CustomGroupRow>();
            // Before rows are reloaded, the old trackers are disposed so their handlers stop
            // updating discarded rows, and the list is emptied for the new ones.
            LoadingRows += (s, e) =>
            {
                if (customGroupRows != null)
                {
                    foreach (var item in customGroupRows)
                    {
                        item.Dispose();
                    }
                    customGroupRows.Clear();
                }
            };
        }
        protected override Row CreateBoundRow(object dataItem)
        {
            var row = new BoundRow(dataItem);
            customGroupRows.Add(new CustomGroupRow(row));
            return row;
        }

        public void Dispose()
        {
            if (customGroupRows != null)
            {
                foreach (var item in customGroupRows)
                {
                    item.Dispose();
                }
                // After this the list is null, so the LoadingRows handler skips its cleanup.
                customGroupRows = null;
            }
        }
    }
}
