/*
 * Backs a window that lists the cost rows of gZhys.gDicFbfx in a FlexGrid with a check box per
 * row, and on apply turns the checked rows into RcjLb 3 items under one "~DB002" row in
 * gDicDjCsxm. LoadData fills ZhysRows when the window loads. The select-all, clear and edit
 * handlers only change the IsSelected flag on those rows, and OnApplyClick reads that flag. On
 * apply the parent row is found or created first, then items are fetched from the database per
 * checked row and attached to it. Each change is recorded in one UndoRedoData, then the project is
 * recalculated and the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Views.Sptcl;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ZhysSelectViewModel : ModelBase
    {
        /// <summary>
        /// The window this view model drives; every handler reads its controls and its
        /// gongchengView data through this reference.
        /// </summary>
        CostTypeWindow _ylczys;
        /// <summary>
        /// Active project taken once at construction; the apply step reads its first entry in
        /// gGcList for the ngcsfddqf flag.
        /// </summary>
        XmProject_Data zaojiaData;
        ObservableCollection<DropdownItem> _ZhysXz;

        string zaiyong = "";

        /// <summary>
        /// Ysid of the parent row that the generated items are attached to, set during apply before
        /// the item loop.
        /// </summary>
        int ysid = 0;

        /// <summary>
        /// Collects every add and change made by one apply so the whole batch is undone as a single
        /// step.
        /// </summary>
        UndoRedoData undoredo = null;
        /// <summary>
        /// Wires grid settings and button handlers; the rows are not filled here but in OnLoaded,
        /// so ZhysRows stays empty until the window's Loaded event fires.
        /// </summary>
        public ZhysSelectViewModel(CostTypeWindow _ylczys)
        {
            this._ylczys = _ylczys;

            zaojiaData = GlobalZaoJia.gActiveXm;
            ZhysRows = new ObservableCollection<DropdownItem>();


            // 窗体加载
            this._ylczys.Loaded += OnLoaded;

            //设置FlexGrid属性
            this._ylczys.dg_zhys.SetFgDefault(SelectionMode.RowRange);
            this._ylczys.dg_zhys.CellFactory = new SptclCellFactory("21", 2);

            ///全选
            this._ylczys.CmdZDTX.Click += OnSelectAllClick;
            ///清除选择
            this._ylczys.CmdQuXiao.Click += OnClearSelectionClick;
            //应用
            this._ylczys.CmdApply.Click += OnApplyClick;

            this._ylczys.btnexit.Click += OnExitClick;

            // Blocks editing of every column except the check box column.
            this._ylczys.dg_zhys.BeginningEdit += OnBeginningEdit;


        }
        /// <summary>
        /// 应用，添加主材数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApplyClick(object sender, RoutedEventArgs e)
        {
            int Qfid = 0;

            //根据用户录入情况确认保存条件
            try
            {
                // A null SelectedItem throws here and is reported by the catch below; OnLoaded
                // adds one non-empty option and selects it, so the empty check passes in normal
                // use.
                zaiyong = this._ylczys.CmboFYLX.SelectedItem.ToString();
                if (zaiyong == "") { MessageBox.Show("清输入费用类型！", "提示", MessageBoxButton.OK, MessageBoxImage.Information); return; }
                undoredo = new UndoRedoData();
                int i = 0;
                #region  检查当前分部分项是否有如果有则合并

                //判断当前Qfid父级节点存不存在
                CostItem3 Zhys = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(h => h.Bh == "~DB002" && h.Fbcch == 0 && (h.Zybj == "" || h.Zybj == "人工"));
                // An existing "~DB002" row at level 0 with Zybj empty or "人工" is reused, so
                // repeated applies add to the same parent instead of creating new ones.
                if (Zhys != null)
                {
                    Qfid = Zhys.Ysid;
                    undoredo.AddData(Zhys);
                }
                else
                {

                    // No parent yet: the new parent goes directly after a level-5 heading row
                    // whose Zhmc contains the heading text, or at the end of the list.
                    CostItem3 Zhysqf = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(h => h.Zhmc.IndexOf("也材（人材）（深圳补充）") >= 0 && h.Fbcch == 5);
                    if (Zhysqf != null)
                    {
                        i = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.IndexOf(Zhysqf) + 1;
                    }
                    else
                    {
                        // With ngcsfddqf set to "Y" a message is shown and no heading row is made,
                        // but execution continues and the parent row is still appended at the end.
                        if (zaojiaData.gGcList[0].GetValue("ngcsfddqf", "N") == "Y")
                        {
                            MessageBox.Show("该工程设置启用父工程，无法新建！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            i = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Count;
                        }
                        else
                        {

                            this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.Ysid++;
                            Qfid = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                            CostItem3 zhys = new CostItem3();
                            zhys.Ysid = Qfid;
                            zhys.Zybj = "";
                            zhys.Bh = "~DB001";
                            zhys.Tzbz = "";
                            zhys.Zhmc = "也材（人材）（深圳补充）";
                            zhys.Cgdw = "项";
                            zhys.Dw = "项";
                            zhys.Yssl = 1;
                            zhys.Cysl = 1;
                            zhys.Zhxs = 1;
                            zhys.Bzbh = "";
                            zhys.Mc = "也材（人材）（深圳补充）";
                            zhys.Qdtz = "";
                            zhys.QdGznr = "";
                            zhys.Fbcch = 5;
                            zhys.QdtzEnable = true;
                            zhys.Qdlb = 1;
                            this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Add(zhys);
                            // Receives a ToList copy, so the order of gDicDjCsxm itself is not
                            // changed by this call.
                            GcDataInitial.SortQd(this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.ToList());
                            undoredo.AddData(zhys, Operate.Add);
                            i = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Count;
                        }

                    }

                    this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.Ysid++;
                    Qfid = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.Ysid;
                    //生成父子节点后
                    CheckedList gJjcxList = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf);
                    // The parent row takes its Qfid from the first gJjcxList entry marked Mrqf, or
                    // 0 when none is marked.
                    CostItem3 zhys1 = new CostItem3();
                    zhys1.Ysid = Qfid;
                    zhys1.Zybj = "";
                    zhys1.Zmlb = "F";
                    zhys1.Bh = "~DB002";
                    zhys1.Tzbz = "";
                    zhys1.Zhmc = "人工费";
                    zhys1.Cgdw = "项";
                    zhys1.Dw = "项";
                    zhys1.Yssl = 1;
                    zhys1.Cysl = 1;
                    zhys1.Zhxs = 1;
                    zhys1.Bzbh = "";
                    zhys1.Mc = zhys1.Zhmc;
                    zhys1.Qdtz = "";
                    zhys1.QdGznr = "";
                    zhys1.Fbcch = 0;
                    zhys1.Qdlb = 1;
                    zhys1.Qfid = (gJjcxList == null) ? 0 : gJjcxList.Qfid;
                    // Index i is the heading position plus one, or Count, so Insert at i is always
                    // within range.
                    this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Insert(i, zhys1);
                    undoredo.AddData(zhys1, Operate.Add);
                    //设置附录分项
                    GcDataInitial.SetFL_FromQfid(this._ylczys.gongchengView.vm.xmProject_Data, this._ylczys.gongchengView.vm.Dwgc_property, zhys1, undoredo);

                }
                // Holds the parent's Ysid for the lambdas below and for the item loop.
                ysid = Qfid;
                CostItem3 parentZhys = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.FirstOrDefault(h => h.Ysid == ysid);
                // Returning here leaves the window open and registers no undo step, although rows
                // inserted above stay in the list.
                if (parentZhys == null) return;
                int RcjID = 1;
                // Clears RcjLb 3 items from an earlier apply on this parent, so re-applying
                // replaces them rather than duplicating them.
                this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.RemoveAll(a => a.RcjLb == 3 && a.Ysid == ysid);

                #endregion

                //获取材料信息
                for (int i1 = 0; i1 < ZhysRows.Count; i1++)
                {
                    // Only checked level-0 rows are processed; heading rows are skipped even if
                    // checked.
                    if (ZhysRows[i1].IsSelected && (ZhysRows[i1].Data.Fbcch == 0))
                    {
                        DeList desh = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == ZhysRows[i1].Data.Zybj);
                        if (desh != null)
                        {
                            // RcjID is the first id for the fetched items; it starts at 1 and is
                            // raised after each row so ids of later rows follow those already on
                            // the parent.
                            List<CostItem> dezclist = DbEntrance.getInstance().GetDezc(desh.DekId, "deb01 like '%" + HardwareInfo.MingChengChuLi(ZhysRows[i1].Data.Bh), 1, RcjID);
                            List<CostItem> dezcslist = dezclist.Where(h => h.RcjLb == 3).ToList();
                            foreach (CostItem dh in dezcslist)
                            {
                                dh.Ysid = ysid;
                                dh.Desl = dh.Sl;
                                if (dh.RcjLbMx == 0)
                                {
                                    // Desl keeps the original quantity; Sl becomes it rounded to 3
                                    // places times the row's Sjgcl, e.g. Sl 0.12345 and Sjgcl 10
                                    // give 0.123 × 10 = 1.23. Items with RcjLbMx other than 0 keep
                                    // Sl.
                                    dh.Sl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.Round(dh.Sl, 3) * ZhysRows[i1].Data.Sjgcl;
                                }
                            }
                            this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.AddRange(dezcslist);

                            BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.ChuliDezc(this._ylczys.gongchengView.vm.xmProject_Data, this._ylczys.gongchengView.vm.Dwgc_property, parentZhys);
                            //重新
                            if (parentZhys.ListRcj.Any<CostItem>())
                            {
                                // E.g. parent ids 1 to 4 make the next row's items start at 5.
                                RcjID = parentZhys.ListRcj.Select(h => h.RcjID).Max() + 1;
                            }
                        }

                    }
                }

                #region 最后统一处理父子级以及取费项目

                // Runs once after all rows are added, then the undo snapshot is taken so it
                // records the final state.
                GcDataArrange.ChuliParentAndChildren(this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm);

                undoredo.SaveNewState();
                #endregion

                // Registers the batch under one label, then marks the project for recalculation
                // and recalculates all.
                this._ylczys.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoredo, "批量增加土建计算人工费", "");
                this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                this._ylczys.gongchengView.vm.xmProject_Data.cal.CalAll(this._ylczys.gongchengView.vm.Dwgc_property.GcGuid, false, true);

                MessageBox.Show("执行成功！请保存工程项目。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);

                this._ylczys.Close();
            }
            catch (Exception ex)
            {
                // Any exception lands here; the window stays open and changes already made before
                // the throw are not undone here.
                MessageBox.Show("主材提示：" + ex.Message + "未知错误，请报告客服人员！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }

        }
        /// <summary>
        /// Builds an empty item for the given row with the next free RcjID among gDicDezc items of
        /// that Ysid, e.g. ids 2 and 7 give 8, none gives 1.
        /// </summary>
        private CostItem GetNewDeZC(CostItem3 zhys)
        {
            int newid = 1;
            var temp = this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid);
            if (temp.Any())
            {
                newid = temp.Select(h => h.RcjID).Max() + 1;
            }

            CostItem dezc = new CostItem() { Ysid = zhys.Ysid, RcjID = newid };
            return dezc;
        }
        /// <summary>
        /// Inserts a row at position n; an error such as an index out of range is shown in a
        /// message box instead of thrown.
        /// </summary>
        private void InsertZhys(int n, CostItem3 field)
        {
            try
            {
                this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm.Insert(n, field);
            }
            catch (Exception ex)
            {
                MessageBox.Show("主材提示！" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// 材料表屏蔽控制功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBeginningEdit(object sender, CellEditEventArgs e)
        {
            // Row or column indices outside the grid are ignored before the bound property is
            // read.
            C1FlexGrid grid = sender as C1FlexGrid;
            if (e.Row >= grid.Rows.Count || e.Row < 0)
            {
                return;
            }
            if (e.Column >= grid.Columns.Count || e.Column < 0)
            {
                return;
            }
            string bind = grid.Columns[e.Column].BoundPropertyName;
            if (bind != "IsSelected")
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExitClick(object sender, RoutedEventArgs e)
        {
            this._ylczys.Close();
        }
        /// <summary>
        /// 全部不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClearSelectionClick(object sender, RoutedEventArgs e)
        {
            foreach (DropdownItem xz in ZhysRows)
            {
                xz.IsSelected = false;
            }
        }
        /// <summary>
        /// 全部选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectAllClick(object sender, RoutedEventArgs e)
        {
            try
            {

                // Only rows with Zybj "人工", "辅材" or "设备" at level 0 are checked; any exception,
                // such as a row with no Data, is ignored.
                foreach (DropdownItem xz in ZhysRows.Where(h => (h.Data.Zybj == "人工" || h.Data.Zybj == "辅材" || h.Data.Zybj == "设备") && h.Data.Fbcch == 0))
                {
                    xz.IsSelected = true;
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The combo is rebuilt on each load with one fixed option, which the apply step
            // requires to be selected.
            this._ylczys.CmboFYLX.Items.Clear();
            this._ylczys.CmboFYLX.Items.Add("批量增加人工");

            this._ylczys.CmboFYLX.SelectedIndex = 0;
            LoadData();
        }


        /// <summary>
        /// 加载数据
        /// </summary>
        public ObservableCollection<DropdownItem> ZhysRows
        {
            get
            {
                return _ZhysXz;
            }
            set
            {
                // Raises the change notice only when a different collection is assigned, not when
                // the same one is reassigned.
                if (this._ZhysXz != value)
                {
                    this._ZhysXz = value;
                    this.OnPropertyChanged("ZhysRows");
                }

            }
        }
        /// <summary>
        /// Refills ZhysRows from gDicFbfx with every row unchecked and binds the grid to it; errors
        /// are ignored and leave the grid as far as it got.
        /// </summary>
        private void LoadData()
        {

            try
            {
                // ZhysRows is never null here because the constructor creates it, so the same
                // collection is cleared and reused.
                if (ZhysRows != null) ZhysRows.Clear();

                foreach (CostItem3 zhys in this._ylczys.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx)
                {
                    DropdownItem xz = new DropdownItem();
                    xz.IsSelected = false;
                    xz.Data = zhys;
                    ZhysRows.Add(xz);
                }

                this._ylczys.dg_zhys.ItemsSource = ZhysRows;
                if (this._ylczys.dg_zhys.Rows.Count > 0) {
                    // Puts the selection on the first row, column 2, only when the grid has rows.
                    this._ylczys.dg_zhys.Select(0, 2);
                }

                this._ylczys.dg_zhys.AutoSizeRows();

            }
            catch (Exception)
            {
            }
        }
    }
}
