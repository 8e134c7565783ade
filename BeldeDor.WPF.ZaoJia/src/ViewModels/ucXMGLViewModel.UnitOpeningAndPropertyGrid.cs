/*
 * Opens unit projects (tree items with Lb 3) as tabs and fills the right-hand property grid for
 * the selected tree item, as part of ucXMGLViewModel. A mouse-down on the flex grid leads to
 * OpenOneDwgc. That method either focuses a tab already in AllTabItems or loads the unit's data,
 * builds a ucGongChengView, adds a tab, runs checks such as CheckYsid and may recalculate every
 * project. ShowPropertyGrid recalculates flagged open units, then picks or creates the info view
 * for the item's level and rebuilds the grid's categories and bound rows from the item's
 * DicProperty. The propertyGrid field is shared state: ShowPropertyGrid assigns it and
 * CopyProjectToGrid reads it.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Gcxx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using ValueConverters;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Opens the selected unit on mouse-down, except when the current selection lies in the
        /// column bound to "Mc". A selection outside the grid's rows or columns skips the column
        /// test and still opens.
        /// </summary>
        private void OnFlexGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            C1FlexGrid flexGrid = sender as C1FlexGrid;
            if (flexGrid.Selection.Row < flexGrid.Rows.Count && flexGrid.Selection.Row > -1)
            {
                if (flexGrid.Selection.Column < flexGrid.Columns.Count && flexGrid.Selection.Column > -1)
                {
                    var item = flexGrid.Rows[flexGrid.Selection.Row].DataItem as ZaoJia_Property;

                    // The column is identified by its bound property name, not its index, so
                    // reordering columns does not change which column suppresses opening.
                    string strCol = flexGrid.Columns[flexGrid.Selection.Column].BoundPropertyName;
                    switch (strCol)
                    {
                        case "Mc":
                            return;
                    }
                }
            }
            OpenOneDwgc();
        }
        /// <summary>
        /// 打开单位工程
        /// </summary>
        public void OpenOneDwgc()
        {
            // Before anything else, message 0x10 is sent to the window that hosts projectView's
            // context menu. This happens only when that menu has a presentation source.
            var hwndSource = PresentationSource.FromVisual(this.projectView.ContextMenu) as HwndSource;
            if (hwndSource != null)
            {
                IntPtr handle = hwndSource.Handle;
                DllAPIHelp.SendMessage(handle, 0x10, IntPtr.Zero, IntPtr.Zero);
            }


            try
            {
                // Only a selected item with Lb equal to 3 is opened. Any other selection returns
                // without showing the splasher.
                if (SelectedProject == null)
                {
                    return;
                }
                var item = SelectedProject;

                if (item.Lb != 3)
                {
                    return;
                }

                // isCalcPending makes a call that arrives while an open is in progress return at
                // once. The finally block clears it on every exit path, including these early
                // returns.
                if (isCalcPending)
                {
                    return;
                }
                isCalcPending = true;

                // The search for an existing tab starts at index 1, so AllTabItems[0] is never
                // matched. If a tab's DataContext equals the item, that tab is selected and
                // focused instead of opening a second copy.
                for (int i = 1; i < AllTabItems.Count; i++)
                {
                    ZaoJia_Property dwgcTabItem = AllTabItems[i].DataContext as ZaoJia_Property;
                    if (dwgcTabItem != null && dwgcTabItem.Equals(item))
                    {
                        AllTabItems[i].IsSelected = true;
                        AllTabItems[i].Focus();
                        return;
                    }
                }
                WaitingDlg.InitSplasher("正在打开单位工程、请稍候...", 5, false);

                item.IsDwgcOpen = true;
                // dwgc_data is loaded from storage only on the first open. When it is already
                // present, GcPropertyBf is run on the item instead. If deserialization fails, the
                // splasher is closed and nothing is added.
                if (item.dwgc_data == null)
                {
                    //sqlite数据库反序列化jdx，获取DWGC对象
                    if (!GcOpenSave.DeserializeDWGC(item, true, false, true))
                    {
                        WaitingDlg.ExitSplasher();
                        return;
                    }
                }
                else
                {
                    GcDataInitial.GcPropertyBf(item);
                }
                WaitingDlg.SetProgress(15);
                // Tag keeps the full Mc, and the header is shortened. For example, a 15-character
                // name shows its first 11 characters followed by "...". A name of 11 characters or
                // fewer is shown whole.
                var tt = new C1.WPF.C1TabItem()
                {
                    MinWidth = 200,
                    CanUserClose = true,
                    Tag = item.Mc,
                };
                if (item.Mc.Length > 11)
                {
                    tt.Header = (item.Mc).Substring(0, 11) + "...";
                }
                else
                {
                    tt.Header = item.Mc;
                }

                WaitingDlg.SetProgress(30);
                ucGongChengView ucGc = new ucGongChengView(projectView.Xmpage.mainWindowView);
                WaitingDlg.SetProgress(40);
                tt.Content = ucGc;
                tt.MaxWidth = 200;
                // The view model is given the project data, the unit item and the project's active
                // unit before LoadingProject runs, so loading sees this unit as active.
                ucGc.vm.xmProject_Data = projectView.Xmpage.GetXm();
                ucGc.vm.Dwgc_property = item;
                ucGc.vm.xmProject_Data.gActiveDwgc = item;
                tt.DataContext = item;
                WaitingDlg.SetProgress(60);
                ucGc.vm.LoadingProject(item);
                //装配单位工程
                projectView.Xmpage.tabControl.Items.Add(tt);
                projectView.Xmpage.tabControl.SelectedItem = tt;
                AllTabItems.Add(tt);
                projectView.Xmpage.GetXm().m_dwgcpage = ucGc;
                WaitingDlg.SetProgress(99);
                WaitingDlg.ExitSplasher();
                #region "增加检查主章节选择检查功能"
                GcDataInitial.CheckDwgcZzj(item);
                #endregion
                ucGc.vm.SetDwgcEvent(item);
                
                //检查 打开时的单位工程数
                GcFuctionHelper.CheckDwgcOpenNum();

                CheckYsid(item);
                //打开工程检查有无绑定数据类型错误 
                Thread task1 = new Thread(() =>
                {
                    ucGc.vm.FindCompareSjxzList();
                });
                task1.Start();
                //打开工程时自动计算全部工程
                if (bool.Parse(item.GetValue("DWGC", "IsDgljsdOpenCal")) || item.dwgc_data.gDicIsCal)
                {
                    // The flag is cleared before CalAll and set back to "True" only when CalAll
                    // returns false. A failed calculation therefore triggers another attempt on
                    // the next open, and a successful one does not.
                    item.SetValue("DWGC", "IsDgljsdOpenCal", "False");
                    bool bIsCal = projectView.Xmpage.GetXm().cal.CalAll(item.GcGuid, false, true);
                    if (!bIsCal)
                    {
                        item.SetValue("DWGC", "IsDgljsdOpenCal", "True");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure closes the splasher, then shows the error text in a warning box and
                // also writes it to the log.
                WaitingDlg.ExitSplasher();
                //打开单位工程失败，请重试！错误信息：{0}
                MessageBox.Show(string.Format("打开单位工程失败，请重试！错误信息：{0}", ex.Message), "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
                GlobalZaoJia.WriteLog(string.Format("打开单位工程失败，请重试！错误信息：{0}", ex.Message));
            }
            finally
            {
                isCalcPending = false;
            }
        }

        /// <summary>
        /// Warns when the unit's Ysid is lower than the largest absolute Ysid among its sub-item,
        /// general-measure and unit-price-measure entries. Nothing is compared when all three
        /// collections are empty.
        /// </summary>
        private void CheckYsid(ZaoJia_Property item)
        {
            if (item.dwgc_data != null)
            {
                // Union merges the three collections and drops duplicate entries. An entry present
                // in more than one collection is counted once.
                var jsBf =
                 (from bf in item.dwgc_data.gZhys.gDicFbfx select bf)
                     .Union(
                     from bf in item.dwgc_data.gZhys.gDicZjCsxm select bf)
                     .Union(
                     from bf in item.dwgc_data.gZhys.gDicDjCsxm select bf);

                // Math.Abs is applied to the maximum, not to each entry. For Ysid values -7 and 2,
                // the maximum is 2, so a unit Ysid of 1 warns and one of 2 does not.
                if (jsBf.Any() && item.dwgc_data.Ysid < Math.Abs(jsBf.Max(bf => bf.Ysid)))
                {
                    //你的加载代码未通过版本优化，请和所属公司联系进行更新处理!
                    ExpMessageBox.Show(null, "你的加载代码未通过版本优化，请和所属公司联系进行更新处理", "警告", MessageBoxButton.OK, MessageBoxImage.Warning, true, MessageBoxResult.None);
                    GlobalZaoJia.WriteLog("你的加载代码未通过版本优化，请和所属公司联系进行更新处理!");
                }
            }
            else
            {
                // A unit without dwgc_data only writes a log line and shows no message box.
                GlobalZaoJia.WriteLog("该工程文件进行版本转换后，出现异常，请检查数据并联系公司进行更新处理!");
            }
        }
        /// <summary>
        /// 加载工程文件树
        /// </summary>
        private void LoadProjectTree()
        {
            // The tree uses the project's gGcList directly, and its first entry becomes the
            // selection. The list must therefore hold at least one item.
            ListXmtree = projectView.Xmpage.GetXm().gGcList;
            SelectedProject = this.ListXmtree[0];
        }

        private void ShowPropertyGrid(int idx)
        {
            // A negative index leaves the grid and the propertyGrid field unchanged.
            if (idx < 0) return;
            propertyGrid = null;
            ZaoJia_Property selProperty = projectView.Xmpage.GetXm().gGcList[idx];
            Dictionary<string, List<_Property>> dicCollection = selProperty.DicProperty;
            // GLlx is always read from gGcList[0], whatever item is selected, and it decides which
            // categories are hidden further down.
            string GLlx = projectView.Xmpage.GetXm().gGcList[0].GetValue("DWGC", "GLLX");
            XmProject_Data xmProject = projectView.Xmpage.GetXm();
            // Each unit that is open in a tab and has gDicIsCal set is recalculated with CalAll.
            // When CalAll returns false, an information box names the unit.
            foreach (var dwgc in ListXmtree.Where(f => f.Lb == 3))
            {
                if (IsTabOpen(dwgc))
                {
                    if (dwgc.dwgc_data.gDicIsCal)
                    {
                        if (!xmProject.cal.CalAll(dwgc.GcGuid, false, false))
                        {
                            //工程【" + dwgc.Mc + "】在创建时未能通过有效性验证。已使用默认计算规则进行了计算。如需更改，请打开该工程进行计算设置！
                            MessageBox.Show("工程【" + dwgc.Mc + "】在创建时未能通过有效性验证。已使用默认计算规则进行了计算。如需更改，请打开该工程进行计算设置！",
                            "警告", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
            }

            #region 打开右侧工程信息
            // Lb picks the view: 1 uses Xmxxview, 2 uses Dxxxview and 3 uses Dwxxview. Each view
            // is created lazily and gets its three handlers only at creation, so the handlers are
            // not attached twice.
            if (selProperty.Lb == 1)
            {
                if (projectView.Xmxxview == null)
                {
                    projectView.Xmxxview = new ucGongChengXXView();
                    projectView.tabGcxx.Content = projectView.Xmxxview;
                    projectView.Xmxxview.DataContext = this;
                    propertyGrid = projectView.Xmxxview.ProgGCXX;
                    propertyGrid.PropertyChanged += new EventHandler<PropertyDataAccessorChangedRoutedEventArgs>(OnPropertyValueChanged);
                    propertyGrid.PropertyChanging += new EventHandler<PropertyDataAccessorChangingRoutedEventArgs>(OnPropertyValueChanging);
                    propertyGrid.GotFocus += new RoutedEventHandler(OnPropertyGridEntered);
                    propertyGrid.Items.Clear();
                }
                else
                {
                    // When the project-level view already exists, it is only shown again and the
                    // method returns, so its rows are not rebuilt.
                    projectView.tabGcxx.Content = projectView.Xmxxview;
                    propertyGrid = projectView.Xmxxview.ProgGCXX;
                    return;
                }
            }

            if (selProperty.Lb == 2)
            {
                if (projectView.Dxxxview == null)
                {
                    projectView.Dxxxview = new ucGongChengXXView();
                    projectView.tabGcxx.Content = projectView.Dxxxview;
                    projectView.Dxxxview.DataContext = this;
                    propertyGrid = projectView.Dxxxview.ProgGCXX;
                    propertyGrid.PropertyChanged += new EventHandler<PropertyDataAccessorChangedRoutedEventArgs>(OnPropertyValueChanged);
                    propertyGrid.PropertyChanging += new EventHandler<PropertyDataAccessorChangingRoutedEventArgs>(OnPropertyValueChanging);
                    propertyGrid.GotFocus += new RoutedEventHandler(OnPropertyGridEntered);
                    propertyGrid.Items.Clear();
                }
                else
                {
                    projectView.tabGcxx.Content = projectView.Dxxxview;
                    propertyGrid = projectView.Dxxxview.ProgGCXX;
                    propertyGrid.Items.Clear();
                }
            }
            if (selProperty.Lb == 3)
            {
                // propertyGrid was set to null at the start and the Lb 1 and 2 branches do not run
                // for a unit, so this test is true here. A unit therefore gets a new Dwxxview with
                // fresh handlers each time.
                if (propertyGrid == null)
                {
                    projectView.Dwxxview = new ucGongChengXXView();
                    projectView.tabGcxx.Content = projectView.Dwxxview;
                    projectView.Dwxxview.DataContext = this;
                    propertyGrid = projectView.Dwxxview.ProgGCXX;
                    propertyGrid.PropertyChanged += new EventHandler<PropertyDataAccessorChangedRoutedEventArgs>(OnPropertyValueChanged);
                    propertyGrid.PropertyChanging += new EventHandler<PropertyDataAccessorChangingRoutedEventArgs>(OnPropertyValueChanging);
                    propertyGrid.GotFocus += new RoutedEventHandler(OnPropertyGridEntered);
                    propertyGrid.Items.Clear();
                }
                else
                {
                    projectView.tabGcxx.Content = projectView.Dwxxview;
                    propertyGrid = projectView.Dwxxview.ProgGCXX;
                    propertyGrid.Items.Clear();
                }
            }

            if (propertyGrid != null)
            {
                propertyGrid.AreDefaultSortDescriptionsEnabled = false;
                // The "清单类" category is always skipped. When GLlx is "市政装饰", only "项目" is also
                // hidden. Otherwise "规费", "表格", "措施" and "其它" are hidden.
                foreach (KeyValuePair<string, List<_Property>> pair in dicCollection.Where(f => f.Key != "清单类"))
                {
                    if (GLlx == "市政装饰")
                    {
                        if (pair.Key == "项目")
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (pair.Key == "规费" || pair.Key == "表格" || pair.Key == "措施" || pair.Key == "其它")
                        {
                            continue;
                        }
                    }


                    // Custom layout item
                    var mcc = new PropertyGridCategoryItem();
                    // Each remaining key becomes one category, and its display name comes from
                    // LocalizeKey applied to the key.
                    mcc.DisplayName = LocalizeKey(pair.Key.ToString());
                    mcc.Description = "";
                    propertyGrid.Items.Add(mcc);

                    // Only options whose StrIsVisable is "Show" get a row. Each row is bound
                    // two-way to the option's Value.
                    foreach (var option in pair.Value.Where(g => g.StrIsVisable == "Show"))
                    {
                        PropertyGridPropertyItem PropItem = new PropertyGridPropertyItem()
                        {
                            DisplayName = option.Mc,
                            ToolTip = option.Mc,
                        };

                        var bind = new Binding()
                        {
                            Source = option,
                            Path = new PropertyPath("Value"),
                            Mode = BindingMode.TwoWay
                        };

                        // Some codes need their stored Value converted for display, so they get a
                        // binding with a matching converter instead of the plain one.
                        if (option.Bm == "Jsdk")
                        {
                            // Bm decides the converter: "Jsdk" uses JJFFConverter, "Jsfw" uses
                            // JSFFConverter, and "FormatText" uses SgwjTextConverter. Any other
                            // code keeps the plain binding.
                            bind = new Binding()
                            {
                                Source = option,
                                Path = new PropertyPath("Value"),
                                Mode = BindingMode.TwoWay,
                                Converter = new JJFFConverter()
                            };
                        }

                        else if (option.Bm == "Jsfw")
                        {
                            bind = new Binding()
                            {
                                Source = option,
                                Path = new PropertyPath("Value"),
                                Mode = BindingMode.TwoWay,
                                Converter = new JSFFConverter()
                            };
                        }
                        else if (option.Bm == "FormatText")
                        {
                            bind = new Binding()
                            {
                                Source = option,
                                Path = new PropertyPath("Value"),
                                Mode = BindingMode.TwoWay,
                                Converter = new SgwjTextConverter()
                            };
                        }
                        BindingOperations.SetBinding(PropItem, PropertyGridPropertyItem.ValueProperty, bind);

                        // Any option whose name contains "规则" uses the PropertyItemValueTemplate2
                        // resource as its value template.
                        if (option.Mc.Contains("规则"))
                        {
                            PropItem.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "PropertyItemValueTemplate2");
                        }
                        if (option.Mc == "表格编辑规则")
                        {
                            // For "表格编辑规则", the item's Value is set to a fixed text after the
                            // binding has been applied.
                            PropItem.Value = "工程预算书(标底、概预算、结算通用格式)";
                            PropItem.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "PropertyItemValueTemplate2");
                        }

                        SetItemDescription(PropItem, option.Bm);
                        mcc.Accessors.Add(PropItem);
                    }
                }
                propertyGrid.AreCategoriesAutoExpanded = true;
                // The first grid column takes 0.3 of the star-sized width.
                propertyGrid.Columns[0].Width = new GridLength(0.3, GridUnitType.Star);
                        
            }

            #endregion
        }

        private void CopyProjectToGrid()
        {
            // Uses whichever grid ShowPropertyGrid last assigned to propertyGrid. It passes that
            // grid, the project data and true to GongChengFuZhi.
            OperateView.GongChengFuZhi(propertyGrid, projectView.Xmpage.xmProject_Data, true);
        }
    }
}
