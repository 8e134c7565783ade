/*
 * Tree grid for the summary table. It gives each bound row a CustomGroupRow, so the row's
 * visibility follows its item's IsVisible property, and it tints rows of RcjLeibie items by their
 * level. Whenever the grid starts loading rows, each tracker in the list is disposed and the list
 * is emptied. Dispose releases the trackers a final time and drops the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BeldeDor.WPF.ZaoJia.OperateViews;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Qtxm;

namespace BeldeDor.WPF.ZaoJia.Views.Rcjhz
{
    /// <summary>
    /// 日常价汇总表1级界面treegrid控件
    /// </summary>
    public class RcjTreeFlexGrid : C1FlexGrid, IDisposable
    {
        /// <summary>
        /// Null after Dispose; the LoadingRows handler checks for that before touching it.
        /// </summary>
        private List<CustomGroupRow> m_LstRow = null;
        public RcjTreeFlexGrid()
        {
            m_LstRow = new List<CustomGroupRow>();
            // Old trackers are disposed before the rows are rebuilt, so their hooks stop driving
            // rows that are being replaced.
            LoadingRows += (s, e) =>
            {
                if (m_LstRow != null)
                {
                    foreach (var item in m_LstRow)
                    {
                        item.Dispose();
                    }
                    m_LstRow.Clear();
                }
            };
        }
        #region override OnRefreshed
        /// <summary>
        /// 按类别级别设置行背景色
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        protected override Row CreateBoundRow(Object dataItem)
        {
            BoundRow br = new BoundRow(dataItem);
            // Every bound row is tracked so its visibility binding can be released in Dispose; the
            // list is emptied when the grid reloads its rows.
            m_LstRow.Add(new CustomGroupRow(br));
            //分类品和子项
            if (dataItem is RcjLeibie)
            {
                // Level 1 gets the ColorQtxmBt colour and level 2 the ColorQtxmMx colour from the
                // user's colour settings. Other levels, and items that are not RcjLeibie, keep the
                // default background.
                switch ((dataItem as RcjLeibie).Lever)
                {
                    case 1:
                        br.Background = new System.Windows.Media.SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorQtxmBt);
                        break;
                    case 2:
                        br.Background = new System.Windows.Media.SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorQtxmMx);
                        break;
                }
            }
            return br;
        }
        #endregion

        #region IDispose
        /// <summary>
        /// 销毁
        /// 销毁行集合，解除行的可见性绑定
        /// </summary>
        public void Dispose()
        {
            if (m_LstRow != null)
            {
                foreach (var item in m_LstRow)
                {
                    item.Dispose();
                }
                // Setting the list to null makes a second Dispose, or a later LoadingRows event,
                // do nothing.
                m_LstRow = null;
            }
        }
        #endregion
    }
}
