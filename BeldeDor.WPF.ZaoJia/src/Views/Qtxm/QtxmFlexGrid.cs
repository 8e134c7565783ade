using C1.WPF;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.Views.Qtxm
{
    /// <summary>
    /// 核心窗口控件
    /// </summary>
    public class QtxmFlexGrid : C1FlexGrid, IDisposable
    {
        /// <summary>
        /// 行集合管理
        /// </summary>
        private List<CustomGroupRow> m_LstRow = null;
        /// <summary>
        /// 构造
        /// </summary>
        public QtxmFlexGrid()
        {
            m_LstRow = new List<CustomGroupRow>();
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
        /// <summary>
        /// 重写绘制行
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        protected override Row CreateBoundRow(Object dataItem)
        {
            BoundRow br = new BoundRow(dataItem);
            // Each row gets a visibility tracker tied to its item; these are released when the grid
            // reloads its rows, and through Dispose.
            m_LstRow.Add(new CustomGroupRow(br));
            return br;
        }
        /// <summary>
        /// 销毁行集合
        /// </summary>
        public void Dispose()
        {
            if (m_LstRow != null)
            {
                foreach (var item in m_LstRow)
                {
                    item.Dispose();
                }
                // Like RcjTreeFlexGrid, rows created after disposal would throw on the null list.
                m_LstRow = null;
            }
        }
    }
}
