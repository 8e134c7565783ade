/*
 * Handles the closing of project document windows and keeps the main window's command buttons,
 * status bar and undo state in step with the active project and unit. Closing happens in two
 * steps. The closing handler commits edits, recalculates and asks whether to save, and can cancel
 * the close. The closed handler then drops the project from GlobalZaoJia.LstXm and refreshes undo,
 * status and buttons. EnableAllButtons, UpdateStatusPane and the undo setter all read
 * GlobalZaoJia.gActiveXm and its gActiveDwgc.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Gcxx;
using ValueConverters;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
	public partial class MainWindowViewModel : ModelBase
	{
		/// <summary>
		/// First enables every listed command, then disables some by state, with three outcomes. No
		/// active project disables them all. A project without an active unit disables the
		/// unit-level commands but keeps saving, printing and btnXmCal. A project with an active
		/// unit enables everything except btnXmCal. A button added to the enable list must also go
		/// into the matching disable lists, or it stays enabled with no project open.
		/// </summary>
		private void EnableAllButtons()
		{
			mainWindowView.btnSaveAllFile.IsEnabled = true;
			mainWindowView.btnSaveAs.IsEnabled = true;
			mainWindowView.btnSaveFile.IsEnabled = true;
			mainWindowView.btnPrint.IsEnabled = true;
			mainWindowView.btnSetPassword.IsEnabled = true;
			mainWindowView.Save.IsEnabled = true;
			mainWindowView.SaveAll.IsEnabled = true;
			mainWindowView.SaveAs.IsEnabled = true;
			mainWindowView.QtPrint.IsEnabled = true;
			mainWindowView.QtSave.IsEnabled = true;
			mainWindowView.QtCalAll.IsEnabled = true;
			mainWindowView.SetPwd.IsEnabled = true;
			mainWindowView.PrintRpt.IsEnabled = true;
			mainWindowView.btnReceiveExcelFxb.IsEnabled = true;
			mainWindowView.btnReceiveExcelQd.IsEnabled = true;
			mainWindowView.btnCal.IsEnabled = true;
			mainWindowView.btnXmCal.IsEnabled = true;
			mainWindowView.btnComKZJXM.IsEnabled = true;
			mainWindowView.btnComKZJDWGC.IsEnabled = true;
			mainWindowView.btnInputXxj.IsEnabled = true;
			mainWindowView.btnInputZcDj.IsEnabled = true;
			mainWindowView.btnHLXF.IsEnabled = true;
			mainWindowView.btnPLHS.IsEnabled = true;
			mainWindowView.btnTZZJ.IsEnabled = true;
			mainWindowView.btnReQdtz.IsEnabled = true;
			mainWindowView.btnDXJX.IsEnabled = true;
			mainWindowView.btnSPT.IsEnabled = true;
			mainWindowView.btnKBCF.IsEnabled = true;
			mainWindowView.btnYBSJ.IsEnabled = true;
			mainWindowView.BtnDlfpx.IsEnabled = true;
			mainWindowView.Btndebhth.IsEnabled = true;
			mainWindowView.BtnJcjss.IsEnabled = true;
			mainWindowView.btnGshgcl.IsEnabled = true;
			mainWindowView.btnGcPlhs.IsEnabled = true;
			mainWindowView.ppbtnMccl.IsEnabled = true;
			mainWindowView.btnQdtzGetZmmc.IsEnabled = true;
			mainWindowView.btnqdtzgl.IsEnabled = true;
			mainWindowView.btnderggl.IsEnabled = true;
			mainWindowView.btndeclgl.IsEnabled = true;
			mainWindowView.btndejxgl.IsEnabled = true;
			mainWindowView.btnclmcgl.IsEnabled = true;
			if (GlobalZaoJia.gActiveXm == null)
			{
				mainWindowView.btnSaveAllFile.IsEnabled = false;
				mainWindowView.btnSaveAs.IsEnabled = false;
				mainWindowView.btnSaveFile.IsEnabled = false;
				mainWindowView.btnPrint.IsEnabled = false;
				mainWindowView.btnSetPassword.IsEnabled = false;
				mainWindowView.Save.IsEnabled = false;
				mainWindowView.SaveAll.IsEnabled = false;
				mainWindowView.SaveAs.IsEnabled = false;
				mainWindowView.QtPrint.IsEnabled = false;
				mainWindowView.QtSave.IsEnabled = false;
				mainWindowView.QtCalAll.IsEnabled = false;
				mainWindowView.SetPwd.IsEnabled = false;
				mainWindowView.PrintRpt.IsEnabled = false;
				mainWindowView.btnReceiveExcelFxb.IsEnabled = false;
				mainWindowView.btnReceiveExcelQd.IsEnabled = false;
				mainWindowView.btnCal.IsEnabled = false;
				mainWindowView.btnXmCal.IsEnabled = false;
				mainWindowView.btnComKZJXM.IsEnabled = false;
				mainWindowView.btnComKZJDWGC.IsEnabled = false;
				mainWindowView.btnInputXxj.IsEnabled = false;
				mainWindowView.btnInputZcDj.IsEnabled = false;
				mainWindowView.btnHLXF.IsEnabled = false;
				mainWindowView.btnPLHS.IsEnabled = false;
				mainWindowView.btnTZZJ.IsEnabled = false;
				mainWindowView.btnReQdtz.IsEnabled = false;
				mainWindowView.btnDXJX.IsEnabled = false;
				mainWindowView.btnSPT.IsEnabled = false;
				mainWindowView.btnKBCF.IsEnabled = false;
				mainWindowView.btnYBSJ.IsEnabled = false;
				mainWindowView.BtnDlfpx.IsEnabled = false;
				mainWindowView.Btndebhth.IsEnabled = false;
				mainWindowView.BtnJcjss.IsEnabled = false;
				mainWindowView.btnGshgcl.IsEnabled = false;
				mainWindowView.btnGcPlhs.IsEnabled = false;
				mainWindowView.btnQdtzGetZmmc.IsEnabled = false;
				mainWindowView.ppbtnMccl.IsEnabled = false;
				mainWindowView.btnqdtzgl.IsEnabled = false;
				mainWindowView.btnderggl.IsEnabled = false;
				mainWindowView.btndeclgl.IsEnabled = false;
				mainWindowView.btndejxgl.IsEnabled = false;
				mainWindowView.btnclmcgl.IsEnabled = false;
			}
			else
			{
				if (GlobalZaoJia.gActiveXm.gActiveDwgc == null)
				{
					mainWindowView.btnReceiveExcelQd.IsEnabled = false;
					mainWindowView.btnReceiveExcelFxb.IsEnabled = false;
					mainWindowView.btnCal.IsEnabled = false;
					mainWindowView.QtCalAll.IsEnabled = false;
					mainWindowView.btnComKZJDWGC.IsEnabled = false;
					mainWindowView.btnDXJX.IsEnabled = false;
					mainWindowView.btnSPT.IsEnabled = false;
					mainWindowView.btnKBCF.IsEnabled = false;
					mainWindowView.btnYBSJ.IsEnabled = false;
					mainWindowView.BtnDlfpx.IsEnabled = false;
					mainWindowView.Btndebhth.IsEnabled = false;
					mainWindowView.BtnJcjss.IsEnabled = false;
					mainWindowView.btnGshgcl.IsEnabled = false;
					mainWindowView.btnGcPlhs.IsEnabled = false;
					mainWindowView.btnQdtzGetZmmc.IsEnabled = false;
					mainWindowView.ppbtnMccl.IsEnabled = false;
					mainWindowView.btnqdtzgl.IsEnabled = false;
					mainWindowView.btnderggl.IsEnabled = false;
					mainWindowView.btndeclgl.IsEnabled = false;
					mainWindowView.btndejxgl.IsEnabled = false;
					mainWindowView.btnclmcgl.IsEnabled = false;
				}
				else
				{
					mainWindowView.btnXmCal.IsEnabled = false;
				}
			}
		}

		/// <summary>
		/// Points the status labels at project data through one-way bindings, so they follow later
		/// property changes. Each binding has a fixed Source, so this must be called again whenever
		/// the active project or unit changes.
		/// </summary>
		public void UpdateStatusPane()
		{
			XmProject_Data gActiveXm = GlobalZaoJia.gActiveXm;
			Binding bindingXmMc = new Binding("gXmMingCheng");
			Binding bindingGcZj = new Binding("m_gcZongJia");
			Binding bindingCzzt = new Binding("OperationStatus");
			// These two labels show converter output from JSFFConverter and SgwjTextConverter, not
			// the raw property values.
			Binding bindingJsff = new Binding("gActiveJsff") { Converter = new JSFFConverter() };
			Binding bindingzzs = new Binding("gActiveGc") { Converter = new SgwjTextConverter() };
			bindingXmMc.Mode = BindingMode.OneWay;
			bindingGcZj.Mode = BindingMode.OneWay;
			bindingCzzt.Mode = BindingMode.OneWay;
			bindingJsff.Mode = BindingMode.OneWay;
			bindingzzs.Mode = BindingMode.OneWay;

			// With no project, the labels are set to empty text.
			if (gActiveXm == null)
			{
				mainWindowView.txtMc.Content = "";
				mainWindowView.txtMc.ToolTip = null;
				mainWindowView.txtCzzt.Content ="";
				mainWindowView.txtGCZJ.Content = ""; 
				mainWindowView.txtJSFF.Content = ""; 
				mainWindowView.txtZZS.Content = "";
			}
			else
			{
				// With a unit active, its name and total price are shown, while method, status and
				// the converted label come from gGcList[0], so the list must hold at least one
				// entry here.
				if (gActiveXm.gActiveDwgc != null)
				{
					bindingJsff.Source = gActiveXm.gGcList[0];
					bindingCzzt.Source = gActiveXm.gGcList[0];
					bindingGcZj.Source = gActiveXm.gActiveDwgc;
					bindingXmMc.Source = gActiveXm.gActiveDwgc;
					bindingzzs.Source = gActiveXm.gGcList[0];
				}
				else if (gActiveXm.gGcList.Count > 0)
				{
					// No unit is active, so every label binds to the first project entry; if
					// gGcList is also empty, the bindings below get no Source.
					bindingJsff.Source = gActiveXm.gGcList[0];
					bindingCzzt.Source = gActiveXm.gGcList[0];
					bindingGcZj.Source = gActiveXm.gGcList[0];
					bindingXmMc.Source = gActiveXm.gGcList[0];
					bindingzzs.Source = gActiveXm.gGcList[0];
				}
				// One binding feeds both the name label's content and its tooltip.
				mainWindowView.txtMc.SetBinding(ContentControl.ContentProperty, bindingXmMc);
				mainWindowView.txtMc.SetBinding(FrameworkElement.ToolTipProperty, bindingXmMc);
				mainWindowView.txtGCZJ.SetBinding(ContentControl.ContentProperty, bindingGcZj);
				mainWindowView.txtCzzt.SetBinding(ContentControl.ContentProperty, bindingCzzt);
				mainWindowView.txtJSFF.SetBinding(ContentControl.ContentProperty, bindingJsff);
				mainWindowView.txtZZS.SetBinding(ContentControl.ContentProperty, bindingzzs);
			}
		}

		/// <summary>
		/// Runs after a document window has closed; windows not hosting an XMPageView are ignored.
		/// The page view is captured before Content is cleared so GetXm can still reach its project
		/// below.
		/// </summary>
		private void OnDocumentWindowClosed(object sender, DockingWindowEventArgs e)
		{
			ContentControl contentControl = e.Window;
			if (!(contentControl.Content is XMPageView))
			{
				return;
			}
			XMPageView content = contentControl.Content as XMPageView;
			contentControl.Content = null;
			e.Window.Destroy(true);
			// The lists are cleared here because the undo setter leaves them untouched when no
			// unit is active.
			this.ListUndo = null;
			this.ListRedo = null;
			DockingWindow value = mainWindowView.dockSite.LastActiveDocument;
			if (value == null)
			{
				// The active project is cleared before redo and undo are assigned, so the undo
				// setter finds no unit and drops UndoRedoHistory; status pane and buttons then
				// fall to their empty state.
				GlobalZaoJia.gActiveXm = null;
				redo = false;
				this.undo = false;
				this.UpdateStatusPane();
				this.EnableAllButtons();
			}
			else
			{
				value.Activate();
			}

			XmProject_Data xm = content.GetXm();
			GlobalZaoJia.LstXm.Remove(xm);
			// Queued at Background priority so it runs after work already pending on the
			// dispatcher; the count is read only then, so a project opened meanwhile prevents the
			// release.
			mainWindowView.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
			{
				if (GlobalZaoJia.LstXm.Count == 0)
				{
					this.ClearMemory();
				}
			}));
			mainWindowView.ApplicationName = GlobalZaoJia.gSet.Version.Title;
			RebuildWindowMenus();
		}

		public void ClearMemory()
		{
			GcFuctionHelper.ReleaseMemory(false);
		}

		/// <summary>
		/// Runs before a document window closes; setting e.Cancel keeps it open. Only XMPageView
		/// windows are handled.
		/// </summary>
		private void OnDocumentWindowClosing(object sender, DockingWindowEventArgs e)
		{
			if (!(e.Window.Content is XMPageView)) return;
			// The window is activated first; everything after reads GlobalZaoJia.gActiveXm, not
			// the window's content.
			e.Window.Activate();
			// Open grid edits are committed so the recalculation and save below include them.
			if (GlobalZaoJia.ActiveFlexGrid != null)
			{
				GlobalZaoJia.ActiveFlexGrid.FinishEditing();
			}
			if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
			{
				GlobalZaoJia.ActivePropertyGrid.Focus();
				GlobalZaoJia.PropertyGridEditing = false;
			}
			// With no active project there is nothing to save and the close goes ahead.
			if (GlobalZaoJia.gActiveXm == null) return;
			// A unit file (IsXm false) that GetZjFile finds for its path is recalculated and has
			// ApplyQingdanAdjustment run before the prompt.
			if (!GlobalZaoJia.gActiveXm.IsXm && mainWindowView.vm.GetZjFile(GlobalZaoJia.gActiveXm.m_path) != null)
			{
				this.CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
				ApplyQingdanAdjustment();
			}
			GcOpenSave.WaitLoadData(GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
			// Yes is the default: with IsSaveOnExit off nobody is asked, and the project is
			// recalculated and saved as if Yes were chosen.
			MessageBoxResult messageBoxResult = MessageBoxResult.Yes;
			if (GlobalZaoJia.gSet.UserDef.Basic.IsSaveOnExit)
			{
				messageBoxResult = MessageBox.Show(GlobalZaoJia.gActiveXm.m_path + "文件已编辑或重新计算，是否保存？", "提示！", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
			}
			switch (messageBoxResult)
			{
			case MessageBoxResult.Cancel:
				e.Cancel = true;
				break;
			case MessageBoxResult.Yes:
				this.CalGc(false, GlobalZaoJia.gActiveXm, GlobalZaoJia.gActiveXm.gActiveDwgc);
				// Either kind of project is saved to its own m_path; a failed save sets e.Cancel
				// so the window and its data stay open.
				if (GlobalZaoJia.gActiveXm.IsXm)
				{
					e.Cancel = !this.SaveFile(GlobalZaoJia.gActiveXm.m_path, GlobalZaoJia.gActiveXm, false, true, false, false, false, false, false, null);
				}
				else
				{
					e.Cancel = !this.SaveFile(GlobalZaoJia.gActiveXm.m_path, GlobalZaoJia.gActiveXm, false, true, false, false, false, false, false, null);
				}
				break;
			case MessageBoxResult.No:
				// Declining still writes a timestamped backup when there are changes, then
				// RemoveStaleDataFile runs for the project's path and name.
				this.SaveBackupCopy(GlobalZaoJia.gActiveXm);
				if (GlobalZaoJia.gActiveXm != null)
				{
					this.RemoveStaleDataFile(GlobalZaoJia.gActiveXm.m_path, GlobalZaoJia.gActiveXm.m_name);
				}
				break;
			}
		}

		/// <summary>
		/// Saves a copy of a changed project beside its file and returns the save result. A null
		/// project, an empty path or no changes write nothing and count as success. A project
		/// counts as changed if g_IsChange is set or any open unit has gDicIsCal set.
		/// </summary>
		public bool SaveBackupCopy(XmProject_Data xmProjectData)
		{
			if (xmProjectData == null)
			{
				return true;
			}
			string xmpath = xmProjectData.m_path;
			if (string.IsNullOrEmpty(xmpath))
			{
				return true;
			}
			bool mIsChange = xmProjectData.g_IsChange;
			foreach (ZaoJia_Property current in xmProjectData.gGcList)
			{
				if (current.IsDwgcOpen && current.dwgc_data != null && current.dwgc_data.gDicIsCal)
				{
					mIsChange = true;
				}
			}
			if (!mIsChange)
			{
				return true;
			}
			string ext = Path.GetExtension(xmpath);
			// Keeps folder and base name and appends _Backup_, a minute-resolution timestamp and
			// the configured extension plus .bak. So proj.ext becomes
			// proj_Backup_<yyyyMMdd_HHmm>_.<ext>.bak, and two backups in the same minute get the
			// same name.
			string filePath = xmpath.Left(xmpath.Length - ext.Length) + "_Backup_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + "_" + (xmProjectData.IsXm ? ("." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ".bak") : ("." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ".bak"));
			return this.SaveFile(filePath, xmProjectData, false, false, false, false, false, this.isSaving, false, null);
		}

		/// <summary>
		/// Closes document windows one at a time until none remain. It stops at the first one
		/// ClosePrimaryDocument reports as not closed and returns false, leaving that document and
		/// any later ones open.
		/// </summary>
		public bool CloseAll()
		{
			if (mainWindowView.dockSite.DocumentWindows.Count == 0)
			{
				return true;
			}
			bool result = true;
			// If focus is outside the documents, the last active one is activated before the close
			// loop starts.
			if (mainWindowView.dockSite.DocumentWindows.Count > 0 && mainWindowView.dockSite.ActiveWindow == null && mainWindowView.dockSite.LastActiveDocument != null)
			{
				mainWindowView.dockSite.LastActiveDocument.Activate();
			}
			while (mainWindowView.dockSite.HasDocuments)
			{
				if (!mainWindowView.dockSite.ClosePrimaryDocument())
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns whether the application may shut down. While LstXm still holds a project, or
		/// another MainWindowView is open, it returns true without asking or closing anything.
		/// Otherwise it asks the user, and on Yes closes the notify window, App.ReciveCmdWnd and
		/// every other window except this one.
		/// </summary>
		public bool CloseSoft()
		{
			if (GlobalZaoJia.LstXm.Count > 0)
			{
				return true;
			}
			if (Application.Current.Windows.OfType<MainWindowView>().Count() > 1)
			{
				return true;
			}
			WaitingDlg.ExitSplasher();
			// The prompt text depends on whether IntSoft is 1; only a No answer blocks the exit.
			bool flag = !(MessageBox.Show((GlobalZaoJia.gSet.Version.IntSoft == 1) ? "恒远造价正在运行，是否确定要退出？" : "关闭恒远预算客户端，是否确定要退出？", "请选择!!!", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No);
			if (flag)
			{
				NotifyWindow.g_Notify.Close();
				NotifyWindow.g_Notify = null;
				App.ReciveCmdWnd.Close();
				// Each close has its own try block, so a failure is logged and the remaining
				// windows still close.
				foreach (Window window in Application.Current.Windows)
				{
					try
					{
						if (object.Equals(window, this.mainWindowView))
						{
							continue;
						}
						window.Close();
					}
					catch (Exception ex)
					{
						GlobalZaoJia.WriteLog("关闭程序窗口" + window.Name + " 失败 原因:" + ex.Message);
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Undoes one step; relies on UndoRedoHistory having been set by the undo setter.
		/// </summary>
		public void btnUndo()
		{
			this.UndoRedoHistory.Undo(1);
		}

		public void btnRestore()
		{
			this.UndoRedoHistory.Redo(1);
		}

		/// <summary>
		/// The getter reports whether an undo step exists. The setter ignores the assigned value
		/// and acts as a refresh: it rebinds UndoRedoHistory to the active unit's ur, copies both
		/// stacks into ListUndo and ListRedo and raises notifications. Assigning true or false does
		/// the same.
		/// </summary>
		public bool undo
		{
			get
			{
				return this.UndoRedoHistory != null && this.UndoRedoHistory._UndoStack.Count > 0;
			}
			set
			{
				// Without an active unit the history is dropped and the getter returns false.
				if (GlobalZaoJia.gActiveXm == null || GlobalZaoJia.gActiveXm.gActiveDwgc == null)
				{
					this.UndoRedoHistory = null;
				}
				else
				{
					this.UndoRedoHistory = GlobalZaoJia.gActiveXm.gActiveDwgc.ur;
					ObservableCollection<CmdNamaChange> listUndo = (this.UndoRedoHistory == null) ? null : this.UndoRedoHistory._UndoStack.ToObservableCollection<CmdNamaChange>();
					this.ListUndo = listUndo;
					ObservableCollection<CmdNamaChange> listRedo = (this.UndoRedoHistory == null) ? null : this.UndoRedoHistory._RedoStack.ToObservableCollection<CmdNamaChange>();
					this.ListRedo = listRedo;
					base.OnPropertyChanged("undo");
					base.OnPropertyChanged("redo");
				}
				// Raised on both paths so bound controls re-read the getter even when no unit is
				// active.
				base.OnPropertyChanged("undo");
			}
		}
	}
}
