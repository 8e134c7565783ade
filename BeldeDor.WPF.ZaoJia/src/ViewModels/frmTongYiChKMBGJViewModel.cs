/*
 * Lists the unit project's resource rows whose Qdlb is 0 in the window's grid and writes the
 * user's choices back into that project's data. The Edit button copies each row's Glxs into the
 * matching fbfx rows and template price entries. The Delete button turns selected rows into
 * template rows with Qdlb 3 and drops them from the template price list. Both record an undo step
 * and then recalculate the unit project. Grid events keep edits limited to two columns and bold
 * the rows whose Glxs is not zero.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using C1.WPF.FlexGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 统一推荐、设定清空
    /// </summary>
   public class frmTongYiChKMBGJViewModel:ModelBase, IDisposable
   {
        /// <summary>
        /// Host window; the constructor hooks every button and grid event on it.
        /// </summary>
        private ApprovalWindow frm;
        /// <summary>
        /// Replaced with a fresh instance at the start of each apply or generate run, so each run
        /// becomes its own undo step.
        /// </summary>
        private UndoRedoData undoredodata;
        /// <summary>
        /// Project captured once at construction from the global active project; later
        /// recalculations go through it even if the global value changes.
        /// </summary>
        private XmProject_Data gActvieXm;


        #region   人材机设定计算类型
        private System.Collections.ObjectModel.ObservableCollection<DropdownItem> listzhysxz;

        public System.Collections.ObjectModel.ObservableCollection<DropdownItem> ListZhysXz
        {
            get { return listzhysxz; }
            // Equal references are ignored, so no change notification is raised when the same
            // collection is assigned again.
            set { if (listzhysxz == value) return; listzhysxz = value; OnPropertyChanged("ListZhysXz"); }
        }
        #endregion
        public frmTongYiChKMBGJViewModel(ApprovalWindow _frmtongyichkmbgj)
        {
            this.frm = _frmtongyichkmbgj;
            gActvieXm = GlobalZaoJia.gActiveXm;
            this.ListZhysXz = new System.Collections.ObjectModel.ObservableCollection<DropdownItem>();
            frm.Loaded += new System.Windows.RoutedEventHandler(frm_Loaded);
            frm.EditButton.Click += new System.Windows.RoutedEventHandler(btnSave_Click);
            frm.DeleteButton.Click += new System.Windows.RoutedEventHandler(btnSaveTap_Click);
            frm.ApproveButton.Click += new System.Windows.RoutedEventHandler(btnTapToJsmbgj_Click);
            frm.CloseButton.Click += new System.Windows.RoutedEventHandler(btnTc_Click);


            // BeginningEdit blocks edits to read-only columns, and CellEditEnded refreshes row
            // bolding afterwards.
            frm.ItemGrid.BeginningEdit += new System.EventHandler<C1.WPF.FlexGrid.CellEditEventArgs>(fg_zhys_BeginningEdit);
            frm.ItemGrid.CellEditEnded += new System.EventHandler<C1.WPF.FlexGrid.CellEditEventArgs>(fg_zhys_CellEditEnded);

            frm.ItemGrid.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            frm.ItemGrid.AllowDragging = AllowDragging.Columns;

            // Cell appearance comes from a custom factory configured with "zhys.sptcl" and 1.
            frm.ItemGrid.CellFactory = new BeldeDor.WPF.ZaoJia.Views.Sptcl.SptclCellFactory("zhys.sptcl", 1);
        }
        #region       确定操作

        private void btnSave_Click(object a, RoutedEventArgs b)
        {
            if(ApplyCoefficients()==false)
            {
                return;
            }
            // The flag is set before CalAll runs for this unit project's GcGuid, and the success
            // message only appears when ApplyCoefficients returned true.
            frm.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            gActvieXm.cal.CalAll(frm.gongchengView.vm.Dwgc_property.GcGuid);
            System.Windows.MessageBox.Show("更新成功！", "确认", System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 确定保存设定数据
        /// </summary>
        private bool ApplyCoefficients()
        {
            // The nulls check below runs after this allocation, so an early return still leaves a
            // new, empty undo object in the field.
            undoredodata = new UndoRedoData();
            if (frm.gongchengView.vm.fbfx.vm.ListZhys == null || ListZhysXz == null) return false;
            try
            {
                foreach (var item in ListZhysXz)
                {
                    // Only rows whose Fbcch is 7, 8 or 0 are applied; all others are skipped and
                    // leave no undo record.
                    if (item.Data.Fbcch != 7 && item.Data.Fbcch != 8 && item.Data.Fbcch != 0)
                        continue;
                    // The row is recorded before its values change, so the undo step holds its
                    // earlier state.
                    this.undoredodata.AddData(item.Data, Operate.OperateChange, false);

                    // Matching uses OR, so shared keys spread the value. For example, an item with
                    // Ysid 5, Ysid_Gl 12 and Glxs 1.2 sets Glxs to 1.2 on every ListZhys row with
                    // Ysid 5 or Ysid_Gl 12.
                    frm.gongchengView.vm.fbfx.vm.ListZhys.Where(h => h.Ysid == item.Data.Ysid
                            || h.Ysid_Gl == item.Data.Ysid_Gl).ForEach(
                           g => g.Glxs = item.Data.Glxs
                        );
                    //修改模板预算价格表内容 系数名称
                    frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == item.Data.Ysid
                            || h.Ysid_gl == item.Data.Ysid_Gl).ForEach(
                           g => g.Xs = item.Data.Glxs
                        );
                    
                }
                // The state is saved only after every row has been applied, so the single undo
                // entry covers the whole batch.
                undoredodata.SaveNewState();
                frm.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoredodata, "统一资源量系数");
            }
            catch (Exception ex)
            {
                // Any exception aborts the batch and returns false. Changes made to rows before
                // the failure stay in place, and no undo entry is inserted.
                System.Windows.MessageBox.Show("出错：" + ex.ToString() + "请检查资源量系数输入是否正确", "确认", System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            return true;
        }
        #endregion

        #region     确定并生成模板

        private void btnSaveTap_Click(object a, RoutedEventArgs b)
        {
            if(GenerateTemplate()==false)
            {
                return;
            }
            // Reached only after a successful generate; the recalculation then sees the rows whose
            // Qdlb became 3.
            frm.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            gActvieXm.cal.CalAll(frm.gongchengView.vm.Dwgc_property.GcGuid);
            System.Windows.MessageBox.Show("生成计算模板成功，以后计算将根据所生成的模板项进行计算。请生成计算模板后重新套人材机单价文件！", "确认", System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
        }
        private bool GenerateTemplate()
        {

            if (frm.gongchengView.vm.fbfx.vm.ListZhys == null || ListZhysXz == null) return false;
            undoredodata = new UndoRedoData();
            try
            {
                var dellist = new List<DropdownItem>();
                foreach (var item in ListZhysXz)
                {
                    // Rows must pass the same Fbcch filter as ApplyCoefficients and must also be
                    // ticked.
                    if (item.Data.Fbcch != 7 && item.Data.Fbcch != 8 && item.Data.Fbcch != 0)
                        continue;
                    if(item.IsSelected == false)
                        continue;
                    this.undoredodata.AddData(item.Data, Operate.OperateChange, false);

                    // Matching rows get Qdlb 3, so XianShiYSS, which lists only Qdlb 0, will not
                    // list them the next time it runs.
                    frm.gongchengView.vm.fbfx.vm.ListZhys.Where(h => h.Ysid == item.Data.Ysid
                            || h.Ysid_Gl == item.Data.Ysid_Gl).ForEach(
                           g => g.Qdlb = 3
                        );

                    // Entries are removed from the template price list with the same OR match on
                    // Ysid or Ysid_gl.
                    frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicMbGj.RemoveAll(h => h.Ysid == item.Data.Ysid
                            || h.Ysid_gl == item.Data.Ysid_Gl);

                    // Removal is deferred to the second loop because changing ListZhysXz while the
                    // foreach enumerates it would throw.
                    dellist.Add(item);
               }

                if (dellist != null)
                {
                    foreach (var item in dellist)
                    {
                        ListZhysXz.Remove(item);
                        // The row's CostItem3 is also removed from ListZhys, so it drops out of
                        // the fbfx view.
                        frm.gongchengView.vm.fbfx.vm.ListZhys.Remove(item.Data);
                    }
                }
                undoredodata.SaveNewState();
                frm.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoredodata, "统一生成模板");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("出错：" + ex.ToString() + "请检查资源量系数输入是否正确", "确认", System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            return true;
        }
        #endregion

        private void frm_Loaded(object a, RoutedEventArgs b)
        {
            // The list is rebuilt and bound before the bolding loop, which needs the grid rows to
            // exist.
            XianShiYSS();

            #region  显示列设置
            WeiHuLie();
            #endregion
            if (frm.ItemGrid == null) return;

            for (int i = 0; i < frm.ItemGrid.Rows.Count; i++)
            {

                DropdownItem zhys = frm.ItemGrid.Rows[i].DataItem as DropdownItem;
                // Rows with a non-zero coefficient are shown in bold. This pass never resets a row
                // to normal weight.
                if (zhys.Data.Glxs != 0)
                {
                    frm.ItemGrid.Rows[i].FontWeight = System.Windows.FontWeights.Bold;
                }
            }
        }
        #region  列设置

        private void WeiHuLie()
        {
        }
        #endregion
        #region    数据网格设置
        /// <summary>
        /// Only columns bound to "Zhys.Glxs" or "IsSel" can be edited. Edits on an out-of-range row
        /// or column are not cancelled here.
        /// </summary>
        private void fg_zhys_BeginningEdit(object a, CellEditEventArgs b)
        {
            C1FlexGrid data = a as C1FlexGrid;
            if (b.Row < data.Rows.Count && b.Row >= 0)
            {
                if (b.Column < data.Columns.Count && b.Column >= 0)
                {
                    string member = data.Columns[b.Column].BoundPropertyName;
                    if (member != "Zhys.Glxs" && member != "IsSel")
                    {
                        b.Cancel = true;
                        return;
                    }
                }
            }
        }

        void fg_zhys_CellEditEnded(object a, CellEditEventArgs b)
        {
            // Every row is re-evaluated in both directions, so clearing a coefficient to 0 returns
            // that row to normal weight.
            for (int i = 0; i < frm.ItemGrid.Rows.Count; i++)
            {

                DropdownItem zhys = frm.ItemGrid.Rows[i].DataItem as DropdownItem;
                if (zhys.Data.Glxs != 0)
                {
                    frm.ItemGrid.Rows[i].FontWeight = System.Windows.FontWeights.Bold;
                }
                else
                {
                    frm.ItemGrid.Rows[i].FontWeight = System.Windows.FontWeights.Normal;
                }
            }
        }
        #endregion

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnTc_Click(object a, RoutedEventArgs b)
        {
            frm.Close();
        }
        #region  跳转到模板系数维护
        /// <summary>
        /// 跳转
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void btnTapToJsmbgj_Click(object a, RoutedEventArgs b)
        {

            // This window closes first, so the template window opens as a modal dialog on its own.
            btnTc_Click(a, b);
            ModelSettingWindow frmj = new ModelSettingWindow(frm.gongchengView);
            // Its owner is the window that hosts the project view it was given.
            frmj.Owner = System.Windows.Window.GetWindow(frmj.gongchengView);
            frmj.ShowDialog();
            
        }
        #endregion

        public void XianShiYSS()
        {
            try
            {
                // Clearing keeps the same collection instance, so the ListZhysXz setter raises no
                // change notification.
                if (ListZhysXz != null) ListZhysXz.Clear();
                foreach (CostItem3 item in frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(p => p.Qdlb == 0))
                {
                    DropdownItem i = new DropdownItem();
                    i.IsSelected = false;
                    i.Data = item;
                    ListZhysXz.Add(i);

                }
                // Setting ItemsSource again makes the grid rebuild its rows from the refreshed
                // list.
                frm.ItemGrid.ItemsSource = ListZhysXz;
                if (frm.ItemGrid.Rows.Count > 0)
                {
                    // The first cell is selected only when there are rows, because selecting row 0
                    // of an empty grid has no target.
                    frm.ItemGrid.Select(0, 0);
                }
                frm.ItemGrid.AutoSizeRows();

            }
            catch (Exception)
            {
            }

        }

        public void Dispose()
        {
        }




    }
}
