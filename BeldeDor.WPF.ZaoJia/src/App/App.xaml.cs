/*
 * Starts and ends the program as a single instance. A second launch passes its first argument to
 * the running window with WM_COPYDATA and shuts down; otherwise OnStartup builds the splash and a
 * MEF container behind Caliburn's IoC, reads settings, and calls CheckDogThread before showing the
 * hidden device window and the main window. CheckDogThread refills the static key and module
 * lists, sets the m_bNoLicence flag that OnStartup reads, and marks each quota library registered
 * or not. CheckQyCloud and GetRemoteVersionStatus add a cloud path that reads and writes
 * XdSetting.ini and asks a web address for a version number. OnExit closes a network dog and may
 * run a batch file to switch platform.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using Beldedor.Lock;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// The program's start, in the order of the WinForms program's StartupProgram: a second start
    /// hands its file to the running one and ends; else the splash, the IoC wiring, the settings,
    /// the dongle check (with no licence module the program stops there), the hidden device
    /// window, the main window with its recent documents, and the guide when no file was named.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Windows message that carries a CopyDataStruct to another process's window; here it hands
        /// the command argument to the running instance.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// 加密锁编号(网络锁、企业云时为其序列号)
        /// </summary>
        public static List<string> _keyNumList = new List<string>();

        /// <summary>
        /// 联系方式校验(手机或固定电话)
        /// </summary>
        public static List<string> _matchExpressionList = new List<string> { @"^(1\d{10}|(0\d{2,3}-?)?\d{7,8})$" };

        public static DockSiteLayoutSerializer layoutSerializer = new DockSiteLayoutSerializer();

        /// <summary>
        /// 隐藏的设备消息窗口
        /// </summary>
        public static HiddenWnd ReciveCmdWnd;

        public static DrawCanvas g_Canvas = new DrawCanvas();

        public static bool g_IsDoBackUp = true;

        public static bool g_CheckZcDj = false;

        /// <summary>
        /// 退出后切换运行平台(32/64位)
        /// </summary>
        public static bool IsChangePlatform = false;

        /// <summary>
        /// Module codes, reset at each check; a local dog replaces the list with LockCheck.GetZy,
        /// and it is passed to the LockCheck name-list calls and to IsHasSjdbZy.
        /// </summary>
        private static List<string> _keyZyList = new List<string>();

        /// <summary>
        /// 没有可使用的授权模块
        /// </summary>
        private static bool m_bNoLicence = true;

        /// <summary>
        /// INI file whose 系统参数 section holds the serial, Updated, OtherUpdated and LastUpdateTime
        /// keys used by CheckQyCloud and GetRemoteVersionStatus.
        /// </summary>
        private static readonly string m_strSettingIni = DirHelper.RootDir + @"RunDll\XdSetting.ini";

        /// <summary>
        /// SendMessage waits until the target window has handled the message, so the string in the
        /// struct stays valid for the whole call.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref CopyDataStruct lParam);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Only the first argument counts; with none strCmd is empty, which later decides
            // whether the guide opens and what text the running instance receives.
            string strCmd = e.Args.Length != 0 ? e.Args[0] : string.Empty;
            Process prevProcess = FindRunningInstance();
            if (prevProcess != null)
            {
                // MainWindowView.WndProc acts on tag 1024: it opens the file, or with none only
                // comes forward.
                DllAPIHelp.ShowWindowAsync(prevProcess.MainWindowHandle, 3);
                DllAPIHelp.SetForegroundWindow(prevProcess.MainWindowHandle);
                // cbData is the string's length in the default code page plus one for the
                // terminator, so "abc" gives 4.
                CopyDataStruct cds = new CopyDataStruct { dwData = (IntPtr)1024, lpData = strCmd, cbData = Encoding.Default.GetBytes(strCmd).Length + 1 };
                SendMessage(prevProcess.MainWindowHandle, WM_COPYDATA, 0, ref cds);
                // Returning right after Shutdown keeps every startup step below from running in
                // this process.
                Shutdown();
                return;
            }
            try
            {
                SplasherView.InitSplasher();

                // One container for the program (MefHelper composes into it) and one event
                // aggregator; a unit's key with no export of its own gets that aggregator.
                CompositionContainer container = new CompositionContainer();
                CompositionBatch batch = new CompositionBatch();
                batch.AddExportedValue<IEventAggregator>(new EventAggregator());
                batch.AddExportedValue(container);
                container.Compose(batch);
                // An empty key looks up the type's contract name; a key with no export falls back
                // to that name, and FirstOrDefault gives null when neither lookup finds anything.
                IoC.GetInstance = (type, key) => container.GetExportedValues<object>(string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(type) : key).FirstOrDefault()
                    ?? container.GetExportedValues<object>(AttributedModelServices.GetContractName(type)).FirstOrDefault();
                IoC.GetAllInstances = type => container.GetExportedValues<object>(AttributedModelServices.GetContractName(type));
                IoC.BuildUp = instance => container.SatisfyImportsOnce(instance);

                Settings.getInstance().ReadAllSettings();

                // bForceCheck makes a network dog be checked here as well; because m_bNoLicence
                // starts true, this first check shows no notice whichever way it ends.
                CheckDogThread(true, false);
                if (m_bNoLicence)
                {
                    SplasherView.ExitSplasher();
                    MessageBox.Show("未找到加密锁或可使用的授权模块，程序将退出", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Environment.Exit ends the process at once, so the windows below are never
                    // created without a licence.
                    Environment.Exit(0);
                }

                ReciveCmdWnd = new HiddenWnd();
                ReciveCmdWnd.Show();

                MainWindowView mainWindowView = new MainWindowView();
                MainWindow = mainWindowView;
                DocumentReferenceGenerator.BindRecentDocumentManager(mainWindowView.recentDocumentManager);
                mainWindowView.m_strCommand = strCmd;
                SplasherView.ExitSplasher();
                mainWindowView.Show();
                // An empty command means no file was named, so the guide is offered instead.
                if (strCmd == "")
                {
                    mainWindowView.vm.ShowGuide();
                }
            }
            catch (Exception ex)
            {
                SplasherView.ExitSplasher();
                MessageBox.Show("程序出现未知异常,请联系研发人员处理\r\n" + ex, "未知异常", MessageBoxButton.OK, MessageBoxImage.Error);
                GlobalZaoJia.WriteLog("程序出现未知异常,请联系研发人员处理\r\n" + ex.Message + "\r\n" + ex);
                Environment.Exit(0);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                // Errors here are only logged, so base.OnExit still runs.
                if (GlobalZaoJia.gSet.UserDef.Dog.IsNet)
                {
                    NetRockey.CloseDog(false);
                }
                if (IsChangePlatform && Environment.Is64BitOperatingSystem)
                {
                    // runas asks for elevation; the batch file gets the exe name and 1 when this
                    // process is 64-bit, else 0.
                    RWIniHelper.ShellExecute(IntPtr.Zero, "runas", DirHelper.RootDir + @"Files\ChangeToX86.bat", Process.GetCurrentProcess().ProcessName + ".exe " + (Environment.Is64BitProcess ? "1" : "0"), "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("程序退出时发生错误:" + ex.Message);
            }
            base.OnExit(e);
        }

        /// <summary>
        /// 检查加密锁: the key numbers, their module codes and the registered quota libraries.
        /// bForceCheck is the start's check; bCheckLockMethod checks a network dog again after its
        /// settings changed (otherwise a network dog is checked only at the start).
        /// </summary>
        public static void CheckDogThread(bool bForceCheck, bool bCheckLockMethod)
        {
            int intSoft = GlobalZaoJia.gSet.Version.IntSoft;
            // With a network dog, a check that is neither forced nor asked for returns at once,
            // and the lists and m_bNoLicence keep their last values.
            if (GlobalZaoJia.gSet.UserDef.Dog.IsNet && !bForceCheck && !bCheckLockMethod) return;
            // Clearing first means a failed check leaves empty lists rather than the previous
            // keys.
            _keyZyList.Clear();
            _keyNumList.Clear();
            List<string> arrZyName = new List<string>();
            if (GlobalZaoJia.gSet.UserDef.Dog.IsNet)
            {
                if (NetRockey.CheckWLS())
                {
                    _keyNumList.Add(NetRockey.g_StrWLSHid);
                    if (NetRockey.g_IsOldWebDog) arrZyName.AddRange(LockCheck.GetWebZyNameList(_keyZyList, intSoft));
                    if (NetRockey.g_IsNew2021WebDog) arrZyName.AddRange(LockCheck.GetWebZyNameList_New2021(_keyZyList, intSoft));
                }
            }
            else
            {
                // IntSoft 1 selects Check_QDDS; any other value selects Check_JS.
                _keyNumList.AddRange(intSoft == 1 ? LockCheck.Check_QDDS() : LockCheck.Check_JS());
                // Module codes are read only when a key was found; with none, arrZyName stays
                // empty and only the cloud path can grant a module.
                if (_keyNumList.Count > 0)
                {
                    _keyZyList = LockCheck.GetZy();
                    arrZyName = LockCheck.GetZyNameListList(_keyZyList, intSoft);
                }
            }
            // The || means CheckQyCloud runs only when the key has no needed module; it clears the
            // lists and arrZyName, so the registrations below then come from the cloud list alone.
            bool isHasZy = LockCheck.IsHasSjdbZy(_keyZyList, intSoft) || CheckQyCloud(arrZyName);
            foreach (DeList deList in GlobalZaoJia.gSet.DeData.DeList)
            {
                // Recomputed at every check, so a library whose module has gone becomes
                // unregistered.
                deList.IsRegistered = arrZyName.Contains(deList.Alias);
            }
            // The start stops on a missing module; later checks only tell of a change.
            if (!isHasZy)
            {
                if (!m_bNoLicence) StartNotify("程序检测加密锁，目前没有可使用的域巡审授权模块", "");
                m_bNoLicence = true;
            }
            else
            {
                // At the start bForceCheck is true, so a found module sets the flag silently; only
                // a later check that finds a module after none gives this notice.
                if (!bForceCheck && m_bNoLicence) StartNotify("检测到了巡审授权模块。", "");
                m_bNoLicence = false;
            }
        }

        /// <summary>
        /// 企业云登录(无锁): counts only when the server confirms the version.
        /// </summary>
        private static bool CheckQyCloud(List<string> arrZyName)
        {
            // Without no-lock login this returns false and leaves the key lists untouched.
            if (!GlobalZaoJia.g_QyCloud.IsNoLockLogin) return false;
            _keyZyList.Clear();
            _keyNumList.Clear();
            arrZyName.Clear();
            // Any status other than "1", including "-920" when there was no answer, refuses; the
            // key lists were already cleared above, so they stay empty.
            if (GetRemoteVersionStatus() != "1")
            {
                MessageBox.Show("检查企业特征云序列号没有授权，请绑定授权后继续,否则将无法巡审", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            StringBuilder s = new StringBuilder(255);
            DllAPIHelp.GetPrivateProfileString("系统参数", "serial", "", s, 255, m_strSettingIni);
            string strSerial = s.ToString();
            // A missing serial is made once as "YD" plus a new Guid and written back, so later
            // runs reuse the same serial.
            if (strSerial == "")
            {
                strSerial = "YD" + Guid.NewGuid().ToString();
                DllAPIHelp.WritePrivateProfileString("系统参数", "serial", strSerial, m_strSettingIni);
            }
            _keyNumList.Add(strSerial);
            arrZyName.AddRange(LockCheck.GetWebZyNameList(_keyZyList, GlobalZaoJia.gSet.Version.IntSoft));
            return true;
        }

        /// <summary>
        /// 获取授权证云检查结果
        /// </summary>
        /// <returns>1:通过检查;-920:未取得检查结果;-921:版本不符</returns>
        private static string GetRemoteVersionStatus()
        {
            StringBuilder oStringBuilder = new StringBuilder(255);
            // The Updated key holds the address that is asked; an "ok_" prefix is removed from the
            // answer and the rest is read as a number.
            DllAPIHelp.GetPrivateProfileString("系统参数", "Updated", "", oStringBuilder, 255, m_strSettingIni);
            string sPageStr = GetWebData(oStringBuilder.ToString());
            if (sPageStr == "") return "-920";
            sPageStr = sPageStr.Replace("ok_", "");
            // LastUpdateTime is written whenever any answer arrives, before the comparison.
            DllAPIHelp.WritePrivateProfileString("系统参数", "LastUpdateTime", DateTime.Now.ToString(), m_strSettingIni);
            DllAPIHelp.GetPrivateProfileString("系统参数", "OtherUpdated", "", oStringBuilder, 255, m_strSettingIni);
            // The remote number is compared with OtherUpdated: remote 5 against local 4 gives
            // "-921", while 4 against 4 gives "1". A non-numeric answer or an empty OtherUpdated
            // makes Convert.ToDecimal throw; CheckVersionFromWeb catches that, while CheckQyCloud
            // lets it pass to its caller.
            return Convert.ToDecimal(sPageStr) > Convert.ToDecimal(oStringBuilder.ToString()) ? "-921" : "1";
        }

        /// <summary>
        /// 是否有新版本
        /// </summary>
        public static bool CheckVersionFromWeb()
        {
            try
            {
                // True only when the server number is higher than the stored one; no answer
                // ("-920") gives false.
                return GetRemoteVersionStatus() == "-921";
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("检查新版本时发生错误:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 请求网页获取返回结果, "" when there is no answer
        /// </summary>
        public static string GetWebData(string strUrl, Encoding encoding = null)
        {
            string html = "";
            try
            {
                // Any failure, including the exception GetResponse throws for an error status, is
                // logged and leaves the result "".
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);
                request.Method = "GET";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // A response other than OK that does not throw also leaves html empty.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // With no encoding given, the body is read in the system default code
                        // page.
                        html = new StreamReader(response.GetResponseStream(), encoding ?? Encoding.Default).ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog("请检查网络状况,验证授权失败(102):" + e.Message);
            }
            return html;
        }

        /// <summary>
        /// 显示气泡(unless forced, only when the user lets notices pop up)
        /// </summary>
        public static void StartNotify(string strTitle, string strMsg, bool bIsForceShow = false)
        {
            if (!bIsForceShow && !GlobalZaoJia.gSet.UserDef.Basic.IsAutoBombbox) return;
            NotifyWindow.g_Notify.InitSplasher(strTitle, strMsg);
        }

        /// <summary>
        /// 是否已经运行
        /// </summary>
        private static Process FindRunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            // Other processes with this process's name are candidates; each is confirmed by
            // executable path so that a same-named program elsewhere is not taken.
            foreach (Process process in Process.GetProcessesByName(current.ProcessName).Where(p => p.Id != current.Id))
            {
                try
                {
                    // Reading MainModule can throw for a process this one may not inspect; the
                    // empty catch skips that process and tries the next.
                    if (process.MainModule.FileName == current.MainModule.FileName) return process;
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// 报表绘制进度: ReportViewModel counts each rendered report in m_DrawRect.m_iProcess.
        /// </summary>
        public class DrawCanvas
        {
            public DrawRect m_DrawRect = new DrawRect();
        }

        public class DrawRect
        {
            public int m_iProcess;
        }
    }
}
