/*
 * Lets the user choose machinery records found for the project's resource summary rows and loads
 * them into the current unit project as cost items. When the window loads, it resolves the
 * project's DE library and fills DxjxXz with one preselected DxjxItem per record that the database
 * returns for each summary row. The grid shows that collection, and only its IsSel column can be
 * edited. On OK, it can first delete existing items whose Bh starts with certain prefixes. It then
 * inserts one CostItem3 per selected row, either under a parent item in gDicDjCsxm or at the end
 * of gDicFbfx, records every change in one UndoRedoData, and recalculates the project.
 */
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dxjx;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmJSDXJXViewModel : ModelBase
    {
        /// <summary>
        /// The window that owns every control; each handler reaches the project data through
        /// frmObj.gongchengView.vm.
        /// </summary>
        readonly MajorItemWindow frmObj;
        /// <summary>
        /// Copied from the resolved DE library in FrmObj_Loaded and stamped into Zybj on every
        /// inserted item; it stays "" if no library was found.
        /// </summary>
        string zybj = "";
        /// <summary>
        /// Set on load from the project's DE library. During OK it may be replaced by the id of the
        /// library whose Zybj is "999", and it then stays replaced for the remaining items and any
        /// later click.
        /// </summary>
        string dekid;

        /// <summary>
        /// Created fresh on each OK click, so every deletion and insertion of one load becomes a
        /// single undo step.
        /// </summary>
        UndoRedoData _undoredo;
        /// <summary>
        /// Only wires the grid and handlers here; DxjxXz stays empty until the window raises
        /// Loaded.
        /// </summary>
        public frmJSDXJXViewModel(MajorItemWindow _jsdxjx)
        {
            frmObj = _jsdxjx;
            // Sets the grid's defaults and lets the user select contiguous row ranges.
            FlexGridExtension.SetFgDefault(frmObj.Dg_DaXingJX, C1.WPF.FlexGrid.SelectionMode.RowRange);
            DxjxXz = new ObservableCollection<DxjxItem>();
            frmObj.Loaded += FrmObj_Loaded;
            frmObj.CmdExit.Click += CmdExit_Click;
            frmObj.cmdOK.Click += CmdOK_Click;
            frmObj.Dg_DaXingJX.BeginningEdit += Dg_DaXingJX_BeginningEdit;
        }

        private void CmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns before the button is disabled, so with nothing loaded the OK button
                // stays usable and nothing changes.
                if (DxjxXz.Count < 1) return;
                // Disabled for the rest of the operation; only the catch block turns it back on,
                // since on success the window closes.
                frmObj.cmdOK.IsEnabled = false;
                // A lazy union of the three item lists in the order Fbfx, ZjCsxm, DjCsxm;
                // duplicate references appear once.
                var ysidlist = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);
                _undoredo = new UndoRedoData();
                // On No, deletion is skipped but the insertion steps below still run.
                if (MessageBox.Show("是否删除当前工程发包方下材天子承上下项目的材料和机械?", "鲁班测试版", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Keeps items whose Bh starts with Z00, C00, D00 or Z80, plus those starting
                    // with J001. For example, "Z00080", the parent created below, matches, while
                    // "A00100" does not. ToList materialises the set first, because the body
                    // removes from the same lists the union reads.
                    foreach (var item in ysidlist.Where(h => !(h.Bh.IndexOf("Z00") != 0 && h.Bh.IndexOf("C00") != 0
                        && h.Bh.IndexOf("D00") != 0 && h.Bh.IndexOf("Z80") != 0) || h.Bh.IndexOf("J001") == 0).ToList())
                    {
                        // Recorded as a deletion before removal, so undo can restore it.
                        _undoredo.AddData(item, Operate.删除);
                        frmObj.gongchengView.vm.gcdataoperrate.ShanChuDYJL(frmObj.gongchengView.vm.Dwgc_property, item, _undoredo);
                        // Removes by Ysid from all three lists, whichever list the item came from.
                        frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.RemoveAll(h => h.Ysid == item.Ysid);
                        frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(h => h.Ysid == item.Ysid);
                        frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(h => h.Ysid == item.Ysid);
                    }
                }
                // When checked, new items go into gDicDjCsxm under a parent item; otherwise they
                // are appended to gDicFbfx.
                if (frmObj.ChkCSXM.IsChecked == true)//添加材天子项
                {
                    int ysid = 0;
                    // LastOrDefault picks the last parent matching all three conditions, so when
                    // several exist the new items follow the last one.
                    var csxmdwgc = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.LastOrDefault(h => h.Qdlb == 1 && h.Zhmc.IndexOf("材天子") >= 0 && h.Fbcch == 5);
                    int index;
                    // No parent exists, so one is created with Fbcch 5 and Qdlb 1, which lets the
                    // lookup above find it next time.
                    if (csxmdwgc == null)//添加材料材天子分包方
                    {
                        // The project-wide counter is incremented before it is read, so each new
                        // item gets a fresh number; for example, a counter at 120 gives Ysid 121.
                        frmObj.gongchengView.vm.Dwgc_property.dwgc_data.Ysid++;
                        ysid = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                        CostItem3 bj = new CostItem3()
                        {
                            Ysid = ysid,
                            Zybj = "",
                            Bh = "Z00080",
                            Tzbz = "",
                            Zhmc = "材天子",
                            Cgdw = "元",
                            Dw = "元",
                            Yssl = 1,
                            Cysl = 1,
                            Zhxs = 1,
                            Bzbh = "",
                            Mc = "材天子",
                            Qdtz = "",
                            QdGznr = "",
                            Fbcch = 5,
                            QdtzEnable = true,
                            Qdlb = 1,
                        };
                        frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Add(bj);
                        GcDataInitial.SortQd(frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.ToList());
                        _undoredo.AddData(bj, Operate.新增);
                        // Children start at the end of gDicDjCsxm.
                        index = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Count;
                    }
                    else
                    {
                        // Adding 1 places the first child right after the parent; with the parent
                        // at position 4, children land at 5, 6 and so on.
                        index = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.IndexOf(csxmdwgc) + 1;
                    }
                    // Only checked rows are inserted, in the order they appear in DxjxXz.
                    for (int i = 0; i < DxjxXz.Count; i++)
                    {
                        if (DxjxXz[i].IsSel)
                        {
                            frmObj.gongchengView.vm.Dwgc_property.dwgc_data.Ysid++;
                            ysid = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                            // Qfid comes from the first entry flagged Mrqf; if there is none, Qfid
                            // is 0.
                            var jjcx = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf == true);
                            // With this option the item's rates are derived from its Qfid by
                            // SetFL_FromQfid. The other branch instead sets Glffl and Lrfl to 0
                            // and skips that call.
                            if (frmObj.OptNanTong.IsChecked == true)
                            {
                                // Zhmc and Mc join the machinery name with the summary row's name.
                                CostItem3 bh = new CostItem3()
                                {
                                    Ysid = ysid,
                                    Zybj = zybj,
                                    Zmlb = "2",
                                    Bh = DxjxXz[i].Dxjx.Jxbh,
                                    Tzbz = "",
                                    Zhmc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Cgdw = DxjxXz[i].Dxjx.Dw,
                                    Dw = DxjxXz[i].Dxjx.Dw,
                                    Yssl = 1,
                                    Cysl = 1,
                                    Zhxs = 1,
                                    Bzbh = "",
                                    Mc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Qdtz = "",
                                    QdGznr = "",
                                    Fbcch = 0,
                                    Qdlb = 1,
                                    Qfid = jjcx == null ? 0 : jjcx.Qfid,
                                };
                                // Inserting and then advancing index keeps the selected items
                                // contiguous and in selection order after the parent.
                                frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Insert(index, bh);
                                index += 1;
                                // Runs after the item is in the list and before it is recorded as
                                // added.
                                GcDataInitial.SetFL_FromQfid(frmObj.gongchengView.vm.xmProject_Data, frmObj.gongchengView.vm.Dwgc_property, bh, _undoredo);
                                _undoredo.AddData(bh, Operate.新增);
                                // GetValue defaults to "", so without the setting the library from
                                // FrmObj_Loaded is kept.
                                if (
                                    frmObj.gongchengView.vm.Dwgc_property.GetValue("Etc_Js_SecondMod", "")
                                    .Contains("3")
                                    )
                                {
                                    var shanghaiDek = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == "999");//取上海de库
                                    if (shanghaiDek != null)
                                    {
                                        dekid = shanghaiDek.DekId;
                                    }
                                }
                                // Passes the current dekid, the machinery code and the new item
                                // with 1, using the same UndoRedoData so these additions undo
                                // together.
                                frmObj.gongchengView.vm.gcdataoperrate.AddGjItemsFromDb(
                                    frmObj.gongchengView.vm.xmProject_Data,
                                    frmObj.gongchengView.vm.Dwgc_property,
                                    dekid,
                                    DxjxXz[i].Dxjx.Jxbh, bh, 1, _undoredo);
                            }
                            else
                            {
                                // Same as the option branch above, except that Glffl and Lrfl are
                                // fixed at 0 and SetFL_FromQfid is not called.
                                CostItem3 cl = new CostItem3()
                                {
                                    Ysid = ysid,
                                    Zybj = zybj,
                                    Zmlb = "2",
                                    Bh = DxjxXz[i].Dxjx.Jxbh,
                                    Tzbz = "",
                                    Zhmc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Cgdw = DxjxXz[i].Dxjx.Dw,
                                    Dw = DxjxXz[i].Dxjx.Dw,
                                    Yssl = 1,
                                    Cysl = 1,
                                    Zhxs = 1,
                                    Bzbh = "",
                                    Mc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Qdtz = "",
                                    QdGznr = "",
                                    Fbcch = 0,
                                    Qdlb = 1,
                                    Qfid = jjcx == null ? 0 : jjcx.Qfid,
                                    Glffl = 0, //默认情况下为0；
                                    Lrfl = 0, //默认情况下为0；
                                };
                                frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Insert(index, cl);
                                index += 1;
                                _undoredo.AddData(cl, Operate.新增);
                                if (frmObj.gongchengView.vm.Dwgc_property.GetValue("Etc_Js_SecondMod", "").Contains("3"))
                                {
                                    var shanghaiDek = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == "999");//取上海de库
                                    if (shanghaiDek != null)
                                    {
                                        dekid = shanghaiDek.DekId;
                                    }
                                }
                                frmObj.gongchengView.vm.gcdataoperrate.AddGjItemsFromDb(
                                    frmObj.gongchengView.vm.xmProject_Data,
                                    frmObj.gongchengView.vm.Dwgc_property,
                                    dekid,
                                    DxjxXz[i].Dxjx.Jxbh, cl, 1, _undoredo);
                            }
                        }
                    }
                }
                else//不包含操天子项
                {
                    // The same steps as the branch above, but targeting gDicFbfx with Qdlb 0 and
                    // no parent item.
                    int ysid = 0;
                    // Starting at Count appends the new items after all existing Fbfx entries, in
                    // selection order.
                    int index = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Count;
                    for (int i = 0; i < DxjxXz.Count; i++)
                    {
                        if (DxjxXz[i].IsSel)
                        {
                            frmObj.gongchengView.vm.Dwgc_property.dwgc_data.Ysid++;
                            ysid = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                            var jjcx = frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf == true);
                            if (frmObj.OptNanTong.IsChecked == true)
                            {
                                // Mc is left "" in this branch, while the other Fbfx branch fills
                                // it.
                                CostItem3 fbf = new CostItem3()
                                {
                                    Ysid = ysid,
                                    Zybj = zybj,
                                    Zmlb = "2",
                                    Bh = DxjxXz[i].Dxjx.Jxbh,
                                    Tzbz = "",
                                    Zhmc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Cgdw = DxjxXz[i].Dxjx.Dw,
                                    Dw = DxjxXz[i].Dxjx.Dw,
                                    Yssl = 1,
                                    Cysl = 1,
                                    Zhxs = 1,
                                    Bzbh = "",
                                    Mc = "",
                                    Qdtz = "",
                                    QdGznr = "",
                                    Fbcch = 0,
                                    Qdlb = 0,
                                    Qfid = jjcx == null ? 0 : jjcx.Qfid,
                                };
                                frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Insert(index, fbf);
                                index += 1;
                                GcDataInitial.SetFL_FromQfid(frmObj.gongchengView.vm.xmProject_Data, frmObj.gongchengView.vm.Dwgc_property, fbf, _undoredo);
                                _undoredo.AddData(fbf, Operate.新增);
                                if (frmObj.gongchengView.vm.Dwgc_property.GetValue("Etc_Js_SecondMod", "").Contains("3"))
                                {
                                    var shanghaiDek = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == "999");//取上海de库
                                    if (shanghaiDek != null)
                                    {
                                        dekid = shanghaiDek.DekId;
                                    }
                                }
                                frmObj.gongchengView.vm.gcdataoperrate.AddGjItemsFromDb(
                                    frmObj.gongchengView.vm.xmProject_Data,
                                    frmObj.gongchengView.vm.Dwgc_property,
                                    dekid,
                                    DxjxXz[i].Dxjx.Jxbh, fbf, 1, _undoredo);
                            }
                            else
                            {
                                // Rates are fixed at 0 here and SetFL_FromQfid is not called.
                                CostItem3 cl = new CostItem3()
                                {
                                    Ysid = ysid,
                                    Zybj = zybj,
                                    Zmlb = "2",
                                    Bh = DxjxXz[i].Dxjx.Jxbh,
                                    Tzbz = "",
                                    Zhmc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Cgdw = DxjxXz[i].Dxjx.Dw,
                                    Dw = DxjxXz[i].Dxjx.Dw,
                                    Yssl = 1,
                                    Cysl = 1,
                                    Zhxs = 1,
                                    Bzbh = "",
                                    Mc = DxjxXz[i].Dxjx.Jxmc + DxjxXz[i].RcjHz.Mc,
                                    Qdtz = "",
                                    QdGznr = "",
                                    Fbcch = 0,
                                    Qdlb = 0,
                                    Qfid = jjcx == null ? 0 : jjcx.Qfid,
                                    Glffl = 0, //默认情况下为0；
                                    Lrfl = 0, //默认情况下为0；
                                };
                                frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Insert(index, cl);
                                index += 1;
                                _undoredo.AddData(cl, Operate.新增);
                                if (frmObj.gongchengView.vm.Dwgc_property.GetValue("Etc_Js_SecondMod", "").Contains("3"))
                                {
                                    var shanghaiDek = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == "999");//取上海de库
                                    if (shanghaiDek != null)
                                    {
                                        dekid = shanghaiDek.DekId;
                                    }
                                }
                                frmObj.gongchengView.vm.gcdataoperrate.AddGjItemsFromDb(
                                    frmObj.gongchengView.vm.xmProject_Data,
                                    frmObj.gongchengView.vm.Dwgc_property,
                                    dekid,
                                    DxjxXz[i].Dxjx.Jxbh, cl, 1, _undoredo);
                            }
                        }
                    }
                }
                // Runs once after all deletions and insertions, so the links reflect the final
                // list contents.
                BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.ChuliParentAndChildrenZhys(frmObj.gongchengView.vm.Dwgc_property);//加入项目节点信息
                // The state is saved before the record is pushed onto the undo stack, so the entry
                // holds the finished changes.
                _undoredo.SaveNewState();
                frmObj.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_undoredo, OptType.读取大型机械信息, "", HuanSuan.非换算);
                // The flag is set before CalAll recalculates the project identified by GcGuid.
                frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                frmObj.gongchengView.vm.xmProject_Data.cal.CalAll(frmObj.gongchengView.vm.Dwgc_property.GcGuid);
                MessageBox.Show("大型机械载入完成!", "鲁班测试版", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // On success the window closes with OK still disabled.
                frmObj.Close();
            }
            catch (Exception ex)
            {
                // Only reports the error and re-enables OK; list changes made before the exception
                // are left as they are.
                MessageBox.Show("出现错误" + ex.Message + ",机械数据导入失败.?", "鲁班测试版", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                frmObj.cmdOK.IsEnabled = true;
            }
        }

        /// <summary>
        /// Bound to the grid as its ItemsSource in LoadDxjxXz; IsSel on each item decides what OK
        /// inserts.
        /// </summary>
        public ObservableCollection<DxjxItem> DxjxXz
        {
            get { return _DxjxXz; }
            set
            {
                // A reference comparison, so change notification fires only when a different
                // collection is assigned.
                if (_DxjxXz != value)
                {
                    _DxjxXz = value;
                    base.OnPropertyChanged("DxjxXz");
                }
            }
        }

        /// <summary>
        /// Restricts editing to the IsSel checkbox column.
        /// </summary>
        private void Dg_DaXingJX_BeginningEdit(object sender, C1.WPF.FlexGrid.CellEditEventArgs e)
        {
            var dg = sender as C1.WPF.FlexGrid.C1FlexGrid;
            // Out-of-range rows or columns return without cancelling, so the edit goes ahead.
            if (e.Row >= dg.Rows.Count || e.Row < 0)
                return;
            if (e.Column >= dg.Columns.Count || e.Column < 0)
                return;
            var fieldname = dg.Columns[e.Column].BoundPropertyName;
            // Any column other than IsSel has its edit cancelled.
            if (fieldname != "IsSel")
            {
                e.Cancel = true;
                return;
            }
        }

        private ObservableCollection<DxjxItem> _DxjxXz;
        /// <summary>
        /// Finds the DE library whose DekMc equals the project's DQDE. If none exists, it warns and
        /// leaves DxjxXz empty, so OK does nothing.
        /// </summary>
        private void FrmObj_Loaded(object sender, RoutedEventArgs e)
        {
            var strdekMC = frmObj.gongchengView.vm.Dwgc_property.DQDE;
            var dedetail = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == strdekMC);
            if (dedetail == null)
            {
                MessageBox.Show("当前工程DE库不存在", "鲁班测试版", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            zybj = dedetail.Zybj;
            dekid = dedetail.DekId;
            LoadDxjxXz();
        }
        private void LoadDxjxXz()
        {
            // Takes summary rows with RcjLb 3, RcjLbMx 0 and a nonzero Sl. Each can return several
            // records, and each record becomes a checked grid row; a row with 2 records gives 2
            // checked rows sharing that RcjHz.
            foreach (var item in frmObj.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where(h => h.RcjLb == 3 && h.RcjLbMx == 0 && h.Sl != 0))
            {
                var dxjxshijixi = new ObservableCollection<DxjxRecord>(DbEntrance.getInstance().FindDxjx(dekid, item.Bh));
                foreach (var cell in dxjxshijixi)
                {
                    var dx = new DxjxItem();
                    dx.IsSel = true;
                    dx.Dxjx = cell;
                    dx.RcjHz = item;
                    DxjxXz.Add(dx);
                }
            }
            // The grid is bound only after the collection is filled.
            frmObj.Dg_DaXingJX.ItemsSource = DxjxXz;
        }

        /// <summary>
        /// Closes without touching project data or undo state.
        /// </summary>
        private void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            frmObj.Close();
        }
    }
}
