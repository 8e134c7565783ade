/*
 * Builds a pick list of deleted items that can be restored and lets the user mark which ones to
 * bring back. The constructor wires the window's events and grid style. When the window loads,
 * LoadZhys fills ZhysXz with one DropdownItem per candidate, and the select-all, select-range and
 * clear buttons only toggle IsSelected on those items. The OK button sets the window's m_bolOk
 * flag before closing, while the quit button closes without touching it, so the caller can tell
 * the two outcomes apart.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Collections.ObjectModel;
using System.Data;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 回复/恢复专业调整Vm
    /// </summary>
    public class frmHuiFuDelViewModel : ModelBase
    {
        /// <summary>
        /// 实体
        /// </summary>
        public frmHuiFuDel frmdelhuifu;


        /// <summary>
        /// Backing list for ZhysXz; each entry wraps one deleted record in Data with a selection
        /// flag.
        /// </summary>
        private ObservableCollection<DropdownItem> m_zhysXz;

        private UndoRedoData m_undoRedoData;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_Sptcl"></param>
        public frmHuiFuDelViewModel(frmHuiFuDel _Sptcl)
        {
            frmdelhuifu = _Sptcl;
            //初始化集合
            ZhysXz = new ObservableCollection<DropdownItem>();
            this.frmdelhuifu.Loaded += new RoutedEventHandler(frmdelhuifu_Loaded);

            this.frmdelhuifu.CmdQuit.Click += new RoutedEventHandler(CmdQuit_Click);
            //全选
            this.frmdelhuifu.btn_All.Click += new RoutedEventHandler(btn_All_Click);
            //区域
            this.frmdelhuifu.btn_Quyu.Click += new RoutedEventHandler(btn_Quyu_Click);
            //取消
            this.frmdelhuifu.btn_Quxiao.Click += new RoutedEventHandler(btn_Quxiao_Click);
            //确定
            this.frmdelhuifu.btn_Ok.Click += new RoutedEventHandler(btn_Ok_Click);
            //设置表格样式
            this.frmdelhuifu.dg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            this.frmdelhuifu.dg_zhys.CellFactory = new SptclCellFactory(System.Drawing.Color.FromArgb(10870527), 1);
            this.frmdelhuifu.dg_zhys.AllowDragging = AllowDragging.Columns;
        }

        void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            // This flag is the only difference from CmdQuit_Click: both close the window, but only
            // this path marks the choice as confirmed.
            this.frmdelhuifu.m_bolOk = true;
            this.frmdelhuifu.Close();
        }

        void btn_Quxiao_Click(object sender, RoutedEventArgs e)
        {
            foreach (DropdownItem item in this.ZhysXz)
            {
                item.IsSelected = false;
            }
        }

        void btn_Quyu_Click(object sender, RoutedEventArgs e)
        {
            // Marks only the rows currently highlighted in the grid, and with RowRange selection
            // this covers every row in a dragged range. Marks already set on other rows are kept.
            foreach (DropdownItem item in frmdelhuifu.dg_zhys.SelectedItems)
            {
                item.IsSelected = true;
            }
        }

        void btn_All_Click(object sender, RoutedEventArgs e)
        {
            foreach (DropdownItem item in ZhysXz)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CmdQuit_Click(object sender, RoutedEventArgs e)
        {
            this.frmdelhuifu.Close();
        }

        void frmdelhuifu_Loaded(object sender, RoutedEventArgs e)
        {
            LoadZhys();
        }
        /// <summary>
        /// 加载-增加和顶级措施项目
        /// </summary>
        private void LoadZhys()
        {
            try
            {
                if (this.ZhysXz != null)
                    this.ZhysXz.Clear();
                //所有增加专业和顶级措施项目
                var allZhys = this.frmdelhuifu.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(this.frmdelhuifu.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).ToList();
                //被回复掉的部分
                var listZhys = this.frmdelhuifu.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDelHuiFu.Where(h => h.Fbcch != -1 && h.Qdlb != 2 && !h.IsEmptyRowOfYss());
                // The Where filter is lazy and runs as this loop iterates, so entries with Fbcch
                // -1, entries with Qdlb 2 and entries that IsEmptyRowOfYss reports as empty never
                // reach the duplicate check.
                foreach (var item in listZhys)
                {
                    #region 去掉出现过的
                    // Skips any deleted record whose Ysid matches one in allZhys. For example, if
                    // gDicFbfx still holds Ysid 5, a deleted entry with Ysid 5 is not offered.
                    // allZhys was built with ToList, so each check scans a fixed list instead of
                    // redoing the Union.
                    if (
                        //增加和顶级措施项目
                        allZhys.Any(h => h.Ysid == item.Ysid)
                        )
                    {
                        continue;
                    }
                    #endregion
                    //专业序列
                    DropdownItem vailZhys = new DropdownItem();
                    vailZhys.IsSelected = false;
                    vailZhys.Data = item;
                    ZhysXz.Add(vailZhys);
                }
                // Guards the initial highlight of row 0, column 2 so an empty list doesn't try to
                // select a missing row.
                if (this.frmdelhuifu.dg_zhys.Rows.Count > 0)
                {
                    this.frmdelhuifu.dg_zhys.Select(0, 2);
                }
                #region 重新计算行高
                this.frmdelhuifu.dg_zhys.AutoSizeRows(this.frmdelhuifu.dg_zhys.Rows,5);
                #endregion
            }
            catch (Exception)
            {
            }
        }

        public ObservableCollection<DropdownItem> ZhysXz
        {
            get
            {
                return m_zhysXz;
            }
            set
            {
                // Raises the change notification only when a different list instance is assigned;
                // adding or clearing items does not pass through here.
                if (m_zhysXz != value)
                {
                    m_zhysXz = value;
                    this.OnPropertyChanged("ZhysXz");
                }
            }
        }

    }

}
