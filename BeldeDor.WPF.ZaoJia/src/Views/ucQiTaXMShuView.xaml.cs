/*
 * Edits the flat list of "other items" behind the grid dg_qtxm1 and keeps it consistent after each
 * change. Add, insert, delete and the fixed fee-item button change the shared list. After each
 * change, RefreshQtxmItemsList rebuilds parent/child links from Cch levels and SetQtxmSjxh
 * renumbers Sjxh and the Xh column. Bracketed row references such as "[3]" in Jsjc formulas are
 * renumbered when rows move. CalQtxmValue checks those references for loops and out-of-range rows
 * before the project recalculation runs. Each change is recorded as an UndoRedoData snapshot in
 * the shared undo list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.ViewModels;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucQiTaXMShu.xaml 的交互逻辑
    /// </summary>
    public partial class ucQiTaXMShuView : UserControl
    {
        public ucGongChengView gongchengView;
        public ucQiTaXMShuViewModel vm;
        /// <summary>
        /// Holds the edited property's value as text, captured in dg_qtxm1_BeginningEdit, so
        /// CellEditEnded can skip unchanged edits and restore Jsjc when a formula is rejected.
        /// </summary>
        private string qtxmMc = null;
        /// <summary>
        /// Shared by the edit handlers: BeginningEdit creates it, and CellEditEnded, IsExistCHeck
        /// and the buttons add data to it before saving it into the undo list.
        /// </summary>
        private UndoRedoData undoRedo;
        /// <summary>
        /// Compared with ItemState.审定版 in SetValue_Qtxm to choose the EditFlag of new items.
        /// </summary>
        private string gongChengFlag = string.Empty;
        private Func.QtxmFunctions _StuQtxmFun=new Func.QtxmFunctions();
        /// <summary>
        /// Set by BeginningEdit and cleared by CellEditEnded, so an end event without a matching
        /// begin is cancelled.
        /// </summary>
        private bool isCellEditEnd = false;

        #region 构造函数

        /// <summary>
        /// Leaves gongchengView and vm null, so the handlers that read the project data cannot run
        /// on an instance built this way.
        /// </summary>
        public ucQiTaXMShuView()
        {
            InitializeComponent();
        }

        public ucQiTaXMShuView(ucGongChengView _gongchengView)
        {
            InitializeComponent();

            this.gongchengView = _gongchengView;
            this.vm = new ucQiTaXMShuViewModel(this);
            this.DataContext = this.vm;

            // Read once, from the first entry of the project's gGcList, so later changes to that
            // flag are not seen by this view.
            gongChengFlag = gongchengView.vm.xmProject_Data.gGcList[0].GetValue("Flag", "CzztDw");
        }
        #endregion

        #region 各类按钮

        /// <summary>
        /// Appends a blank QT item at the end of the list, rebuilds the tree and numbering, selects
        /// the new last row and records one ADD undo step. Appending changes no existing row
        /// number, so no formulas need rewriting.
        /// </summary>
        private void btnxzxm_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var gc = this.SetValue_Qtxm();
            this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Add(gc);//add
            RefreshQtxmItemsList();
            //刷线
            SetQtxmSjxh();

            this.dg_qtxm1.Select(this.dg_qtxm1.Rows.Count - 1, 1);
            undoRedo = new UndoRedoData(gc, Operate.ADD);
            undoRedo.SaveNewState();
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedo, UndoTemplate.QtAdd, "");
        }

        private void btncrxm_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Row 0 is never treated as an item row here; the loops below also start at 1.
            if (this.dg_qtxm1.Selection.Row < 0 || this.dg_qtxm1.Selection.Row == 0) return;

            var row = this.dg_qtxm1.Selection.Row;

            //修改相关公式
            this.undoRedo = new UndoRedoData();
            // Every row whose formula holds a '[' is snapshotted for undo before its references
            // are shifted up by one.
            for (var i = 1; i < this.dg_qtxm1.Rows.Count; i++)
            {
                if (this.dg_qtxm1[i, "Jsjc"] != null)
                {
                    if (this.dg_qtxm1[i, "Jsjc"].ToString().IndexOf("[", StringComparison.Ordinal) >= 0)
                    {
                        var tmpitem = this.dg_qtxm1.Rows[i].DataItem as ZaoJia_GC_Qtxm;
                        this.undoRedo.AddData(tmpitem, Operate.EDIT);
                    }
                    // Runs from the highest row down, so each reference moves only once. Example
                    // with 5 rows and row 2 selected: "[2]+[4]" becomes "[2]+[5]" at j=4, then
                    // "[3]+[5]" at j=2. An ascending loop would turn [2] into [3] and then into
                    // [4].
                    for (var j = this.dg_qtxm1.Rows.Count - 1; j >= this.dg_qtxm1.Selection.Row; j--)
                        this.dg_qtxm1[i, "Jsjc"] = this.dg_qtxm1[i, "Jsjc"].ToString().Replace("[" + j + "]",
                            "[" + (j + 1) + "]");
                }
            }

            var item = this.SetValue_Qtxm();
            // Uses the selected grid row number directly as the list index for the new item.
            this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Insert(row, item);

            RefreshQtxmItemsList();

            //刷线
            SetQtxmSjxh();
            if (this.dg_qtxm1.Selection.Row - 1 > 0)
            {
                this.dg_qtxm1.Select(this.dg_qtxm1.Selection.Row - 1, 1);
            }

            // The inserted item joins the same undo step as the formula edits, so a single undo
            // reverts both.
            undoRedo.AddData(item, Operate.ADD);
            undoRedo.SaveNewState();
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedo, UndoTemplate.QtCrxm, "");
        }

        /// <summary>
        /// Deletes the selected item only when its Xmlb is "QT"; any other type gets a message and
        /// nothing changes.
        /// </summary>
        private void btnscxm_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (this.dg_qtxm1.Selection.Row < 0 || this.dg_qtxm1.Selection.Row == 0) return;

            var di = this.dg_qtxm1.Rows[this.dg_qtxm1.Selection.Row].DataItem as ZaoJia_GC_Qtxm;
            if (di != null && di.Xmlb == "QT")
            {
                undoRedo = new UndoRedoData(di, Operate.DELETE);
                //修改相关公式

                for (var i = 1; i < this.dg_qtxm1.Rows.Count; i++)
                {
                    if (this.dg_qtxm1[i, "Jsjc"] != null)
                    {
                        if (this.dg_qtxm1[i, "Jsjc"].ToString().IndexOf("[", StringComparison.Ordinal) >= 0)
                        {
                            var tmpitem = this.dg_qtxm1.Rows[i].DataItem as ZaoJia_GC_Qtxm;
                            this.undoRedo.AddData(tmpitem, Operate.EDIT);
                        }
                        // A reference to the deleted row turns into the literal text "QT" and is
                        // no longer a row reference. Higher references then shift down in
                        // ascending order. Example, deleting row 2: "[2]+[3]+[4]" becomes
                        // "QT+[3]+[4]", then "QT+[2]+[4]", then "QT+[2]+[3]".
                        this.dg_qtxm1[i, "Jsjc"] = this.dg_qtxm1[i, "Jsjc"].ToString().Replace("[" +
                                                                                               this.dg_qtxm1.Selection
                                                                                                   .Row + "]", "QT");
                        for (var h = this.dg_qtxm1.Selection.Row + 1;
                            h < this.dg_qtxm1.Rows.Count;
                            h++)
                            this.dg_qtxm1[i, "Jsjc"] = this.dg_qtxm1[i, "Jsjc"].ToString().Replace("[" + h + "]",
                                "[" + (h - 1) + "]");
                    }
                }

                this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Remove(di);
                RefreshQtxmItemsList();
                //刷线
                SetQtxmSjxh();
                // Recalculates because formulas may have lost or changed references. CalQtxmValue
                // also adds data to the undoRedo created above, before that step is saved.
                CalQtxmValue();
                this.dg_qtxm1.Select(this.dg_qtxm1.Selection.Row, 1);

                undoRedo.SaveNewState();
                this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedo, UndoTemplate.QtScxm, "");
            }
            else
            {
                MessageBox.Show(((ZaoJia_GC_Qtxm)this.dg_qtxm1.Rows[this.dg_qtxm1.Selection.Row].DataItem).Mc +
                    "为非工料机序号 不能删除.", "提示:", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 设置其他项目序号
        /// </summary>
        /// <returns>返回其他序号</returns>
        public ZaoJia_GC_Qtxm SetValue_Qtxm()
        {
            // Cch 2 makes a new item a second-level entry: RefreshQtxmItemsList places it under
            // the closest preceding Cch 1 item. SetQtxmSjxh numbers it because it is not Cch 1.
            var item = new ZaoJia_GC_Qtxm
            {
                Items = new List<ZaoJia_GC_Qtxm>(),
                Sjxh = 0,
                Xh = "",
                Mc = "",
                Dw = "",
                Jsjc = "",
                Fl = 100,
                Je = 0,
                Jsxh = 0,
                Xmlb = "QT", 
                Cch = 2
            };
            // EditFlag is 1 only when the project flag equals the name of ItemState.审定版; every
            // other value, including an empty one, gives 0.
            if (gongChengFlag != ItemState.审定版.ToString())
            {
                item.EditFlag = 0;
                item.IsNotHj = false;
                item.Bz = "";
                return item;
            }
            item.EditFlag = 1;
            item.IsNotHj = false;
            item.Bz = "";
            return item;
        }

        public void btnlock_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The button's checked state is flipped here in code, and the editing buttons, popups
            // and grid are then locked or unlocked to match it.
            this.BtnLock.IsChecked = !this.BtnLock.IsChecked;
            if (this.BtnLock.IsChecked == true)
            {
                this.BtnAdd.IsEnabled = false;
                this.BtnInsert.IsEnabled = false;
                this.BtnDelete.IsEnabled = false;
                this.BtnAddSpecial.IsEnabled = false;
                this.PopUpAdd.IsEnabled = false;
                this.PopUpInsert.IsEnabled = false;
                this.PopUpDelete.IsEnabled = false;
                this.dg_qtxm1.IsReadOnly = true;
            }
            else if (this.BtnLock.IsChecked == false)
            {
                this.BtnAdd.IsEnabled = true;
                this.BtnInsert.IsEnabled = true;
                this.BtnDelete.IsEnabled = true;
                this.BtnAddSpecial.IsEnabled = true;
                this.PopUpAdd.IsEnabled = true;
                this.PopUpInsert.IsEnabled = true;
                this.PopUpDelete.IsEnabled = true;
                this.dg_qtxm1.IsReadOnly = false;
            }
        }

        #endregion

        #region 刷新

        private void SetQtxmSjxh()
        {
            // Cch 1 items are excluded, so Sjxh is the 1-based position among level 2 and 3 items
            // only. This is the number that "[n]" references in formulas point to.
            var items = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Where(h => h.Cch != 1).ToList();
            //刷新各项 的 Sjxh
            foreach (var item in items)
            {
                if (string.IsNullOrEmpty(item.Xh))
                {
                    // An empty Xh becomes "-1". That value has no '.', so the loop below treats it
                    // as a top-level number.
                    item.Xh = "-1";
                }
                item.Sjxh = items.IndexOf(item) + 1;
            }
            var intno = 0;
            var subintno = 0;
            for (var i = 1; i < this.dg_qtxm1.Rows.Count; i++)
            {
                // The Xh column is renumbered from the old shape of each value: values without a
                // '.' get the next whole number and reset the sub-counter, dotted ones get
                // whole.sub. Example: "1", "1.1", "1.2", "5" become 1, 1.1, 1.2, 2.
                var n = ((string)this.dg_qtxm1[i, "Xh"]).Split('.').ToList();
                if (n.Count <= 1)
                {
                    intno += 1;
                    this.dg_qtxm1[i, "Xh"] = intno;
                    subintno = 0;
                }
                else
                {
                    subintno += 1;
                    this.dg_qtxm1[i, "Xh"] = intno + "." + subintno;
                }
            }
        }

        #endregion

        #region 结构

        /// <summary>
        /// Rebuilds the tree from the flat list in one pass, tracking the latest Cch 1 and Cch 2
        /// item. Links are cleared first so a repeated call never adds an item twice.
        /// </summary>
        private void RefreshQtxmItemsList()
        {
            ZaoJia_GC_Qtxm firstItem = null;
            ZaoJia_GC_Qtxm secondItem = null;
            ZaoJia_GC_Qtxm thirdItem = null;
            foreach (var item in this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm)
            {
                item.Parent = null;
                item.Items.Clear();
            }
            foreach (var item in this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm)
            {
                if (item.Cch == 1)
                {
                    //一类 参与
                    firstItem = item;
                    secondItem = null;
                    thirdItem = null;
                }
                if (item.Cch == 2)
                {
                    //二类 参与
                    secondItem = item;
                    thirdItem = null;
                    // A Cch 2 item with no Cch 1 item before it stays at the root with no parent.
                    if (firstItem != null)
                    {
                        item.Parent = firstItem;
                        firstItem.Items.Add(item);
                    }

                }
                if (item.Cch == 3)
                {
                    //三类 参与
                    thirdItem = item;
                    // A Cch 3 item goes under the latest Cch 2 item after the latest Cch 1 item,
                    // else under that Cch 1 item, else stays at the root.
                    if (secondItem != null)
                    {
                        item.Parent = secondItem;
                        secondItem.Items.Add(item);
                    }
                    else if (firstItem != null)
                    {
                        item.Parent = firstItem;
                        firstItem.Items.Add(item);
                    }
                }
            }
        }

        #endregion

        #region 文本修改后更新

        private void dg_qtxm1_BeginningEdit(object sender, CellEditEventArgs e)
        {
            var grid = sender as C1FlexGrid;

            // Ends any edit still open in whichever grid last began editing, so only one grid
            // edits at a time across the application.
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }

            GlobalZaoJia.ActiveFlexGrid = grid;

            // Editing row 0 or a row outside the grid is cancelled. For the listed columns the old
            // value is stored and an undo snapshot is taken before the value changes.
            if (e.Row < grid.Rows.Count && e.Row >= 1)
            {
                if (e.Column < grid.Columns.Count && e.Column >= 0)
                {
                    var item = grid.Rows[e.Row].DataItem as ZaoJia_GC_Qtxm;
                    this.isCellEditEnd = true;
                    var prop = grid.Columns[e.Column].BoundPropertyName;
                    switch (prop)
                    {
                        case "Xh":
                            if (item != null) this.qtxmMc = item.Xh;
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                        case "Mc":
                            if (item != null) this.qtxmMc = item.Mc;
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                        case "Dw":
                            if (item != null) this.qtxmMc = item.Dw;
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                        case "Jsjc":
                            if (item != null) this.qtxmMc = item.Jsjc;
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                        case "Xmlb":
                            if (item != null) this.qtxmMc = item.Xmlb;
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                        case "Bz":
                            if (item != null) this.qtxmMc = item.Bz;
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                        case "IsBkjzf":
                            if (item != null) this.qtxmMc = item.IsBkjzf.ToString();
                            this.undoRedo = new UndoRedoData(item, Operate.EDIT, this.gongchengView.vm.Dwgc_property);
                            break;
                    }
                }
            }
            else
            {
                e.Cancel = true;
            }
        }


        private void dg_qtxm1_CellEditEnded(object sender, CellEditEventArgs e)
        {
            string _UndoText =string.Empty;
            // An end event with no matching begin from this view is cancelled without recording
            // anything.
            if (!this.isCellEditEnd)
            {
                e.Cancel = true;
                return;
            }
            this.isCellEditEnd = false;
            var grid = sender as C1FlexGrid;
            
            if (e.Row < grid.Rows.Count && e.Row >= 1)
            {
                if (e.Column < grid.Columns.Count && e.Column >= 0)
                {
                    var item = grid.Rows[e.Row].DataItem as ZaoJia_GC_Qtxm;
      
                    var prop = grid.Columns[e.Column].BoundPropertyName;

                    switch (prop)
                    {
                        case "Xh":
                            // Unchanged values return early, so no empty undo step is recorded.
                            if (item.Xh == this.qtxmMc) return;
                            _UndoText = "[工程信息] [其他项目] 修改项目编号;";
                            break;
                        case "Mc":
                            if (item.Mc == this.qtxmMc) return;
                            _UndoText = "[工程信息] [其他项目] 修改项目名称;";
                            break;
                        case "Dw":
                            if (item.Dw == this.qtxmMc) return;
                            _UndoText = "[工程信息] [其他项目] 修改项目单位;";
                            break;
                        case "Jsjc":
                            if (item.Jsjc == this.qtxmMc) return;
                            //**********计算基础判断开始**************//

                            if (HardwareInfo.HasRegStrReplace(item.Jsjc, @"Ns|Nc")) //如果公式中有Ns且被替换了
                            {
                                item.Jsjc = this.qtxmMc;
                                MessageBox.Show(ClsGlobalStr.ExcelStr.SF_Reg_All_Err, @"提示:", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                                return;
                            }
                            if (HardwareInfo.HasRegStrReplace(item.Jsjc, @"Fpei"))
                            {
                                item.Jsjc = this.qtxmMc;
                                MessageBox.Show(ClsGlobalStr.ExcelStr.SF_QtxmJSJC_Err, @"提示:", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                                return;
                            }
                            if (item.Jsjc.IndexOf("QTxmJSGS", StringComparison.Ordinal) >= 0)
                            {
                                item.Jsjc = this.qtxmMc;
                                MessageBox.Show(ClsGlobalStr.ExcelStr.SF_QtxmJSJC_Err1, @"提示:", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                                return; //找到不需要的存的字段
                            }
                            // Runs the loop check and project recalculation before the edit is
                            // saved to undo, so the Jsxh changes it records join this edit's step.
                            CalQtxmValue();
                            _UndoText = "[工程信息] [其他项目] 修改项目计算基础;";
                            break;
                        case "Xmlb":
                            if (item.Xmlb == this.qtxmMc) return;
                            _UndoText = "[工程信息] [其他项目] 修改项目类别;";
                            break;
                        case "Bz":
                            if (item.Bz == this.qtxmMc) return;
                            _UndoText = "[工程信息] [其他项目] 修改项目备注;";
                            break;
                        case "IsBkjzf":
                            if (item.IsBkjzf.ToString() == this.qtxmMc) return;
                            _UndoText = "[工程信息] [其他项目] 修改不可竞争费";
                            break;
                        // Columns not listed are edited without undo or recalculation.
                        default:
                            return;
                    }

                    grid.Invalidate();

                    this.undoRedo.SaveNewState();
                    this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(this.undoRedo, _UndoText, "");
                }
            }
        }

        #endregion

        #region 计算序号

        public void CalQtxmValue()
        {
            // Renumbers first, because the loop check and the Ns link below depend on current row
            // numbers.
            SetQtxmSjxh();
            var ind = this.dg_qtxm1.Selection.Row;
            var iIndx = -1;
            var iIndx1 = -1;
            iIndx = this.dg_qtxm1.FindRow("Ns", 0, "Xmlb");
            iIndx1 = this.dg_qtxm1.FindRow("QTxmJSGS", 0, "Xmlb");
            // When both a row with Xmlb "Ns" and one with "QTxmJSGS" exist past row 0, the Ns
            // row's formula is overwritten to reference the QTxmJSGS row. Example: QTxmJSGS on row
            // 6 gives Ns the formula "[6]".
            if (iIndx > 0 && iIndx1 > 0)
            {
                var item = this.dg_qtxm1.Rows[iIndx].DataItem as ZaoJia_GC_Qtxm;
                if (item != null) item.Jsjc = "[" + iIndx1 + "]";
            }
            // If the formula order cannot be built, a message is shown and the project
            // recalculation is skipped.
            if (!IsExistCHeck())
            {
                MessageBox.Show(ClsGlobalStr.ExcelStr.SF_Reg_LoopErr, @"提示:", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
                return;
            }

            this.gongchengView.vm.xmProject_Data.cal.CalQtxmSwitch(this.gongchengView.vm.Dwgc_property.GcGuid);
        }

        /// <summary>
        /// 计算时先检查公式是否 循环引用
        /// </summary>
        private bool IsExistCHeck()
        {
            // Each level 2 and 3 item gets Sjxh 1..n and Jsxh 10000, which marks it as not yet
            // ordered. Each item is snapshotted into the current undoRedo first, so that object
            // must already exist.
            var qt_items =
                this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Where(h => h.Cch != 1).
                    ToObservableCollection();

            for (var i = 1; i <= qt_items.Count; i++)
            {
                this.undoRedo.AddData(qt_items[i - 1], Operate.EDIT);
                qt_items[i - 1].Sjxh = i;
                qt_items[i - 1].Jsxh = 10000;
            }
            var nXuhao = 1;
            foreach (var item in qt_items)
            {
                var name = "[" + item.Sjxh + "]";
                // The order counter keeps rising while items are still being placed. Any item left
                // at 10000 means a loop or a bad reference, and the check fails. Example: item 1
                // "" and item 2 "[1]" give item 1 Jsxh 1, then item 2 Jsxh 2.
                while (SetqtxmjsOrder(item, nXuhao, name))
                    nXuhao++;
                if (item.Jsxh == 10000) return false;
            }
            return true;
        }

        /// <summary>
        /// Gives calculation order nXuhao to the next unplaced item in item's dependency chain;
        /// qtxmname is the chain walked so far, such as "[1][2]". It returns true when it placed an
        /// item, and false when item is already placed or its chain is blocked.
        /// </summary>
        private bool SetqtxmjsOrder(ZaoJia_GC_Qtxm item, int nXuhao, string qtxmname)
        {
            var qt_items =
                this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Where(h => h.Cch != 1).
                    ToObservableCollection();
            if (item.Jsxh == 10000)
            {
                if (item.Jsjc == null) item.Jsjc = "";
                //2、计算基础引用了引用链中已有的序号或超出范围的序号时返回
                foreach (var refText in CommonRegex(item.Jsjc))
                {
                    // A reference already in the chain is a loop. Example: item 1 "[2]" and item 2
                    // "[1]": walking from [1] into [2] meets "[1]" in "[1][2]" and returns false,
                    // so item 1 stays at 10000.
                    if (qtxmname.IndexOf("[" + refText + "]", StringComparison.Ordinal) >= 0) return false;
                    // Text between brackets that is not a number, like "[a]", is not a row
                    // reference and is skipped here.
                    int refNo;
                    // A number above the count of level 2 and 3 items points to no row and blocks
                    // the chain.
                    if (int.TryParse(refText, out refNo) && refNo > qt_items.Count) return false;
                }
                //3、获取此项计算基础所引用的各项
                var referencedItems = qt_items.Where(p => !string.IsNullOrEmpty(p.Sjxh.ToString()) &&
                                              CommonRegex(item.Jsjc).Contains(p.Sjxh.ToString())).ToList();
                //根据找到的项，递归计算各项目
                foreach (var item1 in referencedItems)
                {
                    //如果找到不满足，则将那个Item的顺序设为nXuhao
                    if (SetqtxmjsOrder(item1, nXuhao, qtxmname + "[" + item1.Sjxh + "]")) return true;
                    // An unplaced referenced item stops this chain. One placed at or before nXuhao
                    // is already ready; one placed later is moved to nXuhao.
                    if (item1.Jsxh == 10000) return false;
                    if (item1.Jsxh <= nXuhao) continue;
                    item1.Jsxh = nXuhao;
                    return true;
                }
                //4、顺序号设为nXuhao
                item.Jsxh = nXuhao;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the text between each '[' and the next ']', in order; "[1]+[3]*2" gives "1" and
        /// "3". The scan stops when a ']' comes before the next '[', so "a]b[1]" gives nothing.
        /// </summary>
        private List<string> CommonRegex(string rex)
        {
            var li = new List<string>();
            var hash = 0;
            var hash1 = 0;
            hash = rex.IndexOf('[');
            hash1 = rex.IndexOf(']');
            while (hash >= 0 && hash1 > 0 && hash1 > hash)
            {
                var en = rex.Substring(hash + 1, hash1 - hash - 1);
                li.Add(en);
                rex = rex.Substring(hash1 + 1, rex.Length - hash1 - 1);
                hash = rex.IndexOf('[');
                hash1 = rex.IndexOf(']');
            }
            return li;
        }

        #endregion

        /// <summary>
        /// Adds the fixed "不可竞争费" item with type JZRGF and a preset formula. Only one is allowed;
        /// if one exists a message is shown and nothing is added.
        /// </summary>
        private void btnsuopei_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var bkjzf = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.FirstOrDefault(h => h.Xmlb == "JZRGF");
            if (bkjzf != null)
            {
                MessageBox.Show(ClsGlobalStr.ExcelStr.SF_Reg_HasBkjzf, @"提示:", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            var item = this.SetValue_Qtxm();

            item.Mc = "不可竞争费";
            item.Jsjc = ClsGlobalStr.ExcelStr.SF_QtxmBKJZF_Str;
            item.Xmlb = "JZRGF";

            this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicQtxm.Add(item);//add
            RefreshQtxmItemsList();
            //刷线
            SetQtxmSjxh();

            this.dg_qtxm1.Select(this.dg_qtxm1.Rows.Count - 1, 1);
            undoRedo = new UndoRedoData(item, Operate.ADD);
            undoRedo.SaveNewState();
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoRedo, UndoTemplate.QtAdd, "");
        }

        private void TreeViewItem_IsNotHjClick(object sender, RoutedEventArgs e)
        {
            // Row 0 or no selection does nothing. While locked, only QT items may have this flag
            // changed.
            if (this.dg_qtxm1.Selection.Row <= 0) return;
            var item = this.dg_qtxm1.Rows[this.dg_qtxm1.Selection.Row].DataItem as ZaoJia_GC_Qtxm;

            if (this.BtnLock.IsChecked == true)
            {
                if (item != null && item.Xmlb != "QT")
                {
                    MessageBox.Show(ClsGlobalStr.ExcelStr.SF_Reg_IsBkjzf, @"提示:", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            // The flag is first set to the opposite of the checkbox so the undo snapshot holds the
            // pre-click value. It is then flipped, leaving IsNotHj equal to the checkbox's checked
            // state.
            item.IsNotHj = (sender as CheckBox).IsChecked != true;
            this.undoRedo = new UndoRedoData(item, Operate.EDIT,this.gongchengView.vm.Dwgc_property);

            item.IsNotHj = !item.IsNotHj;
            this.undoRedo.SaveNewState();
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(this.undoRedo,ClsGlobalStr.ExcelStr.UF_ExcelImport_IsBkjzf, "");
            CalQtxmValue();
        }

        /// <summary>
        /// Commits the open cell edit as soon as a combo box choice changes, so CellEditEnded
        /// records it at once.
        /// </summary>
        private void TreeViewItem_Comboboxclick(object sender, SelectionChangedEventArgs e)
        {
            this.dg_qtxm1.FinishEditing();
        }
    }
}
