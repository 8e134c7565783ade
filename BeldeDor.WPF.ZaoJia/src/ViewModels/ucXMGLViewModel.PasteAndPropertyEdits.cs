/*
 * Pastes copied cost items into the open project's tree, checks the values typed into a property
 * grid, and builds rows of cost figures for the selected node. PasteDwgc reads the global copy
 * buffer and inserts clones into the project's gGcList at a position set by the selected node's Lb
 * level. It then has the project's calculator recompute. The two property-grid handlers share the
 * currentText field: the changing handler records the value before an edit, and the changed
 * handler puts it back when the new value fails a pattern check. ShowZjxx recalculates open items
 * flagged with gDicIsCal, then fills Zjxx or Dwxx depending on whether the selected node's Lb is
 * 3.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        ////////////////////////////////////////////
        //工程项目管理

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PasteDwgc()
        {

            // Nothing is pasted when the buffer is null or empty, or when no node is selected.
            if (GlobalZaoJia.g_CopyDataDwgc.CopyDwgc == null)
            {
                return;
            }
            if (GlobalZaoJia.g_CopyDataDwgc.CopyDwgc.Count == 0)
            {
                return;
            }

            if (SelectedProject == null)
            {
                return;
            }

            XmProject_Data xm = this.projectView.Xmpage.GetXm();
            //检查是否可以复制到当前文件

            KeyValuePair<string, List<ZaoJia_Property>> first = GlobalZaoJia.g_CopyDataDwgc.CopyDwgc.FirstOrDefault();

            // 检查分部分项数据
            if (first.Value.Any())
            {
                // Only the first item of the first buffer entry is checked. When its grandparent
                // has Lb 1 and CheckFileSameInfo2 rejects it against the current project, the
                // whole paste is abandoned.
                ZaoJia_Property item = first.Value[0];
                if (item.Parent != null)
                {
                    if (item.Parent.Parent != null)
                    {
                        if (item.Parent.Parent.Lb == 1)
                        {
                            if (!GcFuctionHelper.CheckFileSameInfo2(item.Parent.Parent,xm))
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // The insert position depends on the selected node. For Lb 2 it is IndexOf plus Count
            // plus one, so a node at index 4 with Count 3 gives 8. For Lb 3 it is the node's own
            // index, so clones go in front of it. For other Lb values index stays 0 and the loop
            // inserts nothing.
            int index = 0;
            if (SelectedProject.Lb == 2)
            {
                //添加到单位工程前，为单位估程的最后一个位置。
                index = xm.gGcList.IndexOf(SelectedProject) + SelectedProject.Count + 1;
            }
            else if (SelectedProject.Lb == 3)
            {
                //在分部分项工程前添加分部分项,为当前位置。
                index = xm.gGcList.IndexOf(SelectedProject);
            }

            foreach (KeyValuePair<string, List<ZaoJia_Property>> _item in GlobalZaoJia.g_CopyDataDwgc.CopyDwgc)
            {
                foreach (ZaoJia_Property item in _item.Value)
                {
                    // An item that is already open is skipped with a message, and the rest of the
                    // buffer is still pasted.
                    if (item.IsDwgcOpen)
                    {
                        MessageBox.Show("分部分项[" + item.Mc + "]已经打开，不能进行覆盖!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        continue;
                    }
                    // The clone gets a new GcGuid so it does not share its identity with the
                    // copied item.
                    ZaoJia_Property dwgc = item.Clone(false);
                    dwgc.GcGuid = Guid.NewGuid().ToString();

                    if (SelectedProject.Lb == 2)
                    {
                        xm.gGcList.Insert(index, dwgc);

                    }
                    else if (SelectedProject.Lb == 3)
                    {
                        xm.gGcList.Insert(index, dwgc);
                    }
                    // The next insert goes right after this clone's position in ListXmtree, so
                    // clones keep the order they have in the buffer.
                    index = ListXmtree.IndexOf(dwgc) + 1;
                }
            }
            //重新计算分部分项
            xm.cal.UpdateDWGCZJ();


        }



        /// <summary>
        /// Records the grid being edited and sets a global editing flag that other code can read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyGridEntered(object sender, RoutedEventArgs e)
        {
            GlobalZaoJia.ActivePropertyGrid = sender as ActiproSoftware.Windows.Controls.PropertyGrid.PropertyGrid;
            GlobalZaoJia.PropertyGridEditing = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyValueChanging(object sender, ActiproSoftware.Windows.Controls.PropertyGrid.PropertyDataAccessorChangingRoutedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.PropertyGrid.Primitives.PropertyGridDataAccessorItem propertyItem = e.OriginalSource as ActiproSoftware.Windows.Controls.PropertyGrid.Primitives.PropertyGridDataAccessorItem;
            // Cleared first so that a null value is later restored as an empty string.
            currentText = "";
            if (propertyItem != null && propertyItem.Value != null)
                currentText = propertyItem.Value.ToString();

            // Leaves the event unhandled so the change goes ahead.
            e.Handled = false;
        }

        /// <summary>
        /// Checks a finished edit against a pattern, puts the old value back on failure, and flags
        /// items for recalculation when the section value changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyValueChanged(object sender, ActiproSoftware.Windows.Controls.PropertyGrid.PropertyDataAccessorChangedRoutedEventArgs e)
        {

            //在选中文件中双击打开时的判断
            if (GlobalZaoJia.gActiveXm != null)
            {
                // While the active project has an active item open, the change is marked handled
                // and none of the checks below run.
                if (GlobalZaoJia.gActiveXm.gActiveDwgc != null)
                {
                    e.Handled = true;
                    return;
                }
            }

            ActiproSoftware.Windows.Controls.PropertyGrid.Primitives.PropertyGridDataAccessorItem propertyItem = e.OriginalSource as ActiproSoftware.Windows.Controls.PropertyGrid.Primitives.PropertyGridDataAccessorItem;
            //当标段修改时，改变工程量清单和清单！
            if (propertyItem.DisplayName == "标段" && (propertyItem.ValueAsString == "第一标段" || propertyItem.ValueAsString == "第二标段"))
            {
                // Each Lb 3 item shown in an open tab gets gDicIsCal set, so ShowZjxx recalculates
                // it. Items that are not open get IsOpen set through SetValue instead.
                foreach (ZaoJia_Property gc in ListXmtree.Where(p => p.Lb == 3))
                {
                    if (IsTabOpen(gc))
                    {
                        if (gc.dwgc_data != null)
                        {
                            gc.dwgc_data.gDicIsCal = true;
                        }
                    }
                    else
                    {
                        gc.SetValue(null, "IsOpen", true);
                    }
                }
            }

            switch (propertyItem.DisplayName)
            {
                case "组价定额库":
                case "费用定额库":
                case "定额库":
                case "市场要素表":
                case "清单计算规则":
                case "计算基础":
                case "取费文件":
                case "计基名称":
                case "定额名称":
                case "定额库名称":
                case "取费名称":
                case "调整系数子目":
                    // Rejects the characters < > / | \ : * ? and the double quote in names and
                    // library fields.
                    System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"(<)|(>)|(/)|(\|)|(\\)|(:)|(\*)|(\?)|("")");
                    // alertShown makes the change event that follows an alert, such as one raised
                    // by restoring the old value, skip the check and clear the flag. Without it,
                    // the same alert could show twice.
                    if (!alertShown)
                    {

                        if (oRegex.IsMatch(propertyItem.ValueAsString))
                        {
                            alertShown = true;
                            MessageBox.Show(propertyItem.DisplayName + "不能包含特殊字符:" + oRegex.Match(propertyItem.ValueAsString) + "!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            propertyItem.Value = currentText;
                        }
                        // The tree is redrawn when one of these three fields now differs from the
                        // value it had before the edit.
                        if ((propertyItem.DisplayName == "组价定额库" || propertyItem.DisplayName == "定额库" || propertyItem.DisplayName == "市场要素表") && propertyItem.ValueAsString != currentText)
                        {
                            projectView.fgXMTree.Invalidate();
                        }

                    }
                    else
                    {
                        alertShown = false;
                    }
                    break;
                case "机械费调减":
                case "管理费调整":
                case "人材费调增":
                case "利润调整":
                    // This pattern also includes - and +. A value with any of these characters
                    // counts as not numeric, and the old value is put back, or 0 when the old
                    // value was blank.
                    oRegex = new System.Text.RegularExpressions.Regex(@"(<)|(>)|(/)|(\|)|(\\)|(:)|(\*)|(\?)|("")|(-)|(\+)");
                    // Letters are not in the pattern, so "abc" passes this check. "-5" matches the
                    // minus sign and is replaced.
                    if (oRegex.IsMatch(propertyItem.ValueAsString))
                    {
                        //必须是数值型
                        MessageBox.Show(propertyItem.DisplayName + "必须为数值型!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        propertyItem.Value = string.IsNullOrWhiteSpace(currentText) ? "0" : currentText;
                    }
                    break;
            }
        }
        /// <summary>
        /// Recalculates items whose results are stale, then builds summary rows for the selected
        /// node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowZjxx()
        {
            try
            {
                // Both panels are shown first, and the branch below hides the one that does not
                // apply.
                projectView.gridDwxx.Visibility = Visibility.Visible;
                projectView.gridZjxx.Visibility = Visibility.Visible;
                XmProject_Data xm = projectView.Xmpage.GetXm();

                foreach (ZaoJia_Property gc in ListXmtree.Where(p => p.Lb == 3))
                {
                    if (IsTabOpen(gc))
                    {
                        // A failed calculation is reported, and the remaining items are still
                        // processed.
                        if (gc.dwgc_data.gDicIsCal)
                        {
                            if (!xm.cal.CalAll(gc.GcGuid, false, false))
                            {
                                MessageBox.Show("分部分项[" + gc.Mc + "]计算失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                continue;
                            }
                        }
                    }
                }

                // Nodes other than Lb 3 get one row per child plus a total row in Zjxx. Lb 3 nodes
                // get a cost breakdown in Dwxx.
                if (SelectedProject.Lb != 3)
                {
                    projectView.gridDwxx.Visibility = Visibility.Hidden;

                    ObservableCollection<ZaoJia_Property> coll = new ObservableCollection<ZaoJia_Property>();

                    foreach (ZaoJia_Property gc in this.ListXmtree)
                    {
                        // Only the selected node's direct Items are taken, in ListXmtree order.
                        if (!this.SelectedProject.Items.Contains(gc)) continue;
                        // Dfzj is the total divided by Xmmj, rounded to 2 places. For example, Zzj
                        // 1000 and Xmmj 3 give 333.33. A zero Xmmj falls back to the total itself.
                        if (gc.Xmmj == 0)
                        {
                            gc.Dfzj = gc.Zzj;
                        }
                        else
                        {
                            //6.5.5增加四舍五入
                            gc.Dfzj = (gc.Zzj / gc.Xmmj).Round(2);
                        }
                        //解决项目总价为0时报除数为0
                        if (this.ListXmtree[0].Zzj == 0)
                        {
                            // Bl is the percentage of the root's total (ListXmtree[0]). For
                            // example, 250 of 1000 gives 25. A zero root total gives 0 instead of
                            // a division error.
                            gc.Bl = 0;
                        }
                        else
                        {
                            gc.Bl = (gc.Zzj * 100 / this.ListXmtree[0].Zzj).Round(2);
                        }
                        coll.Add(gc);
                    }


                    if (SelectedProject.Xmmj == 0)
                    {
                        SelectedProject.Dfzj = SelectedProject.Zzj;
                    }
                    else
                    {
                        //6.5.5增加四舍五入
                        SelectedProject.Dfzj = (SelectedProject.Zzj / SelectedProject.Xmmj).Round(2);
                    }
                    //解决项目总价为0时报除数为0
                    if (this.ListXmtree[0].Zzj == 0)
                    {
                        SelectedProject.Bl = 0;
                    }
                    else
                    {
                        SelectedProject.Bl = (SelectedProject.Zzj * 100 / this.ListXmtree[0].Zzj).Round(2);
                    }
                    // The selected node is appended last as the total row, using the same Dfzj and
                    // Bl rules as its children.
                    coll.Add(SelectedProject);
                    this.Zjxx = coll;
                }
                else
                {
                    projectView.gridZjxx.Visibility = Visibility.Hidden;
                    //单位工程
                    ObservableCollection<Views.Xmxx.UnitInfo> coll2 = new ObservableCollection<Views.Xmxx.UnitInfo>();
                    //直接费
                    Views.Xmxx.UnitInfo gdwxx1 = new Views.Xmxx.UnitInfo() { Name = "直接费", Value = SelectedProject.FbfxHj, Ratio = SelectedProject.Zzj != 0 ? (SelectedProject.FbfxHj * 100 / this.SelectedProject.Zzj).Round(2) : 0 };
                    coll2.Add(gdwxx1);
                    //措施费
                    Views.Xmxx.UnitInfo gdwxx2 = new Views.Xmxx.UnitInfo() { Name = "措施费", Value = SelectedProject.CsxmHj, Ratio = SelectedProject.Zzj != 0 ? (SelectedProject.CsxmHj * 100 / this.SelectedProject.Zzj).Round(2) : 0 };
                    coll2.Add(gdwxx2);
                    //其它项目
                    Views.Xmxx.UnitInfo gdwxx3 = new Views.Xmxx.UnitInfo() { Name = "其它项目", Value = SelectedProject.QtxmHj, Ratio = SelectedProject.Zzj != 0 ? (SelectedProject.QtxmHj * 100 / this.SelectedProject.Zzj).Round(2) : 0 };
                    coll2.Add(gdwxx3);
                    //规费、税金项目
                    Views.Xmxx.UnitInfo gdwxx4 = new Views.Xmxx.UnitInfo() { Name = "规费、税金项目", Value = SelectedProject.JrgHj, Ratio = SelectedProject.Zzj != 0 ? (SelectedProject.JrgHj * 100 / this.SelectedProject.Zzj).Round(2) : 0 };
                    coll2.Add(gdwxx4);
                    //单位工程造价
                    Views.Xmxx.UnitInfo gdwxx5 = new Views.Xmxx.UnitInfo() { Name = "单位工程造价", Value = SelectedProject.Zzj, Ratio = SelectedProject.Zzj != 0 ? (SelectedProject.Zzj * 100 / this.SelectedProject.Zzj).Round(2) : 0 };
                    coll2.Add(gdwxx5);

                    Dwxx = coll2;
                }
            }
            catch (Exception e)
            {
                // Any failure is shown and logged. Panel visibility changed before the failure
                // stays as it is.
                MessageBox.Show("Exception:" + e.Message + "\r\n未能正确计算造价!", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("ucXMGLViewModel.ShowZjxx运行时发生异常:" + e.Message);
            }
        }

    }
}
