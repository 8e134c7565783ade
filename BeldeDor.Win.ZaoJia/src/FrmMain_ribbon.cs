/*
 * Ribbon-side handlers for the main window. They build the theme menu and apply a chosen theme to
 * this and other open main windows, arrange all open main windows, and push setting changes to
 * open document and main forms. They also open dialogs, launch external executables, and forward
 * ribbon commands to the active project's document form. A theme choice flows from a menu button
 * through ThemeApplier into ApplyTheme, which stores it in the shared AppSettings and then
 * refreshes ribbon styling and the pressed state of the theme buttons. Commands that act on the
 * current document reach it through GlobalZaoJia.gActiveXm.m_dwgcpage. External tools are resolved
 * against DirHelper folders and started through OpenExe, which skips files that do not exist.
 */
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using C1.Win.C1Themes;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PS = Launcher.StartupProgram;



namespace BeldeDor.Win.ZaoJia
{
	public partial class FrmMain : C1RibbonForm
	{
		/// <summary>
		/// Rebuilds the theme drop-down from scratch, so calling it again does not duplicate
		/// buttons. Only themes reported by the controller that also appear in the configured
		/// VisualStyleList get a button. The saved C1VisualStyle is then applied with b false, so
		/// other main windows are not restyled. Any exception is logged, not shown.
		/// </summary>
		private void LoadThemeMenu()
		{
			try
			{
				((RibbonDropDownBase)this.LanguageMenu).Items.Clear();
				string[] themes = C1ThemeController.GetThemes();
				string[] array = themes;
				for (int j = 0; j < array.Length; j++)
				{
					// Each button gets its own ThemeApplier holding the theme name, so the click
					// handler knows which theme to apply without inspecting the sender.
					var applier = new ThemeApplier();
					applier.Owner = this;
					applier.theme = array[j];

                    if (!PS.AppSettings.VisualStyleList.Contains(applier.theme)) continue;

					RibbonToggleButton ribbonBtnTheme = new RibbonToggleButton();
					ribbonBtnTheme.Text = applier.theme;
					// Tag carries the theme name that UpdateThemeState compares against to decide
					// which button appears pressed.
					ribbonBtnTheme.Tag = applier.theme;
					ribbonBtnTheme.Click += applier.ApplyTheme;
					((RibbonDropDownBase)this.LanguageMenu).Items.Add(ribbonBtnTheme);
				}
				C1ThemeController.ApplicationTheme = PS.AppSettings.C1VisualStyle;
				this.ApplyTheme(C1ThemeController.ApplicationTheme, false);
			}
			catch (Exception ex)
			{
				GlobalZaoJia.WriteLog("窗体初始化错误!" + ex.Message);
			}
		}

		/// <summary>
		/// Sets the application-wide theme, persists it to AppSettings.C1VisualStyle and restyles
		/// this window. With b true, every other open FrmMain is restyled as well. Failures are
		/// only logged.
		/// </summary>
		private void ApplyTheme(string str, bool b = false)
		{
			try
			{
				C1ThemeController.ApplicationTheme = str;
                PS.AppSettings.C1VisualStyle = str;

				this.SetOneMainStyleChanged();
				if (b)
				{
					// ToList takes a fixed copy of the open main forms before the loop walks them.
					foreach (FrmMain frmMain in Application.OpenForms.OfType<FrmMain>().ToList<FrmMain>())
					{
						if (!frmMain.Equals(this))
						{
							frmMain.SetOneMainStyleChanged();
						}
					}
				}
			}
			catch (Exception ex)
			{
				GlobalZaoJia.WriteLog("主窗体风格改变错误!" + ex.Message);
			}
		}

		/// <summary>
		/// Restyles the ribbon through OperateView, then syncs the theme buttons and tab size to
		/// the current application theme. It is public so ApplyTheme can refresh other main windows
		/// the same way.
		/// </summary>
		public void SetOneMainStyleChanged()
		{
			OperateView.RibbonStyleChanged(this);
			this.UpdateThemeState(C1ThemeController.ApplicationTheme);
		}

