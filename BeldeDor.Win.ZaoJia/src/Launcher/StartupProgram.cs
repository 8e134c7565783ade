/*
 * Starts the auditing application as a single instance, or hands the command-line argument to an
 * instance that is already running. When no other copy of the same executable runs, Main prepares
 * working folders and helper tools, loads settings, checks the built-in version and the operating
 * system, registers file types, and checks for a lock or cloud authorization before it shows
 * FrmMain. A WM_COPYDATA message carries the argument from a second instance to the first. Static
 * flags pass state between the lock checks, the update thread and the exit handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Net;

using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.IO;
using BeldeDor.Win.ZaoJiaDb.Models;
using Beldedor.Lock;
using System.Text;

namespace Launcher
{
    /// <summary>
    /// Holds the startup state in static fields, which the lock checks, the update thread and the
    /// exit and crash handlers all read and change.
    /// </summary>
    internal static class StartupProgram
    {
        /// <summary>
        /// Hidden window whose lifetime drives the message loop, because Main passes it to
        /// Application.Run.
        /// </summary>
        public static BeldeDor.Win.ZaoJia.HiddenWnd MessageWindow;

        /// <summary>
        /// Set by FindTargetWindow during EnumWindows. It stays IntPtr.Zero when no window matches,
        /// and then no WM_COPYDATA message is sent.
        /// </summary>
        public static IntPtr targetWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Lock or serial identifiers found by the last check. The lists on this line and the next
        /// two are cleared and refilled by _CheckLock, and also by _CheckQyCloud when cloud login
        /// is on.
        /// </summary>
        public static List<string> LockNames = new List<string>();
        private static List<string> lockZyCodes = new List<string>();
        public static List<string> RegisterResults = new List<string>();
        /// <summary>
        /// Message title that Main replaces from the IntSoft setting once settings are loaded.
        /// RegisterFileAssociations uses it as a prefix in file-type descriptions.
        /// </summary>
        private static string softTitle = "全过程造价智能审核软件已停止运行";
        /// <summary>
        /// Built-in version strings that _CheckVersion compares with the stored version after
        /// removing the dots, so ".0.1" becomes "01".
        /// </summary>
        private static string qddsVersion = ".0.1";
        private static string jsVersion = ".0.2";
        /// <summary>
        /// Copied into GlobalZaoJia.gPassword before Settings reads any settings.
        /// </summary>
        private static string appPassword = "APP_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Starts true, and _CheckLock clears it only when it finds an audit authorization. Main
        /// exits if it is still true after the first check, and the update thread checks for
        /// updates only when it is false.
        /// </summary>
        public static bool LockPromptPending = true;
        /// <summary>
        /// Set by _CheckUpdate when the process bitness does not match the IsSetupX64 setting.
        /// _CreateLinkAndReport reads it on exit to switch platforms.
        /// </summary>
        public static bool RelaunchPending = false;
        public static BeldeDor.Win.ZaoJia.SettingsInfo AppSettings = new BeldeDor.Win.ZaoJia.SettingsInfo();
        /// <summary>
        /// Set when the type is initialized, so a crash within 5 seconds of startup already counts
        /// as frequent in SaveAppCrash.
        /// </summary>
        private static DateTime lastCrashTime = DateTime.Now;
        #region import windows methord

        /// <summary>
        /// Win32 imports used to bring the earlier instance to the front and find its message
        /// window.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref BeldeDor.Win.ZaoJia.COPYDATASTRUCT lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern bool SetProcessDPIAware();
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern int EnumWindows(WindowEnumProc lpEnumFunc, int lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern int GetWindowText(int hWnd, StringBuilder lpString, int nMaxCount);
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern int GetWindowTextLength(int hWnd);
        [System.Runtime.InteropServices.DllImport("user32")]
        static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        #endregion

        /// <summary>
        /// Callback signature for EnumWindows. The int lParam passed to EnumWindows reaches the
        /// second argument unchanged.
        /// </summary>
        public delegate bool WindowEnumProc(int hWnd, int lParam);

        /// <summary>
        /// 枚举窗口回调,查找目标进程的消息窗口
        /// </summary>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="processId">目标进程Id</param>
        /// <returns></returns>
        public static bool FindTargetWindow(int hWnd, int processId)
        {
            // The extra character leaves room for the terminating null that GetWindowText writes.
            // Without it the last title character would be cut off.
            int textLength = GetWindowTextLength(hWnd) + 1;
            StringBuilder sbTitle = new StringBuilder(textLength);
            GetWindowText(hWnd, sbTitle, textLength);
            string strTitle = sbTitle.ToString();
            strTitle = strTitle.ToUpper();
            int windowProcessId = 0;
            GetWindowThreadProcessId(hWnd, out windowProcessId);
            // A window matches only if its title equals the constant below after ToUpper and it
            // belongs to the process id that Main passed through EnumWindows. Both tests are
            // needed, because other processes can own windows with the same title.
            if (strTitle.ToUpper() == "TARGET_WINDOW_PLACEHOLDER" && windowProcessId == processId)
            {
                targetWindowHandle = new IntPtr(hWnd);
            }
            // Always returns true, so enumeration continues over every top-level window, and the
            // last matching window wins.
            return true;
        }

        /// <summary>
        /// Entry point. The first instance builds the UI and runs the message loop. A later
        /// instance only forwards its first argument and returns, which ends that process.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            #region -----高分辨率缩放----
            //如果操作系统是Vista或者以上版本，调用操作系统的API函数将系统DPI感知设置为true 
            if (Environment.OSVersion.Version.Major >= 6 && !OperateView.m_IsNormalSetDPI)
                SetProcessDPIAware();
            // Visual styles must be enabled before any form is created, and this includes the
            // splash screen below.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            
            #endregion
            
            #region ------处理程序自启动---------
            // Only the first argument is used. An empty command makes Main open the guide window
            // instead of a file.
            string strCmd = string.Empty;
            if (args.Length != 0)
            {
                strCmd = args[0];
            }
            // Returns null when no other process runs from the same executable path, and then this
            // process becomes the main instance.
            Process prevProcess = FindRunningInstance();
            if (prevProcess == null)
            {
                // Handlers are attached only in the main instance. ThreadException must be
                // attached before any form is created so that UI-thread exceptions reach
                // OnThreadException.
                Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);

                Application.ApplicationExit += new EventHandler(OnApplicationExit);

                try
                {

                    // The splash stays up during the slow startup steps and is closed before every
                    // exit path that shows a message.
                    FrmSplash frmSp = new FrmSplash("");
                    Splasher.Show(frmSp);


                    // Runs before the temporary folder is reset. The first pdftocairo call points
                    // into that folder.
                    _CopyPdfTools();
                    // Empties XDTempData on each start. If the delete fails, it is ignored, and
                    // CreateDirectory then does nothing for a folder that already exists.
                    if (Directory.Exists(DirHelper.RootDir + "XDTempData/"))
                    {
                        try
                        {
                            Directory.Delete(DirHelper.RootDir + "XDTempData/", true);
                        }
                        catch
                        {
                        }
                    }
                    // Directory.CreateDirectory does nothing when the folder exists, so the Exists
                    // checks below only avoid extra calls.
                    Directory.CreateDirectory(DirHelper.RootDir + "XDTempData/");

                    //检查文件夹是否存在
                    if (!Directory.Exists(DirHelper.DataDir + "Config/"))
                    {
                        Directory.CreateDirectory(DirHelper.DataDir + "Config/");
                    }
                    if (!Directory.Exists(DirHelper.DataDir + "Project/"))
                    {
                        Directory.CreateDirectory(DirHelper.DataDir + "Project/");
                    }
                    if (!Directory.Exists(DirHelper.DataDir + "Log/"))
                    {
                        Directory.CreateDirectory(DirHelper.DataDir + "Log/");
                    }

                    
                    // Assigned before ReadAllSettings, which comes next.
                    GlobalZaoJia.gPassword = appPassword;

                    // Every later step reads GlobalZaoJia.gSet, so settings must be loaded here
                    // first.
                    Settings.getInstance().ReadAllSettings();

                    // IntSoft selects the product variant. The value 1 selects the QDDS texts and
                    // lock checks throughout this class, and any other value selects the JS ones.
                    softTitle = GlobalZaoJia.gSet.Version.IntSoft == 1 ? "全过程造价智能审核软件已停止运行" : "交审智能审核软件已停止运行";

                    // May end the process when the stored version is newer than the built-in one.
                    _CheckVersion();


                    #region 加版本限制2013
                    BeldeDor.Win.ZaoJia.GcDatas.XiTongShengJi xts_ = new BeldeDor.Win.ZaoJia.GcDatas.XiTongShengJi();
                    string strBc_ = xts_.XiTongSJ2013();
                    // A non-empty result names the operating system the software refuses to run
                    // on. The user is told and the process exits.
                    if (strBc_ != "")
                    {
                        Splasher.Close();
                        ExpMessageBox.Show(null, "此软件不能在" + strBc_ + "下运行", "打开文件发生错误", MessageBoxButtons.OK, MessageBoxIcon.Warning, true, MessageBoxDefaultButton.Button1);
                        Environment.Exit(0);
                    }
                    #endregion 加版本限制2013
                    // Registered on every start, so the associations point at the current
                    // executable path.
                    RegisterFileAssociations();

                    // A forced check, so the network-lock shortcut in _CheckLock is skipped and no
                    // "found" balloon is shown during startup.
                    RefreshLockState(true, false);
                    // Still true only when neither a lock module nor cloud login gave an
                    // authorization. The message text depends on the product variant.
                    if (LockPromptPending)
                    {
                        string strFw = string.Empty;
                        if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                        {
                            strFw = "造价智能审核软件未找到QDDS域巡审模块";
                        }
                        else
                        {
                            strFw = "智能审核软件未找到JS域巡审模块";
                        }
                        MessageBox.Show(frmSp, strFw, "打开文件发生错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        LockPromptPending = true;
                        Environment.Exit(0);
                    }

                    // Created before the update thread starts and before FrmMain, because
                    // Application.Run needs it below.
                    MessageWindow = new BeldeDor.Win.ZaoJia.HiddenWnd();

                    // Starts the update check on its own thread so that startup does not wait for
                    // the network.
                    _CheckLicenseExpire_SubThread();

                    BeldeDor.Win.ZaoJia.OperateViews.OperateView.GetRecentFiles();

                    // FrmMain receives the command so that it can open the file passed on the
                    // command line.
                    FrmMain frmMain = new FrmMain();
                    if (args.Length != 0)
                    {
                        frmMain.m_strCommand = strCmd;
                    }
                    Splasher.Close();
                    frmMain.Show();
                    if (strCmd == "")
                    {
                        frmMain.OpenGuidWindow();
                    }
                    // Blocks until MessageWindow closes. FrmMain is shown but is not the Run
                    // argument, so closing it does not by itself end this loop.
                    Application.Run(MessageWindow);
                }
                catch (Exception ex)
                {
                    // Any startup failure ends the process after it is shown to the user and
                    // written to the log.
                    MessageBox.Show("程序出现未知异常,请联系研发人员处理\r\n" + ex.ToString(), "未知异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    GlobalZaoJia.WriteLog("程序出现未知异常,请联系研发人员处理\r\n" + ex.Message + "\r\n" + ex.ToString());
                    Environment.Exit(0);
                }
            }
            else
            {
                #region -----处理打开文件操作-----
                //为防止程序启动快捷方式设置为“最小化运行”

                ActivateProcessWindow(prevProcess);
                // The argument is measured in the system default ANSI code page, and cbData adds
                // one byte for a terminator.
                byte[] myByte = System.Text.Encoding.Default.GetBytes(strCmd);
                int arrLen = myByte.Length;
                BeldeDor.Win.ZaoJia.COPYDATASTRUCT cds;
                // 100 is the dwData tag that this sender uses for a forwarded command.
                cds.dwData = (IntPtr)100;
                cds.lpData = strCmd;
                cds.cbData = arrLen + 1;
                // The delegate is held in a local variable so that it stays alive for the whole
                // synchronous EnumWindows call.
                WindowEnumProc findEachProcess = new WindowEnumProc(FindTargetWindow);//包含对本地非托管方法的引用
                // The earlier instance's id travels as lParam and reaches FindTargetWindow as
                // processId.
                EnumWindows(findEachProcess, prevProcess.Id); //枚举进程所有窗口
                if (targetWindowHandle != IntPtr.Zero) //向目标窗口发送消息
                {
                    // 0x4A is WM_COPYDATA. SendMessage blocks until the earlier instance has
                    // handled the data.
                    SendMessage(targetWindowHandle, 0x4A, 0, ref cds);
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Runs on normal application exit. It closes a network lock, if one is used, and then
        /// performs a pending platform switch.
        /// </summary>
        private static void OnApplicationExit(object sender, EventArgs e)
        {
            if (GlobalZaoJia.gSet.UserDef.Dog.IsNet)
            {
                try
                {
                    NetRockey.CloseDog(false);
                }
                catch (Exception ex)
                {
                    GlobalZaoJia.WriteLog("关闭网络加密锁时发生错误\r\n" + ex.Message);
                }
            }
            _CreateLinkAndReport();
        }
        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // The crash is logged, and projects may be backed up, before the user decides whether
            // to exit. The only call in this file passes 0, which gives the "Crash" title.
            SaveAppCrash(e.Exception, 0);
            string strTc = string.Format("统计助手粗现异常,将尝试重新开启。\r\n错误消息:{0}\r\n推荐与客服进步反馈确认全过程！\r\n会造成数据丢失,是否继续？", e.Exception.Message);
            // Answering Yes exits. Any other answer returns, and because a ThreadException handler
            // is attached, WinForms keeps the message loop running.
            if (DialogResult.Yes == MessageUtil.ShowYesNoAndError(strTc))
            {
                Environment.Exit(0);
            }
        }

        private static void SaveAppCrash(Exception ex, int iType = 0)
        {
            string strTitle = string.Empty;
            try
            {
                // Measures the time since the previous crash and then resets the timer. Example:
                // crashes at 10:00:00 and 10:00:03 are 3 s apart, so the second is marked
                // frequent.
                TimeSpan timeSpan = DateTime.Now.Subtract(lastCrashTime);
                lastCrashTime = System.DateTime.Now;
                // A frequent crash is only logged. The early return below skips the project
                // backup, so repeated crashes do not keep rewriting the backup files.
                bool isCrashFrequence = timeSpan.TotalSeconds < 5;
                if (iType == 0)
                {
                    strTitle = "统计程序Crash";
                }
                else
                {
                    strTitle = "统计程序闪退";
                }
                if (isCrashFrequence)
                {
                    strTitle += "(短时次数较多)";
                }
                GlobalZaoJia.WriteLog(ex.Message + "\r\n" + strTitle + "\r\n" + ex.StackTrace + "\r\n");
                GcFuctionHelper.ReleaseMemory(true);
                if (isCrashFrequence)
                {
                    return;
                }

                // Each open project is written into TempSaveData under its m_name, overwriting any
                // earlier backup with the same name.
                string strTempPath = DirHelper.DataDir + @"TempSaveData/";
                if (!Directory.Exists(strTempPath))
                {
                    Directory.CreateDirectory(strTempPath);
                }

                // Each project is saved in its own try, so one failed save does not stop the
                // others.
                foreach (XmProject_Data_Compare xmInfo in GlobalZaoJia.LstXm)
                {
                    try
                    {
                        string strTempFileName = strTempPath + xmInfo.m_name;
                        GcOpenSave.SerializeXmProject_Compare(strTempFileName, xmInfo, false, false, null);
                    }
                    catch (Exception ex1)
                    {
                        GlobalZaoJia.WriteLog(strTitle + "\r\n程序闭关备份项目出现错误\r\n" + ex1.Message);
                    }
                }
            }
            catch (Exception ex2)
            {
                GlobalZaoJia.WriteLog("程序闭关备份project_C显示出现错误\r\n" + ex2.Message);
            }
        }

        /// <summary>
        /// Fills LockNames from the lock check that matches the product variant and returns how
        /// many locks were found. Zero means no local lock.
        /// </summary>
        public static int CheckLockCount()
        {
            if (GlobalZaoJia.gSet.Version.IntSoft == 1)
            {
                LockNames = LockCheck.Check_QDDS();
            }
            else
            {
                LockNames = LockCheck.Check_JS();
            }

            return LockNames.Count;
        }
        #region -------检查加密锁----------
        /// <summary>
        /// Asks the server about the first lock code. A reply of "-980" marks the lock record as
        /// stale. The record is then cleared, and the user is asked to restart.
        /// </summary>
        private static bool _ClearInvalidLock(string strZyCode)
        {
            string ssCode = null;
            if (GlobalZaoJia.gSet.Version.IntSoft == 1)
            {
                // The request text is product, product, lock code and a fresh GUID, joined by
                // dots, so no two requests are the same.
                ssCode = "QDDS" + ".QDDS." + strZyCode + "." + Guid.NewGuid().ToString();
            }
            else
            {
                ssCode = "JS" + ".JS." + strZyCode + "." + Guid.NewGuid().ToString();
            }
            string strZyPro = DownloadText(ssCode);
            // DownloadText returns "" on a network failure, so an unreachable server never clears
            // anything.
            if (strZyPro == "-980")
            {
                //清除异常优排域
                bool retFlg = false;
                LockCheck.ClearDogInfo(strZyCode, ref retFlg, GlobalZaoJia.gSet.Version.IntSoft);
                if (retFlg)
                {
                    GlobalZaoJia.WriteLog("清除异常加密锁信息:" + strZyCode);
                    MessageBox.Show($"清除到空优排后,请重启软件", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // True only when ClearDogInfo reports success, and that makes _CheckWebDog run
                    // the lock check again.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the lock check and then the stale-lock cleanup, in that order, because the cleanup
        /// reads LockNames filled by the check.
        /// </summary>
        public static void RefreshLockState(bool bForceCheck = false, bool bCheckLockMethod = false)
        {
            _CheckLock(bForceCheck, bCheckLockMethod);
            _CheckWebDog();
        }
        /// <summary>
        /// 检查优排域巡审
        /// </summary>
        private static void _CheckWebDog()
        {
            // Applies only to local locks, and only the first entry in LockNames is checked.
            // Errors are logged, not thrown.
            try
            {
                //排除网络锁模块
                if (GlobalZaoJia.gSet.UserDef.Dog.IsNet) return;
                if (LockNames.Any())
                {
                    // After a clear, the re-check uses the default arguments. For a local lock,
                    // this still runs the full check.
                    if (_ClearInvalidLock(LockNames[0]))
                    {
                        _CheckLock();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("检查授权时发生错误。\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// 检查加密锁
        /// </summary>
        /// <param name="bForceCheck">强制检查</param>
        /// <param name="bCheckLockMethod"></param>
        private static void _CheckLock(bool bForceCheck = false, bool bCheckLockMethod = false)
        {
            // For a network lock, a repeated unforced check returns at once and keeps the previous
            // lists and flags. Any other case rebuilds every result list from scratch.
            bool isHasSecond = false;
            //如果用户使用,自动避免重复检查，除非强制检查
            if (GlobalZaoJia.gSet.UserDef.Dog.IsNet && !bForceCheck && !bCheckLockMethod) return;

            // All three lists are cleared first, so a lock that has been removed since the last
            // check disappears from them.
            lockZyCodes.Clear();
            LockNames.Clear();
            RegisterResults.Clear();
            List<string> arrZyName = new List<string>();

            // For a network lock, only the server's hardware id goes into LockNames. Old and 2021
            // lock types can both add module names.
            if (GlobalZaoJia.gSet.UserDef.Dog.IsNet)
            {
                isHasSecond = NetRockey.CheckWLS();
                if (isHasSecond)
                {
                    LockNames.Add(NetRockey.g_StrWLSHid); //写入证云Code
                    if (NetRockey.g_IsOldWebDog)
                    {
                        arrZyName.AddRange(LockCheck.GetWebZyNameList(lockZyCodes, GlobalZaoJia.gSet.Version.IntSoft));
                    }
                    if (NetRockey.g_IsNew2021WebDog)
                    {
                        arrZyName.AddRange(LockCheck.GetWebZyNameList_New2021(lockZyCodes, GlobalZaoJia.gSet.Version.IntSoft));
                    }
                }
            }
            else
            {
                // CheckLockCount also refills LockNames, so the module codes are read only when at
                // least one local lock exists.
                if (CheckLockCount() > 0)
                {
                    lockZyCodes = LockCheck.GetZy();
                    arrZyName = LockCheck.GetZyNameListList(lockZyCodes,GlobalZaoJia.gSet.Version.IntSoft);
                }
            }
            // RegisterResults is rebuilt from the codes gathered above. With no lock, it is built
            // from an empty list.
            RegisterResults = LockCheck.CheckZyRegister(lockZyCodes, GlobalZaoJia.gSet.Version.IntSoft);

            // Cloud login is tried only when no lock carries the audit module. Note that
            // _CheckQyCloud clears the lists filled above.
            var IsHas_XSZY = LockCheck.IsHasSjdbZy(lockZyCodes, GlobalZaoJia.gSet.Version.IntSoft);
            if (!IsHas_XSZY)
            {
                IsHas_XSZY = _CheckQyCloud();
            }
            // The missing-authorization balloon appears only on a change from authorized to
            // unauthorized. The flag ends up true in both branches.
            if (!IsHas_XSZY) //没有巡审证云
            {
                if (!LockPromptPending)
                {
                    LockPromptPending = true;
                    ShowNotify($"程序检测加密锁，目前没有可使用的域巡审授权模块", "", false);
                }
                else LockPromptPending = true;
            }
            else
            {
                // The "found" balloon appears only on an unforced check that follows a period
                // without authorization. Startup passes bForceCheck true, so it stays silent
                // there.
                if (!bForceCheck && LockPromptPending)
                {
                    ShowNotify($"检测到了巡审授权模块。", "", false);
                }
                LockPromptPending = false;
            }
        }

        private static bool _CheckQyCloud()
        {
            // Does nothing and returns false unless enterprise cloud login is enabled. Otherwise
            // it replaces the lock lists with the cloud serial.
            if (GlobalZaoJia.g_QyCloud.IsNoLockLogin)
            {
                lockZyCodes.Clear();
                LockNames.Clear();
                RegisterResults.Clear();
                // Authorized only when the server check returns "1". The codes "-920" (no reply)
                // and "-921" (server version is newer) both lead to the message and false.
                string strCheckLockRes = GetRemoteVersionStatus();
                if (strCheckLockRes != "1")
                {
                    MessageBox.Show("检查企业特征云序列号没有授权，请绑定授权后继续,否则将无法巡审", "提示", MessageBoxButtons.OK,
                       MessageBoxIcon.Information);
                    return false;
                }
                // Uses the serial stored in the INI file. If there is none, it creates "YD" plus a
                // new GUID and writes it back, so later starts reuse the same serial.
                string strSerial2 = string.Empty;
                StringBuilder s = new StringBuilder(255);
                DllAPIHelp.GetPrivateProfileString("系统参数", "serial", "", s, 255, Application.StartupPath + @"/RunDll/XdSetting.ini");
                if (!string.IsNullOrEmpty(s.ToString()))
                {
                    strSerial2 = s.ToString();
                }
                else
                {
                    strSerial2 = "YD" + System.Guid.NewGuid().ToString();
                    DllAPIHelp.WritePrivateProfileString("系统参数", "serial", strSerial2, Application.StartupPath + @"/RunDll/XdSetting.ini");
                }


                LockNames.Add(strSerial2);
                List<string> arrZyName = new List<string>();
                arrZyName.AddRange(LockCheck.GetWebZyNameList(lockZyCodes, GlobalZaoJia.gSet.Version.IntSoft));

                RegisterResults = LockCheck.CheckZyRegister(lockZyCodes, GlobalZaoJia.gSet.Version.IntSoft);
                // Marks each configured data list as registered when its Alias appears in the
                // module names returned for the cloud account.
                foreach (DeList deListUser in GlobalZaoJia.gSet.DeData.DeList)
                {
                    deListUser.IsRegistered = arrZyName.Contains(deListUser.Alias);
                }
            }
            // Returns true here, because this line is reached with cloud login on only after the
            // server check has passed.
            return GlobalZaoJia.g_QyCloud.IsNoLockLogin;
        }

        /// <summary>
        /// 显示气泡
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strMsg"></param>
        /// <param name="bIsForceShow"></param>
        public static void ShowNotify(string strTitle, string strMsg, bool bIsForceShow = false)
        {
            // Shows nothing unless the caller forces it or the user setting allows automatic
            // balloons. Every call in this file passes false.
            if (!bIsForceShow && !GlobalZaoJia.gSet.UserDef.Basic.IsAutoBombbox) return;
            BeldeDor.Win.ZaoJia.FrmNotify.InitialNotify(strTitle, strMsg);
        }

        #endregion

        /// <summary>
        /// Copies the pdftocairo tool and its DLLs into the Windows system folder. Every failure is
        /// caught and logged, so startup continues without them.
        /// </summary>
        private static void _CopyPdfTools()
        {
            try
            {
                //先关闭进程
                string strPdfDirName = DirHelper.RootDir + @"XDTempData\";
                // Runs the tool once with a close argument before the copy. The File.Copy below
                // overwrites the executable, and a running copy of the executable would block it.
                Process.Start(DirHelper.GongYongDir + "pdftocairo.exe", strPdfDirName + @"XDTempData_closeprocess");

                string strPdf = System.Environment.GetEnvironmentVariable("Windir");
                // On a 64-bit system, SysWOW64 is the folder for 32-bit binaries, and system32 is
                // used only on a 32-bit system.
                string strSysFileName = System.Environment.Is64BitOperatingSystem ? strPdf + @"\SysWOW64" : strPdf + @"\system32";

                //每次更新新的出来
                try
                {
                    // The executable is replaced on every start. A failure, for example from
                    // missing rights, is ignored, and the old copy is kept.
                    File.Copy(DirHelper.GongYongDir + @"\pdftocairo.exe", strSysFileName + @"\pdftocairo.exe", true);

                }
                catch (Exception)
                {
                }
                // Runs the tool a second time with the system folder and the close argument after
                // the copy attempt.
                Process.Start(DirHelper.GongYongDir + "pdftocairo.exe", strSysFileName + @" XDTempData_closeprocess");


                // The DLLs are copied only when missing, so existing files are never replaced. A
                // 32-bit system gets only cairo.dll.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    string strLocation = string.Empty;
                    strLocation = DirHelper.GongYongDir + "cairo.dll";
                    if (!File.Exists(strPdf + @"\SysWOW64\cairo.dll"))
                    {
                        File.Copy(strLocation, strPdf + @"\SysWOW64\cairo.dll", true);
                    }
                    strLocation = DirHelper.GongYongDir + "zlib1.dll";
                    if (!File.Exists(strPdf + @"\SysWOW64\zlib1.dll"))
                    {
                        File.Copy(strLocation, strPdf + @"\SysWOW64\zlib1.dll", true);
                    }
                }
                else
                {
                    string strLocation = string.Empty;
                    strLocation = DirHelper.GongYongDir + "cairo.dll";
                    if (!File.Exists(strSysFileName + @"\cairo.dll"))
                    {
                        File.Copy(strLocation, strSysFileName + @"\cairo.dll", true);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("复制文件时出现问题" + ex.Message);
            }
        }

        /// <summary>
        /// Compares the built-in version with the version stored in settings after removing the
        /// dots. A newer build raises the stored value, and a stored value higher than the build
        /// ends the process.
        /// </summary>
        private static bool _CheckVersion()
        {

            #region 防止新版反编译
            try
            {
                string strVersion_ = string.Empty;
                if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    strVersion_ = qddsVersion.Replace(".", "");
                }
                else
                {
                    strVersion_ = jsVersion.Replace(".", "");
                }


                // Example: a build with ".0.1" and a stored ".0.0" compare as 01 > 00. The stored
                // value then becomes ".01" and is saved, and after removing the dots it matches
                // the build.
                if (strVersion_.StringToDecimal() > GlobalZaoJia.gSet.Version.Version.Replace(".", "").StringToDecimal())
                {
                    GlobalZaoJia.gSet.Version.Version = "." + strVersion_;
                    Settings.getInstance().SaveVersionInfo();
                }
                // Still different only when the stored version is higher, for example a stored
                // ".0.2" (02) against 01. The user is warned, and the process exits.
                if (strVersion_.StringToDecimal() !=
                    GlobalZaoJia.gSet.Version.Version.Replace(".", "").StringToDecimal())
                {
                    ExpMessageBox.Show(null, "检测到反编译新版,现阶段正常使用非正式版信息输出存储，正式版将显示影响!", "打开文件发生错误", MessageBoxButtons.OK, MessageBoxIcon.Warning, true, MessageBoxDefaultButton.Button1);
                    GlobalZaoJia.WriteLog("检测到反编译新版,现阶段正常使用非正式版信息输出存储，正式版将显示影响!");
                    Environment.Exit(0);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any error while reading the versions is shown but does not stop startup. The
                // result is false, and Main ignores it.
                MessageBox.Show("获取当前软件信息时发生错误\r\n消息:" + ex.Message + "——\r\n" +
                                "请联系研发团队 support@mail.example", "提示", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 开启软件更新检查线程
        /// </summary>
        private static void _CheckLicenseExpire_SubThread()
        {
            // Thread starts with IsBackground false, so a slow network call can keep the process
            // alive after the UI closes until the thread finishes.
            Thread sonThread = new Thread(() =>
            {
                // Because of the short-circuit, _CheckUpdate, and with it the platform check that
                // sets RelaunchPending, runs only when an authorization was found.
                if (!LockPromptPending && _CheckUpdate())
                {
                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + "UPDATER_PLACEHOLDER.exe");
                }
            });
            sonThread.Start();
        }
        /// <summary>
        /// Checks at most once a day whether a newer version exists and asks the user whether to
        /// update. It also records whether the process bitness differs from the IsSetupX64 setting.
        /// </summary>
        private static bool _CheckUpdate()
        {
            try
            {
                string sPageStr, sVer, sLocalVer;
                bool is_update_success = false;
                DateTime dtLastTime;
                StringBuilder oStringBuilder = new StringBuilder(255);
                DllAPIHelp.GetPrivateProfileString("系统参数", "LastUpdateTime", "", oStringBuilder, 255, Application.StartupPath + @"/RunDll/XdSetting.ini");
                dtLastTime = Convert.ToDateTime(oStringBuilder.ToString());
                System.TimeSpan ts = System.DateTime.Now.Subtract(dtLastTime);
                // Days counts whole days, so a check 23 hours and 59 minutes after the last one
                // gives 0 and is skipped.
                if (ts.Days < 1) //离上次检测24小时内不在检测
                {
                }
                else
                {
                    DllAPIHelp.GetPrivateProfileString("系统参数", "Updated", "", oStringBuilder, 255, Application.StartupPath + @"/RunDll/XdSetting.ini");
                    sLocalVer = oStringBuilder.ToString();
                    sPageStr = DownloadText(sLocalVer);
                    // An empty reply means the download failed. The timestamps are then left
                    // unchanged, so the next start tries again.
                    if (sPageStr == "")
                    {
                        is_update_success = false;
                    }
                    else
                    {
                        // The server reply may start with "ok_", which is removed before the reply
                        // is read as a number, for example "ok_3.5" becomes "3.5".
                        sPageStr = sPageStr.Replace("ok_", ""); //新状态
                        // The check time is recorded before comparing versions, so a refused
                        // update is not offered again for a day.
                        DllAPIHelp.WritePrivateProfileString("系统参数", "LastUpdateTime", System.DateTime.Now.ToString(), Application.StartupPath + @"/RunDll/XdSetting.ini");
                        DllAPIHelp.WritePrivateProfileString("系统参数", "UpdatedInfo", System.DateTime.Now.ToString() + "_checked", Application.StartupPath + @"/RunDll/XdSetting.ini");

                        DllAPIHelp.GetPrivateProfileString("系统参数", "OtherUpdated", "", oStringBuilder, 255, Application.StartupPath + @"/RunDll/XdSetting.ini");
                        sVer = oStringBuilder.ToString();

                        // OtherUpdated holds the local version number. A remote value that is
                        // strictly greater triggers the prompt, and equal values do not.
                        if (Convert.ToDecimal(sPageStr) > Convert.ToDecimal(sVer))
                        {
                            // DefaultDesktopOnly lets this worker thread show the box on the
                            // default desktop without an owner form.
                            if (MessageBox.Show("有新版本需要更新,更新版本为:" + sPageStr + ",立刻启动更新程序?",
                                    "提示", MessageBoxButtons.YesNo,
                                             MessageBoxIcon.Question,
                                             MessageBoxDefaultButton.Button1,
                                             MessageBoxOptions.DefaultDesktopOnly)
                                     == DialogResult.Yes)
                            {
                                is_update_success = true;
                            }
                        }
                    }


                }
                // Sets RelaunchPending when IsSetupX64 asks for 64-bit but the process is 32-bit,
                // or the reverse. An empty setting leaves the flag unchanged.
                if (Environment.Is64BitOperatingSystem)
                {
                    DllAPIHelp.GetPrivateProfileString("系统参数", "IsSetupX64", "", oStringBuilder, 255, Application.StartupPath + @"/RunDll/XdSetting.ini");
                    if (!string.IsNullOrEmpty(oStringBuilder.ToString()))
                    {
                        if (oStringBuilder.ToString().StringToBool())
                        {
                            if (!(Environment.Is64BitProcess))
                            {
                                RelaunchPending = true;
                            }
                        }
                        else
                        {
                            if (Environment.Is64BitProcess)
                            {
                                RelaunchPending = true;
                            }
                        }
                    }
                }

                return is_update_success;
            }
            catch (Exception)
            {
                // Any failure, including a missing or unparsable stored time or version, is logged
                // as a network problem and counts as no update.
                SaveOpen.getInstance().WriteLog("请检查网络状况.程序更新检查!!!");
                return false;
            }
        }
        #region 证云
        /// <summary>
        /// 获取授权证云检查结果
        /// </summary>
        /// <returns>1:通过检查;-920:未取得检查结果;-921:版本不符</returns>
        public static string GetRemoteVersionStatus()
        {

            // Uses the same INI keys and download as _CheckUpdate. Example: a reply "ok_3.5"
            // against OtherUpdated "3.4" gives "-921", and against "3.5" it gives "1".
            string sPageStr, sVer, sLocalVer;
            StringBuilder oStringBuilder = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("系统参数", "LastUpdateTime", "", oStringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + @"\RunDll\XdSetting.ini");
            DllAPIHelp.GetPrivateProfileString("系统参数", "Updated", "", oStringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + @"\RunDll\XdSetting.ini");
            sLocalVer = oStringBuilder.ToString();
            // The stored Updated value is the request address. Only the second read into
            // oStringBuilder is used, because it overwrites the first.
            sPageStr = DownloadText(sLocalVer);
            // "-920" means no usable reply was received.
            if (sPageStr == "")
                return "-920";
            sPageStr = sPageStr.Replace("ok_", "");
            // Writes the same check time as _CheckUpdate, so a cloud check also delays the next
            // daily update check by one day.
            DllAPIHelp.WritePrivateProfileString("系统参数", "LastUpdateTime", System.DateTime.Now.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"\RunDll\XdSetting.ini");
            DllAPIHelp.WritePrivateProfileString("系统参数", "UpdatedInfo", System.DateTime.Now.ToString() + "_checked", AppDomain.CurrentDomain.BaseDirectory + @"\RunDll\XdSetting.ini");
            DllAPIHelp.GetPrivateProfileString("系统参数", "OtherUpdated", "", oStringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + @"\RunDll\XdSetting.ini");
            sVer = oStringBuilder.ToString();
            // Non-numeric values make Convert.ToDecimal throw. Nothing here catches that, so the
            // exception goes to the caller.
            if (Convert.ToDecimal(sPageStr) > Convert.ToDecimal(sVer))
                return "-921";
            return "1";
        }

        /// <summary>
        /// 请求网页获取返回结果
        /// </summary>
        /// <param name="strUrl">请求地址</param>
        /// <param name="encoding">编码</param>
        /// <returns>网页结果</returns>
        public static string DownloadText(string strUrl, Encoding encoding = null)
        {


            // Returns "" for every failure it catches. Callers treat "" as "no answer".
            string html = "";
            try
            {
                //创建网页请求
                var request = (HttpWebRequest)WebRequest.Create(strUrl);
                request.Method = "GET";
                // GetResponse throws a WebException for HTTP error statuses, and the catch below
                // turns that into "".
                var response = (HttpWebResponse)request.GetResponse();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var stream = response.GetResponseStream();
                    // Encoding.Default, the system code page, is used when no encoding is passed,
                    // and every call in this file relies on it.
                    var sr = new StreamReader(stream, encoding ?? Encoding.Default);
                    html = sr.ReadToEnd();
                }
                response.Close();
            }
            catch (WebException e)
            {
                SaveOpen.getInstance().WriteLog("请检查网络状况,验证授权失败(102):" + e.Message);
                html = "";
            }
            return html;
        }
        #endregion
        /// <summary>
        /// 针对不需要快捷键直接打开审核文件类型
        /// </summary>
        public static void RegisterFileAssociations()
        {
            // Registers the two configured file extensions with the quoted path of the current
            // executable, and five fixed extensions without a command. Any failure is logged only.
            try
            {
                Process curProcess = Process.GetCurrentProcess();
                FileAssociation.CreateFileAssociation("." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt, "\"" + DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe\"", DirHelper.RootDir + @"bin/" + curProcess.MainModule.ModuleName, GlobalZaoJia.gSet.Version.IntSoft == 1 ? softTitle + @"智能审核文件" : @"智能审核文件");
                FileAssociation.CreateFileAssociation("." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt, "\"" + DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe\"", DirHelper.RootDir + @"bin/" + curProcess.MainModule.ModuleName, GlobalZaoJia.gSet.Version.IntSoft == 1 ? softTitle + @"智能审核文件" : @"智能审核文件");
                // These extensions pass an empty string as the second argument, unlike the two
                // configured ones above.
                FileAssociation.CreateFileAssociation(".Art", "", DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe", @"Art文型文件");
                FileAssociation.CreateFileAssociation(".SCFJ", "", DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe", @"算量文件");
                FileAssociation.CreateFileAssociation(".xsave", "", DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe", @"审核文件");
                FileAssociation.CreateFileAssociation(".qdds_gcj", "", DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe", @"qdds计价文件");
                FileAssociation.CreateFileAssociation(".jishu_zaojia", "", DirHelper.RootDir + @"bin/" + curProcess.ProcessName + ".exe", @"计价分析文件");
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("注册文件关联时发生错误:" + ex.Message);
            }
        }
        /// <summary>
        /// 程序运行平台(32/64位)与设置不符时,退出后切换运行平台
        /// </summary>
        private static void _CreateLinkAndReport()
        {
            // Runs at exit when _CheckUpdate found a bitness mismatch. It launches a batch file
            // with elevation and records the platform to use next.
            if (RelaunchPending && Environment.Is64BitOperatingSystem)
            {
                try
                {
                    Process curProcess = Process.GetCurrentProcess();
                    // The "runas" verb asks for elevation. The batch file gets the executable name
                    // and "1" when the current process is 64-bit, or "0" when it is 32-bit.
                    RWIniHelper.ShellExecute(IntPtr.Zero, "runas",
                     DirHelper.RootDir + @"/Files/ChangeToX86.bat", curProcess.ProcessName + ".exe " +
                     (Environment.Is64BitProcess ? "1" : "0"), "",
                     RWIniHelper.ShowCommands.SW_SHOWNORMAL);

                    // Stores the opposite of the current bitness. Example: a 64-bit process writes
                    // "False", so the next 32-bit launch matches the setting and does not switch
                    // again.
                    DllAPIHelp.WritePrivateProfileString("系统参数", "IsSetupX64", Environment.Is64BitProcess ? "False" : "True", Application.StartupPath + @"/RunDll/XdSetting.ini");
                    RelaunchPending = false;
                }
                catch (Exception ex)
                {
                    GlobalZaoJia.WriteLog("切换程序运行平台时发生错误:" + ex.Message);
                }
            }
        }
        /// <summary>
        /// 是否已经运行
        /// </summary>
        /// <returns></returns>
        public static Process FindRunningInstance()
        {
            // Finds another process with the same name and the same executable path, and never the
            // current one. It returns null when there is none.
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            Process result;
            try
            {
                // Reading MainModule can throw for processes that cannot be inspected, such as
                // ones with a different bitness or elevated ones. Any such error ends this fast
                // path.
                result = processes.FirstOrDefault(process => process.Id != current.Id && process.MainModule.FileName == current.MainModule.FileName);
            }
            catch
            {
                // The fallback checks each process on its own and skips those that throw, so one
                // inaccessible process does not hide the earlier instance.
                foreach (Process oid in processes)
                {
                    try
                    {

                        if (oid.Id != current.Id && oid.MainModule.FileName == current.MainModule.FileName)
                        {
                            return oid;
                        }
                    }
                    catch
                    {
                    }
                }
                // Reached only when no accessible process matched.
                result = null;
            }
            return result;
        }
        /// <summary>
        /// 切换到已运行的程序窗口
        /// </summary>
        /// <param name="curProcess"></param>
        public static void ActivateProcessWindow(Process curProcess)
        {
            // UI线程切换到主窗口
            ShowWindowAsync(curProcess.MainWindowHandle, 3);
            // Value 3 passed to ShowWindowAsync just above is SW_SHOWMAXIMIZED, which restores a
            // window started minimized before it is brought to the foreground.
            SetForegroundWindow(curProcess.MainWindowHandle);
        }
    }
}
