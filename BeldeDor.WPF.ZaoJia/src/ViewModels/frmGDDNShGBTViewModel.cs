/*
 * Runs a dialog that lists sub-item cost rows (gDicFbfx entries whose Fbcch is not -1) as tickable
 * DropdownItems in a FlexGrid, and adds or removes "返费" rebate rows for the ticked ones. The
 * constructor wires the grid and buttons, and the list is filled only when the window loads.
 * Jisuan_Click replaces each ticked item's rebate rows in gDicDezc, tags the item's name with
 * "--返" and recalculates the project. Cancel_Click deletes those rows and strips the tag. Both
 * record every change in one UndoRedoData, push it into the unit's undo history and close the
 * dialog.
 */
#pragma warning disable CS8019

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using System.Runtime.Remoting.Messaging;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Windows.Resources;
using System.Runtime.CompilerServices;
using C1.WPF.FlexGrid;
using C1.WPF.Excel;
using C1.C1Excel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using System.Diagnostics.CodeAnalysis;
using BeldeDor.WPF.ZaoJia.ViewModels;
using ActiproSoftware.Windows.Media;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using System.Data;
using System.Linq.Expressions;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using Stimulsoft.Report;
using System.IO.Pipes;
using Newtonsoft.Json;
using ActiproSoftware.Windows.Internal.UI;
using C1.WPF.Extended;
using System.Windows.Shell;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 工料机详细窗体返费系数列表
    /// </summary>
    public class frmGDDNShGBTViewModel : ModelBase
    {
        #region 变量
        /// <summary>
        /// The dialog this model drives; the grid, the buttons and all project data (through
        /// gongchengView.vm) are reached via it.
        /// </summary>
        private frmGDDNShGBT mView;

        /// <summary>
        /// Gathers the before-states of every row a button click touches; SaveNewState and then
        /// InsertInUnDoRedo turn them into one undo step.
        /// </summary>
        private UndoRedoData _urdata;

        private ObservableCollection<DropdownItem> _Zhys;
        #endregion


        #region 函数
        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="_dnsg"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public frmGDDNShGBTViewModel(frmGDDNShGBT _dnsg)
        {
            mView = _dnsg;
            _urdata = new UndoRedoData();
            // Created here, before Loaded, so InitZhys can call Clear and Add on it without a null
            // check failing.
            ZhysItems = new ObservableCollection<DropdownItem>();
           
            mView.dg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            mView.dg_zhys.CellFactory = new SptclCellFactory("dg_zhys", 2);
            mView.dg_zhys.AllowDragging = AllowDragging.Columns;
            // Every edit attempt goes through CellContentEditChanged, which allows editing in one
            // column only.
            mView.dg_zhys.BeginningEdit += CellContentEditChanged;

            mView.btn_All.Click += All_Click;
            mView.btn_QingChu.Click += QingChu_Click;
            mView.btn_QuYu.Click += QuYu_Click;
            mView.btn_Exit.Click += Exit_Click;
            mView.btn_Jisuan.Click += Jisuan_Click;
            mView.btn_Cancel.Click += Cancel_Click;

            // The list is filled on Loaded rather than here, so InitZhys reads the project data as
            // it stands when the window opens.
            mView.Loaded += mView_Loaded;  
        }

      
        /// <summary>
        /// 窗口加载时
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void mView_Loaded(object a, RoutedEventArgs b)
        {
            InitZhys();
           
        }
     

        /// <summary>
        /// 取消返费
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Cancel_Click(object a, RoutedEventArgs b)
        {
            // Nothing to cancel when the list is empty.
            if (ZhysItems.Count < 1) return;
            // Locks the window during the work; the No branch restores it itself because it
            // returns before the shared restore at the end.
            mView.IsEnabled = false;
            mView.Cursor = System.Windows.Input.Cursors.Wait;
            try
            {
                MessageBoxResult result = MessageBox.Show("确定要删除选中的返费取费费用？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                {
                    mView.IsEnabled = true;
                    mView.Cursor = System.Windows.Input.Cursors.Arrow;
                    return;
                }

                // A dezc row counts as a rebate row only when all five conditions in the next
                // filter hold, the same ones Jisuan_Click gives the rows it creates.
                var ysids = ZhysItems.Where(h => h.IsSelected == true).Select(h => h.Data.Ysid).ToList();
                // The rows are recorded as Delete before they are removed, so undo can bring them
                // back.
                _urdata.AddData(mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(i => i.RcjLb == 1 && i.PbParent == null && i.Mc == "返费" && i.Bh == "FEQD" && ysids.Any(y => y == i.Ysid)).ToArray(), Operate.Delete, true, NeedCal.None);

                // ToList takes a snapshot, so removing rows from gDicDezc inside the loop does not
                // disturb the enumeration.
                foreach (var item in mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(i => i.RcjLb == 1 && i.PbParent == null && i.Mc == "返费" && i.Bh == "FEQD" && ysids.Any(y => y == i.Ysid)).ToList())
                {
                    var fir = mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == item.Ysid);
                    mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Remove(item);
                    // A rebate row whose owning item is missing is still removed; only the
                    // renaming is skipped.
                    if (fir == null) continue;
                    _urdata.AddData(fir);

                    // Strips the tag, e.g. "土方--返" becomes "土方"; Mc follows Zhmc and ChuliDezc
                    // reprocesses the item against the project and unit data.
                    fir.Zhmc = fir.Zhmc.Replace("--返", "");
                    fir.Mc = fir.Zhmc;
                    GcDataArrange.ChuliDezc(mView.gongchengView.vm.xmProject_Data, mView.gongchengView.vm.Dwgc_property, fir);
                }

                // Unlike Jisuan_Click, no CalAll runs here, so the message asks the user to
                // recalculate.
                MessageBox.Show("取消设置成功，请重新计算工程造价。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);

                _urdata.SaveNewState();

                mView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "取消返费取费:", "");

                mView.Close();
            }
            catch (Exception ex)
            {
                // On error the dialog stays open and the code falls through to unlock the window.
                MessageBox.Show("取消设置出错" + ex.Message + "，请联系软件服务商。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            mView.IsEnabled = true;
            mView.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Jisuan_Click(object a, RoutedEventArgs b)
        {
            // Only ticked items with Fbcch equal to 0 take part; if there are none, the click does
            // nothing.
            if (ZhysItems.Where(h => h.IsSelected == true && h.Data.Fbcch == 0).ToList().Count < 1) return;
            mView.IsEnabled = false;
            mView.Cursor = System.Windows.Input.Cursors.Wait;
            // Holds the rows created for the current item; it is cleared at the start of each item
            // so they can be recorded as one Add batch.
            List<CostItem> lstDezc = new List<CostItem>();
            try
            {
                MessageBoxResult result = MessageBox.Show("确定要批量设置返费系数？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                {
                    mView.IsEnabled = true;
                    mView.Cursor = System.Windows.Input.Cursors.Arrow;
                    return;
                }
                List<CostItem3> a1 = new List<CostItem3>();
                foreach (var itemzm in ZhysItems.Where(h => h.IsSelected == true && h.Data.Fbcch == 0))
                {
                    lstDezc.Clear();
                    var fei = mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == itemzm.Data.Ysid);
                    // A ticked entry whose Ysid has no item in gDicFbfx is skipped.
                    if (fei == null) continue;
                    a1.Add(fei);
                    _urdata.AddData(mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 1 && h.PbParent == null && h.Mc == "返费" && h.Bh == "FEQD" && h.Ysid == itemzm.Data.Ysid).ToArray(), Operate.Delete, true, NeedCal.None);
                    // Old rebate rows are removed first. This keeps a rerun from doubling them,
                    // and because rebate rows also have RcjLb 1 and no PbParent, it keeps them out
                    // of the source query below.
                    mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.RcjLb == 1 && h.PbParent == null && h.Mc == "返费" && h.Bh == "FEQD" && h.Ysid == itemzm.Data.Ysid);
                    // Sequence numbers start at 50000 and rise by one per new row within an item,
                    // e.g. three source rows give 50000, 50001 and 50002.
                    int cs = 50000;
                    // One rebate row is made for each of the item's RcjLb 1 rows that has no
                    // PbParent. ToList is needed because the loop adds to gDicDezc.
                    foreach (var sl in mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == itemzm.Data.Ysid && h.PbParent == null && h.RcjLb == 1).ToList())
                    {

                        // Each new row is added before the next call, so the RcjID that
                        // CreateZContent gives keeps rising within the item.
                        var n1 = this.CreateZContent(itemzm.Data);
                        n1.Bh = "FEQD";
                        n1.Ysid = itemzm.Data.Ysid;
                        n1.Sjxh = cs;
                        n1.RcjLb = 1;
                        n1.Mc = "返费";
                        n1.Dw = "元";
                        // The quantity is copied from the source row; coefficient 1 and price 3
                        // (Dej and Xxj) are fixed.
                        n1.Sl = sl.Sl;
                        n1.Desl = sl.Sl;
                        n1.XiShu = 1m;
                        n1.Dej = 3m;
                        n1.Xxj = 3m;
                        n1.IsChaiFen = false;
                        n1.PbLb = 0;
                        n1.Ysid_Gl = 0;
                        mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(n1);
                        lstDezc.Add(n1);
                        cs++;
                    }
                    // The item's state is recorded before it is renamed.
                    _urdata.AddData(fei);
                    // Replacing and then appending leaves exactly one tag, e.g. "A--返" stays
                    // "A--返" instead of becoming "A--返--返".
                    fei.Zhmc = fei.Zhmc.Replace("--返", "");
                    fei.Zhmc = fei.Zhmc + "--返";
                    fei.Mc = fei.Zhmc;
                    fei.Tzbz = "设置返费";
                    GcDataArrange.ChuliDezc(mView.gongchengView.vm.xmProject_Data, mView.gongchengView.vm.Dwgc_property, fei);

                    // The new rows are recorded as Add only after they are in gDicDezc.
                    _urdata.AddData(lstDezc.ToArray(), Operate.Add, true, NeedCal.None);
                }
                // After all items are done, the calc flag is set and a single CalAll runs on this
                // unit's GcGuid.
                mView.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                mView.gongchengView.vm.xmProject_Data.cal.CalAll(mView.gongchengView.vm.Dwgc_property.GcGuid, false, true);
                _urdata.SaveNewState();

                mView.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "批量设置返费:", "");
                MessageBox.Show("批量添加返费系数成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                mView.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("批量添加返费系数出错" + ex.Message + "，请联系软件服务商。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            mView.IsEnabled = true;
            mView.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Exit_Click(object a, RoutedEventArgs b)
        {
            mView.Close();
        }


        /// <summary>
        /// 创建设置系数行
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CostItem CreateZContent(CostItem3 zhys)
        {
            // An item with no dezc rows gets RcjID 1.
            var rcjid = 1;
            var dezcs = mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid);

            if (dezcs.Any())
            {
                // One past the item's highest RcjID, e.g. existing IDs 1, 2 and 5 give 6.
                rcjid = dezcs.Select(h => h.RcjID).Max() + 1;
            }

            var rcj = new CostItem()
            {
                Ysid = zhys.Ysid,
                RcjID = rcjid
            };

            return rcj;
        }

        /// <summary>
        /// 设为选中
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void All_Click(object a, RoutedEventArgs b)
        {
            // Ticks every listed item, whatever is highlighted in the grid.
            if (ZhysItems.Count < 1) return;
            foreach (var item in ZhysItems)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// 取消选中
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QingChu_Click(object a, RoutedEventArgs b)
        {
            // Unticks every listed item.
            if (ZhysItems.Count < 1) return;
            foreach (var item in ZhysItems)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// 选中单元格
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QuYu_Click(object a, RoutedEventArgs b)
        {
            // Ticks only the rows highlighted in the grid; it returns when no row is highlighted.
            if (mView.dg_zhys.Selection.Row < 0) return;
            foreach (DropdownItem item in mView.dg_zhys.SelectedItems)
            {

               item.IsSelected = true;
            }
        }


        /// <summary>
        /// Raises a change only when a different collection is assigned, not when items are added
        /// or removed.
        /// </summary>
        public ObservableCollection<DropdownItem> ZhysItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Zhys; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_Zhys != value)
                {
                    _Zhys = value;
                    OnPropertyChanged("ZhysItems");
                }
            }
        }

        /// <summary>
        /// 初始化分部分项列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitZhys()
        {
            try
            {

                // Clearing first lets a reload replace the list instead of appending to it.
                if(ZhysItems!=null) ZhysItems.Clear();
                // Items with Fbcch -1 are left out; every other item starts unticked.
                foreach (var item in mView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch != -1))
                {
                    DropdownItem xz = new DropdownItem();
                    xz.IsSelected = false;
                    xz.Data = item;
                    ZhysItems.Add(xz);
                }
                mView.dg_zhys.ItemsSource = ZhysItems;
                if (mView.dg_zhys.Rows.Count > 0)
                {
                    // Puts the initial selection on row 0, column 2 when the grid has rows.
                    mView.dg_zhys.Select(0, 2);

                }
                mView.dg_zhys.AutoSizeRows(mView.dg_zhys.Rows, 5);

            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region GridCell编辑事件
        /// <summary>
        /// 内容是否允许编辑
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CellContentEditChanged(object a, CellEditEventArgs b)
        {
            var dg1 = a as C1FlexGrid;
            // Rejects row and column indexes outside the grid before any column is read.
            if (b.Row >= dg1.Rows.Count || b.Row < 0) return;
            if (b.Column >= dg1.Columns.Count || b.Column < 0) return;
            var strBoundName = dg1.Columns[b.Column].BoundPropertyName;
            // Editing is cancelled in every column except the one bound to DzfbNoCollapse.
            if (strBoundName != "DzfbNoCollapse")
            {
                b.Cancel = true;
            }

        }
        #endregion
    }
}
