/*
 * Arranges the open main windows, rebuilds their shared project menu, maps Ctrl shortcuts to
 * commands, and launches tools, help, licensing and update programs for the main window view
 * model. SetWindow and RebuildWindowMenus work from the live list of MainWindowView instances in
 * Application.Current.Windows, so layout and menus are recomputed each call instead of kept as
 * state. Each menu button carries a project path in Tag, which OnMenuItemClick passes to
 * ActivateMainWindow to bring that project's window forward. Several launchers build a path from a
 * DirHelper directory, return silently when the file is absent, and hand it to StartProcess, which
 * reports start failures in a message box. BtnDisposeMemory saves closed unit projects before
 * dropping their in-memory data.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Caliburn.Micro;
using System.Diagnostics;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.GcDatas;
using C1.WPF.Excel;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using Stimulsoft.Report.Components;
using Stimulsoft.Report;
using Stimulsoft.Base;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 主窗体MVVM模式
    /// </summary>
    public partial class MainWindowViewModel : ModelBase
    {
        /// <summary>
        /// 窗体平铺画面显示
        /// </summary>
        /// <param name="intlx">1横向平铺，2竖向平铺，3层叠显示</param>
        public void SetWindow(int intlx)
        {
            // SystemParameters.WorkArea is the primary display's work area in device-independent
            // units, the same units Window.Top, Left, Width and Height use.
            System.Windows.Rect wRect = SystemParameters.WorkArea;
            //获取主工作区域，也即非任务栏区域大小
            double w = wRect.Width;
            double h = wRect.Height;

            // The three modes are tested separately, so any value other than 1, 2 or 3 leaves
            // every window untouched.
            if (intlx == 1)
            {
                //横向平铺算法
                List<MainWindowView> lstmwv = Application.Current.Windows.OfType<MainWindowView>().ToList();
                // Each window gets an equal share of the work-area height; with a height of 1040
                // and 4 windows each is 260 high, at tops 0, 260, 520 and 780, and all span the
                // full width.
                double height = h / lstmwv.Count();
                double inttop = 0;
                double intleft = 0;
                foreach (MainWindowView winmwv in lstmwv)
                {
                    // Position and size apply to the restored bounds, so a maximized or minimized
                    // window is set to Normal first or it would not visibly move.
                    winmwv.WindowState = System.Windows.WindowState.Normal;
                    winmwv.Top = inttop;
                    // The running top is advanced only after the current window has taken the old
                    // value, so the first window starts at 0.
                    inttop = inttop + height;
                    winmwv.Height = height;

                    winmwv.Left = intleft;
                    winmwv.Width = w;
                }
            }


            if (intlx == 2)
            {
                //竖向平铺算法
                List<MainWindowView> lstmwv = Application.Current.Windows.OfType<MainWindowView>().ToList();
                // Each window gets an equal share of the width; with a width of 1920 and 3 windows
                // each is 640 wide, at lefts 0, 640 and 1280, all at full height.
                double width = w / lstmwv.Count();
                double inttop = 0;
                double intleft = 0;
                foreach (MainWindowView winmwv in lstmwv)
                {
                    winmwv.WindowState = System.Windows.WindowState.Normal;
                    winmwv.Top = inttop;
                    winmwv.Height = h;
                    winmwv.Left = intleft;
                    intleft = intleft + width;
                    winmwv.Width = width;
                }
            }

            if (intlx == 3)
            {
                //窗体层叠排列算法
                List<MainWindowView> lstmwv = Application.Current.Windows.OfType<MainWindowView>().ToList();
                // The cascade step is 30, capped at the work-area dimension when that is smaller
                // than 30.
                double wleft = w < 30 ? w : 30;            //top偏移量
                double htop = h < 30 ? h : 30;             //left偏移量
                // Every cascaded window has the same size, two thirds of the work area; a 1920 by
                // 1040 area gives 1280 by about 693, and window n (counting from 0) sits at 30n
                // from the top and left.
                double max_h = h * 2 / 3;        //窗体最大height
                double max_w = w * 2 / 3;        //窗体最大width
                double inttop = 0;
                double intleft = 0;
                foreach (MainWindowView winmwv in lstmwv)
                {
                    winmwv.WindowState = System.Windows.WindowState.Normal;
                    winmwv.Top = inttop;
                    inttop = inttop + wleft;
                    winmwv.Height = max_h;

                    winmwv.Left = intleft;
                    intleft = intleft + htop;
                    winmwv.Width = max_w;
                }
            }
        }


        /// <summary>
        /// 重建窗口菜单中的工程列表
        /// </summary>
        private void RebuildWindowMenus()
        {
            // Any exception is only logged, so a failure part-way leaves the menus partly rebuilt.
            try
            {
                List<MainWindowView> lstmwv = Application.Current.Windows.OfType<MainWindowView>().ToList();
             
                foreach (MainWindowView winmwv in lstmwv)
                {
                    // The window menu button is disabled while no project is loaded in LstXm.
                    winmwv.PbWindow.IsEnabled = GlobalZaoJia.LstXm.Count == 0 ? false : true;
                    // All menus are cleared in their own pass because the next pass adds entries
                    // to every window's menu; clearing inside it would wipe entries added from
                    // earlier windows.
                    winmwv.MenuWindow.Items.Clear();
                }

                foreach (MainWindowView winmwv in lstmwv)
                {
                    // Every project docked in any window yields one entry in every window's menu,
                    // so all menus list the same projects in window and document order.
                    for (int i = 0; i < winmwv.dockSite.Documents.Count; i++)
                    {
                        XmProject_Data xmprojectdata = (winmwv.dockSite.Documents[i].Content as XMPageView).GetXm();
                        // Documents whose page reports no project get no menu entry.
                        if (xmprojectdata == null) continue;

                        foreach (MainWindowView winmwv2 in lstmwv)
                        {
                            // A separate button is created per target window because one WPF
                            // element can have only one parent.
                            Button bt = new Button();
                            // The entry for the currently active project is shown checked.
                            if ((GlobalZaoJia.gActiveXm != null) && (GlobalZaoJia.gActiveXm.Equals(xmprojectdata)))
                            {
                                bt.IsChecked = true;
                            }

                            bt.Label = xmprojectdata.m_path;
                            // The path in Tag is what OnMenuItemClick reads back to find the
                            // window to activate.
                            bt.Tag = xmprojectdata.m_path;
                            bt.Click += new EventHandler<ExecuteRoutedEventArgs>(OnMenuItemClick);
                            winmwv2.MenuWindow.Items.Add(bt);
                        }
                    }
                }
                lstmwv = null;
            }
            catch (Exception ex)
            {
                // The error is written to the log with the exception message and not rethrown.
                GlobalZaoJia.WriteLog("在听模块后台交互方法中出现异常:" + ex.Message);
            }
        }


        /// <summary>
        /// 设置显示工程
        /// </summary>
        /// <param name="projName"></param>
        private void ActivateMainWindow(string projName)
        {
            // When no window is found for the name, nothing happens.
            MainWindowView curwin = OperateView.GetMainWindowView(projName);
            if (curwin != null)
            {
                // A minimized window is brought back maximized rather than to its normal size,
                // then activated.
                if (curwin.WindowState == WindowState.Minimized) curwin.WindowState = WindowState.Maximized;
                curwin.Activate();
            }
        }

        /// <summary>
        /// 按钮切换工程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMenuItemClick(object sender, ExecuteRoutedEventArgs e)
        {
            //切换活动窗体
            ActivateMainWindow((sender as Button).Tag as string);
        }

        /// <summary>
        /// 推送提示信息
        /// </summary>
        private void NotifyUser(string _title, string _message, bool _is_modal = false)
        {
            // Forwards to App.StartNotify; by default the notice is not modal.
            App.StartNotify(_title, _message, _is_modal);
        }
       
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Passing -1 for both due time and period suspends the timer before its handler is
            // unhooked and it is disposed.
            backupTimer.Change(-1, -1);
            // Unhooking BackUpEve stops the settings object from calling ConfigureBackupTimer on
            // this view model after its timer is disposed.
            GlobalZaoJia.gSet.UserDef.Save.BackUpEve -= ConfigureBackupTimer;
            backupTimer.Dispose();
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void BtnDisposeMemory()
        {
            // Walks every loaded project and considers only unit projects whose compareSscbhy is
            // null.
            foreach (var item in GlobalZaoJia.LstXm)
            {
                foreach (var dwgc in item.gGcList.Where(q=>q.compareSscbhy==null))
                {
                    // Unit projects that are open or already unloaded are skipped; only closed
                    // ones still holding data are released.
                    if (!dwgc.IsDwgcOpen && (dwgc.dwgc_data != null))
                    {
                        GlobalZaoJia.WriteLog(item.m_path + "中" + dwgc.Mc + "释放内存");
                        // The data is saved to its binary file before disposal so it can be loaded
                        // again later; reversing the order would lose unsaved changes.
                        GcOpenSave.SerializeDWGC(item, dwgc, false, false, true);   //释放前先保存为二进制文件
                        if (dwgc.dwgc_data != null) dwgc.dwgc_data.Dispose();
                        // Setting the field to null marks the unit project as unloaded, so a later
                        // call skips it.
                        dwgc.dwgc_data = null;                               //释放对象
                    }
                }
            }

            // The general release runs once, after every unit project has dropped its data.
            GcFuctionHelper.ReleaseMemory(true);
        }

        /// <summary>
        /// 所有快捷键指令
        /// </summary>
        private void HandleShortcutKeys(object sender, KeyEventArgs e)
        {
            #region 同时Ctrl键
            // Only Ctrl combinations are handled; other keys leave e.Handled false and keep
            // routing.
            if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
            {
                switch (e.Key)
                {
                    case Key.C:
                        // Plain Ctrl+C is not handled, so the focused control's normal copy still
                        // works; only Ctrl+Shift+C with the calculate command enabled runs the
                        // calculation.
                        if ((e.KeyboardDevice.IsKeyDown(Key.LeftShift)) || (e.KeyboardDevice.IsKeyDown(Key.RightShift)))
                        {
                            if (mainWindowView.QtCalAll.IsEnabled)
                            {
                                CalculateProject();                                         //快捷键Ctrl+Shift+C
                                e.Handled = true;
                            }
                        }

                        break;
                    case Key.N:
                        // Without Shift, Ctrl+N creates a unit project; with Shift it creates a
                        // project. The key is marked handled even when the matching command is
                        // disabled.
                        if ((!e.KeyboardDevice.IsKeyDown(Key.LeftShift)) && (!e.KeyboardDevice.IsKeyDown(Key.RightShift)))
                        {
                            if (mainWindowView.QtNewGc.IsEnabled)
                            {
                                NewDw();                                                    //快捷键Ctrl+N
                            }
                        }
                        else
                        {
                            if (mainWindowView.QtNewXm.IsEnabled)
                            {
                                NewXm();                                                    //快捷键Ctrl+Shift+N
                            }
                        }
                        e.Handled = true;
                        break;
                    case Key.O:
                        // Ctrl+O opens a file with no enabled check.
                        OpenFile();                                                         //快捷键Ctrl+O
                        e.Handled = true;
                        break;
                    case Key.P:
                        // Returning when print is disabled leaves e.Handled false, so the key
                        // continues to other handlers; Ctrl+S below follows the same rule.
                        if (!mainWindowView.QtPrint.IsEnabled) return;
                        PrintReport();                                                      //快捷键Ctrl+P
                        e.Handled = true;
                        break;
                    case Key.S:
                        if (!mainWindowView.QtSave.IsEnabled) return;
                        SaveFile(0);                                                        //快捷键Ctrl+S
                        e.Handled = true;
                        break;
                    case Key.Y:
                        // Before redo, a pending grid edit is committed and focus is moved to the
                        // property grid to end its edit, so a change still being typed is settled
                        // before the history is replayed.
                        if (GlobalZaoJia.ActiveFlexGrid != null)
                        {
                            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                        }
                        if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                        {
                            GlobalZaoJia.ActivePropertyGrid.Focus();
                            GlobalZaoJia.PropertyGridEditing = false;
                        }
                        if (mainWindowView.Redo.IsEnabled)
                        {
                            btnRestore();                                                   //快捷键Ctrl+Y
                        }
                        e.Handled = true;
                        break;
                    case Key.Z:
                        // Undo settles pending grid and property-grid edits in the same way as
                        // redo before running.
                        if (GlobalZaoJia.ActiveFlexGrid != null)
                        {
                            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                        }
                        if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
                        {
                            GlobalZaoJia.ActivePropertyGrid.Focus();
                            GlobalZaoJia.PropertyGridEditing = false;
                        }
                        if (mainWindowView.Undo.IsEnabled)
                        {
                            btnUndo();                                                      //快捷键Ctrl+Z
                        }
                        e.Handled = true;
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// 启用其他应用程序
        /// </summary>
        /// <param name="str"></param>
        private void StartProcess(string str)
        {
            try
            {
                // The target is started with no arguments, and any start failure, such as a
                // missing file, is shown in full in a message box rather than thrown.
                ProcessStartInfo psinfo = new ProcessStartInfo();
                psinfo.FileName = str;
                psinfo.Arguments = "";
                Process proApp = Process.Start(psinfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 显示工具
        /// </summary>
        /// <param name="str"></param>
        /// <param name="intlx"></param>
        public void ShowTool(string str, int intlx)
        {
            // Type 1 shows an informational notice before launching; other types skip it, and the
            // notice appears even if the tool file turns out to be missing.
            if (intlx == 1)
            {
                MessageBox.Show("该模块如出现Excel.Application引用待查问题，请于控制面板的程序和功能中，找到并点击Microsoft office进行修复。并尝试重启电脑，方可正常打开模块", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // The tool path is relative to RootDir; if the file does not exist the method returns
            // without a message.
            string str_path = DirHelper.RootDir + @"\" + str;
            if (!File.Exists(str_path)) return;

            // Tools whose name contains OpenInServer first copy a helper executable into the
            // system folder and start it through runasspc.exe from the shared directory.
            if(str.Contains("OpenInServer"))
            {
                try
                {
                    var windows_Root= Environment.GetEnvironmentVariable("windir");
                    // On a 64-bit system the helper goes to SysWOW64, otherwise to System32.
                    var system32_Path= Environment.Is64BitOperatingSystem  ? windows_Root + @"\syswow64\":windows_Root + @"\system32\";
                    string OpenInServer_Path;
                   
                    try
                    {
                        // The copy overwrites any existing file, and a failed copy is ignored so
                        // the launch still tries whatever copy is already there.
                        File.Copy(DirHelper.GongYongDir + "\\OpenInServer.exe", system32_Path  + @"OpenInServer.exe", true);
                    }
                    catch (Exception)
                    { }
                    OpenInServer_Path= system32_Path  + @"OpenInServer.exe";
                    // Any failure in this step is swallowed, and the tool itself is started below
                    // in every case.
                    Process.Start(DirHelper.GongYongDir + "\\Tools\\runasspc.exe", OpenInServer_Path + " ");
                }
                catch
                {
                }
            }
            StartProcess(str_path);
        }

        /// <summary>
        /// 软件授权
        /// </summary>
        /// <param name="version"></param>
        public void SoftRegiste(string version)
        {
            // The key check runs first and may show its modal dialog before the register tool
            // starts. The version is appended directly to the file name, so version "2" gives
            // RegisterEx2 in the shared directory.
            CheckDogLicense();
            string str_path = DirHelper.GongYongDir + @"\RegisterEx" + version;
            StartProcess(str_path);
        }

        #region 窗口菜单子项显示处理

        /// <summary>
        /// 软狗是否插入
        /// </summary>
        private void CheckDogLicense()
        {
            string seriescode = string.Empty;
            // The check runs only when at least one key number exists and the key is not in
            // network mode; the first number is left-padded with zeros to 10 digits, so "123"
            // becomes "0000000123", and a fixed code opens the dialog modally.
            if (App._keyNumList.Any())
            {
                if (!GlobalZaoJia.gSet.UserDef.Dog.IsNet)
                {
                    seriescode = App._keyNumList[0].PadLeft(10, '0');

                    if (seriescode == "0000000999")
                    {
                        frmDogTishi dialog = new frmDogTishi();

                        dialog.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// 特殊符号
        /// </summary>
        public void ShowTeShuZf()
        {
            PasteToolbarWindow tsfhview = null;
            // Only one paste toolbar is kept: an open one is activated instead of creating
            // another.
            foreach (Window win in Application.Current.Windows)
            {
                if (win is PasteToolbarWindow)
                {
                    tsfhview = win as PasteToolbarWindow;
                    break;
                }
            }
            if (tsfhview != null)
            {
                tsfhview.Activate();
            }
            else
            {
                tsfhview = new PasteToolbarWindow(this.mainWindowView);
                // The toolbar is owned by the application's main window and shown without taking
                // focus, so typing stays in the current editor.
                tsfhview.Owner = Application.Current.MainWindow;
                tsfhview.ShowInTaskbar = false;
                tsfhview.ShowActivated = false;
                tsfhview.Show();
            }
        }

        /// <summary>
        /// 文件生成器
        /// </summary>
        public void ShowWjsc()
        {
            //先读取用户安装目录include
            RegEditHelper rh = new RegEditHelper(@"Software\BeldeDor\ZaoJiaV2008\SetUp\");
            // The per-user install directory is read from the registry value "install".
            string str_userinstall = rh.GetRegistData_User("install");
            // A wjsc.exe in the user install directory takes priority over every other branch.
            if (!string.IsNullOrEmpty(str_userinstall) && File.Exists(str_userinstall + "\\wjsc.exe"))
            {
                StartProcess(str_userinstall + "\\wjsc.exe");
            }
            else
            {
                // Edition 1 gets a notice and then opens the web site through Process.Start; other
                // editions fall back to wjsc.exe in RootDir and return silently if it is missing.
                if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    MessageBox.Show("“工程多”不支持在线升级功能，如需该功能请升级到“工程通”或“工程王”，即将打开广联达官方网站。", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    System.Diagnostics.Process.Start(@"http://www.GALDAREN.com"); //点击确定打开官网
                }
                else
                {
                    string str_path = DirHelper.RootDir + @"\wjsc.exe";
                    if (!File.Exists(str_path)) return;
                    StartProcess(str_path);
                }
            }
        }

        /// <summary>
        /// Uses the same registry lookup for wsjgzs.exe; when that file is absent, both editions
        /// see the notice, only edition 1 also opens the web site, and there is no RootDir
        /// fallback.
        /// </summary>
        public void ShowStructureCertificate()
        {
            //先读取用户安装目录include
            RegEditHelper rh = new RegEditHelper(@"Software\BeldeDor\ZaoJiaV2008\SetUp\");
            string str_userinstall = rh.GetRegistData_User("install");
            if (!string.IsNullOrEmpty(str_userinstall) && File.Exists(str_userinstall + "\\wsjgzs.exe"))
            {
                StartProcess(str_userinstall + "\\wsjgzs.exe");
            }
            else
            {
                if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    MessageBox.Show("“工程多”不支持在线升级功能，如需该功能请升级到“工程通”或“工程王”，即将打开广联达官方网站。", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    System.Diagnostics.Process.Start(@"http://www.GALDAREN.com"); //点击确定打开官网
                }
                else
                {
                    MessageBox.Show("“工程多”不支持在线升级功能，如需该功能请升级到“工程通”或“工程王”，即将打开广联达官方网站。", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// 帮助文件
        /// </summary>
        public void ShowChm(string str)
        {
            // Help files are looked up under CsHelp in the data directory; a missing file is
            // ignored without a message.
            string str_path = DirHelper.DataDir + @"\CsHelp\" + str;
            if (!File.Exists(str_path)) return;
            StartProcess(str_path);
        }

        /// <summary>
        /// 在线帮助
        /// </summary>
        public void ShowWebHelp()
        {
            BeldeDor.WPF.ZaoJia.Views.frmSeeWebHelp dialog = new BeldeDor.WPF.ZaoJia.Views.frmSeeWebHelp();
            dialog.Owner = this.mainWindowView;
            // Shown modeless, so the main window stays usable while online help is open.
            dialog.Show();
        }

        /// <summary>
        /// 技术支持
        /// </summary>
        public void ShowTechSupport()
        {
            BeldeDor.WPF.ZaoJia.Views.TechSupportWindow dialog = new BeldeDor.WPF.ZaoJia.Views.TechSupportWindow();
            dialog.Owner = this.mainWindowView;
            // Shown modally and owned by this view model's window, which blocks it until closed;
            // the suggestion and about dialogs below do the same.
            dialog.ShowDialog();
        }

        /// <summary>
        /// 启动公用目录中的程序
        /// </summary>
        public void LaunchCommonUtility()
        {
            // The setup file in the shared directory is not checked for existence, so a missing
            // file surfaces through StartProcess's error box; the notice appears once the start
            // call has returned.
            string str_path = DirHelper.GongYongDir + @"\广联达造价管理V2008Setup.exe";
            StartProcess(str_path);
            MessageBox.Show("请点击确认按钮来启动安装向导", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// 用户建议
        /// </summary>
        public void UserSuggestion()
        {
            BeldeDor.WPF.ZaoJia.Views.frmUserSuggestion dialog = new BeldeDor.WPF.ZaoJia.Views.frmUserSuggestion();
            dialog.Owner = this.mainWindowView;
            dialog.ShowDialog();
        }

        /// <summary>
        /// 关于我们
        /// </summary>
        public void AboutUs()
        {
            frmGuanYu dialog = new frmGuanYu();
            dialog.Owner = this.mainWindowView;
            dialog.ShowDialog();
        }
        #endregion

        #region 更新处理

        /// <summary>
        /// 查看更新文件
        /// </summary>
        /// <param name="str"></param>
        public void ShowUpdateFile(string str)
        {
            // The relative path is appended directly to RootDir without adding a separator, and a
            // missing file is ignored.
            string strfilepath = DirHelper.RootDir + str;
            if (!File.Exists(strfilepath)) return;
            StartProcess(strfilepath);
        }

        /// <summary>
        /// 在线更新
        /// </summary>
        public void OpenWebUpdate()
        {
            // CheckVersionFromWeb returning false means no newer version, so the user is told so;
            // otherwise the updater in the include folder is started.
            if (!App.CheckVersionFromWeb()) MessageBox.Show("已经是最新版本了，无需升级！", "友情提示", MessageBoxButton.OK, MessageBoxImage.Information);
            else ShowUpdateFile(@"include\updatent.exe");
        }

        #endregion
        #region 局部处理
        /// <summary>
        /// 打开选择窗体
        /// </summary>
        public void ShowProcessSelection()
        {
            // Without an open project or an active unit project the method returns early.
            if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null) return;
            // The unit project's data is waited for before it is recalculated, and the
            // recalculation runs before the selection dialog opens.
            GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
            //调整为第三选项卡
            ucGongChengView gcview = GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView;
            // If the unit project page is not a ucGongChengView, the method stops after
            // recalculating.
            if (gcview == null) return;
            if (gcview.Tab_GC.SelectedIndex != 2)
            {
                // The page is switched to its third tab (index 2) before the modal selection
                // dialog is shown.
                gcview.Tab_GC.SelectedIndex = 2;
            }
            frmXuanzeJgcl dialog = new frmXuanzeJgcl(GlobalZaoJia.gActiveXm.m_dwgcpage as ucGongChengView);
            dialog.Owner = this.mainWindowView;
            dialog.ShowDialog();
        }
        #endregion


    }
}
