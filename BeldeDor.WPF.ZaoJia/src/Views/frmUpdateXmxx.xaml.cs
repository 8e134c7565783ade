/*
 * Implements a modal window for editing project information. The constructor stores the project
 * data and the list passed in, then builds a view model around the window itself and binds it as
 * DataContext. The static constructor registers class-wide command bindings on NewXmView so that
 * ShowTextDialog and the property grid's dialog command open MyTextDialog. The confirm and cancel
 * buttons both close the window, and the caller tells them apart by reading IsOk afterwards.
 */
using ActiproSoftware.Windows.Controls.PropertyGrid;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using BeldeDor.WPF.ZaoJia.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 修改工程信息
    /// </summary>
    public partial class frmUpdateXmxx : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        private frmUpdateXmxxViewModel m_ViewModel;

        /// <summary>
        /// 工程信息
        /// </summary>
        public XmProject_Data xmprojectdata;

        /// <summary>
        /// 返回工程信息
        /// </summary>
        public List<string> Entries;

        /// <summary>
        /// 修改界面是否点击击“确定”按钮，如果是点击“确定”按钮则保存工程信息
        /// </summary>
        public bool IsOk;

        /// <summary>
        /// 调用主程序
        /// </summary>
        /// <param name="xmdata"></param>
        /// <param name="_ListGcxx"></param>
        public frmUpdateXmxx(XmProject_Data xmdata, List<string> _ListGcxx)
        {
            this.Entries = null;
            IsOk = false;

            xmprojectdata = xmdata;
            InitializeComponent();
            Entries = _ListGcxx;

            IsOk = false;
            // The view model receives this window and is created only after xmprojectdata and
            // Entries are set, so both hold the constructor arguments by then.
            this.m_ViewModel = new frmUpdateXmxxViewModel(this);
            this.DataContext = this.m_ViewModel;
        }

        /// <summary>
        /// These bindings are registered on the NewXmView type rather than on frmUpdateXmxx, so
        /// they apply to every NewXmView instance.
        /// </summary>
        static frmUpdateXmxx()
        {
            ShowTextDialog = new RoutedCommand("ShowTextDialog", typeof(NewXmView));
            CommandManager.RegisterClassCommandBinding(typeof(NewXmView), new CommandBinding(ShowTextDialog, new ExecutedRoutedEventHandler(OnShowTextDialogExecuted), new CanExecuteRoutedEventHandler(OnShowTextDialogCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(NewXmView), new CommandBinding(ActiproSoftware.Windows.Controls.PropertyGrid.PropertyGrid.ShowPropertyDialogCommand, new ExecutedRoutedEventHandler(OnShowPropertyDialogExecuted), new CanExecuteRoutedEventHandler(OnShowTextDialogCanExecute)));
        }

        public static RoutedCommand ShowTextDialog { get; set; }

        /// <summary>
        /// The command is enabled only when its parameter is an IPropertyDataAccessor; otherwise
        /// the event is left unhandled and keeps routing.
        /// </summary>
        private static void OnShowTextDialogCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is IPropertyDataAccessor)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private static void OnShowPropertyDialogExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if ((e.Parameter as IPropertyDataAccessor) != null)
            {
                // The property grid's dialog command reuses the text-dialog handler, so both
                // commands behave the same.
                OnShowTextDialogExecuted(sender, e);
            }
        }

        private static void OnShowTextDialogExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IPropertyDataAccessor propertyDataAccessor = e.Parameter as IPropertyDataAccessor;
            if (propertyDataAccessor != null)
            {
                MyTextDialog myTextDialog = new MyTextDialog(true);
                // The command counts as handled only when the dialog returns true; a cancelled or
                // closed dialog leaves it unhandled.
                if (true == myTextDialog.ShowDialog())
                    e.Handled = true;
            }
        }

        /// <summary>
        /// 确认按钮事件
        /// 关闭窗口并保存工程信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // IsOk is set before closing so the caller sees true once the window closes.
            IsOk = true;
            this.Close();
        }

        /// <summary>
        /// 取消按钮事件
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
