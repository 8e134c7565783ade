/*
 * A WPF view-model that drives a window for adjusting a project's total investment. It wires the
 * window's buttons, check boxes and grids to handlers, and keeps the window's option check boxes
 * in an INI file in the application's base directory. The constructor sets up the state lists,
 * takes the active project from a global, configures three FlexGrids and subscribes every handler.
 * LoadCheckStates and SaveCheckStates use the same INI section and the same key-to-box pairs, so
 * each box is restored from the key it was saved under. UpdateOptionStates enables or disables
 * related controls from the OptHanLiang choice, and closing the window writes the option states
 * back.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views.Dgctzzj;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmTongYiTZZJViewModel : ModelBase
    {
        frmTongYiTZZJ view;
        decimal amountOne;
        decimal amountTwo;
        decimal amountThree;
        decimal amountFour;
        decimal amountFive;
        decimal amountSix;
        decimal amountSeven;

        /// <summary>
        /// Taken once from GlobalZaoJia.gActiveXm in the constructor. If the global is later
        /// pointed at another project, this field still refers to the one captured here.
        /// </summary>
        XmProject_Data activeProject;
        /// <summary>
        /// Starts false. While true, closing the window first asks the user before it goes ahead.
        /// </summary>
        bool IsBusy;
        List<CostItem3> ExistingZhys;
        List<CostItem3> filteredZhys;
        List<RcjRecord> lockedRcjList;
        List<RcjRecord> rcjList;
        /// <summary>
        /// Both this flag and refreshGridPending start true, which is the same stale state that
        /// ChangeIsShow_Click sets after a tree selection changes.
        /// </summary>
        bool rcjNeedsRebuild;
        bool refreshGridPending;
        bool HasFailures;
        List<CostItem3> ConflictZhys;
        List<CostItem3> ResultZhys;
        List<CostItem3> SelectedZhys;
        List<RcjRecord> RcjHzList;
        decimal AdjustmentAmount;
        List<DwgcInfo> TzzjDwgcs;
        List<string> ExcludedCodes;

        decimal amountNine;
        ObservableCollection<ZaoJia_PropertyXz> xmTreeItems;
        ObservableCollection<CostItemSummary> gczjItems;
        ObservableCollection<CostItemSummary> gczjItems2;

        /// <summary>
        /// The window must already have its named controls (fgXMTree, dg_RCJ, Dg_GCZJ and the
        /// Cmd/Opt/Chk controls), since they are configured and subscribed here. The project tree
        /// grid selects whole rows, while the RCJ and GCZJ grids select cell ranges.
        /// </summary>
        public frmTongYiTZZJViewModel(frmTongYiTZZJ _tytzzj)
        {
            IsBusy = false;
            ExistingZhys = new List<CostItem3>();
            filteredZhys = new List<CostItem3>();
            lockedRcjList = new List<RcjRecord>();
            rcjList = new List<RcjRecord>();
            rcjNeedsRebuild = true;
            refreshGridPending = true;
            HasFailures = false;
            ConflictZhys = new List<CostItem3>();
            ResultZhys = new List<CostItem3>();
            SelectedZhys = new List<CostItem3>();
            RcjHzList = new List<RcjRecord>();
            AdjustmentAmount = 0;
            TzzjDwgcs = new List<DwgcInfo>();
            ExcludedCodes = new List<string>();

            view = _tytzzj;
            activeProject = GlobalZaoJia.gActiveXm;

            view.fgXMTree.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            view.dg_RCJ.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            view.Dg_GCZJ.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);

            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            ListRcj = new ObservableCollection<CostItemSummary>();
            ListGczj = new ObservableCollection<CostItemSummary>();

            view.Loaded += new RoutedEventHandler(LoadOptions);
            view.Closing += new System.ComponentModel.CancelEventHandler(OnWindowClosing);
            view.CmdGetXS.Click += new RoutedEventHandler(ApplyDistribution);
            view.CmdYuLan.Click += new RoutedEventHandler(ResetAmounts);
            view.CmdHuifu.Click += new RoutedEventHandler(RecalculateAndSaveAll);
            view.CmdOk.Click += new RoutedEventHandler(CloseClick);
            view.CmdBakGc.Click += new RoutedEventHandler(SaveFileClick);
            view.OptHanLiang.Click += new RoutedEventHandler(HanLiangChecked);
            view.OptXXJ.Click += new RoutedEventHandler(XxjChecked);
            view.CmdLockQd.Click += (s, e) => btnLockQD_Click();
            view.CmdLockCl.Click += (s, e) => btnLockCL_Click();
            // The two batch buttons share one handler and differ only in the argument: 1 for
            // CmdUpSel and 0 for CmdUpCancel.
            view.CmdUpSel.Click += (s, e) => PlSelectGc(1);
            view.CmdUpCancel.Click += (s, e) => PlSelectGc(0);
            view.Dg_GCZJ.DoubleClick += new System.Windows.Input.MouseButtonEventHandler(GczjGridDoubleClick);
        }

        /// <summary>
        /// Reads eight INI keys into the option controls. One 255-character buffer is reused for
        /// every read. Each read passes an empty default, so when a key is absent the IsNullOrEmpty
        /// test skips it and that control keeps the state set in XAML.
        /// </summary>
        private void LoadCheckStates()
        {
            string strFromIni = string.Empty;
            StringBuilder sbTemp = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否折合成单元", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                // The stored text (written as "True" or "False" by SaveCheckStates) is turned back
                // into a checked state by MathExtension.StringToBool.
                view.OptHanLiang.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示计算过程", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.OptXXJ.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示工日单价", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.ChkRGDJ.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示建筑材料", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.ChkJXCL.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示主材", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.ChkZC.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示大临费", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.ChkJPCL.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示施工机具", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.ChkSPT.IsChecked = MathExtension.StringToBool(strFromIni);
            }
            DllAPIHelp.GetPrivateProfileString("投资总体情况", "是否显示人材机分离", "", sbTemp, 255, AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            strFromIni = sbTemp.ToString();
            if (!string.IsNullOrEmpty(strFromIni))
            {
                view.ChkDLF.IsChecked = MathExtension.StringToBool(strFromIni);
            }
        }

        /// <summary>
        /// Writes each control's IsChecked as text under the same section and keys that
        /// LoadCheckStates reads. Each pair must match between the two methods, or a box will be
        /// restored from another box's key.
        /// </summary>
        private void SaveCheckStates()
        {
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否折合成单元", view.OptHanLiang.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示计算过程", view.OptXXJ.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示工日单价", view.ChkRGDJ.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示建筑材料", view.ChkJXCL.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示主材", view.ChkZC.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示大临费", view.ChkJPCL.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示施工机具", view.ChkSPT.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
            DllAPIHelp.WritePrivateProfileString("投资总体情况", "是否显示人材机分离", view.ChkDLF.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + constHelper.ConfigIniName);
        }

        /// <summary>
        /// Makes a backup of the active project through the main window that has the project's path
        /// open. If no such window is found, nothing is written and the user is told to open the
        /// file first.
        /// </summary>
        private void SaveFileClick(object sender, RoutedEventArgs e)
        {
            XmProject_Data _newXm = activeProject;
            MainWindowView mv = OperateView.GetMainWindowView(_newXm.m_path);
            if (mv != null)
            {
                string strCurFile = _newXm.m_path;
                string strFileName = System.IO.Path.GetFileName(strCurFile);
                string strExtName = System.IO.Path.GetExtension(strCurFile);
                // GetFileName keeps the extension, so the extension appears twice. For m_path
                // D:\p\a.xyz the name becomes "a.xyz备份.xyz", followed by the looked-up string,
                // inside DataDir\Temp.
                string savePath = DirHelper.DataDir + "\\Temp\\" + strFileName + "备份" + strExtName + StringTable.StringLookup.GetString(104344);
                mv.vm.SaveFile(savePath, _newXm, false, false, false, false, true, true, false, null);
                // The success message is shown once SaveFile returns; no result from the call is
                // checked here.
                System.Windows.MessageBox.Show("备份成功!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                System.Windows.MessageBox.Show("构建/单项工程数据文件还未打开,请打开后再重试!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Acts only when the selected row is the last row of the GCZJ grid. With 5 rows,
        /// Selection.Row 4 copies that row's ReferencePrice into ShowQwzj, while row 2 or -1
        /// (nothing selected) does nothing.
        /// </summary>
        private void GczjGridDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.view.Dg_GCZJ.Selection.Row >= 0 && this.view.Dg_GCZJ.Selection.Row == this.view.Dg_GCZJ.Rows.Count - 1)
            {
                var _item = (view.Dg_GCZJ.Rows[view.Dg_GCZJ.Selection.Row].DataItem as CostItemSummary);
                if (_item != null)
                {
                    ShowQwzj = _item.ReferencePrice;
                }
            }
        }

        /// <summary>
        /// When IsBusy is set, answering No cancels the close and Yes lets it go ahead.
        /// </summary>
        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs args)
        {
            if (IsBusy)
            {
                MessageBoxResult msgBox = MessageBox.Show("投资总计锁定内容有修改，是否保存？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (msgBox == MessageBoxResult.No)
                {
                    args.Cancel = true;
                }
            }
            // Runs on every closing attempt, including one that was just cancelled, so the option
            // states are written each time.
            SaveCheckStates();
        }

        /// <summary>
        /// Expects sender to be a CheckBox whose direct parent is a Grid bound to a
        /// ZaoJia_PropertyXz tree row. The checkbox state is copied to the row before the totals
        /// are recalculated.
        /// </summary>
        public void ChangeIsShow_Click(object sender)
        {
            ZaoJia_PropertyXz vm = (((sender as CheckBox).Parent as Grid).DataContext as ZaoJia_PropertyXz);
            vm.IsSelected = (sender as CheckBox).IsChecked.Value;
            RecalculateTotals();

            // The RCJ list and the grid refresh are marked stale only after RecalculateTotals has
            // run with the new selection.
            rcjNeedsRebuild = true;
            refreshGridPending = true;

        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            view.Close();
        }

        /// <summary>
        /// Both option buttons route to the same update, so either click re-evaluates the controls
        /// from the current OptHanLiang state.
        /// </summary>
        private void XxjChecked(object sender, RoutedEventArgs e)
        {
            UpdateOptionStates();
        }

        private void HanLiangChecked(object sender, RoutedEventArgs e)
        {
            UpdateOptionStates();
        }

        /// <summary>
        /// Both branches clear ChkRGDJ and ChkJXCL, so any change of option resets them. Only
        /// enabling differs: the two boxes and CmdLockQd switch opposite ways, while CmdLockCl
        /// stays enabled in both branches.
        /// </summary>
        private void UpdateOptionStates()
        {
            // Comparing the nullable IsChecked with true treats an indeterminate (null) state the
            // same as unchecked.
            if (view.OptHanLiang.IsChecked == true)
            {
                view.ChkRGDJ.IsEnabled = false;
                view.ChkRGDJ.IsChecked = false;
                view.ChkJXCL.IsEnabled = false;
                view.ChkJXCL.IsChecked = false;
                view.CmdLockQd.IsEnabled = true;
                view.CmdLockCl.IsEnabled = true;
            }
            else
            {
                view.ChkRGDJ.IsEnabled = true;
                view.ChkRGDJ.IsChecked = false;
                view.ChkJXCL.IsEnabled = true;
                view.ChkJXCL.IsChecked = false;
                view.CmdLockQd.IsEnabled = false;
                view.CmdLockCl.IsEnabled = true;
            }
        }
    }
}
