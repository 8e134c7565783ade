/*
 * Code-behind for a WPF user control that edits the row collection gDicJrg, which is shown in
 * JrgGrid and held by the owning gongcheng view's Dwgc_property. The add, insert and delete
 * handlers use the selected row's Xmlb value to decide what may happen. A new row is built by
 * SetValueJrg, placed in the shared collection and reordered by SortJrg, and each change is pushed
 * as an UndoRedoData record onto the owner's undo log. Cell edits are split across a pair of
 * handlers that share the fields m_OldTemp, ur_data and m_IsEditing: BeginningEdit captures the
 * old value and opens the record, and CellEditEnded compares, applies side effects and logs.
 * Deletions, changes to Mc, Dj or Sl, SetGclList and library replacements recalculate through
 * CalQtxmSwitch and set gDicIsCal.
 */
using ActiproSoftware.Windows.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Func;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.Globalization;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;


namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Interaction logic for ucJiRiGongView.xaml
    /// </summary>
    public partial class ucJiRiGongView : UserControl
    {
        /// <summary>
        /// Owning view that supplies Dwgc_property, meaning the collections, the undo log and
        /// GcGuid. Only the second constructor sets it, so handlers that reach through it need that
        /// constructor.
        /// </summary>
        public ucGongChengView gongchengView;
        /// <summary>
        /// View model built from this control and set as DataContext. CellEditEnded reads its
        /// ListQfjs to validate a basis parsed from a row name.
        /// </summary>
        public ucJiRiGongViewModel vm;

        /// <summary>
        /// Text form of the edited cell's value, captured in BeginningEdit. CellEditEnded compares
        /// against it to skip unchanged edits, and for Mc it is also the key used to find the
        /// matching gDicJrgFl entry.
        /// </summary>
        private string m_OldTemp = String.Empty;

        /// <summary>
        /// Undo record shared across handlers. For cell edits, BeginningEdit creates it with the
        /// pre-edit state and CellEditEnded completes it, so the two must run in that order for the
        /// same cell.
        /// </summary>
        private UndoRedoData ur_data;

        /// <summary>
        /// Supplies SortJrg, which is called after every add, insert and delete so that grid order
        /// follows the collection's rules.
        /// </summary>
        private QtxmFunctions qtxmFunctions = new QtxmFunctions();

        /// <summary>
        /// Set when an edit begins and cleared when it ends. An end-edit with no matching begin is
        /// cancelled and records nothing.
        /// </summary>
        private bool m_IsEditing;

        /// <summary>
        /// Builds only the visual tree; no owner or view model is attached.
        /// </summary>
        public ucJiRiGongView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model is created from this control before being bound as DataContext, so
        /// bindings resolve against vm from the start.
        /// </summary>
        public ucJiRiGongView(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            vm = new ucJiRiGongViewModel(this);
            this.DataContext = vm;
        }

        /// <summary>
        /// 添加记日工
        /// </summary>
        private void PopUpAdd_Click(object sender, ExecuteRoutedEventArgs e)
        {
            //设置值
            if (JrgGrid.Selection.Row < 0)
            {
                MessageBox.Show("请先选定记日工项目插入位置", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // When the selected row has no listed Xmlb, model stays null and nothing is added.
            ZaoJia_GC_Jrg model = null;

            // The selected Xmlb picks a parent to search for and the new row's Xmlb. Values 5, 2
            // or 12 look for a row with Xmlb 2 and create Xmlb 1; 6, 3 or 14 look for 3 and create
            // 2; 7, 4 or 11 look for 4 and create 3. For example, selecting a row with Xmlb 12
            // searches the Xmlb column for "2"; if it is found at row 4, SetValueJrg(1) is
            // inserted at index 4.
            if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "5" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "2" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "12")
            {
                //找上级
                int rowIndex = JrgGrid.FindRow("2", 0, "Xmlb", false, true);

                // The found index must be positive. A result of 0 or no match shows a message and
                // adds nothing. The insert goes in front of the parent, and SortJrg then decides
                // the final place.
                if (rowIndex > 0)
                {
                    //新增子项
                    model = SetValueJrg(1);

                    gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.Insert(rowIndex, model);
                }
                else
                {
                    MessageBox.Show("当前分部中不存在记日工材料，添加记日工材料失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            else if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "6" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "3" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "14")
            {
                //找上级
                int rowIndex = JrgGrid.FindRow("3", 0, "Xmlb", false, true);

                if (rowIndex > 0)
                {
                    //新增子项
                    model = SetValueJrg(2);

                    gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.Insert(rowIndex, model);
                }
                else
                {
                    MessageBox.Show("当前分部中不存在记日工机械，添加记日工机械失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            else if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "7" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "4" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "11")
            {
                //找上级
                int rowIndex = JrgGrid.FindRow("4", 0, "Xmlb", false, true);

                if (rowIndex > 0)
                {
                    //新增子项
                    model = SetValueJrg(3);

                    gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.Insert(rowIndex, model);
                }
                else
                {
                    MessageBox.Show("当前分部中不存在记日工人工，添加记日工人工失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }


            // Reached when the selected Xmlb matched none of the three groups. Nothing changed, so
            // no sort and no undo entry follow.
            if (model == null)
            {
                return;
            }

            // Sorting must come before the selection because the new row's index is only known
            // afterwards; IndexOf then finds it by reference.
            qtxmFunctions.SortJrg(gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg);

            //选中行
            JrgGrid.Select(gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.IndexOf(model), 1);


            //保存状态，用于撤销重做
            ur_data = new UndoRedoData(model, Operate.Add);
            // For an add, the record is created after the row is in the collection. Its new state
            // is then saved and pushed to the owner's undo log under a label.
            ur_data.SaveNewState();
            //插入更改记录
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, "添加记日工", "", 0);
        }

        /// <summary>
        /// Inserts a blank row at the selected position when that row's Xmlb is 2 or 12, 3 or 14,
        /// or 4 or 11, giving a new Xmlb of 1, 2 or 3 respectively. Rows with Xmlb 1, 5, 6, 7 or 8
        /// return at once, and any other value ends at the null check.
        /// </summary>
        private void PopUpInsert_Click(object sender, ExecuteRoutedEventArgs e)
        {
            //插入记日工
            if (JrgGrid.Selection.Row < 0)
            {
                return;
            }
            if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "5" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "6" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "7" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "8" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "1")
            {
                return;
            }
            ZaoJia_GC_Jrg model = null;
            //新增子项
            if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "2" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "12")
            {
                model = SetValueJrg(1);
                // The selected grid row is used directly as a gDicJrg index, so this relies on
                // grid order and collection order matching.
                gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.Insert(JrgGrid.Selection.Row, model);
            }
            else if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "3" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "14")
            {
                model = SetValueJrg(2);
                gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.Insert(JrgGrid.Selection.Row, model);
            }
            else if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "4" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "11")
            {
                model = SetValueJrg(3);
                gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.Insert(JrgGrid.Selection.Row, model);
            }

            if (model == null)
            {
                return;
            }

            qtxmFunctions.SortJrg(gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg);

            //选中行
            if (JrgGrid.Selection.Row - 1 > 0)
            {
                JrgGrid.Select(JrgGrid.Selection.Row - 1, 1);
            }
            // As in PopUpAdd, the Add record is built after insertion and then snapshot.
            ur_data = new UndoRedoData(model, Operate.Add);
            ur_data.SaveNewState();
            //插入更改记录
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, "插入记日工", "", 0);
        }

        /// <summary>
        /// Rows with Xmlb 1 through 8 cannot be deleted; only rows with any other Xmlb are removed.
        /// </summary>
        private void PopUpDelete_Click(object sender, ExecuteRoutedEventArgs e)
        {
            if (JrgGrid.Selection.Row < 0)
            {
                return;
            }
            if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "5" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "2" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "6" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "3" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "7" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "4" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "8" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "1")
            {
                return;
            }
            ZaoJia_GC_Jrg model = JrgGrid.Rows[JrgGrid.Selection.Row].DataItem as ZaoJia_GC_Jrg;
            //保存状态，用于撤销重做
            ur_data = new UndoRedoData(model, Operate.Del);

            gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.RemoveAt(JrgGrid.Selection.Row);

            qtxmFunctions.SortJrg(gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg);

            // Removing a row changes totals, so the section identified by GcGuid is recalculated
            // with argument 7, as every amount-changing path here does.
            GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
            //通知汇总表信息变化，需重新计算
            gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
            //选中行
            JrgGrid.Select(JrgGrid.Selection.Row, 1);
            //保存状态，用于撤销重做
            ur_data.SaveNewState();
            //插入更改记录
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, "删除记日工", "", 0);
        }
        /// <summary>
        /// 锁定窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnlock_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // The handler flips IsChecked itself, then switches seven toolbar buttons, three popup
            // commands and grid editing together. A null IsChecked matches neither branch and
            // leaves everything as it is.
            btnlock.IsChecked = !btnlock.IsChecked;
            if (btnlock.IsChecked == true)
            {
                SelectItemButton.IsEnabled = false;
                InsertItemButton.IsEnabled = false;
                DeleteItemButton.IsEnabled = false;
                StandardJrgButton.IsEnabled = false;
                CopyJrgButton.IsEnabled = false;
                CancelButton.IsEnabled = false;
                PickKindFourButton.IsEnabled = false;

                PopUpAdd.IsEnabled = false;
                PopUpInsert.IsEnabled = false;
                PopUpDelete.IsEnabled = false;
                JrgGrid.IsReadOnly = true;
            }
            else if (btnlock.IsChecked == false)
            {
                SelectItemButton.IsEnabled = true;
                InsertItemButton.IsEnabled = true;
                DeleteItemButton.IsEnabled = true;
                StandardJrgButton.IsEnabled = true;
                CopyJrgButton.IsEnabled = true;
                CancelButton.IsEnabled = true;
                PickKindFourButton.IsEnabled = true;

                PopUpAdd.IsEnabled = true;
                PopUpInsert.IsEnabled = true;
                PopUpDelete.IsEnabled = true;
                JrgGrid.IsReadOnly = false;
            }
        }

        /// <summary>
        /// 生成新的记日工行
        /// </summary>
        /// <param name="xmlb">项目类别</param>
        public ZaoJia_GC_Jrg SetValueJrg(int xmlb)
        {
            // Returns a detached row with empty strings, zero numbers, an empty Items list, cch 2
            // and the given Xmlb. The caller inserts it into gDicJrg.
            ZaoJia_GC_Jrg model = new ZaoJia_GC_Jrg()
            {
                Items = new List<ZaoJia_GC_Jrg>(),

                Sjxh = 0,
                Xh = "",
                Mc = "",
                Dw = "",
                Dj = 0,
                Sl = 0,
                Hj = 0,
                Xmlb = xmlb,
                cch = 2
            };
            model.Bz = "";
            return model;
        }

        private void JrgGrid_BeginningEdit(object sender, CellEditEventArgs e)
        {
            C1FlexGrid dg = sender as C1FlexGrid;

            // Rows with Xmlb 1 to 7 are not editable, and rows with Xmlb 8 only in column 2. The
            // check reads the grid's selected row rather than e.Row, and cancelling does not
            // return, so the steps below still run.
            if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "5" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "6" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "7" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "2" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "3" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "4" || JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "1")
            {
                e.Cancel = true;
            }
            if (JrgGrid[JrgGrid.Selection.Row, "Xmlb"].ToString() == "8" && !(JrgGrid.Selection.Column == 2))
            {
                e.Cancel = true;
            }


            // Only one grid edits at a time: any grid stored in GlobalZaoJia.ActiveFlexGrid is
            // told to finish editing first, and then this grid takes its place.
            m_IsEditing = true;
            if (GlobalZaoJia.ActiveFlexGrid != null)
            {
                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
            }
            GlobalZaoJia.ActiveFlexGrid = dg;

            // An out-of-range row cancels the edit, while an out-of-range column only returns
            // without cancelling.
            if (e.Row >= dg.Rows.Count || e.Row < 0)
            {
                e.Cancel = true;
                return;
            }

            if (e.Column >= dg.Columns.Count || e.Column < 0)
            {
                return;
            }

            ZaoJia_GC_Jrg model = dg.Rows[e.Row].DataItem as ZaoJia_GC_Jrg;

            string bind = dg.Columns[e.Column].BoundPropertyName;

            // Each listed column stores its old value and opens an Edit record tied to
            // Dwgc_property. A column bound to any other property leaves m_OldTemp and ur_data as
            // they were from the previous edit.
            switch (bind)
            {
                case "Xh":
                    m_OldTemp = model.Xh;
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
                case "Mc":
                    m_OldTemp = model.Mc;
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
                case "Dw":
                    m_OldTemp = model.Dw;
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
                case "Dj":
                    // Numbers are turned into text with the invariant culture, so Dj 12.5 becomes
                    // "12.5" in any locale and matches the same conversion in CellEditEnded.
                    m_OldTemp = model.Dj.ToString(CultureInfo.InvariantCulture);
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
                case "Sl":
                    m_OldTemp = model.Sl.ToString(CultureInfo.InvariantCulture);
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
                case "Hj":
                    m_OldTemp = model.Hj.ToString(CultureInfo.InvariantCulture);
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
                case "Bz":
                    m_OldTemp = model.Bz;
                    //保存状态，用于撤销重做
                    ur_data = new UndoRedoData(model, Operate.Edit, this.gongchengView.vm.Dwgc_property);
                    break;
            }
        }

        private void JrgGrid_CellEditEnded(object sender, CellEditEventArgs e)
        {
            string s_Value = string.Empty;

            // The flag is cleared here so that each begin pairs with exactly one end.
            if (m_IsEditing == false)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                m_IsEditing = false;
            }

            C1FlexGrid dg = sender as C1FlexGrid;

            if (e.Row >= dg.Rows.Count || e.Row < 0)
            {
                return;
            }

            if (e.Column >= dg.Columns.Count || e.Column < 0)
            {
                return;
            }

            ZaoJia_GC_Jrg model = dg.Rows[e.Row].DataItem as ZaoJia_GC_Jrg;

            string bind = dg.Columns[e.Column].BoundPropertyName;

            // An unchanged value returns early with no undo entry. A change to Xh, Dw or Bz only
            // gets a log label, while changes to Dj, Sl and Mc also recalculate. Hj is not listed,
            // so it reaches default and returns.
            switch (bind)
            {
                case "Xh":
                    if (model.Xh == m_OldTemp)
                    {
                        return;
                    }
                    else
                    {
                        s_Value = "修改记日工标准号成功";
                    }
                    break;
                case "Mc":
                    if (model.Mc == m_OldTemp)
                    {
                        return;
                    }
                    else
                    {
                        // The offsets skip the markers' lengths of 5 and 6 characters. For
                        // example, Mc "供材材料设备数量×数量系数×3%的" gives decNew 3 and qfjsjcNew "数量×",
                        // which is the format SetGclList builds.
                        int start = model.Mc.IndexOf("数量系数×") + 5;
                        int end = model.Mc.IndexOf('%');
                        decimal decNew = 0;
                        try
                        {
                            // Name parsing takes the text between the first "数量系数×" and the first
                            // '%'; any parse error is swallowed and decNew stays 0.
                            decNew = decimal.Parse(model.Mc.Substring(start, end - start));
                        }
                        catch
                        {
                        }
                        // The second parse takes the basis between "供材材料设备" and "数量系数×";
                        // Substring errors are swallowed, leaving qfjsjcNew empty.
                        start = model.Mc.IndexOf("供材材料设备") + 6;
                        end = model.Mc.IndexOf("数量系数×");
                        string qfjsjcNew = string.Empty;
                        try
                        {
                            qfjsjcNew = model.Mc.Substring(start, end - start);
                        }
                        catch
                        {
                        }

                        // An empty basis, or one not found in vm.ListQfjs, falls back to the CmbLx
                        // text and leaves TxtSz unchanged. A recognised basis writes the parsed
                        // factor into TxtSz, and Fl is then read from there.
                        if (string.IsNullOrEmpty(qfjsjcNew) || !vm.ListQfjs.Contains(qfjsjcNew))
                        {
                            qfjsjcNew = CmbLx.Text;
                        }
                        else
                        {
                            TxtSz.Text = decNew.ToString(CultureInfo.InvariantCulture);
                        }

                        // The fee entry is looked up by the old name. If none exists, one is
                        // created under the old name with Fl 0, and AddData is called before the
                        // fields change, the same order used for an existing entry.
                        ZaoJia_GC_JrgFl item = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.FirstOrDefault(h => h.Name == m_OldTemp);

                        if (item != null)
                        {
                            ur_data.AddData(item, Operate.Edit);

                            item.Name = model.Mc;
                            item.Fl = TxtSz.Text.StringToDecimal();
                            item.Jsjc = qfjsjcNew;
                        }
                        else
                        {
                            ZaoJia_GC_JrgFl newModel = new ZaoJia_GC_JrgFl();
                            newModel.Name = m_OldTemp;
                            newModel.Fl = 0;
                            newModel.Jsjc = qfjsjcNew;
                            this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.Add(newModel);

                            ur_data.AddData(newModel, Operate.Edit);

                            newModel.Name = model.Mc;
                            newModel.Fl = TxtSz.Text.StringToDecimal();
                            newModel.Jsjc = qfjsjcNew;
                        }

                        // Keeps CmbLx in step with the basis: index 0 for "数量×" and 1 for "总价×".
                        // Any other basis leaves the combo box as it was.
                        if (qfjsjcNew == "数量×")
                        {
                            CmbLx.SelectedIndex = 0;
                        }
                        else if (qfjsjcNew == "总价×")
                        {
                            CmbLx.SelectedIndex = 1;
                        }
                        GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
                        //通知汇总表信息变化，需重新计算
                        gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                        s_Value = "修改记日工名称成功";
                    }
                    break;
                case "Dw":
                    if (model.Dw == m_OldTemp)
                    {
                        return;
                    }
                    else
                    {
                        s_Value = "修改记日工单位成功";
                    }
                    break;
                case "Dj":
                    if (model.Dj.ToString(CultureInfo.InvariantCulture) == m_OldTemp)
                    {
                        return;
                    }
                    else
                    {
                        GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
                        //通知汇总表信息变化，需重新计算
                        gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                        s_Value = "修改记日工单价成功";
                    }
                    break;
                case "Sl":
                    if (model.Sl.ToString(CultureInfo.InvariantCulture) == m_OldTemp)
                    {
                        return;
                    }
                    else
                    {
                        GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
                        //通知汇总表信息变化，需重新计算
                        gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                        s_Value = "修改记日工数量成功";
                    }
                    break;
                case "Bz":
                    if (model.Bz == m_OldTemp)
                    {
                        return;
                    }
                    else
                    {
                        s_Value = "修改记日工备注成功";
                    }
                    break;
                default:
                    return;
            }

            // Shared tail for every changed cell: redraw the grid, snapshot the new state, and log
            // it under the label chosen above.
            dg.Invalidate();
            ur_data.SaveNewState();
            //插入更改记录
            this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, s_Value, "", 0);
        }

        /// <summary>
        /// Rewrites the first row with Xmlb 10, together with its gDicJrgFl entry, from basis lx
        /// and factor sz; if there is no such row, nothing happens. The new name is "供材材料设备" + lx +
        /// "数量系数×" + sz + "%的", so lx "总价×" and sz "5" give "供材材料设备总价×数量系数×5%的".
        /// </summary>
        private void SetGclList(string lx, string sz, bool isLock)
        {
            ZaoJia_GC_Jrg gcl = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.FirstOrDefault(h => h.Xmlb == 10);

            if (gcl != null)
            {
                ur_data = new UndoRedoData();

                int index = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrg.IndexOf(gcl);

                // If the name contains "数量×", nothing changes unless the user confirms, and a
                // locked view only shows a message. Otherwise, Fl and Jsjc are updated even when
                // the user declines or the view is locked, and an undo entry is logged either way.
                if (gcl.Mc.Contains("数量×"))
                {
                    {
                        if (!isLock)
                        {
                            MessageBoxResult result = MessageBox.Show("是否修改", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);

                            if (result == MessageBoxResult.Yes)
                            {
                                ur_data.AddData(gcl, Operate.Edit);

                                string mc = "供材材料设备" + lx + "数量系数×" + sz + "%的";
                                // The entry is keyed by the row's current name, so it must be
                                // found before gcl.Mc is overwritten below.
                                ZaoJia_GC_JrgFl model = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.FirstOrDefault(h => h.Name == gcl.Mc);

                                if (model != null)
                                {
                                    ur_data.AddData(model, Operate.Edit);

                                    model.Name = mc;
                                    model.Fl = sz.StringToDecimal();
                                    model.Jsjc = lx;
                                }
                                else
                                {
                                    // When no entry exists yet, one is created under the old name
                                    // and added to ur_data before renaming. Its Jsjc is set only
                                    // at creation.
                                    ZaoJia_GC_JrgFl newModel = new ZaoJia_GC_JrgFl();
                                    newModel.Name = gcl.Mc;
                                    newModel.Fl = 0;
                                    newModel.Jsjc = lx;
                                    this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.Add(newModel);

                                    ur_data.AddData(newModel, Operate.Edit);

                                    newModel.Name = mc;
                                    newModel.Fl = sz.StringToDecimal();
                                }

                                gcl.Mc = mc;
                                //插入更改记录
                                ur_data.SaveNewState();
                                this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, "修改甲供材料设备", "", 0);
                                GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
                                //通知汇总表信息变化，需重新计算
                                gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show("当前分部包含", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
                else
                {
                    bool isRenamed = false;

                    if (!isLock)
                    {
                        MessageBoxResult result = MessageBox.Show("是否修改", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (result == MessageBoxResult.Yes)
                        {
                            ur_data.AddData(gcl, Operate.Edit);

                            string mc = "供材材料设备" + lx + "数量系数×" + sz + "%的";
                            ZaoJia_GC_JrgFl model = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.FirstOrDefault(h => h.Name == gcl.Mc);

                            if (model != null)
                            {
                                ur_data.AddData(model, Operate.Edit);

                                model.Name = mc;
                                model.Fl = sz.StringToDecimal();
                                model.Jsjc = lx;
                            }
                            else
                            {
                                ZaoJia_GC_JrgFl newModel = new ZaoJia_GC_JrgFl();
                                newModel.Name = gcl.Mc;
                                newModel.Fl = 0;
                                newModel.Jsjc = lx;
                                this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.Add(newModel);

                                ur_data.AddData(newModel, Operate.Edit);

                                newModel.Name = mc;
                                newModel.Fl = sz.StringToDecimal();
                            }

                            gcl.Mc = mc;
                            isRenamed = true;
                        }
                    }

                    // Reached when the view is locked or the user declined. The name stays, and
                    // only Fl and Jsjc of its entry are updated.
                    if (!isRenamed)
                    {
                        ZaoJia_GC_JrgFl item = this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.FirstOrDefault(h => h.Name == gcl.Mc);

                        if (item != null)
                        {
                            ur_data.AddData(item, Operate.Edit);

                            item.Fl = sz.StringToDecimal();
                            item.Jsjc = lx;
                        }
                        else
                        {
                            ZaoJia_GC_JrgFl newModel = new ZaoJia_GC_JrgFl();
                            newModel.Name = gcl.Mc;
                            newModel.Fl = 0;
                            newModel.Jsjc = lx;
                            this.gongchengView.vm.Dwgc_property.dwgc_data.gQtxm.gDicJrgFl.Add(newModel);

                            ur_data.AddData(newModel, Operate.Edit);

                            newModel.Fl = sz.StringToDecimal();
                        }
                    }
                    //插入更改记录
                    ur_data.SaveNewState();
                    this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, "修改甲供材料设备", "", 0);
                    GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
                    //通知汇总表信息变化，需重新计算
                    gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                }
            }
        }

        /// <summary>
        /// 修改甲供材料设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnxiugai_Click(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                // Passes the item shown in CmbLx and the TxtSz text; the lock state decides
                // whether SetGclList may ask and rename. Any exception from the whole update is
                // caught and dropped.
                if (btnlock.IsChecked == true)
                {
                    SetGclList(CmbLx.SelectionBoxItem.ToString(), TxtSz.Text, true);
                }
                else
                {
                    SetGclList(CmbLx.SelectionBoxItem.ToString(), TxtSz.Text, false);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 标准水材库
        /// </summary>
        /// <param name="queryType">查询类型</param>
        private void UnBzSckClick(int queryType)
        {
            // Any exception during the lookup, the dialog or the update is swallowed, so a failure
            // shows no message and leaves no undo entry.
            try
            {
                if (JrgGrid.Selection.Row < 0)
                {
                    return;
                }
                //判断是否存在子项，有子项则不插入
                ZaoJia_GC_Jrg selItem = JrgGrid.SelectedItem as ZaoJia_GC_Jrg;
                // Rows with Xmlb 4 through 11 are rejected with a message; rows with other Xmlb
                // values can have their content replaced.
                if ((selItem.Xmlb == 4 || selItem.Xmlb == 5 || selItem.Xmlb == 6 || selItem.Xmlb == 7 || selItem.Xmlb == 8 || selItem.Xmlb == 9 || selItem.Xmlb == 10) || selItem.Xmlb == 11)
                {
                    MessageBox.Show("请选定人材机插入位置", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                //选择定额库路径
                string s_CFLj = string.Empty;
                if (s_CFLj == "")
                {
                    // The library id is taken from DQDE. An empty id, or one whose file is
                    // missing, aborts with a warning before the dialog opens.
                    s_CFLj = GcDataArrange.GetDekIDbyMc(gongchengView.vm.Dwgc_property.DQDE);
                }
                if (s_CFLj == "")
                {
                    MessageBox.Show("请先选定定额库", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                if (!GcDataArrange.IsDeFileExist(s_CFLj))
                {
                    MessageBox.Show("定额库已经删除", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                string strDEKID = s_CFLj;
                //打开标准库查询
                StandardQueryWindow frm_fgxm = new StandardQueryWindow(gongchengView)
                {
                    Owner = gongchengView.vm.main,
                    m_ChaXunLX = queryType,
                    m_IntYSS = 0,
                    m_StrDEKID = strDEKID,
                    TextMC ={ Text = "" }
                };
                // The query window runs its search with the given query type and library id before
                // it is shown as a modal dialog.
                frm_fgxm.vm.BtnSearch();
                frm_fgxm.ShowDialog();
                //将选中项复制到插入位置
                if (frm_fgxm.m_BolOK == true)
                {
                    ur_data = new UndoRedoData();
                    // The code returned in m_StrReturn is looked up in the library and only the
                    // first match is used. No match leaves the row untouched and logs nothing.
                    DeRcjDetail RCJ_ZM = DbEntrance.getInstance().GetRcjZm(strDEKID, frm_fgxm.m_StrReturn).FirstOrDefault();
                    if (RCJ_ZM != null)
                    {
                        GcDataArrange.SetYgzDej(gongchengView.vm.xmProject_Data, gongchengView.vm.Dwgc_property, RCJ_ZM);
                        // The row keeps its Sl. Bh, Mc, Dw and Dj come from the library record and
                        // Hj is recalculated as Dj × Sl; for example, Dj 80 and Sl 2.5 give Hj
                        // 200.
                        ur_data.AddData(selItem, Operate.Edit);

                        selItem.Bh = RCJ_ZM.Bm;
                        selItem.Mc = RCJ_ZM.Mc;
                        selItem.Dw = RCJ_ZM.Dw;
                        selItem.Dj = RCJ_ZM.Dj;
                        selItem.Hj = selItem.Dj * selItem.Sl;

                        GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(gongchengView.vm.Dwgc_property.GcGuid, 7);
                        gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;

                        ur_data.SaveNewState();
                        //插入更改记录
                        this.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(ur_data, "标记人工插入", "", 0);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 标准水材库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BzSck_Click(object sender, ExecuteRoutedEventArgs e)
        {
            UnBzSckClick(3);
        }
        /// <summary>
        /// 标准水材库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MbJrg_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Same query type as BzSck_Click, so both commands open the same search.
            UnBzSckClick(3);
        }
        /// <summary>
        /// 标准水材库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void jrg_Click(object sender, ExecuteRoutedEventArgs e)
        {
            // Uses query type 4, unlike the two handlers above, which use 3.
            UnBzSckClick(4);
        }

        /// <summary>
        /// 定额暂存区
        /// </summary>
        private void DdOkJrgClick()
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }
        private void DEZCQClick(object sender, ExecuteRoutedEventArgs e)
        {
            DdOkJrgClick();
        }
    }
}