		private void UpdateThemeState(string str)
		{
			// Every menu item is cast to RibbonToggleButton, so the menu may hold only such
			// buttons. Only buttons whose Tag text equals str end up pressed; all others are
			// released.
			foreach (RibbonToggleButton ribbonToggleButton in ((RibbonDropDownBase)this.LanguageMenu).Items)
			{
				ribbonToggleButton.Pressed = false;
				if (ribbonToggleButton.Tag.ToString() == str)
				{
					ribbonToggleButton.Pressed = true;
				}
			}
			// When DPI is not handled by the normal setting, the tab size is scaled by hand. For
			// example, dpiX 1.5 and dpiY 1.25 turn the base 200 by 24 into 300 by 30.
			if (!OperateView.m_IsNormalSetDPI)
			{
				float dpiX = OperateView.GetDpiX();
				float dpiY = OperateView.GetDpiY();
				this.WindowTabs.ItemSize = new Size((int)(200f * dpiX), (int)(24f * dpiY));
				return;
			}
			this.WindowTabs.ItemSize = new Size(200, 24);
		}

		/// <summary>
		/// Applies one kind of changed setting to the open forms. Value 1 refreshes fonts on each
		/// document form, 2 re-docks the command panel of each main window, and 3 reloads each
		/// document form; any other value does nothing.
		/// </summary>
		public void SettingChanged(int intlx)
		{
			if (intlx == 1)
			{
				foreach (Frm2018Document frm2018Document in Application.OpenForms.OfType<Frm2018Document>().ToList<Frm2018Document>())
				{
					OperateView.SetFormControlsFont(frm2018Document);
				}
			}
			if (intlx == 2)
			{
				foreach (FrmMain frmMain in Application.OpenForms.OfType<FrmMain>().ToList<FrmMain>())
				{
					frmMain.C1DockChanged();
				}
			}
			if (intlx == 3)
			{
				using (List<Frm2018Document>.Enumerator enumerator3 = Application.OpenForms.OfType<Frm2018Document>().ToList<Frm2018Document>().GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						enumerator3.Current.LoadFormGc();
					}
				}
			}
		}

		/// <summary>
		/// Docks the command panel to the left or right according to the user's IsProjectDockLeft
		/// setting.
		/// </summary>
		public void C1DockChanged()
		{
			if (GlobalZaoJia.gSet.UserDef.Basic.IsProjectDockLeft)
			{
				this.CommandDock.Dock = DockStyle.Left;
				return;
			}
			this.CommandDock.Dock = DockStyle.Right;
		}

