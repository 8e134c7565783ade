/*
 * Menu and ribbon command handlers for the main window. They write an entered authorization code
 * to the hardware lock, create, import and open project files, open the check and cloud-save
 * dialogs, and trigger memory cleanup. They also build a floating shortcut toolbar whose buttons
 * paste their caption into the focused control, and rebuild the project-switch menu on every open
 * main window. Most handlers first read shared global state, such as the active project, the lock
 * names, the settings and the software version. They stop with a message box when a precondition
 * fails.
 */
using System;
using C1.Win.C1Ribbon;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using C1.Win.C1Command;
using System.Diagnostics;
using System.Collections.Generic;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using Beldedor.Lock;
using System.Linq;
using Launcher;
using WinFormsMessageBox = System.Windows.Forms.MessageBox;
using IOPath = System.IO.Path;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 程序主窗口类
    /// </summary>
    public partial class FrmMain : C1RibbonForm
    {
        /// <summary>
        /// 检查加密锁并写入授权码
        /// </summary>
        void ActivateLicense()
        {
            // Every step below runs only when a lock name is present, the lock is not a network
            // lock, and the first lock name, left-padded with '0' to 10 characters (for example
            // "12345" becomes "0000012345"), equals the string table entry 41184. In any other
            // case the method returns without a prompt.
            string strSoftName = string.Empty;
            if (StartupProgram.LockNames.Any())
            {
                if (!GlobalZaoJia.gSet.UserDef.Dog.IsNet)
                {
                    strSoftName = StartupProgram.LockNames[0].PadLeft(10, '0');
                    if (strSoftName == StringTable.StringLookup.GetString(41184))
                    {
                        string strPassword = string.Empty;
                        if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                        {
                            strPassword = "请输入工程工作坊的授权认证码，并点击“确定”按钮。";
                        }
                        else
                        {
                            strPassword = "请输入工程工作坊的授权认证码，并点击“确定”按钮。";
                        }
                        // An empty or cancelled input ends the method silently, before validation.
                        // This also keeps the null check out of IsLockValidate, which reads
                        // key.Length.
                        string strKey = InputBox.ShowInputBox(strPassword, "提示", "");
                        if (string.IsNullOrEmpty(strKey))
                        {
                            return;
                        }
                        if (!IsLockValidate(strKey))
                        {
                            WinFormsMessageBox.Show("授权码错误，请输入有效的授权码，并点击“确定”按钮。", "提示",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        string strLockNumber = strKey;
                        // The code is padded to the same 10-character form as the lock name, so
                        // "12345" is written as "0000012345".
                        strLockNumber = strLockNumber.PadLeft(10, '0');
                        int value = 0;
                        // Writes the padded code to lock address 1801 on the first key path. A
                        // return of 0 means success, and any other value is treated as an error
                        // code and shown to the user.
                        value = LockCheck.YWriteString(strLockNumber, 1801, LockCheck.m_KeyPath[0]);
                        if (value != 0)
                        {
                            WinFormsMessageBox.Show("写锁错误，请输入有效的授权码，并点击“确定”按钮。错误码：" + value.ToString() + StringTable.StringLookup.GetString(41450), "提示",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        WinFormsMessageBox.Show("授权成功，谢谢使用。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        // Re-reads the lock state so the newly written code takes effect without a
                        // restart.
                        StartupProgram.RefreshLockState(false, false);
                    }
                }
            }
        }

        /// <summary>
        /// 授权码是否有效
        /// </summary>
        /// <param name="key">授权码</param>
        /// <returns>是否有效</returns>
        bool IsLockValidate(string key)
        {
            // The required length depends on the software version: 5 characters when IntSoft is 1,
            // otherwise 6. For example, with IntSoft 1, "123456" fails on length, while "12a45"
            // passes the length check but fails on 'a'.
            int iChangdu = 0;
            if (GlobalZaoJia.gSet.Version.IntSoft == 1)
            {
                iChangdu = 5;
            }
            else
            {
                iChangdu = 6;
            }
            if (key.Length != iChangdu)
            {
                return false;
            }
            // Each single-character piece taken by Mid must be one of the ten digits 0–9. Any
            // other character returns false at once, so only all-digit strings of the exact length
            // are accepted.
            for (int i = 0; i < key.Length; i++)
            {
                string strvalue = key.Mid(i, 1);
                switch (strvalue)
                {
                    case "0":
                        break;
                    case "1":
                        break;
                    case "3":
                        break;
                    case "4":
                        break;
                    case "7":
                        break;
                    case "8":
                        break;
                    case "2":
                        break;
                    case "5":
                        break;
                    case "6":
                        break;
                    case "9":
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 询问是否恢复备份数据
        /// </summary>
        void ConfirmClearPassword()
        {
            // Without an active project, only a notice is shown.
            if (GlobalZaoJia.gActiveXm == null)
            {
                WinFormsMessageBox.Show("请先打开工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                string strPwd = GlobalZaoJia.gActiveXm.m_fileinfo.Pwd;
                // The Yes/No question appears only when the active project's file info holds a
                // non-blank Pwd. Answering No returns at once.
                if (!string.IsNullOrWhiteSpace(strPwd))
                {
                    if (WinFormsMessageBox.Show("提示:是否恢复备份数据？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 打开备份文件
        /// </summary>
        void ImportBackup()
        {
            using (frmImportBackup dlgProPath = new frmImportBackup(this))
            {
                dlgProPath.Owner = this;
                dlgProPath.ShowDialog();
                // Only the path left in m_strFilePath decides whether a file is opened; the
                // dialog's return value is not checked.
                if (!string.IsNullOrEmpty(dlgProPath.m_strFilePath))
                {
                    OpenFile(dlgProPath.m_strFilePath);
                }
            }
        }

        /// <summary>
        /// 新建单位工程
        /// </summary>
        public void NewDw()
        {
            // The dialog creates a new project in memory. It is saved and then reopened only if
            // the user confirmed and at least one entry exists in ListXmpro.
            NewXm dlgFrm = new NewXm(null, null, true);
            dlgFrm.Owner = this;
            dlgFrm.ShowDialog();
            if (dlgFrm.isConfirmed && dlgFrm.xmproject != null && dlgFrm.xmproject.ListXmpro.Count > 0)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // Suggests the project name without its extension. The filter and extension come
                // from the configured project file extension.
                dialog.FileName = IOPath.GetFileNameWithoutExtension(dlgFrm.xmproject.m_name);
                dialog.InitialDirectory = GcFuctionHelper.GetSystemSavePath();
                dialog.Filter = @"工程文件(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "";
                dialog.DefaultExt = @".+"  + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + "";
                dialog.RestoreDirectory = true;
                DialogResult res = dialog.ShowDialog();
                if (res == DialogResult.OK && dialog.FileName != "")
                {
                    // A failed save shows a warning and stops, so a file that was never written is
                    // not opened.
                    if (!SaveFile(dialog.FileName, dlgFrm.xmproject))
                    {
                        ExpMessageBox.Show(null, "抱歉，本次保存文件失败，请注意及时保存！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    if (!string.IsNullOrEmpty(dialog.FileName))
                    {
                        OpenFile(dialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// 新建项目
        /// </summary>
        public void NewXm()
        {
        }

        /// <summary>
        /// 打开“工程账户”
        /// </summary>
        void OpenCloudSave()
        {
            string strCloudUse = "";
            // The lock must be present at all; the displayed lock number from GetShowDogNum then
            // decides whether cloud upload is allowed.
            if (StartupProgram.LockNames.Any())
            {
                strCloudUse = GcFuctionHelper.GetShowDogNum;
            }
            else
            {
                WinFormsMessageBox.Show("该锁不可用，请使用官方原装锁。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Lock numbers "0" and "1" are refused for cloud upload. Any other value opens the
            // dialog modally for the active project.
            if (strCloudUse == "0" || strCloudUse == "1")
            {
                WinFormsMessageBox.Show("云平台上传功能不可用，请使用标准锁或加密卡。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using (frmCloudSave frm = new frmCloudSave(this, GlobalZaoJia.gActiveXm))
            {
                frm.Owner = this;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// 内存清理
        /// </summary>
        void ReleaseMemory()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                WinFormsMessageBox.Show("请先打开工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                //如果存在编辑态的FlexGrid，则提交当前操作，结束编辑态
                if (GlobalZaoJia.ActiveFlexGrid != null)
                {
                    // Commits any cell still being edited in the active grid, so the pending value
                    // is not lost when memory is released.
                    GlobalZaoJia.ActiveFlexGrid.FinishEditing();
                }
                GcFuctionHelper.ReleaseMemory(false);
            }
        }

        /// <summary>
        /// 打开核查界面
        /// </summary>
        void OpenBphCheck()
        {
            if (GlobalZaoJia.gActiveXm == null)
            {
                WinFormsMessageBox.Show("请先打开工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Every unit in the active project must have a Soft value equal to the running
            // software's IntSoft. One mismatching unit blocks the check.
            if (GlobalZaoJia.gActiveXm.ListXmpro.Any(it => it.m_fileinfo.Soft != GlobalZaoJia.gSet.Version.IntSoft))
            {
                WinFormsMessageBox.Show("请打开北极星工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Two separate lookups must both succeed: one unit with m_type 1 and one unit with
            // m_index 1. They need not be the same unit.
            var bph = GlobalZaoJia.gActiveXm.ListXmpro.FirstOrDefault(it => it.m_type == 1);
            if (bph == null)
            {
                WinFormsMessageBox.Show("请创建北极星工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            bph = GlobalZaoJia.gActiveXm.ListXmpro.FirstOrDefault(it => it.m_index == 1);
            if (bph == null)
            {
                WinFormsMessageBox.Show("未设置北极星工程单位工程信息。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The check form needs the project's page as a Frm2018Document. Any other page type
            // makes the method return without a message.
            var expFrmView = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
            if (expFrmView == null) return;

            frmCheckBphBj frm = new frmCheckBphBj(GlobalZaoJia.gActiveXm, expFrmView);
            frm.Owner = this;
            frm.ShowDialog();
        }

        /// <summary>
        /// 打开工程核查
        /// </summary>
        void OpenProjectCheck(int type = 1)
        {
            //判断是否存在工程
            if (GlobalZaoJia.gActiveXm == null)
            {
                WinFormsMessageBox.Show("请先打开工程。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // After the project check, type 1 returns without opening anything. Any other type
            // opens the check view non-modally with mode 2, so the user can keep working in the
            // main window.
            if (type == 1)
            {
                return;
            }
            else
            {
                frmCheckGcView frm = new frmCheckGcView(GlobalZaoJia.gActiveXm, 2, false);
                frm.Owner = this;
                frm.Show();
            }
        }

        /// <summary>
        /// 切换快捷菜单显示
        /// </summary>
        void ToggleShortcutPanel()
        {
            // Delegates through RunShortcutToggle to BuildShortcutPanel, which flips the side
            // dock's visibility.
            RunShortcutToggle();
        }

        /// <summary>
        /// 切换快捷菜单显示
        /// </summary>
        void RunShortcutToggle()
        {
            BuildShortcutPanel();
        }

        /// <summary>
        /// 打开钢筋统计
        /// </summary>
        void OpenRegisteredExe()
        {
            //提示，您是否需要「更新」？
            WinFormsMessageBox.Show("您是否需要「更新」最新版钢筋工具？", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            RegEditHelper styleProcessor = new RegEditHelper("BeldeDorGCGJSetting");
            // The stored path is joined directly to the executable name, so it must end with a
            // directory separator for the File.Exists test to find the tool.
            string strFilePath = styleProcessor.GetRegistData_User("FilePath");
            //直接启动钢筋工具
            if (!string.IsNullOrEmpty(strFilePath) && File.Exists(strFilePath + "钢筋统计.exe"))
            {
                OpenExe(strFilePath + "钢筋统计.exe");
            }
            else
            {
                WinFormsMessageBox.Show("请到官网下载钢筋工具。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // When the tool is missing, a download page chosen by IntSoft is opened in the
                // default browser.
                if (GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    Process.Start("http://www.zaojia.cn/index.php?m=home&a=shopdetail&id=1245");
                }
                else
                {
                    Process.Start("http://www.zaojia.cn/index.php?m=home&a=shopdetail&id=1246");
                }
            }
        }

        /// <summary>
        /// ToolBar显示
        /// </summary>
        void BuildShortcutPanel()
        {
            // Each call flips SideDock visibility. The toolbar is created lazily the first time
            // the dock is shown and reused after that.
            bool bol = !SideDock.Visible;
            if (bol)
            {
                if (MainToolBar == null)
                {
                    MainToolBar = new C1.Win.C1Command.C1ToolBar();
                    MainToolBar.Text = "快捷菜单";
                    MainToolBar.MaximumSize = new System.Drawing.Size(300, 400);
                    MainToolBar.MinimumSize = new System.Drawing.Size(300, 250);
                    // A right-click on the toolbar calls this method again. Because the dock is
                    // visible at that moment, this hides it.
                    MainToolBar.MouseClick += (sender, e) =>
                    {
                        if (e.Button == MouseButtons.Right)
                        {
                            BuildShortcutPanel();
                        }
                    };
                    SideDock.Controls.Add(MainToolBar);

                    string strValue = "广联达-算量系统|广联达-钢筋抽样计算 2008|广联达-钢筋抽样计算 2010|";
                    strValue += "上网查定额价|造价网官网|北极星技术支持网|截图HTML|截图JPG|鲁班-BIM算量|网上电子交易";
                    // The split yields 10 captions, and the two CAD entries bring the toolbar to
                    // 12 buttons. Each caption is also the text that gets pasted.
                    foreach (string strname in strValue.Split('|'))
                    {
                        AddShortcutCommand(MainToolBar, strname);
                    }

                    AddShortcutCommand(MainToolBar, "CAD看图");
                    AddShortcutCommand(MainToolBar, "Auto CAD");
                    SetOneMainStyleChanged();
                    // The temporary size limits (300 wide, 250–400 high) fix the toolbar's size
                    // while it is docked or floated at (300, 400). Afterwards the limits are
                    // widened so the user can resize it freely.
                    SideDock.DockOrFloatChild(MainToolBar, new Point(300, 400));
                    MainToolBar.MaximumSize = new System.Drawing.Size(2000, 2000);
                    MainToolBar.MinimumSize = new System.Drawing.Size(0, 0);
                }
            }
            this.SideDock.Visible = bol;
            if (MainToolBar != null)
            {
                // Keeps the toolbar's visibility in step with the dock, both when it was just
                // created and when it already existed.
                MainToolBar.Visible = SideDock.Visible;
            }
        }

        /// <summary>
        /// 添加菜单
        /// </summary>
        /// <param name="tempbar"></param>
        /// <param name="caption"></param>
        void AddShortcutCommand(C1.Win.C1Command.C1ToolBar tempbar, string caption)
        {
            C1.Win.C1Command.C1CommandLink tempLink = new C1.Win.C1Command.C1CommandLink();
            C1.Win.C1Command.C1Command tempCommand = new C1.Win.C1Command.C1Command();
            tempCommand.Text = caption;
            tempbar.CommandLinks.Add(tempLink);
            tempLink.Command = tempCommand;
            tempLink.ButtonLook = ButtonLookFlags.Text;
            // Clicking a button puts its caption on the clipboard, then simulates Ctrl down, V
            // down, V up and Ctrl up. In keybd_event, flag 2 means key-up, so the caption is
            // pasted into whatever control has keyboard focus.
            tempCommand.Click += (c, b) =>
            {
                var hWnd = new IntPtr(DllAPIHelp.GetFocus());
                string name = (c as C1.Win.C1Command.C1Command).Text;
                System.Windows.Forms.Clipboard.SetDataObject(name);
                InterAction.keybd_event((byte)Keys.ControlKey, 0, 0, 0);
                InterAction.keybd_event((byte)Keys.V, 0, 0, 0);
                InterAction.keybd_event((byte)Keys.V, 0, 2, 0);
                InterAction.keybd_event((byte)Keys.ControlKey, 0, 2, 0);
            };
        }

        /// <summary>
        /// 功能区设置
        /// </summary>
        void ApplyQatSettings()
        {
            //快速访问栏
            this.mainRibbon.Qat.BelowRibbon = StartupProgram.AppSettings.QatBelowRibbon;
            // The handler is attached after the stored position is applied, so that first
            // assignment never reaches OnQatBelowRibbonChanged. Each call adds another
            // subscription, so this should run only once per form.
            this.mainRibbon.Qat.PositionChanged += OnQatBelowRibbonChanged;
        }

        /// <summary>
        /// 功能区是否折叠
        /// </summary>
        void ApplyRibbonMinimized()
        {
            this.mainRibbon.Minimized = StartupProgram.AppSettings.MinimiseRibbon;
            // As with the quick access toolbar, the handler is attached only after the saved
            // minimized state is applied. Calling this method twice would add a second
            // subscription.
            this.mainRibbon.MinimizedChanged += OnMinimizedChanged;
        }

        /// <summary>
        /// 构建工程菜单
        /// </summary>
        void RebuildProjectMenus()
        {
            try
            {
                // All open main windows are updated, not just this one, so every window shows the
                // same project list.
                List<FrmMain> lstExpFrm = Application.OpenForms.OfType<FrmMain>().ToList();
                foreach (var frm in lstExpFrm)
                {
                    // In the first pass, every window's menu is cleared and enabled only while the
                    // global project list LstXm is non-empty.
                    frm.ReportMenu.Enabled = GlobalZaoJia.LstXm.Count != 0;
                    frm.ReportMenu.Items.Clear();
                }
                foreach (var frm1 in lstExpFrm)
                {
                    // Each window that holds a project adds one toggle button to every window's
                    // menu. With three windows that each hold a project, every menu ends up with
                    // three buttons. A button is pressed when its project equals the active
                    // project.
                    if (frm1.m_xmpro != null)
                    {
                        foreach (var frm in lstExpFrm)
                        {
                            RibbonToggleButton cmd1 = new RibbonToggleButton();
                            cmd1.Text = frm1.m_xmpro.m_path;
                            // The project path is stored in Tag; OnProjectMenuItemClick reads it
                            // back to find the window to activate.
                            cmd1.Tag = frm1.m_xmpro.m_path;
                            if (GlobalZaoJia.gActiveXm != null &&
                                GlobalZaoJia.gActiveXm.Equals(frm1.m_xmpro))
                            {
                                cmd1.Pressed = true;
                            }
                            cmd1.Click += OnProjectMenuItemClick;
                            frm.ReportMenu.Items.Add(cmd1);
                        }
                    }
                }
                lstExpFrm = null;
            }
            catch (Exception ex)
            {
                // Any failure is only logged with its message and not rethrown, so a menu may be
                // left partly built.
                GlobalZaoJia.WriteLog("构建工程菜单出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 打开工程菜单
        /// </summary>
        void OnProjectMenuItemClick(object sender, EventArgs e)
        {
            // The Tag set in RebuildProjectMenus holds the project path, which selects the window
            // to bring forward.
            ActivateExistingWindow((sender as RibbonToggleButton).Tag as string);
        }
    }

}
