/*
 * Builds the rows for a window that lists cost items using one chosen resource entry, and shows
 * each item's parent and a running total. The constructor creates both collections and an empty id
 * list on the window, then wires the grid's selection event. XianShiDe copies each matching item
 * from the project data, lets SumDeRcjSl fill in its quantity or note, and keeps only rows with
 * something to show. Changing the selection in the first grid refreshes the parent list and the
 * total label. DbClickDe moves the project view to the original item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using System.Collections.ObjectModel;
using C1.WPF.FlexGrid;
using C1.WPF;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmChaKanRCJFBViewModel : ModelBase, IDisposable
    {

        frmChaKanRCJFB frmckrcjfb;
        private ObservableCollection<CostItem3> _ListDe;
        private ObservableCollection<CostItem3> _ListQd;

        public frmChaKanRCJFBViewModel(frmChaKanRCJFB _frmckrcjfb)
        {
            frmckrcjfb = _frmckrcjfb;
            this.ListDe = new ObservableCollection<CostItem3>();
            this.ListQd = new ObservableCollection<CostItem3>();

            // The list starts empty, and XianShiDe keeps only items whose Ysid is in it, so it
            // must be filled after construction for any row to appear.
            frmckrcjfb.listYsid = new List<int>();

            // One selection event drives both XianShiDyQd and SumDeSl, so the parent list and the
            // total label stay in step with the grid.
            frmckrcjfb.dg_de.SelectionChanged += new EventHandler<CellRangeEventArgs>(dg_de_SelectionChanged);
            frmckrcjfb.Unloaded += GcFuctionHelper.Window_Unloaded;
        }

        #region 列表定义
        /// <summary>
        /// 第二列表
        /// </summary>
        public ObservableCollection<CostItem3> ListDe
        {
            get { return _ListDe; }
            set
            {
                if (_ListDe != value)
                {
                    _ListDe = value;
                    OnPropertyChanged("ListDe");
                }
            }
        }

        /// <summary>
        /// 第一列表
        /// </summary>
        public ObservableCollection<CostItem3> ListQd
        {
            get { return _ListQd; }
            set
            {
                if (_ListQd != value)
                {
                    _ListQd = value;
                    OnPropertyChanged("ListQd");
                }
            }
        }
        #endregion

        #region 显示列表内容
        /// <summary>
        /// 显示列表内容
        /// </summary>
        public void XianShiDe()
        {
            this.ListDe.Clear();

            // Union drops duplicates by default equality, so an item held in both collections is
            // listed once.
            IEnumerable<CostItem3> zhysList = frmckrcjfb.gongChengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(frmckrcjfb.gongChengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);

            List<CostItem3> tempZhysList = (from a in zhysList where frmckrcjfb.listYsid.Contains(a.Ysid) select a).ToList();

            foreach (CostItem3 zhysde in tempZhysList)
            {
                // The quantity and note are summed onto a fresh copy, so the project's own items
                // are not changed by this window.
                CostItem3 zhystemp = new CostItem3();
                zhystemp.Ysid = zhysde.Ysid;
                zhystemp.Zybj = zhysde.Zybj;
                zhystemp.Bh = zhysde.Bh;
                zhystemp.Zhmc = zhysde.Zhmc;
                zhystemp.Mc = zhysde.Mc;
                zhystemp.Dw = zhysde.Dw;
                zhystemp.Parent = zhysde.Parent;

                SumDeRcjSl(zhystemp, zhysde.ListRcj);

                // For example, Yssl 0 with Bz "" is skipped. Yssl 0 with the explanatory note set
                // is kept, so the user still sees why it has no quantity.
                if (zhystemp.Yssl == 0 && zhystemp.Bz == "")
                {
                 continue;
                }

                this.ListDe.Add(zhystemp);

            }

        }

        /// <summary>
        /// 显示对应清单
        /// </summary>
        public void XianShiDyQd()
        {
            // With no selection the method returns before Clear, so the previous parent row stays
            // shown.
            if (frmckrcjfb.dg_de.Selection.Row < 0) return;
            this.ListQd.Clear();

            CostItem3 datarow = frmckrcjfb.dg_de.Rows[frmckrcjfb.dg_de.Selection.Row].DataItem as CostItem3;

            if (datarow != null)
            {

                // The parent is shown only when IsLittleQd accepts it. Otherwise the list is left
                // empty.
                if (GcDataInitial.IsLittleQd(datarow.Parent, false))
                {
                    this.ListQd.Add(datarow.Parent);

                    // Selecting the first row gives AutoSizeRows a row to size. The check below
                    // skips sizing if the selection did not take.
                    frmckrcjfb.dg_qd.Select(0, 0);

                    if(frmckrcjfb.dg_qd.Selection.Row >= 0)
                        frmckrcjfb.dg_qd.AutoSizeRows(frmckrcjfb.dg_qd.Selection.Row, frmckrcjfb.dg_qd.Selection.Row, 2, true);
                }
            }
        }

        /// <summary>
        /// 合计工程量
        /// </summary>
        private void SumDeSl()
        {
            decimal yssl = 0;

            // Summing SelectedItems covers a multi-row selection. For rows of 2.5 and 1.5, the
            // label reads 合计工程量：4.0.
            var temp = frmckrcjfb.dg_de.SelectedItems.Cast<CostItem3>().Select(item => item).ToList();
            foreach (CostItem3 it in temp)
            {
                yssl += it.Yssl;
            }
            frmckrcjfb.LblHJ.Text = "合计工程量：" + yssl;
        }
        #endregion

        #region 按钮
        /// <summary>
        /// 关闭
        /// </summary>
        public void BtnCancel()
        {
            frmckrcjfb.Close();
        }

        /// <summary>
        /// 双击定额列表项
        /// </summary>
        public void DbClickDe()
        {
            if (frmckrcjfb.dg_de.Selection.Row < 0) return;
            IEnumerable<CostItem3> zhysList = frmckrcjfb.gongChengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(frmckrcjfb.gongChengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
            CostItem3 zhysdetemp = frmckrcjfb.dg_de.Rows[frmckrcjfb.dg_de.Selection.Row].DataItem as CostItem3;
            // The grid row is a copy, so the original item is found again by Ysid. IndexOf on
            // ListZhys needs that original object.
            CostItem3 zhystemp = zhysList.FirstOrDefault(h => h.Ysid == zhysdetemp.Ysid);
            if (zhystemp != null && zhystemp.Qdlb == 0)//分部分项
            {
                // Switches the project view to the tab at index 2 before selecting the row in its
                // grid.
                frmckrcjfb.gongChengView.Tab_GC.SelectedIndex = 2;

                int num = frmckrcjfb.gongChengView.vm.fbfx.vm.ListZhys.IndexOf(zhystemp);
                if (num >= 0)
                {
                    frmckrcjfb.gongChengView.vm.fbfx.dg_zhys.Select(num, frmckrcjfb.gongChengView.vm.fbfx.dg_zhys.Columns["Bh"].Index);
                    frmckrcjfb.gongChengView.vm.ucfbfxfz.tabFZ.SelectedIndex = 2;
                }
            }
        }

        #endregion

        #region 定额工程量计算
        /// <summary>
        /// 汇总定额人材机数量
        /// </summary>
        public void SumDeRcjSl(CostItem3 zhys, List<CostItem> ListDezc)
        {
            List<CostItem> ListDezcTemp = new List<CostItem>();
            // When m_rcjlbmx is -1, entries are matched on Xxj and any RcjLbMx. Otherwise they are
            // matched on Dej and must also equal m_rcjlbmx. In both cases they must match Bh, Mc,
            // Dw, the window's price and RcjLb.
            if (frmckrcjfb.m_rcjlbmx == -1)
            {
                ListDezcTemp = (from a in ListDezc where a.Bh == frmckrcjfb.m_strbh && a.Mc == frmckrcjfb.m_strmc && a.Dw == frmckrcjfb.m_strdw && a.Xxj == frmckrcjfb.m_decdj && a.RcjLb == frmckrcjfb.m_Rcjlb && (frmckrcjfb.m_rcjlbmx == -1 || a.RcjLbMx == frmckrcjfb.m_rcjlbmx) select a).ToList();
            }
            else
            {
                ListDezcTemp = (from a in ListDezc where a.Bh == frmckrcjfb.m_strbh && a.Mc == frmckrcjfb.m_strmc && a.Dw == frmckrcjfb.m_strdw && a.Dej == frmckrcjfb.m_decdj && a.RcjLb == frmckrcjfb.m_Rcjlb && (frmckrcjfb.m_rcjlbmx == -1 || a.RcjLbMx == frmckrcjfb.m_rcjlbmx) select a).ToList();
            }

            foreach (CostItem dez in ListDezcTemp)
            {
                // This adds to the existing Yssl, so calling it twice on the same item would count
                // the entries twice. XianShiDe passes a fresh copy each time.
                zhys.Yssl = zhys.Yssl + GcFuctionHelper.SummaryFtRcjSl( dez, 1);
            }

            // With no quantity, Bz is cleared, then set to the note only if some matching entry
            // passes IsNeedSum. Left empty, XianShiDe drops the row.
            if (zhys.Yssl == 0)
            {
                zhys.Bz = "";
                bool isneedsum = false;
                foreach (CostItem def in ListDezcTemp)
                {
                    if (GcFuctionHelper.IsNeedSum(def))
                    {
                        isneedsum = true;
                        break;
                    }
                }
                if (isneedsum)
                {
                    zhys.Bz = "说明：当前取费状态下，人材机不计算！";
                }
            }
        }


        #endregion

        #region 选择项控制

        /// <summary>
        /// Refreshes the parent list first, then recomputes the total from the current selection.
        /// </summary>
        void dg_de_SelectionChanged(object sender, CellRangeEventArgs e)
        {
            XianShiDyQd();
            SumDeSl();
        }
        #endregion

        #region IDisposable 成员

        public void Dispose()
        {

        }

        #endregion

    }
}
