/*
 * Code-behind for a property-grid panel. The second constructor links the panel to a parent view
 * and builds a view model that takes this control and becomes its DataContext. A static
 * constructor registers class-wide command bindings so that a grid property can open MyTextDialog
 * in two flag modes, and the property grid's own show-property-dialog command is sent into the
 * same handlers. Instance handlers expand chosen nodes once on load, revert a combo selection when
 * the view model asks, and publish the focused grid to GlobalZaoJia. Dispose empties the grid
 * before handing the control to ReleaseMem.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using ActiproSoftware.Windows.Media;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using Caliburn.Micro;
using BeldeDor.WPF.ConvertData;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Beldedor.CLPrice.Model;
using System.Windows.Media.Animation;
using System.Collections;
using System.Windows.Threading;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucGongChengXXView.xaml 的交互逻辑
    /// </summary>
    public partial class ucGongChengXXView : UserControl,IDisposable
    {
        /// <summary>
        /// Parent view passed to the second constructor; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        public ucGongChengView gongchengView;
        /// <summary>
        /// View model created in the second constructor and used as the DataContext;
        /// PropertyGrid_SelectionChanged reads its cancel flag and old value, so that handler needs
        /// this field set.
        /// </summary>
        public ucGongChengXXViewModel vm;

        /// <summary>
        /// Set at the end of the first Loaded run so the expand/collapse pass happens once,
        /// although WPF raises Loaded again each time the control re-enters the visual tree.
        /// </summary>
        private bool _IsLoaded = false;
        /// <summary>
        /// 显示文本对话框命令
        /// </summary>
        public static RoutedCommand ShowTextDialog { get; set; }
        /// <summary>
        /// Only loads the XAML; vm, gongchengView and DataContext stay unset with this constructor.
        /// </summary>
        public ucGongChengXXView()
        {
            InitializeComponent();
        }

        public ucGongChengXXView(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
            // The view model is built with a reference to this control, and DataContext is
            // assigned afterwards so XAML bindings resolve against the finished view model.
            vm = new ucGongChengXXViewModel(this);
            DataContext = vm;
        }
        /// <summary>
        /// Runs once for the type; class command bindings apply to every instance, and the static
        /// handlers get the invoking control as sender.
        /// </summary>
        static ucGongChengXXView()
        {
            // 显示文本对话框命令
            ShowTextDialog = new RoutedCommand("ShowTextDialog", typeof(ucGongChengXXView));
            // 绑定新命令 
            CommandManager.RegisterClassCommandBinding(
                typeof(ucGongChengXXView),
                new CommandBinding(ShowTextDialog, new ExecutedRoutedEventHandler(myPropGrid_ShowTextDialog), new CanExecuteRoutedEventHandler(myPropGrid_QueryCanShowTextDialog)));
            // 绑定系统命令 
            CommandManager.RegisterClassCommandBinding(
                typeof(ucGongChengXXView),
                new CommandBinding(PropertyGrid.ShowPropertyDialogCommand, new ExecutedRoutedEventHandler(myPropGrid_ShowPropertyDialog), new CanExecuteRoutedEventHandler(myPropGrid_QueryCanShowTextDialog)));

            // 建议稿

            // 显示文本对话框命令
            ShowTextDialogJSB = new RoutedCommand("ShowTextDialogJSB", typeof(ucGongChengXXView));
            // 绑定新命令 
            CommandManager.RegisterClassCommandBinding(
                typeof(ucGongChengXXView),
                new CommandBinding(ShowTextDialogJSB, new ExecutedRoutedEventHandler(myPropGrid_ShowTextDialogJSB), new CanExecuteRoutedEventHandler(myPropGrid_QueryCanShowTextDialog)));
            // 绑定系统命令 
            CommandManager.RegisterClassCommandBinding(
                typeof(ucGongChengXXView),
                new CommandBinding(PropertyGrid.ShowPropertyDialogCommand, new ExecutedRoutedEventHandler(myPropGrid_ShowPropertyDialogJSB), new CanExecuteRoutedEventHandler(myPropGrid_QueryCanShowTextDialog)));
        }

        #region  3.0新增：双击或点击编辑按钮显示对话框弹出框
        /// <summary>
        /// 显示文本对话框命令
        /// </summary>
        public static RoutedCommand ShowTextDialogJSB { get; set; }
        /// <summary>
        /// 判断显示文本对话框命令能否执行。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void myPropGrid_QueryCanShowTextDialog(object sender, CanExecuteRoutedEventArgs e)
        {
            // Check whether the parameter is a property data accessor
            if (e.Parameter is IPropertyDataAccessor)
            {
                // Only an accessor parameter enables the command; with any other parameter the
                // event is left unhandled and keeps routing to other bindings.
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private static void myPropGrid_ShowPropertyDialog(object sender, ExecutedRoutedEventArgs e)
        {
            // Get the property data accessor passed by the parameter
            IPropertyDataAccessor accessor = e.Parameter as IPropertyDataAccessor;
            if (accessor != null)
            {
                // Reuses the text-dialog handler, which repeats the same null check.
                myPropGrid_ShowTextDialog(sender, e);
            }
        }

        private static void myPropGrid_ShowTextDialog(object sender, ExecutedRoutedEventArgs e)
        {
            // Get the property data accessor passed by the parameter
            IPropertyDataAccessor accessor = e.Parameter as IPropertyDataAccessor;
            if (accessor != null)
            {
                // The dialog is built from the flag alone: true on this path, false on the JSB
                // path, which is the only difference between the two.
                MyTextDialog dialog = new MyTextDialog(true);
                if (dialog.ShowDialog() == true)
                {
                    // Marked handled only when the dialog returns true; a cancelled or closed
                    // dialog leaves the command unhandled.
                    e.Handled = true;
                }
            }
        }

        private static void myPropGrid_ShowPropertyDialogJSB(object sender, ExecutedRoutedEventArgs e)
        {
            // Get the property data accessor passed by the parameter
            IPropertyDataAccessor accessor = e.Parameter as IPropertyDataAccessor;
            if (accessor != null)
            {
                // Same delegation as the non-JSB handler, but into the false-flag dialog.
                myPropGrid_ShowTextDialogJSB(sender, e);
            }
        }

        private static void myPropGrid_ShowTextDialogJSB(object sender, ExecutedRoutedEventArgs e)
        {
            // Get the property data accessor passed by the parameter
            IPropertyDataAccessor accessor = e.Parameter as IPropertyDataAccessor;
            if (accessor != null)
            {
                MyTextDialog dialog = new MyTextDialog(false);
                if (dialog.ShowDialog() == true)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        private void myProgGCXX_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // 获取原始鼠标点处的 UI 元素
            DependencyObject depObj = e.OriginalSource as DependencyObject;

            // 沿可视树向上查找 PropertyGridDataAccessorItem 类型的祖先，找到后停止查找；该节点本身是 ComboBox 时才展开其下拉
            while (depObj != null)
            {
                // The walk starts from the parent, so the clicked element itself is never tested.
                depObj = VisualTreeHelper.GetParent(depObj);
                if (depObj != null)
                {
                    // 判断当前节点是否是目标类型
                    if (depObj.GetType().Name == "PropertyGridDataAccessorItem")
                    {
                        ComboBox combo = depObj as ComboBox;
                        if (combo != null) combo.IsDropDownOpen = true;
                        // Stops at the nearest matching ancestor. That element is not itself a
                        // ComboBox, so no drop-down opens and nothing else is done.
                        break;
                    }
                }
            }
            // Set whether or not a matching item was found, so later handlers registered without
            // handledEventsToo skip this double-click.
            e.Handled = true;
        }

        #region  3.0新增：加载时展开指定的属性节点
        /// <summary>
        /// 属性面板加载后，展开指定名称的节点，其余节点折叠
        /// </summary>
        private void myProgGCXX_Loaded(object sender, RoutedEventArgs e)
        {
            if (_IsLoaded) return;

            // 使用 Actipro 的辅助类寻找节点
            IList<DependencyObject> lstItems = VisualTreeHelperExtended.GetAllDescendants(ProgGCXX, typeof(PropertyGridDataAccessorItem));
            // The helper returns PropertyGridDataAccessorItem descendants at any depth, so nested
            // items are expanded or collapsed too.
            if (lstItems != null)
            {
                foreach (var eachItem in lstItems)
                {
                    string curDisplayName = ((PropertyGridDataAccessorItem)eachItem).DisplayName;
                    // Matches on exact display text: items with these four captions are expanded,
                    // and every other item, including any nested category with a different
                    // caption, is collapsed.
                    if (curDisplayName == "专业名称" || curDisplayName == "内容项目" || curDisplayName == "灰色部分公服中有更新" || curDisplayName == "程序员权限")
                    {
                        ((PropertyGridDataAccessorItem)eachItem).IsExpanded = true;
                    }
                    else
                    {
                        ((PropertyGridDataAccessorItem)eachItem).IsExpanded = false;
                    }
                }
            }
            // Set even when no items were found, so the pass is not retried on a later Loaded.
            _IsLoaded = true;
        }
        #endregion

        #region  【第五版-内容项目系统弹出框】：替换掉下拉选择设计
        /// <summary>
        /// 下拉框选择变化时，若需取消专业更改则恢复原值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertyGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            // A cleared selection is left alone; otherwise, while the view model's cancel flag is
            // set, the old value is written back, which raises SelectionChanged again when it
            // differs from the current item.
            if (combobox.SelectedItem != null)
            {
                if (vm.BolCancelChange_ZY)
                {
                    combobox.SelectedItem = vm.strOldValue;
                }
            }
        }
        #endregion

        /// <summary>
        /// 预算书中点击获得焦点，触发设置属性面板显示所在地
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void g1_GotFocus(object sender, RoutedEventArgs e)
        {
            // Null when the sender is not a PropertyGrid; the editing flag is set either way.
            GlobalZaoJia.ActivePropertyGrid = sender as PropertyGrid;
            GlobalZaoJia.PropertyGridEditing = true;
        }

        #region IDisposable 成员

        public void Dispose()
        {
            // Items are cleared while the grid is still reachable, then the field is dropped
            // before ReleaseMem runs on this control.
            if (ProgGCXX != null) ProgGCXX.Items.Clear();
            ProgGCXX = null;
            //清理内存
            ReleaseMem.DestoryMem(this, 0);
        }

        #endregion
    }
}