		/// <summary>
		/// Arranges all open main windows inside the working area. Mode 1 stacks them in full-width
		/// rows, 2 places them side by side in full-height columns, and 3 cascades them. Each
		/// window is set to Normal first so its bounds can be changed.
		/// </summary>
		public void SetWindow(int intlx)
		{
			int width = SystemInformation.WorkingArea.Width;
			int height = SystemInformation.WorkingArea.Height;
			List<FrmMain> list = Application.OpenForms.OfType<FrmMain>().ToList<FrmMain>();
			if (intlx == 1)
			{
				// Integer division: a 1000-pixel-high area with three windows gives rows of 333 at
				// tops 0, 333 and 666.
				int rowHeight = height / list.Count<FrmMain>();
				int top = 0;
				int left = 0;
				using (List<FrmMain>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FrmMain frmMain = enumerator.Current;
						frmMain.WindowState = FormWindowState.Normal;
						frmMain.Top = top;
						top += rowHeight;
						frmMain.Height = rowHeight;
						frmMain.Left = left;
						frmMain.Width = width;
					}
				}
			}
			if (intlx == 2)
			{
				// A 1920-pixel-wide area with two windows gives columns 960 wide at lefts 0 and
				// 960.
				int colWidth = width / list.Count<FrmMain>();
				int top = 0;
				int left = 0;
				using (List<FrmMain>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FrmMain frmMain2 = enumerator.Current;
						frmMain2.WindowState = FormWindowState.Normal;
						frmMain2.Top = top;
						frmMain2.Height = height;
						frmMain2.Left = left;
						left += colWidth;
						frmMain2.Width = colWidth;
					}
				}
			}
			if (intlx == 3)
			{
				// Steps are capped at 30 pixels, so each window sits 30 down and 30 right of the
				// previous one. Each is sized to two thirds of the area; a 1920 by 1080 area gives
				// 1280 by 720.
				int topStep = (width < 30) ? width : 30;
				int leftStep = (height < 30) ? height : 30;
				int top = 0;
				int left = 0;
				using (List<FrmMain>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FrmMain frmMain3 = enumerator.Current;
						frmMain3.WindowState = FormWindowState.Normal;
						frmMain3.Top = top;
						top += topStep;
						frmMain3.Height = height * 2 / 3;
						frmMain3.Left = left;
						left += leftStep;
						frmMain3.Width = width * 2 / 3;
					}
				}
			}
		}

		public void BtnDisposeMemory()
		{
			GcFuctionHelper.ReleaseMemory(true);
		}

		/// <summary>
		/// Blanks the PWD, LastSN and Remember keys of the LoginInfo section in PreLogin.ini beside
		/// the executable. It then tells the user the change takes effect after exit.
		/// </summary>
		private void ResetOpenInfoConfig()
		{
			DllAPIHelp.WritePrivateProfileString("LoginInfo", "PWD", "", AppDomain.CurrentDomain.BaseDirectory + "PreLogin.ini");
			DllAPIHelp.WritePrivateProfileString("LoginInfo", "LastSN", "", AppDomain.CurrentDomain.BaseDirectory + "PreLogin.ini");
			DllAPIHelp.WritePrivateProfileString("LoginInfo", "Remember", "", AppDomain.CurrentDomain.BaseDirectory + "PreLogin.ini");
			MessageBox.Show("自动登录设置关闭成功(退出软件后生效)", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Stores the page-visibility choice and saves just that one setting. It then refreshes the
		/// pages of every open main window before updating this window's control state.
		/// </summary>
		public void SetPageShow(bool IsPageShow)
		{
			GlobalZaoJia.gSet.UserDef.Basic.IsPageShow = IsPageShow;
			Settings.getInstance().SaveConfigUserDefBasicSingle("IsPageShow");
			using (List<FrmMain>.Enumerator enumerator = Application.OpenForms.OfType<FrmMain>().ToList<FrmMain>().GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FrmMain frmMain = enumerator.Current;
					frmMain.RefreshMainPages(false);
				}
			}
			this.UpdateControlsState();
		}

		/// <summary>
		/// Opens the settings dialog modally, passing this window and intLx to its constructor, and
		/// disposes it after it closes.
		/// </summary>
		public void ShowSysSet(int intLx)
		{
			frmSettings obj = new frmSettings(this, intLx)
			{
				Owner = this
			};
			obj.ShowDialog();
			obj.Dispose();
		}

		private void ShowTechSupport()
		{
			using (frmJiShuZhiChi frmJiShuZhiChi = new frmJiShuZhiChi())
			{
				frmJiShuZhiChi.Owner = this;
				frmJiShuZhiChi.ShowDialog();
			}
		}

		/// <summary>
		/// Checks the preconditions in order: a downloaded signature name setting must be
		/// non-empty, and the remote status must be the one expected string. A "target is null"
		/// reply asks for the hardware lock, and any other reply is shown as is. Only after that
		/// are all other main windows closed, then this one, before the signature tool under
		/// RootDir is started.
		/// </summary>
		private void CheckLicenseAndRestart()
		{
			if (PS.DownloadText("SysSetting.both签名信息名称", null) == "")
			{
				MessageBox.Show("请联系管理员,在(系统设置)标签(两网签名设置),为软件两网签名功能配置企业基本信息", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			string text = PS.GetRemoteVersionStatus();
			if (text == "target is null")
			{
				MessageBox.Show("请插入加密锁", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			if (text != "jshiftilemanager")
			{
				MessageBox.Show(text, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			foreach (FrmMain frmMain in Application.OpenForms.OfType<FrmMain>())
			{
				if (!object.Equals(frmMain, this))
				{
					frmMain.CloseForm();
				}
			}
			this.CloseForm();
			this.OpenRootFileIfExists("两网界面同步工具逆向\\清单逆向工具项目一\\FilesBeldedor\\AutoJiaXinBoth.exe");
		}

		private void OpenRootProgram()
		{
			this.OpenRootFileIfExists("清单逆向工具项目二\\bin\\Debug\\ListGuiFanFZ.exe");
		}

		private void OpenCommonTool()
		{
			// The confirmation message appears whether or not OpenExe found the file, since
			// OpenExe returns without a message when the file is missing.
			string text = DirHelper.GongYongDir + "\\SoftQjConvert\\QjConverterTool.exe";
			this.OpenExe(text);
			MessageBox.Show("云工序已配套！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private void ShowAboutBox()
		{
			frmGuanYu frmGuanYu = new frmGuanYu(this);
			frmGuanYu.Owner = this;
			frmGuanYu.ShowDialog();
			frmGuanYu.Dispose();
		}

		/// <summary>
		/// Empty names are rejected and names containing FilesBeldedor are refused. Paths starting
		/// with two backslashes are started directly. Any other name is looked up in the example
		/// folder under DataDir, and the web help window opens when that file is absent.
		/// </summary>
		private void OpenHelpTarget(object obj)
		{
			if (obj == null || string.IsNullOrEmpty(obj.ToString()))
			{
				MessageBox.Show("计算项目文件名称为空！！！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			string text = string.Empty;
			text = obj.ToString();
			if (text.Contains("FilesBeldedor"))
			{
				MessageBox.Show("【FilesBeldedor】内的文件为不向用户提供的计算文件，将不会打开！！！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			if (text.StartsWith("\\\\"))
			{
				Process.Start(text);
				return;
			}
			string examplePath = string.Concat(new string[]
			{
				DirHelper.DataDir,
				"\\计算文件示例\\",
				text
			});
			if (!File.Exists(examplePath))
			{
				this.ShowWebHelp();
				return;
			}
			this.OpenExe(examplePath);
		}

		/// <summary>
		/// Starts the file through the shell only if it exists. A missing file is ignored, and a
		/// start failure is shown as the full exception text.
		/// </summary>
		public void OpenExe(string path)
		{
			try
			{
				if (!File.Exists(path))
				{
					return;
				}
				Process.Start(new ProcessStartInfo
				{
					FileName = path,
					Arguments = ""
				});
			}
			catch (Exception value)
			{
				MessageBox.Show(value.ToString());
			}
		}

		/// <summary>
		/// Resolves strExeName under the tool folder in RootDir; ipos 1 first shows a permission
		/// hint. A missing file ends the call without any message.
		/// </summary>
		private void OpenRootFile(string strExeName, int ipos = 0)
		{
			if (ipos == 1)
			{
				MessageBox.Show("如该工具处提示权限不足, 请先在当前计算文件界面,点【判断整体保护】！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			string text = DirHelper.RootDir + "\\清单逆向工具项目\\" + strExeName;
			if (!File.Exists(text))
			{
				return;
			}
			// For this tool, the interop DLL is copied into an Office folder chosen by OS bitness
			// and registered silently with the bundled regsvr32. Copy and registration failures
			// are swallowed, so the tool still starts.
			if (strExeName.Contains("批量公式还原工具"))
			{
				try
				{
					string environmentVariable = Environment.GetEnvironmentVariable("ProgramW6432");
					string officeDir = Environment.Is64BitOperatingSystem ? (environmentVariable + "\\Microsoft Office\\Office14") : (environmentVariable + "\\Microsoft Office\\Office12");
					try
					{
						File.Copy(DirHelper.GongYongDir + "\\Microsoft.Vbe.Interop.dll", officeDir + "\\Microsoft.Vbe.Interop.dll", true);
					}
					catch (Exception)
					{
					}
					string interopPath = officeDir + "\\Microsoft.Vbe.Interop.dll";
					Process.Start(DirHelper.GongYongDir + "\\regsvr32.exe", interopPath + " /s");
				}
				catch
				{
				}
			}
			this.OpenExe(text);
		}

		private void OpenRootFileIfExists(string strExeName)
		{
			// Unlike OpenRootFile, no separator or subfolder is added; strExeName is appended
			// straight to RootDir.
			string text = DirHelper.RootDir + strExeName;
			if (!File.Exists(text))
			{
				return;
			}
			this.OpenExe(text);
		}

		private void DoNothing()
		{
		}

		private void ShowCloudAccount()
		{
			// The account message appears only when an account name is set.
			if (!string.IsNullOrEmpty(GlobalZaoJia.g_QyCloud.Account))
			{
				MessageBox.Show("当前账号：" + GlobalZaoJia.g_QyCloud.Account + "为苏统云账号", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void ConfirmCloudLogout()
		{
			if (string.IsNullOrEmpty(GlobalZaoJia.g_QyCloud.Account))
			{
				return;
			}
			if (MessageBox.Show("是否退出当前苏统云账号？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
			}
		}

		public void ShowWebHelp()
		{
			frmSeeWebHelp frmSeeWebHelp = new frmSeeWebHelp();
			frmSeeWebHelp.Owner = this;
			frmSeeWebHelp.Show();
		}

		/// <summary>
		/// Resets the ribbon check boxes to fixed defaults and re-checks chbtn1 when the active
		/// document has m_IsHideZbrgcysj set. It then refreshes the project label from that
		/// document, which stays null when there is no active document form.
		/// </summary>
		public void InitXmproOpenInfo()
		{
			this.chbtn1.Checked = false;
			this.BackupCheck.Checked = false;
			this.SpellCheck.Checked = false;
			this.ShowStatusCheck.Checked = false;
			this.ConfirmExitCheck.Checked = false;
			this.CompactModeCheck.Checked = false;
			this.DebugCheck.Checked = false;
			this.ThemeLightCheck.Checked = false;
			this.ThemeDarkCheck.Checked = false;
			this.ThemeBlueCheck.Checked = false;
			this.ThemeGreenCheck.Checked = false;
			this.ThemeGrayCheck.Checked = true;
			this.ThemeClassicCheck.Checked = true;
			this.EnglishCheck.Checked = false;
			this.LargeIconsCheck.Checked = true;
			this.ShowRulerCheck.Checked = false;
			Frm2018Document frm2018Document = null;
			if (GlobalZaoJia.gActiveXm != null)
			{
				frm2018Document = (GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document);
				if (frm2018Document != null && frm2018Document.m_IsHideZbrgcysj)
				{
					this.HideZbrgcysj();
				}
			}
			this.InitialDwgcComb(frm2018Document);
		}

		public void InitialDwgcComb(Frm2018Document gcDocuemnt)
		{
			// The label restarts from the empty placeholder on each call, and the located
			// project's Mc is appended only when the document has one.
			this.OptionLabel1.Text = "当前定位工程：<空>";
			this.OptionLabel1.ToolTip = this.OptionLabel1.Text;
			if (gcDocuemnt == null)
			{
				return;
			}
			if (gcDocuemnt.m_dwgcCz != null)
			{
				this.OptionLabel1.Text += gcDocuemnt.m_dwgcCz.Mc;
				this.OptionLabel1.ToolTip = this.OptionLabel1.Text;
			}
		}

		/// <summary>
		/// This and the following commands forward to the active project's document form. They do
		/// nothing when there is no active project or its page is not a Frm2018Document.
		/// </summary>
		private void ExportActiveExcel(int m_ExpFMode)
		{
			if (GlobalZaoJia.gActiveXm == null)
			{
				return;
			}
			Frm2018Document frm2018Document = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
			if (frm2018Document == null)
			{
				return;
			}
			frm2018Document.ExportExcel(m_ExpFMode);
		}

		private void MoveActiveUp()
		{
			if (GlobalZaoJia.gActiveXm == null)
			{
				return;
			}
			Frm2018Document frm2018Document = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
			if (frm2018Document == null)
			{
				return;
			}
			frm2018Document.butUp_Click();
		}

		private void RefreshActiveFilter()
		{
			if (GlobalZaoJia.gActiveXm == null)
			{
				return;
			}
			Frm2018Document frm2018Document = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
			if (frm2018Document == null)
			{
				return;
			}
			frm2018Document.ShuaXuanFbfx();
		}

		private void ShowAllActive()
		{
			if (GlobalZaoJia.gActiveXm == null)
			{
				return;
			}
			Frm2018Document frm2018Document = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
			if (frm2018Document == null)
			{
				return;
			}
			// The EnglishCheck state is copied into m_IsShowDe before all items are shown.
			frm2018Document.m_IsShowDe = this.EnglishCheck.Checked;
			frm2018Document.ShowAllFbfx();
		}

		private void SetActiveGcmcSort()
		{
			if (GlobalZaoJia.gActiveXm == null)
			{
				return;
			}
			Frm2018Document frm2018Document = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
			if (frm2018Document == null)
			{
				return;
			}
			// LargeIconsCheck chooses the argument: 1 when checked, 2 otherwise.
			if (this.LargeIconsCheck.Checked)
			{
				frm2018Document.radGcmc_Click(1);
				return;
			}
			frm2018Document.radGcmc_Click(2);
		}

		/// <summary>
		/// Only checks chbtn1; InitXmproOpenInfo calls this when the active document has
		/// m_IsHideZbrgcysj set.
		/// </summary>
		public void HideZbrgcysj()
		{
			this.chbtn1.Checked = true;
		}

		/// <summary>
		/// Hands the string built by GetListStr to the active document's HideXmlx.
		/// </summary>
		public void HideFlexGridCols()
		{
			if (GlobalZaoJia.gActiveXm == null)
			{
				return;
			}
			Frm2018Document frm2018Document = GlobalZaoJia.gActiveXm.m_dwgcpage as Frm2018Document;
			if (frm2018Document == null)
			{
				return;
			}
			frm2018Document.HideXmlx(this.GetListStr());
		}
	}
}
