/*
 * Backs a selection window that lists the cost rows of the current unit project and, on
 * confirmation, adds a conversion row after each chosen row. The constructor wires the grid and
 * button events, and the window's Loaded event fills the grid through GetInit. CmdOK_Click first
 * checks the entered code and the project's quota library. It then removes earlier conversion rows
 * for that code and, for each selected row, computes a coefficient with Strzifen2FindGl and Sjsl2
 * and inserts a linked row. All changes go into one undo entry, followed by a full cost
 * recalculation.
 */
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmShiZhXJHJSViewModel : ModelBase
    {
        /// <summary>
        /// Every handler reads this window's controls and reaches the project data through
        /// _frm.gongchengView.vm.
        /// </summary>
        private ItemSelectWindow _frm;
        /// <summary>
        /// A new instance is created on each confirmation and collects every removed and added row,
        /// so the whole conversion becomes one undo step.
        /// </summary>
        private UndoRedoData StateToSave = null;
        /// <summary>
        /// Holds one grid row per cost row; it is the same collection exposed as Items and bound as
        /// the grid's source.
        /// </summary>
        private ObservableCollection<DropdownItem> _ZhysXz;
        public frmShiZhXJHJSViewModel(ItemSelectWindow _shxjh)
        {
            _frm = _shxjh;
            // Going through Items creates the list that GetInit later clears and refills, so it
            // must exist before the window's Loaded event fires.
            Items = new ObservableCollection<DropdownItem>();
            _frm.ItemGrid.BeginningEdit += C1FlexGridBeginningEdit;
            _frm.Loaded += User_Loaded;
            _frm.CmdSelectAll.Click += CmdSelectAll_Click;
            _frm.CmdClear.Click += CmdClear_Click;
            _frm.CmdOK.Click += CmdOK_Click;
            _frm.CmdExit.Click += CmdExit_Click;

            _frm.ItemGrid.SetFgDefault(SelectionMode.RowRange);
            _frm.ItemGrid.CellFactory = new SptclCellFactory("CheckBox", 2);
        }
        private void C1FlexGridBeginningEdit(object a, CellEditEventArgs b)
        {
            C1FlexGrid dg = a as C1FlexGrid;
            // Out-of-range cells return without cancelling; in-range cells are editable only in
            // the IsSel column, and every other column cancels the edit.
            if (b.Row >= dg.Rows.Count || b.Row < 0) return;
            if (b.Column >= dg.Columns.Count || b.Column < 0) return;
            var BoundPropertyName = dg.Columns[b.Column].BoundPropertyName;
            switch (BoundPropertyName)
            {
                case "IsSel":
                    break;
                default:
                    b.Cancel = true;
                    break;
            }
        }
        private void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            _frm.Close();
        }
        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The entered code is also written to Bh on the rows this creates and is used to
                // find earlier ones, so an empty box stops here.
                if (_frm.SearchBox.Text == "")
                {
                    MessageBox.Show("请选择准入矿山", AppMessage.MSG0000, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                string strDEMC = _frm.gongchengView.vm.Dwgc_property.DQDE;
                // Nothing is changed until the quota name contains the checked character, matches
                // a library entry, and that entry's file exists.
                if (strDEMC.IndexOf("鄂") < 0)
                {
                    MessageBox.Show("您选择的准入矿山不是湖北省定额，不能执行准入矿山单价换算定额换算。", AppMessage.MSG0000, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                DeList dEl = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == strDEMC);
                if (dEl == null)
                {
                    MessageBox.Show("未查找到准入矿山的目录定额库，请检查。", AppMessage.MSG0000, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (!GcDataArrange.IsDeFileExist(dEl.DekId))
                {
                    MessageBox.Show("未查找到准入矿山的目录定额库文件，请检查。", AppMessage.MSG0000, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                string gDeXh = dEl.DekId;
                string gDeYsMk = dEl.Zybj;
                //撤销
                StateToSave = new UndoRedoData();
                // StateToSave is created before the prompt, so answering No leaves it unused and
                // the project unchanged.
                var result = MessageBox.Show("您确认要换算吗？已添加换算条目会替换。", AppMessage.MSG0000, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    #region  已经添加的换算条目替换
                    // Earlier conversion rows are found by the marker in Zhmc together with the
                    // same code in Bh; the ToList copy lets RemoveAll change gDicFbfx inside the
                    // loop.
                    List<CostItem3> dicOldHSItems = _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h =>
                         (h.Zhmc.IndexOf("(换:准入矿山)-") >= 0) //原来已经添加的
                         && h.Bh == _frm.SearchBox.Text //同一个矿山添加
                    ).ToList();
                    foreach (var odlitem in dicOldHSItems)
                    {
                        // Each old row is recorded before it is deleted so the undo entry can
                        // restore it.
                        StateToSave.AddData(odlitem, Operate.ModifyZhData);

                        //从工程列表库删除
                        _frm.gongchengView.vm.gcdataoperrate.ShanChuDYJL(_frm.gongchengView.vm.Dwgc_property,
                             odlitem);
                        //从单位工程中删除
                        _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.RemoveAll(h => h.Ysid == odlitem.Ysid);
                    }
                    #endregion
                    //预算页面设置为等待状态
                    _frm.CmdOK.IsEnabled = false;
                    // The disabled button and wait cursor stay in place until after the success
                    // message, or until the catch block resets them.
                    _frm.Cursor = Cursors.Wait;
                    decimal gGlxs;
                    // 子目数据进行换算
                    for (int i = 0; i < _ZhysXz.Count; i++)
                    {
                        if (_ZhysXz[i].IsSelected == false) continue;
                        // Rows that are themselves conversion rows are skipped, so a row created
                        // here is never converted again.
                        if (_ZhysXz[i].Data.Zhmc.IndexOf("(换:准入矿山)-", StringComparison.Ordinal) >= 0) continue;
                        gGlxs = Strzifen2FindGl(_ZhysXz[i].Data.Ysid);
                        // A zero sum, including the zero returned when Strzifen2FindGl hits an
                        // exception, means this row gets no conversion.
                        if (gGlxs == decimal.Zero) continue;
                        // The project-wide Ysid counter is incremented first so the new row
                        // receives an id that is not yet in use.
                        _frm.gongchengView.vm.Dwgc_property.dwgc_data.Ysid++;
                        CheckedList oJjcx = _frm.gongchengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf);

                        // This is the position right after the source row; if the source is not in
                        // the list, IndexOf gives -1 and the new row goes to index 0.
                        var orXh = _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(_ZhysXz[i].Data) + 1;
                        //增加那个换算条目
                        CostItem3 odl = new CostItem3();
                        odl.Ysid = _frm.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                        odl.Zybj = gDeYsMk;
                        odl.Zmlb = EM_Zmlb.ZI.Des();
                        odl.Bh =_frm.SearchBox.Text;
                        odl.Tzbz = "";
                        odl.Zhmc = "(换:准入矿山)-";
                        odl.Cgdw = "kg";
                        odl.Dw = "kg";
                        odl.Yssl = decimal.One;
                        odl.Cysl = decimal.One;
                        odl.Zhxs = 1;
                        odl.Bzbh = "";
                        odl.Mc = odl.Zhmc;
                        odl.Qdtz = "";
                        odl.QdGznr = "";
                        odl.Fbcch = 0;

                        odl.Qdlb = 0;

                        // Ysid_Gl and Glxs link the new row to its source row and carry the
                        // computed coefficient.
                        odl.Ysid_Gl = _ZhysXz[i].Data.Ysid;
                        odl.Glxs = gGlxs;
                        odl.Qfid = _ZhysXz[i].Data.Qfid;
                        odl.Glffl = _ZhysXz[i].Data.Glffl;
                        odl.Lrfl = _ZhysXz[i].Data.Lrfl;
                        // The row is inserted into the list before AddGjItemsFromDb fills it from
                        // library gDeXh, using the entered code and a quantity of one.
                        _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Insert(orXh, odl);
                        // 加入准入矿山换算定额
                        _frm.gongchengView.vm.gcdataoperrate.AddGjItemsFromDb(_frm.gongchengView.vm.xmProject_Data, _frm.gongchengView.vm.Dwgc_property,
                            gDeXh, _frm.SearchBox.Text, odl, decimal.One);
                        //撤销
                        StateToSave.AddData(odl, Operate.AddZhData);
                    }
                    // The parent and child structure is rebuilt once after all insertions; only
                    // then is the undo entry closed and stored.
                    GcDataArrange.ChuliParentAndChildrenFbFx(_frm.gongchengView.vm.Dwgc_property);
                    StateToSave.SaveNewState();              //存储Redo(当前)状态
                    _frm.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(StateToSave, "dgTzbzGCL");
                    //将gDicIsCal置为true,用于判断费用是否需要重新计算
                    _frm.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                    // gDicIsCal marks the costs as stale, and CalAll then recalculates the project
                    // identified by GcGuid.
                    _frm.gongchengView.vm.xmProject_Data.cal.CalAll(_frm.gongchengView.vm.Dwgc_property.GcGuid, false, true);

                    MessageBox.Show("换算完成, 已换算的子目请关注手动换算的标志。", AppMessage.MSG0000, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    _frm.CmdOK.IsEnabled = true;
                    _frm.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above ends here; the button and cursor are reset so the
                // user can try again.
                MessageBox.Show("换算发生异常：" + ex.Message + "。操作已经回滚，请重新尝试。", AppMessage.MSG0000, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                _frm.CmdOK.IsEnabled = true;
                _frm.Cursor = Cursors.Arrow;
            }

        }
        /// <summary>
        /// Sums, for one cost row, the material entries with RcjLb 2 and the given name, computed
        /// with Sjsl2 mode 2. Entries in kg are added as they are, and entries in the second unit
        /// are divided by 1000. For example, 3 kg plus 2000 of the second unit gives 3 + 2 = 5. Any
        /// exception returns zero.
        /// </summary>
        private decimal Strzifen2FindGl(int LngYSID)
        {
            try
            {
                decimal dSum;
                dSum = 0;
                foreach (CostItem item in _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.Mc == "炸药" && h.Dw == "kg" && h.Ysid == LngYSID))
                {
                    dSum = dSum + Sjsl2(item, 2);
                }
                foreach (CostItem item in _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.RcjLb == 2 && h.Mc == "炸药" && h.Dw == "千发" && h.Ysid == LngYSID))
                {
                    dSum = dSum + Sjsl2(item, 2) / 1000;
                }
                return dSum;
            }
            catch (Exception)
            {
                return decimal.Zero;
            }
        }
        /// <summary>
        /// In mode 1 a top-level entry is its Sjsl times its DeParent's Sjgcl; in any other mode it
        /// is just Sjsl. A child entry multiplies its Sjsl by its parent's recursive result, or
        /// gives zero when the parent has IsChaiFen false. Example in mode 2: child 0.5 under a
        /// split top-level parent of 4 gives 0.5 × 4 = 2. Every level is rounded to PreZCSl.
        /// </summary>
        private decimal Sjsl2(CostItem odlitem, int iAtFlg = 1)
        {
            if (odlitem.PbParent == null)
            { 
                if (iAtFlg == 1)
                {
                    return (odlitem.Sjsl * odlitem.DeParent.Sjgcl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return (odlitem.Sjsl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            else
            {
                //2022-08-18 如果父节点没有拆分，则不应该影响他的子节点，故在此直接将换算值计算为0
                if (!odlitem.PbParent.IsChaiFen)
                {                    
                    return decimal.Zero;
                }
                return (odlitem.Sjsl * Sjsl2(odlitem.PbParent, iAtFlg)).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
        }
        private void CmdClear_Click(object sender, RoutedEventArgs e)
        {
            // Clears the tick on every row, whatever its type.
            foreach (DropdownItem p in _ZhysXz)
            {
                p.IsSelected = false;
            }
        }
        private void CmdSelectAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (DropdownItem p in _ZhysXz)
            {
                // Only rows with Fbcch zero whose Zmlb equals ZI's description are ticked; rows
                // that were already ticked stay ticked.
                if (p.Data.Fbcch == 0 &&p.Data.Zmlb== EM_Zmlb.ZI.Des())
                {
                    p.IsSelected = true;
                }
            }
        }
        private void User_Loaded(object sender, RoutedEventArgs e)
        {
            GetInit();
        }

        private void GetInit()
        {
            try
            {
                // The list is emptied and refilled in place so the grid keeps the same source
                // collection; any exception is swallowed and leaves the list as far as it got.
                if (_ZhysXz != null)
                    _ZhysXz.Clear();
                foreach (CostItem3 p in _frm.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    DropdownItem istrZhxz = new DropdownItem();
                    istrZhxz.IsSelected = false;
                    istrZhxz.Data = p;
                    _ZhysXz.Add(istrZhxz);
                }
                _frm.ItemGrid.ItemsSource = _ZhysXz;
                if (_frm.ItemGrid.Rows.Count > 0)
                {
                    // The initial selection at row 0, column 2 is skipped when the list is empty.
                    _frm.ItemGrid.Select(0, 2);
                }
                _frm.ItemGrid.AutoSizeRows();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The setter replaces the list and raises a change notice only when a different instance
        /// is given.
        /// </summary>
        public ObservableCollection<DropdownItem> Items
        {
            get
            {
                return _ZhysXz;
            }
            set
            {
                if (!ReferenceEquals(_ZhysXz, value))
                {
                    _ZhysXz = value;
                    OnPropertyChanged("ZhysXz");
                }
            }
        }
    }
}
