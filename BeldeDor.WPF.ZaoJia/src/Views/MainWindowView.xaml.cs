/*
 * Main ribbon window of the application, which routes user and external requests to a single
 * MainWindowViewModel created in the constructor. Ribbon button clicks, recent-document opens,
 * undo/redo list gestures and WM_COPYDATA messages from other processes all end in calls on that
 * view model. The window also exposes an attached flag that combines two MDI host properties
 * through an AND converter. On closing, pending grid edits are committed before the view model is
 * asked to close all documents and then the program. A path stored in m_strCommand is opened once
 * the window first renders.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Data;
using ActiproSoftware.Windows.DocumentManagement;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.ViewModels;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.Views
{
	public partial class MainWindowView : RibbonWindow
	{
		/// <summary>
		/// Win32 message number of WM_COPYDATA (0x4A), the only message WndProc acts on.
		/// </summary>
		private const int WM_COPYDATA = 74;

		/// <summary>
		/// Attached bool flag whose value comes from the MultiBinding set in the constructor;
		/// registered in the static constructor with a default of false.
		/// </summary>
		public static DependencyProperty IsMDIChildMaximizedProperty;

		/// <summary>
		/// File path to open when the window first renders; starts empty, and OnContentRendered
		/// skips opening while it is still empty.
		/// </summary>
		public string m_strCommand;

		public MainWindowViewModel vm;

		internal MainWindowView hostWindow;

		static MainWindowView()
		{
			// Registered as attached with owner MainWindowView, so the same key works through the
			// IsMDIChildMaximized wrapper and as an attached property.
			IsMDIChildMaximizedProperty = DependencyProperty.RegisterAttached(StringLookup.GetString(56464), typeof(bool), typeof(MainWindowView), new FrameworkPropertyMetadata(false));
		}

		public MainWindowView()
		{
			m_strCommand = string.Empty;
			InitializeComponent();
			if (GlobalZaoJia.gSet.Version.IntSoft != 1)
			{
				// Inside this branch IntSoft is not 1, so the conditional always picks the image
				// path for key 55966.
				btnAbout.ImageSourceLarge = new BitmapImage(new Uri(GlobalZaoJia.gSet.Version.IntSoft == 1 ? DirHelper.RootDir + StringLookup.GetString(56002) : DirHelper.RootDir + StringLookup.GetString(55966), UriKind.Absolute));
				ribbon.ApplicationButtonLabel = StringLookup.GetString(56034);
				Help.Visibility = Visibility.Collapsed;
				sphelp.Visibility = Visibility.Collapsed;
			}
			menu1.Visibility = Visibility.Collapsed;
			// The view model takes this window, and it must exist before JoinRibbonButtons and
			// SetApplicationName, because both use the vm field.
			vm = new MainWindowViewModel(this);
			DataContext = vm;
			JoinRibbonButtons();
			vm.SetApplicationName(null);
			try
			{
				// BooleanAndConverter makes the flag true only when both bound MdiHost properties
				// are true; if setting up the binding throws, the error is logged and the flag
				// keeps its default false.
				MultiBinding binding = new MultiBinding { Converter = new BooleanAndConverter() };
				binding.Bindings.Add(new Binding(StringLookup.GetString(56064)) { Source = dockSite.MdiHost });
				binding.Bindings.Add(new Binding(StringLookup.GetString(56106)) { Source = dockSite.MdiHost });
				SetBinding(IsMDIChildMaximizedProperty, binding);
			}
			catch (Exception ex)
			{
				GlobalZaoJia.WriteLog(StringLookup.GetString(56126) + ex.Message);
			}
			// Routes ApplicationCommands.Open, raised with a document reference as parameter, to
			// OnOpenCommandExecuted.
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, OnOpenCommandExecuted));
		}

		/// <summary>
		/// The ribbon buttons carry only their names in the markup; each is joined here to the
		/// view model command it stands for; btnYBSJ (预拌砂浆) opens the dry/wet-mix mortar dialog
		/// (OpenShaJShgfDialog). BtnSaveAsJsff, btnInputXxj, btnInputZcDj,
		/// btnUpdateLog and btnYcxz name no command of the view model and stay unjoined.
		/// </summary>
		private void JoinRibbonButtons()
		{
			NewXm.Click += (s, e) => vm.NewXm();
			QtNewXm.Click += (s, e) => vm.NewXm();
			btnNewXm.Click += (s, e) => vm.NewXm();
			NewGc.Click += (s, e) => vm.NewDw();
			QtNewGc.Click += (s, e) => vm.NewDw();
			btnNewGc.Click += (s, e) => vm.NewDw();
			Open.Click += (s, e) => vm.OpenFile();
			QtOpen.Click += (s, e) => vm.OpenFile();
			btnOpenFile.Click += (s, e) => vm.OpenFile();
			OpenBackup.Click += (s, e) => vm.OpenBackupFile();
			btnOpenBF.Click += (s, e) => vm.OpenBackupFile();
			Save.Click += (s, e) => vm.SaveFile(0);
			QtSave.Click += (s, e) => vm.SaveFile(0);
			btnSaveFile.Click += (s, e) => vm.SaveFile(0);
			SaveAll.Click += (s, e) => vm.SaveAllFile();
			btnSaveAllFile.Click += (s, e) => vm.SaveAllFile();
			SaveAs.Click += (s, e) => vm.SaveFileAsOne();
			btnSaveAs.Click += (s, e) => vm.SaveFileAsOne();
			btnCloudSave.Click += (s, e) => vm.btnCloudSave_Click();
			PrintRpt.Click += (s, e) => vm.PrintReport();
			QtPrint.Click += (s, e) => vm.PrintReport();
			btnPrint.Click += (s, e) => vm.PrintReport();
			SetPwd.Click += (s, e) => vm.Setpassword();
			btnSetPassword.Click += (s, e) => vm.Setpassword();
			Guide.Click += (s, e) => vm.ShowGuide();
			Help.Click += (s, e) => vm.ShowWebHelp();
			sphelp.Click += (s, e) => vm.ShowWebHelp();
			QtCalAll.Click += (s, e) => vm.CalculateProject();
			btnCal.Click += (s, e) => vm.CalculateProject();
			btnXmCal.Click += (s, e) => vm.CalculateXmProject();
			Undo.Click += (s, e) => vm.btnUndo();
			Redo.Click += (s, e) => vm.btnRestore();
			btnCreatZB.Click += (s, e) => vm.CreatZB();
			btnReceiveZB.Click += (s, e) => vm.JieShouZB();
			btnCreatTB.Click += (s, e) => vm.CreatTb();
			btnCreatKZJ.Click += (s, e) => vm.CreatKZJ();
			btnReceiveKZJ.Click += (s, e) => vm.JieShouKzj();
			btnCheckGc.Click += (s, e) => vm.CheckGc(1);
			btnCheckXm.Click += (s, e) => vm.CheckGc(2);
			btnJgcl.Click += (s, e) => vm.ShowProcessSelection();
			btnJpcl.Click += (s, e) => vm.OpenJpclPicker();
			btnZgcl.Click += (s, e) => vm.OpenZgjclPicker();
			btnReceiveExcelQd.Click += (s, e) => vm.JieShouExcel();
			btnReceiveExcelFxb.Click += (s, e) => vm.JieShouExcelFxb();
			btnFHXJCGJ.Click += (s, e) => vm.OpenFhxCheckTool();
			btnComKZJDWGC.Click += (s, e) => vm.CompareQDDJ(1);
			btnComKZJXM.Click += (s, e) => vm.CompareQDDJ(2);
			btnHLXF.Click += (s, e) => vm.OpenDgcProcessingDialog();
			btnPLHS.Click += (s, e) => vm.OpenBatchEditDialog();
			btnTZZJ.Click += (s, e) => vm.OpenTzzjDialog();
			btnTyzj.Click += (s, e) => vm.ApplyQingdanAdjustment();
			btnReQdtz.Click += (s, e) => vm.OpenQdtzDialog();
			btnDXJX.Click += (s, e) => vm.OpenJsdxjxDialog();
			btnSPT.Click += (s, e) => vm.OpenShangPingTchlDialog();
			btnKBCF.Click += (s, e) => vm.OpenShangPingTkbcfDialog();
			btnYBSJ.Click += (s, e) => vm.OpenShaJShgfDialog();
			BtnDlfpx.Click += (s, e) => vm.ShowDlfDialog();
			Btndebhth.Click += (s, e) => vm.DEBHPiLiangHS();
			BtnJcjss.Click += (s, e) => vm.JianChaGCLJSS();
			btnGshgcl.Click += (s, e) => vm.NormalizeQuantities();
			btnGcPlhs.Click += (s, e) => vm.ShowRcjplhDialog();
			btnQdtzGetZmmc.Click += (s, e) => vm.ShowCalcQuantityDialog();
			btnZcGetZmmc.Click += (s, e) => vm.ShowZiMuDialog(1);
			btnZmGetZc.Click += (s, e) => vm.ShowZiMuDialog(2);
			btnqdtzgl.Click += (s, e) => vm.ShowQingdanAdjustment();
			btnderggl.Click += (s, e) => vm.XianShiRcJkgl(1);
			btndeclgl.Click += (s, e) => vm.XianShiRcJkgl(2);
			btndejxgl.Click += (s, e) => vm.XianShiRcJkgl(3);
			btnclmcgl.Click += (s, e) => vm.XianShiCLMCGL();
			btnSettings.Click += (s, e) => vm.Click_Settings(0);
			btnTyTxfl.Click += (s, e) => vm.OpenUnifiedTxflDialog();
			btnTyGlLr.Click += (s, e) => vm.OpenUnifiedGlLrDialog();
			btnSaveSet.Click += (s, e) => vm.SaveAndGetSet();
			btnUpdate.Click += (s, e) => vm.OpenWebUpdate();
			btnJszc.Click += (s, e) => vm.ShowTechSupport();
			btnUserSugges.Click += (s, e) => vm.UserSuggestion();
			btnAbout.Click += (s, e) => vm.AboutUs();
		}

		public bool IsMDIChildMaximized
		{
			get { return (bool)GetValue(IsMDIChildMaximizedProperty); }
			set { SetValue(IsMDIChildMaximizedProperty, value); }
		}

		/// <summary>
		/// The HwndSource exists only once the native window has been created, so the message hook
		/// is attached here instead of in the constructor; if no HwndSource is found, no hook is
		/// added.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
			if (source == null)
			{
				return;
			}
			source.AddHook(WndProc);
		}

		/// <summary>
		/// Handles requests sent by another process through WM_COPYDATA. With dwData 1024, a
		/// non-empty lpData is opened as a file, while an empty lpData just maximizes and activates
		/// this window. Every WM_COPYDATA is marked handled, even with other dwData values; all
		/// other messages pass through untouched.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_COPYDATA)
			{
				CopyDataStruct data = (CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(CopyDataStruct));
				if (data.dwData == (IntPtr)1024)
				{
					if (data.lpData != "")
					{
						vm.OpenFile(data.lpData);
					}
					else
					{
						WindowState = WindowState.Maximized;
						Activate();
					}
				}
				handled = true;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Opens an entry from the recent-document list. If the file no longer exists, the user is
		/// told and the entry is removed from recentDocumentManager. Otherwise the application menu
		/// is hidden while the file opens and is always shown again afterwards, whatever its
		/// earlier state.
		/// </summary>
		private void OnOpenCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			IDocumentReference document = e.Parameter as IDocumentReference;
			if (document == null)
			{
				return;
			}
			if (!File.Exists(document.Location.LocalPath))
			{
				MessageBox.Show(StringLookup.GetString(56250) + document.Name + StringLookup.GetString(56258), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
				DocumentReferenceGenerator.DelOneRecentDocumentManager(recentDocumentManager, document.Location);
			}
			else
			{
				if (ApMenu.Visibility == Visibility.Visible)
				{
					ApMenu.Visibility = Visibility.Collapsed;
				}
				vm.OpenFile(document.Location.LocalPath);
				ApMenu.Visibility = Visibility.Visible;
			}
		}

		private void OnDockSiteWindowContextMenu(object sender, DockingWindowContextMenuEventArgs e)
		{
		}

		private void OnClearRecentClick(object sender, ExecuteRoutedEventArgs e)
		{
			DocumentReferenceGenerator.ClearRecentDocumentManager(recentDocumentManager);
		}

		private void btnExit(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void OnRedoPopupOpening(object sender, CancelRoutedEventArgs e)
		{
		}

		private void OnUndoPopupOpening(object sender, CancelRoutedEventArgs e)
		{
		}

		private void btnClose(object sender, KeyboardFocusChangedEventArgs e)
		{
		}

		/// <summary>
		/// Previews a multi-step undo on hover. For the hovered command at index k, undotxt becomes
		/// k + 1, items 0 to k get the 56312 marker and later items get 56298. Hovering index 2 of
		/// five gives "3", with items 0–2 marked. A command not in the stack gives index -1, "0",
		/// and every item gets 56298.
		/// </summary>
		private void UndoItem_MouseMove(object sender, MouseEventArgs e)
		{
			CmdNamaChange command = (sender as System.Windows.Controls.TextBlock).DataContext as CmdNamaChange;
			int index = vm.UndoRedoHistory._UndoStack.IndexOf(command);
			vm.undotxt = (index + 1).ToString();
			for (int i = 0; i < vm.UndoRedoHistory._UndoStack.Count; i++)
			{
				if (i > index)
				{
					vm.UndoRedoHistory._UndoStack[i].back = StringLookup.GetString(56298);
				}
				else
				{
					vm.UndoRedoHistory._UndoStack[i].back = StringLookup.GetString(56312);
				}
			}
		}

		/// <summary>
		/// Passes index + 1, the same count that the hover preview shows in undotxt, so clicking
		/// the third item requests three undo steps.
		/// </summary>
		private void UndoItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			CmdNamaChange command = ((System.Windows.Controls.TextBlock)sender).DataContext as CmdNamaChange;
			int index = vm.UndoRedoHistory._UndoStack.IndexOf(command);
			vm.UndoRedoHistory.Undo(index + 1);
		}

		/// <summary>
		/// Mirrors UndoItem_MouseMove on the redo stack, setting redotxt and using 56330 as the
		/// marker for items up to the hovered one.
		/// </summary>
		private void RedoItem_MouseMove(object sender, MouseEventArgs e)
		{
			CmdNamaChange command = ((System.Windows.Controls.TextBlock)sender).DataContext as CmdNamaChange;
			int index = vm.UndoRedoHistory._RedoStack.IndexOf(command);
			vm.redotxt = (index + 1).ToString();
			for (int i = 0; i < vm.UndoRedoHistory._RedoStack.Count; i++)
			{
				vm.UndoRedoHistory._RedoStack[i].back = i > index ? StringLookup.GetString(56298) : StringLookup.GetString(56330);
			}
		}

		/// <summary>
		/// Requests index + 1 redo steps, matching the count shown in redotxt.
		/// </summary>
		private void RedoItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			CmdNamaChange command = ((System.Windows.Controls.TextBlock)sender).DataContext as CmdNamaChange;
			int index = vm.UndoRedoHistory._RedoStack.IndexOf(command);
			vm.UndoRedoHistory.Redo(index + 1);
		}

		/// <summary>
		/// Runs after the close was allowed by OnClosing, so the view model is disposed only once
		/// the window is really gone.
		/// </summary>
		private void OnClosed(object sender, EventArgs e)
		{
			vm.Dispose();
		}

		/// <summary>
		/// Any in-progress grid edit is committed before the documents are closed, so CloseAll sees
		/// the latest values. The property grid is given focus to leave its edit state, and the
		/// editing flag is cleared.
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			if (GlobalZaoJia.ActiveFlexGrid != null)
			{
				GlobalZaoJia.ActiveFlexGrid.FinishEditing();
			}
			if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
			{
				GlobalZaoJia.ActivePropertyGrid.Focus();
				GlobalZaoJia.PropertyGridEditing = false;
			}
			// CloseSoft runs only after CloseAll succeeds; a false result from either call cancels
			// the close and leaves the window open.
			if (!vm.CloseAll())
			{
				e.Cancel = true;
			}
			else if (!vm.CloseSoft())
			{
				e.Cancel = true;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Opens the file named in m_strCommand after the first render, so the file loads into a
		/// window that is already on screen.
		/// </summary>
		private void OnContentRendered(object sender, EventArgs e)
		{
			if (m_strCommand != "")
			{
				vm.OpenFile(m_strCommand);
			}
		}
	}
}
